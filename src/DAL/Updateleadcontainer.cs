/*
 * Three flat types carry a lead update, an appointment and a reminder, each keyed by an Int64
 * LeadID. Dates are kept as strings, so no format is enforced here. Flags named Is... or Dont...
 * are ints, while NeedSchTextReminder is a bool.
 */
namespace PELVELIN.DAL
{
    using System;
    /// <summary>
    /// Gender is a string and CustomerID an Int64 here, unlike the int members of the other lead
    /// containers, so values need converting when moved between them.
    /// </summary>
    public class updateleadContainer
    {
        public Int64 LeadID { get; set; }
        public Int64 CustomerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public string ZipCode { get; set; }
        public string Gender { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Extension { get; set; }
        public int HearSourceID { get; set; }
        public string CustomerComments { get; set; }
        public int LocationID { get; set; }
        public int ActivityID { get; set; }
        public int ActivityRep { get; set; }
        public int ImageType { get; set; }
        public string StaffComments { get; set; }
        public int ActivityType { get; set; }
        public string DateofBirth { get; set; }
        public string PhoneExt2 { get; set; }
        public string RequestDoctor { get; set; }
        public string RefferedBy { get; set; }
        /// <summary>
        /// An int flag; nothing here restricts it to 0 and 1.
        /// </summary>
        public int IsDontEmail { get; set; }
        public int IsSpanish { get; set; }
        public int ContactStatus { get; set; }
        public string PatientDetails { get; set; }
        public int IsNewsletter { get; set; }
        public string CustomFields1 { get; set; }
        public string CustomFields2 { get; set; }
        public int IsDontText { get; set; }
        public int RequestDoctorID { get; set; }
        public string CustomFields3 { get; set; }
        public int LeadSourceID2 { get; set; }
    }
    /// <summary>
    /// ActivityId is an Int64 here, while the lead and reminder types use an int ActivityID.
    /// </summary>
    public class updateleadAppointmentContainer
    {
        public Int64 LeadID { get; set; }
        public int ScheduleBy { get; set; }
        public string ScheduleDateTime { get; set; }
        public int DoctorID { get; set; }
        public int LocationID { get; set; }
        /// <summary>
        /// The only bool option among these types; DontSchReminderMail and IsLeadReschedule beside
        /// it are ints.
        /// </summary>
        public bool NeedSchTextReminder { get; set; }
        public string TextMobile { get; set; }
        public int DontSchReminderMail { get; set; }
        public int AppointmentType { get; set; }
        public int ProcedureID { get; set; }
        public int IsLeadReschedule { get; set; }
        public string StaffComments { get; set; }
        public Int64 ActivityId { get; set; }
    }
    public class updateleadReminderContainer
    {
        public Int64 LeadID { get; set; }
        public string ReminderDate { get; set; }
        public string ReminderSubject { get; set; }
        public int RepID { get; set; }
        public int ActivityID { get; set; }
    }
}
