/*
 * Carries one campaign action's ids and turns its numeric type and status codes into display
 * labels. Both label getters are recomputed on each read and fall back to a default for codes they
 * do not list.
 */
using System.Web;

namespace PELVELIN.BLL.MarketingCampaign
{
    public class CampaignAction
    {

        public int ActionId { get; set; }
        public int AccountId { get; set; }
        public int CampaignId { get; set; }
        public int TypeId { get; set; }
        public int StatusId { get; set; }
        public int MessageId { get; set; }

        /// <summary>
        /// Codes 0 to 4 have their own labels; any other value, such as 7 or -1, reads as "Outbound
        /// Email", the same as 0.
        /// </summary>
        public string TypeName
        {
            get
            {
                switch (this.TypeId)
                {
                    case 0:
                        return "Outbound Email";
                    case 1:
                        return "Outbound Text Message";
                    case 2:
                        return "Outbound Voice Message";
                    case 3:
                        return "Outbound Call";
                    case 4:
                        return "Reminder Or Task";
                    default:
                        return "Outbound Email";
                }
            }
        }

        public string StatusName
        {
            get
            {
                switch (this.StatusId)
                {
                    case 0:
                        return "Live";
                    case 1:
                        return "Deleted";
                    default:
                        return "Live";
                }
            }
        }
    }
}
