-- Marketing campaigns (SqlCampaignProvider). Columns spelled as the mappers of src/DAL/CampaignProvider.cs
-- read them. A campaign (Status: BLL.MarketingCampaign.CampaignStatus, 0 Pending, 1 Live, 2 Testing,
-- 3 Deleted) targets the leads of its published lead view (ViewId); a view (Status: CampaignViewStatus,
-- 0 Pending, 1 Live, 2 Deleted) has filters (TypeId: CampaignViewFilterTypes) and their values. Filters and
-- flowchart items (CampaignMessage) come in a live and a pending copy (Pending); their Status is 0 Live,
-- 1 Deleted (marked), 2 Pending. A flowchart item keeps its id (CampaignMessageId) apart from its row: a
-- new item takes its row's id, and a pending copy can be repointed to the id its live copy got.
-- Campaign jobs and action jobs are in db/CampaignJob.sql.
CREATE TABLE Campaign (
    CampaignId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    ViewId INT,
    Status INT NOT NULL DEFAULT 0,
    TypeId INT,
    CampaignName VARCHAR(255),
    Description TEXT,
    CreatedById INT,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    OverrideEndCriteria BOOLEAN NOT NULL DEFAULT 0,
    IsDefault BOOLEAN NOT NULL DEFAULT 0,
    LastStatusUpdateDate DATETIME
);
CREATE TABLE LeadView (
    ViewId INT AUTO_INCREMENT PRIMARY KEY,
    CampaignId INT,
    AccountId INT,
    ViewName VARCHAR(255),
    Description TEXT,
    Roles VARCHAR(500),
    Status INT NOT NULL DEFAULT 0,
    CreatedById INT,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
CREATE TABLE LeadViewFilter (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    LeadViewId INT,
    TypeId INT,
    Status INT NOT NULL DEFAULT 0,
    Pending BOOLEAN NOT NULL DEFAULT 0
);
CREATE TABLE LeadViewFilterValue (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    FilterId BIGINT,
    ViewId INT,
    Value VARCHAR(200)
);
-- MessageTypeId: CampaignFlowChartItemTypes (1 Email, 2 Text, 3 VoiceMessage, 4 OutboundCall, 5 If,
-- 6 Reminder); MessageId: the email, text or voice message it sends; Description: the subject line.
CREATE TABLE CampaignMessage (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    CampaignMessageId BIGINT,
    Pending BOOLEAN NOT NULL DEFAULT 0,
    CampaignId INT,
    AccountId INT,
    MessageTypeId INT,
    MessageId INT,
    Description VARCHAR(1000),
    Message TEXT,
    FromEmail VARCHAR(255),
    FromPhone VARCHAR(50),
    Height INT,
    Width INT,
    `Left` DOUBLE,
    `Top` DOUBLE,
    IfType INT,
    IfValue VARCHAR(500),
    IsIfChild BOOLEAN NOT NULL DEFAULT 0,
    SortOrder INT,
    Status INT NOT NULL DEFAULT 0,
    SignatureId INT,
    UseAssignedRep BOOLEAN NOT NULL DEFAULT 0,
    WhenDate DATETIME,
    WhenCount INT,
    WhenTypeId INT,
    IsMandatory BOOLEAN NOT NULL DEFAULT 0
);
-- A test run of a campaign (StatusId: CampaignTestDetailStatus, 0 Pending, 1 InProgress, 2 Completed),
-- sent to the given address and phone; MessageInterval 0 stands for the default.
CREATE TABLE CampaignTestDetails (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    CampaignId INT,
    AccountId INT,
    EmailAddress VARCHAR(255),
    CellPhone VARCHAR(50),
    UsePending BOOLEAN NOT NULL DEFAULT 0,
    MessageInterval INT NOT NULL DEFAULT 0,
    StatusId INT NOT NULL DEFAULT 0,
    CreatedById INT,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdateDate DATETIME
);
-- Whether an account may send campaign (blast) texts (its A2P registration), with the messages shown.
CREATE TABLE AccountCampaignTextStatus (
    AccountId INT PRIMARY KEY,
    TextStatus BOOLEAN NOT NULL DEFAULT 0,
    A2PMessage1 TEXT,
    A2PMessage2 TEXT,
    isLink BOOLEAN NOT NULL DEFAULT 0,
    LinkPopMsg TEXT
);

DELIMITER //

-- ---------- campaigns ----------

-- Adds a campaign (p_campaignId 0) or changes the account's one given; p_result is its id (0: none such).
CREATE PROCEDURE SP_PELVELIN_Campaign_AddUpdate(p_campaignId INT, p_accountId INT, p_typeId INT, p_userId INT,
    p_name VARCHAR(255), p_description TEXT, p_status INT, INOUT p_result INT)
BEGIN
    IF p_campaignId > 0 THEN
        SET p_result = IFNULL((SELECT CampaignId FROM Campaign WHERE CampaignId = p_campaignId AND AccountId = p_accountId), 0);
        UPDATE Campaign SET TypeId = p_typeId, CampaignName = p_name, Description = p_description,
            LastStatusUpdateDate = IF(Status <> p_status, NOW(), LastStatusUpdateDate), Status = p_status
        WHERE CampaignId = p_result;
    ELSE
        INSERT INTO Campaign (AccountId, TypeId, CreatedById, CampaignName, Description, Status, LastStatusUpdateDate)
        VALUES (p_accountId, p_typeId, p_userId, p_name, p_description, p_status, NOW());
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- p_result: the campaigns found (an account id of 0 doesn't narrow).
CREATE PROCEDURE SP_PELVELIN_Campaign_UpdateStatus(p_campaignId INT, p_accountId INT, p_status INT, INOUT p_result INT)
BEGIN
    SELECT COUNT(*) INTO p_result FROM Campaign
    WHERE CampaignId = p_campaignId AND (IFNULL(p_accountId, 0) = 0 OR AccountId = p_accountId);
    UPDATE Campaign SET Status = p_status, LastStatusUpdateDate = NOW()
    WHERE CampaignId = p_campaignId AND (IFNULL(p_accountId, 0) = 0 OR AccountId = p_accountId);
END //

-- The campaign rows as the campaign mapper reads them, of the campaigns listed in Campaign_Match.
CREATE PROCEDURE Campaign_SelectMatch(p_offset INT, p_limit INT)
BEGIN
    SELECT c.CampaignId, c.CampaignName, c.AccountId, c.TypeId, c.ViewId, c.Status, a.strNameOfPractice, c.Description,
           c.CreatedById, c.CreateDate, TRIM(CONCAT(IFNULL(m.strFirstName, ''), ' ', IFNULL(m.strLastName, ''))) AS CreatedBy,
           (SELECT COUNT(*) FROM Campaign_Match) AS TotalCount, c.OverrideEndCriteria, c.IsDefault, c.LastStatusUpdateDate
    FROM Campaign c
    JOIN Campaign_Match x ON x.CampaignId = c.CampaignId
    LEFT JOIN Account a ON a.intAccountId = c.AccountId
    LEFT JOIN Member m ON m.intContactID = c.CreatedById
    ORDER BY c.CampaignId
    LIMIT p_offset, p_limit;
END //

-- The account's campaigns but deleted ones, a page of p_pageSize (all when 0) from page p_startIndex (from 0).
CREATE PROCEDURE SP_PELVELIN_Campaign_RetrieveAll(p_accountId INT, p_userId INT, p_startIndex INT, p_pageSize INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Campaign_Match;
    CREATE TEMPORARY TABLE Campaign_Match AS SELECT CampaignId FROM Campaign WHERE AccountId = p_accountId AND Status <> 3;
    CALL Campaign_SelectMatch(GREATEST(IFNULL(p_startIndex, 0), 0) * IFNULL(p_pageSize, 0),
        IF(IFNULL(p_pageSize, 0) > 0, p_pageSize, 2147483647));
END //

CREATE PROCEDURE SP_PELVELIN_Campaign_RetrieveActiveByAccountId(p_accountId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Campaign_Match;
    CREATE TEMPORARY TABLE Campaign_Match AS SELECT CampaignId FROM Campaign WHERE AccountId = p_accountId AND Status = 1;
    CALL Campaign_SelectMatch(0, 2147483647);
END //

CREATE PROCEDURE SP_PELVELIN_Campaign_RetrieveById(p_campaignId INT, p_accountId INT, p_userId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Campaign_Match;
    CREATE TEMPORARY TABLE Campaign_Match AS SELECT CampaignId FROM Campaign WHERE CampaignId = p_campaignId AND AccountId = p_accountId;
    CALL Campaign_SelectMatch(0, 2147483647);
END //

-- Publishing puts the campaign live on the view given, which goes live too; p_result: the campaigns found.
CREATE PROCEDURE SP_PELVELIN_Campaign_Publish(p_campaignId INT, p_viewId INT, p_userId INT, INOUT p_result INT)
BEGIN
    SELECT COUNT(*) INTO p_result FROM Campaign WHERE CampaignId = p_campaignId;
    IF p_result > 0 THEN
        UPDATE LeadView SET Status = 1, CampaignId = p_campaignId WHERE ViewId = p_viewId;
        UPDATE Campaign SET ViewId = p_viewId, Status = 1, LastStatusUpdateDate = NOW() WHERE CampaignId = p_campaignId;
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_Campaign_UpdateOverrideEndCriteria(p_campaignId INT, p_OverrideEndCriteria BOOLEAN)
BEGIN
    UPDATE Campaign SET OverrideEndCriteria = p_OverrideEndCriteria WHERE CampaignId = p_campaignId;
END //

-- The appointments a campaign generated: those of the leads it sent a message to (a processed action job),
-- made (dtCalled) at or after the first message, within the dates given (a NULL bound doesn't narrow).
CREATE PROCEDURE Campaign_MatchAppointments(p_campaignId INT, p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Campaign_Appointment;
    CREATE TEMPORARY TABLE Campaign_Appointment AS
        SELECT a.intLeadActivityID FROM LeadActivity a
        JOIN (SELECT LeadId, MIN(TimeStamp) AS FirstSent FROM CampaignActionJob
              WHERE CampaignId = p_campaignId AND StatusId = 1 GROUP BY LeadId) s ON s.LeadId = a.intLeadID
        WHERE a.dtScheduleDateTime IS NOT NULL AND a.dtCalled >= s.FirstSent
          AND (p_fromDate IS NULL OR a.dtCalled >= p_fromDate) AND (p_toDate IS NULL OR a.dtCalled <= p_toDate);
END //

CREATE PROCEDURE SP_PELVELIN_Campaign_RetrieveTotalAppointmentsGenerated(p_campaignId INT, p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    CALL Campaign_MatchAppointments(p_campaignId, p_fromDate, p_toDate);
    SELECT COUNT(*) AS `Count` FROM Campaign_Appointment;
END //

-- A page (from 0) of the appointments generated, with the lead's name; TotalCount: all of them.
CREATE PROCEDURE SP_PELVELIN_Campaign_RetrieveAppointmentsGenerated(p_campaignId INT, p_pageSize INT, p_pageIndex INT,
    p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DECLARE v_limit INT DEFAULT IFNULL(p_pageSize, 0);
    CALL Campaign_MatchAppointments(p_campaignId, p_fromDate, p_toDate);
    SELECT l.intAccountId, a.intLeadActivityID AS intLeadActivityId, a.dtScheduleDateTime, l.strCustomerFirstName,
           l.strCustomerLastName, a.intLeadID AS intLeadId, (SELECT COUNT(*) FROM Campaign_Appointment) AS TotalCount
    FROM LeadActivity a
    JOIN Campaign_Appointment x ON x.intLeadActivityID = a.intLeadActivityID
    LEFT JOIN Lead l ON l.intLeadId = a.intLeadID
    ORDER BY a.dtScheduleDateTime, a.intLeadActivityID
    LIMIT v_offset, v_limit;
END //

-- The revenue a campaign generated: the payments (not deleted) of the leads it sent a message to, paid at or
-- after the first message, within the dates given.
CREATE PROCEDURE SP_PELVELIN_Campaign_RetrieveTotalRevenueGenerated(p_campaignId INT, p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    SELECT IFNULL(SUM(r.intRevenueAmount), 0) AS Amount
    FROM RevenueDetail r
    JOIN (SELECT LeadId, MIN(TimeStamp) AS FirstSent FROM CampaignActionJob
          WHERE CampaignId = p_campaignId AND StatusId = 1 GROUP BY LeadId) s ON s.LeadId = r.intLeadId
    WHERE r.boolIsDeleted = 0 AND r.dtPaymentTimeStamp >= s.FirstSent
      AND (p_fromDate IS NULL OR r.dtPaymentTimeStamp >= p_fromDate) AND (p_toDate IS NULL OR r.dtPaymentTimeStamp <= p_toDate);
END //

-- The account's live campaigns whose live view has a live Procedures filter (type 0) with the procedure
-- among its values. Also called by SqlProcedureProvider.
CREATE PROCEDURE SP_PELVELIN_Campaign_ActiveProcedureMarketingByProcedureId(p_accountId INT, p_procedureId INT, INOUT p_result INT)
BEGIN
    SELECT COUNT(DISTINCT c.CampaignId) INTO p_result
    FROM Campaign c
    JOIN LeadViewFilter f ON f.LeadViewId = c.ViewId AND f.TypeId = 0 AND f.Status = 0
    JOIN LeadViewFilterValue v ON v.FilterId = f.Id
    WHERE c.AccountId = p_accountId AND c.Status = 1 AND v.Value = CAST(p_procedureId AS CHAR);
END //

-- The first of those campaigns, with how many there are.
CREATE PROCEDURE SP_PELVELIN_CampaignSearch_ActiveProcedureMarketingByProcedureId(p_procedureId INT, p_accountId INT)
BEGIN
    DECLARE v_total INT;
    CALL SP_PELVELIN_Campaign_ActiveProcedureMarketingByProcedureId(p_accountId, p_procedureId, v_total);
    SELECT MIN(c.CampaignId) AS CampaignId, v_total AS TotalCount
    FROM Campaign c
    JOIN LeadViewFilter f ON f.LeadViewId = c.ViewId AND f.TypeId = 0 AND f.Status = 0
    JOIN LeadViewFilterValue v ON v.FilterId = f.Id
    WHERE c.AccountId = p_accountId AND c.Status = 1 AND v.Value = CAST(p_procedureId AS CHAR)
    HAVING COUNT(*) > 0;
END //

-- The account's campaigns but deleted ones, with their live flowchart items and the messages sent.
CREATE PROCEDURE SP_PELVELIN_CampaignListItem_RetrieveByAccountId(p_accountId INT)
BEGIN
    SELECT c.CampaignId, c.CampaignName, c.Status AS StatusId, c.TypeId AS CampaignTypeId,
           (SELECT COUNT(*) FROM CampaignActionJob j WHERE j.CampaignId = c.CampaignId AND j.StatusId = 1) AS NumOfSentComms,
           (SELECT COUNT(*) FROM CampaignMessage i WHERE i.CampaignId = c.CampaignId AND i.Pending = 0 AND i.Status = 0) AS NumberOfCommunications,
           c.CreateDate, c.LastStatusUpdateDate
    FROM Campaign c
    WHERE c.AccountId = p_accountId AND c.Status <> 3
    ORDER BY c.CampaignId;
END //

-- The account's other campaigns (not deleted, of the type given) whose live view has a live Procedures filter
-- with one of the procedures given (ids separated by commas); p_Type isn't used.
CREATE PROCEDURE SP_PELVELIN_GetCampaignProcedureDuplicate(p_AccountID INT, p_ViewId INT, p_ProcIds TEXT, p_CampaignTypeId INT, p_Type INT)
BEGIN
    SELECT DISTINCT c.AccountId AS AccountID, c.CampaignId, c.CampaignName, p.strProcedureName AS ProcedureName
    FROM Campaign c
    JOIN LeadViewFilter f ON f.LeadViewId = c.ViewId AND f.TypeId = 0 AND f.Status = 0
    JOIN LeadViewFilterValue v ON v.FilterId = f.Id
    LEFT JOIN Procedures p ON CAST(p.intProcedureID AS CHAR) = v.Value
    WHERE c.AccountId = p_AccountID AND c.Status <> 3 AND c.TypeId = p_CampaignTypeId AND c.ViewId <> IFNULL(p_ViewId, 0)
      AND FIND_IN_SET(v.Value, REPLACE(IFNULL(p_ProcIds, ''), ' ', '')) > 0
    ORDER BY c.CampaignId, ProcedureName;
END //

-- ---------- lead views ----------

-- Adds a view (p_viewId 0) or changes the account's one given; p_result is its id (0: none such).
CREATE PROCEDURE LeadView_Save(p_viewId INT, p_campaignId INT, p_accountId INT, p_name VARCHAR(255), p_userId INT,
    p_description TEXT, p_status INT, p_roles VARCHAR(500), INOUT p_result INT)
BEGIN
    IF p_viewId > 0 THEN
        SET p_result = IFNULL((SELECT ViewId FROM LeadView WHERE ViewId = p_viewId AND AccountId = p_accountId), 0);
        UPDATE LeadView SET CampaignId = p_campaignId, ViewName = p_name, Description = p_description, Status = p_status,
            Roles = p_roles
        WHERE ViewId = p_result;
    ELSE
        INSERT INTO LeadView (CampaignId, AccountId, ViewName, CreatedById, Description, Status, Roles)
        VALUES (p_campaignId, p_accountId, p_name, p_userId, p_description, p_status, p_roles);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_LeadView_AddUpdate(p_viewId INT, p_campaignId INT, p_accountId INT, p_name VARCHAR(255),
    p_userId INT, p_description TEXT, p_status INT, p_roles VARCHAR(500), INOUT p_result INT)
BEGIN
    CALL LeadView_Save(p_viewId, p_campaignId, p_accountId, p_name, p_userId, p_description, p_status, p_roles, p_result);
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewPending_AddUpdate(p_viewId INT, p_campaignId INT, p_accountId INT, p_name VARCHAR(255),
    p_userId INT, p_description TEXT, p_status INT, p_roles VARCHAR(500), INOUT p_result INT)
BEGIN
    CALL LeadView_Save(p_viewId, p_campaignId, p_accountId, p_name, p_userId, p_description, 0, p_roles, p_result);
END //

-- p_result: the views found.
CREATE PROCEDURE SP_PELVELIN_LeadView_UpdateStatus(p_viewId INT, p_accountId INT, p_status INT, INOUT p_result INT)
BEGIN
    SELECT COUNT(*) INTO p_result FROM LeadView WHERE ViewId = p_viewId AND AccountId = p_accountId;
    UPDATE LeadView SET Status = p_status WHERE ViewId = p_viewId AND AccountId = p_accountId;
END //

-- The view rows as the view mapper reads them, of the views listed in LeadView_Match; the campaign is the
-- view's own.
CREATE PROCEDURE LeadView_SelectMatch(p_offset INT, p_limit INT)
BEGIN
    SELECT v.ViewId, v.ViewName, v.AccountId, v.Status, a.strNameOfPractice, v.Description, v.CreatedById, v.CreateDate,
           TRIM(CONCAT(IFNULL(m.strFirstName, ''), ' ', IFNULL(m.strLastName, ''))) AS CreatedBy, v.CampaignId,
           c.CampaignName, v.Roles, (SELECT COUNT(*) FROM LeadView_Match) AS TotalCount
    FROM LeadView v
    JOIN LeadView_Match x ON x.ViewId = v.ViewId
    LEFT JOIN Campaign c ON c.CampaignId = v.CampaignId
    LEFT JOIN Account a ON a.intAccountId = v.AccountId
    LEFT JOIN Member m ON m.intContactID = v.CreatedById
    ORDER BY v.ViewId
    LIMIT p_offset, p_limit;
END //

-- The views of the account's live campaigns.
CREATE PROCEDURE SP_PELVELIN_LeadView_CampaignsRetrieveActiveByAccountId(p_accountId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadView_Match;
    CREATE TEMPORARY TABLE LeadView_Match AS
        SELECT DISTINCT c.ViewId FROM Campaign c WHERE c.AccountId = p_accountId AND c.Status = 1 AND c.ViewId IS NOT NULL;
    CALL LeadView_SelectMatch(0, 2147483647);
END //

-- The account's views (deleted ones only when asked), a page of p_pageSize (all when 0) from page
-- p_startIndex (from 0).
CREATE PROCEDURE SP_PELVELIN_LeadView_RetrieveAll(p_accountId INT, p_userId INT, p_showDeleted BOOLEAN, p_startIndex INT, p_pageSize INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadView_Match;
    CREATE TEMPORARY TABLE LeadView_Match AS
        SELECT ViewId FROM LeadView WHERE AccountId = p_accountId AND (p_showDeleted OR Status <> 2);
    CALL LeadView_SelectMatch(GREATEST(IFNULL(p_startIndex, 0), 0) * IFNULL(p_pageSize, 0),
        IF(IFNULL(p_pageSize, 0) > 0, p_pageSize, 2147483647));
END //

CREATE PROCEDURE SP_PELVELIN_LeadView_RetrieveById(p_viewId INT, p_accountId INT, p_userId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadView_Match;
    CREATE TEMPORARY TABLE LeadView_Match AS SELECT ViewId FROM LeadView WHERE ViewId = p_viewId AND AccountId = p_accountId;
    CALL LeadView_SelectMatch(0, 2147483647);
END //

CREATE PROCEDURE SP_PELVELIN_LeadView_RetrievePendingById(p_viewId INT, p_accountId INT, p_userId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadView_Match;
    CREATE TEMPORARY TABLE LeadView_Match AS
        SELECT ViewId FROM LeadView WHERE ViewId = p_viewId AND AccountId = p_accountId AND Status = 0;
    CALL LeadView_SelectMatch(0, 2147483647);
END //

-- The campaign's published view.
CREATE PROCEDURE SP_PELVELIN_LeadView_RetrieveByCampaignId(p_campaignId INT, p_accountId INT, p_userId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadView_Match;
    CREATE TEMPORARY TABLE LeadView_Match AS
        SELECT ViewId FROM Campaign WHERE CampaignId = p_campaignId AND AccountId = p_accountId AND ViewId IS NOT NULL;
    CALL LeadView_SelectMatch(0, 2147483647);
END //

-- The campaign's latest pending view.
CREATE PROCEDURE SP_PELVELIN_LeadView_RetrievePendingByCampaignId(p_campaignId INT, p_accountId INT, p_userId INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS LeadView_Match;
    CREATE TEMPORARY TABLE LeadView_Match AS
        SELECT MAX(ViewId) AS ViewId FROM LeadView
        WHERE CampaignId = p_campaignId AND AccountId = p_accountId AND Status = 0 HAVING COUNT(*) > 0;
    CALL LeadView_SelectMatch(0, 2147483647);
END //

-- Marks the filters of the view's pending or live copy deleted; p_result: how many.
CREATE PROCEDURE SP_PELVELIN_LeadViewElements_MarkDeletedByViewId(p_viewId INT, p_pendingVersion BOOLEAN, INOUT p_result INT)
BEGIN
    UPDATE LeadViewFilter SET Status = 1 WHERE LeadViewId = p_viewId AND Pending = p_pendingVersion AND Status <> 1;
    SET p_result = ROW_COUNT();
END //

-- Deletes the filters (and their values) of the view's pending or live copy; p_result: how many filters.
CREATE PROCEDURE SP_PELVELIN_LeadViewElements_DeleteByViewId(p_viewId INT, p_pendingVersion BOOLEAN, INOUT p_result INT)
BEGIN
    DELETE v FROM LeadViewFilterValue v JOIN LeadViewFilter f ON f.Id = v.FilterId
    WHERE f.LeadViewId = p_viewId AND f.Pending = p_pendingVersion;
    DELETE FROM LeadViewFilter WHERE LeadViewId = p_viewId AND Pending = p_pendingVersion;
    SET p_result = ROW_COUNT();
END //

-- ---------- view filters and their values ----------

-- Adds a filter to the view's live or pending copy (p_filterId 0), or changes the view's one given (which
-- stops being marked deleted); p_result is its id.
CREATE PROCEDURE LeadViewFilter_Save(p_filterId BIGINT, p_typeId INT, p_viewId INT, p_pending BOOLEAN, INOUT p_result BIGINT)
BEGIN
    SET p_result = IFNULL((SELECT Id FROM LeadViewFilter WHERE Id = p_filterId AND LeadViewId = p_viewId AND Pending = p_pending), 0);
    IF p_result > 0 THEN
        UPDATE LeadViewFilter SET TypeId = p_typeId, Status = IF(p_pending, 2, 0) WHERE Id = p_result;
    ELSE
        INSERT INTO LeadViewFilter (LeadViewId, TypeId, Status, Pending) VALUES (p_viewId, p_typeId, IF(p_pending, 2, 0), p_pending);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilter_AddUpdate(p_filterId BIGINT, p_typeId INT, p_viewId INT, INOUT p_result BIGINT)
BEGIN
    CALL LeadViewFilter_Save(p_filterId, p_typeId, p_viewId, 0, p_result);
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilterPending_AddUpdate(p_filterId BIGINT, p_typeId INT, p_viewId INT, INOUT p_result BIGINT)
BEGIN
    CALL LeadViewFilter_Save(p_filterId, p_typeId, p_viewId, 1, p_result);
END //

-- Deletes the view's filter and its values; p_result: the filters deleted.
CREATE PROCEDURE SP_PELVELIN_LeadViewFilter_Remove(p_filterId BIGINT, p_viewId INT, INOUT p_result INT)
BEGIN
    DELETE FROM LeadViewFilter WHERE Id = p_filterId AND LeadViewId = p_viewId;
    SET p_result = ROW_COUNT();
    IF p_result > 0 THEN
        DELETE FROM LeadViewFilterValue WHERE FilterId = p_filterId;
    END IF;
END //

-- The filters (not marked deleted) of the account's view, live or pending copy.
CREATE PROCEDURE LeadViewFilter_Select(p_accountId INT, p_viewId INT, p_pending BOOLEAN)
BEGIN
    SELECT f.Id, f.LeadViewId, f.TypeId, f.Status
    FROM LeadViewFilter f
    JOIN LeadView v ON v.ViewId = f.LeadViewId AND v.AccountId = p_accountId
    WHERE f.LeadViewId = p_viewId AND f.Pending = p_pending AND f.Status <> 1
    ORDER BY f.Id;
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilter_RetrieveByViewId(p_accountId INT, p_viewId INT)
BEGIN
    CALL LeadViewFilter_Select(p_accountId, p_viewId, 0);
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilter_RetrievePendingByViewId(p_accountId INT, p_viewId INT)
BEGIN
    CALL LeadViewFilter_Select(p_accountId, p_viewId, 1);
END //

-- The values of the account's filters (not marked deleted) of the live or pending copy, of a view or of a filter.
CREATE PROCEDURE LeadViewFilterValue_Select(p_accountId INT, p_viewId INT, p_filterId BIGINT, p_pending BOOLEAN)
BEGIN
    SELECT x.Id, x.FilterId, x.Value
    FROM LeadViewFilterValue x
    JOIN LeadViewFilter f ON f.Id = x.FilterId AND f.Pending = p_pending AND f.Status <> 1
    JOIN LeadView v ON v.ViewId = f.LeadViewId AND v.AccountId = p_accountId
    WHERE (p_viewId IS NULL OR f.LeadViewId = p_viewId) AND (p_filterId IS NULL OR f.Id = p_filterId)
    ORDER BY x.FilterId, x.Id;
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilterValue_RetrieveByViewId(p_accountId INT, p_viewId INT)
BEGIN
    CALL LeadViewFilterValue_Select(p_accountId, p_viewId, NULL, 0);
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilterValuePending_RetrieveByViewId(p_accountId INT, p_viewId INT)
BEGIN
    CALL LeadViewFilterValue_Select(p_accountId, p_viewId, NULL, 1);
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilterValue_RetrieveByFilterId(p_accountId INT, p_filterId BIGINT)
BEGIN
    CALL LeadViewFilterValue_Select(p_accountId, NULL, p_filterId, 0);
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilterValuePending_RetrieveByFilterId(p_accountId INT, p_filterId BIGINT)
BEGIN
    CALL LeadViewFilterValue_Select(p_accountId, NULL, p_filterId, 1);
END //

-- Adds a value to the filter (p_valueId 0) or changes the filter's one given; p_result is its id.
CREATE PROCEDURE LeadViewFilterValue_Save(p_viewId INT, p_valueId BIGINT, p_filterId BIGINT, p_value VARCHAR(200), INOUT p_result BIGINT)
BEGIN
    SET p_result = IFNULL((SELECT Id FROM LeadViewFilterValue WHERE Id = p_valueId AND FilterId = p_filterId), 0);
    IF p_result > 0 THEN
        UPDATE LeadViewFilterValue SET Value = p_value, ViewId = IFNULL(p_viewId, ViewId) WHERE Id = p_result;
    ELSE
        INSERT INTO LeadViewFilterValue (FilterId, ViewId, Value)
        VALUES (p_filterId, IFNULL(p_viewId, (SELECT LeadViewId FROM LeadViewFilter WHERE Id = p_filterId)), p_value);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilterValue_AddUpdate(p_valueId BIGINT, p_filterId BIGINT, p_value VARCHAR(200), INOUT p_result BIGINT)
BEGIN
    CALL LeadViewFilterValue_Save(NULL, p_valueId, p_filterId, p_value, p_result);
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilterValuePending_AddUpdate(p_viewId INT, p_valueId BIGINT, p_filterId BIGINT,
    p_value VARCHAR(200), INOUT p_result BIGINT)
BEGIN
    CALL LeadViewFilterValue_Save(p_viewId, p_valueId, p_filterId, p_value, p_result);
END //

-- p_result: the values removed.
CREATE PROCEDURE SP_PELVELIN_LeadViewFilterValue_Remove(p_filterId BIGINT, p_value VARCHAR(200), INOUT p_result INT)
BEGIN
    DELETE FROM LeadViewFilterValue WHERE FilterId = p_filterId AND Value = p_value;
    SET p_result = ROW_COUNT();
END //

CREATE PROCEDURE SP_PELVELIN_LeadViewFilterValue_RemoveById(p_filterId BIGINT, p_valueId BIGINT, INOUT p_result INT)
BEGIN
    DELETE FROM LeadViewFilterValue WHERE FilterId = p_filterId AND Id = p_valueId;
    SET p_result = ROW_COUNT();
END //

-- ---------- flowchart items ----------

-- Adds an item to the campaign's live or pending copy, or changes that copy of the item given (p_campaignMessageId);
-- what isn't sent (the subject line, the fixed date) keeps what is stored. p_result is the item's id.
CREATE PROCEDURE CampaignMessage_Save(p_pending BOOLEAN, p_campaignMessageId BIGINT, p_CampaignId INT, p_accountId INT,
    p_FromEmail VARCHAR(255), p_FromPhone VARCHAR(50), p_Height INT, p_Width INT, p_IfType INT, p_IfValue VARCHAR(500),
    p_IsIfChild BOOLEAN, p_Left DOUBLE, p_Top DOUBLE, p_Message TEXT, p_MessageId INT, p_SortOrder INT, p_StatusId INT,
    p_SubjectLine VARCHAR(1000), p_TypeId INT, p_signatureId INT, p_UseAssignedRep BOOLEAN, p_When DATETIME,
    p_WhenMetric INT, p_WhenCount INT, p_IsMandatory BOOLEAN, INOUT p_result BIGINT)
BEGIN
    DECLARE v_row BIGINT DEFAULT (SELECT MAX(Id) FROM CampaignMessage
        WHERE CampaignMessageId = p_campaignMessageId AND CampaignId = p_CampaignId AND Pending = p_pending);
    IF v_row IS NULL THEN
        INSERT INTO CampaignMessage (Pending, CampaignId, AccountId) VALUES (p_pending, p_CampaignId, p_accountId);
        SET v_row = LAST_INSERT_ID();
        UPDATE CampaignMessage SET CampaignMessageId = v_row WHERE Id = v_row;
    END IF;
    UPDATE CampaignMessage SET AccountId = p_accountId, FromEmail = p_FromEmail, FromPhone = p_FromPhone, Height = p_Height,
        Width = p_Width, IfType = p_IfType, IfValue = p_IfValue, IsIfChild = p_IsIfChild, `Left` = p_Left, `Top` = p_Top,
        Message = p_Message, MessageId = p_MessageId, SortOrder = p_SortOrder, Status = p_StatusId,
        Description = IFNULL(p_SubjectLine, Description), MessageTypeId = p_TypeId, SignatureId = p_signatureId,
        UseAssignedRep = p_UseAssignedRep, WhenDate = IFNULL(p_When, WhenDate), WhenTypeId = p_WhenMetric,
        WhenCount = p_WhenCount, IsMandatory = p_IsMandatory
    WHERE Id = v_row;
    SET p_result = (SELECT CampaignMessageId FROM CampaignMessage WHERE Id = v_row);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignMessage_AddUpdate(p_campaignMessageId BIGINT, p_CampaignId INT, p_accountId INT,
    p_FromEmail VARCHAR(255), p_FromPhone VARCHAR(50), p_Height INT, p_Width INT, p_IfType INT, p_IfValue VARCHAR(500),
    p_IsIfChild BOOLEAN, p_Left DOUBLE, p_Top DOUBLE, p_Message TEXT, p_MessageId INT, p_SortOrder INT, p_StatusId INT,
    p_SubjectLine VARCHAR(1000), p_TypeId INT, p_signatureId INT, p_UseAssignedRep BOOLEAN, p_When DATETIME,
    p_WhenMetric INT, p_WhenCount INT, p_IsMandatory BOOLEAN, INOUT p_result BIGINT)
BEGIN
    CALL CampaignMessage_Save(0, p_campaignMessageId, p_CampaignId, p_accountId, p_FromEmail, p_FromPhone, p_Height, p_Width,
        p_IfType, p_IfValue, p_IsIfChild, p_Left, p_Top, p_Message, p_MessageId, p_SortOrder, p_StatusId, p_SubjectLine,
        p_TypeId, p_signatureId, p_UseAssignedRep, p_When, p_WhenMetric, p_WhenCount, p_IsMandatory, p_result);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignMessage_Pending_AddUpdate(p_campaignMessageId BIGINT, p_CampaignId INT, p_accountId INT,
    p_FromEmail VARCHAR(255), p_FromPhone VARCHAR(50), p_Height INT, p_Width INT, p_IfType INT, p_IfValue VARCHAR(500),
    p_IsIfChild BOOLEAN, p_Left DOUBLE, p_Top DOUBLE, p_Message TEXT, p_MessageId INT, p_SortOrder INT, p_StatusId INT,
    p_SubjectLine VARCHAR(1000), p_TypeId INT, p_signatureId INT, p_UseAssignedRep BOOLEAN, p_When DATETIME,
    p_WhenMetric INT, p_WhenCount INT, p_IsMandatory BOOLEAN, INOUT p_result BIGINT)
BEGIN
    CALL CampaignMessage_Save(1, p_campaignMessageId, p_CampaignId, p_accountId, p_FromEmail, p_FromPhone, p_Height, p_Width,
        p_IfType, p_IfValue, p_IsIfChild, p_Left, p_Top, p_Message, p_MessageId, p_SortOrder, p_StatusId, p_SubjectLine,
        p_TypeId, p_signatureId, p_UseAssignedRep, p_When, p_WhenMetric, p_WhenCount, p_IsMandatory, p_result);
END //

-- The item rows as the flowchart mapper reads them: the live or pending copy, of a campaign (deleted items
-- only when asked) or of one item.
CREATE PROCEDURE CampaignMessage_Select(p_pending BOOLEAN, p_campaignId INT, p_itemId BIGINT, p_includeDeleted BOOLEAN)
BEGIN
    SELECT i.CampaignMessageId, i.CampaignId, c.CampaignName, i.AccountId, i.MessageTypeId, i.Description, i.FromEmail,
           i.FromPhone, i.Height, i.IfType, i.IfValue, i.IsIfChild, i.SignatureId, i.`Left`, i.MessageId, i.SortOrder,
           i.Status, i.`Top`, i.UseAssignedRep, i.WhenDate, i.WhenCount, i.WhenTypeId, i.Width, i.IsMandatory
    FROM CampaignMessage i
    LEFT JOIN Campaign c ON c.CampaignId = i.CampaignId
    WHERE i.Pending = p_pending AND (p_campaignId IS NULL OR i.CampaignId = p_campaignId)
      AND (p_itemId IS NULL OR i.CampaignMessageId = p_itemId) AND (p_includeDeleted OR i.Status <> 1)
    ORDER BY i.SortOrder, i.CampaignMessageId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignMessage_RetrieveByCampaignId(p_campaignId INT, p_accountId INT, p_userId INT, p_includedDeleted BOOLEAN)
BEGIN
    CALL CampaignMessage_Select(0, p_campaignId, NULL, IFNULL(p_includedDeleted, 0));
END //

CREATE PROCEDURE SP_PELVELIN_CampaignMessage_RetrievePendingByCampaignId(p_campaignId INT, p_accountId INT, p_userId INT)
BEGIN
    CALL CampaignMessage_Select(1, p_campaignId, NULL, 0);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignMessage_RetrieveByFlowchartItemId(p_ItemId BIGINT)
BEGIN
    CALL CampaignMessage_Select(0, NULL, p_ItemId, 1);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignMessage_RetrievePendingByFlowchartItemId(p_ItemId BIGINT)
BEGIN
    CALL CampaignMessage_Select(1, NULL, p_ItemId, 1);
END //

-- Marks the items of the campaign's live or pending copy deleted; p_result: how many.
CREATE PROCEDURE SP_PELVELIN_CampaignMessage_MarkDeletedByCampaignId(p_campaignId INT, p_pendingVersion BOOLEAN, INOUT p_result INT)
BEGIN
    UPDATE CampaignMessage SET Status = 1 WHERE CampaignId = p_campaignId AND Pending = p_pendingVersion AND Status <> 1;
    SET p_result = ROW_COUNT();
END //

-- Deletes the items of the campaign's live or pending copy; p_result: how many.
CREATE PROCEDURE SP_PELVELIN_CampaignMessage_DeleteByCampaignId(p_campaignId INT, p_pendingVersion BOOLEAN, INOUT p_result INT)
BEGIN
    DELETE FROM CampaignMessage WHERE CampaignId = p_campaignId AND Pending = p_pendingVersion;
    SET p_result = ROW_COUNT();
END //

-- Repoints the campaign's pending items of id p_oldId to p_newId; p_result: how many.
CREATE PROCEDURE SP_PELVELIN_CampaignMessage_Pending_UpdateToNewItems(p_campaignId INT, p_oldId BIGINT, p_newId BIGINT, INOUT p_result INT)
BEGIN
    UPDATE CampaignMessage SET CampaignMessageId = p_newId WHERE CampaignId = p_campaignId AND CampaignMessageId = p_oldId AND Pending = 1;
    SET p_result = ROW_COUNT();
END //

-- ---------- leads in campaigns ----------

-- Whether the lead (or its appointment) has action jobs in the campaign: ever, or pending now.
CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_IsLeadInCampaign(p_campaignId INT, p_accountId INT, p_leadId BIGINT, INOUT p_result INT)
BEGIN
    SET p_result = EXISTS (SELECT 1 FROM CampaignActionJob WHERE CampaignId = p_campaignId AND AccountId = p_accountId AND LeadId = p_leadId);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_IsLeadCurrentlyInCampaign(p_campaignId INT, p_accountId INT, p_leadId BIGINT, INOUT p_result INT)
BEGIN
    SET p_result = EXISTS (SELECT 1 FROM CampaignActionJob
        WHERE CampaignId = p_campaignId AND AccountId = p_accountId AND LeadId = p_leadId AND StatusId = 0);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_IsAppointmentInCampaign(p_campaignId INT, p_accountId INT, p_leadId BIGINT,
    p_appointmentId BIGINT, INOUT p_result INT)
BEGIN
    SET p_result = EXISTS (SELECT 1 FROM CampaignActionJob
        WHERE CampaignId = p_campaignId AND AccountId = p_accountId AND LeadId = p_leadId AND AppointmentId = p_appointmentId);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_IsAppointmentCurrentlyInCampaign(p_campaignId INT, p_accountId INT, p_leadId BIGINT,
    p_appointmentId BIGINT, INOUT p_result INT)
BEGIN
    SET p_result = EXISTS (SELECT 1 FROM CampaignActionJob
        WHERE CampaignId = p_campaignId AND AccountId = p_accountId AND LeadId = p_leadId AND AppointmentId = p_appointmentId
          AND StatusId = 0);
END //

-- A lead is added to a campaign by hand through its live view's live Include Leads filter (type 19).
CREATE PROCEDURE SP_PELVELIN_Campaign_IsLeadManuallyAddedToCampaign(p_campaignId INT, p_accountId INT, p_leadId BIGINT, INOUT p_result INT)
BEGIN
    SET p_result = EXISTS (SELECT 1 FROM Campaign c
        JOIN LeadViewFilter f ON f.LeadViewId = c.ViewId AND f.TypeId = 19 AND f.Status = 0
        JOIN LeadViewFilterValue v ON v.FilterId = f.Id
        WHERE c.CampaignId = p_campaignId AND c.AccountId = p_accountId AND v.Value = CAST(p_leadId AS CHAR));
END //

-- Whether the campaign's item (p_messageId) has been sent to the lead (a processed action job).
CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_HasLeadReceivedMessage(p_campaignId INT, p_messageId BIGINT, p_accountId INT,
    p_leadId BIGINT, INOUT p_result INT)
BEGIN
    SET p_result = EXISTS (SELECT 1 FROM CampaignActionJob
        WHERE CampaignId = p_campaignId AND CampaignMessageId = p_messageId AND AccountId = p_accountId AND LeadId = p_leadId
          AND StatusId = 1);
END //

-- ---------- test runs and text status ----------

-- Adds a test run (p_Id 0) or changes the one given; p_result is its id (0: none such).
CREATE PROCEDURE SP_PELVELIN_CampaignTestDetails_AddUpdate(p_Id BIGINT, p_campaignId INT, p_accountId INT, p_email VARCHAR(255),
    p_cellPhone VARCHAR(50), p_userId INT, p_usePending BOOLEAN, INOUT p_result BIGINT)
BEGIN
    IF p_Id > 0 THEN
        SET p_result = IFNULL((SELECT Id FROM CampaignTestDetails WHERE Id = p_Id AND AccountId = p_accountId), 0);
        UPDATE CampaignTestDetails SET CampaignId = p_campaignId, EmailAddress = p_email, CellPhone = p_cellPhone,
            UsePending = p_usePending, UpdateDate = NOW()
        WHERE Id = p_result;
    ELSE
        INSERT INTO CampaignTestDetails (CampaignId, AccountId, EmailAddress, CellPhone, CreatedById, UsePending, UpdateDate)
        VALUES (p_campaignId, p_accountId, p_email, p_cellPhone, p_userId, p_usePending, NOW());
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- p_result: the test run's id (0: none such).
CREATE PROCEDURE SP_PELVELIN_CampaignTestDetails_UpdateStatus(p_Id BIGINT, p_newStatus INT, INOUT p_result INT)
BEGIN
    SET p_result = IFNULL((SELECT Id FROM CampaignTestDetails WHERE Id = p_Id), 0);
    UPDATE CampaignTestDetails SET StatusId = p_newStatus, UpdateDate = NOW() WHERE Id = p_Id;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignTestDetails_RetrieveById(p_Id BIGINT, p_campaignId INT, p_accountId INT)
BEGIN
    SELECT t.Id, t.EmailAddress, t.CellPhone, t.AccountId, a.strNameOfPractice, t.StatusId, t.CreatedById, t.CreateDate,
           m.strFirstName AS RepFirstName, m.strLastName AS RepLastName, t.CampaignId, t.MessageInterval, t.UpdateDate, t.UsePending
    FROM CampaignTestDetails t
    LEFT JOIN Account a ON a.intAccountId = t.AccountId
    LEFT JOIN Member m ON m.intContactID = t.CreatedById
    WHERE t.Id = p_Id AND t.CampaignId = p_campaignId AND t.AccountId = p_accountId;
END //

-- The account's campaign text (A2P) status; an account without one may not send campaign texts.
CREATE PROCEDURE SP_PELVELIN_GetAccountCampaignTextStatus(p_AccountId INT)
BEGIN
    SELECT a.intAccountId AS AccountId, IFNULL(s.TextStatus, 0) AS TextStatus, s.A2PMessage1, s.A2PMessage2,
           IFNULL(s.isLink, 0) AS isLink, s.LinkPopMsg
    FROM Account a
    LEFT JOIN AccountCampaignTextStatus s ON s.AccountId = a.intAccountId
    WHERE a.intAccountId = p_AccountId;
END //

DELIMITER ;
