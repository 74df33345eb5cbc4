using System.Collections.Generic;
using PELVELIN.DAL;


namespace PELVELIN.BLL.AppointmentQueue
{
    public enum AppointmentPushItemStatus
    {
        /// <summary>
        /// Values 0 to 3 are non-error states; every value from 4 upward is an error, so code that
        /// tests for failure can rely on status being 4 or more while new errors are appended at
        /// the end.
        /// </summary>
        NotSent = 0,
        Sent = 1,
        ReadyToSend = 2,
        AccountPreferenceOff = 3,

        // ERROR IDs
        Error = 4,
        Error_InvalidLead = 5,
        Error_InvalidLeadId = 6, 
        Error_AuthenticationFailed = 7,
        Error_NotSupported = 8,
        Error_BadAppointmentData = 9,
        Error_BadDoctorId = 10,
        Error_BadLocationId = 11,
        Error_BadProcedureId = 12,
        Error_LeadHL7Id = 13,
        Error_BadAppointmentType = 14,
        Error_BadAppointmentStatus = 15, 
        Error_BadAccountId = 16,
        Error_EMRConfigurationIssues = 17,
        Error_EMRNotSupported = 18,
        Error_AccountStatus = 19,
        Error_SendError = 20,
        Error_LeadNotInEMR = 21,
        Error_General = 22
    }

    /// <summary>
    /// Data-access contract for the queue of appointments waiting to be pushed to an EMR.
    /// </summary>
    public interface IAppointmentQueueDal
    {
        /// <summary>
        /// Add a new appointment to the queue
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        long AppointmentQueueInsert(AppointmentPushItemContainer container);

        /// <summary>
        /// Update the status for a specific queue item
        /// </summary>
        /// <param name="queueId"></param>
        /// <param name="newStatusId"></param>
        /// <param name="requeueAttempts"></param>
        void AppointmentQueueUpdateStatus(long queueId, int newStatusId, int requeueAttempts);

        /// <summary>
        /// Update the status for a specific queue item
        /// </summary>
        /// <param name="queueId"></param>
        /// <param name="newStatusId"></param>
        void AppointmentQueueUpdateStatus(long queueId, int newStatusId);

        /// <summary>
        /// Check for active appointments to push and marks them as ready/about-to-be pushed
        /// </summary>
        void AppointmentQueuePrepareToSend(long leadQueueId, int accountId, long leadId);

        /// <summary>
        /// Looks for a pending push item for the account and lead queue entry.
        /// </summary>
        AppointmentPushItemContainer AppointmentQueueItem_CheckForPending(int accountId, long leadQueueId);

        /// <summary>
        /// Returns every queue item in ReadyToSend status, across all accounts.
        /// </summary>
        List<AppointmentPushItemContainer> AppointmentQueueItem_CheckForReadyToSend();

        /// <summary>
        /// Links queued items created before the lead existed to the lead id once it is known.
        /// </summary>
        void AppointmentQueueItemUpdateWithLeadId(int accountId, long leadId, long leadQueueId);
    }
}
