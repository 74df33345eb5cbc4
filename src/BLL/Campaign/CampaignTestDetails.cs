/*
 * Plain property bag for one campaign test record: campaign and account ids, contact email and
 * cell phone, a pending-version flag, message interval, status, creator with rep names, and create
 * and update timestamps.
 */
namespace PELVELIN.BLL.Campaign
{
    using System;

    public class CampaignTestDetails
    {
        public long Id { get; set; }
        public int CampaignId { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string EmailAddress { get; set; }
        public string CellPhone { get; set; }
        public bool UsePendingVersion { get; set; }
        public int MessageInterval { get; set; }
        public int StatusId { get; set; }
        public int CreatedById { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
