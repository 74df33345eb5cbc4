using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace PELVELIN.DAL
{
    /// <summary>
    /// One task row, filled by both the activity mapper and the to-do mapper below; which one built
    /// it decides what TypeId, Description and TimeStamp hold.
    /// </summary>
    public class MemberTaskContainer
    {
        #region Public
        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public string Description { get; set; }
        public DateTime TimeStamp { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Both mappers copy this from a TotalCount column on every row, so each item in a list
        /// carries its own copy of that column.
        /// </summary>
        public int TotalCount { get; set; }
        public Int64 ActivityId { get; set; }
        public Int64 LeadId { get; set; }
        public int TypeId { get; set; }
        public int RepId { get; set; }

        public string FriendlyCreateDate
        {
            // Joins the current culture's short date and short time patterns with one space; an
            // unset CreateDate prints as DateTime.MinValue in that format.
            get { return string.Format("{0} {1}", CreateDate.ToShortDateString(), CreateDate.ToShortTimeString()); }
        }

        public string FriendlyTimeStamp
        {
            // Same formatting as FriendlyCreateDate, applied to TimeStamp, which the mappers set
            // from the reminder time or a type-specific column rather than dtScheduleDateTime.
            get { return string.Format("{0} {1}", TimeStamp.ToShortDateString(), TimeStamp.ToShortTimeString()); }

        }
        #endregion
    }


    /// <summary>
    /// Data access layer for member task specific data.  Part of the Data access layer
    /// hierarchy.
    /// </summary>
    /// <remarks>This class makes use of the abstract factory pattern to create
    /// the appropriate providers of concrete implementations.  These providers will retrieve
    /// the member task data from the background repository.  The base implementation
    /// relies on a Microsoft SQL Server repository but can be adapted to meet specific needs such
    /// as using Oracle or retreiving the data from an XML file.</remarks>
    public abstract class MemberTaskProvider : DataAdapter
    {
        #region Private ENUM
        /// <summary>
        /// Numeric codes compared against the stored intActivityType value; only Set_Reminder (7)
        /// and Outbound_Call_Reminder (48) are matched in this class, and renumbering either would
        /// change which rows get reminder text.
        /// </summary>
        private enum ActHistoryTypes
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
            Appt_Rescheduled = 18,       // DateDue Updated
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
            ReviewMail = 34,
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
            Outbound_Call_Reminder = 48
        }
        #endregion

        #region Static Members
        /// <summary>
        /// Holds the provider built on the first Instance read; it is shared by every later caller
        /// of Instance.
        /// </summary>
        private static MemberTaskProvider instance = null;

        /// <summary>
        /// Singleton instance of the default concrete implementation.
        /// </summary>
        public static MemberTaskProvider Instance
        {
            get
            {
                // Creation happens only on the first read, so later changes to ProviderType have
                // no effect on an existing instance.
                if (instance == null)
                {
                    // Type.GetType needs a resolvable type name; if it returns null,
                    // CreateInstance throws ArgumentNullException. The type also needs a public
                    // parameterless constructor and must derive from this class, or the cast
                    // throws InvalidCastException.
                    instance = (MemberTaskProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.MemberTask.ProviderType));
                }

                return instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Hidden constructor.  This ensures that only a concrete version is created.
        /// </summary>
        public MemberTaskProvider()
            : base()
        {
            //  Set the connection string to the configured value.  The default
            //  or the override should have been set at the web.config level.
            ConnectionString = ConfigManager.Settings.MemberTask.ConnectionString;

            //  Set the EnableCaching parameter to whatever was specified like 
            //  in the web.config file
            EnableCaching = ConfigManager.Settings.MemberTask.EnableCaching;

            //  Set the CacheDuration parameter to whatever was specified in the
            //  web.config file
            CacheDuration = ConfigManager.Settings.MemberTask.CacheDuration;
        }
        #endregion

        #region Abstract Methods

        public abstract bool MemberTask_UpdateStatus(int accountId, Int64 activityId, bool isCompleted);
        public abstract bool MemberTask_ReassignLeadUpdateStatus(int accountId, Int64 activityId);

        /// <summary>
        /// The account-level list queries share one shape: account id, start and end times, then
        /// page index and page size.
        /// </summary>
        public abstract List<MemberTaskContainer> HotListRetrieveByAccountId(int accountId,
                                                                       DateTime start,
                                                                       DateTime end,
                                                                       int pageIndex,
                                                                       int pageSize);
        /// <summary>
        /// This is the only list query here that takes no time range and no paging, just an account
        /// id and a rep id.
        /// </summary>
        public abstract List<MemberTaskContainer> HotListRetrieveByMemberId(int accountId,
                                                                      int repId);
        public abstract List<MemberTaskContainer> FutureListRetrieveByAccountId(int accountId,
                                                                      DateTime start,
                                                                      DateTime end,
                                                                      int pageIndex,
                                                                      int pageSize);
        /// <summary>
        /// The member-level list queries take the same arguments as the account-level ones with a
        /// repId inserted after accountId.
        /// </summary>
        public abstract List<MemberTaskContainer> FutureListRetrieveByMemberId(int accountId,
                                                                         int repId,
                                                                         DateTime start,
                                                                         DateTime end,
                                                                         int pageIndex,
                                                                         int pageSize);
        public abstract List<MemberTaskContainer> PastDueListRetrieveByAccountId(int accountId,
                                                                       DateTime start,
                                                                       DateTime end,
                                                                       int pageIndex,
                                                                       int pageSize);
        public abstract List<MemberTaskContainer> PastDueListRetrieveByMemberId(int accountId,
                                                                          int repId,
                                                                          DateTime start,
                                                                          DateTime end,
                                                                          int pageIndex,
                                                                          int pageSize);
        #endregion

        #region Data Access Methods

        #region MemberTaskContainer

        /// <summary>
        /// Reads only the row the reader is already on and never calls Read, so it must be called
        /// after a successful Read.
        /// </summary>
        protected virtual MemberTaskContainer
                GetMemberTaskContainerFromDataReader(IDataReader reader)
        {
            var item = new MemberTaskContainer
            {
                ActivityId = base.GetLong(reader, "intLeadActivityId"),
                LeadId = base.GetLong(reader, "intLeadId"),
                TypeId = base.GetInteger(reader, "intActivityType"),
                LeadFirstName = base.GetString(reader, "strCustomerFirstName"),
                LeadLastName = base.GetString(reader, "strCustomerLastName"),
                RepId = base.GetInteger(reader, "intRepId"),
                RepFirstName = base.GetString(reader, "strFirstName"),
                RepLastName = base.GetString(reader, "strLastName"),
                Description = base.GetString(reader, "strStaffComments"),
                TimeStamp = base.GetDateTime(reader, "dtScheduleDateTime"),
                CreateDate = base.GetDateTime(reader, "dtCalled"),
                TotalCount = base.GetInteger(reader, "TotalCount")
            };

            // Every row's TimeStamp ends up as dtReminder whatever its type; the
            // dtScheduleDateTime value set in the initializer is replaced here.
            item.TimeStamp = base.GetDateTime(reader, "dtReminder");

            // Reminder rows swap the staff comments for the reminder subject. For example,
            // intActivityType 48 gives Description from strReminderSubject and TimeStamp from
            // dtReminder. Type 1 keeps strStaffComments and still gets dtReminder.
            switch (item.TypeId)
            {

                case (int)ActHistoryTypes.Set_Reminder:
                    item.Description = base.GetString(reader, "strReminderSubject");
                    item.TimeStamp = base.GetDateTime(reader, "dtReminder");
                    break;

                case (int)ActHistoryTypes.Outbound_Call_Reminder:
                    item.Description = base.GetString(reader, "strReminderSubject");
                    item.TimeStamp = base.GetDateTime(reader, "dtReminder");
                    break;
            }
            return item;
        }

        /// <summary>
        /// Calls Read before mapping each row, so the reader must start before the first row. An
        /// empty result gives an empty list, not null. The reader is left open for the caller to
        /// dispose.
        /// </summary>
        protected virtual List<MemberTaskContainer>
                GetMemberTaskContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<MemberTaskContainer>();

            while (reader.Read())
            {
                list.Add(GetMemberTaskContainerFromDataReader(reader));
            }
            return list;
        }
        #endregion

        #region MemberToDoContainer

        protected virtual MemberTaskContainer
                GetMemberToDoContainerFromDataReader(IDataReader reader)
        {
            var toDoTypeId = base.GetInteger(reader, "ToDoTypeId");
            var item = new MemberTaskContainer
            {
                ActivityId = base.GetLong(reader, "intLeadActivityId"),
                LeadId = base.GetLong(reader, "intLeadId"),
                TypeId = toDoTypeId,
                LeadFirstName = base.GetString(reader, "strCustomerFirstName"),
                LeadLastName = base.GetString(reader, "strCustomerLastName"),
                RepId = base.GetInteger(reader, "intRepId"),
                RepFirstName = base.GetString(reader, "strFirstName"),
                RepLastName = base.GetString(reader, "strLastName"),
                Description = base.GetString(reader, "strStaffComments"),
                TimeStamp = base.GetDateTime(reader, "dtScheduleDateTime"),
                CreateDate = base.GetDateTime(reader, "dtCalled"),
                TotalCount = base.GetInteger(reader, "TotalCount")
            };

            item.TimeStamp = base.GetDateTime(reader, "dtReminder");

            switch (item.TypeId)
            {
                case 2:
                    item.Description = base.GetString(reader, "strProcedures");
                    item.TimeStamp = base.GetDateTime(reader, "dtLeadPosted");
                    break;
                case 3:
                    item.Description = base.GetString(reader, "strStaffComments");
                    item.TimeStamp = base.GetDateTime(reader, "dtCalled");
                    break;
            }

            return item;
        }

        /// <summary>
        /// Same loop as the activity collection helper but maps each row with the to-do mapper; an
        /// empty result gives an empty list, and the reader stays open.
        /// </summary>
        protected virtual List<MemberTaskContainer>
                GetMemberToDoContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<MemberTaskContainer>();

            while (reader.Read())
            {
                list.Add(GetMemberToDoContainerFromDataReader(reader));
            }
            return list;
        }
        #endregion

        #endregion
    }
}
