-- Leads (SqlLeadDetailsProvider). Columns spelled as the mappers of src/DAL/LeadDetailsProvider.cs read them.
CREATE TABLE Lead (
    intLeadId BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    HL7PatientId VARCHAR(100)
);
