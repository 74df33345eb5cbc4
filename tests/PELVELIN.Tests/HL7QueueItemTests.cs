/*
 * Exercises the HL7 queue business layer against a live database. Each test draws fresh account
 * and entity ids from Db.NewId and queues messages through the local Queue helpers. It reads them
 * back with the Retrieve calls and changes their state with the mark and count calls. Calls that
 * return rows for all accounts are filtered to the test's account, so each test checks only its
 * own rows. The tests cover messages keyed by account, entity and type, pushed queries with entity
 * id 0, lead push items that workers claim and release, and detected appointment confirmations
 * joined to account, lead and activity rows inserted with raw SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELVELIN.BLL.HL7QueueItem;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class HL7QueueItemTests
    {
        /// <summary>
        /// Fixed queue time, used where a test needs a DateQueued it can compare exactly.
        /// </summary>
        static readonly DateTime May1 = new DateTime(2024, 5, 1, 9, 0, 0);

        /// <summary>
        /// Overload for ordinary message types: it casts the enum to int and forwards to the
        /// raw-int overload, which the pushed-query test calls directly with a type from another
        /// enum.
        /// </summary>
        static int Queue(int account, long entity, HL7MessageTypes type, string messageId, DateTime? queued = null) =>
            Queue(account, entity, (int)type, messageId, queued);

        /// <summary>
        /// Fills only the fields the tests vary and returns the new queue id from Insert. A null
        /// queued time is passed through, and the first test shows that the stored time then comes
        /// back as roughly now.
        /// </summary>
        static int Queue(int account, long entity, int type, string messageId, DateTime? queued = null) =>
            HL7QueueItem.Insert(new HL7QueueItemContainer
            {
                AccountId = account, EntityId = entity, MessageTypeId = type, HL7MessageId = messageId, DateQueued = queued
            });

        [Fact]
        public void QueuedMessagesAreRetrievedByEntityAndType()
        {
            int account = Db.NewId();
            long lead = Db.NewId(), appointment = Db.NewId();
            int patientId = Queue(account, lead, HL7MessageTypes.New_Patient, $"M{account}.{lead}", May1);
            int apptId = Queue(account, appointment, HL7MessageTypes.PullData_IndividualAppt, $"M{account}.{appointment}");

            // Retrieve keys on account, entity and type together, so two rows under one account
            // are told apart by entity and type.
            var patient = HL7QueueItem.Retrieve(account, lead, (int)HL7MessageTypes.New_Patient);
            var appt = HL7QueueItem.Retrieve(account, appointment, (int)HL7MessageTypes.PullData_IndividualAppt);

            // The tuple compares the stored fields in one check: a fresh row is unsent with 0
            // requeue attempts, and the explicit queue time comes back unchanged.
            Assert.Equal(($"M{account}.{lead}", lead, account, false, (DateTime?)May1, 0),
                (patient.HL7MessageId, patient.EntityId, patient.AccountId, patient.SentFlag, patient.DateQueued, patient.RequeueAttempts));
            // Entity type is never passed to Insert, so this shows it is derived from the message
            // type: a new-patient message is filed under the lead entity type.
            Assert.Equal((int)HL7EntityTypes.Lead, patient.EntityTypeId);
            Assert.Equal($"M{account}.{appointment}", appt.HL7MessageId);
            // No queue time was given, so the stored time must be near now; the window allows for
            // delay between the insert and the check.
            Assert.InRange(appt.DateQueued.Value, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
            // Queue ids grow with insert order, and Retrieve returns the id that Insert returned.
            Assert.True(patientId > 0 && apptId > patientId);
            Assert.Equal(new long[] { patientId, apptId }, new[] { patient.QueueMessageId, appt.QueueMessageId });
            // A type with no matching row yields an empty item with QueueMessageId 0 rather than
            // null.
            Assert.Equal(0, HL7QueueItem.Retrieve(account, lead, (int)HL7MessageTypes.PullData_IndividualAppt).QueueMessageId);
        }

        [Fact]
        public void IncreaseSentCountCountsOnTheLatestMessage()
        {
            int account = Db.NewId();
            long lead = Db.NewId();
            // Two messages share account, entity and type; only the later one should be counted.
            Queue(account, lead, HL7MessageTypes.New_Patient, "first");
            Queue(account, lead, HL7MessageTypes.New_Patient, "second");

            // IncreaseSentCount returns the new attempt count, 1 and then 2; an entity with no
            // message gives 0.
            Assert.Equal(1, HL7QueueItem.IncreaseSentCount(account, lead, (int)HL7MessageTypes.New_Patient));
            Assert.Equal(2, HL7QueueItem.IncreaseSentCount(account, lead, (int)HL7MessageTypes.New_Patient));
            Assert.Equal(0, HL7QueueItem.IncreaseSentCount(account, Db.NewId(), (int)HL7MessageTypes.New_Patient));

            // Retrieve also returns the later message, which now shows 2 attempts and a set
            // requeue date.
            var latest = HL7QueueItem.Retrieve(account, lead, (int)HL7MessageTypes.New_Patient);
            Assert.Equal(("second", 2), (latest.HL7MessageId, latest.RequeueAttempts));
            Assert.NotEqual(DateTime.MinValue, latest.DateRequeued);
            // Looking up the earlier message by its HL7 id shows its count stayed at 0; the lookup
            // also finds messages queued with a new-patient type.
            var first = HL7QueueItem.RetrieveQueryByHL7Id(account, "first");
            Assert.Equal(0, first.RequeueAttempts);
            Assert.NotEqual(0, first.QueueMessageId);
        }

        [Fact]
        public void MarkSentFindsTheMessageByQueueIdOrHL7IdAndAccountZeroMeansAny()
        {
            int account = Db.NewId();
            long a = Db.NewId(), b = Db.NewId(), c = Db.NewId();
            string idB = $"M{account}.{b}", idC = $"M{account}.{c}";
            // Three entities, so each MarkSent overload acts on its own row.
            Queue(account, a, HL7MessageTypes.New_Patient, $"M{account}.{a}");
            Queue(account, b, HL7MessageTypes.New_Patient, idB);
            Queue(account, c, HL7MessageTypes.New_Patient, idC);
            // Re-reads the row on each call, so every check sees the stored flag.
            HL7QueueItem Item(long entity) => HL7QueueItem.Retrieve(account, entity, (int)HL7MessageTypes.New_Patient);

            Assert.True(HL7QueueItem.MarkSent(account, Item(a).QueueMessageId));
            // The right HL7 id under an unknown account returns false and leaves the row unsent.
            Assert.False(HL7QueueItem.MarkSent(Db.NewId(), idB));
            Assert.False(Item(b).SentFlag);
            HL7QueueItem.MarkSent(account, idB);
            // The single-argument overload marks by HL7 id with no account given.
            HL7QueueItem.MarkSent(idC);

            Assert.All(new[] { a, b, c }.Select(Item), i => Assert.True(i.SentFlag));
            // Every path stamps DateSent with the current time.
            Assert.All(new[] { a, b, c }.Select(Item), i => Assert.InRange(i.DateSent.Value, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5)));
        }

        [Fact]
        public void PushedQueriesComeOldestFirstUntilSentAndAreFoundByHL7Id()
        {
            int account = Db.NewId();
            // Pushed queries use a MessageTypeEnum value and entity id 0, queued through the int
            // overload.
            int query = (int)MessageTypeEnum.InternalEventMonitor;
            Queue(account, 0, query, "Q1");
            Queue(account, 0, query, "Q2");
            // A new-patient message under the same account must not show up as a pushed query.
            Queue(account, Db.NewId(), HL7MessageTypes.New_Patient, "P1");

            // RetrievePushedQueries returns one item, the oldest unsent query, reported under the
            // HL7 query entity type.
            var first = HL7QueueItem.RetrievePushedQueries(account);
            Assert.Equal(("Q1", (int)EntityTypeEnum.HL7Query), (first.HL7MessageId, first.EntityTypeId));
            // Marking the head sent moves the next query to the front; once both are sent, the
            // call returns an empty item with id 0.
            HL7QueueItem.MarkSent(account, "Q1");
            Assert.Equal("Q2", HL7QueueItem.RetrievePushedQueries(account).HL7MessageId);
            HL7QueueItem.MarkSent(account, "Q2");
            Assert.Equal(0, HL7QueueItem.RetrievePushedQueries(account).QueueMessageId);

            // A sent query stays findable by HL7 id with its flag and type, but only under its own
            // account.
            var sent = HL7QueueItem.RetrieveQueryByHL7Id(account, "Q1");
            Assert.Equal((first.QueueMessageId, true, query), (sent.QueueMessageId, sent.SentFlag, sent.MessageTypeId));
            Assert.Equal(0, HL7QueueItem.RetrieveQueryByHL7Id(Db.NewId(), "Q1").QueueMessageId);
        }

        /// <summary>
        /// Takes the pending lead push items for all accounts and keeps this account's; the tests
        /// expect them in insert order.
        /// </summary>
        static List<LeadPushItemContainer> Pushes(int account) =>
            HL7QueueItem.RetrieveCloudPushRequests().Where(p => p.AccountId == account).ToList();

        [Fact]
        public void LeadPushItemsAreQueuedAndLeaveTheQueueWhenSentOrNotSent()
        {
            int account = Db.NewId();
            long lead1 = Db.NewId(), lead2 = Db.NewId(), lead3 = Db.NewId(), apptQueue = Db.NewId();
            // Only the second item carries an appointment queue id; the others pass 0.
            var ids = new[] { HL7QueueItem.InsertLeadPushItem(account, lead1, Db.NewId(), 0),
                HL7QueueItem.InsertLeadPushItem(account, lead2, Db.NewId(), apptQueue), HL7QueueItem.InsertLeadPushItem(account, lead3, Db.NewId(), 0) };

            var queued = Pushes(account);
            Assert.Equal(ids, queued.Select(p => p.QueueId));
            Assert.Equal(new[] { lead1, lead2, lead3 }, queued.Select(p => p.LeadId));
            Assert.Equal(new[] { 0, apptQueue, 0 }, queued.Select(p => p.AppointmentQueueId));
            // New push items have an empty-string process id, not null, and no requeue attempts.
            Assert.All(queued, p => Assert.Equal(("", 0), (p.ProcessId, p.RequeueAttempts)));

            // Both sent and not-sent take an item off the pending list; the wrong account changes
            // nothing and returns false.
            Assert.True(HL7QueueItem.MarkCloudSent(account, queued[0].QueueId));
            Assert.True(HL7QueueItem.MarkCloudNotSent(account, queued[1].QueueId));
            Assert.False(HL7QueueItem.MarkCloudSent(Db.NewId(), queued[2].QueueId));

            Assert.Equal(new[] { lead3 }, Pushes(account).Select(p => p.LeadId));
        }

        [Fact]
        public void AClaimedItemKeepsItsProcessAndARequeueReleasesIt()
        {
            int account = Db.NewId();
            HL7QueueItem.InsertLeadPushItem(account, Db.NewId(), Db.NewId(), 0);
            var item = Pushes(account).Single();

            // A claim is exclusive: the first worker wins, and a second claim on the same item
            // returns false.
            Assert.True(HL7QueueItem.MarkCloudInProcess(account, item.QueueId, "worker-a"));
            Assert.False(HL7QueueItem.MarkCloudInProcess(account, item.QueueId, "worker-b"));

            // The stored process id names the winner, and the claimed item leaves the pending
            // list; a lookup under another account returns an empty string.
            Assert.Equal("worker-a", HL7QueueItem.LeadPushItemRetrieveProcessId(account, item.QueueId));
            Assert.Empty(Pushes(account));
            Assert.Equal("", HL7QueueItem.LeadPushItemRetrieveProcessId(Db.NewId(), item.QueueId));

            // MarkCloudRequeued stores the item's requeue date and attempts and clears its
            // process, which puts it back in the pending list.
            item.DateRequeued = May1;
            item.RequeueAttempts = 1;
            Assert.True(HL7QueueItem.MarkCloudRequeued(item));

            var requeued = Pushes(account).Single();
            Assert.Equal((item.QueueId, (DateTime?)May1, 1, ""), (requeued.QueueId, requeued.DateRequeued, requeued.RequeueAttempts, requeued.ProcessId));
            // After the release, another worker can claim the same item.
            HL7QueueItem.MarkCloudInProcess(account, item.QueueId, "worker-b");
            Assert.Equal("worker-b", HL7QueueItem.LeadPushItemRetrieveProcessId(account, item.QueueId));
        }

        [Fact]
        public void DetectedConfirmationsCarryTheirHL7IdsUntilMarkedProcessed()
        {
            // The account, lead and activity rows are inserted directly because the confirmation
            // list reads the HL7 ids and the EMR type from them.
            int account = Db.Insert("INSERT INTO Account (strNameOfPractice, HL7MRSSystemType) VALUES (@n, @e)",
                ("@n", "Lakeview Eye"), ("@e", (int)PELVELIN.BLL.Account.EMRTypes.NexTech));
            int lead = Db.Insert("INSERT INTO Lead (intAccountId, HL7PatientId) VALUES (@a, @h)", ("@a", account), ("@h", "PAT-9"));
            long appt1 = Db.Insert("INSERT INTO LeadActivity (intLeadID, HL7Id) VALUES (@l, @h)", ("@l", lead), ("@h", "APT-1"));
            long appt2 = Db.Insert("INSERT INTO LeadActivity (intLeadID, HL7Id) VALUES (@l, @h)", ("@l", lead), ("@h", "APT-2"));
            // Only the account, appointment and status are supplied; the lead, the HL7 ids and the
            // EMR type appear on retrieval.
            long id1 = HL7QueueItem.InsertAppointmentConfirmationDetected(new AppointmentConfirmationDetectedContainer
            {
                AccountId = account, AppointmentId = appt1, ConfirmationStatusId = (int)AppointmentConfirmationStatus.Confirmed
            });
            long id2 = HL7QueueItem.InsertAppointmentConfirmationDetected(new AppointmentConfirmationDetectedContainer
            {
                AccountId = account, AppointmentId = appt2, ConfirmationStatusId = (int)AppointmentConfirmationStatus.LeftMessage
            });
            List<AppointmentConfirmationDetectedContainer> Mine() =>
                HL7QueueItem.RetrieveDetectedAppointmentConfirmations().Where(c => c.AccountId == account).ToList();

            var active = Mine();
            Assert.Equal(new[] { appt1, appt2 }, active.Select(c => c.AppointmentId));
            Assert.Equal(new[] { id1, id2 }, active.Select(c => c.Id));
            Assert.Equal(new[] { "APT-1", "APT-2" }, active.Select(c => c.AppointmentHL7Id));
            Assert.Equal(new[] { 1, 3 }, active.Select(c => c.ConfirmationStatusId));
            // Each confirmation carries its lead id and patient HL7 id, the account's EMR type,
            // and a status of 0 while unprocessed.
            Assert.All(active, c => Assert.Equal(((long)lead, "PAT-9", (int)PELVELIN.BLL.Account.EMRTypes.NexTech, 0), (c.LeadId, c.LeadHL7Id, c.EMRTypeId, c.StatusId)));

            // Marking under the wrong account fails; the right account removes the second
            // confirmation and leaves only the first.
            Assert.False(HL7QueueItem.MarkAppointmentConfirmationAsProcessed(Db.NewId(), active[0].Id));
            Assert.True(HL7QueueItem.MarkAppointmentConfirmationAsProcessed(account, active[1].Id));

            Assert.Equal(new[] { appt1 }, Mine().Select(c => c.AppointmentId));
        }
    }
}
