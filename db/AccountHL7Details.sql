-- EMR/HL7 integration of an account (SqlAccountHL7DetailsProvider). The account's EMR type is
-- Account.HL7MRSSystemType (db/Account.sql); everything else of the integration is one
-- AccountHL7Preferences row per account, made on the first write for an existing account.
CREATE TABLE AccountHL7Preferences (
    intAccountId INT PRIMARY KEY,
    chrEMRVersion VARCHAR(50),
    intLastPulledUserId INT,
    intLastPulledLocationId INT,
    intLastPulledLeadSourceId INT,
    intLastPulledProcedureId INT,
    dtLastUserPullDate DATETIME,
    dtLastLocationPullDate DATETIME,
    dtLastLeadSourcePullDate DATETIME,
    dtLastProcedurePullDate DATETIME,
    dtLastAppointmentPullDate DATETIME,
    dtLastRevenuePullDate DATETIME,
    bitPullLeadSources BOOLEAN NOT NULL DEFAULT FALSE,
    bitPullRevenue BOOLEAN NOT NULL DEFAULT FALSE,
    bitPullUsers BOOLEAN NOT NULL DEFAULT FALSE,
    bitPullLocations BOOLEAN NOT NULL DEFAULT FALSE,
    bitPullLeadPreferences BOOLEAN NOT NULL DEFAULT FALSE,
    bitPullProcedures BOOLEAN NOT NULL DEFAULT FALSE,
    bitRevenue_CreateLead BOOLEAN NOT NULL DEFAULT FALSE,
    bitRevenue_ProcessRefunds BOOLEAN NOT NULL DEFAULT FALSE,
    bitRevenue_ProcessFutureAppointments BOOLEAN NOT NULL DEFAULT FALSE,
    bitRevenue_DoNotMarkApptCompleted BOOLEAN NOT NULL DEFAULT FALSE,
    intRevenue_DaysToSearch INT,
    bitLeadSource_UpdateLeads BOOLEAN NOT NULL DEFAULT FALSE,
    bitLeadSource_CreateSource BOOLEAN NOT NULL DEFAULT FALSE,
    OnlineSchedulingStatusId INT NOT NULL DEFAULT 0,
    intOnlineSchedulingDefaultLocationId INT,
    intOnlineSchedulingDefaultDoctorId INT,
    CloudActivationStatusId INT NOT NULL DEFAULT 0,
    intPollingInterval INT,
    AuthToken TEXT,
    RefreshToken TEXT,
    AuthTokenExpiration DATETIME,
    RemoteUserName VARCHAR(200),
    RemotePassword VARCHAR(200),
    AbleToSendConfirmationToEMR BOOLEAN NOT NULL DEFAULT FALSE,
    strDefaultAppointmentStatus VARCHAR(100),
    strDefaultOutgoingAppointmentCalendar VARCHAR(100)
);

-- The SQL text the HL7 service runs for a query type, EMR type and EMR version.
CREATE TABLE HL7SqlQuery (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intQueryTypeId INT,
    intEMRTypeId INT,
    chrEMRVersion VARCHAR(50),
    strSQLQuery TEXT
);

-- Incoming EMR appointment status text -> BLL appointment status id.
CREATE TABLE AppointmentStatusMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    Mapping VARCHAR(200),
    AppointmentStatusId INT
);

-- Incoming EMR appointment type text -> appointment type id.
CREATE TABLE AppointmentTypeMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strMapping VARCHAR(200),
    intAppointmentType INT
);

-- Outbound appointment type mappings: MappingId is the EMR's id of the mapped type.
CREATE TABLE AppointmentTypeMappingOutbound (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    MappingId INT,
    intAccountId INT,
    strMapping VARCHAR(200),
    intAppointmentType INT
);

-- Appointment type id -> EMR appointment type text for appointments sent out to the EMR.
CREATE TABLE OutgoingAppointmentTypeMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    Mapping VARCHAR(200),
    AppointmentType INT
);

-- Appointment profiles (secretary -> doctor): the EMR's profile id and its mapping.
CREATE TABLE AppointmentProfileMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    ExternalId VARCHAR(200),
    Mapping VARCHAR(200)
);

-- FTP settings of a cloud EMR integration, one row per account.
CREATE TABLE CloudEMRFTPData (
    AccountId INT PRIMARY KEY,
    UserName VARCHAR(200),
    Password VARCHAR(200),
    Url VARCHAR(500),
    Port INT,
    DirectoryIncoming VARCHAR(500),
    DirectoryOutgoing VARCHAR(500)
);

