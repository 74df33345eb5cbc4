using System;
using PELVELIN.DAL;
using PELVELIN.BLL;
using System.Web;
using System.Web.UI.WebControls;

namespace PELVELIN.BLL.HL7QueueItem
{
    /// <summary>
    /// This is the BLL for custom methods and properties for HL7QueueItem.
    /// </summary>
    public abstract class HL7QueueItemBase : BusinessBase
    {
        #region Properties

        public long QueueMessageId { get; set; }
        public string HL7MessageId { get; set; }
        public int MessageTypeId { get; set; }
        public long EntityId { get; set; }
        public int EntityTypeId { get; set; }
        public int AccountId { get; set; }
        public bool SentFlag { get; set; }
        /// <summary>
        /// These dates are nullable: a queued item that has not been sent or requeued has no
        /// DateSent or DateRequeued.
        /// </summary>
        public DateTime? DateQueued { get; set; }
        public DateTime? DateSent { get; set; }
        public DateTime? DateRequeued { get; set; }
        public int RequeueAttempts { get; set; }

        #endregion

        #region Methods

        static HL7QueueItemElement settings;

        /// <summary>
        /// List of HL7QueueItem configuration settings for the current instance.
        /// </summary>
        public static HL7QueueItemElement Settings
        {
            // The HL7QueueItem section is read from ConfigManager on every access.
            get { return ConfigManager.Settings.HL7QueueItem; }
        }


        /// <summary>
        /// Contructor
        /// </summary>
        protected HL7QueueItemBase()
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
                // renewal.
                Cache.Insert(key, data, null,
                    System.DateTime.Now.AddSeconds(Settings.CacheDuration),
                    System.Web.Caching.Cache.NoSlidingExpiration);
            }
        }
        #endregion Cache
    }
}
