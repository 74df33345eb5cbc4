/*
 * Records one campaign update: the campaign, a start and end date, a text description, and the
 * numeric id and name of the user concerned.
 */
using System;
using System.Web;

namespace PELVELIN.BLL.MarketingCampaign
{
    public class CampaignUpdateDescription
    {
        public int CampaignId { get; set; }
        public string CampaignName { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string UpdateDescription { get; set; }

        public int User { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
    }
}
