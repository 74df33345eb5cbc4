-- A lead's activities and appointments (SqlActivityHistoryProvider). Columns spelled as the mappers of
-- src/DAL/ActivityHistoryProvider.cs read them. intActivityType is a BLL.ActivityHistory.ActivityHistoryTypes
-- (6 Schedule_Patient for an appointment, 2 Inbound_Call for a Twilio call); an appointment is an activity
-- with a start time (dtScheduleDateTime), of type intTimeRange (AppointmentTypes), for procedure
-- ReassignNotifyTime, with status intAppointmentStatus (AppointmentStatus: 0 Active, 1 Canceled, 8 NoShow).
-- An activity with a reminder (boolReminder, due at dtReminder) is a task of its rep until
-- boolReminderCompleted. The account of an activity is its lead's.
CREATE TABLE LeadActivity (
    intLeadActivityID BIGINT AUTO_INCREMENT PRIMARY KEY,
    intLeadID BIGINT,
    intRepID INT,
    intActivityType INT,
    intImageType INT,
    intLeadSourceId INT,
    intContactStatus INT,
    strStaffComments TEXT,
    dtCalled DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    boolReminder BOOLEAN NOT NULL DEFAULT 0,
    dtReminder DATETIME,
    strReminderSubject VARCHAR(500),
    boolReminderCompleted BOOLEAN NOT NULL DEFAULT 0,
    intAssignTo INT,
    dtScheduleDateTime DATETIME,
    intSchedulePhyician INT,
    intScheduleLocation INT,
    intTimeRange INT,
    ReassignNotifyTime INT,
    intAppointmentStatus INT NOT NULL DEFAULT 0,
    IsReschedule BOOLEAN NOT NULL DEFAULT 0,
    boolConfirmationEmail BOOLEAN,
    boolConfirmationSMS BOOLEAN,
    intMailSendId BIGINT,
    CallSID VARCHAR(100),
    HL7Id VARCHAR(100)
);

