/*
 * Holds one lead activity record in mutable properties, each backed by a private field, covering
 * who handled it, call time, reminder, schedule, mail, call and appointment details. The
 * provider's GetActivityHistoryContainerFromDataReader builds one per reader row through the
 * constructor that also takes totalCount and mailSendSubject, and SaveActivityHistory and
 * SaveAppointment take a filled instance. The three value constructors assign overlapping sets of
 * the same properties, so any field a chosen constructor lacks keeps its type default. No property
 * validates or derives anything; every getter returns the last value set.
 */
using System;
using System.Web;

namespace PELVELIN.DAL
{
	public class ActivityHistoryContainer
	{
		/// <summary>
		/// Leaves every numeric field at 0, every bool at false, and every string and nullable
		/// field at null, for callers that fill properties one by one.
		/// </summary>
		public ActivityHistoryContainer() { }
		/// <summary>
		/// Sets the activity, reminder, schedule and call fields but not RepFirstName, RepLastName,
		/// TotalCount or MailSendSubject, which stay null or 0; the two patient confirmation flags
		/// stay null here as in every constructor.
		/// </summary>
		public ActivityHistoryContainer
			(
				  long activityHistoryId
				, long leadId
				, int repId
				, DateTime? callTime
				, int leadSourceId
				, string leadSourceName
				, int timeRange
				, int leadStatus
				, string staffComments
				, bool isReminder
				, int activityTypeId
				, string reminderSubject
				, int assignTo
				, int imageTypeId
				, bool isSchedule
				, int doctorId
				, DateTime? reminderTimeStamp
				, DateTime? scheduleTimeStamp
				, int locationId
				, int mailSendId
				, int contactStatusId
				, bool emailReminderNeeded
				, bool textReminderNeeded
				, string callSID
				, bool reminderCallNeeded
				, string callRecordingUrl
				, int reassignNotifyTime
				, int reassignNotifyTimeType
				, string hL7Id
				, int appointmentStatusId
				, bool isReschedule
			)
		{
			ActivityHistoryId        = activityHistoryId;
			LeadId                   = leadId;
			RepId                    = repId;
			CallTime                 = callTime;
			LeadSourceId             = leadSourceId;
			LeadSourceName           = leadSourceName;
			TimeRange                = timeRange;
			LeadStatus               = leadStatus;
			StaffComments            = staffComments;
			IsReminder               = isReminder;
			ActivityTypeId           = activityTypeId;
			ReminderSubject          = reminderSubject;
			AssignTo                 = assignTo;
			ImageTypeId              = imageTypeId;
			IsSchedule               = isSchedule;
			DoctorId                 = doctorId;
			ReminderTimeStamp        = reminderTimeStamp;
			ScheduleTimeStamp        = scheduleTimeStamp;
			LocationId               = locationId;
			// The int mailSendId widens implicitly to the long MailSendId, so a value past the int
			// range can only be set through the property.
			MailSendId               = mailSendId;
			ContactStatusId          = contactStatusId;
			EmailReminderNeeded      = emailReminderNeeded;
			TextReminderNeeded       = textReminderNeeded;
			CallSID                  = callSID;
			ReminderCallNeeded       = reminderCallNeeded;
			CallRecordingUrl         = callRecordingUrl;
			ReassignNotifyTime       = reassignNotifyTime;
			ReassignNotifyTimeType   = reassignNotifyTimeType;
			HL7Id                    = hL7Id;
			AppointmentStatusId      = appointmentStatusId;
			IsReschedule             = isReschedule;
		}

