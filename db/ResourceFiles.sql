-- An account's uploaded files (SqlResourceFilesProvider): greeting mp3s and others. intTypeId is a
-- BLL.ResourceFiles.ResourceFileTypes (2 greeting recording), intStatus a ResourceFileStatus (0 Active,
-- 3 Deleted). At most one file of a type is the account's active one (bitIsActive).
CREATE TABLE ResourceFile (
    intFileId INT AUTO_INCREMENT PRIMARY KEY,
    strFileName VARCHAR(260),
    intTypeId INT,
    strRelativePath VARCHAR(500),
    intStatus INT NOT NULL DEFAULT 0,
    bitIsActive BOOLEAN NOT NULL DEFAULT 0,
    intAccountId INT,
    intUserId INT,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

-- Adds a file, or updates the one whose id is given (fields left off keep their value). A file made
-- active makes the account's other files of its type inactive. Returns the file's id.
CREATE PROCEDURE SP_PELVELIN_ResourceFile_AddUpdate(p_fileId INT, p_fileName VARCHAR(260), p_typeId INT,
    p_relativePath VARCHAR(500), p_isActive BOOLEAN, p_status INT, p_accountId INT, p_userId INT)
BEGIN
    DECLARE v_id INT DEFAULT p_fileId;
    IF p_fileId > 0 THEN
        IF NOT EXISTS (SELECT 1 FROM ResourceFile WHERE intFileId = p_fileId AND intAccountId = p_accountId) THEN
            SET v_id = 0;
        END IF;
        UPDATE ResourceFile SET strFileName = COALESCE(p_fileName, strFileName), intTypeId = COALESCE(p_typeId, intTypeId),
            strRelativePath = COALESCE(p_relativePath, strRelativePath), bitIsActive = COALESCE(p_isActive, bitIsActive),
            intStatus = COALESCE(p_status, intStatus)
        WHERE intFileId = p_fileId AND intAccountId = p_accountId;
    ELSE
        INSERT INTO ResourceFile (strFileName, intTypeId, strRelativePath, intStatus, bitIsActive, intAccountId, intUserId)
        VALUES (p_fileName, p_typeId, p_relativePath, COALESCE(p_status, 0), COALESCE(p_isActive, 0), p_accountId, p_userId);
        SET v_id = LAST_INSERT_ID();
    END IF;
    IF v_id > 0 AND p_isActive THEN
        UPDATE ResourceFile o JOIN ResourceFile f ON f.intFileId = v_id
        SET o.bitIsActive = 0
        WHERE o.intAccountId = f.intAccountId AND o.intTypeId = f.intTypeId AND o.intFileId <> v_id;
    END IF;
    SELECT v_id AS intFileId FROM DUAL WHERE v_id > 0;
END //

-- The account's active greeting recording (type 2) that isn't deleted.
CREATE PROCEDURE SP_PELVELIN_ResourceFiles_GetActiveGreeting(p_accountId INT)
BEGIN
    SELECT f.intFileId, f.strFileName, f.strRelativePath, f.intStatus, f.intTypeId, f.intAccountId, a.strNameOfPractice,
           f.dtCreateDate, f.intUserId, f.bitIsActive
    FROM ResourceFile f LEFT JOIN Account a ON a.intAccountId = f.intAccountId
    WHERE f.intAccountId = p_accountId AND f.intTypeId = 2 AND f.bitIsActive AND f.intStatus <> 3
    ORDER BY f.intFileId DESC LIMIT 1;
END //

CREATE PROCEDURE SP_PELVELIN_ResourceFiles_GetByFileId(p_accountId INT, p_fileId INT)
BEGIN
    SELECT f.intFileId, f.strFileName, f.strRelativePath, f.intStatus, f.intTypeId, f.intAccountId, a.strNameOfPractice,
           f.dtCreateDate, f.intUserId, f.bitIsActive
    FROM ResourceFile f LEFT JOIN Account a ON a.intAccountId = f.intAccountId
    WHERE f.intAccountId = p_accountId AND f.intFileId = p_fileId;
END //

-- The account's files of a type that aren't deleted.
CREATE PROCEDURE SP_PELVELIN_ResourceFile_RetrieveAllByTypeId(p_accountId INT, p_typeId INT)
BEGIN
    SELECT f.intFileId, f.strFileName, f.strRelativePath, f.intStatus, f.intTypeId, f.intAccountId, a.strNameOfPractice,
           f.dtCreateDate, f.intUserId, f.bitIsActive
    FROM ResourceFile f LEFT JOIN Account a ON a.intAccountId = f.intAccountId
    WHERE f.intAccountId = p_accountId AND f.intTypeId = p_typeId AND f.intStatus <> 3
    ORDER BY f.intFileId;
END //

-- Turns a file's active flag on (the account's other files of its type off) or off; intResult is the
-- number of files of the account with that id (1 when it was found).
CREATE PROCEDURE SP_PELVELIN_ResourceFile_UpdateActiveGreeting(p_fileId INT, p_accountId INT, p_onOff BOOLEAN)
BEGIN
    DECLARE v_result INT;
    SELECT COUNT(*) INTO v_result FROM ResourceFile WHERE intFileId = p_fileId AND intAccountId = p_accountId;
    IF v_result = 1 AND p_onOff THEN
        UPDATE ResourceFile o JOIN ResourceFile f ON f.intFileId = p_fileId
        SET o.bitIsActive = 0
        WHERE o.intAccountId = f.intAccountId AND o.intTypeId = f.intTypeId AND o.intFileId <> p_fileId;
    END IF;
    UPDATE ResourceFile SET bitIsActive = p_onOff WHERE intFileId = p_fileId AND intAccountId = p_accountId;
    SELECT v_result AS intResult;
END //

-- Sets a file's status (3 Deleted is the soft delete); intResult as above.
CREATE PROCEDURE SP_PELVELIN_ResourceFile_UpdateStatus(p_fileId INT, p_accountId INT, p_newStatus INT)
BEGIN
    DECLARE v_result INT;
    SELECT COUNT(*) INTO v_result FROM ResourceFile WHERE intFileId = p_fileId AND intAccountId = p_accountId;
    UPDATE ResourceFile SET intStatus = p_newStatus WHERE intFileId = p_fileId AND intAccountId = p_accountId;
    SELECT v_result AS intResult;
END //

DELIMITER ;
