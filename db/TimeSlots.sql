-- Time slots (SqlTimeSlotsProvider): booked slots, a doctor's weekly hours at a location, holidays
-- and slot rules. Columns spelled as the mappers of src/DAL/TimeSlotsProvider.cs read them.
-- StatusId is a BLL.TimeSlots.TimeSlotStatuses: 0 NotSet, 1 Deleted, 2 Live, 3 Canceled.
CREATE TABLE TimeSlot (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    HL7Id VARCHAR(100),
    DoctorId INT,
    LocationId INT,
    ProcedureId INT,
    StartTime DATETIME,
    EndTime DATETIME,
    StatusId INT NOT NULL DEFAULT 0,
    isCanceled BOOLEAN NOT NULL DEFAULT FALSE
);

-- One row per account, doctor and location; hours of the day for each weekday and its time off.
CREATE TABLE TimeSlotPreference (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT, DoctorId INT, LocationId INT,
    MondayStartHour INT, MondayEndHour INT, MondayOffStartHour INT, MondayOffEndHour INT,
    TuesdayStartHour INT, TuesdayEndHour INT, TuesdayOffStartHour INT, TuesdayOffEndHour INT,
    WednesdayStartHour INT, WednesdayEndHour INT, WednesdayOffStartHour INT, WednesdayOffEndHour INT,
    ThursdayStartHour INT, ThursdayEndHour INT, ThursdayOffStartHour INT, ThursdayOffEndHour INT,
    FridayStartHour INT, FridayEndHour INT, FridayOffStartHour INT, FridayOffEndHour INT,
    SaturdayStartHour INT, SaturdayEndHour INT, SaturdayOffStartHour INT, SaturdayOffEndHour INT,
    SundayStartHour INT, SundayEndHour INT, SundayOffStartHour INT, SundayOffEndHour INT,
    UNIQUE KEY (AccountId, DoctorId, LocationId)
);

-- Holiday is kept as the text the caller gave.
CREATE TABLE TimeSlotHoliday (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    DoctorId INT,
    LocationId INT,
    Holiday VARCHAR(50)
);

-- RuleTypeId is a BLL.TimeSlots.TimeSlotsRuleTypes.
CREATE TABLE TimeSlotRule (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(200),
    AccountId INT,
    LocationId INT,
    DoctorId INT,
    ProcedureId INT,
    RuleTypeId INT,
    MonthDay INT,
    Day INT,
    StartTime DATETIME,
    EndTime DATETIME,
    BreakStartTime DATETIME,
    BreakEndTime DATETIME
);

DELIMITER //

-- Adds a slot, or edits the one whose id is given; p_result is its id.
CREATE PROCEDURE SP_TimeSlot_AddEdit(p_Id BIGINT, p_accountId INT, p_hl7Id VARCHAR(100), p_doctorId INT,
    p_locationId INT, p_procedureId INT, p_startTime DATETIME, p_endTime DATETIME, p_statusId INT,
    p_isCanceled BOOLEAN, INOUT p_result INT)
BEGIN
    IF p_Id > 0 THEN
        UPDATE TimeSlot SET AccountId = p_accountId, HL7Id = p_hl7Id, DoctorId = p_doctorId, LocationId = p_locationId,
            ProcedureId = p_procedureId, StartTime = p_startTime, EndTime = p_endTime, StatusId = p_statusId,
            isCanceled = p_isCanceled
        WHERE Id = p_Id;
        SET p_result = p_Id;
    ELSE
        INSERT INTO TimeSlot (AccountId, HL7Id, DoctorId, LocationId, ProcedureId, StartTime, EndTime, StatusId, isCanceled)
        VALUES (p_accountId, p_hl7Id, p_doctorId, p_locationId, p_procedureId, p_startTime, p_endTime, p_statusId, p_isCanceled);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- The doctor's slots at the location that lie between the two times and are still booked
