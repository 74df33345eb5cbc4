/*
 * Shared base for revenue entities. It exposes the RevenueDetail configuration section and a
 * guarded helper for putting data in the cache.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PELVELIN.DAL;
using PELVELIN.BLL;

namespace PELVELIN.BLL.RevenueDetail
{
    /// <summary>
    /// Summary description for RevenueDetailBase
    /// </summary>
    public abstract class RevenueDetailBase : BusinessBase
    {
        public static RevenueDetailElement Settings
        {
            // Reads the section from ConfigManager on every access, so a change to the settings
            // object is seen by the next call.
            get { return ConfigManager.Settings.RevenueDetail; }
        }

        private static RevenueDetailElement settings;

        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching)
            {
                if (data != null)
                {
                    // Absolute expiry with no sliding window. With a CacheDuration of 300, the
                    // entry drops out five minutes after insertion however often it is read.
                    // Nothing is stored when caching is off or data is null.
                    Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
                }
            }
        }
    }
}
