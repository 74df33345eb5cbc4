/*
 * Checks revenue records against a live database. The Add helper writes revenues through
 * CreateUpdateRevenue. The tests then read them back by lead, id, HL7 id and payment time, and
 * check account and lead fields joined from seeded rows. They also cover partial updates, soft
 * deletion, the lead's stored total, and reconciliation ids kept per payment.
 */
using System;
using System.Linq;
using PELVELIN.BLL.RevenueDetail;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class RevenueDetailTests
    {
        /// <summary>
        /// One fixed payment time that tests compare against and shift by days.
        /// </summary>
        static readonly DateTime Paid = new DateTime(2026, 3, 2, 10, 30, 0);

        static long Add(int accountId, long leadId, double amount, DateTime paid, string procedure = "Botox", string hl7 = null)
        {
            return RevenueDetail.CreateUpdateRevenue(new RevenueDetailContainer
            {
                AccountId = accountId, LeadId = leadId, RevenueAmount = amount, PaymentTimeStamp = paid, ProcedureName = procedure,
                ProcedureId = 3, RevenueHL7Id = hl7, CreatedById = 9
            });
        }

        /// <summary>
        /// Reads the lead's stored revenue total straight from the Lead table.
        /// </summary>
        static object LeadTotal(long leadId) => Db.Scalar("SELECT intRevenueAmount FROM Lead WHERE intLeadId = @id", ("@id", leadId));

        [Fact]
        public void RevenuesAreStoredAndReadByLeadIdAndHL7Id()
        {
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", "Bay Vision"));
            long leadId = Db.Insert("INSERT INTO Lead (intAccountId, strCustomerFirstName, strCustomerLastName, HL7PatientId) VALUES (@a, 'Lena', 'Park', 'P-7')", ("@a", accountId));
            string hl7 = "R" + Db.NewId();
            long first = Add(accountId, leadId, 250, Paid, hl7: hl7);
            long second = Add(accountId, leadId, 1200, Paid.AddDays(1), "LASIK");

            var revenues = RevenueDetail.RetrieveByLeadId(accountId, leadId);

            Assert.Equal(new[] { first, second }, revenues.Select(r => r.RevenueId));
            Assert.Equal(new[] { 250.0, 1200.0 }, revenues.Select(r => r.RevenueAmount));
            Assert.Equal(new[] { Paid, Paid.AddDays(1) }, revenues.Select(r => r.PaymentTimeStamp));
            // Each row carries the practice and patient fields joined from the Account and Lead
            // rows, and a TotalCount equal to the lead's two revenues.
            Assert.All(revenues, r => Assert.Equal(("Bay Vision", "Lena", "Park", "P-7", 9, 2), (r.AccountName, r.LeadFirstName, r.LeadLastName, r.LeadHL7Id, r.CreatedById, r.TotalCount)));
            Assert.All(revenues, r => Assert.NotEqual(DateTime.MinValue, r.CreateDate));
            var byId = RevenueDetail.RetrieveById(accountId, second);
            Assert.Equal((second, leadId, 1200.0), (byId.RevenueId, byId.LeadId, byId.RevenueAmount));
            Assert.Equal(first, RevenueDetail.RetrieveByHL7Id(accountId, hl7).RevenueId);
            // A lookup under another account gives an empty container with RevenueId 0, for both
            // the HL7 id and the revenue id.
            Assert.Equal(0, RevenueDetail.RetrieveByHL7Id(Db.NewId(), hl7).RevenueId);
            Assert.Equal(0, RevenueDetail.RetrieveById(Db.NewId(), second).RevenueId);
            Assert.Empty(RevenueDetail.RetrieveByLeadId(accountId, Db.NewId()));
        }

        [Fact]
        public void AnUpdateKeepsWhatIsNotSentAndADeletedRevenueLeavesTheLists()
        {
            int accountId = Db.NewId();
            long leadId = Db.NewId();
            long kept = Add(accountId, leadId, 100, Paid);
            long revenue = Add(accountId, leadId, 300, Paid);

            // The update sends -1 for the creator and deleter ids and no payment time. The test
            // expects creator 9 and the original payment time to be kept, and 349.6 to be read
            // back as 350.0.
            Assert.Equal(revenue, RevenueDetail.CreateUpdateRevenue(new RevenueDetailContainer
            {
                RevenueId = revenue, AccountId = accountId, LeadId = leadId, RevenueAmount = 349.6, UpdatedById = 4, CreatedById = -1, DeletedById = -1
            }));
            var updated = RevenueDetail.RetrieveById(accountId, revenue);
            Assert.Equal((350.0, 9, 4, Paid), (updated.RevenueAmount, updated.CreatedById, updated.UpdatedById, updated.PaymentTimeStamp));

            // Deletion goes through the same method with IsDeleted set, recording the deleter id
            // and the delete date.
            RevenueDetail.CreateUpdateRevenue(new RevenueDetailContainer
            {
                RevenueId = revenue, AccountId = accountId, LeadId = leadId, RevenueAmount = 350, IsDeleted = true, DeletedById = 4,
                DeleteDate = Paid.AddDays(2), CreatedById = -1, UpdatedById = -1
            });
            // The deleted revenue leaves the lead's list but can still be read by id with its
            // delete fields.
            Assert.Equal(new[] { kept }, RevenueDetail.RetrieveByLeadId(accountId, leadId).Select(r => r.RevenueId));
            var deleted = RevenueDetail.RetrieveById(accountId, revenue);
            Assert.True(deleted.IsDeleted);
            Assert.Equal((4, Paid.AddDays(2)), (deleted.DeletedById, deleted.DeleteDate));
            // Another account's revenue isn't changed.
            Assert.Equal(0, RevenueDetail.CreateUpdateRevenue(new RevenueDetailContainer { RevenueId = kept, AccountId = Db.NewId(), RevenueAmount = 1 }));
            Assert.Equal(100.0, RevenueDetail.RetrieveById(accountId, kept).RevenueAmount);
        }

        [Fact]
        public void RetrieveByDateListsThePaymentsFromThatTimeOn()
        {
            int accountId = Db.NewId();
            Add(accountId, Db.NewId(), 10, Paid.AddDays(-1));
            long onTime = Add(accountId, Db.NewId(), 20, Paid);
            long later = Add(accountId, Db.NewId(), 30, Paid.AddDays(3));
            Add(Db.NewId(), Db.NewId(), 40, Paid.AddDays(1));

            // The list starts at the given time and includes it: the payment a day earlier and the
            // other account's payment are left out, and nothing is paid four or more days later.
            Assert.Equal(new[] { onTime, later }, RevenueDetail.RetrieveByDate(accountId, Paid).Select(r => r.RevenueId));
            Assert.Empty(RevenueDetail.RetrieveByDate(accountId, Paid.AddDays(4)));
        }

        [Fact]
        public void TheLeadsTotalIsTheSumOfItsRevenuesNotDeleted()
        {
            int accountId = Db.NewId();
            long leadId = Db.Insert("INSERT INTO Lead (intAccountId) VALUES (@a)", ("@a", accountId));
            Add(accountId, leadId, 250, Paid);
            Add(accountId, leadId, 125, Paid);
            // A revenue that is deleted when created, added to check that it isn't counted in the
            // total.
            RevenueDetail.CreateUpdateRevenue(new RevenueDetailContainer { AccountId = accountId, LeadId = leadId, RevenueAmount = 999, IsDeleted = true });

            Assert.True(RevenueDetail.UpdateLeadTotalAmount(accountId, leadId));
            // 250 + 125 = 375; the deleted 999 is ignored.
            Assert.Equal(375, Convert.ToInt32(LeadTotal(leadId)));
            // A wrong account id or an unknown lead id updates nothing and returns false.
            Assert.False(RevenueDetail.UpdateLeadTotalAmount(Db.NewId(), leadId));
            Assert.False(RevenueDetail.UpdateLeadTotalAmount(accountId, Db.NewId()));
        }

        [Fact]
        public void AReconciliationIdIsAddedOncePerPaymentAndListedByIt()
        {
            int accountId = Db.NewId();
            string payment = "R" + Db.NewId();

            Assert.True(RevenueDetail.PaymentReconciliationAdd(accountId, payment, "REC-1"));
            Assert.True(RevenueDetail.PaymentReconciliationAdd(accountId, payment, "REC-2"));
            // The same reconciliation id for the same payment and account is refused with false.
            // The same pair under another account is accepted.
            Assert.False(RevenueDetail.PaymentReconciliationAdd(accountId, payment, "REC-1"));
            Assert.True(RevenueDetail.PaymentReconciliationAdd(Db.NewId(), payment, "REC-1"));
            // Both reconciliation ids for the payment come back in the order they were added.
            Assert.Equal(new[] { "REC-1", "REC-2" }, RevenueDetail.PaymentReconciliationRetrieveByPaymentHL7Id(accountId, payment));
            Assert.Empty(RevenueDetail.PaymentReconciliationRetrieveByPaymentHL7Id(accountId, "R" + Db.NewId()));
        }
    }
}
