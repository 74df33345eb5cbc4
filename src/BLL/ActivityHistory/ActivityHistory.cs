/*
 * Business-layer entry points for activity history records: each static method forwards to
 * SiteProvider.ActivityHistory and, where the provider returns ActivityHistoryContainer objects,
 * maps them to ActivityHistory instances through GetActivityHistoryFromContainer. Writes go the
 * other way, taking or building a container and returning the provider's long result unchanged.
 * Some lookups return provider containers directly (RetrieveAppointmentForSingleDay,
 * EmailSentDetailsRetrieveById, RetrieveAppointmentsForOneDay, RetrieveAppointmentDetailsById), so
 * callers get different types depending on the method they pick. Apart from TotalCount and
 * MailSendSubject, each instance's values live in the fields inherited from ActivityHistoryBase.
 */
using System;
using System.Collections.Generic;

using PELVELIN.DAL;




namespace PELVELIN.BLL.ActivityHistory
{
	/// <summary>
	/// Instances carry one row's values, and the static members create, save and look up such rows;
	/// no constructor here sets PatientConfirmationEmail or PatientConfirmationSMS.
	/// </summary>
	public class ActivityHistory : ActivityHistoryBase
	{
		/// <summary>
		/// Filled only by the two longer constructors; the 31-argument constructor leaves it at 0.
		/// </summary>
		public long TotalCount { get ; set ; }
		/// <summary>
		/// Set only by the 35-argument constructor, so records built with the other constructors
		/// have null here.
		/// </summary>
		public string MailSendSubject { get; set; }

		public ActivityHistory() : base()
		{ }

