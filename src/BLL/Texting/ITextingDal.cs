/*
 * Declares the data-access contract for two-way text messaging. It covers consent request jobs,
 * text conversations and their read state, reusable text templates, consent tracking on
 * conversations, send jobs, and individual messages, including deferred ones. Most methods take or
 * return DAL containers, with search criteria bundled in TextConversationSearchContainer or
 * TextMessageSearchContainer. The enums that follow list conversation, send job, send request and
 * consent states.
 */
using System.Collections.Generic;

namespace PELVELIN.BLL.Texting
{
    public interface ITextingDal
    {
        /// <summary>
        /// Consent request jobs are created and updated through a container. Pending jobs are
        /// retrieved with no arguments, so no account filter is passed in.
        /// </summary>
        bool ConsentRequestJobCreate(DAL.ConsentRequestJobContainer container);
        List<DAL.ConsentRequestJobContainer> ConsentRequestJobRetrievePending();
        bool ConsentRequestJobUpdateStatus(DAL.ConsentRequestJobContainer container);



        long TextConversationCreate(DAL.TextConversationContainer container);
        bool TextConversationUpdateLastCommunicationDate(DAL.TextConversationContainer container);
        bool TextConversationUpdateStatus(DAL.TextConversationContainer container);
        bool TextConversationUpdateUnraedStatus(DAL.TextConversationContainer container);

        /// <summary>
        /// These retrievals all take TextConversationSearchContainer but differ in what they
        /// return: incoming results, search results, conversation containers, contact results, or a
        /// single conversation container.
        /// </summary>
        List<DAL.TextConversationIncomingResultContainer> TextConversationInboundSearch(DAL.TextConversationSearchContainer container);
        List<DAL.TextConversationSearchResultsContainer> TextConversationRetrieveByAccountId(DAL.TextConversationSearchContainer container);
        List<DAL.TextConversationContainer> TextConversationRetrieveByLeadId(DAL.TextConversationSearchContainer container);
        DAL.TextConversationContainer TextConversationRetrieveByLead(DAL.TextConversationSearchContainer container);
        List<DAL.TextConversationIncomingResultContainer> TextConversationRetrieve(DAL.TextConversationSearchContainer container);
        DAL.TextConversationContainer TextConversationRetrieveByConversation(DAL.TextConversationSearchContainer container);
        void TextConversationReadUnread(DAL.TextConversationReadUnreadContainer container);
        List<DAL.TextConversationContactSearchResultsContainer> TextConversationContactRetrieveByAccountId(DAL.TextConversationSearchContainer container);

        /// <summary>
        /// Create and update share one call; delete also takes the full container, and both return
        /// an int.
        /// </summary>
        int TextTemplateCreateUpdate(DAL.TextTemplateContainer container);
        /// <summary>
        /// Even a by-id lookup needs accountId, so templates are always read within one account.
        /// </summary>
        DAL.TextTemplateContainer TextTemplateGetById(int id, int accountId);
        List<DAL.TextTemplateContainer> TextTemplateGetByAccountId(int accountId);
        int TextTemplateDelete(DAL.TextTemplateContainer container);



        /// <summary>
        /// Takes only an accountId, so the answer is set per account, not per lead.
        /// </summary>
        bool IsTextConsentRequired(int accountId);

        /// <summary>
        /// The general consent update is joined by one method named after each
        /// TextConsentUpdateActions value other than NotUsed. All of them take the same
        /// TextConsentUpateDataContainer.
        /// </summary>
        bool TextConversationUpdateConsentData(DAL.TextConsentUpateDataContainer container);
        /// <summary>
        /// ConsentRequestSentUpdateStatus and ConsentRequestUpdateStatus take the same container
        /// type, so only the name tells them apart.
        /// </summary>
        bool ConsentRequestSentUpdateStatus(DAL.ConsentRequestSentContainer container);
        bool ConsentRequestUpdateStatus(DAL.ConsentRequestSentContainer container);
        bool TextConversationSentConsentRequest(DAL.TextConsentUpateDataContainer container);
        bool TextConversationPositiveResponseDetected(DAL.TextConsentUpateDataContainer container);
        bool TextConversationNegativeResponseDetected(DAL.TextConsentUpateDataContainer container);

        /// <summary>
        /// Follows the consent job shape: create returns a long, pending retrieval takes no
        /// arguments, and status changes go through the container.
        /// </summary>
        long TextMessageSendJobCreate(DAL.TextMessageSendJobContainer container);
        List<DAL.TextMessageSendJobContainer> TextMessageSendJobRetrievePending();
        bool TextMessageSendJobUpdateStatus(DAL.TextMessageSendJobContainer container);


