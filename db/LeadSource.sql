-- Lead sources (SqlLeadSourceProvider): the sources leads come from, their use by accounts, their
-- types, and the mappings of EMR / mail-house strings and external (EMR) sources to them. Columns
-- spelled as the mappers of src/DAL/LeadSourceProvider.cs read them. A source whose SourceStatus
-- isn't 0 (Active) is deleted, and hidden from the accounts' lists.
CREATE TABLE LeadSource (
    intSourceID INT AUTO_INCREMENT PRIMARY KEY,
    strSourceName VARCHAR(200),
    strTranKey VARCHAR(64),
    intSourceTypeID INT NOT NULL DEFAULT 0,
    intParentSourceId INT,
    intAccountId INT,
    intRepId INT,
    IsDeleted BOOLEAN NOT NULL DEFAULT 0,
    IsPPC BOOLEAN NOT NULL DEFAULT 0,
    IsEMR BOOLEAN NOT NULL DEFAULT 0,
    OverWriteSourceOnReferrer BOOLEAN NOT NULL DEFAULT 0,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- An account's use of a lead source: its own name and type for it, the rep and the Mercury notify
-- time frame.
CREATE TABLE AccountLeadSource (
    intAccountId INT NOT NULL,
    intSourceID INT NOT NULL,
    strSourceName VARCHAR(200),
    intSourceTypeID INT,
    intRepId INT,
    intTimeFrame INT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    PRIMARY KEY (intAccountId, intSourceID)
);

CREATE TABLE LeadSourceType (
    intSourceTypeID INT AUTO_INCREMENT PRIMARY KEY,
    strSourceTypeName VARCHAR(200)
);

CREATE TABLE LeadSourceMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intSourceId INT,
    strMapping VARCHAR(500)
);

CREATE TABLE LeadSourceTypeMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intSourceTypeId INT,
    strMapping VARCHAR(500)
);

-- The string an account's lead source (and referrer) is sent out as.
CREATE TABLE OutgoingLeadSourceMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intSourceId INT,
    ReferrerId INT,
    strMapping VARCHAR(500)
);

