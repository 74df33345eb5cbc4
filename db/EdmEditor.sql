-- The email template editor (SqlEdmEditorProvider): an account's editor login (name, enabled, auth
-- token), the emails made in the editor, and the account's email templates with their attachments.
-- Columns spelled as the mappers of src/DAL/EdmEditorProvider.cs read them.
CREATE TABLE EdmEditorAccount (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    EdmName VARCHAR(255),
    Enabled BOOLEAN NOT NULL DEFAULT FALSE,
    AuthToken VARCHAR(1000),
    AuthTokenExpiry DATETIME,
    LastLogin DATETIME,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- An email made in the editor: its name, default subject line and editor template.
CREATE TABLE EdmEditorEmail (
    EmailId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    EmailName VARCHAR(255),
    Subject VARCHAR(1000),
    EdmTemplateId INT,
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LastUpdate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE TemplateEmail (
    TemplateId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    TemplateName VARCHAR(255),
    Subject VARCHAR(1000),
    HtmlBody LONGTEXT,
    Description VARCHAR(1000),
    SignatureId INT,
    EdmId VARCHAR(255),
    CreatedbyId INT,
    UpdatedById INT,
    DeletedById INT,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdatedDate DATETIME,
    DeletedDate DATETIME
);

CREATE TABLE TemplateEmailAttachment (
    AttachmentId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    TemplateId INT,
    AttachmentUrl VARCHAR(1000),
    StatusId INT NOT NULL DEFAULT 0
);

DELIMITER //

-- The account's editor login: added, or its name and enabled flag edited; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_EdmEditor_AddUpdate(p_accountId INT, p_accountName VARCHAR(255), p_enabled BOOLEAN, INOUT p_result INT)
BEGIN
    SET p_result = IFNULL((SELECT Id FROM EdmEditorAccount WHERE AccountId = p_accountId), 0);
    IF p_result > 0 THEN
        UPDATE EdmEditorAccount SET EdmName = p_accountName, Enabled = p_enabled WHERE Id = p_result;
    ELSE
        INSERT INTO EdmEditorAccount (AccountId, EdmName, Enabled) VALUES (p_accountId, p_accountName, p_enabled);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- A login to the editor: its auth token and expiry.
CREATE PROCEDURE SP_PELVELIN_EdmEditor_Authenticated(p_accountId INT, p_authToken VARCHAR(1000), p_expiry DATETIME)
BEGIN
    UPDATE EdmEditorAccount SET AuthToken = p_authToken, AuthTokenExpiry = p_expiry, LastLogin = NOW()
    WHERE AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_EdmEditor_RetreiveById(p_accountId INT)
BEGIN
    SELECT e.Id, e.AccountId, a.strNameOfPractice, e.Enabled, e.EdmName, e.AuthToken, e.AuthTokenExpiry, e.LastLogin, e.CreateDate
    FROM EdmEditorAccount e LEFT JOIN Account a ON a.intAccountId = e.AccountId
    WHERE e.AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_EdmEditor_RetreiveByName(p_accountName VARCHAR(255))
BEGIN
    SELECT e.Id, e.AccountId, a.strNameOfPractice, e.Enabled, e.EdmName, e.AuthToken, e.AuthTokenExpiry, e.LastLogin, e.CreateDate
    FROM EdmEditorAccount e LEFT JOIN Account a ON a.intAccountId = e.AccountId
    WHERE e.EdmName = p_accountName
    ORDER BY e.Id;
END //

-- An email made in the editor, added or (same account and name) edited; p_result is its id. The
-- caller sends the editor template as @magicWord and the default subject line as @userName.
CREATE PROCEDURE SP_PELVELIN_EdmEditorEmail_AddUpdate(INOUT p_result INT, p_accountId INT, p_emailName VARCHAR(255),
    p_magicWord INT, p_userName VARCHAR(1000))
BEGIN
    SET p_result = IFNULL((SELECT MIN(EmailId) FROM EdmEditorEmail WHERE AccountId = p_accountId AND EmailName = p_emailName), 0);
    IF p_result > 0 THEN
        UPDATE EdmEditorEmail SET EdmTemplateId = p_magicWord, Subject = p_userName, LastUpdate = NOW() WHERE EmailId = p_result;
    ELSE
        INSERT INTO EdmEditorEmail (AccountId, EmailName, EdmTemplateId, Subject) VALUES (p_accountId, p_emailName, p_magicWord, p_userName);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Adds a template, or edits the account's template whose id is given (0 when there is none); p_result is its id.
CREATE PROCEDURE SP_PELVELIN_Templates_AddUpdate(p_templateId INT, p_accountId INT, p_name VARCHAR(255), p_subject VARCHAR(1000),
    p_htmlBody LONGTEXT, p_description VARCHAR(1000), p_signatureId INT, p_userId INT, p_edmId VARCHAR(255), INOUT p_result INT)
BEGIN
    IF p_templateId > 0 THEN
        SET p_result = IFNULL((SELECT TemplateId FROM TemplateEmail WHERE TemplateId = p_templateId AND AccountId = p_accountId), 0);
        UPDATE TemplateEmail SET TemplateName = p_name, Subject = p_subject, HtmlBody = p_htmlBody, Description = p_description,
            SignatureId = p_signatureId, EdmId = p_edmId, UpdatedById = p_userId, UpdatedDate = NOW()
        WHERE TemplateId = p_result;
    ELSE
        INSERT INTO TemplateEmail (AccountId, TemplateName, Subject, HtmlBody, Description, SignatureId, EdmId, CreatedbyId)
        VALUES (p_accountId, p_name, p_subject, p_htmlBody, p_description, p_signatureId, p_edmId, p_userId);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Marks the template deleted by the user; p_result is the number of templates deleted (0 or 1).
CREATE PROCEDURE SP_PELVELIN_Templates_DELETE(p_templateId INT, p_userId INT, INOUT p_result INT)
BEGIN
    SET p_result = (SELECT COUNT(*) FROM TemplateEmail WHERE TemplateId = p_templateId AND DeletedDate IS NULL);
    UPDATE TemplateEmail SET DeletedById = p_userId, DeletedDate = NOW() WHERE TemplateId = p_templateId AND DeletedDate IS NULL;
END //

CREATE PROCEDURE Templates_Select(p_templateId INT, p_accountId INT)
BEGIN
    SELECT TemplateId, AccountId, TemplateName, Subject, HtmlBody, Description, SignatureId, EdmId, CreatedDate, UpdatedDate,
           DeletedDate, CreatedbyId, UpdatedById, DeletedById, Communication_MemberName(CreatedbyId) AS CreateName,
           Communication_MemberName(UpdatedById) AS UpdateName, Communication_MemberName(DeletedById) AS DeleteName
    FROM TemplateEmail
    WHERE (p_templateId IS NULL OR TemplateId = p_templateId)
      AND (p_accountId IS NULL OR (AccountId = p_accountId AND DeletedDate IS NULL))
    ORDER BY TemplateId;
END //

-- The account's templates that aren't deleted.
CREATE PROCEDURE SP_PELVELIN_Templates_RetrieveByAccountId(p_accountId INT)
BEGIN
    CALL Templates_Select(NULL, p_accountId);
END //

CREATE PROCEDURE SP_PELVELIN_Templates_RetrieveById(p_templateId INT)
BEGIN
    CALL Templates_Select(p_templateId, NULL);
END //

-- Adds an attachment (a URL) to a template, or edits the account's attachment whose id is given.
CREATE PROCEDURE SP_PELVELIN_TemplatesAttachment_AddUpdate(p_attachmentId INT, p_accountId INT, p_templateId INT,
    p_url VARCHAR(1000), p_status INT, INOUT p_result INT)
BEGIN
    IF p_attachmentId > 0 THEN
        SET p_result = IFNULL((SELECT AttachmentId FROM TemplateEmailAttachment
                               WHERE AttachmentId = p_attachmentId AND AccountId = p_accountId), 0);
        UPDATE TemplateEmailAttachment SET TemplateId = p_templateId, AttachmentUrl = p_url, StatusId = p_status
        WHERE AttachmentId = p_result;
    ELSE
        INSERT INTO TemplateEmailAttachment (AccountId, TemplateId, AttachmentUrl, StatusId)
        VALUES (p_accountId, p_templateId, p_url, p_status);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_TemplatesAttachment_RetrieveByTemplateId(p_templateId INT)
BEGIN
    SELECT AttachmentId, AccountId, TemplateId, AttachmentUrl, StatusId
    FROM TemplateEmailAttachment WHERE TemplateId = p_templateId ORDER BY AttachmentId;
END //

DELIMITER ;
