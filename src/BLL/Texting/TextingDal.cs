/*
 * Puts the static Texting operations behind the ITextingDal interface, so callers can work against
 * an instance. Each method is a one-line pass-through to a Texting static, which in turn forwards
 * to SiteProvider.Texting, so results and errors come from that provider unchanged. The class has
 * no fields and adds no checks or conversion. Names mostly match along the way, but three calls
 * change name at one hop, and the consent update path goes through the UpdateAction switch in
 * Texting.
 */
using System.Collections.Generic;

using PELVELIN.DAL;

namespace PELVELIN.BLL.Texting
{
    /// <summary>
    /// With no state, instances are interchangeable.
    /// </summary>
    public class TextingDal : ITextingDal
    {
        /// <summary>
        /// Returns the provider's bool by way of Texting.
        /// </summary>
        public bool ConsentRequestJobCreate(ConsentRequestJobContainer container)
        {
            return Texting.ConsentRequestJobCreate(container);
        }

        public List<ConsentRequestJobContainer> ConsentRequestJobRetrievePending()
        {
            return Texting.ConsentRequestJobRetrievePending();
        }

        public bool ConsentRequestJobUpdateStatus(ConsentRequestJobContainer container)
        {
            return Texting.ConsentRequestJobUpdateStatus(container);
        }

        public long TextConversationCreate(TextConversationContainer container)
        {
            return Texting.TextConversationCreate(container);
        }

        public bool TextConversationUpdateLastCommunicationDate(TextConversationContainer container)
        {
            return Texting.TextConversationUpdateLastCommunicationDate(container);
        }

        public bool TextConversationUpdateStatus(TextConversationContainer container)
        {
            return Texting.TextConversationUpdateStatus(container);
        }

        /// <summary>
        /// Keeps the Unraed spelling so it lines up with Texting and the provider.
        /// </summary>
        public bool TextConversationUpdateUnraedStatus(TextConversationContainer container)
        {
            return Texting.TextConversationUpdateUnraedStatus(container);
        }

        /// <summary>
        /// The container goes through untouched, and nothing here reads its fields.
        /// </summary>
        public List<TextConversationIncomingResultContainer> TextConversationInboundSearch(TextConversationSearchContainer container)
        {
            return Texting.TextConversationInboundSearch(container);
        }

        public List<TextConversationSearchResultsContainer> TextConversationRetrieveByAccountId(TextConversationSearchContainer container)
        {
            return Texting.TextConversationRetrieveByAccountId(container);
        }

        public List<TextConversationContainer> TextConversationRetrieveByLeadId(TextConversationSearchContainer container)
        {
            return Texting.TextConversationRetrieveByLeadId(container);
        }

        /// <summary>
        /// Singular result, while TextConversationRetrieveByLeadId above returns a list.
        /// </summary>
        public TextConversationContainer TextConversationRetrieveByLead(TextConversationSearchContainer container)
        {
            return Texting.TextConversationRetrieveByLead(container);
        }

        public List<TextConversationIncomingResultContainer> TextConversationRetrieve(TextConversationSearchContainer container)
        {
            return Texting.TextConversationRetrieve(container);
        }

        public TextConversationContainer TextConversationRetrieveByConversation(TextConversationSearchContainer container)
        {
            return Texting.TextConversationRetrieveByConversation(container);
        }

        /// <summary>
        /// Void, so nothing from the provider reaches the caller here.
        /// </summary>
        public void TextConversationReadUnread(TextConversationReadUnreadContainer container)
        {
            Texting.TextConversationReadUnread(container);
        }

        public List<TextConversationContactSearchResultsContainer> TextConversationContactRetrieveByAccountId(TextConversationSearchContainer container)
        {
            return Texting.TextConversationContactRetrieveByAccountId(container);
        }

        public int TextTemplateCreateUpdate(TextTemplateContainer container)
        {
            return Texting.TextTemplateCreateUpdate(container);
        }

        /// <summary>
        /// Template id first and account id second, matching Texting.TextTemplateGetById.
        /// </summary>
        public TextTemplateContainer TextTemplateGetById(int id, int accountId)
        {
            return Texting.TextTemplateGetById(id, accountId);
        }

        public List<TextTemplateContainer> TextTemplateGetByAccountId(int accountId)
        {
            return Texting.TextTemplateGetByAccountId(accountId);
        }

        public int TextTemplateDelete(TextTemplateContainer container)
        {
            return Texting.TextTemplateDelete(container);
        }

        public bool IsTextConsentRequired(int accountId)
        {
            return Texting.IsTextConsentRequired(accountId);
        }

        /// <summary>
        /// Goes through Texting's switch: UpdateAction 1 needs a non-zero ConversationId, 2 and 3
        /// go to the positive and negative response calls, and any other value gives false without
        /// a provider call.
        /// </summary>
        public bool TextConversationUpdateConsentData(TextConsentUpateDataContainer container)
        {
            return Texting.TextConversationUpdateConsentData(container);
        }

