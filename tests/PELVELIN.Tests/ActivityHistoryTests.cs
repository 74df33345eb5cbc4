/*
 * Tests the ActivityHistory business layer against a database. Helpers at the top insert a lead
 * with raw SQL, then add notes and appointments through ActivityHistory. Each test checks what the
 * retrieve, query and status methods return for those rows. The tests fix several behaviours:
 * history comes newest first and appointments earliest first, paging repeats the total count on
 * every row, and partial updates keep stored values for fields left unset. When nothing matches,
 * calls return an object whose id is 0 or an empty list, not null.
 */
using System;
using System.Linq;
using PELVELIN.BLL.ActivityHistory;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class ActivityHistoryTests
    {
        /// <summary>
        /// Inserts a Lead row directly with parameterized SQL, and tests use the Db.Insert result
        /// as the lead id. Status defaults to 2 and source to 0, so callers override only what a
        /// test checks; for example, status: 3 or 5 is echoed back as LeadStatus.
        /// </summary>
        internal static long Lead(int accountId, string first = "Lena", string last = "Park", int status = 2, int sourceId = 0)
        {
            return Db.Insert("INSERT INTO Lead (intAccountId, strCustomerFirstName, strCustomerLastName, intLeadStatus, intLeadSourceId) VALUES (@a, @f, @l, @s, @src)",
                ("@a", accountId), ("@f", first), ("@l", last), ("@s", status), ("@src", sourceId));
        }

        /// <summary>
        /// Adds an activity through ActivityHistory.Insert with only lead, rep, type, comments and
        /// contact status set. The type defaults to Note. The returned value is the new activity
        /// id, which tests compare against retrieved ActivityHistoryId values.
        /// </summary>
        internal static long Note(long leadId, int repId, string comments, int type = (int)ActivityHistoryTypes.Note, int contactStatus = 0)
        {
            return ActivityHistory.Insert(new ActivityHistoryContainer
            {
                LeadId = leadId, RepId = repId, ActivityTypeId = type, StaffComments = comments, ContactStatusId = contactStatus
            });
        }

        /// <summary>
        /// Adds an appointment through AppointmentAddUpdate and returns its id. Helper arguments
        /// map onto container fields with other names: the procedure id goes into
        /// ReassignNotifyTime and the appointment type into TimeRange. Later asserts read the type
        /// back as TimeRange and AppointmentTypeId, so changing this mapping changes what those
        /// tests see.
        /// </summary>
        internal static long Appointment(long leadId, DateTime start, int doctorId = 0, int locationId = 0, int procedureId = 0,
            int type = (int)AppointmentTypes.Consult, string hl7Id = null, int repId = 0)
        {
            return ActivityHistory.AppointmentAddUpdate(new ActivityHistoryContainer
            {
                LeadId = leadId, ScheduleTimeStamp = start, DoctorId = doctorId, LocationId = locationId,
                ReassignNotifyTime = procedureId, TimeRange = type, HL7Id = hl7Id, RepId = repId
            });
        }

        /// <summary>
        /// Midnight five days ahead. Tests add hours to place appointments within that one date,
        /// and add days to move them to later dates.
        /// </summary>
        static readonly DateTime Day = DateTime.Today.AddDays(5);

        [Fact]
        public void ActivitiesAreAddedUpdatedAndListedNewestFirstWithRepSourceAndLeadStatus()
        {
            int accountId = Db.NewId();
            int repId = Db.Member(accountId, "Ana", "Ruiz");
            int sourceId = Db.Insert("INSERT INTO LeadSource (strSourceName) VALUES (@n)", ("@n", "Google Ads"));
            // Status 3 here is what every history row must report as LeadStatus below.
            long leadId = Lead(accountId, status: 3);
            // This activity sets source, contact status and CallSID, so the asserts on history[1]
            // can check that each is stored and read back, together with the source name.
            long call = ActivityHistory.Insert(new ActivityHistoryContainer
            {
                LeadId = leadId, RepId = repId, LeadSourceId = sourceId, ActivityTypeId = (int)ActivityHistoryTypes.Outbound_Call,
                StaffComments = "Left a message", ContactStatusId = 4, CallSID = "CA1"
            });
            long note = Note(leadId, repId, "Asked about pricing");

            // Page 0 of size 10 holds both activities. The note, added later, comes first, so
            // index 1 is the call.
            var history = ActivityHistory.RetrieveActivityHistory(leadId, 0, 10);

            Assert.Equal(new[] { note, call }, history.Select(h => h.ActivityHistoryId));
            Assert.Equal(new[] { "Asked about pricing", "Left a message" }, history.Select(h => h.StaffComments));
            // TotalCount is 2 on every row, and the rep's first and last names come back from the
            // member added above.
            Assert.All(history, h => Assert.Equal(("Ana", "Ruiz", 3, 2L), (h.RepFirstName, h.RepLastName, h.LeadStatus, h.TotalCount)));
            var c = history[1];
            Assert.Equal((sourceId, "Google Ads", (int)ActivityHistoryTypes.Outbound_Call, 4, "CA1"),
                (c.LeadSourceId, c.LeadSourceName, c.ActivityTypeId, c.ContactStatusId, c.CallSID));
            Assert.NotNull(c.CallTime);

            // An update rewrites the activity; a rep of 0 isn't sent and the stored rep stays.
            Assert.Equal(note, ActivityHistory.Update(new ActivityHistoryContainer
            {
                ActivityHistoryId = note, LeadId = leadId, ActivityTypeId = (int)ActivityHistoryTypes.Note, StaffComments = "Wants a quote"
            }));
            var updated = ActivityHistory.RetrieveById(note);
            Assert.Equal(("Wants a quote", repId), (updated.StaffComments, updated.RepId));
            // Updating an id that matches no row returns 0 instead of an id. RetrieveById on an
            // unknown id returns an object with ActivityHistoryId 0, not null, since the property
            // is read without a null check.
            Assert.Equal(0, ActivityHistory.Update(new ActivityHistoryContainer { ActivityHistoryId = Db.NewId(), LeadId = leadId, StaffComments = "x" }));
            Assert.Equal(0, ActivityHistory.RetrieveById(Db.NewId()).ActivityHistoryId);
        }

        [Fact]
        public void HistoryPagesFollowIndexAndSizeWithTheTotalOnEachRow()
        {
            long leadId = Lead(Db.NewId());
            // Three notes are added in order one, two, three. Reverse puts their ids newest first,
            // which is the order the pages return.
            var ids = new[] { "one", "two", "three" }.Select(n => Note(leadId, 0, n)).Reverse().ToList();

            // With size 2, page 0 holds the two newest and page 1 the remaining one. The index
            // counts pages, not rows: index 1 skips 2 rows.
            var page0 = ActivityHistory.RetrieveActivityHistory(leadId, 0, 2);
            var page1 = ActivityHistory.RetrieveActivityHistory(leadId, 1, 2);

            Assert.Equal(ids.Take(2), page0.Select(h => h.ActivityHistoryId));
            Assert.Equal(ids.Skip(2), page1.Select(h => h.ActivityHistoryId));
            // TotalCount is the lead's full count, 3, on every row of every page, not the page
            // length.
            Assert.All(page0.Concat(page1), h => Assert.Equal(3, h.TotalCount));
            // A page past the end and a lead with no activities both give an empty list.
            Assert.Empty(ActivityHistory.RetrieveActivityHistory(leadId, 2, 2));
            Assert.Empty(ActivityHistory.RetrieveActivityHistory(Lead(Db.NewId()), 0, 10));
        }

        [Fact]
        public void RemindersAndOutboundCallRemindersAreTheRecentActivities()
        {
            long leadId = Lead(Db.NewId());
            int repId = Db.NewId();
            DateTime due = Day.AddHours(10);
            // This note is older than both reminders, so with a count of 2 it falls outside the
            // recent list.
            Note(leadId, repId, "Earlier");
            long reminder = ActivityHistory.InsertReminder(leadId, repId, "Call back", due, true, false);
            long callReminder = ActivityHistory.InsertOutboundCallReminder(leadId, repId, "Dial out", due.AddHours(1), false, true);

            // The second argument caps how many of the newest activities come back. Count 1 below
            // keeps only the outbound call reminder, the latest added.
            var recent = ActivityHistory.RetrieveRecentActivityHistory(leadId, 2);

            Assert.Equal(new[] { callReminder, reminder }, recent.Select(h => h.ActivityHistoryId));
            Assert.Equal(new[] { (int)ActivityHistoryTypes.Outbound_Call_Reminder, (int)ActivityHistoryTypes.Set_Reminder }, recent.Select(h => h.ActivityTypeId));
            // The subject passed in comes back as ReminderSubject, and the due time as
            // ReminderTimeStamp, newest first.
            Assert.Equal(new[] { "Dial out", "Call back" }, recent.Select(h => h.ReminderSubject));
            Assert.Equal(new DateTime?[] { due.AddHours(1), due }, recent.Select(h => h.ReminderTimeStamp));
            Assert.All(recent, h => Assert.True(h.IsReminder && h.RepId == repId));
            Assert.Equal(callReminder, ActivityHistory.RetrieveRecentActivityHistory(leadId, 1).Single().ActivityHistoryId);
        }

        [Fact]
        public void AppointmentsAreAddedUpdatedAndFoundByLeadAndHL7Id()
        {
            int accountId = Db.NewId(), doctor = Db.Member(accountId, "Sam", "Lee"), other = Db.Member(accountId, "Kim", "Ono");
            long leadId = Lead(accountId);
            string hl7 = "A" + Db.NewId();
            // The later appointment is added first, so the order asserted below comes from the
            // scheduled time, not from insertion.
            long later = Appointment(leadId, Day.AddDays(1).AddHours(9), doctor, type: (int)AppointmentTypes.Surgery);
            long first = Appointment(leadId, Day.AddHours(14), other, hl7Id: hl7);
            // A plain note on the same lead must not appear among the appointments.
            Note(leadId, 0, "Not an appointment");

            // Appointments come back earliest scheduled first. Each is typed Schedule_Patient with
            // IsSchedule set, even the one added with type Surgery.
            var appointments = ActivityHistory.RetrieveAppointmentActivity(leadId);

            Assert.Equal(new[] { first, later }, appointments.Select(a => a.ActivityHistoryId));
            Assert.Equal(new DateTime?[] { Day.AddHours(14), Day.AddDays(1).AddHours(9) }, appointments.Select(a => a.ScheduleTimeStamp));
            Assert.Equal(new[] { other, doctor }, appointments.Select(a => a.DoctorId));
            Assert.All(appointments, a => Assert.True(a.IsSchedule && a.ActivityTypeId == (int)ActivityHistoryTypes.Schedule_Patient));
            // HL7 lookup is scoped to the account: the same HL7 id under another account gives an
            // object with id 0.
            Assert.Equal(first, ActivityHistory.RetrieveByHL7Id(accountId, hl7).ActivityHistoryId);
            Assert.Equal(0, ActivityHistory.RetrieveByHL7Id(Db.NewId(), hl7).ActivityHistoryId);

            // An update sends only what is set: the doctor and type stay, the start time moves.
            Assert.Equal(later, ActivityHistory.AppointmentAddUpdate(new ActivityHistoryContainer
            {
                ActivityHistoryId = later, LeadId = leadId, ScheduleTimeStamp = Day.AddDays(2).AddHours(8), IsReschedule = true,
                AppointmentStatusId = (int)AppointmentStatus.Booked, MailSendId = 8
            }));
            // Besides the moved start time, MailSendId 8 from the update is stored.
            var moved = ActivityHistory.RetrieveById(later);
            Assert.Equal((Day.AddDays(2).AddHours(8), doctor, (int)AppointmentTypes.Surgery, 8L),
                (moved.ScheduleTimeStamp.Value, moved.DoctorId, moved.TimeRange, moved.MailSendId));
            // Without a start time nothing is saved.
            Assert.Equal(-1, ActivityHistory.AppointmentAddUpdate(new ActivityHistoryContainer { LeadId = leadId }));
            // The -1 result for a missing start time is matched by this count: still only the two
            // appointments added earlier.
            Assert.Equal(2, ActivityHistory.RetrieveAppointmentActivity(leadId).Count);
        }

        [Fact]
        public void StatusChangesNoShowAndCanceledHistory()
        {
            long leadId = Lead(Db.NewId());
            long appt = Appointment(leadId, Day.AddHours(9));

            // A new appointment has no canceled history item until its status is set to Canceled.
            Assert.False(ActivityHistory.AppointmentHasCanceledHistoryItem(leadId, appt));
            // On success AppointmentUpdateStatus returns the appointment id, and RetrieveById then
            // shows the new status.
            Assert.Equal(appt, ActivityHistory.AppointmentUpdateStatus(leadId, appt, (int)AppointmentStatus.Canceled));
            Assert.True(ActivityHistory.AppointmentHasCanceledHistoryItem(leadId, appt));
            Assert.Equal((int)AppointmentStatus.Canceled, ActivityHistory.RetrieveById(appt).AppointmentStatusId);

            // No-show replaces the Canceled status, but the canceled history item from the earlier
            // change still reports true.
            Assert.Equal(appt, ActivityHistory.AppointmentMarkAsNoShow(leadId, appt));
            Assert.Equal((int)AppointmentStatus.NoShow, ActivityHistory.RetrieveById(appt).AppointmentStatusId);
            Assert.True(ActivityHistory.AppointmentHasCanceledHistoryItem(leadId, appt));

            // Another lead's appointment isn't touched.
            long otherLead = Lead(Db.NewId());
            // When the lead doesn't match, each status call returns 0, and the NoShow status
            // checked below is unchanged.
            Assert.Equal(0, ActivityHistory.AppointmentUpdateStatus(otherLead, appt, (int)AppointmentStatus.Active));
            Assert.Equal(0, ActivityHistory.AppointmentMarkAsNoShow(otherLead, appt));
            Assert.False(ActivityHistory.AppointmentHasCanceledHistoryItem(otherLead, appt));
            Assert.Equal((int)AppointmentStatus.NoShow, ActivityHistory.RetrieveById(appt).AppointmentStatusId);
        }

        [Fact]
        public void AppointmentsOfADayWithTheirDoctorLocationAndProcedure()
        {
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", "Bay Vision"));
            int doctor = Db.Member(accountId, "Sam", "Lee"), rep = Db.Member(accountId, "Ana", "Ruiz");
            int location = Db.Insert("INSERT INTO Location (intAccountId, strLocationName) VALUES (@a, @n)", ("@a", accountId), ("@n", "Downtown"));
            int procedure = Db.Insert("INSERT INTO Procedures (intAccountId, strProcedureName) VALUES (@a, @n)", ("@a", accountId), ("@n", "LASIK"));
            long lena = Lead(accountId, "Lena", "Park", status: 5), omar = Lead(accountId, "Omar", "Diaz");
            // A maintenance row for this lead asks for a text reminder with a mobile number. It
            // shows up below as InitialNotification true and NotificationMobile in the details of
            // this lead's appointment.
            Db.Insert("INSERT INTO LeadMaintenance (intLeadID, NeedSchTextReminder, SchTextMobile) VALUES (@l, 1, @m)", ("@l", lena), ("@m", "5550100"));
            long late = Appointment(lena, Day.AddHours(15), doctor, location, procedure, repId: rep);
            long early = Appointment(omar, Day.AddHours(8), doctor, location, procedure, (int)AppointmentTypes.FollowUp, "H" + Db.NewId());
            // This appointment is on the next day and must be left out of the one-day lists.
            Appointment(omar, Day.AddDays(1).AddHours(8));

            // Called with midday, the lookup still returns the 08:00 appointment, so matching does
            // not start from the given time; the next day's appointment is left out. Results come
            // earliest first.
            var oneDay = ActivityHistory.RetrieveAppointmentsForOneDay(accountId, Day.AddHours(12));
            Assert.Equal(new[] { early, late }, oneDay.Select(a => a.ActivityHistoryId));
            Assert.Equal(new[] { "Omar", "Lena" }, oneDay.Select(a => a.FirstName));
            // Each row carries the doctor, location, procedure and account names for the ids the
            // appointments were added with.
            Assert.All(oneDay, a => Assert.Equal(("Sam", "Lee", "Downtown", "LASIK", procedure, "Bay Vision"),
                (a.DoctorFirstName, a.DoctorLastName, a.LocationName, a.ProcedureName, a.ProcedureId, a.AccountName)));
            // The appointment added without a type argument reports Consult, the helper's default.
            Assert.Equal(new[] { (int)AppointmentTypes.FollowUp, (int)AppointmentTypes.Consult }, oneDay.Select(a => a.AppointmentTypeId));

            // This call takes the account and the date at midnight. The singular
            // RetrieveAppointmentForSingleDay below takes a lead id and returns only that lead's
            // appointment.
            var singleDay = ActivityHistory.RetrieveAppointmentsForSingleDay(accountId, Day);
            Assert.Equal(new[] { early, late }, singleDay.Select(a => a.ActivityHistoryId));
            Assert.Equal(new[] { late }, ActivityHistory.RetrieveAppointmentForSingleDay(lena, Day).Select(a => a.ActivityHistoryId));
            // The account has no appointments the day before, so the list is empty.
            Assert.Empty(ActivityHistory.RetrieveAppointmentsForOneDay(accountId, Day.AddDays(-1)));

            // The details resolve names. RepName and DoctorName are first and last name joined by
            // a space, ApptTypeName is the type's text, and LeadStatus is the lead's status, 5.
            var details = ActivityHistory.RetrieveAppointmentDetailsById(late);
            Assert.Equal((lena, rep, "Ana Ruiz", "Sam Lee", "Downtown", "Consult", "LASIK", 5, true, "5550100"),
                (details.LeadID, details.RepID, details.RepName, details.DoctorName, details.LocationName, details.ApptTypeName,
                 details.ProcedureName, details.LeadStatus, details.InitialNotification, details.NotificationMobile));
            Assert.Equal(Day.AddHours(15), details.AppointmentDatetime);
            // An unknown id gives an object with ActivityID 0, not null.
            Assert.Equal(0, ActivityHistory.RetrieveAppointmentDetailsById(Db.NewId()).ActivityID);
        }

        [Fact]
        public void ADaysAppointmentsOfALeadMergeIntoOne()
        {
            long leadId = Lead(Db.NewId());
            // The first appointment added is later in the day with no location. The second is
            // earlier, at location 7, with type Surgery.
            Appointment(leadId, Day.AddHours(11), locationId: 0, type: (int)AppointmentTypes.Consult);
            Appointment(leadId, Day.AddHours(9), locationId: 7, type: (int)AppointmentTypes.Surgery);

            // The DAL's single-day call returns one object, not a list. The asserts show it
            // carries the 09:00 start, location 7 and the Surgery type, all from the earlier
            // appointment.
            var merged = new ActivityHistoryDal().RetrieveAppointmentForSingleDay(leadId, Day);

            Assert.Equal(Day.AddHours(9), merged.ScheduleTimeStamp);
            Assert.Equal(7, merged.LocationId);
            Assert.Equal((int)AppointmentTypes.Surgery, merged.TimeRange);
            // A day with no appointments yields ActivityHistoryId 0.
            Assert.Equal(0, new ActivityHistoryDal().RetrieveAppointmentForSingleDay(leadId, Day.AddDays(1)).ActivityHistoryId);
        }

        [Fact]
        public void QueryFiltersTheAccountsActivitiesAndPages()
        {
            int accountId = Db.NewId(), rep = Db.NewId(), otherRep = Db.NewId();
            long lead = Lead(accountId), other = Lead(accountId);
            long a = Note(lead, rep, "Price question", contactStatus: 2);
            long b = Note(other, rep, "Price follow-up", (int)ActivityHistoryTypes.Outbound_Call, 2);
            long c = Note(lead, otherRep, "Booked", contactStatus: 3);
            // This note belongs to a lead of another account. No query below returns it, even
            // though its text contains Price.
            Note(Lead(Db.NewId()), rep, "Price elsewhere");
            // The two-hour window around now catches the activities just added.
            DateTime from = DateTime.Now.AddHours(-1), to = DateTime.Now.AddHours(1);

            // Arguments run: account, lead, rep, activity type, text, contact status, from, to,
            // page index, page size. A 0, empty text or null text leaves that filter off. Results
            // come newest first.
            List(ActivityHistory.Query(accountId, 0, 0, 0, "", 0, from, to, 0, 10), c, b, a);
            List(ActivityHistory.Query(accountId, lead, 0, 0, "", 0, from, to, 0, 10), c, a);
            List(ActivityHistory.Query(accountId, 0, rep, 0, null, 0, from, to, 0, 10), b, a);
            List(ActivityHistory.Query(accountId, 0, 0, (int)ActivityHistoryTypes.Outbound_Call, "", 0, from, to, 0, 10), b);
            // The text filter Price keeps the two comments containing it and drops Booked.
            List(ActivityHistory.Query(accountId, 0, 0, 0, "Price", 0, from, to, 0, 10), b, a);
            // Contact status 3 keeps only c.
            List(ActivityHistory.Query(accountId, 0, 0, 0, "", 3, from, to, 0, 10), c);
            // A window entirely in the past excludes all three.
            List(ActivityHistory.Query(accountId, 0, 0, 0, "", 0, from.AddDays(-2), from.AddDays(-1), 0, 10));
            // Page 1 of size 2 skips the two newest and leaves a, while TotalCount still reports
            // all three matches.
            var page = ActivityHistory.Query(accountId, 0, 0, 0, "", 0, from, to, 1, 2);
            List(page, a);
            Assert.Equal(3, page.Single().TotalCount);
        }

        /// <summary>
        /// Compares ids in order, so each call also checks the sort. With no ids, it asserts an
        /// empty result.
        /// </summary>
        static void List(System.Collections.Generic.List<ActivityHistory> found, params long[] ids)
        {
            Assert.Equal(ids, found.Select(h => h.ActivityHistoryId));
        }

        [Fact]
        public void TwilioCallsAreLoggedAsInboundCalls()
        {
            int accountId = Db.NewId(), sourceId = Db.NewId(), phoneId = Db.NewId();
            long leadId = Lead(accountId);

            // The overload with only a call SID returns the new activity id. The one that also
            // takes a phone id returns a call object with its own CallId, the activity id and the
            // lead's account.
            long detected = ActivityHistory.InsertTwilioCall(leadId, sourceId, "CA-detected");
            var call = ActivityHistory.InsertTwilioCall(leadId, sourceId, phoneId, "CA-added");

            var first = ActivityHistory.RetrieveById(detected);
            Assert.Equal(((int)ActivityHistoryTypes.Inbound_Call, "CA-detected", sourceId), (first.ActivityTypeId, first.CallSID, first.LeadSourceId));
            // AccountId matches the lead's account, although no account is passed in.
            Assert.Equal((leadId, sourceId, accountId), (call.LeadId, call.LeadSourceId, call.AccountId));
            // An ActivityId above the first one shows the second overload also adds an activity;
            // it is read back below by its CallSID.
            Assert.True(call.CallId > 0 && call.ActivityId > detected);
            Assert.NotEqual(DateTime.MinValue, call.TimeStamp);
            Assert.Equal("CA-added", ActivityHistory.RetrieveById(call.ActivityId).CallSID);
        }

        [Fact]
        public void SentMailIsLoggedAndNamedByItsActivity()
        {
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", "Lakeside Dermatology"));
            int rep = Db.Member(accountId, "Ana", "Ruiz");
            long leadId = Lead(accountId, "Lena", "Park");
            // Arguments run: account, lead, subject, body, attachment url, from, to, cc, one more
            // empty text, rep. The result is the sent mail id.
            long first = ActivityHistory.InsertOutgoingMailDetails(accountId, leadId, "Your visit", "<p>Hi</p>", "http://x/a.pdf",
                "office@example.com", "lena@example.com", "", "", rep);
            long second = ActivityHistory.InsertOutgoingMailDetails(accountId, leadId, "Reminder", "Body", "", "office@example.com",
                "lena@example.com", "cc@example.com", "", rep);

            // Reading back resolves account, lead and rep names. The lead name is first and last
            // name joined by a space.
            var mail = ActivityHistory.EmailSentDetailsRetrieveById(first);
            Assert.True(second > first);
            Assert.Equal((first, accountId, "Lakeside Dermatology", leadId, "Lena Park", rep, "Ana Ruiz"),
                (mail.EmailSendId, mail.AccountId, mail.AccountName, mail.LeadId, mail.LeadName, mail.RepId, mail.RepFullName));
            Assert.Equal(("Your visit", "<p>Hi</p>", "office@example.com", "lena@example.com", "http://x/a.pdf"),
                (mail.SubjectLine, mail.EmailBody, mail.From, mail.To, mail.AttachmentUrl));
            Assert.NotEqual(DateTime.MinValue, mail.Sent);
            // An unknown mail id gives EmailSendId 0.
            Assert.Equal(0, ActivityHistory.EmailSentDetailsRetrieveById(Db.NewId()).EmailSendId);

            // An Email_Sent activity linked by MailSendId makes RetrieveById report that mail's
            // subject as MailSendSubject.
            long activity = ActivityHistory.Insert(new ActivityHistoryContainer
            {
                LeadId = leadId, RepId = rep, ActivityTypeId = (int)ActivityHistoryTypes.Email_Sent, MailSendId = second
            });
            Assert.Equal(("Reminder", second), (ActivityHistory.RetrieveById(activity).MailSendSubject, ActivityHistory.RetrieveById(activity).MailSendId));
        }
    }
}
