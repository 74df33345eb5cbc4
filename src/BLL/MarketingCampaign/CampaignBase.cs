using System;
using PELVELIN.DAL;

namespace PELVELIN.BLL.MarketingCampaign
{
    /// <summary>
    /// Base for campaign business classes. Supplies the campaign configuration section and a cache
    /// helper that derived classes share.
    /// </summary>
    public abstract class CampaignBase : BusinessBase
    {
        #region Fields

        private static CampaignElement settings;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the configuration settings as defined in the PELVELIN.config file.
        /// </summary>
        public static CampaignElement Settings
        {
            get { return ConfigManager.Settings.Campaign; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the specified object to the cache, using a set timeout.
        /// </summary>
        /// <param name="key">The identification of the object in the cache.</param>
        /// <param name="data">The object to cache.</param>
        protected static void CacheData(string key, object data)
        {
            // Null data is never cached, and nothing is cached while caching is off in
            // configuration. Entries expire at an absolute time, CacheDuration seconds from now
            // (300 gives five minutes), however often they are read.
            if (Settings.EnableCaching && data != null)
            {
                // Add the specified data to the cache for the configured period of time.
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
            }
        }

        #endregion
    }
}
