/*
 * Tests reminder jobs against a live database. The Schedule helper inserts text reminders due a
 * given number of hours from now. The tests read them back through the future, past, completed and
 * pending lists, or change them with Update and UpdateStatus. The three reminder lists take a rep
 * id, an account id, a see-all flag, a zero-based page index and a page size, and they report the
 * full match count through an out parameter whatever page is asked for.
 */
using System;
using System.Linq;
using PELVELIN.BLL.Job;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class JobTests
    {
        /// <summary>
        /// Every job is a text reminder and the helper returns its new id; a negative hours value
        /// makes a reminder that is already due.
        /// </summary>
        static int Schedule(int accountId, int repId, string message, double hours, long activityId = 0)
        {
            return Job.Insert(new JobContainer
            {
                AccountId = accountId,
                RepId = repId,
                ActivityId = activityId,
                Message = message,
                TypeId = (int)JobTypes.Reminder,
                NotificationTypeId = (int)NotificationTypes.Text,
                TimeStamp = DateTime.Now.AddHours(hours)
            });
        }

        [Fact]
        public void RemindersComeBackPendingAndFutureWithTheAccountAndRep()
        {
            // Real account and member rows are needed here because the future list fills in the
            // account name and rep details from them; the other tests use bare ids.
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@name)", ("@name", "Lakeside Dermatology"));
            int repId = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName, strEmail) VALUES (@a, @f, @l, @e)",
                ("@a", accountId), ("@f", "Ana"), ("@l", "Ruiz"), ("@e", "ana@example.com"));
            int first = Schedule(accountId, repId, "Call back", 2);
            int second = Schedule(accountId, repId, "Confirm", 26);

            // Rep view: account 0, see-all off, first page of ten.
            var future = Job.RetrieveFutureReminders(repId, 0, false, 0, 10, out int total);

            Assert.Equal(2, total);
            // Results are ordered by due time, so the 2-hour reminder comes before the 26-hour
            // one.
            Assert.Equal(new long[] { first, second }, future.Select(j => j.Id));
            Assert.Equal(new[] { "Call back", "Confirm" }, future.Select(j => j.Message));
            Assert.All(future, j => Assert.Equal("Lakeside Dermatology", j.AccountName));
            Assert.All(future, j => Assert.Equal("Ana", j.RepFirstName));
            Assert.All(future, j => Assert.Equal("ana@example.com", j.RepEmail));
            Assert.All(future, j => Assert.Equal((int)NotificationTypes.Text, j.NotificationTypeId));
            // The pending list spans all accounts, so it is narrowed to this test's account.
            var pending = Job.RetrievePending().Where(j => j.AccountId == accountId).ToList();
            Assert.Equal(new long[] { first, second }, pending.Select(j => j.Id));
            Assert.All(future.Concat(pending), j => Assert.Equal(repId, j.RepId));
        }

        [Fact]
        public void UpdateRewritesTheReminderItNames()
        {
            int repId = Db.NewId();
            int jobId = Schedule(Db.NewId(), repId, "Draft", 3);

            // The container carries only the id, rep, message and time; Update finds the job by Id
            // and returns that id.
            int updated = Job.Update(new JobContainer { Id = jobId, RepId = repId, Message = "Final", TimeStamp = DateTime.Now.AddHours(5) });

            Assert.Equal(jobId, updated);
            var future = Job.RetrieveFutureReminders(repId, 0, false, 0, 10, out int total);
            Assert.Equal(1, total);
            Assert.Equal("Final", future.Single().Message);
        }

        [Fact]
        public void UpdateStatusByJobIdCompletesThatReminderOnly()
        {
            int accountId = Db.NewId(), repId = Db.NewId();
            int done = Schedule(accountId, repId, "Done", 1);
            int open = Schedule(accountId, repId, "Open", 2);

            // A job id is given, so the activity id 0 is ignored and only that job changes.
            Assert.True(Job.UpdateStatus(done, 0, (int)JobStatus.Completed));

            var completed = Job.RetrieveCompletedReminders(repId, 0, false, 0, 10, out int completedTotal);
            Assert.Equal(1, completedTotal);
            Assert.Equal(done, completed.Single().Id);
            // Completing a reminder stamps its sent date.
            Assert.NotEqual(DateTime.MinValue, completed.Single().SentDate);
            var future = Job.RetrieveFutureReminders(repId, 0, false, 0, 10, out int futureTotal);
            Assert.Equal(open, future.Single().Id);
        }

        [Fact]
        public void UpdateStatusByActivityIdWhenNoJobIdIsGiven()
        {
            int accountId = Db.NewId(), repId = Db.NewId();
            long activityId = Db.NewId();
            int job = Schedule(accountId, repId, "From activity", 1, activityId);

            // With job id 0 the status is applied through the activity id; an unknown activity or
            // an unknown job id returns false.
            Assert.True(Job.UpdateStatus(0, activityId, (int)JobStatus.Deleted));
            Assert.False(Job.UpdateStatus(0, Db.NewId(), (int)JobStatus.Deleted));
            Assert.False(Job.UpdateStatus(Db.NewId(), 0, (int)JobStatus.Completed));

            // A deleted reminder leaves both the future list and the pending list.
            Job.RetrieveFutureReminders(repId, 0, false, 0, 10, out int futureTotal);
            Assert.Equal(0, futureTotal);
            Assert.DoesNotContain(Job.RetrievePending(), j => j.Id == job);
        }

        [Fact]
        public void SeeAllListsTheAccountsRemindersInsteadOfTheReps()
        {
            int accountId = Db.NewId(), repId = Db.NewId(), otherRep = Db.NewId();
            int mine = Schedule(accountId, repId, "Mine", 1);
            int theirs = Schedule(accountId, otherRep, "Theirs", 2);
            Schedule(Db.NewId(), repId, "Other account", 3);

            // With see-all, the list shows every rep's reminders in the account; without it, the
            // list is the rep's own reminders, including one under another account.
            var account = Job.RetrieveFutureReminders(repId, accountId, true, 0, 10, out int accountTotal);
            var rep = Job.RetrieveFutureReminders(repId, accountId, false, 0, 10, out int repTotal);

            Assert.Equal(2, accountTotal);
            Assert.Equal(new long[] { mine, theirs }, account.Select(j => j.Id));
            Assert.Equal(2, repTotal);
            Assert.Equal(new[] { "Mine", "Other account" }, rep.Select(j => j.Message));
        }

        [Fact]
        public void PagesFollowIndexAndSizeAndAPagePastTheEndIsEmpty()
        {
            int accountId = Db.NewId(), repId = Db.NewId();
            // Reminders are due in 1, 2 and 3 hours, so due order matches insert order.
            var ids = new[] { 1, 2, 3 }.Select(h => (long)Schedule(accountId, repId, "R" + h, h)).ToList();

            // With a page size of 2, page 0 holds the first two reminders, page 1 the third, and
            // page 5 nothing, while the total stays 3.
            var page0 = Job.RetrieveFutureReminders(repId, accountId, false, 0, 2, out int total0);
            var page1 = Job.RetrieveFutureReminders(repId, accountId, false, 1, 2, out int total1);
            var past = Job.RetrieveFutureReminders(repId, accountId, false, 5, 2, out int total5);

            Assert.Equal(ids.Take(2), page0.Select(j => j.Id));
            Assert.Equal(ids.Skip(2), page1.Select(j => j.Id));
            Assert.Empty(past);
            Assert.All(new[] { total0, total1, total5 }, t => Assert.Equal(3, t));
        }

        [Fact]
        public void PastRemindersAreTheOnesWhoseTimeHasCome()
        {
            int accountId = Db.NewId(), repId = Db.NewId();
            int due = Schedule(accountId, repId, "Due", -1);
            Schedule(accountId, repId, "Later", 1);

            // Past reminders are the ones whose due time is before now; the reminder due in an
            // hour is left out.
            var past = Job.RetrievePastReminders(repId, accountId, true, 0, 10, out int total);

            Assert.Equal(1, total);
            Assert.Equal(due, past.Single().Id);
        }
    }
}
