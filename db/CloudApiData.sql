-- Cloud EMR integrations and HL7 blueprints (SqlCloudApiDataProvider).
-- CloudApi: one cloud EMR integration (an EMR type, optionally one EMR version; an empty version
-- serves every version). StatusId 1 is active (a new integration starts active), any other inactive.
-- IntegrationTypeId is a BLL.CloudApiData.HL7IntegrationTypes. An EMR type's name (EMRName) is the
-- name of its first integration. Accounts use an EMR type through Account.HL7MRSSystemType.
CREATE TABLE CloudApi (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(200),
    EMRTypeId INT,
    EMRVersion VARCHAR(50),
    ClientId VARCHAR(500),
    ClientSecret VARCHAR(500),
    TimeZoneTypeId INT,
    AuthenticationRedirectUrl TEXT,
    AuthenticationResetRedirectUrl TEXT,
    StatusId INT NOT NULL DEFAULT 1,
    IntegrationTypeId INT NOT NULL DEFAULT 0,
    MaxRecordsPerRequest INT NOT NULL DEFAULT 0,
    LastMessageId BIGINT,
    LastMessageTimeStamp DATETIME,
    URL_Authorize TEXT,
    URL_Token TEXT,
    URL_ResetToken TEXT,
    URL_StaffMembers TEXT,
    URL_Locations TEXT,
    URL_Procedures TEXT,
    URL_AppointmentTypes TEXT,
    URL_AppointmentStatuses TEXT,
    URL_Revenue TEXT,
    URL_PollPatients TEXT,
    URL_PollAppointments TEXT,
    URL_PushPatients TEXT,
    URL_ImportAppointments TEXT,
    URL_ImportPatients TEXT,
    URL_PushAppointmentConfirmations TEXT,
    URL_LeadSources TEXT,
    AuthToken TEXT,
    RefreshToken TEXT,
    AuthTokenExpiration DATETIME,
    Scope VARCHAR(2048)
);

-- A sync of one kind of resource (TypeId: SyncReportTypes) for an account, and its line items
-- (ActionTakenId: SyncActionTakenIds).
CREATE TABLE CloudApiSyncReport (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    JobId BIGINT,
    TypeId INT,
    StatusId INT,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    CompletedDate DATETIME
);

CREATE TABLE CloudApiSyncReportLineItem (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    ReportId INT,
    ActionTakenId INT,
    OldEntityId INT,
    NewEntityId INT,
    MappingString TEXT,
    Notes TEXT
);

-- A request to pull one kind of resource (TypeId) of an account from its EMR.
CREATE TABLE CloudJobPullResource (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    TypeId INT,
    IsCompleted BOOLEAN NOT NULL DEFAULT FALSE,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    CompletedDate DATETIME
);

-- An EMR type's HL7 template: where the message type and the account id sit in its messages. New
-- templates and blueprints are pending (IsActive false) until their status is set.
CREATE TABLE HL7Template (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(200),
    EMRTypeId INT,
    SegmentHeader VARCHAR(20),
    CompositeIndex INT,
    SubCompositeIndex INT,
    AccountId_SegmentHeader VARCHAR(20),
    AccountId_CompositeIndex INT,
    AccountId_SubCompositeIndex INT,
    IsActive BOOLEAN NOT NULL DEFAULT FALSE
);

-- A blueprint of one message type (MessageTypeId: HL7BluePrintMessageTypes) of a template, for an
-- account (AccountId 0: every account of the EMR type) and an EMR version (empty: every version).
CREATE TABLE HL7BluePrint (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    TemplateId INT,
    AccountId INT NOT NULL DEFAULT 0,
    EMRTypeId INT,
    EMRVersion VARCHAR(50),
    MessageTypeId INT,
    Name VARCHAR(200),
    IsActive BOOLEAN NOT NULL DEFAULT FALSE,
    RenderTemplate TEXT
);

-- The message type identifiers (e.g. ADT^A04) that a blueprint is detected by.
CREATE TABLE HL7BluePrintMessageTypeIdentifier (
    BluePrintId INT,
    Identifier VARCHAR(100)
);

CREATE TABLE HL7BluePrintMapping (
    BluePrintId INT,
    Mapping TEXT
);

-- A segment of a blueprint (SegmentTypeId: HL7SegmentTypes) with an example of its text, and its
-- composites.
CREATE TABLE HL7BluePrintSegment (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    ParentId INT,
    SegmentHeader VARCHAR(20),
    CompositeCount INT,
    SegmentTypeId INT,
    SegmentText TEXT
);

CREATE TABLE HL7BluePrintComposite (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    SegmentId INT,
    CompositeIndex INT,
    SubCompositeCount INT
);

-- Where a message property (PropertyId: HL7MessageProperties) sits in a blueprint's messages.
CREATE TABLE HL7BluePrintMessageProperty (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    BluePrintId INT,
    Segment VARCHAR(20),
    CompositeIndex INT,
    SubCompositeIndex INT,
    PropertyId INT
);

-- How a template renders a message property, and its create-lead and acknowledgement texts (empty:
-- the default text).
CREATE TABLE HL7MessageRenderProperty (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    TemplateId INT,
    PropertyId INT,
    DefaultValue VARCHAR(500),
    Format VARCHAR(200)
);

CREATE TABLE HL7MessageRenderTemplate (
    TemplateId INT PRIMARY KEY,
    CreateLeadTemplate TEXT,
    AcknowledgementTemplate TEXT
);

