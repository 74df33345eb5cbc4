/*
 * Holds one call result as a lead id (long), lead source, activity, account and call ids (int) and
 * a timestamp; it can be built empty and filled property by property, or built all at once through
 * the six-argument constructor.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Web;

namespace PELVELIN.BLL { public class Results { public long LeadId { get; set; } public int LeadSourceId { get; set; } public int ActivityId { get; set; } public int AccountId { get; set; } public int CallId { get; set; } public DateTime TimeStamp { get; set; } public Results()
        {
        }

        public Results(long leadId, int leadSourceId, int activityId, int accountId, int callId, DateTime timeStamp)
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
