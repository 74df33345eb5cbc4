-- Error reports (SqlErrorReportProvider): errors logged by the site, the API and the HL7 feed.
-- Columns spelled as the mapper of src/DAL/ErrorReportProvider.cs reads them. Category is a
-- BLL.ErrorReport.category, Severity a BLL.ErrorReport.Severity.
CREATE TABLE ErrorReport (
    id INT AUTO_INCREMENT PRIMARY KEY,
    Category INT,
    AccountId INT,
    LeadId BIGINT,
    ErrorMessage TEXT,
    Severity INT,
    Timestamp DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DELIMITER //

-- Adds an error, or rewrites the one whose id is given.
CREATE PROCEDURE SP_PELVELIN_Error_Page_AddEdit(p_Id INT, p_Category INT, p_AccountId INT, p_LeadId BIGINT,
    p_ErrorMessage TEXT, p_Severity INT)
BEGIN
    IF p_Id > 0 THEN
        UPDATE ErrorReport SET Category = p_Category, AccountId = p_AccountId, LeadId = p_LeadId,
            ErrorMessage = p_ErrorMessage, Severity = p_Severity
        WHERE id = p_Id;
    ELSE
        INSERT INTO ErrorReport (Category, AccountId, LeadId, ErrorMessage, Severity)
        VALUES (p_Category, p_AccountId, p_LeadId, p_ErrorMessage, p_Severity);
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_Error_Page_Get(p_Id INT)
BEGIN
    SELECT e.id, e.Category, e.AccountId, e.LeadId, e.ErrorMessage, e.Severity, e.Timestamp, a.strNameOfPractice,
           COUNT(*) OVER () AS TotalRecord
    FROM ErrorReport e
    LEFT JOIN Account a ON a.intAccountId = e.AccountId
    WHERE e.id = p_Id;
END //

-- A page of the errors logged from p_fromdate to p_todate (each day whole; as yyyy-mm-dd or
-- mm/dd/yyyy, left out: no bound) whose message or practice name holds p_filterby (empty: all),
-- sorted on the column p_orderby names ('desc' in p_ordertype for descending, then by id).
-- Pages count from 0; TotalRecord on each row is the number of errors on all pages.
CREATE PROCEDURE SP_PELVELIN_Error_Page_Get_All(p_fromdate VARCHAR(30), p_todate VARCHAR(30), p_pageSize INT,
    p_pageIndex INT, p_orderby VARCHAR(50), p_ordertype VARCHAR(10), p_filterby VARCHAR(500))
BEGIN
    DECLARE v_from DATE DEFAULT IF(p_fromdate LIKE '%/%', STR_TO_DATE(p_fromdate, '%m/%d/%Y'), CAST(p_fromdate AS DATE));
    DECLARE v_to DATE DEFAULT IF(p_todate LIKE '%/%', STR_TO_DATE(p_todate, '%m/%d/%Y'), CAST(p_todate AS DATE));
    DECLARE v_desc BOOLEAN DEFAULT LOWER(IFNULL(p_ordertype, '')) = 'desc';
    DECLARE v_offset INT DEFAULT GREATEST(IFNULL(p_pageIndex, 0), 0) * IFNULL(p_pageSize, 0);
    SELECT id, Category, AccountId, LeadId, ErrorMessage, Severity, Timestamp, strNameOfPractice, TotalRecord
    FROM (
        SELECT e.*, a.strNameOfPractice, COUNT(*) OVER () AS TotalRecord,
               CASE LOWER(p_orderby) WHEN 'id' THEN e.id WHEN 'category' THEN e.Category WHEN 'accountid' THEN e.AccountId
                   WHEN 'leadid' THEN e.LeadId WHEN 'severity' THEN e.Severity
                   WHEN 'timestamp' THEN TIMESTAMPDIFF(SECOND, '2000-01-01', e.Timestamp) END AS NumberKey,
               CASE LOWER(p_orderby) WHEN 'errormessage' THEN e.ErrorMessage WHEN 'strnameofpractice' THEN a.strNameOfPractice END AS TextKey
        FROM ErrorReport e
        LEFT JOIN Account a ON a.intAccountId = e.AccountId
        WHERE (v_from IS NULL OR e.Timestamp >= v_from)
          AND (v_to IS NULL OR e.Timestamp < v_to + INTERVAL 1 DAY)
          AND (IFNULL(p_filterby, '') = '' OR e.ErrorMessage LIKE CONCAT('%', p_filterby, '%')
               OR a.strNameOfPractice LIKE CONCAT('%', p_filterby, '%'))
    ) x
    ORDER BY IF(v_desc, NULL, NumberKey), IF(v_desc, NumberKey, NULL) DESC,
             IF(v_desc, NULL, TextKey), IF(v_desc, TextKey, NULL) DESC,
             IF(v_desc, NULL, id), IF(v_desc, id, NULL) DESC
    LIMIT v_offset, p_pageSize;
END //

DELIMITER ;
