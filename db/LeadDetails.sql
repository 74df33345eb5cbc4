-- Leads (SqlLeadDetailsProvider): the Lead table and its satellites. Columns spelled as the mappers
-- of src/DAL/LeadDetailsProvider.cs and the lead containers read them. strGender holds 'M'/'F'
-- (GenderMale is derived from it, a bit as the mappers want); intLeadType holds the
-- BLL.LeadDetails.LeadOriginTypes the creating procedure stands for (1 manual, 2 web, 4 imported,
-- 6 EMR, 7 incoming call), unless the caller gives a web or imported lead its type. A deleted lead
-- keeps its row (IsDeleted); a lead merged into another is deleted and points at it
-- (intMergedIntoLeadId). Phones are matched on their last 10 digits.
CREATE TABLE Lead (
    intLeadId BIGINT AUTO_INCREMENT PRIMARY KEY,
    intCustomerId INT NOT NULL DEFAULT 0,
    intAccountId INT,
    intLeadSourceId INT,
    LeadSourceID2 INT,
    intLeadType INT,
    strCustomerFirstName VARCHAR(100),
    strCustomerLastName VARCHAR(100),
    strCustomerMail VARCHAR(200),
    strPhone1 VARCHAR(50),
    strExtension VARCHAR(20),
    strPhone2 VARCHAR(50),
    strPhoneExt2 VARCHAR(20),
    strAddress VARCHAR(200),
    strAddress2 VARCHAR(200),
    strCity VARCHAR(100),
    intState INT,
    strStateCode VARCHAR(100),
    strZipCode VARCHAR(20),
    strCustomerComments TEXT,
    strStaffComments TEXT,
    strPatientDetails TEXT,
    strGender CHAR(1),
    GenderMale BOOLEAN AS (CASE strGender WHEN 'M' THEN 1 WHEN 'F' THEN 0 END) VIRTUAL,
    DateofBirth DATETIME,
    dtLeadPosted DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    intLeadStatus INT NOT NULL DEFAULT 0,
    intConsultStatus INT NOT NULL DEFAULT 0,
    intContactStatus INT,
    intAssignUser INT,
    intHearSourceID INT,
    intImageType INT,
    intRequestDoctorID INT,
    RequestDoctor VARCHAR(200),
    intLocationID INT,
    intReferrerId INT,
    strReferringUrl VARCHAR(1000),
    Keywords VARCHAR(500),
    gclid VARCHAR(200),
    ReferredBy VARCHAR(200),
    strProcedures TEXT,
    strCustomFields1 VARCHAR(1000),
    strCustomFields2 VARCHAR(1000),
    strCustomFields3 VARCHAR(1000),
    boolDontEmail BOOLEAN NOT NULL DEFAULT 0,
    boolDontText BOOLEAN NOT NULL DEFAULT 0,
    boolSpanish BOOLEAN NOT NULL DEFAULT 0,
    boolNewsletter BOOLEAN NOT NULL DEFAULT 0,
    strCommPrefUpdateFrom VARCHAR(100),
    intRevenueAmount INT,
    ResponseTime INT,
    CallCount INT,
    EmailCount INT,
    strAttachDocument VARCHAR(500),
    intPhoneId INT,
    strCallSid VARCHAR(100),
    bitPhoneMsgStatus BOOLEAN NOT NULL DEFAULT 0,
    HL7PatientId VARCHAR(100),
    IsHL7Send BOOLEAN NOT NULL DEFAULT 0,
    bitWasAutoPushed BOOLEAN NOT NULL DEFAULT 0,
    intHL7ConvertedBy INT,
    dtHL7Converted DATETIME,
    intHL7PushedBy INT,
    dtHL7Pushed DATETIME,
    intHL7TimesSent INT NOT NULL DEFAULT 0,
    IsDeleted BOOLEAN NOT NULL DEFAULT 0,
    intDeletedBy INT,
    intDeleteReason INT,
    intDeleteDescription INT,
    dtDeleted DATETIME,
    intMergedIntoLeadId BIGINT,
    dtLastUpdated DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- The lead's scheduled consultation/appointment (the "maintenance" row), one per lead.
CREATE TABLE LeadMaintenance (
    intLeadID BIGINT PRIMARY KEY,
    intDoctorID INT,
    intLocationID INT,
    dtScheduleDateTime DATETIME,
    intScheduleBy INT,
    intAppointmentType INT,
    intProcedureID INT,
    NeedSchTextReminder BOOLEAN,
    SchTextMobile VARCHAR(50),
    boolDontSchReminderMail BOOLEAN,
    IsLeadReschedule INT,
    strStaffComments TEXT,
    dtLastUpdated DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Communication preferences, one row per lead.
CREATE TABLE LeadCommPreference (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    LeadId BIGINT NOT NULL UNIQUE,
    OkayToEmail BOOLEAN NOT NULL DEFAULT 0,
    OkayToText BOOLEAN NOT NULL DEFAULT 0,
    OkayToVoice BOOLEAN NOT NULL DEFAULT 0,
    EmailMarketing BOOLEAN NOT NULL DEFAULT 0,
    EmailTransactional BOOLEAN NOT NULL DEFAULT 0,
    TextMarketing BOOLEAN NOT NULL DEFAULT 0,
    TextTransactional BOOLEAN NOT NULL DEFAULT 0,
    VoiceMarketing BOOLEAN NOT NULL DEFAULT 0,
    VoiceTransactional BOOLEAN NOT NULL DEFAULT 0,
    dtLastUpdated DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Two leads marked as possible duplicates (a lead and its clone, e.g. one created from the EMR).
CREATE TABLE LeadPossibleDuplicate (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountID INT,
    intPELVELINLeadID BIGINT,
    intEMRLeadID BIGINT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Leads merged into another one.
CREATE TABLE LeadMerge (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    intLeadId BIGINT,
    intMergedLeadId BIGINT,
    dtMerged DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Further web-form submissions of an existing lead.
CREATE TABLE LeadFormSubmission (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    intLeadId BIGINT,
    intAccountId INT,
    intLeadSourceId INT,
    intReferrerId INT,
    strReferringUrl VARCHAR(1000),
    Keywords VARCHAR(500),
    gclid VARCHAR(200),
    strProcedures TEXT,
    strCustomerComments TEXT,
    dtSubmitted DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- HTML entity pairs (encoded form, decoded form).
CREATE TABLE HTMLEncodeDecode (
    SlNo INT AUTO_INCREMENT PRIMARY KEY,
    HTMLEncode VARCHAR(50),
    HTMLDecode VARCHAR(50)
);

DELIMITER //

-- True when p_phone has digits and its last 10 equal those of p_phone1 or p_phone2.
CREATE FUNCTION Lead_PhoneMatches(p_phone VARCHAR(50), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50)) RETURNS BOOLEAN DETERMINISTIC
BEGIN
    DECLARE v VARCHAR(50) DEFAULT RIGHT(REGEXP_REPLACE(IFNULL(p_phone, ''), '[^0-9]', ''), 10);
    RETURN v <> '' AND (v = RIGHT(REGEXP_REPLACE(IFNULL(p_phone1, ''), '[^0-9]', ''), 10)
                     OR v = RIGHT(REGEXP_REPLACE(IFNULL(p_phone2, ''), '[^0-9]', ''), 10));
END //

-- Selects the leads listed in the temporary table Lead_Match (intLeadId, seq) in seq order, with
-- every column the lead mappers read (LeadDetails, full details, possible duplicate, clone).
CREATE PROCEDURE Lead_SelectRows()
BEGIN
    SELECT l.intLeadId, l.intCustomerId, l.intAccountId, l.intLeadSourceId, l.strCustomerFirstName,
           l.strCustomerLastName, l.strCustomerMail, l.strPhone1, l.strExtension, l.strPhone2, l.strAddress,
           l.strCity, l.strStateCode, l.intState, l.strZipCode, l.strCustomerComments, l.GenderMale, l.strGender,
           s.strSourceName AS strLeadSourceName, l.dtLeadPosted, l.HL7PatientId, l.IsHL7Send, l.intLeadStatus,
           l.intConsultStatus, l.intAssignUser, l.boolDontEmail, l.boolDontText, l.ResponseTime, l.DateofBirth,
           l.intRequestDoctorID, l.intLocationID
    FROM Lead_Match x
    JOIN Lead l ON l.intLeadId = x.intLeadId
    LEFT JOIN LeadSource s ON s.intSourceID = l.intLeadSourceId
    ORDER BY x.seq;
    DROP TEMPORARY TABLE Lead_Match;
END //

-- The row the create/update calls hand back (ResultsContainer): the lead, its source and account, and
-- its time stamp.
CREATE PROCEDURE Lead_SelectResult(p_leadId BIGINT, p_timeStamp DATETIME)
BEGIN
    SELECT intLeadId, intLeadSourceId, intAccountId, IFNULL(p_timeStamp, dtLeadPosted) AS dtTimeStamp
    FROM Lead WHERE intLeadId = p_leadId;
END //

-- Sets the lead's maintenance row (only the values given; the others stay).
CREATE PROCEDURE Lead_SetMaintenance(p_leadId BIGINT, p_doctorId INT, p_locationId INT, p_scheduled DATETIME)
BEGIN
    INSERT INTO LeadMaintenance (intLeadID, intDoctorID, intLocationID, dtScheduleDateTime)
    VALUES (p_leadId, p_doctorId, p_locationId, p_scheduled)
    ON DUPLICATE KEY UPDATE intDoctorID = IFNULL(p_doctorId, intDoctorID), intLocationID = IFNULL(p_locationId, intLocationID),
        dtScheduleDateTime = IFNULL(p_scheduled, dtScheduleDateTime), dtLastUpdated = NOW();
END //

-- ---------------------------------------------------------------- intake

-- A web (API) lead, with its appointment when a start time is given.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_CreateApiLead(p_accountId INT, p_leadSourceId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_emailAddress VARCHAR(200), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50), p_address VARCHAR(200),
    p_city VARCHAR(100), p_state VARCHAR(100), p_postalCode VARCHAR(20), p_comments TEXT, p_gclid VARCHAR(200),
    p_procedures TEXT, p_gender BOOLEAN, p_repId INT, p_referringUrl VARCHAR(1000), p_keywords VARCHAR(500),
    p_referrerId INT, p_doctorId INT, p_locationId INT, p_leadTypeId INT, p_dob DATETIME, p_now DATETIME,
    p_appointmentStartTime DATETIME, p_appointmentDoctorId INT, p_appointmentLocationId INT, p_appointmentTypeId INT)
BEGIN
    DECLARE v_id BIGINT;
    INSERT INTO Lead (intAccountId, intLeadSourceId, intLeadType, strCustomerFirstName, strCustomerLastName, strCustomerMail,
        strPhone1, strPhone2, strAddress, strCity, strStateCode, strZipCode, strCustomerComments, gclid, strProcedures,
        strGender, intAssignUser, strReferringUrl, Keywords, intReferrerId, intRequestDoctorID, intLocationID, DateofBirth,
        dtLeadPosted)
    VALUES (p_accountId, p_leadSourceId, IFNULL(p_leadTypeId, 2), p_firstName, p_lastName, p_emailAddress, p_phone1, p_phone2, p_address, p_city,
        p_state, p_postalCode, p_comments, p_gclid, p_procedures, CASE p_gender WHEN 1 THEN 'M' WHEN 0 THEN 'F' END,
        p_repId, p_referringUrl, p_keywords, p_referrerId, p_doctorId, p_locationId, p_dob, IFNULL(p_now, NOW()));
    SET v_id = LAST_INSERT_ID();
    IF p_appointmentStartTime IS NOT NULL THEN
        CALL Lead_SetMaintenance(v_id, p_appointmentDoctorId, p_appointmentLocationId, p_appointmentStartTime);
        UPDATE LeadMaintenance SET intAppointmentType = p_appointmentTypeId WHERE intLeadID = v_id;
    END IF;
    CALL Lead_SelectResult(v_id, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_CreateImportedLead(p_accountId INT, p_leadSourceId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_emailAddress VARCHAR(200), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50), p_address VARCHAR(200),
    p_city VARCHAR(100), p_state VARCHAR(100), p_postalCode VARCHAR(20), p_comments TEXT, p_gclid VARCHAR(200),
    p_procedures TEXT, p_gender BOOLEAN, p_repId INT, p_referringUrl VARCHAR(1000), p_keywords VARCHAR(500),
    p_referrerId INT, p_doctorId INT, p_locationId INT, p_leadTypeId INT, p_dob DATETIME, p_now DATETIME)
BEGIN
    INSERT INTO Lead (intAccountId, intLeadSourceId, intLeadType, strCustomerFirstName, strCustomerLastName, strCustomerMail,
        strPhone1, strPhone2, strAddress, strCity, strStateCode, strZipCode, strCustomerComments, gclid, strProcedures,
        strGender, intAssignUser, strReferringUrl, Keywords, intReferrerId, intRequestDoctorID, intLocationID, DateofBirth,
        dtLeadPosted)
    VALUES (p_accountId, p_leadSourceId, IFNULL(p_leadTypeId, 4), p_firstName, p_lastName, p_emailAddress, p_phone1, p_phone2, p_address, p_city,
        p_state, p_postalCode, p_comments, p_gclid, p_procedures, CASE p_gender WHEN 1 THEN 'M' WHEN 0 THEN 'F' END,
        p_repId, p_referringUrl, p_keywords, p_referrerId, p_doctorId, p_locationId, p_dob, IFNULL(p_now, NOW()));
    CALL Lead_SelectResult(LAST_INSERT_ID(), NULL);
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_CreateManualLead(p_accountId INT, p_repId INT, p_leadSourceId INT, p_referrerId INT,
    p_keywords VARCHAR(500), p_phone VARCHAR(50), p_phone2 VARCHAR(50), p_firstName VARCHAR(100), p_lastName VARCHAR(100),
    p_emailAddress VARCHAR(200), p_comments TEXT, p_leadPosted DATETIME)
BEGIN
    INSERT INTO Lead (intAccountId, intAssignUser, intLeadSourceId, intReferrerId, Keywords, intLeadType, strPhone1, strPhone2,
        strCustomerFirstName, strCustomerLastName, strCustomerMail, strCustomerComments, dtLeadPosted)
    VALUES (p_accountId, p_repId, p_leadSourceId, p_referrerId, p_keywords, 1, p_phone, p_phone2, p_firstName, p_lastName,
        p_emailAddress, p_comments, IFNULL(p_leadPosted, NOW()));
    CALL Lead_SelectResult(LAST_INSERT_ID(), NULL);
END //

-- A lead from an incoming call on the tracking number p_phoneId.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_CreateTwilioLead(p_accountId INT, p_leadSourceId INT, p_phoneId INT,
    p_callSid VARCHAR(100), p_firstName VARCHAR(100), p_lastName VARCHAR(100), p_phone VARCHAR(50), p_city VARCHAR(100),
    p_zipCode VARCHAR(20), p_stateName VARCHAR(100), p_referrerId INT)
BEGIN
    INSERT INTO Lead (intAccountId, intLeadSourceId, intLeadType, intPhoneId, strCallSid, strCustomerFirstName,
        strCustomerLastName, strPhone1, strCity, strZipCode, strStateCode, intReferrerId)
    VALUES (p_accountId, p_leadSourceId, 7, p_phoneId, p_callSid, p_firstName, p_lastName, p_phone, p_city, p_zipCode,
        p_stateName, p_referrerId);
    CALL Lead_SelectResult(LAST_INSERT_ID(), NULL);
END //

-- Adds a lead from EMR (HL7) data, or updates the lead p_leadId of the account; values not given
-- keep what the lead holds.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_AddUpdateHL7Lead(p_leadId BIGINT, p_accountId INT, p_leadSourceId INT,
    p_firstName VARCHAR(100), p_lastName VARCHAR(100), p_emailAddress VARCHAR(200), p_phone1 VARCHAR(50),
    p_phone2 VARCHAR(50), p_address VARCHAR(200), p_city VARCHAR(100), p_state INT, p_postalCode VARCHAR(20),
    p_comments TEXT, p_hl7Id VARCHAR(100), p_leadStatus INT, p_consultStatus INT, p_gender BOOLEAN, p_doctorId INT,
    p_locationId INT, p_repId INT, p_dob DATETIME, p_now DATETIME)
BEGIN
    DECLARE v_id BIGINT DEFAULT (SELECT intLeadId FROM Lead WHERE intLeadId = p_leadId AND intAccountId = p_accountId);
    IF v_id IS NULL THEN
        INSERT INTO Lead (intAccountId, intLeadSourceId, intLeadType, dtLeadPosted) VALUES (p_accountId, p_leadSourceId, 6, IFNULL(p_now, NOW()));
        SET v_id = LAST_INSERT_ID();
    END IF;
    UPDATE Lead SET intLeadSourceId = IFNULL(p_leadSourceId, intLeadSourceId),
        strCustomerFirstName = IFNULL(p_firstName, strCustomerFirstName), strCustomerLastName = IFNULL(p_lastName, strCustomerLastName),
        strCustomerMail = IFNULL(p_emailAddress, strCustomerMail), strPhone1 = IFNULL(p_phone1, strPhone1),
        strPhone2 = IFNULL(p_phone2, strPhone2), strAddress = IFNULL(p_address, strAddress), strCity = IFNULL(p_city, strCity),
        intState = IFNULL(p_state, intState), strZipCode = IFNULL(p_postalCode, strZipCode),
        strCustomerComments = IFNULL(p_comments, strCustomerComments), HL7PatientId = IFNULL(p_hl7Id, HL7PatientId),
        intLeadStatus = IFNULL(p_leadStatus, intLeadStatus), intConsultStatus = IFNULL(p_consultStatus, intConsultStatus),
        strGender = IFNULL(CASE p_gender WHEN 1 THEN 'M' WHEN 0 THEN 'F' END, strGender),
        intRequestDoctorID = IFNULL(p_doctorId, intRequestDoctorID), intLocationID = IFNULL(p_locationId, intLocationID),
        intAssignUser = IFNULL(p_repId, intAssignUser), DateofBirth = IFNULL(p_dob, DateofBirth), dtLastUpdated = NOW()
    WHERE intLeadId = v_id;
    CALL Lead_SelectResult(v_id, NULL);
END //

-- A further form submission of an existing lead: the values given replace the lead's, and the
-- submission is kept. Hands back the lead with the submission's time.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateApiLead(p_leadId BIGINT, p_accountId INT, p_leadSourceId INT,
    p_firstName VARCHAR(100), p_lastName VARCHAR(100), p_emailAddress VARCHAR(200), p_phone1 VARCHAR(50),
    p_phone2 VARCHAR(50), p_address VARCHAR(200), p_city VARCHAR(100), p_state VARCHAR(100), p_postalCode VARCHAR(20),
    p_comments TEXT, p_gclid VARCHAR(200), p_gender BOOLEAN, p_doctorId INT, p_locationId INT, p_procedures TEXT,
    p_referringUrl VARCHAR(1000), p_keywords VARCHAR(500), p_referrerId INT, p_dob DATETIME)
BEGIN
    UPDATE Lead SET strCustomerFirstName = IFNULL(NULLIF(p_firstName, ''), strCustomerFirstName),
        strCustomerLastName = IFNULL(NULLIF(p_lastName, ''), strCustomerLastName),
        strCustomerMail = IFNULL(NULLIF(p_emailAddress, ''), strCustomerMail), strPhone1 = IFNULL(NULLIF(p_phone1, ''), strPhone1),
        strPhone2 = IFNULL(NULLIF(p_phone2, ''), strPhone2), strAddress = IFNULL(NULLIF(p_address, ''), strAddress),
        strCity = IFNULL(NULLIF(p_city, ''), strCity), strStateCode = IFNULL(NULLIF(p_state, ''), strStateCode),
        strZipCode = IFNULL(NULLIF(p_postalCode, ''), strZipCode),
        strGender = IFNULL(CASE p_gender WHEN 1 THEN 'M' WHEN 0 THEN 'F' END, strGender),
        intRequestDoctorID = IFNULL(p_doctorId, intRequestDoctorID), intLocationID = IFNULL(p_locationId, intLocationID),
        DateofBirth = IFNULL(p_dob, DateofBirth), dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
    IF ROW_COUNT() > 0 THEN
        INSERT INTO LeadFormSubmission (intLeadId, intAccountId, intLeadSourceId, intReferrerId, strReferringUrl, Keywords,
            gclid, strProcedures, strCustomerComments)
        VALUES (p_leadId, p_accountId, p_leadSourceId, p_referrerId, p_referringUrl, p_keywords, p_gclid, p_procedures, p_comments);
        CALL Lead_SelectResult(p_leadId, NOW());
    END IF;
END //

-- ---------------------------------------------------------------- retrieve

CREATE PROCEDURE SP_PELVELIN_LeadDetails_RetrieveById(p_leadId BIGINT, p_accountId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, 1 AS seq FROM Lead WHERE intLeadId = p_leadId AND intAccountId = p_accountId AND IsDeleted = 0;
    CALL Lead_SelectRows();
END //

-- As RetrieveById, deleted (and merged) leads included.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_RetrieveById_IgnoreStatus(p_leadId BIGINT, p_accountId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, 1 AS seq FROM Lead WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
    CALL Lead_SelectRows();
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_RetrieveByHL7Id(p_hl7Id VARCHAR(100), p_accountId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead WHERE HL7PatientId = p_hl7Id AND intAccountId = p_accountId AND IsDeleted = 0;
    CALL Lead_SelectRows();
END //

-- A page (from 0) of the account's active or deleted leads, newest first.
CREATE PROCEDURE SP_PELVELIN_Leads_Get_By_AccountId(p_accountId INT, p_isDeleted BOOLEAN, p_pageIndex INT, p_pageSize INT,
    OUT p_totalCount INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead WHERE intAccountId = p_accountId AND IsDeleted = IFNULL(p_isDeleted, 0);
    SELECT COUNT(*) INTO p_totalCount FROM Lead_Match;
    DELETE FROM Lead_Match WHERE seq <= v_offset OR seq > v_offset + IFNULL(p_pageSize, 0);
    CALL Lead_SelectRows();
END //

-- Leads whose first or last name, "first last", email or phone holds the text searched.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_Search(p_accountId INT, p_search VARCHAR(200))
BEGIN
    DECLARE v_like VARCHAR(210) DEFAULT CONCAT('%', IFNULL(p_search, ''), '%');
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY strCustomerFirstName, strCustomerLastName, intLeadId) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0 AND IFNULL(p_search, '') <> ''
          AND (CONCAT_WS(' ', strCustomerFirstName, strCustomerLastName) LIKE v_like OR strCustomerLastName LIKE v_like
               OR strCustomerMail LIKE v_like OR strPhone1 LIKE v_like OR strPhone2 LIKE v_like);
    CALL Lead_SelectRows();
END //

-- The leads on an incoming call: the phone (and each name given) must match.
CREATE PROCEDURE SP_PELVELIN_Lead_Details_Get_By_PhoneCall_Details(p_accountId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_phoneNumber VARCHAR(50))
BEGIN
    CALL SP_PELVELIN_LeadDetails_RetrieveByTwilioData(p_accountId, p_firstName, p_lastName, p_phoneNumber);
END //

-- Existing leads for call data: each field given must match, at least one given; newest first.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_RetrieveByTwilioData(p_accountId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_phone VARCHAR(50))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0 AND COALESCE(p_firstName, p_lastName, p_phone) IS NOT NULL
          AND (p_firstName IS NULL OR strCustomerFirstName = p_firstName)
          AND (p_lastName IS NULL OR strCustomerLastName = p_lastName)
          AND (p_phone IS NULL OR Lead_PhoneMatches(p_phone, strPhone1, strPhone2));
    CALL Lead_SelectRows();
END //

-- Existing leads for form data: each name given must match, and, when any of them is given, one of
-- the phones or the email; at least one field given. Newest first.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_RetrieveByLeadData(p_accountId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_phone VARCHAR(50), p_phone2 VARCHAR(50), p_emailAddress VARCHAR(200))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0
          AND COALESCE(p_firstName, p_lastName, p_phone, p_phone2, p_emailAddress) IS NOT NULL
          AND (p_firstName IS NULL OR strCustomerFirstName = p_firstName)
          AND (p_lastName IS NULL OR strCustomerLastName = p_lastName)
          AND (COALESCE(p_phone, p_phone2, p_emailAddress) IS NULL OR Lead_PhoneMatches(p_phone, strPhone1, strPhone2)
               OR Lead_PhoneMatches(p_phone2, strPhone1, strPhone2) OR strCustomerMail = p_emailAddress);
    CALL Lead_SelectRows();
END //

-- As RetrieveByLeadData, or the lead holding the HL7 id given.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_RetrieveByHL7LeadData(p_accountId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_phone VARCHAR(50), p_phone2 VARCHAR(50), p_emailAddress VARCHAR(200), p_hl7Id VARCHAR(100))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY HL7PatientId <=> p_hl7Id DESC, dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0
          AND (HL7PatientId = p_hl7Id
               OR (COALESCE(p_firstName, p_lastName, p_phone, p_phone2, p_emailAddress) IS NOT NULL
                   AND (p_firstName IS NULL OR strCustomerFirstName = p_firstName)
                   AND (p_lastName IS NULL OR strCustomerLastName = p_lastName)
                   AND (COALESCE(p_phone, p_phone2, p_emailAddress) IS NULL OR Lead_PhoneMatches(p_phone, strPhone1, strPhone2)
                        OR Lead_PhoneMatches(p_phone2, strPhone1, strPhone2) OR strCustomerMail = p_emailAddress)));
    CALL Lead_SelectRows();
END //

-- Possible duplicates: the same HL7 id, email or phone, or the same first and last name.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_FindPossibleHL7Match(p_accountId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_phone VARCHAR(50), p_phone2 VARCHAR(50), p_emailAddress VARCHAR(200), p_hl7Id VARCHAR(100))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0
          AND (HL7PatientId = p_hl7Id OR strCustomerMail = p_emailAddress OR Lead_PhoneMatches(p_phone, strPhone1, strPhone2)
               OR Lead_PhoneMatches(p_phone2, strPhone1, strPhone2)
               OR (strCustomerFirstName = p_firstName AND strCustomerLastName = p_lastName));
    CALL Lead_SelectRows();
END //

-- As FindPossibleHL7Match (empty values count as not given); a birth date given must not differ
-- from the lead's for a name match.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_RetrievePossibleMatches(p_accountId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_emailAddress VARCHAR(200), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50), p_dob DATETIME,
    p_hl7Id VARCHAR(100))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0
          AND (HL7PatientId = NULLIF(p_hl7Id, '') OR strCustomerMail = NULLIF(p_emailAddress, '')
               OR Lead_PhoneMatches(p_phone1, strPhone1, strPhone2) OR Lead_PhoneMatches(p_phone2, strPhone1, strPhone2)
               OR (strCustomerFirstName = NULLIF(p_firstName, '') AND strCustomerLastName = NULLIF(p_lastName, '')
                   AND (p_dob IS NULL OR DateofBirth IS NULL OR DATE(DateofBirth) = DATE(p_dob))));
    CALL Lead_SelectRows();
END //

-- A page (from 0) of the account's leads marked as possible duplicates, sorted by p_sortBy (a column
-- of the row: strCustomerFirstName, strCustomerLastName, dtLeadPosted; else the lead id) in
-- p_sortDirection (ASC/DESC).
CREATE PROCEDURE SP_PELVELIN_CloneDetails_GetByAccountId(p_accountId INT, p_isDeleted BOOLEAN, p_pageIndex INT,
    p_pageSize INT, p_sortBy VARCHAR(50), p_sortDirection VARCHAR(4), OUT p_totalCount INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DROP TEMPORARY TABLE IF EXISTS Lead_Sort;
    CREATE TEMPORARY TABLE Lead_Sort AS
        SELECT l.intLeadId, CASE p_sortBy WHEN 'strCustomerFirstName' THEN l.strCustomerFirstName
                                          WHEN 'strCustomerLastName' THEN l.strCustomerLastName
                                          WHEN 'dtLeadPosted' THEN DATE_FORMAT(l.dtLeadPosted, '%Y%m%d%H%i%s')
                                          ELSE LPAD(l.intLeadId, 20, '0') END AS k
        FROM Lead l
        WHERE l.intAccountId = p_accountId AND l.IsDeleted = IFNULL(p_isDeleted, 0)
          AND EXISTS (SELECT 1 FROM LeadPossibleDuplicate d WHERE d.intPELVELINLeadID = l.intLeadId);
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY IF(p_sortDirection = 'DESC', NULL, k), k DESC, intLeadId) AS seq
        FROM Lead_Sort;
    DROP TEMPORARY TABLE Lead_Sort;
    SELECT COUNT(*) INTO p_totalCount FROM Lead_Match;
    DELETE FROM Lead_Match WHERE seq <= v_offset OR seq > v_offset + IFNULL(p_pageSize, 0);
    CALL Lead_SelectRows();
END //

-- The patient-lead list: the account's active leads (deleted ones with p_ViewOption = 1), filtered by
-- each filter given (ids and types above 0, a name held in "first last", p_strFilter held in the email
-- or a phone, posted between the dates, call leads only with p_IsVoiceStar), sorted by p_strSortVal (a
-- column of the row; default dtLeadPosted), descending when p_intOrderBy = 1; page p_Pag from 0.
CREATE PROCEDURE SP_PELVELIN_Get_View_Patient_Leads_New_Test(p_intAccountID INT, p_intLeadID BIGINT,
    p_strCustomerName VARCHAR(200), p_intCustomerID INT, p_intLeadStatus INT, p_dtFromDate DATETIME, p_dtToDate DATETIME,
    p_strSortVal VARCHAR(50), p_intOrderBy INT, p_strFilter VARCHAR(200), p_intLeadType INT, p_IsVoiceStar BOOLEAN,
    p_HearSourceID INT, p_LeadSourceID INT, p_ViewOption INT, p_Pag INT, p_Records INT, OUT p_totalCount INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_Pag, 0), 0) * IFNULL(p_Records, 0);
    DROP TEMPORARY TABLE IF EXISTS Lead_Sort;
    CREATE TEMPORARY TABLE Lead_Sort AS
        SELECT intLeadId, CASE p_strSortVal WHEN 'strCustomerFirstName' THEN strCustomerFirstName
                                            WHEN 'strCustomerLastName' THEN strCustomerLastName
                                            WHEN 'intLeadStatus' THEN LPAD(intLeadStatus, 11, '0')
                                            WHEN 'intLeadId' THEN LPAD(intLeadId, 20, '0')
                                            ELSE DATE_FORMAT(dtLeadPosted, '%Y%m%d%H%i%s') END AS k
        FROM Lead
        WHERE intAccountId = p_intAccountID AND IsDeleted = (IFNULL(p_ViewOption, 0) = 1)
          AND (IFNULL(p_intLeadID, 0) <= 0 OR intLeadId = p_intLeadID)
          AND (IFNULL(p_intCustomerID, 0) <= 0 OR intCustomerId = p_intCustomerID)
          AND (IFNULL(p_strCustomerName, '') = '' OR CONCAT_WS(' ', strCustomerFirstName, strCustomerLastName) LIKE CONCAT('%', p_strCustomerName, '%'))
          AND (IFNULL(p_intLeadStatus, 0) <= 0 OR intLeadStatus = p_intLeadStatus)
          AND (p_dtFromDate IS NULL OR dtLeadPosted >= DATE(p_dtFromDate))
          AND (p_dtToDate IS NULL OR dtLeadPosted < DATE(p_dtToDate) + INTERVAL 1 DAY)
          AND (IFNULL(p_strFilter, '') = '' OR CONCAT_WS(' ', strCustomerMail, strPhone1, strPhone2) LIKE CONCAT('%', p_strFilter, '%'))
          AND (IFNULL(p_intLeadType, 0) <= 0 OR intLeadType = p_intLeadType)
          AND (NOT IFNULL(p_IsVoiceStar, 0) OR intPhoneId > 0)
          AND (IFNULL(p_HearSourceID, 0) <= 0 OR intHearSourceID = p_HearSourceID)
          AND (IFNULL(p_LeadSourceID, 0) <= 0 OR intLeadSourceId = p_LeadSourceID);
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY IF(p_intOrderBy = 1, NULL, k), k DESC, intLeadId) AS seq FROM Lead_Sort;
    DROP TEMPORARY TABLE Lead_Sort;
    SELECT COUNT(*) INTO p_totalCount FROM Lead_Match;
    DELETE FROM Lead_Match WHERE seq <= v_offset OR seq > v_offset + IFNULL(p_Records, 0);
    CALL Lead_SelectRows();
END //

-- The details view: the lead with its source, rep, preferences and coming appointment.
CREATE PROCEDURE SP_PELVELIN_LeadDetailsView_RetrieveById(p_leadId BIGINT, p_accountId INT)
BEGIN
    SELECT l.intLeadId, l.intAccountId, l.strCustomerFirstName, l.strCustomerLastName, l.strPhone1, l.strPhone2,
           l.strCustomerMail, l.strAddress, l.strCity, l.strStateCode, l.intState, l.strZipCode, l.strGender, l.DateofBirth,
           l.intLeadSourceId AS intLeadSourceID, s.strSourceName AS strLeadSourceName, l.strCustomerComments,
           l.HL7PatientId AS HL7PatientID, l.IsHL7Send, l.intAssignUser, r.strFirstName AS strRepFName,
           r.strLastName AS strRepLName, l.intRequestDoctorID, l.boolNewsletter, l.boolSpanish, l.boolDontEmail,
           l.boolDontText, l.Keywords, l.intConsultStatus, l.intLeadStatus AS intLeadsStatus, l.dtLeadPosted,
           IF(m.dtScheduleDateTime > NOW(), m.dtScheduleDateTime, NULL) AS dtNextApptDate, l.intReferrerId AS intReferrer
    FROM Lead l
    LEFT JOIN LeadSource s ON s.intSourceID = l.intLeadSourceId
    LEFT JOIN Member r ON r.intContactID = l.intAssignUser
    LEFT JOIN LeadMaintenance m ON m.intLeadID = l.intLeadId
    WHERE l.intLeadId = p_leadId AND l.intAccountId = p_accountId;
END //

-- The ids of the account's leads on a phone number.
CREATE PROCEDURE SP_PELVELIN_LeadId_Get_ByPhoneNo(p_PhoneNo VARCHAR(50), p_AccountID INT)
BEGIN
    SELECT intLeadId AS intLeadID FROM Lead
    WHERE intAccountId = p_AccountID AND IsDeleted = 0 AND Lead_PhoneMatches(p_PhoneNo, strPhone1, strPhone2)
    ORDER BY intLeadId;
END //

-- The newest lead on a caller's phone number (any account).
CREATE PROCEDURE SP_PELVELIN_NEW_LEAD_ID_GET_BY_PHONE(p_fromPhone VARCHAR(50), INOUT p_leadId BIGINT)
BEGIN
    SET p_leadId = (SELECT intLeadId FROM Lead WHERE IsDeleted = 0 AND Lead_PhoneMatches(p_fromPhone, strPhone1, strPhone2)
                    ORDER BY dtLeadPosted DESC, intLeadId DESC LIMIT 1);
    SELECT intLeadId FROM Lead WHERE intLeadId = p_leadId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_CommPreferencesByLeadId(p_leadId BIGINT, p_accountId INT)
BEGIN
    SELECT p.LeadId, l.strPhone2 AS CellPhone, l.strCustomerMail AS EmailAddress, p.OkayToEmail, p.OkayToText, p.OkayToVoice,
           p.EmailMarketing, p.EmailTransactional, p.TextMarketing, p.TextTransactional, p.VoiceMarketing, p.VoiceTransactional
    FROM LeadCommPreference p JOIN Lead l ON l.intLeadId = p.LeadId
    WHERE p.LeadId = p_leadId AND l.intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_RetrieveMaintenanceData(p_leadId BIGINT)
BEGIN
    SELECT intLeadID, intDoctorID, intLocationID, dtScheduleDateTime FROM LeadMaintenance WHERE intLeadID = p_leadId;
END //

-- Leads pushed to the EMR and not created there yet (no HL7 id), oldest push first.
CREATE PROCEDURE SP_PELVELIN_HL7_RetrievePushedLeads(p_accountId INT)
BEGIN
    SELECT l.intLeadId, l.intAccountId, a.HL7MRSSystemType AS intEmrTypeId, l.intHL7TimesSent AS intTimesSent,
           l.strCustomerFirstName AS strFirstName, l.strCustomerLastName AS strLastName, l.GenderMale AS bitIsMale,
           l.strPhone1, l.strPhone2, l.strCustomerMail AS strEmailAddress, l.strAddress, l.strCity, l.intState AS intStateId,
           l.strStateCode AS strStateName, l.strZipCode AS strPostal, l.DateofBirth AS dtDob, l.intLeadSourceId,
           s.strSourceName AS strLeadSourceName, l.strReferringUrl, l.Keywords AS strKeywords,
           l.strCustomerComments AS strComments, l.HL7PatientId AS strHL7Id, l.dtLeadPosted
    FROM Lead l
    LEFT JOIN Account a ON a.intAccountId = l.intAccountId
    LEFT JOIN LeadSource s ON s.intSourceID = l.intLeadSourceId
    WHERE l.intAccountId = p_accountId AND l.IsDeleted = 0 AND l.IsHL7Send = 1 AND IFNULL(l.HL7PatientId, '') = ''
    ORDER BY l.dtHL7Pushed, l.intLeadId;
END //

-- The scheduled appointments of leads already in the EMR (with an HL7 id), soonest first.
CREATE PROCEDURE SP_PELVELIN_HL7_RetrievePushedAppts(p_accountId INT)
BEGIN
    SELECT l.intLeadId, l.intAccountId, a.HL7MRSSystemType AS intEmrTypeId, l.intHL7TimesSent AS intTimesSent,
           l.strCustomerFirstName AS strFirstName, l.strCustomerLastName AS strLastName, l.GenderMale AS bitIsMale,
           l.strPhone1, l.strPhone2, l.strCustomerMail AS strEmailAddress, l.strAddress, l.strCity, l.intState AS intStateId,
           l.strStateCode AS strStateName, l.strZipCode AS strPostal, l.DateofBirth AS dtDob, l.intLeadSourceId,
           s.strSourceName AS strLeadSourceName, l.strReferringUrl, l.Keywords AS strKeywords,
           l.strCustomerComments AS strComments, l.HL7PatientId AS strHL7Id, l.dtLeadPosted,
           m.dtScheduleDateTime AS dtAppointmentTime, m.intDoctorID AS intDoctorId, m.intLocationID AS intLocationId
    FROM Lead l
    JOIN LeadMaintenance m ON m.intLeadID = l.intLeadId
    LEFT JOIN Account a ON a.intAccountId = l.intAccountId
    LEFT JOIN LeadSource s ON s.intSourceID = l.intLeadSourceId
    WHERE l.intAccountId = p_accountId AND l.IsDeleted = 0 AND IFNULL(l.HL7PatientId, '') <> ''
      AND m.dtScheduleDateTime IS NOT NULL
    ORDER BY m.dtScheduleDateTime, l.intLeadId;
END //

-- Deleted (not qualified) leads of the account, by delete reason when p_intStatus > 0, posted between
-- the dates, the name held in "first last"; sorted by p_strSortBy (strCustomerFirstName,
-- strCustomerLastName; else dtLeadPosted) in p_strSortType (ASC/DESC); page p_Pag from 1.
CREATE PROCEDURE SP_PELVELIN_Not_qualified_Lead(p_intLeadID BIGINT, p_intAccountID INT, p_intStatus INT, p_Pag INT,
    p_Records INT, p_dtFromDate VARCHAR(30), p_dtToDate VARCHAR(30), p_strSortBy VARCHAR(50), p_strSortType VARCHAR(4),
    p_CustomerName VARCHAR(200))
BEGIN
    DECLARE v_total INT;
    DECLARE v_limit INT DEFAULT IFNULL(p_Records, 0);
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_Pag, 1) - 1, 0) * v_limit;
    DROP TEMPORARY TABLE IF EXISTS Lead_Sort;
    CREATE TEMPORARY TABLE Lead_Sort AS
        SELECT intLeadId, CASE p_strSortBy WHEN 'strCustomerFirstName' THEN strCustomerFirstName
                                           WHEN 'strCustomerLastName' THEN strCustomerLastName
                                           ELSE DATE_FORMAT(dtLeadPosted, '%Y%m%d%H%i%s') END AS k
        FROM Lead
        WHERE intAccountId = p_intAccountID AND IsDeleted = 1 AND (p_intLeadID IS NULL OR intLeadId = p_intLeadID)
          AND (IFNULL(p_intStatus, 0) <= 0 OR intDeleteReason = p_intStatus)
          AND (IFNULL(p_dtFromDate, '') = '' OR dtLeadPosted >= CAST(p_dtFromDate AS DATE))
          AND (IFNULL(p_dtToDate, '') = '' OR dtLeadPosted < CAST(p_dtToDate AS DATE) + INTERVAL 1 DAY)
          AND (IFNULL(p_CustomerName, '') = '' OR CONCAT_WS(' ', strCustomerFirstName, strCustomerLastName) LIKE CONCAT('%', p_CustomerName, '%'));
    SELECT COUNT(*) INTO v_total FROM Lead_Sort;
    SELECT l.intLeadId AS intLeadID, l.intAccountId, l.dtLeadPosted, l.strCustomerFirstName, l.strCustomerLastName,
           l.intLeadType = 7 AS IsPhoneCall, CONCAT_WS(' ', d.strFirstName, d.strLastName) AS strRepsName,
           l.intDeleteDescription AS DeleteDescription, a.strNameOfPractice, s.strSourceName AS strLeadSourceName,
           l.strPhone1, v_total AS TOTALRECORD
    FROM Lead_Sort x
    JOIN Lead l ON l.intLeadId = x.intLeadId
    LEFT JOIN Member d ON d.intContactID = l.intDeletedBy
    LEFT JOIN Account a ON a.intAccountId = l.intAccountId
    LEFT JOIN LeadSource s ON s.intSourceID = l.intLeadSourceId
    ORDER BY IF(p_strSortType = 'DESC', NULL, x.k), x.k DESC, l.intLeadId
    LIMIT v_offset, v_limit;
    DROP TEMPORARY TABLE Lead_Sort;
