/*
 * Data holders that the scheduled-communications provider fills from database rows and takes as
 * input: scheduled sends, conversation sessions and their message logs, appointment communication
 * and confirmation jobs, SMS logs and lookups, reset jobs, and per-account confirmation settings.
 * Only ScheduledCommunicationsContainer has a constructor that takes values. The rest are filled
 * through object initializers, as the provider's row mappers do, so any member a mapper skips
 * keeps its default. The only computed member is SmsCommunicationLogContainer.MessageType, which
 * derives a label from TypeId.
 */
using System;

namespace PELVELIN.DAL
{
    /// <summary>
    /// A seven-value scheduled send. The provider's reader mapper builds it positionally and puts
    /// the AppointmentId column into ActivityHistoryId.
    /// </summary>
    public class ScheduledCommunicationsContainer
    {
        #region Properties
        /// <summary>
        /// Int32 and int are the same type, so the mixed spellings across these classes change
        /// nothing.
        /// </summary>
        public Int32 CommunicationId { get; set; }
        public long ActivityHistoryId { get; set; }
        public long LeadId { get; set; }
        public Int32 AccountId { get; set; }
        public DateTime ScheduledTime { get; set; }
        public Int32 Status { get; set; }
        public Int32 CommunicationTypeId { get; set; }
        #endregion

        #region Constructors
        public ScheduledCommunicationsContainer()
        {
        }

        public ScheduledCommunicationsContainer(Int32 communicationId, long activityHistoryId, long leadId, Int32 accountId, DateTime scheduledTime, Int32 status, Int32 communicationTypeId)
        {
            this.CommunicationId = communicationId;
            this.ActivityHistoryId = activityHistoryId;
            this.LeadId = leadId;
            this.AccountId = accountId;
            this.ScheduledTime = scheduledTime;
            this.Status = status;
            this.CommunicationTypeId = communicationTypeId;
        }
        #endregion
    }

    /// <summary>
    /// Has only a parameterless constructor, so it is filled through object initializers; unset
    /// members stay 0, null or DateTime.MinValue.
    /// </summary>
    public class CommunicationSessionContainer
    {
        #region Properties
        public long Id { get; set; }
        public long LeadId { get; set; }
        public long AppointmentId { get; set; }
        public long ActivityId { get; set; }
        public DateTime AppointmentStartTime { get; set; }
        public string AccountName { get; set; }
        public Int32 AccountId { get; set; }
        /// <summary>
        /// To and From are plain contact strings; the session mapper reads them from columns named
        /// To and From.
        /// </summary>
        public string To { get; set; }
        public string From { get; set; }
        public string LeadFullName { get; set; }
        public Int32 CommunicationTypeId { get; set; }
        /// <summary>
        /// Plain int read from ConversationStateId; no enum limits it, so any stored integer is
        /// accepted.
        /// </summary>
        public int ConversationState { get; set; }
        public DateTime TimeStamp { get; set; }
        #endregion

        #region Constructors
        public CommunicationSessionContainer()
        {
        }
        #endregion
    }

    public class CommunicationLogContainer
    {
        #region Properties
        public long Id { get; set; }
        public long LeadId { get; set; }
        public long ActivityId { get; set; }
        public Int32 AccountId { get; set; }
        public string To { get; set; }
        public string From { get; set; }
        public string LeadFullName { get; set; }
        public string AccountName { get; set; }
        public string Message { get; set; }
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// Read from the SentToLead column by the log mapper; a new object starts at false.
        /// </summary>
        public bool SentToLead { get; set; }
        #endregion

        #region Constructors
        public CommunicationLogContainer()
        {
        }
        #endregion
    }

    /// <summary>
    /// The provider's mapper for this type does not read OriginalStartTime, so loaded jobs hold
    /// DateTime.MinValue there.
    /// </summary>
    public class AppointmentCommunicationJobContainer
    {
        #region Properties
        public long Id { get; set; }
        public Int32 AccountId { get; set; }
        public long AppointmentId { get; set; }
        public long LeadId { get; set; }
        public Int32 TypeId { get; set; }
        public Int32 StatusId { get; set; }
        public DateTime TimeStamp { get; set; }
        public DateTime OriginalStartTime { get; set; }
        #endregion

        #region Constructors
        public AppointmentCommunicationJobContainer()
        {
        }
        #endregion
    }

