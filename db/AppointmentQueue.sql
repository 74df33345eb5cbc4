-- The appointment push queue (SqlAppointmentQueueProvider): appointments waiting to be pushed to the
-- EMR, queued with the lead queue item (LeadQueueId) they came with, before the lead exists.
-- Columns spelled as the mapper of src/DAL/AppointmentQueueProvider.cs reads them. QueueStatusId is a
-- BLL.AppointmentQueue.AppointmentPushItemStatus: 0 NotSent, 1 Sent, 2 ReadyToSend, 4 and up errors.
CREATE TABLE AppointmentPushQueue (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LeadQueueId BIGINT,
    LeadId BIGINT NOT NULL DEFAULT 0,
    StartTime DATETIME,
    EndTime DATETIME,
    LocationId VARCHAR(100),
    LocationName VARCHAR(200),
    Notes TEXT,
    DoctorId VARCHAR(100),
    DoctorName VARCHAR(200),
    ProcedureId VARCHAR(100),
    ProcedureName VARCHAR(200),
    AppointmentType VARCHAR(200),
    AppointmentStatus VARCHAR(100),
    QueueStatusId INT NOT NULL DEFAULT 0,
    RequeueAttempt INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ProcessedTimeStamp DATETIME
);

DELIMITER //

CREATE PROCEDURE SP_AppointmentPushQueue_Insert(OUT p_queueId INT, p_leadQueueId BIGINT, p_accountId INT,
    p_startTime DATETIME, p_endTime DATETIME, p_leadId BIGINT, p_locationId VARCHAR(100), p_locationName VARCHAR(200),
    p_notes TEXT, p_doctorId VARCHAR(100), p_doctorName VARCHAR(200), p_procedureId VARCHAR(100),
    p_procedureName VARCHAR(200), p_appointmentType VARCHAR(200), p_appointmentStatus VARCHAR(100))
BEGIN
    INSERT INTO AppointmentPushQueue (LeadQueueId, AccountId, StartTime, EndTime, LeadId, LocationId, LocationName, Notes,
        DoctorId, DoctorName, ProcedureId, ProcedureName, AppointmentType, AppointmentStatus)
    VALUES (p_leadQueueId, p_accountId, p_startTime, p_endTime, IFNULL(p_leadId, 0), p_locationId, p_locationName, p_notes,
        p_doctorId, p_doctorName, p_procedureId, p_procedureName, p_appointmentType, p_appointmentStatus);
    SET p_queueId = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_AppointmentPushQueue_StatusUpdate(p_queueId BIGINT, p_newStatusId INT, p_requeueAttempts INT)
BEGIN
    UPDATE AppointmentPushQueue SET QueueStatusId = p_newStatusId, RequeueAttempt = IFNULL(p_requeueAttempts, 0),
        ProcessedTimeStamp = NOW()
    WHERE Id = p_queueId;
END //

-- The lead of the account's lead queue item p_queueId exists: its appointments not sent yet get the
-- lead and are ready to send.
CREATE PROCEDURE SP_AppointmentPushQueue_LeadUpdate(p_queueId BIGINT, p_leadId BIGINT, p_accountId INT)
BEGIN
    UPDATE AppointmentPushQueue SET LeadId = p_leadId, QueueStatusId = 2
    WHERE LeadQueueId = p_queueId AND AccountId = p_accountId AND QueueStatusId = 0;
END //

-- The account's oldest appointment of the lead queue item that isn't sent yet.
CREATE PROCEDURE SP_AppointmentPushQueue_RetrieveByLeadQueueId(p_accountId INT, p_leadQueueId BIGINT)
BEGIN
    SELECT * FROM AppointmentPushQueue
    WHERE AccountId = p_accountId AND LeadQueueId = p_leadQueueId AND QueueStatusId = 0
    ORDER BY Id LIMIT 1;
END //

-- The appointments ready to send, oldest first.
CREATE PROCEDURE SP_AppointmentPushQueue_RetrieveUnprocessed()
BEGIN
    SELECT * FROM AppointmentPushQueue WHERE QueueStatusId = 2 ORDER BY Id;
END //

DELIMITER ;
