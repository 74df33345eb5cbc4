-- Procedures (treatments) an account offers, and their mappings (SqlProcedureProvider). Columns
-- spelled as the mappers of src/DAL/ProcedureProvider.cs read them. The procedure table is
-- Procedures: PROCEDURE is a reserved word in MariaDB.
CREATE TABLE MedicalField (
    intMedicalFieldId INT AUTO_INCREMENT PRIMARY KEY,
    strMedicalFieldName VARCHAR(100)
);

-- intAccountId: the account that created it; 0 for a global procedure (one of the defaults).
CREATE TABLE Procedures (
    intProcedureID INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT NOT NULL DEFAULT 0,
    strProcedureName VARCHAR(64),
    intMedicalFieldId INT,
    IsPELVELINVerified BOOLEAN NOT NULL DEFAULT FALSE,
    intIsDeleted INT NOT NULL DEFAULT 0
);

-- The procedures an account offers (its own and global ones).
CREATE TABLE AccountProcedure (
    intAccountId INT NOT NULL,
    intProcedureID INT NOT NULL,
    PRIMARY KEY (intAccountId, intProcedureID)
);

-- The procedures of an appointment (an activity of the account).
CREATE TABLE AppointmentProcedure (
    intAccountId INT NOT NULL,
    intActivityId BIGINT NOT NULL,
    intProcedureID INT NOT NULL,
    PRIMARY KEY (intActivityId, intProcedureID)
);

-- A lead's procedures of interest.
CREATE TABLE LeadProcedure (
    intLeadId BIGINT NOT NULL,
    intProcedureID INT NOT NULL,
    PRIMARY KEY (intLeadId, intProcedureID)
);

-- Incoming EMR mappings: a string an EMR sends names one of the account's procedures.
CREATE TABLE ProcedureMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intProcedureId INT,
    strMapping VARCHAR(200)
);

-- Incoming EMR mappings of a string to a procedure (appointment) type; one type per string.
CREATE TABLE ProcedureTypeMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strMapping VARCHAR(200),
    intEMRMappingType INT
);

-- Outgoing EMR mappings: the string sent for a procedure; one per account and procedure.
CREATE TABLE OutgoingProcedureMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    ProcedureId INT,
    MappingString VARCHAR(200)
);

-- Outbound mappings of a procedure to appointment types; one Selected per account and procedure.
CREATE TABLE OutboundProcedureTypeMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    ProcedureID INT,
    AppointmentTypeId INT,
    MappingStringId VARCHAR(200),
    MappingString VARCHAR(200),
    Selected BOOLEAN NOT NULL DEFAULT FALSE
);

-- Website mappings: a string a web form sends names one of the account's procedures.
CREATE TABLE WebProcedureMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intProcedureId INT,
    strMapping VARCHAR(200)
);

DELIMITER //

-- A new procedure of the account, offered by it; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_Procedures_Create(p_accountId INT, p_procedureName VARCHAR(64), p_medicalFieldId INT, INOUT p_result INT)
BEGIN
    INSERT INTO Procedures (intAccountId, strProcedureName, intMedicalFieldId) VALUES (p_accountId, p_procedureName, p_medicalFieldId);
    SET p_result = LAST_INSERT_ID();
    INSERT IGNORE INTO AccountProcedure (intAccountId, intProcedureID) VALUES (p_accountId, p_result);
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_AddToAccount(p_accountId INT, p_procedureId INT)
BEGIN
    INSERT IGNORE INTO AccountProcedure (intAccountId, intProcedureID) VALUES (p_accountId, p_procedureId);
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RemoveFromAccount(p_accountId INT, p_procedureId INT)
BEGIN
    DELETE FROM AccountProcedure WHERE intAccountId = p_accountId AND intProcedureID = p_procedureId;
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_AddToAppointment(p_accountId INT, p_activityId BIGINT, p_procedureId INT)
BEGIN
    INSERT IGNORE INTO AppointmentProcedure (intAccountId, intActivityId, intProcedureID) VALUES (p_accountId, p_activityId, p_procedureId);
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RemoveFromAppointment(p_accountId INT, p_activityId BIGINT, p_procedureId INT)
BEGIN
    DELETE FROM AppointmentProcedure WHERE intAccountId = p_accountId AND intActivityId = p_activityId AND intProcedureID = p_procedureId;
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_ClearAppointment(p_accountId INT, p_activityId BIGINT)
BEGIN
    DELETE FROM AppointmentProcedure WHERE intAccountId = p_accountId AND intActivityId = p_activityId;
