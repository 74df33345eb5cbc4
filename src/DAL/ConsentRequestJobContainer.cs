/*
 * Holds one consent-request job for one conversation. The provider's three ConsentRequestJob calls
 * create it, list it as pending and update its status.
 */
using System;

namespace PELVELIN.DAL
{
    public class ConsentRequestJobContainer
    {
        public Int64 Id { get; set; }
        public Int32 AccountId { get; set; }
        public Int64 ConversationId { get; set; }
        public Int32 StatusId { get; set; }
        public DateTime ProcessedTimeStamp { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
