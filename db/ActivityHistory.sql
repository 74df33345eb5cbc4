-- Lead activities and appointments (SqlActivityHistoryProvider). Columns spelled as the mappers of
-- src/DAL/ActivityHistoryProvider.cs read them.
CREATE TABLE LeadActivity (
    intLeadActivityID BIGINT AUTO_INCREMENT PRIMARY KEY,
    intLeadID BIGINT,
    HL7Id VARCHAR(100)
);
