/*
 * Data holder for one call's record, joined with details of the lead it belongs to. The only logic
 * maps the numeric lead status to display text for lists and reports.
 */
using System;
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio {
    public class TwilioCallDetails
    {
        public int Id { get; set; }
        public long LeadId { get; set; }
        public string CallSID { get; set; }
        public string RecordingSID { get; set; }
        public int CallDuration { get; set; }
        public int CallSecondsCharged { get; set; }
        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public int LeadStatus { get; set; }
        public string LeadStatusText
        {
            get
            {
                // Codes 3 and 4 both show as "Scheduled". Any value outside 1–9, including an
                // unset 0, falls to the default text, so a new status code shows as that default
                // until a case is added here.
                switch (LeadStatus)
                {
                    case 1:
                        return "New";
                    case 2:
                        return "Contacted";
                    case 3:
                        return "Scheduled";
                    case 4:
                        return "Scheduled";
                    case 5:
                        return "Not Scheduled (f)";
                    case 6:
                        return "Not Qualified";
                    case 7:
                        return "Deleted";
                    case 8:
                        return "Possible Duplicate";
                    case 9:
                        return "Not Scheduled (c)";
                    default:
                        return "Not Scheduled (d)";
                }
            }
        }
        public string RecordingUrl { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
