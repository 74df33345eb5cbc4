/*
 * Holds account, doctor and location ids plus an HL7 id string and a start and end DateTime
 * bounding the range.
 */
using System;

namespace PELVELIN.DAL
{
    public class TimeSlotsRequestContainer
    {
        public int AccountId { get; set; }
        public int DoctorId { get; set; }
        public int LocationId { get; set; }
        public string HL7Id { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
