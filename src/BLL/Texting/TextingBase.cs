/*
 * Supplies the texting business class with its configuration, reread from ConfigManager on each
 * access, and a cache helper that stores data only when caching is enabled.
 */
using System;

using PELVELIN.DAL;

namespace PELVELIN.BLL.Texting
{    
    public abstract class TextingBase : BusinessBase
    {
        private static TextingElement settings = null;

        public static TextingElement Settings 
        {
            get
            {
                return ConfigManager.Settings.Texting;
            }
        }

        /// <summary>
        /// Absolute expiry: with CacheDuration 60, an entry drops 60 seconds after insert and reads
        /// never extend it; null data is not stored.
        /// </summary>
        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching && data != null)
            {
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), 
                             System.Web.Caching.Cache.NoSlidingExpiration);
            }
        }
    }
}
