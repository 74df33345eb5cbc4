/*
 * Declares the data access contract for campaign emails, texts, voice messages and email
 * attachments, plus records of sent messages and email events. Persist and add-edit methods return
 * a numeric id. Reads look items up by id, account, lead, campaign or item, and an email event's
 * status can be changed by its id.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Communication {
    public interface ICommunicationDal {
        /// <summary>
        /// The email, text and voice persist methods take a userId alongside the container, while
        /// the attachment and sent-message methods take only the container.
        /// </summary>
        int PersistEmail(int userId, CampaignEmailContainer container);
        int PersistEmailAttachment(CampaignEmailAttachmentContainer container);
        int PersistText(int userId, CampaignTextContainer container);
        int PersistVoiceMessage(int userId, CampaignVoiceMessageContainer container);
        /// <summary>
        /// Sent-message and email-event ids are long, while campaign item ids are int.
        /// </summary>
        long PersistSentMessage(CommunicationSentContainer container);
        long EmailEventAddEdit(EmailEventContainer container);
        bool EmailEventUpdateStatus(long eventId, int status);
        bool UpdateEmailBodyFromEDM(int messageId, string htmlBody);

        CampaignEmailContainer RetrieveEmailById(int emailId);
        CampaignTextContainer RetrieveTextById(int textId);
        CampaignVoiceMessageContainer RetrieveVoiceMessageById(int voiceMessageId);
        List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByEmailId(int emailId);
        List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAttachmentId(int attachmentId);

        List<CampaignEmailContainer> RetrieveEmailsByAccountId(int accountId, bool includePending);
        List<CampaignEmailContainer> RetrieveEmailsByAccountIdandStatus(int accountId, int status);

        List<CampaignTextContainer> RetrieveTextsByAccountId(int accountId, bool includePending);
        List<CampaignTextContainer> RetrieveTextsByAccountIdandStatus(int accountId, int status);
        List<CampaignVoiceMessageContainer> RetrieveVoiceMessagesByAccountId(int accountId, bool includePending);
        List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAccountId(int accountId, bool includePending);
        List<EmailEvent> EmailEventRetrieveNotProcessed();
        List<EmailEvent> EmailEventRetrieveByCampaignId(int campaignId);
        List<EmailEvent> EmailEventRetrieveByAccountId(int accountId);
        List<EmailEvent> EmailEventRetrieveByAccountId(int accountId, int typeId);
        List<EmailEvent> EmailEventRetrieveByLeadId(long leadId);
        /// <summary>
        /// The date range is passed as strings, and both bounds may be omitted.
        /// </summary>
        List<EmailEvent> EmailEventRetrieveByItemId(int itemId, string fromDate = "", string toDate = "");
        EmailEvent EmailEventRetrieveById(long eventId);
    }

    /// <summary>
    /// Members have no explicit values, so they are 0, 1 and 2 in declaration order, and reordering
    /// them changes their numbers.
    /// </summary>
    public enum MessageTypes {
        Email,
        SMS,
        VoiceMessage
    }

}
