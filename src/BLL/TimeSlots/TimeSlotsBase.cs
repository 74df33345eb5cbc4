/*
 * Base class for the time-slot business classes. It exposes the TimeSlots configuration section
 * and a cache-insert helper that honours that section's caching flag and duration.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;
namespace PELVELIN.BLL.TimeSlots
{
    public abstract class TimeSlotsBase : BusinessBase
    {
        public static TimeSlotsElement Settings
        {
            get { return DAL.ConfigManager.Settings.TimeSlots; }
        }
        /// <summary>
        /// Stores data with an absolute expiry and no sliding window; for example, with
        /// CacheDuration 300 an entry expires 300 seconds after insert however often it is read.
        /// Null data and a disabled flag both skip the insert.
        /// </summary>
        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching && data != null)
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
        }
    }
}
