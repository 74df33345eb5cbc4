-- Lead search (SqlLeadSearchProvider): searches over the leads of db/LeadDetails.sql; no tables of its own.
-- Columns spelled as the mappers of src/DAL/LeadSearchProvider.cs read them. The paged searches take
-- pages from 0, dates as days (the end day included), SortByIds 0 date, 1 name, 2 status, 3 rep;
-- a filter left out (NULL) doesn't filter. A lead's calls are its LeadActivity rows of type 1
-- (outbound call) and 2 (inbound call), with their seconds in TwilioPhoneCall; its emails are in
-- LeadMailSendDetails, its texts in LeadTextSent; its procedures in LeadProcedure (the first by name
-- is shown); its status name is the text BLL.Twilio.TwilioCallDetails gives a lead status; it is
-- parent-completed once transferred to the parent account (an activity of type 32, Transfer_Lead_To_Parent).

DELIMITER //

CREATE FUNCTION LeadSearch_StatusName(p_status INT) RETURNS VARCHAR(30) DETERMINISTIC
BEGIN
    RETURN CASE p_status WHEN 1 THEN 'New' WHEN 2 THEN 'Contacted' WHEN 3 THEN 'Scheduled' WHEN 4 THEN 'Scheduled'
        WHEN 5 THEN 'Not Scheduled (f)' WHEN 6 THEN 'Not Qualified' WHEN 7 THEN 'Deleted' WHEN 8 THEN 'Possible Duplicate'
        WHEN 9 THEN 'Not Scheduled (c)' ELSE 'Not Scheduled (d)' END;
END //

-- ---------------------------------------------------------------- quick searches (LeadSearchContainer)

-- Leads whose first name, last name, "first last", email or phone starts with the text; by name.
CREATE PROCEDURE SP_PELVELIN_Lead_AutoComplete(p_accountId INT, p_search VARCHAR(200))
BEGIN
    DECLARE v_like VARCHAR(210) DEFAULT CONCAT(IFNULL(p_search, ''), '%');
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY strCustomerFirstName, strCustomerLastName, intLeadId) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0 AND IFNULL(p_search, '') <> ''
          AND (strCustomerFirstName LIKE v_like OR strCustomerLastName LIKE v_like
               OR CONCAT_WS(' ', strCustomerFirstName, strCustomerLastName) LIKE v_like
               OR strCustomerMail LIKE v_like OR strPhone1 LIKE v_like OR strPhone2 LIKE v_like);
    CALL Lead_SelectRows();
END //

-- Leads whose name, email, phone or patient id holds the text, or whose id or customer id it is;
-- newest first.
CREATE PROCEDURE SP_PELVELIN_Lead_Query(p_accountId INT, p_search VARCHAR(200))
BEGIN
    DECLARE v_like VARCHAR(210) DEFAULT CONCAT('%', IFNULL(p_search, ''), '%');
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0 AND IFNULL(p_search, '') <> ''
          AND (CONCAT_WS(' ', strCustomerFirstName, strCustomerLastName) LIKE v_like OR strCustomerLastName LIKE v_like
               OR strCustomerMail LIKE v_like OR strPhone1 LIKE v_like OR strPhone2 LIKE v_like
               OR HL7PatientId LIKE v_like OR CAST(intLeadId AS CHAR) = p_search OR CAST(intCustomerId AS CHAR) = p_search);
    CALL Lead_SelectRows();
END //

-- Leads matching each of the name ("first last" holds it) and the phone (last 10 digits) given, at
-- least one given; newest first.
CREATE PROCEDURE SP_PELVELIN_Lead_TargetedQuery(p_accountId INT, p_name VARCHAR(200), p_phone VARCHAR(50))
BEGIN
    DECLARE v_name VARCHAR(200) DEFAULT NULLIF(TRIM(p_name), '');
    DECLARE v_phone VARCHAR(50) DEFAULT NULLIF(TRIM(p_phone), '');
    DROP TEMPORARY TABLE IF EXISTS Lead_Match;
    CREATE TEMPORARY TABLE Lead_Match AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY dtLeadPosted DESC, intLeadId DESC) AS seq
        FROM Lead
        WHERE intAccountId = p_accountId AND IsDeleted = 0 AND COALESCE(v_name, v_phone) IS NOT NULL
          AND (v_name IS NULL OR CONCAT_WS(' ', strCustomerFirstName, strCustomerLastName) LIKE CONCAT('%', v_name, '%'))
          AND (v_phone IS NULL OR Lead_PhoneMatches(v_phone, strPhone1, strPhone2));
    CALL Lead_SelectRows();
