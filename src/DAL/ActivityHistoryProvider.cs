using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;


namespace PELVELIN.DAL
{
    /// <summary>
    /// An abstract class for manipulating activity history objects.
    /// </summary>
    public abstract class ActivityHistoryProvider : DataAdapter
    {
        /// <summary>
        /// Retrieves the provider from the configuration manager class and instantiates it if required.
        /// </summary>
        public static ActivityHistoryProvider Instance
        {
            // The instance is built lazily from the configured type name; two threads arriving
            // together can each create one, and the last assignment wins.
            get
            {
                if (instance == null)
                {
                    // Type.GetType returns null for a name it cannot resolve, and CreateInstance
                    // then throws, so the configured name must be fully qualified enough to load.
                    instance = (ActivityHistoryProvider) Activator.CreateInstance(Type.GetType(ConfigManager.Settings.ActivityHistory.ProviderType));
                    
                    return instance;
                }

                return instance;
            }
        }

        /// <summary>
        /// Every subclass takes its connection and cache settings from the ActivityHistory section
        /// of the config, not from its own arguments.
        /// </summary>
        public ActivityHistoryProvider()
        {
            ConnectionString = ConfigManager.Settings.ActivityHistory.ConnectionString;
            EnableCaching    = ConfigManager.Settings.ActivityHistory.EnableCaching;
            CacheDuration    = ConfigManager.Settings.ActivityHistory.CacheDuration;
        }

        #region abstract methods

        /// <summary>
        /// Saves an activity to the database. Returns the primary key of the saved row.
        /// </summary>
        public abstract long SaveActivityHistory(ActivityHistoryContainer container);

        /// <summary>
        /// Updates the current status of an appointment and sets the log if the state changes to cancel.
        /// </summary>
        public abstract long AppointmentUpdateStatus(long leadId, long activityHistoryId, int newStatus);

        /// <summary>
        /// Marks an appointment as a no-show.
        /// </summary>
        public abstract long AppointmentMarkAsNoShow(long leadId, long activityHistoryId);

        /// <summary>
        /// log if has canceled status
        /// </summary>
        public abstract bool AppointmentHasCanceledHistoryItem(long leadId, long activityHistoryId);

        /// <summary>
        /// Saves an activity to the database. Returns the primary key of the saved row.
        /// </summary>
        public abstract long SaveAppointment(ActivityHistoryContainer container);

        /// <summary>
        /// Inserts twilio call to database.
        /// </summary>
        public abstract long InsertTwilioCall(long leadId, int leadSourceId, string callSid);

        /// <summary>
        /// Handles new incoming and outgoind Twilio calls
        /// </summary>
        public abstract ResultsContainer CreateTwilioCall(long leadId, int leadSourceId, string callSid);

        /// <summary>
        /// Handles new incoming and outgoind Twilio calls
        /// </summary>
        public abstract ResultsContainer CreateTwilioCall(long leadId, int leadSourceId, int phoneId, string callSid);

        /// <summary>
        /// Get all appoinments in activityhistory
        /// </summary>
        public abstract List<ActivityHistoryContainer> GetAppointmentActivityHistoryByLeadId(long leadId);

        /// <summary>
        /// Get all activity Histories
        /// </summary>
        public abstract List<ActivityHistoryContainer> GetActivityHistoryByLeadId(long leadId, int index, int size);

        /// <summary>
        /// Get most recently added activities (in order to get which reminders are the latest)
        /// </summary>        
        public abstract List<ActivityHistoryContainer> GetRecentActivityHistoryByLeadId(long leadId, int last);

        /// <summary>
        /// Get all activity Histories
        /// </summary>
        public abstract List<ActivityHistoryContainer> Query(int accountId, long leadId, int repId, int activityType, string data1, int data2, DateTime startDate, DateTime endData, int index, int size);

        /// <summary>
        /// Gets an activity history item using the HL7 guid.
        /// </summary>
        public abstract ActivityHistoryContainer GetActivityHistoryByHL7Id(int accountId, string hl7Id);

        /// <summary>
        /// Gets the activity by primary key
        /// </summary>
        public abstract ActivityHistoryContainer GetActivityHistoryById(long activityId);

        /// <summary>
        /// Logs outgoing email to database for auditing purposes.
        /// </summary>
        public abstract long InsertOutgoingMailDetails(int accountId, long leadId, string subject, string body,
            string attachUrl, string from, string to, string cc, string bcc, int repId);

        /// <summary>
        /// Gets the appointment for a specific date
        /// </summary>
        public abstract List<ActivityHistoryContainer> RetrieveAppointmentForSingleDay(long leadId, DateTime date);

        /// <summary>
        /// Gets appointments for a date
        /// </summary>        
        public abstract List<ActivityHistoryContainer> RetrieveAppointmentsForSingleDay(int accountId, DateTime date);

