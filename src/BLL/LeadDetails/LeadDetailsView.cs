/*
 * View model for one lead as shown to users. It holds plain properties for identity, name,
 * contact, address, status, rep, default doctor and location, preferences, activity counts and
 * lead source, plus a few read-only properties derived from them. The derived ones do not throw on
 * missing input: names format nulls as empty text, the phone masks return an empty string for
 * short or empty numbers, and DOB is empty when there is no birth date.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LeadDetails
{
	public class LeadDetailsView
	{
        #region Standard Properties

        public long LeadId { get; set; }
        public int AccountId { get; set; }

        #region Name
        public string LeadName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string FullName
        {
            // Null parts format as empty, so FirstName "First" with a null LastName gives "First "
            // with a trailing space.
            get { return string.Format("{0} {1}", FirstName, LastName); }
        }
        public string AbbrLastName
        {
            get
            {
                // Keeps only the last name's first letter plus a dot, so "First" and "Last" give
                // "First L."; an empty or null LastName gives "First " with a trailing space.
                return string.Format("{0} {1}", FirstName, (string.IsNullOrEmpty(LastName) ? string.Empty : string.Format("{0}.", LastName.Substring(0, 1))));
            }
        }
        #endregion

        #region Contact info

        public string EmailAddress { get; set; }
        
        public string PhoneNumber { get; set; }
        public string PhoneNumberObf
        {
            get
            {
                if (!string.IsNullOrEmpty(PhoneNumber))
                {
                    // Keeps the first three characters and everything from index 6 on, masking the
                    // three in between: "1234567890" gives "123-XXX-7890". Exactly six characters
                    // give "123-XXX-", and fewer than six give an empty string.
                    if (PhoneNumber.Length >= 6)
                        return string.Format("{0}-XXX-{1}", PhoneNumber.Substring(0, 3), PhoneNumber.Substring(6));
                    else
                        return string.Empty;
                }
                else
                    return string.Empty;
            }
        }
        public string PhoneExtension { get; set; }

        public string PhoneNumber2 { get; set; }
        public string PhoneNumber2Obf
        {
            get
            {
                // Same masking as PhoneNumberObf, applied to the second number.
                if (!string.IsNullOrEmpty(PhoneNumber2))
                {
                    if (PhoneNumber2.Length >= 6)
                        return string.Format("{0}-XXX-{1}", PhoneNumber2.Substring(0, 3), PhoneNumber2.Substring(6));
                    else
                        return string.Empty;
                }
                else
                    return string.Empty;
            }
        }

        #endregion

        #region Address
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string StateName { get; set; }
        public int StateId { get; set; }
        public string PostalCode { get; set; }
        #endregion

        #region Misc

        public string Comments { get; set; }

        public DateTime? DateOfBirth { get; set; }
        public string DOB
        {
            // Drops the time part and formats with the current culture's short date pattern, so
            // the text differs between cultures.
            get { return (!DateOfBirth.HasValue ? string.Empty : DateOfBirth.Value.Date.ToShortDateString()); }
        }

        public int LeadStatus { get; set; }
        public int ConsultStatus { get; set; }

        public int RepId { get; set; }
        public string RepFName { get; set; }
        public string RepLName { get; set; }

        /// <summary>
        /// True only when HL7Id is neither null nor empty; whitespace counts as present.
        /// </summary>
        public bool HasHL7Id
        {
            get { return !string.IsNullOrEmpty(HL7Id); }
        }
        public bool HL7Sent { get; set; }

        public int DefaultLocationId { get; set; }
        public string DefaultLocationName { get; set; }

        public int DefaultDoctorId { get; set; }
        public string DefaultDoctorFirstName { get; set; }
        public string DefaultDoctorLastName { get; set; }
        public string DefaultDoctorTitle { get; set; }

        public int Gender { get; set; }

        #region Preferences

        public bool Pref_DoNotEmail { get; set; }
        public bool Pref_DoNotText { get; set; }
        public bool Pref_SpanishSpeaking { get; set; }
        public bool Pref_Newsletter { get; set; }

        #endregion

        #region Misc. numbers/dates

        public int OutboundEmailCount { get; set; }
        public int AppointmentCount { get; set; }
        public int OutboundCallCount { get; set; }

        /// <summary>
        /// Unlike DateOfBirth, these are non-nullable, so an unset value reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime LeadPosted { get; set; }
        public DateTime LastCalled { get; set; }
        public DateTime NextAppointmentTime { get; set; }

        #endregion

        #region Lead Source

        public string Keyword { get; set; }
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public string ReferrerName { get; set; }
        public int ReferrerId { get; set; }

        #endregion

        #region Integration

        public string HL7Id { get; set; }

        #endregion

        #endregion

        #endregion
    }
}
