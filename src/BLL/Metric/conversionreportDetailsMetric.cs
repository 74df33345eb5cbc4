/*
 * Detail row for a conversion report that names one lead by id, account and name with the time it
 * was posted; it carries data only.
 */
using System;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
   public class conversionreportDetailsMetric
    {
        #region propertues
        public int LeadId { get; set; }

        public int AccountId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public DateTime LeadPosted { get; set; }

        
        #endregion      
   }
}
