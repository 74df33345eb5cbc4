-- Email campaigns (SqlEmailCampaignProvider): an account's campaigns, the templates sent in them
-- (in Sort order), the email bodies the templates use, and file attachments. Columns spelled as the
-- mappers of src/DAL/EmailCampaignProvider.cs read them. intStatus of campaigns, templates and bodies:
-- BLL.EmailCampaign.EmailCampaignStatus / EmailTemplateStatus (0 Disabled, 1 Active, 2 Deleted).
-- A template of account 0 is public (shared by all accounts). Pages count from 0.
CREATE TABLE EmailCampaign (
    intCampaignId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strName VARCHAR(255),
    intStatus INT NOT NULL DEFAULT 0,
    intType INT,
    dtStart DATETIME,
    dtExpiration DATETIME
);

CREATE TABLE EmailTemplate (
    intTemplateId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strName VARCHAR(255),
    intStatus INT NOT NULL DEFAULT 0,
    intEmailBodyId INT,
    intSort INT,
    dtExpiration DATETIME,
    intRepSignatureId INT,
    strSqlQuery TEXT
);

-- The templates added to a campaign.
CREATE TABLE EmailCampaignTemplate (
    intCampaignId INT NOT NULL,
    intTemplateId INT NOT NULL,
    PRIMARY KEY (intCampaignId, intTemplateId)
);

