/*
 * Describes one scenario tied to a campaign action through CampaignActionId. It has label getters
 * for its status and type codes, and three int settings, MetricId, MetricValue and
 * FutureAppointmentValue, that carry no logic here.
 */
using System.Web;

namespace PELVELIN.BLL.MarketingCampaign
{
    public class CampaignScenario
    {
        public int ScenarioId { get; set; }
        public int AccountId { get; set; }
        public int CampaignActionId { get; set; }

        public int StatusId { get; set; }
        public string StatusName
        {
            get
            {
                // Only 1 reads as "Deleted"; 0 and any unlisted code read as "Live".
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

        public int TypeId { get; set; }
        public string TypeName
        {
            get
            {
                // Codes 2 to 15 share labels with CampaignCommunication.TypeName, but 0 and 1
                // differ. Here they read "After Post" and "After Previous Message" instead of
                // outbound channel names.
                switch (this.TypeId)
                {
                    case 0:
                        return "After Post";
                    case 1:
                        return "After Previous Message";
                    case 2:
                        return "Before Consultation";
                    case 3:
                        return "Before Surgery";
                    case 4:
                        return "Before Non-Surgery Procedure";
                    case 5:
                        return "After Consultation";
                    case 6:
                        return "After Surgery";
                    case 7:
                        return "After Non-Surgery Procedure";
                    case 8:
                        return "After Canceled Consultation";
                    case 9:
                        return "After Canceled Surgery";
                    case 10:
                        return "After Canceled Non-Surgery Procedure";
                    case 11:
                        return "After NoShow Consultation";
                    case 12:
                        return "After NoShow Surgery";
                    case 13:
                        return "After NoShow Non-Surgery Procedure";
                    case 14:
                        return "After Email Opened";
                    case 15:
                        return "After Email Link Clicked";
                    // Unlisted codes, such as 16 or -1, read as "After Post", the same as 0, so a
                    // stored unknown code cannot be told apart from 0 by its label.
                    default:
                        return "After Post";
                }
            }
        }
        public int MetricId { get; set; }
        public int MetricValue { get; set; }
        public int FutureAppointmentValue { get; set; }
    }
}
