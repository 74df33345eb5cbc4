/*
 * Defines plain, mutable data holders for metric and report rows, with no behaviour beyond storing
 * values. Every property has a public getter and setter and none validates its input, so any
 * consistency between fields has to be kept by whatever code fills them. Only MetricContainer has
 * an explicit constructor; every other class is filled through its property setters, typically in
 * an object initializer. Neither the classes nor their fields call one another or share any state.
 */
using System;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Each public property reads and writes its own private backing field and does nothing else,
    /// so setting a property and passing the same value to the full constructor give the same
    /// result.
    /// </summary>
    public class MetricContainer
    {
        private int id;
        private int accountId;
        private string accountName;
        /// <summary>
        /// Int64 is the same type as the long used by the LeadId and EntityId properties, so no
        /// conversion happens between a field and its property.
        /// </summary>
        private Int64 leadId;
        private string leadFirstName;
        private string leadLastName;
        private Int64 entityId;
        private string entityName;
        /// <summary>
        /// Four separately typed value slots sit side by side; nothing here chooses or marks which
        /// one is meaningful, and a slot left unset keeps its type default (0, 0.0, false or null).
        /// </summary>
        private int value_Integer;
        private double value_Double;
        private bool value_Boolean;
        private string value_String;
        private int metricTypeId;
        private string metricTypeName;
        private string metricTypeDesc;
        /// <summary>
        /// The start and end dates are stored as given; nothing checks that the start comes before
        /// the end.
        /// </summary>
        private DateTime timeStamp_StartDate;
        private DateTime timeStamp_EndDate;
        /// <summary>
        /// The year, month, week, day and quarter parts are independent fields, not computed from
        /// TimeStamp_StartDate, so they agree with the dates only if the caller sets them
        /// consistently.
        /// </summary>
        private int timeStamp_Year;
        private int timeStamp_intMonth;
        private string timeStamp_MonthName;
        private int timeStamp_intWeek;
        private string timeStamp_WeekName;
        private int timeStamp_intMonthDay;
        private int leadSourceId;
        private string leadSourceName;
        private int timeStamp_intQuarter;

        public int Id { get => id; set => id = value; }
        public int AccountId { get => accountId; set => accountId = value; }
        public string AccountName { get => accountName; set => accountName = value; }
        public long LeadId { get => leadId; set => leadId = value; }
        public string LeadFirstName { get => leadFirstName; set => leadFirstName = value; }
        public string LeadLastName { get => leadLastName; set => leadLastName = value; }
        public long EntityId { get => entityId; set => entityId = value; }
        public string EntityName { get => entityName; set => entityName = value; }
        public int Value_Integer { get => value_Integer; set => value_Integer = value; }
        public double Value_Double { get => value_Double; set => value_Double = value; }
        public bool Value_Boolean { get => value_Boolean; set => value_Boolean = value; }
        public string Value_String { get => value_String; set => value_String = value; }
        public int MetricTypeId { get => metricTypeId; set => metricTypeId = value; }
        public string MetricTypeName { get => metricTypeName; set => metricTypeName = value; }
        public string MetricTypeDesc { get => metricTypeDesc; set => metricTypeDesc = value; }
        public DateTime TimeStamp_StartDate { get => timeStamp_StartDate; set => timeStamp_StartDate = value; }
        public DateTime TimeStamp_EndDate { get => timeStamp_EndDate; set => timeStamp_EndDate = value; }
        public int TimeStamp_Year { get => timeStamp_Year; set => timeStamp_Year = value; }
        public int TimeStamp_intMonth { get => timeStamp_intMonth; set => timeStamp_intMonth = value; }
        public string TimeStamp_MonthName { get => timeStamp_MonthName; set => timeStamp_MonthName = value; }
        public int TimeStamp_intWeek { get => timeStamp_intWeek; set => timeStamp_intWeek = value; }
        public string TimeStamp_WeekName { get => timeStamp_WeekName; set => timeStamp_WeekName = value; }
        public int TimeStamp_intMonthDay { get => timeStamp_intMonthDay; set => timeStamp_intMonthDay = value; }
        public int LeadSourceId { get => leadSourceId; set => leadSourceId = value; }
        public string LeadSourceName { get => leadSourceName; set => leadSourceName = value; }
        public int TimeStamp_intQuarter { get => timeStamp_intQuarter; set => timeStamp_intQuarter = value; }

        /// <summary>
        /// Leaves every member at its type default: 0 for numbers, false for the boolean, null for
        /// strings and DateTime.MinValue for both dates.
        /// </summary>
        public MetricContainer()
        {

        }
        /// <summary>
        /// The parameter order differs from the field order (the metric type fields come second,
        /// and the lead source fields come before the entity ones), so positional callers must
        /// follow this list, not the declarations; the many adjacent int and string parameters
        /// would compile even if swapped.
        /// </summary>
        public MetricContainer(int id, int metricTypeId, string metricTypeName, string metricTypeDesc, int accountId, string accountName, Int64 leadId,
            string leadFirstName, string leadLastName, int leadSourceId, string leadSourceName, Int64 entityId, string entityName, int value_Integer, double value_Double,
            bool value_Boolean, string value_String, DateTime timeStamp_StartDate, DateTime timeStamp_EndDate, int timeStamp_Year, int timeStamp_intMonth, string timeStamp_MonthName,
            int timeStamp_intWeek, string timeStamp_WeekName, int timeStamp_intMonthDay, int timeStamp_intQuarter)
        {
            // Assignment goes through the property setters, but those only store the value, so the
            // order of these lines has no effect.
            this.Id = id;
            this.AccountId = accountId;
            this.AccountName = accountName;
            this.LeadId = leadId;
            this.LeadFirstName = leadFirstName;
            this.LeadLastName = leadLastName;
            this.EntityId = entityId;
            this.EntityName = entityName;
            this.Value_Integer = value_Integer;
            this.Value_Double = value_Double;
            this.Value_Boolean = value_Boolean;
            this.Value_String = value_String;
            this.MetricTypeId = metricTypeId;
            this.MetricTypeName = metricTypeName;
            this.MetricTypeDesc = metricTypeDesc;
            this.TimeStamp_StartDate = timeStamp_StartDate;
            this.TimeStamp_EndDate = timeStamp_EndDate;
            this.TimeStamp_Year = timeStamp_Year;
            this.TimeStamp_intMonth = timeStamp_intMonth;
            this.TimeStamp_MonthName = timeStamp_MonthName;
            this.TimeStamp_intWeek = timeStamp_intWeek;
            this.TimeStamp_WeekName = timeStamp_WeekName;
            this.TimeStamp_intMonthDay = timeStamp_intMonthDay;
            this.LeadSourceId = leadSourceId;
            this.LeadSourceName = leadSourceName;
            this.TimeStamp_intQuarter = timeStamp_intQuarter;
        }
    }
    /// <summary>
    /// Holds one key paired with a value of any type; nothing prevents duplicate keys when several
    /// of these are collected.
    /// </summary>
    public class MetricKeyValueContainer
    {
        public string Key
        {
            get;
            set;

        }
        /// <summary>
        /// Typed as object, so an int, double or bool stored here is boxed, and readers must cast
        /// it back to the exact type that was stored.
        /// </summary>
        public object Value
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Aggregates per lead source and account over the Start to End window; the separate counts are
    /// not checked against TotalCount or against each other.
    /// </summary>
    public class LeadSourceConversionMetricContainer
    {
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        /// <summary>
        /// Account holds the account's number, while AccountName carries its display text
        /// separately.
        /// </summary>
        public int Account { get; set; }

        public string AccountName { get; set; }
        public int TotalCount { get; set; }
        public int AssistedCount { get; set; }
        public int DisqualifiedCount { get; set; }
        public int PendingCount { get; set; }
        public int ScheduledCount { get; set; }
        public int ConsultedCount { get; set; }
        public int ProceduredCount { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        /// <summary>
        /// RevenueTotal is a double, so sums of money built up here can show binary rounding in the
        /// last digits.
        /// </summary>
        public double RevenueTotal { get; set; }

    }
    /// <summary>
    /// Has the same shape as the lead source version but is keyed by user, with no assisted or
    /// pending counts.
    /// </summary>
    public class UserConversionMetricContainer
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int Account { get; set; }

        public string AccountName { get; set; }
        public int TotalCount { get; set; }
        public int DisqualifiedCount { get; set; }
        public int ScheduledCount { get; set; }
        public int ConsultedCount { get; set; }
        public int ProceduredCount { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public double RevenueTotal { get; set; }

    }
    /// <summary>
    /// LeadId here is an int, while MetricContainer keeps LeadId as a long, so moving a value from
    /// there into this class needs an explicit narrowing cast.
    /// </summary>
    public class conversionreportDetailsContainer
    {
        public int LeadId { get; set; }
        public int AccountId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime LeadPosted { get; set; }
    }



    /// <summary>
    /// Holds a single count for one lead source; Type is a bare int whose values are not
    /// interpreted anywhere in this code.
    /// </summary>
    public class LeadSourceMetricContainer
    {
        public int LeadSourceId { get; set; }
        public int TotalCount { get; set; }
        public int Type { get; set; }

    }
    /// <summary>
    /// Mirrors the lead source count holder, keyed by user instead.
    /// </summary>
    public class UserMetricContainer
    {
        public int UserId { get; set; }
        public int TotalCount { get; set; }
        public int Type { get; set; }
    }
    /// <summary>
    /// Collects per-rep activity totals side by side; the counts are independent and nothing ties
    /// ManagedLeads, ConvertedLeadCount or TotalCount together.
    /// </summary>
    public class RepPerformanceMetricContainer
    {
        public int RepId { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public int ManagedLeads { get; set; }
        public int ConvertedLeadCount { get; set; }
        public int AppointmentCount { get; set; }

        /// <summary>
        /// Stored as an int, so any fractional minutes must be rounded or truncated before the
        /// value is set.
        /// </summary>
        public int ResponseMinute_Avg { get; set; }
        public int CallsMade { get; set; }
        public int EmailsSent { get; set; }
        public int TotalCount { get; set; }
        public int TextSent { get; set; }

    }

    /// <summary>
    /// Pairs a rep's response minutes with the number of leads behind them; nothing here divides
    /// one by the other.
    /// </summary>
    public class RepResponseTimeMetricContainer
    {
        public int RepId { get; set; }
        public int AccountId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int ResponseMinutes { get; set; }
        public int LeadCount { get; set; }

    }
    /// <summary>
    /// Holds response minutes per lead along with the rep; LeadSource is the source's text rather
    /// than its id.
    /// </summary>
    public class LeadResponseTimeMetricContainer
    {
        public int LeadId { get; set; }
        public int AccountId { get; set; }
        public int RepId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string LeadSource { get; set; }
        public int ResponseMinutes { get; set; }
        public int TotalCount { get; set; }
    }
    /// <summary>
    /// Repeats the lead source conversion counts without RevenueTotal, and adds LeadSourceType as
    /// free text.
    /// </summary>
    public class ReferrerConversionMetricContainer
    {
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public int Account { get; set; }

        public string AccountName { get; set; }
        public int TotalCount { get; set; }
        public int AssistedCount { get; set; }
        public int DisqualifiedCount { get; set; }
        public int PendingCount { get; set; }
        public int ScheduledCount { get; set; }
        public int ConsultedCount { get; set; }
        public int ProceduredCount { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }

        public String LeadSourceType { get; set; }

    }
    /// <summary>
    /// Holds per-account stage counts for one Start to End window; the stages are separate fields
    /// and no total is derived from them.
    /// </summary>
    public class AccountFunnelMetricContainer
    {
        public int AccountId { get; set; }
        public int DisqualifiedCount { get; set; }
        public int NewCount { get; set; }
        public int FollowUpCount { get; set; }
        public int ScheduledCount { get; set; }
        public int ConsultedCount { get; set; }
        public int ProceduredCount { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
    /// <summary>
    /// Holds one appointment together with its scheduled mail and text sends; MailSendDate,
    /// TextSendDate and ScheduleDateTime are non-nullable DateTime, so an unset one reads as
    /// DateTime.MinValue.
    /// </summary>
    public class AppointmentConfirmationMetricContainer
    {
        public int AccountId { get; set; }
        public int LeadID { get; set; }
        public int AppointmentId { get; set; }
        public int MailScheduledCommID { get; set; }
        public int TextScheduledCommID { get; set; }
        public int CustomerID { get; set; }
        public string CustomerFirstName { get; set; }
        public string CustomerLastName { get; set; }
        public DateTime MailSendDate { get; set; }
        public DateTime TextSendDate { get; set; }
        public DateTime ScheduleDateTime { get; set; }
        /// <summary>
        /// ImageType, AppointmentStatus and ScheduleLocation are bare ints with no mapping in this
        /// code.
        /// </summary>
        public int ImageType { get; set; }
        public int AppointmentStatus { get; set; }
        /// <summary>
        /// Each numeric status has a matching text field further down, and the two are set
        /// independently, so they match only if the filling code keeps them in step.
        /// </summary>
        public int EmailStatus { get; set; }
        public int TextStatus { get; set; }
        /// <summary>
        /// Start and End are strings here, unlike the DateTime windows in the other containers, so
        /// any parsing or formatting is left to the code that uses them.
        /// </summary>
        public string Start { get; set; }
        public string End { get; set; }
        public int ScheduleLocation { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        /// <summary>
        /// Spelled with a lower-case first letter, unlike the TotalCount members elsewhere, so code
        /// that matches members by name must use this exact spelling.
        /// </summary>
        public int totalCount { get; set; }
        public string EmailStatusDesc { get; set; }
        public string TextStatusDesc { get; set; }
    }
    /// <summary>
    /// Holds per-day appointment totals for an account, with the query window carried as Start and
    /// End strings.
    /// </summary>
    public class DateWiseTotalApptConfContainer
    {
        public int AccountId { get; set; }
        public DateTime AptDate { get; set; }
        public int TotalAppointment { get; set; }
        /// <summary>
        /// Int32 is the same type as int, so TotalConfirmed behaves exactly like TotalAppointment;
        /// nothing checks that it does not exceed TotalAppointment.
        /// </summary>
        public Int32 TotalConfirmed { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
    }
}
