-- Texting and call-tracking phone numbers (SqlTwilioProvider). Columns spelled as the mappers of src/DAL/TwilioProvider.2.cs read them.
CREATE TABLE TwilioPhoneNumber (
    intPhoneId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT
);

-- A call of a lead (minimal: what the lead search reads, the seconds of a lead's first and last call).
CREATE TABLE TwilioPhoneCall (
    intCallId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadId BIGINT,
    intCallDuration INT,
    dtCalled DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