-- HL7 messages received from an account's EMR, and those sent to it.
CREATE TABLE HL7MessageReceivedQueue (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    HL7Message MEDIUMTEXT,
    MessageTypeId VARCHAR(100),
    IsProcessed BOOLEAN NOT NULL DEFAULT FALSE,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ProcessedTimeStamp DATETIME
);

CREATE TABLE HL7MessageSentQueue (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    TemplateId INT,
    MessageId VARCHAR(200),
    HL7Message MEDIUMTEXT,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    AcknowledgementTimeStamp DATETIME
);

DELIMITER //

-- The name of an EMR type: its first integration's name.
CREATE FUNCTION CloudApi_EMRName(p_emrTypeId INT) RETURNS VARCHAR(200) READS SQL DATA
BEGIN
    RETURN (SELECT Name FROM CloudApi WHERE EMRTypeId = p_emrTypeId ORDER BY Id LIMIT 1);
END //

-- ---------------------------------------------------------------- integrations

-- Inserts an integration (p_Id 0) or updates the one named by p_Id; selects its id (no row for
-- an id that doesn't exist).
CREATE PROCEDURE SP_PELVELIN_CloudApi_CreateUpdate(p_Id INT, p_Name VARCHAR(200), p_emrTypeId INT,
    p_clientId VARCHAR(500), p_clientSecret VARCHAR(500), p_authenticationRedirectUrl TEXT,
    p_AuthenticationResetRedirectUrl TEXT, p_timeZoneTypeId INT, p_lastMessageId BIGINT)
BEGIN
    DECLARE v_id INT DEFAULT p_Id;
    IF IFNULL(p_Id, 0) > 0 THEN
        UPDATE CloudApi SET Name = p_Name, EMRTypeId = p_emrTypeId, ClientId = p_clientId, ClientSecret = p_clientSecret,
            AuthenticationRedirectUrl = p_authenticationRedirectUrl,
            AuthenticationResetRedirectUrl = p_AuthenticationResetRedirectUrl, TimeZoneTypeId = p_timeZoneTypeId,
            LastMessageId = p_lastMessageId
        WHERE Id = p_Id;
    ELSE
        INSERT INTO CloudApi (Name, EMRTypeId, ClientId, ClientSecret, AuthenticationRedirectUrl,
            AuthenticationResetRedirectUrl, TimeZoneTypeId, LastMessageId)
        VALUES (p_Name, p_emrTypeId, p_clientId, p_clientSecret, p_authenticationRedirectUrl,
            p_AuthenticationResetRedirectUrl, p_timeZoneTypeId, p_lastMessageId);
        SET v_id = LAST_INSERT_ID();
    END IF;
    SELECT Id FROM CloudApi WHERE Id = v_id;
END //

-- The last message id and its time (now when none is given); selects the id of the integration updated.
CREATE PROCEDURE SP_PELVELIN_CloudApi_UpdateLastMessageInfo(p_Id INT, p_emrTypeId INT, p_lastMessageId BIGINT,
    p_lastMessageTimeStamp DATETIME)
BEGIN
    UPDATE CloudApi SET LastMessageId = p_lastMessageId, LastMessageTimeStamp = IFNULL(p_lastMessageTimeStamp, NOW())
    WHERE Id = p_Id;
    SELECT Id FROM CloudApi WHERE Id = p_Id;
END //

-- The account whose client id at the EMR type's cloud API is p_remoteClientId.
CREATE PROCEDURE SP_PELVELIN_Account_RetrieveByClientId(p_remoteClientId VARCHAR(200), p_emrTypeId INT)
BEGIN
    SELECT intAccountId FROM Account
    WHERE RemoteClientId = p_remoteClientId AND HL7MRSSystemType = p_emrTypeId
    ORDER BY intAccountId LIMIT 1;
END //

CREATE PROCEDURE CloudApi_Select(p_id INT)
BEGIN
    SELECT Id, Name, ClientId, ClientSecret, EMRTypeId, StatusId, TimeZoneTypeId, AuthenticationRedirectUrl,
           AuthenticationResetRedirectUrl, MaxRecordsPerRequest, LastMessageId, LastMessageTimeStamp, URL_Authorize,
           URL_Token, URL_ResetToken, URL_StaffMembers, URL_Locations, URL_Procedures, URL_AppointmentTypes,
           URL_AppointmentStatuses, URL_Revenue, URL_PollPatients, URL_PollAppointments, URL_PushPatients, AuthToken,
           RefreshToken, AuthTokenExpiration, URL_ImportAppointments, URL_ImportPatients,
           URL_PushAppointmentConfirmations, URL_LeadSources
    FROM CloudApi WHERE Id = p_id;
END //

-- The integration of an EMR type for a version: the one of exactly that version, else the one
-- without a version.
CREATE PROCEDURE SP_PELVELIN_CloudApi_RetreiveByEMRTypeId(p_emrTypeId INT, p_version VARCHAR(50))
BEGIN
    CALL CloudApi_Select((SELECT Id FROM CloudApi
        WHERE EMRTypeId = p_emrTypeId AND (IFNULL(EMRVersion, '') = '' OR EMRVersion = p_version)
        ORDER BY IFNULL(EMRVersion, '') = '', Id LIMIT 1));
END //

CREATE PROCEDURE SP_PELVELIN_CloudApi_RetreiveById(p_Id INT)
BEGIN
    CALL CloudApi_Select(p_Id);
END //

CREATE PROCEDURE SP_PELVELIN_CloudApi_RetreiveByName(p_name VARCHAR(200))
BEGIN
    CALL CloudApi_Select((SELECT Id FROM CloudApi WHERE Name = p_name ORDER BY Id LIMIT 1));
END //

-- The active integrations with the number of accounts on their EMR type.
CREATE PROCEDURE SP_PELVELIN_CloudApi_RetreiveActiveIntegrations()
BEGIN
    SELECT c.Id, c.Name, c.EMRTypeId, c.StatusId, c.IntegrationTypeId,
           (SELECT COUNT(*) FROM Account a WHERE a.HL7MRSSystemType = c.EMRTypeId) AS AccountCount,
           c.URL_ImportAppointments, c.URL_ImportPatients, c.URL_PollAppointments, c.URL_PollPatients,
           c.URL_AppointmentTypes, c.URL_Locations, c.URL_Procedures, c.URL_Revenue, c.URL_StaffMembers,
           c.URL_PushAppointmentConfirmations, c.URL_PushPatients
    FROM CloudApi c WHERE c.StatusId = 1 ORDER BY c.Id;
END //

-- The tokens of the EMR type's integrations for that version (and those without a version); the
-- count of the update tells whether one was found.
CREATE PROCEDURE SP_PELVELIN_CloudApi_UpdateAuthentication(p_emrTypeId INT, p_emrVersion VARCHAR(50), p_authToken TEXT,
    p_refreshToken TEXT, p_scope VARCHAR(2048), p_expiration DATETIME)
BEGIN
    UPDATE CloudApi SET AuthToken = p_authToken, RefreshToken = p_refreshToken, Scope = p_scope,
        AuthTokenExpiration = p_expiration
    WHERE EMRTypeId = p_emrTypeId AND (IFNULL(EMRVersion, '') = '' OR EMRVersion = p_emrVersion);
END //

-- ---------------------------------------------------------------- sync reports

-- Inserts a report (p_Id 0) or updates the one named by p_Id (its completion date kept when none is
-- given); Result is its id.
CREATE PROCEDURE SP_PELVELIN_CloudApiSyncReport_CreateUpdate(p_Id INT, p_accountId INT, p_jobId BIGINT, p_typeId INT,
    p_statusId INT, p_completed DATETIME)
BEGIN
    DECLARE v_id INT DEFAULT p_Id;
    IF IFNULL(p_Id, 0) > 0 THEN
        UPDATE CloudApiSyncReport SET AccountId = p_accountId, JobId = p_jobId, TypeId = p_typeId, StatusId = p_statusId,
            CompletedDate = IFNULL(p_completed, CompletedDate)
        WHERE Id = p_Id;
    ELSE
        INSERT INTO CloudApiSyncReport (AccountId, JobId, TypeId, StatusId, CompletedDate)
        VALUES (p_accountId, p_jobId, p_typeId, p_statusId, p_completed);
        SET v_id = LAST_INSERT_ID();
    END IF;
    SELECT Id AS Result FROM CloudApiSyncReport WHERE Id = v_id;
END //

-- A line item of an existing report; Result is its id, 0 when there is no such report.
CREATE PROCEDURE SP_PELVELIN_CloudApiSyncReportLineItem_Create(p_ReportId INT, p_ActionTakenId INT, p_OriginalEntity INT,
    p_NewEntity INT, p_MappingString TEXT, p_Notes TEXT)
BEGIN
    INSERT INTO CloudApiSyncReportLineItem (ReportId, ActionTakenId, OldEntityId, NewEntityId, MappingString, Notes)
    SELECT Id, p_ActionTakenId, p_OriginalEntity, p_NewEntity, p_MappingString, p_Notes
    FROM CloudApiSyncReport WHERE Id = p_ReportId;
    SELECT IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0) AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_CloudApiSyncReport_Retrieve(p_accountId INT, p_reportId INT)
