-- Job reminders (SqlJobProvider): a rep's reminders about a lead, sent at TimeStamp.
-- StatusId is a BLL.Job.JobStatus: 0 Pending, 1 Completed, 2 Deleted, 3 Error.
CREATE TABLE JobReminder (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    RepId INT,
    LeadId BIGINT,
    ActivityId BIGINT,
    Message TEXT,
    TypeId INT,
    NotificationTypeId INT,
    TimeStamp DATETIME,
    StatusId INT NOT NULL DEFAULT 0,
    CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    LastUpdateTimeStamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    SentDate DATETIME
);

DELIMITER //

-- Inserts a reminder, or updates the one whose id is given; p_JobId is its id.
CREATE PROCEDURE SP_PELVELIN_JobReminder_Insert(INOUT p_JobId INT, p_id BIGINT, p_accountId INT, p_repId INT,
    p_leadId BIGINT, p_activityId BIGINT, p_message TEXT, p_typeId INT, p_notificationTypeId INT, p_timestamp DATETIME)
BEGIN
    IF p_id > 0 THEN
        UPDATE JobReminder SET AccountId = p_accountId, RepId = p_repId, LeadId = p_leadId, ActivityId = p_activityId,
            Message = p_message, TypeId = p_typeId, NotificationTypeId = p_notificationTypeId, TimeStamp = p_timestamp,
            LastUpdateTimeStamp = NOW()
        WHERE Id = p_id;
        SET p_JobId = p_id;
    ELSE
        INSERT INTO JobReminder (AccountId, RepId, LeadId, ActivityId, Message, TypeId, NotificationTypeId, TimeStamp)
        VALUES (p_accountId, p_repId, p_leadId, p_activityId, p_message, p_typeId, p_notificationTypeId, p_timestamp);
        SET p_JobId = LAST_INSERT_ID();
    END IF;
END //

-- A completed reminder gets its SentDate.
CREATE PROCEDURE SP_PELVELIN_JobReminders_UpdateStatusByJob(p_jobId INT, p_activityId BIGINT, p_newStatus INT)
BEGIN
    UPDATE JobReminder SET StatusId = p_newStatus, LastUpdateTimeStamp = NOW(),
        SentDate = CASE WHEN p_newStatus = 1 THEN NOW() ELSE SentDate END
    WHERE Id = p_jobId;
END //

CREATE PROCEDURE SP_PELVELIN_JobReminders_UpdateStatusByActivity(p_jobId INT, p_activityId BIGINT, p_newStatus INT)
BEGIN
    UPDATE JobReminder SET StatusId = p_newStatus, LastUpdateTimeStamp = NOW(),
        SentDate = CASE WHEN p_newStatus = 1 THEN NOW() ELSE SentDate END
    WHERE ActivityId = p_activityId;
END //

-- The reminders with the account's practice name and the rep's name and contact details.
-- p_kind: 'pending' (all pending, unpaged), 'past' (time passed, not deleted), 'future' (pending,
-- time to come), 'completed'. A NULL rep or account doesn't filter. Pages count from 0.
CREATE PROCEDURE JobReminder_Retrieve(p_kind VARCHAR(10), p_repId INT, p_accountId INT, p_pageIndex INT,
    p_pageSize INT, OUT p_totalCount INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DECLARE v_limit INT DEFAULT IF(p_kind = 'pending', 2147483647, IFNULL(p_pageSize, 0));
    DROP TEMPORARY TABLE IF EXISTS JobReminder_Match;
    CREATE TEMPORARY TABLE JobReminder_Match AS
        SELECT Id FROM JobReminder
        WHERE (p_repId IS NULL OR RepId = p_repId) AND (p_accountId IS NULL OR AccountId = p_accountId)
          AND CASE p_kind
                WHEN 'pending' THEN StatusId = 0
                WHEN 'past' THEN TimeStamp <= NOW() AND StatusId <> 2
                WHEN 'future' THEN TimeStamp > NOW() AND StatusId = 0
                WHEN 'completed' THEN StatusId = 1
              END;
    SELECT COUNT(*) INTO p_totalCount FROM JobReminder_Match;
    SELECT j.Id, j.AccountId, a.strNameOfPractice, j.RepId, j.LeadId, j.ActivityId, j.TimeStamp, j.Message,
           j.StatusId, j.TypeId, j.NotificationTypeId, j.CreateDate, j.LastUpdateTimeStamp, j.SentDate,
           m.strFirstName AS RepFirstName, m.strLastName AS RepLastName, m.strEmail AS RepEmail,
           m.strPhone AS RepPhone, m.strMobile AS RepMobile
    FROM JobReminder j
    JOIN JobReminder_Match x ON x.Id = j.Id
    LEFT JOIN Account a ON a.intAccountId = j.AccountId
    LEFT JOIN Member m ON m.intContactID = j.RepId
    ORDER BY j.TimeStamp, j.Id
    LIMIT v_limit OFFSET v_offset;
    DROP TEMPORARY TABLE JobReminder_Match;
END //

CREATE PROCEDURE SP_PELVELIN_JobReminders_RetrievePending()
BEGIN
    CALL JobReminder_Retrieve('pending', NULL, NULL, 0, NULL, @total);
END //

CREATE PROCEDURE SP_PELVELIN_JobReminders_RetrievePastRemindersByRepId(p_repId INT, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL JobReminder_Retrieve('past', p_repId, NULL, p_pageIndex, p_pageSize, p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_JobReminders_RetrievePastRemindersByAccountId(p_accountId INT, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL JobReminder_Retrieve('past', NULL, p_accountId, p_pageIndex, p_pageSize, p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_JobReminders_RetrieveFutureRemindersByRepId(p_repId INT, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL JobReminder_Retrieve('future', p_repId, NULL, p_pageIndex, p_pageSize, p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_JobReminders_RetrieveFutureRemindersByAccountId(p_accountId INT, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL JobReminder_Retrieve('future', NULL, p_accountId, p_pageIndex, p_pageSize, p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_JobReminders_RetrieveCompletedRemindersByRepId(p_repId INT, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL JobReminder_Retrieve('completed', p_repId, NULL, p_pageIndex, p_pageSize, p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_JobReminders_RetrieveCompletedRemindersByAccountId(p_accountId INT, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL JobReminder_Retrieve('completed', NULL, p_accountId, p_pageIndex, p_pageSize, p_totalCount);
END //

DELIMITER ;
