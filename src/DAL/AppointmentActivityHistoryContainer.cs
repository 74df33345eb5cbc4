/*
 * Holds one appointment's detail row, with display names next to the ids for rep, doctor,
 * location, appointment type and procedure, plus statuses and notification settings. The
 * provider's GetAppointmentDetailsContainerFromDataReader builds it through the value constructor,
 * and RetrieveAppointmentDetailsById returns it.
 */
using System;

namespace PELVELIN.DAL
{
    public class AppointmentActivityHistoryContainer
    {
        public long ActivityID { get; set; }
        public long LeadID { get; set; }
        public int RepID { get; set; }
        public string RepName { get; set; }
        /// <summary>
        /// Both times are plain DateTime, read from dtCalled and dtScheduleDateTime with
        /// GetDateTime, unlike the nullable times on ActivityHistoryContainer.
        /// </summary>
        public DateTime CallDateTime { get; set; }
        public DateTime AppointmentDatetime { get; set; }
        public int DoctorID { get; set; }
        public string DoctorName { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public int ApptTypeId { get; set; }
        public string ApptTypeName { get; set; }
        public int ProcedureId { get; set; }
        public string ProcedureName { get; set; }
        public int LeadStatus { get; set; }
        public int AppointmentStatusId { get; set; }
        /// <summary>
        /// Loaded from NeedSchTextReminder, with NotificationMobile from SchTextMobile.
        /// </summary>
        public bool InitialNotification { get; set; }
        public string NotificationMobile { get; set; }                

        public AppointmentActivityHistoryContainer()
        {}

        /// <summary>
        /// Parameters share the property names, so each assignment needs this. to reach the
        /// property; without it the parameter would be assigned to itself and the property would
        /// keep its default.
        /// </summary>
        public AppointmentActivityHistoryContainer(long ActivityID, long LeadID, int RepID, string RepName, DateTime CallDateTime, DateTime AppointmentDatetime
            ,int DoctorID, string DoctorName, int LocationId, string LocationName, int ApptTypeId, string ApptTypeName, int ProcedureId, string ProcedureName
            , int LeadStatus, int AppointmentStatusId, bool InitialNotification, string NotificationMobile)
        {
            this.ActivityID = ActivityID;
            this.LeadID = LeadID;
            this.RepID = RepID;
            this.RepName = RepName;
            this.CallDateTime = CallDateTime; 
            this.AppointmentDatetime = AppointmentDatetime;
            this.DoctorID = DoctorID;
            this.DoctorName = DoctorName;
            this.LocationId = LocationId;
            this.LocationName = LocationName;
            this.ApptTypeId = ApptTypeId;
            this.ApptTypeName = ApptTypeName;
            this.ProcedureId = ProcedureId;
            this.ProcedureName = ProcedureName;
            this.LeadStatus = LeadStatus;
            this.AppointmentStatusId = AppointmentStatusId;
            this.InitialNotification = InitialNotification;
            this.NotificationMobile = NotificationMobile;
        }        
    }
}
