/*
 * Shared base for scheduled communication entities. It holds the fields common to each
 * communication record, exposes the ScheduledCommunications configuration section, and offers a
 * guarded cache-insert helper for subclasses.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PELVELIN.DAL;

namespace PELVELIN.BLL.ScheduledCommunications
{
    /// <summary>
    /// Summary description for ScheduledCommunicationsBase
    /// </summary>
    public abstract class ScheduledCommunicationsBase : BusinessBase
    {
        /// <summary>
        /// Declared as Int64. The subclass constructor takes an int communication id, which widens
        /// into it without loss.
        /// </summary>
        public Int64 CommunicationId { get; set; }
        public Int64 ActivityHistoryId { get; set; }
        public Int64 LeadId { get; set; }
        public int AccountId { get; set; }
        public DateTime ScheduledTime { get; set; }
        public int Status { get; set; }
        public int CommunicationTypeId { get; set; }
        public static ScheduledCommunicationsElement Settings
        {
            // Read from ConfigManager on each access rather than kept between calls.
            get { return ConfigManager.Settings.ScheduledCommunications; }
        }

        private static ScheduledCommunicationsElement settings;

        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching)
            {
                if (data != null)
                {
                    // Stores data with an absolute expiry CacheDuration seconds from now and no
                    // sliding expiry. Nothing is cached when caching is disabled or data is null.
                    Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
                }
            }
        }
    }
}
