/*
 * Holds one campaign voice message with its ids, content fields, sender, attachment URL and list
 * of files. Getters map TypeId and StatusId to labels. The type labels match
 * CampaignCommunication, but status uses three states rather than two.
 */
using System.Collections.Generic;
using System.Web;

namespace PELVELIN.BLL.MarketingCampaign
{
    public class CampaignVoiceMessage
    {
        #region fields

        public int VoiceMessageId { get; set; }
        public string Name { get; set; }
        public int AccountId { get; set; }
        public int TypeId { get; set; }
        public int StatusId { get; set; }

        public string TypeName
        {
            get
            {
                // Codes 0 to 15 have labels; any other code reads as "Outbound Email", the same as
                // 0.
                switch (this.TypeId)
                {
                    case 0:
                        return "Outbound Email";
                    case 1:
                        return "Outbound Text";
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
                    default:
                        return "Outbound Email";
                }
            }
        }

        public string StatusName
        {
            get
            {
                // Here 1 means "Unavailable" and 2 means "Deleted", whereas CampaignCommunication
                // reads 1 as "Deleted", so a status code does not mean the same across these
                // classes. Codes other than 1 and 2 read as "Live".
                switch (this.StatusId)
                {
                    case 0:
                        return "Live";
                    case 1:
                        return "Unavailable";
                    case 2:
                        return "Deleted";
                    default:
                        return "Live";
                }
            }
        }

        public string HtmlBody { get; set; }
        public string TextBody { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// A single URL string, unlike CampaignCommunication, which holds a list of attachments.
        /// </summary>
        public string AttachmentUrl { get; set; }

        public int SignatureId { get; set; }

        public bool RenderUnsubscribeFooter { get; set; }


        public string From { get; set; }

        /// <summary>
        /// Null until a caller assigns a list, so code that reads the files must check for null
        /// first.
        /// </summary>
        public List<CampaignVoiceMessageFile> Files { get; set; }


        #endregion


    }
}