END //

-- Leads with a consult status, posted between the dates, the name held in the first or last name.
CREATE PROCEDURE SP_PELVELIN_GET_POST_CONSULT_STATUS_INFO(p_intAccountID INT, p_strFromDate VARCHAR(30),
    p_strToDate VARCHAR(30), p_strCustomerFirstName VARCHAR(100), p_strCustomerLastName VARCHAR(100))
BEGIN
    SELECT strCustomerFirstName, strCustomerLastName, strPhone1 FROM Lead
    WHERE intAccountId = p_intAccountID AND IsDeleted = 0 AND intConsultStatus > 0
      AND (IFNULL(p_strFromDate, '') = '' OR dtLeadPosted >= CAST(p_strFromDate AS DATE))
      AND (IFNULL(p_strToDate, '') = '' OR dtLeadPosted < CAST(p_strToDate AS DATE) + INTERVAL 1 DAY)
      AND ((IFNULL(p_strCustomerFirstName, '') = '' AND IFNULL(p_strCustomerLastName, '') = '')
           OR strCustomerFirstName LIKE CONCAT('%', p_strCustomerFirstName, '%')
           OR strCustomerLastName LIKE CONCAT('%', p_strCustomerLastName, '%'))
    ORDER BY dtLeadPosted, intLeadId;