-- Cloud jobs: appointment imports for a time window. StatusId 0 pending, 1 working, 2 completed.
CREATE TABLE CloudEMRImportAppointmentRequest (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    StartTime DATETIME,
    EndTime DATETIME,
    TimeStamp DATETIME,
    StatusId INT NOT NULL DEFAULT 0
);

-- Cloud jobs: appointment confirmations to push to the EMR.
CREATE TABLE CloudEMRConfirmAppointmentPushRequest (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    AppointmentId BIGINT,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    IsProcessed BOOLEAN NOT NULL DEFAULT FALSE,
    ProcessedDate DATETIME
);

-- Online scheduling appointment types. StatusId is a DAL.OnlineSchedulingAppointmentTypesStatus:
-- 0 Pending, 1 Live, 2 Deleted. Doctors are Members, locations Location rows.
CREATE TABLE OnlineSchedulingAppointmentType (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    ProcedureId INT,
    DisplayName VARCHAR(200),
    IsProcedure BOOLEAN NOT NULL DEFAULT FALSE,
    EMRAppointmentType VARCHAR(200),
    EMRAppointmentTypeId VARCHAR(100),
    DoctorId INT,
    LocationId INT,
    EMRAppointmentStatus VARCHAR(100),
    EMRAppointmentCalendar VARCHAR(100),
    Duration INT,
    StatusId INT NOT NULL DEFAULT 0,
    CreatedTimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    DeletedById INT,
    DeletedTimeStamp DATETIME,
    LastActivatedById INT,
    LastActivatedTimeStamp DATETIME
);

CREATE TABLE OnlineSchedulingAppointmentTypeDoctor (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    OnlineAppointmentTypeId INT,
    AccountId INT,
    DoctorId INT
);

CREATE TABLE OnlineSchedulingAppointmentTypeLocation (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    OnlineAppointmentTypeId INT,
    AccountId INT,
    LocationId INT
);

DELIMITER //

-- ---------------------------------------------------------------- account integration details

-- The accounts with their integration details; a NULL filter doesn't filter, p_onlyActive keeps
-- the Live accounts (BLL.Account.AccountStatus.Live = 1).
CREATE PROCEDURE AccountHL7Preferences_Select(p_accountId INT, p_emrTypeId INT, p_onlyActive BOOLEAN)
BEGIN
    SELECT a.*, s.strStateCode, p.chrEMRVersion, p.intLastPulledUserId, p.intLastPulledLocationId, p.intLastPulledLeadSourceId,
           p.intLastPulledProcedureId, p.dtLastUserPullDate, p.dtLastLocationPullDate, p.dtLastLeadSourcePullDate,
           p.dtLastProcedurePullDate, p.dtLastAppointmentPullDate, p.dtLastRevenuePullDate, p.bitPullLeadSources,
           p.bitPullRevenue, p.bitPullUsers, p.bitPullLocations, p.bitPullLeadPreferences, p.bitPullProcedures,
           p.bitRevenue_CreateLead, p.bitRevenue_ProcessRefunds, p.bitRevenue_ProcessFutureAppointments,
           p.bitRevenue_DoNotMarkApptCompleted, p.intRevenue_DaysToSearch, p.bitLeadSource_UpdateLeads,
           p.bitLeadSource_CreateSource, p.OnlineSchedulingStatusId,
           p.intOnlineSchedulingDefaultLocationId, p.intOnlineSchedulingDefaultDoctorId,
           p.CloudActivationStatusId, p.intPollingInterval, p.AuthToken,
           p.RefreshToken, p.AuthTokenExpiration, p.RemoteUserName, p.RemotePassword,
           p.AbleToSendConfirmationToEMR
    FROM Account a
    LEFT JOIN AccountHL7Preferences p ON p.intAccountId = a.intAccountId
    LEFT JOIN State s ON s.intStateId = a.intState
    WHERE (p_accountId IS NULL OR a.intAccountId = p_accountId)
      AND (p_emrTypeId IS NULL OR a.HL7MRSSystemType = p_emrTypeId)
      AND (NOT IFNULL(p_onlyActive, FALSE) OR a.intStatus = 1)
    ORDER BY a.intAccountId;
END //

-- Makes the account's preferences row if the account exists and has none yet.
CREATE PROCEDURE AccountHL7Preferences_Ensure(p_accountId INT)
BEGIN
    INSERT IGNORE INTO AccountHL7Preferences (intAccountId) SELECT intAccountId FROM Account WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_AccountHL7Preferences_ByAccountId(p_accountId INT)
