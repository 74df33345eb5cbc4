-- Metrics and reports (SqlMetricProvider): no tables of its own, every figure is counted from what the
-- other areas store: leads (Lead, LeadFormSubmission), lead sources (LeadSource, AccountLeadSource),
-- referrers, activities and appointments (LeadActivity), revenue (RevenueDetail), calls (TwilioPhoneCall),
-- members (Member), emails sent (LeadMailSendDetails), confirmation communications (ScheduledComm) and
-- confirmations (AppointmentConfirmationDetected). Columns spelled as the mappers of src/DAL/MetricProvider.cs
-- read them.
-- Terms, as the other areas store them:
--   lead status (Lead.intLeadStatus): 1 new, 2 contacted (follow-up), 3 and 4 scheduled, 6 not qualified
--   (disqualified); consult status (intConsultStatus): 1 consulted, 2 procedure done (also consulted).
--   An appointment is a Schedule_Patient activity (intActivityType 6) with a start (dtScheduleDateTime),
--   made (scheduled) at dtCalled, of type intTimeRange (AppointmentTypes: 2 Consult), status
--   intAppointmentStatus (1 Canceled). A lead is scheduled when it has an appointment; pending when it is
--   neither scheduled nor disqualified. Its revenue is the sum of its revenue rows not deleted.
--   A lead's response is the first activity by a rep (intRepID > 0) from its posting on; the response time
--   is the minutes between the two, and the rep of that activity is the responding rep.
--   Attribution: a lead is credited to the source (and referrer) it was posted with; by last attribution,
--   to the one of its latest further form submission (LeadFormSubmission) that names one. The other
--   sources (referrers) it came through assisted it.
-- DateTime bounds are inclusive; leads deleted are not counted.

DELIMITER //

-- A date given as text ('yyyy-mm-dd[ time]' or 'm/d/yyyy[ time]'), as the confirmation reports take it.
CREATE FUNCTION Metric_Date(p_text VARCHAR(40)) RETURNS DATE DETERMINISTIC
RETURN IF(p_text LIKE '%/%', STR_TO_DATE(SUBSTRING_INDEX(p_text, ' ', 1), '%m/%d/%Y'), DATE(p_text)) //

-- Fills the temporary table Metric_Lead with the account's leads a conversion report counts: p_basis 1 those
-- posted between the bounds, 2 those with an appointment made between them, 3 those with an appointment
-- starting between them. Each with its credited source and referrer (p_last: by last attribution), its
-- assigned user and what it came to (p_onlyConsult: only consult appointments make it scheduled).
CREATE PROCEDURE Metric_Leads(p_accountId INT, p_start DATETIME, p_end DATETIME, p_basis INT, p_last BOOLEAN,
    p_onlyConsult BOOLEAN)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Metric_Lead;
    CREATE TEMPORARY TABLE Metric_Lead AS
    SELECT l.intLeadId, l.intAssignUser,
           IFNULL(IF(p_last, COALESCE((SELECT f.intLeadSourceId FROM LeadFormSubmission f WHERE f.intLeadId = l.intLeadId
               AND f.intLeadSourceId > 0 ORDER BY f.Id DESC LIMIT 1), l.intLeadSourceId), l.intLeadSourceId), 0) AS intSourceId,
           IFNULL(IF(p_last, COALESCE((SELECT f.intReferrerId FROM LeadFormSubmission f WHERE f.intLeadId = l.intLeadId
               AND f.intReferrerId > 0 ORDER BY f.Id DESC LIMIT 1), l.intReferrerId), l.intReferrerId), 0) AS intReferrerId,
           l.intLeadStatus = 6 AS Disqualified,
           EXISTS (SELECT 1 FROM LeadActivity a WHERE a.intLeadID = l.intLeadId AND a.intActivityType = 6
               AND a.dtScheduleDateTime IS NOT NULL AND (NOT IFNULL(p_onlyConsult, FALSE) OR a.intTimeRange = 2)) AS Scheduled,
           l.intConsultStatus IN (1, 2) AS Consulted,
           l.intConsultStatus = 2 AS Procedured,
           (SELECT IFNULL(SUM(r.intRevenueAmount), 0) FROM RevenueDetail r WHERE r.intLeadId = l.intLeadId AND r.boolIsDeleted = 0) AS Revenue
    FROM Lead l
    WHERE l.intAccountId = p_accountId AND l.IsDeleted = 0
      AND IF(p_basis = 1, l.dtLeadPosted BETWEEN p_start AND p_end,
             EXISTS (SELECT 1 FROM LeadActivity a WHERE a.intLeadID = l.intLeadId AND a.intActivityType = 6
                 AND IF(p_basis = 2, a.dtCalled, a.dtScheduleDateTime) BETWEEN p_start AND p_end));