BEGIN
    SELECT Id, AccountId, CreateDate, CompletedDate, StatusId
    FROM CloudApiSyncReport WHERE Id = p_reportId AND AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_CloudApiSyncReport_RetrieveLineItems(p_accountId INT, p_reportId INT)
BEGIN
    SELECT i.Id, i.ActionTakenId, i.ReportId, i.OldEntityId, i.NewEntityId, i.MappingString
    FROM CloudApiSyncReportLineItem i JOIN CloudApiSyncReport r ON r.Id = i.ReportId
    WHERE r.Id = p_reportId AND r.AccountId = p_accountId
    ORDER BY i.Id;
END //

-- ---------------------------------------------------------------- pull-resource jobs

CREATE PROCEDURE SP_PELVELIN_CloudJob_PullResource_Insert(p_accountId INT, p_typeId INT)
BEGIN
    INSERT INTO CloudJobPullResource (AccountId, TypeId) VALUES (p_accountId, p_typeId);
END //

-- Completes every pending job of the account for that resource type.
CREATE PROCEDURE SP_PELVELIN_CloudJob_PullResource_MarkCompleted(p_accountId INT, p_typeId INT)
BEGIN
    UPDATE CloudJobPullResource SET IsCompleted = TRUE, CompletedDate = NOW()
    WHERE AccountId = p_accountId AND TypeId = p_typeId AND NOT IsCompleted;
END //

CREATE PROCEDURE SP_PELVELIN_CloudJob_PullResource_RetrievePending()
BEGIN
    SELECT Id, AccountId, TypeId FROM CloudJobPullResource WHERE NOT IsCompleted ORDER BY Id;
