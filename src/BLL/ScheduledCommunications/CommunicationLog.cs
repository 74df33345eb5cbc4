/*
 * Holds one logged communication as plain settable properties: lead, activity and account ids, To
 * and From addresses, names, message text, a TimeStamp and the SentToLead flag.
 * ScheduledCommunicationsDal returns it from its CommunicationLog lookups.
 */
using System;

namespace PELVELIN.BLL.ScheduledCommunications
{
    public class CommunicationLog
    {
        #region Properties
        public long Id { get; set; }

        public long LeadId { get; set; }

        public long ActivityId { get; set; }

        public int AccountId { get; set; }

        public string To { get; set; }

        public string From { get; set; }

        public string LeadFullName { get; set; }

        public string AccountName { get; set; }

        public string Message { get; set; }

        public DateTime TimeStamp { get; set; }

        public bool SentToLead { get; set; }

        #endregion Properties
    }
}