END //

-- ---------------------------------------------------------------- paged searches

-- Fills LeadSearch_Page (intLeadId, seq) with the page asked for of the active leads in scope that
-- match the filters, and p_totalCount with the number of them all. p_scope: 'own' (the account's
-- leads), 'parent' (the account's and its child accounts', or the child p_childAccountId's only),
-- 'callcenter' (its call-center child accounts').
CREATE PROCEDURE LeadSearch_Match(p_scope VARCHAR(10), p_accountId INT, p_childAccountId INT, p_leadSourceId INT,
    p_repId INT, p_procedureId INT, p_typeId INT, p_status INT, p_locationId INT, p_sortBy INT, p_descending BOOLEAN,
    p_startDate DATETIME, p_endDate DATETIME, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    DECLARE v_desc BOOLEAN DEFAULT IFNULL(p_descending, 0);
    DROP TEMPORARY TABLE IF EXISTS LeadSearch_Sort;
    CREATE TEMPORARY TABLE LeadSearch_Sort AS
        SELECT l.intLeadId, CASE IFNULL(p_sortBy, 0)
                   WHEN 1 THEN CONCAT_WS(' ', l.strCustomerFirstName, l.strCustomerLastName)
                   WHEN 2 THEN LPAD(l.intLeadStatus, 11, '0')
                   WHEN 3 THEN CONCAT_WS(' ', r.strFirstName, r.strLastName)
                   ELSE DATE_FORMAT(l.dtLeadPosted, '%Y%m%d%H%i%s') END AS k
        FROM Lead l
        LEFT JOIN Account a ON a.intAccountId = l.intAccountId
        LEFT JOIN Member r ON r.intContactID = l.intAssignUser
        WHERE l.IsDeleted = 0
          AND CASE p_scope
                WHEN 'own' THEN l.intAccountId = p_accountId
                WHEN 'parent' THEN IF(p_childAccountId IS NULL, l.intAccountId = p_accountId OR a.intParentAccountId = p_accountId,
                                      a.intAccountId = p_childAccountId AND a.intParentAccountId = p_accountId)
                WHEN 'callcenter' THEN a.intParentAccountId = p_accountId AND a.bitIsCallCenterChild
              END
          AND (p_leadSourceId IS NULL OR l.intLeadSourceId = p_leadSourceId)
          AND (p_repId IS NULL OR l.intAssignUser = p_repId)
          AND (p_procedureId IS NULL OR EXISTS (SELECT 1 FROM LeadProcedure lp WHERE lp.intLeadId = l.intLeadId AND lp.intProcedureID = p_procedureId))
          AND (p_typeId IS NULL OR l.intLeadType = p_typeId)
          AND (p_status IS NULL OR l.intLeadStatus = p_status)
          AND (p_locationId IS NULL OR l.intLocationID = p_locationId)
          AND (p_startDate IS NULL OR l.dtLeadPosted >= DATE(p_startDate))
          AND (p_endDate IS NULL OR l.dtLeadPosted < DATE(p_endDate) + INTERVAL 1 DAY);
    DROP TEMPORARY TABLE IF EXISTS LeadSearch_Page;
    CREATE TEMPORARY TABLE LeadSearch_Page AS
        SELECT intLeadId, ROW_NUMBER() OVER (ORDER BY IF(v_desc, NULL, k), IF(v_desc, k, NULL) DESC,
                                                      IF(v_desc, NULL, intLeadId), intLeadId DESC) AS seq
        FROM LeadSearch_Sort;
    DROP TEMPORARY TABLE LeadSearch_Sort;
    SELECT COUNT(*) INTO p_totalCount FROM LeadSearch_Page;
    DELETE FROM LeadSearch_Page WHERE seq <= v_offset OR seq > v_offset + IFNULL(p_pageSize, 0);
END //

-- The summary rows of the leads in LeadSearch_Page, in its order.
CREATE PROCEDURE LeadSearch_SelectSummary(p_totalCount INT)
BEGIN
    SELECT l.intLeadId AS intLeadID, l.intCustomerId AS intCustomerID, l.intAccountId AS intAccountID, a.strNameOfPractice,
           IFNULL(a.intParentAccountId, 0) AS intParentAccountId,
           EXISTS (SELECT 1 FROM LeadActivity t WHERE t.intLeadID = l.intLeadId AND t.intActivityType = 32) AS bitIsParentCompleted,
           l.intLeadType, l.intLeadSourceId AS intLeadSourceID, s.strSourceName, l.strCustomerFirstName, l.strCustomerLastName,
           l.intLeadStatus, l.intConsultStatus, LeadSearch_StatusName(l.intLeadStatus) AS strStatusName, l.HL7PatientId,
           (SELECT COUNT(*) FROM LeadProcedure lp WHERE lp.intLeadId = l.intLeadId) AS intNumOfProcedures,
           (SELECT pr.strProcedureName FROM LeadProcedure lp JOIN Procedures pr ON pr.intProcedureID = lp.intProcedureID
            WHERE lp.intLeadId = l.intLeadId ORDER BY pr.strProcedureName, pr.intProcedureID LIMIT 1) AS strProcedureName,
           l.strPhone1, l.strCustomerMail,
           (SELECT COUNT(*) FROM LeadActivity t WHERE t.intLeadID = l.intLeadId AND t.intActivityType IN (1, 2)) AS intNumOfCalls,
           (SELECT COUNT(*) FROM LeadMailSendDetails e WHERE e.intLeadId = l.intLeadId) AS intNumOfEmails,
           (SELECT COUNT(*) FROM LeadActivity t WHERE t.intLeadID = l.intLeadId AND t.intActivityType = 2) AS intNumOfInboundCalls,
           (SELECT c.intCallDuration FROM TwilioPhoneCall c WHERE c.intLeadId = l.intLeadId ORDER BY c.dtCalled DESC, c.intCallId DESC LIMIT 1) AS intLastCallSeconds,
           (SELECT c.intCallDuration FROM TwilioPhoneCall c WHERE c.intLeadId = l.intLeadId ORDER BY c.dtCalled, c.intCallId LIMIT 1) AS intOriginalCallSeconds,
           l.intAssignUser AS intContactID, r.strFirstName AS strRepFirstName, r.strLastName AS strRepLastName,
           l.dtLeadPosted, p_totalCount AS intTotalCount, o.strLocationName,
           (SELECT COUNT(*) FROM LeadTextSent x WHERE x.LeadId = l.intLeadId) AS intNumOfText
    FROM LeadSearch_Page g
    JOIN Lead l ON l.intLeadId = g.intLeadId
    LEFT JOIN Account a ON a.intAccountId = l.intAccountId
    LEFT JOIN LeadSource s ON s.intSourceID = l.intLeadSourceId
    LEFT JOIN Member r ON r.intContactID = l.intAssignUser
    LEFT JOIN Location o ON o.intOfficeId = l.intLocationID
    ORDER BY g.seq;
    DROP TEMPORARY TABLE LeadSearch_Page;
END //

-- The export rows of the leads in LeadSearch_Page, in its order. The provider (doctor) is the one of
-- the lead's appointment, else the one asked for; the consult date is the appointment's once the lead
-- is consulted; dtLeadPosted1 is the posting time in the account's time zone; the reminder is the
-- lead's latest open one; the last attempt its latest outbound call or email.
CREATE PROCEDURE LeadSearch_SelectExport()
BEGIN
    SELECT l.intLeadId AS intLeadID, l.intCustomerId AS intCustomerID, l.intLeadType, l.strCustomerFirstName,
           l.strCustomerLastName, l.dtLeadPosted, l.intAssignUser AS intContactID, r.strFirstName AS strRepFirstName,
           r.strLastName AS strRepLastName, l.strAddress, l.strCity, l.intState, st.strStateName, l.strZipCode, l.strPhone1,
           l.strPhone2, l.strCustomerMail, l.DateofBirth AS DateOfBirth, l.intLeadStatus,
           LeadSearch_StatusName(l.intLeadStatus) AS strStatusName, l.intLeadSourceId, s.strSourceName,
           l.intReferrerId AS intReferralId, rf.strReferrerName AS strReferralName, l.Keywords, l.ReferredBy,
           d.strTitle AS strProviderTitle, d.strFirstName AS strProviderFirstName, d.strLastName AS strProviderLastName,
           (SELECT pr.strProcedureName FROM LeadProcedure lp JOIN Procedures pr ON pr.intProcedureID = lp.intProcedureID
            WHERE lp.intLeadId = l.intLeadId ORDER BY pr.strProcedureName, pr.intProcedureID LIMIT 1) AS strProcedureName,
           (SELECT COUNT(*) FROM LeadProcedure lp WHERE lp.intLeadId = l.intLeadId) AS intNumOfProcedures,
           m.dtScheduleDateTime AS ScheduleDate, IF(l.intConsultStatus > 0, m.dtScheduleDateTime, NULL) AS DateofConsult,
           NULLIF(CONCAT_WS(' ', sb.strFirstName, sb.strLastName), '') AS ScheduleBy,
           (SELECT t.strReminderSubject FROM LeadActivity t WHERE t.intLeadID = l.intLeadId AND t.boolReminder AND NOT t.boolReminderCompleted
            ORDER BY t.dtReminder DESC, t.intLeadActivityID DESC LIMIT 1) AS Reminder,
           l.strCustomerComments AS PatientComments, l.strPatientDetails AS AboutThePatient,
           (SELECT COUNT(*) FROM LeadActivity t WHERE t.intLeadID = l.intLeadId AND t.intActivityType IN (1, 2)) AS intNumOfCalls,
           (SELECT COUNT(*) FROM LeadMailSendDetails e WHERE e.intLeadId = l.intLeadId) AS intNumOfEmails,
           (SELECT MAX(t.dtCalled) FROM LeadActivity t WHERE t.intLeadID = l.intLeadId AND t.intActivityType IN (1, 3)) AS LastAttempt,
           l.strCustomFields1, l.strCustomFields2, l.strCustomFields3,
           IF(tz.zoneID IS NULL, l.dtLeadPosted,
              l.dtLeadPosted + INTERVAL (ROUND(tz.timediff * 60) - TIMESTAMPDIFF(MINUTE, UTC_TIMESTAMP(), NOW())) MINUTE) AS dtLeadPosted1,
           l.HL7PatientId AS HL7PatientID, l.strGender, o.strLocationName,
           (SELECT COUNT(*) FROM LeadTextSent x WHERE x.LeadId = l.intLeadId) AS intNumOfText, l.boolDontEmail, l.boolDontText
    FROM LeadSearch_Page g
    JOIN Lead l ON l.intLeadId = g.intLeadId
    LEFT JOIN Account a ON a.intAccountId = l.intAccountId
    LEFT JOIN TimeZone tz ON tz.zoneID = a.intTimeZone
    LEFT JOIN LeadSource s ON s.intSourceID = l.intLeadSourceId
    LEFT JOIN Member r ON r.intContactID = l.intAssignUser
    LEFT JOIN State st ON st.intStateId = l.intState
    LEFT JOIN Referrer rf ON rf.intReferrerId = l.intReferrerId
    LEFT JOIN LeadMaintenance m ON m.intLeadID = l.intLeadId
    LEFT JOIN Member d ON d.intContactID = COALESCE(m.intDoctorID, l.intRequestDoctorID)
    LEFT JOIN Member sb ON sb.intContactID = m.intScheduleBy
    LEFT JOIN Location o ON o.intOfficeId = l.intLocationID
    ORDER BY g.seq;
    DROP TEMPORARY TABLE LeadSearch_Page;
END //

-- The account's active leads.
CREATE PROCEDURE SP_PELVELIN_LeadSearchSummary_RetrieveActive(p_accountId INT, p_procedureId INT, p_sortBy INT,
    p_descending BOOLEAN, p_startDate DATETIME, p_endDate DATETIME, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_Match('own', p_accountId, NULL, NULL, NULL, p_procedureId, NULL, NULL, NULL, p_sortBy, p_descending,
        p_startDate, p_endDate, p_pageIndex, p_pageSize, p_totalCount);
    CALL LeadSearch_SelectSummary(p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_LeadSearchSummary_ByLeadSourceId(p_accountId INT, p_leadSourceId INT, p_sortBy INT,
    p_descending BOOLEAN, p_startDate DATETIME, p_endDate DATETIME, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_Match('own', p_accountId, NULL, p_leadSourceId, NULL, NULL, NULL, NULL, NULL, p_sortBy, p_descending,
        p_startDate, p_endDate, p_pageIndex, p_pageSize, p_totalCount);
    CALL LeadSearch_SelectSummary(p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_LeadSearchSummary_RetrieveByRepId(p_accountId INT, p_repId INT, p_sortBy INT,
    p_descending BOOLEAN, p_startDate DATETIME, p_endDate DATETIME, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_Match('own', p_accountId, NULL, NULL, p_repId, NULL, NULL, NULL, NULL, p_sortBy, p_descending,
        p_startDate, p_endDate, p_pageIndex, p_pageSize, p_totalCount);
    CALL LeadSearch_SelectSummary(p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_LeadSearchSummary_RetrieveCustom(p_accountId INT, p_leadSourceId INT, p_repId INT,
    p_procedureId INT, p_typeId INT, p_status INT, p_locationId INT, p_sortBy INT, p_descending BOOLEAN,
    p_startDate DATETIME, p_endDate DATETIME, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_Match('own', p_accountId, NULL, p_leadSourceId, p_repId, p_procedureId, p_typeId, p_status, p_locationId,
        p_sortBy, p_descending, p_startDate, p_endDate, p_pageIndex, p_pageSize, p_totalCount);
    CALL LeadSearch_SelectSummary(p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_LeadSearchSummary_RetrieveParentCustom(p_accountId INT, p_childAccountId INT,
    p_leadSourceId INT, p_repId INT, p_procedureId INT, p_typeId INT, p_status INT, p_sortBy INT, p_descending BOOLEAN,
    p_startDate DATETIME, p_endDate DATETIME, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_Match('parent', p_accountId, p_childAccountId, p_leadSourceId, p_repId, p_procedureId, p_typeId, p_status,
        NULL, p_sortBy, p_descending, p_startDate, p_endDate, p_pageIndex, p_pageSize, p_totalCount);
    CALL LeadSearch_SelectSummary(p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_LeadSearchSummary_RetrieveCallCenterCustom(p_accountId INT, p_leadSourceId INT, p_repId INT,
    p_procedureId INT, p_typeId INT, p_status INT, p_sortBy INT, p_descending BOOLEAN, p_startDate DATETIME,
    p_endDate DATETIME, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_Match('callcenter', p_accountId, NULL, p_leadSourceId, p_repId, p_procedureId, p_typeId, p_status, NULL,
        p_sortBy, p_descending, p_startDate, p_endDate, p_pageIndex, p_pageSize, p_totalCount);
    CALL LeadSearch_SelectSummary(p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_LeadSearchExport_RetrieveCustom(p_accountId INT, p_leadSourceId INT, p_repId INT,
    p_procedureId INT, p_typeId INT, p_status INT, p_locationId INT, p_sortBy INT, p_descending BOOLEAN,
    p_startDate DATETIME, p_endDate DATETIME, p_pageIndex INT, p_pageSize INT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_Match('own', p_accountId, NULL, p_leadSourceId, p_repId, p_procedureId, p_typeId, p_status, p_locationId,
        p_sortBy, p_descending, p_startDate, p_endDate, p_pageIndex, p_pageSize, p_totalCount);
    CALL LeadSearch_SelectExport();
END //

-- ---------------------------------------------------------------- SQL built by the caller

-- Runs the caller's query as it is; the total is the number of rows it found (its full count when it
-- asks for SQL_CALC_FOUND_ROWS with a LIMIT).
CREATE PROCEDURE LeadSearch_RunFinalQuery(p_finalQuery LONGTEXT, OUT p_totalCount INT)
BEGIN
    SET @LeadSearch_finalQuery = p_finalQuery;
    PREPARE LeadSearch_final FROM @LeadSearch_finalQuery;
    EXECUTE LeadSearch_final;
    SET p_totalCount = FOUND_ROWS();
    DEALLOCATE PREPARE LeadSearch_final;
END //

CREATE PROCEDURE SP_PELVELIN_LeadSearchSummary_RetrieveCustom_WithFinalQuery(p_finalQuery LONGTEXT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_RunFinalQuery(p_finalQuery, p_totalCount);
END //

CREATE PROCEDURE SP_PELVELIN_LeadSearchExport_RetrieveCustom_WithFinalQuery(p_finalQuery LONGTEXT, OUT p_totalCount INT)
BEGIN
    CALL LeadSearch_RunFinalQuery(p_finalQuery, p_totalCount);
END //

DELIMITER ;