CREATE TABLE EmailBody (
    intBodyId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strName VARCHAR(255),
    intStatus INT NOT NULL DEFAULT 0,
    intAuthorId INT,
    strEdmProjectId VARCHAR(255),
    strEdmId VARCHAR(255),
    strBody LONGTEXT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    dtLastUpdated DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE EmailAttachment (
    intAttachmentId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intFileId INT,
    strFileName VARCHAR(255),
    strFileLocation VARCHAR(1000)
);

DELIMITER //

-- Adds a campaign, or edits the account's campaign whose id is given (0 when there is none); p_result is its id.
CREATE PROCEDURE SP_PELVELIN_EmailCampaign_AddUpdate(p_campaignId INT, p_accountId INT, p_name VARCHAR(255), p_status INT,
    p_typeId INT, p_startDate DATETIME, p_expirationDate DATETIME, INOUT p_result INT)
BEGIN
    IF p_campaignId > 0 THEN
        SET p_result = IFNULL((SELECT intCampaignId FROM EmailCampaign WHERE intCampaignId = p_campaignId AND intAccountId = p_accountId), 0);
        UPDATE EmailCampaign SET strName = p_name, intStatus = p_status, intType = p_typeId, dtStart = p_startDate,
            dtExpiration = p_expirationDate
        WHERE intCampaignId = p_result;
    ELSE
        INSERT INTO EmailCampaign (intAccountId, strName, intStatus, intType, dtStart, dtExpiration)
        VALUES (p_accountId, p_name, p_status, p_typeId, p_startDate, p_expirationDate);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EmailCampaign_UpdateStatus(p_campaignId INT, p_status INT)
BEGIN
    UPDATE EmailCampaign SET intStatus = p_status WHERE intCampaignId = p_campaignId;
END //

-- A campaign with the number of templates added to it.
CREATE PROCEDURE EmailCampaign_Select(p_campaignId INT, p_accountId INT, p_includeDeleted BOOLEAN, p_offset INT, p_limit INT)
BEGIN
    SELECT c.intCampaignId, c.intAccountId, c.strName, c.intStatus, c.intType, c.dtStart, c.dtExpiration,
           (SELECT COUNT(*) FROM EmailCampaignTemplate t WHERE t.intCampaignId = c.intCampaignId) AS intTemplateCount
    FROM EmailCampaign c
    WHERE (p_campaignId IS NULL OR c.intCampaignId = p_campaignId)
      AND (p_accountId IS NULL OR (c.intAccountId = p_accountId AND (p_includeDeleted OR c.intStatus <> 2)))
    ORDER BY c.intCampaignId
    LIMIT p_limit OFFSET p_offset;
END //

-- One page of the account's campaigns; deleted ones only when asked for.
CREATE PROCEDURE SP_PELVELIN_EmailCampaign_Retrieve(p_accountId INT, p_includeDeleted BOOLEAN, p_index INT, p_size INT)
BEGIN
    CALL EmailCampaign_Select(NULL, p_accountId, p_includeDeleted, GREATEST(IFNULL(p_index, 0), 0) * IFNULL(p_size, 0), IFNULL(p_size, 0));
END //

CREATE PROCEDURE SP_PELVELIN_EmailCampaign_RetrieveById(p_campaignId INT)
BEGIN
    CALL EmailCampaign_Select(p_campaignId, NULL, TRUE, 0, 1);
END //

-- Adds the template to the campaign; nothing is affected when it is there already.
CREATE PROCEDURE SP_PELVELIN_EmailCampaign_AddTemplate(p_campaignId INT, p_templateId INT)
BEGIN
    INSERT IGNORE INTO EmailCampaignTemplate (intCampaignId, intTemplateId) VALUES (p_campaignId, p_templateId);
END //

-- A new template; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_EmailTemplate_Create(p_accountId INT, p_name VARCHAR(255), p_status INT, p_bodyId INT, p_sort INT,
    p_expirationDate DATETIME, p_repSignatureId INT, p_sqlQuery TEXT, INOUT p_result INT)
BEGIN
    INSERT INTO EmailTemplate (intAccountId, strName, intStatus, intEmailBodyId, intSort, dtExpiration, intRepSignatureId, strSqlQuery)
    VALUES (p_accountId, p_name, p_status, p_bodyId, p_sort, p_expirationDate, p_repSignatureId, p_sqlQuery);
    SET p_result = LAST_INSERT_ID();
END //

-- Adds a template, or edits the account's template whose id is given (0 when there is none); p_result is its id.
CREATE PROCEDURE SP_PELVELIN_EmailTemplate_AddUpdate(p_templateId INT, p_accountId INT, p_name VARCHAR(255), p_status INT,
    p_bodyId INT, p_sort INT, p_expirationDate DATETIME, p_repSignatureId INT, p_sqlQuery TEXT, INOUT p_result INT)
BEGIN
    IF p_templateId > 0 THEN
        SET p_result = IFNULL((SELECT intTemplateId FROM EmailTemplate WHERE intTemplateId = p_templateId AND intAccountId = p_accountId), 0);
        UPDATE EmailTemplate SET strName = p_name, intStatus = p_status, intEmailBodyId = p_bodyId, intSort = p_sort,
            dtExpiration = p_expirationDate, intRepSignatureId = p_repSignatureId, strSqlQuery = p_sqlQuery
        WHERE intTemplateId = p_result;
    ELSE
        CALL SP_PELVELIN_EmailTemplate_Create(p_accountId, p_name, p_status, p_bodyId, p_sort, p_expirationDate,
            p_repSignatureId, p_sqlQuery, p_result);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EmailTemplate_UpdateStatus(p_templateId INT, p_status INT)
BEGIN
    UPDATE EmailTemplate SET intStatus = p_status WHERE intTemplateId = p_templateId;
END //

-- One page of the account's templates that aren't deleted (with the public ones when asked for),
-- those added to the campaign when one is given, in Sort order.
CREATE PROCEDURE SP_PELVELIN_EmailTemplate_Retrieve(p_accountId INT, p_campaignId INT, p_includePublic BOOLEAN, p_index INT, p_size INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_index, 0), 0) * IFNULL(p_size, 0);
    DECLARE v_limit INT DEFAULT IFNULL(p_size, 0);
    SELECT intTemplateId, intAccountId, strName, intStatus, intEmailBodyId, intSort, dtExpiration, intRepSignatureId, strSqlQuery
    FROM EmailTemplate t
    WHERE (t.intAccountId = p_accountId OR (p_includePublic AND t.intAccountId = 0)) AND t.intStatus <> 2
      AND (IFNULL(p_campaignId, 0) = 0 OR EXISTS (SELECT 1 FROM EmailCampaignTemplate c
                                                 WHERE c.intCampaignId = p_campaignId AND c.intTemplateId = t.intTemplateId))
    ORDER BY t.intSort, t.intTemplateId
    LIMIT v_limit OFFSET v_offset;
END //

-- The template when it is the account's or public (any account's when the account is 0).
CREATE PROCEDURE SP_PELVELIN_EmailTemplate_RetrieveById(p_accountId INT, p_templateId INT)
BEGIN
    SELECT intTemplateId, intAccountId, strName, intStatus, intEmailBodyId, intSort, dtExpiration, intRepSignatureId, strSqlQuery
    FROM EmailTemplate
    WHERE intTemplateId = p_templateId AND (IFNULL(p_accountId, 0) = 0 OR intAccountId IN (p_accountId, 0));
