-- Practice accounts (SqlAccountProvider). Columns spelled as the mappers of src/DAL/AccountProvider.cs read them.
-- intStatus is a BLL.Account.AccountStatus (1 Live, 2 Trial, ..., 9 Delete). HL7LeadCreationFlag is an
-- EMRLeadCreationPreferences (1 DoNotCreate, 2 Create). IsSchedule set means the account is not HL7 integrated.
-- An account lead (IsLead) is a prospective practice until it is activated.
CREATE TABLE Account (
    intAccountId INT AUTO_INCREMENT PRIMARY KEY,
    strNameOfPractice VARCHAR(200),
    intStatus INT NOT NULL DEFAULT 0,
    intAccountType INT NOT NULL DEFAULT 0,
    intParentAccountId INT,
    bitIsCallCenterChild BOOLEAN NOT NULL DEFAULT 0,
    strDoctorName VARCHAR(200),
    strAddress VARCHAR(200),
    strCity VARCHAR(100),
    intState INT,
    strZipCode VARCHAR(20),
    strPhone VARCHAR(50),
    strWebsite VARCHAR(200),
    intTimeZone INT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    -- HL7 / EMR
    HL7MRSSystemType INT NOT NULL DEFAULT 0,
    RemoteClientId VARCHAR(200),
    IsSchedule BOOLEAN NOT NULL DEFAULT 1,
    InstallationCode VARCHAR(50),
    AllowInstallFlag BOOLEAN NOT NULL DEFAULT 0,
    HL7LeadCreationFlag INT NOT NULL DEFAULT 1,
    PrefHL7OverwriteData BOOLEAN NOT NULL DEFAULT 0,
    bitIsMi7Integrated BOOLEAN NOT NULL DEFAULT 0,
    EMRIntegrationsPassword VARCHAR(100),
    -- password asked before deleting leads
    IsPasswordRequired BOOLEAN NOT NULL DEFAULT 0,
    LeadPassword VARCHAR(100),
    PrefPhoneNumberManagement BOOLEAN NOT NULL DEFAULT 0,
    -- patient communications
    PrefEmailCampaigns BOOLEAN NOT NULL DEFAULT 0,
    PrefConfirmationEmail BOOLEAN NOT NULL DEFAULT 0,
    PrefConfirmationSms BOOLEAN NOT NULL DEFAULT 0,
    PrefReminderEmail BOOLEAN NOT NULL DEFAULT 0,
    PrefReminderSms BOOLEAN NOT NULL DEFAULT 0,
    PrefScheduledEmail BOOLEAN NOT NULL DEFAULT 0,
    PrefScheduledSms BOOLEAN NOT NULL DEFAULT 0,
    PrefRescheduledEmail BOOLEAN NOT NULL DEFAULT 0,
    PrefRescheduledSms BOOLEAN NOT NULL DEFAULT 0,
    PrefCancelEmail BOOLEAN NOT NULL DEFAULT 0,
    PrefCancelSms BOOLEAN NOT NULL DEFAULT 0,
    PrefFeedbackEmail BOOLEAN NOT NULL DEFAULT 0,
    PrefConfirmationVoice BOOLEAN NOT NULL DEFAULT 0,
    PrefReminderVoice BOOLEAN NOT NULL DEFAULT 0,
    bitVerifyRecipientOfTexts BOOLEAN NOT NULL DEFAULT 0,
    IsSurgeryMail BOOLEAN NOT NULL DEFAULT 0,
    IsRescMgmt BOOLEAN NOT NULL DEFAULT 0,
    bitSendAppointmentNotificationForSurgeries BOOLEAN NOT NULL DEFAULT 0,
    bitSendAppointmentReschedulesForSurgeries BOOLEAN NOT NULL DEFAULT 0,
    bitSendAppointmentCancelationsForSurgeries BOOLEAN NOT NULL DEFAULT 0,
    prefConsentRequired BOOLEAN NOT NULL DEFAULT 0,
    PrefConversionReportByUser BOOLEAN NOT NULL DEFAULT 0,
    IsAotuDialer BOOLEAN NOT NULL DEFAULT 0,
    OnlineSchedulingEnabled BOOLEAN NOT NULL DEFAULT 0,
    -- campaign checks
    intCampaign_EMR_NewLeadCheck INT NOT NULL DEFAULT 0,
    intCampaign_NewApptCheck INT NOT NULL DEFAULT 0,
    intCampaign_Twilio_NewLeadCheck INT NOT NULL DEFAULT 0,
    intCampaign_API_NewLeadCheck INT NOT NULL DEFAULT 0,
    intCampaign_Manual_NewLeadCheck INT NOT NULL DEFAULT 0,
    intCampaign_EMR_UpdateLeadCheck_HourInterval INT NOT NULL DEFAULT 0,
    intCampaign_API_UpdateLeadCheck_HourInterval INT NOT NULL DEFAULT 0,
    intCampaign_Manual_UpdateLeadCheck_HourInterval INT NOT NULL DEFAULT 0,
    intCampaign_ApptUpdate_HourInterval INT NOT NULL DEFAULT 0,
    bitCampaign_OkayToEmailAfterHours BOOLEAN NOT NULL DEFAULT 0,
    bitCampaign_OkayToEmailWeekends BOOLEAN NOT NULL DEFAULT 0,
    bitCampaign_OkayToTextAfterHours BOOLEAN NOT NULL DEFAULT 0,
    bitCampaign_OkayToTextWeekends BOOLEAN NOT NULL DEFAULT 0,
    bitCampaign_OkayToVoiceAfterHours BOOLEAN NOT NULL DEFAULT 0,
    bitCampaign_OkayToVoiceWeekends BOOLEAN NOT NULL DEFAULT 0,
    bitCampaign_AlwaysIncludeOptOutLink BOOLEAN NOT NULL DEFAULT 0,
    -- EDM editor
    bitEdmEditorEnabled BOOLEAN NOT NULL DEFAULT 0,
    strEdmEditorUserName VARCHAR(100),
    strEdmEditorMagicWord VARCHAR(100),
    -- texting (Twilio sub-account)
    SMSDefaultPhone VARCHAR(50),
    SMSMarketingPhone VARCHAR(50),
    MaxTwilioNumber INT NOT NULL DEFAULT 0,
    FreeMinutes INT NOT NULL DEFAULT 0,
    strSID VARCHAR(100),
    strFriendlyName VARCHAR(200),
    strType VARCHAR(50),
    strAuthToken VARCHAR(100),
    -- review automation
    AccountResources INT NOT NULL DEFAULT 0,
    ApptNotificationTemplate TEXT,
    ApptNotificationTemplateActive BOOLEAN NOT NULL DEFAULT 0,
    -- account lead
    IsLead BOOLEAN NOT NULL DEFAULT 0,
    intPracticeField INT,
    intRating INT,
    intLeadType INT,
    PrimaryAcc VARCHAR(200),
    SecondaryAcc VARCHAR(200),
    SchedulingSystemID INT,
    PM_EMR VARCHAR(100),
    MonthlyFeeQuote DOUBLE,
    SetupFeeQuote DOUBLE,
    intActivatedBy INT,
    dtActivated DATETIME
);

-- The general preferences row of an account (office hours, notifications, passwords).
CREATE TABLE AccountPreference (
    intPreferenceID INT AUTO_INCREMENT PRIMARY KEY,
    intAccountID INT NOT NULL UNIQUE,
    dtOfficeSTtime VARCHAR(20), dtOfficeEndTime VARCHAR(20), dtAllowLateTime VARCHAR(20),
    dtSaturdayFromTime VARCHAR(20), dtSaturdayToTime VARCHAR(20), dtSundayFromTime VARCHAR(20), dtSundayToTime VARCHAR(20),
    intNotifyTime INT, intNotifyTimeType INT, intWeekType INT,
    IsNotifyEmail BOOLEAN NOT NULL DEFAULT 0, IsNotifySMS BOOLEAN NOT NULL DEFAULT 0,
    strMobileNo VARCHAR(50), intCarrier VARCHAR(50),
    IsSpanishMail BOOLEAN NOT NULL DEFAULT 0, IsSendPostConsultSurvey BOOLEAN NOT NULL DEFAULT 0,
    boolHL7EmailNotifications BOOLEAN NOT NULL DEFAULT 0, boolHL7SMSNotifications BOOLEAN NOT NULL DEFAULT 0,
    IsPasswordSetupWizard BOOLEAN NOT NULL DEFAULT 0, SetupWizardPassword VARCHAR(100),
    strNotifyMail VARCHAR(200), strSendMailSubject VARCHAR(200), strSendMailBcc VARCHAR(200),
    IsPasswordLeadExport BOOLEAN NOT NULL DEFAULT 0, LeadExportPassword VARCHAR(100),
    IsPasswordStaffLocation BOOLEAN NOT NULL DEFAULT 0, StaffLocationPassword VARCHAR(100),
    IsPasswordPatientComms BOOLEAN NOT NULL DEFAULT 0, PatientCommsPassword VARCHAR(100)
);

CREATE TABLE State (
    intStateId INT AUTO_INCREMENT PRIMARY KEY,
    strStateName VARCHAR(100),
    strStateCode VARCHAR(10)
);

-- timediff: hours from UTC.
CREATE TABLE TimeZone (
    zoneID INT AUTO_INCREMENT PRIMARY KEY,
    timezone VARCHAR(100),
    TimeZoneAbb VARCHAR(10),
    timediff DOUBLE,
    StandardName VARCHAR(100)
);