		/// <summary>
		/// Assigns the core fields but not RepFirstName, RepLastName, TotalCount or
		/// MailSendSubject, which keep their defaults.
		/// </summary>
		public ActivityHistory(
            long activityHistoryId, long leadId, int repId,
            DateTime? callTime, int leadSourceId, string leadSourceName,
            int timeRange, int leadStatus, string staffComments,
            bool isReminder, int activityTypeId, string reminderSubject,
            int assignTo, int imageTypeId, bool isSchedule, int doctorId,
            DateTime? reminderTimeStamp, DateTime? scheduleTimeStamp, int locationId, long mailSendId, int contactStatusId, bool emailReminderNeeded, bool textReminderNeeded, string callSID, bool reminderCallNeeded, string callRecordingUrl, int reassignNotifyTime, int reassignNotifyTimeType, string hL7Id, int appointmentStatusId, bool isReschedule) : base()
		{
			this.ActivityHistoryId = activityHistoryId;
			this.LeadId = leadId;
			this.RepId = repId;
			this.CallTime = callTime;
			this.LeadSourceId = leadSourceId;
			this.LeadSourceName = leadSourceName;
			this.TimeRange = timeRange;
			this.LeadStatus = leadStatus;
			this.StaffComments = staffComments;
			this.IsReminder = isReminder;
			this.ActivityTypeId = activityTypeId;
			this.ReminderSubject = reminderSubject;
			this.AssignTo = assignTo;
			this.ImageTypeId = imageTypeId;
			this.IsSchedule = isSchedule;
			this.DoctorId = doctorId;
			this.ReminderTimeStamp = reminderTimeStamp;
			this.ScheduleTimeStamp = scheduleTimeStamp;
			this.
					LocationId = locationId;
			this.
					MailSendId = mailSendId;
			this.
					ContactStatusId = contactStatusId;
			this.EmailReminderNeeded = emailReminderNeeded;
			this.TextReminderNeeded = textReminderNeeded;
			this.CallSID = callSID;
			this.ReminderCallNeeded = reminderCallNeeded;
			this.CallRecordingUrl = callRecordingUrl;
			this.ReassignNotifyTime = reassignNotifyTime;
			this.ReassignNotifyTimeType = reassignNotifyTimeType;
			this.HL7Id = hL7Id;
			this.AppointmentStatusId = appointmentStatusId;
			this.
					IsReschedule = isReschedule;
		}
		/// <summary>
		/// Same assignments as the first form plus the rep names and TotalCount; MailSendSubject
		/// stays null.
		/// </summary>
		public ActivityHistory(
			long activityHistoryId, long leadId, int repId, string repFirstName,
			string repLastName, DateTime? callTime, int leadSourceId,
			string leadSourceName, int timeRange, int leadStatus,
			string staffComments, bool isReminder, int activityTypeId,
			string reminderSubject, int assignTo, int imageTypeId,
			bool isSchedule, int doctorId, DateTime? reminderTimeStamp,
			DateTime? scheduleTimeStamp, int locationId, long mailSendId, int contactStatusId, bool emailReminderNeeded, bool textReminderNeeded, string callSID, bool reminderCallNeeded, string callRecordingUrl, int reassignNotifyTime, int reassignNotifyTimeType, string hL7Id, int appointmentStatusId, bool isReschedule, long totalCount) : base()
		{
			this.ActivityHistoryId = activityHistoryId;
			this.LeadId = leadId;
			this.RepId = repId;
			this.RepFirstName = repFirstName;
			this.RepLastName = repLastName;
			this.CallTime = callTime;
			this.LeadSourceId = leadSourceId;
			this.LeadSourceName = leadSourceName;
			this.TimeRange = timeRange;
			this.LeadStatus = leadStatus;
			this.StaffComments = staffComments;
			this.IsReminder = isReminder;
			this.ActivityTypeId = activityTypeId;
			this.ReminderSubject = reminderSubject;
			this.AssignTo = assignTo;
			this.ImageTypeId = imageTypeId;
			this.IsSchedule = isSchedule;
			this.DoctorId = doctorId;
			this.ReminderTimeStamp = reminderTimeStamp;
			this.ScheduleTimeStamp = scheduleTimeStamp;
			this.
					LocationId = locationId;
			this.
					MailSendId = mailSendId;
			this.
					ContactStatusId = contactStatusId;
			this.EmailReminderNeeded = emailReminderNeeded;
			this.TextReminderNeeded = textReminderNeeded;
			this.CallSID = callSID;
			this.ReminderCallNeeded = reminderCallNeeded;
			this.CallRecordingUrl = callRecordingUrl;
			this.ReassignNotifyTime = reassignNotifyTime;
			this.ReassignNotifyTimeType = reassignNotifyTimeType;
			this.HL7Id = hL7Id;
			this.AppointmentStatusId = appointmentStatusId;
			this.IsReschedule = isReschedule;
			this.
							TotalCount = totalCount;
		}
		/// <summary>
		/// The full form used by GetActivityHistoryFromContainer; its argument order must match the
		/// container fields passed there, since many neighbouring parameters share a type and a
		/// swap would still compile.
		/// </summary>
		public ActivityHistory(
			long activityHistoryId, long leadId, int repId, string repFirstName,
			string repLastName, DateTime? callTime, int leadSourceId,
			string leadSourceName, int timeRange, int leadStatus,
			string staffComments,
			bool isReminder, int activityTypeId,
			string reminderSubject, int assignTo, int imageTypeId,
			bool isSchedule, int doctorId, DateTime? reminderTimeStamp,
			DateTime? scheduleTimeStamp, int locationId, long mailSendId, int contactStatusId, bool emailReminderNeeded, bool textReminderNeeded, string callSID, bool reminderCallNeeded, string callRecordingUrl, int reassignNotifyTime, int reassignNotifyTimeType, string hL7Id, int appointmentStatusId, bool isReschedule, long totalCount, string mailSendSubject) : base()
		{
			this.ActivityHistoryId = activityHistoryId;
			this.LeadId = leadId;
			this.RepId = repId;
			this.RepFirstName = repFirstName;
			this.RepLastName = repLastName;
			this.CallTime = callTime;
			this.LeadSourceId = leadSourceId;
			this.LeadSourceName = leadSourceName;
			this.TimeRange = timeRange;
			this.LeadStatus = leadStatus;
			this.StaffComments = staffComments;
			this.IsReminder = isReminder;
			this.ActivityTypeId = activityTypeId;
			this.ReminderSubject = reminderSubject;
			this.AssignTo = assignTo;
			this.ImageTypeId = imageTypeId;
			this.IsSchedule = isSchedule;
			this.DoctorId = doctorId;
			this.ReminderTimeStamp = reminderTimeStamp;
			this.ScheduleTimeStamp = scheduleTimeStamp;
			this.
					LocationId = locationId;
			this.
					MailSendId = mailSendId;
			this.
					ContactStatusId = contactStatusId;
			this.EmailReminderNeeded = emailReminderNeeded;
			this.TextReminderNeeded = textReminderNeeded;
			this.CallSID = callSID;
			this.ReminderCallNeeded = reminderCallNeeded;
			this.CallRecordingUrl = callRecordingUrl;
			this.ReassignNotifyTime = reassignNotifyTime;
			this.ReassignNotifyTimeType = reassignNotifyTimeType;
			this.HL7Id = hL7Id;
			this.AppointmentStatusId = appointmentStatusId;
			this.IsReschedule = isReschedule;
			this.
							TotalCount = totalCount;
			this.MailSendSubject = mailSendSubject;
		}

