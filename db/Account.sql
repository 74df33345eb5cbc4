-- Practice accounts (SqlAccountProvider). Columns spelled as the mappers of src/DAL/AccountProvider.cs read them.
CREATE TABLE Account (
    intAccountId INT AUTO_INCREMENT PRIMARY KEY,
    strNameOfPractice VARCHAR(200),
    LeadPassword VARBINARY(100),
    HL7MRSSystemType INT
);
