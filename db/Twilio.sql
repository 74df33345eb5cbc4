-- Twilio numbers, calls, greetings and text sessions (SqlTwilioProvider): the project's own records,
-- nothing here calls Twilio. Columns spelled as the mappers of src/DAL/TwilioProvider.cs read them.

-- A tracked number of an account. intStatus is a BLL.Twilio.TwilioNumberStatus (0 Active, 1 Pending,
-- 2 Deleted), intPhoneTypeId a TwilioNumberType (1 Local, 2 TollFree); the account SID is the
-- account's (Account.strSID).
CREATE TABLE TwilioPhoneNumber (
    intPhoneId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intRepId INT,
    intSourceId INT,
    strSubSourceName VARCHAR(200),
    strPhoneSid VARCHAR(100),
    intPhoneTypeId INT,
    intStatus INT NOT NULL DEFAULT 0,
    strTwilioNumber VARCHAR(50),
    strForwardedNumber VARCHAR(50),
    strAreaCode VARCHAR(10),
    strStateCode VARCHAR(10),
    intLocationId INT,
    bitGreetingsOn BOOLEAN NOT NULL DEFAULT 0,
    bitWhispersOn BOOLEAN NOT NULL DEFAULT 0,
    bitRecordingsOn BOOLEAN NOT NULL DEFAULT 0,
    intGreetingId INT,
    intWhisperTypeId INT,
    strCustomWhisperText TEXT,
    referrerId INT,
    OutboundTextEnabled BOOLEAN NOT NULL DEFAULT 0,
    intDeletedById INT,
    dtDeleteTimeStamp DATETIME,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A greeting played on an account's numbers. intGreetingTypeId is a TwilioGreetingType, intScheduleType a
-- TwilioGreetingScheduleType, intRenderTypeId a TwilioGreetingRenderType (1 Default, 2 MP3File: the
-- ResourceFile intFileId, 3 Text: strText), intStatus a TwilioGreetingStatus (1 Active_Pending, 2 Deleted).
CREATE TABLE TwilioGreeting (
    intGreetingId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intRepId INT,
    strGreetingName VARCHAR(200),
    intGreetingTypeId INT,
    intScheduleType INT,
    intRenderTypeId INT,
    intStatus INT NOT NULL DEFAULT 1,
    bitIsActive BOOLEAN NOT NULL DEFAULT 1,
    intFileId INT,
    strText TEXT,
    intDeletedById INT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A call to a tracked number, for a lead and its lead source; its account is the lead's. The called
-- number (and so the tracked number's SID) comes from the call's temporary row. intStatus is a
-- TwilioPhoneCallStatus; decCost and intFullDuration are what Twilio reported for it.
CREATE TABLE TwilioPhoneCall (
    intCallId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadId BIGINT,
    intLeadSourceId INT,
    intLeadActivityId BIGINT,
    intRepId INT,
    strToNumber VARCHAR(50),
    strPhoneSid VARCHAR(100),
    strCallSid VARCHAR(100),
    strRecordingSid VARCHAR(100),
    strRecordingUrl VARCHAR(500),
    strStatusText VARCHAR(100),
    intCallDuration INT,
    intCallActualDuration INT,
    intFullDuration INT,
    decCost DOUBLE,
    intStatus INT,
    dtCalled DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- What is known of a call when it starts: its SID, the number called and when. A called number that
-- isn't one of the account's tracked numbers makes it an outgoing call.
CREATE TABLE TempPhoneCall (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strCallSid VARCHAR(100),
    strPhone VARCHAR(50),
    dtCallTimeStamp DATETIME
);

-- The texts sent to leads.
CREATE TABLE TwilioMessageLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intLeadId BIGINT,
    intMsgTypeId INT,
    strStatus VARCHAR(50),
    strToPhone VARCHAR(50),
    strFromPhone VARCHAR(50),
    strMsg TEXT,
    strExtSystemId VARCHAR(100),
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A text conversation with a lead's phone about an appointment. intConversationType is a
-- SmsConversationTypes, intConversationState the state of that type.
CREATE TABLE TwilioSmsSession (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intLeadId BIGINT,
    intAccountId INT,
    intAppointmentId BIGINT,
    intLeadActivityId BIGINT,
    strTo VARCHAR(50),
    dtAppointment DATETIME,
    intConversationType INT NOT NULL DEFAULT 0,
    intConversationState INT NOT NULL DEFAULT 0,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Results of the TLS connection tests.
CREATE TABLE TLSTest (
    id INT AUTO_INCREMENT PRIMARY KEY,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LeadId BIGINT,
    Successful BOOLEAN NOT NULL DEFAULT 0,
    Message TEXT,
    Location VARCHAR(500)
);

-- A number with every column the number mappers read. Its greeting type is the greeting's render type
-- (TwilioNumberGreetingType has the render type's values); its mp3 is the greeting file's relative path.
CREATE VIEW TwilioPhoneNumberView AS
SELECT n.intPhoneId, n.intAccountId, n.intRepId, n.intSourceId, s.strSourceName, n.strSubSourceName, n.strPhoneSid,
       n.intPhoneTypeId, n.intStatus, a.strSID AS strAccountSid, n.strTwilioNumber, n.strForwardedNumber, n.strAreaCode,
       (SELECT MIN(st.intStateId) FROM State st WHERE st.strStateCode = n.strStateCode) AS intStateId, n.strStateCode,
       n.intLocationId, l.strLocationName, l.strLocationName AS TextLocation, n.bitGreetingsOn, n.bitWhispersOn,
       n.bitRecordingsOn, n.intGreetingId, g.intRenderTypeId AS intGreetingTypeId, g.intRenderTypeId AS intGreetingRenderTypeId,
       g.intFileId AS intGreetingFileId, CONCAT(COALESCE(f.strRelativePath, ''), f.strFileName) AS strCustomGreetingMP3,
       g.strText AS strCustomGreetingText, n.intWhisperTypeId, n.strCustomWhisperText, n.intDeletedById,
       d.strFirstName AS strDeletedByFirstName, d.strLastName AS strDeletedByLastName, n.dtDeleteTimeStamp, n.dtCreateDate,
       n.referrerId, r.strReferrerName AS referrerName, n.OutboundTextEnabled
FROM TwilioPhoneNumber n
LEFT JOIN Account a ON a.intAccountId = n.intAccountId
LEFT JOIN LeadSource s ON s.intSourceID = n.intSourceId
LEFT JOIN Location l ON l.intOfficeId = n.intLocationId
LEFT JOIN TwilioGreeting g ON g.intGreetingId = n.intGreetingId
LEFT JOIN ResourceFile f ON f.intFileId = g.intFileId
LEFT JOIN Member d ON d.intContactID = n.intDeletedById
LEFT JOIN Referrer r ON r.intReferrerId = n.referrerId;

-- A greeting with its file and the numbers (not deleted) that play it: how many, and one of them.
CREATE VIEW TwilioGreetingView AS
SELECT g.intGreetingId, g.intAccountId, g.intScheduleType, g.intRenderTypeId, g.intRenderTypeId AS RenderTypeId,
       g.intGreetingTypeId, g.intStatus, g.bitIsActive, g.intFileId, f.strFileName, f.strRelativePath, g.strGreetingName,
       g.strText,
       (SELECT COUNT(*) FROM TwilioPhoneNumber n WHERE n.intGreetingId = g.intGreetingId AND n.intStatus <> 2) AS intPhoneCount,
       (SELECT MIN(n.strTwilioNumber) FROM TwilioPhoneNumber n WHERE n.intGreetingId = g.intGreetingId AND n.intStatus <> 2) AS strPhoneNumber
FROM TwilioGreeting g
LEFT JOIN ResourceFile f ON f.intFileId = g.intFileId;

-- A call with its lead (the caller: FromNumber is the lead's phone), rep, lead source and activity.
-- The seconds charged are Twilio's full duration once reported, else the call's duration.
CREATE VIEW TwilioPhoneCallView AS
SELECT c.intCallId, c.intAccountId, c.intLeadId AS intLeadID, c.intLeadActivityId AS intLeadActivityID, c.intRepId,
       c.strToNumber AS ToNumber, l.strPhone1 AS FromNumber, c.strPhoneSid AS strPhoneSID, c.strCallSid AS CallSID,
       c.strRecordingSid AS RecordingSid, c.intCallDuration AS CallDuration,
       COALESCE(c.intFullDuration, c.intCallDuration, 0) AS CallSecondsCharged, c.decCost, act.strStaffComments,
       l.strCustomerFirstName, l.strCustomerLastName, m.strFirstName, m.strLastName, c.intLeadSourceId,
       s.strSourceName AS strLeadSourceName, act.intActivityType, act.intContactStatus, act.strReminderSubject,
       c.strRecordingUrl AS RecordingUrl, c.dtCalled, l.intLeadStatus
FROM TwilioPhoneCall c
LEFT JOIN Lead l ON l.intLeadId = c.intLeadId
LEFT JOIN Member m ON m.intContactID = c.intRepId
LEFT JOIN LeadSource s ON s.intSourceID = c.intLeadSourceId
LEFT JOIN LeadActivity act ON act.intLeadActivityID = c.intLeadActivityId;

DELIMITER //

-- ---------------------------------------------------------------------------------------------
-- Numbers

CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_Add(p_accountId INT, p_repId INT, p_leadSourceId INT, p_phoneTypeId INT,
    p_twilioNumber VARCHAR(50), p_forwardedNumber VARCHAR(50), p_phoneSid VARCHAR(100), p_areaCode VARCHAR(10),
    p_locationId INT, p_greetingsOn BOOLEAN, p_whispersOn BOOLEAN, p_recordingsOn BOOLEAN, p_whisperTypeId INT,
    p_customWhisperText TEXT, p_stateAbbr VARCHAR(10), p_subSourceName VARCHAR(200), p_greetingId INT, p_referrerId INT,
    p_OutboundTextEnabled BOOLEAN)
BEGIN
    INSERT INTO TwilioPhoneNumber (intAccountId, intRepId, intSourceId, intPhoneTypeId, strTwilioNumber, strForwardedNumber,
        strPhoneSid, strAreaCode, intLocationId, bitGreetingsOn, bitWhispersOn, bitRecordingsOn, intWhisperTypeId,
        strCustomWhisperText, strStateCode, strSubSourceName, intGreetingId, referrerId, OutboundTextEnabled)
    VALUES (p_accountId, p_repId, p_leadSourceId, p_phoneTypeId, p_twilioNumber, p_forwardedNumber, p_phoneSid, p_areaCode,
        p_locationId, COALESCE(p_greetingsOn, 0), COALESCE(p_whispersOn, 0), COALESCE(p_recordingsOn, 0), p_whisperTypeId,
        p_customWhisperText, p_stateAbbr, p_subSourceName, p_greetingId, p_referrerId, COALESCE(p_OutboundTextEnabled, 0));
    SELECT LAST_INSERT_ID() AS intPhoneId;
END //

-- Fields left off keep their value.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_Update(p_phoneId INT, p_accountId INT, p_leadSourceId INT, p_phoneTypeId INT,
    p_greetingId INT, p_twilioNumber VARCHAR(50), p_forwardedNumber VARCHAR(50), p_areaCode VARCHAR(10),
    p_stateAbbr VARCHAR(10), p_subLeadSource VARCHAR(200), p_locationId INT, p_greetingsOn BOOLEAN, p_whispersOn BOOLEAN,
    p_recordingsOn BOOLEAN, p_referrerId INT, p_OutboundTextEnabled BOOLEAN)
BEGIN
    UPDATE TwilioPhoneNumber SET intSourceId = COALESCE(p_leadSourceId, intSourceId),
        intPhoneTypeId = COALESCE(p_phoneTypeId, intPhoneTypeId), intGreetingId = COALESCE(p_greetingId, intGreetingId),
        strTwilioNumber = COALESCE(p_twilioNumber, strTwilioNumber),
        strForwardedNumber = COALESCE(p_forwardedNumber, strForwardedNumber), strAreaCode = COALESCE(p_areaCode, strAreaCode),
        strStateCode = COALESCE(p_stateAbbr, strStateCode), strSubSourceName = COALESCE(p_subLeadSource, strSubSourceName),
        intLocationId = COALESCE(p_locationId, intLocationId), bitGreetingsOn = COALESCE(p_greetingsOn, bitGreetingsOn),
        bitWhispersOn = COALESCE(p_whispersOn, bitWhispersOn), bitRecordingsOn = COALESCE(p_recordingsOn, bitRecordingsOn),
        referrerId = COALESCE(p_referrerId, referrerId),
        OutboundTextEnabled = COALESCE(p_OutboundTextEnabled, OutboundTextEnabled)
    WHERE intPhoneId = p_phoneId AND intAccountId = p_accountId AND intStatus <> 2;
END //

-- Marks the number deleted, by the rep.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_Delete(p_phoneId INT, p_accountId INT, p_repId INT)
BEGIN
    UPDATE TwilioPhoneNumber SET intStatus = 2, intDeletedById = p_repId, dtDeleteTimeStamp = NOW()
    WHERE intPhoneId = p_phoneId AND intAccountId = p_accountId AND intStatus <> 2;
END //

-- The number plays the account's greeting.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_AddGreeting(p_phoneId INT, p_greetingId INT, p_accountId INT)
BEGIN
    UPDATE TwilioPhoneNumber n JOIN TwilioGreeting g ON g.intGreetingId = p_greetingId AND g.intAccountId = p_accountId
        AND g.intStatus <> 2
    SET n.intGreetingId = p_greetingId
    WHERE n.intPhoneId = p_phoneId AND n.intAccountId = p_accountId AND n.intStatus <> 2;
END //

CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_RemoveGreeting(p_phoneId INT, p_greetingId INT, p_accountId INT)
BEGIN
    UPDATE TwilioPhoneNumber SET intGreetingId = NULL
    WHERE intPhoneId = p_phoneId AND intGreetingId = p_greetingId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_ActiveCount(p_accountId INT)
BEGIN
    SELECT COUNT(*) AS intCount FROM TwilioPhoneNumber WHERE intAccountId = p_accountId AND intStatus = 0;
END //

-- Whether a number (not deleted) with this SID is held by the account with this SID.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_Exists(p_phoneSid VARCHAR(100), p_accountSid VARCHAR(100))
BEGIN
    DECLARE v_exists BOOLEAN;
    SET v_exists = EXISTS (SELECT 1 FROM TwilioPhoneNumberView
                           WHERE strPhoneSid = p_phoneSid AND strAccountSid = p_accountSid AND intStatus <> 2);
    SELECT v_exists AS bitExists;
END //

-- A number by its id and/or its SID, within the account with this SID.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_Retrieve(p_phoneId INT, p_phoneSid VARCHAR(100), p_accountSid VARCHAR(100))
BEGIN
    SELECT v.*, COUNT(*) OVER () AS intTotalCount FROM TwilioPhoneNumberView v
    WHERE (p_phoneId IS NULL OR v.intPhoneId = p_phoneId) AND (p_phoneSid IS NULL OR v.strPhoneSid = p_phoneSid)
      AND (p_accountSid IS NULL OR v.strAccountSid = p_accountSid) AND (p_phoneId IS NOT NULL OR p_phoneSid IS NOT NULL)
    ORDER BY v.intPhoneId LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_RetrieveByPhoneId(p_PhoneId INT, p_AccountId INT)
BEGIN
    SELECT * FROM TwilioPhoneNumberView WHERE intPhoneId = p_PhoneId AND intAccountId = p_AccountId;
END //

-- The account's number (not deleted) with these digits.
CREATE PROCEDURE SP_PELVELIN_Twilio_PhoneNumber_GET(p_accountId INT, p_phoneNumber VARCHAR(50))
BEGIN
    SELECT * FROM TwilioPhoneNumberView
    WHERE intAccountId = p_accountId AND strTwilioNumber = p_phoneNumber AND intStatus <> 2
    ORDER BY intPhoneId LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_RetrieveByNumber(p_twilioNumber VARCHAR(50))
BEGIN
    SELECT * FROM TwilioPhoneNumberView WHERE strTwilioNumber = p_twilioNumber AND intStatus <> 2
    ORDER BY intPhoneId LIMIT 1;
END //

-- The active number called, of the account with this SID.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_RetrieveForIncomingCall(p_accountSid VARCHAR(100), p_twilioNumber VARCHAR(50))
BEGIN
    SELECT * FROM TwilioPhoneNumberView
    WHERE strAccountSid = p_accountSid AND strTwilioNumber = p_twilioNumber AND intStatus = 0
    ORDER BY intPhoneId LIMIT 1;
END //

-- The location's active number that sends texts.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_RetrieveForOutgoingTexts(p_accountId INT, p_locationId INT)
BEGIN
    SELECT * FROM TwilioPhoneNumberView
    WHERE intAccountId = p_accountId AND intLocationId = p_locationId AND OutboundTextEnabled AND intStatus = 0
    ORDER BY intPhoneId LIMIT 1;
END //

-- The account's active numbers.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumberSummary_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT v.*, COUNT(*) OVER () AS intTotalCount FROM TwilioPhoneNumberView v
    WHERE v.intAccountId = p_accountId AND v.intStatus = 0
    ORDER BY v.intPhoneId;
END //

-- The account's active numbers (p_isActive), or all that aren't deleted.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_RetrieveByAccountId(p_accountId INT, p_isActive BOOLEAN)
BEGIN
    SELECT v.*, COUNT(*) OVER () AS intTotalCount FROM TwilioPhoneNumberView v
    WHERE v.intAccountId = p_accountId AND IF(p_isActive, v.intStatus = 0, v.intStatus <> 2)
    ORDER BY v.intPhoneId;
END //

-- One page (from 0) of the account's numbers that aren't deleted, matching each filter given (numbers and
-- location name by part); p_totalCount counts all matches. p_sortBy: 1 number, 2 forwarded number, 3 lead
-- source, 4 location, 5 area code, else the order they were added.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneNumber_RetrieveCustom(p_accountId INT, p_descending BOOLEAN, p_pageIndex INT,
    p_pageSize INT, OUT p_totalCount INT, p_leadSourceId INT, p_twilioNumber VARCHAR(50), p_forwardNumber VARCHAR(50),
    p_locationName VARCHAR(200), p_typeId INT, p_areaCode VARCHAR(10), p_isSetToGreet BOOLEAN, p_isSetToWhisper BOOLEAN,
    p_isSetToRecord BOOLEAN, p_sortBy INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DECLARE v_limit INT DEFAULT IFNULL(p_pageSize, 0);
    DROP TEMPORARY TABLE IF EXISTS TwilioPhoneNumber_Match;
    CREATE TEMPORARY TABLE TwilioPhoneNumber_Match AS
        SELECT v.*, CASE p_sortBy WHEN 1 THEN v.strTwilioNumber WHEN 2 THEN v.strForwardedNumber WHEN 3 THEN v.strSourceName
                        WHEN 4 THEN v.strLocationName WHEN 5 THEN v.strAreaCode ELSE LPAD(v.intPhoneId, 11, '0') END AS SortKey
        FROM TwilioPhoneNumberView v
        WHERE v.intAccountId = p_accountId AND v.intStatus <> 2
          AND (p_leadSourceId IS NULL OR v.intSourceId = p_leadSourceId)
          AND (p_twilioNumber IS NULL OR v.strTwilioNumber LIKE CONCAT('%', p_twilioNumber, '%'))
          AND (p_forwardNumber IS NULL OR v.strForwardedNumber LIKE CONCAT('%', p_forwardNumber, '%'))
          AND (p_locationName IS NULL OR v.strLocationName LIKE CONCAT('%', p_locationName, '%'))
          AND (p_typeId IS NULL OR v.intPhoneTypeId = p_typeId)
          AND (p_areaCode IS NULL OR v.strAreaCode = p_areaCode)
          AND (p_isSetToGreet IS NULL OR v.bitGreetingsOn = p_isSetToGreet)
          AND (p_isSetToWhisper IS NULL OR v.bitWhispersOn = p_isSetToWhisper)
          AND (p_isSetToRecord IS NULL OR v.bitRecordingsOn = p_isSetToRecord);
    SELECT COUNT(*) INTO p_totalCount FROM TwilioPhoneNumber_Match;
    SELECT m.*, p_totalCount AS intTotalCount FROM TwilioPhoneNumber_Match m
    ORDER BY CASE WHEN p_descending THEN NULL ELSE m.SortKey END, CASE WHEN p_descending THEN m.SortKey END DESC, m.intPhoneId
    LIMIT v_offset, v_limit;
    DROP TEMPORARY TABLE TwilioPhoneNumber_Match;
END //

-- ---------------------------------------------------------------------------------------------
-- Greetings

-- Adds a greeting, active; returns its id.
CREATE PROCEDURE SP_PELVELIN_TwilioGreeting_Add(p_accountId INT, p_repId INT, p_greetingName VARCHAR(200),
    p_scheduleTypeId INT, p_greetingTypeId INT, p_renderTypeId INT, p_fileId INT, p_text TEXT)
BEGIN
    INSERT INTO TwilioGreeting (intAccountId, intRepId, strGreetingName, intScheduleType, intGreetingTypeId, intRenderTypeId,
        intFileId, strText)
    VALUES (p_accountId, p_repId, p_greetingName, p_scheduleTypeId, p_greetingTypeId, p_renderTypeId, p_fileId, p_text);
    SELECT LAST_INSERT_ID() AS intGreetingId;
END //

-- Fields left off keep their value.
CREATE PROCEDURE SP_PELVELIN_TwilioGreeting_Update(p_greetingId INT, p_accountId INT, p_greetingName VARCHAR(200),
    p_greetingTypeId INT, p_renderTypeId INT, p_scheduleTypeId INT, p_status INT, p_isActive BOOLEAN, p_fileId INT,
    p_greetingText TEXT)
BEGIN
    UPDATE TwilioGreeting SET strGreetingName = COALESCE(p_greetingName, strGreetingName),
        intGreetingTypeId = COALESCE(p_greetingTypeId, intGreetingTypeId), intRenderTypeId = COALESCE(p_renderTypeId, intRenderTypeId),
        intScheduleType = COALESCE(p_scheduleTypeId, intScheduleType), intStatus = COALESCE(p_status, intStatus),
        bitIsActive = COALESCE(p_isActive, bitIsActive), intFileId = COALESCE(p_fileId, intFileId),
        strText = COALESCE(p_greetingText, strText)
    WHERE intGreetingId = p_greetingId AND intAccountId = p_accountId;
END //

-- Marks the greeting deleted (and inactive), by the rep; the numbers that played it play none.
CREATE PROCEDURE SP_PELVELIN_TwilioGreeting_Delete(p_greetingId INT, p_accountId INT, p_repId INT)
BEGIN
    UPDATE TwilioPhoneNumber SET intGreetingId = NULL WHERE intGreetingId = p_greetingId AND intAccountId = p_accountId;
    UPDATE TwilioGreeting SET intStatus = 2, bitIsActive = 0, intDeletedById = p_repId
    WHERE intGreetingId = p_greetingId AND intAccountId = p_accountId AND intStatus <> 2;
END //

-- Every number of the account (not deleted) plays the greeting.
CREATE PROCEDURE SP_PELVELIN_TwilioGreeting_SetGlobally(p_accountId INT, p_greetingId INT)
BEGIN
    UPDATE TwilioPhoneNumber n JOIN TwilioGreeting g ON g.intGreetingId = p_greetingId AND g.intAccountId = p_accountId
        AND g.intStatus <> 2
    SET n.intGreetingId = p_greetingId
    WHERE n.intAccountId = p_accountId AND n.intStatus <> 2;
END //

CREATE PROCEDURE SP_PELVELIN_TwilioGreeting_RetrieveById(p_greetingId INT, p_accountId INT)
BEGIN
    SELECT * FROM TwilioGreetingView WHERE intGreetingId = p_greetingId AND intAccountId = p_accountId;
END //

-- With a phone SID: the greeting (active, not deleted) the number plays, of the account with that SID.
-- Otherwise the account's active greetings.
CREATE PROCEDURE SP_PELVELIN_TwilioGreeting_RetrieveActive(p_accountId INT, p_phoneSid VARCHAR(100), p_accountSid VARCHAR(100))
BEGIN
    IF p_phoneSid IS NOT NULL THEN
        SELECT g.* FROM TwilioGreetingView g
        JOIN TwilioPhoneNumberView n ON n.intGreetingId = g.intGreetingId
        WHERE n.strPhoneSid = p_phoneSid AND n.strAccountSid = p_accountSid AND n.intStatus <> 2
          AND g.bitIsActive AND g.intStatus <> 2
        LIMIT 1;
    ELSE
        SELECT * FROM TwilioGreetingView WHERE intAccountId = p_accountId AND bitIsActive AND intStatus <> 2
        ORDER BY intGreetingId;
    END IF;
END //

-- All the account's greetings, deleted ones too.
CREATE PROCEDURE SP_PELVELIN_TwilioGreeting_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT * FROM TwilioGreetingView WHERE intAccountId = p_accountId ORDER BY intGreetingId;
END //

-- One page (from 0) of the account's greetings that aren't deleted, matching each filter given (name
-- and number by part); p_totalCount counts all matches. p_sortBy: 1 name, 2 greeting type, 3 numbers
-- playing it, else the order they were added.
CREATE PROCEDURE SP_PELVELIN_TwilioGreetings_RetrieveCustom(p_accountId INT, p_descending BOOLEAN, p_pageIndex INT,
    p_pageSize INT, OUT p_totalCount INT, p_greetingName VARCHAR(200), p_twilioNumber VARCHAR(50), p_isActive BOOLEAN,
    p_typeId INT, p_sortBy INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DECLARE v_limit INT DEFAULT IFNULL(p_pageSize, 0);
    DROP TEMPORARY TABLE IF EXISTS TwilioGreeting_Match;
    CREATE TEMPORARY TABLE TwilioGreeting_Match AS
        SELECT g.*, CASE p_sortBy WHEN 1 THEN g.strGreetingName WHEN 2 THEN LPAD(g.intGreetingTypeId, 11, '0')
                        WHEN 3 THEN LPAD(g.intPhoneCount, 11, '0') ELSE LPAD(g.intGreetingId, 11, '0') END AS SortKey
        FROM TwilioGreetingView g
        WHERE g.intAccountId = p_accountId AND g.intStatus <> 2
          AND (p_greetingName IS NULL OR g.strGreetingName LIKE CONCAT('%', p_greetingName, '%'))
          AND (p_twilioNumber IS NULL OR EXISTS (SELECT 1 FROM TwilioPhoneNumber n WHERE n.intGreetingId = g.intGreetingId
                   AND n.intStatus <> 2 AND n.strTwilioNumber LIKE CONCAT('%', p_twilioNumber, '%')))
          AND (p_isActive IS NULL OR g.bitIsActive = p_isActive)
          AND (p_typeId IS NULL OR g.intGreetingTypeId = p_typeId);
    SELECT COUNT(*) INTO p_totalCount FROM TwilioGreeting_Match;
    SELECT m.*, p_totalCount AS intTotalCount FROM TwilioGreeting_Match m
    ORDER BY CASE WHEN p_descending THEN NULL ELSE m.SortKey END, CASE WHEN p_descending THEN m.SortKey END DESC, m.intGreetingId
    LIMIT v_offset, v_limit;
    DROP TEMPORARY TABLE TwilioGreeting_Match;
END //

-- ---------------------------------------------------------------------------------------------
-- Calls

-- What is known when a call starts.
CREATE PROCEDURE SP_PELVELIN_Temp_PhoneCallsInsert(p_accountId INT, p_callSid VARCHAR(100), p_phone VARCHAR(50),
    p_callTimeStamp DATETIME)
BEGIN
    INSERT INTO TempPhoneCall (intAccountId, strCallSid, strPhone, dtCallTimeStamp)
    VALUES (p_accountId, p_callSid, p_phone, p_callTimeStamp);
END //

-- Records a lead's call to a lead source's number; the account is the lead's (else the temporary row's),
-- the number called and its SID come from the call's temporary row. Returns the call.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneCall_Insert(p_leadId BIGINT, p_leadSourceId INT, p_statusText VARCHAR(100),
    p_callDuration INT, p_callActualDuration INT, p_callSID VARCHAR(100), p_recordingSID VARCHAR(100),
    p_recordingUrl VARCHAR(500), p_timeStamp DATETIME)
BEGIN
    DECLARE v_accountId INT;
    DECLARE v_to VARCHAR(50);
    DECLARE v_id INT;
    SET v_to = (SELECT strPhone FROM TempPhoneCall WHERE strCallSid = p_callSID ORDER BY Id DESC LIMIT 1);
    SET v_accountId = COALESCE((SELECT intAccountId FROM Lead WHERE intLeadId = p_leadId),
        (SELECT intAccountId FROM TempPhoneCall WHERE strCallSid = p_callSID ORDER BY Id DESC LIMIT 1));
    INSERT INTO TwilioPhoneCall (intAccountId, intLeadId, intLeadSourceId, strToNumber, strPhoneSid, strCallSid, strRecordingSid,
        strRecordingUrl, strStatusText, intCallDuration, intCallActualDuration, dtCalled)
    VALUES (v_accountId, p_leadId, p_leadSourceId, v_to,
        (SELECT MIN(strPhoneSid) FROM TwilioPhoneNumber WHERE intAccountId = v_accountId AND strTwilioNumber = v_to),
        p_callSID, p_recordingSID, p_recordingUrl, p_statusText, p_callDuration, p_callActualDuration, COALESCE(p_timeStamp, NOW()));
    SET v_id = LAST_INSERT_ID();
    SELECT * FROM TwilioPhoneCallView WHERE intCallId = v_id;
END //

-- Updates the account's call given by id, else by SID; fields left off keep their value.
CREATE PROCEDURE SP_PELVELIN_TwilioPhoneCall_Update(p_leadId BIGINT, p_accountId INT, p_activityId INT, p_callSid VARCHAR(100),
    p_callId INT, p_callDuration INT, p_repId INT, p_recordingSid VARCHAR(100), p_recordingUrl VARCHAR(500), p_status INT)
BEGIN
    UPDATE TwilioPhoneCall SET intLeadId = IF(p_leadId > 0, p_leadId, intLeadId),
        intLeadActivityId = COALESCE(p_activityId, intLeadActivityId), intCallDuration = COALESCE(p_callDuration, intCallDuration),
        intRepId = COALESCE(p_repId, intRepId), strRecordingSid = COALESCE(p_recordingSid, strRecordingSid),
        strRecordingUrl = COALESCE(p_recordingUrl, strRecordingUrl), intStatus = COALESCE(p_status, intStatus)
    WHERE intAccountId = p_accountId AND (intCallId = p_callId OR (p_callId IS NULL AND strCallSid = p_callSid));
END //

-- What Twilio reported for the call: its cost and full duration.
CREATE PROCEDURE SP_PELVELIN_Twilio_PhoneCalls_UpdateTwilioDetails(p_accountId INT, p_callSid VARCHAR(100), p_cost DOUBLE,
    p_fullDuration INT)
BEGIN
    UPDATE TwilioPhoneCall SET decCost = p_cost, intFullDuration = p_fullDuration
    WHERE intAccountId = p_accountId AND strCallSid = p_callSid;
END //

CREATE PROCEDURE SP_PELVELIN_TwilioPhoneCall_GetByCallSID(p_accountId INT, p_callSID VARCHAR(100))
BEGIN
    SELECT * FROM TwilioPhoneCallView WHERE intAccountId = p_accountId AND CallSID = p_callSID
    ORDER BY intCallId DESC LIMIT 1;
END //

-- The account's calls matching each filter given, between the bounds given; most recent first.
CREATE PROCEDURE SP_PELVELIN_Twilio_PhoneCall_GET(p_accountId INT, p_leadId BIGINT, p_leadSourceId INT, p_phoneSID VARCHAR(100),
    p_callSID VARCHAR(100), p_leadActivityId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    SELECT * FROM TwilioPhoneCallView
    WHERE intAccountId = p_accountId AND (p_leadId IS NULL OR intLeadID = p_leadId)
      AND (p_leadSourceId IS NULL OR intLeadSourceId = p_leadSourceId) AND (p_phoneSID IS NULL OR strPhoneSID = p_phoneSID)
      AND (p_callSID IS NULL OR CallSID = p_callSID) AND (p_leadActivityId IS NULL OR intLeadActivityID = p_leadActivityId)
      AND (p_start IS NULL OR dtCalled >= p_start) AND (p_end IS NULL OR dtCalled <= p_end)
    ORDER BY dtCalled DESC, intCallId DESC;
END //

-- The account's calls since p_start, by SID, the caller's number and the number called, where given.
CREATE PROCEDURE SP_PELVELIN_Twilio_PhoneCall_RetrieveByTwilioDetails(p_accountId INT, p_start DATETIME,
    p_callSID VARCHAR(100), p_from VARCHAR(50), p_to VARCHAR(50))
BEGIN
    SELECT * FROM TwilioPhoneCallView
    WHERE intAccountId = p_accountId AND dtCalled >= p_start AND (p_callSID IS NULL OR CallSID = p_callSID)
      AND (p_from IS NULL OR FromNumber = p_from) AND (p_to IS NULL OR ToNumber = p_to)
    ORDER BY dtCalled DESC, intCallId DESC;
END //

-- The account's outgoing calls since p_start (temporary rows whose called number isn't a tracked number
-- of the account), by SID and number called where given, with the call recorded under that SID if any.
CREATE PROCEDURE SP_PELVELIN_Twilio_OutgoingPhoneCall_GET(p_accountId INT, p_start DATETIME, p_callSID VARCHAR(100),
    p_to VARCHAR(50))
BEGIN
    SELECT t.strCallSid AS CallSID, t.strPhone AS ToNumber, t.dtCallTimeStamp AS dtCalled, c.intCallId, c.intLeadID,
           c.intLeadActivityID, c.intRepId, c.FromNumber, c.strPhoneSID, c.RecordingSid, c.CallDuration, c.CallSecondsCharged,
           c.strStaffComments, c.strCustomerFirstName, c.strCustomerLastName, c.strFirstName, c.strLastName, c.intLeadSourceId,
           c.strLeadSourceName, c.intActivityType, c.intContactStatus, c.strReminderSubject, c.RecordingUrl
    FROM TempPhoneCall t
    LEFT JOIN TwilioPhoneCallView c ON c.CallSID = t.strCallSid AND c.intAccountId = t.intAccountId
    WHERE t.intAccountId = p_accountId AND t.dtCallTimeStamp >= p_start
      AND (p_callSID IS NULL OR t.strCallSid = p_callSID) AND (p_to IS NULL OR t.strPhone = p_to)
      AND NOT EXISTS (SELECT 1 FROM TwilioPhoneNumber n WHERE n.intAccountId = t.intAccountId AND n.strTwilioNumber = t.strPhone)
    ORDER BY t.dtCallTimeStamp DESC, t.Id DESC;
END //

-- The account's calls from the lead source, between the bounds given; lead names as strFirstName and
-- strLastName, the call id as intLeadActivityDetailId.
CREATE PROCEDURE SP_PELVELIN_Twilio_PhoneCalls_ByLeadSource(p_accountId INT, p_leadSourceId INT, p_start DATETIME,
    p_end DATETIME)
BEGIN
    SELECT intCallId AS intLeadActivityDetailId, intLeadID AS intLeadId, CallSID AS strCallSID, RecordingSid AS strRecordingSID,
           CallDuration AS intCallDuration, CallSecondsCharged AS intCallCharge, strCustomerFirstName AS strFirstName,
           strCustomerLastName AS strLastName, intLeadSourceId, strLeadSourceName, dtCalled AS dtCallTime, intLeadStatus
    FROM TwilioPhoneCallView
    WHERE intAccountId = p_accountId AND intLeadSourceId = p_leadSourceId
      AND (p_start IS NULL OR dtCalled >= p_start) AND (p_end IS NULL OR dtCalled <= p_end)
    ORDER BY dtCalled DESC, intCallId DESC;
END //

-- ---------------------------------------------------------------------------------------------
-- Metrics. Minutes are charged per started minute of a call; a bound left off doesn't limit, and the
-- range reported is then that of the calls.

-- The account's numbers (active, and how many more it may have), its free and used minutes, and its
-- calls between the bounds: count, distinct leads, minutes per call, calls per lead, cost per minute
-- and total cost.
CREATE PROCEDURE SP_PELVELIN_Account_Twilio_Header_GET(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    DECLARE v_active INT;
    SELECT COUNT(*) INTO v_active FROM TwilioPhoneNumber WHERE intAccountId = p_accountId AND intStatus = 0;
    SELECT a.intAccountId AS AccountId, COALESCE(p_start, x.FirstCall) AS StartRange, COALESCE(p_end, x.LastCall) AS EndRange,
           v_active AS ActivePhones, GREATEST(a.MaxTwilioNumber - v_active, 0) AS RemainingPhones,
           a.FreeMinutes, x.MinutesUsed, GREATEST(a.FreeMinutes - x.MinutesUsed, 0) AS RemainingMinutes,
           x.CallCount, x.UniqueCallers, x.MinutesUsed / NULLIF(x.CallCount, 0) AS AvgMinPerCall,
           x.CallCount / NULLIF(x.UniqueCallers, 0) AS AvgCallPerLead, x.Cost / NULLIF(x.MinutesUsed, 0) AS AvgPricePerMinute,
           x.Cost AS PricePerMinute
    FROM Account a
    JOIN (SELECT COUNT(*) AS CallCount, COUNT(DISTINCT intLeadID) AS UniqueCallers,
                 COALESCE(SUM(CEIL(CallSecondsCharged / 60)), 0) AS MinutesUsed, COALESCE(SUM(decCost), 0) AS Cost,
                 MIN(dtCalled) AS FirstCall, MAX(dtCalled) AS LastCall
          FROM TwilioPhoneCallView
          WHERE intAccountId = p_accountId AND (p_start IS NULL OR dtCalled >= p_start) AND (p_end IS NULL OR dtCalled <= p_end)) x
    WHERE a.intAccountId = p_accountId;
END //

-- Per lead source of the account's calls between the bounds: its numbers (not deleted), calls, seconds
-- charged and minutes per call.
CREATE PROCEDURE SP_PELVELIN_Twilio_LeadSource_Metrics_GET(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL SP_PELVELIN_Twilio_LeadSource_UniqueMetrics_GET(p_accountId, p_start, p_end);
END //

-- The same with the number of distinct leads calling.
CREATE PROCEDURE SP_PELVELIN_Twilio_LeadSource_UniqueMetrics_GET(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    SELECT c.intLeadSourceId AS LeadSourceId, MIN(c.strLeadSourceName) AS LeadSourceName,
           (SELECT GROUP_CONCAT(n.strTwilioNumber ORDER BY n.intPhoneId SEPARATOR ', ') FROM TwilioPhoneNumber n
            WHERE n.intAccountId = p_accountId AND n.intSourceId = c.intLeadSourceId AND n.intStatus <> 2) AS PhoneNumbers,
           COUNT(*) AS CallCount, SUM(c.CallSecondsCharged) AS SecondsUsed, COUNT(DISTINCT c.intLeadID) AS UniqueCalls,
           SUM(CEIL(c.CallSecondsCharged / 60)) / COUNT(*) AS AvgMinPerCall,
           COALESCE(p_start, MIN(c.dtCalled)) AS StartRange, COALESCE(p_end, MAX(c.dtCalled)) AS EndRange
    FROM TwilioPhoneCallView c
    WHERE c.intAccountId = p_accountId AND (p_start IS NULL OR c.dtCalled >= p_start) AND (p_end IS NULL OR c.dtCalled <= p_end)
    GROUP BY c.intLeadSourceId
    ORDER BY LeadSourceName, LeadSourceId;
END //

-- ---------------------------------------------------------------------------------------------
-- Texts and appointment confirmation

-- With an appointment: the text sent about it becomes an activity of the lead and a text session
-- (lead phone, appointment and its time) is opened; returns the activity's id. Otherwise logs a sent
-- text; returns the log row's id.
CREATE PROCEDURE SP_PELVELIN_Log_Twilio_Msg_ADD(p_leadId BIGINT, p_msgTypeId INT, p_status VARCHAR(50), p_toPhone VARCHAR(50),
    p_fromPhone VARCHAR(50), p_msg TEXT, p_extSystemId VARCHAR(100), p_accountId INT, p_appointmentId BIGINT,
    p_appointmentDatetime DATETIME, p_activityType INT, p_smsTxt TEXT, INOUT p_ReturnValue INT)
BEGIN
    IF p_appointmentId IS NOT NULL THEN
        INSERT INTO LeadActivity (intLeadID, intActivityType, strStaffComments) VALUES (p_leadId, p_activityType, p_smsTxt);
        SET p_ReturnValue = LAST_INSERT_ID();
        INSERT INTO TwilioSmsSession (intLeadId, intAccountId, intAppointmentId, intLeadActivityId, strTo, dtAppointment)
        VALUES (p_leadId, p_accountId, p_appointmentId, p_ReturnValue, p_toPhone, p_appointmentDatetime);
    ELSE
        INSERT INTO TwilioMessageLog (intLeadId, intMsgTypeId, strStatus, strToPhone, strFromPhone, strMsg, strExtSystemId)
        VALUES (p_leadId, p_msgTypeId, p_status, p_toPhone, p_fromPhone, p_msg, p_extSystemId);
        SET p_ReturnValue = LAST_INSERT_ID();
    END IF;
END //

-- The lead's appointment activity takes the new activity type (and message, if given).
CREATE PROCEDURE SP_PELVELIN_Lead_Appointment_UPDATE(p_leadId BIGINT, p_leadActivityId BIGINT, p_activityTypeId INT,
    p_appointmentId BIGINT, p_msg TEXT)
BEGIN
    UPDATE LeadActivity SET intActivityType = p_activityTypeId, strStaffComments = COALESCE(p_msg, strStaffComments)
    WHERE intLeadActivityID = p_leadActivityId AND intLeadID = p_leadId;
END //

-- A row when a text session is open about the lead's appointment.
CREATE PROCEDURE SP_PELVELIN_Lead_Appointment_IsManaged(p_leadId BIGINT, p_appointmentId BIGINT)
BEGIN
    SELECT Id FROM TwilioSmsSession WHERE intLeadId = p_leadId AND intAppointmentId = p_appointmentId LIMIT 1;
END //

-- Adds a session, or updates the one whose id is given; returns its id as p_result and as the column
-- "@result".
CREATE PROCEDURE SP_PELVELIN_TwilioSmsSession_AddUpdate(INOUT p_result INT, p_Id INT, p_leadId BIGINT, p_accountId INT,
    p_activityId BIGINT, p_appointmentId BIGINT, p_toPhone VARCHAR(50), p_conversationTypeId INT, p_conversationStateId INT)
BEGIN
    IF p_Id > 0 THEN
        UPDATE TwilioSmsSession SET intLeadId = p_leadId, intAccountId = p_accountId, intLeadActivityId = p_activityId,
            intAppointmentId = p_appointmentId, strTo = p_toPhone, intConversationType = p_conversationTypeId,
            intConversationState = p_conversationStateId
        WHERE Id = p_Id;
        SET p_result = (SELECT Id FROM TwilioSmsSession WHERE Id = p_Id);
    ELSE
        INSERT INTO TwilioSmsSession (intLeadId, intAccountId, intLeadActivityId, intAppointmentId, strTo, intConversationType,
            intConversationState)
        VALUES (p_leadId, p_accountId, p_activityId, p_appointmentId, p_toPhone, p_conversationTypeId, p_conversationStateId);
        SET p_result = LAST_INSERT_ID();
    END IF;
    SELECT p_result AS `@result` FROM DUAL WHERE p_result IS NOT NULL;
END //

-- The account's latest session with the phone: its lead, activity, appointment, practice, and the
-- number the lead was last texted from.
CREATE PROCEDURE SP_PELVELIN_TwilioSmsSession_RetrieveByPhoneTo(p_phoneTo VARCHAR(50), p_accountId INT)
BEGIN
    SELECT s.intLeadId AS LeadId, s.intAppointmentId AS AppointmentId, s.intLeadActivityId AS LeadActivityId,
           act.intActivityType, s.intAccountId, TRIM(CONCAT(COALESCE(l.strCustomerFirstName, ''), ' ',
           COALESCE(l.strCustomerLastName, ''))) AS strFullName, a.strNameOfPractice AS PracticeName,
           s.dtAppointment AS ApptDateTime, s.intConversationState, s.intConversationType, s.strTo,
           (SELECT m.strFromPhone FROM TwilioMessageLog m WHERE m.intLeadId = s.intLeadId AND m.strToPhone = s.strTo
            ORDER BY m.Id DESC LIMIT 1) AS strFrom
    FROM TwilioSmsSession s
    LEFT JOIN LeadActivity act ON act.intLeadActivityID = s.intLeadActivityId
    LEFT JOIN Lead l ON l.intLeadId = s.intLeadId
    LEFT JOIN Account a ON a.intAccountId = s.intAccountId
    WHERE s.strTo = p_phoneTo AND s.intAccountId = p_accountId
    ORDER BY s.Id DESC LIMIT 1;
END //

-- ---------------------------------------------------------------------------------------------
-- TLS tests

CREATE PROCEDURE SP_PELVELIN_TLSTest_Insert(p_leadId BIGINT, p_successful BOOLEAN, p_message TEXT, p_location VARCHAR(500))
BEGIN
    INSERT INTO TLSTest (LeadId, Successful, Message, Location) VALUES (p_leadId, COALESCE(p_successful, 0), p_message, p_location);
END //

-- One page (from 0) of the results, latest first, each with the count of all.
CREATE PROCEDURE SP_PELVELIN_TLSTests_Retrieve(p_index INT, p_size INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_index, 0), 0) * IFNULL(p_size, 0);
    DECLARE v_limit INT DEFAULT IFNULL(p_size, 0);
    SELECT id, TimeStamp, LeadId, Successful, Message, Location, COUNT(*) OVER () AS TotalCount
    FROM TLSTest ORDER BY TimeStamp DESC, id DESC LIMIT v_offset, v_limit;
END //

CREATE PROCEDURE SP_PELVELIN_TLSTest_Purge()
BEGIN
    DELETE FROM TLSTest;
END //

DELIMITER ;
