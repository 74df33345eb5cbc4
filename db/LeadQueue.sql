-- The incoming queues (SqlLeadQueueProvider): HL7 messages about patients and appointments
-- (LeadQueue), payments from the EMR (QueueRevenue, and its redesign RevenueQueue) and web-API leads
-- (WebApiLead). Columns spelled as the mappers of src/DAL/LeadQueueProvider.cs read them. A queued
-- item waits until it is processed (IsProcessed, or a ProcessedStatus above 0 for RevenueQueue).
-- HL7MessageType is a BLL.LeadQueue.HL7QMessageTypes. Dates filter by day (the end day included);
-- pages count from 0.
CREATE TABLE LeadQueue (
    MessageId BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    HL7MessageId VARCHAR(200),
    HL7MessageType INT,
    PatientHL7Id VARCHAR(100),
    FirstName VARCHAR(100),
    LastName VARCHAR(100),
    EmailAddress VARCHAR(200),
    Phone1 VARCHAR(50),
    Phone2 VARCHAR(50),
    StreetAddress VARCHAR(200),
    StreetAddress2 VARCHAR(200),
    City VARCHAR(100),
    State VARCHAR(100),
    PostalCode VARCHAR(20),
    DateOfBirth DATETIME,
    IsMale BOOLEAN,
    DefaultLocation VARCHAR(200),
    DefaultDoctor VARCHAR(200),
    Patient_Comments TEXT,
    Appointment_HL7Id VARCHAR(100),
    Appointment_HL7Id2 VARCHAR(100),
    Appointment_StartTime DATETIME,
    Appointment_Duration INT,
    Appointment_Status VARCHAR(100),
    Appointment_Status2 VARCHAR(100),
    Appointment_Location VARCHAR(200),
    Appointment_Location2 VARCHAR(200),
    Appointment_Doctor VARCHAR(200),
    Appointment_Doctor2 VARCHAR(200),
    Appointment_Type VARCHAR(200),
    Appointment_Procedure VARCHAR(200),
    Appointment_Comments TEXT,
    HL7CustomNotes TEXT,
    EMRTypeId INT,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    IsProcessed BOOLEAN NOT NULL DEFAULT 0,
    ProcessedTimeStamp DATETIME
);

-- A payment (the first revenue queue); TotalCount is the count the sender gives with it.
CREATE TABLE QueueRevenue (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    RevenueHL7Id VARCHAR(100),
    LeadHL7Id VARCHAR(100),
    ApptHL7Id VARCHAR(100),
    ApptProcedure VARCHAR(200),
    PaymentAmount DOUBLE,
    PaymentTimeStamp DATETIME,
    TotalCount INT,
    Status INT
);

