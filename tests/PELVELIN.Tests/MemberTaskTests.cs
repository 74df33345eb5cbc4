/*
 * Checks the MemberTask lists built from lead activities that carry a reminder. The past-due and
 * future lists work by account or rep within a date window and come a page at a time with a total.
 * The hot list holds a rep's tasks due by the end of today. The tests also cover completing and
 * reopening a task, and moving a lead's open tasks to the rep named on a reassignment activity.
 * Leads, reps and activities are written as raw SQL through Db.Insert.
 */
using System;
using System.Linq;
using PELVELIN.BLL.MemberTask;
using Xunit;

namespace PELVELIN.Tests
{
    public class MemberTaskTests
    {
        /// <summary>
        /// Set once when the class loads, a week either side of now, so every task these tests
        /// create falls inside the window.
        /// </summary>
        static readonly DateTime From = DateTime.Now.AddDays(-7), To = DateTime.Now.AddDays(7);

        static int Lead(int accountId, string first, string last) =>
            Db.Insert("INSERT INTO `Lead` (intAccountId, strCustomerFirstName, strCustomerLastName) VALUES (@a, @f, @l)", ("@a", accountId), ("@f", first), ("@l", last));

        static int Rep(int accountId, string first, string last) =>
            Db.Insert("INSERT INTO Member (intAccountID, intContactType, strFirstName, strLastName) VALUES (@a, 2, @f, @l)", ("@a", accountId), ("@f", first), ("@l", last));

        // A lead activity with a reminder due in the given hours (type 7 Set_Reminder unless told).
        static int Task(int leadId, int repId, double hours, string subject, int type = 7, bool reminder = true) =>
            Db.Insert("INSERT INTO LeadActivity (intLeadID, intRepID, intActivityType, strStaffComments, boolReminder, dtReminder, strReminderSubject) VALUES (@l, @r, @t, @c, @b, @d, @s)",
                ("@l", leadId), ("@r", repId), ("@t", type), ("@c", "note: " + subject), ("@b", reminder), ("@d", DateTime.Now.AddHours(hours)), ("@s", subject));

        [Fact]
        public void PastDueAndFutureTasksComeWithTheLeadAndRep()
        {
            int accountId = Db.NewId();
            int ana = Rep(accountId, "Ana", "Ruiz"), ben = Rep(accountId, "Ben", "Stone");
            int lead = Lead(accountId, "Cleo", "Dunn");
            int late = Task(lead, ana, -30, "Call back");
            int due = Task(lead, ben, -2, "Send quote", type: 48);
            int next = Task(lead, ana, 30, "Follow up", type: 13);
            // A false reminder flag keeps this activity out of the lists, as the Single below
            // shows.
            Task(lead, ana, 60, "Not a task", reminder: false);
            // This task belongs to another account's lead, so the account-wide list must leave it
            // out.
            Task(Lead(Db.NewId(), "Other", "Account"), ana, -3, "Elsewhere");

            var pastDue = MemberTask.PastDueListRetrieveByAccountId(accountId, From, To, 0, 10);
            // Past-due tasks run oldest reminder first, and the type 48 task counts alongside the
            // reminder type.
            Assert.Equal(new long[] { late, due }, pastDue.Select(t => t.ActivityId));
            // Here Description is the reminder subject, while the future and hot lists carry the
            // staff comment with its note: prefix.
            Assert.Equal(new[] { "Call back", "Send quote" }, pastDue.Select(t => t.Description));
            Assert.Equal(new[] { "Ana", "Ben" }, pastDue.Select(t => t.RepFirstName));
            Assert.All(pastDue, t => Assert.Equal("Cleo", t.LeadFirstName));
            // TotalCount counts all matching rows, 2 here, on every row.
            Assert.All(pastDue, t => Assert.Equal(2, t.TotalCount));
            Assert.Equal(new long[] { late }, MemberTask.PastDueListRetrieveByMemberId(accountId, ana, From, To, 0, 10).Select(t => t.ActivityId));

            var future = MemberTask.FutureListRetrieveByMemberId(accountId, ana, From, To, 0, 10).Single();
            Assert.Equal(new object[] { (long)next, (long)lead, "note: Follow up", "Ruiz" }, new object[] { future.ActivityId, future.LeadId, future.Description, future.RepLastName });
            // TimeStamp is the reminder time, about 30 hours ahead.
            Assert.True(future.TimeStamp > DateTime.Now.AddHours(29));
            Assert.Empty(MemberTask.FutureListRetrieveByMemberId(accountId, ben, From, To, 0, 10));
            // Moving To to one hour from now drops the 30-hour task.
            Assert.Empty(MemberTask.FutureListRetrieveByMemberId(accountId, ana, From, DateTime.Now.AddHours(1), 0, 10));
        }

