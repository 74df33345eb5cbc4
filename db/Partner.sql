-- Partners (SqlPartnerProvider): companies that bring leads through lead sources of theirs, and
-- the leads that came in through those sources. Columns spelled as the mappers of
-- src/DAL/PartnerProvider.cs and the partner login mapper of src/DAL/CoreMemberProvider.cs read them; intStatus is a BLL.Partner.PartnerStatus (0 Active).
CREATE TABLE Partner (
    intPartnerID INT AUTO_INCREMENT PRIMARY KEY,
    strPartnerName VARCHAR(200),
    chrPartnerLogo VARCHAR(500),
    intStatus INT NOT NULL DEFAULT 0,
    dtCreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- A partner's lead source from dtStart to dtEnd (NULL: open); one of them may be its default.
CREATE TABLE PartnerLeadSource (
    intPartnerId INT NOT NULL,
    intSourceId INT NOT NULL,
    bitIsDefault BOOLEAN NOT NULL DEFAULT 0,
    dtStart DATETIME,
    dtEnd DATETIME,
    PRIMARY KEY (intPartnerId, intSourceId)
);

DELIMITER //

-- Inserts a partner, or renames the one whose id is given; intResultId is its id (0: no such partner).
CREATE PROCEDURE SP_PELVELIN_Partner_AddOrUpdate(p_partnerId INT, p_name VARCHAR(200))
BEGIN
    IF p_partnerId > 0 THEN
        UPDATE Partner SET strPartnerName = p_name WHERE intPartnerID = p_partnerId;
        SELECT IF(EXISTS (SELECT 1 FROM Partner WHERE intPartnerID = p_partnerId), p_partnerId, 0) AS intResultId;
    ELSE
        INSERT INTO Partner (strPartnerName) VALUES (p_name);
        SELECT LAST_INSERT_ID() AS intResultId;
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_Partner_RetrieveById(p_partnerId INT)
BEGIN
    SELECT intPartnerID, strPartnerName, intStatus, dtCreateDate FROM Partner WHERE intPartnerID = p_partnerId;
END //

CREATE PROCEDURE SP_PELVELIN_Partner_RetrieveByStatus(p_status INT)
BEGIN
    SELECT intPartnerID, strPartnerName, intStatus, dtCreateDate FROM Partner WHERE intStatus = p_status
    ORDER BY strPartnerName, intPartnerID;
END //

-- intResultId is the partner's id when there is such a partner, else 0.
CREATE PROCEDURE SP_PELVELIN_Partner_UpdateStatus(p_partnerId INT, p_status INT)
BEGIN
    UPDATE Partner SET intStatus = p_status WHERE intPartnerID = p_partnerId;
    SELECT IF(EXISTS (SELECT 1 FROM Partner WHERE intPartnerID = p_partnerId), p_partnerId, 0) AS intResultId;
END //

CREATE PROCEDURE SP_PELVELIN_Partner_RetrieveDefaultLeadSourceId(p_partnerId INT)
BEGIN
    SELECT intSourceId FROM PartnerLeadSource WHERE intPartnerId = p_partnerId AND bitIsDefault ORDER BY intSourceId LIMIT 1;
END //

-- Adds the lead source to the partner (or changes its dates and default flag; a default is the
-- partner's only one), or with p_remove removes it. bitSuccess tells whether anything was there to
-- change.
CREATE PROCEDURE SP_PELVELIN_Partners_LeadSourceAddOrUpdate(p_remove BOOLEAN, p_partnerId INT, p_leadSourceId INT,
    p_isDefault BOOLEAN, p_start DATETIME, p_end DATETIME)
BEGIN
    DECLARE v_success BOOLEAN DEFAULT 0;
    IF IFNULL(p_remove, 0) THEN
        DELETE FROM PartnerLeadSource WHERE intPartnerId = p_partnerId AND intSourceId = p_leadSourceId;
        SET v_success = ROW_COUNT() > 0;
    ELSEIF EXISTS (SELECT 1 FROM Partner WHERE intPartnerID = p_partnerId)
       AND EXISTS (SELECT 1 FROM LeadSource WHERE intSourceID = p_leadSourceId) THEN
        IF p_isDefault THEN
            UPDATE PartnerLeadSource SET bitIsDefault = 0 WHERE intPartnerId = p_partnerId;
        END IF;
        INSERT INTO PartnerLeadSource (intPartnerId, intSourceId, bitIsDefault, dtStart, dtEnd)
        VALUES (p_partnerId, p_leadSourceId, IFNULL(p_isDefault, 0), p_start, p_end)
        ON DUPLICATE KEY UPDATE bitIsDefault = IFNULL(p_isDefault, 0), dtStart = p_start, dtEnd = p_end;
        SET v_success = 1;
    END IF;
    SELECT v_success AS bitSuccess;
END //

-- The leads (one row each) of an account, a lead source and/or a partner (NULL: any; a partner's
-- leads are those of its lead sources posted within the dates they were its), posted between
-- p_start and p_end (NULL: open), with their account, source and referrer; p_partnered keeps only
-- the leads of partners' sources. NumOfCalls and OutgoingEmails are the lead's calls and emails;
-- a lead with either is contacted. dtActivation is when its source became a partner's.
CREATE PROCEDURE PartnerLead_Retrieve(p_accountId INT, p_leadSourceId INT, p_partnerId INT, p_partnered BOOLEAN,
    p_start DATETIME, p_end DATETIME)
BEGIN
    SELECT l.intAccountId, a.strNameOfPractice, l.intLeadId, l.intLeadSourceId, s.strSourceName AS strLeadSourceName,
           l.intReferrerId, r.strReferrerName, l.intConsultStatus, l.intLeadStatus,
           IFNULL(l.CallCount, 0) AS NumOfCalls, IFNULL(l.EmailCount, 0) AS OutgoingEmails,
           IFNULL(l.CallCount, 0) + IFNULL(l.EmailCount, 0) > 0 AS bitIsContacted, l.ResponseTime,
           l.dtLeadPosted AS dtTimeStamp,
           (SELECT MIN(p.dtStart) FROM PartnerLeadSource p
             WHERE p.intSourceId = l.intLeadSourceId AND (p_partnerId IS NULL OR p.intPartnerId = p_partnerId)) AS dtActivation
    FROM Lead l
    LEFT JOIN Account a ON a.intAccountId = l.intAccountId
    LEFT JOIN LeadSource s ON s.intSourceID = l.intLeadSourceId
    LEFT JOIN Referrer r ON r.intReferrerId = l.intReferrerId
    WHERE (p_accountId IS NULL OR l.intAccountId = p_accountId)
      AND (p_leadSourceId IS NULL OR l.intLeadSourceId = p_leadSourceId)
      AND (p_start IS NULL OR l.dtLeadPosted >= p_start) AND (p_end IS NULL OR l.dtLeadPosted <= p_end)
      AND (NOT p_partnered OR EXISTS (SELECT 1 FROM PartnerLeadSource p
             WHERE p.intSourceId = l.intLeadSourceId AND (p_partnerId IS NULL OR p.intPartnerId = p_partnerId)
               AND (p.dtStart IS NULL OR l.dtLeadPosted >= p.dtStart) AND (p.dtEnd IS NULL OR l.dtLeadPosted <= p.dtEnd)))
    ORDER BY l.dtLeadPosted, l.intLeadId;
END //

CREATE PROCEDURE SP_PELVELIN_Metric_LeadSourceGetAccountSummaries(p_leadSourceId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL PartnerLead_Retrieve(NULL, p_leadSourceId, NULL, 0, p_start, p_end);
END //

CREATE PROCEDURE SP_PELVELIN_Partner_GetAccountSummaries(p_partnerId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL PartnerLead_Retrieve(NULL, NULL, p_partnerId, 1, p_start, p_end);
END //

CREATE PROCEDURE SP_PELVELIN_PartnerLead_CommSummaryRetrieve(p_accountId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL PartnerLead_Retrieve(p_accountId, NULL, NULL, 1, p_start, p_end);
END //

CREATE PROCEDURE SP_PELVELIN_PartnerLead_LeadSourceGetAccountSummaries(p_accountId INT, p_leadSourceId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL PartnerLead_Retrieve(p_accountId, p_leadSourceId, NULL, 0, p_start, p_end);
END //

CREATE PROCEDURE SP_PELVELIN_PartnerLead_PartnerGetAccountSummaries(p_accountId INT, p_partnerId INT, p_start DATETIME, p_end DATETIME)
BEGIN
    CALL PartnerLead_Retrieve(p_accountId, NULL, p_partnerId, 1, p_start, p_end);
END //

DELIMITER ;