-- A payment transaction (the redesigned revenue queue); ProcessedStatus 0 is pending.
CREATE TABLE RevenueQueue (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LeadId BIGINT NOT NULL DEFAULT 0,
    RevenueHL7Id VARCHAR(100),
    LeadHL7Id VARCHAR(100),
    ApptHL7Id VARCHAR(100),
    ApptProcedure VARCHAR(200),
    PaymentAmount DOUBLE,
    PaymentTimeStamp DATETIME,
    RevenueStatus INT,
    RevenueStatusRaw VARCHAR(100),
    EMRTypeId INT,
    ProcessedStatus INT NOT NULL DEFAULT 0,
    ProcessedTimeStamp DATETIME,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A lead posted through the web API, with its appointment request when it has one.
CREATE TABLE WebApiLead (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    TransactionKey VARCHAR(100),
    FullName VARCHAR(200),
    EmailAddress VARCHAR(200),
    Phone1 VARCHAR(50),
    Phone2 VARCHAR(50),
    StreetAddress VARCHAR(200),
    City VARCHAR(100),
    State VARCHAR(100),
    PostalCode VARCHAR(20),
    DateOfBirth DATETIME,
    IsMale INT,
    LocationId VARCHAR(100),
    DoctorId VARCHAR(100),
    Comments TEXT,
    HasCaptcha BOOLEAN NOT NULL DEFAULT 0,
    ProcedureData TEXT,
    ReferringUrl VARCHAR(1000),
    AppointmentDoctorId INT,
    AppointmentLocationId INT,
    AppointmentProcedureId INT,
    AppointmentTypeId INT,
    AppointmentStartTime DATETIME,
    IsProcessed BOOLEAN NOT NULL DEFAULT 0,
    IsSPAM BOOLEAN NOT NULL DEFAULT 0,
    ProcessingMessages TEXT,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ProcessedTimeStamp DATETIME
);

DELIMITER //

-- ---------------------------------------------------------------- HL7 messages

-- Queues a message; selects its id.
CREATE PROCEDURE SP_Queue_Insert(p_accountId INT, p_hl7MessageId VARCHAR(200), p_hl7MessageTypeId INT,
    p_patientHL7Id VARCHAR(100), p_firstName VARCHAR(100), p_lastName VARCHAR(100), p_email VARCHAR(200),
    p_phone1 VARCHAR(50), p_phone2 VARCHAR(50), p_street VARCHAR(200), p_street2 VARCHAR(200), p_city VARCHAR(100),
    p_state VARCHAR(100), p_postal VARCHAR(20), p_dateOfBirth DATETIME, p_isMale BOOLEAN, p_defaultLocation VARCHAR(200),
    p_defaultDoctor VARCHAR(200), p_patientComments TEXT, p_appointmentHL7Id VARCHAR(100), p_appointmentHL7Id2 VARCHAR(100),
    p_appointmentStartTime DATETIME, p_appointmentDuration INT, p_appointmentStatus VARCHAR(100),
    p_appointmentStatus2 VARCHAR(100), p_appointmentLocation VARCHAR(200), p_appointmentLocation2 VARCHAR(200),
    p_appointmentDoctor VARCHAR(200), p_appointmentDoctor2 VARCHAR(200), p_appointmentType VARCHAR(200),
    p_appointmentProcedure VARCHAR(200), p_appointmentComments TEXT, p_hl7CustomNotes TEXT, p_emrTypeId INT)
BEGIN
    INSERT INTO LeadQueue (AccountId, HL7MessageId, HL7MessageType, PatientHL7Id, FirstName, LastName, EmailAddress, Phone1,
        Phone2, StreetAddress, StreetAddress2, City, State, PostalCode, DateOfBirth, IsMale, DefaultLocation, DefaultDoctor,
        Patient_Comments, Appointment_HL7Id, Appointment_HL7Id2, Appointment_StartTime, Appointment_Duration,
        Appointment_Status, Appointment_Status2, Appointment_Location, Appointment_Location2, Appointment_Doctor,
        Appointment_Doctor2, Appointment_Type, Appointment_Procedure, Appointment_Comments, HL7CustomNotes, EMRTypeId)
    VALUES (p_accountId, p_hl7MessageId, p_hl7MessageTypeId, p_patientHL7Id, p_firstName, p_lastName, p_email, p_phone1,
        p_phone2, p_street, p_street2, p_city, p_state, p_postal, p_dateOfBirth, p_isMale, p_defaultLocation, p_defaultDoctor,
        p_patientComments, p_appointmentHL7Id, p_appointmentHL7Id2, p_appointmentStartTime, p_appointmentDuration,
        p_appointmentStatus, p_appointmentStatus2, p_appointmentLocation, p_appointmentLocation2, p_appointmentDoctor,
        p_appointmentDoctor2, p_appointmentType, p_appointmentProcedure, p_appointmentComments, p_hl7CustomNotes, p_emrTypeId);
    SELECT LAST_INSERT_ID() AS MessageId;
END //

-- The messages in LeadQueue_Match (MessageId, seq), in seq order.
CREATE PROCEDURE LeadQueue_SelectRows()
BEGIN
    SELECT q.* FROM LeadQueue_Match x JOIN LeadQueue q ON q.MessageId = x.MessageId ORDER BY x.seq;
    DROP TEMPORARY TABLE LeadQueue_Match;
END //

-- The messages not processed yet, oldest first.
CREATE PROCEDURE SP_Queue_RetrieveUnProcessed()
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadQueue_Match;
    CREATE TEMPORARY TABLE LeadQueue_Match AS
        SELECT MessageId, ROW_NUMBER() OVER (ORDER BY TimeStamp, MessageId) AS seq FROM LeadQueue WHERE NOT IsProcessed;
    CALL LeadQueue_SelectRows();
END //

CREATE PROCEDURE SP_Queue_MarkAsProcessed(p_messageId BIGINT)
BEGIN
    UPDATE LeadQueue SET IsProcessed = 1, ProcessedTimeStamp = NOW() WHERE MessageId = p_messageId;
END //

-- The message's processing status.
CREATE PROCEDURE SP_Queue_CheckStatus(p_messageId VARCHAR(200))
BEGIN
    SELECT MessageId, IsProcessed, ProcessedTimeStamp FROM LeadQueue WHERE CAST(MessageId AS CHAR) = p_messageId;
END //

-- Puts the account's message back in the queue.
CREATE PROCEDURE SP_Queue_ResetMessage(p_accountId INT, p_messageId BIGINT)
BEGIN
    UPDATE LeadQueue SET IsProcessed = 0, ProcessedTimeStamp = NULL WHERE MessageId = p_messageId AND AccountId = p_accountId;
END //

-- The account's last ten messages, newest first.
CREATE PROCEDURE SP_Queue_RecentMessages(p_accountId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadQueue_Match;
    CREATE TEMPORARY TABLE LeadQueue_Match AS
        SELECT MessageId, ROW_NUMBER() OVER (ORDER BY TimeStamp DESC, MessageId DESC) AS seq FROM LeadQueue WHERE AccountId = p_accountId;
    DELETE FROM LeadQueue_Match WHERE seq > 10;
    CALL LeadQueue_SelectRows();
END //

-- The account's latest message about the appointment.
CREATE PROCEDURE SP_Queue_RetrieveLastHL7MessageForAppointment(p_accountId INT, p_appointmentHL7Id VARCHAR(100))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadQueue_Match;
    CREATE TEMPORARY TABLE LeadQueue_Match AS
        SELECT MessageId, ROW_NUMBER() OVER (ORDER BY TimeStamp DESC, MessageId DESC) AS seq
        FROM LeadQueue WHERE AccountId = p_accountId AND Appointment_HL7Id = p_appointmentHL7Id;
    DELETE FROM LeadQueue_Match WHERE seq > 1;
    CALL LeadQueue_SelectRows();
END //

-- A page of the account's messages of the type (any type for 0) matching each filter given (names,
-- email and street held in the field, phones by their last 10 digits, HL7 ids equal), queued (or,
-- with p_filterByApptTimeStamp, with an appointment) between the days given; sorted by the column
-- p_sortColumn names (default TimeStamp). Then the number of them all, as TotalCount.
CREATE PROCEDURE SP_Queue_Query(p_accountId INT, p_messageTypeId INT, p_sortAsc BOOLEAN, p_sortColumn VARCHAR(100),
    p_apptHL7Id VARCHAR(100), p_filterByApptTimeStamp BOOLEAN, p_emailAddress VARCHAR(200), p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_leadHL7Id VARCHAR(100), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50), p_street VARCHAR(200),
    p_page INT, p_max INT, p_start DATETIME, p_end DATETIME)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_page, 0), 0) * IFNULL(p_max, 0);
    DECLARE v_asc BOOLEAN DEFAULT IFNULL(p_sortAsc, 0);
    DECLARE v_total INT;
    DROP TEMPORARY TABLE IF EXISTS LeadQueue_Sort;
    CREATE TEMPORARY TABLE LeadQueue_Sort AS
        SELECT MessageId, CASE p_sortColumn
                   WHEN 'MessageId' THEN LPAD(MessageId, 20, '0')
                   WHEN 'HL7MessageId' THEN HL7MessageId
                   WHEN 'HL7MessageType' THEN LPAD(HL7MessageType, 11, '0')
                   WHEN 'PatientHL7Id' THEN PatientHL7Id
                   WHEN 'FirstName' THEN FirstName
                   WHEN 'LastName' THEN LastName
                   WHEN 'EmailAddress' THEN EmailAddress
                   WHEN 'Appointment_HL7Id' THEN Appointment_HL7Id
                   WHEN 'Appointment_StartTime' THEN DATE_FORMAT(Appointment_StartTime, '%Y%m%d%H%i%s')
                   WHEN 'ProcessedTimeStamp' THEN DATE_FORMAT(ProcessedTimeStamp, '%Y%m%d%H%i%s')
                   ELSE DATE_FORMAT(TimeStamp, '%Y%m%d%H%i%s') END AS k
        FROM LeadQueue
        WHERE AccountId = p_accountId
          AND (IFNULL(p_messageTypeId, 0) = 0 OR HL7MessageType = p_messageTypeId)
          AND (p_apptHL7Id IS NULL OR Appointment_HL7Id = p_apptHL7Id)
          AND (p_leadHL7Id IS NULL OR PatientHL7Id = p_leadHL7Id)
          AND (p_emailAddress IS NULL OR EmailAddress LIKE CONCAT('%', p_emailAddress, '%'))
          AND (p_firstName IS NULL OR FirstName LIKE CONCAT('%', p_firstName, '%'))
          AND (p_lastName IS NULL OR LastName LIKE CONCAT('%', p_lastName, '%'))
          AND (p_street IS NULL OR StreetAddress LIKE CONCAT('%', p_street, '%'))
          AND (p_phone1 IS NULL OR Lead_PhoneMatches(p_phone1, Phone1, Phone2))
          AND (p_phone2 IS NULL OR Lead_PhoneMatches(p_phone2, Phone1, Phone2))
          AND (p_start IS NULL OR IF(p_filterByApptTimeStamp, Appointment_StartTime, TimeStamp) >= DATE(p_start))
          AND (p_end IS NULL OR IF(p_filterByApptTimeStamp, Appointment_StartTime, TimeStamp) < DATE(p_end) + INTERVAL 1 DAY);
    DROP TEMPORARY TABLE IF EXISTS LeadQueue_Match;
    CREATE TEMPORARY TABLE LeadQueue_Match AS
        SELECT MessageId, ROW_NUMBER() OVER (ORDER BY IF(v_asc, k, NULL), IF(v_asc, NULL, k) DESC,
                                                      IF(v_asc, MessageId, NULL), MessageId DESC) AS seq
        FROM LeadQueue_Sort;
    DROP TEMPORARY TABLE LeadQueue_Sort;
    SELECT COUNT(*) INTO v_total FROM LeadQueue_Match;
    DELETE FROM LeadQueue_Match WHERE seq <= v_offset OR seq > v_offset + IFNULL(p_max, 0);
    CALL LeadQueue_SelectRows();
    SELECT v_total AS TotalCount;