END //

CREATE PROCEDURE SP_PELVELIN_HTMLEncodeDecode_Get()
BEGIN
    SELECT SlNo, HTMLEncode, HTMLDecode FROM HTMLEncodeDecode ORDER BY SlNo;
END //

-- ---------------------------------------------------------------- upkeep

CREATE PROCEDURE SP_PELVELIN_Lead_Details_Update(p_leadId BIGINT, p_accountId INT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_address VARCHAR(200), p_address2 VARCHAR(200), p_city VARCHAR(100), p_stateId INT,
    p_postalCode VARCHAR(20), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50), p_gender INT, p_comments TEXT, p_dob DATETIME)
BEGIN
    UPDATE Lead SET strCustomerFirstName = p_firstName, strCustomerLastName = p_lastName, strAddress = p_address,
        strAddress2 = p_address2, strCity = p_city, intState = p_stateId, strZipCode = p_postalCode, strPhone1 = p_phone1,
        strPhone2 = p_phone2, strGender = CASE p_gender WHEN 1 THEN 'M' WHEN 2 THEN 'F' END, strCustomerComments = p_comments,
        DateofBirth = IFNULL(p_dob, DateofBirth), dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
END //

-- The details form; p_gender true is female, false male.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_Update(p_leadId BIGINT, p_firstName VARCHAR(100), p_lastName VARCHAR(100),
    p_postalCode VARCHAR(20), p_emailAddress VARCHAR(200), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50),
    p_address VARCHAR(200), p_city VARCHAR(100), p_state INT, p_dob DATETIME, p_gender BOOLEAN, p_doNotText VARCHAR(1),
    p_doNotEmail VARCHAR(1), p_speaksSpanish VARCHAR(1), p_newsletter VARCHAR(1))