    public class AppointmentConfirmationJobContainer
    {
        #region Properties
        public long Id { get; set; }
        public Int32 AccountId { get; set; }
        public long AppointmentId { get; set; }
        public long LeadId { get; set; }
        /// <summary>
        /// The rep, contact and opt-out members below, and StartTime, are not read by the
        /// provider's mapper for this type; loaded jobs get only ids, type, timestamp and status.
        /// </summary>
        public Int32 RepId { get; set; }
        public string RepFrom { get; set; }
        public Int32 TypeId { get; set; }
        public string EmailAddress { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public bool DoNotEmail { get; set; }
        public bool DoNotText { get; set; }
        public Int32 StatusId { get; set; }
        public DateTime TimeStamp { get; set; }
        public DateTime StartTime { get; set; }
        #endregion

        #region Constructors
        public AppointmentConfirmationJobContainer()
        {
        }
        #endregion
    }

    public class SmsCommunicationLogContainer
    {
        #region Properties
        public long Id { get; set; }
        public Int32 AccountId { get; set; }
        public long LeadId { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }

        public Int32 TypeId { get; set; }

        /// <summary>
        /// Computed from TypeId with no setter. Values 16 to 21 each map to their own label, and
        /// any other value falls back to the label for 16, including 0 on a fresh object. Example:
        /// TypeId 20 gives "Lead Text Response", while TypeId 22 gives "Appointment Text
        /// Confirmation".
        /// </summary>
        public string MessageType
        {
            get
            {
                switch (TypeId)
                {
                    case 16:
                        return "Appointment Text Confirmation";

                    case 17:
                        return "Lead Posted";

                    case 18:
                        return "Appointment Text Reminder";

                    case 19:
                        return "Appointment Reschedule";

                    case 20:
                        return "Lead Text Response";

                    case 21:
                        return "Appointment Voice Confirmation";

                    default:
                        return "Appointment Text Confirmation";
                }
            }
        }
        public String Status { get; set; }
        public String ToPhone { get; set; }
        public String FromPhone { get; set; }
        public String MessageBody { get; set; }
        /// <summary>
        /// A string, so ids from the outside system keep whatever format they have; the mapper
        /// reads it from ExtSystemID.
        /// </summary>
        public string ExternalId { get; set; }
        public DateTime TimeStamp { get; set; }
        #endregion

        #region Constructors
        public SmsCommunicationLogContainer()
        {
        }
        #endregion
    }

    /// <summary>
    /// No provider mapper reads this type from a data reader; AppointmentConfirmationSession_Create
    /// takes it as input.
    /// </summary>
    public class SmsSessionLookupContainer
    {
        #region Properties
        public Int32 Id { get; set; }
        public long LeadId { get; set; }
        public string ToPhone { get; set; }
        public long AppointmentId { get; set; }
        public long CommunicationActivityId { get; set; }
        public Int32 CommunicationActivityType { get; set; }
        public string MessageBody { get; set; }
        public DateTime TimeStamp { get; set; }
        #endregion

        #region Constructors
        public SmsSessionLookupContainer()
        {
        }
        #endregion
    }

    public class AppointmentConfirmationResetJobContainer
    {
        #region Properties
        public Int32 Id { get; set; }
        public Int32 AccountId { get; set; }
        public Int32 StatusId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ProcessedTimeStamp { get; set; }
        #endregion

        #region Constructors
        public AppointmentConfirmationResetJobContainer()
        {
        }
        #endregion
    }

    /// <summary>
    /// One settings row combines a generic preference (name, type id, type name and int value) with
    /// on/off switches for confirmations and reminders over email, text and voice, plus a default
    /// SMS phone number.
    /// </summary>
    public class AppointmentConfirmationAccountSettingsContainer
    {
        #region Properties
        public Int32 Id { get; set; }
        public Int32 AccountId { get; set; }
        public string PreferenceName { get; set; }
        public Int32 PreferenceTypeId { get; set; }
        public string PreferenceTypeName { get; set; }
        public Int32 PreferenceValue { get; set; }
        public bool ConfirmationEmailsON { get; set; }
        public bool ConfirmationTextsON { get; set; }
        public bool ConfirmationVoiceON { get; set; }
        public bool ReminderEmailsON { get; set; }
        public bool ReminderTextsON { get; set; }
        public bool ReminderVoiceON { get; set; }
        public string DefaultPhoneNumber { get; set; }
        #endregion

        #region Constructors
        public AppointmentConfirmationAccountSettingsContainer()
        {
        }
        #endregion
    }
}