		/// <summary>
		/// Adds the rep's first and last names after repId and totalCount at the end of the first
		/// constructor's arguments; MailSendSubject stays null.
		/// </summary>
		public ActivityHistoryContainer
			(
				  long activityHistoryId
				, long leadId
				, int repId
				, string repFirstName
				, string repLastName
				, DateTime? callTime
				, int leadSourceId
				, string leadSourceName
				, int timeRange
				, int leadStatus
				, string staffComments
				, bool isReminder
				, int activityTypeId
				, string reminderSubject
				, int assignTo
				, int imageTypeId
				, bool isSchedule
				, int doctorId
				, DateTime? reminderTimeStamp
				, DateTime? scheduleTimeStamp
				, int locationId
				, int mailSendId
				, int contactStatusId
				, bool emailReminderNeeded
				, bool textReminderNeeded
				, string callSID
				, bool reminderCallNeeded
				, string callRecordingUrl
				, int reassignNotifyTime
				, int reassignNotifyTimeType
				, string hL7Id
				, int appointmentStatusId
				, bool isReschedule
				, long totalCount
			)
		{
			ActivityHistoryId = activityHistoryId;
			LeadId = leadId;
			RepId = repId;
			CallTime = callTime;
			LeadSourceId = leadSourceId;
			LeadSourceName = leadSourceName;
			RepFirstName = repFirstName;
			RepLastName = repLastName;
			TimeRange = timeRange;
			LeadStatus = leadStatus;
			StaffComments = staffComments;
			IsReminder = isReminder;
			ActivityTypeId = activityTypeId;
			ReminderSubject = reminderSubject;
			AssignTo = assignTo;
			ImageTypeId = imageTypeId;
			IsSchedule = isSchedule;
			DoctorId = doctorId;
			ReminderTimeStamp = reminderTimeStamp;
			ScheduleTimeStamp = scheduleTimeStamp;
			LocationId = locationId;
			MailSendId = mailSendId;
			ContactStatusId = contactStatusId;
			EmailReminderNeeded = emailReminderNeeded;
			TextReminderNeeded = textReminderNeeded;
			CallSID = callSID;
			ReminderCallNeeded = reminderCallNeeded;
			CallRecordingUrl = callRecordingUrl;
			ReassignNotifyTime = reassignNotifyTime;
			ReassignNotifyTimeType = reassignNotifyTimeType;
			HL7Id = hL7Id;
			AppointmentStatusId = appointmentStatusId;
			IsReschedule = isReschedule;
			TotalCount = totalCount;
		}

		/// <summary>
		/// Takes the previous constructor's arguments plus mailSendSubject last; the provider's
		/// reader mapping calls this one, so its positional column list must match this order, and
		/// it still compiles if two arguments of the same type are swapped.
		/// </summary>
		public ActivityHistoryContainer
		(
				  long activityHistoryId
				, long leadId
				, int repId
				, string repFirstName
				, string repLastName
				, DateTime? callTime
				, int leadSourceId
				, string leadSourceName
				, int timeRange
				, int leadStatus
				, string staffComments
				, bool isReminder
				, int activityTypeId
				, string reminderSubject
				, int assignTo
				, int imageTypeId
				, bool isSchedule
				, int doctorId
				, DateTime? reminderTimeStamp
				, DateTime? scheduleTimeStamp
				, int locationId
				, int mailSendId
				, int contactStatusId
				, bool emailReminderNeeded
				, bool textReminderNeeded
				, string callSID
				, bool reminderCallNeeded
				, string callRecordingUrl
				, int reassignNotifyTime
				, int reassignNotifyTimeType
				, string hL7Id
				, int appointmentStatusId
				, bool isReschedule
				, long totalCount
				, string mailSendSubject
			)
		{
			ActivityHistoryId = activityHistoryId;
			LeadId = leadId;
			RepId = repId;
			CallTime = callTime;
			LeadSourceId = leadSourceId;
			LeadSourceName = leadSourceName;
			RepFirstName = repFirstName;
			RepLastName = repLastName;
			TimeRange = timeRange;
			LeadStatus = leadStatus;
			StaffComments = staffComments;
			IsReminder = isReminder;
			ActivityTypeId = activityTypeId;
			ReminderSubject = reminderSubject;
			AssignTo = assignTo;
			ImageTypeId = imageTypeId;
			IsSchedule = isSchedule;
			DoctorId = doctorId;
			ReminderTimeStamp = reminderTimeStamp;
			ScheduleTimeStamp = scheduleTimeStamp;
			LocationId = locationId;
			MailSendId = mailSendId;
			ContactStatusId = contactStatusId;
			EmailReminderNeeded = emailReminderNeeded;
			TextReminderNeeded = textReminderNeeded;
			CallSID = callSID;
			ReminderCallNeeded = reminderCallNeeded;
			CallRecordingUrl = callRecordingUrl;
			ReassignNotifyTime = reassignNotifyTime;
			ReassignNotifyTimeType = reassignNotifyTimeType;
			HL7Id = hL7Id;
			AppointmentStatusId = appointmentStatusId;
			IsReschedule = isReschedule;
			TotalCount = totalCount;
			MailSendSubject = mailSendSubject;
		}

