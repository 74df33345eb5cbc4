-- Lead sources of an account (SqlLeadSourceProvider). Columns spelled as the mappers of
-- src/DAL/LeadSourceProvider.cs read them.
CREATE TABLE LeadSource (
    intSourceID INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strSourceName VARCHAR(200)
);
