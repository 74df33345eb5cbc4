/*
 * Holds the consent-request state of one conversation, with the id and name of the sending rep.
 * The provider fills it from the TextConsent columns and the strFirstName and strLastName columns.
 */
using System;

namespace PELVELIN.DAL
{
    public class ConsentRequestSentContainer
    {
        public Int32 AccountId { get; set; }
        public Int64 ConversationId { get; set; }
        public Int64 ActivityId { get; set; }
        public Int32 RepId { get; set; }
        public DateTime SentTime { get; set; }
        public Int32 StatusId { get; set; }
        public String RepFirstName { get; set; }
        public String RepLastName { get; set; }
    }
}
