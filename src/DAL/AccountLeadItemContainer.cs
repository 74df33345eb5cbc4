/*
 * Data holder for one row of an account lead list: contact and location details, contact counters,
 * status and rating, and timestamps.
 */
namespace PELVELIN.DAL
{
    using System;

    public class AccountLeadItemContainer
    {
        public int AccountId { get; set; }
        public string Name { get; set; }
        public string ContactName { get; set; }
        /// <summary>
        /// Ids come paired with display text (IndustryId with Industry, StateId with StateName,
        /// TimeZoneId with TimeZoneName, StatusId with StatusName); nothing here keeps each pair
        /// consistent.
        /// </summary>
        public int IndustryId { get; set; }
        public string Industry { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public int TimeZoneId { get; set; }
        public string TimeZoneName { get; set; }
        public string LeadSource { get; set; }
        public int NumOfEmails { get; set; }
        public int NumOfCalls { get; set; }
        public int StatusId { get; set; }
        public string StatusName { get; set; }
        public int RatingId { get; set; }

        /// <summary>
        /// When unset, both dates stay at DateTime.MinValue rather than null.
        /// </summary>
        public DateTime LastContact { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
