-- Leads (SqlLeadDetailsProvider). Minimal: only the columns the lead source and partner procedures
-- read, spelled as the mappers of src/DAL/LeadDetailsProvider.cs read them.
CREATE TABLE Lead (
    intLeadId BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadSourceId INT,
    intReferrer INT,
    strCustomerFirstName VARCHAR(100),
    strCustomerLastName VARCHAR(100),
    strPhone1 VARCHAR(50),
    intLeadStatus INT,
    intConsultStatus INT,
    ResponseTime INT,
    CallCount INT,
    EmailCount INT,
    dtLeadPosted DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
