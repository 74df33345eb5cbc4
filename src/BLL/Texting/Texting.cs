/*
 * Gathers the texting data operations as static methods: consent-request jobs, text conversations,
 * templates, consent updates, send jobs and messages. Nearly every method passes its arguments
 * straight to the matching method on SiteProvider.Texting and returns that result unchanged.
 * TextConversationUpdateConsentData is the one method with logic: it reads UpdateAction on its
 * container and routes to one of three consent updates. TextingDal wraps these statics behind
 * ITextingDal, and the class derives from TextingBase for its configuration and caching helper.
 */
using System.Collections.Generic;

using PELVELIN.DAL;

namespace PELVELIN.BLL.Texting
{
    /// <summary>
    /// The class can be created through the empty public constructor, but every operation is
    /// static, so no instance state is involved.
    /// </summary>
    public class Texting : TextingBase
    {
        public Texting()
        { }

        /// <summary>
        /// Returns the provider's bool; a false result is not turned into an exception here.
        /// </summary>
        public static bool ConsentRequestJobCreate(ConsentRequestJobContainer container)
        {
            return SiteProvider.Texting.ConsentRequestJobCreate(container);
        }

        public static List<ConsentRequestJobContainer> ConsentRequestJobRetrievePending()
        {
            return SiteProvider.Texting.ConsentRequestJobRetrievePending();
        }

        public static bool ConsentRequestJobUpdateStatus(ConsentRequestJobContainer container)
        {
            return SiteProvider.Texting.ConsentRequestJobUpdateStatus(container);
        }

        public static long TextConversationCreate(TextConversationContainer container)
        {
            return SiteProvider.Texting.TextConversationCreate(container);
        }

        public static bool TextConversationUpdateLastCommunicationDate(TextConversationContainer container)
        {
            return SiteProvider.Texting.TextConversationUpdateLastCommunicationDate(container);
        }

        public static bool TextConversationUpdateStatus(TextConversationContainer container)
        {
            return SiteProvider.Texting.TextConversationUpdateStatus(container);
        }

        /// <summary>
        /// The Unraed spelling is shared with the provider method it calls and with TextingDal, so
        /// renaming it means changing all three.
        /// </summary>
        public static bool TextConversationUpdateUnraedStatus(TextConversationContainer container)
        {
            return SiteProvider.Texting.TextConversationUpdateUnraedStatus(container);
        }

        /// <summary>
        /// No field of the search container is read here; the whole object goes to the provider.
        /// </summary>
        public static List<TextConversationIncomingResultContainer> TextConversationInboundSearch(TextConversationSearchContainer container)
        {
            return SiteProvider.Texting.TextConversationInboundSearch(container);
        }

        public static List<TextConversationSearchResultsContainer> TextConversationRetrieveByAccountId(TextConversationSearchContainer container)
        {
            return SiteProvider.Texting.TextConversationRetrieveByAccountId(container);
        }

        public static List<TextConversationContainer> TextConversationRetrieveByLeadId(TextConversationSearchContainer container)
        {
            return SiteProvider.Texting.TextConversationRetrieveByLeadId(container);
        }

        /// <summary>
        /// Returns one conversation, where TextConversationRetrieveByLeadId above returns a list
        /// for the same container type.
        /// </summary>
        public static TextConversationContainer TextConversationRetrieveByLead(TextConversationSearchContainer container)
        {
            return SiteProvider.Texting.TextConversationRetrieveByLead(container);
        }

        public static List<TextConversationIncomingResultContainer> TextConversationRetrieve(TextConversationSearchContainer container)
        {
            return SiteProvider.Texting.TextConversationRetrieve(container);
        }

        public static TextConversationContainer TextConversationRetrieveByConversation(TextConversationSearchContainer container)
        {
            return SiteProvider.Texting.TextConversationRetrieveByConversation(container);
        }

