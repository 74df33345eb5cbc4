-- Leads (SqlLeadDetailsProvider). Minimal: only the columns the lead source and partner procedures
-- read, spelled as the mappers of src/DAL/LeadDetailsProvider.cs read them.
CREATE TABLE Lead (
    intLeadId BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadSourceId INT,
    intReferrer INT,
    strCustomerFirstName VARCHAR(100),
    strCustomerLastName VARCHAR(100),
    HL7PatientId VARCHAR(100),
    intRevenueAmount INT,
    intLeadStatus INT,
    intConsultStatus INT,
    ResponseTime INT,
    CallCount INT,
    EmailCount INT,
    dtLeadPosted DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- The lead's scheduled appointment settings (the "maintenance" row), one per lead.
CREATE TABLE LeadMaintenance (
    intLeadID BIGINT PRIMARY KEY,
    NeedSchTextReminder BOOLEAN,
    SchTextMobile VARCHAR(50)
);
