/*
 * Three campaign communication types extend the shared container with their content: an email's
 * subject, body, HTML, signature id and attachments, a text's body, and a voice message's text.
 */
namespace PELVELIN.BLL.Communication
{
    using System.Collections.Generic;

    public class CampaignEmail : DAL.CampaignCommunicationContainer
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Html { get; set; }
        public int SignatureId { get; set; }
        public List<CampaignEmailAttachment> Attachments { get; set; }
    }

    public class CampaignText : DAL.CampaignCommunicationContainer
    {
        public string Body { get; set; }
    }

    public class CampaignVoiceMessage : DAL.CampaignCommunicationContainer
    {
        public string Text { get; set; }
    }
}
