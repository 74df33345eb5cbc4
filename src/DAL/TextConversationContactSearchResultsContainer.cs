/*
 * Holds one contact row. The provider builds CustomerName as the first name, one space, then the
 * last name.
 */
using System;

namespace PELVELIN.DAL
{
    public class TextConversationContactSearchResultsContainer
    {
        public String CustomerName { get; set; }
        public String LeadPhone { get; set; }
    }
}
