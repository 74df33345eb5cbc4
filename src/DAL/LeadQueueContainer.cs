using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Container for Lead Queue items
    /// </summary>
    [Serializable]
    public class LeadQueueContainer
    {
        #region Properties
        /// <summary>
        /// Gets or sets the ID of this item in the queue
        /// </summary>
        /// <value>The ID of this item in the queue</value>
        public long QueueId { get; set; }
        /// <summary>
        /// Gets or sets the message id.
        /// </summary>
        /// <value>The message id.</value>
        public string MessageId { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is processed.
        /// </summary>
        /// <value><c>true</c> if this instance is processed; otherwise, <c>false</c>.</value>
        public bool IsProcessed { get; set; }

        /// <summary>
        /// Gets or sets the processed time stamp.
        /// </summary>
        /// <value>The processed time stamp.</value>
        public DateTime ProcessedTimeStamp { get; set; }

        /// <summary>
        /// Gets or sets the account id.
        /// </summary>
        /// <value>The account id.</value>
        public int AccountId { get; set; }

        /// <summary>
        /// Gets or sets the HL7 message id.
        /// </summary>
        /// <value>The HL7 message id.</value>
        public string HL7MessageId { get; set; }

        /// <summary>
        /// Gets or sets the HL7 message type id.
        /// </summary>
        /// <value>The HL7 message type id.</value>
        public int HL7MessageTypeId { get; set; }

        /// <summary>
        /// Gets or sets the patient HL7 id.
        /// </summary>
        /// <value>The patient HL7 id.</value>
        public string PatientHL7Id { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the phone1.
        /// </summary>
        /// <value>The phone1.</value>
        public string Phone1 { get; set; }

        /// <summary>
        /// Gets or sets the phone2.
        /// </summary>
        /// <value>The phone2.</value>
        public string Phone2 { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the address2.
        /// </summary>
        /// <value>The address2.</value>
        public string Address2 { get; set; }

        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>The city.</value>
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the name of the state.
        /// </summary>
        /// <value>The name of the state.</value>
        public string StateName { get; set; }

        /// <summary>
        /// Gets or sets the postal code.
        /// </summary>
        /// <value>The postal code.</value>
        public string PostalCode { get; set; }

        /// <summary>
        /// Gets or sets the date of birth.
        /// </summary>
        /// <value>The date of birth.</value>
        public DateTime DateOfBirth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is male.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is male; otherwise, <c>false</c>.
        /// </value>
        public Nullable<bool> IsMale { get; set; }

        /// <summary>
        /// Gets or sets the default location.
        /// </summary>
        /// <value>The default location.</value>
        public string DefaultLocation { get; set; }

        /// <summary>
        /// Gets or sets the default doctor.
        /// </summary>
        /// <value>The default doctor.</value>
        public string DefaultDoctor { get; set; }

        /// <summary>
        /// Gets or sets the patient comments.
        /// </summary>
        /// <value>The patient comments.</value>
        public string PatientComments { get; set; }

        /// <summary>
        /// Gets or sets the appointment HL7 id.
        /// </summary>
        /// <value>The appointment HL7 id.</value>
        public string AppointmentHL7Id { get; set; }

        /// <summary>
        /// Gets or sets the appointment HL7 id2.
        /// </summary>
        /// <value>The appointment HL7 id2.</value>
        public string AppointmentHL7Id2 { get; set; }

        /// <summary>
        /// Gets or sets the appointment start time.
        /// </summary>
        /// <value>The appointment start time.</value>
        public DateTime AppointmentStartTime { get; set; }

        /// <summary>
        /// Gets or sets the appointment duration.
        /// </summary>
        /// <value>The appointment duration.</value>
        public int AppointmentDuration { get; set; }

        /// <summary>
        /// Gets or sets the appointment status.
        /// </summary>
        /// <value>The appointment status.</value>
        public string AppointmentStatus { get; set; }

        /// <summary>
        /// Gets or sets the appointment status2.
        /// </summary>
        /// <value>The appointment status2.</value>
        public string AppointmentStatus2 { get; set; }

        /// <summary>
        /// Gets or sets the appointment location.
        /// </summary>
        /// <value>The appointment location.</value>
        public string AppointmentLocation { get; set; }

        /// <summary>
        /// Gets or sets the appointment location2.
        /// </summary>
        /// <value>The appointment location2.</value>
        public string AppointmentLocation2 { get; set; }

        /// <summary>
        /// Gets or sets the appointment doctor.
        /// </summary>
        /// <value>The appointment doctor.</value>
        public string AppointmentDoctor { get; set; }

        /// <summary>
        /// Gets or sets the appointment doctor2.
        /// </summary>
        /// <value>The appointment doctor2.</value>
        public string AppointmentDoctor2 { get; set; }

        /// <summary>
        /// Gets or sets the type of the appointment.
        /// </summary>
        /// <value>The type of the appointment.</value>
        public string AppointmentType { get; set; }

        /// <summary>
        /// Gets or sets the appointment procedure.
        /// </summary>
        /// <value>The appointment procedure.</value>
        public string AppointmentProcedure { get; set; }

        /// <summary>
        /// Gets or sets the appointment comments.
        /// </summary>
        /// <value>The appointment comments.</value>
        public string AppointmentComments { get; set; }

        /// <summary>
        /// Gets or sets the custom notes.
        /// </summary>
        /// <value>The custom notes.</value>
        public string CustomNotes { get; set; }

        /// <summary>
        /// Gets or sets the EMR type id.
        /// </summary>
        /// <value>The EMR type id.</value>
        public int EmrTypeId { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every field at its default, including MessageId, which no constructor sets.
        /// </summary>
        public LeadQueueContainer() { }
        /// <summary>
        /// The parameters follow the HL7 field order, not the property order, and some names differ
        /// from the properties they set: emailAddress goes to Email, streetAddress to Address,
        /// streetAddress2 to Address2, hl7CustomNotes to CustomNotes. Many arguments share the
        /// string type, so a swapped pair still compiles, and callers must keep to this order
        /// exactly. MessageId is not a parameter and stays null.
        /// </summary>
        public LeadQueueContainer(long queueId, string hl7MessageId, int hl7MessageTypeId, int accountId, string patientHL7Id, string firstName, string lastName, string emailAddress, string phone1, string phone2, string streetAddress, string streetAddress2, string city, string stateName, string postalCode, DateTime dateOfBirth, Nullable<bool> isMale, string defaultLocation, string defaultDoctor, string patientComments, string appointmentHL7Id, string appointmentHL7Id2, DateTime appointmentStartTime, int appointmentDuration, string appointmentStatus, string appointmentStatus2, string appointmentLocation, string appointmentLocation2, string appointmentDoctor, string appointmentDoctor2, string appointmentType, string appointmentProcedure, string appointmentComments, string hl7CustomNotes, int emrTypeId, DateTime timeStamp, bool isProcessed, DateTime processedTimeStamp)
        {
            this.QueueId = queueId;
            this.HL7MessageId = hl7MessageId;
            this.HL7MessageTypeId = hl7MessageTypeId;
            this.AccountId = accountId;
            this.PatientHL7Id = patientHL7Id;
            this.FirstName = firstName;
            this.LastName = lastName;
            // The emailAddress argument is stored in Email.
            this.Email = emailAddress;
            this.Phone1 = phone1;
            this.Phone2 = phone2;
            // The street address arguments are stored in Address and Address2.
            this.Address = streetAddress;
            this.Address2 = streetAddress2;
            this.City = city;
            this.StateName = stateName;
            this.PostalCode = postalCode;
            this.DateOfBirth = dateOfBirth;
            // Nullable, so an unknown sex stays null and is not read as female.
            this.IsMale = isMale;
            this.DefaultLocation = defaultLocation;
            this.DefaultDoctor = defaultDoctor;
            this.PatientComments = patientComments;
            // The paired "2" fields let the container hold a second value beside each appointment
            // field, such as a second id, status, location or doctor.
            this.AppointmentHL7Id = appointmentHL7Id;
            this.AppointmentHL7Id2 = appointmentHL7Id2;
            // Not nullable; a missing start time shows up as DateTime.MinValue unless the caller
            // supplies another value.
            this.AppointmentStartTime = appointmentStartTime;
            this.AppointmentDuration = appointmentDuration;
            this.AppointmentStatus = appointmentStatus;
            this.AppointmentStatus2 = appointmentStatus2;
            this.AppointmentLocation = appointmentLocation;
            this.AppointmentLocation2 = appointmentLocation2;
            this.AppointmentDoctor = appointmentDoctor;
            this.AppointmentDoctor2 = appointmentDoctor2;
            this.AppointmentType = appointmentType;
            this.AppointmentProcedure = appointmentProcedure;
            this.AppointmentComments = appointmentComments;
            // The hl7CustomNotes argument is stored in CustomNotes.
            this.CustomNotes = hl7CustomNotes;
            this.EmrTypeId = emrTypeId;
            this.TimeStamp = timeStamp;
            // IsProcessed and ProcessedTimeStamp are set together here; the caller must keep the
            // two in step.
            this.IsProcessed = isProcessed;
            this.ProcessedTimeStamp = processedTimeStamp;
        }
        #endregion
    }
}