		private long activityHistoryId;
		public long ActivityHistoryId
		{
			get { return activityHistoryId; }
			set { activityHistoryId = value; }
		}

		private long leadId;
		public long LeadId
		{
			get { return leadId; }
			set { leadId = value; }
		}

		private int repId;
		public int RepId
		{
			get { return repId; }
			set { repId = value; }
		}

		/// <summary>
		/// Nullable because the reader mapping reads dtCalled with GetNullableDateTime, so a loaded
		/// row can carry no call time; check HasValue before using it.
		/// </summary>
		private DateTime? callTime;
		public DateTime? CallTime
		{
			get { return callTime; }
			set { callTime = value; }
		}

		private int leadSourceId;
		public int LeadSourceId
		{
			get { return leadSourceId; }
			set { leadSourceId = value; }
		}

		/// <summary>
		/// Filled from the strSourceName column by the reader mapping, alongside the
		/// intLeadSourceId id.
		/// </summary>
		private string leadSourceName;
		public string LeadSourceName
		{
			get { return leadSourceName; }
			set { leadSourceName = value; }
		}

		/// <summary>
		/// Only the two wider constructors set the rep's names; with the first or the parameterless
		/// one they stay null until assigned.
		/// </summary>
		private string repFirstName;
		public string RepFirstName
		{
			get { return repFirstName; }
			set { repFirstName = value; }
		}

		private string repLastName;
		public string RepLastName
		{
			get { return repLastName; }
			set { repLastName = value; }
		}

		private int timeRange;
		public int TimeRange
		{
			get { return timeRange; }
			set { timeRange = value; }
		}

		/// <summary>
		/// Loaded from the intCurrentLeadStatus column by the reader mapping.
		/// </summary>
		private int leadStatus;
		public int LeadStatus
		{
			get { return leadStatus; }
			set { leadStatus = value; }
		}

		private string staffComments;
		public string StaffComments
		{
			get { return staffComments; }
			set { staffComments = value; }
		}

		private bool isReminder;
		public bool IsReminder
		{
			get { return isReminder; }
			set { isReminder = value; }
		}

		private int activityTypeId;
		public int ActivityTypeId
		{
			get { return activityTypeId; }
			set { activityTypeId = value; }
		}

		private string reminderSubject;
		public string ReminderSubject
		{
			get { return reminderSubject; }
			set { reminderSubject = value; }
		}

		private int assignTo;
		public int AssignTo
		{
			get { return assignTo; }
			set { assignTo = value; }
		}

		private int imageTypeId;
		public int ImageTypeId
		{
			get { return imageTypeId; }
			set { imageTypeId = value; }
		}

		private bool isSchedule;
		public bool IsSchedule
		{
			get { return isSchedule; }
			set { isSchedule = value; }
		}

		/// <summary>
		/// Loaded from the intSchedulePhyician column, as LocationId is from intScheduleLocation.
		/// </summary>
		private int doctorId;
		public int DoctorId
		{
			get { return doctorId; }
			set { doctorId = value; }
		}

		/// <summary>
		/// Both the reminder and the schedule timestamp are nullable and read with
		/// GetNullableDateTime from dtReminder and dtScheduleDateTime, so a loaded row can carry
		/// null for either.
		/// </summary>
		private DateTime? reminderTimeStamp;
		public DateTime? ReminderTimeStamp
		{
			get { return reminderTimeStamp; }
			set { reminderTimeStamp = value; }
		}

		private DateTime? scheduleTimeStamp;
		public DateTime? ScheduleTimeStamp
		{
			get { return scheduleTimeStamp; }
			set { scheduleTimeStamp = value; }
		}

