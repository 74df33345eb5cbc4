/*
 * Summarizes one campaign for listing: id, name, status and type codes with label getters, counts
 * of sent and total communications, and created and activated dates.
 */
using System;
using System.Web;

namespace PELVELIN.BLL.MarketingCampaign
{
    public class CampaignListItem
    {
        public int CampaignId { get; set; }
        public string Name { get; set; }
        public int StatusId { get; set; }
        public string Status
        {
            get
            {
                // Codes 0 to 3 have labels; any other value falls to the default and reads as
                // "Pending", the same as 0.
                switch (this.StatusId)
                {
                    case 0:
                        return "Pending";
                    case 1:
                        return "Active";
                    case 2:
                        return "Testing";
                    case 3:
                        return "Deleted";
                    default:
                        return "Pending";
                }
            }
        }

        public int TypeId { get; set; }
        public string TypeName
        {
            get
            {
                // Cases are matched by value, so their listed order has no effect.
                switch (this.TypeId)
                {
                    case 1:
                        return "Procedural";
                    case 2:
                        return "Recall";
                    case 4:
                        return "Post Consultation";
                    case 3:
                        return "Pre-Consultation";
                    case 6:
                        return "Post Op";
                    case 5:
                        return "Pre Op";
                    case 7:
                        // Code 7 leaves the switch without returning, as do 0 and any code above
                        // 13. All of them reach the final return and read as "Procedural", the
                        // same as 1.
                        break;
                    case 8:
                        return "Newletter";
                    case 9:
                        return "Birthdays";
                    case 10:
                        return "Confirmations (not used)";
                    case 11:
                        return "Reminders (not used)";
                    case 12:
                        return "Feedback (not used)";
                    case 13:
                        return "Blast";
                }

                return "Procedural";
            }
        }

        public int NumOfSentComms { get; set; }
        public int NumOfComms { get; set; }

        /// <summary>
        /// Both dates are non-nullable, so an unset one holds DateTime.MinValue.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public DateTime ActivatedDate { get; set; }
     }
}
