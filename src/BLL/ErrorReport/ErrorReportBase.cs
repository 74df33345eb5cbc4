/*
 * Configuration access and a cache helper for the error-report classes.
 */
namespace PELVELIN.BLL.ErrorReport
{
    using System;

    using PELVELIN.DAL;

    public abstract class ErrorReportBase : BusinessBase
    {
        private static ErrorReportElement settings;
        public static ErrorReportElement Settings
        {
            get
            {
                return ConfigManager.Settings.ErrorReport;
            }
        }

        /// <summary>
        /// Inserts only when caching is on and the data is not null; the entry expires
        /// CacheDuration seconds after insertion, with no sliding window.
        /// </summary>
        protected static void CacheData(string key, object data)
        {

            if (Settings.EnableCaching && data != null)
            {

                Cache.Insert(key, data, null, System.DateTime.Now.AddSeconds(Settings.CacheDuration), System.TimeSpan.Zero);
            }

        }

    }
}