        /// <summary>
        /// Returns nothing, so the caller gets no result back from the provider call.
        /// </summary>
        public static void TextConversationReadUnread(TextConversationReadUnreadContainer container)
        {
            SiteProvider.Texting.TextConversationReadUnread(container);
        }

        public static List<TextConversationContactSearchResultsContainer> TextConversationContactRetrieveByAccountId(TextConversationSearchContainer container)
        {
            return SiteProvider.Texting.TextConversationContactRetrieveByAccountId(container);
        }

        public static int TextTemplateCreateUpdate(TextTemplateContainer container)
        {
            return SiteProvider.Texting.TextTemplateCreateUpdate(container);
        }

        /// <summary>
        /// The template id and the account id are forwarded together, in that order.
        /// </summary>
        public static TextTemplateContainer TextTemplateGetById(int id, int accountId)
        {
            return SiteProvider.Texting.TextTemplateGetById(id, accountId);
        }

        public static List<TextTemplateContainer> TextTemplateGetByAccountId(int accountId)
        {
            return SiteProvider.Texting.TextTemplateGetByAccountId(accountId);
        }

        /// <summary>
        /// Returns an int, while TextMessageDelete returns a bool.
        /// </summary>
        public static int TextTemplateDelete(TextTemplateContainer container)
        {
            return SiteProvider.Texting.TextTemplateDelete(container);
        }

        /// <summary>
        /// Looked up per account id on each call.
        /// </summary>
        public static bool IsTextConsentRequired(int accountId)
        {
            return SiteProvider.Texting.IsTextConsentRequired(accountId);
        }

        /// <summary>
        /// Routes on container.UpdateAction: 1 calls TextConversationSentConsentRequest only when
        /// ConversationId is not 0, 2 calls TextConversationPositiveResponseDetected, 3 calls
        /// TextConversationNegativeResponseDetected, and any other value returns false without a
        /// provider call. A null container throws NullReferenceException when UpdateAction is read.
        /// </summary>
        public static bool TextConversationUpdateConsentData(TextConsentUpateDataContainer container)
        {
            // Starts false, so an UpdateAction outside 1 to 3 falls through the switch and returns
            // false.
            bool returnThis = false;

            switch (container.UpdateAction)
            {
                case 1:
                    {
                        // Example: UpdateAction 1 with ConversationId 0 returns false at once;
                        // with ConversationId 42 it returns the provider's result for that
                        // container.
                        if (container.ConversationId != 0)
                        {
                            returnThis = SiteProvider.Texting.TextConversationSentConsentRequest(container);
                        } 
                        else 
                        {
                            // Returning here gives the same false that breaking would, since
                            // returnThis is still false.
                            return false;
                        }

                        break;
                    }
                case 2:
                    {
                        returnThis = SiteProvider.Texting.TextConversationPositiveResponseDetected(container);

                        break;
                    }
                case 3:
                    {
                        returnThis = SiteProvider.Texting.TextConversationNegativeResponseDetected(container);

                        break;
                    } 
            }

            return returnThis;
        }

        /// <summary>
        /// These three call the provider directly and skip the ConversationId check that
        /// TextConversationUpdateConsentData applies for UpdateAction 1, so a container with
        /// ConversationId 0 still reaches the provider.
        /// </summary>
        public static bool TextConversationSentConsentRequest(TextConsentUpateDataContainer container)
        {
            return SiteProvider.Texting.TextConversationSentConsentRequest(container);
        }

        public static bool TextConversationPositiveResponseDetected(TextConsentUpateDataContainer container)
        {
            return SiteProvider.Texting.TextConversationPositiveResponseDetected(container);
        }

        public static bool TextConversationNegativeResponseDetected(TextConsentUpateDataContainer container)
        {
            return SiteProvider.Texting.TextConversationNegativeResponseDetected(container);
        }

