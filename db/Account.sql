-- Practice accounts (SqlAccountProvider). Columns spelled as the mappers of src/DAL/AccountProvider.cs read them.
-- HL7MRSSystemType is the account's EMR type (BLL.Account.EMRTypes); RemoteClientId its client id at
-- that EMR's cloud API (AccountHL7DetailsProvider's mapper).
CREATE TABLE Account (
    intAccountId INT AUTO_INCREMENT PRIMARY KEY,
    strNameOfPractice VARCHAR(200),
    HL7MRSSystemType INT,
    RemoteClientId VARCHAR(200),
    LeadPassword VARBINARY(100)
);
