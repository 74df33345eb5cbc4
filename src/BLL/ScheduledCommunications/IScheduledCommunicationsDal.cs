/*
 * Declares the data-access contract for scheduled communications around appointments. It covers
 * communication records, per-location custom templates, a daily confirmation send list,
 * confirmation reset jobs, appointment communication and confirmation job queues, SMS session and
 * log records, automated communication resets, and communication sessions and logs. Most job
 * groups follow the same shape: add or update, retrieve pending, then update status. Statuses and
 * type ids are passed as plain ints rather than enum types. The enums that follow list the type
 * and status codes for communications, jobs and conversations.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.ScheduledCommunications
{
    public interface IScheduledCommunicationsDal
    {
        /// <summary>
        /// Sits beside separate Insert and Update methods that take the same container type, so
        /// callers can use either the combined path or the explicit one.
        /// </summary>
        int CreateOrUpdate(DAL.ScheduledCommunicationsContainer model);
        /// <summary>
        /// UpdateStatus and UpdateStatus2 share an identical (commId, newStatus) signature, so only
        /// the name tells them apart at the call site.
        /// </summary>
        void UpdateStatus(int commId, int newStatus);
        void UpdateStatus2(int commId, int newStatus);

        int Insert(DAL.ScheduledCommunicationsContainer container);
        int Update(DAL.ScheduledCommunicationsContainer container);
        ScheduledCommunications RetrieveByCommunicationId(int accountId, int communicationId);
        List<ScheduledCommunications> RetrieveByAppointmentId(int accountId, long appointmentId);
        void AutoUpdate(long appointmentId, bool isCanceled);
        void CancelAll(long appointmentId);
        void InsertFeedbackEmail(DAL.ScheduledCommunicationsContainer container);


        /// <summary>
        /// Returns the template as a string for one account, location and communication type;
        /// communicationTypeId is an int, not a CommunicationTypes value.
        /// </summary>
        string RetrieveCustomTemplateForCommunication(int accountId, int locationId, int communicationTypeId);



        /// <summary>
        /// AddLeadId records a lead and type pair on the daily list, and HasLeadReceived checks for
        /// such a pair. Reset takes no arguments, so it cannot be scoped to an account or lead.
        /// </summary>
        void ConfirmationDaillySendList_AddLeadId(long leadId, int typeId);
        bool ConfirmationDaillySendList_HasLeadReceived(long leadId, int typeId);
        void ConfirmationDaillySendList_Reset();



        /// <summary>
        /// Active reset jobs are read as containers and then passed back, as the same container
        /// type, to UpdateStatus or MarkCompleted.
        /// </summary>
        List<DAL.AppointmentConfirmationResetJobContainer> AppointmentConfirmationResetJob_RetrieveActive();
        void AppointmentConfirmationResetJob_UpdateStatus(DAL.AppointmentConfirmationResetJobContainer job);
        void AppointmentConfirmationResetJob_MarkCompleted(DAL.AppointmentConfirmationResetJobContainer job);
        void AppointmentConfirmationResetJob_Create(DAL.AppointmentConfirmationResetJobContainer job);

        List<DAL.AppointmentConfirmationAccountSettingsContainer> RetrieveAppointmentCommunicationSettings(int accountId);
        void AppointmentConfirmationResetJob_ResetConfirmations(int accountId);



        /// <summary>
        /// Adds or updates a job for an account, appointment, lead and type, returning a long.
        /// originalStartTime is nullable and may be left null.
        /// </summary>
        long AppointmentCommunicationJob_AddUpdate(int accountId, long appointmentId, long leadId, int typeId, DateTime timestamp, Nullable<DateTime> originalStartTime);
        List<DAL.AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrievePending(int accountId);
        List<DAL.AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrieveByAppointment(long appointmentId);
        /// <summary>
        /// Returns a long rather than a bool, as do the confirmation job status updates below.
        /// </summary>
        long AppointmentCommunicationJob_UpdateStatus(long jobId, int newStatus);
        void AppointmentCommunicationJob_DeleteJobs(long appointmentId, int typeId);


        long AppointmentConfirmationJob_AddUpdate(long commId, int accountId, long appointmentId, long leadId, int typeId, DateTime timestamp);
        /// <summary>
        /// Unlike the communication job retrieval, which takes an accountId, pending confirmation
        /// jobs are fetched with no account argument.
        /// </summary>
        List<DAL.AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrievePending();
        List<DAL.AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrieveByAppointmentId(int accountId, long appointmentId);
        long AppointmentConfirmationJob_UpdateStatus(long jobId, int newStatus);
        /// <summary>
        /// A status can be changed by job id, by appointment and type, or by lead and type with a
        /// timestamp.
        /// </summary>
        long AppointmentConfirmationJob_UpdateStatusByAppointmentId(long appointmentId, int typeId, int newStatus);
        long AppointmentConfirmationJob_UpdateStatusByLeadId(long leadId, int typeId, int newStatus, DateTime timestamp);
        long AppointmentConfirmationJob_AppointmentCanceled(long appointmentId);

        int AppointmentConfirmationSession_Create(DAL.SmsSessionLookupContainer log);

        /// <summary>
        /// Takes only an accountId, so the account is the only scope it receives.
        /// </summary>
        bool AppointmentConfirmation_DeleteActiveConfirmations(int accountId);

        int AppointmentConfirmationLog_Create(DAL.SmsCommunicationLogContainer log);
        List<DAL.SmsCommunicationLogContainer> AppointmentConfirmationLogRetrieve(int accountId, DateTime start, DateTime end);
        List<DAL.SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByLeadId(int accountId, long leadId);
        List<DAL.SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByAppointmentId(int accountId, long appointmentId);

        /// <summary>
        /// The reset group works on accounts only. RetrieveActiveJobs returns a list of ints, and
        /// InsertJob, DoReset and UpdateStatus each take one accountId and return a bool.
        /// </summary>
        List<int> AutomatedCommunicationsReset_RetrieveActiveJobs();
        bool AutomatedCommunicationsReset_InsertJob(int accountId);
        bool AutomatedCommunicationsReset_DoReset(int accountId);
        bool AutomatedCommunicationsReset_UpdateStatus(int accountId, int statusId);



        long CommunicationSessionAddUpdate(DAL.CommunicationSessionContainer container);
        List<CommunicationSession> CommunicationSessionsByAccountId(int accountId, DateTime start, DateTime end);
        /// <summary>
        /// Looks up a session from the account, the appointment and the lead's contact details,
        /// passed as a string.
        /// </summary>
        CommunicationSession CommunicationSessionByDetails(int accountId, long appointmentId, string leadContactDetails);
        CommunicationSession CommunicationSessionById(long id);

        long CommunicationLogAddUpdate(DAL.CommunicationLogContainer container);
        List<CommunicationLog> CommunicationLogByCommunicationId(int accountId, long communicationId);
        List<CommunicationLog> CommunicationLogByAppointmentId(long appointmentId);
        List<CommunicationLog> CommunicationLogByLeadId(int accountId, long leadId);
        CommunicationLog CommunicationLogById(long id);




    }

    /// <summary>
    /// Numbered 1 to 5, matching the non-zero AppointmentConfirmationTypes values one for one in
    /// order: text confirmation, text reminder, email confirmation, email reminder, feedback.
    /// </summary>
    public enum CommunicationTypes
    {
        SMSConfirmation = 1,
        SMSReminder     = 2,
        EmailConfirmation = 3,
        EmailReminder   = 4,
        EmailFeedback   = 5
    }

    public enum CommunicationJobType
    {
        Unknown                     = 0,
        AppointmentAcknowledgement  = 1,
        AppointmentRescheduled      = 2,
        AppointmentCanceled         = 3,
        AppointmentCompleted        = 4
    }

    public enum CommunicationJobStatus
    {
        Active = 0,
        Processed = 1,
        Held = 2,
        Error = 3
    }

    /// <summary>
    /// Values 1 to 12 have the same names and numbers as AppointmentConfirmationStatus 1 to 12.
    /// That enum also has Unknown at 0 and codes 13 to 22, which have no name here.
    /// </summary>
    public enum CommunicationStatus
    {
        Sent = 1,
        Complete = 2,
        Hold = 3,
        Active = 4,
        Rep_Send = 5,
        Rep_DoNot_Send = 6,
        Deleted = 7,
        Error = 8,
        Lead_Preferences = 9,
        Multiple_Appointments = 10,
        Canceled_Appointment = 11,
        Expired_Appointment = 12
    }

    /// <summary>
    /// Sent is 4 here but 2 in ConversationStatus_Reminder, so the two conversation enums cannot be
    /// compared by number.
    /// </summary>
    public enum ConversationStatus_Confirmation
    {
        Pending = 0,
        VerifyLeadSent = 1,
        LeadVerified = 2,
        LeadDidNotVerify = 3,
        Sent = 4,
        AppointmentConfirmed = 5,
        RequestReschedule = 6
    }

    public enum ConversationStatus_Reminder
    {
        Pending = 0,
        VerifyLead = 1,
        Sent = 2
    }

    public enum ConversationStatus_UserSent
    {
        Pending = 0,
        Sent = 1
    }

    public enum AppointmentCommunicationJobStatus
    {
        Pending = 0,
        Processed = 1
    }

    public enum AppointmentConfirmationStatus
    {
        Unknown = 0,
        Sent = 1,
        Complete = 2,
        Hold = 3,
        Active = 4,
        Rep_Send = 5,
        Rep_DoNot_Send = 6,
        Deleted = 7,
        Error = 8,
        Lead_Preferences = 9,
        Multiple_Appointments = 10,
        Canceled_Appointment = 11,
        Expired_Appointment = 12,
        Feedback_OFF = 13,
        AccountPrefs_DoNotSendForAppointmentType = 14,
        Admin_Deleted = 15,
        Testing = 16,
        Appointment_Data_Issue = 17,
        Lead_Data_Issue = 18,
        Account_Data_Issue = 19,
        SentFrom_Data_Issue = 20,
        AccountPrefs_OFF = 21,
        Lead_Requested_Reschedule = 22
    }

    public enum AppointmentConfirmationTypes
    {
        Unknown = 0,
        AppointmentConfirmation_Text        = 1,
        AppointmentReminder_Text            = 2,
        AppointmentConfirmation_Email       = 3,
        AppointmentReminder_Email           = 4,
        AppointmentFeedback                 = 5
    }

    /// <summary>
    /// Completed is 1 and InProgress is 2, so comparing values with less-than or greater-than does
    /// not follow the order of the names Pending, InProgress, Completed.
    /// </summary>
    public enum AppointmentConfirmationResetJobStatus
    {
        Pending = 0,
        Completed = 1,
        InProgress = 2,
        Error = 3,
        Canceled = 4
    }
}
