-- Campaign jobs (SqlCampaignJobProvider): jobs of a campaign (TypeId: BLL.MarketingCampaign.CampaignJobTypes,
-- ChangeTypeId: CampaignJobChangeDescription) and action jobs, each the sending of one flowchart item
-- (CampaignMessageId, db/Campaign.sql) to a lead, at TimeStamp; a test run's action jobs carry its id
-- (TestDetailsId) and send its copy of the items (live or pending). StatusId is a CampaignJobStatus: 0 Pending,
-- 1 Processed (an action job's item was sent), the others mostly reasons the job was dropped.
-- Columns spelled as the mappers of src/DAL/CampaignJobContainerProvider.cs read them.
CREATE TABLE CampaignJob (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    CampaignId INT,
    TypeId INT,
    ChangeTypeId INT,
    CampaignMessageId BIGINT,
    LeadId BIGINT,
    AppointmentId BIGINT,
    TimeStamp DATETIME,
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdateDate DATETIME
);
CREATE TABLE CampaignActionJob (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    CampaignId INT,
    CampaignMessageId BIGINT,
    LeadId BIGINT,
    AppointmentId BIGINT,
    TestDetailsId BIGINT,
    TimeStamp DATETIME,
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    UpdateDate DATETIME
);

DELIMITER //

-- Adds a job (p_jobId 0) or changes the account's one given; p_result is its id (0: none such).
CREATE PROCEDURE SP_PELVELIN_CampaignJob_AddUpdate(p_jobId BIGINT, p_accountId INT, p_appointmentId BIGINT, p_campaignId INT,
    p_changeTypeId INT, p_jobTypeId INT, p_leadId BIGINT, p_flowChartItemId BIGINT, p_timestamp DATETIME, INOUT p_result BIGINT)
BEGIN
    IF p_jobId > 0 THEN
        SET p_result = IFNULL((SELECT Id FROM CampaignJob WHERE Id = p_jobId AND AccountId = p_accountId), 0);
        UPDATE CampaignJob SET AppointmentId = p_appointmentId, CampaignId = p_campaignId, ChangeTypeId = p_changeTypeId,
            TypeId = p_jobTypeId, LeadId = p_leadId, CampaignMessageId = p_flowChartItemId, TimeStamp = p_timestamp, UpdateDate = NOW()
        WHERE Id = p_result;
    ELSE
        INSERT INTO CampaignJob (AccountId, AppointmentId, CampaignId, ChangeTypeId, TypeId, LeadId, CampaignMessageId, TimeStamp)
        VALUES (p_accountId, p_appointmentId, p_campaignId, p_changeTypeId, p_jobTypeId, p_leadId, p_flowChartItemId, p_timestamp);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJob_AddUpdate(p_jobId BIGINT, p_accountId INT, p_appointmentId BIGINT, p_campaignId INT,
    p_leadId BIGINT, p_testDetailsId BIGINT, p_flowChartItemId BIGINT, p_timestamp DATETIME, INOUT p_result BIGINT)
BEGIN
    IF p_jobId > 0 THEN
        SET p_result = IFNULL((SELECT Id FROM CampaignActionJob WHERE Id = p_jobId AND AccountId = p_accountId), 0);
        UPDATE CampaignActionJob SET AppointmentId = p_appointmentId, CampaignId = p_campaignId, LeadId = p_leadId,
            TestDetailsId = p_testDetailsId, CampaignMessageId = p_flowChartItemId, TimeStamp = p_timestamp, UpdateDate = NOW()
        WHERE Id = p_result;
    ELSE
        INSERT INTO CampaignActionJob (AccountId, AppointmentId, CampaignId, LeadId, TestDetailsId, CampaignMessageId, TimeStamp)
        VALUES (p_accountId, p_appointmentId, p_campaignId, p_leadId, p_testDetailsId, p_flowChartItemId, p_timestamp);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- Status changes: p_result is how many jobs were found (and set).
CREATE PROCEDURE SP_PELVELIN_CampaignJob_UpdateStatus(p_jobId BIGINT, p_accountId INT, p_statusId INT, INOUT p_result BIGINT)
BEGIN
    SELECT COUNT(*) INTO p_result FROM CampaignJob WHERE Id = p_jobId AND AccountId = p_accountId;
    UPDATE CampaignJob SET StatusId = p_statusId, UpdateDate = NOW() WHERE Id = p_jobId AND AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJob_UpdateStatus(p_jobId BIGINT, p_accountId INT, p_statusId INT, INOUT p_result BIGINT)
BEGIN
    SELECT COUNT(*) INTO p_result FROM CampaignActionJob WHERE Id = p_jobId AND AccountId = p_accountId;
    UPDATE CampaignActionJob SET StatusId = p_statusId, UpdateDate = NOW() WHERE Id = p_jobId AND AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJob_Reschedule(p_jobId BIGINT, p_accountId INT, p_timestamp DATETIME, INOUT p_result BIGINT)
BEGIN
    SELECT COUNT(*) INTO p_result FROM CampaignActionJob WHERE Id = p_jobId AND AccountId = p_accountId;
    UPDATE CampaignActionJob SET TimeStamp = p_timestamp, UpdateDate = NOW() WHERE Id = p_jobId AND AccountId = p_accountId;
END //

-- Removals give the pending jobs of the lead (or appointment) in the campaign the status given; p_result: how many.
CREATE PROCEDURE SP_PELVELIN_CampaignJob_RemoveLeadFromCampaign(p_leadId BIGINT, p_accountId INT, p_campaignId INT, p_statusId INT,
    INOUT p_result BIGINT)
BEGIN
    UPDATE CampaignJob SET StatusId = p_statusId, UpdateDate = NOW()
    WHERE LeadId = p_leadId AND AccountId = p_accountId AND CampaignId = p_campaignId AND StatusId = 0;
    SET p_result = ROW_COUNT();
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJob_RemoveAppointmentFromCampaign(p_appointmentId BIGINT, p_accountId INT, p_campaignId INT,
    p_statusId INT, INOUT p_result BIGINT)
BEGIN
    UPDATE CampaignActionJob SET StatusId = p_statusId, UpdateDate = NOW()
    WHERE AppointmentId = p_appointmentId AND AccountId = p_accountId AND CampaignId = p_campaignId AND StatusId = 0;
    SET p_result = ROW_COUNT();
END //

-- An appointment id of 0 takes all of the lead's pending action jobs in the campaign.
CREATE PROCEDURE SP_PELVELIN_CampaignActionJob_RemoveLeadFromCampaign(p_leadId BIGINT, p_appointmentId BIGINT, p_campaignId INT,
    p_newStatus INT, INOUT p_result INT)
BEGIN
    UPDATE CampaignActionJob SET StatusId = p_newStatus, UpdateDate = NOW()
    WHERE LeadId = p_leadId AND CampaignId = p_campaignId AND StatusId = 0
      AND (IFNULL(p_appointmentId, 0) = 0 OR AppointmentId = p_appointmentId);
    SET p_result = ROW_COUNT();
END //

-- Gives the campaign's pending action jobs the status given; p_result: how many.
CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_MarkMessagesAsDeleted(p_campaignId INT, p_newStatus INT, INOUT p_result INT)
BEGIN
    UPDATE CampaignActionJob SET StatusId = p_newStatus, UpdateDate = NOW() WHERE CampaignId = p_campaignId AND StatusId = 0;
    SET p_result = ROW_COUNT();
END //

-- p_result: the lead's action jobs of the campaign's item that are pending, being sent or sent.
CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_CheckLeadForActiveJob(p_leadId BIGINT, p_accountId INT, p_campaignId INT,
    p_flowChartItemId BIGINT, INOUT p_result INT)
BEGIN
    SELECT COUNT(*) INTO p_result FROM CampaignActionJob
    WHERE LeadId = p_leadId AND AccountId = p_accountId AND CampaignId = p_campaignId AND CampaignMessageId = p_flowChartItemId
      AND StatusId IN (0, 1, 24);
END //

-- ---------- retrieval ----------

-- The job rows as the job mapper reads them, of the jobs listed in CampaignJob_Match, by time.
CREATE PROCEDURE CampaignJob_SelectMatch()
BEGIN
    SELECT j.Id, j.AppointmentId, j.AccountId, j.StatusId, j.CampaignId, j.ChangeTypeId, j.CampaignMessageId, j.TypeId,
           j.LeadId, j.TimeStamp
    FROM CampaignJob j JOIN CampaignJob_Match x ON x.Id = j.Id
    ORDER BY j.TimeStamp, j.Id;
END //

-- The account's jobs of the type given: pending ones, and processed and/or dropped ones when asked.
CREATE PROCEDURE SP_PELVELIN_CampaignJobs_RetrieveCustom(p_accountId INT, p_jobTypeId INT, p_includeProcessed BOOLEAN, p_includeDeleted BOOLEAN)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS CampaignJob_Match;
    CREATE TEMPORARY TABLE CampaignJob_Match AS
        SELECT Id FROM CampaignJob
        WHERE AccountId = p_accountId AND TypeId = p_jobTypeId
          AND (StatusId = 0 OR (p_includeProcessed AND StatusId = 1) OR (p_includeDeleted AND StatusId NOT IN (0, 1)));
    CALL CampaignJob_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_CampaignJobs_ByType(p_accountId INT, p_jobTypeId INT)
BEGIN
    CALL SP_PELVELIN_CampaignJobs_RetrieveCustom(p_accountId, p_jobTypeId, 0, 0);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignJobs_RetrievePending(p_accountId INT, p_jobTypeId INT)
BEGIN
    CALL SP_PELVELIN_CampaignJobs_RetrieveCustom(p_accountId, p_jobTypeId, 0, 0);
END //

-- The action job rows as the action job mapper reads them, of the jobs listed in CampaignActionJob_Match, by
-- time, with the message and message type of the item they send (of the test run's copy for a test job).
CREATE PROCEDURE CampaignActionJob_SelectMatch()
BEGIN
    SELECT j.Id, j.AppointmentId, j.CampaignId, j.AccountId, j.CampaignMessageId, j.TestDetailsId, j.LeadId, j.TimeStamp,
           i.MessageId, i.MessageTypeId
    FROM CampaignActionJob j
    JOIN CampaignActionJob_Match x ON x.Id = j.Id
    LEFT JOIN CampaignTestDetails t ON t.Id = j.TestDetailsId
    LEFT JOIN CampaignMessage i ON i.Id = (SELECT MAX(m.Id) FROM CampaignMessage m
        WHERE m.CampaignMessageId = j.CampaignMessageId AND m.Pending = IFNULL(t.UsePending, 0))
    ORDER BY j.TimeStamp, j.Id;
END //

CREATE PROCEDURE CampaignActionJob_Match(p_campaignId INT, p_itemId BIGINT, p_leadId BIGINT, p_accountId INT, p_pendingOnly BOOLEAN)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS CampaignActionJob_Match;
    CREATE TEMPORARY TABLE CampaignActionJob_Match AS
        SELECT Id FROM CampaignActionJob
        WHERE (p_campaignId IS NULL OR CampaignId = p_campaignId) AND (p_itemId IS NULL OR CampaignMessageId = p_itemId)
          AND (p_leadId IS NULL OR LeadId = p_leadId) AND (p_accountId IS NULL OR AccountId = p_accountId)
          AND (NOT p_pendingOnly OR StatusId = 0);
END //

-- The lead's latest action job of the campaign's item; p_result: how many it has.
CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrieveByDetails(p_leadId BIGINT, p_accountId INT, p_campaignId INT,
    p_flowChartItemId BIGINT, INOUT p_result INT)
BEGIN
    CALL CampaignActionJob_Match(p_campaignId, p_flowChartItemId, p_leadId, p_accountId, 0);
    SELECT COUNT(*) INTO p_result FROM CampaignActionJob_Match;
    DELETE FROM CampaignActionJob_Match WHERE Id <> (SELECT MAX(Id) FROM CampaignActionJob WHERE CampaignId = p_campaignId
        AND CampaignMessageId = p_flowChartItemId AND LeadId = p_leadId AND AccountId = p_accountId);
    CALL CampaignActionJob_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_CampaignJobs_RetrieveActiveCommunicationJobsByLeadId(p_leadId BIGINT)
BEGIN
    CALL CampaignActionJob_Match(NULL, NULL, p_leadId, NULL, 1);
    CALL CampaignActionJob_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrievePending(p_accountId INT)
BEGIN
    CALL CampaignActionJob_Match(NULL, NULL, NULL, p_accountId, 1);
    CALL CampaignActionJob_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrieveByCampaignId(p_campaignId INT)
BEGIN
    CALL CampaignActionJob_Match(p_campaignId, NULL, NULL, NULL, 0);
    CALL CampaignActionJob_SelectMatch();
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrieveByItemId(p_itemId BIGINT)
BEGIN
    CALL CampaignActionJob_Match(NULL, p_itemId, NULL, NULL, 0);
    CALL CampaignActionJob_SelectMatch();
END //

-- The lead's action jobs (all statuses) with the campaign's name and the name of the email, text or voice
-- message its item sends.
CREATE PROCEDURE SP_PELVELIN_CampaignCommunications_RetrieveById(p_leadId BIGINT)
BEGIN
    SELECT j.Id, j.StatusId, j.CampaignId, j.CampaignMessageId, j.LeadId, j.TimeStamp, c.CampaignName,
           CASE i.MessageTypeId
               WHEN 1 THEN (SELECT EmailName FROM CampaignEmail WHERE EmailId = i.MessageId)
               WHEN 2 THEN (SELECT TextName FROM CampaignText WHERE TextId = i.MessageId)
               WHEN 3 THEN (SELECT Name FROM CampaignVoiceMessage WHERE VoiceMessageId = i.MessageId)
           END AS MessageName,
           i.MessageTypeId
    FROM CampaignActionJob j
    LEFT JOIN Campaign c ON c.CampaignId = j.CampaignId
    LEFT JOIN CampaignMessage i ON i.Id = (SELECT MAX(m.Id) FROM CampaignMessage m
        WHERE m.CampaignMessageId = j.CampaignMessageId AND m.Pending = 0)
    WHERE j.LeadId = p_leadId
    ORDER BY j.TimeStamp, j.Id;
END //

-- ---------- counts and sent messages ----------

-- The action jobs of a campaign, or of an item, whose item is of the message type given.
CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrieveCountByCampaignId(p_campaignId INT, p_messageTypeId INT)
BEGIN
    SELECT COUNT(*) AS `Count` FROM CampaignActionJob j
    WHERE j.CampaignId = p_campaignId
      AND EXISTS (SELECT 1 FROM CampaignMessage i WHERE i.CampaignMessageId = j.CampaignMessageId AND i.Pending = 0
                  AND i.MessageTypeId = p_messageTypeId);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrieveCountByItemId(p_itemId INT, p_messageTypeId INT)
BEGIN
    SELECT COUNT(*) AS `Count` FROM CampaignActionJob j
    WHERE j.CampaignMessageId = p_itemId
      AND EXISTS (SELECT 1 FROM CampaignMessage i WHERE i.CampaignMessageId = j.CampaignMessageId AND i.Pending = 0
                  AND i.MessageTypeId = p_messageTypeId);
END //

-- The messages a campaign (or one of its items) sent (processed action jobs) within the dates given (a NULL
-- bound doesn't narrow).
CREATE PROCEDURE CampaignActionJob_MatchSent(p_campaignId INT, p_itemId BIGINT, p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS CampaignActionJob_Match;
    CREATE TEMPORARY TABLE CampaignActionJob_Match AS
        SELECT Id FROM CampaignActionJob
        WHERE CampaignId = p_campaignId AND (p_itemId IS NULL OR CampaignMessageId = p_itemId) AND StatusId = 1
          AND (p_fromDate IS NULL OR TimeStamp >= p_fromDate) AND (p_toDate IS NULL OR TimeStamp <= p_toDate);
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrieveSentByCampaignId(p_campaignId INT, p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    CALL CampaignActionJob_MatchSent(p_campaignId, NULL, p_fromDate, p_toDate);
    SELECT COUNT(*) AS `Count` FROM CampaignActionJob_Match;
END //

CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrieveSentByCampaignItemId(p_campaignId INT, p_campaignItemId INT,
    p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    CALL CampaignActionJob_MatchSent(p_campaignId, p_campaignItemId, p_fromDate, p_toDate);
    SELECT COUNT(*) AS `Count` FROM CampaignActionJob_Match;
END //

-- A page (from 0) of the messages sent, with the lead's name; TotalCount: all of them.
CREATE PROCEDURE SP_PELVELIN_CampaignActionJobs_RetrieveSentDetailsByCampaignId(p_campaignId INT, p_pageSize INT, p_pageIndex INT,
    p_fromDate DATETIME, p_toDate DATETIME)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DECLARE v_limit INT DEFAULT IFNULL(p_pageSize, 0);
    CALL CampaignActionJob_MatchSent(p_campaignId, NULL, p_fromDate, p_toDate);
    SELECT j.Id, j.AccountId AS AccountID, j.CampaignId AS CampaignID, j.CampaignMessageId AS CampaignMessageID,
           j.LeadId AS LeadID, l.strCustomerFirstName, l.strCustomerLastName, j.TimeStamp, i.MessageTypeId,
           (SELECT COUNT(*) FROM CampaignActionJob_Match) AS TotalCount
    FROM CampaignActionJob j
    JOIN CampaignActionJob_Match x ON x.Id = j.Id
    LEFT JOIN Lead l ON l.intLeadId = j.LeadId
    LEFT JOIN CampaignMessage i ON i.Id = (SELECT MAX(m.Id) FROM CampaignMessage m
        WHERE m.CampaignMessageId = j.CampaignMessageId AND m.Pending = 0)
    ORDER BY j.TimeStamp, j.Id
    LIMIT v_offset, v_limit;
END //

DELIMITER ;
