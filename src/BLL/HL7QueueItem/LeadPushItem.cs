/*
 * Carries a single lead-push queue entry: the queue id and processed flag, the lead's contact,
 * address and demographic fields, its source and referring URL, default doctor and location ids
 * held as strings, and the queue timestamps. It has no behaviour, and every property is a plain
 * auto-property.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;

namespace PELVELIN.BLL.HL7QueueItem
{
    public class LeadPushItem
    {
        #region Properties

        public long QueueId { get; set; }

        public bool IsProcessed { get; set; }

        public int AccountId { get; set; }

        public long LeadId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Phone1 { get; set; }

        public string Phone2 { get; set; }

        public string Address { get; set; }

        public string Address2 { get; set; }

        public string City { get; set; }

        public string StateName { get; set; }

        public string PostalCode { get; set; }

        /// <summary>
        /// DateOfBirth and both timestamps are non-nullable, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DateOfBirth { get; set; }

        public bool IsMale { get; set; }

        public string PatientHL7Id { get; set; }

        public string LeadSourceName { get; set; }

        public string ReferringUrl { get; set; }

        public string DefaultDoctorId { get; set; }

        public string DefaultLocationId { get; set; }

        public DateTime TimeStamp { get; set; }

        public DateTime ProcessedTimeStamp { get; set; }

        #endregion
    }
}
