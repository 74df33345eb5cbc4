/*
 * Data holder for one phone call between a rep and a lead: the numbers involved, call, phone and
 * recording ids, duration and charged seconds, comments, names, lead source, call type, contact
 * status and time. Unlike TwilioCallDetails, the contact status text is a stored value, not
 * derived.
 */
using System;
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
    public class TwilioPhoneCall
    {
        public int Id { get; set; }
        public long LeadId { get; set; }
        public int ActivityId { get; set; }
        public int RepId { get; set; }
        public string ToNumber { get; set; }
        public string FromNumber { get; set; }
        public string PhoneSID { get; set; }
        public string CallSID { get; set; }
        public string RecordingSID { get; set; }
        public int CallDuration { get; set; }
        public int CallSecondsCharged { get; set; }
        public string CallComments { get; set; }
        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public int CallType { get; set; }
        public int ContactStatus { get; set; }
        public string ContactStatusText { get; set; }
        public string RecordingUrl { get; set; }
        public DateTime TimeStamp { get; set; }
 


    }
}
