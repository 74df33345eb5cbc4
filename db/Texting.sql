-- Texting (SqlTextingProvider): the project's own records of text conversations with leads, their
-- messages, queued send and consent-request jobs, and text templates. Nothing here sends a text.
-- Columns spelled as the mappers of src/DAL/TextingProvider.cs read them. Status values are the
-- enums of src/BLL/Texting/ITextingDal.cs: TextConversationStatus (StatusId), TextConsentStatus
-- (TextConsentStatus: 0 NotSent, 1 Sent, 2 Accepted, 3 Rejected), TextMessageSendJobStatus and
-- ConsentRequestJobStatus (0 Active = pending). A conversation runs between a lead's phone
-- (LeadPhone) and one of the account's Twilio numbers (PhoneId, db/Twilio.sql); RepId is the
-- member who started it; EndTime is its last communication date.
CREATE TABLE TextConversation (
    ConversationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadId BIGINT,
    PhoneId INT,
    LeadPhone VARCHAR(50),
    RepId INT,
    StatusId INT NOT NULL DEFAULT 0,
    TextConsentStatus INT NOT NULL DEFAULT 0,
    TextConsentActivityId BIGINT,
    TextConsentPhoneId INT,
    TextConsentTimeStamp DATETIME,
    ConsentResponseActivityId BIGINT,
    ConsentResponseMessage TEXT,
    ConsentResponseTimeStamp DATETIME,
    IsRead BOOLEAN NOT NULL DEFAULT 0,
    ReadBy INT,
    ReadTime DATETIME,
    StartTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    EndTime DATETIME
);

-- A message of a conversation, outgoing (from a rep) or incoming (from the lead). A deferred message
-- waits (e.g. for consent); ProcessedTimeStamp is when it stopped waiting (creation when never deferred).
CREATE TABLE TextMessage (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    ConversationId BIGINT,
    LeadId BIGINT,
    AccountId INT,
    RepId INT,
    PhoneId INT,
    Message TEXT,
    MessageSID VARCHAR(100),
    IsConsentRelated BOOLEAN NOT NULL DEFAULT 0,
    Deferred BOOLEAN NOT NULL DEFAULT 0,
    IsOutgoing BOOLEAN NOT NULL DEFAULT 0,
    CreateTimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ProcessedTimeStamp DATETIME
);

CREATE TABLE TextMessageSendJob (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    ConversationId BIGINT,
    RepId INT,
    PhoneId INT,
    TextMessage TEXT,
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ProcessedTimeStamp DATETIME
);

CREATE TABLE ConsentRequestJob (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    ConversationId BIGINT,
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    ProcessedDate DATETIME
);

-- An account's reusable text; a deleted one keeps its row (IsDeleted, DeletedBy).
CREATE TABLE TextTemplate (
    id INT AUTO_INCREMENT PRIMARY KEY,
    AccountID INT,
    TextName VARCHAR(200),
    TextMessage TEXT,
    CreatedBy INT,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdatedBy INT,
    UpdateDate DATETIME,
    IsDeleted BOOLEAN NOT NULL DEFAULT 0,
    DeletedBy INT,
    DeleteDate DATETIME
);

DELIMITER //

-- Selects the conversations listed in the temporary table TextConversation_Match (ConversationId,
-- seq) in seq order, page p_pageIndex (from 0) of p_pageSize (NULL: all), with every column the
-- conversation mappers read; TotalCount counts every match.
CREATE PROCEDURE TextConversation_Select(p_pageIndex INT, p_pageSize INT)
BEGIN
    DECLARE v_limit INT DEFAULT IFNULL(p_pageSize, 2147483647);
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    SELECT c.ConversationId, c.intAccountId, c.intLeadId, l.strCustomerFirstName, l.strCustomerLastName,
           c.LeadPhone, p.strTwilioNumber, c.PhoneId, c.StatusId, c.TextConsentStatus,
           c.TextConsentStatus AS ConsentStatus, c.TextConsentActivityId, c.TextConsentTimeStamp AS ConsentTimestamp,
           c.ConsentResponseTimeStamp, c.RepId AS intContactId, r.strFirstName AS RepFirstName,
           r.strLastName AS RepLastName, c.StartTime, c.EndTime, c.IsRead, c.ReadBy, c.ReadTime,
           (SELECT MAX(m.CreateTimeStamp) FROM TextMessage m WHERE m.ConversationId = c.ConversationId AND m.IsOutgoing = 0) AS LastMessageDate,
           COUNT(*) OVER () AS TotalCount
    FROM TextConversation_Match x
    JOIN TextConversation c ON c.ConversationId = x.ConversationId
    LEFT JOIN Lead l ON l.intLeadId = c.intLeadId
    LEFT JOIN TwilioPhoneNumber p ON p.intPhoneId = c.PhoneId
    LEFT JOIN Member r ON r.intContactID = c.RepId
    ORDER BY x.seq
    LIMIT v_limit OFFSET v_offset;
    DROP TEMPORARY TABLE TextConversation_Match;
