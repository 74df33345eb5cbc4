/*
 * Holds the per-record state shared by activity history objects in private fields exposed through
 * plain get/set properties with no validation, and gives subclasses a static caching helper.
 * Settings reads the ActivityHistory section of ConfigManager.Settings on every access, and
 * CacheData consults it on each call to decide whether to cache and for how long.
 */
using System;

using PELVELIN.DAL;


namespace PELVELIN.BLL.ActivityHistory
{
	public abstract class ActivityHistoryBase : BusinessBase
	{
		#region Private Members

        /// <summary>
        /// Backing fields start at the language defaults: 0 for numbers, false for bools and null
        /// for strings and nullable types, so an id that was never set reads as 0.
        /// </summary>
        private long activityHistoryId;
        private long leadId;
        private int repId;
        /// <summary>
        /// CallTime, ReminderTimeStamp and ScheduleTimeStamp are nullable, so a record can have no
        /// time at all instead of DateTime.MinValue.
        /// </summary>
        private DateTime? callTime;
        private int leadSourceId;
        private string leadSourceName;
        private string repFirstName;
        private string repLastName;
        private int timeRange;
        private int leadStatus;
        private string staffComments;
        private bool isReminder;
        private int activityTypeId;
        private string reminderSubject;
        private int assignTo;
        private int imageTypeId;
        private bool isSchedule;
        private int doctorId;
        private DateTime? reminderTimeStamp;
        private DateTime? scheduleTimeStamp;
        private int locationId;
        private long mailSendId;
        private int contactStatusId;
        private bool emailReminderNeeded;
        private bool textReminderNeeded;
        private string callSID;
        private bool reminderCallNeeded;
        private string callRecordingUrl;
        private int reassignNotifyTime;
        private int reassignNotifyTimeType;
        private string hL7Id;
        private int appointmentStatusId;
        private bool isReschedule;
        /// <summary>
        /// Three-state flags: null means no value was given, which is distinct from false.
        /// </summary>
        private bool? patientConfirmationEmail;
        private bool? patientConfirmationSMS;

        private static ActivityHistoryElement settings;
        #endregion

    
   
        #region Public Properties

        public long ActivityHistoryId
        { 
            get {return activityHistoryId;}
            set {activityHistoryId = value;}
        }

        public long LeadId
        { 
            get {return leadId;}
            set {leadId = value;}
        }

        public int RepId
        { 
            get {return repId;}
            set {repId = value;}
        }

        public DateTime? CallTime
        { 
            get {return callTime;}
            set {callTime = value;}
        }

        public int LeadSourceId
        { 
            get {return leadSourceId;}
            set {leadSourceId = value;}
        }

        public string LeadSourceName
        { 
            get {return leadSourceName;}
            set {leadSourceName = value;}
        }

        public string RepFirstName
        {
            get { return repFirstName; }
            set { repFirstName = value; }
        }

        public string RepLastName
        {
            get { return repLastName; }
            set { repLastName = value; }
        }

        public int TimeRange
        { 
            get {return timeRange;}
            set {timeRange = value;}
        }

        public int LeadStatus
        { 
            get {return leadStatus;}
            set {leadStatus = value;}
        }

        public string StaffComments
        { 
            get {return staffComments;}
            set {staffComments = value;}
        }

        public bool IsReminder
        { 
            get {return isReminder;}
            set {isReminder = value;}
        }

      

       
        public int ActivityTypeId
        { 
            get {return activityTypeId;}
            set {activityTypeId = value;}
        }

        public string ReminderSubject
        { 
            get {return reminderSubject;}
            set {reminderSubject = value;}
        }

        public int AssignTo
        { 
            get {return assignTo;}
            set {assignTo = value;}
        }

        public int ImageTypeId
        { 
            get {return imageTypeId;}
            set {imageTypeId = value;}
        }

        public bool IsSchedule
        { 
            get {return isSchedule;}
            set {isSchedule = value;}
        }

        public int DoctorId {
            get { return doctorId; }
            set { doctorId = value; }
        }
        public DateTime? ReminderTimeStamp
        { 
            get {return reminderTimeStamp;}
            set {reminderTimeStamp = value;}
        }

        public DateTime? ScheduleTimeStamp
        { 
            get {return scheduleTimeStamp;}
            set {scheduleTimeStamp = value;}
        }
        public int LocationId
        { 
            get {return locationId;}
            set {locationId = value;}
        }
		public long MailSendId
		{
			get {return mailSendId;}
			set {mailSendId = value;}
		}
		public int ContactStatusId
		{
		  get {return contactStatusId;}
		  set {contactStatusId = value;}
		}
		public bool EmailReminderNeeded
		{
		  get {return emailReminderNeeded;}
		  set {emailReminderNeeded = value;}
		}
		public bool TextReminderNeeded
		{
			get { return textReminderNeeded; }
			set { textReminderNeeded = value; }
		}
		public string CallSID
		{
			get { return callSID; }
			set { callSID = value; }
		}
		public bool ReminderCallNeeded
		{
		  get {return reminderCallNeeded;}
		  set {reminderCallNeeded = value;}
		}
		public string CallRecordingUrl
		{
		  get {return callRecordingUrl;}
		  set {callRecordingUrl = value;}
		}
		public int ReassignNotifyTime
		{
			get {return reassignNotifyTime;}
			set {reassignNotifyTime = value;}
		}
		public int ReassignNotifyTimeType
		{
			get {return reassignNotifyTimeType;}
			set {reassignNotifyTimeType = value;}
		}
		public string HL7Id
		{
			get {return hL7Id;}
			set {hL7Id = value;}
		}

		public int AppointmentStatusId
		{
			get { return appointmentStatusId; }
			set { appointmentStatusId = value; }
		}

		public bool IsReschedule
		{
			get { return isReschedule; }
			set { isReschedule = value; }
		}
        public bool? PatientConfirmationEmail
        {
            get { return patientConfirmationEmail; }
            set { patientConfirmationEmail = value; }
        }
        public bool? PatientConfirmationSMS
        {
            get { return patientConfirmationSMS; }
            set { patientConfirmationSMS = value; }
        }
        #endregion

    
        #region configuration
		/// <summary>
		/// Nothing is stored between calls; each get goes back to ConfigManager, so every use of
		/// Settings reflects what ConfigManager returns at that moment.
		/// </summary>
		public static ActivityHistoryElement  Settings
		{
			get	{
                    return ConfigManager.Settings.ActivityHistory;
				}
		}
		#endregion

     

		#region Helper Methods

		/// <summary>
		/// Does nothing when caching is disabled or data is null, so a null result is never stored
		/// and has to be fetched again next time. The expiry is absolute: with CacheDuration 60, an
		/// entry inserted at 10:00:00 local time expires at 10:01:00 no matter how often it is
		/// read, because TimeSpan.Zero gives no sliding extension.
		/// </summary>
		protected static void CacheData(string key, object data)
		{
			if (Settings.EnableCaching)
			{
				if (data != null)
					Cache.Insert(key, data, null,
								 DateTime.Now.AddSeconds(Settings.CacheDuration),
								 TimeSpan.Zero);
			}
		}

		#endregion
	}
}
