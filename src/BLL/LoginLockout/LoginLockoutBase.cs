using System;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LoginLockout
{
    /// <summary>
    /// Base class for login lockout
    /// </summary>
    public abstract class LoginLockoutBase : BusinessBase
    {
        #region Properties

        //*************************************************************************
        //  S T A T I C   F I E L D S   A N D   P R O P E R T I E S  
        //*************************************************************************
        static LoginLockoutElement settings;


        /// <summary>
        /// Login lockout settings from the configuration
        /// </summary>
        public static LoginLockoutElement Settings
        {
            // Read from configuration on each access; the static settings field is not used here.
            get { return ConfigManager.Settings.LoginLockout; }
        }

        #endregion

        /// <summary>
        /// Caches the specified data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        protected static void CacheData(string key, object data)
        {
            // Null data is skipped, and entries expire CacheDuration seconds after insertion, not
            // after their last read.
            if (Settings.EnableCaching && data != null)
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
        }
    }
}