END //

-- The distinct values the account's messages give for a kind of item (what the EMR calls its
-- locations, procedures, appointment types and doctors), by value.
CREATE PROCEDURE LeadQueue_SelectUnique(p_accountId INT, p_kind VARCHAR(20))
BEGIN
    SELECT DISTINCT v AS UniqueValue
    FROM (SELECT CASE p_kind WHEN 'location' THEN Appointment_Location WHEN 'procedure' THEN Appointment_Procedure
                             WHEN 'type' THEN Appointment_Type ELSE Appointment_Doctor END AS v
          FROM LeadQueue WHERE AccountId = p_accountId
          UNION ALL
          SELECT CASE p_kind WHEN 'location' THEN Appointment_Location2 WHEN 'doctor' THEN Appointment_Doctor2 END
          FROM LeadQueue WHERE AccountId = p_accountId
          UNION ALL
          SELECT CASE p_kind WHEN 'location' THEN DefaultLocation WHEN 'doctor' THEN DefaultDoctor END
          FROM LeadQueue WHERE AccountId = p_accountId) u
    WHERE IFNULL(v, '') <> ''
    ORDER BY v;
END //

CREATE PROCEDURE SP_Queue_RetrieveUniqueLocations(p_accountId INT)
BEGIN
    CALL LeadQueue_SelectUnique(p_accountId, 'location');