-- (neither canceled nor deleted).
CREATE PROCEDURE SP_TimeSlot_RetrieveBooked(p_accountId INT, p_doctorId INT, p_locationId INT,
    p_startTime DATETIME, p_endTime DATETIME)
BEGIN
    SELECT Id, AccountId, DoctorId, LocationId, ProcedureId, StartTime, EndTime, StatusId, isCanceled
    FROM TimeSlot
    WHERE AccountId = p_accountId AND DoctorId = p_doctorId AND LocationId = p_locationId
      AND StartTime >= p_startTime AND EndTime <= p_endTime
      AND NOT isCanceled AND StatusId NOT IN (1, 3)
    ORDER BY StartTime, Id;
END //

CREATE PROCEDURE SP_TimeSlot_RetrieveByHL7Id(p_accountId INT, p_hl7Id VARCHAR(100))
BEGIN
    SELECT Id, AccountId, DoctorId, LocationId, ProcedureId, StartTime, EndTime, StatusId, isCanceled
    FROM TimeSlot
    WHERE AccountId = p_accountId AND HL7Id = p_hl7Id
    ORDER BY Id DESC
    LIMIT 1;
END //

CREATE PROCEDURE SP_TimeSlot_UpdateStatusByHL7(p_accountId INT, p_hl7Id VARCHAR(100), p_statusId INT)
BEGIN
    UPDATE TimeSlot SET StatusId = p_statusId WHERE AccountId = p_accountId AND HL7Id = p_hl7Id;
END //

-- Saves the week's hours of the doctor at the location (one row each); p_result is the row's id.
CREATE PROCEDURE SP_TimeSlotPreferences_AddUpdate(p_accountId INT, p_doctorId INT, p_locationId INT,
    p_mondayStart INT, p_mondayEnd INT, p_tuesdayStart INT, p_tuesdayEnd INT, p_wednesdayStart INT, p_wednesdayEnd INT,
    p_thursdayStart INT, p_thursdayEnd INT, p_fridayStart INT, p_fridayEnd INT, p_saturdayStart INT, p_saturdayEnd INT,
    p_sundayStart INT, p_sundayEnd INT,
    p_mondayOffStart INT, p_mondayOffEnd INT, p_tuesdayOffStart INT, p_tuesdayOffEnd INT,
    p_wednesdayOffStart INT, p_wednesdayOffEnd INT, p_thursdayOffStart INT, p_thursdayOffEnd INT,
    p_fridayOffStart INT, p_fridayOffEnd INT, p_saturdayOffStart INT, p_saturdayOffEnd INT,
    p_sundayOffStart INT, p_sundayOffEnd INT, INOUT p_result INT)
BEGIN
    INSERT INTO TimeSlotPreference (AccountId, DoctorId, LocationId) VALUES (p_accountId, p_doctorId, p_locationId)
        ON DUPLICATE KEY UPDATE Id = LAST_INSERT_ID(Id);
    SET p_result = LAST_INSERT_ID();
    UPDATE TimeSlotPreference SET
        MondayStartHour = p_mondayStart, MondayEndHour = p_mondayEnd, MondayOffStartHour = p_mondayOffStart, MondayOffEndHour = p_mondayOffEnd,
        TuesdayStartHour = p_tuesdayStart, TuesdayEndHour = p_tuesdayEnd, TuesdayOffStartHour = p_tuesdayOffStart, TuesdayOffEndHour = p_tuesdayOffEnd,
        WednesdayStartHour = p_wednesdayStart, WednesdayEndHour = p_wednesdayEnd, WednesdayOffStartHour = p_wednesdayOffStart, WednesdayOffEndHour = p_wednesdayOffEnd,
        ThursdayStartHour = p_thursdayStart, ThursdayEndHour = p_thursdayEnd, ThursdayOffStartHour = p_thursdayOffStart, ThursdayOffEndHour = p_thursdayOffEnd,
        FridayStartHour = p_fridayStart, FridayEndHour = p_fridayEnd, FridayOffStartHour = p_fridayOffStart, FridayOffEndHour = p_fridayOffEnd,
        SaturdayStartHour = p_saturdayStart, SaturdayEndHour = p_saturdayEnd, SaturdayOffStartHour = p_saturdayOffStart, SaturdayOffEndHour = p_saturdayOffEnd,
        SundayStartHour = p_sundayStart, SundayEndHour = p_sundayEnd, SundayOffStartHour = p_sundayOffStart, SundayOffEndHour = p_sundayOffEnd
    WHERE Id = p_result;