BEGIN
    CALL AccountHL7Preferences_Select(p_accountId, NULL, FALSE);
END //

CREATE PROCEDURE SP_PELVELIN_AccountDetails_RetrieveByEmr(p_emrTypeId INT, p_onlyActive BOOLEAN)
BEGIN
    CALL AccountHL7Preferences_Select(NULL, p_emrTypeId, p_onlyActive);
END //

CREATE PROCEDURE SP_PELVELIN_HL7_UpdatePullRevenueStatus(p_accountId INT, p_onOff BOOLEAN)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET bitPullRevenue = p_onOff WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_UpdatePullRevenueTimeStamp(p_accountId INT, p_timeStamp DATETIME)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET dtLastRevenuePullDate = p_timeStamp WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_AccountHL7Preferences_UpdateIsMi7(p_accountId INT, p_onOff BOOLEAN)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE Account SET bitIsMi7Integrated = p_onOff WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_AccountHL7Preferences_UpdateIntegrationDetails(p_accountId INT, p_emrTypeId INT, p_emrVersion VARCHAR(50))
BEGIN
    UPDATE Account SET HL7MRSSystemType = p_emrTypeId WHERE intAccountId = p_accountId;
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET chrEMRVersion = p_emrVersion WHERE intAccountId = p_accountId;
END //

-- No time given: now.
CREATE PROCEDURE SP_PELVELIN_AccountHL7Preferences_UpdateLastApptPollTime(p_accountId INT, p_timestamp DATETIME)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET dtLastAppointmentPullDate = IFNULL(p_timestamp, NOW()) WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_AccountHL7Preferences_UpdateAppointmentStatusDefault(p_accountId INT, p_status VARCHAR(100))
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET strDefaultAppointmentStatus = p_status WHERE intAccountId = p_accountId;
END //

-- CREATE PROCEDURE SP_PELVELIN_AccountHL7Preferences_RetrieveAppointmentStatusDefault: MariaDB names hold 64 characters, so it stands below under
-- its first 64, the name the stand-in calls for it.
CREATE PROCEDURE SP_PELVELIN_AccountHL7Preferences_RetrieveAppointmentStatusDefau(p_accountId INT)
BEGIN
    SELECT strDefaultAppointmentStatus FROM AccountHL7Preferences WHERE intAccountId = p_accountId;
END //

-- The HL7 ids of the account's leads and appointments are cleared, so the next sync matches anew.
CREATE PROCEDURE SP_PELVELIN_AccountHL7_DeleteAllHL7Ids(p_accountId INT)
BEGIN
    UPDATE LeadActivity h JOIN Lead l ON l.intLeadId = h.intLeadID SET h.HL7Id = NULL WHERE l.intAccountId = p_accountId;
    UPDATE Lead SET HL7PatientId = NULL WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_RetrieveSqlForHL7(p_queryTypeId INT, p_emrTypeId INT, p_emrVersion VARCHAR(50))
BEGIN
    SELECT strSQLQuery FROM HL7SqlQuery
    WHERE intQueryTypeId = p_queryTypeId AND intEMRTypeId = p_emrTypeId AND IFNULL(chrEMRVersion, '') = IFNULL(p_emrVersion, '')
    ORDER BY Id;
END //

-- The accounts whose pull preference covers the message type (BLL.HL7QueueItem.HL7MessageTypes):
-- 2 users, 4 locations, 5 procedures, 6 lead sources, 7 and 8 revenue.
CREATE PROCEDURE SP_PELVELIN_HL7_RetrieveAccountsByPreferences(p_messageTypeId INT)
BEGIN
    SELECT intAccountId FROM AccountHL7Preferences
    WHERE CASE p_messageTypeId
            WHEN 2 THEN bitPullUsers
            WHEN 4 THEN bitPullLocations
            WHEN 5 THEN bitPullProcedures
            WHEN 6 THEN bitPullLeadSources
            WHEN 7 THEN bitPullRevenue
            WHEN 8 THEN bitPullRevenue
            ELSE FALSE
          END
    ORDER BY intAccountId;
END //

-- ---------------------------------------------------------------- cloud EMR settings
-- The updates that answer Result say whether the account exists (and so holds the values now).

-- Tokens and expiry not given keep their stored values.
CREATE PROCEDURE SP_PELVELIN_HL7_UpdateCloudEMRData(p_accountId INT, p_emrTypeId INT, p_emrStatus INT,
    p_AuthToken TEXT, p_RefreshToken TEXT, p_Expiration DATETIME)