BEGIN
    UPDATE Lead SET strCustomerFirstName = p_firstName, strCustomerLastName = p_lastName, strZipCode = p_postalCode,
        strCustomerMail = p_emailAddress, strPhone1 = p_phone1, strPhone2 = p_phone2, strAddress = p_address,
        strCity = p_city, intState = p_state, DateofBirth = IFNULL(p_dob, DateofBirth),
        strGender = IFNULL(CASE p_gender WHEN 1 THEN 'F' WHEN 0 THEN 'M' END, strGender),
        boolDontText = p_doNotText = '1', boolDontEmail = p_doNotEmail = '1', boolSpanish = p_speaksSpanish = '1',
        boolNewsletter = p_newsletter = '1', dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId;
END //

-- As LeadDetails_Update, with the comments and HL7 id when given.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateMergedLead(p_leadId BIGINT, p_firstName VARCHAR(100),
    p_lastName VARCHAR(100), p_postalCode VARCHAR(20), p_emailAddress VARCHAR(200), p_phone1 VARCHAR(50),
    p_phone2 VARCHAR(50), p_address VARCHAR(200), p_city VARCHAR(100), p_state INT, p_dob DATETIME, p_gender BOOLEAN,
    p_doNotText VARCHAR(1), p_doNotEmail VARCHAR(1), p_speaksSpanish VARCHAR(1), p_newsletter VARCHAR(1), p_comments TEXT,
    p_hl7Id VARCHAR(100))
