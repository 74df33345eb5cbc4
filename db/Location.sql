-- Account locations (offices) (SqlLocationProvider). Columns spelled as the mappers of src/DAL/LocationProvider.cs read them.
CREATE TABLE Location (
    intOfficeId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strLocationName VARCHAR(200)
);
