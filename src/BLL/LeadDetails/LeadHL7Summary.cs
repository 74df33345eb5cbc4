/*
 * Flat record of one lead together with HL7 send details such as times sent and an exception
 * message, plus optional appointment, doctor and location data. Its one piece of logic,
 * HL7MessageId, builds the message id from the appointment when there is one and from the lead
 * otherwise.
 */
using System;
using System.Data.SqlClient;

namespace PELVELIN.BLL.LeadDetails
{
	public class LeadHL7Summary
	{
        #region Standard Properties

        public long LeadId { get; set; }
        public int AccountId { get; set; }

        #region Name
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// As with any string.Format of nulls, a missing first or last name leaves just the other
        /// name plus a space.
        /// </summary>
        public string FullName
        {
            get { return string.Format("{0} {1}", FirstName, LastName); }
        }
        #endregion

        #region Contact info

        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string PhoneNumber2 { get; set; }
        #endregion

        #region Address
        public string Address { get; set; }
        public string City { get; set; }
        public string StateName { get; set; }
        public int StateId { get; set; }
        public string PostalCode { get; set; }
        #endregion

        #region Misc

        public string Comments { get; set; }
        public bool IsMale { get; set; }

        /// <summary>
        /// Nullable, unlike CreateDate, so a missing birth date stays null rather than becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }

        #region Integration

        public string HL7Id { get; set; }
        public int? LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public string ReferringUrl { get; set; }
        public string Keywords { get; set; }
        public string LeadSourceType { get; set; }
        public DateTime CreateDate { get; set; }
        public string ExceptionMessage { get; set; }
        public int TimesSent { get; set; }
        public int TimeDifference { get; set; }
        #endregion

        public string HL7MessageId
        {
            get
            {
                // An AppointmentId of 0 selects the lead id: LeadId 42 gives "NP42", while
                // AppointmentId 7 gives "CA7" whatever LeadId is. AppointmentId defaults to 0, so
                // the lead form is used until it is set.
                if (this.AppointmentId == 0)
                    return string.Format("NP{0}", LeadId);
                else
                    return string.Format("CA{0}", AppointmentId);
            }
        }
        #endregion

        #endregion

        #region Things needed for Health*e
        public int EMRTypeId { get; set; }
        public long AppointmentId { get; set; }
        public DateTime? AppointmentTime { get; set; }
        public int? DoctorId { get; set; }
        public string DoctorLastName { get; set; }
        public int? LocationId { get; set; }
        public string LocationName { get; set; }
        public bool? IsConfirmed { get; set; }
        #endregion

    }
}
