/*
 * Data holder for an account's preference screen: weekday and weekend office hours, notification
 * timing and channels, mail options, surgery appointment notification flags, and several password
 * settings.
 */
namespace PELVELIN.DAL
{
    using System;

    public class AccountPreferenceScreenContainer
    {
        public int PreferenceId { get; set; }
        public int AccountId { get; set; }
        /// <summary>
        /// The hours are DateTime values; when unset, each one stays at DateTime.MinValue.
        /// </summary>
        public DateTime OpenTime { get; set; }
        public DateTime CloseTime { get; set; }
        public DateTime AllowLateTime { get; set; }
        public DateTime SaturdayOpenTime { get; set; }
        public DateTime SaturdayCloseTime { get; set; }
        public DateTime SundayOpenTime { get; set; }
        public DateTime SundayCloseTime { get; set; }
        /// <summary>
        /// NotifyTime is a plain int read together with NotifyTImeType; this class gives no unit
        /// and checks no range.
        /// </summary>
        public int NotifyTime { get; set; }
        public int NotifyTImeType { get; set; }
        public bool IsNotifyEmail { get; set; }
        public bool IsNotfiySMS { get; set; }
        public string MobileNo { get; set; }
        public string MobileCarrier { get; set; }
        public int WeekType { get; set; }
        public bool IsSpanishMail { get; set; }
        public bool IsSendPostConsultSurvey { get; set; }
        public bool HL7EmailNotifications { get; set; }
        public bool HL7SMSNotifications { get; set; }
        public bool IsCampaignAdded { get; set; }
        public bool IsPasswordRequired { get; set; }
        /// <summary>
        /// Each password string sits next to a bool flag of its own, and nothing in this class
        /// links the two.
        /// </summary>
        public string LeadPassword { get; set; }
        public bool IsPasswordSetupWizard { get; set; }
        public string SetupWizardPassword { get; set; }
        public string NotifyEmail { get; set; }
        public string SendMailSubject { get; set; }
        public string SendMailBcc { get; set; }
        public bool IsSurgeryEmail { get; set; }
        public bool IsMi7Integrated { get; set; }
        public bool SendAppointmentNotificationsForSurgeries { get; set; }
        public bool SendAppointmentReschedulesForSurgeries { get; set; }
        public bool SendAppointmentCancelationsForSurgeries { get; set; }
        public bool IsRescMgmt { get; set; }
        public bool ConsentRequired { get; set; }
        public string EMRIntegrationsPassword { get; set; }
        public bool PrefUserConversionReport { get; set; }
    }
}