END //

-- The procedures an account offers, by name; p_medicalFieldId NULL doesn't filter, p_globalOnly
-- keeps the global ones, p_name NULL doesn't filter.
CREATE PROCEDURE Procedures_RetrieveForAccount(p_accountId INT, p_medicalFieldId INT, p_globalOnly BOOLEAN, p_name VARCHAR(200))
BEGIN
    SELECT ap.intAccountId, p.intProcedureID, p.strProcedureName, p.intMedicalFieldId, f.strMedicalFieldName,
           p.IsPELVELINVerified, p.intIsDeleted
    FROM AccountProcedure ap
    JOIN Procedures p ON p.intProcedureID = ap.intProcedureID
    LEFT JOIN MedicalField f ON f.intMedicalFieldId = p.intMedicalFieldId
    WHERE ap.intAccountId = p_accountId
      AND (p_medicalFieldId IS NULL OR p.intMedicalFieldId = p_medicalFieldId)
      AND (NOT p_globalOnly OR p.intAccountId = 0)
      AND (p_name IS NULL OR p.strProcedureName = p_name)
    ORDER BY p.strProcedureName, p.intProcedureID;
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveByAccountId(p_accountID INT)
BEGIN
    CALL Procedures_RetrieveForAccount(p_accountID, NULL, FALSE, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveFieldId(p_accountID INT, p_medicalFieldId INT)
BEGIN
    CALL Procedures_RetrieveForAccount(p_accountID, p_medicalFieldId, FALSE, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveGlobal(p_accountID INT)
BEGIN
    CALL Procedures_RetrieveForAccount(p_accountID, NULL, TRUE, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveByName(p_accountId INT, p_procedureName VARCHAR(200))
BEGIN
    CALL Procedures_RetrieveForAccount(p_accountId, NULL, FALSE, IFNULL(p_procedureName, ''));
END //

-- The global procedures.
CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveDefaults()
BEGIN
    SELECT p.intAccountId, p.intProcedureID, p.strProcedureName, p.intMedicalFieldId, f.strMedicalFieldName,
           p.IsPELVELINVerified, p.intIsDeleted
    FROM Procedures p
    LEFT JOIN MedicalField f ON f.intMedicalFieldId = p.intMedicalFieldId
    WHERE p.intAccountId = 0
    ORDER BY p.strProcedureName, p.intProcedureID;
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveByProcedureId(p_procedureId INT)
BEGIN
    SELECT p.intAccountId, p.intProcedureID, p.strProcedureName, p.intMedicalFieldId, f.strMedicalFieldName,
           p.IsPELVELINVerified, p.intIsDeleted
    FROM Procedures p
    LEFT JOIN MedicalField f ON f.intMedicalFieldId = p.intMedicalFieldId
    WHERE p.intProcedureID = p_procedureId;
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveByLeadId(p_leadId BIGINT)
BEGIN
    SELECT p.intAccountId, p.intProcedureID, p.strProcedureName, p.intMedicalFieldId, f.strMedicalFieldName,
           p.IsPELVELINVerified, p.intIsDeleted
    FROM LeadProcedure l
    JOIN Procedures p ON p.intProcedureID = l.intProcedureID
    LEFT JOIN MedicalField f ON f.intMedicalFieldId = p.intMedicalFieldId
    WHERE l.intLeadId = p_leadId
    ORDER BY p.strProcedureName, p.intProcedureID;
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveByAppointmentId(p_appointmentId BIGINT)
BEGIN
    SELECT a.intAccountId, p.intProcedureID, p.strProcedureName, p.intMedicalFieldId, f.strMedicalFieldName,
           p.IsPELVELINVerified, p.intIsDeleted
    FROM AppointmentProcedure a
    JOIN Procedures p ON p.intProcedureID = a.intProcedureID
    LEFT JOIN MedicalField f ON f.intMedicalFieldId = p.intMedicalFieldId
    WHERE a.intActivityId = p_appointmentId
    ORDER BY p.strProcedureName, p.intProcedureID;
END //

-- Adds to the lead the procedures whose ids p_procedureData lists ('|' between them; an item
-- that is no procedure's id is skipped). Result: how many of the listed procedures the lead has.
CREATE PROCEDURE SP_PELVELIN_LeadDetails_SaveProcedures(p_leadId BIGINT, p_procedureData TEXT)
BEGIN
    DECLARE v_rest TEXT DEFAULT IFNULL(p_procedureData, '');
    DECLARE v_item VARCHAR(200);
    DECLARE v_count INT DEFAULT 0;
    WHILE v_rest <> '' DO
        SET v_item = TRIM(SUBSTRING_INDEX(v_rest, '|', 1));
        SET v_rest = IF(LOCATE('|', v_rest) > 0, SUBSTRING(v_rest, LOCATE('|', v_rest) + 1), '');
        IF v_item REGEXP '^[0-9]+$' AND EXISTS (SELECT 1 FROM Procedures WHERE intProcedureID = v_item) THEN
            INSERT IGNORE INTO LeadProcedure (intLeadId, intProcedureID) VALUES (p_leadId, v_item);
            SET v_count = v_count + 1;
        END IF;
    END WHILE;
    SELECT v_count AS Result;
END //

CREATE PROCEDURE SP_PELVELIN_LeadDetails_CheckProcedure(p_leadId BIGINT, p_procedureId INT)
BEGIN
    SELECT EXISTS (SELECT 1 FROM LeadProcedure WHERE intLeadId = p_leadId AND intProcedureID = p_procedureId) AS result;
END //

-- result: whether the procedure was added (false when the lead had it already).
CREATE PROCEDURE SP_PELVELIN_LeadDetails_AddProcedure(p_leadId BIGINT, p_procedureId INT)
BEGIN
    INSERT IGNORE INTO LeadProcedure (intLeadId, intProcedureID) VALUES (p_leadId, p_procedureId);
    SELECT ROW_COUNT() > 0 AS result;
END //

-- SP_PELVELIN_Campaign_ActiveProcedureMarketingByProcedureId (also called here) is in db/Campaign.sql.

-- Incoming procedure mappings.
CREATE PROCEDURE SP_PELVELIN_ProcedureMapping_Add(p_procedureId INT, p_accountId INT, p_mappingString VARCHAR(200), INOUT p_result INT)
BEGIN
    INSERT INTO ProcedureMapping (intAccountId, intProcedureId, strMapping) VALUES (p_accountId, p_procedureId, p_mappingString);
    SET p_result = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_ProcedureMappings_AddUpdate(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_procedureId INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE ProcedureMapping SET intProcedureId = p_procedureId, strMapping = p_mapping
        WHERE Id = p_mappingId AND intAccountId = p_accountId;
    ELSE
        INSERT INTO ProcedureMapping (intAccountId, intProcedureId, strMapping) VALUES (p_accountId, p_procedureId, p_mapping);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_ProcedureMappings_Remove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_procedureId INT)
BEGIN
    DELETE FROM ProcedureMapping WHERE Id = p_mappingId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_ProcedureMappings_RemoveAll(p_accountId INT)
BEGIN
    DELETE FROM ProcedureMapping WHERE intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_ProcedureMappings_RetrieveByAccount(p_accountId INT)
BEGIN
    SELECT m.Id, m.intAccountId, m.intProcedureId, p.strProcedureName AS Name, m.strMapping
    FROM ProcedureMapping m
    LEFT JOIN Procedures p ON p.intProcedureID = m.intProcedureId
    WHERE m.intAccountId = p_accountId
    ORDER BY m.Id;
END //

CREATE PROCEDURE SP_PELVELIN_Procedures_RetrieveMappings(p_accountId INT)
BEGIN
    CALL SP_PELVELIN_ProcedureMappings_RetrieveByAccount(p_accountId);
END //

-- Incoming procedure type mappings: sets the type of the account's mapping string; p_result is
-- the mapping's id.
CREATE PROCEDURE SP_PELVELIN_Procedure_EMRMappings_AddUpdate(p_mappingTypeId INT, p_accountId INT, p_mappingString VARCHAR(200), INOUT p_result INT)
BEGIN
    SET p_result = (SELECT MIN(Id) FROM ProcedureTypeMapping WHERE intAccountId = p_accountId AND strMapping = p_mappingString);
    IF p_result IS NULL THEN
        INSERT INTO ProcedureTypeMapping (intAccountId, strMapping, intEMRMappingType) VALUES (p_accountId, p_mappingString, p_mappingTypeId);
        SET p_result = LAST_INSERT_ID();
    ELSE
        UPDATE ProcedureTypeMapping SET intEMRMappingType = p_mappingTypeId WHERE Id = p_result;
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_Appointment_RetrieveTypes(p_accountId INT)
BEGIN
    SELECT intAccountId, strMapping, intEMRMappingType FROM ProcedureTypeMapping WHERE intAccountId = p_accountId ORDER BY Id;
END //

-- Outgoing procedure mappings, one per account and procedure; p_result is the mapping's id.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingProcedureAddUpdate(p_ProcedureId INT, p_accountId INT, p_mappingString VARCHAR(200), INOUT p_result INT)
BEGIN
    SET p_result = (SELECT MIN(Id) FROM OutgoingProcedureMapping WHERE AccountId = p_accountId AND ProcedureId = p_ProcedureId);
    IF p_result IS NULL THEN
        INSERT INTO OutgoingProcedureMapping (AccountId, ProcedureId, MappingString) VALUES (p_accountId, p_ProcedureId, p_mappingString);
        SET p_result = LAST_INSERT_ID();
    ELSE
        UPDATE OutgoingProcedureMapping SET MappingString = p_mappingString WHERE Id = p_result;
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingProcedureRemove(p_mappingId INT, p_accountId INT, p_ProcedureId INT)
BEGIN
    DELETE FROM OutgoingProcedureMapping WHERE Id = p_mappingId AND AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingProcedureMappingByProcedureId(p_accountId INT, p_ProcedureId INT)
BEGIN
    SELECT o.Id, o.MappingString, o.ProcedureId, p.strProcedureName, o.AccountId
    FROM OutgoingProcedureMapping o
    LEFT JOIN Procedures p ON p.intProcedureID = o.ProcedureId
    WHERE o.AccountId = p_accountId AND o.ProcedureId = p_ProcedureId;
END //

-- Outbound procedure type mappings: p_mappingId 0 adds one; p_result is the mapping's id (0
-- when the one to update isn't the account's).
CREATE PROCEDURE SP_PELVELIN_OutboundProcedureTypeMapping_AddUpdate(p_mappingId INT, p_procedureId INT, p_accountId INT,
    p_mappingString VARCHAR(200), p_mappingStringId VARCHAR(200), p_appointmentTypeId INT, INOUT p_result INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE OutboundProcedureTypeMapping SET ProcedureID = p_procedureId, MappingString = p_mappingString,
            MappingStringId = p_mappingStringId, AppointmentTypeId = p_appointmentTypeId
        WHERE Id = p_mappingId AND AccountId = p_accountId;
        SET p_result = IFNULL((SELECT Id FROM OutboundProcedureTypeMapping WHERE Id = p_mappingId AND AccountId = p_accountId), 0);
    ELSE
        INSERT INTO OutboundProcedureTypeMapping (AccountId, ProcedureID, AppointmentTypeId, MappingStringId, MappingString)
        VALUES (p_accountId, p_procedureId, p_appointmentTypeId, p_mappingStringId, p_mappingString);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- p_result: how many were removed.
CREATE PROCEDURE SP_PELVELIN_OutboundProcedureTypeMapping_Remove(p_mappingId INT, p_accountId INT, INOUT p_result INT)
BEGIN
    DELETE FROM OutboundProcedureTypeMapping WHERE Id = p_mappingId AND AccountId = p_accountId;
    SET p_result = ROW_COUNT();
END //

-- Selects the mapping among those of its procedure; p_result is 1 when the account has it, else 0.
CREATE PROCEDURE SP_PELVELIN_OutboundProcedureTypeMapping_UpdateSelected(p_accountId INT, p_mappingId INT, INOUT p_result INT)
BEGIN
    DECLARE v_procedureId INT;
    SET v_procedureId = (SELECT ProcedureID FROM OutboundProcedureTypeMapping WHERE Id = p_mappingId AND AccountId = p_accountId);
    SET p_result = IF(v_procedureId IS NULL, 0, 1);
    UPDATE OutboundProcedureTypeMapping SET Selected = (Id = p_mappingId)
    WHERE AccountId = p_accountId AND ProcedureID = v_procedureId;
END //

CREATE PROCEDURE OutboundProcedureTypeMapping_Retrieve(p_accountId INT, p_procedureId INT)
BEGIN
    SELECT o.Id, o.AccountId, o.ProcedureID, p.strProcedureName AS ProcedureName, o.AppointmentTypeId,
           o.MappingStringId, o.MappingString, o.Selected
    FROM OutboundProcedureTypeMapping o
    LEFT JOIN Procedures p ON p.intProcedureID = o.ProcedureID
    WHERE o.AccountId = p_accountId AND (p_procedureId IS NULL OR o.ProcedureID = p_procedureId)
    ORDER BY o.ProcedureID, o.Id;
END //

CREATE PROCEDURE SP_PELVELIN_OutboundProcedureTypeMapping_RetrieveByProcedureId(p_accountId INT, p_procedureId INT)
BEGIN
    CALL OutboundProcedureTypeMapping_Retrieve(p_accountId, IFNULL(p_procedureId, 0));
END //

CREATE PROCEDURE SP_PELVELIN_OutboundProcedureTypeMapping_RetrieveByAccountId(p_accountId INT)
BEGIN
    CALL OutboundProcedureTypeMapping_Retrieve(p_accountId, NULL);
END //

-- Website procedure mappings: p_mappingId 0 adds one.
CREATE PROCEDURE SP_PELVELIN_WebProcedureMappings_AddUpdate(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_procedureId INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE WebProcedureMapping SET intProcedureId = p_procedureId, strMapping = p_mapping
        WHERE Id = p_mappingId AND intAccountId = p_accountId;
    ELSE
        INSERT INTO WebProcedureMapping (intAccountId, intProcedureId, strMapping) VALUES (p_accountId, p_procedureId, p_mapping);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_WebProcedureMappings_Remove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_procedureId INT)
BEGIN
    DELETE FROM WebProcedureMapping WHERE Id = p_mappingId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_WebProcedureMappings_RetrieveByAccount(p_accountId INT)
BEGIN
    SELECT w.Id, w.intAccountId, w.intProcedureId, p.strProcedureName AS Name, w.strMapping
    FROM WebProcedureMapping w
    LEFT JOIN Procedures p ON p.intProcedureID = w.intProcedureId
    WHERE w.intAccountId = p_accountId
    ORDER BY w.Id;
END //

DELIMITER ;