END //

-- ---------------------------------------------------------------- HL7 templates

-- Inserts a template (p_Id 0) or updates the one named by p_Id; selects its id.
CREATE PROCEDURE SP_PELVELIN_HL7_TemplateUpsert(p_Id INT, p_name VARCHAR(200), p_emrTypeId INT, p_segmentHeader VARCHAR(20),
    p_compositeIndex INT, p_subCompositeIndex INT, p_segmentHeader_AccountId VARCHAR(20), p_compositeIndex_AccountId INT,
    p_subCompositeIndex_AccountId INT)
BEGIN
    DECLARE v_id INT DEFAULT p_Id;
    IF IFNULL(p_Id, 0) > 0 THEN
        UPDATE HL7Template SET Name = p_name, EMRTypeId = p_emrTypeId, SegmentHeader = p_segmentHeader,
            CompositeIndex = p_compositeIndex, SubCompositeIndex = p_subCompositeIndex,
            AccountId_SegmentHeader = p_segmentHeader_AccountId, AccountId_CompositeIndex = p_compositeIndex_AccountId,
            AccountId_SubCompositeIndex = p_subCompositeIndex_AccountId
        WHERE Id = p_Id;
    ELSE
        INSERT INTO HL7Template (Name, EMRTypeId, SegmentHeader, CompositeIndex, SubCompositeIndex, AccountId_SegmentHeader,
            AccountId_CompositeIndex, AccountId_SubCompositeIndex)
        VALUES (p_name, p_emrTypeId, p_segmentHeader, p_compositeIndex, p_subCompositeIndex, p_segmentHeader_AccountId,
            p_compositeIndex_AccountId, p_subCompositeIndex_AccountId);
        SET v_id = LAST_INSERT_ID();
    END IF;
    SELECT Id FROM HL7Template WHERE Id = v_id;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_TemplateUpdateStatus(p_Id INT, p_isActive BOOLEAN)
BEGIN
    UPDATE HL7Template SET IsActive = p_isActive WHERE Id = p_Id;
    SELECT ROW_COUNT();
END //

CREATE PROCEDURE HL7Template_Select(p_id INT)
BEGIN
    SELECT t.Id, t.Name, CloudApi_EMRName(t.EMRTypeId) AS EMRName, t.EMRTypeId, t.CompositeIndex, t.SubCompositeIndex,
           t.SegmentHeader, t.AccountId_CompositeIndex, t.AccountId_SubCompositeIndex, t.AccountId_SegmentHeader, t.IsActive
    FROM HL7Template t WHERE t.Id = p_id;
END //

-- The blueprints, brief: with their identifiers in one IdentifierList.
CREATE PROCEDURE HL7BluePrint_SelectBrief(p_templateId INT, p_emrTypeId INT, p_emrVersion VARCHAR(50), p_includePending BOOLEAN)
BEGIN
    SELECT b.Id, b.Name, CloudApi_EMRName(b.EMRTypeId) AS EMRName, b.EMRVersion, b.EMRTypeId, b.AccountId, b.MessageTypeId,
           b.IsActive, b.TemplateId,
           (SELECT GROUP_CONCAT(i.Identifier ORDER BY i.Identifier SEPARATOR ',')
            FROM HL7BluePrintMessageTypeIdentifier i WHERE i.BluePrintId = b.Id) AS IdentifierList
    FROM HL7BluePrint b
    WHERE (p_templateId IS NULL OR b.TemplateId = p_templateId)
      AND (p_emrTypeId IS NULL OR (b.EMRTypeId = p_emrTypeId
           AND (IFNULL(b.EMRVersion, '') = '' OR b.EMRVersion = p_emrVersion)))
      AND (b.IsActive OR p_includePending)
    ORDER BY b.Id;
END //

-- A template by id, else the EMR type's first active one; then its blueprints.
CREATE PROCEDURE SP_PELVELIN_HL7_TemplateRetrieve(p_Id INT, p_emrTypeId INT)
BEGIN
    DECLARE v_id INT DEFAULT IF(IFNULL(p_Id, 0) > 0, p_Id,
        (SELECT Id FROM HL7Template WHERE EMRTypeId = p_emrTypeId AND IsActive ORDER BY Id LIMIT 1));
    CALL HL7Template_Select(v_id);
    CALL HL7BluePrint_SelectBrief(IFNULL(v_id, 0), NULL, NULL, TRUE);
END //

-- The EMR type's active templates, and the pending ones too when asked.
CREATE PROCEDURE SP_PELVELIN_HL7_TemplateRetrieveAll(p_emrTypeId INT, p_includePending BOOLEAN)
BEGIN
    SELECT t.Id, t.Name, CloudApi_EMRName(t.EMRTypeId) AS EMRName, t.EMRTypeId, t.CompositeIndex, t.SubCompositeIndex,
           t.SegmentHeader, t.AccountId_CompositeIndex, t.AccountId_SubCompositeIndex, t.AccountId_SegmentHeader, t.IsActive
    FROM HL7Template t WHERE t.EMRTypeId = p_emrTypeId AND (t.IsActive OR p_includePending)
    ORDER BY t.Id;
END //

-- ---------------------------------------------------------------- HL7 blueprints