-- Each status an appointment was given, when.
CREATE TABLE AppointmentStatusHistory (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    intLeadActivityID BIGINT,
    intLeadID BIGINT,
    intAppointmentStatus INT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Mails sent to leads are LeadMailSendDetails (db/Communication.sql, which also holds
-- SP_PELVELIN_LEAD_MAIL_SEND_DETAILS_ADD).

DELIMITER //

-- The activities whose ids the caller put in the temporary table LeadActivity_Match (intLeadActivityID,
-- Position), in Position order, p_limit of them from p_offset (NULL: all), each with the lead's current
-- status, rep, source and mail subject, and the number of matches (TotalRecord).
CREATE PROCEDURE LeadActivity_Select(p_offset INT, p_limit INT)
BEGIN
    DECLARE v_total INT;
    DECLARE v_offset INT DEFAULT IFNULL(p_offset, 0);
    DECLARE v_limit INT DEFAULT IFNULL(p_limit, 2147483647);
    SELECT COUNT(*) INTO v_total FROM LeadActivity_Match;
    SELECT a.intLeadActivityID, a.intLeadID, a.intRepID, r.strFirstName AS strRepFirstName, r.strLastName AS strRepLastName,
           a.dtCalled, a.intLeadSourceId, s.strSourceName, a.intTimeRange, l.intLeadStatus AS intCurrentLeadStatus,
           a.strStaffComments, a.boolReminder, a.intActivityType, a.strReminderSubject, a.intAssignTo, a.intImageType,
           a.dtScheduleDateTime IS NOT NULL AS boolSchedule, a.intSchedulePhyician, a.dtReminder, a.dtScheduleDateTime,
           a.intScheduleLocation, a.intMailSendId, a.intContactStatus, a.CallSID, a.ReassignNotifyTime, a.HL7Id,
           a.intAppointmentStatus, v_total AS TotalRecord, m.strMailSubject AS MailSendSubject
    FROM LeadActivity a
    JOIN LeadActivity_Match x ON x.intLeadActivityID = a.intLeadActivityID
    LEFT JOIN Lead l ON l.intLeadId = a.intLeadID
    LEFT JOIN Member r ON r.intContactID = a.intRepID
    LEFT JOIN LeadSource s ON s.intSourceID = a.intLeadSourceId
    LEFT JOIN LeadMailSendDetails m ON m.intMailSendId = a.intMailSendId
    ORDER BY x.Position
    LIMIT v_limit OFFSET v_offset;
    DROP TEMPORARY TABLE LeadActivity_Match;
END //

-- Adds an activity (p_activityId 0) or rewrites the one given; p_result is its id (0: no such activity).
-- An unsent rep keeps the stored one.
CREATE PROCEDURE SP_PELVELIN_LeadActivity_ADD_EDIT(p_activityId BIGINT, p_activityTypeId INT, p_leadId BIGINT, p_repId INT,
    p_doctorId INT, p_locationId INT, p_leadSourceId INT, p_startTime DATETIME, p_apptStatus INT, p_timeRange INT,
    p_isReminder BOOLEAN, p_reminderTimeStamp DATETIME, p_reminderSubject VARCHAR(500), p_staffComments TEXT,
    p_mailSendId BIGINT, p_HL7ID VARCHAR(100), p_confirmationEmail BOOLEAN, p_confirmationSMS BOOLEAN,
    p_CallSID VARCHAR(100), p_ContactStatusId INT, INOUT p_result BIGINT)
BEGIN
    IF p_activityId > 0 THEN
        SET p_result = IFNULL((SELECT intLeadActivityID FROM LeadActivity WHERE intLeadActivityID = p_activityId), 0);
        UPDATE LeadActivity SET intActivityType = p_activityTypeId, intLeadID = p_leadId, intRepID = IFNULL(p_repId, intRepID),
            intSchedulePhyician = p_doctorId, intScheduleLocation = p_locationId, intLeadSourceId = p_leadSourceId,
            dtScheduleDateTime = p_startTime, intAppointmentStatus = IFNULL(p_apptStatus, 0), intTimeRange = p_timeRange,
            boolReminder = IFNULL(p_isReminder, 0), dtReminder = p_reminderTimeStamp, strReminderSubject = p_reminderSubject,
            strStaffComments = p_staffComments, intMailSendId = p_mailSendId, HL7Id = p_HL7ID,
            boolConfirmationEmail = IFNULL(p_confirmationEmail, boolConfirmationEmail),
            boolConfirmationSMS = IFNULL(p_confirmationSMS, boolConfirmationSMS), CallSID = p_CallSID,
            intContactStatus = p_ContactStatusId
        WHERE intLeadActivityID = p_activityId;
    ELSE
        INSERT INTO LeadActivity (intActivityType, intLeadID, intRepID, intSchedulePhyician, intScheduleLocation, intLeadSourceId,
            dtScheduleDateTime, intAppointmentStatus, intTimeRange, boolReminder, dtReminder, strReminderSubject, strStaffComments,
            intMailSendId, HL7Id, boolConfirmationEmail, boolConfirmationSMS, CallSID, intContactStatus)
        VALUES (p_activityTypeId, p_leadId, p_repId, p_doctorId, p_locationId, p_leadSourceId, p_startTime, IFNULL(p_apptStatus, 0),
            p_timeRange, IFNULL(p_isReminder, 0), p_reminderTimeStamp, p_reminderSubject, p_staffComments, p_mailSendId, p_HL7ID,
            p_confirmationEmail, p_confirmationSMS, p_CallSID, p_ContactStatusId);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Adds an appointment (a Schedule_Patient activity; p_activityID 0) or changes the one given; the
-- parameters not sent keep what is stored. p_result is its id (0: no such appointment).
CREATE PROCEDURE SP_PELVELIN_ActivityHistory_Appointment_AddUpdate(p_activityID BIGINT, p_leadId BIGINT, p_status INT,
    p_IsReschedule BOOLEAN, p_mailSendId BIGINT, p_repId INT, p_doctorId INT, p_procedureId INT, p_typeId INT,
    p_reminderSubject VARCHAR(500), p_locationId INT, p_startTime DATETIME, p_HL7ID VARCHAR(100),
    p_confirmationEmail BOOLEAN, p_confirmationSMS BOOLEAN, INOUT p_result BIGINT)
BEGIN
    IF p_activityID > 0 THEN
        SET p_result = IFNULL((SELECT intLeadActivityID FROM LeadActivity WHERE intLeadActivityID = p_activityID), 0);
        UPDATE LeadActivity SET intLeadID = p_leadId, intAppointmentStatus = IFNULL(p_status, 0),
            IsReschedule = IFNULL(p_IsReschedule, 0), intMailSendId = IFNULL(p_mailSendId, intMailSendId),
            intRepID = IFNULL(p_repId, intRepID), intSchedulePhyician = IFNULL(p_doctorId, intSchedulePhyician),
            ReassignNotifyTime = p_procedureId, intTimeRange = IFNULL(p_typeId, intTimeRange),
            strReminderSubject = IFNULL(p_reminderSubject, strReminderSubject),
            intScheduleLocation = IFNULL(p_locationId, intScheduleLocation), dtScheduleDateTime = IFNULL(p_startTime, dtScheduleDateTime),
            HL7Id = IFNULL(p_HL7ID, HL7Id), boolConfirmationEmail = IFNULL(p_confirmationEmail, boolConfirmationEmail),
            boolConfirmationSMS = IFNULL(p_confirmationSMS, boolConfirmationSMS)
        WHERE intLeadActivityID = p_activityID;
    ELSE
        INSERT INTO LeadActivity (intActivityType, intLeadID, intAppointmentStatus, IsReschedule, intMailSendId, intRepID,
            intSchedulePhyician, ReassignNotifyTime, intTimeRange, strReminderSubject, intScheduleLocation, dtScheduleDateTime,
            HL7Id, boolConfirmationEmail, boolConfirmationSMS)
        VALUES (6, p_leadId, IFNULL(p_status, 0), IFNULL(p_IsReschedule, 0), p_mailSendId, p_repId, p_doctorId, p_procedureId,
            p_typeId, p_reminderSubject, p_locationId, p_startTime, p_HL7ID, p_confirmationEmail, p_confirmationSMS);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Gives the lead's appointment a status and logs it; p_result is the appointment's id (0: the lead has
-- no such appointment).
CREATE PROCEDURE SP_PELVELIN_Appointment_StatusUpdate(p_activityId BIGINT, p_leadId BIGINT, p_newStatus INT, INOUT p_result BIGINT)
BEGIN
    SET p_result = IFNULL((SELECT intLeadActivityID FROM LeadActivity WHERE intLeadActivityID = p_activityId AND intLeadID = p_leadId), 0);
    IF p_result > 0 THEN
        UPDATE LeadActivity SET intAppointmentStatus = p_newStatus WHERE intLeadActivityID = p_result;
        INSERT INTO AppointmentStatusHistory (intLeadActivityID, intLeadID, intAppointmentStatus) VALUES (p_result, p_leadId, p_newStatus);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_Appointment_MarkNoShow(p_activityId BIGINT, p_leadId BIGINT, INOUT p_result BIGINT)
BEGIN
    CALL SP_PELVELIN_Appointment_StatusUpdate(p_activityId, p_leadId, 8, p_result);
END //

-- p_result: how many times the lead's appointment was canceled.
CREATE PROCEDURE SP_PELVELIN_Appointment_HasCanceledItem(p_activityId BIGINT, p_leadId BIGINT, INOUT p_result INT)
BEGIN
    SELECT COUNT(*) INTO p_result FROM AppointmentStatusHistory
    WHERE intLeadActivityID = p_activityId AND intLeadID = p_leadId AND intAppointmentStatus = 1;
END //

-- A call from Twilio: an Inbound_Call activity of the lead; p_ReturnValue is its id.
CREATE PROCEDURE SP_PELVELIN_Twilio_PhoneCall_Detected(p_leadId BIGINT, p_leadSourceId INT, p_callSid VARCHAR(100), INOUT p_ReturnValue BIGINT)
BEGIN
    INSERT INTO LeadActivity (intActivityType, intLeadID, intLeadSourceId, CallSID) VALUES (2, p_leadId, p_leadSourceId, p_callSid);
    SET p_ReturnValue = LAST_INSERT_ID();
END //

-- A call on a phone number (TwilioPhoneCall, db/Twilio.sql) with its Inbound_Call activity.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneCall_Add(p_leadId BIGINT, p_leadSourceId INT, p_phoneId INT, p_callSid VARCHAR(100))
BEGIN
    DECLARE v_activityId BIGINT;
    INSERT INTO LeadActivity (intActivityType, intLeadID, intLeadSourceId, CallSID) VALUES (2, p_leadId, p_leadSourceId, p_callSid);
    SET v_activityId = LAST_INSERT_ID();
    INSERT INTO TwilioPhoneCall (intAccountId, intLeadId, intLeadSourceId, intLeadActivityId, strPhoneSid, strCallSid)
    VALUES ((SELECT intAccountId FROM Lead WHERE intLeadId = p_leadId), p_leadId, p_leadSourceId, v_activityId,
            (SELECT strPhoneSid FROM TwilioPhoneNumber WHERE intPhoneId = p_phoneId), p_callSid);
    SELECT c.intLeadId, a.intLeadSourceId, c.intLeadActivityId, l.intAccountId, c.intCallId, c.dtCalled AS dtTimeStamp
    FROM TwilioPhoneCall c
    JOIN LeadActivity a ON a.intLeadActivityID = c.intLeadActivityId
    LEFT JOIN Lead l ON l.intLeadId = c.intLeadId
    WHERE c.intCallId = LAST_INSERT_ID();
END //

-- The lead's activities, newest first, page p_index (from 0) of p_size; without a page, the lead's
-- appointments (activities with a start time) by start time.
CREATE PROCEDURE SP_PELVELIN_LeadActivity_RetrieveByLeadId(p_leadID BIGINT, p_index INT, p_size INT)
BEGIN
    IF p_size IS NULL THEN
        CREATE OR REPLACE TEMPORARY TABLE LeadActivity_Match AS
            SELECT intLeadActivityID, ROW_NUMBER() OVER (ORDER BY dtScheduleDateTime, intLeadActivityID) AS Position
            FROM LeadActivity WHERE intLeadID = p_leadID AND dtScheduleDateTime IS NOT NULL;
        CALL LeadActivity_Select(0, NULL);
    ELSE
        CREATE OR REPLACE TEMPORARY TABLE LeadActivity_Match AS
            SELECT intLeadActivityID, ROW_NUMBER() OVER (ORDER BY dtCalled DESC, intLeadActivityID DESC) AS Position
            FROM LeadActivity WHERE intLeadID = p_leadID;
        CALL LeadActivity_Select(GREATEST(IFNULL(p_index, 0), 0) * p_size, p_size);
    END IF;
END //

-- The lead's p_last latest activities, latest first.
CREATE PROCEDURE SP_PELVELIN_LeadActivity_RetrieveRecentByLeadId(p_leadID BIGINT, p_last INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE LeadActivity_Match AS
        SELECT intLeadActivityID, ROW_NUMBER() OVER (ORDER BY intLeadActivityID DESC) AS Position
        FROM LeadActivity WHERE intLeadID = p_leadID;
    CALL LeadActivity_Select(0, IFNULL(p_last, 0));
END //

CREATE PROCEDURE SP_PELVELIN_HL7_Appointment_GET(p_hl7Id VARCHAR(100), p_accountId INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE LeadActivity_Match AS
        SELECT a.intLeadActivityID, ROW_NUMBER() OVER (ORDER BY a.intLeadActivityID) AS Position
        FROM LeadActivity a JOIN Lead l ON l.intLeadId = a.intLeadID
        WHERE a.HL7Id = p_hl7Id AND l.intAccountId = p_accountId;
    CALL LeadActivity_Select(0, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_ActivityHistory_RetrieveById(p_activityId BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE LeadActivity_Match AS
        SELECT intLeadActivityID, 1 AS Position FROM LeadActivity WHERE intLeadActivityID = p_activityId;
    CALL LeadActivity_Select(0, NULL);
END //

-- The account's activities called between p_startDate and p_endData, newest first, page p_index (from
-- 0) of p_size. A filter of 0 or empty doesn't filter: lead, rep, activity type, p_data1 (a text in the
-- staff comments or the reminder subject), p_data2 (the contact status).
CREATE PROCEDURE SP_PELVELIN_LeadActivity_Query(p_accountId INT, p_leadId BIGINT, p_repId INT, p_activityType INT,
    p_data1 VARCHAR(500), p_data2 INT, p_startDate DATETIME, p_endData DATETIME, p_index INT, p_size INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE LeadActivity_Match AS
        SELECT a.intLeadActivityID, ROW_NUMBER() OVER (ORDER BY a.dtCalled DESC, a.intLeadActivityID DESC) AS Position
        FROM LeadActivity a JOIN Lead l ON l.intLeadId = a.intLeadID
        WHERE l.intAccountId = p_accountId
          AND (IFNULL(p_leadId, 0) = 0 OR a.intLeadID = p_leadId)
          AND (IFNULL(p_repId, 0) = 0 OR a.intRepID = p_repId)
          AND (IFNULL(p_activityType, 0) = 0 OR a.intActivityType = p_activityType)
          AND (IFNULL(p_data1, '') = '' OR INSTR(a.strStaffComments, p_data1) > 0 OR INSTR(a.strReminderSubject, p_data1) > 0)
          AND (IFNULL(p_data2, 0) = 0 OR a.intContactStatus = p_data2)
          AND a.dtCalled BETWEEN p_startDate AND p_endData;
    CALL LeadActivity_Select(GREATEST(IFNULL(p_index, 0), 0) * IFNULL(p_size, 0), IFNULL(p_size, 0));
END //

CREATE PROCEDURE SP_PELVELIN_EmailSent_RetrieveById(p_emailSentId BIGINT)
BEGIN
    SELECT m.intMailSendId, m.intAccountId, a.strNameOfPractice, m.strMailBody, m.strMailFrom, m.strMailTo, m.intLeadId,
           CONCAT_WS(' ', l.strCustomerFirstName, l.strCustomerLastName) AS strLeadFullName, m.intMailSendBy,
           CONCAT_WS(' ', r.strFirstName, r.strLastName) AS strRepFullName, m.dtMailSend, m.strMailSubject, m.strAttachURL
    FROM LeadMailSendDetails m
    LEFT JOIN Account a ON a.intAccountId = m.intAccountId
    LEFT JOIN Lead l ON l.intLeadId = m.intLeadId
    LEFT JOIN Member r ON r.intContactID = m.intMailSendBy
    WHERE m.intMailSendId = p_emailSentId;
END //

-- The lead's appointments starting on p_date's day, by start time.
CREATE PROCEDURE SP_PELVELIN_LeadActivity_RetrieveAppointmentForSingleDay(p_leadId BIGINT, p_date DATETIME)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE LeadActivity_Match AS
        SELECT intLeadActivityID, ROW_NUMBER() OVER (ORDER BY dtScheduleDateTime, intLeadActivityID) AS Position
        FROM LeadActivity WHERE intLeadID = p_leadId AND DATE(dtScheduleDateTime) = DATE(p_date);
    CALL LeadActivity_Select(0, NULL);
END //

-- The account's appointments starting on p_date's day, by start time.
CREATE PROCEDURE SP_PELVELIN_LeadActivity_RetrieveAppointmentsForSingleDay(p_accountId INT, p_date DATETIME)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE LeadActivity_Match AS
        SELECT a.intLeadActivityID, ROW_NUMBER() OVER (ORDER BY a.dtScheduleDateTime, a.intLeadActivityID) AS Position
        FROM LeadActivity a JOIN Lead l ON l.intLeadId = a.intLeadID
        WHERE l.intAccountId = p_accountId AND DATE(a.dtScheduleDateTime) = DATE(p_date);
    CALL LeadActivity_Select(0, NULL);
END //

-- The account's appointments starting on p_day's day, by start time, with the lead, doctor, location
-- and procedure.
CREATE PROCEDURE SP_PELVELIN_Appointment_GetByDay(p_accountId INT, p_day DATETIME)
BEGIN
    SELECT a.intLeadActivityID, a.intLeadID, l.strCustomerFirstName AS LeadFirstName, l.strCustomerLastName AS LeadLastName,
           a.dtCalled, a.dtScheduleDateTime, a.HL7Id, a.intSchedulePhyician, a.intScheduleLocation, o.strLocationName,
           d.strFirstName AS DoctorFirstName, d.strLastName AS DoctorLastName, l.intAccountId, c.strNameOfPractice,
           a.ReassignNotifyTime, a.intTimeRange, p.strProcedureName AS STRProcedureName
    FROM LeadActivity a
    JOIN Lead l ON l.intLeadId = a.intLeadID
    LEFT JOIN Account c ON c.intAccountId = l.intAccountId
    LEFT JOIN Member d ON d.intContactID = a.intSchedulePhyician
    LEFT JOIN Location o ON o.intOfficeId = a.intScheduleLocation
    LEFT JOIN Procedures p ON p.intProcedureID = a.ReassignNotifyTime
    WHERE l.intAccountId = p_accountId AND DATE(a.dtScheduleDateTime) = DATE(p_day)
    ORDER BY a.dtScheduleDateTime, a.intLeadActivityID;
END //

-- Moves a scheduled communication (ScheduledComm, db/ScheduledCommunications.sql) to p_CommunicationTime.
CREATE PROCEDURE SP_PELVELIN_ScheduledComm_UpdateTime(p_CommunicationId BIGINT, p_CommunicationTime DATETIME)
BEGIN
    UPDATE ScheduledComm SET `DateTime` = p_CommunicationTime WHERE ScheduledCommId = p_CommunicationId;
END //

-- An appointment with its rep, doctor, location, type (AppointmentTypes name), procedure, the lead's
-- status and the lead's text reminder setting (LeadMaintenance).
CREATE PROCEDURE SP_PELVELIN_Appointment_RetrieveById(p_activityId BIGINT)
BEGIN
    SELECT a.intLeadActivityID, a.intLeadID, a.intRepID, CONCAT_WS(' ', r.strFirstName, r.strLastName) AS RepName, a.dtCalled,
           a.dtScheduleDateTime, a.intSchedulePhyician, CONCAT_WS(' ', d.strFirstName, d.strLastName) AS DoctorName,
           a.intScheduleLocation, o.strLocationName, a.intTimeRange AS ApptType,
           ELT(a.intTimeRange + 1, 'Unknown', 'Surgery', 'Consult', 'OfficeVisit', 'FollowUp', 'PreOp', 'PostOp', 'NonPatient',
               'MinorProcedure') AS ApptTypeName,
           a.ReassignNotifyTime AS ProcedureId, p.strProcedureName, l.intLeadStatus AS intCurrentLeadStatus, a.intAppointmentStatus,
           m.NeedSchTextReminder, m.SchTextMobile
    FROM LeadActivity a
    LEFT JOIN Lead l ON l.intLeadId = a.intLeadID
    LEFT JOIN LeadMaintenance m ON m.intLeadID = a.intLeadID
    LEFT JOIN Member r ON r.intContactID = a.intRepID
    LEFT JOIN Member d ON d.intContactID = a.intSchedulePhyician
    LEFT JOIN Location o ON o.intOfficeId = a.intScheduleLocation
    LEFT JOIN Procedures p ON p.intProcedureID = a.ReassignNotifyTime
    WHERE a.intLeadActivityID = p_activityId;
END //

DELIMITER ;
