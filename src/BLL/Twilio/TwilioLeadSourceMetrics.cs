/*
 * Call metrics for one lead source over a date range, with phone numbers split from a
 * '|'-delimited string and minutes and average duration derived from the stored seconds. A
 * subclass adds a unique-call count.
 */
using System;
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
    public class TwilioLeadSourceMetrics
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        /// <summary>
        /// Splits again on every read; "a|b" gives two entries and a string with no '|' gives one.
        /// </summary>
        public string[] PhoneNumbers { get { return LeadSource_PhoneNumbers.Split("|".ToCharArray()); } }
        public string LeadSource_PhoneNumbers { get; set; }
        
        public int CallCount { get; set; }
        public int SecondCount { get; set; }
        /// <summary>
        /// Whole minutes by integer division, so 150 seconds gives 2.
        /// </summary>
        public int MinuteCount { get { if (SecondCount <= 0) return 0; else return SecondCount / 60; } }
        public double AverageCallDuration
        {
            get
            {
                if (CallCount <= 0) return 0;
                // Uses whole minutes, not seconds; 150 seconds over 4 calls gives 2 / 4 = 0.5.
                return Convert.ToDouble((MinuteCount * 1.0) / (CallCount * 1.0));
            }
        }


    }

    public class TwilioLeadSourceUniqueMetrics : TwilioLeadSourceMetrics
    {      
        public int UniqueCallCount { get; set; }
    }

}