END //

-- The same for messages (TextMessage_Match: Id, seq), with every column the message mappers read; the
-- location is the one of the message's Twilio number.
CREATE PROCEDURE TextMessage_Select(p_pageIndex INT, p_pageSize INT)
BEGIN
    DECLARE v_limit INT DEFAULT IFNULL(p_pageSize, 2147483647);
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    SELECT m.Id, m.ConversationId, m.LeadId, m.AccountId, m.PhoneId, p.intLocationId AS LocationId,
           o.strLocationName AS LocationName, m.Message, m.MessageSID, m.IsConsentRelated, m.Deferred, m.IsOutgoing,
           m.RepId AS intContactId, r.strFirstName AS RepFirstName, r.strLastName AS RepLastName,
           m.CreateTimeStamp, m.CreateTimeStamp AS CreatTimeStamp, m.ProcessedTimeStamp,
           COUNT(*) OVER () AS TotalCount
    FROM TextMessage_Match x
    JOIN TextMessage m ON m.Id = x.Id
    LEFT JOIN TwilioPhoneNumber p ON p.intPhoneId = m.PhoneId
    LEFT JOIN Location o ON o.intOfficeId = p.intLocationId
    LEFT JOIN Member r ON r.intContactID = m.RepId
    ORDER BY x.seq
    LIMIT v_limit OFFSET v_offset;
    DROP TEMPORARY TABLE TextMessage_Match;
END //

-- Newest messages first (pages from the latest back).
CREATE PROCEDURE TextMessage_MatchNewestFirst(p_accountId INT, p_conversationId BIGINT, p_leadId BIGINT, p_include BOOLEAN)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS TextMessage_Match;
    CREATE TEMPORARY TABLE TextMessage_Match AS
        SELECT Id, ROW_NUMBER() OVER (ORDER BY CreateTimeStamp DESC, Id DESC) AS seq FROM TextMessage
        WHERE (p_accountId IS NULL OR AccountId = p_accountId)
          AND (p_conversationId IS NULL OR ConversationId = p_conversationId)
          AND (p_leadId IS NULL OR LeadId = p_leadId)
          AND (IFNULL(p_include, 1) OR IsConsentRelated = 0);
END //

-- Consent request jobs ---------------------------------------------------------------------------

CREATE PROCEDURE SP_PELVELIN_TextConsent_CreateJob(p_accountId INT, p_conversationId BIGINT)
BEGIN
    INSERT INTO ConsentRequestJob (AccountId, ConversationId) VALUES (p_accountId, p_conversationId);
    SELECT ROW_COUNT() > 0 AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_TextConsent_RetrievePendingJob()
BEGIN
    SELECT Id, AccountId, ConversationId, StatusId, CreateDate, ProcessedDate
    FROM ConsentRequestJob WHERE StatusId = 0 ORDER BY CreateDate, Id;
END //

CREATE PROCEDURE SP_PELVELIN_TextConsentJob_UpdateStatus(p_JobId BIGINT, p_statusId INT)
BEGIN
    UPDATE ConsentRequestJob SET StatusId = p_statusId, ProcessedDate = NOW() WHERE Id = p_JobId;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- Conversations ----------------------------------------------------------------------------------

CREATE PROCEDURE SP_PELVELIN_TextConversation_Create(p_leadId BIGINT, p_accountId INT, p_phoneId INT, p_repId INT,
    p_leadPhone VARCHAR(50), INOUT p_result BIGINT)
BEGIN
    INSERT INTO TextConversation (intLeadId, intAccountId, PhoneId, RepId, LeadPhone)
    VALUES (p_leadId, p_accountId, p_phoneId, p_repId, p_leadPhone);
    SET p_result = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_TextConversation_UpdateLastCommunicationDate(p_conversationId BIGINT)
