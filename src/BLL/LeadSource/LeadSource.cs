#region Using Directives

using System;
using System.Collections.Generic;

using PELVELIN.DAL;

#endregion

namespace PELVELIN.BLL.LeadSource
{
    /// <summary>
    /// Represents a LeadSourceDal object. By comparison, the Business Logic for MercuryLeadSource is stored in LeadSource.cs instead of MercuryLeadSource.cs.
    /// </summary>
    public class LeadSourceDal: ILeadSourceDal
    {
        /// <summary>
        /// Retrieves a list of lead sources by account id.
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public List<PELVELIN.BLL.LeadSource.LeadSource> RetrieveByAccountId(int accountId)
        {
            // Cached per account when caching is enabled.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveByAccountId(accountId);
        }

        /// <summary>
        /// Retrieves the referrer for this business.
        /// </summary>
        /// <returns></returns>
        public List<PELVELIN.BLL.LeadSource.LeadSource> RetrieveReferrer()
        {
            // Goes through a single global cache entry, so every caller receives the same list.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveReferrer();
        }

        /// <summary>
        /// Retrieves all referrers for all businesses.
        /// </summary>
        /// <returns></returns>
        public List<PELVELIN.BLL.LeadSource.LeadSource> RetrieveAllReferrers()
        {
            // Goes through a single global cache entry under a key separate from
            // RetrieveReferrer's.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveAllReferrers();
        }

        /// <summary>
        /// Retrieves a list of lead sources by accounts linked to a partner.
        /// </summary>
        /// <param name="partnerId"></param>
        /// <returns></returns>
        public List<PELVELIN.BLL.LeadSource.LeadSource> RetrieveByPartnerId(int partnerId)
        {
            // Cached per partner when caching is enabled.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveByPartnerId(partnerId);
        }

        /// <summary>
        /// Retrieves all hidden lead sources.
        /// </summary>
        /// <returns></returns>
        public List<PELVELIN.BLL.LeadSource.LeadSource> RetrieveAllHiddentLeadSources()
        {
            // Goes through one global cache entry.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveAllHiddentLeadSources();
        }

        /// <summary>
        /// Retrieves a lead source with the given ID.
        /// </summary>
        /// <param name="leadSourceId"></param>
        /// <returns></returns>
        public PELVELIN.BLL.LeadSource.LeadSource RetrieveByLeadSourceId(int leadSourceId)
        {
            // Not cached. It returns null when the provider finds no match.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveByLeadSourceId(leadSourceId);
        }

        /// <summary>
        /// Retrieve lead source by name and account.
        /// </summary>
        /// <param name="accountId"> </param>
        /// <param name="leadSourceName"></param>
        /// <returns></returns>
        public PELVELIN.BLL.LeadSource.LeadSource RetrieveByLeadSourceNameAndAccountId(int accountId, string leadSourceName)
        {
            // Not cached. It returns null when the provider finds no match.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveByLeadSourceNameAndAccountId(accountId, leadSourceName);
        }

        /// <summary>
        /// Retrieves a lead source by the transaction key and account ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="transactionKey"></param>
        /// <returns></returns>
        public PELVELIN.BLL.LeadSource.LeadSource RetrieveByTransactionKeyAndAccountId(int accountId, string transactionKey)
        {
            // Not cached. It returns null when the provider finds no match.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveByTransactionKeyAndAccountId(accountId, transactionKey);
        }

        /// <summary>
        /// Retrieves the full details of a lead source, including the outgoing and external mappings.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceId"></param>
        /// <returns></returns>
        public PELVELIN.DAL.LeadSourceContainer RetrieveFullDetails(int accountId, int leadSourceId)
        {
            // Returns the provider's container directly, without caching or conversion.
            return PELVELIN.BLL.LeadSource.LeadSource.RetrieveFullDetails(accountId, leadSourceId);
        }

        /// <summary>
        /// Saves an external lead source to the database.
        /// </summary>
        /// <param name="externalLeadSource"></param>
        /// <returns></returns>
        public int ExternalLeadSourcePersist(ExternalLeadSourceContainer externalLeadSource)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.ExternalLeadSourcePersist(externalLeadSource);
        }

        /// <summary>
        /// Removes an external lead source from the database.
        /// </summary>
        /// <param name="externalLeadSource"></param>
        public void ExternalLeadSourceRemove(ExternalLeadSourceContainer externalLeadSource)
        {
            PELVELIN.BLL.LeadSource.LeadSource.ExternalLeadSourceRemove(externalLeadSource);
        }

