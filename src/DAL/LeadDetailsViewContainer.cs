/*
 * Holds a lead as read for display: names, phones, address, rep, default doctor and location,
 * preferences, activity counts and HL7 state. Most members are plain auto-properties. Four
 * read-only members derive display text from them: a full name, a name with an abbreviated
 * surname, and masked forms of the two phone numbers.
 */
namespace PELVELIN.DAL
{
    using System;

    public class LeadDetailsViewContainer
    {
        public long LeadId { get; set; }
        public int AccountId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName
        {
            get
            {
                // string.Format turns null into empty text, so a missing last name gives a
                // trailing space, e.g. "Ann ".
                return string.Format("{0} {1}", FirstName, LastName);
            }
        }
        public string AbbrLastName
        {
            get
            {
                // Keeps only the first letter of the last name plus a period: "Ann" and "Smith"
                // give "Ann S.". An empty or null last name gives "Ann " with a trailing space.
                return string.Format("{0} {1}", FirstName, string.IsNullOrEmpty(LastName) ? string.Empty : string.Format("{0}.", LastName.Substring(0, 1)));
            }
        }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string PhoneNumberObf
        {
            get
            {
                // Masks characters 3 to 5 and keeps the first three and everything from index 6
                // on: "5551234567" gives "555-XXX-4567". Positions are counted on the raw string,
                // so punctuation shifts what is hidden, and a six-character value gives "555-XXX-"
                // with nothing after it.
                if(!string.IsNullOrEmpty(PhoneNumber))
                {
                    // Fewer than six characters, like null or empty input, yields an empty string
                    // rather than a partial number.
                    if (PhoneNumber.Length >= 6)
                    {
                        return string.Format("{0}-XXX-{1}", PhoneNumber.Substring(0, 3), PhoneNumber.Substring(6));
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string PhoneExtension { get; set; }
        public string PhoneNumber2 { get; set; }

        /// <summary>
        /// Same masking rule as PhoneNumberObf, applied to PhoneNumber2.
        /// </summary>
        public string PhoneNumber2Obf
        {
            get
            {
                if (!string.IsNullOrEmpty(PhoneNumber2))
                {
                    if (PhoneNumber2.Length >= 6)
                    {
                        return string.Format("{0}-XXX-{1}", PhoneNumber2.Substring(0, 3), PhoneNumber2.Substring(6));
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string Address { get; set; }
        public string City { get; set; }
        public string StateName { get; set; }
        public int StateId { get; set; }
        public string PostalCode { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Nullable here, unlike the date members below, which read DateTime.MinValue when never
        /// set.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }
        public int LeadStatus { get; set; }
        public int ConsultStatus { get; set; }
        public int RepId { get; set; }
        public string RepFName { get; set; }
        public string RepLName { get; set; }
        public int DefaultLocationId { get; set; }
        public string DefaultLocationName { get; set; }
        public int DefaultDoctorId { get; set; }
        public string DefaultDoctorFirstName { get; set; }
        public string DefaultDoctorLastName { get; set; }
        public string DefaultDoctorTitle { get; set; }
        public int Gender { get; set; }
        public bool Pref_DoNotEmail { get; set; }
        public bool Pref_DoNotText { get; set; }
        public bool Pref_SpanishSpeaking { get; set; }
        public bool Pref_Newsletter { get; set; }
        public int OutboundEmailCount { get; set; }
        public int AppointmentCount { get; set; }
        public int OutboundCallCount { get; set; }
        public DateTime LeadPosted { get; set; }
        public DateTime LastCalled { get; set; }
        public DateTime NextAppointmentTime { get; set; }
        public string Keyword { get; set; }
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public string ReferrerName { get; set; }
        public int ReferrerId { get; set; }
        public string HL7Id { get; set; }
        public bool HL7Sent { get; set; }

        public LeadDetailsViewContainer() : base() { }
    }
}
