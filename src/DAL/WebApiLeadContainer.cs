/*
 * Carries one lead submitted through the web API and queued for processing. Two helpers build text
 * fields from parts: one joins a first and last name, and the other appends label and value lines
 * to the patient comments.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Container for Web Api Lead Queue items
    /// </summary>
    [Serializable]
    public class WebApiLeadContainer
    {
        #region Properties
        public long QueueId { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool IsProcessed { get; set; }
        public DateTime ProcessedTimeStamp { get; set; }
        public string TransactionKey { get; set; }

        public int AccountId { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string StateName { get; set; }
        public string PostalCode { get; set; }
        public DateTime DateOfBirth { get; set; }
        public int IsMale { get; set; }

        public string ProcedureData { get; set; }
        public string DefaultLocation { get; set; }
        public string DefaultDoctor { get; set; }
        public string PatientComments { get; set; }

        public string ReferringUrl { get; set; }
        public bool HasCaptcha { get; set; }
        public bool IsSPAM { get; set; }
        public string ProcessingMessages { get; set; }

        public DateTime AppointmentStartTime { get; set; }
        public int AppointmentDoctorId { get; set; }
        public int AppointmentLocationId { get; set; }
        public int AppointmentTypeId { get; set; }
        public int AppointmentProcedureId { get; set; }
        #endregion

        #region Constructors
        public WebApiLeadContainer() { }
        #endregion

        #region Helpers

        public void SetFullName(string firstName, string lastName)
        {
            // Joins the names with one space and trims the ends. For example, Ann with a null last
            // name gives Ann, since string.Format writes null as empty, and two empty names give
            // an empty string.
            FullName = string.Format("{0} {1}",firstName,lastName).Trim();
        }

        public void InsertCustomValue(string label, string value)
        {
            // With no comments yet, the single line label-space-value becomes the whole text,
            // trimmed, so a null value leaves just the label.
            if (string.IsNullOrEmpty(PatientComments))
            {
                PatientComments = string.Format("{0} {1}", label,value).Trim();
            }
            else
            {
                // Otherwise the new line follows a CRLF: existing text Note plus label Age: and
                // value 40 gives Note, a line break, then Age: 40. The final Trim also strips
                // whitespace at the start of the existing comments.
                PatientComments = string.Format("{0}\r\n{1} {2}", PatientComments, label, value).Trim();
            }
        }

        #endregion
    }
}
