-- Member tasks (SqlMemberTaskProvider): the open reminders of the leads' activities (db/ActivityHistory.sql,
-- LeadActivity: boolReminder set, boolReminderCompleted not), with the lead's and the rep's names. This
-- area owns no table.
DELIMITER //

-- Open tasks of the account (and of the rep when given) due within p_start..p_end; p_kind: 'hot' (all of
-- them), 'future' (not yet due), 'pastdue' (due by now). Pages count from 0; TotalCount counts them all.
CREATE PROCEDURE MemberTask_Retrieve(p_kind VARCHAR(10), p_accountId INT, p_repId INT, p_start DATETIME, p_end DATETIME,
    p_pageIndex INT, p_pageSize INT)
BEGIN
    DECLARE v_total INT;
    DECLARE v_size INT DEFAULT IFNULL(p_pageSize, 0);
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DROP TEMPORARY TABLE IF EXISTS MemberTask_Match;
    CREATE TEMPORARY TABLE MemberTask_Match AS
        SELECT t.intLeadActivityID FROM LeadActivity t JOIN `Lead` l ON l.intLeadId = t.intLeadID
        WHERE l.intAccountId = p_accountId AND (p_repId IS NULL OR t.intRepID = p_repId)
          AND t.boolReminder AND NOT t.boolReminderCompleted AND t.dtReminder BETWEEN p_start AND p_end
          AND CASE p_kind WHEN 'future' THEN t.dtReminder > NOW() WHEN 'pastdue' THEN t.dtReminder <= NOW() ELSE TRUE END;
    SELECT COUNT(*) INTO v_total FROM MemberTask_Match;
    SELECT t.intLeadActivityID AS intLeadActivityId, t.intLeadID AS intLeadId, t.intActivityType, l.strCustomerFirstName,
           l.strCustomerLastName, t.intRepID AS intRepId, m.strFirstName, m.strLastName, t.strStaffComments, t.dtScheduleDateTime,
           t.dtCalled, t.dtReminder, t.strReminderSubject, v_total AS TotalCount
    FROM LeadActivity t
    JOIN MemberTask_Match x ON x.intLeadActivityID = t.intLeadActivityID
    JOIN `Lead` l ON l.intLeadId = t.intLeadID
    LEFT JOIN Member m ON m.intContactID = t.intRepID
    ORDER BY t.dtReminder, t.intLeadActivityID
    LIMIT v_size OFFSET v_offset;
    DROP TEMPORARY TABLE MemberTask_Match;
END //

CREATE PROCEDURE SP_PELVELIN_MemberTasks_HotListRetrieveByAccountId(p_accountId INT, p_start DATETIME, p_end DATETIME,
    p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL MemberTask_Retrieve('hot', p_accountId, NULL, p_start, p_end, p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_MemberTasks_FutureListRetrieveByAccountId(p_accountId INT, p_start DATETIME, p_end DATETIME,
    p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL MemberTask_Retrieve('future', p_accountId, NULL, p_start, p_end, p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_MemberTasks_FutureListRetrieveByMemberId(p_accountId INT, p_repId INT, p_start DATETIME,
    p_end DATETIME, p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL MemberTask_Retrieve('future', p_accountId, IFNULL(p_repId, 0), p_start, p_end, p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_MemberTasks_PastDueListRetrieveByAccountId(p_accountId INT, p_start DATETIME, p_end DATETIME,
    p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL MemberTask_Retrieve('pastdue', p_accountId, NULL, p_start, p_end, p_pageIndex, p_pageSize);
END //

CREATE PROCEDURE SP_PELVELIN_MemberTasks_PastDueListRetrieveByMemberId(p_accountId INT, p_repId INT, p_start DATETIME,
    p_end DATETIME, p_pageIndex INT, p_pageSize INT)
BEGIN
    CALL MemberTask_Retrieve('pastdue', p_accountId, IFNULL(p_repId, 0), p_start, p_end, p_pageIndex, p_pageSize);
END //

-- The rep's open tasks due by the end of today (to-do type 1: a reminder), unpaged.
CREATE PROCEDURE SP_PELVELIN_MemberTasks_HotListRetrieveByMemberId(p_accountId INT, p_repId INT)
BEGIN
    DECLARE v_toDo INT DEFAULT 1;
    SELECT t.intLeadActivityID AS intLeadActivityId, t.intLeadID AS intLeadId, v_toDo AS ToDoTypeId, l.strCustomerFirstName,
           l.strCustomerLastName, t.intRepID AS intRepId, m.strFirstName, m.strLastName, t.strStaffComments, t.dtScheduleDateTime,
           t.dtCalled, t.dtReminder
    FROM LeadActivity t
    JOIN `Lead` l ON l.intLeadId = t.intLeadID
    LEFT JOIN Member m ON m.intContactID = t.intRepID
    WHERE l.intAccountId = p_accountId AND t.intRepID = p_repId AND t.boolReminder AND NOT t.boolReminderCompleted
      AND t.dtReminder < CURDATE() + INTERVAL 1 DAY
    ORDER BY t.dtReminder, t.intLeadActivityID;
END //

-- Completes the account's task (or opens it again).
CREATE PROCEDURE SP_PELVELIN_MemberTasks_UpdateStatus(p_accountId INT, p_activityId BIGINT, p_isCompleted BOOLEAN)
BEGIN
    UPDATE LeadActivity t JOIN `Lead` l ON l.intLeadId = t.intLeadID
    SET t.boolReminderCompleted = IFNULL(p_isCompleted, 0)
    WHERE t.intLeadActivityID = p_activityId AND t.boolReminder AND l.intAccountId = p_accountId;
END //

-- The lead was reassigned by the activity p_activityId: the lead's other open tasks go to that activity's rep.
CREATE PROCEDURE SP_PELVELIN_MemberTasks_UpdateReassignment(p_accountId INT, p_activityId BIGINT)
BEGIN
    UPDATE LeadActivity t
    JOIN LeadActivity r ON r.intLeadActivityID = p_activityId AND r.intLeadID = t.intLeadID
    JOIN `Lead` l ON l.intLeadId = t.intLeadID
    SET t.intRepID = r.intRepID
    WHERE l.intAccountId = p_accountId AND t.intLeadActivityID <> r.intLeadActivityID
      AND t.boolReminder AND NOT t.boolReminderCompleted;
END //

DELIMITER ;
