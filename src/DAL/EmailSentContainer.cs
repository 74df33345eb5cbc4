/*
 * Holds the details of one logged outgoing email; the provider's
 * GetEmailSentContainerFromDataReader fills it, taking EmailSendId from intMailSendId, RepId from
 * intMailSendBy and Sent from dtMailSend, and EmailSentDetailsRetrieveById returns it.
 */
using System;

namespace PELVELIN.DAL
{
    public class EmailSentContainer
    {
        public long EmailSendId { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public long LeadId { get; set; }
        public string LeadName { get; set; }
        public int RepId { get; set; }
        public int CampaignId { get; set; }
        public string CampaignName { get; set; }
        public string RepFullName { get; set; }
        public string SubjectLine { get; set; }
        public string EmailBody { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string AttachmentUrl { get; set; }
        public DateTime Sent { get; set; }
    }
}