        /// <summary>
        /// ConsentRequestSentUpdateStatus and ConsentRequestUpdateStatus take the same container
        /// type but call different provider methods.
        /// </summary>
        public static bool ConsentRequestSentUpdateStatus(ConsentRequestSentContainer container)
        {
            return SiteProvider.Texting.ConsentRequestSentUpdateStatus(container);
        }

        public static bool ConsentRequestUpdateStatus(ConsentRequestSentContainer container)
        {
            return SiteProvider.Texting.ConsentRequestUpdateStatus(container);
        }

        /// <summary>
        /// The send-job trio follows the same create, retrieve-pending, update-status pattern as
        /// the consent-request jobs at the top of the class.
        /// </summary>
        public static long TextMessageSendJobCreate(TextMessageSendJobContainer container)
        {
            return SiteProvider.Texting.TextMessageSendJobCreate(container);
        }

        public static List<TextMessageSendJobContainer> TextMessageSendJobRetrievePending()
        {
            return SiteProvider.Texting.TextMessageSendJobRetrievePending();
        }

        public static bool TextMessageSendJobUpdateStatus(TextMessageSendJobContainer container)
        {
            return SiteProvider.Texting.TextMessageSendJobUpdateStatus(container);
        }

        /// <summary>
        /// TextMessageCreate returns the provider's long and TextMessageDelete a bool; both take
        /// the full message container.
        /// </summary>
        public static long TextMessageCreate(TextMessageFullContainer container)
        {
            return SiteProvider.Texting.TextMessageCreate(container);
        }

        public static bool TextMessageDelete(TextMessageFullContainer container)
        {
            return SiteProvider.Texting.TextMessageDelete(container);
        }

        public static List<TextMessageSearchResultContainer> TextMessageBriefRetrieveByConversation(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessageBriefRetrieveByConversation(container);
        }

        /// <summary>
        /// Keeps the Breif spelling of the provider method it forwards to.
        /// </summary>
        public static List<TextMessageSearchResultContainer> TextMessageBreifRetrieveByLead(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessageBreifRetrieveByLead(container);
        }

        /// <summary>
        /// The public name differs from the provider call: this one reaches
        /// TextMessageDetailsRetrieveFromConversation.
        /// </summary>
        public static List<TextMessageContainer> TextMessageRetrieveFromConversation(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessageDetailsRetrieveFromConversation(container);
        }

        /// <summary>
        /// Likewise forwards to a differently named provider method,
        /// TextMessageFullDetailsRetrieveFromConversation, returning full containers instead of
        /// TextMessageContainer.
        /// </summary>
        public static List<TextMessageFullContainer> TextMessageRetrieveFullDataFromConversation(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessageFullDetailsRetrieveFromConversation(container);
        }

        /// <summary>
        /// Returns a single TextMessageFullContainer, not a list.
        /// </summary>
        public static TextMessageFullContainer TextMessageRetrieveAnyDeferredMessagesFromConversation(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessageRetrieveAnyDeferredMessagesFromConversation(container);
        }

        public static bool TextMessageMarkAsNotDeferred(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessageMarkAsNotDeferred(container);
        }

        /// <summary>
        /// The two new-message checks differ only in which provider method is called; both take a
        /// TextMessageSearchContainer and return its bool.
        /// </summary>
        public static bool TextMessageCheckForNewMessagesByLead(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessageCheckForNewMessagesByLead(container);
        }

        public static bool TextMessageCheckForNewMessagesByConversation(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessageCheckForNewMessagesByConversation(container);
        }
        
        /// <summary>
        /// These two return lists of search results and call provider methods separate from the
        /// brief retrievals above.
        /// </summary>
        public static List<TextMessageSearchResultContainer> TextMessagesForConversationByLead(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessagesForConversationByLead(container);
        }

        public static List<TextMessageSearchResultContainer> TextMessagesForConversationByConversation(TextMessageSearchContainer container)
        {
            return SiteProvider.Texting.TextMessagesForConversationByConversation(container);
        }
    }
}
