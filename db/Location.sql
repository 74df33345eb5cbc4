-- Practice locations (offices) of an account and their EMR mappings (SqlLocationProvider). Columns
-- spelled as the mappers of src/DAL/LocationProvider.cs read them.
-- intStatus is a BLL.Location.LocationStatus: 0 Active, 1 Deleted (which also sets IsDeleted,
-- DeletedBY and DtDeleted).
CREATE TABLE Location (
    intOfficeId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strLocationName VARCHAR(200),
    intStatus INT NOT NULL DEFAULT 0,
    strAddress VARCHAR(200),
    strAddress2 VARCHAR(200),
    strCity VARCHAR(100),
    intState INT,
    intZipCode VARCHAR(20),
    strPhone VARCHAR(50),
    strExtension VARCHAR(20),
    strMapUrl VARCHAR(500),
    HL7Location VARCHAR(200),
    IsDeleted BOOLEAN NOT NULL DEFAULT FALSE,
    DeletedBY INT,
    DtDeleted DATETIME,
    intPhoneId INT
);

-- The states (State) are in db/Account.sql.

-- Incoming EMR mappings: a string an EMR sends names one of the account's locations.
CREATE TABLE LocationMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLocationId INT,
    strMapping VARCHAR(200)
);

-- Outgoing EMR mappings: the string sent for a location; one per account and location.
CREATE TABLE OutgoingLocationMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLocationId INT,
    strMapping VARCHAR(200)
);

-- Rooms of a location as the EMR names them; one Selected per location.
CREATE TABLE LocationRoomMapping (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    LocationId INT,
    MappingString VARCHAR(200),
    OutboundMapping VARCHAR(200),
    Selected BOOLEAN NOT NULL DEFAULT FALSE
);

DELIMITER //

CREATE PROCEDURE SP_PELVELIN_AccountLocation_Add(p_accountId INT, p_repId INT, p_name VARCHAR(200), p_address VARCHAR(200),
    p_address2 VARCHAR(200), p_city VARCHAR(100), p_stateId INT, p_postal VARCHAR(20), p_phoneNumber VARCHAR(50),
    p_phoneExt VARCHAR(20), p_mapUrl VARCHAR(500), p_hl7Mapping VARCHAR(200))
BEGIN
    INSERT INTO Location (intAccountId, strLocationName, strAddress, strAddress2, strCity, intState, intZipCode, strPhone,
        strExtension, strMapUrl, HL7Location)
    VALUES (p_accountId, p_name, p_address, p_address2, p_city, p_stateId, p_postal, p_phoneNumber, p_phoneExt, p_mapUrl, p_hl7Mapping);
    SELECT LAST_INSERT_ID() AS intLocationId;
END //

-- A copy of the account's location, active; its id goes out both ways the caller may read it
-- (0 when the account has no such location).
CREATE PROCEDURE SP_PELVELIN_Account_Offices_Duplicate(p_accountId INT, p_locationId INT, INOUT p_ReturnValue INT)
BEGIN
    INSERT INTO Location (intAccountId, strLocationName, strAddress, strAddress2, strCity, intState, intZipCode, strPhone,
        strExtension, strMapUrl, HL7Location)
    SELECT intAccountId, strLocationName, strAddress, strAddress2, strCity, intState, intZipCode, strPhone,
        strExtension, strMapUrl, HL7Location
    FROM Location WHERE intOfficeId = p_locationId AND intAccountId = p_accountId;
    SET p_ReturnValue = IF(ROW_COUNT() > 0, LAST_INSERT_ID(), 0);
    SELECT p_ReturnValue AS `@ReturnValue`;
END //

-- A NULL (unsent) value leaves its column as it is.
CREATE PROCEDURE SP_PELVELIN_AccountLocation_Update(p_locationId INT, p_accountId INT, p_repId INT, p_name VARCHAR(200),
    p_address VARCHAR(200), p_address2 VARCHAR(200), p_city VARCHAR(100), p_stateId INT, p_postal VARCHAR(20),
    p_phoneNumber VARCHAR(50), p_phoneExt VARCHAR(20), p_mapUrl VARCHAR(500), p_hl7Mapping VARCHAR(200), p_status INT)
