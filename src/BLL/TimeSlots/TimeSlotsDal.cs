/*
 * Adapts the static TimeSlots business class to the ITimeSlotsDal interface, so callers that hold
 * an instance can reach every time-slot operation. Each method forwards its arguments unchanged to
 * the matching static method and returns its result. Because calls go through the business layer
 * instead of straight to SiteProvider, the rule-list caching and eviction in TimeSlots apply here
 * too. The class has no state of its own, so one instance can be shared.
 */
using System.Data.SqlClient;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.TimeSlots
{
    /// <summary>
    /// Holds no fields; every member is a one-line forward to BLL.TimeSlots.TimeSlots.
    /// </summary>
    public class TimeSlotsDal : ITimeSlotsDal
    {
        public int TimeSlotsPersist(PELVELIN.DAL.TimeSlotsContainer timeslot)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsPersist(timeslot);
        }

        public List<PELVELIN.DAL.TimeSlotsContainer> TimeSlotsRetrieveBooked(PELVELIN.DAL.TimeSlotsRequestContainer request)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsRetrieveBooked(request);
        }

        public PELVELIN.DAL.TimeSlotsContainer TimeSlotsRetrieveByHL7Id(PELVELIN.DAL.TimeSlotsRequestContainer request)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsRetrieveByHL7Id(request);
        }

        public bool TimeSlotsUpdateStatusByHL7(PELVELIN.DAL.TimeSlotsContainer timeslot)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsUpdateStatusByHL7(timeslot);
        }

        public int TimeSlotsPreferencesPersist(PELVELIN.DAL.TimeSlotsPreferencesContainer timeslot)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsPreferencesPersist(timeslot);
        }

        public int TimeSlotsDayPreferencesPersist(PELVELIN.DAL.TimeSlotsDayPreferenceContainer timeslot)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsDayPreferencesPersist(timeslot);
        }

        public List<PELVELIN.DAL.TimeSlotsPreferencesContainer> TimeSlotsPreferencesRetrieveByAccountId(int accountId)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsPreferencesRetrieveByAccountId(accountId);
        }

        public PELVELIN.DAL.TimeSlotsPreferencesContainer TimeSlotsPreferencesRetrieve(PELVELIN.DAL.TimeSlotsPreferenceRequestContainer request)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsPreferencesRetrieve(request);
        }

        public int TimeSlotsHoliDayPreferencesPersist(PELVELIN.DAL.TimeSlotsHolidayContainer Holiday)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsHoliDayPreferencesPersist(Holiday);
        }

        public List<PELVELIN.DAL.TimeSlotsHolidayContainer> TimeSlotsHoliDayPreferencesRetrive(PELVELIN.DAL.TimeSlotsHolidayContainer Holiday)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsHoliDayPreferencesRetrive(Holiday);
        }

        public int TimeSlotsHoliDayPreferencesRemove(int HolidayId)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsHoliDayPreferencesRemove(HolidayId);
        }

        public int TimeSlotsRulePersist(PELVELIN.DAL.TimeSlotRulesContainer rule)
        {
            // Routing through the business method keeps the account's cached rule list evicted
            // after the write.
            return BLL.TimeSlots.TimeSlots.TimeSlotsRulePersist(rule);
        }
        public List<PELVELIN.DAL.TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId)
        {
            // This overload uses the per-account cache, so it can return a list cached up to
            // CacheDuration seconds ago if the write path that evicts it was bypassed.
            return BLL.TimeSlots.TimeSlots.TimeSlotsRuleRetrieve(accountId);
        }
        public List<PELVELIN.DAL.TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId, int doctorId, int locationId)
        {
            // The filtered overload is not cached and always reaches the provider.
            return BLL.TimeSlots.TimeSlots.TimeSlotsRuleRetrieve(accountId, doctorId, locationId);
        }
        public PELVELIN.DAL.TimeSlotRulesContainer TimeSlotsRuleRetrieveById(int id, int accountId)
        {
            return BLL.TimeSlots.TimeSlots.TimeSlotsRuleRetrieveById(id, accountId);
        }
        public bool TimeSlotsRuleDelete(int id, int accountId)
        {
            // Eviction of the account's cached rules depends on accountId matching the deleted
            // rule's account.
            return BLL.TimeSlots.TimeSlots.TimeSlotsRuleDelete(id, accountId);
        }

    }
}