-- Inserts a blueprint (p_Id 0) or updates the one named by p_Id; selects its id.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintUpsert(p_Id INT, p_templateId INT, p_accountId INT, p_emrTypeId INT,
    p_emrVersion VARCHAR(50), p_hl7MessageTypeId INT, p_name VARCHAR(200))
BEGIN
    DECLARE v_id INT DEFAULT p_Id;
    IF IFNULL(p_Id, 0) > 0 THEN
        UPDATE HL7BluePrint SET TemplateId = p_templateId, AccountId = IFNULL(p_accountId, 0), EMRTypeId = p_emrTypeId,
            EMRVersion = p_emrVersion, MessageTypeId = p_hl7MessageTypeId, Name = p_name
        WHERE Id = p_Id;
    ELSE
        INSERT INTO HL7BluePrint (TemplateId, AccountId, EMRTypeId, EMRVersion, MessageTypeId, Name)
        VALUES (p_templateId, IFNULL(p_accountId, 0), p_emrTypeId, p_emrVersion, p_hl7MessageTypeId, p_name);
        SET v_id = LAST_INSERT_ID();
    END IF;
    SELECT Id FROM HL7BluePrint WHERE Id = v_id;
END //

-- The blueprint named by p_Id; else the active one of the EMR type and version (one without a
-- version serves every version) for the account (or for every account: AccountId 0), of the
-- message type and detected by the identifier where these are given. The account's own and the
-- exact version's come first.
CREATE FUNCTION HL7BluePrint_Pick(p_Id INT, p_messageTypeId INT, p_accountId INT, p_emrTypeId INT, p_emrVersion VARCHAR(50),
    p_identifier VARCHAR(100)) RETURNS INT READS SQL DATA
BEGIN
    IF IFNULL(p_Id, 0) > 0 THEN
        RETURN p_Id;
    END IF;
    RETURN (SELECT b.Id FROM HL7BluePrint b
            WHERE b.IsActive AND b.EMRTypeId = p_emrTypeId AND b.AccountId IN (IFNULL(p_accountId, 0), 0)
              AND (IFNULL(b.EMRVersion, '') = '' OR b.EMRVersion = p_emrVersion)
              AND (p_messageTypeId IS NULL OR b.MessageTypeId = p_messageTypeId)
              AND (p_identifier IS NULL OR EXISTS (SELECT 1 FROM HL7BluePrintMessageTypeIdentifier i
                                                  WHERE i.BluePrintId = b.Id AND i.Identifier = p_identifier))
            ORDER BY b.AccountId DESC, IFNULL(b.EMRVersion, '') = '', b.Id LIMIT 1);
END //

-- A blueprint, then its message properties, then its message type identifiers.
CREATE PROCEDURE HL7BluePrint_Select(p_id INT)
BEGIN
    SELECT b.Id, b.Name, CloudApi_EMRName(b.EMRTypeId) AS EMRName, b.EMRVersion, b.EMRTypeId, b.AccountId, b.MessageTypeId,
           b.IsActive, b.TemplateId
    FROM HL7BluePrint b WHERE b.Id = p_id;
    CALL SP_PELVELIN_HL7_BluePrintMessagePropertyRetrieveByBluePrint(IFNULL(p_id, 0));
    SELECT Identifier FROM HL7BluePrintMessageTypeIdentifier WHERE BluePrintId = p_id ORDER BY Identifier;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintRetrieve(p_Id INT, p_messageTypeId INT, p_accountId INT, p_emrTypeId INT,
    p_emrVersion VARCHAR(50))
BEGIN
    CALL HL7BluePrint_Select(HL7BluePrint_Pick(p_Id, IFNULL(p_messageTypeId, 0), p_accountId, p_emrTypeId, p_emrVersion, NULL));
END //

-- The blueprint that an incoming message of type p_messageType (its identifier) follows; p_Id
-- doesn't pick here, the identifier does.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintDetect(p_Id INT, p_accountId INT, p_emrTypeId INT, p_emrVersion VARCHAR(50),
    p_messageType VARCHAR(100))
BEGIN
    CALL HL7BluePrint_Select(HL7BluePrint_Pick(0, NULL, p_accountId, p_emrTypeId, p_emrVersion, IFNULL(p_messageType, '')));
END //

-- The blueprints of an EMR type and version (brief), the pending ones too when asked.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintRetrieveByEMRType(p_emrTypeId INT, p_emrVersion VARCHAR(50), p_includePending BOOLEAN)
BEGIN
    CALL HL7BluePrint_SelectBrief(NULL, IFNULL(p_emrTypeId, 0), p_emrVersion, IFNULL(p_includePending, FALSE));
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintUpdateStatus(p_Id INT, p_isActive BOOLEAN)
BEGIN
    UPDATE HL7BluePrint SET IsActive = p_isActive WHERE Id = p_Id;
    SELECT ROW_COUNT();
END //

-- Adds the identifier to an existing blueprint (once); selects how many it has by that identifier.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintMessageTypeIdentifierUpsert(p_bluePrintId INT, p_identifier VARCHAR(100))
BEGIN
    INSERT INTO HL7BluePrintMessageTypeIdentifier (BluePrintId, Identifier)
    SELECT Id, p_identifier FROM HL7BluePrint
    WHERE Id = p_bluePrintId AND NOT EXISTS (SELECT 1 FROM HL7BluePrintMessageTypeIdentifier
                                             WHERE BluePrintId = p_bluePrintId AND Identifier = p_identifier);
    SELECT COUNT(*) FROM HL7BluePrintMessageTypeIdentifier WHERE BluePrintId = p_bluePrintId AND Identifier = p_identifier;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintMessageTypeIdentifierDelete(p_bluePrintId INT, p_identifier VARCHAR(100))