BEGIN
    UPDATE TextConversation SET EndTime = NOW() WHERE ConversationId = p_conversationId;
    SELECT ROW_COUNT() > 0 AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_TextConversation_UpdateStatus(p_conversationId BIGINT, p_statusId INT)
BEGIN
    UPDATE TextConversation SET StatusId = p_statusId WHERE ConversationId = p_conversationId;
    SELECT ROW_COUNT() > 0 AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_TextConversation_UpdateUnraedStatus(p_conversationId BIGINT, p_IsRead BOOLEAN, p_ReadBy INT)
BEGIN
    UPDATE TextConversation SET IsRead = p_IsRead, ReadBy = p_ReadBy, ReadTime = NOW() WHERE ConversationId = p_conversationId;
    SELECT ROW_COUNT() > 0 AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_TextConversation_ReadUnread(p_conversationId BIGINT, p_IsRead BOOLEAN, p_ReadBy INT)
BEGIN
    UPDATE TextConversation SET IsRead = p_IsRead, ReadBy = p_ReadBy, ReadTime = NOW() WHERE ConversationId = p_conversationId;
END //

-- Who an incoming text on the account's number p_phoneId from p_phone comes from: each of the
-- account's leads with that phone (last 10 digits), with its conversation on that number (0 when it
-- has none), the lead's states and whether the account requires text consent.
CREATE PROCEDURE SP_PELVELIN_TextConversation_InboundSearch(p_accountId INT, p_phone VARCHAR(50), p_phoneId INT)
BEGIN
    SELECT IFNULL(c.ConversationId, 0) AS ConversationId, l.intAccountId, l.intLeadId,
           IFNULL(c.TextConsentStatus, 0) AS ConsentStatus, a.prefConsentRequired AS TextConsentRequired,
           l.intLeadStatus, l.intConsultStatus, IFNULL(c.StatusId, 0) AS StatusId, l.HL7PatientId AS HL7PatientID
    FROM Lead l
    LEFT JOIN TextConversation c ON c.ConversationId =
        (SELECT MAX(t.ConversationId) FROM TextConversation t
         WHERE t.intLeadId = l.intLeadId AND t.PhoneId = p_phoneId AND Lead_PhoneMatches(p_phone, t.LeadPhone, NULL))
    LEFT JOIN Account a ON a.intAccountId = l.intAccountId
    WHERE l.intAccountId = p_accountId AND l.IsDeleted = 0 AND Lead_PhoneMatches(p_phone, l.strPhone1, l.strPhone2)
    ORDER BY l.dtLeadPosted DESC, l.intLeadId DESC;
END //

-- The account's conversations, latest communication first, paged from 0. Optional filters: the
-- last communication's day from/to (inclusive), type (the conversation's StatusId), the rep who
-- started it, and part of the lead's name.
CREATE PROCEDURE SP_PELVELIN_TextConversation_RetrieveByAccountId(p_accountId INT, p_pageIndex INT, p_pageSize INT,
    p_fromDate VARCHAR(50), p_toDate VARCHAR(50), p_type INT, p_repId INT, p_custName VARCHAR(200))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS TextConversation_Match;
    CREATE TEMPORARY TABLE TextConversation_Match AS
        SELECT c.ConversationId, ROW_NUMBER() OVER (ORDER BY IFNULL(c.EndTime, c.StartTime) DESC, c.ConversationId DESC) AS seq
        FROM TextConversation c LEFT JOIN Lead l ON l.intLeadId = c.intLeadId
        WHERE c.intAccountId = p_accountId
          AND (p_fromDate IS NULL OR DATE(IFNULL(c.EndTime, c.StartTime)) >= DATE(p_fromDate))
          AND (p_toDate IS NULL OR DATE(IFNULL(c.EndTime, c.StartTime)) <= DATE(p_toDate))
          AND (p_type IS NULL OR c.StatusId = p_type)
          AND (p_repId IS NULL OR c.RepId = p_repId)
          AND (p_custName IS NULL OR CONCAT_WS(' ', l.strCustomerFirstName, l.strCustomerLastName) LIKE CONCAT('%', p_custName, '%'));
    CALL TextConversation_Select(p_pageIndex, p_pageSize);
END //

-- The distinct leads (name and phone) the account's conversations are with, by name; same filters.
CREATE PROCEDURE SP_PELVELIN_TextConversationContact_RetrieveByAccountId(p_accountId INT, p_type INT, p_repId INT,
    p_custName VARCHAR(200))
