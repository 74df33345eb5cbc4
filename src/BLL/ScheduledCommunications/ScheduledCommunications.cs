using PELVELIN.DAL;
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.ScheduledCommunications
{
    /// <summary>
    /// Business object for one scheduled communication. The static members delegate to
    /// SiteProvider.ScheduledCommunications and map the returned containers into this type.
    /// </summary>
    public class ScheduledCommunications : ScheduledCommunicationsBase
    {
        //Default constructor
        public ScheduledCommunications()
        {
        }

        //Non-default constructor
        public ScheduledCommunications(int communicationId,
                                       Int64 activityHistoryId, Int64 leadId, int accountId,
                                       DateTime scheduledTime, int status, int communicationTypeId)
        {
            // Copies each argument onto the base properties unchanged. The int communicationId
            // widens into the Int64 CommunicationId property.
            this.CommunicationId = communicationId;
            this.ActivityHistoryId = activityHistoryId;
            this.LeadId = leadId;
            this.AccountId = accountId;
            this.ScheduledTime = scheduledTime;
            this.Status = status;
            this.CommunicationTypeId = communicationTypeId;
        }

        //Insert/Update Record
        public static Int32 CreateOrUpdate(ScheduledCommunicationsContainer model)
        {
            // Returns the provider's Int32 result unchanged. The meaning of that number, an id or
            // a status code, is set by the provider.
            return SiteProvider.ScheduledCommunications.CreateOrUpdate(model);
        }

        /// <summary>
        /// This function updates the status of the communication that has been sent, to 'Sent'
        /// </summary>
        /// <param name="commId">Communication Id</param> 
        /// <param name="newStatus">The new status of the communication</param>
        public static void UpdateStatus(int commId, int newStatus)
        {
            // Passes the status straight through. No check is made here that newStatus is a known
            // value.
            SiteProvider.ScheduledCommunications.UpdateStatus(commId, newStatus);
        }

        /// <summary>
        /// This function updates the status of the communication that has been sent, to 'Sent'
        /// </summary>
        /// <param name="commId">Communication Id</param> 
        /// <param name="newStatus">The new status of the communication</param>
        public static void UpdateStatus2(int commId, int newStatus)
        {
            // Forwards to the provider's separate UpdateStatus2 entry point with the same
            // arguments as UpdateStatus. The difference between the two lies in the provider.
            SiteProvider.ScheduledCommunications.UpdateStatus2(commId, newStatus);
        }

        /// <summary>
        /// This function updates the status of the communication to 'Canceled'. It will cancel any communication if it has
        /// not been sent.
        /// </summary>
        /// <param name="appointmentId">The Id of the appointment</param> 
        public static void AutoUpdate(Int64 appointmentId, bool isCanceled)
        {
            // The isCanceled flag is forwarded as given, so the provider decides what happens for
            // each value.
            SiteProvider.ScheduledCommunications.AutoUpdate(appointmentId, isCanceled);
        }

        /// <summary>
        /// Works on every communication tied to the appointment, not on a single communication id.
        /// </summary>
        public static void CancelAll(Int64 appointmentId)
        {
            SiteProvider.ScheduledCommunications.CancelAll(appointmentId);
        }

        /// <summary>
        /// The public name differs from the provider method it calls, InsertEmailFeedback. Keep
        /// this in mind when searching for callers.
        /// </summary>
        public static void InsertFeedbackEmail(ScheduledCommunicationsContainer container)
        {
            SiteProvider.ScheduledCommunications.InsertEmailFeedback(container);

        }

        /// <summary>
        /// Returns the provider's int result without interpreting it.
        /// </summary>
        public static int Insert(ScheduledCommunicationsContainer container)
        {
            return SiteProvider.ScheduledCommunications.Insert(container);
        }

        /// <summary>
        /// Returns the provider's int result without interpreting it.
        /// </summary>
        public static int Update(ScheduledCommunicationsContainer container)
        {
            return SiteProvider.ScheduledCommunications.Update(container);
        }

        public static int CancelCommunicationsByAppointmentId(Int64 activityId)
        {
            return (int)SiteProvider.ScheduledCommunications.AppointmentConfirmationJob_AppointmentCanceled(activityId);
        }

        /// <summary>
        /// Retrives a communication template given an account and communication type. If a custom template doesn't 
        /// exist it returned a default one. If account caching is true it will check the cache first.
        /// </summary>
        /// <param name="accountId">The account id</param>
        /// <param name="locationId">The location associated with the communication - used in the email template</param>
        /// <param name="communicationTypeId">The communication type</param>
        /// <returns></returns>
        public static string RetrieveCustomTemplateForCommunication(int accountId, int locationId, int communicationTypeId)
        {
            string defaultTemplate = string.Empty;
            // The cache key combines account, location and communication type. Example: account
            // 12, location 3, type 5 gives "SchedComms_CusTmplts_12_3_5". Any new input that
            // changes the template must be added to this key, or cached entries will be shared
            // wrongly.
            string key = string.Format("SchedComms_CusTmplts_{0}_{1}_{2}", accountId, locationId, communicationTypeId);

            // The cache is read only when account-level caching is enabled and the entry exists.
            // Otherwise the provider is queried. This switch comes from
            // ConfigManager.Settings.Account, not from the ScheduledCommunications settings that
            // CacheData uses.
            if (ConfigManager.Settings.Account.EnableCaching && Cache[key] != null)
            {
                // Cache entries under this key prefix are expected to hold strings. Any other type
                // stored here would make this cast throw.
                defaultTemplate = (string)Cache[key];
            }
            else
            {
                // The provider supplies the default template when no custom one exists, so callers
                // do not handle that fallback here.
                defaultTemplate = SiteProvider.ScheduledCommunications.RetrieveCustomTemplateForCommunication(accountId, locationId, communicationTypeId);
            }

            return defaultTemplate;
        }

        /// <summary>
        /// Ctreates a lead id record for a given send list. 
        /// </summary>
        /// <param name="leadId">Lead ID</param>
        /// <param name="typeId">Type</param>
        /// <font color="Red">DEPRECATED</font>
        public static void ConfirmationDaillySendList_AddLeadId(Int64 leadId, int typeId)
        {
            // Marked deprecated in its documentation. It is kept only as a pass-through to the
            // provider.
            SiteProvider.ScheduledCommunications.ConfirmationDaillySendList_AddLeadId(leadId, typeId);
        }

        /// <summary>
        /// DEPRECATED
        /// </summary>
        /// <font color="Red">DEPRECATED</font>
        public static void ConfirmationDaillySendList_Reset()
        {
            // Marked deprecated in its documentation. It is kept only as a pass-through to the
            // provider.
            SiteProvider.ScheduledCommunications.ConfirmationDaillySendList_Reset();
        }

        /// <summary>
        /// DEPRECATED
        /// </summary>
        /// <param name="leadId">Lead ID</param>
        /// <param name="typeId">Type</param>
        /// <returns></returns>
        /// <font color="Red">DEPRECATED</font>
        public static bool ConfirmationDaillySendList_HasLeadReceived(Int64 leadId, int typeId)
        {
            // Marked deprecated in its documentation. The result comes straight from the provider.
            return SiteProvider.ScheduledCommunications.ConfirmationDaillySendList_HasLeadReceived(leadId, typeId);
        }

        public static int RescheduleCommunicationsByAppointmentId(Int64 activityId, DateTime communicationTimeStamp)
        {
            return SiteProvider.ScheduledCommunications.RescheduleCommunicationsByAppointmentId(activityId, communicationTimeStamp);
        }

        /// <summary>
        /// This function gets the ScheduledCommunication Entity by the communication Id.
        /// </summary>
        /// <param name="communicationId">Communication Id</param>
        /// <returns>A ScheduledCommunication if found or null</returns>
        public static ScheduledCommunications RetrieveByCommunicationId(int accountId, int communicationId)
        {
            // Returns null when the provider finds no record, because the mapper passes null
            // through.
            return GetScheduledCommunicationsFromContainer(SiteProvider.ScheduledCommunications.RetrieveByCommunicationId(accountId, communicationId));
        }

        /// <summary>
        /// Retrieves a list of ScheduledCommunications by AppointmentId
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <param name="appointmentId">Communicaiton Appointment Id</param>
        /// <returns></returns>
        public static List<ScheduledCommunications> RetrieveByAppointmentId(int accountId, Int64 appointmentId)
        {
            // The provider's list must not be null, because the mapper enumerates it with foreach.
            return GetScheduledCommunicationsCollectionFromContainerCollection(SiteProvider.ScheduledCommunications.RetrieveByAppointmentId(accountId, appointmentId));
        }


        /// <summary>
        /// Add/Updates the communication job for the given appointment.
        /// </summary>
        /// <param name="appointmentId">Appointment Id</param>
        /// <param name="leadId">Lead Id</param>
        /// <param name="typeId">Type</param>
        /// <param name="timestamp">Start time of the appointment.</param>
        /// <returns></returns>
        public static Int64 AppointmentCommunicationJob_AddUpdate(int accountId, Int64 appointmentId, Int64 leadId, int typeId, DateTime timestamp, DateTime? originalStartTime)
        {
            // originalStartTime is nullable and forwarded as given. The returned Int64 is the job
            // id from the provider.
            return SiteProvider.ScheduledCommunications.AppointmentCommunicationJob_AddUpdate(accountId, appointmentId, leadId, typeId, timestamp, originalStartTime);
        }

        /// <summary>
        /// Retrieves a list of pending jobs, pending jobs is all jobs that haven't been canceled.
        /// </summary>
        /// <returns></returns>
        public static List<AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrievePending(int accountId)
        {
            // Pending means every job that has not been canceled, scoped to the given account. The
            // containers are returned unmapped.
            return SiteProvider.ScheduledCommunications.AppointmentCommunicationJob_RetrievePending(accountId);
        }

        /// <summary>
        /// Retrieves a list of jobs associated with a given appointment id.
        /// </summary>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        public static List<AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrieveByAppointment(Int64 appointmentId)
        {
            // Not scoped by account. The appointment id alone selects the jobs.
            return SiteProvider.ScheduledCommunications.AppointmentCommunicationJob_RetrieveByAppointment(appointmentId);
        }

        /// <summary>
        /// Updates the job status to a new status, if the jobId is equal to 0 it will do nothing because this is a null connection.
        /// </summary>
        /// <param name="jobId">Job Id</param>
        /// <param name="newStatus">New Status Id</param>
        /// <returns>0 if the job update had problems, the job id otherwise</returns>
        public static Int64 AppointmentCommunicationJob_UpdateStatus(Int64 jobId, int newStatus)
        {
            // Per the documentation, a jobId of 0 is a no-op, and a return of 0 signals a failed
            // update.
            return SiteProvider.ScheduledCommunications.AppointmentCommunicationJob_UpdateStatus(jobId, newStatus);
        }

        /// <summary>
        /// Updates the status of all the jobs associated with a given appointment.
        /// Also used to cancel any patient reminder or patient confirmation job.
        /// </summary>
        /// <param name="appointmentId">appointment id</param>
        /// <param name="typeId">type of job record</param>
        public static void AppointmentCommunicationJob_DeleteJobs(Int64 appointmentId, int typeId)
        {
            // Despite the name, the documentation describes this as a status update on the
            // appointment's jobs of the given type, used to cancel reminder and confirmation jobs.
            SiteProvider.ScheduledCommunications.AppointmentCommunicationJob_DeleteJobs(appointmentId, typeId);
        }

        //Appointment Confirmation Communication
        /// <summary>
        /// Adds/Updates a Appointment Confirmation job
        /// </summary>
        /// <param name="commId"></param>
        /// <param name="accountId"></param>
        /// <param name="appointmentId"></param>
        /// <param name="leadId"></param>
        /// <param name="typeId"></param>
        /// <param name="timestamp"></param>
        /// <returns>A number representing the id of the job</returns>
        public static Int64 AppointmentConfirmationJob_AddUpdate(Int64 commId, int accountId, Int64 appointmentId, Int64 leadId, int typeId, DateTime timestamp)
        {
            // Returns the id of the confirmation job that was created or updated, as reported by
            // the provider.
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationJob_AddUpdate(commId, accountId, appointmentId, leadId, typeId, timestamp);
        }

        /// <summary>
        /// Retrieves a list of jobs that are pending to be confirmed by the lead, pending is: sent but not confirmed/declined or
        /// not retried more than the preset amount of times.
        /// </summary>
        /// <returns></returns>
        public static List<AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrievePending()
        {
            // Takes no account filter. It returns pending confirmations across all accounts.
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationJob_RetrievePending();
        }

        /// <summary>
        /// Retrieves confirmation jobs by Appointment Id
        /// </summary>
        /// <param name="accountId">account id</param>
        /// <param name="appointmentId">appointment id</param>
        /// <returns></returns>
        public static List<AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrieveByAppointmentId(int accountId, Int64 appointmentId)
        {
            // Containers are returned as-is, without mapping to a business type.
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationJob_RetrieveByAppointmentId(accountId, appointmentId);
        }

        /// <summary>
        /// Modifies the job's status to a new one.
        /// </summary>
        /// <param name="jobId">job id</param>
        /// <param name="newStatus">new status id</param>
        /// <returns></returns>
        public static Int64 AppointmentConfirmationJob_UpdateStatus(Int64 jobId, int newStatus)
        {
            // Returns the provider's Int64 result for the updated job.
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationJob_UpdateStatus(jobId, newStatus);
        }

        /// <summary>
        /// Applies to the confirmation jobs of one appointment, filtered by type.
        /// </summary>
        public static Int64 AppointmentConfirmationJob_UpdateStatusByAppointmentId(Int64 appointmentId, int typeId, int newStatus)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationJob_UpdateStatusByAppointmentId(appointmentId, typeId, newStatus);
        }

        /// <summary>
        /// Selects by lead rather than by appointment. The timestamp is passed to the provider
        /// alongside the filter.
        /// </summary>
        public static Int64 AppointmentConfirmationJob_UpdateStatusByLeadId(Int64 leadId, int typeId, int newStatus, DateTime timestamp)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationJob_UpdateStatusByLeadId(leadId, typeId, newStatus, timestamp);
        }

        /// <summary>
        /// The provider decides which confirmation jobs change when the appointment is canceled.
        /// </summary>
        public static Int64 AppointmentConfirmationJob_AppointmentCanceled(Int64 appointmentId)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationJob_AppointmentCanceled(appointmentId);
        }

        /// <summary>
        /// Creates an SMS session lookup record. The int result comes from the provider.
        /// </summary>
        public static int AppointmentConfirmationSession_Create(SmsSessionLookupContainer log)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationSession_Create(log);
        }

        /// <summary>
        /// Works across the whole account. The bool result is the provider's success flag.
        /// </summary>
        public static bool AppointmentConfirmation_DeleteActiveConfirmations(int accountId)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmation_DeleteActiveConfirmations(accountId);
        }

        /// <summary>
        /// Records one SMS confirmation log entry.
        /// </summary>
        public static int AppointmentConfirmationLog_Create(SmsCommunicationLogContainer log)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationLog_Create(log);
        }

        /// <summary>
        /// The start and end bounds are forwarded. Whether they are inclusive is decided by the
        /// provider.
        /// </summary>
        public static List<SmsCommunicationLogContainer> AppointmentConfirmationLogRetrieve(int accountId, DateTime start, DateTime end)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationLogRetrieve(accountId, start, end);
        }

        /// <summary>
        /// Returns the account's SMS confirmation logs for a single lead.
        /// </summary>
        public static List<SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByLeadId(int accountId, Int64 leadId)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationLogsRetrieveByLeadId(accountId, leadId);
        }

        public static List<SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByAppointmentId(int accountId, Int64 appointmentId)
        {
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationLogsRetrieveByAppointmentId(accountId, appointmentId);
        }

        /// <summary>
        /// Checks for any automated communication account reset jobs and returns a list of the account ids.
        /// </summary>
        /// <returns></returns>
        public static List<int> AutomatedCommunicationsReset_RetrieveActiveJobs()
        {
            // Returns the account ids that have an active reset job. Each id can then be passed to
            // AutomatedCommunicationsReset_DoReset.
            return SiteProvider.ScheduledCommunications.AutomatedCommunicationsReset_RetrieveActiveJobs();
        }

        /// <summary> 
        /// Merges and deletes all the communication records associated to a give AccountId. It does it per account so it can be deleted in a subproceess of automated communication reset and can be called independently.
        /// An example of this is when automated communications are turned off.
        /// </summary>
        /// <param name="accountId">account id</param>
        /// <returns>true if the communications were deleted, false if there was an error</returns>
        public static bool AutomatedCommunicationsReset_DoReset(int accountId)
        {
            // Runs once per account, so one account's reset can run apart from the batch. The
            // result is false when the provider reports an error.
            return SiteProvider.ScheduledCommunications.AutomatedCommunicationsReset_DoReset(accountId);
        }

        /// <summary>
        /// Creates a New Automated Communication Account Reset Job. Returns true if the job was created, otherwise returns false.
        /// </summary>
        /// <param name="accountId">account id</param>
        /// <returns>
        /// True if the job was created, otherwise returns false.
        /// </returns>
        public static bool AutomatedCommunicationsReset_InsertJob(int accountId)
        {
            // The result is true only when the provider created the job.
            return SiteProvider.ScheduledCommunications.AutomatedCommunicationsReset_InsertJob(accountId);
        }

        /// <summary>
        /// Updates the status of a given account confirmation reset job.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="statusId"></param>
        /// <returns></returns>
        public static bool AutomatedCommunicationsReset_UpdateStatus(int accountId, int statusId)
        {
            // The accountId identifies the reset job, so this method assumes one job per account.
            return SiteProvider.ScheduledCommunications.AutomatedCommunicationsReset_UpdateStatus(accountId, statusId);
        }

        public static List<AppointmentConfirmationResetJobContainer> AppointmentConfirmationResetJob_RetrieveActive()
        {
            // Returns the active confirmation reset jobs from the provider as containers.
            return SiteProvider.ScheduledCommunications.AppointmentConfirmationResetJob_RetrieveActive();
        }

        public static void AppointmentConfirmationResetJob_UpdateStatus(AppointmentConfirmationResetJobContainer job)
        {
            // The whole job container is forwarded, so the provider reads the id and status from
            // it.
            SiteProvider.ScheduledCommunications.AppointmentConfirmationResetJob_UpdateStatus(job);
        }

        public static void AppointmentConfirmationResetJob_MarkCompleted(AppointmentConfirmationResetJobContainer job)
        {
            // Marks the given reset job as completed through the provider.
            SiteProvider.ScheduledCommunications.AppointmentConfirmationResetJob_MarkCompleted(job);
        }

        public static void AppointmentConfirmationResetJob_Create(AppointmentConfirmationResetJobContainer job)
        {
            // Creates a confirmation reset job from the given container.
            SiteProvider.ScheduledCommunications.AppointmentConfirmationResetJob_Create(job);
        }

        public static List<AppointmentConfirmationAccountSettingsContainer> RetrieveAppointmentCommunicationSettings(int accountId)
        {
            // Returns a list, so an account can have more than one settings row.
            return SiteProvider.ScheduledCommunications.RetrieveAppointmentCommunicationSettings(accountId);
        }

        /// <summary>
        /// This function deletes the confirmations and their respective jobs for a given account.
        /// </summary>
        /// <param name="accountId">account id</param>
        public static void AppointmentConfirmationResetJob_ResetConfirmations(int accountId)
        {
            // Removes both the confirmations and their jobs for the account.
            SiteProvider.ScheduledCommunications.AppointmentConfirmationResetJob_ResetConfirmations(accountId);
        }

        public static Int64 CommunicationSessionAddUpdate(CommunicationSessionContainer container)
        {
            // Returns the session id as an Int64.
            return SiteProvider.ScheduledCommunications.CommunicationSessionAddUpdate(container);
        }

        public static List<CommunicationSession> CommunicationSessionsByAccountId(int accountId, DateTime start, DateTime end)
        {
            // The date range is forwarded and the results are mapped. A null list from the
            // provider would make the mapper throw.
            return GetCommunicationSessionCollectionFromContainerCollection(SiteProvider.ScheduledCommunications.CommunicationSessionsByAccountId(accountId, start, end));
        }

        public static CommunicationSession CommunicationSessionByDetails(int accountId, Int64 appointmentId, string leadContactDetails)
        {
            return GetCommunicationSessionFromContainer(SiteProvider.ScheduledCommunications.CommunicationSessionByDetails(accountId, appointmentId, leadContactDetails));
        }

        public static CommunicationSession CommunicationSessionById(Int64 id)
        {
            // Returns null when no session has this id.
            return GetCommunicationSessionFromContainer(SiteProvider.ScheduledCommunications.CommunicationSessionById(id));
        }

        public static Int64 CommunicationLogAddUpdate(CommunicationLogContainer container)
        {
            // Returns the log id as an Int64.
            return SiteProvider.ScheduledCommunications.CommunicationLogAddUpdate(container);
        }

        public static List<CommunicationLog> CommunicationLogByCommunicationId(int accountId, Int64 communicationId)
        {
            // Returns the logs for one communication within the account, mapped to
            // CommunicationLog.
            return GetCommunicationLogCollectionFromContainerCollection(SiteProvider.ScheduledCommunications.CommunicationLogByCommunicationId(accountId, communicationId));
        }

        public static List<CommunicationLog> CommunicationLogByAppointmentId(Int64 appointmentId)
        {
            // Not scoped by account. The appointment id alone selects the logs.
            return GetCommunicationLogCollectionFromContainerCollection(SiteProvider.ScheduledCommunications.CommunicationLogByAppointmentId(appointmentId));
        }

        public static List<CommunicationLog> CommunicationLogByLeadId(int accountId, Int64 leadId)
        {
            // Returns every log for the lead within the account.
            return GetCommunicationLogCollectionFromContainerCollection(SiteProvider.ScheduledCommunications.CommunicationLogByLeadId(accountId, leadId));
        }

        public static CommunicationLog CommunicationLogById(Int64 id)
        {
            // Returns null when no log has this id.
            return GetCommunicationLogFromContainer(SiteProvider.ScheduledCommunications.CommunicationLogById(id));
        }


        //helper functions
        public static ScheduledCommunications GetScheduledCommunicationsFromContainer(ScheduledCommunicationsContainer container)
        {
            // A missing record maps to null instead of throwing, so callers must check for null.
            if (container == null)
            {
                return null;
            }

            // This mapper passes the container fields positionally to the constructor. The
            // argument order must match the constructor's parameter order.
            ScheduledCommunications communication = new ScheduledCommunications(container.CommunicationId, container.ActivityHistoryId, container.LeadId, container.AccountId,
                container.ScheduledTime, container.Status, container.CommunicationTypeId);

            return communication;
        }

        public static List<ScheduledCommunications> GetScheduledCommunicationsCollectionFromContainerCollection(List<ScheduledCommunicationsContainer> recordSet)
        {
            List<ScheduledCommunications> communicationList = new List<ScheduledCommunications>();

            // A null entry in the list becomes a null element in the result rather than being
            // skipped. The list itself must not be null.
            foreach (ScheduledCommunicationsContainer container in recordSet)
            {
                communicationList.Add(GetScheduledCommunicationsFromContainer(container));
            }

            return communicationList;
        }

        public static List<CommunicationSession> GetCommunicationSessionCollectionFromContainerCollection(List<CommunicationSessionContainer> recordSet)
        {
            List<CommunicationSession> list = new List<CommunicationSession>();

            // A null entry in the list becomes a null element in the result. The list itself must
            // not be null.
            foreach (CommunicationSessionContainer container in recordSet)
            {
                list.Add(GetCommunicationSessionFromContainer(container));
            }

            return list;
        }

        public static CommunicationSession GetCommunicationSessionFromContainer(CommunicationSessionContainer container)
        {
            // A missing record maps to null, so callers must check for null.
            if (container == null)
            {
                return null;
            }

            var session = new CommunicationSession()
            {
                Id = container.Id,
                LeadId = container.LeadId,
                AppointmentId = container.AppointmentId,
                AccountId = container.AccountId,
                AccountName = container.AccountName,
                ActivityId = container.ActivityId,
                AppointmentStartTime = container.AppointmentStartTime,
                LeadFullName = container.LeadFullName,
                To = container.To,
                From = container.From,
                CommunicationTypeId = container.CommunicationTypeId,
                ConversationState = container.ConversationState,
                TimeStamp = container.TimeStamp
            };

            return session;
        }

        public static List<CommunicationLog> GetCommunicationLogCollectionFromContainerCollection(List<CommunicationLogContainer> recordSet)
        {
            List<CommunicationLog> list = new List<CommunicationLog>();

            // A null entry in the list becomes a null element in the result. The list itself must
            // not be null.
            foreach (CommunicationLogContainer container in recordSet)
            {
                list.Add(GetCommunicationLogFromContainer(container));
            }

            return list;
        }

        public static CommunicationLog GetCommunicationLogFromContainer(CommunicationLogContainer container)
        {
            // A missing record maps to null, so callers must check for null.
            if (container == null)
            {
                return null;
            }

            var log = new CommunicationLog()
            {
                Id = container.Id,
                LeadId = container.LeadId,
                AccountId = container.AccountId,
                AccountName = container.AccountName,
                ActivityId = container.ActivityId,
                From = container.From,
                To = container.To,
                LeadFullName = container.LeadFullName,
                SentToLead = container.SentToLead,
                Message = container.Message,
                TimeStamp = container.TimeStamp
            };

            return log;
        }
    }
}
