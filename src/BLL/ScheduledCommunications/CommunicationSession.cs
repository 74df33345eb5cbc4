/*
 * Holds one communication session as plain settable properties, tying a lead and an appointment
 * (with its start time) to an account, addresses and int codes for type and ConversationState.
 * ScheduledCommunicationsDal returns it from its CommunicationSession lookups, while writes use a
 * separate CommunicationSessionContainer.
 */
using System;

namespace PELVELIN.BLL.ScheduledCommunications
{
    public class CommunicationSession
    {
        #region Properties
        public long Id { get; set; }

        public long LeadId { get; set; }

        public long AppointmentId { get; set; }

        public long ActivityId { get; set; }

        public DateTime AppointmentStartTime { get; set; }

        public string AccountName { get; set; }

        public int AccountId { get; set; }

        public string To { get; set; }

        public string From { get; set; }

        public string LeadFullName { get; set; }

        public int CommunicationTypeId { get; set; }

        public int ConversationState { get; set; }

        public DateTime TimeStamp { get; set; }

        #endregion Properties
    }
}
