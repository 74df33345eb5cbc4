-- A lead's activities (SqlActivityHistoryProvider). Columns spelled as the mappers of
-- src/DAL/ActivityHistoryProvider.cs read them. An activity with a reminder (boolReminder, due at
-- dtReminder) is a task of its rep (intRepID) until boolReminderCompleted.
CREATE TABLE LeadActivity (
    intLeadActivityID BIGINT AUTO_INCREMENT PRIMARY KEY,
    intLeadID BIGINT,
    intRepID INT,
    intActivityType INT,
    intContactStatus INT,
    strStaffComments TEXT,
    dtCalled DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    dtScheduleDateTime DATETIME,
    boolReminder BOOLEAN NOT NULL DEFAULT 0,
    dtReminder DATETIME,
    strReminderSubject VARCHAR(500),
    boolReminderCompleted BOOLEAN NOT NULL DEFAULT 0,
    HL7Id VARCHAR(100)
);