        /// <summary>
        /// Retrieves the outgoing email details by id.
        /// </summary>
        public abstract EmailSentContainer EmailSentDetailsRetrieveById(long emailSentId);

        /// <summary>
        /// Retrieves the summary information for scheduled appointments for one day by providing the
        /// date of the appointment.
        /// </summary>
        /// <param name="day">Date of appointment</param>        
        /// <returns>A list of container containing appointment info</returns>
        public abstract List<AppointmentDescriptionContainer> RetrieveAppointmentsForOneDay(int accountId, DateTime day);

        /// <summary>
        /// Update communication datetime
        /// </summary>        
        public abstract void UpdateCommunicationDateTime(long CommunicationId, DateTime CommunicationTime);

        /// <summary>
        /// get appointment with status
        /// </summary>        
        public abstract AppointmentActivityHistoryContainer RetrieveAppointmentDetailsById(long activityId);
        #endregion

        #region private methods

        /// <summary>
        /// Creates a single activity history container from a reader object.
        /// </summary>
        protected virtual ActivityHistoryContainer GetActivityHistoryContainerFromDataReader(IDataReader reader)
        {
            // The reader does not supply the two reminder flags, the call flag, the recording URL,
            // the reassign time type or the reschedule flag, so these always come back false,
            // empty or zero whatever was saved.
            return new ActivityHistoryContainer(
                GetLong(reader, "intLeadActivityID"),
                GetLong(reader, "intLeadID"),
                GetInteger(reader, "intRepID"),
                GetString(reader, "strRepFirstName"),
                GetString(reader, "strRepLastName"),
                GetNullableDateTime(reader, "dtCalled"),
                GetInteger(reader, "intLeadSourceId"),
                GetString(reader, "strSourceName"),
                GetInteger(reader, "intTimeRange"),
                GetInteger(reader, "intCurrentLeadStatus"),
                GetString(reader, "strStaffComments"),
                GetBoolean(reader, "boolReminder"),
                GetInteger(reader, "intActivityType"),
                GetString(reader, "strReminderSubject"),
                GetInteger(reader, "intAssignTo"),
                GetInteger(reader, "intImageType"),
                GetBoolean(reader, "boolSchedule"),
                GetInteger(reader, "intSchedulePhyician"),
                GetNullableDateTime(reader, "dtReminder"),
                GetNullableDateTime(reader, "dtScheduleDateTime"),
                GetInteger(reader, "intScheduleLocation"),
                GetInteger(reader, "intMailSendId"),
                GetInteger(reader, "intContactStatus"),
                false,
                false,
                GetString(reader, "CallSID"),
                false,
			    string.Empty,
                GetInteger(reader, "ReassignNotifyTime"),
                0,
                GetString(reader, "HL7Id"),
                GetInteger(reader, "intAppointmentStatus"),
                false,
				GetLong(reader, "TotalRecord"),
                GetString(reader, "MailSendSubject")
                );
        }

        /// <summary>
        /// dtCalled and dtScheduleDateTime are read as non-nullable here, unlike the activity
        /// history mapper, so this mapping expects both columns to hold a value.
        /// </summary>
        protected virtual AppointmentActivityHistoryContainer GetAppointmentDetailsContainerFromDataReader(IDataReader reader)
        {
            return new AppointmentActivityHistoryContainer(
                GetLong(reader, "intLeadActivityID"),
                GetLong(reader, "intLeadID"),
                GetInteger(reader, "intRepID"),
                GetString(reader, "RepName"),
                GetDateTime(reader, "dtCalled"),
                GetDateTime(reader, "dtScheduleDateTime"),
                GetInteger(reader, "intSchedulePhyician"),
                GetString(reader, "DoctorName"),
                GetInteger(reader, "intScheduleLocation"),
                GetString(reader, "strLocationName"),
                GetInteger(reader, "ApptType"),
                GetString(reader, "ApptTypeName"),
                GetInteger(reader, "ProcedureId"),
                GetString(reader, "strProcedureName"),
                GetInteger(reader, "intCurrentLeadStatus"),
                GetInteger(reader, "intAppointmentStatus"),
                GetBoolean(reader, "NeedSchTextReminder"),
                GetString(reader, "SchTextMobile")
            );
        }

        /// <summary>
        /// Creates a collection of activity history containers from a reader object.
        /// </summary>
        protected virtual List<ActivityHistoryContainer> GetActivityHistoryContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ActivityHistoryContainer> retVal = new List<ActivityHistoryContainer>();

            while (reader.Read())
            {
                retVal.Add(GetActivityHistoryContainerFromDataReader(reader));
            }

            return retVal;
        }

