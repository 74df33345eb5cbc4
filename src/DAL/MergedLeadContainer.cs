/*
 * Holds a full lead record: contact, address, demographics, preferences, HL7Id, comments,
 * requested doctor, source, referrer and posting time. Its constructor covers only the contact and
 * preference data, and the rest must be set through properties afterwards.
 */
using System;

namespace PELVELIN.DAL
{
    public class MergedLeadContainer
    {
        public long LeadId { get; set; }
        public int CustomerId { get; set; }
        public int AccountId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string HomePhone { get; set; }
        public string PhoneExtension { get; set; }
        public string CellPhone { get; set; }
        public string WorkNumber { get; set; }
        public string StreetAddress { get; set; }
        public string StreetAddress2 { get; set; }
        public string City { get; set; }
        public string StateName { get; set; }
        public int StateId { get; set; }
        public string PostalCode { get; set; }
        public int Gender { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset birth date reads DateTime.MinValue.
        /// </summary>
        public DateTime DateOfBirth { get; set; }
        public bool DoNotText { get; set; }
        public bool DoNotEmail { get; set; }
        public bool SpanishSpeaking { get; set; }
        public bool Newsletter { get; set; }
        public string HL7Id { get; set; }
        public string Comments { get; set; }
        public string RequestedDoctor { get; set; }
        public int RequestedDoctorId { get; set; }
        public int LeadSourceId { get; set; }
        public int ReferrerId { get; set; }
        public string ReferringUrl { get; set; }
        public string Keywords { get; set; }
        public DateTime LeadPosted { get; set; }

        public MergedLeadContainer() : base() { }

        /// <summary>
        /// Sets 20 of the 31 properties. WorkNumber, both street address lines, DateOfBirth,
        /// RequestedDoctor, RequestedDoctorId, LeadSourceId, ReferrerId, ReferringUrl, Keywords and
        /// LeadPosted stay null, 0 or DateTime.MinValue until set directly. The four trailing bools
        /// come in the order spanishSpeaking, newsletter, doNotText, doNotEmail, and swapped
        /// arguments still compile.
        /// </summary>
        public MergedLeadContainer(long leadId, int customerId, int accountId, string firstName,
           string lastName, string emailAddress, string homePhone, string phoneExtension, string cellPhone,
           string city, string stateName, int stateId, string postalCode, int gender, bool spanishSpeaking,
           bool newsletter, bool doNotText, bool doNotEmail, string hl7Id, string comments)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Gender = gender;
            SpanishSpeaking = spanishSpeaking;
            Newsletter = newsletter;
            // DoNotEmail is assigned before DoNotText although the parameters run the other way;
            // the fields are independent, so the order has no effect.
            DoNotEmail = doNotEmail;
            DoNotText = doNotText;
            HL7Id = hl7Id;
            Comments = comments;
        }
    }
}