BEGIN
    CALL SP_PELVELIN_LeadDetails_Update(p_leadId, p_firstName, p_lastName, p_postalCode, p_emailAddress, p_phone1, p_phone2,
        p_address, p_city, p_state, p_dob, p_gender, p_doNotText, p_doNotEmail, p_speaksSpanish, p_newsletter);
    UPDATE Lead SET strCustomerComments = IFNULL(p_comments, strCustomerComments), HL7PatientId = IFNULL(p_hl7Id, HL7PatientId)
    WHERE intLeadId = p_leadId;
END //

-- The lead edit form; p_result is the lead's id (0 when there is no such lead).
CREATE PROCEDURE SP_PELVELIN_LeadUpdate(p_intLeadID BIGINT, p_intCustomerID BIGINT, p_strCustomerFirstName VARCHAR(100),
    p_strCustomerLastName VARCHAR(100), p_strCustomerMail VARCHAR(200), p_strAddress VARCHAR(200), p_strCity VARCHAR(100),
    p_intState INT, p_strZipCode VARCHAR(20), p_strGender VARCHAR(10), p_strPhone1 VARCHAR(50), p_strPhone2 VARCHAR(50),
    p_strExtension VARCHAR(20), p_intHearSourceID INT, p_strCustomerComments TEXT, p_intLocationID INT,
    p_intLeadActivityID INT, p_intActivityRepID INT, p_intImageType INT, p_strStaffComments TEXT, p_intActivityType INT,
    p_DateofBirth VARCHAR(30), p_strPhoneExt2 VARCHAR(20), p_RequestDoctor VARCHAR(200), p_RefferedBy VARCHAR(200),
    p_boolDontEmail INT, p_boolSpanish INT, p_intContactStatus INT, p_strPatientDetails TEXT, p_boolNewsletter INT,
    p_strCustomFields1 VARCHAR(1000), p_strCustomFields2 VARCHAR(1000), p_boolDontText INT, p_intRequestDoctorID INT,
    p_strCustomFields3 VARCHAR(1000), p_LeadSourceID2 INT, INOUT p_result BIGINT)
