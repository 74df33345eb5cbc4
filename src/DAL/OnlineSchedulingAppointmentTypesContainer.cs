/*
 * Describes one online-scheduling appointment type for an account. It pairs a display name and
 * duration with a chosen doctor, location and procedure, and records the EMR's appointment type,
 * calendar and status text. It also keeps deletion and activation audit data. Nothing here is
 * computed; callers fill every property.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    public class OnlineSchedulingAppointmentTypesContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        /// <summary>
        /// Doctors and Locations stay null until a caller assigns them. The single chosen doctor
        /// and location are held separately in the id and name pairs below.
        /// </summary>
        public List<OnlineSchedulingEntityContainer> Doctors { get; set; }
        public List<OnlineSchedulingEntityContainer> Locations { get; set; }
        public int DoctorId { get; set; }
        public string DoctorName { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public int UserId { get; set; }
        public int ProcedureId { get; set; }
        public string ProcedureName { get; set; }
        public string DisplayName { get; set; }
        public string EMRAppointmentType { get; set; }
        /// <summary>
        /// Unlike the other ids, EMRAppointmentTypeId is a string, so the EMR's identifier is kept
        /// as text.
        /// </summary>
        public string EMRAppointmentTypeId { get; set; }
        public string EMRAppointmentCalendar { get; set; }
        public string EMRAppointmentStatus { get; set; }
        public bool IsProcedure { get; set; }
        public int Duration { get; set; }
        public int StatusId { get; set; }
        public int DeletedById { get; set; }
        public string DeletedByUserName { get; set; }
        /// <summary>
        /// The deletion and activation timestamps read as DateTime.MinValue when unset.
        /// </summary>
        public DateTime DeletedTimeStamp { get; set; }
        public int LastActivatedById { get; set; }
        public string LastActivatedUserName { get; set; }
        public DateTime LastActivatedTimeStamp { get; set; }
        public DateTime CreatedTimeStamp { get; set; }
    }
}
