using System;
using System.Collections.Generic;
using PELVELIN.DAL;


namespace PELVELIN.BLL.ActivityHistory
{
    /// <summary>
    /// Values are stored on activity history rows, so never renumber them. 16 is kept as
    /// Not_Used_16 to hold its place in the sequence.
    /// </summary>
    public enum ActivityHistoryTypes
    {
        Outbound_Call = 1,
        Inbound_Call = 2,
        Outbound_Email = 3,
        Inbound_Email = 4,
        Lead_Posted = 5,
        Schedule_Patient = 6,
        Set_Reminder = 7,
        Email_Sent = 8,
        Automated_Email = 9,
        Schedule_Mail = 10,
        Reschedule_Mail = 11,
        Group_Campaign_Mail = 12,
        Note = 13,
        Cancel_Appointment = 14,
        Convert_to_HL7 = 15,
        Not_Used_16 = 16,
        Reassign_Lead = 17,
        Appt_Rescheduled = 18,
        Appt_Completed = 19,
        Reminder_Text = 20,
        Text_Response = 21,
        Text_Confirm = 22,
        Text_Request_Resched = 23,
        Text_Request_Callback = 24,
        Text_Appt_Conf = 25,
        Email_Appt_Conf_Sent = 26,
        Email_Conf = 27,
        Email_Request_Resched = 28,
        Web_Form_Submission = 29,
        Positive_Feedback = 30,
        EMR_Merger = 31,
        Transfer_Lead_To_Parent = 32,
        Transfer_Lead_To_Child = 33,
        Review_Email = 34,
        ApptCancelEmail = 35,
        TextSent = 36,
        Automated_Text = 37,
        Voice_Confirmation = 38,
        TextReceived = 39,
        TextConsentSent = 40,
        TextConsentAccepted = 41,
        TextConsentRejected = 42,
        Pushed_To_EMR = 43,
        TentativelyScheduled = 44,
        AttemptedToSchedule = 45,
        LeadExistsInEMR = 46,
        Review_Text = 47,
		Outbound_Call_Reminder = 48,
        Lead_Source_Change = 49,
        Email_Preferences_Change = 50,
        Text_Preferences_Change = 51
    }

    /// <summary>
    /// Overall derived appointment status
    /// </summary>
    public enum AppointmentStatus
    {
        /// <summary>
        /// Derived overall status of an appointment. Its numbering differs from
        /// HL7AppointmentStatuses (for example Canceled is 1 here but Cancelled is 3 there), so
        /// convert between the two by name, never by casting.
        /// </summary>
        Active = 0,
        Canceled = 1,
        Rescheduled = 2,
        Completed = 3,
        Invoiced = 4,
        Booked = 5,
        Undetermined = 6,
        Started = 7,
        NoShow = 8
    }

    /// <summary>
    /// HL7 Appointment Status Values
    /// (Specific to an appointment activity)
    /// </summary>
    public enum HL7AppointmentStatuses
    {
        /// <summary>
        /// Status of one appointment activity as received over HL7; Confirmed (8) has no
        /// counterpart in AppointmentStatus.
        /// </summary>
        Created = 0,
        Started = 1,
        Completed = 2,
        Cancelled = 3,
        Invoiced = 4,
        Booked = 5,
        Undetermined = 6,
        NoShow = 7, 
        Confirmed = 8
    }

    /// <summary>
    /// Cancellation Status for an appointment
    /// </summary>
    public enum AppointmentCancelStatus
    {
        /// <summary>
        /// NoShow is 2 here, unlike AppointmentStatus and HL7AppointmentStatuses, so map
        /// explicitly.
        /// </summary>
        NotDetected = 0,
        Canceled = 1,
        NoShow = 2
    }

    /// <summary>
    /// A Type of Appointment
    /// </summary>
    public enum AppointmentTypes
    {
        /// <summary>
        /// Unknown (0) is the default value for an unset type.
        /// </summary>
        Unknown = 0,
        Surgery = 1,
        Consult = 2,
        OfficeVisit = 3,
        FollowUp = 4,
        PreOp = 5,
        PostOp = 6,
        NonPatient = 7,
        MinorProcedure = 8
    }

    /// <summary>
    /// Data-access contract for the lead activity log, which also holds appointments, reminders,
    /// sent emails and calls.
    /// </summary>
    public interface IActivityHistoryDal
    {
        /// <summary>
        /// Adds a new ActivityHistory (log or history item) into the database
        /// </summary>
        /// <param name="container"></param>
        /// <returns>The ID of the new Activity History record</returns>
        long Insert(ActivityHistoryContainer container);

        /// <summary>
        /// Adds a new ActivityHistory (log or history item) into the database
        /// </summary>
        /// <param name="container"></param>
        /// <returns>The ID of the new Activity History record</returns>
        long AppointmentAddUpdate(ActivityHistoryContainer container);

        /// <summary>
        /// Update an appointment status
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="activityHistoryId"></param>
        /// <param name="newStatus"></param>
        /// <returns></returns>
        long AppointmentUpdateStatus(long leadId, long activityHistoryId, int newStatus);
        
