/*
 * Exercises the Metric reports against a live database. Each test builds one account with lead
 * sources, referrers, members, leads, appointments, activities, revenue, calls or messages, some
 * through business-layer calls and some by direct SQL through Db. It then compares a report's rows
 * as tuples, so values and row order are both checked. Mar and the 30 days after it form the usual
 * range, and rows placed just past MarEnd check the end bound. Business calls that stamp the
 * current time are tested with Now() and a window around it. The last test calls BuildMetrics and
 * the sorters directly on lists in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELVELIN.BLL.ActivityHistory;
using PELVELIN.BLL.HL7QueueItem;
using PELVELIN.BLL.LeadSource;
using PELVELIN.BLL.Metric;
using PELVELIN.BLL.RevenueDetail;
using PELVELIN.DAL;
using Xunit;
using M = PELVELIN.BLL.Metric.Metric;

#pragma warning disable CS0618 // the obsolete lead-source reports are still public calls

namespace PELVELIN.Tests
{
    /// <summary>
    /// Lead status, consult status and type numbers are passed as the report code reads them. The
    /// meaning of each comes only from which counts the assertions expect.
    /// </summary>
    public class MetricTests
    {
        /// <summary>
        /// A fixed posting time, so ranges and stored timestamps can be compared exactly.
        /// </summary>
        static readonly DateTime Mar = new DateTime(2025, 3, 10, 9, 0, 0);
        /// <summary>
        /// End of the usual range. Rows posted a day later show that it is an upper bound.
        /// </summary>
        static readonly DateTime MarEnd = Mar.AddDays(30);

        /// <summary>Now, to the second (as a DATETIME column keeps it).</summary>
        static DateTime Now()
        {
            DateTime now = DateTime.Now;
            // Drops the fraction of a second, so a time like 09:00:05.73 becomes 09:00:05. Windows
            // built from it then match the stamps the business calls write.
            return now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// Every account shares this practice name, which the monthly call-minutes report returns
        /// as AccountName.
        /// </summary>
        static int Account() => Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", "Lakeside Dermatology"));

        /// <summary>
        /// Lead sources are created through the business call and return their id.
        /// </summary>
        static int Source(int accountId, string name) => LeadSource.CreateOrUpdate(new LeadSourceContainer { AccountId = accountId, Name = name });

        static int Referrer(string name) => Db.Insert("INSERT INTO Referrer (strReferrerName) VALUES (@n)", ("@n", name));

        static int Lead(int accountId, DateTime posted, int sourceId = 0, int status = 1, int consult = 0, int referrerId = 0, int repId = 0,
            string first = "Lena", string last = "Park")
        {
            return Db.Insert("INSERT INTO Lead (intAccountId, dtLeadPosted, intLeadSourceId, intLeadStatus, intConsultStatus, intReferrerId, " +
                "intAssignUser, strCustomerFirstName, strCustomerLastName, strPhone1) VALUES (@a, @p, @s, @st, @c, @r, @u, @f, @l, @ph)",
                ("@a", accountId), ("@p", posted), ("@s", sourceId), ("@st", status), ("@c", consult), ("@r", referrerId), ("@u", repId),
                ("@f", first), ("@l", last), ("@ph", "555-0" + first.Length));
        }

        /// <summary>
        /// The appointment type travels in TimeRange. The call returns the new activity id as a
        /// long.
        /// </summary>
        static long Appointment(long leadId, DateTime start, AppointmentTypes type = AppointmentTypes.Consult, int repId = 0, int locationId = 0,
            AppointmentStatus status = AppointmentStatus.Active)
        {
            return ActivityHistory.AppointmentAddUpdate(new ActivityHistoryContainer
            {
                LeadId = leadId, ScheduleTimeStamp = start, TimeRange = (int)type, RepId = repId, LocationId = locationId, AppointmentStatusId = (int)status
            });
        }

        /// <summary>An appointment made (scheduled) at a given time, which the activity calls set to now.</summary>
        static int AppointmentMadeAt(long leadId, DateTime start, DateTime made) =>
            Db.Insert("INSERT INTO LeadActivity (intLeadID, intActivityType, dtScheduleDateTime, dtCalled) VALUES (@l, 6, @s, @c)",
                ("@l", leadId), ("@s", start), ("@c", made));

        /// <summary>
        /// The staff comment is the activity type's name. RepId records who acted, which the
        /// response-time reports use.
        /// </summary>
        static long Activity(long leadId, int repId, ActivityHistoryTypes type) =>
            ActivityHistory.Insert(new ActivityHistoryContainer { LeadId = leadId, RepId = repId, ActivityTypeId = (int)type, StaffComments = type.ToString() });

        /// <summary>
        /// All revenue is dated at Mar. A deleted entry is stored but left out of the report
        /// totals.
        /// </summary>
        static void Revenue(int accountId, long leadId, double amount, bool deleted = false) =>
            RevenueDetail.CreateUpdateRevenue(new RevenueDetailContainer
            {
                AccountId = accountId, LeadId = leadId, RevenueAmount = amount, PaymentTimeStamp = Mar, IsDeleted = deleted
            });

        /// <summary>
        /// Flattens a row in this order: source id, name, total, assisted, disqualified, pending,
        /// scheduled, consulted, procedured, revenue. The tuples in the assertions follow that
        /// order.
        /// </summary>
        static (int, string, int, int, int, int, int, int, int, double) Counts(LeadSourceConversionMetric m) =>
            (m.LeadSourceId, m.LeadSourceName, m.TotalCount, m.AssistedCount, m.DisqualifiedCount, m.PendingCount, m.ScheduledCount,
             m.ConsultedCount, m.ProceduredCount, m.Revenue);

        // ------------------------------------------------------------ conversions by lead source

        [Fact]
        public void ConversionsByLeadPostedCountEachSourcesLeadsOfTheRange()
        {
            int accountId = Account();
            int web = Source(accountId, "Website"), ads = Source(accountId, "Google Ads"), radio = Source(accountId, "Radio");
            // The website lead with status 6 is the one both reports count as disqualified.
            Lead(accountId, Mar, web, status: 6);
            // This lead has an appointment and 1500 in revenue. The deleted 700 is left out, so
            // the web revenue stays 1500.
            int booked = Lead(accountId, Mar.AddDays(1), web, status: 3, consult: 2);
            Appointment(booked, Mar.AddDays(8));
            Revenue(accountId, booked, 1500);
            Revenue(accountId, booked, 700, deleted: true);
            // A website lead with default status, which the direct report counts as pending.
            Lead(accountId, Mar.AddDays(2), web);
            Appointment(Lead(accountId, Mar.AddDays(2), ads, status: 3, consult: 1), Mar.AddDays(5));
            // Posted after MarEnd, so the website total is 3, not 4.
            Lead(accountId, MarEnd.AddDays(1), web);

            var report = M.RetrieveConversionsByLeadPosted(accountId, Mar, MarEnd);

            // The direct report lists only sources with leads in range, so the radio source is
            // missing. The consult-2 lead counts as scheduled, consulted and procedured; the
            // consult-1 ads lead is consulted only.
            Assert.Equal(new[] { (web, "Website", 3, 0, 1, 1, 1, 1, 1, 1500.0), (ads, "Google Ads", 1, 0, 0, 0, 1, 1, 0, 0.0) }, report.Select(Counts));
            Assert.All(report, m => Assert.Equal((accountId, Mar, MarEnd), (m.Account, m.Start, m.End)));

            // Built per source of the account from one row per count, most leads first; a source without leads gets zeros.
            var built = M.RetrieveConversionMetricsByLeadPosted(accountId, Mar, MarEnd);
            // The built report adds a zero row for the radio source and shows the website's
            // pending count as 0 where the direct report gives 1.
            Assert.Equal(new[] { (web, "Website", 3, 0, 1, 0, 1, 1, 1, 1500.0), (ads, "Google Ads", 1, 0, 0, 0, 1, 1, 0, 0.0), (radio, "Radio", 0, 0, 0, 0, 0, 0, 0, 0.0) },
                built.Select(Counts));
            Assert.All(built, m => Assert.Equal((accountId, Mar, MarEnd), (m.Account, m.Start, m.End)));
            // A range holding no postings gives an empty list, not zero rows.
            Assert.Empty(M.RetrieveConversionsByLeadPosted(accountId, MarEnd.AddDays(2), MarEnd.AddDays(9)));
        }

        [Fact]
        public void ConversionsByDateScheduledAndByScheduledDateCountTheLeadsWhoseAppointmentsFallInTheRange()
        {
            int accountId = Account();
            int web = Source(accountId, "Website"), ads = Source(accountId, "Google Ads");
            DateTime now = Now(), april = new DateTime(2025, 4, 14, 10, 0, 0);
            // AppointmentAddUpdate stamps the appointment as made now, so it falls inside the now
            // ± one hour window.
            int madeNow = Lead(accountId, Mar, web, consult: 1);
            Appointment(madeNow, april);                                   // made now, on April 14
            // The ads lead's appointment is two days after the april time but was made inside the
            // Mar range.
            AppointmentMadeAt(Lead(accountId, Mar, ads), april.AddDays(2), Mar.AddDays(1));
            // The disqualified website lead's appointment is two months out and was made in the
            // Mar range, so only the scheduled-date week leaves it out.
            AppointmentMadeAt(Lead(accountId, Mar, web, status: 6), april.AddMonths(2), Mar.AddDays(2));

            // By date scheduled means by when the appointment was made, so only the appointment
            // made now qualifies.
            var byDateScheduled = M.RetrieveConversionsByDateScheduled(accountId, now.AddHours(-1), now.AddHours(1));
            // By scheduled date means by the appointment's own time, so the week from april
            // catches the website and ads appointments and skips the one two months later.
            var byScheduledDate = M.RetrieveConversionsByScheduledDate(accountId, april.Date, april.Date.AddDays(7));

            Assert.Equal(new[] { (web, "Website", 1, 0, 0, 0, 1, 1, 0, 0.0) }, byDateScheduled.Select(Counts));
            Assert.Equal(new[] { (web, 1), (ads, 1) }, byScheduledDate.Select(m => (m.LeadSourceId, m.ScheduledCount)));
            // Over the Mar range, the website row counts the disqualified lead made there, not the
            // one made now. The ads row counts its own lead.
            Assert.Equal(new[] { (web, 1, 1, 1), (ads, 1, 0, 1) },
                M.RetrieveConversionsByDateScheduled(accountId, Mar, MarEnd).Select(m => (m.LeadSourceId, m.TotalCount, m.DisqualifiedCount, m.ScheduledCount)));

            var built = M.RetrieveConversionMetricsByDateScheduled(accountId, now.AddHours(-1), now.AddHours(1));
            // The built form keeps a zero row for the ads source.
            Assert.Equal(new[] { (web, 1, 1, 1), (ads, 0, 0, 0) }, built.Select(m => (m.LeadSourceId, m.TotalCount, m.ScheduledCount, m.ConsultedCount)));
            var builtByDate = M.RetrieveConversionMetricsByScheduledDate(accountId, april.Date, april.Date.AddDays(7));
            Assert.Equal(new[] { (ads, 1), (web, 1) }, builtByDate.Select(m => (m.LeadSourceId, m.TotalCount)));
        }

        [Fact]
        public void LastAttributionCreditsTheSourceOfTheLatestFormSubmissionAndTheOthersAssist()
        {
            int accountId = Account();
            int web = Source(accountId, "Website"), ads = Source(accountId, "Google Ads");
            int lead = Lead(accountId, Mar, web);
            // A later form submission for the same lead names the ads source.
            LeadDetailsForm(lead, accountId, ads, 0);
            Lead(accountId, Mar, web);

            var first = M.RetrieveConversionMetricsByLeadPosted(accountId, Mar, MarEnd);
            // The fourth argument turns on last attribution, so the lead moves from the website to
            // ads: 2/0 becomes 1/1.
            var last = M.RetrieveConversionMetricsByLeadPosted(accountId, Mar, MarEnd, true);

            Assert.Equal(new[] { (web, 2), (ads, 0) }, first.Select(m => (m.LeadSourceId, m.TotalCount)));
            Assert.Equal(new[] { (ads, 1), (web, 1) }, last.Select(m => (m.LeadSourceId, m.TotalCount)));
            // The per-source report credits the posting source and counts the later one as assisting.
            Assert.Equal(new[] { (web, 2, 0), (ads, 0, 1) },
                M.RetrieveConversionsByLeadPosted(accountId, Mar, MarEnd).Select(m => (m.LeadSourceId, m.TotalCount, m.AssistedCount)));
        }

        /// <summary>
        /// Records a repeat form submission for an existing lead with a new source and referrer.
        /// All other fields are null, zero or DateTime.MinValue.
        /// </summary>
        static void LeadDetailsForm(long leadId, int accountId, int sourceId, int referrerId) =>
            PELVELIN.BLL.LeadDetails.LeadDetails.InsertFormSubmission(leadId, accountId, sourceId, "Lena", "Park", null, null, null, null, null,
                null, null, "Again", 0, referrerId, null, null, null, 0, null, 0, 0, DateTime.MinValue, DateTime.MinValue);

        [Fact]
        public void ConversionDetailsListTheLeadsBehindAReportCell()
        {
            int accountId = Account();
            int web = Source(accountId, "Website"), ads = Source(accountId, "Google Ads"), friend = Referrer("Friend");
            int ann = Lead(accountId, Mar, web, status: 6, first: "Ann", last: "Lee");
            int bo = Lead(accountId, Mar.AddDays(1), web, referrerId: friend, first: "Bo", last: "Kim");
            Appointment(bo, Mar.AddDays(3));
            int cy = Lead(accountId, Mar.AddDays(2), ads, referrerId: friend, first: "Cy", last: "Ono");
            // Posted after MarEnd, so the details list has three rows.
            Lead(accountId, MarEnd.AddDays(1), web);

            var all = M.RetrieveConversionMetricsByLeadPostedDetails(accountId, Mar, MarEnd);

            Assert.Equal(new[] { (ann, "Ann", "Lee", Mar), (bo, "Bo", "Kim", Mar.AddDays(1)), (cy, "Cy", "Ono", Mar.AddDays(2)) },
                all.Select(d => (d.LeadId, d.FirstName, d.LastName, d.LeadPosted)));
            // Metric id 1 with the website source id narrows the list to that source's two leads.
            Assert.Equal(new[] { ann, bo }, M.RetrieveConversionMetricsByLeadPostedDetails(accountId, Mar, MarEnd, 1, web).Select(d => d.LeadId));
            Assert.Equal(new[] { ann }, M.RetrieveConversionMetricsByLeadPostedDetails(accountId, Mar, MarEnd, (int)EnumLeadSourceConversionMetrics.DisqualifiedCount).Select(d => d.LeadId));
            Assert.Equal(new[] { bo }, M.RetrieveConversionMetricsByLeadPostedDetails(accountId, Mar, MarEnd, (int)EnumLeadSourceConversionMetrics.ScheduledCount).Select(d => d.LeadId));
            // Source 0 applies no source filter, and the referrer id alone keeps both referred
            // leads.
            Assert.Equal(new[] { bo, cy }, M.RetrieveConversionMetricsByLeadPostedDetails(accountId, Mar, MarEnd, 1, 0, friend).Select(d => d.LeadId));
            // A source and a referrer that share no lead give an empty list.
            Assert.Empty(M.RetrieveConversionMetricsByLeadPostedDetails(accountId, Mar, MarEnd, 1, ads, Referrer("Nobody")));
        }

        // ------------------------------------------------------------ conversions by referrer

        [Fact]
        public void ReferrerConversionsCountTheLeadsOfEachReferrer()
        {
            int accountId = Account();
            int friend = Referrer("Friend"), yelp = Referrer("Yelp");
            DateTime now = Now(), april = new DateTime(2025, 4, 14, 10, 0, 0);
            Appointment(Lead(accountId, Mar, referrerId: friend, status: 3), april);
            Lead(accountId, Mar.AddDays(1), referrerId: friend, status: 6);
            AppointmentMadeAt(Lead(accountId, Mar.AddDays(2), referrerId: yelp), april.AddMonths(1), Mar.AddDays(3));
            Lead(accountId, Mar.AddDays(3));                                  // no referrer: not in the referrer reports

            var posted = M.RetrieveReferrerConversionsByLeadPosted(accountId, Mar, MarEnd);

            // The first referrer has two leads, one disqualified and one scheduled. The second has
            // one scheduled lead. The lead with no referrer has no row.
            Assert.Equal(new[] { (friend, "Friend", 2, 0, 1, 0, 1, 0, 0, 0.0), (yelp, "Yelp", 1, 0, 0, 0, 1, 0, 0, 0.0) }, posted.Select(Counts));
            Assert.Equal(new[] { (friend, 1) }, M.RetrieveReferrerConversionsByDateScheduled(accountId, now.AddHours(-1), now.AddHours(1))
                .Select(m => (m.LeadSourceId, m.TotalCount)));
            Assert.Equal(new[] { (yelp, 1) }, M.RetrieveReferrerConversionsByScheduledDate(accountId, april.AddMonths(1).Date, april.AddMonths(1).Date.AddDays(1))
                .Select(m => (m.LeadSourceId, m.TotalCount)));
        }

        [Fact]
        public void LeadSourceReferrerConversionsPickReferrerDirectOrUnknownForOneSource()
        {
            int accountId = Account();
            int web = Source(accountId, "Website"), ads = Source(accountId, "Google Ads"), friend = Referrer("Friend"), gone = Db.NewId();
            DateTime now = Now(), start = now.AddHours(-1), end = now.AddHours(1), day = now.AddDays(3);
            // All appointments are made now and set three days ahead, so each lead is inside the
            // now ± one hour window.
            Appointment(Lead(accountId, Mar, web, referrerId: friend), day);
            Appointment(Lead(accountId, Mar, web), day);
            Appointment(Lead(accountId, Mar, web, referrerId: gone), day);
            Appointment(Lead(accountId, Mar, ads, referrerId: friend), day);
            int switched = Lead(accountId, Mar, ads);
            Appointment(switched, day);
            LeadDetailsForm(switched, accountId, web, friend);

            // Source 0 means all sources. The friend row counts its website lead and its ads lead.
            // The switched lead has no referrer by its first attribution, so it is not counted.
            Assert.Equal(new[] { (friend, "Friend", 2) }, M.RetrieveReferrerConversionsByDateScheduled(accountId, start, end, 0)
                .Select(m => (m.LeadSourceId, m.LeadSourceName, m.TotalCount)));
            // Limited to the website source, only the friend-referred website lead remains.
            Assert.Equal(new[] { (friend, "Friend", 1, 0) }, M.RetrieveReferrerConversionsByDateScheduled(accountId, start, end, web)
                .Select(m => (m.LeadSourceId, m.LeadSourceName, m.TotalCount, m.AssistedCount)));
            // The Direct type counts the website lead with no referrer, reported under id 0 with
            // the name "Direct".
            Assert.Equal(new[] { (0, "Direct", 1) }, M.RetrieveReferrerConversionsByDateScheduled(accountId, start, end, web, false,
                (int)LeadSourceReferrerConversionType.Direct).Select(m => (m.LeadSourceId, m.LeadSourceName, m.TotalCount)));
            Assert.Equal(new[] { (gone, "Unknown", 1) }, M.RetrieveReferrerConversionsByDateScheduled(accountId, start, end, web, false,
                (int)LeadSourceReferrerConversionType.Unknown).Select(m => (m.LeadSourceId, m.LeadSourceName, m.TotalCount)));
            // By last attribution the lead that came again through the website and Friend counts there.
            Assert.Equal(new[] { (friend, 2) }, M.RetrieveReferrerConversionsByDateScheduled(accountId, start, end, web, true)
                .Select(m => (m.LeadSourceId, m.TotalCount)));
        }

        // ------------------------------------------------------------ users and reps

        [Fact]
        public void UserConversionsGiveEveryMemberARowFromTheLeadsAssignedToIt()
        {
            int accountId = Account();
            // Db.Member adds account members. Each becomes a row in the user report, even with no
            // leads, as the third member shows.
            int ana = Db.Member(accountId, "Ana", "Ruiz"), sam = Db.Member(accountId, "Sam", "Lee"), kim = Db.Member(accountId, "Kim", "Ono");
            // A consult-2 lead with a surgery appointment. It is scheduled only when every
            // appointment type counts.
            Appointment(Lead(accountId, Mar, repId: sam, consult: 2), Mar.AddDays(4), AppointmentTypes.Surgery);
            Appointment(Lead(accountId, Mar, repId: sam, status: 3), Mar.AddDays(5), AppointmentTypes.Consult);
            // A disqualified lead with 250 in revenue, credited to its assigned member.
            int paid = Lead(accountId, Mar, repId: ana, status: 6);
            Revenue(accountId, paid, 250);

            var all = M.RetrieveConversionMetricsByUser(accountId, Mar, MarEnd, false);
            var consults = M.RetrieveConversionMetricsByUser(accountId, Mar, MarEnd, true);

            // Rows are ordered by total, highest first, and the member without leads comes last
            // with zeros. The consult-2 lead gives the one consulted and one procedured count.
            Assert.Equal(new[] { (sam, "Sam Lee", 2, 0, 2, 1, 1, 0.0), (ana, "Ana Ruiz", 1, 1, 0, 0, 0, 250.0), (kim, "Kim Ono", 0, 0, 0, 0, 0, 0.0) },
                all.Select(u => (u.UserId, u.UserName, u.TotalCount, u.DisqualifiedCount, u.ScheduledCount, u.ConsultedCount, u.ProceduredCount, u.Revenue)));
            Assert.All(all, u => Assert.Equal((accountId, Mar, MarEnd), (u.Account, u.Start, u.End)));
            // Only consult appointments make a lead scheduled.
            Assert.Equal(new[] { (sam, 1), (ana, 0), (kim, 0) }, consults.Select(u => (u.UserId, u.ScheduledCount)));
        }

        [Fact]
        public void RepPerformanceCountsEachRepsWorkInTheRangeAndPages()
        {
            int accountId = Account();
            int ana = Db.Member(accountId, "Ana", "Ruiz"), bo = Db.Member(accountId, "Bo", "Adams");
            DateTime now = Now(), start = now.AddDays(-1), end = now.AddHours(1);
            // Two leads assigned to the same rep, posted 30 and 90 minutes ago.
            int first = Lead(accountId, now.AddMinutes(-30), repId: ana);
            int second = Lead(accountId, now.AddMinutes(-90), repId: ana);
            Appointment(first, now.AddDays(2), repId: ana);
            Activity(first, ana, ActivityHistoryTypes.Outbound_Call);
            Activity(second, ana, ActivityHistoryTypes.TextSent);
            Activity(second, bo, ActivityHistoryTypes.Outbound_Call);
            // A mail sent by the rep about the first lead, counted as EmailsSent.
            ActivityHistory.InsertOutgoingMailDetails(accountId, first, "Hello", "Body", null, "office@example.com", "lena@example.com", null, null, ana);

            var report = M.RetrieveRepPerformanceMetrics(accountId, start, end);

            // The other rep has only a call, on the second lead, and response time 0. The assigned
            // rep's ResponseMinute_Avg is 60: her activity came about 30 and 90 minutes after
            // posting, and (30 + 90) / 2 = 60. TotalCount is the two reps.
            Assert.Equal(new[] { (bo, "Bo", "Adams", 0, 0, 0, 1, 0, 0, 0, 2), (ana, "Ana", "Ruiz", 1, 2, 1, 1, 1, 1, 60, 2) },
                report.Select(r => (r.RepId, r.RepFirstName, r.RepLastName, r.AppointmentCount, r.ManagedLeads, r.ConvertedLeadCount, r.CallsMade,
                    r.EmailsSent, r.TextSent, r.ResponseMinute_Avg, r.TotalCount)));
            // Rep 0 (no filter), page index 1 and page size 1 give the second row, the assigned
            // rep, while TotalCount still counts both.
            Assert.Equal(new[] { (ana, 2) }, M.RetrieveRepPerformanceMetrics(accountId, start, end, 0, 1, 1).Select(r => (r.RepId, r.TotalCount)));
            // Filtering by rep id leaves one row, and TotalCount drops to 1.
            Assert.Equal(new[] { (ana, 1) }, M.RetrieveRepPerformanceMetrics(accountId, start, end, ana).Select(r => (r.RepId, r.TotalCount)));
            // A range with no activity still lists both reps, with zero calls and managed leads.
            Assert.Equal(new[] { 0, 0 }, M.RetrieveRepPerformanceMetrics(accountId, now.AddDays(1), now.AddDays(2)).Select(r => r.CallsMade + r.ManagedLeads));
        }

        [Fact]
        public void ResponseTimesRunFromPostingToTheFirstRepActivity()
        {
            int accountId = Account();
            int web = Source(accountId, "Website");
            int ana = Db.Member(accountId, "Ana", "Ruiz"), bo = Db.Member(accountId, "Bo", "Adams");
            DateTime now = Now(), start = now.AddDays(-1), end = now.AddHours(1);
            int quick = Lead(accountId, now.AddMinutes(-10), web, repId: ana, first: "Quinn", last: "Fast");
            int slow = Lead(accountId, now.AddMinutes(-50), web, repId: ana, first: "Sid", last: "Slow");
            int other = Lead(accountId, now.AddMinutes(-20), repId: bo, first: "Ola", last: "Other");
            // A lead with no activity has no response time and is left out of every count below.
            Lead(accountId, now.AddMinutes(-5), repId: bo);                  // not answered yet
            Activity(quick, ana, ActivityHistoryTypes.Outbound_Call);
            // The other rep's call on the slow lead comes before the assigned rep's note, so it is
            // the first response.
            Activity(slow, bo, ActivityHistoryTypes.Outbound_Call);          // answered by another rep
            Activity(slow, ana, ActivityHistoryTypes.Note);
            Activity(other, bo, ActivityHistoryTypes.Outbound_Email);

            var byAssigned = M.RetrieveRepResponseTimeMetrics(accountId, start, end);
            var byResponder = M.RetrieveRepResponseTimeMetrics(accountId, start, end, true);

            // By assigned rep, the second rep has 20 minutes on one lead. The first rep averages
            // 30: (10 + 50) / 2, where the 50 comes from the other rep's call on her slow lead.
            Assert.Equal(new[] { (bo, "Bo", "Adams", 1, 20), (ana, "Ana", "Ruiz", 2, 30) },
                byAssigned.Select(r => (r.RepId, r.FirstName, r.LastName, r.LeadCount, r.ResponseMinutes)));
            Assert.All(byAssigned, r => Assert.Equal(accountId, r.AccountId));
            // By responder, the first rep has only the quick lead at 10. The second rep answered
            // two leads: (50 + 20) / 2 = 35. Her note on the slow lead is not counted because it
            // was not first.
            Assert.Equal(new[] { (ana, 1, 10), (bo, 2, 35) }, byResponder.Select(r => (r.RepId, r.LeadCount, r.ResponseMinutes)));

            var leads = M.RetrieveLeadResponseTimeMetrics(accountId, start, end);
            // Each lead row carries the responding rep, "" for a lead without a source, its
            // minutes and the total of three answered leads.
            Assert.Equal(new[] { (other, bo, "Ola", "Other", "", 20, 3), (quick, ana, "Quinn", "Fast", "Website", 10, 3), (slow, bo, "Sid", "Slow", "Website", 50, 3) },
                leads.Select(l => (l.LeadId, l.RepId, l.FirstName, l.LastName, l.LeadSource, l.ResponseMinutes, l.TotalCount)));
            Assert.All(leads, l => Assert.Equal(accountId, l.AccountId));
            // Sorted by response minutes, longest first, a page of one from page 1; then one rep's leads.
            Assert.Equal(new[] { (other, 3) }, M.RetrieveLeadResponseTimeMetrics(accountId, start, end, 0, 1, 1, 4, "DESC").Select(l => (l.LeadId, l.TotalCount)));
            // Filtering by the first rep keeps only the lead she answered first.
            Assert.Equal(new[] { quick }, M.RetrieveLeadResponseTimeMetrics(accountId, start, end, ana).Select(l => l.LeadId));
            // Page 1 at 25 rows starts past the three rows, so the result is empty.
            Assert.Empty(M.RetrieveLeadResponseTimeMetrics(accountId, start, end, 0, 1, 25));
        }

        // ------------------------------------------------------------ funnel and calls

        [Fact]
        public void AccountFunnelCountsTheLeadsPostedAtEachStage()
        {
            int accountId = Account();
            // Six leads given as (status, consult) pairs, all posted inside the range.
            foreach (var (status, consult) in new[] { (1, 0), (1, 0), (2, 0), (3, 1), (4, 2), (6, 0) })
            {
                Lead(accountId, Mar.AddDays(1), status: status, consult: consult);
            }
            Lead(accountId, MarEnd.AddDays(1));

            var funnel = M.RetrieveAccountFunnel(accountId, Mar, MarEnd);

            // The stage counts add up to 9 for six leads, so one lead can count at more than one
            // stage.
            Assert.Equal((accountId, Mar, MarEnd, 2, 1, 2, 2, 1, 1), (funnel.AccountId, funnel.Start, funnel.End, funnel.NewCount, funnel.FollowUpCount,
                funnel.ScheduledCount, funnel.ConsultedCount, funnel.ProceduredCount, funnel.DisqualifiedCount));
            // An account with no leads gives a funnel of zeros, not null.
            var none = M.RetrieveAccountFunnel(Db.NewId(), Mar, MarEnd);
            Assert.Equal((0, 0, 0, 0), (none.NewCount, none.ScheduledCount, none.ProceduredCount, none.DisqualifiedCount));
        }

        [Fact]
        public void CallsAreCountedByDayAndHourAndTheirMinutesByMonth()
        {
            int accountId = Account();
            int lead = Lead(accountId, Mar);
            DateTime monday = new DateTime(2025, 3, 10, 9, 15, 0), tuesday = monday.AddDays(1);
            // The first duration argument is the one billed. These four calls last 75, 20, 130 and
            // 60 seconds.
            PELVELIN.BLL.Twilio.Twilio.InsertPhoneCall(lead, 0, "completed", 75, 60, "CA" + Db.NewId(), null, null, monday);
            PELVELIN.BLL.Twilio.Twilio.InsertPhoneCall(lead, 0, "completed", 20, 20, "CA" + Db.NewId(), null, null, monday.AddMinutes(30));
            PELVELIN.BLL.Twilio.Twilio.InsertPhoneCall(lead, 0, "completed", 130, 120, "CA" + Db.NewId(), null, null, tuesday.AddHours(5));
            // This call is a month later. It is outside the week and the month below, but appears
            // when GetCallCountByDay has no range.
            PELVELIN.BLL.Twilio.Twilio.InsertPhoneCall(lead, 0, "completed", 60, 60, "CA" + Db.NewId(), null, null, monday.AddMonths(1));

            var byDay = M.GetCallCountByDay(accountId, monday.Date, monday.Date.AddDays(7));
            var byHour = M.GetCallCountByHour(accountId, monday.Date, monday.Date.AddDays(7));

            // Counts come back as string values keyed by weekday name or by hour of day.
            Assert.Equal(new[] { ("Monday", "2"), ("Tuesday", "1") }, byDay.Select(k => (k.Key, (string)k.Value)));
            Assert.Equal(new[] { ("9", "2"), ("14", "1") }, byHour.Select(k => (k.Key, (string)k.Value)));
            Assert.Equal(new[] { ("Monday", "2"), ("Tuesday", "1"), ("Thursday", "1") }, M.GetCallCountByDay(accountId).Select(k => (k.Key, (string)k.Value)));

            // Each call is charged per started minute: 2 + 1 + 3.
            var march = M.GetMonthlyUsedCallMinutes(accountId, 3, 2025);
            // Only the three calls in Mar's month count: 75 s → 2, 20 s → 1, 130 s → 3, for 6
            // minutes.
            Assert.Equal((accountId, "Lakeside Dermatology", 6, 2025, 3, "March", 0, "Call Duration"),
                (march.AccountId, march.AccountName, march.Value_Integer, march.TimeStamp_Year, march.TimeStamp_intMonth, march.TimeStamp_MonthName,
                 march.MetricTypeId, march.MetricTypeName));
            // A month with no calls gives 0 for a known account.
            Assert.Equal(0, M.GetMonthlyUsedCallMinutes(accountId, 5, 2025).Value_Integer);
            // An unknown account gives null here, unlike the reports that return empty objects.
            Assert.Null(M.GetMonthlyUsedCallMinutes(Db.NewId(), 3, 2025));
        }

        // ------------------------------------------------------------ appointment confirmations

        static int Communication(long leadId, long appointmentId, PELVELIN.BLL.ScheduledCommunications.CommunicationTypes type, int status, DateTime when) =>
            Db.Insert("INSERT INTO ScheduledComm (LeadId, AppointmentId, SchedCommTypeId, StatusId, `DateTime`) VALUES (@l, @ap, @t, @s, @d)",
                ("@l", leadId), ("@ap", appointmentId), ("@t", (int)type), ("@s", status), ("@d", when));

        [Fact]
        public void AppointmentConfirmationListsTheDaysAppointmentsWithTheirConfirmationMessages()
        {
            int accountId = Account();
            DateTime day = new DateTime(2025, 6, 2, 9, 0, 0);
            int ann = Lead(accountId, Mar, first: "Ann", last: "Lee"), bo = Lead(accountId, Mar, first: "Bo", last: "Kim");
            // Appointments on the same day at two locations. The canceled one the next day and the
            // one nine days out test the filters.
            long early = Appointment(ann, day, locationId: 7);
            long late = Appointment(bo, day.AddHours(3), locationId: 8);
            long canceled = Appointment(ann, day.AddDays(1), status: AppointmentStatus.Canceled);
            Appointment(bo, day.AddDays(9));
            int mail = Communication(ann, early, PELVELIN.BLL.ScheduledCommunications.CommunicationTypes.EmailConfirmation, 1, day.AddDays(-2));
            int text = Communication(ann, early, PELVELIN.BLL.ScheduledCommunications.CommunicationTypes.SMSConfirmation, 2, day.AddDays(-1));
            Communication(bo, late, PELVELIN.BLL.ScheduledCommunications.CommunicationTypes.EmailConfirmation, 8, day.AddDays(-2));

            var list = M.RetrieveAppointmentConfirmation(accountId, "2025-06-02", "06/05/2025", 0, 0, false, 0, 50, 1, "ASC");

            // The canceled and out-of-range appointments are left out, leaving two.
            Assert.Equal(2, list.Count);
            var a = list[0];
            Assert.Equal((ann, (int)early, "Ann", "Lee", day, 7, mail, 1, "Sent", day.AddDays(-2), text, 2, "Complete", day.AddDays(-1), 2),
                (a.LeadID, a.AppointmentId, a.CustomerFirstName, a.CustomerLastName, a.ScheduleDateTime, a.ScheduleLocation, a.MailScheduledCommID,
                 a.EmailStatus, a.EmailStatusDesc, a.MailSendDate, a.TextScheduledCommID, a.TextStatus, a.TextStatusDesc, a.TextSendDate, a.TotalCount));
            var b = list[1];
            // With no text message, the row holds id 0, an empty description and
            // DateTime.MinValue.
            Assert.Equal((bo, (int)late, 8, 8, "Error", 0, "", DateTime.MinValue), (b.LeadID, b.AppointmentId, b.ScheduleLocation, b.EmailStatus,
                b.EmailStatusDesc, b.TextScheduledCommID, b.TextStatusDesc, b.TextSendDate));
            Assert.Equal((accountId, "2025-06-02", "06/05/2025", "555-03"), (a.AccountId, a.Start, a.End, a.Phone1));

            // Canceled ones on request; by a message status, a location; paged and sorted by customer name, descending.
            Assert.Equal(new[] { early, late, canceled }.Select(i => (int)i), M.RetrieveAppointmentConfirmation(accountId, "2025-06-02", "2025-06-05", 0, 0, true, 0, 50, 1, "ASC").Select(c => c.AppointmentId));
            // A message status of 8 keeps only the appointment whose email has that status.
            // Location 7 keeps only the early appointment.
            Assert.Equal(new[] { (int)late }, M.RetrieveAppointmentConfirmation(accountId, "2025-06-02", "2025-06-05", 8, 0, false, 0, 50, 1, "ASC").Select(c => c.AppointmentId));
            Assert.Equal(new[] { (int)early }, M.RetrieveAppointmentConfirmation(accountId, "2025-06-02", "2025-06-05", 0, 7, false, 0, 50, 1, "ASC").Select(c => c.AppointmentId));
            // Page index 1 of size 1, sorted descending, gives the later appointment, and
            // TotalCount still counts both rows.
            Assert.Equal(new[] { ((int)late, 2) }, M.RetrieveAppointmentConfirmation(accountId, "2025-06-02", "2025-06-05", 0, 0, false, 1, 1, 2, "DESC").Select(c => (c.AppointmentId, c.TotalCount)));
        }

        [Fact]
        public void DateWiseConfirmationCountsEachDaysAppointmentsAndThoseConfirmed()
        {
            int accountId = Account();
            DateTime day = new DateTime(2025, 6, 2, 9, 0, 0);
            int lead = Lead(accountId, Mar);
            long confirmed = Appointment(lead, day);
            long declined = Appointment(lead, day.AddHours(2));
            Appointment(lead, day.AddDays(2));
            Appointment(lead, day.AddDays(2).AddHours(1), status: AppointmentStatus.Canceled);
            Appointment(lead, day.AddDays(10));
            // Confirmation outcomes are recorded through the HL7 queue item class, one per
            // appointment.
            HL7QueueItem.InsertAppointmentConfirmationDetected(new AppointmentConfirmationDetectedContainer
            { AccountId = accountId, AppointmentId = confirmed, ConfirmationStatusId = (int)AppointmentConfirmationStatus.Confirmed });
            HL7QueueItem.InsertAppointmentConfirmationDetected(new AppointmentConfirmationDetectedContainer
            { AccountId = accountId, AppointmentId = declined, ConfirmationStatusId = (int)AppointmentConfirmationStatus.DidNotConfirm });

            var days = M.RetrieveDateWiseTotalApptConf(accountId, "6/1/2025", "2025-06-05");

            // The first day has two appointments and one confirmed; a did-not-confirm answer is
            // not counted. Two days later the canceled one is dropped, leaving one. The
            // appointment ten days out is past the end.
            Assert.Equal(new[] { (day.Date, 2, 1), (day.Date.AddDays(2), 1, 0) }, days.Select(d => (d.AptDate, d.TotalAppointment, d.TotalConfirmed)));
            Assert.All(days, d => Assert.Equal((accountId, "6/1/2025", "2025-06-05"), (d.AccountId, d.Start, d.End)));
            // A range with no appointments gives an empty list.
            Assert.Empty(M.RetrieveDateWiseTotalApptConf(accountId, "2025-07-01", "2025-07-31"));
        }

        // ------------------------------------------------------------ building and sorting

        [Fact]
        public void BuildMetricsSkipsEmrSourcesAndRowsOfUnlistedSourcesAndSortsByTotalKeepingTies()
        {
            // Source 2 is flagged as EMR and has no row in the built output, even though its count
            // of 9 is the highest.
            var sources = new List<LeadSourceContainer>
            {
                new LeadSourceContainer { LeadSourceId = 1, Name = "Web" }, new LeadSourceContainer { LeadSourceId = 2, Name = "EMR", IsEMR = true },
                new LeadSourceContainer { LeadSourceId = 3, Name = "Ads" }, new LeadSourceContainer { LeadSourceId = 4, Name = "Radio" }
            };
            // Type 1 rows carry a total. The Type 6 row for source 3 becomes its revenue of 800.
            // The Type 0 row for source 1 does not change its total. Source 5 is not in the source
            // list and is dropped.
            var rows = new List<LeadSourceMetricContainer>
            {
                new LeadSourceMetricContainer { LeadSourceId = 1, Type = 1, TotalCount = 2 }, new LeadSourceMetricContainer { LeadSourceId = 2, Type = 1, TotalCount = 9 },
                new LeadSourceMetricContainer { LeadSourceId = 3, Type = 1, TotalCount = 5 }, new LeadSourceMetricContainer { LeadSourceId = 3, Type = 6, TotalCount = 800 },
                new LeadSourceMetricContainer { LeadSourceId = 4, Type = 1, TotalCount = 2 }, new LeadSourceMetricContainer { LeadSourceId = 5, Type = 1, TotalCount = 7 },
                new LeadSourceMetricContainer { LeadSourceId = 1, Type = 0, TotalCount = 40 }
            };

            var built = M.BuildMetrics(rows, sources, 12, Mar, MarEnd);

            // Sorted by total, highest first. Web and Radio tie at 2 and keep their source-list
            // order.
            Assert.Equal(new[] { ("Ads", 5, 800.0), ("Web", 2, 0.0), ("Radio", 2, 0.0) }, built.Select(m => (m.LeadSourceName, m.TotalCount, m.Revenue)));
            var users = M.SortUserMetrics(new List<UserConversionMetric>
            {
                new UserConversionMetric { UserId = 1, TotalCount = 3 }, new UserConversionMetric { UserId = 2, TotalCount = 7 },
                new UserConversionMetric { UserId = 3, TotalCount = 7 }, new UserConversionMetric { UserId = 4, TotalCount = 1 }
            });
            // Totals 7, 7, 3, 1 give the order 2, 3, 1, 4, so the tied users keep their input
            // order.
            Assert.Equal(new[] { 2, 3, 1, 4 }, users.Select(u => u.UserId));
            // An empty list sorts to an empty list.
            Assert.Empty(M.SortMetrics(new List<LeadSourceConversionMetric>()));
        }
    }
}