END //

-- Adds a body, or edits the account's body whose id is given (0 when there is none); p_result is its id.
CREATE PROCEDURE SP_PELVELIN_EmailBody_AddUpdate(p_bodyId INT, p_accountId INT, p_name VARCHAR(255), p_status INT, p_authorId INT,
    p_edmProjectId VARCHAR(255), p_edmId VARCHAR(255), p_body LONGTEXT, INOUT p_result INT)
BEGIN
    IF p_bodyId > 0 THEN
        SET p_result = IFNULL((SELECT intBodyId FROM EmailBody WHERE intBodyId = p_bodyId AND intAccountId = p_accountId), 0);
        UPDATE EmailBody SET strName = p_name, intStatus = p_status, intAuthorId = p_authorId, strEdmProjectId = p_edmProjectId,
            strEdmId = p_edmId, strBody = p_body, dtLastUpdated = NOW()
        WHERE intBodyId = p_result;
    ELSE
        INSERT INTO EmailBody (intAccountId, strName, intStatus, intAuthorId, strEdmProjectId, strEdmId, strBody)
        VALUES (p_accountId, p_name, p_status, p_authorId, p_edmProjectId, p_edmId, p_body);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Bodies with their author's name.
CREATE PROCEDURE EmailBody_Select(p_bodyId INT, p_accountId INT, p_includeDeleted BOOLEAN, p_offset INT, p_limit INT)
BEGIN
    SELECT intBodyId, intAccountId, strName, intStatus, intAuthorId, Communication_MemberName(intAuthorId) AS strAuthorName,
           strEdmProjectId, strEdmId, strBody, dtCreateDate, dtLastUpdated
    FROM EmailBody
    WHERE (p_bodyId IS NULL OR intBodyId = p_bodyId)
      AND (p_accountId IS NULL OR (intAccountId = p_accountId AND (p_includeDeleted OR intStatus <> 2)))
    ORDER BY intBodyId
    LIMIT p_limit OFFSET p_offset;
END //

-- One page of the account's bodies; deleted ones only when asked for.
CREATE PROCEDURE SP_PELVELIN_EmailBody_Retrieve(p_accountId INT, p_includeDeleted BOOLEAN, p_index INT, p_size INT)
BEGIN
    CALL EmailBody_Select(NULL, p_accountId, p_includeDeleted, GREATEST(IFNULL(p_index, 0), 0) * IFNULL(p_size, 0), IFNULL(p_size, 0));
END //

CREATE PROCEDURE SP_PELVELIN_EmailBody_RetrieveById(p_bodyId INT)
BEGIN
    CALL EmailBody_Select(p_bodyId, NULL, TRUE, 0, 1);
END //

-- Adds an attachment (a stored file), or edits the account's attachment whose id is given; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_EmailAttachment_AddUpdate(p_attachmentId INT, p_accountId INT, p_fileId INT, p_fileName VARCHAR(255),
    p_fileLocation VARCHAR(1000), INOUT p_result INT)
BEGIN
    IF p_attachmentId > 0 THEN
        SET p_result = IFNULL((SELECT intAttachmentId FROM EmailAttachment
                               WHERE intAttachmentId = p_attachmentId AND intAccountId = p_accountId), 0);
        UPDATE EmailAttachment SET intFileId = p_fileId, strFileName = p_fileName, strFileLocation = p_fileLocation
        WHERE intAttachmentId = p_result;
    ELSE
        INSERT INTO EmailAttachment (intAccountId, intFileId, strFileName, strFileLocation)
        VALUES (p_accountId, p_fileId, p_fileName, p_fileLocation);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- The attachments a template can send: its account's (an attachment names no template).
CREATE PROCEDURE SP_PELVELIN_EmailAttachment_RetrieveByTemplateId(p_templateId INT)
BEGIN
    SELECT a.intAttachmentId, a.intAccountId, a.intFileId, a.strFileName, a.strFileLocation
    FROM EmailAttachment a JOIN EmailTemplate t ON t.intAccountId = a.intAccountId
    WHERE t.intTemplateId = p_templateId
    ORDER BY a.intAttachmentId;
END //

DELIMITER ;
