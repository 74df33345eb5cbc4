-- Online scheduling (SqlOnlineSchedulingProvider): an account's booking form templates and the form
-- designs they use. Columns spelled as the mappers of src/DAL/OnlineSchedulingProvider.cs read them.
-- StatusId: BLL.OnlineScheduling.FormTemplateStatus (0 Live ... 3 Deleted) and OnlineFormDesignStatus.
CREATE TABLE OnlineFormTemplate (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    DisplayName VARCHAR(200),
    KnownDomains TEXT,
    PrimaryColor VARCHAR(50),
    SecondaryColor VARCHAR(50),
    BackgroundColor VARCHAR(50),
    FontColor VARCHAR(50),
    ThankYouMessage TEXT,
    TransactionKey VARCHAR(200),
    FormDesignId BIGINT,
    StatusId INT NOT NULL DEFAULT 0
);

CREATE TABLE OnlineFormDesign (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    Name VARCHAR(200),
    HtmlTemplate MEDIUMTEXT,
    CSSTemplate MEDIUMTEXT,
    JavascriptTemplate MEDIUMTEXT,
    StatusId INT NOT NULL DEFAULT 0
);

DELIMITER //

-- Creates a template (p_id 0) or updates the one whose id is given; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_OnlineSchedule_FormTemplatesCreateUpdate(p_id BIGINT, p_accountId INT,
    p_backgroundColor VARCHAR(50), p_displayName VARCHAR(200), p_fontColor VARCHAR(50), p_formDesignId BIGINT,
    p_knownDomains TEXT, p_primaryColor VARCHAR(50), p_secondaryColor VARCHAR(50), p_thankYouMessage TEXT,
    p_transactionKey VARCHAR(200), INOUT p_result INT)
BEGIN
    IF p_id > 0 THEN
        UPDATE OnlineFormTemplate SET AccountId = p_accountId, BackgroundColor = p_backgroundColor,
            DisplayName = p_displayName, FontColor = p_fontColor, FormDesignId = p_formDesignId,
            KnownDomains = p_knownDomains, PrimaryColor = p_primaryColor, SecondaryColor = p_secondaryColor,
            ThankYouMessage = p_thankYouMessage, TransactionKey = p_transactionKey
        WHERE Id = p_id;
        SET p_result = p_id;
    ELSE
        INSERT INTO OnlineFormTemplate (AccountId, BackgroundColor, DisplayName, FontColor, FormDesignId, KnownDomains,
            PrimaryColor, SecondaryColor, ThankYouMessage, TransactionKey)
        VALUES (p_accountId, p_backgroundColor, p_displayName, p_fontColor, p_formDesignId, p_knownDomains,
            p_primaryColor, p_secondaryColor, p_thankYouMessage, p_transactionKey);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineSchedule_FormTemplatesRetrieveById(p_id BIGINT)
BEGIN
    SELECT Id, AccountId, DisplayName, TransactionKey, FormDesignId, StatusId, KnownDomains, ThankYouMessage,
           BackgroundColor, FontColor, PrimaryColor, SecondaryColor
    FROM OnlineFormTemplate WHERE Id = p_id;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineSchedule_FormTemplatesRetrieveByAccount(p_accountId INT)
BEGIN
    SELECT Id, AccountId, DisplayName, TransactionKey, FormDesignId, StatusId, KnownDomains, ThankYouMessage,
           BackgroundColor, FontColor, PrimaryColor, SecondaryColor
    FROM OnlineFormTemplate WHERE AccountId = p_accountId ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineSchedule_FormTemplatesUpdateStatus(p_id BIGINT, p_newStatus INT)
BEGIN
    UPDATE OnlineFormTemplate SET StatusId = p_newStatus WHERE Id = p_id;
END //

-- Creates a design (p_id 0) or updates the one whose id is given; p_result is its id.
CREATE PROCEDURE SP_PELVELIN_OnlineSchedule_FormDesignCreateUpdate(p_id INT, p_accountId INT,
    p_htmlTemplate MEDIUMTEXT, p_name VARCHAR(200), p_cssTemplate MEDIUMTEXT, p_javascriptTemplate MEDIUMTEXT,
    INOUT p_result INT)
BEGIN
    IF p_id > 0 THEN
        UPDATE OnlineFormDesign SET AccountId = p_accountId, HtmlTemplate = p_htmlTemplate, Name = p_name,
            CSSTemplate = p_cssTemplate, JavascriptTemplate = p_javascriptTemplate
        WHERE Id = p_id;
        SET p_result = p_id;
    ELSE
        INSERT INTO OnlineFormDesign (AccountId, HtmlTemplate, Name, CSSTemplate, JavascriptTemplate)
        VALUES (p_accountId, p_htmlTemplate, p_name, p_cssTemplate, p_javascriptTemplate);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineSchedule_FormDesignRetrieveById(p_id BIGINT)
BEGIN
    SELECT Id, AccountId, Name, HtmlTemplate, CSSTemplate, JavascriptTemplate, StatusId
    FROM OnlineFormDesign WHERE Id = p_id;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineSchedule_FormDesignRetrieveByAccount(p_accountId INT)
BEGIN
    SELECT Id, AccountId, Name, HtmlTemplate, CSSTemplate, JavascriptTemplate, StatusId
    FROM OnlineFormDesign WHERE AccountId = p_accountId ORDER BY Id;
END //

CREATE PROCEDURE SP_PELVELIN_OnlineSchedule_FormDesignUpdateStatus(p_id BIGINT, p_newStatus INT)
BEGIN
    UPDATE OnlineFormDesign SET StatusId = p_newStatus WHERE Id = p_id;
END //

DELIMITER ;
