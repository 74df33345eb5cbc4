using System;
using PELVELIN.DAL;
using PELVELIN.BLL;
using System.Web;
using System.Web.UI.WebControls;

namespace PELVELIN.BLL.Job
{
    /// <summary>
    /// This is the BLL for custom methods and properties for Job.
    /// </summary>
    public abstract class JobBase : BusinessBase
    {
        #region Properties

        /// <summary>
        /// Id is a long here, while JobDal.Insert and Update return int.
        /// </summary>
        public long Id { get; set; }
        public long LeadId { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public long ActivityId { get; set; }
        public int RepId { get; set; }
        public int StatusId { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Message { get; set; }
        public int TypeId { get; set; }
        public int NotificationTypeId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime SentDate { get; set; }
        public DateTime LastUpdateTimeStamp { get; set; }
        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }

        #region Rep Properties

        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public string RepPhone { get; set; }
        public string RepMobile { get; set; }
        public string RepEmail { get; set; }

        #endregion

        #endregion

        #region Methods

        static JobElement settings;

        /// <summary>
        /// List of Job configuration settings for the current instance.
        /// </summary>
        public static JobElement Settings
        {
            // The Job section is read from ConfigManager on every access instead of being held
            // here.
            get { return ConfigManager.Settings.Job; }
        }


        /// <summary>
        /// Contructor
        /// </summary>
        protected JobBase()
        {
        }

        #endregion Methods

        #region Cache

        /// <summary>
        /// Method to cache data using cache configuration information.
        /// </summary>
        /// <param name="key">Name of the cache key.</param>
        /// <param name="data">Data to cache.</param>
        protected static void CacheData(string key, object data)
        {
            // Nothing is cached when caching is off or the data is null. The ASP.NET Cache rejects
            // null values.
            if (Settings.EnableCaching && data != null)
            {
                // The expiry is absolute, CacheDuration seconds after insertion, with no sliding
                // renewal on reads.
                Cache.Insert(key, data, null,
                    System.DateTime.Now.AddSeconds(Settings.CacheDuration),
                    System.Web.Caching.Cache.NoSlidingExpiration);
            }
        }
        #endregion Cache
    }
}