		private int locationId;
		public int LocationId
		{
			get { return locationId; }
			set { locationId = value; }
		}

		private long mailSendId;
		public long MailSendId
		{
			get { return mailSendId; }
			set { mailSendId = value; }
		}

		private int contactStatusId;
		public int ContactStatusId
		{
			get { return contactStatusId; }
			set { contactStatusId = value; }
		}

		/// <summary>
		/// The reader mapping passes false for this flag, TextReminderNeeded and ReminderCallNeeded
		/// without reading any column, so on a loaded container they are true only if code sets
		/// them afterwards.
		/// </summary>
		private bool emailReminderNeeded;
		public bool EmailReminderNeeded
		{
			get { return emailReminderNeeded; }
			set { emailReminderNeeded = value; }
		}

		private bool textReminderNeeded;
		public bool TextReminderNeeded
		{
			get { return textReminderNeeded; }
			set { textReminderNeeded = value; }
		}

		/// <summary>
		/// Read from the CallSID column; the provider's Twilio methods take the same identifier as
		/// callSid.
		/// </summary>
		private string callSID;
		public string CallSID
		{
			get { return callSID; }
			set { callSID = value; }
		}

		private bool reminderCallNeeded;
		public bool ReminderCallNeeded
		{
			get { return reminderCallNeeded; }
			set { reminderCallNeeded = value; }
		}

		/// <summary>
		/// The reader mapping sets this to string.Empty rather than reading a column, so a loaded
		/// row never has a null URL here.
		/// </summary>
		private string callRecordingUrl;
		public string CallRecordingUrl
		{
			get { return callRecordingUrl; }
			set { callRecordingUrl = value; }
		}

		/// <summary>
		/// ReassignNotifyTime is read from its column, but the reader mapping passes 0 for
		/// ReassignNotifyTimeType, so a loaded pair always has type 0.
		/// </summary>
		private int reassignNotifyTime;
		public int ReassignNotifyTime
		{
			get { return reassignNotifyTime; }
			set { reassignNotifyTime = value; }
		}

		private int reassignNotifyTimeType;
		public int ReassignNotifyTimeType
		{
			get { return reassignNotifyTimeType; }
			set { reassignNotifyTimeType = value; }
		}

		/// <summary>
		/// Read from the HL7Id column; the provider's GetActivityHistoryByHL7Id looks a row up by
		/// account and this string.
		/// </summary>
		private string hL7Id;
		public string HL7Id
		{
			get { return hL7Id; }
			set { hL7Id = value; }
		}

		private int appointmentStatusId;
		public int AppointmentStatusId
		{
			get { return appointmentStatusId; }
			set { appointmentStatusId = value; }
		}

		/// <summary>
		/// The reader mapping passes false here as well, so IsReschedule is not carried from the
		/// database on load.
		/// </summary>
		private bool isReschedule;
		public bool IsReschedule
		{
			get { return isReschedule; }
			set { isReschedule = value; }
		}

		/// <summary>
		/// Neither patient confirmation flag is set by any constructor or by the reader mapping, so
		/// both stay null until a caller assigns them; null, true and false are three separate
		/// states.
		/// </summary>
		private bool? patientConfirmationEmail;
		public bool? PatientConfirmationEmail
		{
			get { return patientConfirmationEmail; }
			set { patientConfirmationEmail = value; }
		}

		private bool? patientConfirmationSMS;
		public bool? PatientConfirmationSMS
		{
			get { return patientConfirmationSMS; }
			set { patientConfirmationSMS = value; }
		}

		/// <summary>
		/// Read from the TotalRecord column on each row by the reader mapping, and 0 when the first
		/// constructor is used.
		/// </summary>
		private long totalCount;
		public long TotalCount
		{
			get { return totalCount; }
			set { totalCount = value; }
		}

		/// <summary>
		/// Only the widest constructor sets this, from the MailSendSubject column in the reader
		/// mapping.
		/// </summary>
		private string mailSendSubject;
		public string MailSendSubject
		{
			get { return mailSendSubject; }
			set { mailSendSubject = value; }
		}
	}
}
