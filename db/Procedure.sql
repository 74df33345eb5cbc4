-- An account's procedures (SqlProcedureProvider). Columns spelled as the mappers of src/DAL/ProcedureProvider.cs read them.
CREATE TABLE `Procedure` (
    intProcedureID INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strProcedureName VARCHAR(200)
);
