/*
 * Holds one queued outgoing text. Jobs read back through the provider's mapper have
 * ProcessedTimeStamp set to DateTime.MinValue, and PhoneId is not read, so it stays 0.
 */
using System;

namespace PELVELIN.DAL
{
    public class TextMessageSendJobContainer
    {
        public Int64 Id { get; set; }
        public Int32 AccountId { get; set; }
        public Int32 RepId { get; set; }
        public Int64 ConversationId { get; set; }
        public Int32 StatusId { get; set; }
        public String TextMessage { get; set; }
        public DateTime ProcessedTimeStamp { get; set; }
        public DateTime CreateDate { get; set; }
        public Int32 PhoneId { get; set; }
    }
}