END //

-- The conversion counts of Metric_Leads, one row per source (p_byReferrer false) or per referrer credited, or
-- assisting only. p_leadSourceId > 0 keeps the leads credited to that source. By referrer, p_type picks the
-- rows (LeadSourceReferrerConversionType): 1 the referrers, 2 Direct (leads with no referrer, id 0), 3 Unknown
-- (a referrer id that names no referrer).
CREATE PROCEDURE Metric_Conversions(p_accountId INT, p_start DATETIME, p_end DATETIME, p_basis INT, p_byReferrer BOOLEAN,
    p_leadSourceId INT, p_last BOOLEAN, p_type INT)
BEGIN
    CALL Metric_Leads(p_accountId, p_start, p_end, p_basis, p_last, FALSE);
    IF p_leadSourceId > 0 THEN
        DELETE FROM Metric_Lead WHERE intSourceId <> p_leadSourceId;
    END IF;
    DROP TEMPORARY TABLE IF EXISTS Metric_Credit;
    CREATE TEMPORARY TABLE Metric_Credit AS
        SELECT intLeadId, IF(p_byReferrer, intReferrerId, intSourceId) AS ItemId, 1 AS Own FROM Metric_Lead;
    INSERT INTO Metric_Credit
        SELECT DISTINCT t.intLeadId, t.ItemId, 0
        FROM (SELECT l.intLeadId, IF(p_byReferrer, l.intReferrerId, l.intLeadSourceId) AS ItemId FROM Lead l
              UNION SELECT f.intLeadId, IF(p_byReferrer, f.intReferrerId, f.intLeadSourceId) FROM LeadFormSubmission f) t
        JOIN Metric_Lead m ON m.intLeadId = t.intLeadId
        WHERE t.ItemId > 0 AND t.ItemId <> IF(p_byReferrer, m.intReferrerId, m.intSourceId);
    SELECT c.ItemId AS intSourceID,
           IF(p_byReferrer, IF(c.ItemId = 0, 'Direct', IFNULL(r.strReferrerName, 'Unknown')), COALESCE(a.strSourceName, s.strSourceName)) AS strSourceName,
           SUM(c.Own) AS TotalCount, SUM(1 - c.Own) AS TotalAssistedCount,
           SUM(c.Own * m.Disqualified) AS TotalDisqualifiedCount,
           SUM(c.Own * (NOT m.Scheduled AND NOT m.Disqualified)) AS TotalPendingCount,
           SUM(c.Own * m.Scheduled) AS TotalScheduledCount, SUM(c.Own * m.Consulted) AS TotalConsultedCount,
           SUM(c.Own * m.Procedured) AS TotalProcedureCount, SUM(c.Own * m.Revenue) AS TotalRevenueAmount
    FROM Metric_Credit c
    JOIN Metric_Lead m ON m.intLeadId = c.intLeadId
    LEFT JOIN LeadSource s ON s.intSourceID = c.ItemId
    LEFT JOIN AccountLeadSource a ON a.intAccountId = p_accountId AND a.intSourceID = c.ItemId
    LEFT JOIN Referrer r ON r.intReferrerId = c.ItemId
    WHERE NOT p_byReferrer OR IF(c.ItemId = 0, 2, IF(r.intReferrerId IS NULL, 3, 1)) = p_type
    GROUP BY c.ItemId, s.strSourceName, a.strSourceName, r.strReferrerName
    ORDER BY TotalCount DESC, c.ItemId;
    DROP TEMPORARY TABLE Metric_Credit;
    DROP TEMPORARY TABLE Metric_Lead;
END //