		#region save methods
		/// <summary>
		/// Insert and Update both hand the container to the same SaveActivityHistory call, so
		/// nothing in this class decides between inserting and updating; the returned long is
		/// passed through as is.
		/// </summary>
		public static long Insert( ActivityHistoryContainer container)
		{
			return SiteProvider.ActivityHistory.SaveActivityHistory( container);
		}

		/// <summary>
		/// Saves through SaveAppointment rather than SaveActivityHistory and passes back the
		/// provider's long unchanged.
		/// </summary>
		public static long AppointmentAddUpdate(ActivityHistoryContainer container)
		{
			return SiteProvider.ActivityHistory.SaveAppointment(container);
		}

		/// <summary>
		/// These appointment methods take both leadId and activityHistoryId and pass them straight
		/// through; no check is made here that the activity belongs to the lead.
		/// </summary>
		public static long AppointmentUpdateStatus(long leadId, long activityHistoryId, int newStatus)
		{
			return SiteProvider.ActivityHistory.AppointmentUpdateStatus(leadId, activityHistoryId, newStatus);
		}

		public static long AppointmentMarkAsNoShow(long leadId, long activityHistoryId)
		{
			return SiteProvider.ActivityHistory.AppointmentMarkAsNoShow(leadId, activityHistoryId);
		}

		public static bool AppointmentHasCanceledHistoryItem(long leadId, long activityHistoryId)
		{
			return SiteProvider.ActivityHistory.AppointmentHasCanceledHistoryItem(leadId, activityHistoryId);
		}

		public static long Update( ActivityHistoryContainer container)
		{
			return SiteProvider.ActivityHistory.SaveActivityHistory( container);
		}
		/// <summary>
		/// Differs from the four-argument overload by having no phoneId, calling InsertTwilioCall
		/// instead of CreateTwilioCall and returning a plain long.
		/// </summary>
		public static long InsertTwilioCall(long leadId, int leadSourceId, string callSid)
		{
			return SiteProvider.ActivityHistory.InsertTwilioCall(leadId,leadSourceId, callSid);
		}


		/// <summary>
		/// The provider's ResultsContainer goes through GetResultsFromContainer, so a null from
		/// CreateTwilioCall reaches the caller as null instead of throwing.
		/// </summary>
		public static Results InsertTwilioCall(long leadId, int leadSourceId, int phoneId, string callSid)
		{
			return GetResultsFromContainer(SiteProvider.ActivityHistory.CreateTwilioCall(leadId, leadSourceId, phoneId, callSid));
		}

		/// <summary>
		/// Builds a Set_Reminder container with IsReminder true and ImageTypeId 2, then saves it
		/// through the same path as Insert; TextReminderNeeded is not set, so only the email and
		/// call flags come from the arguments.
		/// </summary>
		public static long InsertReminder(long leadId, int repId, string reminderMessage, DateTime timestamp, bool emailReminder, bool callReminder)
		{
			ActivityHistoryContainer activityHistory= new ActivityHistoryContainer()
			{
				LeadId = leadId,
				RepId = repId,
				ReminderSubject = reminderMessage,
				ReminderTimeStamp = timestamp,
				ActivityTypeId = (int)ActivityHistoryTypes.Set_Reminder,
				ImageTypeId=2,
				IsReminder=true,
				EmailReminderNeeded=emailReminder,
				ReminderCallNeeded=callReminder
			};		
			return SiteProvider.ActivityHistory.SaveActivityHistory(activityHistory);
		}

