/*
 * Lead search results for an account are loaded from the data layer and turned into business
 * objects. Autocomplete and both Query overloads pass the account id and search input to the data
 * provider's LeadSearch methods. They then hand the returned container list to
 * GetLeadSearchCollectionFromContainerCollection, which converts each row through
 * GetLeadSearchFromContainer. LeadSearchBase holds the per-lead fields and exposes the lead-search
 * configuration. Its CacheData stores a value only when that configuration enables caching.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.LeadSearch
{
    /// <summary>
    /// Represents a Lead Search object.
    /// </summary>
    [Serializable]
    public class LeadSearch : PELVELIN.BLL.LeadSearch.LeadSearchBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the LeadSearch class.
        /// </summary>
        public LeadSearch() : base() { }

        /// <summary>
        /// Chains through the parameterless constructor to the base constructor before copying the
        /// values. LocationName is not a parameter, so it stays null on objects built here.
        /// </summary>
        public LeadSearch(long leadId, int customerId, int accountId, string firstName, string lastName, string hL7Id, string phone, string emailAddress, DateTime datePosted, string phone2)
            : this()
        {
            this.LeadId = leadId;
            this.CustomerId = customerId;
            this.AccountId = accountId;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.HL7Id = hL7Id;
            this.Phone = phone;
            this.EmailAddress = emailAddress;
            this.DatePosted = datePosted;
            this.Phone2 = phone2;
        }

        #endregion

        #region Methods

        #region Static Methods

        /// <summary>
        /// Differs from Query only in which provider method runs. The mapping of the results is
        /// identical.
        /// </summary>
        public static List<LeadSearch> Autocomplete(int accountId, string query)
        {
            return GetLeadSearchCollectionFromContainerCollection( PELVELIN.DAL.SiteProvider.LeadSearch.AutoComplete(accountId, query) );
        }

        public static List<LeadSearch> Query(int accountId, string query)
        {
            return GetLeadSearchCollectionFromContainerCollection( PELVELIN.DAL.SiteProvider.LeadSearch.Query(accountId, query) );
        }

        /// <summary>
        /// Passes name and phone to the provider as separate inputs, where the other overload
        /// passes a single query string.
        /// </summary>
        public static List<LeadSearch> Query(int accountId, string name, string phone)
        {
            return GetLeadSearchCollectionFromContainerCollection(PELVELIN.DAL.SiteProvider.LeadSearch.Query(accountId, name, phone));
        }

        /// <summary>
        /// Creates a LeadSearch object from the database container.
        /// </summary>
        public static LeadSearch GetLeadSearchFromContainer(PELVELIN.DAL.LeadSearchContainer container)
        {
            // A null container returns null rather than an empty object. The collection builder
            // adds that null as a list entry, so callers may see null elements.
            if (container == null)
                return null;

            // Arguments follow the constructor's parameter order, so a reordering here would
            // silently swap fields of the same type. For example, Phone and Phone2 are both
            // strings.
            return new LeadSearch(
                container.LeadId,
                container.CustomerId,
                container.AccountId,
                container.FirstName,
                container.LastName,
                container.HL7Id,
                container.Phone,
                container.EmailAddress,
                container.DatePosted,
                container.Phone2);
        }

        /// <summary>
        /// Gets a list of LeadSearch objects from a list of LeadSearchContainer objects.
        /// </summary>
        public static List<LeadSearch> GetLeadSearchCollectionFromContainerCollection(List<PELVELIN.DAL.LeadSearchContainer> recordSet)
        {
            // Always returns a new list, so an empty record set yields an empty list, not null.
            // The loop reads recordSet directly, so it must not be null.
            List<LeadSearch> newCollection = new List<LeadSearch>();
            foreach (PELVELIN.DAL.LeadSearchContainer container in recordSet)
            {
                // Keeps the provider's row order and adds one entry per container, nulls included.
                newCollection.Add(GetLeadSearchFromContainer(container));
            }

            return newCollection;
        }

        #endregion

        #region Instance Methods

        #endregion

        #endregion
    }

    /// <summary>
    /// Represents the LeadSearch.
    /// </summary>
    public abstract class LeadSearchBase : PELVELIN.BLL.BusinessBase
    {
        #region Class Variables
        private long leadId;
        private int customerId;
        private int accountId;
        private string firstName;
        private string lastName;
        private string phone;
        private string emailAddress;
        private string hl7Id;
        private DateTime datePosted;
        private string locationName;
        private static PELVELIN.DAL.LeadSearchElement settings;
        private string phone2;
        #endregion

        #region Properties
        public long LeadId
        {
            get
            {
                return leadId;
            }
            set
            {
                leadId = value;
            }
        }

        public int CustomerId
        {
            get
            {
                return customerId;
            }
            set
            {
                customerId = value;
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

        public string FirstName
        {
            get
            {
                return firstName;
            }
            set
            {
                firstName = value;
            }
        }

        public string LastName
        {
            get
            {
                return lastName;
            }
            set
            {
                lastName = value;
            }
        }

        public string Phone
        {
            get
            {
                return phone;
            }
            set
            {
                phone = value;
            }
        }

        public string EmailAddress
        {
            get
            {
                return emailAddress;
            }
            set
            {
                emailAddress = value;
            }
        }

        public string HL7Id
        {
            get
            {
                return hl7Id;
            }
            set
            {
                hl7Id = value;
            }
        }

        public DateTime DatePosted
        {
            get
            {
                return datePosted;
            }
            set
            {
                datePosted = value;
            }
        }

        public static PELVELIN.DAL.LeadSearchElement Settings
        {
            get
            {
                // Reads the lead-search element from ConfigManager on every access, so
                // configuration changes show up on the next read.
                return PELVELIN.DAL.ConfigManager.Settings.LeadSearch;
            }
        }

        public string LocationName
        {
            get
            {
                return locationName;
            }
            set
            {
                locationName = value;
            }
        }

        public string Phone2
        {
            get
            {
                return phone2;
            }
            set
            {
                phone2 = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the given key value pair in the Cahce with an appropriate expiry time.
        /// </summary>
        protected static new void CacheData(string key, Object data)
        {
            // When caching is disabled, or data is null, the call does nothing, so a null result
            // is never stored.
            if (Settings.EnableCaching && data != null)
            {
                // The expiry is the current time plus CacheDuration seconds. A CacheDuration of 60
                // gives an expiry one minute after the insert. The TimeSpan.Zero argument is the
                // sliding-window slot, so reads do not extend that time.
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
            }
        }

        #endregion
    }
}