END //

-- Saves one weekday's hours (p_dayOfWeek numbered as System.DayOfWeek: 0 Sunday ... 6 Saturday),
-- keeping the other days; p_result is the row's id.
CREATE PROCEDURE SP_TimeSlotDayPreferences_AddUpdate(p_accountId INT, p_doctorId INT, p_locationId INT,
    p_start INT, p_end INT, p_dayOfWeek INT, INOUT p_result INT)
BEGIN
    INSERT INTO TimeSlotPreference (AccountId, DoctorId, LocationId) VALUES (p_accountId, p_doctorId, p_locationId)
        ON DUPLICATE KEY UPDATE Id = LAST_INSERT_ID(Id);
    SET p_result = LAST_INSERT_ID();
    UPDATE TimeSlotPreference SET
        SundayStartHour = IF(p_dayOfWeek = 0, p_start, SundayStartHour), SundayEndHour = IF(p_dayOfWeek = 0, p_end, SundayEndHour),
        MondayStartHour = IF(p_dayOfWeek = 1, p_start, MondayStartHour), MondayEndHour = IF(p_dayOfWeek = 1, p_end, MondayEndHour),
        TuesdayStartHour = IF(p_dayOfWeek = 2, p_start, TuesdayStartHour), TuesdayEndHour = IF(p_dayOfWeek = 2, p_end, TuesdayEndHour),
        WednesdayStartHour = IF(p_dayOfWeek = 3, p_start, WednesdayStartHour), WednesdayEndHour = IF(p_dayOfWeek = 3, p_end, WednesdayEndHour),
        ThursdayStartHour = IF(p_dayOfWeek = 4, p_start, ThursdayStartHour), ThursdayEndHour = IF(p_dayOfWeek = 4, p_end, ThursdayEndHour),
        FridayStartHour = IF(p_dayOfWeek = 5, p_start, FridayStartHour), FridayEndHour = IF(p_dayOfWeek = 5, p_end, FridayEndHour),
        SaturdayStartHour = IF(p_dayOfWeek = 6, p_start, SaturdayStartHour), SaturdayEndHour = IF(p_dayOfWeek = 6, p_end, SaturdayEndHour)
    WHERE Id = p_result;
END //

CREATE PROCEDURE SP_TimeSlotPreferences_RetrieveByAccountId(p_accountId INT)
BEGIN
    CALL SP_TimeSlotPreferences_Retrieve(p_accountId, NULL, NULL);
END //

-- A NULL doctor or location (only RetrieveByAccountId sends one) matches any.
CREATE PROCEDURE SP_TimeSlotPreferences_Retrieve(p_accountId INT, p_doctorId INT, p_locationId INT)
BEGIN
    SELECT AccountId, DoctorId, LocationId,
        MondayStartHour, MondayEndHour, MondayOffStartHour, MondayOffEndHour,
        TuesdayStartHour, TuesdayEndHour, TuesdayOffStartHour, TuesdayOffEndHour,
        WednesdayStartHour, WednesdayEndHour, WednesdayOffStartHour, WednesdayOffEndHour,
        ThursdayStartHour, ThursdayEndHour, ThursdayOffStartHour, ThursdayOffEndHour,
        FridayStartHour, FridayEndHour, FridayOffStartHour, FridayOffEndHour,
        SaturdayStartHour, SaturdayEndHour, SaturdayOffStartHour, SaturdayOffEndHour,
        SundayStartHour, SundayEndHour, SundayOffStartHour, SundayOffEndHour
    FROM TimeSlotPreference
    WHERE AccountId = p_accountId AND (p_doctorId IS NULL OR DoctorId = p_doctorId)
      AND (p_locationId IS NULL OR LocationId = p_locationId)
    ORDER BY Id;