BEGIN
    UPDATE Account SET HL7MRSSystemType = p_emrTypeId WHERE intAccountId = p_accountId;
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET CloudActivationStatusId = p_emrStatus, AuthToken = IFNULL(p_AuthToken, AuthToken),
        RefreshToken = IFNULL(p_RefreshToken, RefreshToken), AuthTokenExpiration = IFNULL(p_Expiration, AuthTokenExpiration)
    WHERE intAccountId = p_accountId;
    SELECT EXISTS(SELECT 1 FROM AccountHL7Preferences WHERE intAccountId = p_accountId) AS Result;
END //

-- New tokens replace the old ones, with their expiry (NULL: none given).
CREATE PROCEDURE SP_PELVELIN_HL7_UpdateCloudUpdateAuthentication(p_accountId INT, p_AuthToken TEXT, p_RefreshToken TEXT,
    p_EMRTypeId INT, p_Expiration DATETIME)
BEGIN
    UPDATE Account SET HL7MRSSystemType = p_EMRTypeId WHERE intAccountId = p_accountId;
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET AuthToken = p_AuthToken, RefreshToken = p_RefreshToken, AuthTokenExpiration = p_Expiration
    WHERE intAccountId = p_accountId;
    SELECT EXISTS(SELECT 1 FROM AccountHL7Preferences WHERE intAccountId = p_accountId) AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_UpdateRemoteClientId(p_accountId INT, p_clientId VARCHAR(200))
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE Account SET RemoteClientId = p_clientId WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_UpdateRemoteCredentials(p_accountId INT, p_userName VARCHAR(200), p_password VARCHAR(200))
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET RemoteUserName = p_userName, RemotePassword = p_password WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_UpdateCloudIntegrationInterval(p_accountId INT, p_interval INT)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET intPollingInterval = p_interval WHERE intAccountId = p_accountId;
    SELECT EXISTS(SELECT 1 FROM AccountHL7Preferences WHERE intAccountId = p_accountId) AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_UpdateCloudIntegrationStatus(p_accountId INT, p_status INT)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET CloudActivationStatusId = p_status WHERE intAccountId = p_accountId;
    SELECT EXISTS(SELECT 1 FROM AccountHL7Preferences WHERE intAccountId = p_accountId) AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_UpdateCloudFTPData(p_accountId INT, p_userName VARCHAR(200), p_password VARCHAR(200),
    p_Url VARCHAR(500), p_Port INT, p_incomingDirectory VARCHAR(500), p_outgoingDirectory VARCHAR(500))
BEGIN
    INSERT INTO CloudEMRFTPData (AccountId, UserName, Password, Url, Port, DirectoryIncoming, DirectoryOutgoing)
    SELECT intAccountId, p_userName, p_password, p_Url, p_Port, p_incomingDirectory, p_outgoingDirectory
    FROM Account WHERE intAccountId = p_accountId
    ON DUPLICATE KEY UPDATE UserName = p_userName, Password = p_password, Url = p_Url, Port = p_Port,
        DirectoryIncoming = p_incomingDirectory, DirectoryOutgoing = p_outgoingDirectory;
    SELECT EXISTS(SELECT 1 FROM CloudEMRFTPData WHERE AccountId = p_accountId) AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_RetrieveCloudFTPData(p_accountId INT)
BEGIN
    SELECT AccountId, UserName, Password, Url, Port, DirectoryIncoming, DirectoryOutgoing FROM CloudEMRFTPData WHERE AccountId = p_accountId;
END //

-- ---------------------------------------------------------------- cloud jobs

-- Outstanding: not completed.
CREATE PROCEDURE SP_PELVELIN_CloudJob_ImportAppointments_Retrieve()
BEGIN
    SELECT Id, AccountId, TimeStamp, StartTime, EndTime, StatusId FROM CloudEMRImportAppointmentRequest
    WHERE StatusId <> 2 ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_CloudJob_ImportAppointments_Insert(p_accountId INT, p_start DATETIME, p_end DATETIME, p_timestamp DATETIME)
BEGIN
    INSERT INTO CloudEMRImportAppointmentRequest (AccountId, StartTime, EndTime, TimeStamp)
    VALUES (p_accountId, p_start, p_end, p_timestamp);
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- The account's pending requests become working; Result: whether there was one.
CREATE PROCEDURE SP_PELVELIN_CloudJob_ImportAppointments_MarkWorking(p_accountId INT)
BEGIN
    UPDATE CloudEMRImportAppointmentRequest SET StatusId = 1 WHERE AccountId = p_accountId AND StatusId = 0;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- The account's working requests are completed; Result: whether there was one.
