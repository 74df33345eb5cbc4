-- Practice accounts (SqlAccountProvider). Columns spelled as the mappers of src/DAL/AccountProvider.cs read them.
-- intStatus is a BLL.Account.AccountStatus (1 Live); HL7MRSSystemType the account's EMR type (BLL.Account.EMRTypes).
CREATE TABLE Account (
    intAccountId INT AUTO_INCREMENT PRIMARY KEY,
    strNameOfPractice VARCHAR(200),
    intStatus INT NOT NULL DEFAULT 0,
    HL7MRSSystemType INT NOT NULL DEFAULT 0,
    IsSchedule BOOLEAN NOT NULL DEFAULT FALSE
);

DELIMITER //

-- Called by SqlAccountProvider (@filterByStatus) and SqlAccountHL7DetailsProvider (@onlyActive):
-- every account with its HL7 preferences; either flag keeps the Live accounts only.
CREATE PROCEDURE SP_PELVELIN_AccountDetails_RetrieveAll(p_filterByStatus BOOLEAN, p_onlyActive BOOLEAN)
BEGIN
    CALL AccountHL7Preferences_Select(NULL, NULL, IFNULL(p_onlyActive, FALSE) OR IFNULL(p_filterByStatus, FALSE));
END //

DELIMITER ;
