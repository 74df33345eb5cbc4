/*
 * Holds a lead, lead source, activity, account and call id with a timestamp in settable
 * properties.
 */
using System;

namespace PELVELIN.DAL
{
    public class ResultsContainer
    {
        #region Public Properties

        public Int64 LeadId { get; set; }
        public int LeadSourceId { get; set; }
        public int ActivityId { get; set; }
        public int AccountId { get; set; }
        public int CallId { get; set; }
        public DateTime TimeStamp { get; set; }

        #endregion

        /// <summary>
        /// Lets callers build an empty instance and set properties one by one; the other
        /// constructor sets all six at once, with LeadId as Int64, the same type as long.
        /// </summary>
        public ResultsContainer() { }

        public ResultsContainer(Int64 leadId,
                                int leadSourceId,
                                int activityId,
                                int accountId,
                                int callId,
                                DateTime timeStamp)
        {
            LeadId = leadId;
            LeadSourceId = leadSourceId;
            ActivityId = activityId;
            AccountId = accountId;
            CallId = callId;
            TimeStamp = timeStamp;
        }
    }
}
