/*
 * Defines the job record and an abstract data-access base class for inserting and updating jobs,
 * changing their status and listing pending jobs and past, future and completed reminders. The
 * concrete provider is named in the Job configuration section and is built lazily by Instance. The
 * reminder queries return one page and report the overall count through an out parameter.
 * Protected mappers turn reader rows into JobContainer objects, reading the job, practice-name and
 * rep columns from the same row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Serializable. The mapper fills the job fields, the account name and the rep fields;
    /// LeadFirstName, LeadLastName and TotalCount are not read by it.
    /// </summary>
    [Serializable]
    public class JobContainer
    {
        #region Properties
        public long Id { get; set; }
        public long LeadId { get; set; }
        public int AccountId { get; set; }
        /// <summary>
        /// Filled from the strNameOfPractice column by the mapper, not from a column named
        /// AccountName.
        /// </summary>
        public string AccountName { get; set; }
        public long ActivityId { get; set; }
        public int RepId { get; set; }
        public int StatusId { get; set; }
        /// <summary>
        /// TimeStamp, CreateDate, SentDate and LastUpdateTimeStamp each come from a column of the
        /// same name. As a value type, a DateTime that is never set holds DateTime.MinValue.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        public string Message { get; set; }
        public int TypeId { get; set; }
        public int NotificationTypeId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime SentDate { get; set; }
        public DateTime LastUpdateTimeStamp { get; set; }

        #region Rep Info
        /// <summary>
        /// The mapper reads the rep fields from the job row itself, under column names identical to
        /// these property names.
        /// </summary>
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public string RepPhone { get; set; }
        public string RepMobile { get; set; }
        public string RepEmail { get; set; }
        #endregion

        #region Lead Info
        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }
        #endregion

        public int TotalCount { get; set; }

        #endregion
    }

   
    

    public abstract class JobProvider : DataAdapter
    {
       
       #region Private Variables

         private static JobProvider instance;

        #endregion

        #region Abstract Functions
        public abstract int Insert(JobContainer container);
        public abstract int Update(JobContainer container);
        public abstract bool UpdateStatus(int jobId, long activityId, int newStatus);
        public abstract List<JobContainer> RetrievePending();

        /// <summary>
        /// All three reminder queries share this signature. pageIndex and pageSize pick the page,
        /// and because totalCount is an out parameter every implementation must assign it before
        /// returning, even when the page is empty.
        /// </summary>
        public abstract List<JobContainer> RetrievePastReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount);
        public abstract List<JobContainer> RetrieveFutureReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount);
        public abstract List<JobContainer> RetrieveCompletedReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount);
        #endregion


        #region Construction
        /// <summary>
        /// Get a singleton instance of the job data access class
        /// </summary>
        public static JobProvider Instance
        {
            get
            {
                // Built on the first read from the type name in configuration and cached in the
                // static field; later reads return the same object.
                if (instance == null)
                {
                    instance = (JobProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Job.ProviderType));
                }

                return instance;
            }
        }

        /// <summary>
        /// Copies the Job section's connection string and caching settings into the inherited
        /// DataAdapter properties for each concrete provider that is constructed.
        /// </summary>
        public JobProvider()
        {
            //setup the connection string
            ConnectionString = ConfigManager.Settings.Job.ConnectionString;
            EnableCaching = ConfigManager.Settings.Job.EnableCaching;
            CacheDuration = ConfigManager.Settings.Job.CacheDuration;
        }

        #endregion

        #region Mapping Functions
        /// <summary>
        /// Map an IDataReader to a JobContainer instance
        /// </summary>
        /// <param name="reader">The source IDataReader</param>
        /// <returns>A JobContainer instance mapped from the IDataReader</returns>
        protected virtual JobContainer GetJobContainerFromDataReader(IDataReader reader)
        {
            // Maps only the current row, so Read must already have been called.
            return new JobContainer()
            {
                Id = GetLong(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                RepId = GetInteger(reader, "RepId"),
                LeadId = GetLong(reader, "LeadId"),
                ActivityId = GetLong(reader, "ActivityId"),
                TimeStamp = GetDateTime(reader, "TimeStamp"),
                Message = GetString(reader, "Message"),
                StatusId = GetInteger(reader, "StatusId"),
                TypeId = GetInteger(reader, "TypeId"),
                NotificationTypeId = GetInteger(reader, "NotificationTypeId"),
                CreateDate = GetDateTime(reader, "CreateDate"),
                LastUpdateTimeStamp = GetDateTime(reader, "LastUpdateTimeStamp"),
                SentDate = GetDateTime(reader, "SentDate"),
                RepFirstName = GetString(reader, "RepFirstName"),
                RepLastName = GetString(reader, "RepLastName"),
                RepEmail = GetString(reader, "RepEmail"),
                RepPhone = GetString(reader, "RepPhone"),
                RepMobile = GetString(reader, "RepMobile"),
            };
        }

        /// <summary>
        /// Map an IDataReader to a collection of JobContainer instances
        /// </summary>
        /// <param name="reader">The source IDataReader</param>
        /// <returns>A collection of JobContainer instances mapped from the IDataReader</returns>
        protected virtual List<JobContainer> GetJobContainerCollectionFromDataReader(IDataReader reader)
        {
            List<JobContainer> containers = new List<JobContainer>();

            // Reads to the end of the result, so an empty result gives an empty list. The reader
            // is left open for the caller to dispose.
            while (reader.Read())
            {
                containers.Add(GetJobContainerFromDataReader(reader));
            }

            return containers;
        }
        #endregion
    }
}
