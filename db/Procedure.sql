-- Procedures (SqlProcedureProvider). Columns spelled as the mappers of src/DAL/ProcedureProvider.cs read them.
CREATE TABLE `Procedure` (
    intProcedureID INT AUTO_INCREMENT PRIMARY KEY,
    strProcedureName VARCHAR(200)
);