END //

CREATE PROCEDURE SP_TimeSlotHolidayPreferences_Add(p_AccountId INT, p_DoctorId INT, p_LocationId INT, p_Holiday VARCHAR(50))
BEGIN
    INSERT INTO TimeSlotHoliday (AccountId, DoctorId, LocationId, Holiday)
    VALUES (p_AccountId, p_DoctorId, p_LocationId, p_Holiday);
END //

CREATE PROCEDURE SP_TimeSlotHolidayPreferences_Get(p_AccountId INT, p_DoctorId INT, p_LocationId INT)
BEGIN
    SELECT Id, AccountId, DoctorId, LocationId, Holiday FROM TimeSlotHoliday
    WHERE AccountId = p_AccountId AND DoctorId = p_DoctorId AND LocationId = p_LocationId
    ORDER BY Id;
END //

CREATE PROCEDURE SP_TimeSlotHolidayPreferences_Delete(p_Id INT)
BEGIN
    DELETE FROM TimeSlotHoliday WHERE Id = p_Id;
END //

-- Adds a rule, or edits the account's rule whose id is given. A time the caller leaves out is NULL.
CREATE PROCEDURE SP_TimeSlotRules_AddEdit(p_Id INT, p_Name VARCHAR(200), p_AccountId INT, p_LocationId INT,
    p_DoctorId INT, p_ProcedureId INT, p_RuleTypeId INT, p_MonthDay INT, p_Day INT, p_StartTime DATETIME,
    p_EndTime DATETIME, p_BreakStartTime DATETIME, p_BreakEndTime DATETIME)
BEGIN
    IF p_Id > 0 THEN
        UPDATE TimeSlotRule SET Name = p_Name, LocationId = p_LocationId, DoctorId = p_DoctorId, ProcedureId = p_ProcedureId,
            RuleTypeId = p_RuleTypeId, MonthDay = p_MonthDay, Day = p_Day, StartTime = p_StartTime, EndTime = p_EndTime,
            BreakStartTime = p_BreakStartTime, BreakEndTime = p_BreakEndTime
        WHERE Id = p_Id AND AccountId = p_AccountId;
    ELSE
        INSERT INTO TimeSlotRule (Name, AccountId, LocationId, DoctorId, ProcedureId, RuleTypeId, MonthDay, Day,
            StartTime, EndTime, BreakStartTime, BreakEndTime)
        VALUES (p_Name, p_AccountId, p_LocationId, p_DoctorId, p_ProcedureId, p_RuleTypeId, p_MonthDay, p_Day,
            p_StartTime, p_EndTime, p_BreakStartTime, p_BreakEndTime);
    END IF;
END //

CREATE PROCEDURE SP_TimeSlotRules_RetrieveAll(p_AccountId INT)
BEGIN
    SELECT * FROM TimeSlotRule WHERE AccountId = p_AccountId ORDER BY Id;
END //

CREATE PROCEDURE SP_TimeSlotRules_Retrieve(p_AccountId INT, p_DoctorId INT, p_LocationId INT)
BEGIN
    SELECT * FROM TimeSlotRule
    WHERE AccountId = p_AccountId AND DoctorId = p_DoctorId AND LocationId = p_LocationId
    ORDER BY Id;
END //

CREATE PROCEDURE SP_TimeSlotRules_RetrieveById(p_Id INT, p_AccountId INT)
BEGIN
    SELECT * FROM TimeSlotRule WHERE Id = p_Id AND AccountId = p_AccountId;
END //

CREATE PROCEDURE SP_TimeSlotRules_Delete(p_Id INT, p_AccountId INT)
BEGIN
    DELETE FROM TimeSlotRule WHERE Id = p_Id AND AccountId = p_AccountId;
END //

DELIMITER ;