CREATE PROCEDURE SP_PELVELIN_CloudJob_ImportAppointments_MarkCompleted(p_accountId INT)
BEGIN
    UPDATE CloudEMRImportAppointmentRequest SET StatusId = 2 WHERE AccountId = p_accountId AND StatusId = 1;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- The requests not processed yet.
CREATE PROCEDURE SP_PELVELIN_CloudJob_ConfirmAppointmentPushRequest_Retrieve()
BEGIN
    SELECT Id, AccountId, AppointmentId, CreateTime, ProcessedDate, IsProcessed FROM CloudEMRConfirmAppointmentPushRequest
    WHERE NOT IsProcessed ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_CloudJob_ConfirmAppointmentPushRequest_Insert(p_accountId INT, p_appointmentId BIGINT)
BEGIN
    INSERT INTO CloudEMRConfirmAppointmentPushRequest (AccountId, AppointmentId) VALUES (p_accountId, p_appointmentId);
    SELECT ROW_COUNT() > 0 AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_CloudJob_ConfirmAppointmentPushRequest_MarkCompleted(p_accountId INT, p_appointmentId BIGINT)
BEGIN
    UPDATE CloudEMRConfirmAppointmentPushRequest SET IsProcessed = TRUE, ProcessedDate = NOW()
    WHERE AccountId = p_accountId AND AppointmentId = p_appointmentId AND NOT IsProcessed;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- ---------------------------------------------------------------- mappings
-- Add: a mapping id > 0 updates that mapping of the account, else a new one is added.
-- Remove: by the mapping id, or when it is 0 by the mapping's text (status, profile) or type (outgoing).

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentStatusAddUpdate(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200),
    p_statusId INT, INOUT p_result INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE AppointmentStatusMapping SET Mapping = p_mapping, AppointmentStatusId = p_statusId
        WHERE Id = p_mappingId AND AccountId = p_accountId;
        SET p_result = IF(ROW_COUNT() > 0, p_mappingId, 0);
    ELSE
        INSERT INTO AppointmentStatusMapping (AccountId, Mapping, AppointmentStatusId) VALUES (p_accountId, p_mapping, p_statusId);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentStatusMappingsRemove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200))
BEGIN
    DELETE FROM AppointmentStatusMapping
    WHERE AccountId = p_accountId AND IF(p_mappingId > 0, Id = p_mappingId, Mapping = p_mapping);
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentStatusMappingsRetrieve(p_accountId INT)
BEGIN
    SELECT Id, AccountId, Mapping, AppointmentStatusId FROM AppointmentStatusMapping WHERE AccountId = p_accountId ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentStatusMappingsCheck(p_accountId INT)
BEGIN
    SELECT EXISTS(SELECT 1 FROM AppointmentStatusMapping WHERE AccountId = p_accountId) AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_Account_AppointmentTypeMappingsAdd(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_typeId INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE AppointmentTypeMapping SET strMapping = p_mapping, intAppointmentType = p_typeId
        WHERE Id = p_mappingId AND intAccountId = p_accountId;
    ELSE
        INSERT INTO AppointmentTypeMapping (intAccountId, strMapping, intAppointmentType) VALUES (p_accountId, p_mapping, p_typeId);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_Account_AppointmentTypeMappingsRemove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_typeId INT)
BEGIN
    DELETE FROM AppointmentTypeMapping
    WHERE intAccountId = p_accountId AND IF(p_mappingId > 0, Id = p_mappingId, strMapping = p_mapping AND intAppointmentType = p_typeId);
END //

CREATE PROCEDURE SP_PELVELIN_Account_AppointmentTypeMappingsRetrieve(p_accountId INT)
BEGIN
    SELECT Id, intAccountId, strMapping, intAppointmentType FROM AppointmentTypeMapping WHERE intAccountId = p_accountId ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentTypesMappingsCheck(p_accountId INT)
BEGIN
    SELECT EXISTS(SELECT 1 FROM AppointmentTypeMapping WHERE intAccountId = p_accountId) AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_Account_OutboundAppointmentTypeMappingsAdd(p_Id INT, p_mappingId INT, p_accountId INT,
    p_mapping VARCHAR(200), p_typeId INT)