END //

CREATE PROCEDURE SP_Queue_RetrieveUniqueProcedures(p_accountId INT)
BEGIN
    CALL LeadQueue_SelectUnique(p_accountId, 'procedure');
END //

CREATE PROCEDURE SP_Queue_RetrieveUniqueAppointmentTypes(p_accountId INT)
BEGIN
    CALL LeadQueue_SelectUnique(p_accountId, 'type');
END //

CREATE PROCEDURE SP_Queue_RetrieveUniqueDoctors(p_accountId INT)
BEGIN
    CALL LeadQueue_SelectUnique(p_accountId, 'doctor');
END //

-- ---------------------------------------------------------------- revenue queue

CREATE PROCEDURE SP_Queue_RevenueInsert(OUT p_queueId INT, p_accountId INT, p_revenueHL7Id VARCHAR(100),
    p_leadHL7Id VARCHAR(100), p_apptHL7Id VARCHAR(100), p_apptDesc VARCHAR(200), p_amount DOUBLE, p_timeStamp DATETIME,
    p_totalCount INT, p_status INT)
BEGIN
    INSERT INTO QueueRevenue (AccountId, RevenueHL7Id, LeadHL7Id, ApptHL7Id, ApptProcedure, PaymentAmount, PaymentTimeStamp,
        TotalCount, Status)
    VALUES (p_accountId, p_revenueHL7Id, p_leadHL7Id, p_apptHL7Id, p_apptDesc, p_amount, p_timeStamp, p_totalCount, p_status);
    SET p_queueId = LAST_INSERT_ID();
