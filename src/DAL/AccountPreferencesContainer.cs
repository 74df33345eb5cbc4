/*
 * Data holder for an account's messaging and campaign preferences. It has on/off flags per
 * appointment event and channel, campaign check settings, permissions for sending after hours or
 * on weekends per channel, EMR and editor settings, and a time zone difference.
 */
namespace PELVELIN.DAL
{
    public class AccountPreferencesContainer
    {
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string FromPhone { get; set; }
        public bool EmailCampaigns { get; set; }
        public bool Emails_AlwaysIncludeOptOutLink { get; set; }
        public bool AlwaysCreateLead { get; set; }
        public bool AlwaysOverwriteData { get; set; }
        /// <summary>
        /// Appointment flags come in Email/Sms pairs, one pair per event (confirmation, reminder,
        /// reschedule, schedule, cancel), and each flag can be set independently of its pair;
        /// feedback has only an email flag.
        /// </summary>
        public bool AppointmentConfirmationEmail { get; set; }
        public bool AppointmentConfirmationSms { get; set; }
        public bool AppointmentReminderEmail { get; set; }
        public bool AppointmentReminderSms { get; set; }
        public bool AppointmentRescheduleEmail { get; set; }
        public bool AppointmentRescheduleSms { get; set; }
        public bool AppointmentScheduleEmail { get; set; }
        public bool AppointmentScheduleSms { get; set; }
        public bool AppointmentCancelEmail { get; set; }
        public bool AppointmentCancelSms { get; set; }
        public bool AppointmentFeedbackEmail { get; set; }
        public bool VerifyRecipientOfTexts { get; set; }
        /// <summary>
        /// The new-lead and new-appointment checks are ints, not bools, and the *_HourInterval
        /// fields are separate ints; this class puts no range on either.
        /// </summary>
        public int Campaign_EMR_NewLeadCheck { get; set; }
        public int Campaign_NewApptCheck { get; set; }
        public int Campaign_Twilio_NewLeadCheck { get; set; }
        public int Campaign_WebApi_NewLeadCheck { get; set; }
        public int Campaign_Manual_NewLeadCheck { get; set; }
        public int Campaign_EMR_UpdateLeadCheck_HourInterval { get; set; }
        public int Campaign_WebApi_UpdateLeadCheck_HourInterval { get; set; }
        public int Campaign_Manual_UpdateLeadCheck_HourInterval { get; set; }
        public int Campaign_ApptUpdate_HourInterval { get; set; }
        /// <summary>
        /// There is one after-hours flag and one weekends flag for each of email, text and voice,
        /// six independent bools in all.
        /// </summary>
        public bool Campaign_OkayToEmailAfterHours { get; set; }
        public bool Campaign_OkayToEmailWeekends { get; set; }
        public bool Campaign_OkayToTextAfterHours { get; set; }
        public bool Campaign_OkayToTextWeekends { get; set; }
        public bool Campaign_OkayToVoiceAfterHours { get; set; }
        public bool Campaign_OkayToVoiceWeekends { get; set; }
        public int EMRType { get; set; }
        public bool IsMi7Integrated { get; set; }
        public bool EdmEditorEnabled { get; set; }
        /// <summary>
        /// EdmEditorUserName and EdmEditorMagicWord are plain strings held next to the
        /// EdmEditorEnabled flag.
        /// </summary>
        public string EdmEditorUserName { get; set; }
        public string EdmEditorMagicWord { get; set; }
        public bool SendAppointmentNotificationForSurgeries { get; set; }
        public bool SendAppointmentReschedulesForSurgeries { get; set; }
        public bool SendAppointmentCancelationsForSurgeries { get; set; }
        public bool SendAppointmentConfirmationsForSurgeries { get; set; }
        public bool AppointmentConfirmation_IncludeRescheduleOption { get; set; }
        /// <summary>
        /// Held as a double, so fractional differences can be stored.
        /// </summary>
        public double TimeZoneDiff { get; set; }
        public bool AutoDialer { get; set; }
        public bool OnlineScheduling { get; set; }
    }
}
