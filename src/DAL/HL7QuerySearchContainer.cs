using System;
using System.Data.SqlClient;

namespace PELVELIN.DAL
{
    #region HL7QuerySearchContainer
    /// <summary>
    /// Represents a class for transferring data related to searching for HL7 queries
    /// </summary>
    public class HL7QuerySearchContainer
    {
        public int AccountId { get; set; }
        public string LeadHL7Id { get; set; }
        public string AppointmentHL7Id { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string StreetAddress { get; set; }

        /// <summary>
        /// By default StartFilter and EndFilter filter on one date. When
        /// DateFiltersApplyToAppointmentStartTime is true they apply to the appointment start time
        /// instead.
        /// </summary>
        public DateTime StartFilter { get; set; }
        public DateTime EndFilter { get; set; }
        public bool DateFiltersApplyToAppointmentStartTime { get; set; }

        /// <summary>
        /// SortColumn is a plain string; checking it against the allowed column names is up to the
        /// consumer.
        /// </summary>
        public bool SortAsc { get; set; }
        public int MessageTypeId { get; set; }
        public string SortColumn { get; set; }

        /// <summary>
        /// When paging is being used, this is the page that the user is viewing
        /// </summary>
        public int PageNum { get; set; }

        /// <summary>
        /// When paging is being used, this is the number of records contained in a page
        /// </summary>
        public int MaxRecords { get; set; }
    }
    #endregion
}
