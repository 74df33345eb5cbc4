namespace PELVELIN.BLL.LeadQueue
{
    #region Using Directives

    using System;
    using System.Web.Caching;
    using PELVELIN.DAL;

    #endregion

    /// <summary>
    /// Business logic for objects retrieved from the LeadQueue table.
    /// </summary>
    public abstract class LeadQueueBase : BusinessBase
    {

		#region Properties
		
        /// <summary>
        /// Gets or sets the QueueId property of the LeadQueue.
        /// </summary>
        public long QueueId
        {
            get { return _queueId; }
            set { _queueId = value; }
        }
        long _queueId;
        
        /// <summary>
        /// Gets or sets the MessageId property of the LeadQueue.
        /// </summary>
        public string MessageId
        {
            get { return _messageId; }
            set { _messageId = value; }
        }
        private string _messageId;
        
        /// <summary>
        /// Gets or sets the TimeStamp property of the LeadQueue.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
        DateTime _timeStamp;
        
        /// <summary>
        /// Gets or sets the IsProcessed property of the LeadQueue.
        /// </summary>
        public bool IsProcessed
        {
            get { return _isProcessed; }
            set { _isProcessed = value; }
        }
        bool _isProcessed;
        
        /// <summary>
        /// Gets or sets the ProcessedTimeStamp property of the LeadQueue.
        /// </summary>
        public DateTime ProcessedTimeStamp
        {
            get { return _processedTimeStamp; }
            set { _processedTimeStamp = value; }
        }
        DateTime _processedTimeStamp;
        
        /// <summary>
        /// Gets or sets the AccountId property of the LeadQueue.
        /// </summary>
        public int AccountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        int _accountId;
        
        /// <summary>
        /// Gets or sets the HL7MessageId property of the LeadQueue.
        /// </summary>
        public string HL7MessageId
        {
            get { return _hl7MessageId; }
            set { _hl7MessageId = value; }
        }
        string _hl7MessageId;
        
        /// <summary>
        /// Gets or sets the HL7MessageTypeId property of the LeadQueue.
        /// </summary>
        public int HL7MessageTypeId
        {
            get { return _hl7MessageTypeId; }
            set { _hl7MessageTypeId = value; }
        }
        int _hl7MessageTypeId;
        
        /// <summary>
        /// Gets or sets the PatientHL7Id property of the LeadQueue.
        /// </summary>
        public string PatientHL7Id
        {
            get { return _patientHL7Id; }
            set { _patientHL7Id = value; }
        }
        string _patientHL7Id;
        
        /// <summary>
        /// Gets or sets the FirstName property of the LeadQueue.
        /// </summary>
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }
        string _firstName;
        
        /// <summary>
        /// Gets or sets the LastName property of the LeadQueue.
        /// </summary>
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }
        string _lastName;
        
        /// <summary>
        /// Gets or sets the Email property of the LeadQueue.
        /// </summary>
        public string Email
        {
            get { return _emailAddress; }
            set { _emailAddress = value; }
        }
        private string _emailAddress;
        
        /// <summary>
        /// Gets or sets the Phone1 property of the LeadQueue.
        /// </summary>
        public string Phone1
        {
            get { return _phone1; }
            set { _phone1 = value; }
        }
        private string _phone1;
        
        /// <summary>
        /// Gets or sets the Phone2 property of the LeadQueue.
        /// </summary>
        public string Phone2
        {
            get { return _phone2; }
            set { _phone2 = value; }
        }
        private string _phone2;
        
        /// <summary>
        /// Gets or sets the Address property of the LeadQueue.
        /// </summary>
        public string Address
        {
            get { return _streetAddress; }
            set { _streetAddress = value; }
        }
        string _streetAddress;
        
        /// <summary>
        /// Gets or sets the Address2 property of the LeadQueue.
        /// </summary>
        public string Address2
        {
            get { return _streetAddress2; }
            set { _streetAddress2 = value; }
        }
        string _streetAddress2;
        
        /// <summary>
        /// Gets or sets the City property of the LeadQueue.
        /// </summary>
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }
        string _city;
        
        /// <summary>
        /// Gets or sets the StateName property of the LeadQueue.
        /// </summary>
        public string StateName
        {
            get { return _stateName; }
            set { _stateName = value; }
        }
        string _stateName;
        
        /// <summary>
        /// Gets or sets the PostalCode property of the LeadQueue.
        /// </summary>
        public string PostalCode
        {
            get { return _postalCode; }
            set { _postalCode = value; }
        }
        string _postalCode;
        
        /// <summary>
        /// Gets or sets the DateOfBirth property of the LeadQueue.
        /// </summary>
        public DateTime DateOfBirth
        {
            get { return _dateOfBirth; }
            set { _dateOfBirth = value; }
        }
        DateTime _dateOfBirth;
        
        /// <summary>
        /// Gets or sets the IsMale property of the LeadQueue.
        /// </summary>
        public Nullable<bool> IsMale
        {
            get { return _isMale; }
            set { _isMale = value; }
        }
        Nullable<bool> _isMale;
        
        /// <summary>
        /// Gets or sets the DefaultLocation property of the LeadQueue.
        /// </summary>
        public string DefaultLocation
        {
            get { return _defaultLocation; }
            set { _defaultLocation = value; }
        }
        string _defaultLocation;
        
        /// <summary>
        /// Gets or sets the DefaultDoctor property of the LeadQueue.
        /// </summary>
        public string DefaultDoctor
        {
            get { return _defaultDoctor; }
            set { _defaultDoctor = value; }
        }
        string _defaultDoctor;
        
        /// <summary>
        /// Gets or sets the PatientComments property of the LeadQueue.
        /// </summary>
        public string PatientComments
        {
            get { return _patientComments; }
            set { _patientComments = value; }
        }
        string _patientComments;
        
        /// <summary>
        /// Gets or sets the AppointmentHL7Id property of the LeadQueue.
        /// </summary>
        public string AppointmentHL7Id
        {
            get { return _appointmentHL7Id; }
            set { _appointmentHL7Id = value; }
        }
        string _appointmentHL7Id;
        
        /// <summary>
        /// Gets or sets the AppointmentHL7Id2 property of the LeadQueue.
        /// </summary>
        public string AppointmentHL7Id2
        {
            get { return _appointmentHL7Id2; }
            set { _appointmentHL7Id2 = value; }
        }
        string _appointmentHL7Id2;
        
        /// <summary>
        /// Gets or sets the AppointmentStartTime property of the LeadQueue.
        /// </summary>
        public DateTime AppointmentStartTime
        {
            get { return _appointmentStartTime; }
            set { _appointmentStartTime = value; }
        }
        DateTime _appointmentStartTime;
        
        /// <summary>
        /// Gets or sets the AppointmentDuration property of the LeadQueue.
        /// </summary>
        public int AppointmentDuration
        {
            get { return _appointmentDuration; }
            set { _appointmentDuration = value; }
        }
        int _appointmentDuration;
        
        /// <summary>
        /// Gets or sets the AppointmentStatus property of the LeadQueue.
        /// </summary>
        public string AppointmentStatus
        {
            get { return _appointmentStatus; }
            set { _appointmentStatus = value; }
        }
        string _appointmentStatus;
        
        /// <summary>
        /// Gets or sets the AppointmentStatus2 property of the LeadQueue.
        /// </summary>
        public string AppointmentStatus2
        {
            get { return _appointmentStatus2; }
            set { _appointmentStatus2 = value; }
        }
        string _appointmentStatus2;
        
        /// <summary>
        /// Gets or sets the AppointmentLocation property of the LeadQueue.
        /// </summary>
        public string AppointmentLocation
        {
            get { return _appointmentLocation; }
            set { _appointmentLocation = value; }
        }
        string _appointmentLocation;
        
        /// <summary>
        /// Gets or sets the AppointmentLocation2 property of the LeadQueue.
        /// </summary>
        public string AppointmentLocation2
        {
            get { return _appointmentLocation2; }
            set { _appointmentLocation2 = value; }
        }
        string _appointmentLocation2;
        
        /// <summary>
        /// Gets or sets the AppointmentDoctor property of the LeadQueue.
        /// </summary>
        public string AppointmentDoctor
        {
            get { return _appointmentDoctor; }
            set { _appointmentDoctor = value; }
        }
        string _appointmentDoctor;
        
        /// <summary>
        /// Gets or sets the AppointmentDoctor2 property of the LeadQueue.
        /// </summary>
        public string AppointmentDoctor2
        {
            get { return _appointmentDoctor2; }
            set { _appointmentDoctor2 = value; }
        }
        string _appointmentDoctor2;
        
        /// <summary>
        /// Gets or sets the AppointmentType property of the LeadQueue.
        /// </summary>
        public string AppointmentType
        {
            get { return _appointmentType; }
            set { _appointmentType = value; }
        }
        string _appointmentType;
        
        /// <summary>
        /// Gets or sets the AppointmentProcedure property of the LeadQueue.
        /// </summary>
        public string AppointmentProcedure
        {
            get { return _appointmentProcedure; }
            set { _appointmentProcedure = value; }
        }
        string _appointmentProcedure;
        
        /// <summary>
        /// Gets or sets the AppointmentComments property of the LeadQueue.
        /// </summary>
        public string AppointmentComments
        {
            get { return _appointmentComments; }
            set { _appointmentComments = value; }
        }
        string _appointmentComments;
        
        /// <summary>
        /// Gets or sets the CustomNotes property of the LeadQueue.
        /// </summary>
        public string CustomNotes
        {
            get { return _hl7CustomNotes; }
            set { _hl7CustomNotes = value; }
        }
        string _hl7CustomNotes;
        
        /// <summary>
        /// Gets or sets the EmrTypeId property of the LeadQueue.
        /// </summary>
        public int EmrTypeId
        {
            get { return _emrTypeId; }
            set { _emrTypeId = value; }
        }
        private int _emrTypeId;
		
		/// <summary>
		/// Gets the settings for this component.
		/// </summary>
		public static LeadQueueElement Settings { get { return ConfigManager.Settings.LeadQueue; } }
		
		#endregion
		
		
		#region Helper Methods
		
		/// <summary>
		/// Saves the specified cache key and data, if caching is enabled.
		/// </summary>
		protected static void CacheData(string key, object data)
		{
			
			// Nothing is cached when caching is disabled in the LeadQueue settings or when data is
			// null. A null entry would be indistinguishable from a cache miss, so skipping it
			// keeps reads consistent. The entry uses an absolute expiry of CacheDuration seconds
			// from now, with no sliding window, so repeated reads never extend its life. For
			// example, a CacheDuration of 60 means the entry is dropped one minute after
			// insertion, however often it is read.
			if (Settings.EnableCaching && data != null)
				Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
				
		}
		
		#endregion
    }
}
