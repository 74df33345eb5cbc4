/*
 * Data holder that ties an SMS conversation to a lead, appointment and activity, with the account,
 * both phone numbers, the lead's name and the conversation type and state as plain ints.
 */
using System;
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
    public class TwilioSmsSession
    {
        public int Id { get; set; }
        public long LeadId { get; set; }
        public long AppointmentId { get; set; }
        public long ActivityId { get; set; }
        public DateTime AppointmentStartTime { get; set; }
        public string AccountName { get; set; }
        public int AccountId { get; set; }
        public string ToPhoneNumber { get; set; }
        public string FromPhoneNumber { get; set; }
        public string LeadFullName { get; set; }
        public int SmsConversationType { get; set; }
        public int ConversationState { get; set; }
    }
}