BEGIN
    SET p_result = IFNULL((SELECT intLeadId FROM Lead WHERE intLeadId = p_intLeadID), 0);
    UPDATE Lead SET intCustomerId = IFNULL(p_intCustomerID, 0), strCustomerFirstName = p_strCustomerFirstName,
        strCustomerLastName = p_strCustomerLastName, strCustomerMail = p_strCustomerMail, strAddress = p_strAddress,
        strCity = p_strCity, intState = p_intState, strZipCode = p_strZipCode,
        strGender = IF(UPPER(LEFT(p_strGender, 1)) IN ('M', 'F'), UPPER(LEFT(p_strGender, 1)), NULL),
        strPhone1 = p_strPhone1, strPhone2 = p_strPhone2, strExtension = p_strExtension, intHearSourceID = p_intHearSourceID,
        strCustomerComments = p_strCustomerComments, intLocationID = p_intLocationID, intImageType = p_intImageType,
        strStaffComments = p_strStaffComments, DateofBirth = CAST(NULLIF(p_DateofBirth, '') AS DATETIME),
        strPhoneExt2 = p_strPhoneExt2, RequestDoctor = p_RequestDoctor, ReferredBy = p_RefferedBy,
        boolDontEmail = p_boolDontEmail = 1, boolSpanish = p_boolSpanish = 1, intContactStatus = p_intContactStatus,
        strPatientDetails = p_strPatientDetails, boolNewsletter = p_boolNewsletter = 1, strCustomFields1 = p_strCustomFields1,
        strCustomFields2 = p_strCustomFields2, boolDontText = p_boolDontText = 1, intRequestDoctorID = p_intRequestDoctorID,
        strCustomFields3 = p_strCustomFields3, LeadSourceID2 = p_LeadSourceID2, dtLastUpdated = NOW()
    WHERE intLeadId = p_intLeadID;
