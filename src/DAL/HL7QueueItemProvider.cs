using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL
{
   #region HL7QueueItemContainer
    /// <summary>
    /// Serializable; the nullable date fields let a queue item show that it has not yet been
    /// queued, sent or requeued.
    /// </summary>
    [Serializable]
    public class HL7QueueItemContainer
    {
        #region Properties
        /// <summary>
        /// Gets or sets the queue message id.
        /// </summary>
        /// <value>The queue message id.</value>
        public long QueueMessageId { get; set; }

        /// <summary>
        /// Gets or sets the HL7 message id.
        /// </summary>
        /// <value>The HL7 message id.</value>
        public string HL7MessageId { get; set; }

        /// <summary>
        /// Gets or sets the message type id.
        /// </summary>
        /// <value>The message type id.</value>
        public int MessageTypeId { get; set; }

        /// <summary>
        /// The entity id (either lead id or appointment id)
        /// </summary>
        public long EntityId { get; set; }

        /// <summary>
        /// The entity type
        /// </summary>
        public int EntityTypeId { get; set; }

        /// <summary>
        /// the account id
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Determines if the message was processed
        /// </summary>
        public bool SentFlag { get; set; }

        /// <summary>
        /// Null until a queue date is known.
        /// </summary>
        public DateTime? DateQueued { get; set; }

        /// <summary>
        /// Null while the message has not been sent.
        /// </summary>
        public DateTime? DateSent { get; set; }

        /// <summary>
        /// Gets or sets when the item was requeued
        /// </summary>
        public DateTime? DateRequeued { get; set; }

        /// <summary>
        /// Gets or sets the number of times the item has been requeued
        /// </summary>
        public int RequeueAttempts { get; set; }
        #endregion

        #region Constructors
        public HL7QueueItemContainer()
        {
        }

        /// <summary>
        /// Arguments are assigned in the order given, so the mappers must pass the reader columns
        /// in this exact order; swapping two longs or two ints would still compile.
        /// </summary>
        public HL7QueueItemContainer(long queueMessageId, string hl7MessageId, int messageTypeId, 
            long entityId, int entityTypeId, int accountId, bool sentFlag,
            DateTime? dateQueued, DateTime? dateSent, 
            DateTime? dateRequeued, int requeueAttempts)
        {
            this.QueueMessageId = queueMessageId;
            this.HL7MessageId = hl7MessageId;
            this.MessageTypeId = messageTypeId;
            this.EntityId = entityId;
            this.EntityTypeId = entityTypeId;
            this.AccountId = accountId;
            this.SentFlag = sentFlag;
            this.DateQueued = dateQueued;
            this.DateSent = dateSent;
            this.DateRequeued = dateRequeued;
            this.RequeueAttempts = requeueAttempts;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Only AccountId, LeadId, QueueId, TimeStamp, DateRequeued, RequeueAttempts, ProcessId and
    /// AppointmentQueueId are filled by the mapper in this provider; the patient fields stay at
    /// their defaults unless set elsewhere.
    /// </summary>
    [Serializable]
    public class LeadPushItemContainer
    {
        #region Properties
        public long QueueId { get; set; }
        public bool IsProcessed { get; set; }
        public int AccountId { get; set; }
        public long LeadId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string StateName { get; set; }
        public string PostalCode { get; set; }
        public DateTime DateOfBirth { get; set; }
        /// <summary>
        /// Nullable so that an unknown sex can be told apart from false.
        /// </summary>
        public bool? IsMale { get; set; }
        public string PatientHL7Id { get; set; }
        public string LeadSourceName { get; set; }
        public string ReferringUrl { get; set; }
        /// <summary>
        /// Held as a string, not an int id.
        /// </summary>
        public string DefaultDoctorId { get; set; }
        public string DefaultLocationId { get; set; }

        /// <summary>
        /// Gets or sets when the item was requeued
        /// </summary>
        public DateTime? DateRequeued { get; set; }

        /// <summary>
        /// Gets or sets the number of times the item has been requeued
        /// </summary>
        public int RequeueAttempts { get; set; }

        /// <summary>
        /// Gets or sets the timestamp for the item
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the timestamp when the item was processed
        /// </summary>
        public DateTime ProcessedTimeStamp { get; set; }

        /// <summary>
        /// The ID of the process that is processing the 
        /// item
        /// </summary>
        public string ProcessId { get; set; }

        /// <summary>
        /// If this item is the result of an appointment push, 
        /// this is the ID of the appointment push queue that resulted 
        /// in this lead push queue
        /// </summary>
        public long AppointmentQueueId { get; set; }
        #endregion
    }

    /// <summary>
    /// Serializable; mapped from columns that use the int and hl7 prefixed names shown in the
    /// provider's mapper.
    /// </summary>
    [Serializable]
    public class AppointmentConfirmationDetectedContainer
    {
        #region Properties
        /// <summary>
        /// Gets or sets the queue id.
        /// </summary>
        /// <value>The queue id.</value>
        public long Id { get; set; }

        /// <summary>
        /// the account id
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Gets or sets the appointment id.
        /// </summary>
        /// <value>The appointment id.</value>
        public long AppointmentId { get; set; }

        /// <summary>
        /// Gets or sets the appointment HL7 id.
        /// </summary>
        /// <value>The appointment HL7 id.</value>
        public string AppointmentHL7Id { get; set; }

        /// <summary>
        /// Gets or sets the lead id.
        /// </summary>
        /// <value>The lead id.</value>
        public long LeadId { get; set; }

        /// <summary>
        /// Gets or sets the lead HL7 id.
        /// </summary>
        /// <value>The lead HL7 id.</value>
        public string LeadHL7Id { get; set; }

        /// <summary>
        /// Gets or sets the confirmation status id.
        /// </summary>
        /// <value>The confirmation status id.</value>
        public int ConfirmationStatusId { get; set; }

        /// <summary>
        /// Gets or sets the status id.
        /// </summary>
        /// <value>The status id.</value>
        public int StatusId { get; set; }

        /// <summary>
        /// Gets or sets the EMR type id.
        /// </summary>
        /// <value>The EMR type id.</value>
        public int EMRTypeId { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        public DateTime TimeStamp { get; set; }
        #endregion
    }

    /// <summary>
    /// Concrete subclasses implement the queue operations; this base class holds the singleton, the
    /// HL7QueueItem settings and the row mappers for both result-set layouts.
    /// </summary>
    public abstract class HL7QueueItemProvider : DataAdapter
    {
        #region Private Variables

        /// <summary>
        /// Shared by every caller in the process once created by Instance.
        /// </summary>
        private static HL7QueueItemProvider instance;
        #endregion

        #region Abstract Functionsd

        /// <summary>
        /// Adds the HL7 queue item.
        /// </summary>
        /// <param name="container">The entry.</param>
        /// <returns>the id of the primary key for the item added</returns>
        public abstract int AddHL7QueueItem(HL7QueueItemContainer container);

        /// <summary>
        /// Updates the HL7 que item.
        /// </summary>
        public abstract int UpdateHL7QueueItemCount(int accountId, long entityId, int messageTypeId);

        /// <summary>
        /// Marks an item as being sent
        /// </summary>
        /// <param name="accountId">The account id of the message</param>
        /// <param name="hl7MessageId">The HL7 message id in the format M{AccountId}.{PatientId}.{AppointmentId}.{EventTypeId}</param>
        /// <returns>if the item was successfully marked as sent</returns>
        public abstract bool MarkAsSent(int accountId, string hl7MessageId);

        /// <summary>
        /// Marks an item as being sent
        /// </summary>
        /// <param name="accountId">The account id of the message</param>
        /// <param name="queueId">Gets or sets the queue message id.</param>
        /// <returns>if the item was successfully marked as sent</returns>
        public abstract bool MarkAsSent(int accountId, long queueId);

        /// <summary>
        /// Retrieves an HL7 que item.
        /// </summary>
        /// <returns>The HL7QueueItemContainer if successful otherwise null.</returns>
        public abstract HL7QueueItemContainer RetrieveHL7QueueItem(int accountId, long entityId, int messageTypeId);

        /// <summary>
        /// Retrieves an HL7 que item.
        /// </summary>
        /// <returns>The HL7QueueItemContainer if successful otherwise null.</returns>
        public abstract HL7QueueItemContainer RetrievePushedQueries(int accountId);

        /// <summary>
        /// Retrieves an HL7 que item.
        /// </summary>
        /// <returns>The HL7QueueItemContainer if successful otherwise null.</returns>
        public abstract HL7QueueItemContainer RetrieveHL7QueryItemByHL7Id(int accountId, string hl7MessageId);

        /// <summary>
        /// Returns LeadPushItemContainer rows, which the mapper below fills only partly.
        /// </summary>
        public abstract List<LeadPushItemContainer> RetrieveCloudPushRequests();

        /// <summary>
        /// userId is taken in but not stored on the returned row; the result is the new queue id as
        /// a long.
        /// </summary>
        public abstract long InsertLeadPushItem(int accountId, long leadId, int userId, long apptQueueId);

        /// <summary>
        /// This method and the Cloud methods below take the account as well as the queue id, so
        /// both are used to find the item.
        /// </summary>
        public abstract bool MarkCloudSent(int accountId, long queueId);

        public abstract bool MarkCloudNotSent(int accountId, long queueId);

        /// <summary>
        /// Takes the whole item, so an implementation can use its RequeueAttempts and DateRequeued
        /// values.
        /// </summary>
        public abstract bool MarkCloudRequeued(LeadPushItemContainer item);

        public abstract List<AppointmentConfirmationDetectedContainer> RetrieveDetectedAppointmentConfirmations();

        public abstract long InsertAppointmentConfirmationDetected(AppointmentConfirmationDetectedContainer appointmentConfirmationDetails);

        public abstract bool MarkAppointmentConfirmationAsProcessed(int accountId, long confirmationRequestId);

        /// <summary>
        /// processId records which process has claimed the item; LeadPushItemRetrieveProcessId
        /// reads it back, so a caller can compare the two to check that its own claim held.
        /// </summary>
        public abstract bool MarkCloudInProcess(int accountId, long queueId, string processId);

        public abstract string LeadPushItemRetrieveProcessId(int accountId, long queueId);

        #endregion

        #region Construction
        /// <summary>
        /// Get a singleton instance of the HL7QueueItem data access class
        /// </summary>
        public static HL7QueueItemProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    // The concrete type comes from the HL7QueueItem ProviderType setting; a name
                    // that cannot be resolved makes CreateInstance throw. Nothing locks around the
                    // null check, so concurrent first calls can each create an instance.
                    instance = (HL7QueueItemProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.HL7QueueItem.ProviderType));
                }

                return instance;
            }
        }

        public HL7QueueItemProvider()
        {
            //setup the connection string
            ConnectionString = ConfigManager.Settings.HL7QueueItem.ConnectionString;
            // Caching settings come from the same HL7QueueItem section as the connection string.
            EnableCaching = ConfigManager.Settings.HL7QueueItem.EnableCaching;
            CacheDuration = ConfigManager.Settings.HL7QueueItem.CacheDuration;
        }
        #endregion

        #region Mapping Functions
        /// <summary>
        /// Map an IDataReader to an HL7QueueItemContainer 
        /// Used when the result set is from the login_PELVELIN database
        /// </summary>
        /// <param name="reader">The source IDataReader</param>
        /// <returns>A HL7QueueItemContainer instance mapped from the IDataReader</returns>
        protected virtual HL7QueueItemContainer GetLegacyHL7QueueItemContainerFromDataReader(IDataReader reader)
        {
            // Legacy layout: the message id is in "strHL7MessageId" and the entity in "Entity".
            // The entity type is not in this result set, so it starts at 0.
            HL7QueueItemContainer container = new HL7QueueItemContainer(
                GetLong (reader, "HL7MessageQueueID"),
                GetString (reader, "strHL7MessageId"),
                GetInteger (reader, "MessageTypeId"),
                GetLong (reader, "Entity"),
                0, //entity type id not part of the resultset
                GetInteger (reader, "AccountId"),
                GetBoolean (reader, "SentFlag"),
                GetDateTime (reader, "DateQueued"), 
                GetDateTime(reader, "DateSent"), 
                GetDateTime (reader, "DateRequeued"),
                GetInteger (reader, "RequeueAttempts"));

            //Can't requeue EventMonitor messages (v201)
            if (container.MessageTypeId == (int) MessageTypeEnum.InternalEventMonitor)
            {
                // Only InternalEventMonitor messages are given an entity type, HL7Query; all
                // others keep 0. Per the comment above, these messages cannot be requeued.
                container.EntityTypeId = (int) EntityTypeEnum.HL7Query;
            }

            return container;
        }

        /// <summary>
        /// Map an IDataReader to a collection of HL7QueueItemContainer instances
        /// Used when the result set is from the login_PELVELIN database
        /// </summary>
        /// <param name="reader">The source IDataReader</param>
        /// <returns>A collection of HL7QueueItemContainer instances mapped from the IDataReader</returns>
        protected virtual List<HL7QueueItemContainer> GetLegacyHL7QueueItemContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7QueueItemContainer> containers = new List<HL7QueueItemContainer>();

            // Reads until the reader is exhausted; an empty result set gives an empty list, not
            // null.
            while (reader.Read())
            {
                containers.Add(GetLegacyHL7QueueItemContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual LeadPushItemContainer GetLeadPushItemContainerFromDataReader(IDataReader reader)
        {
            // TimeStamp is read from the "DateSent" column. ProcessedTimeStamp and IsProcessed are
            // not read, so they stay at their defaults.
            LeadPushItemContainer container = new LeadPushItemContainer()
            {
                AccountId = GetInteger(reader, "AccountId"),
                LeadId = GetLong(reader, "LeadId"),
                QueueId = GetLong(reader, "Id"),
                TimeStamp = GetDateTime(reader, "DateSent"),
                DateRequeued = GetDateTime(reader, "DateRequeued"),
                RequeueAttempts = GetInteger(reader, "RequeueAttempts"),
                ProcessId = GetString(reader, "ProcessId"),
                AppointmentQueueId = GetLong(reader, "AppointmentQueueId"),
            };

            return container;
        }

        protected virtual List<LeadPushItemContainer> GetLeadPushItemContainerCollectionFromDataReader(IDataReader reader)
        {
            List<LeadPushItemContainer> containers = new List<LeadPushItemContainer>();

            // Reads until the reader is exhausted; an empty result set gives an empty list, not
            // null.
            while (reader.Read())
            {
                containers.Add(GetLeadPushItemContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual AppointmentConfirmationDetectedContainer GetAppointmentConfirmationDetectedContainerFromDataReader(IDataReader reader)
        {
            // Column names differ from the property names: intAccountId, intLeadActivityId for
            // AppointmentId, intLeadId, hl7Id and HL7PatientId.
            AppointmentConfirmationDetectedContainer container = new AppointmentConfirmationDetectedContainer()
            {
                Id = GetLong(reader, "Id"),
                AccountId = GetInteger(reader, "intAccountId"),
                AppointmentId = GetLong(reader, "intLeadActivityId"),
                LeadId = GetLong(reader, "intLeadId"),
                EMRTypeId = GetInteger(reader, "EMRTypeId"),
                AppointmentHL7Id = GetString(reader, "hl7Id"),
                LeadHL7Id = GetString(reader, "HL7PatientId"),
                StatusId = GetInteger(reader, "StatusId"),
                ConfirmationStatusId = GetInteger(reader, "ConfirmationStatusId"),
                TimeStamp = GetDateTime(reader, "TimeStamp"),
            };

            return container;
        }

        protected virtual List<AppointmentConfirmationDetectedContainer> GetAppointmentConfirmationDetectedContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AppointmentConfirmationDetectedContainer> containers = new List<AppointmentConfirmationDetectedContainer>();

            // Reads until the reader is exhausted; an empty result set gives an empty list, not
            // null.
            while (reader.Read())
            {
                containers.Add(GetAppointmentConfirmationDetectedContainerFromDataReader(reader));
            }

            return containers;
        }

        /// <summary>
        /// Map an IDataReader to an HL7QueueItemContainer
        /// Used when the result set is from the 201 database
        /// </summary>
        /// <param name="reader">The source IDataReader</param>
        /// <returns>A HL7QueueItemContainer instance mapped from the IDataReader</returns>
        protected virtual HL7QueueItemContainer GetHL7QueueItemContainerFromDataReader(IDataReader reader)
        {
            // Differs from the legacy layout: the message id is in "MessageId", the entity in
            // "EntityId", and the starting entity type is 1 rather than 0.
            HL7QueueItemContainer container = new HL7QueueItemContainer(
                GetLong (reader, "HL7MessageQueueID"),
                GetString (reader, "MessageId"),
                GetInteger (reader, "MessageTypeId"),
                GetLong (reader, "EntityId"),
                1, //Entity type not part of the result set
                GetInteger (reader, "AccountId"),
                GetBoolean (reader, "SentFlag"),
                GetDateTime (reader, "DateQueued"),
                GetDateTime(reader, "DateSent"),
                GetDateTime (reader, "DateRequeued"),
                GetInteger (reader, "RequeueAttempts"));

            //Can't requeue query messages (v202)
            if (container.MessageTypeId == (int) MessageTypeEnum.InternalEventMonitor)
            {
                // As in the legacy mapper, InternalEventMonitor messages get the HL7Query entity
                // type in place of the default.
                container.EntityTypeId = (int) EntityTypeEnum.HL7Query;
            }

            return container;
        }

        /// <summary>
        /// Map an IDataReader to a collection of HL7QueueItemContainer instances
        /// Used when the result set is from the 202 database
        /// </summary>
        /// <param name="reader">The source IDataReader</param>
        /// <returns>A collection of HL7QueueItemContainer instances mapped from the IDataReader</returns>
        protected virtual List<HL7QueueItemContainer> GetHL7QueueItemContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7QueueItemContainer> containers = new List<HL7QueueItemContainer>();

            // Reads until the reader is exhausted; an empty result set gives an empty list, not
            // null.
            while (reader.Read())
            {
                containers.Add(GetHL7QueueItemContainerFromDataReader(reader));
            }

            return containers;
        }
        #endregion
    }
}