        public bool ConsentRequestSentUpdateStatus(ConsentRequestSentContainer container)
        {
            return Texting.ConsentRequestSentUpdateStatus(container);
        }

        public bool ConsentRequestUpdateStatus(ConsentRequestSentContainer container)
        {
            return Texting.ConsentRequestUpdateStatus(container);
        }

        /// <summary>
        /// These three reach the provider without that switch, so a ConversationId of 0 is not
        /// rejected on this path.
        /// </summary>
        public bool TextConversationSentConsentRequest(TextConsentUpateDataContainer container)
        {
            return Texting.TextConversationSentConsentRequest(container);
        }

        public bool TextConversationPositiveResponseDetected(TextConsentUpateDataContainer container)
        {
            return Texting.TextConversationPositiveResponseDetected(container);
        }

        public bool TextConversationNegativeResponseDetected(TextConsentUpateDataContainer container)
        {
            return Texting.TextConversationNegativeResponseDetected(container);
        }

        /// <summary>
        /// Returns the provider's long for the send-job create call.
        /// </summary>
        public long TextMessageSendJobCreate(TextMessageSendJobContainer container)
        {
            return Texting.TextMessageSendJobCreate(container);
        }
        
        public List<TextMessageSendJobContainer> TextMessageSendJobRetrievePending()
        {
            return Texting.TextMessageSendJobRetrievePending();
        }

        public bool TextMessageSendJobUpdateStatus(TextMessageSendJobContainer container)
        {
            return Texting.TextMessageSendJobUpdateStatus(container);
        }

        public long TextMessageCreate(TextMessageFullContainer container)
        {
            return Texting.TextMessageCreate(container);
        }

        public bool TextMessageDelete(TextMessageFullContainer container)
        {
            return Texting.TextMessageDelete(container);
        }
        
        /// <summary>
        /// Brief retrieval by conversation; the lead variant below is exposed under a different
        /// name.
        /// </summary>
        public List<TextMessageSearchResultContainer> TextMessageBriefRetrieveByConversation(TextMessageSearchContainer container)
        {
            return Texting.TextMessageBriefRetrieveByConversation(container);
        }

        /// <summary>
        /// The interface name TextMessagesByLead maps to Texting.TextMessageBreifRetrieveByLead,
        /// not to TextMessagesForConversationByLead further down, which is a different provider
        /// call.
        /// </summary>
        public List<TextMessageSearchResultContainer> TextMessagesByLead(TextMessageSearchContainer container)
        {
            return Texting.TextMessageBreifRetrieveByLead(container);
        }

        /// <summary>
        /// Ends at SiteProvider.Texting.TextMessageDetailsRetrieveFromConversation, because Texting
        /// renames the call.
        /// </summary>
        public List<TextMessageContainer> TextMessageRetrieveFromConversation(TextMessageSearchContainer container)
        {
            return Texting.TextMessageRetrieveFromConversation(container);
        }

        /// <summary>
        /// Ends at SiteProvider.Texting.TextMessageFullDetailsRetrieveFromConversation, for the
        /// same reason.
        /// </summary>
        public List<TextMessageFullContainer> TextMessageRetrieveFullDataFromConversation(TextMessageSearchContainer container)
        {
            return Texting.TextMessageRetrieveFullDataFromConversation(container);
        }

        /// <summary>
        /// Returns one full message container rather than a list.
        /// </summary>
        public TextMessageFullContainer TextMessageRetrieveAnyDeferredMessagesFromConversation(TextMessageSearchContainer container)
        {
            return Texting.TextMessageRetrieveAnyDeferredMessagesFromConversation(container);
        }

        public bool TextMessageMarkAsNotDeferred(TextMessageSearchContainer container)
        {
            return Texting.TextMessageMarkAsNotDeferred(container);
        }

        /// <summary>
        /// Both new-message checks return the provider's bool and differ only in which provider
        /// method runs.
        /// </summary>
        public bool TextMessageCheckForNewMessagesByLead(TextMessageSearchContainer container)
        {
            return Texting.TextMessageCheckForNewMessagesByLead(container);
        }

        public bool TextMessageCheckForNewMessagesByConversation(TextMessageSearchContainer container)
        {
            return Texting.TextMessageCheckForNewMessagesByConversation(container);
        }

        /// <summary>
        /// These two return lists of search results and are separate from the brief retrievals
        /// above.
        /// </summary>
        public List<TextMessageSearchResultContainer> TextMessagesForConversationByLead(TextMessageSearchContainer container)
        {
            return Texting.TextMessagesForConversationByLead(container);
        }

        public List<TextMessageSearchResultContainer> TextMessagesForConversationByConversation(TextMessageSearchContainer container)
        {
            return Texting.TextMessagesForConversationByConversation(container);
        }
    }
}
