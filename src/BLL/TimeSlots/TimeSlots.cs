/*
 * Business-layer entry point for time slots, slot preferences, holidays and scheduling rules,
 * passing each call through to the TimeSlots provider on SiteProvider. The rule list for one
 * account is cached: TimeSlotsRuleRetrieve(accountId) first checks the shared Cache under a
 * per-account key, loads from the provider on a miss, and stores non-empty results through
 * CacheData. TimeSlotsRulePersist and TimeSlotsRuleDelete remove that same key after writing, so
 * the next single-argument retrieve reloads from the provider. No other method here reads or
 * writes the cache.
 */
using PELVELIN.DAL;
using System.Collections.Generic;
namespace PELVELIN.BLL.TimeSlots
{
    /// <summary>
    /// Static methods only; the inherited CacheData and Settings from TimeSlotsBase drive the
    /// rule-list caching.
    /// </summary>
    public class TimeSlots : TimeSlotsBase
    {
        #region Constructors
        public TimeSlots()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Passes straight to the provider, so its return value, null handling and errors are the
        /// provider's.
        /// </summary>
        public static int TimeSlotsPersist(PELVELIN.DAL.TimeSlotsContainer timeslot)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsPersist(timeslot);
        }

        public static List<PELVELIN.DAL.TimeSlotsContainer> TimeSlotsRetrieveBooked(PELVELIN.DAL.TimeSlotsRequestContainer request)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsRetrieveBooked(request);
        }

        public static PELVELIN.DAL.TimeSlotsContainer TimeSlotsRetrieveByHL7Id(PELVELIN.DAL.TimeSlotsRequestContainer request)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsRetrieveByHL7Id(request);
        }

        public static bool TimeSlotsUpdateStatusByHL7(PELVELIN.DAL.TimeSlotsContainer timeslot)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsUpdateStatusByHL7(timeslot);
        }

        public static int TimeSlotsPreferencesPersist(PELVELIN.DAL.TimeSlotsPreferencesContainer timeslot)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsPreferencesPersist(timeslot);
        }

        public static int TimeSlotsDayPreferencesPersist(PELVELIN.DAL.TimeSlotsDayPreferenceContainer timeslot)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsDayPreferencesPersist(timeslot);
        }

        public static List<PELVELIN.DAL.TimeSlotsPreferencesContainer> TimeSlotsPreferencesRetrieveByAccountId(int accountId)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsPreferencesRetrieveByAccountId(accountId);
        }

        /// <summary>
        /// Filtered rule lookup by doctor and location; unlike the single-argument overload it
        /// never reads or fills the cache, so it always reaches the provider.
        /// </summary>
        public static List<PELVELIN.DAL.TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId, int doctorId, int locationId)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsRuleRetrieve(accountId, doctorId, locationId);
        }

        public static PELVELIN.DAL.TimeSlotsPreferencesContainer TimeSlotsPreferencesRetrieve(PELVELIN.DAL.TimeSlotsPreferenceRequestContainer request)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsPreferencesRetrieve(request);
        }

        public static int TimeSlotsHoliDayPreferencesPersist(PELVELIN.DAL.TimeSlotsHolidayContainer Holiday)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsHoliDayPreferencesPersist(Holiday);
        }

        public static List<PELVELIN.DAL.TimeSlotsHolidayContainer> TimeSlotsHoliDayPreferencesRetrive(PELVELIN.DAL.TimeSlotsHolidayContainer Holiday)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsHoliDayPreferencesRetrive(Holiday);
        }

        public static int TimeSlotsHoliDayPreferencesRemove(int HolidayId)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsHoliDayPreferencesRemove(HolidayId);
        }
        /// <summary>
        /// Persisting or deleting a rule evicts the cached rule list of its account.
        /// </summary>
        public static int TimeSlotsRulePersist(PELVELIN.DAL.TimeSlotRulesContainer rule)
        {
            // The write runs before the eviction. Evicting first would let a read between the two
            // steps cache the old list again.
            int persistResult = PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsRulePersist(rule);
            // The key comes from rule.AccountId, so a rule must carry its account id for the right
            // cached list to be dropped.
            Cache.Remove(RulesCacheKey(rule.AccountId));
            return persistResult;
        }
        public static List<PELVELIN.DAL.TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId)
        {
            //get from cache             
            List<PELVELIN.DAL.TimeSlotRulesContainer> result = null;
            string cacheKey = RulesCacheKey(accountId);
            // The cached read depends on the LeadSource caching flag. Storing depends on the
            // TimeSlots flag inside CacheData, so each of the two settings controls one side.
            if (DAL.ConfigManager.Settings.LeadSource.EnableCaching && Cache[cacheKey] != null)
            {
                result = (List<TimeSlotRulesContainer>)Cache[cacheKey];
            }
            else
            {
                List<PELVELIN.DAL.TimeSlotRulesContainer> resultData = PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsRuleRetrieve(accountId);

                // An empty list is not cached, so an account with no rules goes to the provider on
                // every call.
                if (resultData.Count > 0)
                    CacheData(cacheKey, resultData);

                // On a miss the caller gets the same list instance that was just cached, so any
                // change the caller makes to it is also seen by later cache hits.
                result = resultData;
            }
            return result;
        }
        public static PELVELIN.DAL.TimeSlotRulesContainer TimeSlotsRuleRetrieveById(int id, int accountId)
        {
            return PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsRuleRetrieveById(id, accountId);
        }
        public static bool TimeSlotsRuleDelete(int id, int accountId)
        {
            bool deleteResult = PELVELIN.DAL.SiteProvider.TimeSlots.TimeSlotsRuleDelete(id, accountId);
            // Uses the accountId argument rather than reading the rule, so it must match the
            // rule's account for the right cached list to be dropped.
            Cache.Remove(RulesCacheKey(accountId));
            return deleteResult;
        }
        #endregion

        /// <summary>
        /// One cache key per account's rule list, e.g. "TimeSlotRulesByAccountId_42".
        /// </summary>
        private static string RulesCacheKey(int accountId)
        {
            return string.Format("TimeSlotRulesByAccountId_{0}", accountId);
        }
    }
}