END //

-- Schedules the lead's appointment (its maintenance row); p_result is the lead's id (0 when none).
CREATE PROCEDURE SP_PELVELIN_LeadUpdate_Appointment(p_intLeadID BIGINT, p_intScheduleBy INT, p_dtScheduleDateTime VARCHAR(30),
    p_intDoctorID INT, p_intLocationID INT, p_NeedSchTextReminder BOOLEAN, p_SchTextMobile VARCHAR(50),
    p_boolDontSchReminderMail INT, p_AppointmentType INT, p_ProcedureID INT, p_strLeadReschedule INT,
    p_strStaffComments TEXT, p_intLeadActivityID BIGINT, INOUT p_result BIGINT)
BEGIN
    SET p_result = IFNULL((SELECT intLeadId FROM Lead WHERE intLeadId = p_intLeadID), 0);
    IF p_result > 0 THEN
        CALL Lead_SetMaintenance(p_intLeadID, p_intDoctorID, p_intLocationID, CAST(p_dtScheduleDateTime AS DATETIME));
        UPDATE LeadMaintenance SET intScheduleBy = p_intScheduleBy, intAppointmentType = p_AppointmentType,
            intProcedureID = p_ProcedureID, NeedSchTextReminder = p_NeedSchTextReminder, SchTextMobile = p_SchTextMobile,
            boolDontSchReminderMail = p_boolDontSchReminderMail = 1, IsLeadReschedule = p_strLeadReschedule,
            strStaffComments = p_strStaffComments
        WHERE intLeadID = p_intLeadID;
    END IF;
END //

-- A reminder about the lead for the rep (a JobReminder, db/Job.sql); p_result is its id (0 when the
-- lead doesn't exist).
CREATE PROCEDURE SP_PELVELIN_LeadUpdate_Reminder(p_intLeadID BIGINT, p_dtReminder VARCHAR(30), p_strReminderSubject TEXT,
    p_intActivityRepID INT, p_intActivityID INT, INOUT p_result BIGINT)
BEGIN
    SET p_result = 0;
    INSERT INTO JobReminder (AccountId, RepId, LeadId, ActivityId, Message, TypeId, TimeStamp)
    SELECT intAccountId, p_intActivityRepID, intLeadId, p_intActivityID, p_strReminderSubject, 1, CAST(p_dtReminder AS DATETIME)
    FROM Lead WHERE intLeadId = p_intLeadID;
    IF ROW_COUNT() > 0 THEN
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_LeadUpdate_Procedures(p_intLeadID BIGINT, p_strProcData TEXT)
BEGIN
    UPDATE Lead SET strProcedures = p_strProcData, dtLastUpdated = NOW() WHERE intLeadId = p_intLeadID;
END //

CREATE PROCEDURE SP_PELVELIN_Lead_Update_State(p_leadId BIGINT, p_state VARCHAR(100))
BEGIN
    UPDATE Lead SET strStateCode = p_state, dtLastUpdated = NOW() WHERE intLeadId = p_leadId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateStatus(p_leadId BIGINT, p_leadStatus INT, p_consultStatus INT)
BEGIN
    UPDATE Lead SET intLeadStatus = p_leadStatus, intConsultStatus = p_consultStatus, dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateEmailStatus(p_leadId BIGINT, p_accountId INT, p_doNotEmail BOOLEAN,
    p_UpdateFrom VARCHAR(100))
BEGIN
    UPDATE Lead SET boolDontEmail = p_doNotEmail, strCommPrefUpdateFrom = p_UpdateFrom, dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
END //

-- The caller sends the do-not-text flag as @doNotEmail.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateTextStatus(p_leadId BIGINT, p_accountId INT, p_doNotEmail BOOLEAN,
    p_UpdateFrom VARCHAR(100))
BEGIN
    UPDATE Lead SET boolDontText = p_doNotEmail, strCommPrefUpdateFrom = p_UpdateFrom, dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
END //

-- Every lead of the account on the phone number opts out of texts; p_result counts them.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_DonotText_Update_ByPhoneNo(p_PhoneNo VARCHAR(50), p_AccountID INT,
    INOUT p_result BIGINT)
BEGIN
    UPDATE Lead SET boolDontText = 1, dtLastUpdated = NOW()
    WHERE intAccountId = p_AccountID AND Lead_PhoneMatches(p_PhoneNo, strPhone1, strPhone2);
    SET p_result = ROW_COUNT();
END //

-- p_okayTo* arrive as "True"/"False"; p_result is the preference row's id.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_CommPreferences_AddUpdate(p_leadId BIGINT, p_okayToEmail VARCHAR(5),
    p_okayToEmail_Marketing VARCHAR(5), p_okayToEmail_Transactional VARCHAR(5), p_okayToText VARCHAR(5),
    p_okayToText_Marketing VARCHAR(5), p_okayToText_Transactional VARCHAR(5), p_okayToVoice VARCHAR(5),
    p_okayToVoice_Marketing VARCHAR(5), p_okayToVoice_Transactional VARCHAR(5), INOUT p_result BIGINT)
BEGIN
    INSERT INTO LeadCommPreference (LeadId, OkayToEmail, EmailMarketing, EmailTransactional, OkayToText, TextMarketing,
        TextTransactional, OkayToVoice, VoiceMarketing, VoiceTransactional)
    VALUES (p_leadId, p_okayToEmail = 'True', p_okayToEmail_Marketing = 'True', p_okayToEmail_Transactional = 'True',
        p_okayToText = 'True', p_okayToText_Marketing = 'True', p_okayToText_Transactional = 'True', p_okayToVoice = 'True',
        p_okayToVoice_Marketing = 'True', p_okayToVoice_Transactional = 'True')
    ON DUPLICATE KEY UPDATE OkayToEmail = VALUES(OkayToEmail), EmailMarketing = VALUES(EmailMarketing),
        EmailTransactional = VALUES(EmailTransactional), OkayToText = VALUES(OkayToText), TextMarketing = VALUES(TextMarketing),
        TextTransactional = VALUES(TextTransactional), OkayToVoice = VALUES(OkayToVoice),
        VoiceMarketing = VALUES(VoiceMarketing), VoiceTransactional = VALUES(VoiceTransactional), dtLastUpdated = NOW();
    SET p_result = (SELECT Id FROM LeadCommPreference WHERE LeadId = p_leadId);
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateLeadSource(p_leadId BIGINT, p_leadSourceId INT, p_referrerId INT,
    p_referringUrl VARCHAR(1000), p_keywords VARCHAR(500))
