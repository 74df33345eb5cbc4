using System;
using System.Web;
using System.Web.UI;
using System.Web.Caching;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Referrer
{
    /// <summary>
    /// Thin adapter so callers can depend on IReferrerDal instead of the static Referrer methods.
    /// </summary>
    public class ReferrerDal : IReferrerDal
    {
        #region referrer methods
        public List<PELVELIN.BLL.Referrer.Referrer> RetrieveByDomain(string domainName)
        {
            return Referrer.RetrieveByDomain(domainName);
        }
        #endregion
    }

    public class Referrer : ReferrerBase
    {
        #region properties
        public bool IsUTM { get; set; }
        public bool IsPaidAdvertising { get; set; }
        #endregion

        #region constructors
        public Referrer() { }

        public Referrer(int referrerId, string referrerName, string referrerUrl, string transactionKey, string[] queryStringKeys
            , string[] trackKeywordsKeys, int sourceId, bool overwriteLeadSource)
        {
            this.ReferrerId = referrerId;
            this.ReferrerName = referrerName;
            this.ReferrerUrl = referrerUrl;
            this.OverwriteLeadSource = overwriteLeadSource;
            this.QueryStringKeys = queryStringKeys;
            this.SourceId = sourceId;
            this.TrackKeywordKeys = trackKeywordsKeys;
            this.TransactionKey = transactionKey;
        }
        #endregion

        #region referrer methods
        /// <summary>
        /// Cache key is "rurl_" plus the lower-cased domain, so lookups are case-insensitive in the
        /// cache; a null domainName throws before any lookup.
        /// </summary>
        public static List<Referrer> RetrieveByDomain(string domainName)
        {
            List<Referrer> items = null;
            string key = string.Format("rurl_{0}", domainName.ToLower());
            // The read side checks the LeadSource caching flag, but CacheData writes only when the
            // Referrer flag is on, so the two settings must agree for caching to take effect.
            if (ConfigManager.Settings.LeadSource.EnableCaching && BusinessBase.Cache[key] != null)
            {
                items = (List<Referrer>)BusinessBase.Cache[key];
            }
            else
            {
                items = GetReferrerCollectionFromContainerCollection(SiteProvider.Referrer.RetrieveByDomain(domainName));
                // Empty results are not cached, so a domain with no referrers hits the data
                // provider on every call.
                if (items.Count > 0)
                {
                    CacheData(key, items);
                }
            }
            return items;
        }

        /// <summary>
        /// Returns null for a null container; Status is not copied and stays at its default of
        /// zero.
        /// </summary>
        public static Referrer GetReferrerFromContainer(ReferrerContainer container)
        {
            if (container == null)
            {
                return null;
            }

            Referrer item = new Referrer()
            {
                ReferrerId = container.ReferrerId,
                ReferrerName = container.ReferrerName,
                ReferrerUrl = container.ReferrerUrl,
                OverwriteLeadSource = container.OverwriteLeadSource,
                QueryStringKeys = container.QueryStringKeys,
                SourceId = container.SourceId,
                TrackKeywordKeys = container.TrackKeywordKeys,
                TransactionKey = container.TransactionKey
            };

            return item;
        }

        /// <summary>
        /// Each null container in the record set becomes a null entry in the list, so the result
        /// count always equals the input count; a null record set throws.
        /// </summary>
        public static List<Referrer> GetReferrerCollectionFromContainerCollection(List<ReferrerContainer> recordSet)
        {
            List<Referrer> list = new List<Referrer>();
            foreach (ReferrerContainer container in recordSet)
            {
                list.Add(GetReferrerFromContainer(container));
            }
            return list;
        }
        #endregion
    }

    public abstract class ReferrerBase : BusinessBase
    {
        #region Properties
        /// A sequentially assigned integer serving as the unique primary key for the Referrer table.
        public int ReferrerId { get; set; }

        /// An integer relationally connecting the referrer to its assigned leadsource value.
        public int SourceId { get; set; }

        /// A string specifying the name of the given referrer.
        public string ReferrerName { get; set; }

        /// The complete url of the referrer being identified.
        public string ReferrerUrl { get; set; }

        /// The transaction key specifies the value that indicates a referrer has brought the specified user to the web site.
        public string TransactionKey { get; set; }

        /// An array of query string values that would indicate visitor traffic resulting from a given referrer.
        public string[] QueryStringKeys { get; set; }

        /// An array of key words to track when determining if a referrer is responsible for traffic to the web site.
        public string[] TrackKeywordKeys { get; set; }

        /// A specified value indicating whether to overwrite or not overwrite a leadsource that is already set.
        public bool OverwriteLeadSource { get; set; }

        /// An integer indicating the status of the referrer.
        public int Status { get; set; }

        public static ReferrerElement Settings
        {
            get
            {
                return ConfigManager.Settings.Referrer;
            }
        }
        #endregion

        /// <summary>
        /// Uses the Referrer section's caching flag and duration, which are separate from the
        /// LeadSource settings consulted when reading.
        /// </summary>
        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching && data != null)
                BusinessBase.Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
        }
    }
}