BEGIN
    UPDATE Location SET
        strLocationName = IFNULL(p_name, strLocationName),
        strAddress = IFNULL(p_address, strAddress),
        strAddress2 = IFNULL(p_address2, strAddress2),
        strCity = IFNULL(p_city, strCity),
        intState = IFNULL(p_stateId, intState),
        intZipCode = IFNULL(p_postal, intZipCode),
        strPhone = IFNULL(p_phoneNumber, strPhone),
        strExtension = IFNULL(p_phoneExt, strExtension),
        strMapUrl = IFNULL(p_mapUrl, strMapUrl),
        HL7Location = IFNULL(p_hl7Mapping, HL7Location),
        DeletedBY = CASE p_status WHEN 1 THEN p_repId WHEN 0 THEN NULL ELSE DeletedBY END,
        DtDeleted = CASE p_status WHEN 1 THEN NOW() WHEN 0 THEN NULL ELSE DtDeleted END,
        IsDeleted = IFNULL(p_status = 1, IsDeleted),
        intStatus = IFNULL(p_status, intStatus)
    WHERE intOfficeId = p_locationId AND intAccountId = p_accountId;
END //

-- The account's locations with state and the name of who deleted them; p_locationId NULL doesn't
-- filter, p_mapping keeps those whose HL7 mapping or an incoming EMR mapping is that string.
CREATE PROCEDURE Location_Retrieve(p_accountId INT, p_locationId INT, p_mapping VARCHAR(200))
BEGIN
    SELECT l.intOfficeId, l.intAccountId, l.strLocationName, l.intStatus, l.strAddress, l.strAddress2, l.strCity,
           l.intState, s.strStateCode, s.strStateName, l.intZipCode, l.strPhone, l.strExtension, l.IsDeleted,
           l.DeletedBY, l.DtDeleted, l.strMapUrl, l.HL7Location, m.strFirstName AS strDeleteFirstName,
           m.strLastName AS strDeleteLastName, l.intPhoneId
    FROM Location l
    LEFT JOIN State s ON s.intStateId = l.intState
    LEFT JOIN Member m ON m.intContactID = l.DeletedBY
    WHERE l.intAccountId = p_accountId AND (p_locationId IS NULL OR l.intOfficeId = p_locationId)
      AND (p_mapping IS NULL OR l.HL7Location = p_mapping
           OR EXISTS (SELECT 1 FROM LocationMapping x WHERE x.intAccountId = l.intAccountId AND x.intLocationId = l.intOfficeId AND x.strMapping = p_mapping))
    ORDER BY l.strLocationName, l.intOfficeId;
END //

CREATE PROCEDURE SP_PELVELIN_AccountLocation_Retrieve(p_locationId INT, p_accountId INT)
BEGIN
    CALL Location_Retrieve(p_accountId, IFNULL(p_locationId, 0), NULL);
END //

CREATE PROCEDURE SP_PELVELIN_AccountLocation_RetrieveAll(p_accountId INT)
BEGIN
    CALL Location_Retrieve(p_accountId, NULL, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_AccountLocations_RetrieveByMapping(p_accountId INT, p_officeName VARCHAR(200))
BEGIN
    CALL Location_Retrieve(p_accountId, NULL, IFNULL(p_officeName, ''));
END //

-- By state code or name; 0 when none matches.
CREATE PROCEDURE SP_PELVELIN_States_GET_Id(p_state VARCHAR(50), INOUT p_stateId INT)
BEGIN
    SET p_stateId = IFNULL((SELECT MIN(intStateId) FROM State WHERE strStateCode = TRIM(p_state) OR strStateName = TRIM(p_state)), 0);
END //

-- Incoming location mappings; p_result is the mapping's id.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationAdd(p_LocationId INT, p_accountId INT, p_mappingString VARCHAR(200), INOUT p_result INT)
BEGIN
    INSERT INTO LocationMapping (intAccountId, intLocationId, strMapping) VALUES (p_accountId, p_LocationId, p_mappingString);
    SET p_result = LAST_INSERT_ID();
END //

-- p_mappingId 0 adds one; p_result is the mapping's id (0 when the one to update isn't the account's).
CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationAddUpdate(p_mappingId INT, p_LocationId INT, p_accountId INT, p_mappingString VARCHAR(200), INOUT p_result INT)
BEGIN
    IF p_mappingId > 0 THEN
        UPDATE LocationMapping SET intLocationId = p_LocationId, strMapping = p_mappingString
        WHERE Id = p_mappingId AND intAccountId = p_accountId;
        SET p_result = IFNULL((SELECT Id FROM LocationMapping WHERE Id = p_mappingId AND intAccountId = p_accountId), 0);
    ELSE
        CALL SP_PELVELIN_EMRMappings_LocationAdd(p_LocationId, p_accountId, p_mappingString, p_result);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationRemove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_LocationId INT)
BEGIN
    DELETE FROM LocationMapping WHERE Id = p_mappingId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationsRemoveByLocation(p_accountId INT, p_LocationId INT)
BEGIN
    DELETE FROM LocationMapping WHERE intAccountId = p_accountId AND intLocationId = p_LocationId;
