/*
 * Defines the shared shape of metric records and two response-time summaries. MetricBase holds one
 * metric reading: its account, lead, entity and lead source, the value in several typed slots, the
 * metric type, and a time window with year, quarter, month, week and day parts. Subclasses inherit
 * CacheData to store results under the configured caching rules. MetricKeyValue is a loose key and
 * value pair. RepResponseTimeMetric and LeadResponseTimeMetric turn DAL container rows into
 * business objects with a per-row converter that their list converters call once per row.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;

using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
    #region Metric base class definition

    /// <summary>
    /// Abstract, so only derived metric classes are instantiated; every field is a plain get and
    /// set pair with no validation or defaults beyond the language's zero, false and null.
    /// </summary>
    public abstract class MetricBase : BusinessBase
    {
        //Private fields
        private int id;
        private int accountId;
        private string accountName;
        private long leadId;
        private string leadFirstName;
        private string leadLastName;
        private long entityId;
        private string entityName;
        /// <summary>
        /// The value is held in four typed slots, integer, double, boolean and string, and nothing
        /// in this class records which slot a given metric uses.
        /// </summary>
        private int value_Integer;
        private double value_Double;
        private bool value_Boolean;
        private string value_String;
        private int metricTypeId;
        private string metricTypeName;
        private string metricTypeDesc;
        /// <summary>
        /// Start and end dates bound the period. The year, month, week, month-day and quarter
        /// values below are set independently rather than computed from these dates, so they agree
        /// only if the caller sets them consistently.
        /// </summary>
        private DateTime timeStamp_StartDate;
        private DateTime timeStamp_EndDate;
        private int timeStamp_Year;
        private int timeStamp_intMonth;
        private string timeStamp_MonthName;
        private int timeStamp_intWeek;
        private string timeStamp_WeekName;
        private int timeStamp_intMonthDay;
        private int leadSourceId;
        private string leadSourceName;
        private int timeStamp_intQuarter;
        private static MetricElement settings;

        //Public properties
        public int Id { get { return this.id; } set { this.id = value; } }
        public int AccountId { get { return this.accountId; } set { this.accountId = value; } }
        public string AccountName { get { return this.accountName; } set { this.accountName = value; } }
        public long LeadId { get { return this.leadId; } set { this.leadId = value; } }
        public string LeadFirstName { get { return this.leadFirstName; } set { this.leadFirstName = value; } }
        public string LeadLastName { get { return this.leadLastName; } set { this.leadLastName = value; } }
        public long EntityId { get { return this.entityId; } set { this.entityId = value; } }
        public string EntityName { get { return this.entityName; } set { this.entityName = value; } }
        public int Value_Integer { get { return this.value_Integer; } set { this.value_Integer = value; } }
        public double Value_Double { get { return this.value_Double; } set { this.value_Double = value; } }
        public bool Value_Boolean { get { return this.value_Boolean; } set { this.value_Boolean = value; } }
        public string Value_String { get { return this.value_String; } set { this.value_String = value; } }
        public int MetricTypeId { get { return this.metricTypeId; } set { this.metricTypeId = value; } }
        public string MetricTypeName { get { return this.metricTypeName; } set { this.metricTypeName = value; } }
        public string MetricTypeDesc { get { return this.metricTypeDesc; } set { this.metricTypeDesc = value; } }
        public DateTime TimeStamp_StartDate { get { return this.timeStamp_StartDate; } set { this.timeStamp_StartDate = value; } }
        public DateTime TimeStamp_EndDate { get { return this.timeStamp_EndDate; } set { this.timeStamp_EndDate = value; } }
        public int TimeStamp_Year { get { return this.timeStamp_Year; } set { this.timeStamp_Year = value; } }
        public int TimeStamp_intMonth { get { return this.timeStamp_intMonth; } set { this.timeStamp_intMonth = value; } }
        public string TimeStamp_MonthName { get { return this.timeStamp_MonthName; } set { this.timeStamp_MonthName = value; } }
        public int TimeStamp_intWeek { get { return this.timeStamp_intWeek; } set { this.timeStamp_intWeek = value; } }
        public string TimeStamp_WeekName { get { return this.timeStamp_WeekName; } set { this.timeStamp_WeekName = value; } }
        public int TimeStamp_intMonthDay { get { return this.timeStamp_intMonthDay; } set { this.timeStamp_intMonthDay = value; } }
        public int LeadSourceId { get { return this.leadSourceId; } set { this.leadSourceId = value; } }
        public string LeadSourceName { get { return this.leadSourceName; } set { this.leadSourceName = value; } }
        public int TimeStamp_intQuarter { get { return this.timeStamp_intQuarter; } set { this.timeStamp_intQuarter = value; } }

        //Static properties
        public static MetricElement Settings { get { return ConfigManager.Settings.Metric; } }

        //Protected methods
        protected static void CacheData(string key, object data)
        {
            // Nothing is stored when caching is disabled or data is null, so null results never
            // reach the cache. An entry gets an absolute expiry of now plus CacheDuration seconds
            // and no sliding window: with a CacheDuration of 300, an entry inserted at 10:00:00
            // expires at 10:05:00 however often it is read. Settings is read from ConfigManager on
            // each access, so a changed setting applies to the next call.
            if (Settings.EnableCaching && data != null)
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
        }
    }

    #endregion

    #region Key value pair metric definitions

    /// <summary>
    /// Value is typed as object, so readers must cast it back to its runtime type, and a value type
    /// stored there is boxed.
    /// </summary>
    public class MetricKeyValue
    {
        public string Key { get; set; }
        public object Value { get; set; }
    }

    #endregion 

    #region Metric consolidation snapshots

    /// <summary>
    /// ResponseMinutes and LeadCount are copied exactly as the container supplies them; nothing in
    /// this class computes or averages them.
    /// </summary>
    public class RepResponseTimeMetric
    {
        public int RepId {get;set;}
        public int AccountId {get; set;}
        public string FirstName {get;set;}
        public string LastName {get;set;}
        public int ResponseMinutes { get; set; }
        public int LeadCount { get; set; }

        /// <summary>
        /// Copies each of the six fields one for one. A null model throws NullReferenceException on
        /// the first member access.
        /// </summary>
        public static RepResponseTimeMetric ConvertFromContainer(RepResponseTimeMetricContainer model)
        {
            return new RepResponseTimeMetric()
            {
                RepId = model.RepId,
                FirstName =  model.FirstName,
                LastName = model.LastName,
                AccountId = model.AccountId,
                LeadCount = model.LeadCount,
                ResponseMinutes =   model.ResponseMinutes
            };
        }
        
        /// <summary>
        /// Builds a new list in recordSet order with one item per container. An empty recordSet
        /// gives an empty list, and a null one throws when the foreach starts.
        /// </summary>
        public static List<RepResponseTimeMetric> ConvertFromList(List<RepResponseTimeMetricContainer> recordSet)
        {
            List<RepResponseTimeMetric> result = new List<RepResponseTimeMetric>();

            foreach(RepResponseTimeMetricContainer m in recordSet)
            {
                result.Add(RepResponseTimeMetric.ConvertFromContainer(m));
            }

            return result;
        }
    }
    
    /// <summary>
    /// LeadId is an int here while MetricBase.LeadId is a long, and LeadSource is a single string
    /// rather than an id and name pair.
    /// </summary>
    public class LeadResponseTimeMetric
    {
        public int LeadId {get;set;}
        public int AccountId {get;set;}
        public int RepId {get;set;}
        public string FirstName {get;set;}
        public string LastName {get;set;}
        public string LeadSource {get;set;}
        public int ResponseMinutes {get;set;}
        public int TotalCount {get;set;}

        /// <summary>
        /// Copies all eight fields, including TotalCount, which RepResponseTimeMetric lacks. A null
        /// model throws.
        /// </summary>
        public static LeadResponseTimeMetric ConvertFromContainer(LeadResponseTimeMetricContainer model)
        {
            return new LeadResponseTimeMetric()
            {
                LeadId = model.LeadId,
                AccountId = model.AccountId,
                RepId = model.RepId,
                FirstName =  model.FirstName,
                LastName = model.LastName,    
                LeadSource = model.LeadSource,            
                ResponseMinutes =   model.ResponseMinutes,
                TotalCount = model.TotalCount
            };
        }
        
        /// <summary>
        /// Follows the same pattern as RepResponseTimeMetric.ConvertFromList: order is kept, empty
        /// input gives empty output, and null input throws.
        /// </summary>
        public static List<LeadResponseTimeMetric> ConvertFromList(List<LeadResponseTimeMetricContainer> recordSet)
        {
            List<LeadResponseTimeMetric> result = new List<LeadResponseTimeMetric>();

            foreach(LeadResponseTimeMetricContainer m in recordSet)
            {
                result.Add(LeadResponseTimeMetric.ConvertFromContainer(m));
            }

            return result;
        }
    }

    #endregion

}
