-- Scheduled communications of appointments (SqlScheduledCommunicationsProvider). Columns spelled as the
-- mappers of src/DAL/ScheduledCommunicationsProvider.cs read them. Minimal: the columns the activity and
-- feedback procedures use. SchedCommTypeId is a BLL.ScheduledCommunications.CommunicationTypes
-- (5 EmailFeedback), StatusId a CommunicationStatus; DateTime is when it is (or was) sent.
CREATE TABLE ScheduledComm (
    ScheduledCommId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    LeadId BIGINT,
    AppointmentId BIGINT,
    SchedCommTypeId INT,
    StatusId INT,
    `DateTime` DATETIME
);