END //

-- The account's latest payment with that HL7 id.
CREATE PROCEDURE SP_Queue_Revenue_ByHL7Id(p_accountId INT, p_revenueHL7Id VARCHAR(100))
BEGIN
    SELECT * FROM QueueRevenue WHERE AccountId = p_accountId AND RevenueHL7Id = p_revenueHL7Id ORDER BY Id DESC LIMIT 1;
END //

CREATE PROCEDURE SP_Queue_Revenue_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT * FROM QueueRevenue WHERE AccountId = p_accountId ORDER BY Id;
END //

CREATE PROCEDURE SP_Queue_RevenueDeleteByAccountId(p_accountId INT)
BEGIN
    DELETE FROM QueueRevenue WHERE AccountId = p_accountId;
END //

-- Queues a payment transaction, paid now unless a time is given.
CREATE PROCEDURE SP_RevenueQueue_Insert(OUT p_queueId BIGINT, p_accountId INT, p_revenueHL7Id VARCHAR(100),
    p_EMRTypeId INT, p_leadHL7Id VARCHAR(100), p_apptHL7Id VARCHAR(100), p_apptDesc VARCHAR(200), p_amount DOUBLE,
    p_timeStamp DATETIME, p_revenueStatusId INT, p_revenueStatusRaw VARCHAR(100))
BEGIN
    INSERT INTO RevenueQueue (AccountId, RevenueHL7Id, EMRTypeId, LeadHL7Id, ApptHL7Id, ApptProcedure, PaymentAmount,
        PaymentTimeStamp, RevenueStatus, RevenueStatusRaw)
    VALUES (p_accountId, p_revenueHL7Id, p_EMRTypeId, p_leadHL7Id, p_apptHL7Id, p_apptDesc, p_amount,
        IFNULL(p_timeStamp, NOW()), p_revenueStatusId, p_revenueStatusRaw);
    SET p_queueId = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_RevenueQueue_UpdateStatus(p_queueId BIGINT, p_statusId INT)
BEGIN
    UPDATE RevenueQueue SET ProcessedStatus = p_statusId, ProcessedTimeStamp = NOW() WHERE Id = p_queueId;
END //

CREATE PROCEDURE SP_RevenueQueue_UpdateLeadId(p_queueId BIGINT, p_leadId BIGINT)
BEGIN
    UPDATE RevenueQueue SET LeadId = p_leadId WHERE Id = p_queueId;
END //

-- The transactions not processed yet, oldest first.
CREATE PROCEDURE SP_PELVELIN_RevenueQueue_RetrievePending()
BEGIN
    SELECT * FROM RevenueQueue WHERE ProcessedStatus = 0 ORDER BY CreateDate, Id;
END //

-- ---------------------------------------------------------------- web API leads

