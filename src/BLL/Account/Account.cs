/*
 * Holds an account's contact, type and integration fields, and exposes static methods that route
 * calls through SiteProvider.Account to the data layer and turn the returned containers into
 * business objects. Most cached readers follow one path: build a string key from their arguments,
 * return the entry from BusinessBase.Cache when the ConfigManager caching flag is on and the key
 * is present, and otherwise query the provider and map the container with one of the
 * Get...FromContainer helpers. Only some readers write their result back, through CacheData or the
 * cache indexer. Others read the cache but never fill it from here, and many methods skip the
 * cache altogether. Writes and the preference, lead and review-setup calls pass their arguments
 * straight to the provider. The mapping helpers return null for a null container, except the
 * account-funnel helper, which returns an empty AccountFunnel. The list helpers map each entry in
 * the source order.
 */
using System;
using System.Collections.Generic;

using PELVELIN.DAL;
using PELVELIN.Enums;

namespace PELVELIN.BLL.Account
{
    /// <summary>
    /// Custom Account Business Object
    /// </summary>
    public class Account : AccountBase
    {
        #region Accessors
        /// <summary>
        /// Doctor Name
        /// </summary>
        public string DoctorName { get; set; }
        /// <summary>
        /// PhoneNumber
        /// </summary>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Address
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// City
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// StateId
        /// </summary>
        public int StateId { get; set; }
        /// <summary>
        /// Country Id
        /// </summary>
        public int CountryId { get; set; }
        /// <summary>
        /// State
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// PostalCode
        /// </summary>
        public string PostalCode { get; set; }
        /// <summary>
        /// Flags if Account is HL7 integrated
        /// </summary>
        public bool IsHL7Integrated { get; set; }
        /// <summary>
        /// Type of Account
        /// </summary>
        public int AccountTypeId { get; set; }
        /// <summary>
        /// Flags if Account is a call center child
        /// </summary>
        public bool IsCallCenterChild { get; set; }
        /// <summary>
        /// Id of EMR
        /// </summary>
        public int EMRTypeId { get; set; }
        /// <summary>
        /// AccountType
        /// </summary>
        public string AccountType
        {
            // Maps AccountTypeId to a display label with a switch over the ids 1 to 8. Any other
            // value, including 0 from a default-constructed account, matches no case and keeps the
            // initial label, so an id of 9 reads the same as an id of 1.
            get
            {
                // This initial value is also the fallback for every id the switch does not match,
                // so changing it changes the label of unknown types as well as type 1.
                string type = "Doctor/Medical Practice";
                // Each case only replaces the label and breaks; there is no default branch, which
                // is why unmatched ids keep the value set above.
                switch (AccountTypeId)
                {
                    case 1:
                        type = "Doctor/Medical Practice";
                        break;

                    case 2:
                        type = "Directory Site";
                        break;

                    case 3:
                        type = "Directory Site/Reseller";
                        break;

                    case 4:
                        type = "Practice Management";
                        break;

                    case 5:
                        type = "Practice Management/Reseller";
                        break;

                    case 6:
                        type = "Miscellaneous";
                        break;

                    case 7:
                        type = "CallCenter";
                        break;

                    case 8:
                        type = "Parent Account";
                        break;
                }
                // The property has no setter, so the label is always derived from the current
                // AccountTypeId and cannot drift from it.
                return type;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves every property at its default: strings null, ids 0 and flags false. AccountType
        /// then reports the fallback label, because id 0 matches no case.
        /// </summary>
        public Account()
        {
        }

        /// <summary>
        /// Full sixteen-argument constructor, used by GetAccountFromContainer. AccountId, Name,
        /// Status and CreateDate are not declared in this class, so the assignments below set
        /// members inherited from AccountBase.
        /// </summary>
        public Account(int accountId, string name, string drName, int status, int accountTypeId, int emrTypeId, string address,
            string city, int stateId, int countryId, string stateName, string postalCode, string phoneNumber,
            bool isHL7Integrated, bool isCallCenterChild, DateTime createDate)
        {
            // Arguments are copied one to one onto properties with no validation, so empty names
            // or a zero id pass through unchanged.
            AccountId = accountId;
            AccountTypeId = accountTypeId;
            EMRTypeId = emrTypeId;
            Name = name;
            Status = status;
            DoctorName = drName;
            Address = address;
            City = city;
            StateId = stateId;
            CountryId = countryId;
            // The state name goes to State while stateId goes to StateId. The two are stored
            // independently, and nothing here checks that they describe the same state.
            State = stateName;
            PostalCode = postalCode;
            PhoneNumber = phoneNumber;
            IsHL7Integrated = isHL7Integrated;
            IsCallCenterChild = isCallCenterChild;
            CreateDate = createDate;
        }

        /// <summary>
        /// Fifteen-argument variant without an EMR type. Calls bind to one overload or the other
        /// purely by argument count, since the only difference is the emrTypeId slot.
        /// </summary>
        public Account(int accountId, string name, string drName, int status, int accountTypeId, string address,
            string city, int stateId, int countryId, string stateName, string postalCode, string phoneNumber,
            bool isHL7Integrated, bool isCallCenterChild, DateTime createDate)
        {
            AccountId = accountId;
            AccountTypeId = accountTypeId;
            // Set explicitly to 0 because this overload takes no EMR argument. Accounts built this
            // way report no EMR type, so GetEMRName returns an empty string for them.
            EMRTypeId = 0;
            Name = name;
            Status = status;
            DoctorName = drName;
            Address = address;
            City = city;
            StateId = stateId;
            CountryId = countryId;
            State = stateName;
            PostalCode = postalCode;
            PhoneNumber = phoneNumber;
            IsHL7Integrated = isHL7Integrated;
            IsCallCenterChild = isCallCenterChild;
            CreateDate = createDate;
        }
        #endregion

        #region methods

        /// <summary>
        /// Summary:
        /// Returns the account preference screen for the given account.
        /// </summary>
        /// <returns>AccountPreferenceScreenContainer</returns>
        public static AccountPreferenceScreenContainer RetrieveAccountPreferenceScreenByAccountId(int accountId)
        {
            // Returns the provider's preference-screen container as it is, with no mapping to a
            // business object and no cache lookup, so every call reaches the data layer.
            return SiteProvider.Account.RetrieveAccountPreferenceScreenById(accountId);
        }
        #endregion

        /// <summary>
        /// Add or updates an Account
        /// </summary>
        /// <param name="account">AccountSummary Container</param>
        /// <returns>int</returns>
        public static int AddOrUpdate(AccountSummary account)
        {
            // Converts the business-level AccountSummary into its data container before the
            // provider call. A null summary becomes a null container, and the int result is
            // whatever SummaryAddOrUpdate returns. Nothing in this method touches
            // BusinessBase.Cache.
            return SiteProvider.Account.SummaryAddOrUpdate(GetAccountSummaryContainerFromAccountSummary(account));
        }
        /// <summary>
        /// Add or updates an Account
        /// </summary>
        /// <param name="account">AccountMercuryContainer</param>
        /// <returns>int</returns>
        public static int AddOrUpdate(AccountMercuryContainer account)
        {
            // Needs no conversion because the caller already supplies the data container. The
            // compiler picks this overload or the AccountSummary one from the static type of the
            // argument.
            return SiteProvider.Account.MercuryAddOrUpdate(account);
        }
        /// <summary>
        /// Retrieves an account using ID
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>Account</returns>
        public static Account RetrieveAccountDetailsById(int accountId)
        {
            Account returnValue = null;
            // One key per account id; for example, id 42 gives AccountById_42. The by-name reader
            // uses its own prefix, so one account can be held under two unrelated keys.
            string key = string.Format("AccountById_{0}", accountId);
            // The cache is read only when the config flag is on and an entry exists. An absent or
            // null entry counts as a miss and falls through to the provider.
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                // The cast assumes the entry under this key is an Account. Any other type stored
                // under the same key would throw InvalidCastException here.
                returnValue = (Account)BusinessBase.Cache[key];
            }
            else
            {
                // On a miss, the provider container is mapped through GetAccountFromContainer,
                // which yields null when the provider returns no container for the id.
                returnValue = GetAccountFromContainer(SiteProvider.Account.RetrieveAccountById(accountId));
                // The result is handed to CacheData even when it is null, and the caching flag is
                // not re-checked at this call. Any handling of that case lies with CacheData.
                CacheData(key, returnValue);
            }
            return returnValue;
        }
        /// <summary>
        /// Retrieves an account using Name
        /// </summary>
        /// <param name="accountName">Account name</param>
        /// <returns>Account</returns>
        public static Account RetrieveAccountDetailsByName(string accountName)
        {
            // The key uses the raw name string, so names that differ only in case or spacing get
            // separate entries. For example, Clinic and clinic map to AccountByName_Clinic and
            // AccountByName_clinic.
            string key = string.Format("AccountByName_{0}", accountName);
            Account returnValue;
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (Account)BusinessBase.Cache[key];
            }
            else
            {
                // Same miss path as the by-id reader: map the container, which may give null, then
                // store the result through CacheData.
                returnValue = GetAccountFromContainer(SiteProvider.Account.RetrieveAccountByName(accountName));
                CacheData(key, returnValue);
            }
            return returnValue;
        }
        /// <summary>
        /// Retrieves all accounts
        /// </summary>
        /// <param name="filterByStatus">Filter by status (to not invlude Inactive)</param>
        /// <returns>List<Account></returns>
        public static List<Account> RetrieveAll(bool filterByStatus)
        {
            // A bool formats as True or False, so the two filter variants are cached under
            // separate keys, Accounts_True and Accounts_False.
            string key = string.Format("Accounts_{0}", filterByStatus);
            List<Account> returnValue;
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (List<Account>)BusinessBase.Cache[key];
            }
            else
            {
                // The list helper runs foreach over the provider's list. A null list from the
                // provider would throw here rather than yield an empty list.
                returnValue = GetAccountCollectionFromContainerCollection(SiteProvider.Account.RetrieveAll(filterByStatus));
                // Only non-empty lists are stored. An empty result is never cached, so it is
                // re-queried on every call until the provider returns at least one account.
                if (returnValue.Count > 0)
                {
                    CacheData(key, returnValue);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves all accounts by texting status
        /// </summary>
        /// <returns>List<Account></returns>
        public static List<Account> AccountsRetrieveByTextingStatus()
        {
            // string.Format with no placeholders returns the text unchanged, so this is a single
            // fixed key shared by every caller.
            string key = string.Format("TextAccounts");
            List<Account> returnValue;
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (List<Account>)BusinessBase.Cache[key];
            }
            else
            {
                returnValue = GetAccountCollectionFromContainerCollection(SiteProvider.Account.AccountsRetrieveByTextingStatus());
                // As in RetrieveAll, an empty result is not stored, so a list with no matching
                // accounts always goes back to the data layer.
                if (returnValue.Count > 0)
                {
                    CacheData(key, returnValue);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves accounts using parent Id
        /// </summary>
        /// <param name="accountId">Parent Account Id</param>
        /// <returns>List<Account></returns>
        public static List<Account> RetrieveAccountDetailsByParentId(int accountId)
        {
            List<Account> returnValue = null;
            // The key is formed from the parent's id; for example, AccountsByParentId_7 holds the
            // child accounts of account 7.
            string key = string.Format("AccountsByParentId_{0}", accountId);
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (List<Account>)BusinessBase.Cache[key];
            }
            else
            {
                returnValue = GetAccountCollectionFromContainerCollection(SiteProvider.Account.RetrieveAccountsByParentId(accountId));
                // A parent with no children yields an empty list that is never cached, so repeated
                // lookups for such an account always reach the provider.
                if (returnValue.Count > 0)
                {
                    CacheData(key, returnValue);
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Retrieves an account using Mercury Install Code
        /// </summary>
        /// <param name="installCode">Account Mercury Install Code</param>
        /// <returns>Account</returns>
        public static Account RetrieveAccountDetailsByHL7AccessCode(string installCode)
        {
            // Unlike the other single-account readers, this one uses no cache. The install code
            // goes straight to the provider, and no match yields null through the mapping helper.
            return GetAccountFromContainer(SiteProvider.Account.RetrieveAccountByInstallCode(installCode));
        }
        /// <summary>
        /// Retrieves an account twilio details by account id
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>AccountTwilioDetails</returns>
        public static AccountTwilioDetails TwilioDetailsRetrieveByAccountId(int accountId)
        {
            // Maps the provider container through GetAccountTwilioDetailsFromContainer, so a
            // missing record gives null rather than an empty object.
            return GetAccountTwilioDetailsFromContainer(SiteProvider.Account.TwilioDetailsByAccountId(accountId));
        }
        /// <summary>
        /// Retrieves an account twilio details by account sid
        /// </summary>
        /// <param name="accountSid">Account Sid</param>
        /// <returns>AccountTwilioDetails</returns>
        public static AccountTwilioDetails TwilioDetailsRetrieveByAccountId(string accountSid)
        {
            // Shares its name with the int overload and is chosen when the argument is a string.
            // The lookup then goes by the account SID, through the provider's string overload.
            return GetAccountTwilioDetailsFromContainer(SiteProvider.Account.TwilioDetailsByAccountId(accountSid));
        }
        /// <summary>
        /// Creates an Account record given a container
        /// </summary>
        /// <param name="container">AccountContainer</param>
        /// <returns>Account</returns>
        public static Account GetAccountFromContainer(AccountContainer container)
        {
            // Null in, null out. Every reader built on this helper can therefore return a null
            // Account when no row matched, and callers must check for it.
            if (container == null)
            {
                return null;
            }
            else
            {
                // Uses the sixteen-argument constructor, so EMRTypeId comes from the container
                // instead of the 0 that the shorter overload would set.
                return new Account(container.AccountId, container.Name, container.DoctorName, container.Status, container.AccountTypeId, container.EMRTypeId, container.Address, container.City, container.StateId, container.CountryId, container.State, container.PostalCode, container.PhoneNumber, container.IsHL7Integrated, container.IsCallCenterChild, container.CreateDate);
            }
        }

        /// <summary>
        /// Creates an collection of Account from a collection of AccountContainer
        /// </summary>
        /// <param name="recordSet">List<AccountContainer>></param>
        /// <returns>List<Account></returns>
        public static List<Account> GetAccountCollectionFromContainerCollection(List<AccountContainer> recordSet)
        {
            // The result keeps the provider's order and length. A null entry in the source becomes
            // a null element, since GetAccountFromContainer returns null for it.
            List<Account> returnValue = new List<Account>();

            // recordSet must not be null: foreach over a null list throws NullReferenceException
            // before any element is read.
            foreach (AccountContainer entry in recordSet)
            {
                returnValue.Add(GetAccountFromContainer(entry));
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves an account time-zone and time difference by account id
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>AccountTimeZoneDetails</returns>
        public static AccountTimeZoneDetails TimeZoneDetailsRetrieveByAccountId(int accountId)
        {
            AccountTimeZoneDetails returnValue = null;
            string key = string.Format("TZDRBAI_{0}", accountId);
            // Goes to the provider on every call; this method neither reads nor writes the cache.
            returnValue = GetAccountTimeZoneDetailsFromContainer(SiteProvider.Account.TimeZoneDetailsByAccountId(accountId));
            return returnValue;
        }

        /// <summary>
        /// Retrieves a time-zone and time difference by time-zone id
        /// </summary>
        /// <param name="zoneId">Time-zone Id</param>
        /// <returns>TimeZoneDetails</returns>
        public static TimeZoneDetails TimeZoneDetailsRetrieveById(int zoneId)
        {
            TimeZoneDetails returnValue = null;
            string key = string.Format("TZBID_{0}", zoneId);
            // Reads the cache under TZBID_ followed by the zone id, e.g. TZBID_5 for zone 5, when
            // caching is enabled.
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (TimeZoneDetails)BusinessBase.Cache[key];
            }
            else
            {
                // On a miss, the mapped result is returned without being written back, so a hit
                // here depends on the key having been stored by other code.
                returnValue = GetTimeZoneDetailsFromContainer(SiteProvider.Account.TimeZoneRetrieveById(zoneId));
            }
            return returnValue;
        }
        /// <summary>
        /// Retrieves a time-zone and time difference by abbreviation
        /// </summary>
        /// <param name="abbreviation">Time-zone Abbreviation</param>
        /// <returns>TimeZoneDetails</returns>
        public static TimeZoneDetails TimeZoneDetailsRetrieveByAbbreviation(string abbreviation)
        {
            TimeZoneDetails returnValue = null;
            // The abbreviation is used verbatim in the key, e.g. TZBABBR_EST, so the same zone
            // written in another case gets its own key.
            string key = string.Format("TZBABBR_{0}", abbreviation);
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (TimeZoneDetails)BusinessBase.Cache[key];
            }
            else
            {
                // As in the by-id reader, a miss is not written back to the cache, and an unknown
                // abbreviation maps to null.
                returnValue = GetTimeZoneDetailsFromContainer(SiteProvider.Account.TimeZoneRetrieveByAbbreviation(abbreviation));
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves the SPAM filter
        /// </summary>
        public static List<string> RetrieveSPAMFilterList()
        {
            // The provider's list is returned directly, with no mapping and no caching, so each
            // call reads current data.
            return SiteProvider.Account.RetrieveSPAMFilterList();
        }

        /// <summary>
        /// Retrieves AccountPreferences for the given account
        /// </summary>
        public static AccountPreferences RetrieveAccountPreferences(int accountId)
        {
            AccountPreferences returnValue = null;
            // The key is the account id under the RetrieveAccountPreferences_ prefix, e.g.
            // RetrieveAccountPreferences_42.
            string key = string.Format("RetrieveAccountPreferences_{0}", accountId);
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (AccountPreferences)BusinessBase.Cache[key];
            }
            else
            {
                // A miss maps the container, giving null when the provider has no row, and returns
                // it without storing it in the cache.
                returnValue = GetAccountPreferencesFromContainer(SiteProvider.Account.RetrieveAccountPreferencesById(accountId));
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves AccountPreferences for the given EDM user
        /// </summary>
        public static AccountPreferences RetrieveAccountPreferencesByEdm(string edmUser)
        {
            AccountPreferences returnValue = null;
            // Uses the shorter RetrieveAccountPrefs_ prefix. Keys from this method and the by-id
            // method therefore never collide, even when the user string looks like a number.
            string key = string.Format("RetrieveAccountPrefs_{0}", edmUser);
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (AccountPreferences)BusinessBase.Cache[key];
            }
            else
            {
                // As with the by-id reader, the miss path maps without writing back, so both
                // preference readers rely on other code to fill their keys.
                returnValue = GetAccountPreferencesFromContainer(SiteProvider.Account.RetrieveAccountPreferencesByEdm(edmUser));
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves GeneralAccountPreferences for the given account
        /// </summary>
        public static GeneralAccountPreferences RetrieveGeneralAccountPreferences(int accountId)
        {
            // Maps through GetAccountGeneralPreferencesFromContainer on every call with no cache,
            // so a missing row yields null.
            return GetAccountGeneralPreferencesFromContainer(SiteProvider.Account.RetrieveGeneralAccountPreferences(accountId));
        }

        /// <summary>
        /// Updates AccountPreferences for the given account
        /// </summary>
        public static bool AccountPreferencesUpdate(AccountPreferencesContainer container)
        {
            // The bool from the provider is returned unchanged. No cached preference entries are
            // cleared here, so the cached readers above can keep serving earlier values.
            return SiteProvider.Account.AccountPreferencesUpdate(container);
        }

        /// <summary>
        /// Updates GeneralAccountPreferences for the given account
        /// </summary>
        public static int GeneralAccountPreferencesUpdate(GeneralAccountPreferencesContainer container)
        {
            // Returns the provider's int unchanged; as with the other update, this method does not
            // touch the cache.
            return SiteProvider.Account.GeneralAccountPreferencesUpdate(container);
        }
        /// <summary>
        /// Creates an AccountTwilioDetails record given a container
        /// </summary>
        /// <param name="container">AccountTwilioDetailsContainer</param>
        /// <returns>AccountTwilioDetails</returns>
        public static AccountTwilioDetails GetAccountTwilioDetailsFromContainer(AccountTwilioDetailsContainer container)
        {
            // Null in, null out, so both TwilioDetailsRetrieveByAccountId overloads can return
            // null.
            if (container == null)
            {
                return null;
            }
            else
            {
                // Copies eleven container fields positionally into the AccountTwilioDetails
                // constructor. Swapping two arguments of the same type here would compile and
                // silently misplace the values.
                return new AccountTwilioDetails(container.AccountId, container.Name, container.Status, container.TwilioAccountSID, container.TwilioAccountName, container.TwilioAccountStatus, container.TwilioAccountType, container.TwilioAuthToken, container.MaxPhoneNumbers, container.DefaultPhoneNumber, container.CreateDate);
            }
        }

        /// <summary>
        /// Creates an collection of AccountTwilioDetails from a collection of AccountTwilioDetailsContainer
        /// </summary>
        /// <param name="recordSet">List<AccountTwilioDetailsContainer>></param>
        /// <returns>List<AccountTwilioDetails></returns>
        public static List<AccountTwilioDetails> GetAccountTwilioDetailsCollectionFromContainerCollection(List<AccountTwilioDetailsContainer> recordSet)
        {
            // Maps each entry in order. recordSet must be non-null, and null entries become null
            // elements.
            List<AccountTwilioDetails> returnValue = new List<AccountTwilioDetails>();

            foreach (AccountTwilioDetailsContainer entry in recordSet)
            {
                returnValue.Add(GetAccountTwilioDetailsFromContainer(entry));
            }
            return returnValue;
        }

        /// <summary>
        /// Creates an AccountTimeZoneDetails record given a container
        /// </summary>
        /// <param name="container">AccountTimeZoneDetailsContainer</param>
        /// <returns>AccountTimeZoneDetails</returns>
        public static AccountTimeZoneDetails GetAccountTimeZoneDetailsFromContainer(AccountTimeZoneDetailsContainer container)
        {
            // Null in, null out, so TimeZoneDetailsRetrieveByAccountId returns null when the
            // provider finds nothing.
            if (container == null)
            {
                return null;
            }
            else
            {
                // Passes both TimeDifference and ServerTimeDifference through unchanged. No offset
                // arithmetic happens at this layer.
                return new AccountTimeZoneDetails(container.AccountId, container.Name, container.Status, container.TimeZoneId, container.TimeZoneName, container.TimeZoneAbbr, container.TimeDifference, container.ServerTimeDifference, container.CreateDate);
            }
        }

        /// <summary>
        /// Creates an collection of AccountTimeZoneDetails from a collection of AccountTimeZoneDetailsContainer
        /// </summary>
        /// <param name="recordSet">List<AccountTimeZoneDetailsContainer>></param>
        /// <returns>List<AccountTimeZoneDetails></returns>
        public static List<AccountTimeZoneDetails> GetAccountTimeZoneDetailsCollectionFromContainerCollection(List<AccountTimeZoneDetailsContainer> recordSet)
        {
            // Same shape as the other list helpers: order kept, null entries preserved, and a null
            // list throws.
            List<AccountTimeZoneDetails> returnValue = new List<AccountTimeZoneDetails>();

            foreach (AccountTimeZoneDetailsContainer entry in recordSet)
            {
                returnValue.Add(GetAccountTimeZoneDetailsFromContainer(entry));
            }
            return returnValue;
        }
        #region Mercury

        /// <summary>
        /// Checks whether an HL7 Id is on the account HL7 ignore list
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <param name="hl7Id">HL7 Unique Id</param>
        /// <returns>bool</returns>
        public static bool IsOnHL7IgnoreList(int accountId, string hl7Id)
        {
            // Starts false and is overwritten by either the cached answer or the provider's
            // answer; neither path leaves the default in place.
            bool returnValue = false;
            // Unlike the other readers here, this one checks that BusinessBase.Cache exists before
            // indexing it. With no cache object, it simply queries the provider.
            bool cacheExists = BusinessBase.Cache != null ? true : false;
            // Combines both arguments; for example, account 12 and HL7 id ABC give
            // IgnoreHl7_12_ABC, so each pair is cached separately.
            string key = string.Format("IgnoreHl7_{0}_{1}", accountId, hl7Id);
            // The stored value is a boxed bool, so a cached false is non-null and still counts as
            // a hit. Both answers are served from cache once stored.
            if (cacheExists && PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                // Unboxing assumes the entry under this key is a bool. Any other type would throw
                // InvalidCastException.
                returnValue = (bool)BusinessBase.Cache[key];
            }
            else
            {
                // Miss path: the provider decides membership, and the answer is stored below only
                // when the cache exists and caching is enabled.
                returnValue = SiteProvider.Account.IsOnHL7IgnoreList(accountId, hl7Id);
                if (cacheExists && PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching)
                {
                    // Writes through the cache indexer directly rather than CacheData, so whatever
                    // handling CacheData applies is not applied to this entry.
                    BusinessBase.Cache[key] = returnValue;
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Retrieves an EMR type by account Id
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>int</returns>
        public static int GetEMRTypeByAccountId(int accountId)
        {
            // Returns the provider's int directly; the result can be passed to GetEMRName for a
            // display label.
            return SiteProvider.Account.GetEMRTypeByAccountId(accountId);
        }
        /// <summary>
        /// Retrieves the Funnel for the given account from the data layer
        /// </summary>
        /// <param name="accountId">Account Id int Parameter</param>
        /// <returns>Funnel</returns>
        public static Funnel FunnelRetrieveByAccountId(int accountId)
        {
            // Maps through GetFunnelFromContainer, which returns null when the provider has no
            // funnel, unlike the AccountFunnel path.
            return GetFunnelFromContainer(SiteProvider.Account.FunnelByAccountId(accountId));
        }

        /// <summary>
        /// Retrieves account state Id by name
        /// </summary>
        /// <param name="stateName">State Name as string</param>
        /// <returns>int</returns>
        public static int RetrieveStateId(string stateName)
        {
            // Looks up the state id from the name with no cache. Any result for an unknown name
            // comes entirely from the provider.
            return SiteProvider.Account.RetrieveStateId(stateName);
        }

        /// <summary>
        /// Retrieves an account mercury information by id
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>AccountMercury</returns>
        public static AccountMercury RetrieveMercuryPage(int accountId)
        {
            AccountMercury returnValue = null;
            // The key uses the account id under the AccountMercury_ prefix, e.g.
            // AccountMercury_42.
            string key = string.Format("AccountMercury_{0}", accountId);
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (AccountMercury)BusinessBase.Cache[key];
            }
            else
            {
                // A miss maps the container, giving null when there is none, and does not write
                // the result back to the cache.
                returnValue = GetAccountMercuryFromContainer(SiteProvider.Account.RetrieveAccountMercuryById(accountId));
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves account funnel information by Id
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>AccountFunnel</returns>
        public static AccountFunnel AccountFunnelRetrieveByAccountId(int accountId)
        {
            // The SQL datetime range's MinValue and MaxValue make the range cover every date, i.e.
            // the account's whole funnel.
            return AccountFunnelRetrieveByAccountId(accountId, false, System.Data.SqlTypes.SqlDateTime.MinValue.Value, System.Data.SqlTypes.SqlDateTime.MaxValue.Value);
        }
        /// <summary>
        /// Retrieves account funnel information by Id
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <param name="includeEMR">Include EMR</param>
        /// <param name="start">Begin Date</param>
        /// <param name="end">End Date</param>
        /// <returns>AccountFunnel</returns>
        public static AccountFunnel AccountFunnelRetrieveByAccountId(int accountId, bool includeEMR, DateTime start, DateTime end)
        {
            AccountFunnel returnValue = null;
            // The key includes the accountId, includeEMR and both dates. The dates are formatted
            // with the current culture's default DateTime format, so the same range can give
            // different keys under different cultures.
            string key = string.Format("AccountFunnel_{0}_{1}_{2}_{3}", accountId, includeEMR, start, end);
            // A hit always returns a non-null funnel, because null entries count as misses.
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (AccountFunnel)BusinessBase.Cache[key];
            }
            else
            {
                // Calls the provider with accountId, start and end, then maps the result. Since
                // the mapping helper returns an empty funnel for null, this method does not return
                // null.
                returnValue = GetAccountFunnelFromContainer(SiteProvider.Account.FunnelRetrieve(accountId, start, end));
            }
            return returnValue;
        }

        /// <summary>
        /// Retrieves accounts matching a search term
        /// </summary>
        /// <param name="term">Search term</param>
        /// <returns>List<Account></returns>
        public static List<Account> AutoComplete(string term, bool checkName, bool userName, bool emailAddress, bool phoneNumber, bool includeDeleted)
        {
            List<Account> returnValue = null;
            // Every search option is part of the key; for example, term smi with only checkName
            // true gives Mrcry_AtoCmplt_smi_True_False_False_False_False.
            string key = string.Format("Mrcry_AtoCmplt_{0}_{1}_{2}_{3}_{4}_{5}", term, checkName, userName, emailAddress, phoneNumber, includeDeleted);
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (List<Account>)BusinessBase.Cache[key];
            }
            else
            {
                // The miss path maps the provider's container list into Accounts and does not
                // store it, so this key is only ever filled from elsewhere.
                returnValue =
                    GetAccountCollectionFromContainerCollection(SiteProvider.Account.AutoComplete(term,
                        checkName, userName, emailAddress, phoneNumber, includeDeleted));
            }
            return returnValue;
        }
        /// <summary>
        /// Integrates the mercury flags into the account
        /// </summary>
        /// <param name="accountId">Account id</param>
        /// <param name="installCode">Mercury Install Code</param>
        /// <param name="emrType">EMR Type</param>
        /// <param name="onOff">Mercury integration On/Off</param>
        /// <returns>int</returns>
        public static int MercuryHL7Integrate(int accountId, string installCode, int emrType, bool onOff)
        {
            // Passes the integration switch and install code to the provider and returns its int
            // unchanged; no cached account entries are cleared here.
            return SiteProvider.Account.MercuryHL7Integrate(accountId, installCode, emrType, onOff);
        }

        /// <summary>
        /// Update EdmEditor Information
        /// </summary>
        /// <param name="accountId">Account id</param>
        /// <param name="edmUserName">edmUserName</param>
        /// <param name="edmMagicWord">edmMagicWord</param>
        /// <param name="isEnabled">isEnabled</param>
        public static void EdmEditorUpdate(int accountId, string edmUserName, string edmMagicWord, bool isEnabled)
        {
            // Returns nothing, so callers cannot tell from this method whether the provider stored
            // the editor credentials.
            SiteProvider.Account.EdmEditorUpdate(accountId, edmUserName, edmMagicWord, isEnabled);
        }

        /// <summary>
        /// Retrieves the custom messages data for the given account
        /// </summary>
        public static List<AccountCustomMessage> CustomMessagesByAccountId(int accountId)
        {
            // Maps the provider's list through the custom-message list helper, which throws if the
            // provider returns a null list.
            return GetAccountCustomMessageCollectionFromContainerCollection(SiteProvider.Account.CustomMessagesByAccountId(accountId));
        }

        /// <summary>
        /// Retrieves the custom message data for the given custom message
        /// </summary>
        public static AccountCustomMessage CustomMesssageById(int id)
        {
            // Returns null when the id has no message, since the mapping helper passes null
            // through.
            return GetAccountCustomMessageFromContainer(SiteProvider.Account.CustomMesssageById(id));
        }

        /// <summary>
        /// Retrieves the custom message data for the given message details
        /// </summary>
        public static AccountCustomMessage CustomMessageByDetails(int accountId, int typeId, int locationId, int doctorId)
        {
            AccountCustomMessage returnValue = null;
            // The key holds all four identifiers; for example, account 3, type 1, location 0 and
            // doctor 9 give CstMsg_3_1_0_9.
            string key = String.Format("CstMsg_{0}_{1}_{2}_{3}", accountId, typeId, locationId, doctorId);
            if (PELVELIN.DAL.ConfigManager.Settings.Account.EnableCaching && BusinessBase.Cache[key] != null)
            {
                returnValue = (AccountCustomMessage)BusinessBase.Cache[key];
            }
            else
            {
                // A miss maps the container, giving null when nothing matched, and does not write
                // it back to the cache.
                returnValue = GetAccountCustomMessageFromContainer(SiteProvider.Account.CustomMessageByDetails(accountId, typeId, locationId, doctorId));
            }
            return returnValue;
        }

        /// <summary>
        /// Adds/edits a custom message
        /// </summary>
        public static int CustomMessageAddEdit(AccountCustomMessageContainer customMessage)
        {
            // Returns the provider's int for an add or an edit. No cached CstMsg_ entries are
            // cleared here, so CustomMessageByDetails can keep returning an earlier message.
            return SiteProvider.Account.CustomMessageAddEdit(customMessage);
        }

        /// <summary>
        /// Deletes a custom message
        /// </summary>
        public static bool CustomMessageDelete(int id)
        {
            // Returns the provider's bool unchanged, and likewise leaves any cached message under
            // its detail key untouched.
            return SiteProvider.Account.CustomMessageDelete(id);
        }
        /// <summary>
        /// Retrieves patient communications preferences for an account
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>AccountCommPreferencesContainer</returns>
        public static AccountCommPreferencesContainer RetrieveCommunicationSettings(int accountId)
        {
            // Returns the provider's container directly, with no business-object mapping and no
            // cache.
            return SiteProvider.Account.RetrieveAccountCommPreferencesById(accountId);
        }
        /// <summary>
        /// Retrieves communication preferences for an account
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>AppointmentCommunicationPreferencesContainer</returns>
        public static AppointmentCommunicationPreferencesContainer RetrieveAppointmentCommunicationPreferencesByAccount(int accountId)
        {
            // Same pass-through pattern, returning the data container as the provider built it.
            return SiteProvider.Account.RetrieveAppointmentCommunicationPreferencesByAccount(accountId);
        }
        /// <summary>
        /// Retrieves count and average of feedback by account Id
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>AccountFeedbackContainer</returns>
        public static AccountFeedbackContainer RetrieveFeedbackCountAvg(int accountId)
        {
            // The count and average come back in the provider's container; no arithmetic happens
            // at this layer.
            return SiteProvider.Account.RetrieveFeedbackCountAvg(accountId);
        }
        /// <summary>
        /// Sets the communication default phone
        /// </summary>
        public static void UpdateAccountDefaultNumber(int accountID, string SMSDefaultPhone, string SMSMarketingPhone)
        {
            // Both phone numbers are forwarded as given, with no format check here.
            SiteProvider.Account.UpdateAccountDefaultNumber(accountID, SMSDefaultPhone, SMSMarketingPhone);
        }
        /// <summary>
        /// Sets the account HL7 installation flag
        /// </summary>
        public static void UpdateAccountAllowHL7Install(int accountId, bool onOff)
        {
            // Forwards the flag only. A cached AccountMercury_ entry, which carries
            // AllowHL7Install, is not refreshed by this method.
            SiteProvider.Account.UpdateAccountAllowHL7Install(accountId, onOff);
        }

        /// <summary>
        /// Updates the Account Preferences - Enable User Conversion Report
        /// </summary>
        public static void UpdateAccountPrefUserConversionReport(int accountId, bool onOff)
        {
            // A one-flag preference update passed straight through; this method clears no cached
            // preferences.
            SiteProvider.Account.UpdateAccountPrefUserConversionReport(accountId, onOff);
        }
        /// <summary>
        /// Sets the account's monthly free call minutes
        /// </summary>
        public static void UpdateAccountFreeMint(int accountId, int minutes)
        {
            // Forwards the minute count as given; no range check is done here, so zero or negative
            // values reach the provider.
            SiteProvider.Account.UpdateAccountFreeMint(accountId, minutes);
        }
        /// <summary>
        /// Updates the Account Preferences - Require Consent
        /// </summary>
        public static void UpdateAccountPrefConsentRequired(int accountId, bool onOff)
        {
            // A one-flag preference update passed straight through, like the conversion-report
            // flag above.
            SiteProvider.Account.UpdateAccountPrefConsentRequired(accountId, onOff);
        }
        /// <summary>
        /// Retrieves All Account Leads
        /// </summary>
        /// <param name="pageIndex">Current Page Index</param>
        /// <param name="pageSize">Page Count (number of records to retrieve)</param>
        /// <param name="totalCount">Total available record count in db</param>
        /// <returns>List of AccountLeadItemContainers</returns>
        public static List<AccountLeadItemContainer> RetrieveAccountLeads(int pageIndex, int pageSize, out int totalCount)
        {
            // totalCount is set by the provider's out parameter. pageIndex and pageSize are
            // forwarded unchecked, so their base and limits are whatever the provider expects.
            return SiteProvider.Account.RetrieveAccountLeads(pageIndex, pageSize, out totalCount);
        }

        /// <summary>
        /// Retrieves Account Lead Details
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>AccountLeadContainer</returns>
        public static AccountLeadContainer RetrieveAccountLead(int accountId)
        {
            // Returns the provider's lead container directly. The AccountLead mapping helpers
            // below are not used on this path.
            return SiteProvider.Account.RetrieveAccountLead(accountId);
        }
        /// <summary>
        /// Activate/Enable an Account Lead
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <param name="newStatus">New status id</param>
        /// <param name="userId">Id of user</param>
        /// <returns>true or false if save was successfull</returns>
        public static bool AccountLeadActivate(int accountId, int newStatus, int userId)
        {
            // Returns the provider's bool unchanged; the user id travels with the status change to
            // the provider.
            return SiteProvider.Account.AccountLeadActivate(accountId, newStatus, userId);
        }
        /// <summary>
        /// Mark an Account Lead
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <param name="newStatus">New status id</param>
        /// <returns>true or false if save was successfull</returns>
        public static bool AccountLeadSetStatus(int accountId, int newStatus)
        {
            // Same as the activate call, but without a user id.
            return SiteProvider.Account.AccountLeadSetStatus(accountId, newStatus);
        }

        /// <summary>
        /// Calls the provider's one-argument AutoComplete overload and returns its containers
        /// unmapped and uncached, unlike the six-flag search above.
        /// </summary>
        public static List<AccountAutoCompleteContainer> AutoCompleteByName(string term)
        {
            return SiteProvider.Account.AutoComplete(term);
        }

        /// <summary>
        /// Retrieves EMR name given an emr type Id
        /// </summary>
        /// <param name="emrTypeId">EMR Type Id</param>
        /// <returns>EMR Name as string</returns>
        public static string GetEMRName(int emrTypeId)
        {
            // The empty string is the result for any id that no case matches, including 0 from
            // accounts built without an EMR type.
            var emrName = "";
            // Cases compare against EMRCompanies members cast to int. Several members map to the
            // same display name, so the returned name alone cannot tell which member matched.
            switch (emrTypeId)
            {
                case (int)EMRCompanies.DrChrono:
                    emrName = "DrChrono";
                    break;

                // This member and the one below share the first case's label, so a display check
                // cannot distinguish between them.
                case (int)EMRCompanies.DrChrono_New:
                    emrName = "DrChrono";
                    break;

                case (int)EMRCompanies.DrChrono_Old:
                    emrName = "DrChrono";
                    break;

                case (int)EMRCompanies.Nextech:
                    emrName = "Nextech";
                    break;

                case (int)EMRCompanies.Nextech_New:
                    emrName = "Nextech";
                    break;

                case (int)EMRCompanies.PatientNow:
                    emrName = "PatientNOW";
                    break;

                case (int)EMRCompanies.PatientNow_New:
                    emrName = "PatientNOW";
                    break;

                case (int)EMRCompanies.NextGen:
                    emrName = "NextGen";
                    break;

                case (int)EMRCompanies.Symplast:
                    emrName = "Symplast";
                    break;

                case (int)EMRCompanies.Centricity:
                    emrName = "Centricity";
                    break;

                case (int)EMRCompanies.EdgeMed:
                    emrName = "EdgeMed";
                    break;

                case (int)EMRCompanies.EyeDoc:
                    emrName = "EyeDoc";
                    break;

                case (int)EMRCompanies.Independent:
                    emrName = "Independent";
                    break;

                case (int)EMRCompanies.ManagementPlus:
                    emrName = "ManagementPlus";
                    break;
            }
            // Returns the matched name or the empty default; the method never returns null.
            return emrName;
        }
        #endregion
        /// <summary>
        /// Updates the last connection time of the legacy scheduler software
        /// </summary>
        public static void LegacySchedulerUp()
        {
            // Takes no arguments; the provider records the connection for this call.
            SiteProvider.Account.LegacySchedulerUp();
        }
        /// <summary>
        /// Retrieves the last connection time of the legacy scheduler software
        /// </summary>
        /// <returns>date time</returns>
        public static DateTime LegacySchedulerLastPoll()
        {
            // Returns the provider's DateTime unchanged; no conversion between time zones happens
            // here.
            return SiteProvider.Account.LegacySchedulerLastPoll();
        }
        #region Review Automation Configurator

        /// <summary>
        /// Persist Account LightBox Template
        /// </summary>
        public static int PersistAccountLightBoxTemplate(int userId, PELVELIN.DAL.AccountLightBoxTemplateContainer LightBoxContainer)
        {
            // Forwards the user id with the template container and returns the provider's int.
            return SiteProvider.Account.PersistAccountLightBoxTemplate(userId,LightBoxContainer);
        }

        /// <summary>
        /// Retrieves Account LightBox Templates
        /// </summary>
        public static List<PELVELIN.DAL.AccountLightBoxTemplateContainer> GetAccountLightBoxTemplate(int accountId, int templateId, int ActiveFlag = 0)
        {
            // ActiveFlag defaults to 0 when omitted. A caller that leaves it out therefore always
            // sends 0 rather than choosing a filter.
            return SiteProvider.Account.GetAccountLightBoxTemplate(accountId, templateId, ActiveFlag);
        }

        /// <summary>
        /// Update Account LightBox Template UserManaged Flag
        /// </summary>
        public static int UpdateLightBoxTemplateUserFlag(int userId, int updateFlag)
        {
            // Forwards both ints and returns the provider's int unchanged.
            return SiteProvider.Account.UpdateLightBoxTemplateUserFlag(userId, updateFlag);
        }

        /// <summary>
        /// Persist Review Automation Setup-Page-1 data
        /// </summary>
        public static void ReviewSetup1_Save(PELVELIN.DAL.ReviewSetupContainer SetupContainer)
        {
            // Each review-setup save takes the same ReviewSetupContainer type. The method chosen
            // decides which provider routine receives it.
            SiteProvider.Account.ReviewSetup1_Save(SetupContainer);
        }

        public static void ReviewSetup2_1_Save(PELVELIN.DAL.ReviewSetupContainer SetupContainer)
        {
            // The same pattern for another setup step: the whole container is forwarded to the
            // matching provider routine.
            SiteProvider.Account.ReviewSetup2_1_Save(SetupContainer);
        }

        public static void ReviewSetup2_23_Save(PELVELIN.DAL.ReviewSetupContainer SetupContainer)
        {
            // The same pattern again; the method name alone ties the container to its provider
            // routine.
            SiteProvider.Account.ReviewSetup2_23_Save(SetupContainer);
        }

        public static void ReviewSetup2_4_Save(PELVELIN.DAL.ReviewSetupContainer SetupContainer)
        {
            // The same pattern again.
            SiteProvider.Account.ReviewSetup2_4_Save(SetupContainer);
        }

        public static void ReviewSetup2_5_Save(PELVELIN.DAL.ReviewSetupContainer SetupContainer)
        {
            // The same pattern again.
            SiteProvider.Account.ReviewSetup2_5_Save(SetupContainer);
        }

        public static void ReviewSetup2_6_Save(PELVELIN.DAL.ReviewSetupContainer SetupContainer)
        {
            // The same pattern again.
            SiteProvider.Account.ReviewSetup2_6_Save(SetupContainer);
        }

        public static void ReviewSetup2_7_Save(PELVELIN.DAL.ReviewSetupContainer SetupContainer)
        {
            // The same pattern again; none of these save methods returns a result.
            SiteProvider.Account.ReviewSetup2_7_Save(SetupContainer);
        }

        /// <summary>
        /// Get Review Automation Setup-1 data
        /// </summary>
        public static PELVELIN.DAL.ReviewSetupContainer ReviewSetup1_Get(int AccountId)
        {
            // Returns the provider's container for the account with no mapping or cache.
            return SiteProvider.Account.ReviewSetup1_Get(AccountId);
        }

        public static PELVELIN.DAL.ReviewSetupContainer Account_FeedbackRule_Get(int AccountId)
        {
            // The account-level rule comes back as a single container.
            return SiteProvider.Account.Account_FeedbackRule_Get(AccountId);
        }

        public static PELVELIN.DAL.ReviewSetupContainer Contact_FeedbackRule_Get(int AccountId, int ContacttId)
        {
            // The contact-level rule needs both ids and comes back as a single container.
            return SiteProvider.Account.Contact_FeedbackRule_Get(AccountId, ContacttId);
        }

        public static List<PELVELIN.DAL.ReviewSetupContainer> Doctor_FeedbackRule_Get(int AccountId)
        {
            // The doctor-level rules for an account come back as a list rather than a single
            // container.
            return SiteProvider.Account.Doctor_FeedbackRule_Get(AccountId);
        }

        /// <summary>
        /// Retrieves review URL of the given type
        /// </summary>
        public static PELVELIN.DAL.ReviewsUrlContainer Reviews_Url_Get(int EntityID, int ReviewType)
        {
            // Returns the provider's container for the entity id and review type, unmapped.
            return SiteProvider.Account.Reviews_Url_Get(EntityID, ReviewType);
        }

        /// <summary>
        /// Retrieves Account-Site-Weightage based on SiteType
        /// </summary>
        public static List<PELVELIN.DAL.AccountReviewSiteContainer> Account_Reviews_Site_Get(int AccountID, int SiteType)
        {
            // The account-level site list is filtered by SiteType in the provider.
            return SiteProvider.Account.Account_Reviews_Site_Get(AccountID, SiteType);
        }

        /// <summary>
        /// Retrieves Site-Weightage for Doctors based on SiteType
        /// </summary>
        public static List<PELVELIN.DAL.DoctorReviewSiteContainer> Doctor_Reviews_Site_Get(int ContactID, int SiteType)
        {
            // The doctor-level counterpart is keyed by contact id instead of account id.
            return SiteProvider.Account.Doctor_Reviews_Site_Get(ContactID, SiteType);
        }

        /// <summary>
        /// Retrieves Time Day Preferences at account level
        /// </summary>
        public static List<PELVELIN.DAL.ReviewProcDayPrefContainer> Account_ProcDayPref_Get(int AccountID)
        {
            // Account-level day preferences take only the account id.
            return SiteProvider.Account.Account_ProcDayPref_Get(AccountID);
        }

        /// <summary>
        /// Retrieves Time Day Preferences at doctor level
        /// </summary>

        public static List<PELVELIN.DAL.ReviewProcDayPrefContainer> Doctor_ProcDayPref_Get(int AccountID, int ContactID)
        {
            // Unlike the other doctor-level readers, this one takes both the account id and the
            // contact id.
            return SiteProvider.Account.Doctor_ProcDayPref_Get(AccountID, ContactID);
        }
        /// <summary>
        /// Retrieves Appointment-Type Preferences at account level
        /// </summary>
        public static List<PELVELIN.DAL.ReviewApptTypePrefContainer> Account_ApptTypePref_Get(int AccountID)
        {
            // Account-level appointment-type preferences, returned as the provider built them.
            return SiteProvider.Account.Account_ApptTypePref_Get(AccountID);
        }

        /// <summary>
        /// Retrieves Appointment-Type Preferences at doctor level
        /// </summary>
        public static List<PELVELIN.DAL.ReviewApptTypePrefContainer> Doctor_ApptTypePref_Get(int ContactID)
        {
            // The doctor-level counterpart takes only the contact id.
            return SiteProvider.Account.Doctor_ApptTypePref_Get(ContactID);
        }
        /// <summary>
        /// Retrieves Appointment-Type Days Preferences at account level
        /// </summary>
        public static List<PELVELIN.DAL.ReviewApptTypeDaysPrefContainer> Account_ApptTypeDaysPref_Get(int AccountID)
        {
            // Account-level day preferences per appointment type, passed through unmapped.
            return SiteProvider.Account.Account_ApptTypeDaysPref_Get(AccountID);
        }

        /// <summary>
        /// Retrieves Appointment-Type Days Preferences at doctor level
        /// </summary>
        public static List<PELVELIN.DAL.ReviewApptTypeDaysPrefContainer> Doctor_ApptTypeDaysPref_Get(int ContactID)
        {
            // The doctor-level counterpart, keyed by contact id.
            return SiteProvider.Account.Doctor_ApptTypeDaysPref_Get(ContactID);
        }

        /// <summary>
        /// Retrieves Appointment-Type Months Preferences at account level
        /// </summary>
        public static List<PELVELIN.DAL.ReviewApptTypeMonthsPrefContainer> Account_ApptTypeMonthsPref_Get(int AccountID)
        {
            // Account-level month preferences per appointment type, passed through unmapped.
            return SiteProvider.Account.Account_ApptTypeMonthsPref_Get(AccountID);
        }

        /// <summary>
        /// Retrieves Appointment-Type Months Preferences at doctor level
        /// </summary>
        public static List<PELVELIN.DAL.ReviewApptTypeMonthsPrefContainer> Doctor_ApptTypeMonthsPref_Get(int ContactID)
        {
            // The doctor-level counterpart, keyed by contact id.
            return SiteProvider.Account.Doctor_ApptTypeMonthsPref_Get(ContactID);
        }

        /// <summary>
        /// Updates the appt notification template
        /// </summary>
        public static void ApptNotificationTemplate_Update(PELVELIN.DAL.ApptNotificationTemplateContainer TemplateContainer)
        {
            // Forwards the template container and returns nothing, so the outcome is not visible
            // here.
            SiteProvider.Account.ApptNotificationTemplate_Update(TemplateContainer);
        }

        /// <summary>
        /// get the appt notification template
        /// </summary>
        public static PELVELIN.DAL.ApptNotificationTemplateContainer ApptNotificationTemplate_Get(int AccountId)
        {
            // Returns the account's template container as the provider built it.
            return SiteProvider.Account.ApptNotificationTemplate_Get(AccountId);
        }

        #endregion

        /// <summary>
        /// Creates an AccountFunnel from AccountFunnelContainer
        /// </summary>
        public static AccountFunnel GetAccountFunnelFromContainer(AccountFunnelContainer container)
        {
            // Check that the container is not null
            if (container == null)
            {
                // Returns an empty AccountFunnel rather than null, which is why
                // AccountFunnelRetrieveByAccountId never hands callers null. The other mapping
                // helpers here return null.
                return new AccountFunnel();
            }
            else
            {
                // The six stage counts are passed positionally in the order New, Followup,
                // Scheduled, Consulted, Completed, NotQualified. Swapping two would compile and
                // misplace the counts.
                return new AccountFunnel(container.AccountId, container.NewCount, container.FollowupCount, container.ScheduledCount,
                    container.ConsultedCount, container.CompletedCount, container.NotQualifiedCount);
            }
        }

        /// <summary>
        /// Creates an Funnel from FunnelContainer
        /// </summary>
        public static Funnel GetFunnelFromContainer(FunnelContainer container)
        {
            // Check that the container is not null
            if (container == null)
            {
                // Unlike the AccountFunnel helper, this one returns null, so
                // FunnelRetrieveByAccountId can return null.
                return null;
            }
            else
            {
                // The same positional order of counts as the AccountFunnel constructor above, into
                // a separate Funnel type.
                return new Funnel(container.AccountId, container.NewCount, container.FollowupCount, container.ScheduledCount,
                    container.ConsultedCount, container.CompletedCount, container.NotQualifiedCount);
            }
        }

        /// <summary>
        /// Creates an AccountPreferences from AccountPreferencesContainer
        /// </summary>
        public static AccountPreferences GetAccountPreferencesFromContainer(AccountPreferencesContainer container)
        {
            // Check that the container is not null
            if (container == null)
            {
                return null;
            }
            else
            {
                // The object initializer copies each listed field one to one. A property added to
                // the container but not listed here stays at its default in the result.
                return new AccountPreferences()
                {
                    AccountId = container.AccountId,
                    AccountName = container.AccountName,
                    AlwaysCreateLead = container.AlwaysCreateLead,
                    FromPhone = container.FromPhone,
                    EmailCampaigns = container.EmailCampaigns,
                    AppointmentConfirmationEmail = container.AppointmentConfirmationEmail,
                    AppointmentConfirmationSms = container.AppointmentConfirmationSms,
                    AppointmentReminderEmail = container.AppointmentReminderEmail,
                    AppointmentReminderSms = container.AppointmentReminderSms,
                    AppointmentScheduleEmail = container.AppointmentScheduleEmail,
                    AppointmentScheduleSms = container.AppointmentScheduleSms,
                    AppointmentRescheduleEmail = container.AppointmentRescheduleEmail,
                    AppointmentRescheduleSms = container.AppointmentRescheduleSms,
                    AppointmentCancelEmail = container.AppointmentCancelEmail,
                    AppointmentCancelSms = container.AppointmentCancelSms,
                    AppointmentFeedbackEmail = container.AppointmentFeedbackEmail,
                    VerifyRecipientOfTexts = container.VerifyRecipientOfTexts,
                    AlwaysOverwriteData = container.AlwaysOverwriteData,
                    EMRType = container.EMRType,
                    Campaign_EMR_NewLeadCheck = container.Campaign_EMR_NewLeadCheck,
                    Campaign_NewApptCheck = container.Campaign_NewApptCheck,
                    Campaign_Twilio_NewLeadCheck = container.Campaign_Twilio_NewLeadCheck,
                    Campaign_WebApi_NewLeadCheck = container.Campaign_WebApi_NewLeadCheck,
                    Campaign_Manual_NewLeadCheck = container.Campaign_Manual_NewLeadCheck,
                    Campaign_EMR_UpdateLeadCheck_HourInterval = container.Campaign_EMR_UpdateLeadCheck_HourInterval,
                    Campaign_WebApi_UpdateLeadCheck_HourInterval = container.Campaign_WebApi_UpdateLeadCheck_HourInterval,
                    Campaign_Manual_UpdateLeadCheck_HourInterval = container.Campaign_Manual_UpdateLeadCheck_HourInterval,
                    Campaign_ApptUpdate_HourInterval = container.Campaign_ApptUpdate_HourInterval,
                    Emails_AlwaysIncludeOptOutLink = container.Emails_AlwaysIncludeOptOutLink,
                    Campaign_OkayToEmailAfterHours = container.Campaign_OkayToEmailAfterHours,
                    Campaign_OkayToEmailWeekends = container.Campaign_OkayToEmailWeekends,
                    Campaign_OkayToTextAfterHours = container.Campaign_OkayToTextAfterHours,
                    Campaign_OkayToTextWeekends = container.Campaign_OkayToTextWeekends,
                    Campaign_OkayToVoiceAfterHours = container.Campaign_OkayToVoiceAfterHours,
                    Campaign_OkayToVoiceWeekends = container.Campaign_OkayToVoiceWeekends,
                    IsMi7Integrated = container.IsMi7Integrated,
                    SendAppointmentCancelationsForSurgeries = container.SendAppointmentCancelationsForSurgeries,
                    SendAppointmentNotificationForSurgeries = container.SendAppointmentNotificationForSurgeries,
                    SendAppointmentReschedulesForSurgeries = container.SendAppointmentReschedulesForSurgeries,
                    SendAppointmentConfirmationsForSurgeries = container.SendAppointmentConfirmationsForSurgeries,
                    EdmEditorEnabled = container.EdmEditorEnabled,
                    EdmEditorUserName = container.EdmEditorUserName,
                    EdmEditorMagicWord = container.EdmEditorMagicWord,
                    AppointmentConfirmation_IncludeRescheduleOption = container.AppointmentConfirmation_IncludeRescheduleOption,
                    TimeZoneDiff = container.TimeZoneDiff,
                    AutoDialer = container.AutoDialer,
                    OnlineScheduling =container.OnlineScheduling
                };
            }
        }

        /// <summary>
        /// Creates an GeneralAccountPreferences from GeneralAccountPreferencesContainer
        /// </summary>
        public static GeneralAccountPreferences GetAccountGeneralPreferencesFromContainer(GeneralAccountPreferencesContainer container)
        {
            // Check that the container is not null
            if (container == null)
            {
                return null;
            }
            else
            {
                // Copies each listed field one to one, including the password fields exactly as
                // the container holds them; any field not listed keeps its default.
                return new GeneralAccountPreferences()
                {
                    PreferenceID = container.PreferenceID,
                    AccountId = container.AccountId,
                    OfficeSTtime = container.OfficeSTtime,
                    OfficeEndTime = container.OfficeEndTime,
                    AllowLateTime = container.AllowLateTime,
                    SaturdayFromTime = container.SaturdayFromTime,
                    SaturdayToTime = container.SaturdayToTime,
                    SundayFromTime = container.SundayFromTime,
                    SundayToTime = container.SundayToTime,
                    NotifyTime = container.NotifyTime,
                    NotifyTimeType = container.NotifyTimeType,
                    WeekType = container.WeekType,
                    NotifyEmail = container.NotifyEmail,
                    NotifySMS = container.NotifySMS,
                    MobileNo = container.MobileNo,
                    SpanishMail = container.SpanishMail,
                    SendPostConsult = container.SendPostConsult,
                    LeadPasswordRequired = container.LeadPasswordRequired,
                    LeadPassword = container.LeadPassword,
                    SetupWizardPasswordRequired = container.SetupWizardPasswordRequired,
                    SetupWizardPassword = container.SetupWizardPassword,
                    NotifyMail = container.NotifyMail,
                    SendMailSubject = container.SendMailSubject,
                    SendMailBcc = container.SendMailBcc,
                    SurgeryMail = container.SurgeryMail,
                    RescMgmt = container.RescMgmt,
                    RequireConsent = container.RequireConsent,
                    EMRIntegrationsPassword = container.EMRIntegrationsPassword,
                    CampaignAdded = container.CampaignAdded,
                    LeadExportPasswordRequired = container.LeadExportPasswordRequired,
                    LeadExportPassword = container.LeadExportPassword,
                    StaffLocationPasswordRequired = container.StaffLocationPasswordRequired,
                    StaffLocationPassword = container.StaffLocationPassword,
                    PatientCommsPasswordRequired = container.PatientCommsPasswordRequired,
                    PatientCommsPassword = container.PatientCommsPassword
                };
            }
        }

        /// <summary>
        /// Creates an collection of AccountPreferences from a collection of AccountPreferencesContainer
        /// </summary>
        /// <param name="recordSet">List<AccountPreferencesContainer>></param>
        /// <returns>List<AccountPreferences></returns>
        public static List<AccountPreferences> GetAccountPreferencesCollectionFromContainerCollection(List<AccountPreferencesContainer> recordSet)
        {
            // Maps each entry in order. recordSet must be non-null, and null entries become null
            // elements.
            List<AccountPreferences> returnValue = new List<AccountPreferences>();

            foreach (AccountPreferencesContainer entry in recordSet)
            {
                returnValue.Add(GetAccountPreferencesFromContainer(entry));
            }
            return returnValue;
        }

        /// <summary>
        /// Creates an AccountMercury from AccountMercuryContainer
        /// </summary>
        public static AccountMercury GetAccountMercuryFromContainer(AccountMercuryContainer container)
        {
            // Check that the container is not null
            if (container == null)
            {
                return null;
            }
            else
            {
                // Copies the account fields along with deletion, HL7 and preference fields;
                // EMRTypeId and TimeZoneId come from the container as stored.
                return new AccountMercury()
                {
                    AccountId = container.AccountId,
                    AccountTypeId = container.AccountTypeId,
                    Name = container.Name,
                    Status = container.Status,
                    DoctorName = container.DoctorName,
                    Address = container.Address,
                    City = container.City,
                    StateId = container.StateId,
                    CountryId = container.CountryId,
                    State = container.State,
                    PostalCode = container.PostalCode,
                    PhoneNumber = container.PhoneNumber,
                    IsHL7Integrated = container.IsHL7Integrated,
                    IsCallCenterChild = container.IsCallCenterChild,
                    IsDeleted = container.IsDeleted,
                    IsMPB = container.IsMPB,
                    CreateDate = container.CreateDate,
                    PhoneNumberCount = container.PhoneNumberCount,
                    PhoneNumberMax = container.PhoneNumberMax,
                    EmailCampaigns = container.EmailCampaigns,
                    DoctorCount = container.DoctorCount,
                    Pref_FeedbackOn = container.Pref_FeedbackOn,
                    Pref_RemindersOn = container.Pref_RemindersOn,
                    Pref_ConfirmationsOn = container.Pref_ConfirmationsOn,
                    Pref_HL7CreateLeadsOnAllMessages = container.Pref_HL7CreateLeadsOnAllMessages,
                    HL7AccessCode = container.HL7AccessCode,
                    AllowHL7Install = container.AllowHL7Install,
                    Pref_PasswordForDeletion = container.Pref_PasswordForDeletion,
                    PasswordForDeletion = container.PasswordForDeletion,
                    TimeZoneId = container.TimeZoneId,
                    EMRTypeId = container.EMRTypeId,
                    WebsiteUrl = container.WebsiteUrl
                };
            }
        }

        /// <summary>
        /// Creates an collection of AccountMercury from a collection of AccountMercuryContainer
        /// </summary>
        /// <param name="recordSet">List<AccountMercuryContainer>></param>
        /// <returns>List<AccountMercury></returns>
        public static List<AccountMercury> GetAccountMercuryCollectionFromContainerCollection(List<AccountMercuryContainer> recordSet)
        {
            // Same list pattern: order kept, null entries become null elements, and a null list
            // throws.
            List<AccountMercury> returnValue = new List<AccountMercury>();

            foreach (AccountMercuryContainer entry in recordSet)
            {
                returnValue.Add(GetAccountMercuryFromContainer(entry));
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the container for PELVELIN.DAL.AccountSummaryContainer of the passed in 
        /// AccountSummary object.
        /// </summary>
        /// <param name="cc">AccountSummary</param>
        /// <returns>PELVELIN.DAL.AccountSummaryContainer</returns>
        public static AccountSummaryContainer GetAccountSummaryContainerFromAccountSummary(AccountSummary cc)
        {
            // A null summary yields a null container, and AddOrUpdate passes that null on to the
            // provider.
            if (cc == null)
            {
                return null;
            }

            // The only mapping in this class that goes from business object to data container,
            // feeding the save path in AddOrUpdate. Most fields keep their names.
            return new PELVELIN.DAL.AccountSummaryContainer
            {
                AccountId = cc.AccountId,
                Address = cc.Address,
                City = cc.City,
                DeletePassword = cc.DeletePassword,
                EmrTypeId = cc.EmrTypeId,
                HL7InstallationCode = cc.HL7InstallationCode,
                HL7InstallFlag = cc.HL7InstallFlag,
                Name = cc.Name,
                Pref_HL7CreatePatientAlways = cc.Pref_HL7CreatePatientAlways,
                Pref_DeletePasswordRequired = cc.Pref_DeletePasswordRequired,
                Pref_PhoneNumberManagement = cc.Pref_PhoneNumberManagement,
                Phone = cc.Phone,
                PostalCode = cc.PostalCode,
                StateId = cc.StateId,
                StateName = cc.StateName,
                Status = cc.Status,
                TimeZoneId = cc.TimeZoneId,
                TimeZoneName = cc.TimeZoneName,
            };
        }

        /// <summary>
        /// Creates a collection of TimeZoneDetails from a collection of TimeZoneDetailsContainer
        /// </summary>
        /// <param name="recordSet">List<TimeZoneDetailsContainer></param>
        /// <returns>List<TimeZoneDetails></returns>
        public static List<TimeZoneDetails> GetAccountMercuryCollectionFromContainerCollection(List<TimeZoneDetailsContainer> recordSet)
        {
            // This overload of the shared name builds TimeZoneDetails. The compiler selects it
            // from the List<TimeZoneDetailsContainer> argument type.
            List<TimeZoneDetails> returnValue = new List<TimeZoneDetails>();

            foreach (TimeZoneDetailsContainer entry in recordSet)
            {
                returnValue.Add(GetTimeZoneDetailsFromContainer(entry));
            }
            return returnValue;
        }

        /// <summary>
        /// Creates a TimeZoneDetails from TimeZoneDetailsContainer
        /// </summary>
        public static TimeZoneDetails GetTimeZoneDetailsFromContainer(TimeZoneDetailsContainer cc)
        {
            // Check that the container is not null
            if (cc == null)
            {
                return null;
            }
            else
            {
                // Copies five fields; TimeDifference is passed through without any offset
                // arithmetic.
                return new TimeZoneDetails()
                {
                    TimeZoneId = cc.TimeZoneId,
                    TimeDifference = cc.TimeDifference,
                    Abbr = cc.Abbr,
                    Name = cc.Name,
                    StandardName = cc.StandardName,
                };
            }
        }

        /// <summary>
        /// Creates an collection of AccountCustomMessage from a collection of AccountCustomMessageContainer
        /// </summary>
        /// <param name="recordSet">List<AccountCustomMessageContainer>></param>
        /// <returns>List<AccountCustomMessage></returns>
        public static List<AccountCustomMessage> GetAccountCustomMessageCollectionFromContainerCollection(List<AccountCustomMessageContainer> recordSet)
        {
            // Same list pattern as the other helpers; CustomMessagesByAccountId relies on it.
            List<AccountCustomMessage> returnValue = new List<AccountCustomMessage>();

            foreach (AccountCustomMessageContainer entry in recordSet)
            {
                returnValue.Add(GetAccountCustomMessageFromContainer(entry));
            }
            return returnValue;
        }

        /// <summary>
        /// Creates an AccountCustomMessage object from AccountCustomMessageContainer
        /// </summary>
        public static AccountCustomMessage GetAccountCustomMessageFromContainer(AccountCustomMessageContainer cc)
        {
            if (cc == null)
            {
                return null;
            }
            else
            {
                // Copies the template path and text as stored. Null text or paths pass through
                // unchanged.
                return new AccountCustomMessage()
                {
                    Id = cc.Id,
                    AccountId = cc.AccountId,
                    TypeId = cc.TypeId,
                    LocationId = cc.LocationId,
                    DoctorId = cc.DoctorId,
                    EmailTemplatePath = cc.EmailTemplatePath,
                    TextMessage = cc.TextMessage,
                };
            }
        }

        /// <summary>
        /// Creates an collection of AccountLead from a collection of AccountLeadContainer
        /// </summary>
        /// <param name="recordSet">List<AccountLeadContainer>></param>
        /// <returns>List<AccountLead></returns>
        public static List<AccountLead> GetAccountMercuryCollectionFromContainerCollection(List<AccountLeadContainer> recordSet)
        {
            // The overload for List<AccountLeadContainer>, producing AccountLead objects through
            // GetAccountLeadFromContainer.
            List<AccountLead> returnValue = new List<AccountLead>();

            foreach (AccountLeadContainer entry in recordSet)
            {
                returnValue.Add(GetAccountLeadFromContainer(entry));
            }
            return returnValue;
        }

        /// <summary>
        /// Creates an AccountLead from AccountLeadContainer
        /// </summary>
        public static AccountLead GetAccountLeadFromContainer(AccountLeadContainer cc)
        {
            // Check that the container is not null
            if (cc == null)
            {
                return null;
            }
            else
            {
                // Interests always starts as a new empty list rather than being copied from the
                // container, so mapped leads never carry interests from this helper.
                return new AccountLead()
                {
                    AccountId = cc.AccountId,
                    Address = cc.Address,
                    City = cc.City,
                    ContactId = cc.ContactId,
                    ContactName = cc.ContactName,
                    LastContact = cc.LastContact,
                    CreateDate = cc.CreateDate,
                    EMRId = cc.EMRId,
                    EMRName = cc.EMRName,
                    Industry = cc.Industry,
                    Interests = new List<int>(),
                    LeadSource = cc.LeadSource,
                    LeadSourceTwo = cc.LeadSourceTwo,
                    MonthlyFeeQuote = cc.MonthlyFeeQuote,
                    Name = cc.Name,
                    StateId = cc.StateId,
                    StateName = cc.StateName,
                    StatusId = cc.StatusId,
                    RatingId = cc.RatingId,
                    SetupFeeQuote = cc.SetupFeeQuote,
                    TimeZoneId = cc.TimeZoneId,
                    TimeZoneName = cc.TimeZoneName,
                    TypeId = cc.TypeId
                };
            }
        }

        /// <summary>
        /// Creates an collection of AccountLeadItem from a collection of AccountLeadItemContainer
        /// </summary>
        /// <param name="recordSet">List<AccountLeadItemContainer>></param>
        /// <returns>List<AccountLeadItem></returns>
        public static List<AccountLeadItem> GetAccountMercuryCollectionFromContainerCollection(List<AccountLeadItemContainer> recordSet)
        {
            // The overload for List<AccountLeadItemContainer>, chosen by argument type and
            // producing AccountLeadItem objects.
            List<AccountLeadItem> returnValue = new List<AccountLeadItem>();

            foreach (AccountLeadItemContainer entry in recordSet)
            {
                returnValue.Add(GetAccountLeadItemFromContainer(entry));
            }
            return returnValue;
        }

        /// <summary>
        /// Creates an AccountLeadItem from AccountLeadItemContainer
        /// </summary>
        public static AccountLeadItem GetAccountLeadItemFromContainer(AccountLeadItemContainer cc)
        {
            // Check that the container is not null
            if (cc == null)
            {
                return null;
            }
            else
            {
                // Copies the call and email counts and the listed lead fields one to one; fields
                // not listed keep their defaults.
                return new AccountLeadItem()
                {
                    AccountId = cc.AccountId,
                    City = cc.City,
                    NumOfCalls = cc.NumOfCalls,
                    NumOfEmails = cc.NumOfEmails,
                    ContactName = cc.ContactName,
                    LastContact = cc.LastContact,
                    CreateDate = cc.CreateDate,
                    IndustryId = cc.IndustryId,
                    Industry = cc.Industry,
                    LeadSource = cc.LeadSource,
                    Name = cc.Name,
                    StateId = cc.StateId,
                    StateName = cc.StateName,
                    StatusId = cc.StatusId,
                    RatingId = cc.RatingId,
                    TimeZoneId = cc.TimeZoneId,
                    TimeZoneName = cc.TimeZoneName,
                };
            }
        }
    }
}
