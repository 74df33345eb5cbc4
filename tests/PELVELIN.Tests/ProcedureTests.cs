/*
 * Exercises the procedure layer against a live database. Each test keys its rows on fresh ids from
 * Db.NewId, so tests don't see each other's data. Rows are seeded either with raw SQL helpers or
 * through Procedure.Insert. The tests then check what the static Procedure methods, the
 * SiteProvider.Procedure data calls and a ProcedureDal instance read back for account, global,
 * lead and appointment procedures, campaign counts and the several mapping tables. Many assertions
 * fix the order of returned lists, so changing a query's sort order will fail them.
 */
using System.Linq;
using PELVELIN.BLL.Procedure;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class ProcedureTests
    {
        /// <summary>
        /// Inserts a medical field row and returns its new id, which tests pass as the procedure's
        /// field id.
        /// </summary>
        static int Field(string name) => Db.Insert("INSERT INTO MedicalField (strMedicalFieldName) VALUES (@n)", ("@n", name));

        /// <summary>
        /// The field id defaults to 0 for tests that don't look at the medical field.
        /// </summary>
        static int Create(int accountId, string name, int fieldId = 0) =>
            Procedure.Insert(new ProcedureContainer { AccountId = accountId, Name = name, MedicalFieldId = fieldId });

        /// <summary>
        /// Writes a procedure row straight into the table with no account and the verified flag
        /// set, bypassing Procedure.Insert. These rows are what RetrieveDefaults is expected to
        /// return, with IsVerified true.
        /// </summary>
        static int Global(string name) =>
            Db.Insert("INSERT INTO Procedures (strProcedureName, IsPELVELINVerified) VALUES (@n, 1)", ("@n", name));

        [Fact]
        public void InsertedProceduresComeBackForTheAccountByIdAndByName()
        {
            int accountId = Db.NewId(), field = Field("Dermatology");
            int peel = Create(accountId, "Peel", field);
            int botox = Create(accountId, "Botox", field);

            // Both the cached and the uncached account reads are checked. Peel is inserted first,
            // yet Botox comes back first, so both lists are expected to be sorted by name.
            var cached = Procedure.RetrieveByAccountId(accountId);
            var fresh = Procedure.RetrieveNoCacheByAccountId(accountId);

            Assert.Equal(new[] { botox, peel }, cached.Select(p => p.ProcedureId));
            Assert.Equal(new[] { "Botox", "Peel" }, fresh.Select(p => p.Name));
            Assert.All(fresh, p => Assert.Equal(field, p.MedicalFieldId));
            Assert.All(fresh, p => Assert.Equal("Dermatology", p.MedicalFieldName));
            // A freshly inserted procedure is expected to be neither verified nor deleted.
            Assert.All(fresh, p => Assert.False(p.IsVerified || p.IsDeleted));
            Assert.Equal("Peel", Procedure.RetrieveByProcedureId(peel).Name);
            // The lookup uses lowercase "botox" and still finds the "Botox" row, so name matching
            // is expected to ignore case.
            var byName = Procedure.RetrieveByName(accountId, "botox");
            Assert.Equal(botox, byName.ProcedureId);
            Assert.Equal(accountId, byName.AccountId);
        }

        [Fact]
        public void LookupsThatFindNothingGiveEmptyResults()
        {
            int accountId = Db.NewId();
            Create(accountId, "Facelift");

            // A miss gives a container with ProcedureId 0 rather than null. The second call shows
            // the name lookup is scoped to the account: "Facelift" exists, but under another
            // account id.
            Assert.Equal(0, Procedure.RetrieveByName(accountId, "Tummy tuck").ProcedureId);
            Assert.Equal(0, Procedure.RetrieveByName(Db.NewId(), "Facelift").ProcedureId);
            Assert.Equal(0, Procedure.RetrieveByProcedureId(-1).ProcedureId);
            // An account with no procedures gives an empty list, not null.
            Assert.Empty(Procedure.RetrieveByAccountId(Db.NewId()));
        }

        [Fact]
        public void InsertCutsANameLongerThan64Characters()
        {
            // 60 x's plus 10 letters make 70 characters. The stored name is expected to be the
            // first 64, which is sixty x's followed by "abcd".
            string name = new string('x', 60) + "abcdefghij";
            int id = Create(Db.NewId(), name);

            Assert.Equal(name.Substring(0, 64), Procedure.RetrieveByProcedureId(id).Name);
        }

        [Fact]
        public void TheMedicalFieldFiltersTheAccountsProcedures()
        {
            int accountId = Db.NewId(), skin = Field("Dermatology"), eyes = Field("Ophthalmology");
            int peel = Create(accountId, "Peel", skin);
            Create(accountId, "Lasik", eyes);

            // With a field id, only the account's procedures in that field are returned. A field
            // that none of them use gives an empty list.
            var skinOnly = Procedure.RetrieveByAccountId(accountId, skin);

            Assert.Equal(peel, skinOnly.Single().ProcedureId);
            Assert.Empty(Procedure.RetrieveByAccountId(accountId, Field("Urology")));
        }

        [Fact]
        public void GlobalProceduresAreAddedToAndRemovedFromAnAccount()
        {
            int accountId = Db.NewId();
            int own = Create(accountId, "Own");
            // The account id is appended to the global names so each run's rows have distinct
            // names in the shared global list.
            int rhino = Global("Rhinoplasty " + accountId), lipo = Global("Lipo " + accountId);

            Procedure.AddToAccount(accountId, rhino);
            Procedure.AddToAccount(accountId, lipo);
            // Lipo is added a second time, yet every list below holds it once, so a repeated add
            // must not duplicate the link.
            Procedure.AddToAccount(accountId, lipo);

            Assert.Equal(new[] { lipo, rhino }, Procedure.RetrieveGlobalProcedures(accountId).Select(p => p.ProcedureId));
            // The account list mixes its own procedure with the added globals, sorted by name:
            // Lipo, Own, Rhinoplasty.
            Assert.Equal(new[] { lipo, own, rhino }, Procedure.RetrieveByAccountId(accountId).Select(p => p.ProcedureId));
            var defaults = Procedure.RetrieveDefaults().Where(p => p.ProcedureId == rhino || p.ProcedureId == lipo).ToList();
            Assert.Equal(2, defaults.Count);
            Assert.All(defaults, p => Assert.True(p.IsVerified));
            Assert.DoesNotContain(Procedure.RetrieveDefaults(), p => p.ProcedureId == own);

            Procedure.RemoveFromAccount(accountId, rhino);

            // After the removal the uncached read lists only Lipo and Own. The next check shows
            // the global procedure itself still exists by id; only the account link is gone.
            Assert.Equal(new[] { lipo, own }, Procedure.RetrieveNoCacheByAccountId(accountId).Select(p => p.ProcedureId));
            Assert.Equal("Rhinoplasty " + accountId, Procedure.RetrieveByProcedureId(rhino).Name);
        }

        [Fact]
        public void ALeadsProceduresAreSavedCheckedAndAdded()
        {
            int accountId = Db.NewId();
            long leadId = Db.NewId(), otherLead = Db.NewId();
            int a = Create(accountId, "A"), b = Create(accountId, "B"), c = Create(accountId, "C");

            // The list mixes two valid ids, free text and -1. The test expects exactly two
            // procedures saved and counted, so the text and -1 entries are skipped.
            Assert.Equal(2, Procedure.SaveLeadProcedures(leadId, a + "," + b + ",web text,-1"));
            Assert.Equal(new[] { a, b }, Procedure.RetrieveByLeadId(leadId).Select(p => p.ProcedureId));
            Assert.True(Procedure.ProcedureOfInterestCheck(leadId, a));
            Assert.False(Procedure.ProcedureOfInterestCheck(leadId, c));
            // The interest check is scoped to the lead: procedure a belongs to leadId, not to
            // otherLead.
            Assert.False(Procedure.ProcedureOfInterestCheck(otherLead, a));

            // ProcedureOfInterestAdd returns true when it adds the link and false when the lead
            // already has it.
            Assert.True(Procedure.ProcedureOfInterestAdd(leadId, c));
            Assert.False(Procedure.ProcedureOfInterestAdd(leadId, c));
            Assert.True(Procedure.ProcedureOfInterestCheck(leadId, c));
            // The lead's list now holds all three procedures, sorted by name.
            Assert.Equal(new[] { "A", "B", "C" }, Procedure.RetrieveByLeadId(leadId).Select(p => p.Name));
            // A string with no ids saves nothing and returns 0, and the lead stays without
            // procedures.
            Assert.Equal(0, Procedure.SaveLeadProcedures(otherLead, "nothing"));
            Assert.Empty(Procedure.RetrieveByLeadId(otherLead));
        }

        [Fact]
        public void AnAppointmentsProceduresAreAddedRemovedAndCleared()
        {
            int accountId = Db.NewId();
            long appointmentId = Db.NewId();
            int a = Create(accountId, "A"), b = Create(accountId, "B");
            // Appointment links are added, removed and cleared through the data provider directly,
            // while the reads go through Procedure.
            SiteProvider.Procedure.AppointmentAddTo(accountId, appointmentId, a);
            SiteProvider.Procedure.AppointmentAddTo(accountId, appointmentId, b);

            Assert.Equal(new[] { a, b }, Procedure.RetrieveByAppointmentId(appointmentId).Select(p => p.ProcedureId));

            SiteProvider.Procedure.AppointmentRemoveFrom(accountId, appointmentId, a);
            Assert.Equal(b, Procedure.RetrieveByAppointmentId(appointmentId).Single().ProcedureId);

            SiteProvider.Procedure.AppointmentClear(accountId, appointmentId);
            Assert.Empty(Procedure.RetrieveByAppointmentId(appointmentId));
        }

        /// <summary>
        /// Builds one campaign for a fresh view id. It adds a filter of the given type on that
        /// view, then one filter value per procedure id, stored as text.
        /// </summary>
        static void Campaign(int accountId, int status, int filterType, params int[] procedureIds)
        {
            int viewId = Db.NewId();
            Db.Insert("INSERT INTO Campaign (AccountId, ViewId, Status) VALUES (@a, @v, @s)", ("@a", accountId), ("@v", viewId), ("@s", status));
            int filterId = Db.Insert("INSERT INTO LeadViewFilter (LeadViewId, TypeId) VALUES (@v, @t)", ("@v", viewId), ("@t", filterType));
            foreach (int id in procedureIds)
            {
                Db.Insert("INSERT INTO LeadViewFilterValue (FilterId, Value) VALUES (@f, @v)", ("@f", filterId), ("@v", id.ToString()));
            }
        }

        [Fact]
        public void ActiveCampaignsAreCountedByTheProcedureTheyMarket()
        {
            int accountId = Db.NewId();
            int botox = Create(accountId, "Botox"), peel = Create(accountId, "Peel");
            Campaign(accountId, 1, 0, botox, peel);
            Campaign(accountId, 1, 0, botox);
            Campaign(accountId, 0, 0, botox);
            Campaign(accountId, 1, 2, botox);
            Campaign(Db.NewId(), 1, 0, botox);

            // Botox is in five campaigns, yet the expected count is 2. The campaign with status 0,
            // the one whose filter type is 2, and the one under another account are all left out.
            // Peel is only in the first campaign, so its count is 1.
            Assert.Equal(2, Procedure.ProcedureMarketingActiveCampaignsByProcedureId(accountId, botox));
            Assert.Equal(1, Procedure.ProcedureMarketingActiveCampaignsByProcedureId(accountId, peel));
            // A procedure that appears in no campaign counts 0.
            Assert.Equal(0, Procedure.ProcedureMarketingActiveCampaignsByProcedureId(accountId, Create(accountId, "New")));
        }

        [Fact]
        public void IncomingProcedureMappingsAreSavedUpdatedAndRemoved()
        {
            int accountId = Db.NewId();
            int botox = Create(accountId, "Botox"), peel = Create(accountId, "Peel");
            // Some mapping calls go through ProcedureDal directly. SaveUpdateMapping returns the
            // mapping id, and that id is later used for removal.
            var dal = new ProcedureDal();

            int first = dal.SaveUpdateMapping(botox, accountId, "BTX");
            Procedure.ProcedureMappingsAdd(new ProcedureMappingContainer { AccountId = accountId, ProcedureId = peel, MappingString = "PEEL" });

            Assert.True(first > 0);
            // An empty mapping string returns 0. The list below still holds just two mappings, so
            // nothing was saved.
            Assert.Equal(0, dal.SaveUpdateMapping(botox, accountId, ""));
            var mappings = Procedure.RetrieveMappingsByAccountId(accountId);
            Assert.Equal(new[] { "BTX", "PEEL" }, mappings.Select(m => m.MappingString));
            Assert.Equal(new[] { "Botox", "Peel" }, mappings.Select(m => m.ProcedureName));

            // Last() is Peel's mapping. Passing it back to ProcedureMappingsAdd with its Id set
            // updates that row: afterwards a single mapping with the same Id and the new string
            // remains.
            var second = Procedure.ProcedureMappingsRetrieveByAccount(accountId).Last();
            second.MappingString = "CHEM PEEL";
            Procedure.ProcedureMappingsAdd(second);
            // Removal is given only the Id and the AccountId.
            Procedure.ProcedureMappingsRemove(new ProcedureMappingContainer { Id = first, AccountId = accountId });

            var left = Procedure.ProcedureMappingsRetrieveByAccount(accountId).Single();
            Assert.Equal(second.Id, left.Id);
            Assert.Equal("CHEM PEEL", left.MappingString);
            Assert.Equal(peel, left.ProcedureId);

            int otherAccount = Db.NewId();
            // A mapping under a second account shows that removing by account id leaves other
            // accounts' mappings in place.
            Procedure.SaveProcedureMapping(new ProcedureMappingContainer { AccountId = otherAccount, ProcedureId = botox, MappingString = "X" });
            dal.ProcedureMappingsRemoveByAccountId(accountId);
            Assert.Empty(Procedure.ProcedureMappingsRetrieveByAccount(accountId));
            Assert.Single(Procedure.ProcedureMappingsRetrieveByAccount(otherAccount));
        }

        [Fact]
        public void ATypeMappingStringKeepsOneTypeThatSavingAgainChanges()
        {
            int accountId = Db.NewId();
            var dal = new ProcedureDal();

            int consult = dal.SaveUpdateType(accountId, "CONSULT", 1);
            int surgery = dal.SaveUpdateType(accountId, "SURG", 2);
            int again = dal.SaveUpdateType(accountId, "CONSULT", 3);

            Assert.Equal(consult, again);
            Assert.NotEqual(consult, surgery);
            // A type id of 0 returns 0, and "X" is missing from the list, so nothing is stored.
            Assert.Equal(0, dal.SaveUpdateType(accountId, "X", 0));
            var types = Procedure.RetrieveTypesByAccountId(accountId);
            Assert.Equal(new[] { "CONSULT", "SURG" }, types.Select(t => t.MappingString));
            Assert.Equal(new[] { 3, 2 }, types.Select(t => t.MappingTypeId));
        }

        [Fact]
        public void AnOutgoingMappingIsOnePerProcedure()
        {
            int accountId = Db.NewId();
            int botox = Create(accountId, "Botox"), peel = Create(accountId, "Peel");

            int id = Procedure.OutgoingProcedureMappingPersist(new ProcedureMappingContainer { AccountId = accountId, ProcedureId = botox, MappingString = "B1" });
            // An outgoing mapping is keyed by procedure. A second persist for Botox returns the
            // same id and overwrites "B1" with "B2".
            int same = Procedure.OutgoingProcedureMappingPersist(new ProcedureMappingContainer { AccountId = accountId, ProcedureId = botox, MappingString = "B2" });
            Procedure.OutgoingProcedureMappingPersist(new ProcedureMappingContainer { AccountId = accountId, ProcedureId = peel, MappingString = "P1" });

            Assert.Equal(id, same);
            var mapping = Procedure.OutgoingProcedureMappingRetrieveByProcedure(accountId, botox);
            Assert.Equal(new object[] { id, "B2", "Botox", accountId }, new object[] { mapping.Id, mapping.MappingString, mapping.ProcedureName, mapping.AccountId });

            Procedure.OutgoingProcedureMappingsRemove(mapping);

            // After removal the lookup gives an empty container with Id 0, while Peel's mapping is
            // untouched.
            Assert.Equal(0, Procedure.OutgoingProcedureMappingRetrieveByProcedure(accountId, botox).Id);
            Assert.Equal("P1", Procedure.OutgoingProcedureMappingRetrieveByProcedure(accountId, peel).MappingString);
        }

        static ProcedureTypeOutboundMappingContainer Outbound(int accountId, int procedureId, int typeId, string text) =>
            new ProcedureTypeOutboundMappingContainer { AccountId = accountId, ProcedureId = procedureId, AppointmentTypeId = typeId, MappingString = text, MappingStringId = text + "-id" };

        [Fact]
        public void OutboundTypeMappingsAreSavedSelectedAndRemoved()
        {
            int accountId = Db.NewId();
            int botox = Create(accountId, "Botox"), peel = Create(accountId, "Peel");
            int b1 = Procedure.OutboundProcedureTypeMappingPersist(Outbound(accountId, botox, 1, "BC"));
            int b2 = Procedure.OutboundProcedureTypeMappingPersist(Outbound(accountId, botox, 2, "BS"));
            int p1 = Procedure.OutboundProcedureTypeMappingPersist(Outbound(accountId, peel, 1, "PC"));
            // P1 is selected first. Selecting b2 later leaves p1 selected, so selection is kept
            // per procedure rather than per account.
            Procedure.OutboundProcedureTypeMappingsUpdateSelected(accountId, p1);

            Assert.True(Procedure.OutboundProcedureTypeMappingsUpdateSelected(accountId, b2));
            // Selecting under an account that doesn't own the mapping returns false.
            Assert.False(Procedure.OutboundProcedureTypeMappingsUpdateSelected(Db.NewId(), b2));

            var botoxMappings = Procedure.OutboundProcedureTypeMappingRetrieveByProcedureId(accountId, botox);
            Assert.Equal(new[] { b1, b2 }, botoxMappings.Select(m => m.Id));
            Assert.Equal(new[] { false, true }, botoxMappings.Select(m => m.Selected));
            Assert.Equal(new[] { "BC-id", "BS-id" }, botoxMappings.Select(m => m.MappingStringId));
            Assert.All(botoxMappings, m => Assert.Equal("Botox", m.ProcedureName));
            Assert.True(Procedure.OutboundProcedureTypeMappingRetrieveByProcedureId(accountId, peel).Single().Selected);

            var changed = Outbound(accountId, botox, 5, "BX");
            changed.Id = b1;
            // A container whose Id is set to b1 is updated in place: the returned id stays b1, the
            // type changes from 1 to 5 and the string from BC to BX.
            Assert.Equal(b1, Procedure.OutboundProcedureTypeMappingPersist(changed));
            Assert.True(Procedure.OutboundProcedureTypeMappingsRemove(new ProcedureTypeOutboundMappingContainer { Id = b2, AccountId = accountId }));
            // Removing the same mapping a second time returns false.
            Assert.False(Procedure.OutboundProcedureTypeMappingsRemove(new ProcedureTypeOutboundMappingContainer { Id = b2, AccountId = accountId }));

            var all = Procedure.OutboundProcedureTypeMappingRetrieveByAccountId(accountId);
            // With b2 removed, the account lists b1 and then p1.
            Assert.Equal(new[] { b1, p1 }, all.Select(m => m.Id));
            Assert.Equal(new[] { 5, 1 }, all.Select(m => m.AppointmentTypeId));
            Assert.Equal("BX", all[0].MappingString);
        }

        [Fact]
        public void WebProcedureMappingsAreAddedUpdatedAndRemoved()
        {
            int accountId = Db.NewId();
            int botox = Create(accountId, "Botox"), peel = Create(accountId, "Peel");
            Procedure.WebProcedureMappingsAdd(new ProcedureMappingContainer { AccountId = accountId, ProcedureId = botox, MappingString = "wrinkles" });
            Procedure.WebProcedureMappingsAdd(new ProcedureMappingContainer { AccountId = accountId, ProcedureId = peel, MappingString = "skin" });

            var added = Procedure.WebProcedureMappingsRetrieveByAccount(accountId);
            Assert.Equal(new[] { "wrinkles", "skin" }, added.Select(m => m.MappingString));
            Assert.Equal(new[] { "Botox", "Peel" }, added.Select(m => m.ProcedureName));

            added[1].ProcedureId = botox;
            Procedure.WebProcedureMappingsAdd(added[1]);
            Procedure.WebProcedureMappingsRemove(added[0]);

            var left = Procedure.WebProcedureMappingsRetrieveByAccount(accountId).Single();
            Assert.Equal(new object[] { added[1].Id, botox, "skin" }, new object[] { left.Id, left.ProcedureId, left.MappingString });
        }
    }
}
