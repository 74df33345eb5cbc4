/*
 * Holds one account's EMR integration settings as plain properties: identity, which data kinds to
 * pull and when each was last pulled, revenue and lead-source options, online scheduling defaults,
 * cloud sign-in tokens and whether confirmations can go back to the EMR. Status is the one
 * computed member, derived from StatusId. Every other value is stored and returned exactly as set.
 */
using System;

namespace PELVELIN.DAL
{
    public class AccountHL7DetailsContainer
    {
        public int AccountId { get; set; }
        public string Name { get; set; }
        public int StatusId { get; set; }

        /// <summary>
        /// Read-only label derived from StatusId. A value of 0 gives "Live", and any other value,
        /// such as 3, gives an empty string, so non-zero statuses cannot be told apart through this
        /// property.
        /// </summary>
        public string Status
        {
            get
            {
                if (StatusId == 0)
                {
                    return "Live";
                }
                else
                    return string.Empty;
            }
            private set { }
        }

        public bool IsHL7Integrated { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRVersion { get; set; }
        public string ActivationCode { get; set; }

        /// <summary>
        /// Users, locations, lead sources and procedures each pair an id with a timestamp.
        /// Appointments and revenue keep only a timestamp. An unset timestamp reads as
        /// DateTime.MinValue.
        /// </summary>
        public int LastPulledUserId { get; set; }
        public DateTime LastPulledUserTimeStamp { get; set; }

        public int LastPulledLocationId { get; set; }
        public DateTime LastPulledLocationTimeStamp { get; set; }
        public int LastPulledLeadSourceId { get; set; }
        public DateTime LastPulledLeadSourceTimeStamp { get; set; }
        public int LastPulledProcedureId { get; set; }
        public DateTime LastPulledProcedureTimeStamp { get; set; }
        public DateTime LastPulledAppointmentTimeStamp { get; set; }
        public DateTime LastPulledRevenueTimeStamp { get; set; }

        /// <summary>
        /// Each pull flag is an independent boolean and is false on a new instance until a caller
        /// sets it.
        /// </summary>
        public bool PullRevenue { get; set; }
        public bool PullProcedures { get; set; }
        public bool PullUsers { get; set; }
        public bool PullLocations { get; set; }
        public bool PullLeadSources { get; set; }
        public bool PullLeadPreferences { get; set; }
        public bool Revenue_CreateNewLeads { get; set; }
        public bool Revenue_ProcessRefunds { get; set; }
        public bool Revenue_ProcessFutureAppointments { get; set; }
        public bool Revenue_DoNotMarkApptCompleted { get; set; }
        /// <summary>
        /// Plain int with no range check here, so zero or negative values are kept as given.
        /// </summary>
        public int Revenue_NumberOfDaysToPull { get; set; }
        public bool LeadSource_UpdateLeads { get; set; }
        public bool LeadSource_CreateNewSources { get; set; }

        public bool IsMi7Integrated { get; set; }

        public int OnlineSchedulingStatusId { get; set; }
        public int OnlineSchedulingDefaultDoctorId { get; set; }
        public int OnlineSchedulingDefaultLocationId { get; set; }
        public bool SendAppointmentNotificationForSurgeries { get; set; }
        public bool SendAppointmentReschedulesForSurgeries { get; set; }
        public bool SendAppointmentCancelationsForSurgeries { get; set; }

        /// <summary>
        /// CloudActivationStatusId and HL7StatusId are separate integers from StatusId and do not
        /// affect Status.
        /// </summary>
        public int CloudActivationStatusId { get; set; }
        public string AuthToken { get; set; }
        public string RefreshToken { get; set; }
        /// <summary>
        /// AuthTokenExpiration defaults to DateTime.MinValue when never assigned.
        /// </summary>
        public DateTime AuthTokenExpiration { get; set; }
        public int Interval_PullAppointments { get; set; }
        public int Internal_PullPatients { get; set; }

        public int HL7StatusId { get; set; }
        public string RemoteClientId { get; set; }
        public string CloudUserName { get; set; }
        public string CloudPassword { get; set; }

        public bool AbleToSendConfirmationToEMR { get; set; }
    }
}
