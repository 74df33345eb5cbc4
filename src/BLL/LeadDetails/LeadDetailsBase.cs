using System;
using PELVELIN.DAL;
using PELVELIN.BLL;
using System.Web;
using System.Web.UI.WebControls;

namespace PELVELIN.BLL.LeadDetails
{
    /// <summary>
    /// This is the BLL class for custom methods and properties for LeadDetails
    /// </summary>	
    public abstract class LeadDetailsBase : BusinessBase
    {
		/// <summary>
		/// Numeric ids and flags start at zero or false, and string fields stay null until a caller
		/// sets them. Treat null as "not loaded" rather than as an empty value.
		/// </summary>
		private long leadId = 0L;
		private int customerId = 0;
		private int accountId = 0;
		private int leadSourceId = 0;
		private string firstName;
		private string lastName;
		private string emailAddress;
		private string homePhone;
		private string cellPhone;
		private string workNumber;
		private string streetAddress;
		private string streetAddress2;
		private string city;
        private string stateName;
        private int stateId = 0;
		private string postalCode;
		private string comments;
		private int gender = 0;
		private string leadSourceName;
		/// <summary>
		/// DateOfBirth and DatePosted are not nullable, so an unset date reads as
		/// DateTime.MinValue, not null.
		/// </summary>
		private DateTime dateOfBirth;
		private DateTime datePosted;
        private string hL7Id;

        private int statusId = 0;
        private string status;


        private int consultStatus = 0;

        private int repId = 0;
        private string repName;
		
		private bool isOkayToText = false;
		private bool isOkayToEmail = false;
		private bool spanishSpeaking = false;
		private bool newsletter = false;
		
		
		private int defaultDoctorId = 0;
		private string defaultDoctorName;
		
		private int defaultLocationId = 0;
		private string defaultLocationName;

        #region Properties
		
		
		/// <summary>
		/// LeadId of the LeadDetails
		/// </summary>
		public long LeadId
		{
			get { return leadId; }
			set { leadId = value; }
		}
		
		/// <summary>
		/// CustomerId of the LeadDetails
		/// </summary>
		public int CustomerId
		{
			get { return customerId; }
			set { customerId = value; }
		}
		
		/// <summary>
		/// AccountId of the LeadDetails
		/// </summary>
		public int AccountId
		{
			get { return accountId; }
			set { accountId = value; }
		}
		
		/// <summary>
		/// LeadSourceId of the LeadDetails
		/// </summary>
		public int LeadSourceId
		{
			get { return leadSourceId; }
			set { leadSourceId = value; }
		}
		
		/// <summary>
		/// FirstName of the LeadDetails
		/// </summary>
		public string FirstName
		{
			get { return firstName; }
			set { firstName = value; }
		}
		
		/// <summary>
		/// LastName of the LeadDetails
		/// </summary>
		public string LastName
		{
			get { return lastName; }
			set { lastName = value; }
		}
		
		/// <summary>
		/// EmailAddress of the LeadDetails
		/// </summary>
		public string EmailAddress
		{
			get { return emailAddress; }
			set { emailAddress = value; }
		}
		
		/// <summary>
		/// HomePhone of the LeadDetails
		/// </summary>
		public string HomePhone
		{
			get { return homePhone; }
			set { homePhone = value; }
		}
		
		private string phoneExtension;

		/// <summary>
		/// PhoneExtension of the LeadDetails
		/// </summary>
		public string PhoneExtension
		{
			get { return phoneExtension; }
			set { phoneExtension = value; }
		}

		/// <summary>
		/// CellPhone of the LeadDetails
		/// </summary>
		public string CellPhone
		{
			get { return cellPhone; }
			set { cellPhone = value; }
		}
		
		/// <summary>
		/// WorkNumber of the LeadDetails
		/// </summary>
		public string WorkNumber
		{
			get { return workNumber; }
			set { workNumber = value; }
		}
		
		/// <summary>
		/// StreetAddress of the LeadDetails
		/// </summary>
		public string StreetAddress
		{
			get { return streetAddress; }
			set { streetAddress = value; }
		}
		
		/// <summary>
		/// StreetAddress2 of the LeadDetails
		/// </summary>
		public string StreetAddress2
		{
			get { return streetAddress2; }
			set { streetAddress2 = value; }
		}
		
		/// <summary>
		/// City of the LeadDetails
		/// </summary>
		public string City
		{
			get { return city; }
			set { city = value; }
		}
		
		/// <summary>
		/// State of the LeadDetails
		/// </summary>
		public string StateName
		{
			get { return stateName; }
			set { stateName = value; }
		}

        /// <summary>
        /// State Id of the LeadDetails
        /// </summary>
        public int StateId
        {
            get { return stateId; }
            set { stateId = value; }
        }
		
		/// <summary>
		/// PostalCode of the LeadDetails
		/// </summary>
		public string PostalCode
		{
			get { return postalCode; }
			set { postalCode = value; }
		}
		
		/// <summary>
		/// Comments of the LeadDetails
		/// </summary>
		public string Comments
		{
			get { return comments; }
			set { comments = value; }
		}
		
