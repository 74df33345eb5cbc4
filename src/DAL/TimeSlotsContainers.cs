namespace PELVELIN.DAL
{
    using System;

    /// <summary>
    /// A bookable time slot of a doctor at a location.
    /// </summary>
    public class TimeSlotsContainer : TimeSlotsRequestContainer
    {
        public long Id { get; set; }
        public int ProcedureId { get; set; }
        public int StatusId { get; set; }
        public bool IsCanceled { get; set; }
    }

    /// <summary>
    /// A rule that shapes a doctor's slots at a location: its type, the day it applies to and its
    /// hours and break.
    /// </summary>
    public class TimeSlotRulesContainer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int AccountId { get; set; }
        public int DoctorId { get; set; }
        public int LocationId { get; set; }
        public int ProcedureId { get; set; }
        public int RuleTypeId { get; set; }
        public int Day { get; set; }
        public int MonthDay { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime BreakStartTime { get; set; }
        public DateTime BreakEndTime { get; set; }
    }

    /// <summary>
    /// A doctor's working hours and hours off for each day of the week at a location.
    /// </summary>
    public class TimeSlotsPreferencesContainer : TimeSlotsPreferenceRequestContainer
    {
        public int MondayStartHour { get; set; }
        public int MondayEndHour { get; set; }
        public int MondayStartOffHour { get; set; }
        public int MondayEndOffHour { get; set; }
        public int TuesdayStartHour { get; set; }
        public int TuesdayEndHour { get; set; }
        public int TuesdayStartOffHour { get; set; }
        public int TuesdayEndOffHour { get; set; }
        public int WednesdayStartHour { get; set; }
        public int WednesdayEndHour { get; set; }
        public int WednesdayStartOffHour { get; set; }
        public int WednesdayEndOffHour { get; set; }
        public int ThursdayStartHour { get; set; }
        public int ThursdayEndHour { get; set; }
        public int ThursdayStartOffHour { get; set; }
        public int ThursdayEndOffHour { get; set; }
        public int FridayStartHour { get; set; }
        public int FridayEndHour { get; set; }
        public int FridayStartOffHour { get; set; }
        public int FridayEndOffHour { get; set; }
        public int SaturdayStartHour { get; set; }
        public int SaturdayEndHour { get; set; }
        public int SaturdayStartOffHour { get; set; }
        public int SaturdayEndOffHour { get; set; }
        public int SundayStartHour { get; set; }
        public int SundayEndHour { get; set; }
        public int SundayStartOffHour { get; set; }
        public int SundayEndOffHour { get; set; }
    }

    /// <summary>
    /// A doctor's working hours on one day of the week at a location.
    /// </summary>
    public class TimeSlotsDayPreferenceContainer : TimeSlotsPreferenceRequestContainer
    {
        public int DayOfWeek { get; set; }
        public int StartHour { get; set; }
        public int EndHour { get; set; }
    }
}
