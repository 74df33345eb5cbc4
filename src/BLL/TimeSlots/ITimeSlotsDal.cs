/*
 * Declares the data-access contract for appointment time slots. It covers booked slots with
 * HL7-keyed lookup and status updates, account and per-day slot preferences, holidays, and
 * scheduling rules scoped by account, doctor and location. Requests and results both pass through
 * DAL containers.
 */
using System.Collections.Generic;

namespace PELVELIN.BLL.TimeSlots
{
    public interface ITimeSlotsDal
    {
        int TimeSlotsPersist(DAL.TimeSlotsContainer timeslot);
        List<DAL.TimeSlotsContainer> TimeSlotsRetrieveBooked(DAL.TimeSlotsRequestContainer request);

        DAL.TimeSlotsContainer TimeSlotsRetrieveByHL7Id(DAL.TimeSlotsRequestContainer request);
        /// <summary>
        /// The slot to update is identified by the HL7 id carried in the container, and a bool is
        /// the only result.
        /// </summary>
        bool TimeSlotsUpdateStatusByHL7(DAL.TimeSlotsContainer timeslot);


        int TimeSlotsPreferencesPersist(DAL.TimeSlotsPreferencesContainer timeslot);
        int TimeSlotsDayPreferencesPersist(DAL.TimeSlotsDayPreferenceContainer timeslot);

        List<DAL.TimeSlotsPreferencesContainer> TimeSlotsPreferencesRetrieveByAccountId(int accountId);

        DAL.TimeSlotsPreferencesContainer  TimeSlotsPreferencesRetrieve(DAL.TimeSlotsPreferenceRequestContainer request); 

        int TimeSlotsHoliDayPreferencesPersist(DAL.TimeSlotsHolidayContainer Holiday);
        /// <summary>
        /// Holidays are retrieved by passing a holiday container as the filter. Removal takes only
        /// HolidayId, with no account argument.
        /// </summary>
        List<DAL.TimeSlotsHolidayContainer> TimeSlotsHoliDayPreferencesRetrive(DAL.TimeSlotsHolidayContainer Holiday); 

        int TimeSlotsHoliDayPreferencesRemove(int HolidayId);

        int TimeSlotsRulePersist(DAL.TimeSlotRulesContainer rule);

        List<DAL.TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId);

        /// <summary>
        /// Overload that narrows an account's rules to one doctor and location pair.
        /// </summary>
        List<DAL.TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId, int doctorId, int locationId);

        /// <summary>
        /// Lookups and deletes by rule id also take accountId, so a rule is always addressed within
        /// an account.
        /// </summary>
        DAL.TimeSlotRulesContainer TimeSlotsRuleRetrieveById(int id, int accountId);

        bool TimeSlotsRuleDelete(int id, int accountId);

    }

    public enum TimeSlotsRuleTypes
    {
        First                           = 0,
        Second                          = 1,
        Third                           = 2,
        Fourth                          = 3,
        Last                            = 4,
        DayOfTheMonth                   = 5,
        EveryWorkingDay                 = 6,
        Holiday                         = 7,
        ConcurrentAppointments          = 8
    }

    /// <summary>
    /// NotSet is 0, so an unset value reads as NotSet.
    /// </summary>
    public enum TimeSlotStatuses
    {
        NotSet = 0,
        Deleted = 1,
        Live = 2,
        Canceled = 3
    }
}
