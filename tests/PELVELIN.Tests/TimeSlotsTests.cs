/*
 * Runs the TimeSlots business layer: booked appointment slots, a doctor's weekly hours per
 * location, a change to one day, holidays and scheduling rules. Each test takes fresh account,
 * doctor and location ids from Db.NewId, so it only sees its own rows. All times are offsets from
 * one fixed day, so the tests can compare exact DateTime values. Writes go through the Persist
 * calls, whose return values are ids or counts, and the tests read rows back by window, HL7 id,
 * account or id to check which rows each filter keeps and which fields an edit replaces.
 */
using System;
using System.Linq;
using PELVELIN.BLL.TimeSlots;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class TimeSlotsTests
    {
        /// <summary>
        /// Every slot and rule time is this day plus a number of hours.
        /// </summary>
        static readonly DateTime Day = new DateTime(2030, 3, 4);

        /// <summary>
        /// Makes a half-hour slot starting hour hours after Day: 10.5 gives 10:30 to 11:00.
        /// ProcedureId is always 7 and a null HL7 id is stored as an empty string.
        /// </summary>
        static int Slot(int accountId, int doctorId, int locationId, double hour, string hl7Id = null,
            TimeSlotStatuses status = TimeSlotStatuses.Live, bool canceled = false)
        {
            return TimeSlots.TimeSlotsPersist(new TimeSlotsContainer
            {
                AccountId = accountId, DoctorId = doctorId, LocationId = locationId, ProcedureId = 7, HL7Id = hl7Id ?? "",
                StartTime = Day.AddHours(hour), EndTime = Day.AddHours(hour + 0.5), StatusId = (int)status, IsCanceled = canceled
            });
        }

        /// <summary>
        /// A window from one hour offset to another on the same day, for one doctor at one
        /// location.
        /// </summary>
        static TimeSlotsRequestContainer Window(int accountId, int doctorId, int locationId, double from, double to)
        {
            return new TimeSlotsRequestContainer
            {
                AccountId = accountId, DoctorId = doctorId, LocationId = locationId, StartTime = Day.AddHours(from), EndTime = Day.AddHours(to)
            };
        }

        [Fact]
        public void BookedSlotsAreTheLiveOnesOfTheDoctorAndLocationWithinTheWindow()
        {
            int accountId = Db.NewId(), doctorId = Db.NewId(), locationId = Db.NewId();
            int nine = Slot(accountId, doctorId, locationId, 9);
            int eleven = Slot(accountId, doctorId, locationId, 11);
            // The 10:00 slot is canceled and the 10:30 slot is Deleted; both lie in the window but
            // must be left out.
            Slot(accountId, doctorId, locationId, 10, canceled: true);
            Slot(accountId, doctorId, locationId, 10.5, status: TimeSlotStatuses.Deleted);
            // The 17:00 slot is outside the 8 to 12 window, and the next two belong to another
            // doctor or location; none of them should be returned.
            Slot(accountId, doctorId, locationId, 17);
            Slot(accountId, Db.NewId(), locationId, 9);
            Slot(accountId, doctorId, Db.NewId(), 9);

            var booked = TimeSlots.TimeSlotsRetrieveBooked(Window(accountId, doctorId, locationId, 8, 12));

            // Only the live slots at 9 and 11 remain, in start time order; Slot returns int ids
            // while the results hold long ids.
            Assert.Equal(new long[] { nine, eleven }, booked.Select(s => s.Id));
            Assert.Equal(new[] { Day.AddHours(9), Day.AddHours(11) }, booked.Select(s => s.StartTime));
            Assert.Equal(Day.AddHours(11.5), booked[1].EndTime);
            Assert.All(booked, s => Assert.Equal((accountId, doctorId, locationId, 7, (int)TimeSlotStatuses.Live, false),
                (s.AccountId, s.DoctorId, s.LocationId, s.ProcedureId, s.StatusId, s.IsCanceled)));
        }

        [Fact]
        public void PersistWithAnIdEditsThatSlot()
        {
            int accountId = Db.NewId(), doctorId = Db.NewId(), locationId = Db.NewId();
            // The HL7 id includes the account id, so it is unique to this test.
            int id = Slot(accountId, doctorId, locationId, 9, "HL7-" + accountId);

            // Passing the existing Id moves that slot to 14:00 to 15:00 and returns the same Id.
            int edited = TimeSlots.TimeSlotsPersist(new TimeSlotsContainer
            {
                Id = id, AccountId = accountId, DoctorId = doctorId, LocationId = locationId, HL7Id = "HL7-" + accountId,
                StartTime = Day.AddHours(14), EndTime = Day.AddHours(15), StatusId = (int)TimeSlotStatuses.Live
            });

            Assert.Equal(id, edited);
            // Single() shows that the edit changed the row instead of adding a second one.
            var booked = TimeSlots.TimeSlotsRetrieveBooked(Window(accountId, doctorId, locationId, 0, 24)).Single();
            Assert.Equal((id, Day.AddHours(14), Day.AddHours(15)), ((int)booked.Id, booked.StartTime, booked.EndTime));
        }

        [Fact]
        public void SlotsAreFoundAndCanceledByTheirHL7Id()
        {
            int accountId = Db.NewId(), doctorId = Db.NewId(), locationId = Db.NewId();
            int first = Slot(accountId, doctorId, locationId, 9, "A-1");
            int second = Slot(accountId, doctorId, locationId, 10, "A-2");

            var found = TimeSlots.TimeSlotsRetrieveByHL7Id(new TimeSlotsRequestContainer { AccountId = accountId, HL7Id = "A-2" });
            Assert.Equal((second, Day.AddHours(10), (int)TimeSlotStatuses.Live), ((int)found.Id, found.StartTime, found.StatusId));

            // Changes the status of the slot found by account and HL7 id.
            Assert.True(TimeSlots.TimeSlotsUpdateStatusByHL7(new TimeSlotsContainer
            {
                AccountId = accountId, HL7Id = "A-2", StatusId = (int)TimeSlotStatuses.Canceled
            }));
            var canceled = TimeSlots.TimeSlotsRetrieveByHL7Id(new TimeSlotsRequestContainer { AccountId = accountId, HL7Id = "A-2" });
            Assert.Equal((int)TimeSlotStatuses.Canceled, canceled.StatusId);
            // The canceled slot no longer counts as booked, so only the first one is left.
            Assert.Equal(new long[] { first }, TimeSlots.TimeSlotsRetrieveBooked(Window(accountId, doctorId, locationId, 0, 24)).Select(s => s.Id));

            // The same HL7 id under another account finds nothing, so the lookup is scoped by
            // account.
            var otherAccount = TimeSlots.TimeSlotsRetrieveByHL7Id(new TimeSlotsRequestContainer { AccountId = Db.NewId(), HL7Id = "A-1" });
            Assert.Equal(0, otherAccount.Id);
        }

        [Fact]
        public void WeeklyHoursAreKeptPerDoctorAndLocationAndADayCanBeChangedAlone()
        {
            int accountId = Db.NewId(), locationId = Db.NewId(), ana = Db.NewId(), ben = Db.NewId();
            // Ana's week: Monday 8 to 17 with a break from 12 to 13, Friday 9 to 14 and a Sunday
            // end of 1; days that are not set stay at 0.
            int anaRow = TimeSlots.TimeSlotsPreferencesPersist(new TimeSlotsPreferencesContainer
            {
                AccountId = accountId, DoctorId = ana, LocationId = locationId, MondayStartHour = 8, MondayEndHour = 17,
                MondayStartOffHour = 12, MondayEndOffHour = 13, FridayStartHour = 9, FridayEndHour = 14, SundayEndHour = 1
            });
            int benRow = TimeSlots.TimeSlotsPreferencesPersist(new TimeSlotsPreferencesContainer
            {
                AccountId = accountId, DoctorId = ben, LocationId = locationId, TuesdayStartHour = 10, TuesdayEndHour = 18
            });

            // Each doctor at a location gets a separate row.
            Assert.NotEqual(anaRow, benRow);
            var all = TimeSlots.TimeSlotsPreferencesRetrieveByAccountId(accountId);
            Assert.Equal(new[] { ana, ben }, all.Select(p => p.DoctorId));
            Assert.Equal((8, 17, 12, 13, 9, 14, 1), (all[0].MondayStartHour, all[0].MondayEndHour, all[0].MondayStartOffHour,
                all[0].MondayEndOffHour, all[0].FridayStartHour, all[0].FridayEndHour, all[0].SundayEndHour));
            // Ben's Monday was never set and reads back as 0.
            Assert.Equal((10, 18, 0), (all[1].TuesdayStartHour, all[1].TuesdayEndHour, all[1].MondayStartHour));

            // Changes Friday alone to 7 to 11; it writes to Ana's existing row and returns its id.
            int dayRow = TimeSlots.TimeSlotsDayPreferencesPersist(new TimeSlotsDayPreferenceContainer
            {
                AccountId = accountId, DoctorId = ana, LocationId = locationId, DayOfWeek = (int)DayOfWeek.Friday, StartHour = 7, EndHour = 11
            });

            Assert.Equal(anaRow, dayRow);
            var request = new TimeSlotsPreferenceRequestContainer { AccountId = accountId, DoctorId = ana, LocationId = locationId };
            var hours = TimeSlots.TimeSlotsPreferencesRetrieve(request);
            // Friday now shows the new hours while Monday and its break are kept.
            Assert.Equal((ana, 7, 11, 8, 17, 12), (hours.DoctorId, hours.FridayStartHour, hours.FridayEndHour,
                hours.MondayStartHour, hours.MondayEndHour, hours.MondayStartOffHour));
        }

        [Fact]
        public void PersistingTheWeekAgainReplacesItAndAnUnknownDoctorHasNoHours()
        {
            int accountId = Db.NewId(), doctorId = Db.NewId(), locationId = Db.NewId();
            var week = new TimeSlotsPreferencesContainer { AccountId = accountId, DoctorId = doctorId, LocationId = locationId, MondayStartHour = 8 };
            int row = TimeSlots.TimeSlotsPreferencesPersist(week);
            // The same week is saved again with Monday cleared and Wednesday set, so it must
            // update and not add a row.
            week.MondayStartHour = 0;
            week.WednesdayStartHour = 9;

            Assert.Equal(row, TimeSlots.TimeSlotsPreferencesPersist(week));
            var hours = TimeSlots.TimeSlotsPreferencesRetrieveByAccountId(accountId).Single();
            // The second save replaces the values, including setting Monday back to 0.
            Assert.Equal((0, 9), (hours.MondayStartHour, hours.WednesdayStartHour));

            // A doctor with no saved hours gives back an empty container, with AccountId and
            // DoctorId both 0.
            var none = TimeSlots.TimeSlotsPreferencesRetrieve(new TimeSlotsPreferenceRequestContainer { AccountId = accountId, DoctorId = Db.NewId(), LocationId = locationId });
            Assert.Equal((0, 0), (none.AccountId, none.DoctorId));
            Assert.Empty(TimeSlots.TimeSlotsPreferencesRetrieveByAccountId(Db.NewId()));
        }

        [Fact]
        public void HolidaysArePersistedListedAndRemoved()
        {
            int accountId = Db.NewId(), doctorId = Db.NewId(), locationId = Db.NewId();
            // One container is reused for both holidays; only Holiday changes between the saves.
            var holiday = new TimeSlotsHolidayContainer { AccountId = accountId, DoctorId = doctorId, LocationId = locationId };
            foreach (var date in new[] { "12/25/2030", "01/01/2031" })
            {
                holiday.Holiday = date;
                // Each save returns 1.
                Assert.Equal(1, TimeSlots.TimeSlotsHoliDayPreferencesPersist(holiday));
            }
            // A holiday for another doctor must not show up in this doctor's list.
            TimeSlots.TimeSlotsHoliDayPreferencesPersist(new TimeSlotsHolidayContainer { AccountId = accountId, DoctorId = Db.NewId(), LocationId = locationId, Holiday = "07/04/2030" });

            var holidays = TimeSlots.TimeSlotsHoliDayPreferencesRetrive(holiday);
            // The holidays come back in the order they were added, which here is also date order.
            Assert.Equal(new[] { "12/25/2030", "01/01/2031" }, holidays.Select(h => h.Holiday));
            Assert.All(holidays, h => Assert.Equal((accountId, doctorId, locationId), (h.AccountId, h.DoctorId, h.LocationId)));

            // Removing by Id returns 1 and leaves only the second holiday.
            Assert.Equal(1, TimeSlots.TimeSlotsHoliDayPreferencesRemove(holidays[0].Id));
            Assert.Equal(new[] { holidays[1].Id }, TimeSlots.TimeSlotsHoliDayPreferencesRetrive(holiday).Select(h => h.Id));
        }

        [Fact]
        public void RulesArePersistedAndRetrievedByAccountDoctorAndId()
        {
            int accountId = Db.NewId(), doctorId = Db.NewId(), locationId = Db.NewId();
            // A rule with working hours 8 to 17, a break from 12 to 13 and Day 2, so each time
            // field can be checked on read.
            var lunch = new TimeSlotRulesContainer
            {
                Name = "Lunch", AccountId = accountId, DoctorId = doctorId, LocationId = locationId, ProcedureId = 3,
                RuleTypeId = (int)TimeSlotsRuleTypes.EveryWorkingDay, Day = 2, StartTime = Day.AddHours(8), EndTime = Day.AddHours(17),
                BreakStartTime = Day.AddHours(12), BreakEndTime = Day.AddHours(13)
            };
            // Saving a rule returns 1, not the new id.
            Assert.Equal(1, TimeSlots.TimeSlotsRulePersist(lunch));
            // A day-of-month rule carries only MonthDay 15 and no times.
            TimeSlots.TimeSlotsRulePersist(new TimeSlotRulesContainer
            {
                Name = "Fifteenth", AccountId = accountId, DoctorId = doctorId, LocationId = locationId,
                RuleTypeId = (int)TimeSlotsRuleTypes.DayOfTheMonth, MonthDay = 15
            });
            // At a different location, so only the account-wide listing should include it.
            TimeSlots.TimeSlotsRulePersist(new TimeSlotRulesContainer { Name = "Elsewhere", AccountId = accountId, DoctorId = doctorId, LocationId = Db.NewId() });

            var all = TimeSlots.TimeSlotsRuleRetrieve(accountId);
            var here = TimeSlots.TimeSlotsRuleRetrieve(accountId, doctorId, locationId);

            // The account-wide listing returns every rule in the order saved, and the narrower
            // overload keeps only the rules for this doctor and location.
            Assert.Equal(new[] { "Lunch", "Fifteenth", "Elsewhere" }, all.Select(r => r.Name));
            Assert.Equal(new[] { "Lunch", "Fifteenth" }, here.Select(r => r.Name));
            var stored = TimeSlots.TimeSlotsRuleRetrieveById(here[0].Id, accountId);
            Assert.Equal((accountId, doctorId, locationId, 3, (int)TimeSlotsRuleTypes.EveryWorkingDay, 2),
                (stored.AccountId, stored.DoctorId, stored.LocationId, stored.ProcedureId, stored.RuleTypeId, stored.Day));
            Assert.Equal(new[] { lunch.StartTime, lunch.EndTime, lunch.BreakStartTime, lunch.BreakEndTime },
                new[] { stored.StartTime, stored.EndTime, stored.BreakStartTime, stored.BreakEndTime });
            var fifteenth = here[1];
            // Times that were never set read back as DateTime.MinValue.
            Assert.Equal((15, DateTime.MinValue, DateTime.MinValue), (fifteenth.MonthDay, fifteenth.StartTime, fifteenth.BreakEndTime));
        }

        [Fact]
        public void RulesAreEditedAndDeletedOnlyWithinTheirAccount()
        {
            int accountId = Db.NewId(), doctorId = Db.NewId(), locationId = Db.NewId();
            TimeSlots.TimeSlotsRulePersist(new TimeSlotRulesContainer { Name = "Draft", AccountId = accountId, DoctorId = doctorId, LocationId = locationId, StartTime = Day.AddHours(9) });
            // Persist does not return the id, so it is read back from the account's single rule.
            int id = TimeSlots.TimeSlotsRuleRetrieve(accountId).Single().Id;

            // The edit sets EndTime but not StartTime, and the read below shows StartTime as
            // MinValue, so an edit replaces the whole rule.
            TimeSlots.TimeSlotsRulePersist(new TimeSlotRulesContainer { Id = id, Name = "Final", AccountId = accountId, DoctorId = doctorId, LocationId = locationId, EndTime = Day.AddHours(18) });
            // The same id under another account must leave the rule unchanged, since it still
            // reads "Final" below.
            TimeSlots.TimeSlotsRulePersist(new TimeSlotRulesContainer { Id = id, Name = "Hijack", AccountId = Db.NewId() });
            // Delete with a foreign account returns true, yet the rule is still found afterwards.
            Assert.True(TimeSlots.TimeSlotsRuleDelete(id, Db.NewId()));

            var rule = TimeSlots.TimeSlotsRuleRetrieveById(id, accountId);
            Assert.Equal(("Final", DateTime.MinValue, Day.AddHours(18)), (rule.Name, rule.StartTime, rule.EndTime));
            // A lookup with a different account gives back Id 0.
            Assert.Equal(0, TimeSlots.TimeSlotsRuleRetrieveById(id, Db.NewId()).Id);

            // Deleting within the right account removes the rule from both lookups.
            Assert.True(TimeSlots.TimeSlotsRuleDelete(id, accountId));
            Assert.Equal(0, TimeSlots.TimeSlotsRuleRetrieveById(id, accountId).Id);
            Assert.Empty(TimeSlots.TimeSlotsRuleRetrieve(accountId, doctorId, locationId));
        }
    }
}
