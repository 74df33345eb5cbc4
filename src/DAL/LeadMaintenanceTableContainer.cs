/*
 * Pairs a lead id with a timestamp, a doctor id and a location id. The four-argument constructor
 * sets all four, while the parameterless one leaves them at 0 and DateTime.MinValue.
 */
namespace PELVELIN.DAL
{
    using System;

    public class LeadMaintenanceTableContainer
    {
        public long LeadId { get; set; }
        public DateTime TimeStamp { get; set; }
        public int DoctorId { get; set; }
        public int LocationId { get; set; }

        public LeadMaintenanceTableContainer() : base() { }

        public LeadMaintenanceTableContainer(long leadId, DateTime timeStamp, int doctorId, int locationId)
        {
            LeadId = leadId;
            TimeStamp = timeStamp;
            DoctorId = doctorId;
            LocationId = locationId;
        }
    }
}
