/*
 * Holds one appointment summary row with lead, doctor, location, procedure and account names; the
 * provider's GetAppointmentDescriptionContainerFromDataReader fills it through an object
 * initializer, and RetrieveAppointmentsForOneDay returns a list of them.
 */
using System;

namespace PELVELIN.DAL
{
    public class AppointmentDescriptionContainer
    {
        public AppointmentDescriptionContainer() { }

        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public long ActivityHistoryId { get; set; }
        public long LeadId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Read from dtScheduleDateTime, while CreateDate comes from dtCalled.
        /// </summary>
        public DateTime StartTime { get; set; }
        public int ProcedureId { get; set; }
        public string ProcedureName { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public int DoctorId { get; set; }
        public int AppointmentTypeId { get; set; }
        public string DoctorFirstName { get; set; }
        public string DoctorLastName { get; set; }
        public string HL7Id { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
