/*
 * Holds every Feedback property as a private field behind a plain get/set property, and supplies
 * the feedback configuration and a cache helper. The properties do no validation or conversion, so
 * any value set by the constructor or a caller is returned unchanged. Settings reads the Feedback
 * section of ConfigManager.Settings on each access. Both the cache lookups in Feedback and
 * CacheData depend on its EnableCaching flag.
 */
namespace PELVELIN.BLL.Feedback
{
    using System;
    using PELVELIN.DAL;


    public abstract class FeedbackBase : BusinessBase
    {
        /// <summary>
        /// Twenty backing fields, one per public property; Feedback's constructor fills them all
        /// through the properties.
        /// </summary>
        private int feedbackId;
        private long leadId;
        private int accountId;
        private int doctorId;
        private int leadSourceId;
        private double rating;
        private string comment;
        private string leadFirstName;
        private string leadLastName;
        private string drFirstName;
        private string drLastName;
        private int status;
        private bool isPublish;
        private int procedureId;
        private string procedureName;
        private int appointmentId;
        private DateTime createDate;
        private string emailAddress;
        private string name;
        private string leadSourceName;

        public int FeedbackId
        {
            get { return feedbackId; }
            set { feedbackId = value; }
        }

        /// <summary>
        /// A long, the same width as EmailCampaignLead.LeadId.
        /// </summary>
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

        /// <summary>
        /// A double, so fractional ratings such as 4.5 are kept as given.
        /// </summary>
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

        /// <summary>
        /// A raw integer with no label mapping here, unlike the campaign and template classes.
        /// </summary>
        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Stored and returned as given; nothing in this class acts on it.
        /// </summary>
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

        private static FeedbackElement settings;
        public static FeedbackElement Settings
        {
            // Read from configuration on every access rather than stored.
            get { return ConfigManager.Settings.Feedback; }
        }

        /// <summary>
        /// Inserts only when caching is on and the data is not null. The entry expires
        /// CacheDuration seconds after insertion, so a value of 120 gives two minutes, and
        /// NoSlidingExpiration means reads do not extend it.
        /// </summary>
        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching && data != null)
            {
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
            }
        }


    }
}
