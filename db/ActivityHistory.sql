-- Lead activities (SqlActivityHistoryProvider). Minimal: only the columns the Twilio procedures
-- read and write, spelled as the mappers of src/DAL/ActivityHistoryProvider.cs read them.
CREATE TABLE LeadActivity (
    intLeadActivityID BIGINT AUTO_INCREMENT PRIMARY KEY,
    intLeadID BIGINT,
    intActivityType INT,
    intContactStatus INT,
    strStaffComments TEXT,
    strReminderSubject VARCHAR(500),
    dtCalled DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