BEGIN
    IF p_Id > 0 THEN
        UPDATE AppointmentTypeMappingOutbound SET MappingId = p_mappingId, strMapping = p_mapping, intAppointmentType = p_typeId
        WHERE Id = p_Id AND intAccountId = p_accountId;
    ELSE
        INSERT INTO AppointmentTypeMappingOutbound (MappingId, intAccountId, strMapping, intAppointmentType)
        VALUES (p_mappingId, p_accountId, p_mapping, p_typeId);
    END IF;
END //

-- The caller sends the mapping's Id as @mappingId.
CREATE PROCEDURE SP_PELVELIN_Account_OutboundAppointmentTypeMappingsRemove(p_mappingId INT, p_accountId INT)
BEGIN
    DELETE FROM AppointmentTypeMappingOutbound WHERE Id = p_mappingId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_Account_OutboundAppointmentTypeMappingsRetrieve(p_accountId INT)
BEGIN
    SELECT Id, intAccountId, strMapping, MappingId, intAppointmentType FROM AppointmentTypeMappingOutbound
    WHERE intAccountId = p_accountId ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeAddUpdate(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_typeId INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE OutgoingAppointmentTypeMapping SET Mapping = p_mapping, AppointmentType = p_typeId
        WHERE Id = p_mappingId AND AccountId = p_accountId;
    ELSE
        INSERT INTO OutgoingAppointmentTypeMapping (AccountId, Mapping, AppointmentType) VALUES (p_accountId, p_mapping, p_typeId);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeRemove(p_mappingId INT, p_accountId INT, p_typeId INT)
BEGIN
    DELETE FROM OutgoingAppointmentTypeMapping
    WHERE AccountId = p_accountId AND IF(p_mappingId > 0, Id = p_mappingId, AppointmentType = p_typeId);
END //

-- CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeMappingByAccountId: MariaDB names hold 64 characters, so it stands below under
-- its first 64, the name the stand-in calls for it.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeMappingByAccountI(p_accountId INT)
BEGIN
    SELECT Id, AccountId, Mapping, AppointmentType FROM OutgoingAppointmentTypeMapping WHERE AccountId = p_accountId ORDER BY Id;
END //

-- CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeMappingByAppointmentTypeId: MariaDB names hold 64 characters, so it stands below under
-- its first 64, the name the stand-in calls for it.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeMappingByAppointm(p_accountId INT, p_typeId INT)
BEGIN
    SELECT Id, AccountId, Mapping, AppointmentType FROM OutgoingAppointmentTypeMapping
    WHERE AccountId = p_accountId AND AppointmentType = p_typeId ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeMappingsCheck(p_accountId INT)
BEGIN
    SELECT EXISTS(SELECT 1 FROM OutgoingAppointmentTypeMapping WHERE AccountId = p_accountId) AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentProfilesAdd(p_mappingId INT, p_externalId VARCHAR(200), p_accountId INT, p_mapping VARCHAR(200))
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE AppointmentProfileMapping SET ExternalId = p_externalId, Mapping = p_mapping WHERE Id = p_mappingId AND AccountId = p_accountId;
    ELSE
        INSERT INTO AppointmentProfileMapping (AccountId, ExternalId, Mapping) VALUES (p_accountId, p_externalId, p_mapping);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentProfilesRemove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200))
BEGIN
    DELETE FROM AppointmentProfileMapping
    WHERE AccountId = p_accountId AND IF(p_mappingId > 0, Id = p_mappingId, Mapping = p_mapping);
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentProfilesRemoveByAccountId(p_accountId INT)
BEGIN
    DELETE FROM AppointmentProfileMapping WHERE AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_AppointmentProfilesRetrieve(p_accountId INT)
BEGIN
    SELECT Id, AccountId, ExternalId, Mapping FROM AppointmentProfileMapping WHERE AccountId = p_accountId ORDER BY Id;
END //

-- ---------------------------------------------------------------- online scheduling

CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_UpdateStatus(p_accountId INT, p_userId INT, p_newStatus INT)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET OnlineSchedulingStatusId = p_newStatus WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentCalendar_UpdateDefault(p_accountId INT, p_calType VARCHAR(100))
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET strDefaultOutgoingAppointmentCalendar = p_calType WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentCalendar_RetrieveDefault(p_accountId INT)
BEGIN
    SELECT strDefaultOutgoingAppointmentCalendar FROM AccountHL7Preferences WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_UpdateDefaultDoctorId(p_accountId INT, p_doctorId INT)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET intOnlineSchedulingDefaultDoctorId = p_doctorId WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_UpdateDefaultLocationId(p_accountId INT, p_locationId INT)
