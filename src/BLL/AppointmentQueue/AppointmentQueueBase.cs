using PELVELIN.DAL;
using System;

namespace PELVELIN.BLL.AppointmentQueue
{
    /// <summary>
    /// Base for appointment queue classes. Supplies the queue configuration section and the shared
    /// cache helper.
    /// </summary>
    public abstract class AppointmentQueueBase : BusinessBase
    {
        private static AppointmentQueueElement settings;
        /// <summary>
        /// Gets the configuration settings as defined in the PELVELIN.config file.
        /// </summary>
        public static AppointmentQueueElement Settings
        {
            get { return ConfigManager.Settings.AppointmentQueue; }
        }


        protected static void CacheData(string key, object data)
        {
            // Skips null data and skips everything when caching is disabled. Entries expire
            // CacheDuration seconds from now.
            if (Settings.EnableCaching && data != null)
            {
                // Add the specified data to the cache for the configured period of time.
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
            }
        }

    }
}
