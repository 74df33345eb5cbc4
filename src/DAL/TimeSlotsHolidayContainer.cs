/*
 * Holds one holiday entry for an account, doctor and location, with the holiday kept as a string
 * and Id starting at 0.
 */
using System;

namespace PELVELIN.DAL
{
    public class TimeSlotsHolidayContainer
    {
        public int Id { get; set; } = 0;
        public int AccountId { get; set; }
        public int DoctorId { get; set; }
        public int LocationId { get; set; }
        public String Holiday { get; set; }
    }
}
