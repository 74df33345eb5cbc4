-- Texting and call-tracking phone numbers (SqlTwilioProvider). Columns spelled as the mappers of src/DAL/TwilioProvider.2.cs read them.
CREATE TABLE TwilioPhoneNumber (
    intPhoneId INT AUTO_INCREMENT PRIMARY KEY,
    intAccountId INT,
    strTwilioNumber VARCHAR(50),
    intLocationId INT
);