-- The counts of Metric_Leads per credited source (p_byUser false) or assigned user, one row per count
-- (Type, an EnumLeadSourceConversionMetrics: 1 total, 2 disqualified, 3 scheduled, 4 consulted,
-- 5 procedure done, 6 revenue), the count in TotalCount.
CREATE PROCEDURE Metric_Counts(p_accountId INT, p_start DATETIME, p_end DATETIME, p_basis INT, p_last BOOLEAN,
    p_onlyConsult BOOLEAN, p_byUser BOOLEAN)
BEGIN
    CALL Metric_Leads(p_accountId, p_start, p_end, p_basis, p_last, p_onlyConsult);
    DROP TEMPORARY TABLE IF EXISTS Metric_Count;
    CREATE TEMPORARY TABLE Metric_Count AS
    SELECT x.ItemId, ELT(t.Type, x.Total, x.Disqualified, x.Scheduled, x.Consulted, x.Procedured, x.Revenue) AS TotalCount, t.Type
    FROM (SELECT IF(p_byUser, IFNULL(intAssignUser, 0), intSourceId) AS ItemId, COUNT(*) AS Total, SUM(Disqualified) AS Disqualified,
                 SUM(Scheduled) AS Scheduled, SUM(Consulted) AS Consulted, SUM(Procedured) AS Procedured, SUM(Revenue) AS Revenue
          FROM Metric_Lead GROUP BY 1) x
    CROSS JOIN (SELECT 1 AS Type UNION ALL SELECT 2 UNION ALL SELECT 3 UNION ALL SELECT 4 UNION ALL SELECT 5 UNION ALL SELECT 6) t;
    IF p_byUser THEN
        SELECT ItemId AS intAssignUser, TotalCount, Type FROM Metric_Count ORDER BY ItemId, Type;
    ELSE
        SELECT ItemId AS intLeadSourceId, TotalCount, Type FROM Metric_Count ORDER BY ItemId, Type;
    END IF;
    DROP TEMPORARY TABLE Metric_Count;
    DROP TEMPORARY TABLE Metric_Lead;
END //