		#endregion

		#region retrieve methods

		/// <summary>
		/// Filtered, paged query; all arguments, including index and size, go to the provider
		/// unchanged, and each returned container is mapped in order.
		/// </summary>
		public static List<ActivityHistory> Query(
			int accountId, long leadId, int repId, int activityType, string data1,
			int data2, DateTime startDate, DateTime endData,
			int index, int size)
		{
			return GetActivityHistoryCollectionFromContainerCollection(
				   SiteProvider.ActivityHistory.Query(accountId, leadId, repId,
									activityType, data1, data2, startDate,
									endData, index, size));
		}

		/// <summary>
		/// Returns raw containers for one lead, unlike RetrieveAppointmentsForSingleDay below,
		/// which takes an account and maps to ActivityHistory; the two names differ by one letter.
		/// </summary>
		public static List<ActivityHistoryContainer> RetrieveAppointmentForSingleDay(long leadId, DateTime date)
		{
			return SiteProvider.ActivityHistory.RetrieveAppointmentForSingleDay(leadId, date);
		}

		public static List<ActivityHistory> RetrieveAppointmentsForSingleDay(int accountId, DateTime date)
		{
			return GetActivityHistoryCollectionFromContainerCollection(SiteProvider.ActivityHistory.RetrieveAppointmentsForSingleDay(accountId, date));
		}

		/// <summary>
		/// If the provider returns null, the caller gets null, because
		/// GetActivityHistoryFromContainer maps a null container to null.
		/// </summary>
		public static ActivityHistory RetrieveById(long activityId)
		{
			return GetActivityHistoryFromContainer(
				SiteProvider.ActivityHistory.GetActivityHistoryById(activityId));
		}

		/// <summary>
		/// Lookup is scoped by account as well as hl7Id; null is handled as in RetrieveById.
		/// </summary>
		public static ActivityHistory RetrieveByHL7Id(int accountId, string hl7Id)
		{
			return GetActivityHistoryFromContainer(
				SiteProvider.ActivityHistory.GetActivityHistoryByHL7Id(accountId, hl7Id));

		}

		public static List<ActivityHistory> RetrieveAppointmentActivity(long leadId)
		{
			return GetActivityHistoryCollectionFromContainerCollection(
					SiteProvider.ActivityHistory.GetAppointmentActivityHistoryByLeadId(leadId));
		}

		/// <summary>
		/// index and size are forwarded as the paging values without adjustment.
		/// </summary>
		public static List<ActivityHistory> RetrieveActivityHistory(long leadId, int index, int size)
		{
			return GetActivityHistoryCollectionFromContainerCollection(
				SiteProvider.ActivityHistory.GetActivityHistoryByLeadId(leadId, index, size));
		}

		/// <summary>
		/// last is forwarded unchanged to GetRecentActivityHistoryByLeadId.
		/// </summary>
		public static List<ActivityHistory> RetrieveRecentActivityHistory(long leadId, int last)
		{
			return GetActivityHistoryCollectionFromContainerCollection(
				SiteProvider.ActivityHistory.GetRecentActivityHistoryByLeadId(leadId, last));
		}

		/// <summary>
		/// Forwards every mail field in the same order; from, to, cc and bcc are plain strings that
		/// are not parsed or checked here.
		/// </summary>
		public static long InsertOutgoingMailDetails(int accountId, long leadId, string subject, string body,
			string attachUrl, string from, string to, string cc, string bcc, int repId)
		{
			return SiteProvider.ActivityHistory.InsertOutgoingMailDetails(accountId, leadId, subject, body, attachUrl, from, to, cc, bcc,
										  repId);
		}

		public static EmailSentContainer EmailSentDetailsRetrieveById(long emailSentId)
		{
			return SiteProvider.ActivityHistory.EmailSentDetailsRetrieveById(emailSentId);
		}

		/// <summary>
		/// Returns AppointmentDescriptionContainer objects directly, with no mapping.
		/// </summary>
		public static List<AppointmentDescriptionContainer> RetrieveAppointmentsForOneDay(int accountId, DateTime day)
		{
			return SiteProvider.ActivityHistory.RetrieveAppointmentsForOneDay(accountId,  day);
		}

