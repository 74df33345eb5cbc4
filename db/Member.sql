-- Members (SqlMemberProvider): the contacts of an account (users, reps, doctors, ...: intContactType is a
-- BLL.Member.MemberTypes) and partners' logins (type Partner_User, intPartnerID); intIsDeleted is the
-- status (0 active, 1 deleted). Internal admins are kept apart in AdminMember, as the provider keeps them.
-- Columns spelled as the mappers of src/DAL/CoreMemberProvider.cs read them. Passwords are stored and
-- compared as the caller passes them (already hashed where the caller hashes).
CREATE TABLE Member (
    intContactID INT AUTO_INCREMENT PRIMARY KEY,
    intAccountID INT,
    strFirstName VARCHAR(100),
    strLastName VARCHAR(100),
    strEmail VARCHAR(200),
    strPhone VARCHAR(50),
    strMobile VARCHAR(50),
    intPartnerID INT,
    intContactType INT NOT NULL DEFAULT 0,
    strTitle VARCHAR(100),
    strDisplayName VARCHAR(200),
    strAddress VARCHAR(200),
    strCity VARCHAR(100),
    intState INT,
    strZipCode VARCHAR(20),
    intZoneID INT,
    strSignature TEXT,
    strHashedPassword VARCHAR(500),
    strSalt VARCHAR(200),
    strRoles VARCHAR(500),
    intIsDeleted INT NOT NULL DEFAULT 0,
    IsTCPAAgreement BOOLEAN NOT NULL DEFAULT 0,
    intLoginAttempts INT NOT NULL DEFAULT 0,
    dtLastLogin DATETIME,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    dtLastModified DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    strClickToCallDefaultNo VARCHAR(50)
);

-- The account's members' notification preferences (MemberPreferences), by channel.
CREATE TABLE MemberPreference (
    intContactID INT,
    intPreferenceId INT,
    boolEmail BOOLEAN NOT NULL DEFAULT 0,
    boolSms BOOLEAN NOT NULL DEFAULT 0,
    PRIMARY KEY (intContactID, intPreferenceId)
);

