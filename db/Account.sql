-- Practice accounts (SqlAccountProvider). Columns spelled as the mappers of src/DAL/AccountProvider.cs read them.
-- HL7MRSSystemType is the account's EMR type (BLL.Account.EMRTypes); RemoteClientId its client id at
-- that EMR's cloud API (AccountHL7DetailsProvider's mapper).
CREATE TABLE Account (
    intAccountId INT AUTO_INCREMENT PRIMARY KEY,
    strNameOfPractice VARCHAR(200),
    HL7MRSSystemType INT,
    RemoteClientId VARCHAR(200),
    -- Twilio sub-account: its SID, how many numbers and free minutes a month it has
    strSID VARCHAR(100),
    MaxTwilioNumber INT NOT NULL DEFAULT 0,
    FreeMinutes INT NOT NULL DEFAULT 0
);
