-- Marketing campaigns (SqlCampaignProvider). Columns spelled as the mappers of src/DAL/CampaignProvider.cs read them.
CREATE TABLE Campaign (
    CampaignId INT AUTO_INCREMENT PRIMARY KEY,
    AccountId INT
);