BEGIN
    DELETE FROM HL7BluePrintMessageTypeIdentifier WHERE BluePrintId = p_bluePrintId AND Identifier = p_identifier;
    SELECT ROW_COUNT();
END //

-- The render template of the blueprint picked as in SP_PELVELIN_HL7_BluePrintRetrieve (any message type).
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintRetrieveRenderTemplate(p_Id INT, p_accountId INT, p_emrTypeId INT,
    p_emrVersion VARCHAR(50))
BEGIN
    SELECT RenderTemplate FROM HL7BluePrint
    WHERE Id = HL7BluePrint_Pick(p_Id, NULL, p_accountId, p_emrTypeId, p_emrVersion, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintUpdateRenderTemplate(p_Id INT, p_renderTemplate TEXT)
BEGIN
    UPDATE HL7BluePrint SET RenderTemplate = p_renderTemplate WHERE Id = p_Id;
    SELECT ROW_COUNT();
END //

-- Adds the mapping to an existing blueprint (once); selects how many it has of that mapping.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintMappingUpsert(p_bluePrintId INT, p_mapping TEXT)
BEGIN
    INSERT INTO HL7BluePrintMapping (BluePrintId, Mapping)
    SELECT Id, p_mapping FROM HL7BluePrint
    WHERE Id = p_bluePrintId AND NOT EXISTS (SELECT 1 FROM HL7BluePrintMapping
                                             WHERE BluePrintId = p_bluePrintId AND Mapping = p_mapping);
    SELECT COUNT(*) FROM HL7BluePrintMapping WHERE BluePrintId = p_bluePrintId AND Mapping = p_mapping;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintMappingDelete(p_bluePrintId INT, p_mapping TEXT)
BEGIN
    DELETE FROM HL7BluePrintMapping WHERE BluePrintId = p_bluePrintId AND Mapping = p_mapping;
    SELECT ROW_COUNT();
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintRetrieveMappings(p_bluePrintId INT)
BEGIN
    SELECT BluePrintId, Mapping FROM HL7BluePrintMapping WHERE BluePrintId = p_bluePrintId ORDER BY Mapping;
END //

-- ---------------------------------------------------------------- segments, composites, properties

-- The example text of an existing segment; selects the segment's id.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintSegmentExampleUpsert(p_SegmentId INT, p_segmentText TEXT)
BEGIN
    UPDATE HL7BluePrintSegment SET SegmentText = p_segmentText WHERE Id = p_SegmentId;
    SELECT Id FROM HL7BluePrintSegment WHERE Id = p_SegmentId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintSegmentRetrieveExampleText(p_Id INT)
BEGIN
    SELECT SegmentText FROM HL7BluePrintSegment WHERE Id = p_Id;
END //

-- Inserts a segment of an existing blueprint (p_Id 0) or updates the one named by p_Id; selects its id.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintSegmentUpsert(p_Id INT, p_parentId INT, p_compositeCount INT, p_segmentTypeId INT,
    p_segmentHeader VARCHAR(20))
BEGIN
    DECLARE v_id INT DEFAULT p_Id;
    IF IFNULL(p_Id, 0) > 0 THEN
        UPDATE HL7BluePrintSegment SET ParentId = p_parentId, CompositeCount = p_compositeCount,
            SegmentTypeId = p_segmentTypeId, SegmentHeader = p_segmentHeader
        WHERE Id = p_Id;
    ELSE
        INSERT INTO HL7BluePrintSegment (ParentId, CompositeCount, SegmentTypeId, SegmentHeader)
        SELECT Id, p_compositeCount, p_segmentTypeId, p_segmentHeader FROM HL7BluePrint WHERE Id = p_parentId;
        SET v_id = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);
    END IF;
    SELECT Id FROM HL7BluePrintSegment WHERE Id = v_id;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintSegmentDelete(p_Id INT)
BEGIN
    DELETE FROM HL7BluePrintSegment WHERE Id = p_Id;
    SELECT ROW_COUNT();
END //

-- Inserts a composite of an existing segment (p_Id 0) or updates the one named by p_Id; selects its id.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintCompositeUpsert(p_Id INT, p_segmentId INT, p_count INT, p_compositeIndex INT)
BEGIN
    DECLARE v_id INT DEFAULT p_Id;
    IF IFNULL(p_Id, 0) > 0 THEN
        UPDATE HL7BluePrintComposite SET SegmentId = p_segmentId, SubCompositeCount = p_count, CompositeIndex = p_compositeIndex
        WHERE Id = p_Id;
    ELSE
        INSERT INTO HL7BluePrintComposite (SegmentId, SubCompositeCount, CompositeIndex)
        SELECT Id, p_count, p_compositeIndex FROM HL7BluePrintSegment WHERE Id = p_segmentId;
        SET v_id = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);
    END IF;
    SELECT Id FROM HL7BluePrintComposite WHERE Id = v_id;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintCompositeDelete(p_Id INT)
BEGIN
    DELETE FROM HL7BluePrintComposite WHERE Id = p_Id;
    SELECT ROW_COUNT();
END //

-- Inserts a message property of an existing blueprint (p_Id 0) or updates the one named by p_Id; selects its id.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintMessagePropertyUpsert(p_Id INT, p_bluePrintId INT, p_segment VARCHAR(20),
    p_compositeIndex INT, p_subCompositeIndex INT, p_propertyId INT)
