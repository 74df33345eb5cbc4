-- Procedures (treatments) an account offers (SqlProcedureProvider). Columns spelled as the mappers of
-- src/DAL/ProcedureProvider.cs read them. Minimal: the columns the activity and feedback procedures join.
CREATE TABLE Procedures (
    intProcedureID INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT NOT NULL DEFAULT 0,
    strProcedureName VARCHAR(64)
);
