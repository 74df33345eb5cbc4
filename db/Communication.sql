-- Stored communications (SqlCommunicationProvider): an account's campaign emails and their attachments,
-- texts and voice messages; the records of emails, texts and voice messages sent to leads; mail service
-- (SendGrid) events. Nothing is sent from here. Columns spelled as the mappers of
-- src/DAL/CommunicationProvider.cs read them.
-- StatusId of emails, texts, voice messages and attachments: BLL.Communication.CommunicationMessageStatus
-- (0 Pending, 1 Active, 2 Global_CannotDelete, 3 Deleted). Status of events: EmailEventStatus (0 Pending,
-- 1 Processed, 2 Error).
CREATE TABLE CampaignEmail (
    EmailId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    EmailName VARCHAR(255),
    Subject VARCHAR(1000),
    TextBody LONGTEXT,
    HtmlBody LONGTEXT,
    Description VARCHAR(1000),
    SignatureId INT,
    CommunicationTypeId INT,
    StatusId INT NOT NULL DEFAULT 0,
    EdmId VARCHAR(255),
    CreatedById INT,
    UpdatedById INT,
    DeletedById INT,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdatedDate DATETIME,
    DeletedDate DATETIME
);

CREATE TABLE CampaignEmailAttachment (
    AttachmentId INT AUTO_INCREMENT PRIMARY KEY,
    EmailId INT,
    AccountId INT,
    AttachmentUrl VARCHAR(1000),
    StatusId INT NOT NULL DEFAULT 0
);

CREATE TABLE CampaignText (
    TextId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    TextName VARCHAR(255),
    TextBody TEXT,
    Description VARCHAR(1000),
    CommunicationTypeId INT,
    StatusId INT NOT NULL DEFAULT 0,
    IsActive BOOLEAN NOT NULL DEFAULT FALSE,
    CreatedById INT,
    UpdatedById INT,
    DeletedById INT,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdatedDate DATETIME,
    DeletedDate DATETIME
);

CREATE TABLE CampaignVoiceMessage (
    VoiceMessageId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    Name VARCHAR(255),
    Text TEXT,
    Description VARCHAR(1000),
    TypeId INT,
    CommunicationTypeId INT,
    StatusId INT NOT NULL DEFAULT 0,
    CreatedById INT,
    UpdatedById INT,
    DeletedById INT,
    CreatedDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdatedDate DATETIME,
    DeletedDate DATETIME
);

