-- Login attempts and lockouts (SqlLoginLockoutProvider). Columns spelled as the mappers of
-- src/DAL/LoginLockoutProvider.cs read them.
-- A failed-login count per IP address and email.
CREATE TABLE LoginAttempt (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    IpAddress VARCHAR(50),
    EmailAddressUsed VARCHAR(200),
    FailedLogins INT NOT NULL DEFAULT 0,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A lockout; StatusId is a BLL.LoginLockout.LoginLockoutStatus (0 Locked, 1 Unlocked, 2 automated unlock).
CREATE TABLE LoginLockout (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    IpAddress VARCHAR(50),
    EmailAddressUsed VARCHAR(200),
    UserId INT,
    AccountId INT,
    StatusId INT NOT NULL DEFAULT 0,
    TimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    StatusUpdatedTimeStamp DATETIME,
    StatusUpdatedByUserId INT,
    StatusUpdatedByAdmin BOOLEAN NOT NULL DEFAULT 0
);

DELIMITER //

-- One more failed login for the pair: its row is added or counted up.
CREATE PROCEDURE SP_PELVELIN_LoginAttempt_Insert(p_ipAddress VARCHAR(50), p_emailAddress VARCHAR(200))
BEGIN
    IF EXISTS (SELECT 1 FROM LoginAttempt WHERE IpAddress = p_ipAddress AND EmailAddressUsed = p_emailAddress) THEN
        UPDATE LoginAttempt SET FailedLogins = FailedLogins + 1, TimeStamp = NOW()
        WHERE IpAddress = p_ipAddress AND EmailAddressUsed = p_emailAddress;
    ELSE
        INSERT INTO LoginAttempt (IpAddress, EmailAddressUsed, FailedLogins) VALUES (p_ipAddress, p_emailAddress, 1);
    END IF;
END //

CREATE PROCEDURE SP_LoginAttempts_Check(p_ipAddress VARCHAR(50), p_emailAddress VARCHAR(200))
BEGIN
    SELECT Id, IpAddress, EmailAddressUsed, FailedLogins, TimeStamp FROM LoginAttempt
    WHERE IpAddress = p_ipAddress AND EmailAddressUsed = p_emailAddress;
END //

CREATE PROCEDURE SP_PELVELIN_LoginAttempt_Purge(p_ipAddress VARCHAR(50), p_emailAddress VARCHAR(200))
BEGIN
    DELETE FROM LoginAttempt WHERE IpAddress = p_ipAddress AND EmailAddressUsed = p_emailAddress;
END //

CREATE PROCEDURE SP_PELVELIN_LoginLockout_Insert(p_ipAddress VARCHAR(50), p_emailAddress VARCHAR(200), p_userId INT, p_accountId INT)
BEGIN
    INSERT INTO LoginLockout (IpAddress, EmailAddressUsed, UserId, AccountId) VALUES (p_ipAddress, p_emailAddress, p_userId, p_accountId);
END //

-- The id of a lockout still locked that matches the IP address, the email or the user (when given), else no row.
CREATE PROCEDURE SP_PELVELIN_LoginLockout_Check(p_ipAddress VARCHAR(50), p_emailAddress VARCHAR(200), p_userId INT, p_accountId INT)
BEGIN
    SELECT Id FROM LoginLockout
    WHERE StatusId = 0 AND (IpAddress = p_ipAddress OR EmailAddressUsed = p_emailAddress OR UserId = p_userId)
    ORDER BY Id DESC LIMIT 1;
END //

-- Lockouts locked for the period (p_lockoutPeriodInMinutes comes negative: -30 is 30 minutes ago) are unlocked.
CREATE PROCEDURE SP_PELVELIN_LoginLockout_AutoUnlock(p_lockoutPeriodInMinutes INT)
BEGIN
    UPDATE LoginLockout SET StatusId = 2, StatusUpdatedTimeStamp = NOW()
    WHERE StatusId = 0 AND TimeStamp <= NOW() + INTERVAL IFNULL(p_lockoutPeriodInMinutes, 0) MINUTE;
END //

-- The lockout named by p_id, or with no id every lockout of the IP address and email, takes the new status.
CREATE PROCEDURE SP_PELVELIN_LoginLockout_UpdateStatus(p_id BIGINT, p_ipAddress VARCHAR(50), p_emailAddress VARCHAR(200),
    p_userId INT, p_newStatus INT, p_statusUpdatedByUserId INT, p_statusUpdatedByAdmin BOOLEAN)
BEGIN
    UPDATE LoginLockout SET StatusId = p_newStatus, StatusUpdatedTimeStamp = NOW(),
        StatusUpdatedByUserId = p_statusUpdatedByUserId, StatusUpdatedByAdmin = IFNULL(p_statusUpdatedByAdmin, 0)
    WHERE IF(p_id > 0, Id = p_id, IpAddress = p_ipAddress AND EmailAddressUsed = p_emailAddress);
END //

-- Lockouts with the account's name, the locked user's login and name, and who changed the status
-- (an admin or a member); p_statusId NULL: any status. Pages count from 0.
CREATE PROCEDURE LoginLockout_Retrieve(p_id BIGINT, p_accountId INT, p_statusId INT, p_pageIndex INT, p_pageSize INT)
BEGIN
    DECLARE v_total INT;
    DECLARE v_size INT DEFAULT IF(p_id IS NULL, IFNULL(p_pageSize, 0), 1);
    DECLARE v_offset INT DEFAULT IF(p_id IS NULL, GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0), 0);
    SELECT COUNT(*) INTO v_total FROM LoginLockout
    WHERE (p_id IS NULL OR Id = p_id) AND (p_accountId IS NULL OR AccountId = p_accountId)
      AND (p_statusId IS NULL OR StatusId = p_statusId);
    SELECT l.Id, l.IpAddress, l.EmailAddressUsed, l.UserId, l.AccountId, a.strNameOfPractice, l.StatusId, l.TimeStamp,
           l.StatusUpdatedTimeStamp, m.strEmail AS UserName, CONCAT_WS(' ', m.strFirstName, m.strLastName) AS strFullName,
           IF(l.StatusUpdatedByAdmin, CONCAT_WS(' ', u.strUserFirstName, u.strUserLastName),
              CONCAT_WS(' ', s.strFirstName, s.strLastName)) AS StatusUpdatedBy,
           v_total AS TotalCount
    FROM LoginLockout l
    LEFT JOIN Account a ON a.intAccountId = l.AccountId
    LEFT JOIN Member m ON m.intContactID = l.UserId
    LEFT JOIN Member s ON s.intContactID = l.StatusUpdatedByUserId
    LEFT JOIN AdminMember u ON u.intUserId = l.StatusUpdatedByUserId
    WHERE (p_id IS NULL OR l.Id = p_id) AND (p_accountId IS NULL OR l.AccountId = p_accountId)
      AND (p_statusId IS NULL OR l.StatusId = p_statusId)
    ORDER BY l.TimeStamp DESC, l.Id DESC
    LIMIT v_size OFFSET v_offset;
END //

CREATE PROCEDURE SP_PELVELIN_LoginLockout_RetrieveId(p_id BIGINT)
BEGIN
    CALL LoginLockout_Retrieve(IFNULL(p_id, 0), NULL, NULL, 0, 1);
END //

CREATE PROCEDURE SP_PELVELIN_LoginLockout_RetrieveByAccountId(p_accountId INT, p_statusId INT, p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL LoginLockout_Retrieve(NULL, IFNULL(p_accountId, 0), p_statusId, p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_LoginLockout_Retrieve(p_statusId INT, p_index INT, p_size INT)
BEGIN
    CALL LoginLockout_Retrieve(NULL, NULL, p_statusId, p_index, p_size);
END //

DELIMITER ;
