-- Revenue (payments) of leads (SqlRevenueDetailProvider). Columns spelled as the mapper of
-- src/DAL/RevenueDetailProvider.cs reads them; the amount is whole (intRevenueAmount, rounded). A deleted
-- revenue (boolIsDeleted) keeps its row but leaves the lists and the lead's total (Lead.intRevenueAmount).
CREATE TABLE RevenueDetail (
    intRevenueId BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadId BIGINT,
    strHl7Id VARCHAR(100),
    intRevenueAmount INT,
    intProcedureId INT,
    strProcedureName VARCHAR(200),
    dtPaymentTimeStamp DATETIME,
    boolIsDeleted BOOLEAN NOT NULL DEFAULT 0,
    intCreatedBy INT,
    dtCreateDate DATETIME,
    intUpdateBy INT,
    dtUpdateDate DATETIME,
    intDeletedBy INT,
    dtDeleteDate DATETIME
);

-- The reconciliation ids (PaymentReconciliationHL7Id) an EMR gave a payment (revenue HL7 id).
CREATE TABLE PaymentReconciliation (
    intAccountId INT NOT NULL,
    RevenueHL7Id VARCHAR(100) NOT NULL,
    PaymentReconciliationHL7Id VARCHAR(100) NOT NULL,
    PRIMARY KEY (intAccountId, RevenueHL7Id, PaymentReconciliationHL7Id)
);

DELIMITER //

-- Adds a revenue (p_revenueId 0) or changes the one given; what isn't sent keeps what is stored (a new
-- revenue's create date defaults to now). p_result is its id (0: no such revenue in the account).
CREATE PROCEDURE SP_PELVELIN_RevenueDetail_AddEdit(INOUT p_result INT, p_revenueId BIGINT, p_accountId INT, p_leadId BIGINT,
    p_amount DOUBLE, p_procedureId INT, p_procedureName VARCHAR(200), p_hl7Id VARCHAR(100), p_isDeleted BOOLEAN,
    p_createdById INT, p_createDate DATETIME, p_updatedById INT, p_updatedDate DATETIME, p_deletedById INT,
    p_deleteDate DATETIME, p_receivedDate DATETIME)
BEGIN
    IF p_revenueId > 0 THEN
        SET p_result = IFNULL((SELECT intRevenueId FROM RevenueDetail WHERE intRevenueId = p_revenueId AND intAccountId = p_accountId), 0);
        UPDATE RevenueDetail SET intLeadId = p_leadId, intRevenueAmount = p_amount,
            intProcedureId = IFNULL(p_procedureId, intProcedureId), strProcedureName = IFNULL(p_procedureName, strProcedureName),
            strHl7Id = IFNULL(p_hl7Id, strHl7Id), boolIsDeleted = IFNULL(p_isDeleted, boolIsDeleted),
            intCreatedBy = IFNULL(p_createdById, intCreatedBy), dtCreateDate = IFNULL(p_createDate, dtCreateDate),
            intUpdateBy = IFNULL(p_updatedById, intUpdateBy), dtUpdateDate = IFNULL(p_updatedDate, dtUpdateDate),
            intDeletedBy = IFNULL(p_deletedById, intDeletedBy), dtDeleteDate = IFNULL(p_deleteDate, dtDeleteDate),
            dtPaymentTimeStamp = IFNULL(p_receivedDate, dtPaymentTimeStamp)
        WHERE intRevenueId = p_result;
    ELSE
        INSERT INTO RevenueDetail (intAccountId, intLeadId, intRevenueAmount, intProcedureId, strProcedureName, strHl7Id,
            boolIsDeleted, intCreatedBy, dtCreateDate, intUpdateBy, dtUpdateDate, intDeletedBy, dtDeleteDate, dtPaymentTimeStamp)
        VALUES (p_accountId, p_leadId, p_amount, p_procedureId, p_procedureName, p_hl7Id, IFNULL(p_isDeleted, 0), p_createdById,
            IFNULL(p_createDate, NOW()), p_updatedById, p_updatedDate, p_deletedById, p_deleteDate, p_receivedDate);
        SET p_result = LAST_INSERT_ID();
    END IF;
END //

-- The account's revenues p_kind 'id' (p_revenueId), 'hl7' (p_hl7Id), 'date' (paid from p_timeStamp on) or
-- 'lead' (p_leadId), by payment time, with the account and the lead; the lists leave deleted ones out.
-- intTotalCount is the number of rows.
CREATE PROCEDURE RevenueDetail_Retrieve(p_kind VARCHAR(4), p_accountId INT, p_revenueId BIGINT, p_hl7Id VARCHAR(100),
    p_timeStamp DATETIME, p_leadId BIGINT)