-- Queues a lead; selects its id.
CREATE PROCEDURE SP_WebApiLead_Insert(p_accountId INT, p_transactionKey VARCHAR(100), p_fullName VARCHAR(200),
    p_email VARCHAR(200), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50), p_street VARCHAR(200), p_city VARCHAR(100),
    p_state VARCHAR(100), p_postal VARCHAR(20), p_dateOfBirth DATETIME, p_isMale INT, p_defaultLocation VARCHAR(100),
    p_defaultDoctor VARCHAR(100), p_patientComments TEXT, p_hasCaptcha BOOLEAN, p_procedureData TEXT,
    p_referringUrl VARCHAR(1000), p_appointmentDoctorId INT, p_appointmentLocationId INT, p_appointmentProcedureId INT,
    p_appointmentStartTime DATETIME)
BEGIN
    INSERT INTO WebApiLead (AccountId, TransactionKey, FullName, EmailAddress, Phone1, Phone2, StreetAddress, City, State,
        PostalCode, DateOfBirth, IsMale, LocationId, DoctorId, Comments, HasCaptcha, ProcedureData, ReferringUrl,
        AppointmentDoctorId, AppointmentLocationId, AppointmentProcedureId, AppointmentStartTime)
    VALUES (p_accountId, p_transactionKey, p_fullName, p_email, p_phone1, p_phone2, p_street, p_city, p_state, p_postal,
        p_dateOfBirth, p_isMale, p_defaultLocation, p_defaultDoctor, p_patientComments, IFNULL(p_hasCaptcha, 0),
        p_procedureData, p_referringUrl, p_appointmentDoctorId, p_appointmentLocationId, p_appointmentProcedureId,
        p_appointmentStartTime);
    SELECT LAST_INSERT_ID() AS Id;
END //

CREATE PROCEDURE SP_WebApiLead_MarkAsProcessed(p_queueId BIGINT, p_isSPAM BOOLEAN, p_processingMessage TEXT)
BEGIN
    UPDATE WebApiLead SET IsProcessed = 1, IsSPAM = IFNULL(p_isSPAM, 0), ProcessingMessages = p_processingMessage,
        ProcessedTimeStamp = NOW()
    WHERE Id = p_queueId;
END //

-- A lead taken for spam goes back in the queue as a lead.
CREATE PROCEDURE SP_WebApiLead_MarkAsNotSPAM(p_queueId BIGINT, p_accountId INT)
BEGIN
    UPDATE WebApiLead SET IsSPAM = 0, IsProcessed = 0, ProcessedTimeStamp = NULL WHERE Id = p_queueId AND AccountId = p_accountId;
END //

CREATE PROCEDURE SP_WebApiLead_ReprocessLead(p_queueId BIGINT, p_accountId INT)
BEGIN
    UPDATE WebApiLead SET IsProcessed = 0, ProcessedTimeStamp = NULL WHERE Id = p_queueId AND AccountId = p_accountId;
END //

-- The leads not processed yet, oldest first.
CREATE PROCEDURE SP_PELVELIN_WebApiLead_RetrievePending()
BEGIN
    SELECT Id, AccountId, FullName, EmailAddress, Phone1, Phone2, StreetAddress, City, State, PostalCode, DateOfBirth, IsMale,
        LocationId, DoctorId, Comments, HasCaptcha, IsProcessed, TransactionKey, TimeStamp, ProcessedTimeStamp, ProcedureData,
        ReferringUrl, AppointmentDoctorId, AppointmentLocationId, AppointmentProcedureId, AppointmentTypeId, AppointmentStartTime
    FROM WebApiLead WHERE NOT IsProcessed ORDER BY TimeStamp, Id;
END //

CREATE PROCEDURE SP_PELVELIN_WebApiLead_RetrieveById(p_queueId BIGINT)
BEGIN
    SELECT Id, AccountId, FullName, EmailAddress, Phone1, Phone2, StreetAddress, City, State, PostalCode, DateOfBirth, IsMale,
        LocationId, DoctorId, Comments, HasCaptcha, IsProcessed, TransactionKey, TimeStamp, ProcessedTimeStamp, ProcedureData,
        ReferringUrl, AppointmentDoctorId, AppointmentLocationId, AppointmentProcedureId, AppointmentTypeId, AppointmentStartTime
    FROM WebApiLead WHERE Id = p_queueId;
END //

DELIMITER ;