BEGIN
    DECLARE v_id INT DEFAULT p_Id;
    IF IFNULL(p_Id, 0) > 0 THEN
        UPDATE HL7BluePrintMessageProperty SET BluePrintId = p_bluePrintId, Segment = p_segment,
            CompositeIndex = p_compositeIndex, SubCompositeIndex = p_subCompositeIndex, PropertyId = p_propertyId
        WHERE Id = p_Id;
    ELSE
        INSERT INTO HL7BluePrintMessageProperty (BluePrintId, Segment, CompositeIndex, SubCompositeIndex, PropertyId)
        SELECT Id, p_segment, p_compositeIndex, p_subCompositeIndex, p_propertyId FROM HL7BluePrint WHERE Id = p_bluePrintId;
        SET v_id = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);
    END IF;
    SELECT Id FROM HL7BluePrintMessageProperty WHERE Id = v_id;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintMessagePropertyDelete(p_Id INT)
BEGIN
    DELETE FROM HL7BluePrintMessageProperty WHERE Id = p_Id;
    SELECT ROW_COUNT();
END //

-- A blueprint's message properties, with the blueprint's message type.
CREATE PROCEDURE SP_PELVELIN_HL7_BluePrintMessagePropertyRetrieveByBluePrint(p_bluePrintId INT)
BEGIN
    SELECT p.Id, p.BluePrintId, b.MessageTypeId, p.CompositeIndex, p.SubCompositeIndex, p.PropertyId, p.Segment
    FROM HL7BluePrintMessageProperty p JOIN HL7BluePrint b ON b.Id = p.BluePrintId
    WHERE p.BluePrintId = p_bluePrintId
    ORDER BY p.Id;
END //

-- ---------------------------------------------------------------- render properties and templates

CREATE PROCEDURE SP_PELVELIN_HL7_MessageRenderPropertyRetrieveByTemplateId(p_templateId INT)
BEGIN
    SELECT Id, TemplateId, DefaultValue, Format, PropertyId FROM HL7MessageRenderProperty
    WHERE TemplateId = p_templateId ORDER BY Id;
END //

-- Inserts a render property of an existing template (p_Id 0) or updates the one named by p_Id; selects its id.
CREATE PROCEDURE SP_PELVELIN_HL7_MessageRenderPropertyUpsert(p_Id INT, p_templateId INT, p_defaultValue VARCHAR(500),
    p_format VARCHAR(200), p_messagePropertyId INT)
BEGIN
    DECLARE v_id INT DEFAULT p_Id;
    IF IFNULL(p_Id, 0) > 0 THEN
        UPDATE HL7MessageRenderProperty SET TemplateId = p_templateId, DefaultValue = p_defaultValue, Format = p_format,
            PropertyId = p_messagePropertyId
        WHERE Id = p_Id;
    ELSE
        INSERT INTO HL7MessageRenderProperty (TemplateId, DefaultValue, Format, PropertyId)
        SELECT Id, p_defaultValue, p_format, p_messagePropertyId FROM HL7Template WHERE Id = p_templateId;
        SET v_id = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);
    END IF;
    SELECT Id FROM HL7MessageRenderProperty WHERE Id = v_id;
END //

-- The create-lead and acknowledgement texts of an existing template; selects the template's id.
CREATE PROCEDURE SP_PELVELIN_HL7_MessageRenderTemplateUpsert(p_templateId INT, p_createLeadTemplate TEXT,
    p_acknowledgementTemplate TEXT)
BEGIN
    INSERT INTO HL7MessageRenderTemplate (TemplateId, CreateLeadTemplate, AcknowledgementTemplate)
    SELECT Id, p_createLeadTemplate, p_acknowledgementTemplate FROM HL7Template WHERE Id = p_templateId
    ON DUPLICATE KEY UPDATE CreateLeadTemplate = p_createLeadTemplate, AcknowledgementTemplate = p_acknowledgementTemplate;
    SELECT TemplateId FROM HL7MessageRenderTemplate WHERE TemplateId = p_templateId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_MessageRenderTemplateRetrieve(p_templateId INT)
BEGIN
    SELECT TemplateId, CreateLeadTemplate, AcknowledgementTemplate FROM HL7MessageRenderTemplate
    WHERE TemplateId = p_templateId;
END //

-- ---------------------------------------------------------------- HL7 message queues

CREATE PROCEDURE SP_PELVELIN_HL7MessageQueueInsert(p_accountId INT, p_hl7Message MEDIUMTEXT, p_hl7MessageTypeId VARCHAR(100))
BEGIN
    INSERT INTO HL7MessageReceivedQueue (AccountId, HL7Message, MessageTypeId) VALUES (p_accountId, p_hl7Message, p_hl7MessageTypeId);
END //

-- A processed message gets its processed time; one set back to pending loses it.
CREATE PROCEDURE SP_PELVELIN_HL7MessageQueueUpdateStatus(p_Id BIGINT, p_isProcessed BOOLEAN)
BEGIN
    UPDATE HL7MessageReceivedQueue SET IsProcessed = p_isProcessed, ProcessedTimeStamp = IF(p_isProcessed, NOW(), NULL)
    WHERE Id = p_Id;
END //