-- An account's own email template or text for a message type, for the whole account (0, 0),
-- a location, a doctor or both.
CREATE TABLE AccountCustomMessage (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    TypeId INT,
    LocationId INT NOT NULL DEFAULT 0,
    DoctorId INT NOT NULL DEFAULT 0,
    Path VARCHAR(500),
    TextMessage TEXT
);

CREATE TABLE AccountLightBoxTemplate (
    TemplateId INT AUTO_INCREMENT PRIMARY KEY,
    AccountID INT,
    TemplateName VARCHAR(200),
    TemplateBody TEXT,
    IsActive BOOLEAN NOT NULL DEFAULT 0,
    FeedbackturnedOff BOOLEAN NOT NULL DEFAULT 0,
    NoActiveCampaigns BOOLEAN NOT NULL DEFAULT 0,
    NoCallTrackingNumbers BOOLEAN NOT NULL DEFAULT 0,
    AllActiveAccounts BOOLEAN NOT NULL DEFAULT 0,
    CreatedUpdateBy INT,
    dtUpdated DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A user's light-box template flag.
CREATE TABLE AccountLightBoxTemplateContactFlag (
    intContactID INT PRIMARY KEY,
    UpdateFlag INT
);

-- Calls (TypeId 1) and emails (TypeId 2) with an account lead.
CREATE TABLE AccountLeadActivity (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    TypeId INT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE HL7IgnoreList (
    intAccountId INT,
    HL7Id VARCHAR(100)
);

CREATE TABLE SpamWord (
    strSpamWord VARCHAR(100)
);

CREATE TABLE LegacySchedulerPost (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    dtPosted DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Review automation: the feedback rule of an account (intContactID 0) or of one of its doctors.
-- TemplateType 2 saves the external-only / internal emails, any other the happy / unhappy templates.
CREATE TABLE FeedbackRule (
    intAccountID INT NOT NULL,
    intContactID INT NOT NULL DEFAULT 0,
    ReviewSystemStatus BOOLEAN NOT NULL DEFAULT 0,
    SendRule INT, RuleRating INT, FeedBackProcess INT,
    IsPublic BOOLEAN NOT NULL DEFAULT 0,
    CreateUpdateBy INT,
    FeedbackMailFrom VARCHAR(200), CustomUrl VARCHAR(500), CustomURLLink VARCHAR(500), DisplayMail VARCHAR(200),
    RatingType INT, FeedbackTitle VARCHAR(200), DescriptionMeta VARCHAR(500), KeywordsMeta VARCHAR(500),
    OverwriteName VARCHAR(200), ActiveOverwriteName BOOLEAN NOT NULL DEFAULT 0,
    MailTemplate1 TEXT, MailTemplate2 TEXT, ExternalOnlyEmail TEXT, InternalEmail TEXT,
    IsHappyMailOverWrite BOOLEAN NOT NULL DEFAULT 0, IsUnHappyMailOverWrite BOOLEAN NOT NULL DEFAULT 0,
    IsActiveExternalEmail BOOLEAN NOT NULL DEFAULT 0, IsActiveInternalEmail BOOLEAN NOT NULL DEFAULT 0,
    FeedbackSignature TEXT, ContactusURL VARCHAR(500), FeedbackURL VARCHAR(500),
    ReviewImageName VARCHAR(200), FeedbackLogoName VARCHAR(200),
    DaysPref INT, TextDaysPref INT,
    TextMessage TEXT, TextMessageActive BOOLEAN NOT NULL DEFAULT 0,
    PRIMARY KEY (intAccountID, intContactID)
);

-- The review sites one can be reviewed on, and the ones an account or doctor uses, per site type.
CREATE TABLE ReviewSite (
    SiteID INT AUTO_INCREMENT PRIMARY KEY,
    SiteName VARCHAR(100),
    SiteDescription VARCHAR(500),
    Logo VARCHAR(200),
    TrackOwnReview BOOLEAN NOT NULL DEFAULT 0,
    SiteLink VARCHAR(500)
);

CREATE TABLE AccountReviewSite (
    intAccountID INT,
    intContactID INT NOT NULL DEFAULT 0,
    SiteType INT,
    SiteID INT,
    OrderID INT
);

-- Days (or months) after a procedure or an appointment type to ask for feedback.
CREATE TABLE FeedbackProcDayPref (intAccountID INT, intContactID INT NOT NULL DEFAULT 0, intProcedureID INT, DaysPref INT);
CREATE TABLE FeedbackApptTypePref (intAccountID INT, intContactID INT NOT NULL DEFAULT 0, ApptTypeId INT);
CREATE TABLE FeedbackApptTypeDaysPref (intAccountID INT, intContactID INT NOT NULL DEFAULT 0, ApptTypeId INT, DaysPref INT);
CREATE TABLE FeedbackApptTypeMonthsPref (intAccountID INT, intContactID INT NOT NULL DEFAULT 0, ApptTypeId INT, MonthsPref INT);

-- The account's patient communication preferences, one row each: PrefTypeId 1 email, 2 text; PrefValue
-- is the account's column named PrefName.
CREATE VIEW AccountCommunicationPreference AS
SELECT a.intAccountId, a.strNameOfPractice, p.PrefId, p.PrefName, p.PrefTypeId,
       CASE p.PrefId WHEN 1 THEN a.PrefConfirmationEmail WHEN 2 THEN a.PrefConfirmationSms
            WHEN 3 THEN a.PrefReminderEmail WHEN 4 THEN a.PrefReminderSms WHEN 5 THEN a.PrefScheduledEmail
            WHEN 6 THEN a.PrefScheduledSms WHEN 7 THEN a.PrefRescheduledEmail WHEN 8 THEN a.PrefRescheduledSms
            WHEN 9 THEN a.PrefCancelEmail WHEN 10 THEN a.PrefCancelSms WHEN 11 THEN a.PrefFeedbackEmail END AS PrefValue
FROM Account a
CROSS JOIN (SELECT 1 AS PrefId, 'PrefConfirmationEmail' AS PrefName, 1 AS PrefTypeId
    UNION ALL SELECT 2, 'PrefConfirmationSms', 2 UNION ALL SELECT 3, 'PrefReminderEmail', 1
    UNION ALL SELECT 4, 'PrefReminderSms', 2 UNION ALL SELECT 5, 'PrefScheduledEmail', 1
    UNION ALL SELECT 6, 'PrefScheduledSms', 2 UNION ALL SELECT 7, 'PrefRescheduledEmail', 1
    UNION ALL SELECT 8, 'PrefRescheduledSms', 2 UNION ALL SELECT 9, 'PrefCancelEmail', 1
    UNION ALL SELECT 10, 'PrefCancelSms', 2 UNION ALL SELECT 11, 'PrefFeedbackEmail', 1) p;

DELIMITER //

-- The account columns of AccountContainer for the accounts in Account_Match.
CREATE PROCEDURE Account_SelectMatch()
BEGIN
    SELECT a.intAccountId, a.strNameOfPractice, a.intStatus, a.HL7MRSSystemType, a.strAddress, a.strCity, a.intState,
           s.strStateCode, a.strZipCode, a.strPhone, a.intAccountType, a.strDoctorName, a.IsSchedule,
           a.bitIsCallCenterChild, a.dtCreateDate
    FROM Account a
    JOIN Account_Match x ON x.intAccountId = a.intAccountId
    LEFT JOIN State s ON s.intStateId = a.intState
    ORDER BY a.intAccountId;
    DROP TEMPORARY TABLE Account_Match;
END //

CREATE PROCEDURE SP_PELVELIN_AccountDetails_ByAccountId(p_accountId INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT intAccountId FROM Account WHERE intAccountId = p_accountId;
    CALL Account_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_AccountDetails_ByAccountName(p_accountName VARCHAR(200))
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT intAccountId FROM Account WHERE strNameOfPractice = p_accountName;
    CALL Account_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_Check_IntegrationCode(p_InstallationCode VARCHAR(50))
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT intAccountId FROM Account WHERE InstallationCode = p_InstallationCode;
    CALL Account_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_AccountDetails_ByParentAccountId(p_accountId INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT intAccountId FROM Account WHERE intParentAccountId = p_accountId;
    CALL Account_SelectMatch();
END //

-- Called by SqlAccountProvider (@filterByStatus: Live and Trial accounts) and SqlAccountHL7DetailsProvider
-- (@onlyActive: Live accounts): every account with its HL7 preferences (db/AccountHL7Details.sql).
CREATE PROCEDURE SP_PELVELIN_AccountDetails_RetrieveAll(p_filterByStatus BOOLEAN, p_onlyActive BOOLEAN)
BEGIN
    IF IFNULL(p_filterByStatus, FALSE) THEN
        CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT intAccountId FROM Account WHERE intStatus IN (1, 2);
        CALL Account_SelectMatch();
    ELSE
        CALL AccountHL7Preferences_Select(NULL, NULL, p_onlyActive);
    END IF;
END //

-- The accounts that text: a default texting number is set, and the account isn't deleted.
CREATE PROCEDURE SP_PELVELIN_AccountDetails_RetrieveByTextingStatus()
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT intAccountId FROM Account
        WHERE SMSDefaultPhone <> '' AND intStatus <> 9;
    CALL Account_SelectMatch();
END //

-- The term is matched, as each flag ('True'/'False') asks, against the practice name, the names or
-- emails of the account's members and the practice phone; deleted accounts only when asked.
CREATE PROCEDURE SP_PELVELIN_AccountDetails_CustomQuery(p_term VARCHAR(200), p_checkName VARCHAR(5), p_userName VARCHAR(5),
    p_emailAddress VARCHAR(5), p_phoneNumber VARCHAR(5), p_includeDeleted VARCHAR(5), OUT p_totalCount INT)
BEGIN
    DECLARE v_like VARCHAR(210) DEFAULT CONCAT('%', p_term, '%');
    CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT a.intAccountId FROM Account a
        WHERE (p_includeDeleted = 'True' OR a.intStatus <> 9)
          AND ((p_checkName = 'True' AND a.strNameOfPractice LIKE v_like)
            OR (p_phoneNumber = 'True' AND a.strPhone LIKE v_like)
            OR EXISTS (SELECT 1 FROM Member m WHERE m.intAccountID = a.intAccountId
                AND ((p_userName = 'True' AND CONCAT(m.strFirstName, ' ', m.strLastName) LIKE v_like)
                  OR (p_emailAddress = 'True' AND m.strEmail LIKE v_like))));
    SELECT COUNT(*) INTO p_totalCount FROM Account_Match;
    CALL Account_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_Account_AutoComplete(p_term VARCHAR(200))
BEGIN
    SELECT a.intAccountId, a.strNameOfPractice, a.strDoctorName, a.strPhone, a.strCity, s.strStateCode
    FROM Account a LEFT JOIN State s ON s.intStateId = a.intState
    WHERE a.strNameOfPractice LIKE CONCAT('%', p_term, '%')
    ORDER BY a.strNameOfPractice, a.intAccountId;
END //

-- The account with its preferences and counts (Mercury page). LeadPassword goes out as bytes.
CREATE PROCEDURE SP_PELVELIN_AccountDetails_MercuryByAccountId(p_accountId INT)
BEGIN
    SELECT a.intAccountId, a.strNameOfPractice, a.intStatus, a.HL7MRSSystemType, a.strAddress, a.strCity, a.intState,
           s.strStateCode, a.strZipCode, a.strPhone, a.intAccountType, a.strDoctorName, a.IsSchedule,
           a.bitIsCallCenterChild, a.dtCreateDate, a.PrefConfirmationSms, a.PrefConfirmationEmail, a.PrefReminderSms,
           a.PrefReminderEmail, a.PrefFeedbackEmail, a.HL7LeadCreationFlag = 2 AS HL7LeadCreationFlag,
           a.IsPasswordRequired AS Pref_PasswordForDeletion, a.AllowInstallFlag,
           CAST((SELECT COUNT(*) FROM Campaign c WHERE c.AccountId = a.intAccountId) AS INT) AS EmailCampaignCount,
           CAST((SELECT COUNT(*) FROM TwilioPhoneNumber p WHERE p.intAccountId = a.intAccountId) AS INT) AS PhoneNumberCount,
           a.MaxTwilioNumber,
           CAST((SELECT COUNT(*) FROM Member m WHERE m.intAccountID = a.intAccountId AND m.intContactType = 1) AS INT) AS DoctorCount,
           CAST(a.LeadPassword AS BINARY) AS LeadPassword, a.InstallationCode, a.intTimeZone, a.intStatus = 9 AS IsDeleted,
           a.strWebsite
    FROM Account a LEFT JOIN State s ON s.intStateId = a.intState
    WHERE a.intAccountId = p_accountId;
END //

-- Adds (p_accountId 0) or updates an account from its summary; returns its id as the caller reads it.
CREATE PROCEDURE SP_AccountSummary_AddOrUpdate(p_accountId INT, p_name VARCHAR(200), p_address VARCHAR(200), p_city VARCHAR(100),
    p_deletePassword VARCHAR(100), p_emrTypeId INT, p_hl7InstallCode VARCHAR(50), p_hl7InstallFlag BOOLEAN, p_phone VARCHAR(50),
    p_postalCode VARCHAR(20), p_prefDeletePassword BOOLEAN, p_prefHL7CreatePatient BOOLEAN, p_prefPhoneNumberManagement BOOLEAN,
    p_stateId INT, p_status INT)
BEGIN
    DECLARE v_id INT DEFAULT p_accountId;
    IF IFNULL(p_accountId, 0) = 0 THEN
        INSERT INTO Account (strNameOfPractice) VALUES (p_name);
        SET v_id = LAST_INSERT_ID();
    END IF;
    UPDATE Account SET strNameOfPractice = p_name, strAddress = p_address, strCity = p_city, LeadPassword = p_deletePassword,
        HL7MRSSystemType = p_emrTypeId, InstallationCode = p_hl7InstallCode, AllowInstallFlag = p_hl7InstallFlag,
        strPhone = p_phone, strZipCode = p_postalCode, IsPasswordRequired = p_prefDeletePassword,
        HL7LeadCreationFlag = IF(p_prefHL7CreatePatient, 2, 1), PrefPhoneNumberManagement = p_prefPhoneNumberManagement,
        intState = p_stateId, intStatus = p_status
    WHERE intAccountId = v_id;
    SELECT intAccountId AS intPhoneId FROM Account WHERE intAccountId = v_id;
END //

-- Adds (p_accountId 0) or updates an account from the Mercury page; the count is the caller's result.
CREATE PROCEDURE SP_PELVELIN_AccountSummary_AddOrUpdate(p_accountId INT, p_name VARCHAR(200), p_doctorName VARCHAR(200),
    p_address VARCHAR(200), p_city VARCHAR(100), p_postalCode VARCHAR(20), p_phone VARCHAR(50), p_emrTypeId INT, p_timeZoneId INT,
    p_website VARCHAR(200), p_hl7InstallCode VARCHAR(50), p_hl7InstallFlag BOOLEAN, p_prefDeletePassword BOOLEAN,
    p_prefHL7CreatePatient BOOLEAN, p_prefPhoneNumberManagement BOOLEAN, p_stateId INT, p_status INT)
BEGIN
    IF IFNULL(p_accountId, 0) = 0 THEN
        INSERT INTO Account (strNameOfPractice, strDoctorName, strAddress, strCity, strZipCode, strPhone, HL7MRSSystemType,
            intTimeZone, strWebsite, InstallationCode, AllowInstallFlag, IsPasswordRequired, HL7LeadCreationFlag,
            PrefPhoneNumberManagement, intState, intStatus)
        VALUES (p_name, p_doctorName, p_address, p_city, p_postalCode, p_phone, p_emrTypeId, p_timeZoneId, p_website,
            p_hl7InstallCode, p_hl7InstallFlag, p_prefDeletePassword, IF(p_prefHL7CreatePatient, 2, 1),
            p_prefPhoneNumberManagement, p_stateId, p_status);
    ELSE
        UPDATE Account SET strNameOfPractice = p_name, strDoctorName = p_doctorName, strAddress = p_address, strCity = p_city,
            strZipCode = p_postalCode, strPhone = p_phone, HL7MRSSystemType = p_emrTypeId, intTimeZone = p_timeZoneId,
            strWebsite = p_website, InstallationCode = p_hl7InstallCode, AllowInstallFlag = p_hl7InstallFlag,
            IsPasswordRequired = p_prefDeletePassword, HL7LeadCreationFlag = IF(p_prefHL7CreatePatient, 2, 1),
            PrefPhoneNumberManagement = p_prefPhoneNumberManagement, intState = p_stateId, intStatus = p_status
        WHERE intAccountId = p_accountId;
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_Update_HL7Integration(p_accountId INT, p_InstallationCode VARCHAR(50), p_HL7MRSSystemType INT)
BEGIN
    UPDATE Account SET InstallationCode = p_InstallationCode, HL7MRSSystemType = p_HL7MRSSystemType, IsSchedule = 0
    WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_HL7Integration_Disable(p_accountId INT)
BEGIN
    UPDATE Account SET IsSchedule = 1 WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_Account_UpdateAllowHL7Integration(p_AccountID INT, p_onOff BOOLEAN)
BEGIN
    UPDATE Account SET AllowInstallFlag = p_onOff WHERE intAccountId = p_AccountID;
END //

CREATE PROCEDURE SP_PELVELIN_Account_UpdatePrefUserConversionReport(p_AccountID INT, p_onOff BOOLEAN)
BEGIN
    UPDATE Account SET PrefConversionReportByUser = p_onOff WHERE intAccountId = p_AccountID;
END //

CREATE PROCEDURE SP_PELVELIN_Account_UpdatePrefConsentRequired(p_AccountID INT, p_onOff BOOLEAN)
BEGIN
    UPDATE Account SET prefConsentRequired = p_onOff WHERE intAccountId = p_AccountID;
END //

CREATE PROCEDURE SP_PELVELIN_Account_UpdateFreeMinutes(p_accountId INT, p_minutes INT)
BEGIN
    UPDATE Account SET FreeMinutes = p_minutes WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_UpdateAccountDefaultNumber(p_AccountID INT, p_SMSDefaultPhone VARCHAR(50), p_SMSMarketingPhone VARCHAR(50))
BEGIN
    UPDATE Account SET SMSDefaultPhone = p_SMSDefaultPhone, SMSMarketingPhone = p_SMSMarketingPhone WHERE intAccountId = p_AccountID;
END //

CREATE PROCEDURE SP_PELVELIN_Account_EdmEditorIntegrationUpdate(p_accountId INT, p_edmUserName VARCHAR(100),
    p_edmMagicWord VARCHAR(100), p_isEnabled BOOLEAN)
BEGIN
    UPDATE Account SET strEdmEditorUserName = p_edmUserName, strEdmEditorMagicWord = p_edmMagicWord, bitEdmEditorEnabled = p_isEnabled
    WHERE intAccountId = p_accountId;
    SELECT ROW_COUNT() AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_Account_RetrieveEMRType(p_accountId INT, OUT p_emrType INT)
BEGIN
    SELECT HL7MRSSystemType INTO p_emrType FROM Account WHERE intAccountId = p_accountId;
END //

-- The account preferences for the accounts in Account_Match.
CREATE PROCEDURE Account_SelectPreferences()
BEGIN
    SELECT a.intAccountId, a.strNameOfPractice, a.SMSDefaultPhone, a.HL7LeadCreationFlag, a.PrefHL7OverwriteData,
           a.PrefEmailCampaigns, a.PrefConfirmationEmail, a.PrefConfirmationSms, a.PrefReminderEmail, a.PrefReminderSms,
           a.PrefScheduledEmail, a.PrefScheduledSms, a.PrefRescheduledEmail, a.PrefRescheduledSms, a.PrefCancelEmail,
           a.PrefCancelSms, a.PrefFeedbackEmail, a.bitVerifyRecipientOfTexts, a.HL7MRSSystemType,
           a.intCampaign_EMR_NewLeadCheck, a.intCampaign_NewApptCheck, a.intCampaign_Twilio_NewLeadCheck,
           a.intCampaign_API_NewLeadCheck, a.intCampaign_Manual_NewLeadCheck, a.intCampaign_EMR_UpdateLeadCheck_HourInterval,
           a.intCampaign_API_UpdateLeadCheck_HourInterval, a.intCampaign_Manual_UpdateLeadCheck_HourInterval,
           a.intCampaign_ApptUpdate_HourInterval, a.bitCampaign_OkayToEmailAfterHours, a.bitCampaign_OkayToEmailWeekends,
           a.bitCampaign_OkayToTextAfterHours, a.bitCampaign_OkayToTextWeekends, a.bitCampaign_OkayToVoiceAfterHours,
           a.bitCampaign_OkayToVoiceWeekends, a.bitIsMi7Integrated, a.bitEdmEditorEnabled, a.strEdmEditorUserName,
           a.strEdmEditorMagicWord, a.bitSendAppointmentCancelationsForSurgeries, a.bitSendAppointmentReschedulesForSurgeries,
           a.bitSendAppointmentNotificationForSurgeries, a.IsSurgeryMail, a.bitCampaign_AlwaysIncludeOptOutLink, a.IsRescMgmt,
           tz.timediff AS TimeZoneDifference, a.IsAotuDialer, a.OnlineSchedulingEnabled
    FROM Account a
    JOIN Account_Match x ON x.intAccountId = a.intAccountId
    LEFT JOIN TimeZone tz ON tz.zoneID = a.intTimeZone
    ORDER BY a.intAccountId;
    DROP TEMPORARY TABLE Account_Match;
END //

CREATE PROCEDURE SP_PELVELIN_AccountPreferences_GET(p_accountId INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT intAccountId FROM Account WHERE intAccountId = p_accountId;
    CALL Account_SelectPreferences();
END //

CREATE PROCEDURE SP_PELVELIN_AccountPreferences_GetByEdm(p_edmName VARCHAR(100))
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE Account_Match AS SELECT intAccountId FROM Account WHERE strEdmEditorUserName = p_edmName;
    CALL Account_SelectPreferences();
END //

-- A NULL EDM user name or magic word (not sent) keeps the stored one. p_result: the accounts updated.
CREATE PROCEDURE SP_PELVELIN_AccountPreferences_Update(OUT p_result INT, p_accountId INT, p_alwaysCreateLead INT,
    p_alwaysOverwriteData BOOLEAN, p_commApptCancelEmail BOOLEAN, p_commApptCancelSms BOOLEAN, p_commApptConfirmEmail BOOLEAN,
    p_commApptConfirmSms BOOLEAN, p_commApptFeedbackEmail BOOLEAN, p_commApptReminderEmail BOOLEAN, p_commApptReminderSms BOOLEAN,
    p_commApptReschedEmail BOOLEAN, p_commApptReschedSms BOOLEAN, p_commApptInitialEmail BOOLEAN, p_commApptInitialSms BOOLEAN,
    p_cmpApptUpdateHourInterval INT, p_cmpNewLeadCheck_EMR INT, p_cmpUpdateLead_EMR INT, p_cmpNewLeadCheck_Manual INT,
    p_cmpUpdateLeadCheck_Manual INT, p_cmpNewApptCheck INT, p_cmpOkayToEmailAfterHours BOOLEAN, p_cmpOkayToEmailWeekends BOOLEAN,
    p_cmpOkayToTextAfterHours BOOLEAN, p_cmpOkayToTextWeekends BOOLEAN, p_cmpOkayToVoiceAfterHours BOOLEAN,
    p_cmpOkayToVoiceWeekends BOOLEAN, p_cmpNewLeadCheck_Twilio INT, p_cmpNewLeadCheck_Web INT, p_cmpUpdateLeadCheck_Web INT,
    p_emailCampaignsON BOOLEAN, p_alwaysIncludeOptOutLink BOOLEAN, p_emrTypeId INT, p_defaultPhone VARCHAR(50), p_isMi7 BOOLEAN,
    p_surgerySendApptCancels BOOLEAN, p_surgerySendApptConfirms BOOLEAN, p_surgerySendApptInitials BOOLEAN,
    p_surgerySendApptResched BOOLEAN, p_verifyRecipientOfTexts BOOLEAN, p_IsRescMgmt BOOLEAN, p_edmEditorEnabled BOOLEAN,
    p_isAutoDialer BOOLEAN, p_edmEditorUserName VARCHAR(100), p_edmEditorMagicWord VARCHAR(100))
BEGIN
    UPDATE Account SET HL7LeadCreationFlag = p_alwaysCreateLead, PrefHL7OverwriteData = p_alwaysOverwriteData,
        PrefCancelEmail = p_commApptCancelEmail, PrefCancelSms = p_commApptCancelSms,
        PrefConfirmationEmail = p_commApptConfirmEmail, PrefConfirmationSms = p_commApptConfirmSms,
        PrefFeedbackEmail = p_commApptFeedbackEmail, PrefReminderEmail = p_commApptReminderEmail,
        PrefReminderSms = p_commApptReminderSms, PrefRescheduledEmail = p_commApptReschedEmail,
        PrefRescheduledSms = p_commApptReschedSms, PrefScheduledEmail = p_commApptInitialEmail,
        PrefScheduledSms = p_commApptInitialSms, intCampaign_ApptUpdate_HourInterval = p_cmpApptUpdateHourInterval,
        intCampaign_EMR_NewLeadCheck = p_cmpNewLeadCheck_EMR, intCampaign_EMR_UpdateLeadCheck_HourInterval = p_cmpUpdateLead_EMR,
        intCampaign_Manual_NewLeadCheck = p_cmpNewLeadCheck_Manual,
        intCampaign_Manual_UpdateLeadCheck_HourInterval = p_cmpUpdateLeadCheck_Manual, intCampaign_NewApptCheck = p_cmpNewApptCheck,
        bitCampaign_OkayToEmailAfterHours = p_cmpOkayToEmailAfterHours, bitCampaign_OkayToEmailWeekends = p_cmpOkayToEmailWeekends,
        bitCampaign_OkayToTextAfterHours = p_cmpOkayToTextAfterHours, bitCampaign_OkayToTextWeekends = p_cmpOkayToTextWeekends,
        bitCampaign_OkayToVoiceAfterHours = p_cmpOkayToVoiceAfterHours, bitCampaign_OkayToVoiceWeekends = p_cmpOkayToVoiceWeekends,
        intCampaign_Twilio_NewLeadCheck = p_cmpNewLeadCheck_Twilio, intCampaign_API_NewLeadCheck = p_cmpNewLeadCheck_Web,
        intCampaign_API_UpdateLeadCheck_HourInterval = p_cmpUpdateLeadCheck_Web, PrefEmailCampaigns = p_emailCampaignsON,
        bitCampaign_AlwaysIncludeOptOutLink = p_alwaysIncludeOptOutLink, HL7MRSSystemType = p_emrTypeId,
        SMSDefaultPhone = p_defaultPhone, bitIsMi7Integrated = p_isMi7,
        bitSendAppointmentCancelationsForSurgeries = p_surgerySendApptCancels, IsSurgeryMail = p_surgerySendApptConfirms,
        bitSendAppointmentNotificationForSurgeries = p_surgerySendApptInitials,
        bitSendAppointmentReschedulesForSurgeries = p_surgerySendApptResched, bitVerifyRecipientOfTexts = p_verifyRecipientOfTexts,
        IsRescMgmt = p_IsRescMgmt, bitEdmEditorEnabled = p_edmEditorEnabled, IsAotuDialer = p_isAutoDialer,
        strEdmEditorUserName = IFNULL(p_edmEditorUserName, strEdmEditorUserName),
        strEdmEditorMagicWord = IFNULL(p_edmEditorMagicWord, strEdmEditorMagicWord)
    WHERE intAccountId = p_accountId;
    SET p_result = ROW_COUNT();
END //

-- The patient communication preferences of the account, one row each (AccountCommunicationPreference).
CREATE PROCEDURE SP_PELVELIN_AccountPreferences_Communications_Get(p_accountId INT)
BEGIN
    SELECT intAccountId, strNameOfPractice, 0 AS ParentId, PrefId, PrefName, PrefTypeId, PrefValue
    FROM AccountCommunicationPreference WHERE intAccountId = p_accountId ORDER BY PrefId;
END //

-- CREATE PROCEDURE SP_PELVELIN_AppointmentCommunicationPreferences_RetrieveByAccount: MariaDB names hold 64 characters, so it stands below under
-- its first 64, the name the stand-in calls for it.
CREATE PROCEDURE SP_PELVELIN_AppointmentCommunicationPreferences_RetrieveByAccoun(p_accountId INT)
BEGIN
    CALL SP_PELVELIN_AccountPreferences_Communications_Get(p_accountId);
END //

-- The general preferences row with the preferences kept on the account.
CREATE PROCEDURE SP_PELVELIN_Account_Preference_GET(p_AccountID INT)
BEGIN
    SELECT p.intPreferenceID, a.intAccountId, p.dtOfficeSTtime, p.dtOfficeEndTime, p.dtAllowLateTime, p.dtSaturdayFromTime,
           p.dtSaturdayToTime, p.dtSundayFromTime, p.dtSundayToTime, p.intNotifyTime, p.intNotifyTimeType, p.intWeekType,
           p.IsNotifyEmail, p.IsNotifySMS, p.strMobileNo, p.intCarrier, p.IsSpanishMail, p.IsSendPostConsultSurvey,
           p.boolHL7EmailNotifications, p.boolHL7SMSNotifications,
           EXISTS (SELECT 1 FROM Campaign c WHERE c.AccountId = a.intAccountId) AS IsCampaignAdded,
           a.IsPasswordRequired, a.LeadPassword, p.IsPasswordSetupWizard, p.SetupWizardPassword, p.strNotifyMail,
           p.strSendMailSubject, p.strSendMailBcc, a.IsSurgeryMail, a.bitIsMi7Integrated,
           a.bitSendAppointmentNotificationForSurgeries, a.bitSendAppointmentReschedulesForSurgeries,
           a.bitSendAppointmentCancelationsForSurgeries, a.IsRescMgmt, a.prefConsentRequired, a.EMRIntegrationsPassword,
           a.PrefConversionReportByUser, p.IsPasswordLeadExport, p.LeadExportPassword, p.IsPasswordStaffLocation,
           p.StaffLocationPassword, p.IsPasswordPatientComms, p.PatientCommsPassword
    FROM Account a LEFT JOIN AccountPreference p ON p.intAccountID = a.intAccountId
    WHERE a.intAccountId = p_AccountID;
END //

-- Adds or edits the account's general preferences; p_RetVal is their id.
CREATE PROCEDURE SP_PELVELIN_Account_Preference_ADD_EDIT(p_PreferenceID INT, p_AccountID INT, p_dtOfficeSTtime VARCHAR(20),
    p_dtOfficeEndTime VARCHAR(20), p_dtAllowLateTime VARCHAR(20), p_dtSaturdayFromTime VARCHAR(20), p_dtSaturdayToTime VARCHAR(20),
    p_dtSundayFromTime VARCHAR(20), p_dtSundayToTime VARCHAR(20), p_intNotifyTime INT, p_intNotifyTimeType INT, p_intWeekType INT,
    p_IsNotifyEmail BOOLEAN, p_IsNotifySMS BOOLEAN, p_strMobileNo VARCHAR(50), p_IsSpanishMail BOOLEAN, p_IsSendPostConsult BOOLEAN,
    p_IsPasswordRequired BOOLEAN, p_LeadPassword VARCHAR(100), p_IsPasswordSetupWizard BOOLEAN, p_SetupWizardPassword VARCHAR(100),
    p_strNotifyMail VARCHAR(200), p_strSendMailSubject VARCHAR(200), p_strSendMailBcc VARCHAR(200), p_IsSurgeryMail BOOLEAN,
    p_IsRescMgmt BOOLEAN, p_RequireConsent BOOLEAN, p_EMRIntegrationsPassword VARCHAR(100), p_IsPasswordLeadExport BOOLEAN,
    p_LeadExportPassword VARCHAR(100), p_IsPasswordStaffLocation BOOLEAN, p_StaffLocationPassword VARCHAR(100),
    p_IsPasswordPatientComms BOOLEAN, p_PatientCommsPassword VARCHAR(100), OUT p_RetVal INT)
BEGIN
    IF IFNULL(p_PreferenceID, 0) = 0 THEN
        INSERT INTO AccountPreference (intAccountID) VALUES (p_AccountID) ON DUPLICATE KEY UPDATE intAccountID = intAccountID;
    END IF;
    UPDATE AccountPreference SET dtOfficeSTtime = p_dtOfficeSTtime, dtOfficeEndTime = p_dtOfficeEndTime,
        dtAllowLateTime = p_dtAllowLateTime, dtSaturdayFromTime = p_dtSaturdayFromTime, dtSaturdayToTime = p_dtSaturdayToTime,
        dtSundayFromTime = p_dtSundayFromTime, dtSundayToTime = p_dtSundayToTime, intNotifyTime = p_intNotifyTime,
        intNotifyTimeType = p_intNotifyTimeType, intWeekType = p_intWeekType, IsNotifyEmail = p_IsNotifyEmail,
        IsNotifySMS = p_IsNotifySMS, strMobileNo = p_strMobileNo, IsSpanishMail = p_IsSpanishMail,
        IsSendPostConsultSurvey = p_IsSendPostConsult, IsPasswordSetupWizard = p_IsPasswordSetupWizard,
        SetupWizardPassword = p_SetupWizardPassword, strNotifyMail = p_strNotifyMail, strSendMailSubject = p_strSendMailSubject,
        strSendMailBcc = p_strSendMailBcc, IsPasswordLeadExport = p_IsPasswordLeadExport, LeadExportPassword = p_LeadExportPassword,
        IsPasswordStaffLocation = p_IsPasswordStaffLocation, StaffLocationPassword = p_StaffLocationPassword,
        IsPasswordPatientComms = p_IsPasswordPatientComms, PatientCommsPassword = p_PatientCommsPassword
    WHERE intAccountID = p_AccountID AND (IFNULL(p_PreferenceID, 0) = 0 OR intPreferenceID = p_PreferenceID);
    UPDATE Account SET IsPasswordRequired = p_IsPasswordRequired, LeadPassword = p_LeadPassword, IsSurgeryMail = p_IsSurgeryMail,
        IsRescMgmt = p_IsRescMgmt, prefConsentRequired = p_RequireConsent, EMRIntegrationsPassword = p_EMRIntegrationsPassword
    WHERE intAccountId = p_AccountID;
    SELECT intPreferenceID INTO p_RetVal FROM AccountPreference WHERE intAccountID = p_AccountID;
END //

-- An account's texting (Twilio) settings.
CREATE PROCEDURE Account_SelectTwilio(p_accountId INT, p_accountSid VARCHAR(100))
BEGIN
    SELECT intAccountId, strNameOfPractice, intStatus, dtCreateDate, strSID, strFriendlyName, strType, strAuthToken,
           SMSDefaultPhone, MaxTwilioNumber
    FROM Account WHERE intAccountId = p_accountId OR strSID = p_accountSid;
END //

CREATE PROCEDURE SP_PELVELIN_Twilio_Account_Info_By_AcctId_GET(p_accountId INT)
BEGIN
    CALL Account_SelectTwilio(p_accountId, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_Twilio_Account_Info_By_AcctSid_GET(p_accountSid VARCHAR(100))
BEGIN
    CALL Account_SelectTwilio(NULL, p_accountSid);
END //

-- ServerTimeDiff: the database server's hours from UTC.
CREATE PROCEDURE SP_PELVELIN_Account_TimeZone_Info_Get(p_accountId INT)
BEGIN
    SELECT a.intAccountId, a.strNameOfPractice, a.intStatus, a.intTimeZone, tz.StandardName AS `Standard Name`, tz.TimeZoneAbb,
           tz.timediff, TIMESTAMPDIFF(MINUTE, UTC_TIMESTAMP(), NOW()) / 60 AS ServerTimeDiff, a.dtCreateDate
    FROM Account a LEFT JOIN TimeZone tz ON tz.zoneID = a.intTimeZone
    WHERE a.intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_TimeZone_ById(p_timeZoneId INT)
BEGIN
    SELECT zoneID, timezone, TimeZoneAbb, timediff, StandardName FROM TimeZone WHERE zoneID = p_timeZoneId;
END //

CREATE PROCEDURE SP_PELVELIN_TimeZone_ByAbbr(p_abbr VARCHAR(10))
BEGIN
    SELECT zoneID, timezone, TimeZoneAbb, timediff, StandardName FROM TimeZone WHERE TimeZoneAbb = p_abbr ORDER BY zoneID LIMIT 1;
END //

-- SP_PELVELIN_States_GET_Id, which the location provider calls too, is in db/Location.sql.

-- The account's leads by stage, posted between p_start and p_end: lead status 1 new, 2 contacted
-- (follow-up), 3 and 4 scheduled, 6 not qualified; consult status 1 consulted, 2 procedure done.
CREATE PROCEDURE SP_PELVELIN_AccountFunnel_Retrieve(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    SELECT p_accountId AS AccountId,
           CAST(IFNULL(SUM(intLeadStatus = 1), 0) AS INT) AS NewCount,
           CAST(IFNULL(SUM(intLeadStatus = 2), 0) AS INT) AS FollowUpCount,
           CAST(IFNULL(SUM(intLeadStatus IN (3, 4)), 0) AS INT) AS ScheduledCount,
           CAST(IFNULL(SUM(intConsultStatus IN (1, 2)), 0) AS INT) AS ConsultedCount,
           CAST(IFNULL(SUM(intConsultStatus = 2), 0) AS INT) AS ProcedureCount,
           CAST(IFNULL(SUM(intLeadStatus = 6), 0) AS INT) AS NotQualifiedCount
    FROM Lead
    WHERE intAccountId = p_accountId AND dtLeadPosted BETWEEN IFNULL(p_start, '1000-01-01') AND IFNULL(p_end, '9999-12-31');
END //

CREATE PROCEDURE SP_PELVELIN_FeedbackCountAvg(p_AccountID INT)
BEGIN
    SELECT p_AccountID AS AccountId, CAST(COUNT(*) AS INT) AS FeedbackCount, AVG(fltRating) AS AvgRating
    FROM Feedback WHERE intAccountId = p_AccountID;
END //

-- Custom messages
CREATE PROCEDURE SP_PELVELIN_AccountCustomMessage_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT Id, AccountId, LocationId, DoctorId, TypeId, Path, TextMessage FROM AccountCustomMessage
    WHERE AccountId = p_accountId ORDER BY TypeId, Id;
END //

CREATE PROCEDURE SP_PELVELIN_AccountCustomMessage_RetrieveById(p_id INT)
BEGIN
    SELECT Id, AccountId, LocationId, DoctorId, TypeId, Path, TextMessage FROM AccountCustomMessage WHERE Id = p_id;
END //

-- Every message of the type on the account; the caller picks the best fit for the location and doctor.
CREATE PROCEDURE SP_PELVELIN_Account_CustomMessage_RetrieveByDetails(p_accountId INT, p_typeId INT, p_locationId INT, p_doctorId INT)
BEGIN
    SELECT Id, AccountId, LocationId, DoctorId, TypeId, Path, TextMessage FROM AccountCustomMessage
    WHERE AccountId = p_accountId AND TypeId = p_typeId ORDER BY Id;
END //

-- Adds (p_id 0) or edits a message; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_AccountCustomMessage_AddEdit(OUT p_result INT, p_id INT, p_accountID INT, p_typeId INT, p_doctorId INT,
    p_locationId INT, p_path VARCHAR(500), p_textMessage TEXT)
BEGIN
    IF IFNULL(p_id, 0) = 0 THEN
        INSERT INTO AccountCustomMessage (AccountId, TypeId, DoctorId, LocationId, Path, TextMessage)
        VALUES (p_accountID, p_typeId, IFNULL(p_doctorId, 0), IFNULL(p_locationId, 0), p_path, p_textMessage);
        SET p_result = LAST_INSERT_ID();
    ELSE
        UPDATE AccountCustomMessage SET AccountId = p_accountID, TypeId = p_typeId, DoctorId = IFNULL(p_doctorId, 0),
            LocationId = IFNULL(p_locationId, 0), Path = p_path, TextMessage = p_textMessage
        WHERE Id = p_id;
        SET p_result = IF(ROW_COUNT() > 0, p_id, 0);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_AccountCustomMessage_Delete(OUT p_result INT, p_id INT)
BEGIN
    DELETE FROM AccountCustomMessage WHERE Id = p_id;
    SET p_result = ROW_COUNT();
END //

CREATE PROCEDURE SP_PELVELIN_SpamListRetrieve()
BEGIN
    SELECT strSpamWord FROM SpamWord ORDER BY strSpamWord;
END //

CREATE PROCEDURE SP_PELVELIN_HL7_IsOnIgnoreList(p_accountId INT, p_hl7Id VARCHAR(100))
BEGIN
    SELECT intAccountId, HL7Id FROM HL7IgnoreList WHERE intAccountId = p_accountId AND HL7Id = p_hl7Id;
END //

CREATE PROCEDURE SP_PELVELIN_LegacyScheduler_Post()
BEGIN
    INSERT INTO LegacySchedulerPost (dtPosted) VALUES (NOW());
END //

CREATE PROCEDURE SP_PELVELIN_LegacyScheduler_LastPost()
BEGIN
    SELECT MAX(dtPosted) AS Result FROM LegacySchedulerPost HAVING MAX(dtPosted) IS NOT NULL;
END //

-- Account leads: prospective practices with their contact (the account's first member) and the
-- calls and emails made to them.
CREATE PROCEDURE Account_SelectLeads(p_accountId INT, p_limit INT, p_offset INT)
BEGIN
    SELECT a.intAccountId, a.strNameOfPractice, a.strAddress, a.strCity, a.intState, s.strStateName AS StateName, a.intStatus,
           a.intRating, a.intTimeZone, tz.timezone AS TimeZoneName, a.intPracticeField, a.PrimaryAcc, a.SecondaryAcc,
           a.strWebsite, a.SchedulingSystemID, a.PM_EMR, a.intLeadType, a.MonthlyFeeQuote, a.SetupFeeQuote,
           a.dtCreateDate AS CreateDate, m.intContactID AS ContactId, CONCAT_WS(' ', m.strFirstName, m.strLastName) AS ContactName,
           CAST((SELECT COUNT(*) FROM AccountLeadActivity c WHERE c.intAccountId = a.intAccountId AND c.TypeId = 1) AS INT) AS NumOfCalls,
           CAST((SELECT COUNT(*) FROM AccountLeadActivity c WHERE c.intAccountId = a.intAccountId AND c.TypeId = 2) AS INT) AS NumOfEmails,
           (SELECT MAX(c.dtCreateDate) FROM AccountLeadActivity c WHERE c.intAccountId = a.intAccountId) AS LastContact
    FROM Account a
    LEFT JOIN State s ON s.intStateId = a.intState
    LEFT JOIN TimeZone tz ON tz.zoneID = a.intTimeZone
    LEFT JOIN Member m ON m.intContactID = (SELECT MIN(intContactID) FROM Member WHERE intAccountID = a.intAccountId)
    WHERE a.IsLead AND (p_accountId IS NULL OR a.intAccountId = p_accountId)
    ORDER BY a.dtCreateDate, a.intAccountId
    LIMIT p_limit OFFSET p_offset;
END //

-- Pages count from 0.
CREATE PROCEDURE SP_PELVELIN_AccountLeadRetrieve(p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    SELECT COUNT(*) INTO p_totalCount FROM Account WHERE IsLead;
    CALL Account_SelectLeads(NULL, IFNULL(p_pageSize, 0), GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0));
END //

CREATE PROCEDURE SP_PELVELIN_AccountLeadRetrieveById(p_accountId INT)
BEGIN
    CALL Account_SelectLeads(p_accountId, 1, 0);
END //

-- Activating a lead makes it an account with the new status, recording who activated it.
CREATE PROCEDURE SP_PELVELIN_AccountLead_Activate(p_accountId INT, p_userId INT, p_newStatus INT, OUT p_result INT)
BEGIN
    UPDATE Account SET intStatus = p_newStatus, IsLead = 0, intActivatedBy = p_userId, dtActivated = NOW()
    WHERE intAccountId = p_accountId AND IsLead;
    SET p_result = ROW_COUNT();
END //

CREATE PROCEDURE SP_PELVELIN_AccountLead_UpdateStatus(p_accountId INT, p_newStatus INT, OUT p_result INT)
BEGIN
    UPDATE Account SET intStatus = p_newStatus WHERE intAccountId = p_accountId AND IsLead;
    SET p_result = ROW_COUNT();
END //

-- Light-box templates: p_result is the template's id.
CREATE PROCEDURE SP_PELVELIN_AccountLightBoxTemplate_AddEdit(p_TemplateId INT, p_AccountID VARCHAR(20), p_TemplateName VARCHAR(200),
    p_TemplateBody TEXT, p_IsActive BOOLEAN, p_CreatedUpdateBy INT, p_FeedbackturnedOff BOOLEAN, p_NoActiveCampaigns BOOLEAN,
    p_NoCallTrackingNumbers BOOLEAN, p_AllActiveAccounts BOOLEAN, OUT p_result INT)
BEGIN
    IF IFNULL(p_TemplateId, 0) = 0 THEN
        INSERT INTO AccountLightBoxTemplate (AccountID) VALUES (p_AccountID);
        SET p_result = LAST_INSERT_ID();
    ELSE
        SET p_result = (SELECT TemplateId FROM AccountLightBoxTemplate WHERE TemplateId = p_TemplateId);
    END IF;
    UPDATE AccountLightBoxTemplate SET AccountID = p_AccountID, TemplateName = p_TemplateName, TemplateBody = p_TemplateBody,
        IsActive = p_IsActive, CreatedUpdateBy = p_CreatedUpdateBy, FeedbackturnedOff = p_FeedbackturnedOff,
        NoActiveCampaigns = p_NoActiveCampaigns, NoCallTrackingNumbers = p_NoCallTrackingNumbers,
        AllActiveAccounts = p_AllActiveAccounts, dtUpdated = NOW()
    WHERE TemplateId = p_result;
    SET p_result = IFNULL(p_result, 0);
END //

-- The account's templates; a template id or an active flag (1 active, 2 inactive) not sent doesn't filter.
CREATE PROCEDURE SP_PELVELIN_AccountLightBoxTemplate_GET(p_AccountID INT, p_TemplateId INT, p_ActiveFlag INT)
BEGIN
    SELECT TemplateId, AccountID, TemplateName, TemplateBody, IsActive, FeedbackturnedOff, NoActiveCampaigns,
           NoCallTrackingNumbers, AllActiveAccounts
    FROM AccountLightBoxTemplate
    WHERE AccountID = p_AccountID AND (p_TemplateId IS NULL OR TemplateId = p_TemplateId)
      AND (p_ActiveFlag IS NULL OR IsActive = (p_ActiveFlag = 1))
    ORDER BY TemplateId;
END //

CREATE PROCEDURE SP_PELVELIN_AccountLightBoxTemplate_ContactFlagUpdate(p_ContactID INT, p_UpdateFlag INT)
BEGIN
    INSERT INTO AccountLightBoxTemplateContactFlag (intContactID, UpdateFlag) VALUES (p_ContactID, p_UpdateFlag)
    ON DUPLICATE KEY UPDATE UpdateFlag = p_UpdateFlag;
END //

-- Appointment notification template
CREATE PROCEDURE SP_PELVELIN_Account_Info_ApptNotificationTemplate_Update(p_AccountID INT, p_ApptNotificationTemplate TEXT,
    p_ApptNotificationTemplateActive BOOLEAN)
BEGIN
    UPDATE Account SET ApptNotificationTemplate = p_ApptNotificationTemplate, ApptNotificationTemplateActive = p_ApptNotificationTemplateActive
    WHERE intAccountId = p_AccountID;
END //

CREATE PROCEDURE SP_PELVELIN_Account_Info_ApptNotificationTemplate_Get(p_AccountID INT)
BEGIN
    SELECT intAccountId, ApptNotificationTemplate, ApptNotificationTemplateActive FROM Account WHERE intAccountId = p_AccountID;
END //

-- Review automation
CREATE PROCEDURE SP_PELVELIN_ReviewSetup1_Save(p_AccountID INT, p_PrefFeedBack BOOLEAN, p_AccountResources INT)
BEGIN
    UPDATE Account SET PrefFeedbackEmail = p_PrefFeedBack, AccountResources = p_AccountResources WHERE intAccountId = p_AccountID;
END //

CREATE PROCEDURE SP_PELVELIN_ReviewSetup1_Get(p_AccountID INT)
BEGIN
    SELECT PrefFeedbackEmail, AccountResources FROM Account WHERE intAccountId = p_AccountID;
END //

CREATE PROCEDURE SP_PELVELIN_ReviewSetup2_1_Save(p_intAccountID INT, p_ReviewSystemStatus BOOLEAN, p_SendRule INT, p_RuleRating INT,
    p_FeedBackProcess INT, p_IsPublic BOOLEAN, p_CreateUpdateBy INT, p_DocotrID INT, p_FeedbackMailFrom VARCHAR(200),
    p_CustomUrl VARCHAR(500), p_DisplayMail VARCHAR(200), p_RatingType INT, p_FeedbackTitle VARCHAR(200),
    p_DescriptionMeta VARCHAR(500), p_KeywordsMeta VARCHAR(500), p_OverwriteName VARCHAR(200), p_ActiveOverwriteName BOOLEAN)
BEGIN
    INSERT INTO FeedbackRule (intAccountID, intContactID) VALUES (p_intAccountID, IFNULL(p_DocotrID, 0))
    ON DUPLICATE KEY UPDATE intContactID = intContactID;
    UPDATE FeedbackRule SET ReviewSystemStatus = p_ReviewSystemStatus, SendRule = p_SendRule, RuleRating = p_RuleRating,
        FeedBackProcess = p_FeedBackProcess, IsPublic = p_IsPublic, CreateUpdateBy = p_CreateUpdateBy,
        FeedbackMailFrom = p_FeedbackMailFrom, CustomUrl = p_CustomUrl, DisplayMail = p_DisplayMail, RatingType = p_RatingType,
        FeedbackTitle = p_FeedbackTitle, DescriptionMeta = p_DescriptionMeta, KeywordsMeta = p_KeywordsMeta,
        OverwriteName = p_OverwriteName, ActiveOverwriteName = p_ActiveOverwriteName
    WHERE intAccountID = p_intAccountID AND intContactID = IFNULL(p_DocotrID, 0);
END //

-- p_ReviewSites: the site ids, comma-separated; p_reviewSiteOrder: their order, in the same places
-- (their place in the list when not given).
CREATE PROCEDURE SP_PELVELIN_ReviewSetup2_23_Save(p_intAccountID INT, p_ReviewSites VARCHAR(1000), p_SiteType INT, p_DocotrID INT,
    p_reviewSiteOrder VARCHAR(1000))
BEGIN
    DELETE FROM AccountReviewSite WHERE intAccountID = p_intAccountID AND intContactID = IFNULL(p_DocotrID, 0) AND SiteType = p_SiteType;
    INSERT INTO AccountReviewSite (intAccountID, intContactID, SiteType, SiteID, OrderID)
    SELECT p_intAccountID, IFNULL(p_DocotrID, 0), p_SiteType, CAST(j.v AS INT),
           IF(IFNULL(p_reviewSiteOrder, '') = '', j.pos, CAST(SUBSTRING_INDEX(SUBSTRING_INDEX(p_reviewSiteOrder, ',', j.pos), ',', -1) AS INT))
    FROM JSON_TABLE(CONCAT('["', REPLACE(IFNULL(p_ReviewSites, ''), ',', '","'), '"]'), '$[*]'
        COLUMNS (pos FOR ORDINALITY, v VARCHAR(20) PATH '$')) j
    WHERE TRIM(j.v) <> '';
END //

-- TemplateType 2: the external-only and internal emails and their active flags; otherwise the happy and
-- unhappy templates and their overwrite flags.
CREATE PROCEDURE SP_PELVELIN_ReviewSetup2_4_Save(p_intAccountID INT, p_MailTemplate1 TEXT, p_MailTemplate2 TEXT, p_CreateUpdateBy INT,
    p_DocotrID INT, p_TemplateType INT, p_OverWriteHappy BOOLEAN, p_OverWriteUnHappy BOOLEAN, p_IsActiveExternalEmail BOOLEAN,
    p_IsActiveInternalEmail BOOLEAN)
BEGIN
    INSERT INTO FeedbackRule (intAccountID, intContactID) VALUES (p_intAccountID, IFNULL(p_DocotrID, 0))
    ON DUPLICATE KEY UPDATE intContactID = intContactID;
    UPDATE FeedbackRule SET
        MailTemplate1 = IF(p_TemplateType = 2, MailTemplate1, p_MailTemplate1),
        MailTemplate2 = IF(p_TemplateType = 2, MailTemplate2, p_MailTemplate2),
        ExternalOnlyEmail = IF(p_TemplateType = 2, p_MailTemplate1, ExternalOnlyEmail),
        InternalEmail = IF(p_TemplateType = 2, p_MailTemplate2, InternalEmail),
        IsHappyMailOverWrite = IF(p_TemplateType = 2, IsHappyMailOverWrite, p_OverWriteHappy),
        IsUnHappyMailOverWrite = IF(p_TemplateType = 2, IsUnHappyMailOverWrite, p_OverWriteUnHappy),
        IsActiveExternalEmail = IF(p_TemplateType = 2, p_IsActiveExternalEmail, IsActiveExternalEmail),
        IsActiveInternalEmail = IF(p_TemplateType = 2, p_IsActiveInternalEmail, IsActiveInternalEmail),
        CreateUpdateBy = p_CreateUpdateBy
    WHERE intAccountID = p_intAccountID AND intContactID = IFNULL(p_DocotrID, 0);
END //

CREATE PROCEDURE SP_PELVELIN_ReviewSetup2_5_Save(p_intAccountID INT, p_FeedbackSignature TEXT, p_ContactusURL VARCHAR(500),
    p_CreateUpdateBy INT, p_DocotrID INT, p_FeedbackURL VARCHAR(500))
BEGIN
    INSERT INTO FeedbackRule (intAccountID, intContactID) VALUES (p_intAccountID, IFNULL(p_DocotrID, 0))
    ON DUPLICATE KEY UPDATE intContactID = intContactID;
    UPDATE FeedbackRule SET FeedbackSignature = p_FeedbackSignature, ContactusURL = p_ContactusURL,
        CreateUpdateBy = p_CreateUpdateBy, FeedbackURL = p_FeedbackURL
    WHERE intAccountID = p_intAccountID AND intContactID = IFNULL(p_DocotrID, 0);
END //

-- Splits 'id:value,id:value' (or 'id,id') into Account_Pair.
CREATE PROCEDURE Account_SplitPairs(p_list VARCHAR(2000))
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE Account_Pair AS
        SELECT CAST(SUBSTRING_INDEX(j.v, ':', 1) AS INT) AS ItemId,
               IF(LOCATE(':', j.v) > 0, CAST(SUBSTRING_INDEX(j.v, ':', -1) AS INT), NULL) AS Val
        FROM JSON_TABLE(CONCAT('["', REPLACE(IFNULL(p_list, ''), ',', '","'), '"]'), '$[*]' COLUMNS (v VARCHAR(50) PATH '$')) j
        WHERE TRIM(j.v) <> '';
END //

-- The send-day preferences: p_procString 'procedureId:days,...', p_apptTypeString 'typeId,...',
-- p_apptDaysString 'typeId:days,...', p_apptMonthsString 'typeId:months,...'; each list replaces the saved one.
CREATE PROCEDURE SP_PELVELIN_ReviewSetup2_6_Save(p_intAccountID INT, p_DocotrID INT, p_DaysPref INT, p_CreateUpdateBy INT,
    p_procString VARCHAR(2000), p_apptTypeString VARCHAR(2000), p_apptDaysString VARCHAR(2000), p_apptMonthsString VARCHAR(2000),
    p_TextDaysPref INT)
BEGIN
    DECLARE v_contact INT DEFAULT IFNULL(p_DocotrID, 0);
    CALL Account_SplitPairs(p_procString);
    DELETE FROM FeedbackProcDayPref WHERE intAccountID = p_intAccountID AND intContactID = v_contact;
    INSERT INTO FeedbackProcDayPref SELECT p_intAccountID, v_contact, ItemId, Val FROM Account_Pair;
    CALL Account_SplitPairs(p_apptTypeString);
    DELETE FROM FeedbackApptTypePref WHERE intAccountID = p_intAccountID AND intContactID = v_contact;
    INSERT INTO FeedbackApptTypePref SELECT p_intAccountID, v_contact, ItemId FROM Account_Pair;
    CALL Account_SplitPairs(p_apptDaysString);
    DELETE FROM FeedbackApptTypeDaysPref WHERE intAccountID = p_intAccountID AND intContactID = v_contact;
    INSERT INTO FeedbackApptTypeDaysPref SELECT p_intAccountID, v_contact, ItemId, Val FROM Account_Pair;
    CALL Account_SplitPairs(p_apptMonthsString);
    DELETE FROM FeedbackApptTypeMonthsPref WHERE intAccountID = p_intAccountID AND intContactID = v_contact;
    INSERT INTO FeedbackApptTypeMonthsPref SELECT p_intAccountID, v_contact, ItemId, Val FROM Account_Pair;
    DROP TEMPORARY TABLE Account_Pair;
    INSERT INTO FeedbackRule (intAccountID, intContactID) VALUES (p_intAccountID, v_contact)
    ON DUPLICATE KEY UPDATE intContactID = intContactID;
    UPDATE FeedbackRule SET DaysPref = p_DaysPref, TextDaysPref = p_TextDaysPref, CreateUpdateBy = p_CreateUpdateBy
    WHERE intAccountID = p_intAccountID AND intContactID = v_contact;
END //

CREATE PROCEDURE SP_PELVELIN_ReviewSetup2_7_Save(p_intAccountID INT, p_DocotrID INT, p_TextMessage TEXT, p_TextMessageActive BOOLEAN)
BEGIN
    INSERT INTO FeedbackRule (intAccountID, intContactID) VALUES (p_intAccountID, IFNULL(p_DocotrID, 0))
    ON DUPLICATE KEY UPDATE intContactID = intContactID;
    UPDATE FeedbackRule SET TextMessage = p_TextMessage, TextMessageActive = p_TextMessageActive
    WHERE intAccountID = p_intAccountID AND intContactID = IFNULL(p_DocotrID, 0);
END //

CREATE PROCEDURE SP_PELVELIN_Account_FeedbackRule_Get(p_intAccountID INT)
BEGIN
    SELECT a.intAccountId AS intAccountID, a.strNameOfPractice, a.strCity, f.SendRule, f.RuleRating, f.MailTemplate1, f.MailTemplate2,
           f.ReviewSystemStatus, f.FeedBackProcess, f.CustomUrl, f.IsPublic, f.FeedbackMailFrom, f.ExternalOnlyEmail, f.InternalEmail,
           f.IsHappyMailOverWrite, f.IsUnHappyMailOverWrite, f.CustomURLLink, f.FeedbackSignature, f.ContactusURL,
           f.ReviewImageName, f.FeedbackLogoName, f.DisplayMail, f.RatingType, f.DaysPref, f.FeedbackTitle, f.DescriptionMeta,
           f.KeywordsMeta, f.FeedbackURL, f.IsActiveExternalEmail, f.IsActiveInternalEmail, f.OverwriteName, f.TextDaysPref,
           f.ActiveOverwriteName, f.TextMessage, f.TextMessageActive
    FROM Account a LEFT JOIN FeedbackRule f ON f.intAccountID = a.intAccountId AND f.intContactID = 0
    WHERE a.intAccountId = p_intAccountID;
END //

-- The account's doctors (members of contact type 1) with their feedback rules.
CREATE PROCEDURE SP_PELVELIN_Account_Doctors_GET(p_intAccountID INT)
BEGIN
    SELECT m.intAccountID AS intAccountId, m.intContactID AS intDoctorID, m.strFirstName AS strDoctorFirstName,
           m.strLastName AS strDoctorLastName, f.ReviewSystemStatus AS OnUniqueFeedback, f.FeedBackProcess, f.IsPublic
    FROM Member m LEFT JOIN FeedbackRule f ON f.intAccountID = m.intAccountID AND f.intContactID = m.intContactID
    WHERE m.intAccountID = p_intAccountID AND m.intContactType = 1
    ORDER BY m.intContactID;
END //

CREATE PROCEDURE SP_PELVELIN_Account_Contact_Details_GET(p_intAccountID INT, p_intContactID INT)
BEGIN
    SELECT m.intContactID, m.strFirstName AS strDoctorFirstName, m.strLastName AS strDoctorLastName, f.SendRule, f.RuleRating, f.MailTemplate1 AS HappyMailTemplate,
           f.MailTemplate2 AS UnHappyMailTemplate, f.ReviewSystemStatus AS OnUniqueFeedback, f.FeedBackProcess, f.IsPublic,
           f.FeedbackMailFrom, f.ExternalOnlyEmail, f.InternalEmail, f.IsHappyMailOverWrite, f.IsUnHappyMailOverWrite,
           f.CustomURLLink, f.FeedbackSignature, f.ContactusURL, f.ReviewImageName, f.FeedbackLogoName, f.DisplayMail,
           f.RatingType, f.DaysPref, f.FeedbackTitle, f.DescriptionMeta, f.KeywordsMeta, f.FeedbackURL, f.IsActiveExternalEmail,
           f.IsActiveInternalEmail, f.OverwriteName, f.TextDaysPref, f.ActiveOverwriteName, f.TextMessage, f.TextMessageActive
    FROM Member m
    JOIN Account a ON a.intAccountId = m.intAccountID
    LEFT JOIN FeedbackRule f ON f.intAccountID = m.intAccountID AND f.intContactID = m.intContactID
    WHERE m.intAccountID = p_intAccountID AND m.intContactID = p_intContactID;
END //

-- p_ReviewType 2: p_EntityID is a doctor (member); otherwise it is an account.
CREATE PROCEDURE SP_PELVELIN_GET_Reviews_Url(p_EntityID INT, p_ReviewType INT)
BEGIN
    SELECT f.CustomUrl, a.strCity AS CityName, p_ReviewType AS ReviewType, p_EntityID AS EntityID
    FROM FeedbackRule f JOIN Account a ON a.intAccountId = f.intAccountID
    WHERE IF(p_ReviewType = 2, f.intContactID = p_EntityID, f.intAccountID = p_EntityID AND f.intContactID = 0);
END //

CREATE PROCEDURE Account_SelectReviewSites(p_accountId INT, p_contactId INT, p_siteType INT)
BEGIN
    SELECT s.SiteID, s.SiteName, s.SiteDescription, s.Logo, s.TrackOwnReview,
           CAST(ROW_NUMBER() OVER (ORDER BY r.OrderID, r.SiteID) AS INT) AS SlNo, r.OrderID, r.intContactID,
           r.SiteType AS ReviewOption, s.SiteLink
    FROM AccountReviewSite r JOIN ReviewSite s ON s.SiteID = r.SiteID
    WHERE (p_accountId IS NULL OR r.intAccountID = p_accountId) AND r.intContactID = p_contactId AND r.SiteType = p_siteType
    ORDER BY r.OrderID, r.SiteID;
END //

CREATE PROCEDURE SP_PELVELIN_Account_ReviewSite_Get(p_intAccountID INT, p_SiteType INT)
BEGIN
    CALL Account_SelectReviewSites(p_intAccountID, 0, p_SiteType);
END //

CREATE PROCEDURE SP_PELVELIN_Doctor_ReviewSite_Get(p_intContactID INT, p_SiteType INT)
BEGIN
    CALL Account_SelectReviewSites(NULL, p_intContactID, p_SiteType);
END //

CREATE PROCEDURE Account_SelectProcDayPref(p_AccountID INT, p_ContactID INT)
BEGIN
    SELECT d.intProcedureID, p.strProcedureName AS STRProcedureName, d.DaysPref
    FROM FeedbackProcDayPref d LEFT JOIN Procedures p ON p.intProcedureID = d.intProcedureID
    WHERE d.intAccountID = p_AccountID AND d.intContactID = p_ContactID ORDER BY d.intProcedureID;
END //

CREATE PROCEDURE SP_PELVELIN_Account_FeedbackProcDayPref_Get(p_AccountID INT)
BEGIN
    CALL Account_SelectProcDayPref(p_AccountID, 0);
END //

CREATE PROCEDURE SP_PELVELIN_Account_ContactProcDayPref_Get(p_AccountID INT, p_ContactID INT)
BEGIN
    CALL Account_SelectProcDayPref(p_AccountID, p_ContactID);
END //

CREATE PROCEDURE SP_Account_FeedbackApptTypePref_Get(p_AccountID INT)
BEGIN
    SELECT ApptTypeId FROM FeedbackApptTypePref WHERE intAccountID = p_AccountID AND intContactID = 0 ORDER BY ApptTypeId;
END //

CREATE PROCEDURE SP_Account_ContactApptTypePref_Get(p_ContactID INT)
BEGIN
    SELECT ApptTypeId FROM FeedbackApptTypePref WHERE intContactID = p_ContactID ORDER BY ApptTypeId;
END //

CREATE PROCEDURE SP_Account_FeedbackApptTypeDaysPref_Get(p_AccountID INT)
BEGIN
    SELECT ApptTypeId, DaysPref FROM FeedbackApptTypeDaysPref WHERE intAccountID = p_AccountID AND intContactID = 0 ORDER BY ApptTypeId;
END //

CREATE PROCEDURE SP_Account_ContactApptTypeDaysPref_Get(p_ContactID INT)
BEGIN
    SELECT ApptTypeId, DaysPref FROM FeedbackApptTypeDaysPref WHERE intContactID = p_ContactID ORDER BY ApptTypeId;
END //

CREATE PROCEDURE SP_Account_FeedbackApptTypeMonthsPref_Get(p_AccountID INT)
BEGIN
    SELECT ApptTypeId, MonthsPref FROM FeedbackApptTypeMonthsPref WHERE intAccountID = p_AccountID AND intContactID = 0 ORDER BY ApptTypeId;
END //

CREATE PROCEDURE SP_Account_ContactApptTypeMonthsPref_Get(p_ContactID INT)
BEGIN
    SELECT ApptTypeId, MonthsPref FROM FeedbackApptTypeMonthsPref WHERE intContactID = p_ContactID ORDER BY ApptTypeId;
END //

DELIMITER ;
