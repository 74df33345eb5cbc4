-- Locations of an account and the states (SqlLocationProvider). Minimal: only the columns the
-- Twilio procedures read, spelled as the mappers of src/DAL/LocationProvider.cs read them.
CREATE TABLE Location (
    intOfficeId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strLocationName VARCHAR(200)
);

CREATE TABLE State (
    intStateId INT AUTO_INCREMENT PRIMARY KEY,
    strStateCode VARCHAR(10),
    strStateName VARCHAR(50)
);
