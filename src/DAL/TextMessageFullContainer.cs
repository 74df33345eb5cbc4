/*
 * Holds the complete record of one text message, including location, rep names, consent and
 * deferral flags and the message SID. The provider's full mapper sets all eighteen properties from
 * one row, and TextMessageCreate and TextMessageDelete both take it as input.
 */
using System;

namespace PELVELIN.DAL
{
    public class TextMessageFullContainer
    {
        public Int64 Id { get; set; }
        public Int64 ConversationId { get; set; }
        public Int32 AccountId { get; set; }
        public Int32 PhoneId { get; set; }
        public Int32 LocationId { get; set; }
        public String LocationName { get; set; }        
        public Int64 LeadId { get; set; }
        public Int32 RepId { get; set; }
        public String RepFirstName { get; set; }
        public String RepLastName { get; set; }
        public String Message { get; set; }
        /// <summary>
        /// Is read from the Deferred column, and
        /// TextMessageRetrieveAnyDeferredMessagesFromConversation returns this container type.
        /// </summary>
        public Boolean Deferred { get; set; }
        public Boolean IsOutgoing { get; set; }
        public Boolean ConsentRequestRelated { get; set; }
        public String MessageSID { get; set; }
        public DateTime ProcessedTime { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Is copied from a TotalCount column on every row, so a list result carries the count on
        /// its items rather than beside the list.
        /// </summary>
        public Int32 TotalCount { get; set; }

    }
}