-- Received messages with their account and its EMR type: p_pending (oldest first) or all of
-- p_accountId (newest first), at most p_last of them when given.
CREATE PROCEDURE HL7MessageReceivedQueue_Select(p_pending BOOLEAN, p_accountId INT, p_last INT)
BEGIN
    SELECT q.Id, q.AccountId, a.strNameOfPractice, q.HL7Message, q.MessageTypeId, a.HL7MRSSystemType AS EMRTypeId,
           CloudApi_EMRName(a.HL7MRSSystemType) AS EMRName, q.IsProcessed, q.TimeStamp, q.ProcessedTimeStamp
    FROM HL7MessageReceivedQueue q LEFT JOIN Account a ON a.intAccountId = q.AccountId
    WHERE IF(p_pending, NOT q.IsProcessed, q.AccountId = p_accountId)
    ORDER BY IF(p_pending, q.Id, -q.Id)
    LIMIT p_last;
END //

CREATE PROCEDURE SP_PELVELIN_HL7MessageQueueRetrievePending(p_last INT)
BEGIN
    CALL HL7MessageReceivedQueue_Select(TRUE, NULL, IFNULL(p_last, 2147483647));
END //

CREATE PROCEDURE SP_PELVELIN_HL7MessageQueueRetrieveRecentByAccount(p_accountId INT, p_last INT)
BEGIN
    CALL HL7MessageReceivedQueue_Select(FALSE, p_accountId, IFNULL(p_last, 2147483647));
END //

CREATE PROCEDURE SP_PELVELIN_HL7MessageSentQueueInsert(p_accountId INT, p_templateId INT, p_messageId VARCHAR(200),
    p_hl7Message MEDIUMTEXT)
BEGIN
    INSERT INTO HL7MessageSentQueue (AccountId, TemplateId, MessageId, HL7Message)
    VALUES (p_accountId, p_templateId, p_messageId, p_hl7Message);
END //

-- Marks the sent message(s) of that message id acknowledged now; selects how many.
CREATE PROCEDURE SP_PELVELIN_HL7MessageSentQueueAcknowledged(p_messageId VARCHAR(200))
BEGIN
    UPDATE HL7MessageSentQueue SET AcknowledgementTimeStamp = NOW() WHERE MessageId = p_messageId;
    SELECT ROW_COUNT();
END //

-- Sent messages, newest first, with their account and its EMR type: every account's (p_accountId
-- NULL) or one account's.
CREATE PROCEDURE HL7MessageSentQueue_Select(p_accountId INT)
BEGIN
    SELECT s.Id, s.AccountId, a.strNameOfPractice, s.HL7Message, a.HL7MRSSystemType AS EMRTypeId,
           CloudApi_EMRName(a.HL7MRSSystemType) AS EMRName, s.AcknowledgementTimeStamp, s.MessageId, s.TimeStamp, s.TemplateId
    FROM HL7MessageSentQueue s LEFT JOIN Account a ON a.intAccountId = s.AccountId
    WHERE p_accountId IS NULL OR s.AccountId = p_accountId
    ORDER BY s.Id DESC;
END //

CREATE PROCEDURE SP_PELVELIN_HL7MessageSentQueueReceiveRecent(p_accountId INT)
BEGIN
    CALL HL7MessageSentQueue_Select(NULL);
END //

CREATE PROCEDURE SP_PELVELIN_HL7MessageSentQueueRetrieveRecentByAccount(p_accountId INT)
BEGIN
    CALL HL7MessageSentQueue_Select(p_accountId);
END //

-- An account's message counts. IsActive: its EMR type has an active integration. Done: processed
-- (received) or acknowledged (sent); pending: not yet; held: pending while the integration isn't active.
CREATE PROCEDURE HL7Message_Metrics(p_accountId INT, p_total INT, p_done INT)
BEGIN
    DECLARE v_active BOOLEAN DEFAULT EXISTS (SELECT 1 FROM CloudApi c JOIN Account a ON a.HL7MRSSystemType = c.EMRTypeId
                                             WHERE a.intAccountId = p_accountId AND c.StatusId = 1);
    SELECT a.intAccountId AS AccountId, a.strNameOfPractice, a.HL7MRSSystemType AS EMRTypeId,
           CloudApi_EMRName(a.HL7MRSSystemType) AS EMRName, p_total AS TotalCount, p_done AS SuccessCount,
           p_total - p_done AS PendingCount, IF(v_active, 0, p_total - p_done) AS HeldCount, v_active AS IsActive
    FROM Account a WHERE a.intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7MessageQueueMetrics(p_accountId INT)
BEGIN
    DECLARE v_total INT DEFAULT (SELECT COUNT(*) FROM HL7MessageReceivedQueue WHERE AccountId = p_accountId);
    DECLARE v_done INT DEFAULT (SELECT COUNT(*) FROM HL7MessageReceivedQueue WHERE AccountId = p_accountId AND IsProcessed);
    CALL HL7Message_Metrics(p_accountId, v_total, v_done);
END //

CREATE PROCEDURE SP_PELVELIN_HL7MessageSentQueueMetrics(p_accountId INT)
BEGIN
    DECLARE v_total INT DEFAULT (SELECT COUNT(*) FROM HL7MessageSentQueue WHERE AccountId = p_accountId);
    DECLARE v_done INT DEFAULT (SELECT COUNT(*) FROM HL7MessageSentQueue
                                WHERE AccountId = p_accountId AND AcknowledgementTimeStamp IS NOT NULL);
    CALL HL7Message_Metrics(p_accountId, v_total, v_done);
END //

DELIMITER ;
