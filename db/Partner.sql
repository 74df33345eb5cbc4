-- Partners (SqlPartnerProvider). Columns spelled as the mappers of src/DAL/PartnerProvider.cs and the
-- partner login mapper of src/DAL/CoreMemberProvider.cs read them.
CREATE TABLE Partner (
    intPartnerID INT AUTO_INCREMENT PRIMARY KEY,
    strPartnerName VARCHAR(200),
    chrPartnerLogo VARCHAR(500)
);