		#endregion

		#region IVR

		/// <summary>
		/// Returns nothing, so callers cannot tell from this method whether a row changed.
		/// </summary>
		public static void UpdateCommunicationDateTime(long CommunicationId, DateTime CommunicationTime)
		{
			SiteProvider.ActivityHistory.UpdateCommunicationDateTime(CommunicationId, CommunicationTime);
		}
		/// <summary>
		/// Identical to InsertReminder except that ActivityTypeId is Outbound_Call_Reminder; keep
		/// the two builders in step when either changes.
		/// </summary>
		public static long InsertOutboundCallReminder(long leadId, int repId, string reminderMessage, DateTime timestamp, bool emailReminder, bool callReminder)
		{
			ActivityHistoryContainer activityHistory = new ActivityHistoryContainer()
			{
				LeadId = leadId,
				RepId = repId,
				ReminderSubject = reminderMessage,
				ReminderTimeStamp = timestamp,
				ActivityTypeId = (int)ActivityHistoryTypes.Outbound_Call_Reminder,
				ImageTypeId = 2,
				IsReminder = true,
				EmailReminderNeeded = emailReminder,
				ReminderCallNeeded = callReminder
			};
			return SiteProvider.ActivityHistory.SaveActivityHistory(activityHistory);
		}

		#endregion

		/// <summary>
		/// Null in, null out; otherwise every container field is passed to the 35-argument
		/// constructor, and because PatientConfirmationEmail and PatientConfirmationSMS are not
		/// among those arguments, the result does not carry them.
		/// </summary>
		public static ActivityHistory GetActivityHistoryFromContainer(ActivityHistoryContainer container)
		{
			if (container == null)
				return null;
			return new ActivityHistory(
				container.ActivityHistoryId, container.LeadId, container.RepId,
				container.RepFirstName, container.RepLastName, container.CallTime,
				container.LeadSourceId, container.LeadSourceName,
				container.TimeRange, container.LeadStatus, container.StaffComments,
				container.IsReminder,  container.ActivityTypeId,
				container.ReminderSubject, container.AssignTo, container.ImageTypeId,
				container.IsSchedule, container.DoctorId,
				container.ReminderTimeStamp, container.ScheduleTimeStamp, container.LocationId,
				container.MailSendId, container.ContactStatusId, container.EmailReminderNeeded, container.TextReminderNeeded, container.CallSID, container.ReminderCallNeeded, container.CallRecordingUrl, container.ReassignNotifyTime, container.ReassignNotifyTimeType, container.HL7Id, container.AppointmentStatusId, container.IsReschedule, container.TotalCount, container.MailSendSubject);
		}

		/// <summary>
		/// Used by every list-returning lookup above to turn provider rows into ActivityHistory
		/// objects.
		/// </summary>
		public static List<ActivityHistory>
			GetActivityHistoryCollectionFromContainerCollection(List<ActivityHistoryContainer> recordSet)
		{
			var results = new List<ActivityHistory>();

			// A null recordSet throws at this foreach, and an empty one yields an empty list;
			// order is kept and null items become null entries, so [A, null, B] maps to [a, null,
			// b].
			foreach (var item in recordSet)
				results.Add(GetActivityHistoryFromContainer(item));

			return results;
		}

		/// <summary>
		/// Null-safe mapping from ResultsContainer to Results that copies the six fields in
		/// constructor order.
		/// </summary>
		public static Results GetResultsFromContainer(ResultsContainer container)
		{
			if (container == null)
				return null;
			return new Results(
				container.LeadId, container.LeadSourceId, container.ActivityId,
				container.AccountId, container.CallId, container.TimeStamp);
		}

		/// <summary>
		/// Returns the provider's AppointmentActivityHistoryContainer directly, without converting
		/// it to ActivityHistory.
		/// </summary>
		public static AppointmentActivityHistoryContainer RetrieveAppointmentDetailsById(long activityId)
		{
			return SiteProvider.ActivityHistory.RetrieveAppointmentDetailsById(activityId);
		}
    }
}