-- Fills the temporary table Metric_Response with the account's leads posted between the bounds that have
-- had a response: the lead, its assigned user and source, the responding rep and the minutes it took.
CREATE PROCEDURE Metric_Responses(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS Metric_Response;
    CREATE TEMPORARY TABLE Metric_Response AS
    SELECT l.intLeadId, l.intAccountId, l.intAssignUser, l.intLeadSourceId, l.strCustomerFirstName, l.strCustomerLastName,
           a.intRepID AS RepId, TIMESTAMPDIFF(MINUTE, l.dtLeadPosted, a.dtCalled) AS ResponseTime
    FROM Lead l
    JOIN LeadActivity a ON a.intLeadActivityID = (SELECT f.intLeadActivityID FROM LeadActivity f WHERE f.intLeadID = l.intLeadId
        AND f.intRepID > 0 AND f.dtCalled >= l.dtLeadPosted ORDER BY f.dtCalled, f.intLeadActivityID LIMIT 1)
    WHERE l.intAccountId = p_accountId AND l.IsDeleted = 0 AND l.dtLeadPosted BETWEEN p_start AND p_end;
END //

-- ---------------------------------------------------------------- conversions by lead source

CREATE PROCEDURE SP_PELVELIN_Metric_LeadSourceConversions_ByLeadPosted(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL Metric_Conversions(p_accountId, p_start, p_end, 1, FALSE, 0, FALSE, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_Metric_LeadSourceConversions_ByDateScheduled(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL Metric_Conversions(p_accountId, p_start, p_end, 2, FALSE, 0, FALSE, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_Metric_LeadSourceConversions_ByScheduledDate(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL Metric_Conversions(p_accountId, p_start, p_end, 3, FALSE, 0, FALSE, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_Metric_LeadSourceConversionMetrics_ByLeadPosted(p_accountId INT, p_start DATETIME, p_end DATETIME,
    p_byLastAttribution BOOLEAN)
BEGIN
    CALL Metric_Counts(p_accountId, p_start, p_end, 1, IFNULL(p_byLastAttribution, FALSE), FALSE, FALSE);
END //

CREATE PROCEDURE SP_PELVELIN_Metric_LeadSourceConversionMetrics_ByDateScheduled(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL Metric_Counts(p_accountId, p_start, p_end, 2, FALSE, FALSE, FALSE);
END //

CREATE PROCEDURE SP_PELVELIN_Metric_LeadSourceConversionMetrics_ByScheduledDate(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL Metric_Counts(p_accountId, p_start, p_end, 3, FALSE, FALSE, FALSE);
END //

-- Per assigned user, the leads posted between the bounds; p_onlyConsult: only consult appointments count
-- as scheduled.
CREATE PROCEDURE SP_PELVELIN_Metric_UserConversionMetrics(p_accountId INT, p_start DATETIME, p_end DATETIME, p_onlyConsult BOOLEAN)
BEGIN
    CALL Metric_Counts(p_accountId, p_start, p_end, 1, FALSE, p_onlyConsult, TRUE);
END //

-- The leads posted between the bounds behind one cell of a conversion report, oldest first: p_reportType (an
-- EnumLeadSourceConversionMetrics) 2 disqualified, 3 scheduled, 4 consulted, 5 procedure done, 6 with
-- revenue, any other all of them; p_leadSourceId / p_referrerId > 0 keep those credited to it.
CREATE PROCEDURE SP_PELVELIN_Metric_ConversionDetails_ByLeadPosted(p_accountId INT, p_start DATETIME, p_end DATETIME,
    p_reportType INT, p_leadSourceId INT, p_referrerId INT)
BEGIN
    CALL Metric_Leads(p_accountId, p_start, p_end, 1, FALSE, FALSE);
    SELECT l.intLeadId, l.strCustomerFirstName, l.strCustomerLastName, l.dtLeadPosted
    FROM Metric_Lead m JOIN Lead l ON l.intLeadId = m.intLeadId
    WHERE (IFNULL(p_leadSourceId, 0) <= 0 OR m.intSourceId = p_leadSourceId)
      AND (IFNULL(p_referrerId, 0) <= 0 OR m.intReferrerId = p_referrerId)
      AND CASE p_reportType WHEN 2 THEN m.Disqualified WHEN 3 THEN m.Scheduled WHEN 4 THEN m.Consulted
          WHEN 5 THEN m.Procedured WHEN 6 THEN m.Revenue > 0 ELSE TRUE END
    ORDER BY l.dtLeadPosted, l.intLeadId;
    DROP TEMPORARY TABLE Metric_Lead;
END //

-- ---------------------------------------------------------------- conversions by referrer

CREATE PROCEDURE SP_PELVELIN_Metric_ReferrerConversions_ByLeadPosted(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL Metric_Conversions(p_accountId, p_start, p_end, 1, TRUE, 0, FALSE, 1);
END //

CREATE PROCEDURE SP_PELVELIN_Metric_ReferrerConversions_ByDateScheduled(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL Metric_Conversions(p_accountId, p_start, p_end, 2, TRUE, 0, FALSE, 1);
END //

CREATE PROCEDURE SP_PELVELIN_Metric_ReferrerConversions_ByScheduledDate(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL Metric_Conversions(p_accountId, p_start, p_end, 3, TRUE, 0, FALSE, 1);
END //

-- The referrer breakdown of the leads scheduled between the bounds credited to one lead source (0: any),
-- by first or last attribution; p_reportType is a LeadSourceReferrerConversionType (1 Referrer, 2 Direct,
-- 3 Unknown).
CREATE PROCEDURE SP_PELVELIN_Metric_LeadSourceReferrerConversions_ByDateScheduled(p_accountId INT, p_start DATETIME,
    p_end DATETIME, p_leadSourceId INT, p_byLastAttribution BOOLEAN, p_reportType INT)
BEGIN
    CALL Metric_Conversions(p_accountId, p_start, p_end, 2, TRUE, p_leadSourceId, IFNULL(p_byLastAttribution, FALSE), p_reportType);
END //

-- ---------------------------------------------------------------- reps

-- The account's members (p_repId > 0: that one), by name, a page of p_pageSize from page p_pageIndex (from 0;
-- size 0: all), each with: appointments made and emails (LeadMailSendDetails), texts (TextSent activities, 36)
-- and calls (Outbound_Call activities, 1) sent between the bounds; the leads assigned to it posted between
-- them, how many of those are scheduled, and their average response minutes; TotalCount the members listed.
CREATE PROCEDURE SP_PELVELIN_Metric_RepPerformance(p_accountId INT, p_start DATETIME, p_end DATETIME, p_repId INT,
    p_pageSize INT, p_pageIndex INT)
BEGIN
    DECLARE v_total INT;
    DECLARE v_limit INT DEFAULT IF(p_pageSize > 0, p_pageSize, 2147483647);
    DECLARE v_offset INT DEFAULT IF(p_pageSize > 0, GREATEST(IFNULL(p_pageIndex, 0), 0) * p_pageSize, 0);
    CALL Metric_Leads(p_accountId, p_start, p_end, 1, FALSE, FALSE);
    CALL Metric_Responses(p_accountId, p_start, p_end);
    SELECT COUNT(*) INTO v_total FROM Member
    WHERE intAccountID = p_accountId AND intIsDeleted = 0 AND (IFNULL(p_repId, 0) <= 0 OR intContactID = p_repId);
    SELECT m.intContactID AS intContactId, m.strFirstName, m.strLastName,
           (SELECT COUNT(*) FROM LeadActivity a WHERE a.intRepID = m.intContactID AND a.intActivityType = 6
               AND a.dtCalled BETWEEN p_start AND p_end) AS intApptCount,
           (SELECT COUNT(*) FROM Metric_Lead x WHERE x.intAssignUser = m.intContactID) AS intTotalLeadCount,
           (SELECT COUNT(*) FROM Metric_Lead x WHERE x.intAssignUser = m.intContactID AND x.Scheduled) AS intConvertedLeads,
           (SELECT COUNT(*) FROM LeadActivity a WHERE a.intRepID = m.intContactID AND a.intActivityType = 1
               AND a.dtCalled BETWEEN p_start AND p_end) AS intCallCount,
           (SELECT COUNT(*) FROM LeadMailSendDetails e WHERE e.intMailSendBy = m.intContactID
               AND e.dtMailSend BETWEEN p_start AND p_end) AS intEmailsSent,
           (SELECT COUNT(*) FROM LeadActivity a WHERE a.intRepID = m.intContactID AND a.intActivityType = 36
               AND a.dtCalled BETWEEN p_start AND p_end) AS intTextSent,
           (SELECT CAST(IFNULL(ROUND(AVG(r.ResponseTime)), 0) AS INT) FROM Metric_Response r
               WHERE r.intAssignUser = m.intContactID) AS intResponseMinutes,
           v_total AS TotalCount
    FROM Member m
    WHERE m.intAccountID = p_accountId AND m.intIsDeleted = 0 AND (IFNULL(p_repId, 0) <= 0 OR m.intContactID = p_repId)
    ORDER BY m.strLastName, m.strFirstName, m.intContactID
    LIMIT v_limit OFFSET v_offset;
    DROP TEMPORARY TABLE Metric_Lead;
    DROP TEMPORARY TABLE Metric_Response;
END //

-- Per member, the leads posted between the bounds that had a response and their average response minutes
-- (rounded), fastest first; p_byActivityRep: per responding rep, else per assigned user.
CREATE PROCEDURE SP_PELVELIN_Metric_RepResponseTime(p_accountId INT, p_start DATETIME, p_end DATETIME, p_byActivityRep BOOLEAN)
BEGIN
    CALL Metric_Responses(p_accountId, p_start, p_end);
    SELECT p_accountId AS intAccountId, m.intContactID AS intContactId, m.strFirstName, m.strLastName,
           COUNT(*) AS LeadCount, CAST(ROUND(AVG(r.ResponseTime)) AS INT) AS AvgResponseMinutes
    FROM Metric_Response r
    JOIN Member m ON m.intContactID = IF(p_byActivityRep, r.RepId, r.intAssignUser)
    GROUP BY m.intContactID, m.strFirstName, m.strLastName
    ORDER BY AvgResponseMinutes, m.intContactID;
    DROP TEMPORARY TABLE Metric_Response;
END //

-- The leads posted between the bounds that had a response (p_repId > 0: from that rep), each with its
-- responding rep, source and response minutes; a page of p_rec (0: all) from page p_pag (from 0), sorted by
-- p_sort: 1 lead id, 2 customer name, 3 lead source, 4 response minutes (p_sortType 'DESC' descending);
-- TotalCount the leads listed.
CREATE PROCEDURE SP_PELVELIN_Metric_LeadResponseTime(p_accountId INT, p_start DATETIME, p_end DATETIME, p_repId INT,
    p_pag INT, p_rec INT, p_sort INT, p_sortType VARCHAR(10))
BEGIN
    DECLARE v_total INT;
    DECLARE v_desc BOOLEAN DEFAULT UPPER(IFNULL(p_sortType, '')) = 'DESC';
    DECLARE v_limit INT DEFAULT IF(p_rec > 0, p_rec, 2147483647);
    DECLARE v_offset INT DEFAULT IF(p_rec > 0, GREATEST(IFNULL(p_pag, 0), 0) * p_rec, 0);
    CALL Metric_Responses(p_accountId, p_start, p_end);
    IF p_repId > 0 THEN
        DELETE FROM Metric_Response WHERE RepId <> p_repId;
    END IF;
    SELECT COUNT(*) INTO v_total FROM Metric_Response;
    SELECT x.* FROM (
        SELECT r.intLeadId AS intLeadID, r.intAccountId, r.RepId, r.strCustomerFirstName, r.strCustomerLastName,
               COALESCE(a.strSourceName, s.strSourceName) AS strSourceName, r.ResponseTime, v_total AS TotalCount
        FROM Metric_Response r
        LEFT JOIN LeadSource s ON s.intSourceID = r.intLeadSourceId
        LEFT JOIN AccountLeadSource a ON a.intAccountId = p_accountId AND a.intSourceID = r.intLeadSourceId) x
    ORDER BY IF(v_desc, NULL, Metric_SortKey(p_sort, x.intLeadID, CONCAT_WS(' ', x.strCustomerFirstName, x.strCustomerLastName), x.strSourceName, x.ResponseTime)),
             IF(v_desc, Metric_SortKey(p_sort, x.intLeadID, CONCAT_WS(' ', x.strCustomerFirstName, x.strCustomerLastName), x.strSourceName, x.ResponseTime), NULL) DESC,
             x.intLeadID
    LIMIT v_limit OFFSET v_offset;
    DROP TEMPORARY TABLE Metric_Response;
END //

-- The text a report sorts by for sort column p_sort (1 to 4, anything else 2): numbers padded so that they
-- sort as numbers.
CREATE FUNCTION Metric_SortKey(p_sort INT, p_1 BIGINT, p_2 VARCHAR(500), p_3 VARCHAR(500), p_4 BIGINT) RETURNS VARCHAR(500) DETERMINISTIC
RETURN CASE p_sort WHEN 1 THEN LPAD(IFNULL(p_1, 0), 20, '0') WHEN 3 THEN IFNULL(p_3, '')
    WHEN 4 THEN LPAD(IFNULL(p_4, 0) + 1000000000, 20, '0') ELSE IFNULL(p_2, '') END //

-- ---------------------------------------------------------------- funnel and calls

-- The account's leads posted between the bounds per funnel stage, key '1' new, '2' follow-up (contacted),
-- '3' scheduled, '4' consulted, '5' procedure done, '6' disqualified.
CREATE PROCEDURE SP_PELVELIN_Metric_AccountFunnel(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    SELECT k.chrKey, ELT(k.chrKey, x.NewCount, x.FollowUpCount, x.ScheduledCount, x.ConsultedCount, x.ProceduredCount,
           x.DisqualifiedCount) AS chrValue
    FROM (SELECT IFNULL(SUM(intLeadStatus = 1), 0) AS NewCount, IFNULL(SUM(intLeadStatus = 2), 0) AS FollowUpCount,
                 IFNULL(SUM(intLeadStatus IN (3, 4)), 0) AS ScheduledCount, IFNULL(SUM(intConsultStatus IN (1, 2)), 0) AS ConsultedCount,
                 IFNULL(SUM(intConsultStatus = 2), 0) AS ProceduredCount, IFNULL(SUM(intLeadStatus = 6), 0) AS DisqualifiedCount
          FROM Lead WHERE intAccountId = p_accountId AND IsDeleted = 0 AND dtLeadPosted BETWEEN p_start AND p_end) x
    CROSS JOIN (SELECT '1' AS chrKey UNION ALL SELECT '2' UNION ALL SELECT '3' UNION ALL SELECT '4' UNION ALL SELECT '5'
                UNION ALL SELECT '6') k
    ORDER BY k.chrKey;
END //

-- The account's calls between the bounds per day of the week (its name, Sunday first).
CREATE PROCEDURE SP_PELVELIN_Metric_CallCountByDay(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    SELECT DAYNAME(dtCalled) AS chrKey, COUNT(*) AS chrValue
    FROM TwilioPhoneCall WHERE intAccountId = p_accountId AND dtCalled BETWEEN p_start AND p_end
    GROUP BY DAYOFWEEK(dtCalled), DAYNAME(dtCalled)
    ORDER BY DAYOFWEEK(dtCalled);
END //

-- The account's calls between the bounds per hour of the day (0 to 23).
CREATE PROCEDURE SP_PELVELIN_Metric_CallCountByHour(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    SELECT HOUR(dtCalled) AS chrKey, COUNT(*) AS chrValue
    FROM TwilioPhoneCall WHERE intAccountId = p_accountId AND dtCalled BETWEEN p_start AND p_end
    GROUP BY HOUR(dtCalled)
    ORDER BY HOUR(dtCalled);
END //

-- The minutes of the account's calls in the month, charged per started minute of each call as the Twilio
-- reports do; no row for an account that doesn't exist.
CREATE PROCEDURE SP_PELVELIN_Metric_MonthlyCallMinutes(p_accountId INT, p_month INT, p_year INT)
BEGIN
    SELECT a.intAccountId, a.strNameOfPractice, p_year AS Year, p_month AS Month,
           MONTHNAME(MAKEDATE(p_year, 1) + INTERVAL (p_month - 1) MONTH) AS Month_Name,
           (SELECT IFNULL(SUM(CEIL(COALESCE(c.intFullDuration, c.intCallDuration, 0) / 60)), 0) FROM TwilioPhoneCall c
            WHERE c.intAccountId = p_accountId AND YEAR(c.dtCalled) = p_year AND MONTH(c.dtCalled) = p_month) AS CallDuration
    FROM Account a WHERE a.intAccountId = p_accountId;
END //

-- ---------------------------------------------------------------- appointment confirmations

-- The account's appointments on the days p_start to p_end (text dates), with their lead and their latest
-- email (SchedCommTypeId 3) and text (1) confirmation communications, status by its CommunicationStatus
-- name. p_status > 0: those whose email or text has that status; p_location > 0: at that location;
-- canceled ones only with p_showCancel. A page of p_rec (0: all) from page p_pag (from 0), sorted by p_sort:
-- 1 start, 2 customer name, 3 email status, 4 text status (p_sortType 'DESC' descending); TotalCount the
-- appointments listed.
CREATE PROCEDURE SP_PELVELIN_Metric_AppointmentConfirmation(p_accountId INT, p_start VARCHAR(40), p_end VARCHAR(40),
    p_status INT, p_location INT, p_showCancel BOOLEAN, p_pag INT, p_rec INT, p_sort INT, p_sortType VARCHAR(10))
BEGIN
    DECLARE v_total INT;
    DECLARE v_desc BOOLEAN DEFAULT UPPER(IFNULL(p_sortType, '')) = 'DESC';
    DECLARE v_limit INT DEFAULT IF(p_rec > 0, p_rec, 2147483647);
    DECLARE v_offset INT DEFAULT IF(p_rec > 0, GREATEST(IFNULL(p_pag, 0), 0) * p_rec, 0);
    DROP TEMPORARY TABLE IF EXISTS Metric_Confirmation;
    CREATE TEMPORARY TABLE Metric_Confirmation AS
    SELECT l.intLeadId AS intLeadID, a.intLeadActivityID, e.ScheduledCommId AS MailScheduledCommID,
           t.ScheduledCommId AS TextScheduledCommID, l.intCustomerId AS intCustomerID, l.strCustomerFirstName,
           l.strCustomerLastName, e.`DateTime` AS MailSendDate, t.`DateTime` AS TextVoiceSendDate, a.dtScheduleDateTime,
           l.intImageType, a.intAppointmentStatus, e.StatusId AS EmailStatus, t.StatusId AS TextStatus, a.intScheduleLocation,
           l.strPhone1, l.strPhone2,
           ELT(e.StatusId, 'Sent', 'Complete', 'Hold', 'Active', 'Rep_Send', 'Rep_DoNot_Send', 'Deleted', 'Error',
               'Lead_Preferences', 'Multiple_Appointments', 'Canceled_Appointment', 'Expired_Appointment') AS EmailCommStatus,
           ELT(t.StatusId, 'Sent', 'Complete', 'Hold', 'Active', 'Rep_Send', 'Rep_DoNot_Send', 'Deleted', 'Error',
               'Lead_Preferences', 'Multiple_Appointments', 'Canceled_Appointment', 'Expired_Appointment') AS TextCommStatus
    FROM LeadActivity a
    JOIN Lead l ON l.intLeadId = a.intLeadID
    LEFT JOIN ScheduledComm e ON e.ScheduledCommId = (SELECT MAX(c.ScheduledCommId) FROM ScheduledComm c
        WHERE c.AppointmentId = a.intLeadActivityID AND c.SchedCommTypeId = 3)
    LEFT JOIN ScheduledComm t ON t.ScheduledCommId = (SELECT MAX(c.ScheduledCommId) FROM ScheduledComm c
        WHERE c.AppointmentId = a.intLeadActivityID AND c.SchedCommTypeId = 1)
    WHERE l.intAccountId = p_accountId AND l.IsDeleted = 0 AND a.intActivityType = 6
      AND DATE(a.dtScheduleDateTime) BETWEEN Metric_Date(p_start) AND Metric_Date(p_end)
      AND (IFNULL(p_status, 0) <= 0 OR e.StatusId = p_status OR t.StatusId = p_status)
      AND (IFNULL(p_location, 0) <= 0 OR a.intScheduleLocation = p_location)
      AND (p_showCancel OR a.intAppointmentStatus <> 1);
    SELECT COUNT(*) INTO v_total FROM Metric_Confirmation;
    SELECT c.*, v_total AS TotalCount FROM Metric_Confirmation c
    ORDER BY IF(v_desc, NULL, Metric_ConfirmationSortKey(p_sort, c.dtScheduleDateTime, CONCAT_WS(' ', c.strCustomerLastName, c.strCustomerFirstName), c.EmailStatus, c.TextStatus)),
             IF(v_desc, Metric_ConfirmationSortKey(p_sort, c.dtScheduleDateTime, CONCAT_WS(' ', c.strCustomerLastName, c.strCustomerFirstName), c.EmailStatus, c.TextStatus), NULL) DESC,
             c.dtScheduleDateTime, c.intLeadActivityID
    LIMIT v_limit OFFSET v_offset;
    DROP TEMPORARY TABLE Metric_Confirmation;
END //

-- The text the confirmation report sorts by for sort column p_sort (1 to 4, anything else 1).
CREATE FUNCTION Metric_ConfirmationSortKey(p_sort INT, p_start DATETIME, p_name VARCHAR(500), p_email INT, p_text INT)
RETURNS VARCHAR(500) DETERMINISTIC
RETURN CASE p_sort WHEN 2 THEN IFNULL(p_name, '') WHEN 3 THEN LPAD(IFNULL(p_email, 0), 11, '0')
    WHEN 4 THEN LPAD(IFNULL(p_text, 0), 11, '0') ELSE DATE_FORMAT(p_start, '%Y%m%d%H%i%s') END //

-- Per day from p_start to p_end (text dates), the account's appointments not canceled and how many of them
-- the lead confirmed (a confirmation detected with ConfirmationStatusId 1, Confirmed).
CREATE PROCEDURE SP_PELVELIN_Metric_DateWiseTotalApptConf(p_accountId INT, p_start VARCHAR(40), p_end VARCHAR(40))
BEGIN
    SELECT DATE(a.dtScheduleDateTime) AS AptDate, COUNT(*) AS TotalAppointment,
           SUM(EXISTS (SELECT 1 FROM AppointmentConfirmationDetected d WHERE d.intLeadActivityId = a.intLeadActivityID
               AND d.ConfirmationStatusId = 1)) AS TotalConfirmed
    FROM LeadActivity a
    JOIN Lead l ON l.intLeadId = a.intLeadID
    WHERE l.intAccountId = p_accountId AND l.IsDeleted = 0 AND a.intActivityType = 6 AND a.intAppointmentStatus <> 1
      AND DATE(a.dtScheduleDateTime) BETWEEN Metric_Date(p_start) AND Metric_Date(p_end)
    GROUP BY DATE(a.dtScheduleDateTime)
    ORDER BY AptDate;
END //

DELIMITER ;
