/*
 * Five plain data holders for feedback: one patient feedback entry, a per-account rating summary,
 * a row of a feedback-mail report, and a consolidated and a detail row of a review report. None of
 * them holds logic; every member only stores what it is given. Each class offers a parameterless
 * constructor, so callers can fill just the properties they need, and a full constructor that
 * copies its arguments in order. FeedbackContainer keeps explicit backing fields behind its
 * properties, while the other four use auto-properties.
 */
using System;

namespace PELVELIN.DAL
{
    public class FeedbackContainer
    {
        #region Fields
        /// <summary>
        /// Backing fields for the properties below. Each property reads and writes only its own
        /// field with no checks, so null strings and any numeric value pass through unchanged.
        /// </summary>
        int feedbackId;
        /// <summary>
        /// LeadId is a long, while every other id in this class is an int, so lead ids beyond the
        /// int range fit only here.
        /// </summary>
        long leadId;
        int accountId;
        int doctorId;
        int leadSourceId;
        /// <summary>
        /// Rating is a double, so fractional ratings are kept exactly as given; nothing here limits
        /// its range.
        /// </summary>
        double rating;
        string comment;
        string leadFirstName;
        string leadLastName;
        string drFirstName;
        string drLastName;
        int status;
        bool isPublish;
        int procedureId;
        string procedureName;
        int appointmentId;
        /// <summary>
        /// DateTime is a value type, so an object built by the parameterless constructor holds
        /// DateTime.MinValue here until CreateDate is set.
        /// </summary>
        DateTime createDate;
        string emailAddress;
        string name;
        string leadSourceName;
        /// <summary>
        /// The full constructor takes no argument for NewsLetter, FeedbackProcess, RatingType or
        /// FeedbackType, so they stay false or 0 unless set through their properties.
        /// </summary>
        bool newsLetter;
        int feedbackProcess;
        int ratingType;
        int feedbackType;
        #endregion

        #region Properties
        public int FeedbackId
        {
            get { return feedbackId; }
            set { feedbackId = value; }
        }
        public long LeadId
        {
            get { return leadId; }
            set { leadId = value; }
        }
        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }
        public int DoctorId
        {
            get { return doctorId; }
            set { doctorId = value; }
        }
        public int LeadSourceId
        {
            get { return leadSourceId; }
            set { leadSourceId = value; }
        }

