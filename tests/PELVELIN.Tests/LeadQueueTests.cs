/*
 * Tests the lead queue area against a live database: HL7 patient and appointment messages, revenue
 * queue items, revenue transactions and web API leads. Each kind is inserted, read back through a
 * pending or lookup call, and moved out of the pending set by a processing or status call. The
 * Message helper builds a full HL7 message with a unique message id. IdOf and QueuedAt reach the
 * stored row id and the queue time, which InsertLeadData neither returns nor takes, so ordering
 * and date filters can be checked against fixed times. Calls that return rows for all accounts are
 * filtered to the test's fresh account id.
 */
using System;
using System.Linq;
using PELVELIN.BLL.LeadQueue;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class LeadQueueTests
    {
        static readonly DateTime May1 = new DateTime(2024, 5, 1, 9, 0, 0);

        /// <summary>
        /// Each call draws a new message id. The patient id and email are built from the first
        /// name, so assertions can predict them, and the appointment id stays null unless one is
        /// given.
        /// </summary>
        static LeadQueueContainer Message(int accountId, string first, string last, string appointmentId = null,
            HL7QMessageTypes type = HL7QMessageTypes.NewPatient_ADT04) => new LeadQueueContainer
        {
            AccountId = accountId, HL7MessageId = "MSG-" + Db.NewId(), HL7MessageTypeId = (int)type, PatientHL7Id = "P-" + first,
            FirstName = first, LastName = last, Email = first.ToLower() + "@example.com", Phone1 = "512-555-0101",
            Address = "1 Main St", City = "Austin", StateName = "TX", PostalCode = "78701", IsMale = false,
            AppointmentHL7Id = appointmentId, EmrTypeId = 11
        };

        /// <summary>
        /// InsertLeadData returns only a success flag, so the container is handed back and callers
        /// find the stored row by its HL7 message id.
        /// </summary>
        static LeadQueueContainer Insert(LeadQueueContainer message)
        {
            Assert.True(LeadQueue.InsertLeadData(message));
            return message;
        }

        /// <summary>The account's messages, newest first, as the last-ten call gives them.</summary>
        static long IdOf(int accountId, string hl7MessageId) =>
            LeadQueue.RetrieveLastTenMessages(accountId).Single(m => m.HL7MessageId == hl7MessageId).QueueId;

        /// <summary>Sets when a message was queued (no call of the area sets it).</summary>
        static void QueuedAt(long messageId, DateTime timeStamp) =>
            Db.Insert("UPDATE LeadQueue SET TimeStamp = @t WHERE MessageId = @m", ("@t", timeStamp), ("@m", messageId));

        [Fact]
        public void HL7MessagesWaitInTheQueueUntilProcessed()
        {
            int accountId = Db.NewId();
            var ann = Message(accountId, "Ann", "Lee", "APPT-1");
            // Optional appointment and birth fields are set on the first message only, so the
            // round trip checks them and the second message leaves them empty.
            ann.DateOfBirth = new DateTime(1980, 2, 3);
            ann.AppointmentStartTime = May1;
            ann.AppointmentLocation = "Downtown";
            ann.AppointmentDuration = 30;
            Insert(ann);
            var bob = Message(accountId, "Bob", "Stone");
            // A null sex must come back as null, not false.
            bob.IsMale = null;
            Insert(bob);

            // Pending messages come back in insert order.
            var pending = LeadQueue.RetrieveLeadDataForProcessing().Where(m => m.AccountId == accountId).ToList();

            Assert.Equal(new[] { "Ann", "Bob" }, pending.Select(m => m.FirstName));
            var a = pending[0];
            Assert.Equal(new[] { ann.HL7MessageId, "P-Ann", "Lee", "ann@example.com", "512-555-0101", "1 Main St", "Austin", "TX", "78701", "APPT-1", "Downtown" },
                new[] { a.HL7MessageId, a.PatientHL7Id, a.LastName, a.Email, a.Phone1, a.Address, a.City, a.StateName, a.PostalCode, a.AppointmentHL7Id, a.AppointmentLocation });
            Assert.Equal(new[] { (int)HL7QMessageTypes.NewPatient_ADT04, 30, 11 }, new[] { a.HL7MessageTypeId, a.AppointmentDuration, a.EmrTypeId });
            Assert.Equal(new[] { new DateTime(1980, 2, 3), May1 }, new[] { a.DateOfBirth, a.AppointmentStartTime });
            Assert.False(a.IsMale);
            Assert.Null(pending[1].IsMale);
            Assert.False(a.IsProcessed);

            // The status calls take a queue container built from the message, with MessageId set
            // by hand to the queue row id.
            var queued = LeadQueue.GetLeadQueueContainerFromLeadQueue(a);
            queued.MessageId = a.QueueId.ToString();
            // CheckStatus reports the processed flag: false before marking, true after.
            Assert.False(LeadQueue.CheckStatus(queued));
            Assert.True(LeadQueue.MarkLeadQueueAsProcessed(queued));
            Assert.True(LeadQueue.CheckStatus(queued));
            // A processed message leaves the pending list but stays in the last-ten list with a
            // processed time.
            Assert.Equal(new[] { "Bob" }, LeadQueue.RetrieveLeadDataForProcessing().Where(m => m.AccountId == accountId).Select(m => m.FirstName));
            var processed = LeadQueue.RetrieveLastTenMessages(accountId).Single(m => m.QueueId == a.QueueId);
            Assert.True(processed.IsProcessed);
            Assert.NotEqual(DateTime.MinValue, processed.ProcessedTimeStamp);

            // A reset under the wrong account leaves the message processed; under its own account
            // it returns to pending, still in insert order.
            LeadQueue.ResetHL7Message(Db.NewId(), a.QueueId);
            Assert.Single(LeadQueue.RetrieveLeadDataForProcessing(), m => m.AccountId == accountId);
            LeadQueue.ResetHL7Message(accountId, a.QueueId);
            Assert.Equal(new[] { "Ann", "Bob" }, LeadQueue.RetrieveLeadDataForProcessing().Where(m => m.AccountId == accountId).Select(m => m.FirstName));
        }

        [Fact]
        public void LastTenAndTheLastMessageOfAnAppointment()
        {
            int accountId = Db.NewId();
            // Eleven messages queued an hour apart; the even-numbered ones share one appointment
            // id, so message 10 is both the newest message and the last one for that appointment.
            var ids = Enumerable.Range(0, 11).Select(i =>
            {
                var m = Insert(Message(accountId, "P" + i, "Ten", i % 2 == 0 ? "APPT-" + accountId : null));
                long id = IdOf(accountId, m.HL7MessageId);
                QueuedAt(id, May1.AddHours(i));
                return id;
            }).ToList();

            var lastTen = LeadQueue.RetrieveLastTenMessages(accountId);
            var last = LeadQueue.RetrieveLastHL7MessageForAppointment(accountId, "APPT-" + accountId);
            var none = LeadQueue.RetrieveLastHL7MessageForAppointment(accountId, "APPT-none");

            // The last-ten list is newest first and drops the oldest, message 0.
            Assert.Equal(Enumerable.Range(1, 10).Reverse().Select(i => ids[i]), lastTen.Select(m => m.QueueId));
            Assert.Equal(ids[10], last.QueueId);
            Assert.Equal("P10", last.FirstName);
            // An unknown appointment yields an empty container with queue id 0, and an account
            // with no messages yields an empty list.
            Assert.Equal(0, none.QueueId);
            Assert.Empty(LeadQueue.RetrieveLastTenMessages(Db.NewId()));
        }

        [Fact]
        public void QueryFiltersSortsPagesAndCounts()
        {
            int accountId = Db.NewId();
            var ann = Insert(Message(accountId, "Ann", "Lee", "Q-1"));
            var bob = Insert(Message(accountId, "Bob", "Lane", null, HL7QMessageTypes.NewAppointment_SIUS12));
            var cy = Insert(Message(accountId, "Cy", "Moss"));
            long annId = IdOf(accountId, ann.HL7MessageId), bobId = IdOf(accountId, bob.HL7MessageId), cyId = IdOf(accountId, cy.HL7MessageId);
            // Cy gets a formatted phone number and an appointment start time written straight to
            // the table, for the phone and appointment-date filters.
            Db.Insert("UPDATE LeadQueue SET Phone1 = '(512) 555-0199', Appointment_StartTime = @t WHERE MessageId = @m", ("@t", May1), ("@m", cyId));
            // Queue times a day apart fix the date order: Ann, then Bob, then Cy.
            QueuedAt(annId, May1);
            QueuedAt(bobId, May1.AddDays(1));
            QueuedAt(cyId, May1.AddDays(2));

            // Sets the account and, when no page size is given, a size of 10; it returns the
            // matched ids in result order.
            long[] Ids(HL7QuerySearchContainer search, out int total)
            {
                search.AccountId = accountId;
                if (search.MaxRecords == 0) search.MaxRecords = 10;
                return LeadQueue.Query(search, out total).Select(m => m.QueueId).ToArray();
            }

            // The default order is queue time, newest first, and SortAsc reverses it. SortColumn
            // picks another column, so last name ascending gives Lane, Lee, Moss, and first name
            // descending gives Cy, Bob, Ann.
            Assert.Equal(new[] { cyId, bobId, annId }, Ids(new HL7QuerySearchContainer(), out int all));
            Assert.Equal(new[] { annId, bobId, cyId }, Ids(new HL7QuerySearchContainer { SortAsc = true }, out _));
            Assert.Equal(new[] { bobId, annId, cyId }, Ids(new HL7QuerySearchContainer { SortColumn = "LastName", SortAsc = true }, out _));
            Assert.Equal(new[] { cyId, bobId, annId }, Ids(new HL7QuerySearchContainer { SortColumn = "FirstName" }, out _));
            Assert.Equal(new[] { bobId }, Ids(new HL7QuerySearchContainer { MessageTypeId = (int)HL7QMessageTypes.NewAppointment_SIUS12 }, out int byType));
            Assert.Equal(new[] { annId }, Ids(new HL7QuerySearchContainer { AppointmentHL7Id = "Q-1" }, out _));
            // Text filters match partial values such as "An" and "ann@", and every filter given
            // must hold.
            Assert.Equal(new[] { annId }, Ids(new HL7QuerySearchContainer { LeadHL7Id = "P-Ann", FirstName = "An", LastName = "Le", EmailAddress = "ann@" }, out _));
            // A digits-only phone filter matches the number stored with punctuation.
            Assert.Equal(new[] { cyId }, Ids(new HL7QuerySearchContainer { Phone1 = "5125550199" }, out _));
            Assert.Empty(Ids(new HL7QuerySearchContainer { StreetAddress = "Elm" }, out int noStreet));
            // The date filters cover whole days at both ends, so the first two days give Bob and
            // Ann. With the appointment flag, the same one-day range is applied to appointment
            // start time and matches only Cy.
            Assert.Equal(new[] { bobId, annId }, Ids(new HL7QuerySearchContainer { StartFilter = May1.Date, EndFilter = May1.Date.AddDays(1) }, out int byDay));
            Assert.Equal(new[] { cyId }, Ids(new HL7QuerySearchContainer { StartFilter = May1.Date, EndFilter = May1.Date, DateFiltersApplyToAppointmentStartTime = true }, out _));
            // PageNum is zero-based, so page 1 with a size of 1 is the second newest message, Bob.
            Assert.Equal(new[] { bobId }, Ids(new HL7QuerySearchContainer { PageNum = 1, MaxRecords = 1 }, out int paged));
            // Totals count all matches regardless of paging: 3 overall, 1 by type, 0 for the
            // street, 2 for the two days and 3 for the paged query.
            Assert.Equal(new[] { 3, 1, 0, 2, 3 }, new[] { all, byType, noStreet, byDay, paged });
        }

        [Fact]
        public void UniqueItemsComeFromTheAccountsMessagesByType()
        {
            int accountId = Db.NewId();
            var first = Message(accountId, "Ann", "Lee");
            // The first message fills main, second-slot and default location and doctor fields,
            // the second message only some of them, and a third message sits under another account
            // that must not leak into the results.
            first.AppointmentLocation = "North"; first.AppointmentLocation2 = "South"; first.DefaultLocation = "North";
            first.AppointmentProcedure = "Botox"; first.AppointmentType = "Consult"; first.AppointmentDoctor = "Dr. Hart"; first.DefaultDoctor = "Dr. Bell";
            var second = Message(accountId, "Bob", "Ray");
            second.AppointmentLocation = "East"; second.AppointmentProcedure = "Botox"; second.AppointmentType = "Follow-up";
            second.AppointmentDoctor2 = "Dr. Cole";
            Insert(first);
            Insert(second);
            Insert(Message(Db.NewId(), "Other", "Account"));

            // Values come back distinct and sorted: locations merge the main, second and default
            // fields, and doctors do the same.
            string[] Values(int type) => LeadQueue.RetrieveUniqueByType(accountId, type).Select(u => u.Value).ToArray();
            var dal = new LeadQueueDal();

            Assert.Equal(new[] { "East", "North", "South" }, Values((int)UniqueItemTypes.Location));
            Assert.Equal(new[] { "Botox" }, Values((int)UniqueItemTypes.Procedure));
            Assert.Equal(new[] { "Consult", "Follow-up" }, Values((int)UniqueItemTypes.AppointmentType));
            Assert.Equal(new[] { "Dr. Bell", "Dr. Cole", "Dr. Hart" }, Values((int)UniqueItemTypes.Doctors));
            // An unknown type such as 42 gives the same result as type 0.
            Assert.Equal(Values(0), Values(42));
            // The data-layer doctor call returns the same list as the doctor type.
            Assert.Equal(new[] { "Dr. Bell", "Dr. Cole", "Dr. Hart" }, dal.RetrieveUniqueDoctors(accountId).Select(u => u.Value));
            Assert.Empty(LeadQueue.RetrieveUniqueByType(Db.NewId(), (int)UniqueItemTypes.Procedure));
        }

        [Fact]
        public void RevenueQueueItemsAreStoredFoundAndDeletedByAccount()
        {
            int accountId = Db.NewId();
            long first = LeadQueue.InsertRevenueQueueItem(new RevenueQueueContainer
            {
                AccountId = accountId, PaymentId = "PAY-1", LeadHL7Id = "P-1", ApptHl7Id = "A-1", ProcedureName = "Botox", TotalAmount = 250.5,
                PaymentTimestamp = May1, TotalCount = 2, Status = 1
            });
            long second = LeadQueue.InsertRevenueQueueItem(new RevenueQueueContainer
            {
                AccountId = accountId, PaymentId = "PAY-2", LeadHL7Id = "P-1", TotalAmount = 99, PaymentTimestamp = May1.AddDays(1), TotalCount = 2
            });

            var byHL7 = LeadQueue.RetrieveRevenueQueueItemBHL7Id(accountId, "PAY-1");

            // Revenue queue ids grow with insert order.
            Assert.True(first > 0 && second > first);
            // A lookup by payment id within the account returns every stored field unchanged.
            Assert.Equal(new object[] { first, accountId, "PAY-1", "P-1", "A-1", "Botox", 250.5, May1, 2, 1 },
                new object[] { byHL7.QueueId, byHL7.AccountId, byHL7.PaymentId, byHL7.LeadHL7Id, byHL7.ApptHl7Id, byHL7.ProcedureName,
                               byHL7.TotalAmount, byHL7.PaymentTimestamp, byHL7.TotalCount, byHL7.Status });
            Assert.Equal(new[] { first, second }, LeadQueue.RetrieveRevenueQueueItemsByAccountId(accountId).Select(r => r.QueueId));
            // A payment id under an unknown account yields an empty item with QueueId 0.
            Assert.Equal(0, LeadQueue.RetrieveRevenueQueueItemBHL7Id(Db.NewId(), "PAY-1").QueueId);
            Assert.Equal(second, new LeadQueueDal().RetrieveRevenueQueueItemByHL7Id(accountId, "PAY-2").QueueId);

            // Delete returns the account id it was given; afterwards the account list is empty and
            // a lookup returns an item with a null payment id.
            Assert.Equal(accountId, LeadQueue.DeleteRevenueQueueItemsByAccountId(accountId));
            Assert.Empty(LeadQueue.RetrieveRevenueQueueItemsByAccountId(accountId));
            Assert.Null(LeadQueue.RetrieveRevenueQueueItemBHL7Id(accountId, "PAY-2").PaymentId);
        }

        [Fact]
        public void RevenueTransactionsArePendingUntilTheirStatusIsSet()
        {
            int accountId = Db.NewId();
            long paid = LeadQueue.RevenueQueueInsert(new RevenueQueueTransactionContainer
            {
                AccountId = accountId, RevenueHL7Id = "R-1", EMRTypeId = 11, LeadHL7Id = "P-1", ApptHl7Id = "A-1", AppointmentDescription = "Botox",
                PaymentAmount = 120.25, PaymentTimestamp = May1, RevenueStatus = 2, RevenueStatusRaw = "PAID"
            });
            // The second transaction gives only the account, id and amount, to show the defaults.
            long undated = LeadQueue.RevenueQueueInsert(new RevenueQueueTransactionContainer { AccountId = accountId, RevenueHL7Id = "R-2", PaymentAmount = 5 });

            var pending = LeadQueue.RevenueQueueRetreivePending().Where(r => r.AccountId == accountId).ToList();

            // Both transactions are pending, oldest first, with processed status 0 and lead id 0
            // on insert.
            Assert.Equal(new[] { paid, undated }, pending.Select(r => r.QueueId));
            var p = pending[0];
            Assert.Equal(new object[] { "R-1", 11, "P-1", "A-1", "Botox", 120.25, May1, 2, "PAID", 0, 0L },
                new object[] { p.RevenueHL7Id, p.EMRTypeId, p.LeadHL7Id, p.ApptHl7Id, p.AppointmentDescription, p.PaymentAmount,
                               p.PaymentTimestamp, p.RevenueStatus, p.RevenueStatusRaw, p.ProcessedStatus, p.LeadId });
            // A missing payment time is stored as roughly now, and a create date is always set.
            Assert.True(pending[1].PaymentTimestamp > DateTime.Now.AddMinutes(-5));
            Assert.NotEqual(DateTime.MinValue, p.CreateDate);

            // Setting a status takes the transaction out of the pending list.
            Assert.True(LeadQueue.RevenueQueueUpdateStatus(paid, 1));
            Assert.Equal(new[] { undated }, LeadQueue.RevenueQueueRetreivePending().Where(r => r.AccountId == accountId).Select(r => r.QueueId));
        }

        [Fact]
        public void WebApiLeadsArePendingUntilProcessed()
        {
            int accountId = Db.NewId();
            string key = "TK-" + accountId;
            // Ann fills every field, while Bob gives only the account, key, name and a doctor id.
            long annId = LeadQueue.WebApiInsert(new WebApiLeadContainer
            {
                AccountId = accountId, TransactionKey = key, FullName = "Ann Lee", Email = "ann@example.com", Phone1 = "5125550101",
                Address = "1 Main St", City = "Austin", StateName = "TX", PostalCode = "78701", DateOfBirth = new DateTime(1980, 2, 3),
                IsMale = 2, DefaultLocation = "7", DefaultDoctor = "9", PatientComments = "Botox please", HasCaptcha = true,
                ProcedureData = "Botox", ReferringUrl = "http://ref", AppointmentStartTime = May1, AppointmentDoctorId = 9,
                AppointmentLocationId = 7, AppointmentProcedureId = 3
            });
            long bobId = LeadQueue.WebApiInsert(new WebApiLeadContainer { AccountId = accountId, TransactionKey = key, FullName = "Bob Ray", AppointmentDoctorId = 9 });

            var pending = LeadQueue.WebApiRetrievePending().Where(l => l.AccountId == accountId).ToList();

            Assert.Equal(new[] { "Ann Lee", "Bob Ray" }, pending.Select(l => l.FullName));
            Assert.Equal(new[] { annId, bobId }, pending.Select(l => l.QueueId));
            // RetrieveById returns the full stored row, so every field of Ann's insert is checked
            // through it.
            var ann = LeadQueue.RetrieveById(pending[0].QueueId);
            Assert.Equal(new[] { key, "ann@example.com", "5125550101", "1 Main St", "Austin", "TX", "78701", "7", "9", "Botox please", "Botox", "http://ref" },
                new[] { ann.TransactionKey, ann.Email, ann.Phone1, ann.Address, ann.City, ann.StateName, ann.PostalCode, ann.DefaultLocation,
                        ann.DefaultDoctor, ann.PatientComments, ann.ProcedureData, ann.ReferringUrl });
            Assert.Equal(new[] { 2, 9, 7, 3 }, new[] { ann.IsMale, ann.AppointmentDoctorId, ann.AppointmentLocationId, ann.AppointmentProcedureId });
            Assert.Equal(new[] { new DateTime(1980, 2, 3), May1 }, new[] { ann.DateOfBirth, ann.AppointmentStartTime });
            Assert.True(ann.HasCaptcha);
            var bob = pending[1];
            Assert.Equal(new[] { 0, 0 }, new[] { bob.AppointmentDoctorId, bob.IsMale });
            // Unset dates read as DateTime.MinValue and an unset captcha flag as false.
            Assert.Equal(DateTime.MinValue, bob.AppointmentStartTime);
            Assert.False(bob.HasCaptcha);

            // WebApiMarkAsProcess, given a flag and a note, removes the lead from the pending list
            // and stamps a processed time.
            Assert.True(LeadQueue.WebApiMarkAsProcess(ann.QueueId, true, "spam words"));
            Assert.Equal(new[] { bob.QueueId }, LeadQueue.WebApiRetrievePending().Where(l => l.AccountId == accountId).Select(l => l.QueueId));
            var done = LeadQueue.RetrieveById(ann.QueueId);
            Assert.True(done.IsProcessed);
            Assert.NotEqual(DateTime.MinValue, done.ProcessedTimeStamp);
            // An id with no row returns an empty container with QueueId 0.
            Assert.Equal(0, LeadQueue.RetrieveById(Db.NewId() * 1000L).QueueId);
        }
    }
}