BEGIN
    CALL AccountHL7Preferences_Ensure(p_accountId);
    UPDATE AccountHL7Preferences SET intOnlineSchedulingDefaultLocationId = p_locationId WHERE intAccountId = p_accountId;
END //

-- Adds a type (p_typeId 0) or edits the account's type; p_result is its id, 0 when none was saved.
-- A doctor or location not sent keeps the stored one (0 on a new type).
CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_ADD_EDIT(p_typeId INT, p_accountId INT, p_procedureId INT,
    p_displayName VARCHAR(200), p_isProcedure BOOLEAN, p_emrAppointmentType VARCHAR(200), p_emrAppointmentTypeId VARCHAR(100),
    p_doctorId INT, p_locationId INT, p_emrAppointmentStatus VARCHAR(100), p_emrAppointmentCalendar VARCHAR(100),
    p_duration INT, INOUT p_result INT)
BEGIN
    IF p_typeId > 0 THEN
        SET p_result = (SELECT Id FROM OnlineSchedulingAppointmentType WHERE Id = p_typeId AND AccountId = p_accountId);
        UPDATE OnlineSchedulingAppointmentType SET ProcedureId = p_procedureId, DisplayName = p_displayName,
            IsProcedure = p_isProcedure, EMRAppointmentType = p_emrAppointmentType, EMRAppointmentTypeId = p_emrAppointmentTypeId,
            DoctorId = IFNULL(p_doctorId, DoctorId), LocationId = IFNULL(p_locationId, LocationId),
            EMRAppointmentStatus = p_emrAppointmentStatus, EMRAppointmentCalendar = p_emrAppointmentCalendar, Duration = p_duration
        WHERE Id = p_typeId AND AccountId = p_accountId;
        SET p_result = IFNULL(p_result, 0);
    ELSE
        INSERT INTO OnlineSchedulingAppointmentType (AccountId, ProcedureId, DisplayName, IsProcedure, EMRAppointmentType,
            EMRAppointmentTypeId, DoctorId, LocationId, EMRAppointmentStatus, EMRAppointmentCalendar, Duration)
        VALUES (p_accountId, p_procedureId, p_displayName, p_isProcedure, p_emrAppointmentType, p_emrAppointmentTypeId,
            IFNULL(p_doctorId, 0), IFNULL(p_locationId, 0), p_emrAppointmentStatus, p_emrAppointmentCalendar, p_duration);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- p_result: the number of links removed, -1 when the type isn't the account's.
CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_RemoveDoctors(p_typeId INT, p_accountId INT, INOUT p_result INT)
BEGIN
    IF EXISTS(SELECT 1 FROM OnlineSchedulingAppointmentType WHERE Id = p_typeId AND AccountId = p_accountId) THEN
        DELETE FROM OnlineSchedulingAppointmentTypeDoctor WHERE OnlineAppointmentTypeId = p_typeId;
        SET p_result = ROW_COUNT();
    ELSE
        SET p_result = -1;
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_RemoveLocations(p_typeId INT, p_accountId INT, INOUT p_result INT)
BEGIN
    IF EXISTS(SELECT 1 FROM OnlineSchedulingAppointmentType WHERE Id = p_typeId AND AccountId = p_accountId) THEN
        DELETE FROM OnlineSchedulingAppointmentTypeLocation WHERE OnlineAppointmentTypeId = p_typeId;
        SET p_result = ROW_COUNT();
    ELSE
        SET p_result = -1;
    END IF;
END //

-- p_result: the new link's id.
CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_AddDoctor(p_typeId INT, p_accountId INT, p_doctorId INT, INOUT p_result INT)
BEGIN
    INSERT INTO OnlineSchedulingAppointmentTypeDoctor (OnlineAppointmentTypeId, AccountId, DoctorId) VALUES (p_typeId, p_accountId, p_doctorId);
    SET p_result = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_AddLocation(p_typeId INT, p_accountId INT, p_locationId INT, INOUT p_result INT)
BEGIN
    INSERT INTO OnlineSchedulingAppointmentTypeLocation (OnlineAppointmentTypeId, AccountId, LocationId) VALUES (p_typeId, p_accountId, p_locationId);
    SET p_result = LAST_INSERT_ID();
END //