        /// <summary>
        /// Update an appointment status to No Show
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="activityHistoryId"></param>
        /// <returns></returns>
        long AppointmentMarkAsNoShow(long leadId, long activityHistoryId);

        /// <summary>
        /// Check to see if an appointment has been canceled
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="activityHistoryId"></param>
        /// <returns></returns>
        bool AppointmentHasCanceledHistoryItem(long leadId, long activityHistoryId);

        /// <summary>
        /// Updates the details of an existing ActivityHistory (log or history item)
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        long Update(ActivityHistoryContainer container);

        /// <summary>
        /// Insert a new history item for a twilio call
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="leadSourceId"></param>
        /// <param name="callSid"></param>
        long InsertTwilioCall(long leadId, int leadSourceId, string callSid);

        /// <summary>
        /// Retrieve an item in the activity history by the HL7 ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="hl7Id"></param>
        /// <returns></returns>
        ActivityHistory RetrieveByHL7Id(int accountId, string hl7Id);

        /// <summary>
        /// Retrieventan item in the activity history by its unique ID
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        ActivityHistory RetrieveById(long activityId);

        /// <summary>
        /// Retrieves a list of all activity history
        /// </summary>
        /// <param name="leadId"></param>
        /// <returns></returns>
        List<ActivityHistory> RetrieveActivityHistory(long leadId);

        /// <summary>
        /// Retrieves a specific number of activity history
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="index"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        List<ActivityHistory> RetrieveActivityHistory(long leadId, int index, int size);

        /// <summary>
        /// Returns at most size of the latest history items for the lead.
        /// </summary>
        List<ActivityHistory> RetrieveRecentActivityHistory(long leadId, int size);

        /// <summary>
        /// Insert a TwilioCall associated with the specific Lead and PhoneNumber
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="leadSourceId"></param>
        /// <param name="phoneId"></param>
        /// <param name="callSid"></param>
        /// <returns></returns>
        Results InsertTwilioCall(long leadId, int leadSourceId, int phoneId, string callSid);

        /// <summary>
        /// Insert a reminder with a timestamp into the database
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="repId"></param>
        /// <param name="reminderMessage"></param>
        /// <param name="timestamp"></param>
        /// <param name="emailReminder"></param>
        /// <param name="callReminder"></param>
        /// <returns></returns>
        long InsertReminder(long leadId, int repId, string reminderMessage, DateTime timestamp, bool emailReminder, bool callReminder);

        /// <summary>
        /// Insert an new email associated with a specific lead and account
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadId"></param>
        /// <param name="subject"></param>
        /// <param name="body"></param>
        /// <param name="attachUrl"></param>
        /// <param name="to"></param>
        /// <param name="cc"></param>
        /// <param name="bcc"></param>
        /// <param name="repId"></param>
        /// <returns></returns>
        long InsertOutgoingMailDetails(int accountId, long leadId, string subject, string body, string attachUrl, string from, string to, string cc, string bcc, int repId);

        /// <summary>
        /// Retrieve a list of Activity Histories based on passed in parameters.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="leadId"></param>
        /// <param name="repId"></param>
        /// <param name="activityType"></param>
        /// <param name="data1"></param>
        /// <param name="data2"></param>
        /// <param name="startDate"></param>
        /// <param name="endData"></param>
        /// <param name="index"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        List<ActivityHistory> Query(int accountId, long leadId, int repId, int activityType, string data1, int data2, DateTime startDate, DateTime endData, int index, int size);

        /// <summary>
        /// Get Appointment for a day
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        ActivityHistoryContainer RetrieveAppointmentForSingleDay(long leadId, DateTime date);

        /// <summary>
        /// Get list of appointments for a single day
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        List<ActivityHistory> RetrieveAppointmentsForSingleDay(int accountId, DateTime date);

        /// <summary>
        /// Get an Email Sent item by its ID
        /// </summary>
        /// <param name="emailSentId"></param>
        /// <returns></returns>
        EmailSentContainer EmailSentDetailsRetrieveById(long emailSentId);

        /// <summary>
        /// Get list of appointments for a single day. This duplicates functionality found in the RetrieveAppointmentsForSingleDay method above
        /// but will be used to replace the above method in the future.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        List<AppointmentDescriptionContainer> RetrieveAppointmentsForOneDay(int accountId, DateTime day);

        /// <summary>
        /// Insert a reminder with a timestamp into the database
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="repId"></param>
        /// <param name="reminderMessage"></param>
        /// <param name="timestamp"></param>
        /// <param name="emailReminder"></param>
        /// <param name="callReminder"></param>
        /// <returns></returns>
        long InsertOutboundCallReminder(long leadId, int repId, string reminderMessage, DateTime timestamp, bool emailReminder, bool callReminder);

        /// <summary>
        /// Get Appointment Details
        /// </summary>
        /// <param name="activityId"></param> Activity History Id
        /// <returns></returns>
        AppointmentActivityHistoryContainer RetrieveAppointmentDetailsById(long activityId);

        /// <summary>
        /// Sets the time recorded for the communication with the given id.
        /// </summary>
        void UpdateCommunicationDateTime(long CommunicationId, DateTime CommunicationTime);
    }
}
