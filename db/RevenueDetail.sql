-- Revenue (payments) of leads (SqlRevenueDetailProvider). Columns spelled as the mapper of
-- src/DAL/RevenueDetailProvider.cs reads them.
CREATE TABLE RevenueDetail (
    intRevenueId BIGINT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    intLeadId BIGINT,
    intRevenueAmount INT,
    dtPaymentTimeStamp DATETIME,
    boolIsDeleted BOOLEAN NOT NULL DEFAULT 0
);
