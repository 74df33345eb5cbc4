/*
 * Holds one lead's contact, demographic, source and HL7 send data together with appointment,
 * doctor and location details; FullName is its only derived member.
 */
namespace PELVELIN.DAL
{
    using System;

    public class LeadHL7SummaryContainer
    {
        public long LeadId { get; set; }
        public int AccountId { get; set; }


        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName
        {
            get
            {
                // Joins first and last name with one space; a null part becomes empty text,
                // leaving a leading or trailing space.
                return string.Format("{0} {1}", FirstName, LastName);
            }
        }

        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string PhoneNumber2 { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string StateName { get; set; }
        public int StateId { get; set; }
        public string PostalCode { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Gender is a bool here, not the int code other lead containers use, so it cannot express
        /// an unknown value.
        /// </summary>
        public bool IsMale { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string HL7Id { get; set; }
        /// <summary>
        /// This and the other nullable source, appointment, doctor, location and confirmation
        /// members can be null, meaning no value, and need a null check before use.
        /// </summary>
        public int? LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public string ReferringUrl { get; set; }
        public string Keywords { get; set; }
        public string LeadSourceType { get; set; }
        public DateTime CreateDate { get; set; }
        public string ExceptionMessage { get; set; }
        public int TimesSent { get; set; }
        public int TimeDifference { get; set; }
        public int EMRTypeId { get; set; }
        public DateTime? AppointmentTime { get; set; }
        public int? DoctorId { get; set; }
        public string DoctorLastName { get; set; }
        public int? LocationId { get; set; }
        public string LocationName { get; set; }
        public bool? IsConfirmed { get; set; }

        public LeadHL7SummaryContainer() : base() { }
    }
}