        [Fact]
        public void ListsComeAPageAtATimeWithTheTotal()
        {
            int accountId = Db.NewId(), rep = Rep(accountId, "Dee", "Ames");
            int lead = Lead(accountId, "Eve", "Burr");
            // The three tasks are 40, 30 and 20 hours overdue, so their ids are also in due order.
            var ids = new[] { -40, -30, -20 }.Select(h => (long)Task(lead, rep, h, "T" + h)).ToList();

            var page0 = MemberTask.PastDueListRetrieveByMemberId(accountId, rep, From, To, 0, 2);
            var page1 = MemberTask.PastDueListRetrieveByMemberId(accountId, rep, From, To, 1, 2);

            // The page index is zero-based with size 2: page 0 holds the first two, page 1 the
            // third, page 2 nothing, and each row reports the total of 3.
            Assert.Equal(ids.Take(2), page0.Select(t => t.ActivityId));
            Assert.Equal(ids.Skip(2), page1.Select(t => t.ActivityId));
            Assert.All(page0.Concat(page1), t => Assert.Equal(3, t.TotalCount));
            Assert.Empty(MemberTask.PastDueListRetrieveByMemberId(accountId, rep, From, To, 2, 2));
        }

        [Fact]
        public void TheHotListHoldsTheRepsTasksDueByTheEndOfToday()
        {
            int accountId = Db.NewId(), rep = Rep(accountId, "Fox", "Cole"), other = Rep(accountId, "Gil", "Dale");
            int lead = Lead(accountId, "Hana", "Eck");
            int due = Task(lead, rep, -50, "Overdue");
            int now = Task(lead, rep, -1, "Just now");
            Task(lead, rep, 72, "In three days");
            Task(lead, other, -1, "Someone else's");

            var hot = MemberTask.HotListRetrieveByMemberId(accountId, rep);

            // The hot list has the rep's tasks due 50 hours and 1 hour ago, but not the one three
            // days ahead or the other rep's task.
            Assert.Equal(new long[] { due, now }, hot.Select(t => t.ActivityId));
            Assert.Equal(new[] { "note: Overdue", "note: Just now" }, hot.Select(t => t.Description));
            Assert.All(hot, t => Assert.Equal(1, t.TypeId));
            // Another account id finds nothing for the same rep.
            Assert.Empty(MemberTask.HotListRetrieveByMemberId(Db.NewId(), rep));
        }

        [Fact]
        public void ACompletedTaskLeavesTheListsUntilOpenedAgain()
        {
            int accountId = Db.NewId(), rep = Rep(accountId, "Ivo", "Fry");
            int lead = Lead(accountId, "Jan", "Gray");
            int task = Task(lead, rep, -5, "Done soon");
            int other = Task(lead, rep, -4, "Still open");

            // Completing returns true and takes the task off the past-due list; reopening it
            // brings the count back to 2.
            Assert.True(MemberTask.MemberTaskUpdateStatus(accountId, task, true));
            Assert.Equal(new long[] { other }, MemberTask.PastDueListRetrieveByAccountId(accountId, From, To, 0, 10).Select(t => t.ActivityId));
            Assert.True(MemberTask.MemberTaskUpdateStatus(accountId, task, false));
            Assert.Equal(2, MemberTask.PastDueListRetrieveByAccountId(accountId, From, To, 0, 10).Count);
            // A wrong account or an unknown task id gives false.
            Assert.False(MemberTask.MemberTaskUpdateStatus(Db.NewId(), task, true));
            Assert.False(MemberTask.MemberTaskUpdateStatus(accountId, Db.NewId(), true));
        }

        [Fact]
        public void ReassigningALeadMovesItsOpenTasksToTheNewRep()
        {
            int accountId = Db.NewId(), oldRep = Rep(accountId, "Kai", "Hale"), newRep = Rep(accountId, "Liv", "Iser");
            int lead = Lead(accountId, "Mo", "Jett"), otherLead = Lead(accountId, "Nia", "Kerr");
            int first = Task(lead, oldRep, 10, "First");
            int second = Task(lead, oldRep, 20, "Second");
            int done = Task(lead, oldRep, 30, "Done");
            // Completed before the reassignment, this task ends up in neither rep's future list.
            MemberTask.MemberTaskUpdateStatus(accountId, done, true);
            int untouched = Task(otherLead, oldRep, 40, "Other lead");
            // The reassignment activity (17 Reassign_Lead) names the new rep.
            int reassign = Task(lead, newRep, 0, "Reassigned", type: 17, reminder: false);

            // Takes the reassignment activity's id, and the rep on that activity takes over the
            // lead's open tasks.
            Assert.True(MemberTask.MemberTask_ReassignLeadUpdateStatus(accountId, reassign));

            Assert.Equal(new long[] { first, second }, MemberTask.FutureListRetrieveByMemberId(accountId, newRep, From, To, 0, 10).Select(t => t.ActivityId));
            // Tasks of other leads stay with the old rep.
            Assert.Equal(new long[] { untouched }, MemberTask.FutureListRetrieveByMemberId(accountId, oldRep, From, To, 0, 10).Select(t => t.ActivityId));
            // The call returns false when the account or the activity id does not match.
            Assert.False(MemberTask.MemberTask_ReassignLeadUpdateStatus(Db.NewId(), reassign));
            Assert.False(MemberTask.MemberTask_ReassignLeadUpdateStatus(accountId, Db.NewId()));
        }
    }
}
