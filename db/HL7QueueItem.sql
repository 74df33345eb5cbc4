-- The HL7 queue (SqlHL7QueueItemProvider): messages for the EMR about an entity (a lead or an
-- appointment), leads queued for a cloud push, and appointment confirmations detected for the EMR.
-- MessageTypeId is a BLL.HL7QueueItem.HL7MessageTypes, or 12 (DAL.MessageTypeEnum.InternalEventMonitor)
-- for a query message.
CREATE TABLE HL7MessageQueue (
    HL7MessageQueueID BIGINT AUTO_INCREMENT PRIMARY KEY,
    MessageId VARCHAR(200),
    MessageTypeId INT,
    EntityId BIGINT,
    AccountId INT,
    SentFlag BOOLEAN NOT NULL DEFAULT FALSE,
    DateQueued DATETIME,
    DateSent DATETIME,
    DateRequeued DATETIME,
    RequeueAttempts INT NOT NULL DEFAULT 0
);

-- StatusId 0 queued, 1 in process (by ProcessId), 2 sent, 3 not sent.
CREATE TABLE LeadPushItem (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LeadId BIGINT,
    UserId INT,
    AppointmentQueueId BIGINT,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    StatusId INT NOT NULL DEFAULT 0,
    ProcessId VARCHAR(200),
    DateSent DATETIME,
    DateRequeued DATETIME,
    RequeueAttempts INT NOT NULL DEFAULT 0
);