-- An email sent to a lead (also written by SqlActivityHistoryProvider.InsertOutgoingMailDetails);
-- columns spelled as ActivityHistoryProvider's sent-email mapper reads them.
CREATE TABLE LeadMailSendDetails (
    intMailSendId BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadId BIGINT,
    intCampaignId INT,
    strMailSubject VARCHAR(1000),
    strMailBody LONGTEXT,
    strAttachURL TEXT,
    strMailFrom VARCHAR(255),
    strMailTo TEXT,
    strMailCC TEXT,
    strMailBCC TEXT,
    intMailSendBy INT,
    dtMailSend DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A text or a voice message sent to a lead.
CREATE TABLE LeadTextSent (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LeadId BIGINT,
    CampaignId INT,
    TextBody TEXT,
    FromPhone VARCHAR(50),
    ToPhone VARCHAR(50),
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE LeadVoiceSent (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LeadId BIGINT,
    CampaignId INT,
    Body TEXT,
    FromPhone VARCHAR(50),
    ToPhone VARCHAR(50),
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A mail service event (open, click, bounce...) of an email sent to a lead by a campaign item.
CREATE TABLE SendGridEvent (
    EventId BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LeadId BIGINT,
    CampaignId INT,
    CampaignMessageId INT,
    EmailId BIGINT,
    TypeId INT,
    SendGridId VARCHAR(255),
    EmailAddress VARCHAR(255),
    UserAgent VARCHAR(1000),
    Ip VARCHAR(64),
    Type VARCHAR(100),
    Url VARCHAR(2000),
    Reason VARCHAR(2000),
    Status INT NOT NULL DEFAULT 0,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ProcessedTimeStamp DATETIME
);

-- A member's first and last name (NULL for none); also used by db/EdmEditor.sql.
CREATE FUNCTION Communication_MemberName(p_id INT) RETURNS VARCHAR(255) READS SQL DATA
    RETURN (SELECT CONCAT_WS(' ', strFirstName, strLastName) FROM Member WHERE intContactID = p_id);

-- The rows as the mappers read them, with the names of who created, updated and deleted each.
CREATE VIEW CampaignEmailRow AS
    SELECT EmailId, EmailName, AccountId, Subject, StatusId, SignatureId, EdmId, HtmlBody, TextBody, Description,
           CommunicationTypeId, CreatedById, UpdatedById, DeletedById, CreatedDate, UpdatedDate, DeletedDate,
           Communication_MemberName(CreatedById) AS CreateName, Communication_MemberName(UpdatedById) AS UpdateName,
           Communication_MemberName(DeletedById) AS DeleteName
    FROM CampaignEmail;

CREATE VIEW CampaignTextRow AS
    SELECT TextId, TextName, AccountId, CommunicationTypeId, StatusId, TextBody, Description, CreatedById, UpdatedById,
           DeletedById, CreatedDate, UpdatedDate, DeletedDate, Communication_MemberName(CreatedById) AS CreateName,
           Communication_MemberName(UpdatedById) AS UpdateName, Communication_MemberName(DeletedById) AS DeleteName, IsActive
    FROM CampaignText;

CREATE VIEW CampaignVoiceMessageRow AS
    SELECT VoiceMessageId, Name, AccountId, Text, Description, TypeId, CommunicationTypeId, StatusId, CreatedById,
           UpdatedById, DeletedById, CreatedDate, UpdatedDate, DeletedDate, Communication_MemberName(CreatedById) AS CreateName,
           Communication_MemberName(UpdatedById) AS UpdateName, Communication_MemberName(DeletedById) AS DeleteName
    FROM CampaignVoiceMessage;

DELIMITER //

-- Adds an email, or edits the account's email whose id is given (0 when there is none); p_result is
-- its id. The user is recorded as creator, editor, and as deleter when the status becomes Deleted.
CREATE PROCEDURE SP_PELVELIN_CampaignEmail_AddUpdate(p_emailId INT, p_accountId INT, p_name VARCHAR(255),
    p_subject VARCHAR(1000), p_textBody LONGTEXT, p_htmlBody LONGTEXT, p_description VARCHAR(1000), p_signatureId INT,
    p_communicationTypeId INT, p_status INT, p_userId INT, p_edmId VARCHAR(255), INOUT p_result INT)
BEGIN
    IF p_emailId > 0 THEN
        SET p_result = IFNULL((SELECT EmailId FROM CampaignEmail WHERE EmailId = p_emailId AND AccountId = p_accountId), 0);
        UPDATE CampaignEmail SET EmailName = p_name, Subject = p_subject, TextBody = p_textBody, HtmlBody = p_htmlBody,
            Description = p_description, SignatureId = p_signatureId, CommunicationTypeId = p_communicationTypeId,
            StatusId = p_status, EdmId = p_edmId, UpdatedById = p_userId, UpdatedDate = NOW(),
            DeletedById = IF(p_status = 3, p_userId, DeletedById), DeletedDate = IF(p_status = 3, NOW(), DeletedDate)
        WHERE EmailId = p_result;
    ELSE
        INSERT INTO CampaignEmail (AccountId, EmailName, Subject, TextBody, HtmlBody, Description, SignatureId,
            CommunicationTypeId, StatusId, EdmId, CreatedById)
        VALUES (p_accountId, p_name, p_subject, p_textBody, p_htmlBody, p_description, p_signatureId,
            p_communicationTypeId, p_status, p_edmId, p_userId);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- The HTML body made in the email editor; p_result tells whether the email exists.
CREATE PROCEDURE SP_PELVELIN_CampaignEmail_EDMEmailUpdate(p_messageId INT, p_htmlBody LONGTEXT, INOUT p_result BOOLEAN)
BEGIN
    SET p_result = EXISTS (SELECT 1 FROM CampaignEmail WHERE EmailId = p_messageId);
    UPDATE CampaignEmail SET HtmlBody = p_htmlBody, UpdatedDate = NOW() WHERE EmailId = p_messageId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignEmail_RetrieveById(p_emailId INT)
BEGIN
    SELECT * FROM CampaignEmailRow WHERE EmailId = p_emailId;
END //

-- The account's emails that aren't deleted; pending ones only when asked for.
CREATE PROCEDURE SP_PELVELIN_CampaignEmail_RetrieveByAccountId(p_accountId INT, p_includePending BOOLEAN)
BEGIN
    SELECT * FROM CampaignEmailRow
    WHERE AccountId = p_accountId AND StatusId <> 3 AND (p_includePending OR StatusId <> 0)
    ORDER BY EmailId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignEmail_RetrieveByAccountIdandStatus(p_accountId INT, p_status INT)
BEGIN
    SELECT * FROM CampaignEmailRow WHERE AccountId = p_accountId AND StatusId = p_status ORDER BY EmailId;
END //

-- Adds an attachment (a URL) to an email, or edits the account's attachment whose id is given.
CREATE PROCEDURE SP_PELVELIN_CampaignEmailAttachment_AddUpdate(p_attachmentId INT, p_emailId INT, p_accountId INT,
    p_url VARCHAR(1000), p_status INT, INOUT p_result INT)
BEGIN
    IF p_attachmentId > 0 THEN
        SET p_result = IFNULL((SELECT AttachmentId FROM CampaignEmailAttachment
                               WHERE AttachmentId = p_attachmentId AND AccountId = p_accountId), 0);
        UPDATE CampaignEmailAttachment SET EmailId = p_emailId, AttachmentUrl = p_url, StatusId = p_status
        WHERE AttachmentId = p_result;
    ELSE
        INSERT INTO CampaignEmailAttachment (EmailId, AccountId, AttachmentUrl, StatusId)
        VALUES (p_emailId, p_accountId, p_url, p_status);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignEmailAttachment_RetrieveByEmailId(p_emailId INT)
BEGIN
    SELECT AttachmentId, AttachmentUrl, AccountId, StatusId, EmailId
    FROM CampaignEmailAttachment WHERE EmailId = p_emailId ORDER BY AttachmentId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignEmailAttachment_RetrieveByAttachmentId(p_attachmentId INT)
BEGIN
    SELECT AttachmentId, AttachmentUrl, AccountId, StatusId, EmailId
    FROM CampaignEmailAttachment WHERE AttachmentId = p_attachmentId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignEmailAttachment_RetrieveByAccountId(p_accountId INT, p_includePending BOOLEAN)
BEGIN
    SELECT AttachmentId, AttachmentUrl, AccountId, StatusId, EmailId
    FROM CampaignEmailAttachment
    WHERE AccountId = p_accountId AND StatusId <> 3 AND (p_includePending OR StatusId <> 0)
    ORDER BY AttachmentId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignText_AddUpdate(p_textId INT, p_accountId INT, p_body TEXT, p_name VARCHAR(255),
    p_description VARCHAR(1000), p_communicationTypeId INT, p_status INT, p_userId INT, p_active BOOLEAN, INOUT p_result INT)
BEGIN
    IF p_textId > 0 THEN
        SET p_result = IFNULL((SELECT TextId FROM CampaignText WHERE TextId = p_textId AND AccountId = p_accountId), 0);
        UPDATE CampaignText SET TextBody = p_body, TextName = p_name, Description = p_description,
            CommunicationTypeId = p_communicationTypeId, StatusId = p_status, IsActive = p_active,
            UpdatedById = p_userId, UpdatedDate = NOW(),
            DeletedById = IF(p_status = 3, p_userId, DeletedById), DeletedDate = IF(p_status = 3, NOW(), DeletedDate)
        WHERE TextId = p_result;
    ELSE
        INSERT INTO CampaignText (AccountId, TextBody, TextName, Description, CommunicationTypeId, StatusId, IsActive, CreatedById)
        VALUES (p_accountId, p_body, p_name, p_description, p_communicationTypeId, p_status, p_active, p_userId);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignText_RetrieveById(p_textId INT)
BEGIN
    SELECT * FROM CampaignTextRow WHERE TextId = p_textId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignText_RetrieveByAccountId(p_accountId INT, p_includePending BOOLEAN)
BEGIN
    SELECT * FROM CampaignTextRow
    WHERE AccountId = p_accountId AND StatusId <> 3 AND (p_includePending OR StatusId <> 0)
    ORDER BY TextId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignText_RetrieveByAccountIdandStatus(p_accountId INT, p_status INT)
BEGIN
    SELECT * FROM CampaignTextRow WHERE AccountId = p_accountId AND StatusId = p_status ORDER BY TextId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignVoiceMessage_AddUpdate(p_voiceMessageId INT, p_name VARCHAR(255), p_accountId INT,
    p_typeId INT, p_body TEXT, p_description VARCHAR(1000), p_status INT, p_userId INT, INOUT p_result INT)
BEGIN
    IF p_voiceMessageId > 0 THEN
        SET p_result = IFNULL((SELECT VoiceMessageId FROM CampaignVoiceMessage
                               WHERE VoiceMessageId = p_voiceMessageId AND AccountId = p_accountId), 0);
        UPDATE CampaignVoiceMessage SET Name = p_name, TypeId = p_typeId, Text = p_body, Description = p_description,
            StatusId = p_status, UpdatedById = p_userId, UpdatedDate = NOW(),
            DeletedById = IF(p_status = 3, p_userId, DeletedById), DeletedDate = IF(p_status = 3, NOW(), DeletedDate)
        WHERE VoiceMessageId = p_result;
    ELSE
        INSERT INTO CampaignVoiceMessage (Name, AccountId, TypeId, Text, Description, StatusId, CreatedById)
        VALUES (p_name, p_accountId, p_typeId, p_body, p_description, p_status, p_userId);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignVoiceMessage_RetrieveById(p_voiceId INT)
BEGIN
    SELECT * FROM CampaignVoiceMessageRow WHERE VoiceMessageId = p_voiceId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignVoiceMessage_RetrieveByAccountId(p_accountId INT, p_includePending BOOLEAN)
BEGIN
    SELECT * FROM CampaignVoiceMessageRow
    WHERE AccountId = p_accountId AND StatusId <> 3 AND (p_includePending OR StatusId <> 0)
    ORDER BY VoiceMessageId;
END //

-- The record of an email sent to a lead; p_ReturnValue is its id. p_campaignId comes only from
-- SqlCommunicationProvider.
CREATE PROCEDURE SP_PELVELIN_LEAD_MAIL_SEND_DETAILS_ADD(p_accountId BIGINT, p_leadId BIGINT, p_campaignId INT,
    p_MailSubject VARCHAR(1000), p_mailBody LONGTEXT, p_AttachUrl TEXT, p_MailFrom VARCHAR(255),
    p_MailTo TEXT, p_MailCC TEXT, p_MailBCC TEXT, p_MailSendBy INT, INOUT p_ReturnValue BIGINT)
BEGIN
    INSERT INTO LeadMailSendDetails (intAccountId, intLeadId, intCampaignId, strMailSubject, strMailBody, strAttachURL,
        strMailFrom, strMailTo, strMailCC, strMailBCC, intMailSendBy)
    VALUES (p_accountId, p_leadId, p_campaignId, p_MailSubject, p_mailBody, p_AttachUrl, p_MailFrom, p_MailTo, p_MailCC,
        p_MailBCC, p_MailSendBy);
    SET p_ReturnValue = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_LeadText_Sent(p_leadId BIGINT, p_campaignId INT, p_accountId INT, p_textBody TEXT,
    p_fromPhone VARCHAR(50), p_toPhone VARCHAR(50), INOUT p_result BIGINT)
BEGIN
    INSERT INTO LeadTextSent (LeadId, CampaignId, AccountId, TextBody, FromPhone, ToPhone)
    VALUES (p_leadId, p_campaignId, p_accountId, p_textBody, p_fromPhone, p_toPhone);
    SET p_result = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_LeadVoice_Sent(p_leadId BIGINT, p_campaignId INT, p_accountId INT, p_body TEXT,
    p_fromPhone VARCHAR(50), p_toPhone VARCHAR(50), INOUT p_result BIGINT)
BEGIN
    INSERT INTO LeadVoiceSent (LeadId, CampaignId, AccountId, Body, FromPhone, ToPhone)
    VALUES (p_leadId, p_campaignId, p_accountId, p_body, p_fromPhone, p_toPhone);
    SET p_result = LAST_INSERT_ID();
END //

-- Adds an event (Pending), or edits the one whose id is given (0 when there is none); p_result is its id.
CREATE PROCEDURE SP_PELVELIN_SendGridEvent_AddUpdate(p_eventId BIGINT, p_accountId INT, p_leadId BIGINT, p_campaignId INT,
    p_itemId INT, p_emailId BIGINT, p_typeId INT, p_sendGridId VARCHAR(255), p_emailAddress VARCHAR(255),
    p_userAgent VARCHAR(1000), p_Ip VARCHAR(64), p_Type VARCHAR(100), p_Url VARCHAR(2000), p_reason VARCHAR(2000),
    INOUT p_result INT)
BEGIN
    IF p_eventId > 0 THEN
        SET p_result = IFNULL((SELECT EventId FROM SendGridEvent WHERE EventId = p_eventId), 0);
        UPDATE SendGridEvent SET AccountId = p_accountId, LeadId = p_leadId, CampaignId = p_campaignId,
            CampaignMessageId = p_itemId, EmailId = p_emailId, TypeId = p_typeId, SendGridId = p_sendGridId,
            EmailAddress = p_emailAddress, UserAgent = p_userAgent, Ip = p_Ip, Type = p_Type, Url = p_Url, Reason = p_reason
        WHERE EventId = p_result;
    ELSE
        INSERT INTO SendGridEvent (AccountId, LeadId, CampaignId, CampaignMessageId, EmailId, TypeId, SendGridId,
            EmailAddress, UserAgent, Ip, Type, Url, Reason)
        VALUES (p_accountId, p_leadId, p_campaignId, p_itemId, p_emailId, p_typeId, p_sendGridId, p_emailAddress,
            p_userAgent, p_Ip, p_Type, p_Url, p_reason);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Sets an event's status (processed time when it leaves Pending); p_result is its id, 0 when there is none.
CREATE PROCEDURE SP_PELVELIN_SendGridEvent_UpdateStatus(p_eventId BIGINT, p_status INT, INOUT p_result INT)
BEGIN
    SET p_result = IFNULL((SELECT EventId FROM SendGridEvent WHERE EventId = p_eventId), 0);
    UPDATE SendGridEvent SET Status = p_status, ProcessedTimeStamp = IF(p_status = 0, NULL, NOW())
    WHERE EventId = p_eventId;
END //

CREATE PROCEDURE SP_PELVELIN_SendGridEvent_RetrieveById(p_eventId BIGINT)
BEGIN
    SELECT * FROM SendGridEvent WHERE EventId = p_eventId;
END //

CREATE PROCEDURE SP_PELVELIN_SendGridEvent_RetrieveUnprocessed()
BEGIN
    SELECT * FROM SendGridEvent WHERE Status = 0 ORDER BY EventId;
END //

CREATE PROCEDURE SP_PELVELIN_SendGridEvent_RetrieveByCampaignId(p_campaignId INT)
BEGIN
    SELECT * FROM SendGridEvent WHERE CampaignId = p_campaignId ORDER BY EventId;
END //

CREATE PROCEDURE SP_PELVELIN_SendGridEvent_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT * FROM SendGridEvent WHERE AccountId = p_accountId ORDER BY EventId;
END //

CREATE PROCEDURE SP_PELVELIN_SendGridEvent_RetrieveByAccountIdAndType(p_accountId INT, p_typeId INT)
BEGIN
    SELECT * FROM SendGridEvent WHERE AccountId = p_accountId AND TypeId = p_typeId ORDER BY EventId;
END //

CREATE PROCEDURE SP_PELVELIN_SendGridEvent_RetrieveByLeadId(p_leadId BIGINT)
BEGIN
    SELECT * FROM SendGridEvent WHERE LeadId = p_leadId ORDER BY EventId;
END //

-- The campaign item's events, from and to the dates given (a bound not given doesn't limit).
CREATE PROCEDURE SP_PELVELIN_SendGridEvent_RetrieveByItemId(p_itemId INT, p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    SELECT * FROM SendGridEvent
    WHERE CampaignMessageId = p_itemId AND (p_fromDate IS NULL OR TimeStamp >= p_fromDate)
      AND (p_toDate IS NULL OR TimeStamp <= p_toDate)
    ORDER BY EventId;
END //

DELIMITER ;
