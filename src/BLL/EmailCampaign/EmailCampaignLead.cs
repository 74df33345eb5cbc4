/*
 * Flat record joining one lead's contact data with its account, Rep, doctor and appointment
 * details. Every property is a plain auto-property with no checks. In the code shown, it is
 * returned only as an empty list, by EmailCampaignDal.RetrieveLeadsForTemplate.
 */
using System;

namespace PELVELIN.BLL.EmailCampaign
{
    public class EmailCampaignLead
    {
        public Int32 AccountId { get; set; }
        public Int32 AccountName { get; set; }
        public String FromEmail { get; set; }
        /// <summary>
        /// 64-bit, the same width as FeedbackBase.LeadId, so lead ids above Int32.MaxValue fit.
        /// </summary>
        public Int64 LeadId { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String EmailAddress { get; set; }
        public String Phone1 { get; set; }
        public String Phone2 { get; set; }
        public String StreetAddress { get; set; }
        public String City { get; set; }
        public String StateName { get; set; }
        /// <summary>
        /// The numeric state id sits next to the StateName text; AccountStateId, by contrast, is a
        /// string.
        /// </summary>
        public Int32 StateId { get; set; }
        public String PostalCode { get; set; }
        public Boolean IsMale { get; set; }
        public DateTime PostedDate { get; set; }
        public Int32 LocationName { get; set; }
        public String AccountAddress { get; set; }
        public String AccountCity { get; set; }
        public String AccountStateId { get; set; }
        public String AccountState { get; set; }
        public String AccountPostal { get; set; }
        public Int32 RepId { get; set; }
        public String RepFirstName { get; set; }
        public String RepLastName { get; set; }
        public String RepPhone { get; set; }
        public String RepEmailAddress { get; set; }
        public Int32 DoctorId { get; set; }
        public String DoctorFirstName { get; set; }
        public String DoctorLastName { get; set; }
        public Int32 AppointmentId { get; set; }
        public String AppointmentType { get; set; }
        public String AppointmentProcedure { get; set; }
        public DateTime AppointmentTimeStamp { get; set; }
        public String RepSignature { get; set; }
        /// <summary>
        /// IsAppointment and RequiresSignature are independent flags; nothing here ties them to the
        /// appointment or signature fields.
        /// </summary>
        public Boolean IsAppointment { get; set; }
        public Boolean RequiresSignature { get; set; }

    }
}
