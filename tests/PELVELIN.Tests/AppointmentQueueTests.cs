/*
 * Tests AppointmentQueue, which holds appointment push items keyed by account and a lead queue id.
 * A new item is NotSent with LeadId 0, so CheckForPending finds it and CheckForReadyToSend does
 * not. Linking a lead id, through AppointmentQueuePrepareToSend or
 * AppointmentQueueItemUpdateWithLeadId, moves matching items to ReadyToSend.
 * AppointmentQueueUpdateStatus then sets the status and requeue attempts, and can move an item
 * back to pending.
 */
using System;
using System.Linq;
using PELVELIN.BLL.AppointmentQueue;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class AppointmentQueueTests
    {
        /// <summary>
        /// A fixed start time. Each queued item begins some hours after it and lasts 30 minutes.
        /// </summary>
        static readonly DateTime May1 = new DateTime(2024, 5, 1, 9, 0, 0);

        /// <summary>
        /// Queues one push item with fixed text fields and the doctor in DoctorId and DoctorName,
        /// and returns the new item id.
        /// </summary>
        static long Queue(int accountId, long leadQueueId, string doctor, int hours = 0) =>
            AppointmentQueue.AppointmentQueueInsert(new AppointmentPushItemContainer
            {
                AccountId = accountId, LeadQueueId = leadQueueId, StartTime = May1.AddHours(hours), EndTime = May1.AddHours(hours).AddMinutes(30),
                LocationId = "L1", LocationName = "Downtown", Notes = "First visit", DoctorId = "D-" + doctor, DoctorName = doctor,
                ProcedureId = "P7", ProcedureName = "Botox", AppointmentType = "Consult", AppointmentStatus = "Booked"
            });

        /// <summary>
        /// The ready check takes no account, so results are narrowed to this test's account.
        /// </summary>
        static AppointmentPushItemContainer[] Ready(int accountId) =>
            AppointmentQueue.AppointmentQueueItem_CheckForReadyToSend().Where(a => a.AccountId == accountId).ToArray();

        [Fact]
        public void QueuedAppointmentsWaitForTheirLeadThenAreReadyToSend()
        {
            int accountId = Db.NewId();
            long leadQueueId = Db.NewId(), leadId = Db.NewId();
            long first = Queue(accountId, leadQueueId, "Dr Hart");
            long second = Queue(accountId, leadQueueId, "Dr Bell", 2);

            // Returns a single item, here the first one queued for this account and queue id.
            var pending = AppointmentQueue.AppointmentQueueItem_CheckForPending(accountId, leadQueueId);

            Assert.True(first > 0 && second > first);
            Assert.Equal(first, pending.Id);
            Assert.Equal(new[] { "L1", "Downtown", "First visit", "D-Dr Hart", "Dr Hart", "P7", "Botox", "Consult", "Booked" },
                new[] { pending.LocationId, pending.LocationName, pending.Notes, pending.DoctorId, pending.DoctorName, pending.ProcedureId,
                        pending.ProcedureName, pending.AppointmentType, pending.AppointmentStatus });
            Assert.Equal(new[] { May1, May1.AddMinutes(30) }, new[] { pending.StartTime, pending.EndTime });
            Assert.Equal(new[] { leadQueueId, 0 }, new[] { pending.LeadQueueId, pending.LeadId });
            Assert.Equal((int)AppointmentPushItemStatus.NotSent, pending.PushStatusId);
            Assert.NotEqual(DateTime.MinValue, pending.CreateDate);
            Assert.Empty(Ready(accountId));

            // Arguments run queue id, account, lead. Both items on that queue become ready with
            // the lead id set.
            AppointmentQueue.AppointmentQueuePrepareToSend(leadQueueId, accountId, leadId);

            var ready = Ready(accountId);
            Assert.Equal(new[] { first, second }, ready.Select(a => (long)a.Id));
            Assert.All(ready, a => Assert.Equal(leadId, a.LeadId));
            Assert.All(ready, a => Assert.Equal((int)AppointmentPushItemStatus.ReadyToSend, a.PushStatusId));
            // Once items are ready nothing is pending, and the lookup returns an object with Id 0.
            Assert.Equal(0, AppointmentQueue.AppointmentQueueItem_CheckForPending(accountId, leadQueueId).Id);
        }

        [Fact]
        public void UpdateWithLeadIdLinksOnlyThatAccountsQueueItem()
        {
            int accountId = Db.NewId(), otherAccount = Db.NewId();
            long leadQueueId = Db.NewId(), leadId = Db.NewId();
            long mine = Queue(accountId, leadQueueId, "Dr Hart");
            long otherQueueId = Db.NewId();
            long otherItem = Queue(accountId, otherQueueId, "Dr Bell");
            long theirs = Queue(otherAccount, leadQueueId, "Dr Cole");

            // Argument order differs from PrepareToSend: account, lead, queue id. Only items
            // matching both the account and the queue id are linked.
            AppointmentQueue.AppointmentQueueItemUpdateWithLeadId(accountId, leadId, leadQueueId);

            Assert.Equal(new[] { mine }, Ready(accountId).Select(a => (long)a.Id));
            Assert.Empty(Ready(otherAccount));
            Assert.Equal(theirs, AppointmentQueue.AppointmentQueueItem_CheckForPending(otherAccount, leadQueueId).Id);
            Assert.Equal(otherItem, AppointmentQueue.AppointmentQueueItem_CheckForPending(accountId, otherQueueId).Id);
            Assert.Equal(0, AppointmentQueue.AppointmentQueueItem_CheckForPending(Db.NewId(), leadQueueId).Id);
        }

        [Fact]
        public void StatusUpdatesMoveItemsAndRecordRequeueAttempts()
        {
            int accountId = Db.NewId();
            long leadQueueId = Db.NewId();
            long requeued = Queue(accountId, leadQueueId, "Dr Hart");
            long sent = Queue(accountId, leadQueueId, "Dr Bell");
            long failed = Queue(accountId, Db.NewId(), "Dr Cole");
            // Only the two items on leadQueueId become ready; the third stays pending.
            AppointmentQueue.AppointmentQueuePrepareToSend(leadQueueId, accountId, Db.NewId());

            // The third argument is stored as RequeueAttempts, and a ProcessedTimeStamp is set.
            AppointmentQueue.AppointmentQueueUpdateStatus(requeued, (int)AppointmentPushItemStatus.ReadyToSend, 3);
            AppointmentQueue.AppointmentQueueUpdateStatus(sent, (int)AppointmentPushItemStatus.Sent, 0);
            AppointmentQueue.AppointmentQueueUpdateStatus(failed, (int)AppointmentPushItemStatus.Error_BadDoctorId, 1);

            // The Sent item drops out of the ready list, leaving only the one set back to
            // ReadyToSend.
            var ready = Ready(accountId).Single();
            Assert.Equal(requeued, ready.Id);
            Assert.Equal(3, ready.RequeueAttempts);
            Assert.NotEqual(DateTime.MinValue, ready.ProcessedTimeStamp);
            // Setting NotSent moves the item back to pending with the new attempt count, so it
            // leaves the ready list.
            AppointmentQueue.AppointmentQueueUpdateStatus(requeued, (int)AppointmentPushItemStatus.NotSent, 4);
            var again = AppointmentQueue.AppointmentQueueItem_CheckForPending(accountId, leadQueueId);
            Assert.Equal(new long[] { requeued, 4 }, new long[] { again.Id, again.RequeueAttempts });
            Assert.Empty(Ready(accountId));
        }
    }
}
