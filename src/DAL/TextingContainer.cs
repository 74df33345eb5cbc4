/*
 * Data holders for text-message conversations and messages, plus the paging and filter inputs used
 * to search them. The conversation types have overlapping field sets. The full variant drops the
 * read-tracking and consent-activity fields, and the minimum variant keeps only ids, phone numbers
 * and consent status. The search-result variant adds a count and a last-response time. The two
 * search inputs apply the same page-size clamp; nothing else is validated, and no type holds
 * shared state.
 */
using System;

namespace PELVELIN.DAL
{
    public class TextingContainer
    {
        public TextingContainer() { }
    }
    /// <summary>
    /// The only conversation type carrying both the read-tracking fields and ConsentActivityId.
    /// </summary>
    public class TextConversationContainer
    {
        #region Public Properties

        public Int64 Id { get; set; }
        public Int32 AccountId { get; set; }
        public Int64 LeadId { get; set; }
        public string LeadPhone { get; set; }
        public string TwilioPhoneNumber { get; set; }

        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }

        public int PhoneId { get; set; }

        public int RepId { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }

        public int StatusId { get; set; }
        public Int32 ConsentStatusId { get; set; }
        public Int64 ConsentActivityId { get; set; }
        /// <summary>
        /// DateTime fields default to DateTime.MinValue when nothing assigns them, so a missing
        /// timestamp shows up as that value rather than as null.
        /// </summary>
        public DateTime ConsentSentTimeStamp { get; set; }
        public DateTime ConsentResponseTimeStamp { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime LastMessage { get; set; }

        public bool IsRead { get; set; }
        public int ReadBy { get; set; }
        public DateTime ReadTime { get; set; }
        #endregion

        public TextConversationContainer() { }
    }
    
    public class TextConversationFullContainer
    {
        #region Public Properties

        public Int64 Id { get; set; }
        public Int32 AccountId { get; set; }
        public Int64 LeadId { get; set; }
        public string LeadPhone { get; set; }
        public string TwilioPhoneNumber { get; set; }

        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }

        public int PhoneId { get; set; }

        public int RepId { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }

        public int StatusId { get; set; }
        public Int32 ConsentStatusId { get; set; }
        public DateTime ConsentSentTimeStamp { get; set; }
        public DateTime ConsentResponseTimeStamp { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime LastMessage { get; set; }

        #endregion

        public TextConversationFullContainer() { }
    }

    public class TextConversationIncomingResultContainer
    {
        #region Public Properties

        public Int64 ConversationId { get; set; }
        public Int32 AccountId { get; set; }
        public Int64 LeadId { get; set; }
        /// <summary>
        /// ConsentStatus is an integer code and ConsentRequired is a separate flag; nothing in this
        /// class ties the two together.
        /// </summary>
        public Int32 ConsentStatus { get; set; }
        public bool ConsentRequired { get; set; }
        public int ConversationStatusId { get; set; }
        public int LeadStatus { get; set; }
        public int ConsultStatus { get; set; }
        public string HL7Id { get; set; }
        #endregion

        public TextConversationIncomingResultContainer() { }
    }

    public class TextMessageSearchResultContainer
    {
        public Int64 Id { get; set; }
        public Int64 ConversationId { get; set; }
        public Int64 LeadId { get; set; }
        public String Message { get; set; }
        public bool IsOutgoing { get; set; }
        public Int32 RepId { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public DateTime TimeStamp { get; set; }
        public int TotalCount { get; set; }
    }

    public class TextMessageSearchContainer
    {
        public Int64 ConversationId { get; set; }
        public Int32 AccountId { get; set; }
        public Int64 LeadId { get; set; }
        public Int64 TextMessageId { get; set; }
        public bool IncludeConsentRequestMessages { get; set; }
        /// <summary>
        /// PageIndex has no bounds; only PageSize is clamped.
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// Starts at 10, the smallest size the setter allows.
        /// </summary>
        private int pageSize = 10;

        public int PageSize
        {
            // Returns at least 10 even if the field held less, so readers never see a size under
            // 10.
            get
            {
                if (pageSize < 10)
                {
                    return 10;
                }
                return pageSize;
            }
            // Clamps to the range 10 to 50: setting 5 stores 10, 25 stores 25, 80 stores 50, and 0
            // or a negative value stores 10.
            set
            {
                if (value < 10)
                {
                    pageSize = 10;
                }
                else
                {
                    if (value > 50)
                    {
                        pageSize = 50;
                    }
                    else
                    {
                        pageSize = value;
                    }
                }
            }
        }
    }

    public class TextConversationSearchContainer
    {
        public Int32 PhoneId { get; set; }
        public Int32 AccountId { get; set; }
        public Int64 ConversationId { get; set; }
        public Int64 LeadId { get; set; }
        public string TwilioNumber { get; set; }
        public string LeadPhone { get; set; }

        public int PageIndex { get; set; }
        private int pageSize = 10;


        /// <summary>
        /// Same clamp as the message search: values below 10 become 10 and values above 50 become
        /// 50, so 3 reads back as 10 and 200 as 50.
        /// </summary>
        public int PageSize
        {
            get
            {
                if (pageSize < 10)
                {
                    return 10;
                }
                return pageSize;
            }
            set
            {
                if (value < 10)
                {
                    pageSize = 10;
                }
                else
                {
                    if (value > 50)
                    {
                        pageSize = 50;
                    }
                    else
                    {
                        pageSize = value;
                    }
                }
            }
        }

        /// <summary>
        /// The dates stay as strings; this class does no parsing or format check, so invalid text
        /// passes through unchanged to whatever reads it.
        /// </summary>
        public string fromDate { get; set; }
        public string toDate { get; set; }
        public int type { get; set; }


        public int repId { get; set; }
        public string custName { get; set; }
    }

    public class TextConversationSearchResultsContainer
    {
        #region Public Properties

        public Int64 Id { get; set; }
        public Int32 AccountId { get; set; }
        public Int64 LeadId { get; set; }
        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }

        public int PhoneId { get; set; }
        public int StatusId { get; set; }
        public string TwilioNumber { get; set; }
        public string LeadPhone { get; set; }

        public Int32 ConsentStatusId { get; set; }
        public DateTime LastMessage { get; set; }
        /// <summary>
        /// Only one consent timestamp here, unlike the sent and response pair in the conversation
        /// containers.
        /// </summary>
        public DateTime ConsentTimeStamp { get; set; }
        public DateTime StartTime { get; set; }

        public int TotalCount { get; set; }

        public bool IsRead { get; set; }
        public int ReadBy { get; set; }
        public DateTime ReadTime { get; set; }

        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public DateTime LastReponseTimeStamp { get; set; }
        #endregion

        public TextConversationSearchResultsContainer() { }
    }

    public class TextConversationMinimumContainer
    {
        #region Public Properties

        public Int64 Id { get; set; }
        public Int64 LeadId { get; set; }

        public int PhoneId { get; set; }
        public string TwilioNumber { get; set; }
        public string LeadPhone { get; set; }

        public Int32 ConsentStatusId { get; set; }
 
        #endregion
    }

    public class TextMessageContainer
    {
        public Int64 Id { get; set; }
        public Int64 ConversationId { get; set; }
        public int RepId { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public String Message { get; set; }
        public bool Deferred { get; set; }
        public bool IsOutgoing { get; set; }
        public bool ConsentRequestRelated { get; set; }
        public DateTime ProcessedTime { get; set; }
        public int TotalCount { get; set; }
    }
}
