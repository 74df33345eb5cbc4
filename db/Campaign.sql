-- Marketing campaigns (SqlCampaignProvider). Columns spelled as the mappers of src/DAL/CampaignProvider.cs
-- read them. A campaign targets the leads of its lead view (ViewId); a view's filters and their values.
CREATE TABLE Campaign (
    CampaignId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT,
    ViewId INT,
    Status INT NOT NULL DEFAULT 0
);
CREATE TABLE LeadViewFilter (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    LeadViewId INT,
    TypeId INT,
    Status INT NOT NULL DEFAULT 0
);
CREATE TABLE LeadViewFilterValue (
    Id BIGINT AUTO_INCREMENT PRIMARY KEY,
    FilterId BIGINT,
    Value VARCHAR(200)
);