END //

CREATE PROCEDURE LocationMapping_Retrieve(p_outgoing BOOLEAN, p_accountId INT, p_locationId INT)
BEGIN
    SELECT x.Id, x.strMapping, x.intLocationId, l.strLocationName, x.intAccountId
    FROM (SELECT Id, strMapping, intLocationId, intAccountId FROM LocationMapping WHERE NOT p_outgoing
          UNION ALL
          SELECT Id, strMapping, intLocationId, intAccountId FROM OutgoingLocationMapping WHERE p_outgoing) x
    LEFT JOIN Location l ON l.intOfficeId = x.intLocationId
    WHERE x.intAccountId = p_accountId AND (p_locationId IS NULL OR x.intLocationId = p_locationId)
    ORDER BY x.Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationMappingsByLocationId(p_accountId INT, p_LocationId INT)
BEGIN
    CALL LocationMapping_Retrieve(FALSE, p_accountId, IFNULL(p_LocationId, 0));
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationMappingsByAccountId(p_accountId INT)
BEGIN
    CALL LocationMapping_Retrieve(FALSE, p_accountId, NULL);
END //

-- Outgoing location mappings, one per account and location; p_result is the mapping's id.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingLocationAddUpdate(p_LocationId INT, p_accountId INT, p_mappingString VARCHAR(200), INOUT p_result INT)
BEGIN
    SET p_result = (SELECT MIN(Id) FROM OutgoingLocationMapping WHERE intAccountId = p_accountId AND intLocationId = p_LocationId);
    IF p_result IS NULL THEN
        INSERT INTO OutgoingLocationMapping (intAccountId, intLocationId, strMapping) VALUES (p_accountId, p_LocationId, p_mappingString);
        SET p_result = LAST_INSERT_ID();
    ELSE
        UPDATE OutgoingLocationMapping SET strMapping = p_mappingString WHERE Id = p_result;
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingLocationRemove(p_mappingId INT, p_accountId INT, p_mapping VARCHAR(200), p_LocationId INT)
BEGIN
    DELETE FROM OutgoingLocationMapping WHERE Id = p_mappingId AND intAccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingLocationMappingByLocationId(p_accountId INT, p_LocationId INT)
BEGIN
    CALL LocationMapping_Retrieve(TRUE, p_accountId, IFNULL(p_LocationId, 0));
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_OutgoingLocationMappingByAccountId(p_accountId INT)
BEGIN
    CALL LocationMapping_Retrieve(TRUE, p_accountId, NULL);
END //

-- Room mappings; p_result is the new mapping's id.
CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationRoomAdd(p_locationId INT, p_accountId INT, p_mappingString VARCHAR(200),
    p_outboundMapping VARCHAR(200), INOUT p_result INT)
BEGIN
    INSERT INTO LocationRoomMapping (AccountId, LocationId, MappingString, OutboundMapping)
    VALUES (p_accountId, p_locationId, p_mappingString, p_outboundMapping);
    SET p_result = LAST_INSERT_ID();
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationRoomsRemoveByLocation(p_locationId INT, p_accountId INT)
BEGIN
    DELETE FROM LocationRoomMapping WHERE AccountId = p_accountId AND LocationId = p_locationId;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationRoomsSelectMapping(p_mappingId INT, p_locationId INT, p_accountId INT)
BEGIN
    UPDATE LocationRoomMapping SET Selected = (Id = p_mappingId) WHERE AccountId = p_accountId AND LocationId = p_locationId;
END //

CREATE PROCEDURE LocationRoomMapping_Retrieve(p_accountId INT, p_locationId INT, p_selectedOnly BOOLEAN)
BEGIN
    SELECT r.Id, r.MappingString, r.OutboundMapping, r.LocationId, l.strLocationName AS LocationName, r.Selected, r.AccountId
    FROM LocationRoomMapping r
    LEFT JOIN Location l ON l.intOfficeId = r.LocationId
    WHERE r.AccountId = p_accountId AND r.LocationId = p_locationId AND (NOT p_selectedOnly OR r.Selected)
    ORDER BY r.Id;
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationRoomMappingsByLocationId(p_accountId INT, p_LocationId INT)
BEGIN
    CALL LocationRoomMapping_Retrieve(p_accountId, p_LocationId, FALSE);
END //

CREATE PROCEDURE SP_PELVELIN_EMRMappings_LocationRoomMappingsSelectedByLocationId(p_accountId INT, p_locationId INT)
BEGIN
    CALL LocationRoomMapping_Retrieve(p_accountId, p_locationId, TRUE);
END //

DELIMITER ;