BEGIN
    SELECT DISTINCT l.strCustomerFirstName, l.strCustomerLastName, c.LeadPhone
    FROM TextConversation c JOIN Lead l ON l.intLeadId = c.intLeadId
    WHERE c.intAccountId = p_accountId
      AND (p_type IS NULL OR c.StatusId = p_type)
      AND (p_repId IS NULL OR c.RepId = p_repId)
      AND (p_custName IS NULL OR CONCAT_WS(' ', l.strCustomerFirstName, l.strCustomerLastName) LIKE CONCAT('%', p_custName, '%'))
    ORDER BY l.strCustomerFirstName, l.strCustomerLastName, c.LeadPhone;
END //

-- A lead's conversations, newest first, paged from 0.
CREATE PROCEDURE SP_PELVELIN_TextConversation_RetrieveByLeadId(p_accountId INT, p_leadId BIGINT, p_pageIndex INT, p_pageSize INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS TextConversation_Match;
    CREATE TEMPORARY TABLE TextConversation_Match AS
        SELECT ConversationId, ROW_NUMBER() OVER (ORDER BY StartTime DESC, ConversationId DESC) AS seq
        FROM TextConversation WHERE intAccountId = p_accountId AND intLeadId = p_leadId;
    CALL TextConversation_Select(p_pageIndex, p_pageSize);
END //

-- The lead's latest conversation between its phone p_phone and the account's number p_phoneId.
CREATE PROCEDURE SP_PELVELIN_TextConversation_RetrieveByLeadPhone(p_accountId INT, p_leadId BIGINT, p_phone VARCHAR(50), p_phoneId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS TextConversation_Match;
    CREATE TEMPORARY TABLE TextConversation_Match AS
        SELECT ConversationId, ROW_NUMBER() OVER (ORDER BY StartTime DESC, ConversationId DESC) AS seq
        FROM TextConversation
        WHERE intAccountId = p_accountId AND intLeadId = p_leadId AND PhoneId = p_phoneId
          AND Lead_PhoneMatches(p_phone, LeadPhone, NULL);
    CALL TextConversation_Select(0, 1);
END //

CREATE PROCEDURE SP_PELVELIN_TextConversation_RetrieveByConversationId(p_accountId INT, p_conversationId BIGINT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS TextConversation_Match;
    CREATE TEMPORARY TABLE TextConversation_Match AS
        SELECT ConversationId, 1 AS seq FROM TextConversation
        WHERE intAccountId = p_accountId AND ConversationId = p_conversationId;
    CALL TextConversation_Select(0, NULL);
END //

-- Templates ----------------------------------------------------------------------------------------

-- Inserts a template (p_id 0) or updates the account's template p_id; p_result is its id (0 when
-- the template to update isn't the account's).
CREATE PROCEDURE SP_PELVELIN_TextTemplate_AddEdit(p_id INT, p_AccountID INT, p_TextName VARCHAR(200), p_TextMessage TEXT,
    p_User INT, INOUT p_result INT)
BEGIN
    IF IFNULL(p_id, 0) > 0 THEN
        UPDATE TextTemplate SET TextName = p_TextName, TextMessage = p_TextMessage, UpdatedBy = p_User, UpdateDate = NOW()
        WHERE id = p_id AND AccountID = p_AccountID AND IsDeleted = 0;
        SET p_result = IF(ROW_COUNT() > 0, p_id, 0);
    ELSE
        INSERT INTO TextTemplate (AccountID, TextName, TextMessage, CreatedBy) VALUES (p_AccountID, p_TextName, p_TextMessage, p_User);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- One template (p_id given) or all of the account's, by name.
CREATE PROCEDURE SP_PELVELIN_TextTemplate_Get(p_id INT, p_AccountID INT)
BEGIN
    SELECT id, AccountID, TextName, TextMessage, CreatedBy FROM TextTemplate
    WHERE AccountID = p_AccountID AND IsDeleted = 0 AND (p_id IS NULL OR id = p_id)
    ORDER BY TextName, id;
END //

-- p_result: the number of templates deleted (0 or 1).
CREATE PROCEDURE SP_PELVELIN_TextTemplate_Delete(p_id INT, p_User INT, INOUT p_result INT)
BEGIN
    UPDATE TextTemplate SET IsDeleted = 1, DeletedBy = p_User, DeleteDate = NOW() WHERE id = p_id AND IsDeleted = 0;
    SET p_result = ROW_COUNT();
END //

-- Consent --------------------------------------------------------------------------------------------

CREATE PROCEDURE SP_PELVELIN_TextConversation_IsConsentRequired(p_accountId INT)
BEGIN
    SELECT prefConsentRequired AS TextConsentRequired FROM Account WHERE intAccountId = p_accountId;
END //

-- A consent request went out on the conversation (p_Id, or p_conversationId as the other caller
-- names it) as activity p_activityId, from number p_PhoneId.
CREATE PROCEDURE SP_PELVELIN_TextConsent_SentConsentRequest(p_Id BIGINT, p_conversationId BIGINT, p_activityId BIGINT, p_PhoneId INT)
BEGIN
    UPDATE TextConversation SET TextConsentStatus = 1, TextConsentActivityId = p_activityId,
        TextConsentPhoneId = p_PhoneId, TextConsentTimeStamp = NOW()
    WHERE ConversationId = IFNULL(p_Id, p_conversationId);
    SELECT ROW_COUNT() > 0 AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_TextConsent_PositiveDetected(p_conversationId BIGINT, p_activityId BIGINT, p_message TEXT)
BEGIN
    UPDATE TextConversation SET TextConsentStatus = 2, ConsentResponseActivityId = p_activityId,
        ConsentResponseMessage = p_message, ConsentResponseTimeStamp = NOW()
    WHERE ConversationId = p_conversationId;
    SELECT ROW_COUNT() > 0 AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_TextConsent_NegativeDetected(p_conversationId BIGINT, p_activityId BIGINT, p_message TEXT)
BEGIN
    UPDATE TextConversation SET TextConsentStatus = 3, ConsentResponseActivityId = p_activityId,
        ConsentResponseMessage = p_message, ConsentResponseTimeStamp = NOW()
    WHERE ConversationId = p_conversationId;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- Sets the consent status of conversation p_Id.
CREATE PROCEDURE SP_PELVELIN_TextConsent_UpdateStatus(p_Id BIGINT, p_newStatus INT)
BEGIN
    UPDATE TextConversation SET TextConsentStatus = p_newStatus WHERE ConversationId = p_Id;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- Send jobs ------------------------------------------------------------------------------------------

CREATE PROCEDURE SP_PELVELIN_TextMessageSendJob_Create(p_accountId INT, p_conversationId BIGINT, p_textMessage TEXT,
    p_repId INT, p_phoneId INT, INOUT p_result BIGINT)
BEGIN
    INSERT INTO TextMessageSendJob (AccountId, ConversationId, TextMessage, RepId, PhoneId)
    VALUES (p_accountId, p_conversationId, p_textMessage, p_repId, p_phoneId);
    SET p_result = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_TextMessageSendJob_RetrievePending()
BEGIN
    SELECT Id, ConversationId, AccountId, RepId, PhoneId, TextMessage, StatusId, CreateDate
    FROM TextMessageSendJob WHERE StatusId = 0 ORDER BY CreateDate, Id;
END //

CREATE PROCEDURE SP_PELVELIN_TextMessageSendJob_UpdateStatus(p_JobId BIGINT, p_statusId INT)
BEGIN
    UPDATE TextMessageSendJob SET StatusId = p_statusId, ProcessedTimeStamp = NOW() WHERE Id = p_JobId;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- Messages ---------------------------------------------------------------------------------------------

CREATE PROCEDURE SP_PELVELIN_TextMessage_Create(p_conversationId BIGINT, p_leadId BIGINT, p_accountId INT, p_repId INT,
    p_phoneId INT, p_message TEXT, p_messageSID VARCHAR(100), p_isConsentRelated BOOLEAN, p_deferred BOOLEAN,
    p_isOutgoing BOOLEAN, INOUT p_result BIGINT)
BEGIN
    INSERT INTO TextMessage (ConversationId, LeadId, AccountId, RepId, PhoneId, Message, MessageSID, IsConsentRelated,
        Deferred, IsOutgoing, ProcessedTimeStamp)
    VALUES (p_conversationId, p_leadId, p_accountId, p_repId, p_phoneId, p_message, p_messageSID, IFNULL(p_isConsentRelated, 0),
        IFNULL(p_deferred, 0), IFNULL(p_isOutgoing, 0), IF(IFNULL(p_deferred, 0), NULL, NOW()));
    SET p_result = LAST_INSERT_ID();
END //

-- Defers message p_Id.
CREATE PROCEDURE SP_PELVELIN_TextMessage_UpdateDeferred(p_Id BIGINT)
BEGIN
    UPDATE TextMessage SET Deferred = 1, ProcessedTimeStamp = NULL WHERE Id = p_Id;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- A message no longer deferred is processed now.
CREATE PROCEDURE SP_PELVELIN_TextMessage_UpdateDeferredStatus(p_TextMessageId BIGINT, p_isDeferred BOOLEAN)
BEGIN
    UPDATE TextMessage SET Deferred = p_isDeferred, ProcessedTimeStamp = IF(p_isDeferred, NULL, NOW()) WHERE Id = p_TextMessageId;
    SELECT ROW_COUNT() > 0 AS Result;
END //

-- p_result: the number of messages deleted (the account's conversation's message p_messageId).
CREATE PROCEDURE SP_PELVELIN_TextMessage_Delete(p_messageId BIGINT, p_accountId INT, p_conversationId BIGINT, INOUT p_result INT)
BEGIN
    DELETE FROM TextMessage WHERE Id = p_messageId AND AccountId = p_accountId AND ConversationId = p_conversationId;
    SET p_result = ROW_COUNT();
END //

CREATE PROCEDURE SP_PELVELIN_TextConversation_RetrieveMessages(p_conversationId BIGINT, p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL TextMessage_MatchNewestFirst(NULL, p_conversationId, NULL, 1);
    CALL TextMessage_Select(p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_TextMessage_RetrieveByConversation(p_conversationId BIGINT, p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL TextMessage_MatchNewestFirst(NULL, p_conversationId, NULL, 1);
    CALL TextMessage_Select(p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_TextMessageDetails_RetrieveByConversation(p_conversationId BIGINT, p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL TextMessage_MatchNewestFirst(NULL, p_conversationId, NULL, 1);
    CALL TextMessage_Select(p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_TextMessages_RetrieveByLeadId(p_leadId BIGINT, p_accountId INT, p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL TextMessage_MatchNewestFirst(p_accountId, NULL, p_leadId, 1);
    CALL TextMessage_Select(p_pageIndex, p_pageSize);
END //

-- p_include: whether consent request messages are listed too.
CREATE PROCEDURE SP_PELVELIN_TextMessageBrief_RetrieveByLeadId(p_accountId INT, p_leadId BIGINT, p_include BOOLEAN,
    p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL TextMessage_MatchNewestFirst(p_accountId, NULL, p_leadId, p_include);
    CALL TextMessage_Select(p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_TextMessageBrief_RetrieveByConversationId(p_accountId INT, p_conversationId BIGINT, p_include BOOLEAN,
    p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL TextMessage_MatchNewestFirst(p_accountId, p_conversationId, NULL, p_include);
    CALL TextMessage_Select(p_pageIndex, p_pageSize);
END //

-- The conversation's oldest message still deferred.
CREATE PROCEDURE SP_PELVELIN_TextMessage_RetrieveDeferredMessageByConversation(p_conversationId BIGINT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS TextMessage_Match;
    CREATE TEMPORARY TABLE TextMessage_Match AS
        SELECT Id, ROW_NUMBER() OVER (ORDER BY CreateTimeStamp, Id) AS seq FROM TextMessage
        WHERE ConversationId = p_conversationId AND Deferred = 1;
    CALL TextMessage_Select(0, 1);
END //

-- Whether the lead (or the conversation) has a message newer than p_lastMessageId.
CREATE PROCEDURE TextMessage_CheckForNewByLead(p_leadId BIGINT, p_lastMessageId BIGINT)
BEGIN
    DECLARE v_result BOOLEAN DEFAULT EXISTS(SELECT 1 FROM TextMessage WHERE LeadId = p_leadId AND Id > IFNULL(p_lastMessageId, 0));
    SELECT v_result AS Result;
END //

CREATE PROCEDURE TextMessage_CheckForNewByConversion(p_conversationId BIGINT, p_lastMessageId BIGINT)
BEGIN
    DECLARE v_result BOOLEAN DEFAULT EXISTS(SELECT 1 FROM TextMessage WHERE ConversationId = p_conversationId AND Id > IFNULL(p_lastMessageId, 0));
    SELECT v_result AS Result;
END //

DELIMITER ;
