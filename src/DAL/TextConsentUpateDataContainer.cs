/*
 * Is the single argument of the provider's three consent-update calls, each of which returns a
 * Boolean. It carries conversation, lead, activity, rep, message text and SID, timestamp, phone
 * and an integer UpdateAction.
 */
using System;

namespace PELVELIN.DAL
{
    public class TextConsentUpateDataContainer
    {
        public Int32 AccountId { get; set; }
        public Int64 ConversationId { get; set; }
        public Int64 LeadId { get; set; }
        public Int64 ActivityId { get; set; }
        public Int32 RepId { get; set; }
        public String Message { get; set; }
        public String MessageSID { get; set; }
        public DateTime TimeStamp { get; set; }
        public Int32 PhoneId { get; set; }
        public Int32 UpdateAction { get; set; }
    }
}
