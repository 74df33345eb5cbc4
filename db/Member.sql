-- Members: the contacts of an account and the reps (SqlMemberProvider). Columns spelled as the
-- mappers of src/DAL/CoreMemberProvider.cs read them.
CREATE TABLE Member (
    intContactID INT AUTO_INCREMENT PRIMARY KEY,
    intAccountID INT,
    strFirstName VARCHAR(100),
    strLastName VARCHAR(100),
    strEmail VARCHAR(200),
    strPhone VARCHAR(50),
    strMobile VARCHAR(50),
    intContactType INT
);
