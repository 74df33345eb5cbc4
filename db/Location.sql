-- Practice locations (offices) of an account (SqlLocationProvider). Columns spelled as the mappers of
-- src/DAL/LocationProvider.cs read them. Minimal: the columns the activity procedures join.
CREATE TABLE Location (
    intOfficeId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strLocationName VARCHAR(200)
);