        long TextMessageCreate(DAL.TextMessageFullContainer container);
        bool TextMessageDelete(DAL.TextMessageFullContainer container);
        List<DAL.TextMessageSearchResultContainer> TextMessageBriefRetrieveByConversation(DAL.TextMessageSearchContainer container);
        List<DAL.TextMessageSearchResultContainer> TextMessagesByLead(DAL.TextMessageSearchContainer container);
        List<DAL.TextMessageContainer> TextMessageRetrieveFromConversation(DAL.TextMessageSearchContainer container);
        List<DAL.TextMessageFullContainer> TextMessageRetrieveFullDataFromConversation(DAL.TextMessageSearchContainer container);
        /// <summary>
        /// Returns a single container rather than a list, so at most one deferred message comes
        /// back per call.
        /// </summary>
        DAL.TextMessageFullContainer TextMessageRetrieveAnyDeferredMessagesFromConversation(DAL.TextMessageSearchContainer container);

        bool TextMessageMarkAsNotDeferred(DAL.TextMessageSearchContainer container);
        /// <summary>
        /// New-message checks exist by lead and by conversation; both take
        /// TextMessageSearchContainer and return only a bool.
        /// </summary>
        bool TextMessageCheckForNewMessagesByLead(DAL.TextMessageSearchContainer container);
        bool TextMessageCheckForNewMessagesByConversation(DAL.TextMessageSearchContainer container);

        List<DAL.TextMessageSearchResultContainer> TextMessagesForConversationByLead(DAL.TextMessageSearchContainer container);
        List<DAL.TextMessageSearchResultContainer> TextMessagesForConversationByConversation(DAL.TextMessageSearchContainer container);
    }

    /// <summary>
    /// Active is 0, so a default-initialised value reads as Active.
    /// </summary>
    public enum TextConversationStatus
    {
        Active = 0,
        NotActive_DueToPhoneNumberUpdate = 1,
        Ended = 2,
        Deleted = 3,
        ConsentRejected = 4
    }
    
    /// <summary>
    /// Values fall into three blocks: 0 to 4, then 5 to 18 ending with Deferred, then FailedToSend
    /// alone at 19. Active is 0, so a default value reads as Active.
    /// </summary>
    public enum TextMessageSendJobStatus
    { 
        Active                          = 0,
        Processed                       = 1,
        Held                            = 2,
        UserDeleted                     = 3,
        AdminDeleted                    = 4,



        FailedToPersist                 = 5,
        LeadPreferenceIssue             = 6,
        FromPhoneIssue                  = 7,
        ToPhoneIssue                    = 8,
        IncompleteDataDetected          = 9,
        AccountTwilioIssue              = 10,
        TextConversationIssue           = 11,
        LeadDetailsIssue                = 12,
        LeadHasNoPhone                  = 13,
        InvalidTextMessage              = 14,
        InvalidTextConversation         = 15,
        AccountPreferenceIssue          = 16,
        AccountStatusIssue              = 17,
        Deferred                        = 18,

        FailedToSend                    = 19
    }

    /// <summary>
    /// AccountTwilioIssue is 10 here and in TextMessageSendJobStatus, but other names do not line
    /// up: InvalidTextMessage is 8 here and 14 there. Values cannot be carried across by number.
    /// </summary>
    public enum TextMessageSendRequestStatus
    { 
        Active                                      = 0,
        Successful                                  = 1,
        TextConsentRequested_MessageDeferred        = 2,
        TextConsentIsRequired_MessageNotSent        = 3,
        TextConsentWasDenied                        = 4,
        LeadPreferencesAreOff                       = 5,
        LeadNotFound                                = 6,
        TextConversationError                       = 7,
        InvalidTextMessage                          = 8,
        GeneralError                                = 9,
        AccountTwilioIssue                          = 10
    }

    public enum TextConsentUpdateActions
    { 
        NotUsed                     = 0,
        SentRequest                 = 1,
        PositiveResponseDetected    = 2,
        NegativeResposneDetected    = 3
    }

    /// <summary>
    /// Accepted is 2 here, while in ConsentRequestLeadStatus 2 is NotRequired and Consented is 1,
    /// so the two enums cannot be converted by number.
    /// </summary>
    public enum TextConsentStatus
    { 
        NotSent                         = 0,
        Sent                            = 1,
        Accepted                        = 2,
        Rejected                        = 3,
        Deleted                         = 4,
        ResetWasRejected                = 5,
        ResetWasSent                    = 6
    }

    public enum ConsentRequestLeadStatus
    { 
        Unknown                         = 0,
        Consented                       = 1,
        NotRequired                     = 2,
        Denied                          = 3
    }

    public enum ConsentRequestJobStatus
    { 
        Active                          = 0,
        Processed                       = 1,
        Held                            = 2,
        Error                           = 3
    }

}
