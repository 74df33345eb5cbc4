/*
 * Defines the item shape for the appointment queue and the abstract provider that inserts items,
 * changes their status and fetches pending or ready-to-send items. The concrete subclass is chosen
 * by the configured ProviderType name and reached through the lazily created static Instance,
 * whose base constructor copies the connection and caching settings into the inherited DataAdapter
 * state. Subclasses turn query results into AppointmentPushItemContainer objects with the
 * protected reader mapping helpers, either one row or all rows at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;


namespace PELVELIN.DAL
{
    public class AppointmentPushItemContainer
    {
        public AppointmentPushItemContainer() { }

        public int Id { get; set; }

        public int AccountId { get; set; }

        public string AppointmentStatus { get; set; }

        public string AppointmentType { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>
        /// DoctorId, LocationId and ProcedureId are strings here, read with GetString, not the int
        /// ids used by the activity history containers.
        /// </summary>
        public string DoctorId { get; set; }

        public string DoctorName { get; set; }
    
        public DateTime EndTime { get; set; }
    
        public long LeadId { get; set; }

        public long LeadQueueId { get; set; }

        public string LocationId { get; set; }

        public string LocationName { get; set; }

        public string Notes { get; set; }

        public string ProcedureId { get; set; }

        public string ProcedureName { get; set; }

        public DateTime ProcessedTimeStamp { get; set; }

        /// <summary>
        /// Filled from the QueueStatusId column, and RequeueAttempts from RequeueAttempt, so these
        /// property names differ from their columns.
        /// </summary>
        public int PushStatusId { get; set; }

        public int RequeueAttempts { get; set; }

        public string LeadHL7Id { get; set; }

        public DateTime StartTime { get; set; }
    }

    public abstract class AppointmentQueueProvider : DataAdapter
    {
        /// <summary>
        /// Retrieves the provider from the configuration manager class and instantiates it if required.
        /// </summary>
        public static AppointmentQueueProvider Instance
        {
            // On first access resolves the configured type name with Type.GetType and creates it
            // through its public parameterless constructor; later accesses reuse the object held
            // in the static field.
            get
            {
                if (instance == null)
                {
                    // If the name doesn't resolve, Type.GetType returns null and CreateInstance
                    // throws ArgumentNullException; a type that isn't an AppointmentQueueProvider
                    // throws InvalidCastException at the cast. In both cases instance stays null
                    // and the next access tries again.
                    instance = (AppointmentQueueProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.AppointmentQueue.ProviderType));
                    
                    return instance;
                }

                return instance;
            }
        }

        /// <summary>
        /// Runs as the base of each concrete provider when Instance creates it, so the connection
        /// string and cache settings are in place before any abstract data method runs.
        /// </summary>
        public AppointmentQueueProvider()
        {
            ConnectionString = ConfigManager.Settings.AppointmentQueue.ConnectionString;
            EnableCaching    = ConfigManager.Settings.AppointmentQueue.EnableCaching;
            CacheDuration    = ConfigManager.Settings.AppointmentQueue.CacheDuration;
        }

        #region Abstract Methods

        /// <summary>
        /// Insert into queue
        /// </summary>
        public abstract long AppointmentQueueInsert(AppointmentPushItemContainer container);

        /// <summary>
        /// Update item status
        /// </summary>
        public abstract void AppointmentQueueUpdateStatus(long queueId, int newStatusId, int requeueAttempts);
       
        /// <summary>
        /// Update item status and set it to ready to send
        /// </summary>
        public abstract void AppointmentQueuePrepareToSend(long leadQueueId, int accountId, long leadId);
        
        /// <summary>
        /// return one item from the db that is set to pending
        /// </summary>        
        public abstract AppointmentPushItemContainer AppointmentQueueItem_CheckForPending(int accountId, long leadQueueId);

        /// <summary>
        /// return item from db that is set to ReadyToSend
        /// </summary>        
        public abstract List<AppointmentPushItemContainer> AppointmentQueueItem_CheckForReadyToSend();

        /// <summary>
        /// update lead queue with lead id 
        /// </summary>        
        public abstract void AppointmentQueueItemUpdateWithLeadId(int accountId, long leadId, long leadQueueId);
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a container from a reader object.
        /// </summary>
        protected virtual AppointmentPushItemContainer GetAppointmentPushItemContainerFromDataReader(IDataReader reader)
        {
            // Reads only the reader's current row, so the caller must already have called Read and
            // got true; Id is read as int while LeadId and LeadQueueId are long.
            AppointmentPushItemContainer item = new AppointmentPushItemContainer()
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                AppointmentStatus = GetString(reader, "AppointmentStatus"),
                AppointmentType = GetString(reader, "AppointmentType"),
                            CreateDate = this.GetDateTime(reader, "CreateDate"),
                            DoctorId = this.GetString(reader, "DoctorId"),
                            DoctorName = this.GetString(reader, "DoctorName"),
                            EndTime = this.GetDateTime(reader, "EndTime"),
                            LeadId = this.GetLong(reader, "LeadId"),
                            LeadQueueId = this.GetLong(reader, "LeadQueueId"),
                            LocationId = this.GetString(reader, "LocationId"),
                            LocationName = this.GetString(reader, "LocationName"),
                            Notes = this.GetString(reader, "Notes"),
                            ProcedureId = this.GetString(reader, "ProcedureId"),
                            ProcedureName = this.GetString(reader, "ProcedureName"),
                            ProcessedTimeStamp = this.GetDateTime(reader, "ProcessedTimeStamp"),
                            PushStatusId = this.GetInteger(reader, "QueueStatusId"),
                            RequeueAttempts = this.GetInteger(reader, "RequeueAttempt"),
                            StartTime = this.GetDateTime(reader, "StartTime"),
            };

            return item;
        }

        /// <summary>
        /// Creates a collection of containers from a reader object.
        /// </summary>
        protected virtual List<AppointmentPushItemContainer> GetAppointmentPushItemContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AppointmentPushItemContainer> retVal = new List<AppointmentPushItemContainer>();

            // Each Read advances one row until none are left; an empty result gives an empty list,
            // not null.
            while (reader.Read())
            {
                retVal.Add(GetAppointmentPushItemContainerFromDataReader(reader));
            }

            return retVal;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static, so once created the one provider is shared by every caller of Instance.
        /// </summary>
        private static AppointmentQueueProvider instance;

        #endregion
    }
}
