-- CallRail integration of an account (SqlCallRailProvider): its webhook id, whether it's active
-- (ActivationStatus 1) and the lead source and referrer its calls default to. Columns spelled as
-- the mapper of src/DAL/CallRailProvider.cs reads them.
CREATE TABLE CallRail (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT NOT NULL,
    WebHookUrlID VARCHAR(200),
    ActivationStatus INT NOT NULL DEFAULT 0,
    DefaultLeadSourceId INT,
    DefaultReferrerId INT,
    LastActivatedTimeStamp DATETIME,
    LastDeactivatedTimeStamp DATETIME
);

DELIMITER //

CREATE PROCEDURE SP_PELVELIN_CallRail_Create(p_accountId INT, p_webhookUrlId VARCHAR(200))
BEGIN
    INSERT INTO CallRail (AccountId, WebHookUrlID) VALUES (p_accountId, p_webhookUrlId);
END //

CREATE PROCEDURE SP_PELVELIN_CallRail_UpdateActivationStatus(p_activate BOOLEAN, p_accountId INT)
BEGIN
    UPDATE CallRail SET ActivationStatus = IF(p_activate, 1, 0),
        LastActivatedTimeStamp = IF(p_activate, NOW(), LastActivatedTimeStamp),
        LastDeactivatedTimeStamp = IF(p_activate, LastDeactivatedTimeStamp, NOW())
    WHERE AccountId = p_accountId;
END //

-- The caller sends the webhook id as @activate.
CREATE PROCEDURE SP_PELVELIN_CallRail_UpdateWebHookUrl(p_accountId INT, p_activate VARCHAR(200))
BEGIN
    UPDATE CallRail SET WebHookUrlID = p_activate WHERE AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_CallRail_UpdateDefaultLeadSource(p_accountId INT, p_leadSourceId INT, p_referrerId INT)
BEGIN
    UPDATE CallRail SET DefaultLeadSourceId = p_leadSourceId, DefaultReferrerId = p_referrerId WHERE AccountId = p_accountId;
END //

CREATE PROCEDURE SP_PELVELIN_CallRail_ByAccountId(p_accountId INT)
BEGIN
    SELECT c.Id, c.AccountId, a.strNameOfPractice AS AccountName, c.WebHookUrlID, c.ActivationStatus,
           c.DefaultReferrerId, r.strReferrerName AS DefaultReferrerName,
           c.DefaultLeadSourceId, s.strSourceName AS DefaultLeadSourceName,
           c.LastActivatedTimeStamp, c.LastDeactivatedTimeStamp
    FROM CallRail c
    LEFT JOIN Account a ON a.intAccountId = c.AccountId
    LEFT JOIN LeadSource s ON s.intSourceID = c.DefaultLeadSourceId
    LEFT JOIN Referrer r ON r.intReferrerId = c.DefaultReferrerId
    WHERE c.AccountId = p_accountId
    ORDER BY c.Id;
END //

DELIMITER ;
