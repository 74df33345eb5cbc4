/*
 * Shared campaign properties with a StatusName label derived from Status, plus configuration
 * access and a cache helper for campaign classes.
 */
namespace PELVELIN.BLL.EmailCampaign
{
    using System;
    using PELVELIN.DAL;

    public abstract class EmailCampaignBase : BusinessBase
    {
        public Int32 CampaignId { get; set; }
        public String Name { get; set; }
        public Int32 Status { get; set; }
        public Int32 AccountId { get; set; }
        public Int32 TypeId { get; set; }
        public Int32 TemplateCount { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// Maps Status to a label: 0 gives Disabled, 1 gives Active, and any other value, for
        /// example 2 or -1, gives Deleted.
        /// </summary>
        public String StatusName
        {
            get
            {
                switch (Status)
                {
                    case 0:
                        return "Disabled";
                    case 1:
                        return "Active";
                    default:
                        return "Deleted";
                }
            }
        }

        private static EmailCampaignElement settings;
        /// <summary>
        /// Reads the configuration section on every access.
        /// </summary>
        public static EmailCampaignElement Settings
        {
            get
            {
                return ConfigManager.Settings.EmailCampaign;
            }
        }

        /// <summary>
        /// Stores data only when caching is enabled and the data is not null. The entry has an
        /// absolute expiry of CacheDuration seconds from now and no sliding window, so a value of
        /// 300 keeps it for five minutes.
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
