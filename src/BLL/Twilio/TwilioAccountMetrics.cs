/*
 * Holds one account's phone and call-minute usage for a date range, with two values derived from
 * the stored counts: the total number count and the charge for minutes beyond the free allowance.
 */
using System;
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
    public class TwilioAccountMetrics
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public int AccountId { get; set; }
        /// <summary>
        /// Sum of active and remaining counts, computed on each read and never stored.
        /// </summary>
        public int PhoneNumber_TotalCount { get { return PhoneNumber_ActiveCount + PhoneNumber_RemainingCount; } }
        public int PhoneNumber_ActiveCount  { get; set; }
        public int PhoneNumber_RemainingCount  { get; set; }
        public int CallCount  { get; set; }
        public int UniqueCalls  { get; set; }
        public int CallMinutes_MonthlyFreeMinutes  { get; set; }
        public int CallMinutes_UsedCount  { get; set; }
        public int CallMinutes_RemainingCount  { get; set; }
        public double AverageCallMinutes  { get; set; }
        public double AverageCallPerLead { get; set; }
        public double AverageCostPerMinute { get; set; }
        public double CostPerMinute { get; set; }
        public double MonthlyCharge
        {
            get {
                // Charges only the minutes above the free allowance; for example, 500 free, 620
                // used and 0.02 per minute give 120 × 0.02 = 2.4, while usage at or below the
                // allowance gives 0.
                if (Convert.ToDouble(CallMinutes_MonthlyFreeMinutes) < Convert.ToDouble(CallMinutes_UsedCount))
                    return Convert.ToDouble(CallMinutes_UsedCount - CallMinutes_MonthlyFreeMinutes) * CostPerMinute;
                else
                    return 0;
            }
        }
    }   
        
}
