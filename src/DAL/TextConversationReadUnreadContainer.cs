/*
 * Is the argument of the provider's TextConversationReadUnread, which returns nothing. It carries
 * a conversation id, a read flag and a reader id.
 */
using System;

namespace PELVELIN.DAL
{
    public class TextConversationReadUnreadContainer
    {
        public Int32 ConversationId { get; set; }
        public Boolean IsRead { get; set; }
        public Int32 ReadBy { get; set; }
    }
}