-- A confirmation status (BLL.HL7QueueItem.AppointmentConfirmationStatus) seen for an appointment
-- (LeadActivity.intLeadActivityID). StatusId 0 active, 1 sent to the EMR.
CREATE TABLE AppointmentConfirmationDetected (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadActivityId BIGINT,
    ConfirmationStatusId INT,
    StatusId INT NOT NULL DEFAULT 0,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

-- ---------------------------------------------------------------- message queue

-- Queued now unless a time is given.
CREATE PROCEDURE HL7MessageQueueAdd(p_MessageTypeId INT, p_AccountId INT, p_EntityId BIGINT, p_SentFlag BOOLEAN,
    p_DateQueued DATETIME, p_DateSent DATETIME, p_hl7MessageId VARCHAR(200))
BEGIN
    INSERT INTO HL7MessageQueue (MessageId, MessageTypeId, EntityId, AccountId, SentFlag, DateQueued, DateSent)
    VALUES (p_hl7MessageId, p_MessageTypeId, p_EntityId, p_AccountId, IFNULL(p_SentFlag, FALSE), IFNULL(p_DateQueued, NOW()), p_DateSent);
    SELECT LAST_INSERT_ID() AS HL7MessageQueueID;
END //

CREATE PROCEDURE HL7MessageQueue_Select(p_accountId INT, p_entityId BIGINT, p_messageTypeId INT, p_messageId VARCHAR(200), p_unsentOnly BOOLEAN)
BEGIN
    SELECT HL7MessageQueueID, MessageId, MessageTypeId, EntityId, AccountId, SentFlag, DateQueued, DateSent, DateRequeued, RequeueAttempts
    FROM HL7MessageQueue
    WHERE AccountId = p_accountId
      AND (p_entityId IS NULL OR EntityId = p_entityId)
      AND (p_messageTypeId IS NULL OR MessageTypeId = p_messageTypeId)
      AND (p_messageId IS NULL OR MessageId = p_messageId)
      AND (NOT p_unsentOnly OR NOT SentFlag)
    ORDER BY IF(p_unsentOnly, HL7MessageQueueID, -HL7MessageQueueID)
    LIMIT 1;
END //

-- The latest message of that type about the entity.
CREATE PROCEDURE SP_PELVELIN_HL7_MessageQueueRetrieve(p_MessageTypeId INT, p_accountID INT, p_EntityId BIGINT)
BEGIN
    CALL HL7MessageQueue_Select(p_accountID, p_EntityId, p_MessageTypeId, NULL, FALSE);
END //

-- The oldest query message of the account not sent yet.
CREATE PROCEDURE SP_PELVELIN_HL7_MessageQueueRetrievePushedQueries(p_accountID INT)
BEGIN
    CALL HL7MessageQueue_Select(p_accountID, NULL, 12, NULL, TRUE);
END //

CREATE PROCEDURE SP_PELVELIN_HL7_MessageQueueRetrieveByHL7Id(p_accountID INT, p_messageId VARCHAR(200))
BEGIN
    CALL HL7MessageQueue_Select(p_accountID, NULL, NULL, IFNULL(p_messageId, ''), FALSE);
END //

-- One more send of the latest message of that type about the entity; selects its new count.
CREATE PROCEDURE SP_PELVELIN_HL7_MessageQueueUpdateCount(p_MessageTypeId INT, p_accountID INT, p_EntityId BIGINT)
BEGIN
    DECLARE v_id BIGINT DEFAULT (SELECT MAX(HL7MessageQueueID) FROM HL7MessageQueue
        WHERE AccountId = p_accountID AND EntityId = p_EntityId AND MessageTypeId = p_MessageTypeId);
    UPDATE HL7MessageQueue SET RequeueAttempts = RequeueAttempts + 1, DateRequeued = NOW() WHERE HL7MessageQueueID = v_id;
    SELECT RequeueAttempts FROM HL7MessageQueue WHERE HL7MessageQueueID = v_id;
END //

-- By queue id or by HL7 message id; account 0: any account.
CREATE PROCEDURE SP_PELVELIN_HL7_MessageQueueMarkSent(p_accountId INT, p_hl7MessageId VARCHAR(200), p_queueId BIGINT)
BEGIN
    UPDATE HL7MessageQueue SET SentFlag = TRUE, DateSent = NOW()
    WHERE (p_accountId = 0 OR AccountId = p_accountId)
      AND (p_queueId IS NOT NULL OR p_hl7MessageId IS NOT NULL)
      AND (p_queueId IS NULL OR HL7MessageQueueID = p_queueId)
      AND (p_hl7MessageId IS NULL OR MessageId = p_hl7MessageId);
END //

-- ---------------------------------------------------------------- lead push items

CREATE PROCEDURE SP_PELVELIN_HL7_InsertLeadPushItem(p_accountId INT, p_leadId BIGINT, p_userId INT, p_apptQueueId BIGINT)
BEGIN
    INSERT INTO LeadPushItem (AccountId, LeadId, UserId, AppointmentQueueId) VALUES (p_accountId, p_leadId, p_userId, p_apptQueueId);
    SELECT LAST_INSERT_ID() AS Id;
END //

-- The queued items of every account, oldest first.
CREATE PROCEDURE SP_PELVELIN_HL7_LeadPushItemRetrieve()
BEGIN
    SELECT Id, AccountId, LeadId, DateSent, DateRequeued, RequeueAttempts, ProcessId, AppointmentQueueId
    FROM LeadPushItem WHERE StatusId = 0 ORDER BY Id;
END //

-- A process claims a queued item; a claimed item keeps its process.
CREATE PROCEDURE SP_PELVELIN_HL7_LeadPushItemMarkForInProcess(p_accountId INT, p_queueId BIGINT, p_processId VARCHAR(200))
BEGIN
    UPDATE LeadPushItem SET StatusId = 1, ProcessId = p_processId WHERE Id = p_queueId AND AccountId = p_accountId AND StatusId = 0;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_LeadPushItemRetrieveProcessId(p_accountId INT, p_queueId BIGINT)
BEGIN
    SELECT ProcessId AS processId FROM LeadPushItem WHERE Id = p_queueId AND AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_LeadPushItemMarkSent(p_accountId INT, p_queueId BIGINT)
BEGIN
    UPDATE LeadPushItem SET StatusId = 2, DateSent = NOW() WHERE Id = p_queueId AND AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_LeadPushItemMarkNotSent(p_accountId INT, p_queueId BIGINT)
BEGIN
    UPDATE LeadPushItem SET StatusId = 3 WHERE Id = p_queueId AND AccountId = p_accountId;
END //

-- Back in the queue, with the requeue time and attempts the caller gives, and no process.
CREATE PROCEDURE SP_PELVELIN_HL7_LeadPushItemMarkForRequeue(p_accountId INT, p_queueId BIGINT, p_dateRequeued DATETIME, p_requeueAttempts INT)
BEGIN
    UPDATE LeadPushItem SET StatusId = 0, ProcessId = NULL, DateRequeued = p_dateRequeued, RequeueAttempts = IFNULL(p_requeueAttempts, 0)
    WHERE Id = p_queueId AND AccountId = p_accountId;
END //

-- ---------------------------------------------------------------- appointment confirmations

CREATE PROCEDURE SP_PELVELIN_HL7_AppointmentConfirmation_Insert(p_accountId INT, p_appointmentId BIGINT, p_confirmationStatusId INT)
BEGIN
    INSERT INTO AppointmentConfirmationDetected (intAccountId, intLeadActivityId, ConfirmationStatusId)
    VALUES (p_accountId, p_appointmentId, p_confirmationStatusId);
    SELECT LAST_INSERT_ID() AS Id;
END //

-- The active confirmations with their appointment's and lead's HL7 ids and the account's EMR type.
CREATE PROCEDURE SP_PELVELIN_HL7_AppointmentConfirmationsRetrieveActive()
BEGIN
    SELECT c.Id, c.intAccountId, c.intLeadActivityId, h.intLeadID AS intLeadId, a.HL7MRSSystemType AS EMRTypeId,
           h.HL7Id AS hl7Id, l.HL7PatientId, c.StatusId, c.ConfirmationStatusId, c.TimeStamp
    FROM AppointmentConfirmationDetected c
    LEFT JOIN LeadActivity h ON h.intLeadActivityID = c.intLeadActivityId
    LEFT JOIN Lead l ON l.intLeadId = h.intLeadID
    LEFT JOIN Account a ON a.intAccountId = c.intAccountId
    WHERE c.StatusId = 0
    ORDER BY c.Id;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_AppointmentConfirmationDetectedMarkSent(p_accountId INT, p_Id BIGINT)
BEGIN
    UPDATE AppointmentConfirmationDetected SET StatusId = 1 WHERE Id = p_Id AND intAccountId = p_accountId;
END //

DELIMITER ;
