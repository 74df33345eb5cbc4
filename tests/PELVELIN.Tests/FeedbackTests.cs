/*
 * Exercises patient feedback and the review and feedback-mail reports against a live database.
 * Leads, appointments and activity notes come from ActivityHistoryTests helpers, and member,
 * source and procedure rows from Db. Feedback is written through Feedback.FeedbackAdd or
 * AddOrUpdate and read back through Feedback, which is expected to join the lead, doctor, lead
 * source and procedure names. Status changes go through SiteProvider.Feedback, and deleted
 * feedback drops out of an account's average rating. ScheduledComm and Review rows are inserted
 * with raw SQL, because the reports read them but no call here writes them.
 */
using System;
using System.Linq;
using PELVELIN.BLL.ActivityHistory;
using PELVELIN.BLL.Feedback;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class FeedbackTests
    {
        /// <summary>
        /// Wraps FeedbackAdd with the fields a form sends. The email address is built from the
        /// lowercased name, and appointmentId is narrowed to int for the container.
        /// </summary>
        static int Add(int accountId, long leadId, long appointmentId, int doctorId, double rating, string comment, string name = "Lena")
        {
            return Feedback.FeedbackAdd(new FeedbackContainer
            {
                AccountId = accountId, LeadId = leadId, AppointmentId = (int)appointmentId, DoctorId = doctorId, Rating = rating,
                Comment = comment, Name = name, EmailAddress = name.ToLower() + "@example.com", IsPublish = true, RatingType = 1
            });
        }

        [Fact]
        public void FeedbackFromTheFormComesBackWithLeadDoctorSourceAndProcedure()
        {
            int accountId = Db.NewId();
            int doctor = Db.Member(accountId, "Sam", "Lee"), other = Db.Member(accountId, "Kim", "Ono");
            // LeadSource and Procedures rows let the feedback read-back show their names.
            int sourceId = Db.Insert("INSERT INTO LeadSource (strSourceName) VALUES (@n)", ("@n", "Referral"));
            int procedure = Db.Insert("INSERT INTO Procedures (intAccountId, strProcedureName) VALUES (@a, @n)", ("@a", accountId), ("@n", "LASIK"));
            // The lead carries the source, and the appointment carries the doctor and procedure.
            // So the first feedback, which names the appointment, should read back all of them.
            long leadId = ActivityHistoryTests.Lead(accountId, "Lena", "Park", sourceId: sourceId);
            long appt = ActivityHistoryTests.Appointment(leadId, DateTime.Today.AddDays(-3), doctor, procedureId: procedure);
            int first = Add(accountId, leadId, appt, doctor, 5, "Great care");
            int second = Add(accountId, leadId, 0, doctor, 3.5, "Long wait", "Omar");
            // Feedback for another doctor of the same account, which the by-doctor list must leave
            // out.
            Add(accountId, leadId, 0, other, 1, "Other doctor");

            var f = Feedback.RetrieveById(first);
            Assert.Equal((first, accountId, leadId, 5.0, "Great care", "Lena", "Park"), (f.FeedbackId, f.AccountId, f.LeadId, f.Rating, f.Comment, f.LeadFirstName, f.LeadLastName));
            Assert.Equal((doctor, "Sam", "Lee", sourceId, "Referral"), (f.DoctorId, f.DrFirstName, f.DrLastName, f.LeadSourceId, f.LeadSourceName));
            // New feedback is expected to start with status Valid.
            Assert.Equal((procedure, "LASIK", (int)appt, "Lena", "lena@example.com", true, (int)FeedbackStatus.Valid),
                (f.ProcedureId, f.ProcedureName, f.AppointmentId, f.Name, f.EmailAddress, f.IsPublish, f.Status));
            Assert.NotEqual(DateTime.MinValue, f.CreateDate);

            var byDoctor = Feedback.RetrieveByDoctorId(accountId, doctor);
            // Only this doctor's two feedbacks appear, in the order they were added, with their
            // fractional rating kept.
            Assert.Equal(new[] { first, second }, byDoctor.Select(x => x.FeedbackId));
            Assert.Equal(new[] { 5.0, 3.5 }, byDoctor.Select(x => x.Rating));
            // A matching doctor id is not enough: another account gives an empty list.
            Assert.Empty(Feedback.RetrieveByDoctorId(Db.NewId(), doctor));
            Assert.Equal(0, Feedback.RetrieveById(Db.NewId()).FeedbackId);
        }

        [Fact]
        public void AddOrUpdateStoresFeedbackAndTheAccountListHasEveryOne()
        {
            int accountId = Db.NewId(), doctor = Db.NewId(), sourceId = Db.NewId();
            long leadId = ActivityHistoryTests.Lead(accountId, "Omar");
            // With no FeedbackId, each call adds a row. The second row has no lead, doctor or
            // source.
            int first = Feedback.AddOrUpdate(new FeedbackContainer { AccountId = accountId, LeadId = leadId, Rating = 4, Comment = "Good", DoctorId = doctor, LeadSourceId = sourceId });
            int second = Feedback.AddOrUpdate(new FeedbackContainer { AccountId = accountId, Rating = 2, Comment = "Meh", IsPublish = true });

            // An update without a comment keeps the stored one.
            Assert.Equal(first, Feedback.AddOrUpdate(new FeedbackContainer { FeedbackId = first, AccountId = accountId, Rating = 5, IsPublish = true }));
            // An id that no row has returns 0 and adds nothing.
            Assert.Equal(0, Feedback.AddOrUpdate(new FeedbackContainer { FeedbackId = Db.NewId(), AccountId = accountId, Rating = 1 }));

            var all = Feedback.RetrieveAllByAccountId(accountId);
            Assert.Equal(new[] { first, second }, all.Select(x => x.FeedbackId));
            // The first row shows the update: rating 5 and IsPublish true, while its comment stays
            // "Good".
            Assert.Equal(new[] { 5.0, 2.0 }, all.Select(x => x.Rating));
            Assert.Equal(new[] { "Good", "Meh" }, all.Select(x => x.Comment));
            Assert.Equal((leadId, "Omar", doctor, sourceId, true), (all[0].LeadId, all[0].LeadFirstName, all[0].DoctorId, all[0].LeadSourceId, all[0].IsPublish));
            Assert.Empty(Feedback.RetrieveAllByAccountId(Db.NewId()));
        }

        [Fact]
        public void TheAccountsRatingIsTheAverageOfItsValidFeedback()
        {
            int accountId = Db.NewId();
            // Ratings are 5, 4 and 1. Once c is deleted, the average is (5 + 4) / 2 = 4.5 over a
            // count of 2.
            int a = Add(accountId, 0, 0, 0, 5, "a"), b = Add(accountId, 0, 0, 0, 4, "b"), c = Add(accountId, 0, 0, 0, 1, "c");

            // A status update returns the feedback's id, or 0 when no row has that id.
            Assert.Equal(c, SiteProvider.Feedback.UpdateFeedbackStatus(c, (int)FeedbackStatus.Deleted));
            Assert.Equal(0, SiteProvider.Feedback.UpdateFeedbackStatus(Db.NewId(), (int)FeedbackStatus.Deleted));

            var rating = Feedback.RetrieveByAccountId(accountId);
            Assert.Equal((accountId, 4.5, 2), (rating.AccountId, rating.AverageRating, rating.FeedbackCount));
            // Deleted feedback still reads by id, now with the Deleted status.
            Assert.Equal((int)FeedbackStatus.Deleted, Feedback.RetrieveById(c).Status);
            Assert.Equal(0, Feedback.RetrieveByAccountId(Db.NewId()).FeedbackCount);
        }

        /// <summary>
        /// Inserts a ScheduledComm row of type 5 for the lead and appointment, at the given time
        /// and status. The report below lists these rows.
        /// </summary>
        static int FeedbackMail(long leadId, long appointmentId, DateTime when, int status)
        {
            return Db.Insert("INSERT INTO ScheduledComm (LeadId, AppointmentId, SchedCommTypeId, StatusId, `DateTime`) VALUES (@l, @ap, 5, @s, @d)",
                ("@l", leadId), ("@ap", appointmentId), ("@s", status), ("@d", when));
        }

        [Fact]
        public void MailSentReportListsTheDaysFeedbackMailsAndAMovedMailFollowsItsNewTime()
        {
            int accountId = Db.NewId(), doctor = Db.Member(accountId, "Sam", "Lee");
            long leadId = ActivityHistoryTests.Lead(accountId, "Lena", "Park");
            // The appointment lies two days back, the mails fall on the next day, and that day is
            // the report date.
            DateTime start = DateTime.Today.AddDays(-2).AddHours(9), day = DateTime.Today.AddDays(-1);
            long appt = ActivityHistoryTests.Appointment(leadId, start, doctor);
            int sent = FeedbackMail(leadId, appt, day.AddHours(10), 1);
            int held = FeedbackMail(leadId, appt, day.AddHours(11), 3);
            // This mail starts five days before the report day and is moved onto it below. It
            // shows in the report only because the report follows the updated time.
            int moved = FeedbackMail(leadId, appt, day.AddDays(-5), 1);
            // A type 4 row on the same day, which the report must leave out.
            Db.Insert("INSERT INTO ScheduledComm (LeadId, SchedCommTypeId, StatusId, `DateTime`) VALUES (@l, 4, 1, @d)",
                ("@l", leadId), ("@d", day.AddHours(9)));

            ActivityHistory.UpdateCommunicationDateTime(moved, day.AddHours(12));

            var report = Feedback.RetriveFeedbackMailSentReport(accountId, day.ToString("yyyy-MM-dd"), 0);
            // Rows come in time order (10, 11 and 12 o'clock), so the moved mail is last. Status 1
            // reads back as "Sent" and 3 as "Hold".
            Assert.Equal(new[] { sent, held, moved }, report.Select(r => r.ScheduledCommId));
            Assert.Equal(new[] { day.AddHours(10), day.AddHours(11), day.AddHours(12) }, report.Select(r => r.DateTime));
            Assert.Equal(new[] { "Sent", "Hold", "Sent" }, report.Select(r => r.CommStatus));
            Assert.All(report, r => Assert.Equal(((int)appt, (int)leadId, "Lena", "Park", start, doctor, "Sam", "Lee"),
                (r.AppointmentId, r.intLeadID, r.strCustomerFirstName, r.strCustomerLastName, r.dtScheduleDateTime, r.intSchedulePhyician, r.ProviderFirstName, r.ProviderLastName)));
            // The last argument filters by status: 3 keeps only the held mail, while 0 above keeps
            // all of them.
            Assert.Equal(new[] { held }, Feedback.RetriveFeedbackMailSentReport(accountId, day.ToString("yyyy-MM-dd"), 3).Select(r => r.ScheduledCommId));
            // The moved mail's old day no longer lists it.
            Assert.Empty(Feedback.RetriveFeedbackMailSentReport(accountId, day.AddDays(-5).ToString("yyyy-MM-dd"), 0));
        }

        /// <summary>
        /// A review request is an activity note of the given type on the lead, and a Review row
        /// points at its id.
        /// </summary>
        static long Request(long leadId, ActivityHistoryTypes type)
        {
            return ActivityHistoryTests.Note(leadId, 0, "Review request", (int)type);
        }

        static void Review(int accountId, long requestId, string site, int type, int doctorId, DateTime when)
        {
            Db.Insert("INSERT INTO Review (intAccountId, intLeadActivityID, ReviewSite, ReviewType, intDoctorId, dtCreateDate) VALUES (@a, @r, @s, @t, @d, @w)",
                ("@a", accountId), ("@r", requestId), ("@s", site), ("@t", type), ("@d", doctorId), ("@w", when));
        }

        [Fact]
        public void ReviewReportsCountAndListTheReviewsBySiteRequestAndDoctor()
        {
            int accountId = Db.NewId(), doctor = Db.NewId(), other = Db.NewId();
            long lena = ActivityHistoryTests.Lead(accountId, "Lena", "Park"), omar = ActivityHistoryTests.Lead(accountId, "Omar", "Diaz");
            long mail = Request(lena, ActivityHistoryTypes.Review_Email), text = Request(omar, ActivityHistoryTypes.Review_Text);
            long mail2 = Request(omar, ActivityHistoryTypes.Review_Email);
            // Three reviews fall within the report's three-day range, and the fourth, 30 days
            // later, falls outside it.
            DateTime d = new DateTime(2026, 4, 10, 15, 0, 0);
            Review(accountId, mail, "Google", 1, doctor, d);
            Review(accountId, text, "Google", 1, doctor, d.AddDays(1));
            Review(accountId, mail2, "Yelp", 2, other, d.AddDays(2));
            Review(accountId, mail2, "Yelp", 2, other, d.AddDays(30));

            // Per site, Google has 2 reviews, one from an email request and one from a text. Yelp
            // has 1 in range, from email. ReviewSlNo numbers the rows 1 and 2, and ReviewType
            // carries each site's stored type.
            var consolidated = Feedback.RetriveReviewReportConsolidate(accountId, "2026-04-10", "2026-04-12", 0);
            Assert.Equal(new[] { ("Google", 2, 1, 1, 1, 1), ("Yelp", 1, 1, 0, 2, 2) },
                consolidated.Select(r => (r.ReviewSite, r.ReviewCount, r.EmailCount, r.TextCount, r.ReviewSlNo, r.ReviewType)));
            // A doctor id narrows the summary to that doctor's reviews, which leaves only Yelp.
            Assert.Equal(new[] { "Yelp" }, Feedback.RetriveReviewReportConsolidate(accountId, "2026-04-10", "2026-04-12", other).Select(r => r.ReviewSite));

            var details = Feedback.RetriveReviewReportDetails(accountId, "2026-04-10", "2026-04-12", "", 0, 0);
            // In the details, AppointmentID holds the request note's id, and MessageType follows
            // the note's type.
            Assert.Equal(new[] { ("Google", (int)mail, "Lena", "Email"), ("Google", (int)text, "Omar", "Text"), ("Yelp", (int)mail2, "Omar", "Email") },
                details.Select(r => (r.ReviewSite, r.AppointmentID, r.CustomerFirstName, r.MessageType)));
            Assert.Equal((int)lena, details[0].LeadID);
            Assert.NotEqual(DateTime.MinValue, details[0].CallDate);
            Assert.NotEqual(DateTime.MinValue, details[0].LeadPostDate);
            Assert.Equal(new[] { (int)mail, (int)text }, Feedback.RetriveReviewReportDetails(accountId, "2026-04-10", "2026-04-12", "Google", doctor, 0)
                .Select(r => r.AppointmentID));
            // With a null site and no doctor, the last argument 2 leaves only the Yelp review,
            // whose type is 2.
            Assert.Equal(new[] { (int)mail2 }, Feedback.RetriveReviewReportDetails(accountId, "2026-04-10", "2026-04-12", null, 0, 2).Select(r => r.AppointmentID));
            // Filters combine: no Yelp review belongs to this doctor.
            Assert.Empty(Feedback.RetriveReviewReportDetails(accountId, "2026-04-10", "2026-04-12", "Yelp", doctor, 0));
        }
    }
}
