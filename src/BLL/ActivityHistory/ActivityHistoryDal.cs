/*
 * Implements IActivityHistoryDal as an instance wrapper over the static ActivityHistory methods.
 * Nearly every member passes its arguments straight through and returns the result unchanged, so
 * callers can work against the interface. The one method with logic of its own,
 * RetrieveAppointmentForSingleDay, loads every appointment a lead has on a date and folds them
 * into a single container, field by field. The fold uses private helpers that pick between two
 * values in one of three ways: by a ranking table rebuilt on each call, by the earliest start
 * time, or by the first positive id. No state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELVELIN.DAL;

namespace PELVELIN.BLL.ActivityHistory
{
    /// <summary>
    /// Pairs a stored value (PropertyId) with its precedence in the appointment merge; the lower
    /// Rank wins, and a value missing from a table is treated as ranking int.MaxValue.
    /// </summary>
    public class AppointmentPropertyRank
    {
        public int PropertyId { get; set; }
        public int Rank { get; set; }
    }

    public class ActivityHistoryDal : IActivityHistoryDal
    {

        #region Methods

        /// <summary>
        /// Adds an item to the Campaign History for a lead.
        /// </summary>
        /// <param name="container">The activity history item to insert.</param>
        public long Insert(PELVELIN.DAL.ActivityHistoryContainer container)
        {
            return ActivityHistory.Insert(container);
        }

        public long AppointmentAddUpdate(PELVELIN.DAL.ActivityHistoryContainer container)
        {
            return ActivityHistory.AppointmentAddUpdate(container);
        }

        public long AppointmentUpdateStatus(long leadId, long activityHistoryId, int newStatus)
        {
            return ActivityHistory.AppointmentUpdateStatus(leadId, activityHistoryId, newStatus);
        }

        public long AppointmentMarkAsNoShow(long leadId, long activityHistoryId)
        {
           return ActivityHistory.AppointmentMarkAsNoShow(leadId, activityHistoryId);
        }

        public bool AppointmentHasCanceledHistoryItem(long leadId, long activityHistoryId)
        {
            return ActivityHistory.AppointmentHasCanceledHistoryItem(leadId, activityHistoryId);
        }

        public long Update(PELVELIN.DAL.ActivityHistoryContainer container)
        {
            return ActivityHistory.Update(container);
        }

        public long InsertTwilioCall(long leadId, int leadSourceId, string callSid)
        {
            return ActivityHistory.InsertTwilioCall(leadId, leadSourceId, callSid);
        }

        public BLL.ActivityHistory.ActivityHistory RetrieveByHL7Id(int accountId, string hl7Id)
        {
            return ActivityHistory.RetrieveByHL7Id(accountId, hl7Id);
        }

        public ActivityHistory RetrieveById(long activityId)
        {
            return ActivityHistory.RetrieveById(activityId);
        }

        public List<PELVELIN.BLL.ActivityHistory.ActivityHistory> RetrieveActivityHistory(long leadId)
        {
            // Passes the fixed bounds index 0 and size 1000, so this overload returns only what
            // the chunked call yields for that first window.
            return ActivityHistory.RetrieveActivityHistory(leadId, 0, 1000);
        }

        //Get Activity History with chunk of records
        public List<PELVELIN.BLL.ActivityHistory.ActivityHistory> RetrieveActivityHistory(long leadId, int index, int size)
        {
            return ActivityHistory.RetrieveActivityHistory(leadId, index, size);
        }

        public List<PELVELIN.BLL.ActivityHistory.ActivityHistory> RetrieveRecentActivityHistory(long leadId, int size)
        {
            return ActivityHistory.RetrieveRecentActivityHistory(leadId, size);
        }

        public Results InsertTwilioCall(long leadId, int leadSourceId, int phoneId, string callSid)
        {
            return ActivityHistory.InsertTwilioCall(leadId, leadSourceId, phoneId, callSid);
        }

        public long InsertReminder(long leadId, int repId, string reminderMessage, DateTime timestamp, bool emailReminder, bool callReminder)
        {
            return ActivityHistory.InsertReminder(leadId, repId, reminderMessage, timestamp, emailReminder, callReminder);
        }

        public long InsertOutgoingMailDetails(int accountId, long leadId, string subject, string body, string attachUrl, string from, string to, string cc, string bcc, int repId)
        {
            return ActivityHistory.InsertOutgoingMailDetails(accountId, leadId, subject, body, attachUrl, from, to, cc, bcc, repId);
        }

        public List<ActivityHistory> Query(int accountId, long leadId, int repId, int activityType, string data1, int data2,
             DateTime startDate, DateTime endData, int index, int size)
        {
            // The wrapper does not interpret any filter; zero, empty or default values reach
            // ActivityHistory.Query exactly as given.
            return ActivityHistory.Query(accountId, leadId, repId, activityType, data1, data2, startDate, endData, index, size);
        }

        /// <summary>
        /// Returns a fresh, empty container when the lookup gives null or no rows, so callers get a
        /// non-null result either way.
        /// </summary>
        public ActivityHistoryContainer RetrieveAppointmentForSingleDay(long leadId, DateTime date)
        {
            ActivityHistoryContainer container = new ActivityHistoryContainer();

            System.Collections.Generic.List<ActivityHistoryContainer> appts = ActivityHistory.RetrieveAppointmentForSingleDay(leadId, date);

            //Combine multiple appts in a day
            if (appts != null && appts.Count > 0)
            {
                // The first appointment seeds the result, and the loop then visits every item
                // including this one. Merging a value with itself leaves it unchanged, except that
                // a missing start time becomes DateTime.MinValue.
                container = appts[0];

                foreach (ActivityHistoryContainer appt in appts)
                {
                    // Keeps the earliest real start time. A missing time is mapped to
                    // DateTime.MinValue and loses to any actual time, so 10:00 and 09:30 merge to
                    // 09:30. MinValue remains only if every item lacks a time.
                    container.ScheduleTimeStamp = GetAppointmentStartTime(container.ScheduleTimeStamp.HasValue ? container.ScheduleTimeStamp.Value : DateTime.MinValue, appt.ScheduleTimeStamp.HasValue ? appt.ScheduleTimeStamp.Value : DateTime.MinValue);
                    // Status is merged by its rank table: with current status 1 (rank 4) and next
                    // status 4 (rank 1), the merged status becomes 4.
                    container.AppointmentStatusId = GetAppointmentStatus(container.AppointmentStatusId, appt.AppointmentStatusId);
                    // TimeRange uses the appointment-type table: current 2 (rank 5) against 8
                    // (rank 1) yields 8.
                    container.TimeRange = GetAppointmentType(container.TimeRange, appt.TimeRange);
                    // ImageTypeId is ranked only among 7, 6 and 5, and any other value ranks
                    // int.MaxValue. Such a value is therefore replaced by the first of those three
                    // that appears, and kept when neither side is listed.
                    container.ImageTypeId = GetAppointmentConfirmationStatus(container.ImageTypeId, appt.ImageTypeId);
                    // LocationId, DoctorId and ReassignNotifyTime are not ranked; each keeps the
                    // first positive value in list order, and a later item only fills it while it
                    // is still zero or negative.
                    container.LocationId = GetAppointmentLocation(container.LocationId, appt.LocationId);
                    container.DoctorId = GetAppointmentDoctor(container.DoctorId, appt.DoctorId);
                    container.ReassignNotifyTime = GetAppointmentProcedure(container.ReassignNotifyTime, appt.ReassignNotifyTime);
                }
            }

            return container;
        }

        public EmailSentContainer EmailSentDetailsRetrieveById(long emailSentId)
        {
            return ActivityHistory.EmailSentDetailsRetrieveById(emailSentId);
        }

        public System.Collections.Generic.List<ActivityHistory> RetrieveAppointmentsForSingleDay(int accountId, DateTime date)
        {
            return ActivityHistory.RetrieveAppointmentsForSingleDay(accountId, date);
        }

        public System.Collections.Generic.List<AppointmentDescriptionContainer> RetrieveAppointmentsForOneDay(int accountId, DateTime day)
        {
            return ActivityHistory.RetrieveAppointmentsForOneDay(accountId, day); 
        }

        public void UpdateCommunicationDateTime(long CommunicationId, DateTime CommunicationTime)
        {
            ActivityHistory.UpdateCommunicationDateTime(CommunicationId, CommunicationTime);
        }

        public long InsertOutboundCallReminder(long leadId, int repId, string reminderMessage, DateTime timestamp, bool emailReminder, bool callReminder)
        {
            return ActivityHistory.InsertOutboundCallReminder(leadId, repId, reminderMessage, timestamp, emailReminder, callReminder);
        }

        public AppointmentActivityHistoryContainer  RetrieveAppointmentDetailsById(long activityId)
        {
            return ActivityHistory.RetrieveAppointmentDetailsById(activityId);
        }


        /// <summary>
        /// Built anew on each call and kept in ascending Rank order. GetAppointmentType returns
        /// whichever of two values has the lower Rank, so 1 beats every other type and 0 loses to
        /// all other listed ones.
        /// </summary>
        private List<AppointmentPropertyRank> GetAppointmentTypeRanks()
        {
            var items = new List<AppointmentPropertyRank>();

            //New
            items.Add(new AppointmentPropertyRank { Rank = 0, PropertyId = 1 });
            //Exam Done
            items.Add(new AppointmentPropertyRank { Rank = 1, PropertyId = 8 });
            //No Show
            items.Add(new AppointmentPropertyRank { Rank = 2, PropertyId = 6 });
            //No Answer
            items.Add(new AppointmentPropertyRank { Rank = 3, PropertyId = 5 });
            //Cancel
            items.Add(new AppointmentPropertyRank { Rank = 4, PropertyId = 4 });
            //Confirmed
            items.Add(new AppointmentPropertyRank { Rank = 5, PropertyId = 2 });
            //Decline
            items.Add(new AppointmentPropertyRank { Rank = 6, PropertyId = 3 });
            //Reassign Pending
            items.Add(new AppointmentPropertyRank { Rank = 7, PropertyId = 7 });
            //None
            items.Add(new AppointmentPropertyRank { Rank = 8, PropertyId = 0 });

            return items;
        }

        /// <summary>
        /// Ranking for AppointmentStatusId: 3 has the highest precedence and 6 the lowest of the
        /// listed statuses, and 0 (rank 5) still outranks 5 and 6.
        /// </summary>
        private List<AppointmentPropertyRank> GetAppointmentStatusRanks()
        {
            var items = new List<AppointmentPropertyRank>();

            //Decline
            items.Add(new AppointmentPropertyRank { Rank = 0, PropertyId = 3 });
            //Cancelled
            items.Add(new AppointmentPropertyRank { Rank = 1, PropertyId = 4 });
            //Reassign Pending
            items.Add(new AppointmentPropertyRank { Rank = 2, PropertyId = 7 });
            //Reassign Done
            items.Add(new AppointmentPropertyRank { Rank = 3, PropertyId = 8 });
            //Active
            items.Add(new AppointmentPropertyRank { Rank = 4, PropertyId = 1 });
            //None
            items.Add(new AppointmentPropertyRank { Rank = 5, PropertyId = 0 });
            //Completed
            items.Add(new AppointmentPropertyRank { Rank = 6, PropertyId = 5 });
            //No Show
            items.Add(new AppointmentPropertyRank { Rank = 7, PropertyId = 6 });

            return items;
        }

        /// <summary>
        /// Only three confirmation values carry a rank, 7 over 6 over 5; every other value is
        /// unranked.
        /// </summary>
        private List<AppointmentPropertyRank> GetAppointmentConfirmationStatusRanks()
        {
            var items = new List<AppointmentPropertyRank>();

            items.Add(new AppointmentPropertyRank { Rank = 0, PropertyId = 7 });
            items.Add(new AppointmentPropertyRank { Rank = 1, PropertyId = 6 });
            items.Add(new AppointmentPropertyRank { Rank = 2, PropertyId = 5 });

            return items;
        }

        /// <summary>
        /// Returns currentType unless newType has a strictly lower rank. Equal values and unlisted
        /// new values keep the current one, while an unlisted current value gives way to any listed
        /// new value. The loop can stop as soon as the new value's rank is found; because the table
        /// is in ascending order, a current value not yet reached would rank lower in precedence
        /// anyway, so the choice is the same.
        /// </summary>
        private int GetAppointmentType(int currentType, int newType)
        {
            var ranks = GetAppointmentTypeRanks();

            var currentRank = int.MaxValue;
            var newRank = int.MaxValue;

            foreach (var apptRank in ranks)
            {
                if (currentType < int.MaxValue && newRank < int.MaxValue) { break; }
                if (currentType == apptRank.PropertyId) { currentRank = apptRank.Rank; }
                if (newType == apptRank.PropertyId) { newRank = apptRank.Rank; }
            }

            if (currentRank <= newRank) { return currentType; }

            return newType;
        }

        /// <summary>
        /// Same selection rule as GetAppointmentType over the status table: current 5 (rank 6)
        /// against new 7 (rank 2) returns 7, while a current 3 (rank 0) is never replaced.
        /// </summary>
        private int GetAppointmentStatus(int currentStatus, int newStatus)
        {
            var ranks = GetAppointmentStatusRanks();

            var currentRank = int.MaxValue;
            var newRank = int.MaxValue;

            foreach (var apptRank in ranks)
            {
                if (currentStatus < int.MaxValue && newRank < int.MaxValue) { break; }
                if (currentStatus == apptRank.PropertyId) { currentRank = apptRank.Rank; }
                if (newStatus == apptRank.PropertyId) { newRank = apptRank.Rank; }
            }

            if (currentRank <= newRank) { return currentStatus; }

            return newStatus;
        }

        /// <summary>
        /// Treats DateTime.MinValue as no time and yields the other argument, so two MinValues give
        /// MinValue. Otherwise it returns the earlier of the two, keeping the current one on ties.
        /// </summary>
        private DateTime? GetAppointmentStartTime(DateTime currentStart, DateTime newStart)
        {
            if (currentStart == DateTime.MinValue)
            {
                return newStart;
            }

            if (newStart == DateTime.MinValue)
            {
                return currentStart;
            }

            if (currentStart <= newStart)
            {
                return currentStart;
            }

            return newStart;
        }

        /// <summary>
        /// Keeps the current location when it is positive and otherwise takes the new one, even if
        /// that is also zero or negative; GetAppointmentDoctor and GetAppointmentProcedure follow
        /// the same rule.
        /// </summary>
        private int GetAppointmentLocation(int currentLocation, int newLocation)
        {
            if (currentLocation > 0)
            {
                return currentLocation;
            }

            return newLocation;
        }

        private int GetAppointmentDoctor(int currentDoctor, int newDoctor)
        {
            if (currentDoctor > 0)
            {
                return currentDoctor;
            }

            return newDoctor;
        }

        private int GetAppointmentProcedure(int currentProcedure, int newProcedure)
        {
            if (currentProcedure > 0)
            {
                return currentProcedure;
            }

            return newProcedure;
        }

        /// <summary>
        /// Same selection rule as GetAppointmentType over the three-entry confirmation table:
        /// current 5 (rank 2) against new 7 (rank 0) returns 7.
        /// </summary>
        private int GetAppointmentConfirmationStatus(int confStatus, int newConfStatus)
        {
            var ranks = GetAppointmentConfirmationStatusRanks();

            var currentRank = int.MaxValue;
            var newRank = int.MaxValue;

            foreach (var apptRank in ranks)
            {
                if (confStatus < int.MaxValue && newRank < int.MaxValue) { break; }
                if (confStatus == apptRank.PropertyId) { currentRank = apptRank.Rank; }
                if (newConfStatus == apptRank.PropertyId) { newRank = apptRank.Rank; }
            }

            if (currentRank <= newRank) { return confStatus; }

            return newConfStatus;
        }


        #endregion
    }
}
