/*
 * Declares the data-access contract for booked time slots, holiday preferences, weekly
 * working-hour preferences and slot rules, and maps IDataReader rows into the matching containers.
 * Concrete subclasses implement the abstract persist, retrieve, update and delete methods; the
 * protected mappers beneath them turn reader rows into containers. Each collection mapper calls
 * Read in a loop and passes every row to its single-row mapper, which reads only the current row
 * and never advances the reader. The static Instance property creates the concrete provider named
 * in configuration, and the constructor copies the connection string and cache settings from the
 * TimeSlots configuration section.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    public abstract class TimeSlotsProvider : DataAdapter
    {
        /// <summary>
        /// Holds the provider built by Instance; it stays null until that property is first read,
        /// and the same object is returned on every later read.
        /// </summary>
        private static TimeSlotsProvider instance;

        #region abstract methods


        #region TimeSlots definitions
        /// <summary>
        /// Method used to save timeslot information
        /// </summary>
        public abstract int TimeSlotsPersist(TimeSlotsContainer timeslot);

        /// <summary>
        /// This method will retireve already booked timeslots for the account
        /// </summary>
        public abstract List<TimeSlotsContainer> TimeSlotsRetrieveBooked(TimeSlotsRequestContainer request);

        /// <summary>
        /// This method will retireve specific booking time slots
        /// </summary>
        public abstract TimeSlotsContainer TimeSlotsRetrieveByHL7Id(TimeSlotsRequestContainer request);

        /// <summary>
        /// This method will update the status of a booking timeslot
        /// </summary>
        public abstract bool TimeSlotsUpdateStatusByHL7(TimeSlotsContainer timeslot);

        /// <summary>
        /// This method will Save a holiday preference
        /// </summary>
        public abstract int TimeSlotsHoliDayPreferencesPersist(TimeSlotsHolidayContainer Holiday);

        /// <summary>
        /// This method will retrieve holiday preferences
        /// </summary>
        public abstract List<TimeSlotsHolidayContainer> TimeSlotsHoliDayPreferencesRetrive(TimeSlotsHolidayContainer Holiday);

        /// <summary>
        /// This method will Remove HoliDay 
        /// </summary>
        public abstract int TimeSlotsHoliDayPreferencesRemove(int HolidayId);

        #endregion

        #region Time Slots Preferences

        /// <summary>
        /// This method will persist the configured available information about a time slot
        /// </summary>
        public abstract int TimeSlotsPreferencesPersist(TimeSlotsPreferencesContainer timeslot);

        /// <summary>
        /// This method will persist a specific day preference
        /// </summary>
        public abstract int TimeSlotsDayPreferencesPersist(TimeSlotsDayPreferenceContainer timeslot);

        /// <summary>
        /// This method will provide the available time slot preferences
        /// </summary>
        public abstract List<TimeSlotsPreferencesContainer> TimeSlotsPreferencesRetrieveByAccountId(int accountId);

        /// <summary>
        /// This method will retrieve available time slots for the give request parameters
        /// </summary>
        public abstract TimeSlotsPreferencesContainer TimeSlotsPreferencesRetrieve(TimeSlotsPreferenceRequestContainer request);

        #endregion

        #region Time Slot Rules...

        public abstract int TimeSlotsRulePersist(TimeSlotRulesContainer rule);

        #region Retrieve Rules

        /// <summary>
        /// Account-wide form of the rule lookup; the overload below narrows it by doctor and
        /// location as well, and both return a list that the mapper below can fill with zero or
        /// more rules.
        /// </summary>
        public abstract List<TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId);

        /// <summary>
        /// All three ids are int, so passing them in the wrong order still compiles; keep the
        /// account, doctor, location order.
        /// </summary>
        public abstract List<TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId, int doctorId, int locationId);

        /// <summary>
        /// Takes the account id next to the rule id, so a rule is looked up by the pair and not by
        /// its id alone.
        /// </summary>
        public abstract TimeSlotRulesContainer TimeSlotsRuleRetrieveById(int id, int accountId);

        #endregion

        /// <summary>
        /// Takes the same id and account pair as TimeSlotsRuleRetrieveById and returns only a bool,
        /// not the deleted rule.
        /// </summary>
        public abstract bool TimeSlotsRuleDelete(int id, int accountId);

        #endregion

        #endregion

        #region serialization methods

        /// <summary>
        /// Reads the reader's current row without calling Read, so the caller must already have
        /// advanced it to a valid row. Id is read with GetLong while the other ids use GetInteger,
        /// and IsCanceled comes from the column spelled isCanceled with a lower-case first letter.
        /// </summary>
        protected virtual TimeSlotsContainer GetTimeSlotsContainerFromDataReader(IDataReader reader)
        {
            TimeSlotsContainer container = new TimeSlotsContainer
            {
                Id = GetLong(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                DoctorId = GetInteger(reader, "DoctorId"),
                LocationId = GetInteger(reader, "LocationId"),
                ProcedureId =  GetInteger(reader,"ProcedureId"),
                StartTime = GetDateTime(reader, "StartTime"),
                StatusId = GetInteger(reader, "StatusId"),
                EndTime = GetDateTime(reader, "EndTime"),
                IsCanceled = GetBoolean(reader, "isCanceled"),                
            };
            return container;
        }

        /// <summary>
        /// This method will serialize a collection from a data reader
        /// </summary>
        protected virtual List<TimeSlotsContainer> GetTimeSlotsContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<TimeSlotsContainer>();
            // Read returns false once the rows run out, so an empty result gives an empty list,
            // never null. The reader is left past its last row and is not closed or disposed here.
            while (reader.Read())
            {
                list.Add(GetTimeSlotsContainerFromDataReader(reader));
            }
            return list;
        }

        /// <summary>
        /// Off-hour properties and columns use a different word order: MondayStartOffHour is filled
        /// from MondayOffStartHour, MondayEndOffHour from MondayOffEndHour, and the same holds for
        /// every day. Changing a name on either side means updating the matching string here. Every
        /// hour is copied as a plain int, with no range check.
        /// </summary>
        protected virtual TimeSlotsPreferencesContainer GetTimeSlotsPreferencesContainerFromDataReader(IDataReader reader)
        {
            TimeSlotsPreferencesContainer container = new TimeSlotsPreferencesContainer
            {
                AccountId = GetInteger(reader, "AccountId"),
                DoctorId = GetInteger(reader, "DoctorId"),
                LocationId = GetInteger(reader, "LocationId"),
                MondayStartHour = GetInteger(reader, "MondayStartHour"),
                MondayEndHour = GetInteger(reader, "MondayEndHour"),
                TuesdayStartHour = GetInteger(reader, "TuesdayStartHour"),
                TuesdayEndHour = GetInteger(reader, "TuesdayEndHour"),
                WednesdayStartHour = GetInteger(reader, "WednesdayStartHour"),
                WednesdayEndHour = GetInteger(reader, "WednesdayEndHour"),
                ThursdayStartHour = GetInteger(reader, "ThursdayStartHour"),
                ThursdayEndHour = GetInteger(reader, "ThursdayEndHour"),
                FridayStartHour = GetInteger(reader, "FridayStartHour"),
                FridayEndHour = GetInteger(reader, "FridayEndHour"),
                SaturdayStartHour = GetInteger(reader, "SaturdayStartHour"),
                SaturdayEndHour = GetInteger(reader, "SaturdayEndHour"),
                SundayStartHour = GetInteger(reader, "SundayStartHour"),
                SundayEndHour = GetInteger(reader, "SundayEndHour"),
                MondayStartOffHour = GetInteger(reader, "MondayOffStartHour"),
                MondayEndOffHour = GetInteger(reader, "MondayOffEndHour"),
                TuesdayStartOffHour = GetInteger(reader, "TuesdayOffStartHour"),
                TuesdayEndOffHour = GetInteger(reader, "TuesdayOffEndHour"),
                WednesdayStartOffHour = GetInteger(reader, "WednesdayOffStartHour"),
                WednesdayEndOffHour = GetInteger(reader, "WednesdayOffEndHour"),
                ThursdayStartOffHour = GetInteger(reader, "ThursdayOffStartHour"),
                ThursdayEndOffHour = GetInteger(reader, "ThursdayOffEndHour"),
                FridayStartOffHour = GetInteger(reader, "FridayOffStartHour"),
                FridayEndOffHour = GetInteger(reader, "FridayOffEndHour"),
                SaturdayStartOffHour = GetInteger(reader, "SaturdayOffStartHour"),
                SaturdayEndOffHour = GetInteger(reader, "SaturdayOffEndHour"),
                SundayStartOffHour = GetInteger(reader, "SundayOffStartHour"),
                SundayEndOffHour = GetInteger(reader, "SundayOffEndHour"),
            };

            return container;
        }

        /// <summary>
        /// This method will serialize a collection from a data reader
        /// </summary>
        protected virtual List<TimeSlotsPreferencesContainer> GetTimeSlotsPreferencesContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<TimeSlotsPreferencesContainer>();
            // Same loop as the slot collection mapper: one container per row, an empty list when
            // there are no rows.
            while (reader.Read())
            {
                list.Add(GetTimeSlotsPreferencesContainerFromDataReader(reader));
            }
            return list;
        }

        /// <summary>
        /// Holiday is copied as a string exactly as stored and is not parsed into a date here, so
        /// callers that need a date must convert it themselves.
        /// </summary>
        protected virtual TimeSlotsHolidayContainer GetTimeSlotsHolidayPreferencesContainerFromDataReader(IDataReader reader)
        {
            TimeSlotsHolidayContainer container = new TimeSlotsHolidayContainer
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                DoctorId = GetInteger(reader, "DoctorId"),
                LocationId = GetInteger(reader, "LocationId"),
                Holiday = GetString(reader, "Holiday"),
            };

            return container;
        }

        /// <summary>
        /// This method will serialize a collection from a data reader
        /// </summary>
        protected virtual List<TimeSlotsHolidayContainer> GetTimeSlotsHolidayPreferencesContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<TimeSlotsHolidayContainer>();
            // Each Read moves to the next row before that row is mapped, so the first row is never
            // skipped and no row is read twice.
            while (reader.Read())
            {
                list.Add(GetTimeSlotsHolidayPreferencesContainerFromDataReader(reader));
            }
            return list;
        }


        /// <summary>
        /// Start, end and break times arrive as DateTime values, while Day and MonthDay are ints.
        /// The values are copied as they come, with no ordering check between the break window and
        /// the start and end times.
        /// </summary>
        protected virtual TimeSlotRulesContainer GetTimeSlotRulesContainerFromDataReader(IDataReader reader)
        {
            TimeSlotRulesContainer container = new TimeSlotRulesContainer
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                DoctorId = GetInteger(reader, "DoctorId"),
                LocationId = GetInteger(reader, "LocationId"),
                BreakEndTime = GetDateTime(reader, "BreakEndTime"),
                BreakStartTime = GetDateTime(reader, "BreakStartTime"),
                Day = GetInteger(reader, "Day"),
                MonthDay = GetInteger(reader, "MonthDay"),
                EndTime = GetDateTime(reader, "EndTime"),
                StartTime = GetDateTime(reader, "StartTime"),
                Name = GetString(reader, "Name"),
                ProcedureId = GetInteger(reader, "ProcedureId"),
                RuleTypeId = GetInteger(reader, "RuleTypeId")
            };

            return container;
        }

        /// <summary>
        /// This method will map a collection from a data reader
        /// </summary>
        protected virtual List<TimeSlotRulesContainer> GetTimeSlotRulesContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<TimeSlotRulesContainer>();
            // Returns an empty list, not null, when the rules query yields no rows.
            while (reader.Read())
            {
                list.Add(GetTimeSlotRulesContainerFromDataReader(reader));
            }
            return list;
        }

        #endregion

        #region Override props

        /// <summary>
        /// The first read creates the provider; later reads return the cached object.
        /// </summary>
        public static TimeSlotsProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    // Type.GetType resolves the configured type name. If the name cannot be
                    // resolved it returns null, and Activator.CreateInstance then throws
                    // ArgumentNullException. A type that does not derive from TimeSlotsProvider
                    // fails the cast with InvalidCastException. The type also needs a public
                    // parameterless constructor, which chains to the one below.
                    instance = ((TimeSlotsProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.TimeSlots.ProviderType)));
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs for every concrete subclass, so whichever subclass Instance creates starts with the
        /// TimeSlots connection and caching settings. A subclass constructor that assigns these
        /// after base() replaces them.
        /// </summary>
        public TimeSlotsProvider() : base()
        {
            ConnectionString = ConfigManager.Settings.TimeSlots.ConnectionString;
            EnableCaching = ConfigManager.Settings.TimeSlots.EnableCaching;
            CacheDuration = ConfigManager.Settings.TimeSlots.CacheDuration;
        }

        #endregion
    }
}