		/// <summary>
		/// Gender of the LeadDetails
		/// </summary>
		public int Gender
		{
			get { return gender; }
			set { gender = value; }
		}
		
		/// <summary>
		/// LeadSourceName of the LeadDetails
		/// </summary>
		public string LeadSourceName
		{
			get { return leadSourceName; }
			set { leadSourceName = value; }
		}
		
		/// <summary>
		/// DateOfBirth of the LeadDetails
		/// </summary>
		public DateTime DateOfBirth
		{
			get { return dateOfBirth; }
			set { dateOfBirth = value; }
		}
		
		/// <summary>
		/// DatePosted of the LeadDetails
		/// </summary>
		public DateTime DatePosted
		{
			get { return datePosted; }
			set { datePosted = value; }
		}

        /// <summary>
        /// HL7Id of the LeadDetails
        /// </summary>
        public string HL7Id
        {
            get { return hL7Id; }
            set { hL7Id = value; }
        }
        
        /// <summary>
        /// StatusId of the LeadDetails
        /// </summary>
        public int StatusId
        {
            get { return statusId; }
            set { statusId = value; }
        }

        /// <summary>
        /// Status of the LeadDetails
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Consultant status of the LeadDetails
        /// </summary>
        public int ConsultStatus
        {
            get { return consultStatus; }
            set { consultStatus = value; }
        }

        /// <summary>
        /// Consultant id of the LeadDetails
        /// </summary>
        public int RepId
        {
            get { return repId; }
            set { repId = value; }
        }

        /// <summary>
        /// Consultant name of the LeadDetails
        /// </summary>
        public string RepName
        {
            get { return repName; }
            set { repName = value; }
        }
		
		/// <summary>
		/// IsOkayToText of the LeadDetails
		/// </summary>
		public Boolean IsOkayToText
		{
			get { return isOkayToText;  }
			set { isOkayToText = value; }
		}
		
		/// <summary>
		/// IsOkayToEmail of the LeadDetails
		/// </summary>
		public Boolean IsOkayToEmail
		{
			get { return isOkayToEmail;  }
			set { isOkayToEmail = value; }
		}
		
		/// <summary>
		/// SpanishSpeaking of the LeadDetails
		/// </summary>
		public Boolean SpanishSpeaking
		{
			get { return spanishSpeaking;  }
			set { spanishSpeaking = value; }
		}

		/// <summary>
		/// Newsletter of the LeadDetails
		/// </summary>
		public Boolean Newsletter
		{
			get { return newsletter;  }
			set { newsletter = value; }
		}

        /// <summary>
        /// Preferred doctor id of the LeadDetails
        /// </summary>
        public int DefaultDoctorId
        {
            get { return defaultDoctorId; }
            set { defaultDoctorId = value; }
        }

        /// <summary>
        /// Preferred doctor name of the LeadDetails
        /// </summary>
        public string DefaultDoctorName
        {
            get { return defaultDoctorName; }
            set { defaultDoctorName = value; }
        }
		
		/// <summary>
		/// Preferred location id of the LeadDetails
		/// </summary>
		public int DefaultLocationId
		{
			get { return defaultLocationId;  }
			set { defaultLocationId = value; }
		}

        /// <summary>
        /// Preferred location name of the LeadDetails
        /// </summary>
        public string DefaultLocationName
        {
            get { return defaultLocationName; }
            set { defaultLocationName = value; }
        }

		#endregion Properties
		
		#region Methods
		
		
		static LeadDetailsElement settings;

        /// <summary>
        /// List of LeadDetails configuration settings for the current instance.
        /// </summary>
        public static LeadDetailsElement Settings
        {
            // The LeadDetails section is read from ConfigManager on every access instead of being
            // held here, so each caller sees the current configuration.
            get { return ConfigManager.Settings.LeadDetails; }
        }

        /// <summary> 
        /// Contructor
        /// </summary>
        protected LeadDetailsBase()
        {
        }

        
        #endregion Methods

        #region Cache

        /// <summary>
        /// Method to cache data using cache configuration information.
        /// </summary>
        /// <param name="key">Name of the cache key.</param>
        /// <param name="data">Data to cache.</param>
        protected static void CacheData(string key, object data)
        {
            // Nothing is cached when caching is off or the data is null. The ASP.NET Cache cannot
            // hold a null value, so this check also keeps Insert from throwing.
            if (Settings.EnableCaching && data != null)
            {
                // The expiry is absolute. An entry lives CacheDuration seconds from insertion
                // however often it is read, so a duration of 300 gives five minutes. No dependency
                // is passed, so only that time or memory pressure removes it.
                Cache.Insert(key, data, null,
                    System.DateTime.Now.AddSeconds(Settings.CacheDuration),
                    System.Web.Caching.Cache.NoSlidingExpiration);
            }
        }
        #endregion Cache
        
        /// <summary>
        /// This class never sets it. It holds whatever a caller assigns and starts at zero.
        /// </summary>
        int responseTime = 0;

        #region Delay Time Properties

        /// <summary>
        /// Response time.
        /// </summary>
        public int ResponseTime
        {
            get { return responseTime; }
            set { responseTime = value; }
        }
        #endregion		
    }
}
