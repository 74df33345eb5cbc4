/*
 * Tests the partner layer: adding, renaming and deactivating partners, attaching lead sources to
 * them, and querying their leads. Lead sources are attached and detached through
 * AddOrRemoveLeadSource, which takes a date window, a default flag and an add or remove flag. The
 * LeadSourceTests helpers create the lead sources, post leads with timestamps and communication
 * counts, and add referrers. The lead queries then check which leads fall inside a partner's
 * window or a given date range, and in which order.
 */
using System;
using System.Linq;
using PELVELIN.BLL.LeadSource;
using PELVELIN.BLL.Partner;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class PartnerTests
    {
        /// <summary>
        /// With no PartnerId set, PartnerAddOrUpdate inserts the partner and returns its new id.
        /// </summary>
        static int Add(string name) => Partner.PartnerAddOrUpdate(new PartnerContainer { PartnerName = name });

        /// <summary>
        /// These three dates, a month apart, serve as lead timestamps and as bounds for windows and
        /// ranges.
        /// </summary>
        static readonly DateTime Jan = new DateTime(2026, 1, 10), Feb = new DateTime(2026, 2, 10), Mar = new DateTime(2026, 3, 10);

        [Fact]
        public void PartnersAreAddedRenamedAndReadById()
        {
            int first = Add("Acme Leads");
            int second = Add("Beta Media");

            // New partner ids are expected to be positive and to increase in the order the
            // partners were added.
            Assert.True(first > 0 && second > first);
            Assert.Equal(first, Partner.PartnerAddOrUpdate(new PartnerContainer { PartnerId = first, PartnerName = "Acme Health" }));
            var p = Partner.GetPartnerById(first);
            Assert.Equal((first, "Acme Health", (int)PartnerStatus.Active), (p.PartnerId, p.PartnerName, p.Status));
            Assert.NotEqual(DateTime.MinValue, p.CreateDate);
            Assert.Equal("Beta Media", Partner.GetPartnerById(second).PartnerName);
            Assert.Equal(0, Partner.GetPartnerById(Db.NewId()).PartnerId);
            // An update for a partner id that does not exist returns 0 and does not insert a row.
            Assert.Equal(0, Partner.PartnerAddOrUpdate(new PartnerContainer { PartnerId = Db.NewId(), PartnerName = "Nobody" }));
        }

        [Fact]
        public void OnlyActivePartnersAreListedAfterAStatusChange()
        {
            // GetAllActivePartners takes no filter, so it lists partners from other tests too.
            // That is why this test only checks whether its own two ids are present.
            int stays = Add("Stays " + Db.NewId());
            int leaves = Add("Leaves " + Db.NewId());

            Assert.True(Partner.PartnerUpdateStatus(leaves, (int)PartnerStatus.Deactivated));
            Assert.False(Partner.PartnerUpdateStatus(Db.NewId(), (int)PartnerStatus.Deactivated));

            var active = Partner.GetAllActivePartners();
            Assert.Contains(active, p => p.PartnerId == stays);
            Assert.DoesNotContain(active, p => p.PartnerId == leaves);
            Assert.Equal((int)PartnerStatus.Deactivated, Partner.GetPartnerById(leaves).Status);
        }

        [Fact]
        public void LeadSourcesAreAddedToAndRemovedFromAPartnerWithOneDefault()
        {
            int partnerId = Add("Sources"), accountId = Db.NewId();
            int web = LeadSourceTests.Create(accountId, "Partner web");
            int tv = LeadSourceTests.Create(accountId, "Partner tv");

            // A partner has no default lead source, reported as 0, until a source is added with
            // the default flag set.
            Assert.Equal(0, Partner.PartnerRetrieveDefaultLeadSourceId(partnerId));
            Assert.True(Partner.AddOrRemoveLeadSource(web, partnerId, accountId, DateTime.MinValue, DateTime.MaxValue, true, true));
            // The sixth argument is the default flag and the seventh chooses add or remove. Adding
            // tv without the default flag leaves web as the default.
            Assert.True(Partner.AddOrRemoveLeadSource(tv, partnerId, accountId, Jan, Mar, false, true));
            Assert.Equal(web, Partner.PartnerRetrieveDefaultLeadSourceId(partnerId));
            // Adding tv again with the default flag moves the default from web to tv, so the
            // partner keeps one default.
            Assert.True(Partner.AddOrRemoveLeadSource(tv, partnerId, accountId, Jan, Mar, true, true));
            Assert.Equal(tv, Partner.PartnerRetrieveDefaultLeadSourceId(partnerId));
            Assert.Equal(new[] { tv, web }, LeadSource.RetrieveByPartnerId(partnerId).Select(s => s.LeadSourceId));

            // The first removal of tv succeeds. A second removal has nothing left to remove and
            // returns false, and adding an unknown source also returns false.
            Assert.True(Partner.AddOrRemoveLeadSource(tv, partnerId, accountId, DateTime.MinValue, DateTime.MaxValue, false, false));
            Assert.False(Partner.AddOrRemoveLeadSource(tv, partnerId, accountId, DateTime.MinValue, DateTime.MaxValue, false, false));
            Assert.False(Partner.AddOrRemoveLeadSource(Db.NewId(), partnerId, accountId, DateTime.MinValue, DateTime.MaxValue, false, true));
            Assert.Equal(new[] { "Partner web" }, LeadSource.RetrieveByPartnerId(partnerId).Select(s => s.Name));
            // Removing tv, the default source, leaves the partner with no default, even though web
            // is still attached.
            Assert.Equal(0, Partner.PartnerRetrieveDefaultLeadSourceId(partnerId));
        }

        [Fact]
        public void PartnersLeadsAreTheLeadsOfItsSourcesWhileTheyWereItsOrInTheRange()
        {
            int partnerId = Add("Leads");
            int acc1 = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", "North Clinic"));
            int acc2 = Db.NewId();
            int src = LeadSourceTests.Create(acc1, "Directory");
            int other = LeadSourceTests.Create(acc1, "Walk-in");
            // The source's window for this partner opens at Feb and has no end, so the lead posted
            // in Jan falls outside it.
            Partner.AddOrRemoveLeadSource(src, partnerId, acc1, Feb, DateTime.MaxValue, true, true);
            long before = LeadSourceTests.PostLead(acc1, src, Jan);
            long l1 = LeadSourceTests.PostLead(acc1, src, Feb.AddDays(1));
            // This lead is posted for a different account under the same source, and it is still
            // counted as one of the partner's leads.
            long l2 = LeadSourceTests.PostLead(acc2, src, Mar);
            LeadSourceTests.PostLead(acc1, other, Mar);

            var byPartner = Partner.RetrievePartnersLeads(partnerId, 0);
            Assert.Equal(new[] { l1, l2 }, byPartner.Select(l => l.LeadId));
            Assert.Equal(new[] { acc1, acc2 }, byPartner.Select(l => l.AccountId));
            Assert.Equal("North Clinic", byPartner[0].AccountName);
            // Every lead carries the source's name and its window start, Feb, as AccountStartTime.
            Assert.All(byPartner, l => Assert.Equal((src, "Directory", Feb), (l.LeadSourceId, l.LeadSourceName, l.AccountStartTime)));
            // With a partner id given, passing other as the source does not exclude Directory
            // leads. The range Feb to Feb plus five days alone narrows the result to l1.
            Assert.Equal(new[] { l1 }, Partner.RetrievePartnersLeads(partnerId, other, Feb, Feb.AddDays(5)).Select(l => l.LeadId));

            // With partner id 0, leads are selected by source alone, so the Jan lead from before
            // the window is included.
            Assert.Equal(new[] { before, l1, l2 }, Partner.RetrievePartnersLeads(0, src).Select(l => l.LeadId));
            Assert.Equal(new[] { l1 }, Partner.RetrievePartnersLeads(0, src, Feb, Feb.AddDays(5)).Select(l => l.LeadId));
            Assert.Empty(Partner.RetrievePartnersLeads(Db.NewId(), 0));
        }

        [Fact]
        public void AccountsPartnerLeadsCarryTheirCommunicationCounts()
        {
            int partnerId = Add("Comms"), accountId = Db.NewId();
            int src = LeadSourceTests.Create(accountId, "Partner ads");
            int own = LeadSourceTests.Create(accountId, "Own site");
            int referrerId = LeadSourceTests.Referrer("Facebook", "facebook.com");
            Partner.AddOrRemoveLeadSource(src, partnerId, accountId, DateTime.MinValue, DateTime.MaxValue, false, true);
            // PostLead's extra arguments are the referrer, the number of calls and the number of
            // outgoing emails. Those values appear in the assertions below.
            long called = LeadSourceTests.PostLead(accountId, src, Jan, referrerId, 3, 1);
            long quiet = LeadSourceTests.PostLead(accountId, src, Mar);
            long mine = LeadSourceTests.PostLead(accountId, own, Feb, 0, 1, 0);
            // A lead under the partner's source but in another account is left out of this
            // account's communication details.
            LeadSourceTests.PostLead(Db.NewId(), src, Feb);

            var comms = Partner.RetrievePartnersLeadCommunicationDetails(accountId);
            Assert.Equal(new[] { called, quiet }, comms.Select(c => c.LeadId));
            var c1 = comms[0];
            // A lead with calls counts as contacted. The quiet lead, with no calls or emails, does
            // not.
            Assert.Equal((3, 1, true), (c1.NumOfCalls, c1.OutgoingEmails, c1.IsContacted));
            Assert.Equal((referrerId, "Facebook", "Partner ads"), (c1.ReferrerId, c1.ReferrerName, c1.LeadSourceName));
            Assert.Equal((2, 1, 15, Jan), (c1.LeadStatus, c1.ConsultStatus, c1.ResponseTime, c1.TimeStamp));
            Assert.False(comms[1].IsContacted);
            // The range Feb to Mar keeps the lead stamped exactly Mar, which shows the upper bound
            // is inclusive, and drops the Jan lead.
            Assert.Equal(new[] { quiet }, Partner.RetrievePartnersLeadCommunicationDetails(accountId, Feb, Mar).Select(c => c.LeadId));

            Assert.Equal(new[] { mine }, Partner.AccountLeadsByLeadSourceId(accountId, own, DateTime.MinValue, DateTime.MaxValue).Select(c => c.LeadId));
            // PartnerDal is called directly here, without date arguments.
            Assert.Equal(new[] { called, quiet }, new PartnerDal().AccountLeadsByLeadSourceId(accountId, src).Select(c => c.LeadId));
            Assert.Equal(new[] { called, quiet }, Partner.AccountLeadsByPartnerId(accountId, partnerId).Select(c => c.LeadId));
            // The range Jan to Feb keeps the lead stamped exactly Jan, which shows the lower bound
            // is inclusive.
            Assert.Equal(new[] { called }, Partner.AccountLeadsByPartnerId(accountId, partnerId, Jan, Feb).Select(c => c.LeadId));
            Assert.Empty(Partner.AccountLeadsByPartnerId(accountId, Db.NewId()));
        }
    }
}
