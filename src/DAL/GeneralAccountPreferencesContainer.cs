/*
 * Data holder for an account's general preferences: office hours, notification settings, mail
 * options, consent and resource flags, an EMR integrations password, and several areas that each
 * have a password-required flag and a password value.
 */
namespace PELVELIN.DAL
{
    public class GeneralAccountPreferencesContainer
    {
        public int PreferenceID { get; set; }
        public int AccountId { get; set; }
        /// <summary>
        /// Office and weekend hours are held as strings, so this class neither imposes nor checks
        /// any time format.
        /// </summary>
        public string OfficeSTtime { get; set; }
        public string OfficeEndTime { get; set; }
        public string AllowLateTime { get; set; }
        public string SaturdayFromTime { get; set; }
        public string SaturdayToTime { get; set; }
        public string SundayFromTime { get; set; }
        public string SundayToTime { get; set; }
        /// <summary>
        /// NotifyTime, NotifyTimeType and WeekType are plain ints with no range checked here.
        /// </summary>
        public int NotifyTime { get; set; }
        public int NotifyTimeType { get; set; }
        public int WeekType { get; set; }
        public bool NotifyEmail { get; set; }
        public bool NotifySMS { get; set; }
        public string MobileNo { get; set; }
        public bool SpanishMail { get; set; }
        public bool SendPostConsult { get; set; }
        public bool LeadPasswordRequired { get; set; }
        public string LeadPassword { get; set; }
        public bool SetupWizardPasswordRequired { get; set; }
        public string SetupWizardPassword { get; set; }
        public string NotifyMail { get; set; }
        public string SendMailSubject { get; set; }
        public string SendMailBcc { get; set; }
        public bool SurgeryMail { get; set; }
        public bool RescMgmt { get; set; }
        public bool RequireConsent { get; set; }
        public string EMRIntegrationsPassword { get; set; }
        /// <summary>
        /// CampaignAdded is an int here rather than a bool.
        /// </summary>
        public int CampaignAdded { get; set; }
        /// <summary>
        /// The lead export, staff location and patient comms settings each pair a required flag
        /// with a password string, and nothing here keeps a pair consistent.
        /// </summary>
        public bool LeadExportPasswordRequired { get; set; }
        public string LeadExportPassword { get; set; }
        public bool StaffLocationPasswordRequired { get; set; }
        public string StaffLocationPassword { get; set; }
        public bool PatientCommsPasswordRequired { get; set; }
        public string PatientCommsPassword { get; set; }
    }
}