        /// <summary>
        /// Creates a container from a reader object.
        /// </summary>
        protected virtual EmailSentContainer GetEmailSentContainerFromDataReader(IDataReader reader)
        {
            EmailSentContainer item = new EmailSentContainer()
            {
                EmailSendId = this.GetLong(reader, "intMailSendId"),
                AccountId   = this.GetInteger(reader, "intAccountId"),
                AccountName = this.GetString(reader, "strNameOfPractice"),
                CampaignId  = this.GetInteger(reader, "intCampaignId"),
                CampaignName = this.GetString(reader, "strCampaignName"),
                EmailBody   = this.GetString(reader, "strMailBody"),
                From        = this.GetString(reader, "strMailFrom"),
                To          = this.GetString(reader, "strMailTo"),
                LeadId      = this.GetLong(reader, "intLeadId"),
                LeadName    = this.GetString(reader, "strLeadFullName"),
                RepId       = this.GetInteger(reader, "intMailSendBy"),
                RepFullName = this.GetString(reader, "strRepFullName"),
                Sent        = this.GetDateTime(reader, "dtMailSend"),
                SubjectLine = this.GetString(reader, "strMailSubject"),
                AttachmentUrl = this.GetString(reader, "strAttachURL"),
            };

            return item;
        }

        /// <summary>
        /// Creates a collection of containers from a reader object.
        /// </summary>
        protected virtual List<EmailSentContainer> GetEmailSentContainerCollectionFromDataReader(IDataReader reader)
        {
            var retVal = new List<EmailSentContainer>();

            while (reader.Read())
            {
                retVal.Add(GetEmailSentContainerFromDataReader(reader));
            }

            return retVal;
        }

        /// <summary>
        /// The column names differ from the property names: ReassignNotifyTime fills ProcedureId
        /// and intTimeRange fills AppointmentTypeId, so a query feeding this must return them under
        /// these names.
        /// </summary>
        protected virtual AppointmentDescriptionContainer GetAppointmentDescriptionContainerFromDataReader(IDataReader reader)
        {
            var item = new AppointmentDescriptionContainer() 
            {
                ActivityHistoryId = this.GetLong(reader, "intLeadActivityID"),
                LeadId             = this.GetLong(reader, "intLeadID"),
                FirstName          = this.GetString(reader, "LeadFirstName"),
                LastName           = this.GetString(reader, "LeadLastName"),
                CreateDate         = this.GetDateTime(reader, "dtCalled"),
                StartTime          = this.GetDateTime(reader, "dtScheduleDateTime"),
                HL7Id              = this.GetString(reader, "HL7Id"),
                DoctorId           = this.GetInteger(reader, "intSchedulePhyician"),
                LocationId         = this.GetInteger(reader, "intScheduleLocation"),
                LocationName       = this.GetString(reader, "strLocationName"),
                DoctorFirstName    = this.GetString(reader, "DoctorFirstName"),
                DoctorLastName     = this.GetString(reader, "DoctorLastName"),
                AccountId          = this.GetInteger(reader, "intAccountId"),
                AccountName        = this.GetString(reader, "strNameOfPractice"),
                ProcedureId        = this.GetInteger(reader, "ReassignNotifyTime"),
                AppointmentTypeId  = this.GetInteger(reader, "intTimeRange"),
                ProcedureName      = this.GetString(reader, "STRProcedureName"),

            };

            return item;
        }

        /// <summary>
        /// Creates a collection of containers from a reader object.
        /// </summary>
        protected virtual List<AppointmentDescriptionContainer> GetAppointmentDescriptionContainerCollectionFromDataReader(IDataReader reader)
        {
            var retVal = new List<AppointmentDescriptionContainer>();

            while (reader.Read())
            {
                retVal.Add(GetAppointmentDescriptionContainerFromDataReader(reader));
            }

            return retVal;
        }

        /// <summary>
        /// Creates a single results container from a reader object.
        /// </summary>
        protected virtual ResultsContainer GetResultsContainerFromDataReader(IDataReader reader)
        {
            // Read's result is ignored, so a reader with no rows reaches the getters without a
            // current row; callers must ensure the query returns at least one row.
            reader.Read(); //advance to first row

            return new ResultsContainer
            (
                GetLong(reader, "intLeadId"),
                GetInteger(reader, "intLeadSourceId"),
                GetInteger(reader, "intLeadActivityId"),
                GetInteger(reader, "intAccountId"),
                GetInteger(reader, "intCallId"),
                GetDateTime(reader, "dtTimeStamp")
            );
        }
        #endregion

        #region properties

        /// <summary>
        /// Shared by all callers for the life of the app domain once created.
        /// </summary>
        private static ActivityHistoryProvider instance;
        
        #endregion
    }
}