BEGIN
    UPDATE Lead SET intLeadSourceId = p_leadSourceId, intReferrerId = p_referrerId, strReferringUrl = p_referringUrl,
        Keywords = p_keywords, dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateReferredBy(p_leadId BIGINT, p_accountId INT, p_referredBy VARCHAR(200))
BEGIN
    UPDATE Lead SET ReferredBy = p_referredBy, dtLastUpdated = NOW() WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_NEW_LEAD_DETAILS_UPDATE_PHONE_MSG_STATUS(p_leadId BIGINT)
BEGIN
    UPDATE Lead SET bitPhoneMsgStatus = 1, dtLastUpdated = NOW() WHERE intLeadId = p_leadId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateAssignedRep(p_leadId BIGINT, p_userId INT, INOUT p_DidUpdate BOOLEAN)
BEGIN
    UPDATE Lead SET intAssignUser = p_userId, dtLastUpdated = NOW() WHERE intLeadId = p_leadId;
    SET p_DidUpdate = ROW_COUNT() > 0;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateResponseTime(p_leadId BIGINT, p_responseTime INT)
BEGIN
    UPDATE Lead SET ResponseTime = p_responseTime, dtLastUpdated = NOW() WHERE intLeadId = p_leadId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateAttachDocument(p_leadId BIGINT, p_documentName VARCHAR(500))
BEGIN
    UPDATE Lead SET strAttachDocument = p_documentName, dtLastUpdated = NOW() WHERE intLeadId = p_leadId;
END //

-- The rep's default number for click-to-call.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateClickToCallDefaultNo(p_RepId INT, p_DefaultNo VARCHAR(50))
BEGIN
    UPDATE Member SET strClickToCallDefaultNo = p_DefaultNo WHERE intContactID = p_RepId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateMaintenance(p_leadId BIGINT, p_doctorId INT, p_locationId INT,
    p_scheduled DATETIME)
BEGIN
    CALL Lead_SetMaintenance(p_leadId, p_doctorId, p_locationId, p_scheduled);
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateMaintenanceData(p_leadId BIGINT, p_doctorId INT, p_locationId INT,
    p_timeStamp DATETIME)
BEGIN
    CALL Lead_SetMaintenance(p_leadId, p_doctorId, p_locationId, p_timeStamp);
END //

-- The consultation date is the maintenance row's scheduled time; now when not given.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_UpdateConsultationDate(p_leadId BIGINT, p_timeStamp DATETIME)
BEGIN
    CALL Lead_SetMaintenance(p_leadId, NULL, NULL, IFNULL(p_timeStamp, NOW()));
END //

-- Marks two leads as possible duplicates.
CREATE PROCEDURE SP_PELVELIN_Lead_Duplicate_ADD(p_intAccountID INT, p_intPELVELINLeadID BIGINT, p_intEMRLeadID BIGINT)
BEGIN
    INSERT INTO LeadPossibleDuplicate (intAccountID, intPELVELINLeadID, intEMRLeadID)
    VALUES (p_intAccountID, p_intPELVELINLeadID, p_intEMRLeadID);
END //

-- Merges the leads "id|id|..." into the first one: it takes the values given, the others are deleted
-- and point at it. Only leads of the first one's account are merged.
CREATE PROCEDURE SP_PELVELIN_Lead_Details_Merge(p_leadIds VARCHAR(1000), p_firstName VARCHAR(100), p_lastName VARCHAR(100),
    p_address VARCHAR(200), p_city VARCHAR(100), p_stateId INT, p_postalCode VARCHAR(20), p_email VARCHAR(200),
    p_phone1 VARCHAR(50), p_phone2 VARCHAR(50), p_strGender BOOLEAN, p_dob DATETIME, p_hl7Id VARCHAR(100))
BEGIN
    DECLARE v_first BIGINT DEFAULT CAST(SUBSTRING_INDEX(p_leadIds, '|', 1) AS UNSIGNED);
    DECLARE v_rest VARCHAR(1000) DEFAULT SUBSTRING(p_leadIds, LENGTH(SUBSTRING_INDEX(p_leadIds, '|', 1)) + 2);
    DECLARE v_account INT DEFAULT (SELECT intAccountId FROM Lead WHERE intLeadId = v_first);
    DECLARE v_id BIGINT;
    WHILE v_rest <> '' DO
        SET v_id = CAST(SUBSTRING_INDEX(v_rest, '|', 1) AS UNSIGNED);
        SET v_rest = SUBSTRING(v_rest, LENGTH(SUBSTRING_INDEX(v_rest, '|', 1)) + 2);
        UPDATE Lead SET IsDeleted = 1, intMergedIntoLeadId = v_first, dtDeleted = NOW(), dtLastUpdated = NOW()
        WHERE intLeadId = v_id AND v_id <> v_first AND intAccountId = v_account AND IsDeleted = 0;
        IF ROW_COUNT() > 0 THEN
            INSERT INTO LeadMerge (intLeadId, intMergedLeadId) VALUES (v_first, v_id);
        END IF;
    END WHILE;
    UPDATE Lead SET strCustomerFirstName = p_firstName, strCustomerLastName = p_lastName, strAddress = p_address,
        strCity = p_city, intState = p_stateId, strZipCode = p_postalCode, strCustomerMail = p_email, strPhone1 = p_phone1,
        strPhone2 = p_phone2, strGender = IF(p_strGender, 'M', 'F'), DateofBirth = IFNULL(p_dob, DateofBirth),
        HL7PatientId = IFNULL(NULLIF(p_hl7Id, ''), HL7PatientId), dtLastUpdated = NOW()
    WHERE intLeadId = v_first;
END //

-- Deletes (marks) the account's lead; p_DidDelete tells whether it did.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_MarkDeleted(p_leadId BIGINT, p_userId INT, p_accountId INT, p_reason INT,
    p_description INT, INOUT p_DidDelete BOOLEAN)
BEGIN
    UPDATE Lead SET IsDeleted = 1, intDeletedBy = p_userId, intDeleteReason = p_reason, intDeleteDescription = p_description,
        dtDeleted = NOW(), dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId AND intAccountId = p_accountId AND IsDeleted = 0;
    SET p_DidDelete = ROW_COUNT() > 0;
END //

-- A row when the password is the account's lead-deletion password.
CREATE PROCEDURE SP_PELVELIN_Account_CheckPassword(p_accountId INT, p_password VARCHAR(100))
BEGIN
    SELECT intAccountId FROM Account WHERE intAccountId = p_accountId AND LeadPassword = CAST(p_password AS BINARY);
END //

-- ---------------------------------------------------------------- EMR (HL7)

-- The rep asks for the lead to be pushed to the EMR.
CREATE PROCEDURE SP_PELVELIN_Lead_Convert_To_HL7(p_leadId BIGINT, p_userId INT)
BEGIN
    UPDATE Lead SET IsHL7Send = 1, intHL7PushedBy = p_userId, dtHL7Pushed = NOW(), intHL7TimesSent = intHL7TimesSent + 1,
        dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId;
END //

-- The EMR holds the lead now, under the HL7 id given.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_ConvertToHL7(p_accountId INT, p_leadId BIGINT, p_repId INT, p_hl7Id VARCHAR(100),
    p_wasAutoPushed BOOLEAN)
BEGIN
    UPDATE Lead SET HL7PatientId = p_hl7Id, IsHL7Send = 1, bitWasAutoPushed = IFNULL(p_wasAutoPushed, 0),
        intHL7ConvertedBy = p_repId, dtHL7Converted = NOW(), dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_ResetHL7Data(p_accountId INT, p_leadId BIGINT)
BEGIN
    UPDATE Lead SET HL7PatientId = NULL, IsHL7Send = 0, bitWasAutoPushed = 0, intHL7ConvertedBy = NULL, dtHL7Converted = NULL,
        intHL7PushedBy = NULL, dtHL7Pushed = NULL, intHL7TimesSent = 0, dtLastUpdated = NOW()
    WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
END //

DELIMITER ;