-- Internal admins (member type Internal_Admin); intUserStatus 0 active, 1 deleted.
CREATE TABLE AdminMember (
    intUserId INT AUTO_INCREMENT PRIMARY KEY,
    strTitle VARCHAR(100),
    strUserFirstName VARCHAR(100),
    strUserLastName VARCHAR(100),
    strUserEmail VARCHAR(200),
    strPhone VARCHAR(50),
    strAddress VARCHAR(200),
    strCity VARCHAR(100),
    intState INT,
    intZipCode VARCHAR(20),
    intZoneID INT,
    strDisplayName VARCHAR(200),
    strSignature TEXT,
    strHashedPassword VARCHAR(500),
    strSalt VARCHAR(200),
    strRoles VARCHAR(500),
    intUserStatus INT NOT NULL DEFAULT 0,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    dtLastModified DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Password-reset and invite-user jobs (CreateUserPasswordResetJobContainer); StatusId is a
-- CreateUserPasswordResetJobStatuses (0 Live = pending).
CREATE TABLE PasswordResetJob (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountID INT,
    MemberId INT,
    InitiatorId INT,
    TypeId INT,
    EncryptedAuthentication VARCHAR(1000),
    ExpirationTimeStamp DATETIME,
    IPAddress VARCHAR(50),
    Roles VARCHAR(500),
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE InviteUserJob LIKE PasswordResetJob;

-- A doctor's EMR mapping strings (incoming) and the one outgoing mapping per doctor and account.
CREATE TABLE DoctorMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intDoctorId INT,
    strMapping VARCHAR(500)
);

CREATE TABLE OutgoingDoctorMapping LIKE DoctorMapping;

-- A member row as the member, login and account-member mappers read it.
CREATE VIEW MemberView AS
SELECT m.*, a.strNameOfPractice,
       ELT(m.intContactType + 1, 'Agent', 'Doctor', 'Rep', 'WebMaster', 'Internal_Admin', 'Partner_User', 'Management') AS strContactType
FROM Member m LEFT JOIN Account a ON a.intAccountId = m.intAccountID;

-- An admin row under the member mappers' names.
CREATE VIEW AdminMemberView AS
SELECT intUserId AS intContactID, 0 AS intAccountID, strUserFirstName AS strFirstName, strUserLastName AS strLastName,
       strTitle, 4 AS intContactType, 'Internal_Admin' AS strContactType, '' AS strNameOfPractice, strUserEmail AS strEmail,
       strPhone, '' AS strMobile, intUserStatus AS intIsDeleted, dtCreateDate, FALSE AS IsTCPAAgreement, strDisplayName,
       strHashedPassword, strSalt, strRoles, 0 AS intLoginAttempts, NULL AS dtLastLogin
FROM AdminMember;

-- A job row with the account's, member's and initiator's names.
CREATE VIEW PasswordResetJobView AS
SELECT j.*, a.strNameOfPractice, m.strFirstName AS MemberFirstName, m.strLastName AS MemberLastName,
       i.strFirstName AS InitiatorFirstName, i.strLastName AS InitiatorLastName
FROM PasswordResetJob j LEFT JOIN Account a ON a.intAccountId = j.AccountID
LEFT JOIN Member m ON m.intContactID = j.MemberId LEFT JOIN Member i ON i.intContactID = j.InitiatorId;

CREATE VIEW InviteUserJobView AS
SELECT j.*, a.strNameOfPractice, m.strFirstName AS MemberFirstName, m.strLastName AS MemberLastName,
       i.strFirstName AS InitiatorFirstName, i.strLastName AS InitiatorLastName
FROM InviteUserJob j LEFT JOIN Account a ON a.intAccountId = j.AccountID
LEFT JOIN Member m ON m.intContactID = j.MemberId LEFT JOIN Member i ON i.intContactID = j.InitiatorId;

DELIMITER //

-- ---------------------------------------------------------------- insert and update
-- Adds a rep (no id) or edits the one named by p_intRepID; p_ReturnValue is its id.
CREATE PROCEDURE SP_PELVELIN_Account_Reps_ADD_EDIT(p_intRepID INT, p_intAccountID INT, p_strFirstName VARCHAR(100),
    p_strLastName VARCHAR(100), p_strRepEmail VARCHAR(200), p_strExtension VARCHAR(20), p_strRepPassword VARCHAR(500),
    p_intSalesQuota BIGINT, p_intRepType INT, p_intRepStatus INT, p_intZoneID INT, p_intContactID BIGINT,
    p_strMobile VARCHAR(50), INOUT p_ReturnValue INT)
BEGIN
    IF p_intRepID > 0 THEN
        UPDATE Member SET intAccountID = p_intAccountID, strFirstName = p_strFirstName, strLastName = p_strLastName,
            strEmail = p_strRepEmail, strHashedPassword = p_strRepPassword, intContactType = p_intRepType,
            intIsDeleted = IFNULL(p_intRepStatus, 0), intZoneID = p_intZoneID, strMobile = p_strMobile, dtLastModified = NOW()
        WHERE intContactID = p_intRepID;
        SET p_ReturnValue = IF(EXISTS (SELECT 1 FROM Member WHERE intContactID = p_intRepID), p_intRepID, 0);
    ELSE
        INSERT INTO Member (intAccountID, strFirstName, strLastName, strEmail, strHashedPassword, intContactType,
            intIsDeleted, intZoneID, strMobile)
        VALUES (p_intAccountID, p_strFirstName, p_strLastName, p_strRepEmail, p_strRepPassword, IFNULL(p_intRepType, 0),
            IFNULL(p_intRepStatus, 0), p_intZoneID, p_strMobile);
        SET p_ReturnValue = LAST_INSERT_ID();
    END IF;
END //

-- Adds a contact (no id) or edits the one named by p_intContactID; p_ReturnValue is its id (0: none).
CREATE PROCEDURE SP_PELVELIN_Account_Contact_Details_ADD_EDIT(p_intContactID INT, p_intAccountID INT, p_intContactType INT,
    p_strFirstName VARCHAR(100), p_strLastName VARCHAR(100), p_strAddress VARCHAR(200), p_strCity VARCHAR(100), p_intState INT,
    p_strZipCode VARCHAR(20), p_strPhone VARCHAR(50), p_strMobile VARCHAR(50), p_strEmail VARCHAR(200), p_strTitle VARCHAR(100),
    p_strPassword VARCHAR(500), p_intZoneID INT, INOUT p_ReturnValue INT)
BEGIN
    IF p_intContactID > 0 THEN
        UPDATE Member SET intAccountID = p_intAccountID, intContactType = p_intContactType, strFirstName = p_strFirstName,
            strLastName = p_strLastName, strAddress = p_strAddress, strCity = p_strCity, intState = p_intState,
            strZipCode = p_strZipCode, strPhone = p_strPhone, strMobile = p_strMobile, strEmail = p_strEmail,
            strTitle = p_strTitle, strHashedPassword = p_strPassword, intZoneID = p_intZoneID, dtLastModified = NOW()
        WHERE intContactID = p_intContactID;
        SET p_ReturnValue = IF(EXISTS (SELECT 1 FROM Member WHERE intContactID = p_intContactID), p_intContactID, 0);
    ELSE
        INSERT INTO Member (intAccountID, intContactType, strFirstName, strLastName, strAddress, strCity, intState,
            strZipCode, strPhone, strMobile, strEmail, strTitle, strHashedPassword, intZoneID)
        VALUES (p_intAccountID, IFNULL(p_intContactType, 0), p_strFirstName, p_strLastName, p_strAddress, p_strCity, p_intState,
            p_strZipCode, p_strPhone, p_strMobile, p_strEmail, p_strTitle, p_strPassword, p_intZoneID);
        SET p_ReturnValue = LAST_INSERT_ID();
    END IF;
END //

-- Adds an account member with its login and returns the new row.
CREATE PROCEDURE SP_PELVELIN_AccountMember_Insert(p_accountId INT, p_memberTypeId INT, p_email VARCHAR(200),
    p_password VARCHAR(500), p_salt VARCHAR(200), p_firstName VARCHAR(100), p_lastName VARCHAR(100), p_roles VARCHAR(500),
    p_displayName VARCHAR(200))
BEGIN
    INSERT INTO Member (intAccountID, intContactType, strEmail, strHashedPassword, strSalt, strFirstName, strLastName,
        strRoles, strDisplayName)
    VALUES (p_accountId, IFNULL(p_memberTypeId, 0), p_email, p_password, p_salt, p_firstName, p_lastName, p_roles, p_displayName);
    SELECT * FROM MemberView WHERE intContactID = LAST_INSERT_ID();
END //

-- Adds an internal admin and returns the new row under the member mapper's names.
CREATE PROCEDURE SP_PELVELIN_InternalAdmins_Insert(p_accountId INT, p_memberTypeId INT, p_email VARCHAR(200),
    p_password VARCHAR(500), p_salt VARCHAR(200), p_firstName VARCHAR(100), p_lastName VARCHAR(100), p_roles VARCHAR(500),
    p_displayName VARCHAR(200))
BEGIN
    INSERT INTO AdminMember (strUserEmail, strHashedPassword, strSalt, strUserFirstName, strUserLastName, strRoles, strDisplayName)
    VALUES (p_email, p_password, p_salt, p_firstName, p_lastName, p_roles, p_displayName);
    SELECT * FROM AdminMemberView WHERE intContactID = LAST_INSERT_ID();
END //

-- Rewrites a member's details (a NULL signature keeps the stored one); selects how many members matched.
CREATE PROCEDURE SP_PELVELIN_Members_UpdateDetails(p_memberId INT, p_memberTypeId INT, p_statusId INT,
    p_firstName VARCHAR(100), p_lastName VARCHAR(100), p_emailAddress VARCHAR(200), p_phone1 VARCHAR(50), p_phone2 VARCHAR(50),
    p_address VARCHAR(200), p_city VARCHAR(100), p_stateId INT, p_postalCode VARCHAR(20), p_title VARCHAR(100),
    p_timeZoneId INT, p_signature TEXT)
BEGIN
    DECLARE v_found INT;
    SELECT COUNT(*) INTO v_found FROM Member WHERE intContactID = p_memberId;
    UPDATE Member SET intContactType = p_memberTypeId, intIsDeleted = p_statusId, strFirstName = p_firstName,
        strLastName = p_lastName, strEmail = p_emailAddress, strPhone = p_phone1, strMobile = p_phone2, strAddress = p_address,
        strCity = p_city, intState = p_stateId, strZipCode = p_postalCode, strTitle = p_title, intZoneID = p_timeZoneId,
        strSignature = IFNULL(p_signature, strSignature), dtLastModified = NOW()
    WHERE intContactID = p_memberId;
    SELECT v_found AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_AccountMember_UpdateEmail(p_memberId INT, p_emailAddress VARCHAR(200))
BEGIN
    UPDATE Member SET strEmail = p_emailAddress, dtLastModified = NOW() WHERE intContactID = p_memberId;
END //

CREATE PROCEDURE SP_PELVELIN_AccountMember_UpdateAuthentication(p_accountId INT, p_memberId INT,
    p_hashedPassword VARCHAR(500), p_salt VARCHAR(200))
BEGIN
    UPDATE Member SET strHashedPassword = p_hashedPassword, strSalt = p_salt, dtLastModified = NOW()
    WHERE intContactID = p_memberId AND intAccountID = p_accountId;
END //

-- Changes an active member's password when the old one matches; selects how many members it changed.
CREATE PROCEDURE SP_PELVELIN_Members_UpdatePassword(p_userName VARCHAR(200), p_oldPassword VARCHAR(500), p_newPassword VARCHAR(500))
BEGIN
    DECLARE v_found INT;
    SELECT COUNT(*) INTO v_found FROM Member
    WHERE strEmail = p_userName AND strHashedPassword = p_oldPassword AND intIsDeleted = 0;
    UPDATE Member SET strHashedPassword = p_newPassword, dtLastModified = NOW()
    WHERE strEmail = p_userName AND strHashedPassword = p_oldPassword AND intIsDeleted = 0;
    SELECT v_found AS Result;
END //

-- The same for a partner's login, named by its user id.
CREATE PROCEDURE SP_PELVELIN_Partners_UpdatePassword(p_userId INT, p_oldPassword VARCHAR(500), p_newPassword VARCHAR(500))
BEGIN
    DECLARE v_found INT;
    SELECT COUNT(*) INTO v_found FROM Member
    WHERE intContactID = p_userId AND intContactType = 5 AND strHashedPassword = p_oldPassword AND intIsDeleted = 0;
    UPDATE Member SET strHashedPassword = p_newPassword, dtLastModified = NOW()
    WHERE intContactID = p_userId AND intContactType = 5 AND strHashedPassword = p_oldPassword AND intIsDeleted = 0;
    SELECT v_found AS Result;
END //

CREATE PROCEDURE SP_UpdateTCPAAgreement(p_ContactId INT, p_TCPAAgreement BOOLEAN)
BEGIN
    UPDATE Member SET IsTCPAAgreement = p_TCPAAgreement WHERE intContactID = p_ContactId;
END //

-- ---------------------------------------------------------------- retrieve
CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveByAccountID(p_accountID INT)
BEGIN
    SELECT * FROM MemberView WHERE intAccountID = p_accountID AND intIsDeleted = 0 ORDER BY strLastName, strFirstName, intContactID;
END //

-- The account's active members who asked for the preference, by email (p_emailSms true) or by text.
CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveByPreferences(p_accountId INT, p_preferenceId INT, p_emailSms BOOLEAN)
BEGIN
    SELECT m.* FROM MemberView m JOIN MemberPreference p ON p.intContactID = m.intContactID
    WHERE m.intAccountID = p_accountId AND m.intIsDeleted = 0 AND p.intPreferenceId = p_preferenceId
      AND IF(p_emailSms, p.boolEmail, p.boolSms)
    ORDER BY m.intContactID;
END //

CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveAllMembersInDatabase()
BEGIN
    SELECT * FROM MemberView ORDER BY intContactID;
END //

CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveActive()
BEGIN
    SELECT * FROM MemberView WHERE intIsDeleted = 0 ORDER BY intContactID;
END //

CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveByMemberID(p_memberId INT)
BEGIN
    SELECT * FROM MemberView WHERE intContactID = p_memberId;
END //

-- Account members by last name; no p_memberType searches every type.
CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveByLastName(p_accountId INT, p_lastName VARCHAR(100), p_memberType INT)
BEGIN
    SELECT * FROM MemberView
    WHERE intAccountID = p_accountId AND strLastName = p_lastName AND intIsDeleted = 0
      AND (p_memberType IS NULL OR intContactType = p_memberType)
    ORDER BY strFirstName, intContactID;
END //

CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveByFullName(p_accountId INT, p_firstName VARCHAR(100), p_lastName VARCHAR(100))
BEGIN
    SELECT * FROM MemberView
    WHERE intAccountID = p_accountId AND strFirstName = p_firstName AND strLastName = p_lastName AND intIsDeleted = 0
    ORDER BY intContactID;
END //

-- Members whose name or email holds the term, a page at a time (pages count from 0), with the total.
CREATE PROCEDURE SP_PELVELIN_AccountMember_ByName(p_term VARCHAR(200), p_pageIndex INT, p_pageSize INT)
BEGIN
    DECLARE v_total INT;
    DECLARE v_size INT DEFAULT IFNULL(p_pageSize, 0);
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DECLARE v_like VARCHAR(210) DEFAULT CONCAT('%', IFNULL(p_term, ''), '%');
    SELECT COUNT(*) INTO v_total FROM Member
    WHERE CONCAT_WS(' ', strFirstName, strLastName) LIKE v_like OR strEmail LIKE v_like;
    SELECT m.*, v_total AS TotalCount FROM MemberView m
    WHERE CONCAT_WS(' ', m.strFirstName, m.strLastName) LIKE v_like OR m.strEmail LIKE v_like
    ORDER BY m.strLastName, m.strFirstName, m.intContactID
    LIMIT v_size OFFSET v_offset;
END //

-- The account's first active doctor, first active rep, and first active member with an email.
CREATE PROCEDURE SP_PELVELIN_AccountMembers_RetrieveDefaultDoctor(p_accountId INT)
BEGIN
    SELECT * FROM MemberView WHERE intAccountID = p_accountId AND intContactType = 1 AND intIsDeleted = 0
    ORDER BY intContactID LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_AccountMembers_RetrieveDefaultHL7Rep(p_accountId INT)
BEGIN
    SELECT * FROM MemberView WHERE intAccountID = p_accountId AND intContactType = 2 AND intIsDeleted = 0
    ORDER BY intContactID LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveDefaultFrom(p_accountId INT)
BEGIN
    SELECT * FROM MemberView WHERE intAccountID = p_accountId AND intIsDeleted = 0 AND IFNULL(strEmail, '') <> ''
    ORDER BY intContactID LIMIT 1;
END //

-- A login by email address: an active member before a deleted one.
CREATE PROCEDURE SP_PELVELIN_AccountMember_RetrieveByEmailAddress(p_email VARCHAR(200))
BEGIN
    SELECT * FROM MemberView WHERE strEmail = p_email ORDER BY intIsDeleted, intContactID LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_InternalUser_RetrieveByEmailAddress(p_email VARCHAR(200))
BEGIN
    SELECT * FROM AdminMemberView WHERE strEmail = p_email ORDER BY intIsDeleted, intContactID LIMIT 1;
END //

-- Active admins only.
CREATE PROCEDURE SP_PELVELIN_InternalUser_RetrieveAdminByEmailAddress(p_email VARCHAR(200))
BEGIN
    SELECT * FROM AdminMemberView WHERE strEmail = p_email AND intIsDeleted = 0 ORDER BY intContactID LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_InternalUser_RetrieveByMemberId(p_memberId INT)
BEGIN
    SELECT * FROM AdminMemberView WHERE intContactID = p_memberId;
END //

-- ---------------------------------------------------------------- logins
-- An active member whose email and password match; the login is recorded on the member (last login,
-- failed attempts since).
CREATE PROCEDURE SP_PELVELIN_Members_CheckCredentials(p_userName VARCHAR(200), p_password VARCHAR(500))
BEGIN
    DECLARE v_id INT;
    SELECT intContactID INTO v_id FROM Member
    WHERE strEmail = p_userName AND strHashedPassword = p_password AND intIsDeleted = 0 ORDER BY intContactID LIMIT 1;
    IF v_id IS NULL THEN
        UPDATE Member SET intLoginAttempts = intLoginAttempts + 1 WHERE strEmail = p_userName;
    ELSE
        UPDATE Member SET intLoginAttempts = 0, dtLastLogin = NOW() WHERE intContactID = v_id;
        SELECT * FROM MemberView WHERE intContactID = v_id;
    END IF;
END //

-- An active partner login (member type Partner_User) by email and password, with its partner.
CREATE PROCEDURE SP_PELVELIN_Partners_CheckCredentials(p_userName VARCHAR(200), p_password VARCHAR(500))
BEGIN
    SELECT m.intContactID AS intUserId, m.intPartnerID AS intPartnerId, m.strFirstName AS chrFirstName,
           m.strLastName AS chrLastName, m.intContactType AS intMemberType, m.intIsDeleted AS intStatus,
           p.strPartnerName AS chrPartnerName, p.chrPartnerLogo, m.strEmail AS chrEmailAddress, m.strPhone AS chrPhone1,
           m.strMobile AS chrPhone2, m.intZoneID AS intZoneId, m.dtLastModified, m.dtCreateDate
    FROM Member m LEFT JOIN Partner p ON p.intPartnerID = m.intPartnerID
    WHERE m.strEmail = p_userName AND m.strHashedPassword = p_password AND m.intContactType = 5 AND m.intIsDeleted = 0
    ORDER BY m.intContactID LIMIT 1;
END //

-- ---------------------------------------------------------------- admins
CREATE PROCEDURE SP_PELVELIN_AdminMember_RetrieveActive()
BEGIN
    SELECT * FROM AdminMember WHERE intUserStatus = 0 ORDER BY strUserLastName, strUserFirstName, intUserId;
END //

CREATE PROCEDURE SP_PELVELIN_AdminMember_RetrieveById(p_adminId INT)
BEGIN
    SELECT * FROM AdminMember WHERE intUserId = p_adminId;
END //

-- Adds an admin (no id) or edits the one named; selects its id as intAdminId.
CREATE PROCEDURE SP_PELVELIN_AdminMember_AddUpdate(p_adminId INT, p_firstName VARCHAR(100), p_lastName VARCHAR(100),
    p_email VARCHAR(200), p_phone VARCHAR(50), p_password VARCHAR(500), p_salt VARCHAR(200), p_roles VARCHAR(500),
    p_displayName VARCHAR(200), p_address VARCHAR(200), p_city VARCHAR(100), p_stateId INT, p_postal VARCHAR(20), p_statusId INT)
BEGIN
    IF p_adminId > 0 THEN
        UPDATE AdminMember SET strUserFirstName = p_firstName, strUserLastName = p_lastName, strUserEmail = p_email,
            strPhone = p_phone, strHashedPassword = p_password, strSalt = p_salt, strRoles = p_roles,
            strDisplayName = p_displayName, strAddress = p_address, strCity = p_city, intState = p_stateId,
            intZipCode = p_postal, intUserStatus = IFNULL(p_statusId, 0), dtLastModified = NOW()
        WHERE intUserId = p_adminId;
        SELECT intUserId AS intAdminId FROM AdminMember WHERE intUserId = p_adminId;
    ELSE
        INSERT INTO AdminMember (strUserFirstName, strUserLastName, strUserEmail, strPhone, strHashedPassword, strSalt,
            strRoles, strDisplayName, strAddress, strCity, intState, intZipCode, intUserStatus)
        VALUES (p_firstName, p_lastName, p_email, p_phone, p_password, p_salt, p_roles, p_displayName, p_address, p_city,
            p_stateId, p_postal, IFNULL(p_statusId, 0));
        SELECT LAST_INSERT_ID() AS intAdminId;
    END IF;
END //

-- Selects the admin's id as result when it was there to update.
CREATE PROCEDURE SP_PELVELIN_AdminMember_UpdatePassword(p_adminId INT, p_hashedPassword VARCHAR(500), p_salt VARCHAR(200))
BEGIN
    UPDATE AdminMember SET strHashedPassword = p_hashedPassword, strSalt = p_salt, dtLastModified = NOW()
    WHERE intUserId = p_adminId;
    SELECT intUserId AS result FROM AdminMember WHERE intUserId = p_adminId;
END //

-- ---------------------------------------------------------------- reset-password and invite-user jobs
CREATE PROCEDURE SP_PELVELIN_PasswordResetJob_Insert(p_accountId INT, p_memberId INT, p_initiatorId INT, p_typeId INT,
    p_encryptionAuthentication VARCHAR(1000), p_expiration DATETIME, p_ipAddress VARCHAR(50), p_roles VARCHAR(500))
BEGIN
    INSERT INTO PasswordResetJob (AccountID, MemberId, InitiatorId, TypeId, EncryptedAuthentication, ExpirationTimeStamp, IPAddress, Roles)
    VALUES (p_accountId, p_memberId, p_initiatorId, p_typeId, p_encryptionAuthentication, p_expiration, p_ipAddress, p_roles);
    SELECT LAST_INSERT_ID() AS jobId;
END //

CREATE PROCEDURE SP_PELVELIN_PasswordResetJob_UpdateStatus(p_jobId INT, p_newStatus INT)
BEGIN
    UPDATE PasswordResetJob SET StatusId = p_newStatus WHERE Id = p_jobId;
END //

CREATE PROCEDURE SP_PELVELIN_PasswordResetJob_RetrievePending()
BEGIN
    SELECT * FROM PasswordResetJobView WHERE StatusId = 0 ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_PasswordResetJob_RetrieveById(p_jobId INT)
BEGIN
    SELECT * FROM PasswordResetJobView WHERE Id = p_jobId;
END //

-- The member's latest job.
CREATE PROCEDURE SP_PELVELIN_PasswordResetJob_RetrieveByMemberId(p_memberId INT)
BEGIN
    SELECT * FROM PasswordResetJobView WHERE MemberId = p_memberId ORDER BY Id DESC LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_InviteUserRequestJob_Insert(p_accountId INT, p_memberId INT, p_initiatorId INT, p_typeId INT,
    p_encryptionAuthentication VARCHAR(1000), p_expiration DATETIME, p_ipAddress VARCHAR(50), p_roles VARCHAR(500))
BEGIN
    INSERT INTO InviteUserJob (AccountID, MemberId, InitiatorId, TypeId, EncryptedAuthentication, ExpirationTimeStamp, IPAddress, Roles)
    VALUES (p_accountId, p_memberId, p_initiatorId, p_typeId, p_encryptionAuthentication, p_expiration, p_ipAddress, p_roles);
    SELECT LAST_INSERT_ID() AS jobId;
END //

CREATE PROCEDURE SP_PELVELIN_InviteUserJob_UpdateStatus(p_jobId INT, p_newStatus INT)
BEGIN
    UPDATE InviteUserJob SET StatusId = p_newStatus WHERE Id = p_jobId;
END //

CREATE PROCEDURE SP_PELVELIN_InviteUserRequestJob_RetrievePending()
BEGIN
    SELECT * FROM InviteUserJobView WHERE StatusId = 0 ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_InviteUserJob_RetrieveById(p_jobId INT)
BEGIN
    SELECT * FROM InviteUserJobView WHERE Id = p_jobId;
END //

CREATE PROCEDURE SP_PELVELIN_InviteUserJob_RetrieveByMemberId(p_memberId INT)
BEGIN
    SELECT * FROM InviteUserJobView WHERE MemberId = p_memberId ORDER BY Id DESC LIMIT 1;
END //

-- ---------------------------------------------------------------- doctor mappings
-- Rows with the doctor's full name.
CREATE PROCEDURE DoctorMapping_Retrieve(p_outgoing BOOLEAN, p_accountId INT, p_doctorId INT)
BEGIN
    SELECT d.Id, d.intAccountId, d.intDoctorId, d.strMapping, CONCAT_WS(' ', m.strFirstName, m.strLastName) AS strFullName
    FROM (SELECT *, FALSE AS outgoing FROM DoctorMapping UNION ALL SELECT *, TRUE FROM OutgoingDoctorMapping) d
    LEFT JOIN Member m ON m.intContactID = d.intDoctorId
    WHERE d.outgoing = p_outgoing AND d.intAccountId = p_accountId AND (p_doctorId IS NULL OR d.intDoctorId = p_doctorId)
    ORDER BY d.Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_DoctorAdd(p_doctorId INT, p_accountId INT, p_mappingString VARCHAR(500), INOUT p_result INT)
BEGIN
    INSERT INTO DoctorMapping (intDoctorId, intAccountId, strMapping) VALUES (p_doctorId, p_accountId, p_mappingString);
    SET p_result = LAST_INSERT_ID();
END //

-- Adds a mapping (no id) or rewrites the one named.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_DoctorAddUpdate(p_mappingId INT, p_doctorId INT, p_accountId INT,
    p_mappingString VARCHAR(500), INOUT p_result INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE DoctorMapping SET intDoctorId = p_doctorId, intAccountId = p_accountId, strMapping = p_mappingString
        WHERE Id = p_mappingId;
        SET p_result = p_mappingId;
    ELSE
        INSERT INTO DoctorMapping (intDoctorId, intAccountId, strMapping) VALUES (p_doctorId, p_accountId, p_mappingString);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_DoctorRemove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(500), p_doctorId INT)
BEGIN
    DELETE FROM DoctorMapping WHERE Id = p_mappingId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_DoctorsRemoveByDoctor(p_accountId INT, p_doctorId INT)
BEGIN
    DELETE FROM DoctorMapping WHERE intAccountId = p_accountId AND intDoctorId = p_doctorId;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_DoctorMappingsByDoctorId(p_accountId INT, p_doctorId INT)
BEGIN
    CALL DoctorMapping_Retrieve(FALSE, p_accountId, p_doctorId);
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_DoctorMappingsByAccountId(p_accountId INT)
BEGIN
    CALL DoctorMapping_Retrieve(FALSE, p_accountId, NULL);
END //

-- One outgoing mapping per doctor and account: rewritten when there, else added.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingDoctorAddUpdate(p_DoctorId INT, p_accountId INT, p_mappingString VARCHAR(500),
    INOUT p_result INT)
BEGIN
    SET p_result = (SELECT MIN(Id) FROM OutgoingDoctorMapping WHERE intDoctorId = p_DoctorId AND intAccountId = p_accountId);
    IF p_result IS NULL THEN
        INSERT INTO OutgoingDoctorMapping (intDoctorId, intAccountId, strMapping) VALUES (p_DoctorId, p_accountId, p_mappingString);
        SET p_result = LAST_INSERT_ID();
    ELSE
        UPDATE OutgoingDoctorMapping SET strMapping = p_mappingString WHERE Id = p_result;
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingDoctorRemove(p_mappingId INT, p_accountId INT, p_DoctorId INT)
BEGIN
    DELETE FROM OutgoingDoctorMapping WHERE Id = p_mappingId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingDoctorMappingByDoctorId(p_accountId INT, p_doctorId INT)
BEGIN
    CALL DoctorMapping_Retrieve(TRUE, p_accountId, p_doctorId);
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingDoctorMappingByAccountId(p_accountId INT)
BEGIN
    CALL DoctorMapping_Retrieve(TRUE, p_accountId, NULL);
END //

DELIMITER ;