BEGIN
    SELECT r.intRevenueId, r.strHl7Id, r.intLeadId, r.intAccountId, a.strNameOfPractice, l.strCustomerFirstName AS strLeadFirstName,
           l.strCustomerLastName AS strLeadLastName, r.intRevenueAmount, l.HL7PatientId AS strLeadHl7Id, r.strProcedureName,
           r.intProcedureId, r.boolIsDeleted, r.intCreatedBy, r.intUpdateBy, r.intDeletedBy, r.dtCreateDate, r.dtUpdateDate,
           r.dtDeleteDate, COUNT(*) OVER () AS intTotalCount, r.dtPaymentTimeStamp
    FROM RevenueDetail r
    LEFT JOIN Account a ON a.intAccountId = r.intAccountId
    LEFT JOIN Lead l ON l.intLeadId = r.intLeadId
    WHERE r.intAccountId = p_accountId
      AND CASE p_kind
            WHEN 'id' THEN r.intRevenueId = p_revenueId
            WHEN 'hl7' THEN r.strHl7Id = p_hl7Id
            WHEN 'date' THEN r.dtPaymentTimeStamp >= p_timeStamp AND NOT r.boolIsDeleted
            WHEN 'lead' THEN r.intLeadId = p_leadId AND NOT r.boolIsDeleted
          END
    ORDER BY r.dtPaymentTimeStamp, r.intRevenueId;
END //

CREATE PROCEDURE SP_PELVELIN_RevenueDetail_RetrieveById(p_accountId INT, p_revenueId BIGINT)
BEGIN
    CALL RevenueDetail_Retrieve('id', p_accountId, p_revenueId, NULL, NULL, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_RevenueDetail_RetrieveByHL7Id(p_accountId INT, p_hl7Id VARCHAR(100))
BEGIN
    CALL RevenueDetail_Retrieve('hl7', p_accountId, NULL, p_hl7Id, NULL, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_RevenueDetail_RetrieveByDate(p_accountId INT, p_timeStamp DATETIME)
BEGIN
    CALL RevenueDetail_Retrieve('date', p_accountId, NULL, NULL, p_timeStamp, NULL);
END //

CREATE PROCEDURE SP_PELVELIN_RevenueDetail_RetrieveByLeadId(p_accountId INT, p_leadId BIGINT)
BEGIN
    CALL RevenueDetail_Retrieve('lead', p_accountId, NULL, NULL, NULL, p_leadId);
END //

-- The lead's total (Lead.intRevenueAmount) becomes the sum of its revenues not deleted; p_result is 1
-- when the account has the lead, else 0.
CREATE PROCEDURE SP_PELVELIN_RevenueDetail_UpdateLeadTotalAmount(INOUT p_result INT, p_accountId INT, p_leadId BIGINT)
BEGIN
    SET p_result = EXISTS (SELECT 1 FROM Lead WHERE intLeadId = p_leadId AND intAccountId = p_accountId);
    UPDATE Lead SET intRevenueAmount = (SELECT IFNULL(SUM(intRevenueAmount), 0) FROM RevenueDetail
                                        WHERE intAccountId = p_accountId AND intLeadId = p_leadId AND NOT boolIsDeleted)
    WHERE intLeadId = p_leadId AND intAccountId = p_accountId;
END //

-- p_result is 1 when the reconciliation id is new for the payment, 0 when it was there already.
CREATE PROCEDURE SP_PELVELIN_RevenueDetail_InsertPaymentReconciliation(INOUT p_result INT, p_accountId INT,
    p_revenueHL7Id VARCHAR(100), p_reconciliationId VARCHAR(100))
BEGIN
    INSERT IGNORE INTO PaymentReconciliation (intAccountId, RevenueHL7Id, PaymentReconciliationHL7Id)
    VALUES (p_accountId, p_revenueHL7Id, p_reconciliationId);
    SET p_result = ROW_COUNT();
END //

-- CREATE PROCEDURE SP_PELVELIN_RevenueDetail_PaymentReconciliationsRetrieveByRevenueHL7Id: MariaDB names hold 64 characters, so it stands below under
-- its first 64, the name the stand-in calls for it.
CREATE PROCEDURE SP_PELVELIN_RevenueDetail_PaymentReconciliationsRetrieveByRevenu(p_accountId INT, p_revenueHL7Id VARCHAR(100))
BEGIN
    SELECT PaymentReconciliationHL7Id FROM PaymentReconciliation
    WHERE intAccountId = p_accountId AND RevenueHL7Id = p_revenueHL7Id
    ORDER BY PaymentReconciliationHL7Id;
END //

DELIMITER ;
