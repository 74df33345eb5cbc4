/*
 * Implements ICommunicationDal by passing each call and its arguments straight to the matching
 * static member on Communication and returning that result unchanged. This lets code that holds an
 * ICommunicationDal instance reach those statics. Only PersistSentMessage adds logic: it routes a
 * sent-message container to the email, text or voice persistence call according to its
 * CommunicationTypeId. The class holds no state, so calls are independent and need no set order.
 */
using System.Collections.Generic;

namespace PELVELIN.BLL.Communication
{
    public class CommunicationDal : ICommunicationDal
    {
        /// <summary>
        /// userId and the container go through untouched; the int result is whatever
        /// Communication.PersistEmail returns.
        /// </summary>
        public int PersistEmail(int userId, DAL.CampaignEmailContainer container)
        {
            return Communication.PersistEmail(userId, container);
        }

        public int PersistEmailAttachment(DAL.CampaignEmailAttachmentContainer container)
        {
            return Communication.PersistEmailAttachment(container);
        }

        public int PersistText(int userId, DAL.CampaignTextContainer container)
        {
            return Communication.PersistText(userId, container);
        }

        public int PersistVoiceMessage(int userId, DAL.CampaignVoiceMessageContainer container)
        {
            return Communication.PersistVoiceMessage(userId, container);
        }

        /// <summary>
        /// Checks CommunicationTypeId against the BusinessBase.CommunicationType values in the
        /// order Email, Text, Voice, and the first match decides which Communication call stores
        /// the record. For example, a container whose id equals (int)CommunicationType.Text reaches
        /// PersistSentText. Unlike the other persist methods here, this one returns a long.
        /// </summary>
        public long PersistSentMessage(DAL.CommunicationSentContainer container)
        {
            if (container.CommunicationTypeId == (int)BusinessBase.CommunicationType.Email)
                return Communication.PersistSentEmail(container);
            if (container.CommunicationTypeId == (int)BusinessBase.CommunicationType.Text)
                return Communication.PersistSentText(container);
            if (container.CommunicationTypeId == (int)BusinessBase.CommunicationType.Voice)
                return Communication.PersistSentVoice(container);
            // Any other CommunicationTypeId ends up here and nothing is stored, so a result of 0
            // from this method means none of the three paths ran.
            return 0;
        }

        public long EmailEventAddEdit(DAL.EmailEventContainer container)
        {
            return Communication.EmailEventAddEdit(container);
        }

        /// <summary>
        /// The bool comes straight back from Communication.EmailEventUpdateStatus; nothing here
        /// checks eventId or status.
        /// </summary>
        public bool EmailEventUpdateStatus(long eventId, int status)
        {
            return Communication.EmailEventUpdateStatus(eventId, status);
        }

        public bool UpdateEmailBodyFromEDM(int messageId, string htmlBody)
        {
            return Communication.UpdateEmailBodyFromEDM(messageId, htmlBody);
        }


        public DAL.CampaignEmailContainer RetrieveEmailById(int emailId)
        {
            return Communication.RetrieveEmailById(emailId);
        }

        public DAL.CampaignTextContainer RetrieveTextById(int textId)
        {
            return Communication.RetrieveTextById(textId);
        }

        public DAL.CampaignVoiceMessageContainer RetrieveVoiceMessageById(int voiceMessageId)
        {
            return Communication.RetrieveVoiceMessageById(voiceMessageId);
        }

        /// <summary>
        /// The by-email and by-attachment lookups both return lists, so even a single attachment id
        /// produces a List rather than one container.
        /// </summary>
        public List<DAL.CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByEmailId(int emailId)
        {
            return Communication.RetrieveEmailAttachmentsByEmailId(emailId);
        }

        public List<DAL.CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAttachmentId(int attachmentId)
        {
            return Communication.RetrieveEmailAttachmentsByAttachmentId(attachmentId);
        }

        /// <summary>
        /// includePending is passed on as given; any filtering it causes happens in Communication.
        /// </summary>
        public List<DAL.CampaignEmailContainer> RetrieveEmailsByAccountId(int accountId, bool includePending)
        {
            return Communication.RetrieveEmailsByAccountId(accountId, includePending);
        }

        public List<DAL.CampaignEmailContainer> RetrieveEmailsByAccountIdandStatus(int accountId, int status)
        {
            return Communication.RetrieveEmailsByAccountIdandStatus(accountId, status);
        }

        public List<DAL.CampaignTextContainer> RetrieveTextsByAccountId(int accountId, bool includePending)
        {
            return Communication.RetrieveTextsByAccountId(accountId, includePending);
        }

        public List<DAL.CampaignTextContainer> RetrieveTextsByAccountIdandStatus(int accountId, int status)
        {
            return Communication.RetrieveTextsByAccountIdandStatus(accountId, status);
        }

        public List<DAL.CampaignVoiceMessageContainer> RetrieveVoiceMessagesByAccountId(int accountId, bool includePending)
        {
            return Communication.RetrieveVoiceMessagesByAccountId(accountId, includePending);
        }

        public List<DAL.CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAccountId(int accountId, bool includePending)
        {
            return Communication.RetrieveEmailAttachmentsByAccountId(accountId, includePending);
        }

        /// <summary>
        /// The EmailEvent methods return EmailEvent objects rather than the DAL containers that the
        /// other retrieve methods return.
        /// </summary>
        public List<EmailEvent> EmailEventRetrieveNotProcessed()
        {
            return Communication.EmailEventRetrieveNotProcessed();
        }
        public List<EmailEvent> EmailEventRetrieveByCampaignId(int campaignId)
        {
            return Communication.EmailEventRetrieveByCampaignId(campaignId);
        }
        public List<EmailEvent> EmailEventRetrieveByAccountId(int accountId)
        {
            return Communication.EmailEventRetrieveByAccountId(accountId);
        }
        /// <summary>
        /// Overload of the account lookup that also passes typeId on to Communication.
        /// </summary>
        public List<EmailEvent> EmailEventRetrieveByAccountId(int accountId, int typeId)
        {
            return Communication.EmailEventRetrieveByAccountId(accountId, typeId);
        }
        public List<EmailEvent> EmailEventRetrieveByLeadId(long leadId)
        {
            return Communication.EmailEventRetrieveByLeadId(leadId);
        }
        /// <summary>
        /// fromDate and toDate default to empty strings and are passed on as raw strings, so any
        /// parsing or range handling happens in Communication.EmailEventRetrieveByItemId.
        /// </summary>
        public List<EmailEvent> EmailEventRetrieveByItemId(int itemId, string fromDate = "", string toDate = "")
        {
            return Communication.EmailEventRetrieveByItemId(itemId, fromDate, toDate);
        }

        public EmailEvent EmailEventRetrieveById(long eventId)
        {
            return Communication.EmailEventRetrieveById(eventId);
        }

    }
}
