-- Scheduled appointment communications (SqlScheduledCommunicationsProvider). Columns spelled as the
-- mappers of src/DAL/ScheduledCommunicationsProvider.cs read them. An appointment is a LeadActivity row
-- (db/ActivityHistory.sql: intLeadActivityID, its lead intLeadID, its start dtScheduleDateTime); the
-- account of a communication, log or reset is its lead's (Lead.intAccountId).

-- A communication (confirmation, reminder, feedback) scheduled for an appointment at DateTime; these
-- rows are also the "appointment confirmation jobs". SchedCommTypeId: AppointmentConfirmationTypes
-- (1 text confirmation, 2 text reminder, 3 email confirmation, 4 email reminder, 5 feedback). StatusId:
-- AppointmentConfirmationStatus (1 Sent, 2 Complete, 3 Hold, 4 Active, 7 Deleted, 11 Canceled_Appointment...).
-- A new one is Active; unsent is Hold or Active; pending (still to send or to be answered) is Active or Sent.
CREATE TABLE ScheduledComm (
    ScheduledCommId INT AUTO_INCREMENT PRIMARY KEY,
    AppointmentId BIGINT,
    LeadId BIGINT,
    `DateTime` DATETIME,
    StatusId INT NOT NULL DEFAULT 4,
    SchedCommTypeId INT,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A job about an appointment's change (CommunicationJobType: 1 acknowledgement, 2 rescheduled,
-- 3 canceled, 4 completed). StatusId: AppointmentCommunicationJobStatus (0 Pending, 1 Processed).
CREATE TABLE AppointmentCommunicationJob (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    AppointmentId BIGINT,
    LeadId BIGINT,
    TypeId INT,
    TimeStamp DATETIME,
    OriginalStartTime DATETIME,
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- The path of an account's own email template for a location and communication type.
CREATE TABLE AccountCustomEmailTemplate (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LocationId INT,
    TypeId INT,
    Path VARCHAR(1000)
);

-- Leads already sent a message of a type today.
CREATE TABLE ConfirmationDailySendList (
    LeadId BIGINT,
    TypeId INT,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- The text sent to a lead's phone about an appointment, to match the lead's reply to it.
CREATE TABLE AppointmentConfirmationSession (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    LeadId BIGINT,
    AppointmentId BIGINT,
    TypeId INT,
    ToPhone VARCHAR(50),
    MessageBody TEXT,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A text to or from a lead (MsgTypeID: 16 text confirmation, 17 lead posted, 18 text reminder, ...).
CREATE TABLE AppointmentConfirmationLog (
    MsgLogID INT AUTO_INCREMENT PRIMARY KEY,
    intLeadId BIGINT,
    MsgTypeID INT,
    ToPhone VARCHAR(50),
    FromPhone VARCHAR(50),
    Status VARCHAR(100),
    MsgText TEXT,
    ExtSystemID VARCHAR(200),
    DatetimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A reset of an account's automated communications. StatusId: AppointmentConfirmationResetJobStatus
-- (0 Pending, 1 Completed, 2 InProgress, 3 Error, 4 Canceled); active is Pending or InProgress.
CREATE TABLE AppointmentConfirmationResetJob (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountID INT,
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ProcessedTimeStamp DATETIME
);

-- A conversation with a lead about an appointment (To: the lead's phone or address), sent from the
-- account's default SMS phone. ConversationStateId: a ConversationStatus_* value.
CREATE TABLE CommunicationSession (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    LeadId BIGINT,
    AccountId INT,
    CommunicationActivityId BIGINT,
    AppointmentId BIGINT,
    `To` VARCHAR(200),
    CommunicationTypeId INT,
    ConversationStateId INT,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A message of a conversation; OriginalActivityId is the communication activity it belongs to (the
-- session's CommunicationActivityId).
CREATE TABLE CommunicationLog (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    LeadId BIGINT,
    OriginalActivityId BIGINT,
    ToPhone VARCHAR(200),
    FromPhone VARCHAR(200),
    SentToLead BOOLEAN NOT NULL DEFAULT 0,
    Message TEXT,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

-- ---------------------------------------------------------------- scheduled communications
-- Adds the appointment's communication of the type, or moves the one given by p_commId (else the
-- appointment's one of that type) to p_dateTime. The lead is the given one or the appointment's.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_CreateOrUpdate(p_commId BIGINT, p_appointmentId BIGINT, p_leadId BIGINT,
    p_typeId INT, p_dateTime DATETIME, INOUT p_commResult INT)
BEGIN
    DECLARE v_lead BIGINT DEFAULT IFNULL(p_leadId, (SELECT intLeadID FROM LeadActivity WHERE intLeadActivityID = p_appointmentId));
    SET p_commResult = IF(p_commId > 0, p_commId,
        (SELECT MAX(ScheduledCommId) FROM ScheduledComm WHERE AppointmentId = p_appointmentId AND SchedCommTypeId = p_typeId));
    IF p_commResult IS NULL THEN
        INSERT INTO ScheduledComm (AppointmentId, LeadId, `DateTime`, SchedCommTypeId) VALUES (p_appointmentId, v_lead, p_dateTime, p_typeId);
        SET p_commResult = LAST_INSERT_ID();
    ELSE
        UPDATE ScheduledComm SET `DateTime` = p_dateTime, LeadId = IFNULL(v_lead, LeadId) WHERE ScheduledCommId = p_commResult;
    END IF;
END //

-- The same, for Insert/Update: p_status (Update) sets the status too; the id is selected.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_AddUpdate(p_activityId BIGINT, p_dateTime DATETIME, p_typeId INT, p_status INT,
    INOUT p_commId INT)
BEGIN
    CALL SP_PELVELIN_ScheduledComm_CreateOrUpdate(NULL, p_activityId, NULL, p_typeId, p_dateTime, p_commId);
    UPDATE ScheduledComm SET StatusId = IFNULL(p_status, StatusId) WHERE ScheduledCommId = p_commId;
    SELECT p_commId AS ScheduledCommId;
END //

-- A feedback communication (type 5) of the appointment, sent at p_dtScheduleDateTime.
CREATE PROCEDURE SP_PELVELIN_Email_Feedback_Comm_ADD(p_leadId BIGINT, p_appointmentId BIGINT, p_dtScheduleDateTime DATETIME)
BEGIN
    INSERT INTO ScheduledComm (AppointmentId, LeadId, `DateTime`, SchedCommTypeId) VALUES (p_appointmentId, p_leadId, p_dtScheduleDateTime, 5);
    SELECT LAST_INSERT_ID() AS ScheduledCommId;
END //

-- Sets a communication's status; p_commResult is its id, 0 when there is none.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_UpdateStatus(p_commId BIGINT, p_newStatus INT, INOUT p_commResult BIGINT)
BEGIN
    SET p_commResult = IFNULL((SELECT ScheduledCommId FROM ScheduledComm WHERE ScheduledCommId = p_commId), 0);
    UPDATE ScheduledComm SET StatusId = p_newStatus WHERE ScheduledCommId = p_commResult;
END //

-- Sets the status of a communication still unsent (Hold or Active) only.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_UpdateStatus2(p_commId INT, p_newStatus INT)
BEGIN
    UPDATE ScheduledComm SET StatusId = p_newStatus WHERE ScheduledCommId = p_commId AND StatusId IN (3, 4);
END //

-- The appointment's unsent communications become Canceled_Appointment; p_commResult counts them.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_AppointmentCanceled(p_appointmentId BIGINT, INOUT p_commResult BIGINT)
BEGIN
    UPDATE ScheduledComm SET StatusId = 11 WHERE AppointmentId = p_appointmentId AND StatusId IN (3, 4);
    SET p_commResult = ROW_COUNT();
END //

CREATE PROCEDURE SP_PELVELIN_ScheduledComm_CancelAll(p_appointmentId BIGINT)
BEGIN
    CALL SP_PELVELIN_ScheduledComm_AppointmentCanceled(p_appointmentId, @canceled);
END //

-- A canceled appointment's unsent communications are canceled; one no longer canceled gets its
-- canceled communications back as Active.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_AutoUpdate(p_appointmentId BIGINT, p_isCanceled BOOLEAN)
BEGIN
    IF p_isCanceled THEN
        CALL SP_PELVELIN_ScheduledComm_AppointmentCanceled(p_appointmentId, @canceled);
    ELSE
        UPDATE ScheduledComm SET StatusId = 4 WHERE AppointmentId = p_appointmentId AND StatusId = 11;
    END IF;
END //

-- The appointment's unsent communications move to p_dateTime; the count is the rows moved.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_RescheduleByAppointmentId(p_appointmentId BIGINT, p_dateTime DATETIME)
BEGIN
    UPDATE ScheduledComm SET `DateTime` = p_dateTime WHERE AppointmentId = p_appointmentId AND StatusId IN (3, 4);
END //

-- The appointment's communications of the type take the status; p_commResult counts the changed ones.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_UpdateStatusByAppointment(p_appointmentId BIGINT, p_typeId INT, p_newStatus INT,
    INOUT p_commResult BIGINT)
BEGIN
    UPDATE ScheduledComm SET StatusId = p_newStatus WHERE AppointmentId = p_appointmentId AND SchedCommTypeId = p_typeId;
    SET p_commResult = ROW_COUNT();
END //

-- The lead's pending communications of the type due by p_timestamp take the status (e.g. the lead
-- answered a confirmation); p_commResult counts them.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_UpdateStatusByLeadId(p_leadId BIGINT, p_typeId INT, p_newStatus INT,
    p_timestamp DATETIME, INOUT p_commResult BIGINT)
BEGIN
    UPDATE ScheduledComm SET StatusId = p_newStatus
    WHERE LeadId = p_leadId AND SchedCommTypeId = p_typeId AND `DateTime` <= p_timestamp AND StatusId IN (1, 4);
    SET p_commResult = ROW_COUNT();
END //

CREATE PROCEDURE SP_PELVELIN_ScheduledComm_RetrieveByCommId(p_accountId INT, p_commId INT)
BEGIN
    SELECT s.ScheduledCommId, s.AppointmentId, s.LeadId, s.LeadId AS intLeadId, l.intAccountId, s.`DateTime`, s.StatusId, s.SchedCommTypeId
    FROM ScheduledComm s JOIN Lead l ON l.intLeadId = s.LeadId
    WHERE s.ScheduledCommId = p_commId AND l.intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_ScheduledComm_RetrieveByAppointmentId(p_accountId INT, p_appointmentId BIGINT)
BEGIN
    SELECT s.ScheduledCommId, s.AppointmentId, s.LeadId, s.LeadId AS intLeadId, l.intAccountId, s.`DateTime`, s.StatusId, s.SchedCommTypeId
    FROM ScheduledComm s JOIN Lead l ON l.intLeadId = s.LeadId
    WHERE s.AppointmentId = p_appointmentId AND l.intAccountId = p_accountId
    ORDER BY s.`DateTime`, s.ScheduledCommId;
END //

-- Every account's pending (Active or Sent) communications.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_RetrievePending()
BEGIN
    SELECT s.ScheduledCommId, s.AppointmentId, s.LeadId, s.LeadId AS intLeadId, l.intAccountId, s.`DateTime`, s.StatusId, s.SchedCommTypeId
    FROM ScheduledComm s LEFT JOIN Lead l ON l.intLeadId = s.LeadId
    WHERE s.StatusId IN (1, 4)
    ORDER BY s.`DateTime`, s.ScheduledCommId;
END //

-- The account's Active communications are removed.
CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmation_DeleteActive(p_accountId INT)
BEGIN
    DELETE s FROM ScheduledComm s JOIN Lead l ON l.intLeadId = s.LeadId
    WHERE l.intAccountId = p_accountId AND s.StatusId = 4;
END //

-- ---------------------------------------------------------------- templates and the daily send list
CREATE PROCEDURE SP_PELVELIN_Account_CustomEmailTemplates_RetrieveByTypeLocation(p_accountId INT, p_locationid INT, p_typeId INT)
BEGIN
    SELECT Path FROM AccountCustomEmailTemplate
    WHERE AccountId = p_accountId AND LocationId = p_locationid AND TypeId = p_typeId
    ORDER BY Id DESC LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_ConfirmationDailySendList_AddLeadId(p_leadId BIGINT, p_typeId INT)
BEGIN
    INSERT INTO ConfirmationDailySendList (LeadId, TypeId) VALUES (p_leadId, p_typeId);
END //

CREATE PROCEDURE SP_PELVELIN_ConfirmationDailySendList_CheckLead(p_leadId BIGINT, p_typeId INT)
BEGIN
    SELECT COUNT(*) FROM ConfirmationDailySendList WHERE LeadId = p_leadId AND TypeId = p_typeId;
END //

CREATE PROCEDURE SP_PELVELIN_ConfirmationDailySendList_Reset()
BEGIN
    DELETE FROM ConfirmationDailySendList;
END //

-- ---------------------------------------------------------------- appointment communication jobs
-- Moves the appointment's pending job of the type to p_timestamp, or adds one; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_AppointmentCommunicationJob_AddUpdate(p_accountId INT, p_appointmentId BIGINT, p_leadId BIGINT,
    p_typeId INT, p_timestamp DATETIME, p_originalStartTime DATETIME, INOUT p_result BIGINT)
BEGIN
    SET p_result = (SELECT MAX(Id) FROM AppointmentCommunicationJob
                    WHERE AppointmentId = p_appointmentId AND TypeId = p_typeId AND StatusId = 0);
    IF p_result IS NULL THEN
        INSERT INTO AppointmentCommunicationJob (AccountId, AppointmentId, LeadId, TypeId, TimeStamp, OriginalStartTime)
        VALUES (p_accountId, p_appointmentId, p_leadId, p_typeId, p_timestamp, p_originalStartTime);
        SET p_result = LAST_INSERT_ID();
    ELSE
        UPDATE AppointmentCommunicationJob SET AccountId = p_accountId, LeadId = p_leadId, TimeStamp = p_timestamp,
            OriginalStartTime = IFNULL(p_originalStartTime, OriginalStartTime)
        WHERE Id = p_result;
    END IF;
END //

-- The pending jobs, of one account when it is given.
CREATE PROCEDURE SP_PELVELIN_AppointmentCommunicationJob_RetrievePending(p_accountId INT)
BEGIN
    SELECT Id, AccountId, AppointmentId, LeadId, TypeId, TimeStamp, StatusId FROM AppointmentCommunicationJob
    WHERE StatusId = 0 AND (p_accountId IS NULL OR AccountId = p_accountId)
    ORDER BY TimeStamp, Id;
END //

CREATE PROCEDURE SP_PELVELIN_AppointmentCommunicationJob_RetrieveByAppointment(p_appointment BIGINT)
BEGIN
    SELECT Id, AccountId, AppointmentId, LeadId, TypeId, TimeStamp, StatusId FROM AppointmentCommunicationJob
    WHERE AppointmentId = p_appointment
    ORDER BY TimeStamp, Id;
END //

-- p_result is the job's id, 0 when there is no such job.
CREATE PROCEDURE SP_PELVELIN_AppointmentCommunicationJob_UpdateStatus(p_jobId BIGINT, p_newStatus INT, INOUT p_result BIGINT)
BEGIN
    SET p_result = IFNULL((SELECT Id FROM AppointmentCommunicationJob WHERE Id = p_jobId), 0);
    UPDATE AppointmentCommunicationJob SET StatusId = p_newStatus WHERE Id = p_result;
END //

CREATE PROCEDURE SP_PELVELIN_AppointmentCommunicationJob_DeleteJobs(p_appointmentId BIGINT, p_typeId INT)
BEGIN
    DELETE FROM AppointmentCommunicationJob WHERE AppointmentId = p_appointmentId AND TypeId = p_typeId;
END //

-- ---------------------------------------------------------------- confirmation sessions and logs
CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationSession_Create(p_leadId BIGINT, p_appointmentId BIGINT, p_typeId INT,
    p_toPhone VARCHAR(50), p_message TEXT, INOUT p_commResult INT)
BEGIN
    INSERT INTO AppointmentConfirmationSession (LeadId, AppointmentId, TypeId, ToPhone, MessageBody)
    VALUES (p_leadId, p_appointmentId, p_typeId, p_toPhone, p_message);
    SET p_commResult = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationLog_Create(p_leadId BIGINT, p_activityTypeId INT, p_to VARCHAR(50),
    p_from VARCHAR(50), p_status VARCHAR(100), p_message TEXT, p_externalId VARCHAR(200), INOUT p_logId INT)
BEGIN
    INSERT INTO AppointmentConfirmationLog (intLeadId, MsgTypeID, ToPhone, FromPhone, Status, MsgText, ExtSystemID)
    VALUES (p_leadId, p_activityTypeId, p_to, p_from, p_status, p_message, p_externalId);
    SET p_logId = LAST_INSERT_ID();
END //

-- The account's leads' logs from p_start to p_end, both included.
CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationLog_RetrieveByAccount(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    SELECT g.MsgLogID, g.intLeadId, g.ExtSystemID, g.MsgTypeID, g.Status, g.ToPhone, g.FromPhone, g.DatetimeStamp, g.MsgText
    FROM AppointmentConfirmationLog g JOIN Lead l ON l.intLeadId = g.intLeadId
    WHERE l.intAccountId = p_accountId AND g.DatetimeStamp BETWEEN p_start AND p_end
    ORDER BY g.DatetimeStamp, g.MsgLogID;
END //

CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationLog_RetrieveByLeadId(p_leadId BIGINT)
BEGIN
    SELECT MsgLogID, intLeadId, ExtSystemID, MsgTypeID, Status, ToPhone, FromPhone, DatetimeStamp, MsgText
    FROM AppointmentConfirmationLog WHERE intLeadId = p_leadId
    ORDER BY DatetimeStamp, MsgLogID;
END //

-- A log names no appointment: an appointment's logs are its lead's, in the account.
CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationLog_RetrieveByAppointmentId(p_accountId INT, p_appointmentId BIGINT)
BEGIN
    SELECT g.MsgLogID, g.intLeadId, g.ExtSystemID, g.MsgTypeID, g.Status, g.ToPhone, g.FromPhone, g.DatetimeStamp, g.MsgText
    FROM AppointmentConfirmationLog g
    JOIN LeadActivity a ON a.intLeadID = g.intLeadId
    JOIN Lead l ON l.intLeadId = g.intLeadId
    WHERE a.intLeadActivityID = p_appointmentId AND l.intAccountId = p_accountId
    ORDER BY g.DatetimeStamp, g.MsgLogID;
END //

-- ---------------------------------------------------------------- resets
-- A Pending reset job for the account, unless it has an active one already.
CREATE PROCEDURE SP_PELVELIN_AutomatedCommunicationsReset_InsertJob(p_accountId INT)
BEGIN
    INSERT INTO AppointmentConfirmationResetJob (AccountID)
    SELECT p_accountId FROM DUAL
    WHERE NOT EXISTS (SELECT 1 FROM AppointmentConfirmationResetJob WHERE AccountID = p_accountId AND StatusId IN (0, 2));
END //

CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationResetJob_Create(p_accountId INT)
BEGIN
    CALL SP_PELVELIN_AutomatedCommunicationsReset_InsertJob(p_accountId);
END //

CREATE PROCEDURE SP_PELVELIN_AutomatedCommunicationsReset_RetrieveActiveJobs()
BEGIN
    SELECT AccountID AS AccountId FROM AppointmentConfirmationResetJob WHERE StatusId IN (0, 2)
    GROUP BY AccountID ORDER BY MIN(Id);
END //

CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationResetJob_RetrieveActiveJobs()
BEGIN
    SELECT Id, AccountID, StatusId, CreateDate, ProcessedTimeStamp FROM AppointmentConfirmationResetJob
    WHERE StatusId IN (0, 2) ORDER BY Id;
END //

-- The account's active job takes the status; a job leaving the active ones is stamped processed.
CREATE PROCEDURE SP_PELVELIN_AutomatedCommunicationsReset_UpdateStatus(p_accountId INT, p_statusId INT)
BEGIN
    UPDATE AppointmentConfirmationResetJob
    SET StatusId = p_statusId, ProcessedTimeStamp = IF(p_statusId IN (0, 2), ProcessedTimeStamp, NOW())
    WHERE AccountID = p_accountId AND StatusId IN (0, 2);
END //

CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationResetJob_UpdateStatus(p_id INT, p_statusId INT)
BEGIN
    UPDATE AppointmentConfirmationResetJob
    SET StatusId = p_statusId, ProcessedTimeStamp = IF(p_statusId IN (0, 2), ProcessedTimeStamp, NOW())
    WHERE Id = p_id;
END //

CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmationResetJob_MarkCompleted(p_id INT)
BEGIN
    CALL SP_PELVELIN_AppointmentConfirmationResetJob_UpdateStatus(p_id, 1);
END //

-- Removes all the account's appointment communications and communication jobs; the count is the
-- communications removed.
CREATE PROCEDURE SP_PELVELIN_AppointmentCommunications_Reset(p_accountId INT)
BEGIN
    DELETE FROM AppointmentCommunicationJob WHERE AccountId = p_accountId;
    DELETE s FROM ScheduledComm s JOIN Lead l ON l.intLeadId = s.LeadId WHERE l.intAccountId = p_accountId;
END //

-- Removes the account's unsent communications and pending jobs still to come.
CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmation_ResetFuture(p_accountId INT)
BEGIN
    DELETE FROM AppointmentCommunicationJob WHERE AccountId = p_accountId AND StatusId = 0 AND TimeStamp > NOW();
    DELETE s FROM ScheduledComm s JOIN Lead l ON l.intLeadId = s.LeadId
    WHERE l.intAccountId = p_accountId AND s.StatusId IN (3, 4) AND s.`DateTime` > NOW();
END //

-- The account's appointment communication preferences (Account.Pref*), one row each: PrefTypeId
-- 1 email, 2 text; every row carries the channel switches and the default SMS phone.
CREATE PROCEDURE SP_PELVELIN_AppointmentConfirmations_RetrieveSettings(p_accountId INT)
BEGIN
    SELECT p.PrefId AS Id, p.intAccountId AS AccountId, p.PrefName, p.PrefTypeId,
           IF(p.PrefTypeId = 1, 'Email', 'Text') AS PrefTypeName, p.PrefValue,
           a.PrefConfirmationEmail, a.PrefConfirmationSms, a.PrefConfirmationVoice,
           a.PrefReminderEmail, a.PrefReminderSms, a.PrefReminderVoice, a.SMSDefaultPhone
    FROM AccountCommunicationPreference p
    JOIN Account a ON a.intAccountId = p.intAccountId
    WHERE p.intAccountId = p_accountId
    ORDER BY p.PrefId;
END //

-- ---------------------------------------------------------------- communication sessions
-- Updates the session p_id names, or adds one; the id is selected.
CREATE PROCEDURE SP_PELVELIN_CommunicationSession_AddUpdate(p_id BIGINT, p_leadId BIGINT, p_accountId INT,
    p_communicationActivityId BIGINT, p_appointmentId BIGINT, p_to VARCHAR(200), p_communicationTypeId INT, p_status INT,
    INOUT p_commId BIGINT)
BEGIN
    IF p_id > 0 THEN
        UPDATE CommunicationSession SET LeadId = p_leadId, AccountId = p_accountId, CommunicationActivityId = p_communicationActivityId,
            AppointmentId = p_appointmentId, `To` = p_to, CommunicationTypeId = p_communicationTypeId,
            ConversationStateId = p_status, TimeStamp = NOW()
        WHERE Id = p_id;
        SET p_commId = p_id;
    ELSE
        INSERT INTO CommunicationSession (LeadId, AccountId, CommunicationActivityId, AppointmentId, `To`, CommunicationTypeId, ConversationStateId)
        VALUES (p_leadId, p_accountId, p_communicationActivityId, p_appointmentId, p_to, p_communicationTypeId, p_status);
        SET p_commId = LAST_INSERT_ID();
    END IF;
    SELECT p_commId AS Id;
END //

-- The sessions matching, newest first, with the account's name and default SMS phone, the lead's
-- name and the appointment's start. p_id, p_accountId/p_start/p_end or p_accountId/p_to[/p_appointmentId].
CREATE PROCEDURE CommunicationSession_Select(p_id BIGINT, p_accountId INT, p_start DATETIME, p_end DATETIME, p_to VARCHAR(200),
    p_appointmentId BIGINT, p_limit INT)
BEGIN
    SELECT s.Id, s.LeadId, s.AppointmentId, s.CommunicationActivityId, s.AccountId, a.strNameOfPractice, s.`To`,
           a.SMSDefaultPhone AS `From`, CONCAT_WS(' ', l.strCustomerFirstName, l.strCustomerLastName) AS strFullName,
           s.CommunicationTypeId, s.ConversationStateId, ap.dtScheduleDateTime, s.TimeStamp
    FROM CommunicationSession s
    LEFT JOIN Account a ON a.intAccountId = s.AccountId
    LEFT JOIN Lead l ON l.intLeadId = s.LeadId
    LEFT JOIN LeadActivity ap ON ap.intLeadActivityID = s.AppointmentId
    WHERE (p_id IS NULL OR s.Id = p_id) AND (p_accountId IS NULL OR s.AccountId = p_accountId)
      AND (p_start IS NULL OR s.TimeStamp >= p_start) AND (p_end IS NULL OR s.TimeStamp <= p_end)
      AND (p_to IS NULL OR s.`To` = p_to) AND (IFNULL(p_appointmentId, 0) = 0 OR s.AppointmentId = p_appointmentId)
    ORDER BY s.TimeStamp DESC, s.Id DESC
    LIMIT p_limit;
END //

CREATE PROCEDURE SP_PELVELIN_CommunicationSession_ByAccountId(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL CommunicationSession_Select(NULL, p_accountId, p_start, p_end, NULL, NULL, 2147483647);
END //

-- The account's latest session with the lead's contact details, of the appointment when one is given.
CREATE PROCEDURE SP_PELVELIN_CommunicationSession_ByDetails(p_to VARCHAR(200), p_accountId INT, p_appointmentId BIGINT)
BEGIN
    CALL CommunicationSession_Select(NULL, p_accountId, NULL, NULL, p_to, p_appointmentId, 1);
END //

CREATE PROCEDURE SP_PELVELIN_CommunicationSession_ById(p_id BIGINT)
BEGIN
    CALL CommunicationSession_Select(p_id, NULL, NULL, NULL, NULL, NULL, 1);
END //

-- ---------------------------------------------------------------- communication logs
-- Updates the log p_id names, or adds one; the id is selected.
CREATE PROCEDURE SP_PELVELIN_CommunicationLog_AddUpdate(p_id BIGINT, p_leadId BIGINT, p_communicationActivityId BIGINT,
    p_to VARCHAR(200), p_from VARCHAR(200), p_sentToLead BOOLEAN, p_message TEXT, INOUT p_logId BIGINT)
BEGIN
    IF p_id > 0 THEN
        UPDATE CommunicationLog SET LeadId = p_leadId, OriginalActivityId = p_communicationActivityId, ToPhone = p_to,
            FromPhone = p_from, SentToLead = p_sentToLead, Message = p_message
        WHERE Id = p_id;
        SET p_logId = p_id;
    ELSE
        INSERT INTO CommunicationLog (LeadId, OriginalActivityId, ToPhone, FromPhone, SentToLead, Message)
        VALUES (p_leadId, p_communicationActivityId, p_to, p_from, p_sentToLead, p_message);
        SET p_logId = LAST_INSERT_ID();
    END IF;
    SELECT p_logId AS Id;
END //

-- The logs matching, oldest first, with the lead's account and name. p_id, p_communicationId (the
-- communication activity), p_appointmentId (its sessions' communication activities) or p_leadId/p_accountId.
CREATE PROCEDURE CommunicationLog_Select(p_id BIGINT, p_communicationId BIGINT, p_appointmentId BIGINT, p_leadId BIGINT, p_accountId INT)
BEGIN
    SELECT g.Id, g.LeadId, g.OriginalActivityId, l.intAccountId, a.strNameOfPractice, g.ToPhone, g.FromPhone,
           CONCAT_WS(' ', l.strCustomerFirstName, l.strCustomerLastName) AS strFullName, g.SentToLead, g.Message, g.TimeStamp
    FROM CommunicationLog g
    LEFT JOIN Lead l ON l.intLeadId = g.LeadId
    LEFT JOIN Account a ON a.intAccountId = l.intAccountId
    WHERE (p_id IS NULL OR g.Id = p_id) AND (p_communicationId IS NULL OR g.OriginalActivityId = p_communicationId)
      AND (p_appointmentId IS NULL OR g.OriginalActivityId IN
            (SELECT CommunicationActivityId FROM CommunicationSession WHERE AppointmentId = p_appointmentId))
      AND (p_leadId IS NULL OR g.LeadId = p_leadId) AND (p_accountId IS NULL OR l.intAccountId = p_accountId)
    ORDER BY g.TimeStamp, g.Id;
END //

CREATE PROCEDURE SP_PELVELIN_CommunicationLog_ByCommunicationId(p_communicationId BIGINT)
BEGIN
    CALL CommunicationLog_Select(NULL, p_communicationId, NULL, NULL, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_CommunicationLog_ByAppointmentId(p_appointmentId BIGINT)
BEGIN
    CALL CommunicationLog_Select(NULL, NULL, p_appointmentId, NULL, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_CommunicationLog_ByLeadId(p_leadId BIGINT, p_accountId INT)
BEGIN
    CALL CommunicationLog_Select(NULL, NULL, NULL, p_leadId, p_accountId);
END //

CREATE PROCEDURE SP_PELVELIN_CommunicationLog_ById(p_id BIGINT)
BEGIN
    CALL CommunicationLog_Select(p_id, NULL, NULL, NULL, NULL);
END //

DELIMITER ;
