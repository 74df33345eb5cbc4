/*
 * Integration tests for the LeadSource calls: creating, updating and looking up an account's lead
 * sources, sharing a source with another account, notify times and last-post dates, string
 * mappings for sources and source types, outgoing mappings, external source trees with their
 * default, and referrers. Sources are created through LeadSource.CreateOrUpdate, while leads and
 * referrers are inserted with raw SQL through Db.Insert. Names stored in tables that all accounts
 * share get a Db.NewId suffix, so rows from elsewhere cannot match them. Lookups that find nothing
 * are expected to return an empty container with id 0, not null.
 */
using System;
using System.Linq;
using PELVELIN.BLL.LeadSource;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class LeadSourceTests
    {
        /// <summary>
        /// Creates a source through the library and returns the id that CreateOrUpdate gives back.
        /// </summary>
        internal static int Create(int accountId, string name, int repId = 0, int typeId = 0)
        {
            return LeadSource.CreateOrUpdate(new LeadSourceContainer { AccountId = accountId, Name = name, RepId = repId, TypeId = typeId });
        }

        /// <summary>
        /// Inserts a lead for a source with a fixed status, consult status and response time. Only
        /// the account, source, referrer, call and email counts and post time vary.
        /// </summary>
        internal static long PostLead(int accountId, int leadSourceId, DateTime posted, int referrerId = 0, int calls = 0, int emails = 0)
        {
            return Db.Insert("INSERT INTO Lead (intAccountId, intLeadSourceId, intReferrerId, intLeadStatus, intConsultStatus, ResponseTime, CallCount, EmailCount, dtLeadPosted) VALUES (@a, @s, @r, 2, 1, 15, @c, @e, @p)",
                ("@a", accountId), ("@s", leadSourceId), ("@r", referrerId), ("@c", calls), ("@e", emails), ("@p", posted));
        }

        /// <summary>
        /// Inserts a referrer flagged as a lead source. Status defaults to 0, the transaction key
        /// gets a Db.NewId suffix so each row's key differs, and null query-string keys are sent as
        /// DBNull.Value.
        /// </summary>
        internal static int Referrer(string name, string url, int status = 0, string keys = null)
        {
            return Db.Insert("INSERT INTO Referrer (strReferrerName, strReferrerUrl, strTranKey, bitIsLeadSource, intStatus, strQueryStringKeys, strKeywordParams) VALUES (@n, @u, @k, 1, @s, @q, 'q')",
                ("@n", name), ("@u", url), ("@k", "key" + Db.NewId()), ("@s", status), ("@q", (object)keys ?? DBNull.Value));
        }

        [Fact]
        public void CreatedSourcesComeBackForTheAccountByIdNameAndKey()
        {
            int accountId = Db.NewId(), repId = Db.NewId();
            // The name has spaces on both sides and is expected back trimmed to Website.
            int web = Create(accountId, "  Website ", repId);
            int tv = Create(accountId, "TV spot");

            var list = LeadSource.RetrieveByAccountId(accountId);

            // Sources come back ordered by name, so TV spot comes before Website even though
            // Website was created first.
            Assert.Equal(new[] { tv, web }, list.Select(s => s.LeadSourceId));
            Assert.Equal(new[] { "TV spot", "Website" }, list.Select(s => s.Name));
            Assert.All(list, s => Assert.Equal(accountId, s.AccountId));
            Assert.Equal(repId, list.Single(s => s.LeadSourceId == web).RepId);
            // The uncached call returns the same sources in the same order.
            Assert.Equal(list.Select(s => s.LeadSourceId), LeadSource.RetrieveByAccountIdNoCache(accountId).Select(s => s.LeadSourceId));
            var byId = LeadSource.RetrieveByLeadSourceId(web);
            Assert.Equal("Website", byId.Name);
            // Create gives each source a transaction key and a create date, and the two sources'
            // keys differ.
            Assert.False(string.IsNullOrEmpty(byId.TransactionKey));
            Assert.NotEqual(DateTime.MinValue, byId.CreateDate);
            Assert.Equal(web, LeadSource.RetrieveByLeadSourceNameAndAccountId(accountId, "Website").LeadSourceId);
            Assert.Equal(web, LeadSource.RetrieveByTransactionKeyAndAccountId(accountId, byId.TransactionKey).LeadSourceId);
            Assert.NotEqual(byId.TransactionKey, LeadSource.RetrieveByLeadSourceId(tv).TransactionKey);
        }

        [Fact]
        public void UpdateRenamesAndADeletedStatusHidesTheSource()
        {
            int accountId = Db.NewId();
            int id = Create(accountId, "Draft");

            // Passing an existing id updates that source and returns the same id. SourceStatus 1
            // marks the source deleted.
            int updated = LeadSource.CreateOrUpdate(new LeadSourceContainer { LeadSourceId = id, AccountId = accountId, Name = "Final", SourceStatus = 1 });

            Assert.Equal(id, updated);
            // A deleted source is still listed for its account, with IsDeleted set.
            var source = LeadSource.RetrieveByAccountId(accountId).Single();
            Assert.Equal("Final", source.Name);
            Assert.True(source.IsDeleted);
            // The hidden list holds the deleted source but not a newly created one.
            Assert.Contains(LeadSource.RetrieveAllHiddentLeadSources(), s => s.LeadSourceId == id);
            Assert.DoesNotContain(LeadSource.RetrieveAllHiddentLeadSources(), s => s.LeadSourceId == Create(accountId, "Shown"));
            // Updating an id that has no row returns 0.
            Assert.Equal(0, LeadSource.CreateOrUpdate(new LeadSourceContainer { LeadSourceId = Db.NewId(), AccountId = accountId, Name = "Gone" }));
        }

        [Fact]
        public void LookupsThatFindNothingGiveAnEmptySource()
        {
            int accountId = Db.NewId();
            int id = Create(accountId, "Radio");

            // Each failed lookup returns a container whose LeadSourceId is 0, not null.
            Assert.Equal(0, LeadSource.RetrieveByLeadSourceId(Db.NewId()).LeadSourceId);
            Assert.Equal(0, LeadSource.RetrieveByLeadSourceNameAndAccountId(accountId, "Nope").LeadSourceId);
            // A name matches only within its own account.
            Assert.Equal(0, LeadSource.RetrieveByLeadSourceNameAndAccountId(Db.NewId(), "Radio").LeadSourceId);
            Assert.Equal(0, LeadSource.RetrieveByTransactionKeyAndAccountId(accountId, "no-key").LeadSourceId);
            // Full details are found only with the account the source belongs to.
            Assert.Equal(0, LeadSource.RetrieveFullDetails(Db.NewId(), id).LeadSourceId);
            Assert.Empty(LeadSource.RetrieveByAccountId(Db.NewId()));
        }

        [Fact]
        public void PersistToAccountAddsASourceUnderTheAccountsNameTypeRepAndTimeFrame()
        {
            int owner = Db.NewId(), other = Db.NewId(), repId = Db.NewId();
            // The owning account's source, with type 1009.
            int id = Create(owner, "Magazine", 0, 1009);

            // Attaches the existing source to a second account with that account's own name, type,
            // rep and notify time frame. The call returns the source id.
            int saved = LeadSource.PersistToAccount(new LeadSourceContainer { AccountId = other, LeadSourceId = id, Name = "Vogue ad", TypeId = 1010, RepId = repId, TimeFrame = 48 });

            Assert.Equal(id, saved);
            var mine = LeadSource.RetrieveByAccountId(other).Single();
            Assert.Equal("Vogue ad", mine.Name);
            Assert.Equal(repId, mine.RepId);
            // The owner's name and type stay as they were.
            Assert.Equal("Magazine", LeadSource.RetrieveByAccountId(owner).Single().Name);
            var full = LeadSource.RetrieveFullDetails(other, id);
            Assert.Equal(1010, full.TypeId);
            Assert.Equal(repId, full.RepId);
            Assert.Equal(other, full.AccountId);
            Assert.Equal(1009, LeadSource.RetrieveFullDetails(owner, id).TypeId);
            // TimeFrame is read back as NotifyTimeFrame for that account.
            Assert.Equal(48, LeadSource.MercuryLeadSourceRetrieveById(other, id).NotifyTimeFrame);
            // An update without a name keeps the account's name.
            LeadSource.PersistToAccount(new LeadSourceContainer { AccountId = other, LeadSourceId = id, TypeId = 1010, TimeFrame = 12 });
            Assert.Equal("Vogue ad", LeadSource.RetrieveByAccountId(other).Single().Name);
            Assert.Equal(12, LeadSource.MercuryLeadSourceRetrieveById(other, id).NotifyTimeFrame);
            // Account 0, or a source id with no row, gives 0.
            Assert.Equal(0, LeadSource.PersistToAccount(new LeadSourceContainer { AccountId = 0, LeadSourceId = id }));
            Assert.Equal(0, LeadSource.PersistToAccount(new LeadSourceContainer { AccountId = other, LeadSourceId = Db.NewId() }));
        }

        [Fact]
        public void MercurySourcesCarryTheLastLeadPostedAndTheNotifyTime()
        {
            int accountId = Db.NewId();
            int web = Create(accountId, "Web");
            int tv = Create(accountId, "TV");
            // The latest post time among this account's leads for the web source. The lead posted
            // a day later belongs to another account and must not count.
            var last = new DateTime(2026, 3, 4, 10, 30, 0);
            PostLead(accountId, web, last.AddDays(-2));
            PostLead(accountId, web, last);
            PostLead(Db.NewId(), web, last.AddDays(1));

            // UpdateNotifyTime returns true for the source's account and false for an account the
            // source does not belong to.
            Assert.True(LeadSource.UpdateNotifyTime(accountId, tv, 24));
            Assert.False(LeadSource.UpdateNotifyTime(Db.NewId(), tv, 24));

            var list = LeadSource.MercuryLeadSourceRetrieveByAccountId(accountId);
            // Ordered by name, so TV comes before Web even though Web was created first.
            Assert.Equal(new[] { tv, web }, list.Select(s => s.LeadSourceId));
            Assert.Equal(last, list.Single(s => s.LeadSourceId == web).LastLeadPosted);
            // A source without leads reports DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, list.Single(s => s.LeadSourceId == tv).LastLeadPosted);
            Assert.Equal(24, list.Single(s => s.LeadSourceId == tv).NotifyTimeFrame);
            Assert.Equal("Web", LeadSource.MercuryLeadSourceRetrieveById(accountId, web).Name);
            Assert.Equal(0, LeadSource.MercuryLeadSourceRetrieveById(accountId, Db.NewId()).LeadSourceId);
        }

        [Fact]
        public void LeadSourceMappingsAreSavedListedAndRemoved()
        {
            int accountId = Db.NewId();
            int web = Create(accountId, "Web");
            int tv = Create(accountId, "TV");
            // SaveLeadSourceMapping returns the new mapping's id, and LeadSourceMappingsAdd
            // without an Id also adds one.
            int m1 = LeadSource.SaveLeadSourceMapping(new LeadSourceMappingContainer { AccountId = accountId, LeadSourceId = web, MappingString = "WEBSITE" });
            int m2 = LeadSource.SaveLeadSourceMapping(new LeadSourceMappingContainer { AccountId = accountId, LeadSourceId = web, MappingString = "INTERNET" });
            LeadSource.LeadSourceMappingsAdd(new LeadSourceMappingContainer { AccountId = accountId, LeadSourceId = tv, MappingString = "TELEVISION" });

            var forWeb = LeadSource.LeadSourceMappingsRetrieveByLeadSource(accountId, web);
            // Mappings for a source come back in the order they were created, each carrying the
            // source's name.
            Assert.Equal(new[] { m1, m2 }, forWeb.Select(m => m.Id));
            Assert.Equal(new[] { "WEBSITE", "INTERNET" }, forWeb.Select(m => m.MappingString));
            Assert.All(forWeb, m => Assert.Equal("Web", m.LeadSourceName));
            // All three of the account's mappings, across both sources.
            Assert.Equal(3, LeadSource.LeadSourceMappingsRetrieveAll(accountId).Count);

            // With an id the add updates that mapping.
            LeadSource.LeadSourceMappingsAdd(new LeadSourceMappingContainer { Id = m2, AccountId = accountId, LeadSourceId = tv, MappingString = "TV2" });
            // m2 now belongs to TV with its new string and is listed before TELEVISION, matching
            // the order the two rows were created in.
            Assert.Equal(new[] { "TV2", "TELEVISION" }, LeadSource.LeadSourceMappingsRetrieveByLeadSource(accountId, tv).Select(m => m.MappingString));

            // Removing m1 leaves Web with no mappings, because m2 was moved to TV.
            LeadSource.LeadSourceMappingsRemove(new LeadSourceMappingContainer { Id = m1, AccountId = accountId, LeadSourceId = web, MappingString = "WEBSITE" });
            Assert.Empty(LeadSource.LeadSourceMappingsRetrieveByLeadSource(accountId, web));
            // Removes every mapping of TV, which leaves the account with none.
            LeadSource.LeadSourceMappingsRemoveByLeadSourceId(accountId, tv);
            Assert.Empty(LeadSource.LeadSourceMappingsRetrieveAll(accountId));
        }

        [Fact]
        public void TypeMappingsUseTheStoredTypes()
        {
            int accountId = Db.NewId();
            // Source types are shared by all accounts, so the suffix keeps these names unique to
            // this run.
            string suffix = Db.NewId().ToString();
            int print = Db.Insert("INSERT INTO LeadSourceType (strSourceTypeName) VALUES (@n)", ("@n", "Print " + suffix));
            int radio = Db.Insert("INSERT INTO LeadSourceType (strSourceTypeName) VALUES (@n)", ("@n", "Radio " + suffix));

            var types = LeadSource.LeadSourceTypesRetrieveAll();
            Assert.Equal("Print " + suffix, types.Single(t => t.Id == print).Name);
            Assert.Contains(types, t => t.Id == radio);

            // The same save and add pair as for source mappings, keyed by source type this time.
            int m1 = LeadSource.SaveLeadSourceTypeMapping(new LeadSourceTypeMappingContainer { AccountId = accountId, LeadSourceTypeId = print, MappingString = "NEWSPAPER" });
            LeadSource.LeadSourceTypeMappingsAdd(new LeadSourceTypeMappingContainer { AccountId = accountId, LeadSourceTypeId = radio, MappingString = "FM" });
            LeadSource.LeadSourceTypeMappingsAdd(new LeadSourceTypeMappingContainer { AccountId = accountId, LeadSourceTypeId = radio, MappingString = "AM" });

            // Print has exactly one mapping, which carries the type's name.
            var forPrint = LeadSource.LeadSourceTypeMappingsRetrieveByLeadSourceType(accountId, print).Single();
            Assert.Equal(m1, forPrint.Id);
            Assert.Equal("Print " + suffix, forPrint.LeadSourceTypeName);
            // Across types, the account's mappings come back in the order they were created.
            Assert.Equal(new[] { "NEWSPAPER", "FM", "AM" }, LeadSource.LeadSourceTypeMappingsRetrieveAll(accountId).Select(m => m.MappingString));

            // First a removal by Id, then one by type and mapping string without an Id, which
            // takes out AM and keeps FM.
            LeadSource.LeadSourceTypeMappingsRemove(new LeadSourceTypeMappingContainer { Id = m1, AccountId = accountId, LeadSourceTypeId = print });
            LeadSource.LeadSourceTypeMappingsRemove(new LeadSourceTypeMappingContainer { AccountId = accountId, LeadSourceTypeId = radio, MappingString = "AM" });
            Assert.Equal(new[] { "FM" }, LeadSource.LeadSourceTypeMappingsRetrieveAllIgnoreCache(accountId).Select(m => m.MappingString));
            // Clears Radio's remaining mappings.
            LeadSource.LeadSourceTypeMappingsRemoveByLeadSourceTypeId(accountId, radio);
            Assert.Empty(LeadSource.LeadSourceTypeMappingsRetrieveAll(accountId));
        }

        [Fact]
        public void OutgoingMappingIsOnePerSourceWithItsReferrer()
        {
            int accountId = Db.NewId();
            int web = Create(accountId, "Web");
            int tv = Create(accountId, "TV");
            int referrerId = Referrer("Google", "google.com");

            // Persisting again for the same account and source returns the same id and replaces
            // the mapping string, so each source has one outgoing mapping.
            int id = LeadSource.OutgoingLeadSourceMappingPersist(new LeadSourceMappingContainer { AccountId = accountId, LeadSourceId = web, ReferrerId = referrerId, MappingString = "WEB-G" });
            int again = LeadSource.OutgoingLeadSourceMappingPersist(new LeadSourceMappingContainer { AccountId = accountId, LeadSourceId = web, ReferrerId = referrerId, MappingString = "WEB-GOOGLE" });
            // A mapping without a referrer is accepted.
            int tvId = LeadSource.OutgoingLeadSourceMappingPersist(new LeadSourceMappingContainer { AccountId = accountId, LeadSourceId = tv, MappingString = "TV" });

            Assert.Equal(id, again);
            var mapping = LeadSource.OutgoingLeadSourceMappingRetrieveByLeadSource(accountId, web);
            Assert.Equal("WEB-GOOGLE", mapping.MappingString);
            Assert.Equal("Web", mapping.LeadSourceName);
            Assert.Equal(referrerId, mapping.ReferrerId);
            // The referrer's name is joined in alongside the source's name.
            Assert.Equal("Google", mapping.ReferrerName);
            Assert.Equal(new[] { id, tvId }, LeadSource.OutgoingLeadSourceMappingRetrieveByAccount(accountId).Select(m => m.Id));

            LeadSource.OutgoingLeadSourceMappingsRemove(new LeadSourceMappingContainer { Id = id, AccountId = accountId, LeadSourceId = web });
            // After removal, the lookup gives a container with Id 0.
            Assert.Equal(0, LeadSource.OutgoingLeadSourceMappingRetrieveByLeadSource(accountId, web).Id);
            Assert.Equal(new[] { "TV" }, LeadSource.OutgoingLeadSourceMappingRetrieveByAccount(accountId).Select(m => m.MappingString));
        }

        [Fact]
        public void ExternalSourcesFormATreeAndRemovedOnesShowOnlyWhenAsked()
        {
            int accountId = Db.NewId();
            // Builds an external source. Its LeadSourceId and ParentId are external string ids,
            // not row ids.
            ExternalLeadSourceContainer External(string id, string name, string parent = null, bool isDefault = false) =>
                new ExternalLeadSourceContainer { AccountId = accountId, LeadSourceId = id, LeadSourceName = name, ParentId = parent, IsOutboundDefault = isDefault };
            int ads = LeadSource.ExternalLeadSourcePersist(External("10", "Ads", null, true));
            // ParentId 10 places external source 11 under source 10.
            int google = LeadSource.ExternalLeadSourcePersist(External("11", "Google Ads", "10"));
            int print = LeadSource.ExternalLeadSourcePersist(External("20", "Print", null, true));

            var tree = LeadSource.ExternalLeadSourcesRetrieveByAccountId(accountId, false);
            // Only top-level sources, each with its children in SubLeadSources.
            Assert.Equal(new[] { ads, print }, tree.Select(t => t.Id));
            Assert.Equal(new[] { google }, tree[0].SubLeadSources.Select(s => s.Id));
            Assert.Empty(tree[1].SubLeadSources);

            // Removal is keyed by both the row id and the external id.
            LeadSource.ExternalLeadSourceRemove(new ExternalLeadSourceContainer { Id = print, AccountId = accountId, LeadSourceId = "20" });
            Assert.Equal(new[] { ads }, LeadSource.ExternalLeadSourcesRetrieveByAccountId(accountId, false).Select(t => t.Id));
            // Passing true also returns removed sources.
            Assert.Equal(new[] { ads, print }, LeadSource.ExternalLeadSourcesRetrieveByAccountId(accountId, true).Select(t => t.Id));
            // An account with no external sources gives an empty list.
            Assert.Empty(LeadSource.ExternalLeadSourcesRetrieveByAccountId(Db.NewId(), true));

            // Saving by id updates the source.
            Assert.Equal(google, LeadSource.ExternalLeadSourcePersist(new ExternalLeadSourceContainer { Id = google, AccountId = accountId, LeadSourceId = "11", LeadSourceName = "AdWords", ParentId = "10" }));
            Assert.Equal("AdWords", LeadSource.ExternalLeadSourcesRetrieveByAccountId(accountId, false)[0].SubLeadSources.Single().LeadSourceName);
        }

        [Fact]
        public void TheDefaultExternalSourceNamesItsSourceAndReferrer()
        {
            int accountId = Db.NewId();
            int ads = LeadSource.ExternalLeadSourcePersist(new ExternalLeadSourceContainer { AccountId = accountId, LeadSourceId = "A1", LeadSourceName = "Ads" });
            int friend = LeadSource.ExternalLeadSourcePersist(new ExternalLeadSourceContainer { AccountId = accountId, LeadSourceId = "R7", LeadSourceName = "Friend" });

            // No default is set yet, so ExternalLeadSourceId is 0.
            Assert.Equal(0, LeadSource.ExternalLeadSourceRetrieveDefaultByAccountId(accountId).ExternalLeadSourceId);
            LeadSource.ExternalLeadSourceSetDefault(new ExternalLeadSourceDefaultContainer { AccountId = accountId, LeadSourceId = "R7", ReferrerSourceId = "A1" });
            // Setting the default again replaces it: the second call, with A1 as source and R7 as
            // referrer, is what gets read back.
            LeadSource.ExternalLeadSourceSetDefault(new ExternalLeadSourceDefaultContainer { AccountId = accountId, LeadSourceId = "A1", ReferrerSourceId = "R7" });

            var d = LeadSource.ExternalLeadSourceRetrieveDefaultByAccountId(accountId);
            Assert.Equal(accountId, d.AccountId);
            // The stored external ids resolve to their row ids and names.
            Assert.Equal((ads, "A1", "Ads"), (d.ExternalLeadSourceId, d.LeadSourceId, d.LeadSourceName));
            Assert.Equal((friend, "R7", "Friend"), (d.ExternalReferrerSourceId, d.ReferrerSourceId, d.ReferrerSourceName));
        }

        [Fact]
        public void ReferrersComeBackAsSourcesActiveOnesOrAll()
        {
            // Referrers are shared by all accounts, so the names get a suffix. The second referrer
            // is stored with status 1.
            int active = Referrer("Bing " + Db.NewId(), "bing.com");
            int retired = Referrer("Yahoo " + Db.NewId(), "yahoo.com", 1);

            var current = LeadSource.RetrieveReferrer();
            var all = LeadSource.RetrieveAllReferrers();

            // Active referrers are returned as lead source containers, flagged as primary and not
            // deleted.
            Assert.Contains(current, r => r.LeadSourceId == active && r.Name.StartsWith("Bing") && r.IsPrimaryLeadSource && !r.IsDeleted);
            Assert.DoesNotContain(current, r => r.LeadSourceId == retired);
            // The full list also holds the status 1 referrer, marked deleted.
            Assert.True(all.Single(r => r.LeadSourceId == retired).IsDeleted);
            Assert.Contains(all, r => r.LeadSourceId == active);
            // ClearCache reports true.
            Assert.True(LeadSource.ClearCache());
        }
    }
}