        public double Rating
        {
            get { return rating; }
            set { rating = value; }
        }
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
        public string LeadFirstName
        {
            get { return leadFirstName; }
            set { leadFirstName = value; }
        }
        public string LeadLastName
        {
            get { return leadLastName; }
            set { leadLastName = value; }
        }
        public string DrFirstName
        {
            get { return drFirstName; }
            set { drFirstName = value; }
        }
        public string DrLastName
        {
            get { return drLastName; }
            set { drLastName = value; }
        }
        public int Status
        {
            get { return status; }
            set { status = value; }
        }
        public bool IsPublish
        {
            get { return isPublish; }
            set { isPublish = value; }
        }
        public int ProcedureId
        {
            get { return procedureId; }
            set { procedureId = value; }
        }
        public string ProcedureName
        {
            get { return procedureName; }
            set { procedureName = value; }
        }
        public int AppointmentId
        {
            get { return appointmentId; }
            set { appointmentId = value; }
        }
        public DateTime CreateDate
        {
            get { return createDate; }
            set { createDate = value; }
        }
        public string EmailAddress
        {
            get { return emailAddress; }
            set { emailAddress = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string LeadSourceName
        {
            get { return leadSourceName; }
            set { leadSourceName = value; }
        }
        public bool NewsLetter
        {
            get { return newsLetter; }
            set { newsLetter = value; }
        }
        public int FeedbackProcess
        {
            get { return feedbackProcess; }
            set { feedbackProcess = value; }
        }

        public int RatingType
        {
            get { return ratingType; }
            set { ratingType = value; }
        }

        public int FeedbackType
        {
            get { return feedbackType; }
            set { feedbackType = value; }
        }
        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Leaves every field at its default of 0, false, null or DateTime.MinValue, so callers
        /// fill only the properties they need.
        /// </summary>
        public FeedbackContainer() { }

        /// <summary>
        /// Arguments are positional, and their order differs from the field order: leadSourceName,
        /// name and emailAddress come right after drLastName, and status follows them. Swapping two
        /// adjacent string arguments still compiles, so callers must keep this exact order.
        /// </summary>
        public FeedbackContainer(int feedbackId, long leadId, int accountId, int doctorId, int leadSourceId, double rating, string comment, string leadFirstName, string leadLastName, string drFirstName
                , string drLastName, string leadSourceName, string name, string emailAddress, int status, bool isPublish, int procedureId, string procedureName, int appointmentId
                , DateTime createDate
            )
        {
            // Assigns through the properties rather than the fields, so the values go through the
            // same setters that other callers use.
            FeedbackId = feedbackId;
            LeadId = leadId;
            AccountId = accountId;
            DoctorId = doctorId;
            LeadSourceId = leadSourceId;
            Rating = rating;
            Comment = comment;
            LeadFirstName = leadFirstName;
            LeadLastName = leadLastName;
            Name = name;
            EmailAddress = emailAddress;
            LeadSourceName = leadSourceName;
            DrFirstName = drFirstName;
            DrLastName = drLastName;
            Status = status;
            IsPublish = isPublish;
            ProcedureId = procedureId;
            ProcedureName = procedureName;
            AppointmentId = appointmentId;
            CreateDate = createDate;

            LeadSourceId = leadSourceId;
            DrFirstName = drFirstName;
            DrLastName = drLastName;
        }
        #endregion
    }

    /// <summary>
    /// Holds one account's rating summary. AverageRating and FeedbackCount are stored as the caller
    /// supplies them; nothing here computes them from FeedbackContainer objects.
    /// </summary>
    public class AccountFeedbackContainer
    {
        #region Properties
        public int AccountId { get; set; }
        public double AverageRating { get; set; }
        public int FeedbackCount { get; set; }
        #endregion

        #region Constructors
        public AccountFeedbackContainer() { }

        public AccountFeedbackContainer(int accountId, double averageRating, int feedbackCount)
        {
            AccountId = accountId;
            AverageRating = averageRating;
            FeedbackCount = feedbackCount;
        }
        #endregion
    }

    /// <summary>
    /// One row of a feedback-mail report. It mixes prefixed and plain property names, so code that
    /// binds to it must use the names exactly as spelled, including intSchedulePhyician.
    /// </summary>
    public class FeedbackMailSentReportContainer
    {
        #region Properties
        public int ScheduledCommId { get; set; }
        public int AppointmentId { get; set; }
        public int intAccountID { get; set; }
        public int intLeadID { get; set; }
        public string strCustomerFirstName { get; set; }
        public string strCustomerLastName { get; set; }
        /// <summary>
        /// This property has the same name as its type. Where a type is expected, C# resolves
        /// DateTime to the type, so the next declaration still compiles.
        /// </summary>
        public DateTime DateTime { get; set; }
        public DateTime dtScheduleDateTime { get; set; }
        public int intSchedulePhyician { get; set; }
        public string ProviderFirstName { get; set; }
        public string ProviderLastName { get; set; }
        public int StatusId { get; set; }
        public string CommStatus { get; set; }
        #endregion

        public FeedbackMailSentReportContainer() { }

        /// <summary>
        /// Each parameter has the same name as its property, so every assignment needs this. to
        /// reach the property; without it the parameter would be assigned to itself.
        /// </summary>
        public FeedbackMailSentReportContainer(int ScheduledCommId, int AppointmentId, int intAccountID, int intLeadID, string strCustomerFirstName, string strCustomerLastName, DateTime DateTime, DateTime dtScheduleDateTime, int intSchedulePhyician, string ProviderFirstName, string ProviderLastName, int StatusId, string CommStatus)
        {
            this.ScheduledCommId = ScheduledCommId;
            this.AppointmentId = AppointmentId;
            this.intAccountID = intAccountID;
            this.intLeadID = intLeadID;
            this.strCustomerFirstName = strCustomerFirstName;
            this.strCustomerLastName = strCustomerLastName;
            this.DateTime = DateTime;
            this.dtScheduleDateTime = dtScheduleDateTime;
            this.intSchedulePhyician = intSchedulePhyician;
            this.ProviderFirstName = ProviderFirstName;
            this.ProviderLastName = ProviderLastName;
            this.StatusId = StatusId;
            this.CommStatus = CommStatus;
        }
    }

    /// <summary>
    /// One line of a consolidated review report, keyed by ReviewSite. ReviewCount, EmailCount and
    /// TextCount are held separately, and the class does not relate them to each other.
    /// </summary>
    public class ReviewReportConsolidateContainer
    {
        #region Properties
        public string ReviewSite { get; set; }
        public int ReviewCount { get; set; }
        public int EmailCount { get; set; }
        public int TextCount { get; set; }
        public int ReviewSlNo { get; set; }
        public int ReviewType { get; set; }
        #endregion

        public ReviewReportConsolidateContainer() { }

        /// <summary>
        /// Parameters shadow the properties here too, hence the this. on each assignment.
        /// </summary>
        public ReviewReportConsolidateContainer(string ReviewSite, int ReviewCount, int EmailCount
            , int TextCount, int ReviewSlNo, int ReviewType)
        {
            this.ReviewSite = ReviewSite;
            this.ReviewCount = ReviewCount;
            this.EmailCount = EmailCount;
            this.TextCount = TextCount;
            this.ReviewSlNo = ReviewSlNo;
            this.ReviewType = ReviewType;
        }
    }

    /// <summary>
    /// One detail row for a review site, per lead and appointment. MessageType is free text here,
    /// unlike the int ReviewType of the consolidated row.
    /// </summary>
    public class ReviewReportDetailsContainer
    {
        #region Properties
        public string ReviewSite { get; set; }
        public int LeadID { get; set; }
        public int AppointmentID { get; set; }
        public DateTime CallDate { get; set; }
        public DateTime LeadPostDate { get; set; }
        public string CustomerFirstName { get; set; }
        public string CustomerLastName { get; set; }
        public string MessageType { get; set; }
        #endregion

        public ReviewReportDetailsContainer() { }

        public ReviewReportDetailsContainer(string ReviewSite, int LeadID, int AppointmentID, DateTime CallDate, DateTime LeadPostDate
            , string CustomerFirstName, string CustomerLastName, string MessageType)
        {
            this.ReviewSite = ReviewSite;
            this.LeadID = LeadID;
            this.AppointmentID = AppointmentID;
            this.CallDate = CallDate;
            this.LeadPostDate = LeadPostDate;
            this.CustomerFirstName = CustomerFirstName;
            this.CustomerLastName = CustomerLastName;
            this.MessageType = MessageType;
        }
    }
}