        /// <summary>
        /// Retrieves all external lead sources for an account by account ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="includeDeleted"></param>
        /// <returns></returns>
        public List<ExternalLeadSourceRelationshipContainer> ExternalLeadSourcesRetrieveByAccountId(int accountId, bool includeDeleted)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.ExternalLeadSourcesRetrieveByAccountId(accountId, includeDeleted);
        }

        /// <summary>
        /// Sets the default external lead source for an account.
        /// </summary>
        /// <param name="externalLeadSource"></param>
        public void ExternalLeadSourceSetDefault(ExternalLeadSourceDefaultContainer externalLeadSource)
        {
            PELVELIN.BLL.LeadSource.LeadSource.ExternalLeadSourceSetDefault(externalLeadSource);
        }

        /// <summary>
        /// Retrieves the default external lead source for an account.
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public PELVELIN.DAL.ExternalLeadSourceDefaultContainer ExternalLeadSourceRetrieveDefaultByAccountId(int accountId)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.ExternalLeadSourceRetrieveDefaultByAccountId(accountId);
        }

        #region Lead Source New Structure

        /// <summary>
        /// Retrieves all lead source types.
        /// </summary>
        /// <returns></returns>
        public List<LeadSourceTypeContainer> LeadSourceTypesRetrieveAll()
        {
            // Cached globally, and only when the list is non-empty.
            return PELVELIN.BLL.LeadSource.LeadSource.LeadSourceTypesRetrieveAll();
        }

        /// <summary>
        /// Retrieves all mercury lead sources for an account.
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public List<MercuryLeadSource> MercuryLeadSourceRetrieveByAccountId(int accountId)
        {
            // Not cached.
            return PELVELIN.BLL.LeadSource.LeadSource.MercuryLeadSourceRetrieveByAccountId(accountId);
        }

        /// <summary>
        /// Retrieves a mercury lead source with the given ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceId"></param>
        /// <returns></returns>
        public MercuryLeadSource MercuryLeadSourceRetrieveById(int accountId, int leadSourceId)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.MercuryLeadSourceRetrieveById(accountId, leadSourceId);
        }

        /// <summary>
        /// Forwards to LeadSource.UpdateNotifyTime and returns its result unchanged.
        /// </summary>
        public bool UpdateNotifyTime(int accountId, int leadSourceId, int timeFrame)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.UpdateNotifyTime(accountId, leadSourceId, timeFrame);
        }

        /// <summary>
        /// Saves a lead source.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public int CreateOrUpdate(LeadSourceContainer container)
        {
            // Writes through the provider and does not clear any cached lead source lists.
            return PELVELIN.BLL.LeadSource.LeadSource.CreateOrUpdate(container);
        }

        /// <summary>
        /// Persists changes to the given account record.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>               
        public int PersistToAccount(LeadSourceContainer container)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.PersistToAccount(container);
        }

        /// <summary>
        /// Saves an mail house mapping to the database.
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public int OutgoingLeadSourceMappingPersist(LeadSourceMappingContainer mapping)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.OutgoingLeadSourceMappingPersist(mapping);
        }

        /// <summary>
        /// Removes an mail house mapping from the database.
        /// </summary>
        /// <param name="mapping"></param>
        public void OutgoingLeadSourceMappingsRemove(LeadSourceMappingContainer mapping)
        {
            PELVELIN.BLL.LeadSource.LeadSource.OutgoingLeadSourceMappingsRemove(mapping);
        }

        /// <summary>
        /// Retrieves the mail house mapping for the given account and lead source.
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <param name="leadSourceId">Lead source ID</param>
        /// <returns></returns>
        public LeadSourceMappingContainer OutgoingLeadSourceMappingRetrieveByLeadSource(int accountId, int leadSourceId)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.OutgoingLeadSourceMappingRetrieveByLeadSource(accountId, leadSourceId);
        }

        /// <summary>
        /// Retrieves the mail house mapping for the given account.
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <returns></returns>
        public List<LeadSourceMappingContainer> OutgoingLeadSourceMappingRetrieveByAccount(int accountId)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.OutgoingLeadSourceMappingRetrieveByAccount(accountId);
        }

        /// <summary>
        /// Saves a lead source mapping.
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public int SaveLeadSourceMapping(LeadSourceMappingContainer mapping)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.SaveLeadSourceMapping(mapping);
        }

        /// <summary>
        /// Saves a lead source mapping.
        /// </summary>
        /// <param name="mapping"></param>
        public void LeadSourceMappingsAdd(LeadSourceMappingContainer mapping)
        {
            PELVELIN.BLL.LeadSource.LeadSource.LeadSourceMappingsAdd(mapping);
        }

        /// <summary>
        /// Removes a lead source mapping from the database.
        /// </summary>
        /// <param name="mapping"></param>
        public void LeadSourceMappingsRemove(LeadSourceMappingContainer mapping)
        {
            PELVELIN.BLL.LeadSource.LeadSource.LeadSourceMappingsRemove(mapping);
        }

        /// <summary>
        /// Retrieves a lead source mapping with given account and lead source ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="LeadSourceId"></param>
        /// <returns></returns>
        public List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveByLeadSource(int accountId, int LeadSourceId)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.LeadSourceMappingsRetrieveByLeadSource(accountId, LeadSourceId);
        }

        /// <summary>
        /// Retrieves all lead source mappings for the specified account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveAll(int accountId)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.LeadSourceMappingsRetrieveAll(accountId);
        }

        /// <summary>
        /// Removes all lead source mappings for the specified account and lead source
        /// combination.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="LeadSourceId"></param>
        public void LeadSourceMappingsRemoveByLeadSourceId(int accountId, int LeadSourceId)
        {
            PELVELIN.BLL.LeadSource.LeadSource.LeadSourceMappingsRemoveByLeadSourceId(accountId, LeadSourceId);
        }

        /// <summary>
        /// Saves a lead source type mapping.
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public int SaveLeadSourceTypeMapping(LeadSourceTypeMappingContainer mapping)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.SaveLeadSourceTypeMapping(mapping);
        }

        /// <summary>
        /// Saves a lead source type mapping.
        /// </summary>
        /// <param name="mapping"></param>
        public void LeadSourceTypeMappingsAdd(LeadSourceTypeMappingContainer mapping)
        {
            PELVELIN.BLL.LeadSource.LeadSource.LeadSourceTypeMappingsAdd(mapping);
        }

        /// <summary>
        /// Removes a lead source type mapping from the database.
        /// </summary>
        /// <param name="mapping"></param>
        public void LeadSourceTypeMappingsRemove(LeadSourceTypeMappingContainer mapping)
        {
            PELVELIN.BLL.LeadSource.LeadSource.LeadSourceTypeMappingsRemove(mapping);
        }

        /// <summary>
        /// Retrieves the lead source type mappings with given account and lead source type ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceTypeId"></param>
        /// <returns></returns>
        public List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveByLeadSourceType(int accountId, int leadSourceTypeId)
        {
            // Cached per account and type when caching is enabled.
            return PELVELIN.BLL.LeadSource.LeadSource.LeadSourceTypeMappingsRetrieveByLeadSourceType(accountId, leadSourceTypeId);
        }

        /// <summary>
        /// Retrieves all lead source type mappings for the specified account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveAll(int accountId)
        {
            // Served from the account-wide cache entry when one exists.
            return PELVELIN.BLL.LeadSource.LeadSource.LeadSourceTypeMappingsRetrieveAll(accountId);
        }

        /// <summary>
        /// Bypasses the cache entirely. Use it where a just-saved mapping must be visible before
        /// the cached list expires.
        /// </summary>
        public List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveAllIgnoreCache(int accountId)
        {
            return PELVELIN.BLL.LeadSource.LeadSource.LeadSourceTypeMappingsRetrieveAllIgnoreCache(accountId);
        }

        /// <summary>
        /// Removes all lead source mappings for the specified account and lead source type
        /// combination.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceTypeId"></param>
        public void LeadSourceTypeMappingsRemoveByLeadSourceTypeId(int accountId, int leadSourceTypeId)
        {
            PELVELIN.BLL.LeadSource.LeadSource.LeadSourceTypeMappingsRemoveByLeadSourceTypeId(accountId, leadSourceTypeId);
        }

        #endregion
    }

    /// <summary>
    /// The Business Logic for MercuryLeadSource is stored in LeadSource.cs instead of MercuryLeadSource.cs.
    /// </summary>
    public class LeadSource : LeadSourceBase
    {
        private int leadSourceId;
        private string name;
        private string transactionKey;
        private bool isDeleted;
        private bool isPPC;
        private bool isEMR;
        private int accountId;
        private int repId;

        private bool isPrimaryLeadSource;
        private DateTime createDate;

        private int timeFrame;

        #region Properties
        
        /// <summary>
        /// Gets or sets the integer value representing the ID of the LeadSource.
        /// </summary>
        public int LeadSourceId
        {
            get
            {
                return leadSourceId;
            }
            set
            {
                leadSourceId = value;
            }
        }

        /// <summary>
        /// Gets or sets the string value representing the name of the LeadSource.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Gets or sets the string value representing the transaction key for the LeadSource.
        /// </summary>
        public string TransactionKey
        {
            get
            {
                return transactionKey;
            }
            set
            {
                transactionKey = value;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value representing whether the LeadSource is deleted or not.
        /// </summary>
        public bool IsDeleted
        {
            get
            {
                return isDeleted;
            }
            set
            {
                isDeleted = value;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value representing whether the LeadSource is a Pay Per Click or not.
        /// </summary>
        public bool IsPPC
        {
            get
            {
                return isPPC;
            }
            set
            {
                isPPC = value;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value representing whether the LeadSource is an Email Marketing or not.
        /// </summary>
        public bool IsEMR
        {
            get
            {
                return isEMR;
            }
            set
            {
                isEMR = value;
            }
        }

        /// <summary>
        /// Gets or sets the integer value representing the account that the LeadSource is linked to.
        /// </summary>
        public int AccountId
        {
            get
            {
                return accountId;
            }
            set
            {
                accountId = value;
            }
        }

        /// <summary>
        /// Gets or sets the integer value representing the ID for the Rep that the LeadSource is related to.
        /// </summary>
        public int RepId
        {
            get
            {
                return repId;
            }
            set
            {
                repId = value;
            }
        }

        /// <summary>
        /// Copied from the container in GetLeadSourceFromContainer. None of the constructors set
        /// it.
        /// </summary>
        public int TimeFrame
        {
            get
            {
                return this.timeFrame;
            }
            set
            {
                this.timeFrame = value;
            }
        }

        /// <summary>
        /// Gets or sets the boolean value representing whether the lead source is the primary lead source for the account that it is linked to.
        /// </summary>
        public bool IsPrimaryLeadSource
        {
            get
            {
                return isPrimaryLeadSource;
            }
            set
            {
                isPrimaryLeadSource = value;
            }
        }

        /// <summary>
        /// Gets or sets the DateTime when the LeadSource was created.
        /// </summary>
        public DateTime CreateDate
        {
            get
            {
                return createDate;
            }
            set
            {
                createDate = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the LeadSource class.
        /// </summary>
        public LeadSource()
                : base()
        {
            // Blank
        }

        /// <summary>
        /// Initializes a new instance of the LeadSource class.
        /// </summary>
        public LeadSource(int leadSourceId, string leadSourceName, string leadSourceTransactionKey, bool isDeleted, bool isPPC, bool isEMR, bool overwriteLeadSource, DateTime createDate)
        {
            // Used when no account is known: AccountId is forced to 0 and RepId keeps its default
            // of 0.
            LeadSourceId = leadSourceId;
            Name = leadSourceName;
            TransactionKey = leadSourceTransactionKey;
            IsDeleted = isDeleted;
            IsPPC = isPPC;
            IsEMR = isEMR;
            AccountId = 0;
            // The overwriteLeadSource argument is stored as IsPrimaryLeadSource.
            IsPrimaryLeadSource = overwriteLeadSource;
            CreateDate = createDate;
        }

        /// <summary>
        /// Initializes a new instance of the LeadSource class.
        /// </summary>
        public LeadSource(int leadSourceId, string leadSourceName, string leadSourceTransactionKey, bool isDeleted, bool isPPC, bool isEMR, int accountId, bool overwriteLeadSource, DateTime createDate)
        {
            // Same as the eight-argument constructor, but with an explicit account ID. RepId stays
            // 0.
            LeadSourceId = leadSourceId;
            Name = leadSourceName;
            TransactionKey = leadSourceTransactionKey;
            IsDeleted = isDeleted;
            IsPPC = isPPC;
            IsEMR = isEMR;
            AccountId = accountId;
            IsPrimaryLeadSource = overwriteLeadSource;
            CreateDate = createDate;
        }

        /// <summary>
        /// Initializes a new instance of the LeadSource class.
        /// </summary>
        public LeadSource(int leadSourceId, string leadSourceName, string leadSourceTransactionKey, bool isDeleted, bool isPPC, bool isEMR, int accountId, int repId, bool overwriteLeadSource, DateTime createDate)
        {
            // The only constructor that sets RepId. GetLeadSourceFromContainer uses it.
            LeadSourceId = leadSourceId;
            Name = leadSourceName;
            TransactionKey = leadSourceTransactionKey;
            IsDeleted = isDeleted;
            IsPPC = isPPC;
            IsEMR = isEMR;
            AccountId = accountId;
            RepId = repId;
            IsPrimaryLeadSource = overwriteLeadSource;
            CreateDate = createDate;
        }


        #endregion

        #region Methods

        #region Static Methods

        /// <summary>
        /// Retrieve all lead sources by account id
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns>List of lead sources</returns>
        public static List<LeadSource> RetrieveByAccountId(int accountId)
        {
            List<LeadSource> recordList = null;

            string key = string.Format("LeadSourcesByAccountId_{0}", accountId);
            // The cache is only read when caching is enabled and an entry exists under this key.
            // Otherwise the provider is queried, which also covers an entry that has expired.
            if (Settings.EnableCaching && Cache[key] != null)
            {
                // The cached list instance itself is returned to every caller. Changes a caller
                // makes to it show up for later callers until the entry expires.
                recordList = (List<LeadSource>)Cache[key];
            }
            else
            {
                recordList = GetLeadSourceCollectionFromContainerCollection( SiteProvider.LeadSource.GetByAccountId(accountId) );
                // Only non-empty results are cached. An account with no lead sources goes back to
                // the provider on every call instead of having an empty list held until the cache
                // expires.
                if (recordList.Count > 0) CacheData(key, recordList);
            }

            return recordList;
        }

        /// <summary>
        /// Skips the cache read and always queries the provider. A non-empty result still replaces
        /// the entry under the same key that RetrieveByAccountId reads, so this method can be used
        /// to refresh that entry.
        /// </summary>
        public static List<LeadSource> RetrieveByAccountIdNoCache(int accountId)
        {
            List<LeadSource> recordList = null;

            // This key must stay identical to the one in RetrieveByAccountId, or the refreshed
            // list would not be seen by cached reads.
            string key = string.Format("LeadSourcesByAccountId_{0}", accountId);

            recordList = GetLeadSourceCollectionFromContainerCollection(SiteProvider.LeadSource.GetByAccountId(accountId));
            if (recordList.Count > 0) CacheData(key, recordList);

            return recordList;
        }


        /// <summary>
        /// Retrieves the referrer for this business
        /// </summary>
        /// <returns></returns>
        public static List<LeadSource> RetrieveReferrer()
        {
            List<LeadSource> recordList = null;

            // A single fixed key with no account or business component. Every caller in this
            // application domain shares the same cached referrer list.
            string key = string.Format("Referrer");
            if (Settings.EnableCaching && Cache[key] != null)
            {
                recordList = (List<LeadSource>)Cache[key];
            }
            else
            {
                recordList = GetLeadSourceCollectionFromContainerCollection( SiteProvider.LeadSource.GetReferrer() );
                if (recordList.Count > 0) CacheData(key, recordList);
            }

            return recordList;
        }

        /// <summary>
        /// Retrieves all referrers in the system
        /// </summary>
        /// <returns></returns>
        public static List<LeadSource> RetrieveAllReferrers()
        {
            List<LeadSource> recordList = null;

            // A fixed key shared by all callers. It differs from "Referrer" so that the two lists
            // never overwrite each other.
            string key = string.Format("ReferrerAll");
            if (Settings.EnableCaching && Cache[key] != null)
            {
                recordList = (List<LeadSource>)Cache[key];
            }
            else
            {
                recordList = GetLeadSourceCollectionFromContainerCollection(SiteProvider.LeadSource.RetrieveAllReferrers());
                if (recordList.Count > 0) CacheData(key, recordList);
            }

            return recordList;
        }

        /// <summary>
        /// Retrieve all lead sources by partner id.
        /// </summary>
        /// <param name="partnerId"></param>
        /// <returns>List of lead sources</returns>
        public static List<LeadSource> RetrieveByPartnerId(int partnerId)
        {
            List<LeadSource> recordList = null;

            // The key contains the partner ID, so each partner's list is cached separately. For
            // example, partner 7 uses "LeadSourcesByPartnerId_7".
            string key = string.Format("LeadSourcesByPartnerId_{0}", partnerId);
            if (Settings.EnableCaching && Cache[key] != null)
            {
                recordList = (List<LeadSource>)Cache[key];
            }
            else
            {
                recordList = GetLeadSourceCollectionFromContainerCollection( SiteProvider.LeadSource.GetByPartnerId(partnerId) );
                if (recordList.Count > 0) CacheData(key, recordList);
            }

            return recordList;
        }

        /// <summary>
        /// Retrieves all hidden lead sources
        /// </summary>
        /// <returns></returns>
        public static List<LeadSource> RetrieveAllHiddentLeadSources()
        {
            List<LeadSource> recordList = null;

            // A fixed key, because this list does not depend on any account or partner.
            string key = "HiddenLeadSources";
            if (Settings.EnableCaching && Cache[key] != null)
            {
                recordList = (List<LeadSource>)Cache[key];
            }
            else
            {
                recordList = GetLeadSourceCollectionFromContainerCollection( SiteProvider.LeadSource.RetrieveAllHiddentLeadSources() );
                if (recordList.Count > 0) CacheData(key, recordList);
            }

            return recordList;
        }

        /// <summary>
        /// Returns false instead of throwing when purging fails, so callers only learn whether the
        /// purge succeeded. The empty prefix is passed through to PurgeCacheItems as it stands.
        /// </summary>
        public static bool ClearCache()
        {
            try
            {
                PurgeCacheItems("");
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieve a LeadSources by the LeadSourceId.
        /// </summary>
        public static LeadSource RetrieveByLeadSourceId(int leadSourceId)
        {
            return GetLeadSourceFromContainer(SiteProvider.LeadSource.GetById(leadSourceId));
        }

        /// <summary>
        /// Retrieve lead source by name and account.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceName"></param>
        /// <returns></returns>
        public static LeadSource RetrieveByLeadSourceNameAndAccountId(int accountId, string leadSourceName)
        {
            return GetLeadSourceFromContainer(SiteProvider.LeadSource.GetByNameAndAccountId(accountId, leadSourceName));
        }

        /// <summary>
        /// Retrieve lead source by transaction key and account.
        /// </summary>
        public static LeadSource RetrieveByTransactionKeyAndAccountId(int accountId, string transactionKey)
        {
            return GetLeadSourceFromContainer(SiteProvider.LeadSource.GetByTransactionKeyAndAccountId(accountId, transactionKey));
        }

        /// <summary>
        /// Saves a lead source.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static int CreateOrUpdate(LeadSourceContainer container)
        {
            // The save goes straight to the provider and touches no cache entry. Cached lists that
            // include this lead source keep their old contents until they expire or are purged.
            int returnValue = SiteProvider.LeadSource.CreateOrUpdate(container);

            return returnValue;
        }

        /// <summary>
        /// Persists changes to the given account record.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static int PersistToAccount(LeadSourceContainer container)
        {
            int returnValue = SiteProvider.LeadSource.PersistToAccount(container);

            return returnValue;
        }

        /// <summary>
        /// Retrieves the full details of a lead source.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceId"></param>
        /// <returns>A LeadSourceContainer object containing all of the details for the
        /// lead source.</returns>
        public static LeadSourceContainer RetrieveFullDetails(int accountId, int leadSourceId)
        {
            return SiteProvider.LeadSource.RetrieveFullDetails(accountId, leadSourceId);
        }

        /// <summary>
        /// Saves an external lead source to the database.
        /// </summary>
        /// <param name="externalLeadSource"></param>
        /// <returns></returns>
        public static int ExternalLeadSourcePersist(ExternalLeadSourceContainer externalLeadSource)
        {
            return SiteProvider.LeadSource.ExternalLeadSourcePersist(externalLeadSource);
        }

        /// <summary>
        /// Removes an external lead source from the database.
        /// </summary>
        /// <param name="externalLeadSource"></param>
        public static void ExternalLeadSourceRemove(ExternalLeadSourceContainer externalLeadSource)
        {
            SiteProvider.LeadSource.ExternalLeadSourceRemove(externalLeadSource);
        }

        /// <summary>
        /// Retrieves all external lead sources for an account by account ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="includeDeleted"> </param>
        /// <returns></returns>
        public static List<ExternalLeadSourceRelationshipContainer> ExternalLeadSourcesRetrieveByAccountId(int accountId, Boolean includeDeleted)
        {
            return SiteProvider.LeadSource.ExternalLeadSourceByAccountId(accountId, includeDeleted);
        }

        /// <summary>
        /// Sets the default external lead source for an account.
        /// </summary>
        /// <param name="externalLeadSource"></param>
        public static void ExternalLeadSourceSetDefault(ExternalLeadSourceDefaultContainer externalLeadSource)
        {
            SiteProvider.LeadSource.ExternalLeadSourceSetDefault(externalLeadSource);
        }

        /// <summary>
        /// Retrieves the default external lead source for an account.
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static ExternalLeadSourceDefaultContainer ExternalLeadSourceRetrieveDefaultByAccountId(int accountId)
        {
            return PELVELIN.DAL.SiteProvider.LeadSource.ExternalLeadSourceRetrieveDefaultByAccountId(accountId);
        }

        #region Lead Source New Structure

        /// <summary>
        /// Retrieves all lead source types.
        /// </summary>
        /// <returns></returns>
        public static List<LeadSourceTypeContainer> LeadSourceTypesRetrieveAll()
        {
            List<LeadSourceTypeContainer> lstContainers = null;

            // Lead source types are cached under one global key, and only when at least one type
            // comes back.
            string key = "LeadSourceTypes";
            if (Settings.EnableCaching && Cache[key] != null)
            {
                // The cast relies on nothing else storing a different type under
                // "LeadSourceTypes". Any other writer to this key would cause an
                // InvalidCastException here.
                lstContainers = (List<LeadSourceTypeContainer>) Cache[key];
            }
            else
            {
                lstContainers = SiteProvider.LeadSource.LeadSourceTypesRetrieveAll();
                if (lstContainers.Count > 0) CacheData(key, lstContainers);
            }
            
            return lstContainers;
        }

        /// <summary>
        /// Retrieves all mercury lead sources for an account.
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static List<MercuryLeadSource> MercuryLeadSourceRetrieveByAccountId(int accountId)
        {
            // Not cached: every call reaches the provider.
            return GetMercuryLeadSourceCollectionFromContainerCollection( SiteProvider.LeadSource.MercuryLeadSourceRetrieveByAccountId(accountId) );
        }

        /// <summary>
        /// Retrieves a mercury lead source with the given ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceId"></param>
        /// <returns></returns>
        public static MercuryLeadSource MercuryLeadSourceRetrieveById(int accountId, int leadSourceId)
        {
            return GetMercuryLeadSourceFromContainer( SiteProvider.LeadSource.MercuryLeadSourceRetrieveById(accountId, leadSourceId) );
        }

        public static bool UpdateNotifyTime(int accountId, int leadSourceId, int timeFrame)
        {
            // The provider's boolean result is passed back unchanged to the caller.
            return PELVELIN.DAL.SiteProvider.LeadSource.UpdateNotifyTime(accountId, leadSourceId, timeFrame);
        }

        /// <summary>
        /// Saves an mail house mapping to the database.
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public static int OutgoingLeadSourceMappingPersist(LeadSourceMappingContainer mapping)
        {
            return SiteProvider.LeadSource.OutgoingLeadSourceMappingPersist(mapping);
        }

        /// <summary>
        /// Removes an mail house mapping from the database.
        /// </summary>
        /// <param name="mapping"></param>
        public static void OutgoingLeadSourceMappingsRemove(LeadSourceMappingContainer mapping)
        {
            SiteProvider.LeadSource.OutgoingLeadSourceMappingsRemove(mapping);
        }

        /// <summary>
        /// Retrieves the mail house mapping for the given account and lead source.
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <param name="leadSourceId">Lead source ID</param>
        /// <returns></returns>
        public static LeadSourceMappingContainer OutgoingLeadSourceMappingRetrieveByLeadSource(int accountId, int leadSourceId)
        {
            return SiteProvider.LeadSource.OutgoingLeadSourceMappingRetrieveByLeadSource(accountId, leadSourceId);
        }

        /// <summary>
        /// Retrieves the mail house mapping for the given account.
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <returns></returns>
        public static List<LeadSourceMappingContainer> OutgoingLeadSourceMappingRetrieveByAccount(int accountId)
        {
            return SiteProvider.LeadSource.OutgoingLeadSourceMappingRetrieveByAccount(accountId);
        }

        /// <summary>
        /// Saves a lead source mapping.
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public static int SaveLeadSourceMapping(LeadSourceMappingContainer mapping)
        {
            return SiteProvider.LeadSource.SaveLeadSourceMapping(mapping);
        }

        /// <summary>
        /// Saves a lead source mapping.
        /// </summary>
        /// <param name="mapping"></param>
        public static void LeadSourceMappingsAdd(LeadSourceMappingContainer mapping)
        {
            SiteProvider.LeadSource.LeadSourceMappingsAdd(mapping);
        }

        /// <summary>
        /// Removes a lead source mapping from the database.
        /// </summary>
        /// <param name="mapping"></param>
        public static void LeadSourceMappingsRemove(LeadSourceMappingContainer mapping)
        {
            SiteProvider.LeadSource.LeadSourceMappingsRemove(mapping);
        }

        /// <summary>
        /// Retrieves a lead source mapping with given account and lead source ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="LeadSourceId"></param>
        /// <returns></returns>
        public static List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveByLeadSource(int accountId, int LeadSourceId)
        {
            return SiteProvider.LeadSource.LeadSourceMappingsRetrieveByLeadSource(accountId, LeadSourceId);
        }

        /// <summary>
        /// Retrieves all lead source mappings for the specified account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveAll(int accountId)
        {
            return SiteProvider.LeadSource.LeadSourceMappingsRetrieveAll(accountId);
        }

        /// <summary>
        /// Removes all lead source mappings for the specified account and lead source
        /// combination.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="LeadSourceId"></param>
        public static void LeadSourceMappingsRemoveByLeadSourceId(int accountId, int LeadSourceId)
        {
            SiteProvider.LeadSource.LeadSourceMappingsRemoveByLeadSourceId(accountId, LeadSourceId);
        }

        /// <summary>
        /// Saves a lead source type mapping.
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public static int SaveLeadSourceTypeMapping(LeadSourceTypeMappingContainer mapping)
        {
            return SiteProvider.LeadSource.SaveLeadSourceTypeMapping(mapping);
        }

        /// <summary>
        /// Saves a lead source type mapping.
        /// </summary>
        /// <param name="mapping"></param>
        public static void LeadSourceTypeMappingsAdd(LeadSourceTypeMappingContainer mapping)
        {
            SiteProvider.LeadSource.LeadSourceTypeMappingsAdd(mapping);
        }

        /// <summary>
        /// Removes a lead source type mapping from the database.
        /// </summary>
        /// <param name="mapping"></param>
        public static void LeadSourceTypeMappingsRemove(LeadSourceTypeMappingContainer mapping)
        {
            SiteProvider.LeadSource.LeadSourceTypeMappingsRemove(mapping);
        }

        /// <summary>
        /// Retrieves the lead source type mappings with given account and lead source type ID.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceTypeId"></param>
        /// <returns></returns>
        public static List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveByLeadSourceType(int accountId, int leadSourceTypeId)
        {
            List<LeadSourceTypeMappingContainer> lstLeadSourceTypeMappingContainers = null;

            // The key combines the account and the type. For example, account 12 with type 3 gives
            // "LeadSourceTypeMappings_12_3". The extra segment keeps it separate from the
            // account-wide key "LeadSourceTypeMappings_12".
            string key = string.Format("LeadSourceTypeMappings_{0}_{1}", accountId, leadSourceTypeId);
            if (Settings.EnableCaching && Cache[key] != null)
            {
                lstLeadSourceTypeMappingContainers = (List<LeadSourceTypeMappingContainer>)Cache[key];
            }
            else
            {
                lstLeadSourceTypeMappingContainers = SiteProvider.LeadSource.LeadSourceTypeMappingsRetrieveByLeadSourceType(accountId, leadSourceTypeId);
                // An empty mapping list is never cached, so a missing mapping is looked up again
                // on each call.
                if (lstLeadSourceTypeMappingContainers.Count > 0) CacheData(key, lstLeadSourceTypeMappingContainers);
            }

            return lstLeadSourceTypeMappingContainers;
        }

        /// <summary>
        /// Retrieves all lead source type mappings for the specified account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveAll(int accountId)
        {
            List<LeadSourceTypeMappingContainer> lstLeadSourceTypeMappingContainers = null;

            // The account-wide key. It must not gain a second segment, or it could collide with
            // the per-type keys built in LeadSourceTypeMappingsRetrieveByLeadSourceType.
            string key = string.Format("LeadSourceTypeMappings_{0}", accountId);
            if (Settings.EnableCaching && Cache[key] != null)
            {
                lstLeadSourceTypeMappingContainers = (List<LeadSourceTypeMappingContainer>)Cache[key];
            }
            else
            {
                lstLeadSourceTypeMappingContainers = SiteProvider.LeadSource.LeadSourceTypeMappingsRetrieveAll(accountId);
                if (lstLeadSourceTypeMappingContainers.Count > 0) CacheData(key, lstLeadSourceTypeMappingContainers);
            }

            return lstLeadSourceTypeMappingContainers;
        }

        /// <summary>
        /// Always queries the provider and neither reads nor writes the
        /// "LeadSourceTypeMappings_{accountId}" entry. A cached list can therefore differ from this
        /// result until it expires.
        /// </summary>
        public static List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveAllIgnoreCache(int accountId)
        {
            return SiteProvider.LeadSource.LeadSourceTypeMappingsRetrieveAll(accountId);
        }

        /// <summary>
        /// Removes all lead source mappings for the specified account and lead source type
        /// combination.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadSourceTypeId"></param>
        public static void LeadSourceTypeMappingsRemoveByLeadSourceTypeId(int accountId, int leadSourceTypeId)
        {
            SiteProvider.LeadSource.LeadSourceTypeMappingsRemoveByLeadSourceTypeId(accountId, leadSourceTypeId);
        }

        #endregion

        /// <summary>
        /// Creates a LeadSource object from the database container.
        /// </summary>
        public static LeadSource GetLeadSourceFromContainer(LeadSourceContainer container)
        {
            // A null container, such as a lookup with no match, yields null rather than an empty
            // LeadSource. Callers of the single-item Retrieve methods must check for null.
            if (container == null)
                return null;

            // RepId and TimeFrame are copied only through this path. The eight- and nine-argument
            // constructors leave both at zero.
            return new LeadSource(
                container.LeadSourceId,
                container.Name,
                container.TransactionKey,
                container.IsDeleted,
                container.IsPPC,
                container.IsEMR,
                container.AccountId,
                container.RepId,
                container.IsPrimaryLeadSource,
                container.CreateDate)
                {
                    TimeFrame = container.TimeFrame
                };
        }

        /// <summary>
        /// Gets a list of LeadSource objects from a list of LeadSourceContainer objects.
        /// </summary>
        public static List<LeadSource> GetLeadSourceCollectionFromContainerCollection(List<LeadSourceContainer> recordSet)
        {
            List<LeadSource> newCollection = new List<LeadSource>();
            // recordSet must not be null, because foreach throws on a null list. Null entries
            // inside it become null elements in the result rather than being skipped.
            foreach (LeadSourceContainer container in recordSet)
            {
                newCollection.Add(GetLeadSourceFromContainer(container));
            }

            return newCollection;
        }

        /// <summary>
        /// Creates a MercuryLeadSource object from the database container.
        /// </summary>
        public static MercuryLeadSource GetMercuryLeadSourceFromContainer(MercuryLeadSourceContainer container)
        {
            // Returns null for a missing container, the same as GetLeadSourceFromContainer.
            if (container == null)
                return null;

            // LastLeadPosted and NotifyTimeFrame are copied here. IsDeleted is not mapped, since
            // MercuryLeadSource has no such member.
            return new MercuryLeadSource
                       {
                           LeadSourceId = container.LeadSourceId,
                           Name = container.Name,
                           TransactionKey = container.TransactionKey,
                           IsPPC = container.IsPPC,
                           IsEMR = container.IsEMR,
                           AccountId = container.AccountId,
                           LastLeadPosted = container.LastLeadPosted,
                           NotifyTimeFrame = container.NotifyTimeFrame,
                           CreateDate = container.CreateDate
                       };
        }

        /// <summary>
        /// Gets a list of MercuryLeadSource objects from a list of MercuryLeadSourceContainer objects.
        /// </summary>
        public static List<MercuryLeadSource> GetMercuryLeadSourceCollectionFromContainerCollection(List<MercuryLeadSourceContainer> recordSet)
        {
            List<MercuryLeadSource> newCollection = new List<MercuryLeadSource>();
            // A null recordSet throws, and null containers become null entries in the list.
            foreach (MercuryLeadSourceContainer container in recordSet)
            {
                newCollection.Add(GetMercuryLeadSourceFromContainer(container));
            }

            return newCollection;
        }
        #endregion

        #region Instance Methods

        #endregion

        #endregion
    }

    /// <summary>
    /// Base class for LeadSource, holding its settings and caching.
    /// </summary>
    public class LeadSourceBase : BusinessBase
    {
        #region Class Variables
        /// <summary>
        /// Settings reads the configuration directly and never uses this field.
        /// </summary>
        private static PELVELIN.DAL.LeadSourceElement settings;
        #endregion

        #region Properties
        /// <summary>
        /// Read from the configuration on every access rather than from the static field. A change
        /// to the loaded settings object therefore takes effect without a restart.
        /// </summary>
        public static PELVELIN.DAL.LeadSourceElement Settings
        {
            get
            {
                return PELVELIN.DAL.ConfigManager.Settings.LeadSource;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the given key value pair in the Cahce with an appropriate expiry time.
        /// </summary>
        protected static new void CacheData(string key, Object data)
        {
            // Nothing is stored when caching is disabled or data is null. Callers can therefore
            // call this without checking the setting themselves.
            if (Settings.EnableCaching && data != null)
            {
                // The expiry is absolute: CacheDuration seconds from insertion, with no sliding
                // window because of TimeSpan.Zero. For example, a CacheDuration of 300 keeps an
                // entry for five minutes no matter how often it is read. Insert replaces any
                // existing entry under the same key.
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
            }
        }
        #endregion
    }

    /// <summary>
    /// Summary description for MercuryLeadSource.
    /// </summary>
    [Serializable]
    public class MercuryLeadSource
    {
        #region Class Variables
        private DateTime lastLeadPosted;
        private int notifyTimeFrame;
        private int leadSourceId;
        private string name;
        private string transactionKey;
        private bool isPPC;
        private bool isEMR;
        private int accountId;

        private DateTime createDate;
        #endregion

        #region Properties

        public int LeadSourceId
        {
            get
            {
                return leadSourceId;
            }
            set
            {
                leadSourceId = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string TransactionKey
        {
            get
            {
                return transactionKey;
            }
            set
            {
                transactionKey = value;
            }
        }

        public bool IsPPC
        {
            get
            {
                return isPPC;
            }
            set
            {
                isPPC = value;
            }
        }

        public bool IsEMR
        {
            get
            {
                return isEMR;
            }
            set
            {
                isEMR = value;
            }
        }

        public int AccountId
        {
            get
            {
                return accountId;
            }
            set
            {
                accountId = value;
            }
        }

        public int NotifyTimeFrame
        {
            get
            {
                return notifyTimeFrame;
            }
            set
            {
                notifyTimeFrame = value;
            }
        }

        public DateTime CreateDate
        {
            get
            {
                return createDate;
            }
            set
            {
                createDate = value;
            }
        }

        public DateTime LastLeadPosted
        {
            get
            {
                return lastLeadPosted;
            }
            set
            {
                lastLeadPosted = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MercuryLeadSource class.
        /// </summary>
        public MercuryLeadSource()
        {
            // Blank
        }

        #endregion
    }
}
