/*
 * Base for campaign job objects. It holds a job's ids, status, change type, lead, appointment and
 * timestamp, and maps JobTypeId and StatusId to labels. It also gives subclasses CacheData, which
 * stores a value only when campaign-job caching is switched on in configuration.
 */
using System;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.MarketingCampaign
{
    public abstract class CampaignJobBase: BusinessBase
    {
        private static CampaignJobElement settings;
        /// <summary>
        /// Hides the inherited Settings and rereads ConfigManager.Settings.CampaignJob on every
        /// access, so the cache switch and duration follow the current configuration.
        /// </summary>
        public static new CampaignJobElement Settings
        {
            get { return ConfigManager.Settings.CampaignJob; }
        }

        public long JobId { get; set; }

        public int AccountId { get; set; }

        public int CampaignId { get; set; }

        public int JobTypeId { get; set; }

        public int StatusId { get; set; }

        public string JobName
        {
            get
            {
                if (JobTypeId == 1) return "Reset Campaign"; // the only current option

                return "Unknown";
            }
        }

        public string StatusName
        {
            get
            {
                // Codes 3 to 5 and 7 to 15 have no label and read as "Unknown", as does any code
                // above 16.
                switch (StatusId)
                {
                    case 0:
                        return "Active";
                    case 1:
                        return "Processed";
                    case 2:
                        return "Deleted: CampaignReset";
                    case 6:
                        return "Deleted: Manually";
                    case 16:
                        return "Deleted";

                    default:
                        return "Unknown";
                }
            }
        }

        public int ChangeTypeId { get; set; }

        public long FlowChartItemId { get; set; }

        public long LeadId { get; set; }

        public long AppointmentId { get; set; }

        public DateTime TimeStamp { get; set; }

        protected static void CacheData(string key, object data)
        {
            // Null data is skipped. Otherwise the entry expires CacheDuration seconds after
            // insertion, so 300 gives five minutes, with no sliding renewal and no dependency.
            if (Settings.EnableCaching && data != null) Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
        }
    }
}
