-- Twilio numbers and calls (SqlTwilioProvider). Columns spelled as the mappers of src/DAL/TwilioProvider.2.cs
-- read them. Minimal: the call table the activity procedures write (a call on number intPhoneId, logged
-- as the lead's activity intLeadActivityID).
CREATE TABLE TwilioPhoneCall (
    intCallId INT AUTO_INCREMENT PRIMARY KEY,
    intLeadID BIGINT,
    intLeadActivityID BIGINT,
    intPhoneId INT,
    CallSID VARCHAR(100),
    dtTimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
