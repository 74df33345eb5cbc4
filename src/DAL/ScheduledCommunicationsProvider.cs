/*
 * Base class for the scheduled-communications data layer. It holds a lazily created singleton
 * whose concrete type is named in configuration, and it declares the operations each concrete
 * provider must implement. It also supplies protected virtual mappers that turn data-reader rows
 * into the containers from ScheduledCommunicationsContainer.cs. Each single-row mapper reads the
 * reader's current row by column name through helpers inherited from the base class. Each
 * collection mapper advances the reader with Read and collects one object per row. Subclasses run
 * their queries, hand the reader to these mappers and can override any of them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Concrete subclasses supply the storage access; this class keeps the singleton and the
    /// row-to-object mappers they share.
    /// </summary>
    public abstract class ScheduledCommunicationsProvider : DataAdapter
    {
        #region STATIC
        /// <summary>
        /// The cached provider; null until Instance is first read.
        /// </summary>
        private static ScheduledCommunicationsProvider instance;
        /// <summary>
        /// The first read builds the provider and caches it in the static field. Every later read
        /// returns that same object for as long as the field lives.
        /// </summary>
        public static ScheduledCommunicationsProvider Instance
        {
            get
            {
                // Only the first read enters this branch, so a changed ProviderType setting is not
                // read again while the cached instance exists.
                if (instance == null)
                {
                    // Resolves the configured type name. If it does not resolve, Type.GetType
                    // returns null and Activator.CreateInstance then throws ArgumentNullException.
                    Type t = Type.GetType(ConfigManager.Settings.ScheduledCommunications.ProviderType);
                    // Needs a public parameterless constructor. A type that does not derive from
                    // this class makes the cast throw InvalidCastException.
                    instance = (ScheduledCommunicationsProvider)Activator.CreateInstance(t);
                    return instance;
                }
                return instance;
            }
        }
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Runs for every subclass instance, including the one that Instance creates. It copies
        /// connection and cache settings into members inherited from the base class before any data
        /// call can use them.
        /// </summary>
        public ScheduledCommunicationsProvider()
        {
            ConnectionString = ConfigManager.Settings.ScheduledCommunications.ConnectionString;
            EnableCaching = ConfigManager.Settings.ScheduledCommunications.EnableCaching;
            CacheDuration = ConfigManager.Settings.ScheduledCommunications.CacheDuration;
        }
        #endregion

        #region ABSTRACT
        /// <summary>
        /// The contract for concrete providers; what each call returns and stores is decided by the
        /// implementation.
        /// </summary>
        public abstract int CreateOrUpdate(ScheduledCommunicationsContainer container);
        public abstract void UpdateStatus(int communicationId, int newStatus);
        public abstract void UpdateStatus2(int communicationId, int newStatus);
        /// <summary>
        /// AutoUpdate and CancelAll take only a long appointment id, while lookups such as
        /// RetrieveByCommunicationId and RetrieveByAppointmentId also take the int account id.
        /// </summary>
        public abstract void AutoUpdate(long appointmentId, bool isCanceled);
        public abstract void CancelAll(long appointmentId);
        public abstract void InsertEmailFeedback(ScheduledCommunicationsContainer container);
        public abstract int Insert(ScheduledCommunicationsContainer container);
        public abstract int Update(ScheduledCommunicationsContainer container);
        public abstract ScheduledCommunicationsContainer RetrieveByCommunicationId(int accountId, int communicationId);
        public abstract List<ScheduledCommunicationsContainer> RetrieveByAppointmentId(int accountId, long appointmentId);
        public abstract string RetrieveCustomTemplateForCommunication(int accountId, int locationId, int communicationTypeId);
        /// <summary>
        /// These three members share a lead id and type id pair as their key: one adds an entry,
        /// one checks for it, and a parameterless call resets the list.
        /// </summary>
        public abstract void ConfirmationDaillySendList_AddLeadId(long leadId, int typeId);
        public abstract bool ConfirmationDaillySendList_HasLeadReceived(long leadId, int typeId);
        public abstract void ConfirmationDaillySendList_Reset();
        /// <summary>
        /// originalStartTime is nullable, so a job can be added or updated without it.
        /// </summary>
        public abstract long AppointmentCommunicationJob_AddUpdate(int accountId, long appointmentId, long leadId, int typeId, DateTime timestamp, DateTime? originalStartTime);
        public abstract List<AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrievePending(int accountId);
        public abstract List<AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrieveByAppointment(long appointmentId);
        public abstract long AppointmentCommunicationJob_UpdateStatus(long jobId, int newStatus);
        public abstract void AppointmentCommunicationJob_DeleteJobs(long appointmentId, int typeId);
        public abstract long AppointmentConfirmationJob_AddUpdate(long commId, int accountId, long appointmentId, long leadId, int typeId, DateTime timestamp);
        public abstract List<AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrievePending();
        public abstract List<AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrieveByAppointmentId(int accountId, long appointmentId);
        public abstract long AppointmentConfirmationJob_UpdateStatus(long jobId, int newStatus);
        public abstract long AppointmentConfirmationJob_UpdateStatusByAppointmentId(long appointmentId, int typeId, int newStatus);
        /// <summary>
        /// Of the confirmation-job status updates, only this one also takes a timestamp.
        /// </summary>
        public abstract long AppointmentConfirmationJob_UpdateStatusByLeadId(long leadId, int typeId, int newStatus, DateTime timestamp);
        public abstract long AppointmentConfirmationJob_AppointmentCanceled(long appointmentId);
        public abstract int AppointmentConfirmationSession_Create(SmsSessionLookupContainer container);
        public abstract bool AppointmentConfirmation_DeleteActiveConfirmations(int accountId);
        public abstract int AppointmentConfirmationLog_Create(SmsCommunicationLogContainer container);
        public abstract List<SmsCommunicationLogContainer> AppointmentConfirmationLogRetrieve(int accountId, DateTime start, DateTime end);
        public abstract List<SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByLeadId(int accountId, long leadId);
        public abstract List<SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByAppointmentId(int accountId, long appointmentId);
        public abstract int RescheduleCommunicationsByAppointmentId(long appointmentId, DateTime communicationTimeStamp);
        public abstract bool AutomatedCommunicationsReset_InsertJob(int accountId);
        public abstract bool AutomatedCommunicationsReset_DoReset(int accountId);
        public abstract bool AutomatedCommunicationsReset_UpdateStatus(int accountId, int statusId);
        public abstract List<int> AutomatedCommunicationsReset_RetrieveActiveJobs();
        public abstract List<AppointmentConfirmationResetJobContainer> AppointmentConfirmationResetJob_RetrieveActive();
        public abstract void AppointmentConfirmationResetJob_UpdateStatus(AppointmentConfirmationResetJobContainer job);
        public abstract void AppointmentConfirmationResetJob_MarkCompleted(AppointmentConfirmationResetJobContainer job);
        public abstract void AppointmentConfirmationResetJob_Create(AppointmentConfirmationResetJobContainer job);
        public abstract List<AppointmentConfirmationAccountSettingsContainer> RetrieveAppointmentCommunicationSettings(int accountId);
        public abstract void AppointmentConfirmationResetJob_ResetConfirmations(int accountId);

        /// <summary>
        /// Session and log members use long ids, unlike the int communication ids of the
        /// scheduled-communication members above.
        /// </summary>
        public abstract long CommunicationSessionAddUpdate(CommunicationSessionContainer container);

        public abstract List<CommunicationSessionContainer> CommunicationSessionsByAccountId(int accountId, DateTime start, DateTime end);

        /// <summary>
        /// Two overloads: the second narrows the account and contact-details lookup with an
        /// appointment id.
        /// </summary>
        public abstract CommunicationSessionContainer CommunicationSessionByDetails(int accountId,
            string leadContactDetails);

        public abstract CommunicationSessionContainer CommunicationSessionByDetails(int accountId,
            long appointmentId, string leadContactDetails);

        public abstract CommunicationSessionContainer CommunicationSessionById(long id);

        public abstract long CommunicationLogAddUpdate(CommunicationLogContainer container);

        public abstract List<CommunicationLogContainer> CommunicationLogByCommunicationId(int accountId,
            long communicationId);

        public abstract List<CommunicationLogContainer> CommunicationLogByAppointmentId(long appointmentId);

        public abstract List<CommunicationLogContainer> CommunicationLogByLeadId(int accountId, long leadId);
        
        public abstract CommunicationLogContainer CommunicationLogById(long id);


        #endregion

        #region FUNCTIONS
        #region ScheduledCommunications

        /// <summary>
        /// Maps only the current row, so the caller must already have called Read. Values reach the
        /// constructor by position: ScheduledCommId becomes CommunicationId, the AppointmentId
        /// column becomes ActivityHistoryId, intAccountId becomes AccountId, DateTime becomes
        /// ScheduledTime and SchedCommTypeId becomes CommunicationTypeId.
        /// </summary>
        protected virtual ScheduledCommunicationsContainer GetScheduledCommunicationsContainerFromDataReader(IDataReader reader)
        {
            return new ScheduledCommunicationsContainer(
                GetInteger(reader, "ScheduledCommId"),
                GetLong(reader, "AppointmentId"),
                GetLong(reader, "LeadId"),
                GetInteger(reader, "intAccountId"),
                GetDateTime(reader, "DateTime"),
                GetInteger(reader, "StatusId"),
                GetInteger(reader, "SchedCommTypeId"));
        }

        /// <summary>
        /// Calls Read before each mapping and stops when it returns false, so an empty result gives
        /// an empty list, never null. The reader is left open after its last row, so closing it
        /// stays with the caller. Because this method is virtual, a subclass can override either
        /// the loop or the single-row mapper it calls.
        /// </summary>
        protected virtual List<ScheduledCommunicationsContainer> GetScheduledCommunicationsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ScheduledCommunicationsContainer> collection = new List<ScheduledCommunicationsContainer>();
            while (reader.Read())
            {
                collection.Add(GetScheduledCommunicationsContainerFromDataReader(reader));
            }
            return collection;
        }
        #endregion

        #region AppointmentCommunicationJobContainer

        /// <summary>
        /// Id is a long but is read with GetInteger, so stored values pass through int and are
        /// widened. OriginalStartTime is not read and stays DateTime.MinValue.
        /// </summary>
        protected virtual AppointmentCommunicationJobContainer
            GetAppointmentCommunicationJobContainerContainerFromDataReader(IDataReader reader)
        {
            return new AppointmentCommunicationJobContainer
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                AppointmentId = GetLong(reader, "AppointmentId"),
                LeadId = GetLong(reader, "LeadId"),
                TypeId = GetInteger(reader, "TypeId"),
                TimeStamp = GetDateTime(reader, "TimeStamp"),
                StatusId = GetInteger(reader, "StatusId")
            };
        }

        /// <summary>
        /// Uses the same Read loop as the scheduled-communication list; an empty result gives an
        /// empty list.
        /// </summary>
        protected virtual List<AppointmentCommunicationJobContainer>
            GetAppointmentCommunicationJobContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AppointmentCommunicationJobContainer> collection = new List<AppointmentCommunicationJobContainer>();
            while (reader.Read())
            {
                collection.Add(GetAppointmentCommunicationJobContainerContainerFromDataReader(reader));
            }
            return collection;
        }
        #endregion

        #region AppointmentConfirmationJobContainer

        /// <summary>
        /// Reads confirmation jobs from scheduled-communication columns: ScheduledCommId as Id,
        /// intAccountID, intLeadId, SchedCommTypeId as TypeId and DateTime as TimeStamp. RepId,
        /// RepFrom, EmailAddress, Phone1, Phone2, DoNotEmail, DoNotText and StartTime are not
        /// mapped and keep 0, null, false or DateTime.MinValue.
        /// </summary>
        protected virtual AppointmentConfirmationJobContainer
            GetAppointmentConfirmationJobContainerContainerFromDataReader(IDataReader reader)
        {
            return new AppointmentConfirmationJobContainer
            {
                Id = GetInteger(reader, "ScheduledCommId"),
                AccountId = GetInteger(reader, "intAccountID"),
                AppointmentId = GetLong(reader, "AppointmentId"),
                LeadId = GetLong(reader, "intLeadId"),
                TypeId = GetInteger(reader, "SchedCommTypeId"),
                TimeStamp = GetDateTime(reader, "DateTime"),
                StatusId = GetInteger(reader, "StatusId")
            };
        }

        /// <summary>
        /// Builds reset jobs row by row through the single-row mapper below; an empty result gives
        /// an empty list.
        /// </summary>
        protected virtual List<AppointmentConfirmationResetJobContainer> 
            GetAppointmentConfirmationResetJobContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AppointmentConfirmationResetJobContainer> collection = new List<AppointmentConfirmationResetJobContainer>();
            while (reader.Read())
            {
                collection.Add(GetAppointmentConfirmationResetJobContainerContainerFromDataReader(reader));
            }
            return collection;
        }

        /// <summary>
        /// Reads AccountId from a column spelled AccountID. ProcessedTimeStamp is read with
        /// GetDateTime just like CreateDate, so a row without a processed time is handled however
        /// that inherited helper treats it.
        /// </summary>
        protected virtual AppointmentConfirmationResetJobContainer
            GetAppointmentConfirmationResetJobContainerContainerFromDataReader(IDataReader reader)
        {
            return new AppointmentConfirmationResetJobContainer
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountID"),
                StatusId = GetInteger(reader, "StatusId"),
                CreateDate = GetDateTime(reader, "CreateDate"),
                ProcessedTimeStamp = GetDateTime(reader, "ProcessedTimeStamp")
            };
        }

        /// <summary>
        /// Collects confirmation jobs in reader order with the same Read loop.
        /// </summary>
        protected virtual List<AppointmentConfirmationJobContainer>
            GetAppointmentConfirmationJobContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AppointmentConfirmationJobContainer> collection = new List<AppointmentConfirmationJobContainer>();
            while (reader.Read())
            {
                collection.Add(GetAppointmentConfirmationJobContainerContainerFromDataReader(reader));
            }
            return collection;
        }
        #endregion

        #region AccountIdContainer

        /// <summary>
        /// Reads only the AccountId column of the current row.
        /// </summary>
        protected virtual int GetAccountIdFromDataReader(IDataReader reader)
        {
            return GetInteger(reader, "AccountId");
        }

        /// <summary>
        /// Keeps ids in reader order, duplicates included. The result has the same List&lt;int&gt;
        /// shape that AutomatedCommunicationsReset_RetrieveActiveJobs returns.
        /// </summary>
        protected virtual List<int> GetAccountIdCollectionFromDataReader(IDataReader reader)
        {
            List<int> collection = new List<int>();
            while (reader.Read())
            {
                collection.Add(GetAccountIdFromDataReader(reader));
            }
            return collection;
        }

        #endregion

        #region SmsCommunicationLogContainer

        /// <summary>
        /// Id is read with GetInteger from MsgLogID into a long field. AccountId, FirstName and
        /// LastName are not mapped and keep 0 or null. MessageType then follows from the TypeId
        /// read from MsgTypeID, so an unlisted MsgTypeID shows the default label.
        /// </summary>
        protected virtual SmsCommunicationLogContainer
            GetSmsCommunicationLogContainerContainerFromDataReader(IDataReader reader)
        {
            return new SmsCommunicationLogContainer
            {
                Id = GetInteger(reader, "MsgLogID"),
                LeadId = GetLong(reader, "intLeadId"),
                ExternalId = GetString(reader, "ExtSystemID"),
                TypeId = GetInteger(reader, "MsgTypeID"),
                Status = GetString(reader, "Status"),
                ToPhone = GetString(reader, "ToPhone"),
                FromPhone = GetString(reader, "FromPhone"),
                TimeStamp = GetDateTime(reader, "DatetimeStamp"),
                MessageBody = GetString(reader, "MsgText")
            };
        }

        /// <summary>
        /// Collects SMS log rows in reader order; an empty result gives an empty list.
        /// </summary>
        protected virtual List<SmsCommunicationLogContainer>
            GetSmsCommunicationLogContainerCollectionFromDataReader(IDataReader reader)
        {
            List<SmsCommunicationLogContainer> collection = new List<SmsCommunicationLogContainer>();
            while (reader.Read())
            {
                collection.Add(GetSmsCommunicationLogContainerContainerFromDataReader(reader));
            }
            return collection;
        }
        #endregion

        #region AppointmentConfirmationAccountSettingsContainer

        /// <summary>
        /// Each of the six channel switches comes from its own Pref column through GetBoolean. One
        /// row therefore carries email, SMS and voice flags for both confirmations and reminders,
        /// next to the generic PrefName, PrefTypeId, PrefTypeName and PrefValue.
        /// </summary>
        protected virtual AppointmentConfirmationAccountSettingsContainer
            GetAppointmentConfirmationAccountSettingsContainerFromDataReader(IDataReader reader)
        {
            return new AppointmentConfirmationAccountSettingsContainer()
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                PreferenceName = GetString(reader, "PrefName"),
                PreferenceTypeId = GetInteger(reader, "PrefTypeId"),
                PreferenceTypeName = GetString(reader, "PrefTypeName"),
                PreferenceValue = GetInteger(reader, "PrefValue"),
                ConfirmationEmailsON = GetBoolean(reader, "PrefConfirmationEmail"),
                ConfirmationTextsON = GetBoolean(reader, "PrefConfirmationSms"),
                ConfirmationVoiceON = GetBoolean(reader, "PrefConfirmationVoice"),
                ReminderEmailsON = GetBoolean(reader, "PrefReminderEmail"),
                ReminderTextsON = GetBoolean(reader, "PrefReminderSms"),
                ReminderVoiceON = GetBoolean(reader, "PrefReminderVoice"),
                DefaultPhoneNumber = GetString(reader, "SMSDefaultPhone")
            };
        }
        /// <summary>
        /// Collects one settings object per row; an account with no rows gets an empty list.
        /// </summary>
        protected virtual List<AppointmentConfirmationAccountSettingsContainer>
            GetAppointmentConfirmationAccountSettingsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AppointmentConfirmationAccountSettingsContainer> collection = new List<AppointmentConfirmationAccountSettingsContainer>();
            while (reader.Read())
            {
                collection.Add(GetAppointmentConfirmationAccountSettingsContainerFromDataReader(reader));
            }
            return collection;
        }
        #endregion

        #region CommunicationSessionContainer

        /// <summary>
        /// Reads thirteen columns from the current row. The practice name comes from
        /// strNameOfPractice, the lead name from strFullName, the appointment start from
        /// dtScheduleDateTime, ActivityId from CommunicationActivityId and ConversationState from
        /// ConversationStateId.
        /// </summary>
        protected virtual CommunicationSessionContainer
            GetCommunicationSessionContainerContainerFromDataReader(IDataReader reader)
        {
            return new CommunicationSessionContainer
            {
                Id = GetLong(reader, "Id"),
                LeadId = GetLong(reader, "LeadId"),
                AppointmentId = GetLong(reader, "AppointmentId"),
                ActivityId = GetLong(reader, "CommunicationActivityId"),
                AccountId = GetInteger(reader, "AccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                To = GetString(reader, "To"),
                From = GetString(reader, "From"),
                LeadFullName = GetString(reader, "strFullName"),
                CommunicationTypeId = GetInteger(reader, "CommunicationTypeId"),
                ConversationState = GetInteger(reader, "ConversationStateId"),
                AppointmentStartTime = GetDateTime(reader, "dtScheduleDateTime"),
                TimeStamp = GetDateTime(reader, "TimeStamp")
            };
        }

        /// <summary>
        /// Collects sessions in reader order with the same Read loop.
        /// </summary>
        protected virtual List<CommunicationSessionContainer>
            GetCommunicationSessionContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CommunicationSessionContainer> collection = new List<CommunicationSessionContainer>();
            while (reader.Read())
            {
                collection.Add(GetCommunicationSessionContainerContainerFromDataReader(reader));
            }
            return collection;
        }
        #endregion

        #region CommunicationLogContainer

        /// <summary>
        /// ActivityId comes from OriginalActivityId, and To and From come from ToPhone and
        /// FromPhone, unlike the session mapper, which reads columns named To and From. SentToLead
        /// is read with GetBoolean.
        /// </summary>
        protected virtual CommunicationLogContainer
            GetCommunicationLogContainerContainerFromDataReader(IDataReader reader)
        {
            return new CommunicationLogContainer
            {
                Id = GetLong(reader, "Id"),
                LeadId = GetLong(reader, "LeadId"),
                ActivityId = GetLong(reader, "OriginalActivityId"),
                AccountId = GetInteger(reader, "intAccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                To = GetString(reader, "ToPhone"),
                From = GetString(reader, "FromPhone"),
                LeadFullName = GetString(reader, "strFullName"),
                SentToLead = GetBoolean(reader, "SentToLead"),
                Message = GetString(reader, "Message"),
                TimeStamp = GetDateTime(reader, "TimeStamp")
            };
        }
        /// <summary>
        /// Collects log entries in reader order; an empty result gives an empty list.
        /// </summary>
        protected virtual List<CommunicationLogContainer>
            GetCommunicationLogContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CommunicationLogContainer> collection = new List<CommunicationLogContainer>();
            while (reader.Read())
            {
                collection.Add(GetCommunicationLogContainerContainerFromDataReader(reader));
            }
            return collection;
        }
        #endregion
        #endregion
    }
}