-- Going Live records who activated it and when, Deleted who deleted it and when.
CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_UpdateStatus(p_accountId INT, p_typeId INT, p_userId INT, p_statusId INT)
BEGIN
    UPDATE OnlineSchedulingAppointmentType SET StatusId = p_statusId,
        LastActivatedById = IF(p_statusId = 1, p_userId, LastActivatedById),
        LastActivatedTimeStamp = IF(p_statusId = 1, NOW(), LastActivatedTimeStamp),
        DeletedById = IF(p_statusId = 2, p_userId, DeletedById),
        DeletedTimeStamp = IF(p_statusId = 2, NOW(), DeletedTimeStamp)
    WHERE Id = p_typeId AND AccountId = p_accountId;
END //

-- A removed type is marked Deleted.
CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_Remove(p_typeId INT, p_accountId INT, p_userId INT)
BEGIN
    CALL SP_PELVELIN_OnlineScheduling_AppointmentTypes_UpdateStatus(p_accountId, p_typeId, p_userId, 2);
END //

-- The types with their procedure, doctor, location and user names; p_typeId NULL: all the
-- account's types but the deleted ones.
CREATE PROCEDURE OnlineSchedulingAppointmentType_Select(p_accountId INT, p_typeId INT)
BEGIN
    SELECT t.Id, t.AccountId, t.DisplayName, t.StatusId, t.IsProcedure, t.ProcedureId, pr.strProcedureName AS ProcedureName,
           t.DoctorId, TRIM(CONCAT_WS(' ', d.strFirstName, d.strLastName)) AS DoctorName, t.LocationId,
           l.strLocationName AS LocationName, t.EMRAppointmentCalendar, t.EMRAppointmentType, t.EMRAppointmentTypeId,
           t.EMRAppointmentStatus, t.Duration, t.DeletedById, TRIM(CONCAT_WS(' ', du.strFirstName, du.strLastName)) AS DeletedByUserName,
           t.DeletedTimeStamp, t.LastActivatedById, TRIM(CONCAT_WS(' ', au.strFirstName, au.strLastName)) AS LastActivatedByUserName,
           t.LastActivatedTimeStamp, t.CreatedTimeStamp
    FROM OnlineSchedulingAppointmentType t
    LEFT JOIN Procedures pr ON pr.intProcedureID = t.ProcedureId
    LEFT JOIN Member d ON d.intContactID = t.DoctorId
    LEFT JOIN Location l ON l.intOfficeId = t.LocationId
    LEFT JOIN Member du ON du.intContactID = t.DeletedById
    LEFT JOIN Member au ON au.intContactID = t.LastActivatedById
    WHERE t.AccountId = p_accountId AND IF(p_typeId IS NULL, t.StatusId <> 2, t.Id = p_typeId)
    ORDER BY t.Id;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_RetrieveByTypeId(p_accountId INT, p_typeId INT)
BEGIN
    CALL OnlineSchedulingAppointmentType_Select(p_accountId, p_typeId);
END //

-- Three result sets: the types, their doctors, their locations.
-- CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_RetrieveByAccountId: MariaDB names hold 64 characters, so it stands below under
-- its first 64, the name the stand-in calls for it.
CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_RetrieveByAccountI(p_accountId INT)
BEGIN
    CALL OnlineSchedulingAppointmentType_Select(p_accountId, NULL);
    SELECT x.OnlineAppointmentTypeId, x.DoctorId AS Id, TRIM(CONCAT_WS(' ', m.strFirstName, m.strLastName)) AS Name
    FROM OnlineSchedulingAppointmentTypeDoctor x
    JOIN OnlineSchedulingAppointmentType t ON t.Id = x.OnlineAppointmentTypeId AND t.AccountId = p_accountId AND t.StatusId <> 2
    LEFT JOIN Member m ON m.intContactID = x.DoctorId
    ORDER BY x.Id;
    SELECT x.OnlineAppointmentTypeId, x.LocationId AS Id, l.strLocationName AS Name
    FROM OnlineSchedulingAppointmentTypeLocation x
    JOIN OnlineSchedulingAppointmentType t ON t.Id = x.OnlineAppointmentTypeId AND t.AccountId = p_accountId AND t.StatusId <> 2
    LEFT JOIN Location l ON l.intOfficeId = x.LocationId
    ORDER BY x.Id;
END //

-- Result: whether the account has appointment types that aren't deleted.
CREATE PROCEDURE SP_PELVELIN_OnlineScheduling_AppointmentTypes_AccountCheck(p_accountId INT)
BEGIN
    SELECT EXISTS(SELECT 1 FROM OnlineSchedulingAppointmentType WHERE AccountId = p_accountId AND StatusId <> 2) AS Result;
END //

DELIMITER ;
