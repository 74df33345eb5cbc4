-- Referrers (SqlReferrerProvider): the sites that send visitors, found by their domain. Columns
-- spelled as the mappers of src/DAL/ReferrerProvider.cs read them; intStatus 0 is active. The key
-- lists are comma-separated.
CREATE TABLE Referrer (
    intReferrerId INT AUTO_INCREMENT PRIMARY KEY,
    strReferrerName VARCHAR(200),
    strReferrerUrl VARCHAR(500),
    strTranKey VARCHAR(64),
    bitIsLeadSource BOOLEAN NOT NULL DEFAULT 0,
    intSourceId INT,
    intStatus INT NOT NULL DEFAULT 0,
    strQueryStringKeys VARCHAR(500),
    strKeywordParams VARCHAR(500)
);

DELIMITER //

-- The active referrers whose url holds the domain.
CREATE PROCEDURE SP_PELVELIN_Referrer_GetByDomain(p_domainName VARCHAR(500))
BEGIN
    SELECT intReferrerId, strReferrerName, strReferrerUrl, strTranKey, bitIsLeadSource, intSourceId, intStatus,
           strQueryStringKeys, strKeywordParams
    FROM Referrer
    WHERE intStatus = 0 AND p_domainName <> '' AND INSTR(strReferrerUrl, p_domainName) > 0
    ORDER BY intReferrerId;
END //

DELIMITER ;
