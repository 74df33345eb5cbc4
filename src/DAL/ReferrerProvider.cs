/*
 * Maps referrer rows from a data reader into ReferrerContainer objects and declares the domain
 * lookup that concrete subclasses implement. The concrete class is chosen at runtime from a type
 * name in configuration and kept in a static field, so callers share one instance after the first
 * access. The collection helper walks the reader and hands each row to the single-row mapper,
 * which turns the comma-separated key columns into arrays.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;


namespace PELVELIN.DAL
{
    public abstract class ReferrerProvider : DataAdapter
    {
        private static ReferrerProvider instance;

        /// <summary>
        /// This provider follows the SINGLETON design pattern in which access to this 
        /// provider is consolidated through this property.
        /// </summary>
        public static ReferrerProvider Instance
        {
            // The first access builds the instance with Activator.CreateInstance from the
            // configured type name, and later accesses return the stored object. The configured
            // type must derive from ReferrerProvider and have a public parameterless constructor,
            // or the creation or the cast throws.
            get
            {
                if (instance == null)
                {
                    instance = (ReferrerProvider)Activator.CreateInstance(System.Type.GetType(PELVELIN.DAL.ConfigManager.Settings.Referrer.ProviderType));
                    return instance;
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs before any concrete subclass's own constructor body, so connection and caching
        /// settings are in place before any query.
        /// </summary>
        public ReferrerProvider()
        {
            ConnectionString = PELVELIN.DAL.ConfigManager.Settings.Account.ConnectionString;
            EnableCaching = PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching;
            CacheDuration = PELVELIN.DAL.ConfigManager.Settings.Account.CacheDuration;
        }

        protected virtual ReferrerContainer GetReferrerContainerFromDataReader(IDataReader reader)
        {
            ReferrerContainer container = new ReferrerContainer();
            container.ReferrerId = GetInteger(reader, "intReferrerId");
            container.ReferrerName = GetString(reader, "strReferrerName");
            container.ReferrerUrl = GetString(reader, "strReferrerUrl");
            container.TransactionKey = GetString(reader, "strTranKey");
            container.OverwriteLeadSource = GetBoolean(reader, "bitIsLeadSource");
            container.SourceId = GetInteger(reader, "intSourceId");
            container.Status = GetInteger(reader, "intStatus");
            string tempKeys = GetString(reader, "strQueryStringKeys");
            string keywordKeys = GetString(reader, "strKeywordParams");
            // Keys are split on every comma with no trimming. "a,b" gives ["a","b"], "a, b" keeps
            // the leading space in " b", and "a,,b" yields an empty middle entry.
            if (!String.IsNullOrEmpty(tempKeys))
            {
                if (tempKeys.Contains(","))
                    container.QueryStringKeys = tempKeys.Split(",".ToCharArray());
                else
                    container.QueryStringKeys = new string[] { tempKeys };
            }
            else
            {
                // An empty array rather than null, so callers can loop over QueryStringKeys
                // without a null check.
                container.QueryStringKeys = new List<string>().ToArray();
            }
            if (!String.IsNullOrEmpty(keywordKeys))
            {
                if (keywordKeys.Contains(","))
                {
                    container.TrackKeywordKeys = keywordKeys.Split(",".ToCharArray());
                }
                else
                {
                    container.TrackKeywordKeys = new string[] { keywordKeys };
                }
            }
            else
            {
                // Same empty-array rule as for QueryStringKeys.
                container.TrackKeywordKeys = new List<string>().ToArray();
            }
            return container;
        }

        protected virtual List<ReferrerContainer> GetReferrerContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReferrerContainer> collection = new List<ReferrerContainer>();
            // Reads from the reader's current position to its end. A reader with no rows gives an
            // empty list, and the reader is left exhausted.
            while (reader.Read())
            {
                collection.Add(GetReferrerContainerFromDataReader(reader));
            }
            return collection;
        }

        public abstract List<ReferrerContainer> RetrieveByDomain(string domainName);
    }
}
