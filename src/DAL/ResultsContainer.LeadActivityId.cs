/*
 * Holds the ids and timestamp returned for a Twilio call; the provider's
 * GetResultsContainerFromDataReader calls Read once and passes the first row's columns to this
 * constructor in order, with intLeadActivityId as leadActivityId.
 */
using System;
using System.Web;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Container for passing Twilio results
    /// </summary>
    public class ResultsContainer
    {
        public ResultsContainer(long leadId, int leadSourceId, int leadActivityId, int accountId, int callId, DateTime timeStamp)
        {
            this.LeadId = leadId;
            this.LeadSourceId = leadSourceId;
            this.LeadActivityId = leadActivityId;
            this.AccountId = accountId;
            this.CallId = callId;
            this.TimeStamp = timeStamp;
        }

        public long LeadId { get; set; }
        public int LeadSourceId { get; set; }
        public int LeadActivityId { get; set; }
        public int AccountId { get; set; }
        public int CallId { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