-- Lead sources of an account's external system (EMR), ids as strings; StatusId is an
-- ExternalLeadSourceStatuses (0 Active, 1 Deleted).
CREATE TABLE ExternalLeadSource (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LeadSourceId VARCHAR(100),
    LeadSourceName VARCHAR(200),
    ParentId VARCHAR(100),
    StatusId INT NOT NULL DEFAULT 0,
    IsOutboundDefault BOOLEAN NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LastUpdated DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- An account's default external lead source and referrer source (external ids).
CREATE TABLE ExternalLeadSourceDefault (
    AccountId INT PRIMARY KEY,
    LeadSourceId VARCHAR(100),
    ReferrerSourceId VARCHAR(100)
);

DELIMITER //

-- The lead sources an account uses, under the account's name for them and with its rep.
CREATE PROCEDURE SP_PELVELIN_LeadSources_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT s.intSourceID, COALESCE(a.strSourceName, s.strSourceName) AS strSourceName, s.strTranKey, s.IsDeleted,
           s.IsPPC, s.IsEMR, a.intRepId AS RepId, a.intAccountId, s.OverWriteSourceOnReferrer, s.dtCreateDate
    FROM AccountLeadSource a JOIN LeadSource s ON s.intSourceID = a.intSourceID
    WHERE a.intAccountId = p_accountId
    ORDER BY strSourceName, s.intSourceID;
END //

CREATE PROCEDURE SP_PELVELIN_LeadSources_RetrieveByPartnerId(p_partnerId INT)
BEGIN
    SELECT s.intSourceID, s.strSourceName, s.strTranKey, s.IsDeleted, s.IsPPC, s.IsEMR, s.intRepId AS RepId,
           s.intAccountId, s.OverWriteSourceOnReferrer, s.dtCreateDate
    FROM PartnerLeadSource p JOIN LeadSource s ON s.intSourceID = p.intSourceId
    WHERE p.intPartnerId = p_partnerId
    ORDER BY s.strSourceName, s.intSourceID;
END //

CREATE PROCEDURE SP_PELVELIN_LeadSources_RetrieveAllHidden()
BEGIN
    SELECT intSourceID, strSourceName, strTranKey, IsDeleted, IsPPC, IsEMR, intRepId AS RepId, intAccountId,
           OverWriteSourceOnReferrer, dtCreateDate
    FROM LeadSource WHERE IsDeleted
    ORDER BY strSourceName, intSourceID;
END //

CREATE PROCEDURE SP_PELVELIN_LeadSources_RetrieveById(p_leadSourceId INT)
BEGIN
    SELECT intSourceID, strSourceName, strTranKey, IsDeleted, IsPPC, IsEMR, intRepId AS RepId, intAccountId,
           OverWriteSourceOnReferrer, dtCreateDate
    FROM LeadSource WHERE intSourceID = p_leadSourceId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadSources_RetrieveByAccountIdAndName(p_accountId INT, p_leadSourceName VARCHAR(200))
BEGIN
    SELECT s.intSourceID, COALESCE(a.strSourceName, s.strSourceName) AS strSourceName, s.strTranKey, s.IsDeleted,
           s.IsPPC, s.IsEMR, a.intRepId AS RepId, a.intAccountId, s.OverWriteSourceOnReferrer, s.dtCreateDate
    FROM AccountLeadSource a JOIN LeadSource s ON s.intSourceID = a.intSourceID
    WHERE a.intAccountId = p_accountId AND COALESCE(a.strSourceName, s.strSourceName) = p_leadSourceName
    ORDER BY s.IsDeleted, s.intSourceID;
END //

CREATE PROCEDURE SP_PELVELIN_LeadSources_RetrieveByAccountIdAndKey(p_accountId INT, p_transactionKey VARCHAR(64))
BEGIN
    SELECT s.intSourceID, COALESCE(a.strSourceName, s.strSourceName) AS strSourceName, s.strTranKey, s.IsDeleted,
           s.IsPPC, s.IsEMR, a.intRepId AS RepId, a.intAccountId, s.OverWriteSourceOnReferrer, s.dtCreateDate
    FROM AccountLeadSource a JOIN LeadSource s ON s.intSourceID = a.intSourceID
    WHERE a.intAccountId = p_accountId AND s.strTranKey = p_transactionKey;
END //

-- Creates a lead source for the account (with a new transaction key) and adds it to the account,
-- or updates the one whose id is given; p_returnValue is its id.
CREATE PROCEDURE SP_PELVELIN_LeadSource_AddUpdate(p_accountId INT, p_sourceName VARCHAR(200), p_sourceType INT,
    p_parentSourceId INT, p_repId INT, p_intSourceID INT, p_SourceStatus INT, INOUT p_returnValue INT)
BEGIN
    IF p_intSourceID > 0 THEN
        UPDATE LeadSource SET strSourceName = p_sourceName, intSourceTypeID = IFNULL(p_sourceType, 0),
            intParentSourceId = IFNULL(p_parentSourceId, intParentSourceId), intRepId = IFNULL(p_repId, intRepId),
            IsDeleted = IFNULL(p_SourceStatus, 0) <> 0
        WHERE intSourceID = p_intSourceID;
        SET p_returnValue = IF(EXISTS (SELECT 1 FROM LeadSource WHERE intSourceID = p_intSourceID), p_intSourceID, 0);
    ELSE
        INSERT INTO LeadSource (strSourceName, strTranKey, intSourceTypeID, intParentSourceId, intAccountId, intRepId, IsDeleted)
        VALUES (p_sourceName, REPLACE(UUID(), '-', ''), IFNULL(p_sourceType, 0), p_parentSourceId, p_accountId, p_repId,
                IFNULL(p_SourceStatus, 0) <> 0);
        SET p_returnValue = LAST_INSERT_ID();
        INSERT INTO AccountLeadSource (intAccountId, intSourceID, intRepId) VALUES (p_accountId, p_returnValue, p_repId);
    END IF;
END //

-- Adds a lead source to an account or changes the account's name, type, rep or time frame for it
-- (a value not sent keeps the stored one); p_returnValue is the lead source id, 0 if there's no
-- such lead source.
CREATE PROCEDURE SP_PELVELIN_LeadSource_AddToAccount(p_accountId INT, p_leadSourceId INT, p_sourceType INT,
    p_sourceName VARCHAR(200), p_repId INT, p_timeFrame INT, INOUT p_returnValue INT)
BEGIN
    SET p_returnValue = 0;
    IF EXISTS (SELECT 1 FROM LeadSource WHERE intSourceID = p_leadSourceId) THEN
        INSERT INTO AccountLeadSource (intAccountId, intSourceID, strSourceName, intSourceTypeID, intRepId, intTimeFrame)
        VALUES (p_accountId, p_leadSourceId, p_sourceName, p_sourceType, p_repId, p_timeFrame)
        ON DUPLICATE KEY UPDATE strSourceName = IFNULL(p_sourceName, strSourceName),
            intSourceTypeID = IFNULL(p_sourceType, intSourceTypeID), intRepId = IFNULL(p_repId, intRepId),
            intTimeFrame = IFNULL(p_timeFrame, intTimeFrame);
        SET p_returnValue = p_leadSourceId;
    END IF;
END //

-- The lead source as the account uses it, with its type; nothing if the account doesn't use it.
CREATE PROCEDURE SP_PELVELIN_LeadSourceFullyPopulated_ById(p_leadSourceId INT, p_accountId INT)
BEGIN
    SELECT s.intSourceID, COALESCE(a.strSourceName, s.strSourceName) AS strSourceName, s.strTranKey, s.IsDeleted,
           s.IsPPC, s.IsEMR, a.intAccountId, a.intRepId, s.OverWriteSourceOnReferrer, s.dtCreateDate,
           COALESCE(a.intSourceTypeID, s.intSourceTypeID) AS intSourceTypeID
    FROM AccountLeadSource a JOIN LeadSource s ON s.intSourceID = a.intSourceID
    WHERE a.intAccountId = p_accountId AND a.intSourceID = p_leadSourceId;
END //

-- Referrers in lead source shape: the active ones, and all of them.
CREATE PROCEDURE SP_PELVELIN_Referrer_Retrieve()
BEGIN
    SELECT intReferrerId AS intSourceID, strReferrerName AS strSourceName, strTranKey, intStatus <> 0 AS IsDeleted,
           bitIsLeadSource AS OverWriteSourceOnReferrer
    FROM Referrer WHERE intStatus = 0
    ORDER BY strReferrerName, intReferrerId;
END //

CREATE PROCEDURE SP_PELVELIN_Referrer_RetrieveAll()
BEGIN
    SELECT intReferrerId AS intSourceID, strReferrerName AS strSourceName, strTranKey, intStatus <> 0 AS IsDeleted,
           bitIsLeadSource AS OverWriteSourceOnReferrer
    FROM Referrer
    ORDER BY strReferrerName, intReferrerId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadSourceTypes_RetrieveAll()
BEGIN
    SELECT intSourceTypeID, strSourceTypeName FROM LeadSourceType ORDER BY strSourceTypeName, intSourceTypeID;
END //

-- Mercury: the account's lead sources with their notify time frame and when a lead last came in.
CREATE PROCEDURE SP_PELVELIN_LeadSourcesMercury_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT s.intSourceID, COALESCE(a.strSourceName, s.strSourceName) AS strSourceName, s.strTranKey, s.IsPPC, s.IsEMR,
           a.intAccountId, a.intTimeFrame,
           (SELECT MAX(l.dtLeadPosted) FROM Lead l WHERE l.intAccountId = a.intAccountId AND l.intLeadSourceId = a.intSourceID) AS dtLastPosted,
           s.dtCreateDate
    FROM AccountLeadSource a JOIN LeadSource s ON s.intSourceID = a.intSourceID
    WHERE a.intAccountId = p_accountId AND NOT s.IsDeleted
    ORDER BY strSourceName, s.intSourceID;
END //

CREATE PROCEDURE SP_PELVELIN_LeadSourcesMercury_RetrieveById(p_accountId INT, p_leadSourceId INT)
BEGIN
    SELECT s.intSourceID, COALESCE(a.strSourceName, s.strSourceName) AS strSourceName, s.strTranKey, s.IsPPC, s.IsEMR,
           a.intAccountId, a.intTimeFrame,
           (SELECT MAX(l.dtLeadPosted) FROM Lead l WHERE l.intAccountId = a.intAccountId AND l.intLeadSourceId = a.intSourceID) AS dtLastPosted,
           s.dtCreateDate
    FROM AccountLeadSource a JOIN LeadSource s ON s.intSourceID = a.intSourceID
    WHERE a.intAccountId = p_accountId AND a.intSourceID = p_leadSourceId;
END //

-- The row's result is the lead source id when the account uses that source.
CREATE PROCEDURE SP_PELVELIN_LeadSourcesMercury_UpdateNotifyTime(p_accountId INT, p_leadSourceId INT, p_timeFrame INT)
BEGIN
    UPDATE AccountLeadSource SET intTimeFrame = p_timeFrame WHERE intAccountId = p_accountId AND intSourceID = p_leadSourceId;
    SELECT intSourceID AS result FROM AccountLeadSource WHERE intAccountId = p_accountId AND intSourceID = p_leadSourceId;
END //

-- Mappings of an account's EMR strings to lead sources.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceAdd(p_SourceId INT, p_accountId INT, p_mappingString VARCHAR(500), INOUT p_result INT)
BEGIN
    INSERT INTO LeadSourceMapping (intAccountId, intSourceId, strMapping) VALUES (p_accountId, p_SourceId, p_mappingString);
    SET p_result = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceAddUpdate(p_mappingId INT, p_SourceId INT, p_accountId INT,
    p_mappingString VARCHAR(500), INOUT p_result INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE LeadSourceMapping SET intSourceId = p_SourceId, strMapping = p_mappingString
        WHERE Id = p_mappingId AND intAccountId = p_accountId;
        SET p_result = p_mappingId;
    ELSE
        INSERT INTO LeadSourceMapping (intAccountId, intSourceId, strMapping) VALUES (p_accountId, p_SourceId, p_mappingString);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Removes the mapping by id, or without an id the account's mapping of that string to that source.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceRemove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(500), p_SourceId INT)
BEGIN
    DELETE FROM LeadSourceMapping
    WHERE intAccountId = p_accountId
      AND IF(p_mappingId > 0, Id = p_mappingId, intSourceId = p_SourceId AND strMapping = p_mapping);
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceMappingsBySourceId(p_accountId INT, p_SourceId INT)
BEGIN
    SELECT m.Id, m.strMapping, m.intSourceId, s.strSourceName, m.intAccountId
    FROM LeadSourceMapping m LEFT JOIN LeadSource s ON s.intSourceID = m.intSourceId
    WHERE m.intAccountId = p_accountId AND m.intSourceId = p_SourceId
    ORDER BY m.Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceMappingsByAccountId(p_accountId INT)
BEGIN
    SELECT m.Id, m.strMapping, m.intSourceId, s.strSourceName, m.intAccountId
    FROM LeadSourceMapping m LEFT JOIN LeadSource s ON s.intSourceID = m.intSourceId
    WHERE m.intAccountId = p_accountId
    ORDER BY m.Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceRemoveByLeadSource(p_accountId INT, p_SourceId INT)
BEGIN
    DELETE FROM LeadSourceMapping WHERE intAccountId = p_accountId AND intSourceId = p_SourceId;
END //

-- The same for lead source types.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceTypeAdd(p_sourceTypeId INT, p_accountId INT, p_mappingString VARCHAR(500), INOUT p_result INT)
BEGIN
    INSERT INTO LeadSourceTypeMapping (intAccountId, intSourceTypeId, strMapping) VALUES (p_accountId, p_sourceTypeId, p_mappingString);
    SET p_result = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceTypeAddUpdate(p_mappingId INT, p_sourceTypeId INT, p_accountId INT,
    p_mappingString VARCHAR(500), INOUT p_result INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE LeadSourceTypeMapping SET intSourceTypeId = p_sourceTypeId, strMapping = p_mappingString
        WHERE Id = p_mappingId AND intAccountId = p_accountId;
        SET p_result = p_mappingId;
    ELSE
        INSERT INTO LeadSourceTypeMapping (intAccountId, intSourceTypeId, strMapping) VALUES (p_accountId, p_sourceTypeId, p_mappingString);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceTypeRemove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(500), p_sourceTypeId INT)
BEGIN
    DELETE FROM LeadSourceTypeMapping
    WHERE intAccountId = p_accountId
      AND IF(p_mappingId > 0, Id = p_mappingId, intSourceTypeId = p_sourceTypeId AND strMapping = p_mapping);
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceTypeMappingsBySourceId(p_accountId INT, p_sourceTypeId INT)
BEGIN
    SELECT m.Id, m.strMapping, m.intSourceTypeId, t.strSourceTypeName, m.intAccountId
    FROM LeadSourceTypeMapping m LEFT JOIN LeadSourceType t ON t.intSourceTypeID = m.intSourceTypeId
    WHERE m.intAccountId = p_accountId AND m.intSourceTypeId = p_sourceTypeId
    ORDER BY m.Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceTypeMappingsByAccountId(p_accountId INT)
BEGIN
    SELECT m.Id, m.strMapping, m.intSourceTypeId, t.strSourceTypeName, m.intAccountId
    FROM LeadSourceTypeMapping m LEFT JOIN LeadSourceType t ON t.intSourceTypeID = m.intSourceTypeId
    WHERE m.intAccountId = p_accountId
    ORDER BY m.Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LeadSourceTypeRemoveByLeadSourceType(p_accountId INT, p_sourceTypeId INT)
BEGIN
    DELETE FROM LeadSourceTypeMapping WHERE intAccountId = p_accountId AND intSourceTypeId = p_sourceTypeId;
END //

-- Outgoing (mail house) mappings: one per account and lead source; saving again replaces it.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingLeadSourceAddUpdate(p_leadSourceId INT, p_accountId INT,
    p_mappingString VARCHAR(500), p_RefererId INT, p_MappingId INT, INOUT p_result INT)
BEGIN
    SET p_result = IF(p_MappingId > 0, p_MappingId,
        (SELECT MIN(Id) FROM OutgoingLeadSourceMapping WHERE intAccountId = p_accountId AND intSourceId = p_leadSourceId));
    IF p_result IS NOT NULL THEN
        UPDATE OutgoingLeadSourceMapping SET intSourceId = p_leadSourceId, ReferrerId = p_RefererId, strMapping = p_mappingString
        WHERE Id = p_result AND intAccountId = p_accountId;
    ELSE
        INSERT INTO OutgoingLeadSourceMapping (intAccountId, intSourceId, ReferrerId, strMapping)
        VALUES (p_accountId, p_leadSourceId, p_RefererId, p_mappingString);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingLeadSourceRemove(p_mappingId INT, p_accountId INT, p_leadSourceId INT)
BEGIN
    DELETE FROM OutgoingLeadSourceMapping
    WHERE intAccountId = p_accountId AND IF(p_mappingId > 0, Id = p_mappingId, intSourceId = p_leadSourceId);
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingLeadSourceMappingByLeadSourceId(p_accountId INT, p_leadSourceId INT)
BEGIN
    SELECT m.Id, m.strMapping, m.intSourceId, s.strSourceName, m.intAccountId, m.ReferrerId, r.strReferrerName AS ReferrerName
    FROM OutgoingLeadSourceMapping m
    LEFT JOIN LeadSource s ON s.intSourceID = m.intSourceId
    LEFT JOIN Referrer r ON r.intReferrerId = m.ReferrerId
    WHERE m.intAccountId = p_accountId AND m.intSourceId = p_leadSourceId
    ORDER BY m.Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingLeadSourceMappingByAccountId(p_accountId INT)
BEGIN
    SELECT m.Id, m.strMapping, m.intSourceId, s.strSourceName, m.intAccountId, m.ReferrerId, r.strReferrerName AS ReferrerName
    FROM OutgoingLeadSourceMapping m
    LEFT JOIN LeadSource s ON s.intSourceID = m.intSourceId
    LEFT JOIN Referrer r ON r.intReferrerId = m.ReferrerId
    WHERE m.intAccountId = p_accountId
    ORDER BY m.Id;
END //

-- External lead sources: saved by id (a new one without); the default flag is the account's only one.
CREATE PROCEDURE SP_PELVELIN_ExternalLeadSource_AddUpdate(p_Id INT, p_accountId INT, p_leadSourceId VARCHAR(100),
    p_leadSourceName VARCHAR(200), p_parentId VARCHAR(100), p_isDefault BOOLEAN, INOUT p_result INT)
BEGIN
    IF p_isDefault THEN
        UPDATE ExternalLeadSource SET IsOutboundDefault = 0 WHERE AccountId = p_accountId;
    END IF;
    IF p_Id > 0 THEN
        UPDATE ExternalLeadSource SET LeadSourceId = p_leadSourceId, LeadSourceName = p_leadSourceName, ParentId = p_parentId,
            IsOutboundDefault = IFNULL(p_isDefault, 0), StatusId = 0, LastUpdated = NOW()
        WHERE Id = p_Id AND AccountId = p_accountId;
        SET p_result = p_Id;
    ELSE
        INSERT INTO ExternalLeadSource (AccountId, LeadSourceId, LeadSourceName, ParentId, IsOutboundDefault)
        VALUES (p_accountId, p_leadSourceId, p_leadSourceName, p_parentId, IFNULL(p_isDefault, 0));
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Marks it deleted.
CREATE PROCEDURE SP_PELVELIN_ExternalLeadSource_Remove(p_Id INT, p_accountId INT, p_leadSourceId VARCHAR(100))
BEGIN
    UPDATE ExternalLeadSource SET StatusId = 1, IsOutboundDefault = 0, LastUpdated = NOW()
    WHERE Id = p_Id AND AccountId = p_accountId AND LeadSourceId = p_leadSourceId;
END //

CREATE PROCEDURE SP_PELVELIN_ExternalLeadSource_RetrieveByAccountId(p_accountId INT, p_includeDeleted BOOLEAN)
BEGIN
    SELECT Id, AccountId, LeadSourceId, LeadSourceName, ParentId, StatusId, IsOutboundDefault, CreateDate, LastUpdated
    FROM ExternalLeadSource
    WHERE AccountId = p_accountId AND (p_includeDeleted OR StatusId = 0)
    ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_ExternalLeadSource_SetDefault(p_accountId INT, p_leadSourceId VARCHAR(100), p_referrerSourceId VARCHAR(100))
BEGIN
    INSERT INTO ExternalLeadSourceDefault (AccountId, LeadSourceId, ReferrerSourceId)
    VALUES (p_accountId, p_leadSourceId, p_referrerSourceId)
    ON DUPLICATE KEY UPDATE LeadSourceId = p_leadSourceId, ReferrerSourceId = p_referrerSourceId;
END //

-- The default with the names and ids of the account's external sources it names.
CREATE PROCEDURE SP_PELVELIN_ExternalLeadSource_RetrieveDefault(p_accountId INT)
BEGIN
    SELECT d.AccountId, l.Id AS ExternalLeadSourceId, d.LeadSourceId, l.LeadSourceName,
           r.Id AS ExternalReferrerSourceId, d.ReferrerSourceId, r.LeadSourceName AS ReferrerSourceName
    FROM ExternalLeadSourceDefault d
    LEFT JOIN ExternalLeadSource l ON l.Id = (SELECT MIN(Id) FROM ExternalLeadSource
        WHERE AccountId = d.AccountId AND LeadSourceId = d.LeadSourceId AND StatusId = 0)
    LEFT JOIN ExternalLeadSource r ON r.Id = (SELECT MIN(Id) FROM ExternalLeadSource
        WHERE AccountId = d.AccountId AND LeadSourceId = d.ReferrerSourceId AND StatusId = 0)
    WHERE d.AccountId = p_accountId;
END //

DELIMITER ;
