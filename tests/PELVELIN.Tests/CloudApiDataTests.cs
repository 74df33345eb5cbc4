/*
 * Exercises the cloud-integration and HL7 data calls of CloudApiData, aliased Api, against a live
 * store, with a few reads going straight to SiteProvider.CloudApiData and raw UPDATE and INSERT
 * statements for columns no Api call writes. Static helpers at the top build rows in the order the
 * tests need them: an integration tied to an EMR type, accounts of that type, an HL7 template,
 * then blueprints under that template. Templates and blueprints are created inactive and each
 * needs a second status call to go live. Tests do no cleanup; each works on its own names and ids
 * and filters any table-wide list by its own account or row id. Expected values are written as
 * tuples, so every literal must match its property's type, such as 40L for a long message id.
 */
using System;
using System.Linq;
using PELVELIN.BLL.CloudApiData;
using PELVELIN.DAL;
using Xunit;
using Api = PELVELIN.BLL.CloudApiData.CloudApiData;

namespace PELVELIN.Tests
{
    /// <summary>
    /// The tests share tables across runs, so any assertion over a whole-table list (pending jobs,
    /// pending messages, active integrations) first narrows it to the rows that test made.
    /// </summary>
    public class CloudApiDataTests
    {
        /// <summary>
        /// A fixed timestamp, so values written with it can be compared for exact equality after
        /// they are read back.
        /// </summary>
        static readonly DateTime Noon = new DateTime(2024, 5, 6, 12, 30, 0);

        // An integration of its own EMR type (or the one given); returns its id.
        static int Integration(string name, int emrTypeId = 0)
        {
            // Integrations created with the default emrTypeId get an EMR type of their own, while
            // tests that pass one can put several integrations or accounts under the same type, as
            // RetrieveByEMRPrefersTheIntegrationOfThatVersion does.
            Api.CloudApiCreateOrUpdate(new CloudApiSetupContainer
            {
                Name = name,
                EMRTypeId = emrTypeId > 0 ? emrTypeId : Db.NewId(),
                ClientId = "client-" + name,
                ClientSecret = "secret-" + name,
                AuthenticationRedirectUrl = "https://app/auth/" + name,
                AuthenticationResetRedirectUrl = "https://app/reset/" + name,
                TimeZoneTypeId = 3,
                LastMessageId = 40
            });
            // CloudApiCreateOrUpdate answers 1 or 0 rather than an id, so the new row's id is read
            // back by name; this only works while each test's integration names are distinct.
            return Api.CloudApiRetrieveByName(name).Id;
        }

        // A column of an integration that no BLL call writes (its URLs, status, integration type).
        static void SetIntegration(int id, string column, object value)
        {
            // Only the value and the id travel as parameters; the column name is pasted into the
            // statement text, so callers pass a literal column name.
            Db.Insert($"UPDATE CloudApi SET {column} = @v WHERE Id = @id", ("@v", value), ("@id", id));
        }

        /// <summary>
        /// Writes the account row directly; the value returned is used as the account id, which
        /// TheAccountOfARemoteClientIdIsLookedUpWithinItsEMRType compares against lookup results.
        /// HL7MRSSystemType is the column that ties the account to an EMR type for counts, joins
        /// and lookups.
        /// </summary>
        static int Account(string name, int emrTypeId, string remoteClientId = "")
        {
            return Db.Insert("INSERT INTO Account (strNameOfPractice, HL7MRSSystemType, RemoteClientId) VALUES (@n, @e, @c)",
                ("@n", name), ("@e", emrTypeId), ("@c", remoteClientId));
        }

        static int Template(string name, int emrTypeId, bool active)
        {
            // No Id is set, so the upsert creates a template and returns its new id. The message
            // type and account id positions come back unchanged in
            // TemplatesAreListedByEMRTypeWithThePendingOnesWhenAsked.
            int id = Api.HL7TemplateUpsert(new HL7TemplateContainer
            {
                Name = name, EMRTypeId = emrTypeId,
                HL7MessageType_SegmentHeader = "MSH", HL7MessageType_CompositeIndex = 9, HL7MessageType_SubCompositeIndex = 1,
                HL7AccountId_SegmentHeader = "MSH", HL7AccountId_CompositeIndex = 4, HL7AccountId_SubCompositeIndex = 0
            });
            // A new template starts out pending, so inactive templates are made simply by skipping
            // this call.
            if (active) Api.HL7TemplateUpdateStatus(id, true);
            return id;
        }

        /// <summary>
        /// An accountId of 0 makes a general blueprint and a non-zero one makes a blueprint owned
        /// by that account; an empty version makes one that serves any version. The params array
        /// comes last, so callers either list identifiers positionally after every other argument
        /// or use the identifiers: name.
        /// </summary>
        static int BluePrint(string name, int templateId, int emrTypeId, int accountId = 0, string version = "",
            HL7BluePrintMessageTypes type = HL7BluePrintMessageTypes.Patient_New, bool active = true, params string[] identifiers)
        {
            int id = Api.HL7BluePrintUpsert(new HL7MessageBluePrintContainer
            {
                Name = name, TemplateId = templateId, EMRTypeId = emrTypeId, AccountId = accountId, EMRVersion = version,
                HL7MessageTypeId = (int)type
            });
            if (active) Api.HL7BluePrintUpdateStatus(id, true);
            // Identifiers are added one call at a time after the blueprint exists, because the
            // upsert needs the blueprint's id.
            foreach (var identifier in identifiers) Api.HL7BluePrintMessageTypeIdenfierUpsert(id, identifier);
            return id;
        }

        /// <summary>
        /// Builds the request that Detect, RetrieveTemplate and Retrieve take; a non-zero id
        /// selects one blueprint directly.
        /// </summary>
        static HL7TemplateRequest Request(int emrTypeId, int accountId = 0, string version = "", int id = 0) =>
            new HL7TemplateRequest { Id = id, EMRTypeId = emrTypeId, AccountId = accountId, EMRVersion = version };

        // ---------------------------------------------------------------- integrations

        [Fact]
        public void IntegrationsAreStoredAndFoundByIdNameAndEMR()
        {
            string a = "Cloud A " + Db.NewId(), b = "Cloud B " + Db.NewId();
            int emrA = Db.NewId();
            // idB is created without an EMR type, so it does not compete with idA in the EMR
            // lookup below.
            int idA = Integration(a, emrA), idB = Integration(b);

            var byId = Api.CloudApiRetrieveById(idA);
            var byName = Api.CloudApiRetrieveByName(b);
            // idA has no version, yet asking for "2.5" still finds it, because an integration
            // without a version serves any version (see
            // RetrieveByEMRPrefersTheIntegrationOfThatVersion).
            var byEmr = Api.CloudApiRetrieveByEMR(emrA, "2.5");

            // StatusId is never set in the setup container, so the expected 1 is the status a new
            // integration is stored with.
            Assert.Equal((a, emrA, "client-" + a, "secret-" + a, 3, 40L, 1),
                (byId.Name, byId.EMRTypeId, byId.ClientId, byId.ClientSecret, byId.TimeZoneTypeId, byId.LastMessageId, byId.StatusId));
            Assert.Equal(("https://app/auth/" + a, "https://app/reset/" + a), (byId.AuthenticationRedirectUrl, byId.AuthenticationResetRedirectUrl));
            Assert.Equal((idB, "client-" + b), (byName.Id, byName.ClientId));
            Assert.Equal(idA, byEmr.Id);
        }

        [Fact]
        public void CreateOrUpdateRewritesTheIntegrationItNamesAndSaysWhetherItFoundOne()
        {
            string name = "Cloud " + Db.NewId();
            int id = Integration(name);
            var stored = Api.CloudApiRetrieveById(id);
            stored.ClientSecret = "rotated";
            stored.LastMessageId = 77;

            // An existing Id gives 1 and an unknown Id gives 0, so the return value says whether a
            // row was found and rewritten.
            Assert.Equal(1, Api.CloudApiCreateOrUpdate(stored));
            Assert.Equal(0, Api.CloudApiCreateOrUpdate(new CloudApiSetupContainer { Id = Db.NewId(), Name = "nobody" }));

            var updated = Api.CloudApiRetrieveById(id);
            // The name survives because the whole stored object was sent back with only the secret
            // and last message changed.
            Assert.Equal(("rotated", 77L, name), (updated.ClientSecret, updated.LastMessageId, updated.Name));
        }

        [Fact]
        public void LookupsThatFindNothingGiveAnEmptyIntegration()
        {
            // Each missing lookup returns an object with Id 0 rather than null; a null would throw
            // here on .Id before the assertion could run.
            Assert.Equal(0, Api.CloudApiRetrieveById(Db.NewId()).Id);
            Assert.Equal(0, Api.CloudApiRetrieveByName("no such " + Db.NewId()).Id);
            Assert.Equal(0, Api.CloudApiRetrieveByEMR(Db.NewId(), "1").Id);
        }

        [Fact]
        public void RetrieveByEMRPrefersTheIntegrationOfThatVersion()
        {
            int emr = Db.NewId();
            int any = Integration("Any " + emr, emr), v2 = Integration("V2 " + emr, emr);
            // The version is written directly because the helper leaves it empty; v2 then serves
            // "2.0" and any stays unversioned.
            SetIntegration(v2, "EMRVersion", "2.0");

            // An exact version match wins over the unversioned integration of the same EMR type,
            // while a version no integration carries, such as "3.1", falls back to the unversioned
            // one.
            Assert.Equal(v2, Api.CloudApiRetrieveByEMR(emr, "2.0").Id);
            Assert.Equal(any, Api.CloudApiRetrieveByEMR(emr, "3.1").Id);
        }

        [Fact]
        public void LastMessageInfoTakesTheGivenTimeOrNow()
        {
            int given = Integration("Given " + Db.NewId()), now = Integration("Now " + Db.NewId());

            // An explicit timestamp is stored as given; the second call leaves
            // LastMessageTimeStamp at DateTime's default, which the test expects to be replaced by
            // the current time.
            Assert.Equal(1, Api.CloudApiUpdateLastMessageAndDate(new CloudApiSetupContainer { Id = given, LastMessageId = 501, LastMessageTimeStamp = Noon }));
            Assert.Equal(1, Api.CloudApiUpdateLastMessageAndDate(new CloudApiSetupContainer { Id = now, LastMessageId = 502 }));
            Assert.Equal(0, Api.CloudApiUpdateLastMessageAndDate(new CloudApiSetupContainer { Id = Db.NewId(), LastMessageId = 1 }));

            var a = Api.CloudApiRetrieveById(given);
            var b = Api.CloudApiRetrieveById(now);
            Assert.Equal((501L, Noon), (a.LastMessageId, a.LastMessageTimeStamp));
            Assert.Equal(502L, b.LastMessageId);
            // A ten-minute window allows for clock differences between the test process and the
            // store.
            Assert.InRange(b.LastMessageTimeStamp, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
        }

        [Fact]
        public void AuthenticationIsStoredOnTheEMRsIntegration()
        {
            int emr = Db.NewId();
            int id = Integration("Auth " + emr, emr);

            // Authentication is found by EMR type rather than integration Id; version "1" still
            // matches because this integration has no version.
            bool done = Api.CloudApiUpdateAuthentication(new CloudApiSetupContainer
            {
                EMRTypeId = emr, EMRVersion = "1", AuthCode = "token-1", RefreshToken = "refresh-1", Scope = "patients",
                AuthTokenExpiration = Noon
            });
            // An EMR type with no integration gives false, so the bool reports whether an
            // integration was updated.
            bool unknown = Api.CloudApiUpdateAuthentication(new CloudApiSetupContainer
            {
                EMRTypeId = Db.NewId(), AuthCode = "x", RefreshToken = "y", AuthTokenExpiration = Noon
            });

            Assert.True(done);
            Assert.False(unknown);
            var stored = Api.CloudApiRetrieveById(id);
            Assert.Equal(("token-1", "refresh-1", Noon), (stored.AuthCode, stored.RefreshToken, stored.AuthTokenExpiration));
        }

        [Fact]
        public void AScopeLongerThan2048KeepsItsTrailingPart()
        {
            int emr = Db.NewId();
            Integration("Scope " + emr, emr);
            // The scope is 52 'a' characters followed by 2048 'b' characters, 2100 in all.
            var container = new CloudApiSetupContainer
            {
                EMRTypeId = emr, AuthCode = "t", RefreshToken = "r", AuthTokenExpiration = Noon, Scope = new string('a', 52) + new string('b', 2048)
            };

            Assert.True(Api.CloudApiUpdateAuthentication(container));
            // The call cuts the passed container's Scope in place: 2100 minus 2048 drops the
            // leading 52 'a' characters and keeps the 2048 'b' characters. Only the container is
            // checked here, not the stored value.
            Assert.Equal(new string('b', 2048), container.Scope);
        }

        [Fact]
        public void ActiveIntegrationsCarryTheirAccountsCapabilitiesAndEMRBehaviour()
        {
            int emr = Db.NewId();
            int plain = Integration("Plain " + emr, emr);
            // NextGen and athenahealth use fixed EMR types that other integrations may share, so
            // results are picked out by integration Id below, never by EMR type.
            int nextGen = Integration("NextGen " + emr, (int)EMRTypes.Types.NextGen);
            int athena = Integration("athena " + emr, (int)EMRTypes.Types.athenahealth);
            int inactive = Integration("Off " + emr);
            SetIntegration(plain, "URL_Locations", "https://emr/locations");
            SetIntegration(plain, "URL_PollAppointments", "https://emr/appointments");
            // An empty URL counts as not set, so PushPatients is false just like PullRevenue,
            // whose URL is never written.
            SetIntegration(plain, "URL_PushPatients", "");
            SetIntegration(plain, "IntegrationTypeId", (int)HL7IntegrationTypes.FHIR);
            // A StatusId of 2 is enough to keep the integration out of the active list.
            SetIntegration(inactive, "StatusId", 2);
            Account("First", emr);
            Account("Second", emr);

            var all = Api.CloudApiRetrieveActiveIntegrations();

            Assert.DoesNotContain(all, m => m.Id == inactive);
            var p = all.Single(m => m.Id == plain);
            // AccountCount is 2 from the two accounts whose HL7MRSSystemType is this EMR type; the
            // FHIR integration type gives the name "Cloud - FHIR API", while NextGen, with no type
            // set, gives "not detected".
            Assert.Equal((2, 1, "Cloud - FHIR API"), (p.AccountCount, p.StatusId, p.EMRIntegrationTypeName));
            Assert.Equal((true, true, false, false), (p.PullLocations, p.PollAppointments, p.PushPatients, p.PullRevenue));
            // The plain EMR type gets the general behaviour: shared authentication, password
            // grant, polling all appointments and synchronous pushes.
            Assert.Equal((false, (int)PELVELIN.DAL.TokenWrapper.TokenWrapper.types.password_grant, (int)PollAppointmentTypes.Types.GetAllAppointments, (int)PushTypes.Types.Sync),
                (p.AccountsHaveIndividualAuthentications, p.AuthenticationType, p.PollAppointmentTypeId, p.PushLeadTypeId));
            var n = all.Single(m => m.Id == nextGen);
            // NextGen differs by giving each account its own authentication, polling only changed
            // appointments and pushing asynchronously.
            Assert.Equal((true, (int)PELVELIN.DAL.TokenWrapper.TokenWrapper.types.password_grant, (int)PollAppointmentTypes.Types.GetChangedAppointments, (int)PushTypes.Types.Async, "not detected"),
                (n.AccountsHaveIndividualAuthentications, n.AuthenticationType, n.PollAppointmentTypeId, n.PushLeadTypeId, n.EMRIntegrationTypeName));
            var a = all.Single(m => m.Id == athena);
            // athenahealth uses authorization_code tokens and changed-appointment polling but
            // keeps synchronous pushes.
            Assert.Equal((false, (int)PELVELIN.DAL.TokenWrapper.TokenWrapper.types.authorization_code, (int)PollAppointmentTypes.Types.GetChangedAppointments, (int)PushTypes.Types.Sync),
                (a.AccountsHaveIndividualAuthentications, a.AuthenticationType, a.PollAppointmentTypeId, a.PushLeadTypeId));
        }

        [Fact]
        public void TheAccountOfARemoteClientIdIsLookedUpWithinItsEMRType()
        {
            int emr = Db.NewId(), otherEmr = Db.NewId();
            string client = "client-" + Db.NewId();
            int mine = Account("Mine", emr, client);
            // Both accounts carry the same RemoteClientId under different EMR types, so only the
            // pair of client id and EMR type tells them apart.
            int other = Account("Other", otherEmr, client);

            Assert.Equal(mine, Api.CloudApiGetAccountIdByRemoteClientId(client, emr));
            Assert.Equal(other, Api.CloudApiGetAccountIdByRemoteClientId(client, otherEmr));
            // An unknown client id gives 0 rather than throwing.
            Assert.Equal(0, Api.CloudApiGetAccountIdByRemoteClientId("unknown-" + client, emr));
        }

        // ---------------------------------------------------------------- sync reports, pull jobs

        [Fact]
        public void SyncReportsAndTheirLineItemsAreStoredForTheAccount()
        {
            // No Account row is made for this id, so a sync report does not need an existing
            // account.
            int accountId = Db.NewId();
            // With no Id the insert creates a report and returns its new id; the line items below
            // hang off that id.
            int report = Api.CloudApiSyncReportInsert(new CloudApiSyncReportContainer
            {
                AccountId = accountId, JobId = 9, TypeId = (int)SyncReportTypes.Locations, StatusId = 1
            });
            Assert.True(Api.CloudApiSyncReportInsertLineItem(new CloudApiSyncReportLineItemContainer
            {
                ReportId = report, ActionTakenId = (int)SyncActionTakenIds.Created, EntityId_Original = 0, EntityId_New = 31, MappingString = "LOC-1", Notes = ""
            }));
            Assert.True(Api.CloudApiSyncReportInsertLineItem(new CloudApiSyncReportLineItemContainer
            {
                ReportId = report, ActionTakenId = (int)SyncActionTakenIds.Updated, EntityId_Original = 12, EntityId_New = 12, MappingString = "LOC-2", Notes = "renamed"
            }));

            // Passing the existing Id turns the insert into an update that returns the same id,
            // here moving the status from 1 to 2 and setting SyncDate.
            Assert.Equal(report, Api.CloudApiSyncReportInsert(new CloudApiSyncReportContainer
            {
                Id = report, AccountId = accountId, JobId = 9, TypeId = (int)SyncReportTypes.Locations, StatusId = 2, SyncDate = Noon
            }));

            var stored = SiteProvider.CloudApiData.CloudApiSyncReportRetrieve(accountId, report);
            Assert.Equal((report, accountId, 2, Noon), (stored.Id, stored.AccountId, stored.StatusId, stored.SyncDate));
            var items = SiteProvider.CloudApiData.CloudApiSyncReportRetrieveLineItems(accountId, report);
            // Line items are expected back in the order they were inserted, each with its original
            // and new entity ids; a created item has original id 0.
            Assert.Equal(new[] { ("LOC-1", 0, 31, (int)SyncActionTakenIds.Created), ("LOC-2", 12, 12, (int)SyncActionTakenIds.Updated) },
                items.Select(i => (i.MappingString, i.EntityId_Original, i.EntityId_New, i.ActionTakenId)));
            Assert.All(items, i => Assert.Equal(report, i.ReportId));
        }

        [Fact]
        public void SyncReportsAreScopedToTheirAccountAndLineItemsNeedAReport()
        {
            int accountId = Db.NewId();
            int report = Api.CloudApiSyncReportInsert(new CloudApiSyncReportContainer { AccountId = accountId, StatusId = 1 });
            Api.CloudApiSyncReportInsertLineItem(new CloudApiSyncReportLineItemContainer { ReportId = report, MappingString = "m", Notes = "" });

            // A report stored without SyncDate reads back as DateTime.MinValue rather than null or
            // the current time.
            Assert.Equal(DateTime.MinValue, SiteProvider.CloudApiData.CloudApiSyncReportRetrieve(accountId, report).SyncDate);
            // Reports and their line items are read through both account and report id, so a
            // different account gets an empty report and an empty list.
            Assert.Equal(0, SiteProvider.CloudApiData.CloudApiSyncReportRetrieve(Db.NewId(), report).Id);
            Assert.Empty(SiteProvider.CloudApiData.CloudApiSyncReportRetrieveLineItems(Db.NewId(), report));
            // A line item for an unknown report returns false, and an update of an unknown report
            // Id returns 0.
            Assert.False(Api.CloudApiSyncReportInsertLineItem(new CloudApiSyncReportLineItemContainer { ReportId = Db.NewId(), MappingString = "x", Notes = "" }));
            Assert.Equal(0, Api.CloudApiSyncReportInsert(new CloudApiSyncReportContainer { Id = Db.NewId(), AccountId = accountId }));
        }

        [Fact]
        public void PullResourceJobsStayPendingUntilMarkedCompleted()
        {
            int accountId = Db.NewId();
            Api.CreateJob_PullResources(accountId, (int)SyncReportTypes.Locations);
            Api.CreateJob_PullResources(accountId, (int)SyncReportTypes.Doctors);
            // Doctors is queued twice so the test can show what a single completion does to
            // duplicates.
            Api.CreateJob_PullResources(accountId, (int)SyncReportTypes.Doctors);

            // One completion call for Doctors clears both Doctors jobs, because only the Locations
            // job is left pending below; completion therefore covers every pending job of that
            // account and type.
            Api.MarkJobCompleted_PullResources(accountId, (int)SyncReportTypes.Doctors);

            var pending = Api.RetrievePendingPullResourceJobs().Where(j => j.AccountId == accountId).ToList();
            Assert.Equal((int)SyncReportTypes.Locations, pending.Single().TypeId);
            // Each job is given a positive JobId when it is created.
            Assert.True(pending.Single().JobId > 0);
        }

        // ---------------------------------------------------------------- HL7 templates

        [Fact]
        public void TemplatesAreListedByEMRTypeWithThePendingOnesWhenAsked()
        {
            int emr = Db.NewId();
            // The integration supplies the EMRName that each listed template carries.
            Integration("EMR " + emr, emr);
            int active = Template("Active", emr, true), pending = Template("Pending", emr, false);

            var activeOnly = Api.HL7TemplateRetrieveAll(new HL7TemplateRequest { EMRTypeId = emr });
            var all = Api.HL7TemplateRetrieveAll(new HL7TemplateRequest { EMRTypeId = emr, IncludePending = true });

            // By default only active templates are listed; IncludePending adds the inactive ones,
            // each with IsActive set to match.
            Assert.Equal(active, activeOnly.Single().Id);
            Assert.Equal(new[] { (active, true), (pending, false) }, all.Select(t => (t.Id, t.IsActive)));
            Assert.All(all, t => Assert.Equal(("EMR " + emr, "MSH", 9, 1, 4), (t.EMRName, t.HL7MessageType_SegmentHeader,
                t.HL7MessageType_CompositeIndex, t.HL7MessageType_SubCompositeIndex, t.HL7AccountId_CompositeIndex)));
            Assert.True(Api.HL7TemplateUpdateStatus(pending, true));
            // Activating an unknown template returns false; after the pending one is activated,
            // the default list holds both.
            Assert.False(Api.HL7TemplateUpdateStatus(Db.NewId(), true));
            Assert.Equal(2, Api.HL7TemplateRetrieveAll(new HL7TemplateRequest { EMRTypeId = emr }).Count);
        }

        [Fact]
        public void ATemplateComesWithItsBluePrintsByIdOrAsItsEMRsActiveOne()
        {
            int emr = Db.NewId();
            int pending = Template("Draft", emr, false), active = Template("Live", emr, true);
            int first = BluePrint("New patient", active, emr, identifiers: new[] { "ADT^A04", "ADT^A28" });
            int second = BluePrint("Booked", active, emr, type: HL7BluePrintMessageTypes.Appointment_New, active: false);
            // Upserting with an existing Id renames the template and returns the same id, leaving
            // it inactive.
            int renamed = Api.HL7TemplateUpsert(new HL7TemplateContainer { Id = pending, Name = "Draft 2", EMRTypeId = emr });

            // Asked by EMR type, Retrieve returns the active template "Live" and skips the
            // newer-created pending "Draft"; asked by Id, it returns that template whatever its
            // status.
            var byEmr = Api.HL7TemplateRetrieve(new HL7TemplateRequest { EMRTypeId = emr });
            var byId = Api.HL7TemplateRetrieve(new HL7TemplateRequest { Id = pending });

            Assert.Equal((active, "Live"), (byEmr.Id, byEmr.Name));
            // A template's blueprints include inactive ones. Each carries its identifiers joined
            // by commas, "ADT^A04,ADT^A28", or an empty string when it has none.
            Assert.Equal(new[] { (first, "ADT^A04,ADT^A28", true), (second, "", false) },
                byEmr.BluePrints.Select(b => (b.Id, b.HL7MessageTypes, b.IsActive)));
            Assert.Equal(pending, renamed);
            Assert.Equal(("Draft 2", false), (byId.Name, byId.IsActive));
            Assert.Empty(byId.BluePrints);
            // An EMR type with no template gives a template with Id 0.
            Assert.Equal(0, Api.HL7TemplateRetrieve(new HL7TemplateRequest { EMRTypeId = Db.NewId() }).Id);
        }

        // ---------------------------------------------------------------- HL7 blueprints

        [Fact]
        public void ABluePrintComesBackWithItsPropertiesAndIdentifiers()
        {
            int emr = Db.NewId();
            Integration("EMR " + emr, emr);
            int template = Template("T", emr, true);
            // Identifiers are added in the order "ADT^A28", "ADT^A04", the reverse of the order
            // expected back.
            int id = BluePrint("New patient", template, emr, 0, "2.6", HL7BluePrintMessageTypes.Patient_New, true, "ADT^A28", "ADT^A04");
            int first = Api.HL7BluePrintMessagePropertyUpsert(new HL7MessagePropertyContainer
            {
                ParentId = id, Segment = "PID", CompositeIndex = 5, SubCompositeIndex = 1, HL7MessagePropertyId = (int)HL7MessageProperties.LastName
            });
            int second = Api.HL7BluePrintMessagePropertyUpsert(new HL7MessagePropertyContainer
            {
                ParentId = id, Segment = "PID", CompositeIndex = 5, SubCompositeIndex = 2, HL7MessagePropertyId = (int)HL7MessageProperties.FirstName
            });

            var byId = Api.HL7BluePrintRetrieve(new HL7TemplateRequest { Id = id });
            // A blueprint can also be found by EMR type, version and message type together; the
            // same search for Appointment_New finds nothing and gives Id 0.
            var byType = Api.HL7BluePrintRetrieve(new HL7TemplateRequest { EMRTypeId = emr, EMRVersion = "2.6", MessageTypeId = (int)HL7BluePrintMessageTypes.Patient_New });

            Assert.Equal((id, "New patient", template, emr, "EMR " + emr, "2.6", (int)HL7BluePrintMessageTypes.Patient_New, true),
                (byId.Id, byId.Name, byId.TemplateId, byId.EMRTypeId, byId.EMRName, byId.EMRVersion, byId.HL7MessageTypeId, byId.IsActive));
            // Identifiers come back sorted, ADT^A04 before ADT^A28, and HL7MessageIdentifiers
            // wraps each one in parentheses and joins them with commas.
            Assert.Equal(new[] { "ADT^A04", "ADT^A28" }, byId.MessageTypeIdentifiers);
            Assert.Equal("(ADT^A04),(ADT^A28)", byId.HL7MessageIdentifiers);
            Assert.Equal(new[] { (first, (int)HL7MessageProperties.LastName, 1), (second, (int)HL7MessageProperties.FirstName, 2) },
                byId.MessageProperties.Select(p => (p.Id, p.HL7MessagePropertyId, p.SubCompositeIndex)));
            // Every property reports its parent blueprint, segment and composite, plus the
            // blueprint's message type, which was never set on the property itself.
            Assert.All(byId.MessageProperties, p => Assert.Equal((id, "PID", 5, (int)HL7BluePrintMessageTypes.Patient_New), (p.ParentId, p.Segment, p.CompositeIndex, p.HL7MessageTypeId)));
            Assert.Equal(id, byType.Id);
            Assert.Equal(0, Api.HL7BluePrintRetrieve(new HL7TemplateRequest { EMRTypeId = emr, EMRVersion = "2.6", MessageTypeId = (int)HL7BluePrintMessageTypes.Appointment_New }).Id);
        }

        [Fact]
        public void DetectFindsTheActiveBluePrintOfAnIdentifierTheAccountsOwnFirst()
        {
            int emr = Db.NewId(), accountId = Db.NewId();
            int template = Template("T", emr, true);
            int general = BluePrint("General", template, emr, identifiers: new[] { "ADT^A04" });
            // General and Own share the identifier ADT^A04; Own belongs to accountId, General to
            // no account.
            int own = BluePrint("Own", template, emr, accountId, identifiers: new[] { "ADT^A04" });
            int booking = BluePrint("Booking", template, emr, identifiers: new[] { "SIU^S12" });
            BluePrint("Pending", template, emr, identifiers: new[] { "SIU^S14" }, active: false);

            // The owning account gets its own blueprint, while any other account falls back to the
            // general one.
            Assert.Equal(own, Api.HL7BluePrintDetect(Request(emr, accountId, "2.6"), "ADT^A04").Id);
            Assert.Equal(general, Api.HL7BluePrintDetect(Request(emr, Db.NewId(), "2.6"), "ADT^A04").Id);
            Assert.Equal(booking, Api.HL7BluePrintDetect(Request(emr, accountId, "2.6"), "SIU^S12").Id);
            // SIU^S14 exists only on an inactive blueprint, so detection returns Id 0; an unknown
            // EMR type also returns 0.
            Assert.Equal(0, Api.HL7BluePrintDetect(Request(emr, accountId, "2.6"), "SIU^S14").Id);
            Assert.Equal(0, Api.HL7BluePrintDetect(Request(Db.NewId(), accountId, "2.6"), "ADT^A04").Id);
        }

        [Fact]
        public void BluePrintsOfAVersionServeOnlyIt()
        {
            int emr = Db.NewId();
            int template = Template("T", emr, true);
            int any = BluePrint("Any", template, emr, identifiers: new[] { "ADT^A04" });
            int v25 = BluePrint("2.5", template, emr, version: "2.5", identifiers: new[] { "ADT^A04" });
            // The 2.3 blueprint shares the identifier but must never be chosen for another
            // version.
            BluePrint("2.3", template, emr, version: "2.3", identifiers: new[] { "ADT^A04" });

            // An exact version match wins; for "2.6", which no blueprint names, the unversioned
            // "Any" is used.
            Assert.Equal(v25, Api.HL7BluePrintDetect(Request(emr, 0, "2.5"), "ADT^A04").Id);
            Assert.Equal(any, Api.HL7BluePrintDetect(Request(emr, 0, "2.6"), "ADT^A04").Id);
            // Listing for "2.5" gives the unversioned blueprint and the 2.5 one, and leaves out
            // 2.3.
            Assert.Equal(new[] { "Any", "2.5" }, Api.HL7BluePrintRetrieveAll(new HL7TemplateRequest { EMRTypeId = emr, EMRVersion = "2.5" }).Select(b => b.Name));
        }

        [Fact]
        public void BluePrintsOfAnEMRAreListedBriefWithThePendingOnesWhenAsked()
        {
            int emr = Db.NewId();
            int template = Template("T", emr, true);
            // Identifiers are added in reverse order; the brief list joins them sorted as
            // "ADT^A04,ADT^A08".
            int live = BluePrint("Live", template, emr, identifiers: new[] { "ADT^A08", "ADT^A04" });
            int draft = BluePrint("Draft", template, emr, active: false);

            var active = Api.HL7BluePrintRetrieveAll(new HL7TemplateRequest { EMRTypeId = emr });
            var all = Api.HL7BluePrintRetrieveAll(new HL7TemplateRequest { EMRTypeId = emr, IncludePending = true });

            Assert.Equal((live, "ADT^A04,ADT^A08"), (active.Single().Id, active.Single().HL7MessageTypes));
            // With IncludePending the inactive Draft is listed after Live.
            Assert.Equal(new[] { live, draft }, all.Select(b => b.Id));
            Assert.True(Api.HL7BluePrintUpdateStatus(live, false));
            Assert.False(Api.HL7BluePrintUpdateStatus(Db.NewId(), true));
            // After Live is deactivated, no active blueprint is left for this EMR type.
            Assert.Empty(Api.HL7BluePrintRetrieveAll(new HL7TemplateRequest { EMRTypeId = emr }));
        }

        [Fact]
        public void MessageTypeIdentifiersAreAddedOnceAndDeleted()
        {
            int emr = Db.NewId();
            int id = BluePrint("B", Template("T", emr, true), emr);

            Assert.True(Api.HL7BluePrintMessageTypeIdenfierUpsert(id, "ADT^A04"));
            // A repeated identifier still returns true but is stored only once, as the single
            // ADT^A04 in the final list shows.
            Assert.True(Api.HL7BluePrintMessageTypeIdenfierUpsert(id, "ADT^A04"));
            Assert.True(Api.HL7BluePrintMessageTypeIdenfierUpsert(id, "ADT^A08"));
            Assert.False(Api.HL7BluePrintMessageTypeIdenfierUpsert(Db.NewId(), "ADT^A04"));
            Assert.True(Api.HL7BluePrintMessageTypeIdenfierDelete(id, "ADT^A08"));
            // A second delete of the same identifier finds nothing and returns false.
            Assert.False(Api.HL7BluePrintMessageTypeIdenfierDelete(id, "ADT^A08"));

            // The request carries both EMR type and id, and the blueprint chosen is the one named
            // by id.
            Assert.Equal(new[] { "ADT^A04" }, Api.HL7BluePrintRetrieve(Request(emr, id: id)).MessageTypeIdentifiers);
        }

        [Fact]
        public void TheRenderTemplateIsStoredOnTheBluePrint()
        {
            int emr = Db.NewId(), accountId = Db.NewId();
            int template = Template("T", emr, true);
            int general = BluePrint("General", template, emr), own = BluePrint("Own", template, emr, accountId);

            Assert.True(Api.HL7BluePrintUpdateRenderTemplate(general, "MSH|general"));
            Assert.True(Api.HL7BluePrintUpdateRenderTemplate(own, "MSH|own"));
            Assert.False(Api.HL7BluePrintUpdateRenderTemplate(Db.NewId(), "MSH|none"));

            Assert.Equal("MSH|general", Api.HL7BluePrintRetrieveTemplate(Request(emr, id: general)));
            // Without an id, the owning account gets its own blueprint's render template; any
            // other account falls back to the general one.
            Assert.Equal("MSH|own", Api.HL7BluePrintRetrieveTemplate(Request(emr, accountId)));
            Assert.Equal("MSH|general", Api.HL7BluePrintRetrieveTemplate(Request(emr, Db.NewId())));
            // An EMR type with no blueprint gives an empty string rather than null.
            Assert.Equal("", Api.HL7BluePrintRetrieveTemplate(Request(Db.NewId())));
        }

        [Fact]
        public void MappingsAreAddedOnceListedAndDeleted()
        {
            int emr = Db.NewId();
            int id = BluePrint("B", Template("T", emr, true), emr);

            Assert.True(Api.HL7BluePrintMappingUpsert(id, "PID.5.1=LastName"));
            Assert.True(Api.HL7BluePrintMappingUpsert(id, "PID.5.2=FirstName"));
            // Like identifiers, a duplicate mapping returns true yet is kept once; the list below
            // holds two entries in insertion order.
            Assert.True(Api.HL7BluePrintMappingUpsert(id, "PID.5.2=FirstName"));
            Assert.False(Api.HL7BluePrintMappingUpsert(Db.NewId(), "PID.5.1=LastName"));
            Assert.Equal(new[] { "PID.5.1=LastName", "PID.5.2=FirstName" }, Api.HL7BluePrintMappingRetrieve(id).Select(m => m.Mapping));

            Assert.True(Api.HL7BluePrintMappingDelete(id, "PID.5.1=LastName"));
            // The second delete returns false, and the remaining mapping still reports its
            // blueprint id.
            Assert.False(Api.HL7BluePrintMappingDelete(id, "PID.5.1=LastName"));
            Assert.Equal((id, "PID.5.2=FirstName"), Api.HL7BluePrintMappingRetrieve(id).Select(m => (m.BluePrintId, m.Mapping)).Single());
        }

        [Fact]
        public void SegmentsWithTheirExamplesAndCompositesAreStoredAndDeleted()
        {
            int emr = Db.NewId();
            int bluePrint = BluePrint("B", Template("T", emr, true), emr);
            int pid = Api.HL7BluePrintSegmentUpsert(new HL7SegmentDetailContainer { BluePrintId = bluePrint, SegmentHeader = "PID", CompositeCount = 30, SegmentTypeId = (int)HL7SegmentTypes.PID });
            int sch = Api.HL7BluePrintSegmentUpsert(new HL7SegmentDetailContainer { BluePrintId = bluePrint, SegmentHeader = "SCH", CompositeCount = 25, SegmentTypeId = (int)HL7SegmentTypes.SCH });

            // A segment example is stored against its segment, and the upsert returns the
            // segment's id; an unknown segment gives 0, and reading an unknown one gives an empty
            // string.
            Assert.Equal(pid, Api.HL7BluePrintSegmentExampleUpsert(new HL7SegmentExampleContainer { SegmentId = pid, SegmentExample = "PID|1||123||Doe^Jane" }));
            Assert.Equal(sch, Api.HL7BluePrintSegmentExampleUpsert(new HL7SegmentExampleContainer { SegmentId = sch, SegmentExample = "SCH|55" }));
            Assert.Equal(0, Api.HL7BluePrintSegmentExampleUpsert(new HL7SegmentExampleContainer { SegmentId = Db.NewId(), SegmentExample = "x" }));
            Assert.Equal("PID|1||123||Doe^Jane", Api.HL7BluePrintSegmentExampleRetrieve(pid));
            Assert.Equal("SCH|55", Api.HL7BluePrintSegmentExampleRetrieve(sch));
            Assert.Equal("", Api.HL7BluePrintSegmentExampleRetrieve(Db.NewId()));

            int name = Api.HL7BluePrintCompositeUpsert(new HL7CompositeDetailContainer { SegmentId = pid, CompositeIndex = 5, SubCompositeCount = 3 });
            int phone = Api.HL7BluePrintCompositeUpsert(new HL7CompositeDetailContainer { SegmentId = pid, CompositeIndex = 13, SubCompositeCount = 4 });
            Assert.NotEqual(name, phone);
            // Updating a composite by Id returns the same id, here raising SubCompositeCount from
            // 3 to 4; a composite under an unknown segment gives 0.
            Assert.Equal(name, Api.HL7BluePrintCompositeUpsert(new HL7CompositeDetailContainer { Id = name, SegmentId = pid, CompositeIndex = 5, SubCompositeCount = 4 }));
            Assert.Equal(0, Api.HL7BluePrintCompositeUpsert(new HL7CompositeDetailContainer { SegmentId = Db.NewId(), CompositeIndex = 1 }));
            Assert.True(Api.HL7BluePrintCompositeDelete(new HL7CompositeDetailContainer { Id = name }));
            Assert.False(Api.HL7BluePrintCompositeDelete(new HL7CompositeDetailContainer { Id = name }));

            // Updating a segment by Id returns its id, and a segment under an unknown blueprint
            // gives 0.
            Assert.Equal(sch, Api.HL7BluePrintSegmentUpsert(new HL7SegmentDetailContainer { Id = sch, BluePrintId = bluePrint, SegmentHeader = "SCH", CompositeCount = 26 }));
            Assert.Equal(0, Api.HL7BluePrintSegmentUpsert(new HL7SegmentDetailContainer { BluePrintId = Db.NewId(), SegmentHeader = "PID" }));
            Assert.True(Api.HL7BluePrintSegmentDelete(new HL7SegmentDetailContainer { Id = sch }));
            Assert.False(Api.HL7BluePrintSegmentDelete(new HL7SegmentDetailContainer { Id = sch }));
            // Once the segment is deleted, its example reads back as an empty string as well.
            Assert.Equal("", Api.HL7BluePrintSegmentExampleRetrieve(sch));
        }

        [Fact]
        public void MessagePropertiesAreUpdatedListedAndDeleted()
        {
            int emr = Db.NewId();
            int bluePrint = BluePrint("B", Template("T", emr, true), emr, type: HL7BluePrintMessageTypes.Appointment_New);
            var start = new HL7MessagePropertyContainer { ParentId = bluePrint, Segment = "SCH", CompositeIndex = 11, SubCompositeIndex = 4, HL7MessagePropertyId = (int)HL7MessageProperties.AppointmentStartTime };
            int startId = Api.HL7BluePrintMessagePropertyUpsert(start);
            int doctorId = Api.HL7BluePrintMessagePropertyUpsert(new HL7MessagePropertyContainer { ParentId = bluePrint, Segment = "AIP", CompositeIndex = 3, HL7MessagePropertyId = (int)HL7MessageProperties.AppointmentDoctorId });
            // Setting Id turns the next upsert into an update of the same row, moving
            // SubCompositeIndex from 4 to 5.
            start.Id = startId;
            start.SubCompositeIndex = 5;

            Assert.Equal(startId, Api.HL7BluePrintMessagePropertyUpsert(start));
            Assert.Equal(0, Api.HL7BluePrintMessagePropertyUpsert(new HL7MessagePropertyContainer { ParentId = Db.NewId(), Segment = "PID" }));
            var all = Api.HL7BluePrintMessagePropertyRetrieveAll(new HL7TemplateRequest { Id = bluePrint });
            // The doctor property never set SubCompositeIndex, so it reads back as 0; properties
            // are listed in insertion order.
            Assert.Equal(new[] { (startId, "SCH", 11, 5), (doctorId, "AIP", 3, 0) }, all.Select(p => (p.Id, p.Segment, p.CompositeIndex, p.SubCompositeIndex)));
            // Each property reports its blueprint's message type, Appointment_New.
            Assert.All(all, p => Assert.Equal((int)HL7BluePrintMessageTypes.Appointment_New, p.HL7MessageTypeId));

            Assert.True(Api.HL7BluePrintMessagePropertyDelete(new HL7MessagePropertyContainer { Id = startId }));
            Assert.False(Api.HL7BluePrintMessagePropertyDelete(new HL7MessagePropertyContainer { Id = startId }));
            Assert.Equal(doctorId, Api.HL7BluePrintMessagePropertyRetrieveAll(new HL7TemplateRequest { Id = bluePrint }).Single().Id);
        }

        // ---------------------------------------------------------------- render properties and templates

        [Fact]
        public void RenderPropertiesAreStoredPerTemplate()
        {
            int template = Template("T", Db.NewId(), true);
            var phone = new HL7MessageRenderPropertyContainer { TemplateId = template, HL7MessagePropertyId = (int)HL7MessageProperties.Phone1, Format = "(###) ###-####", DefaultValue = "" };
            int phoneId = Api.HL7MessageRenderPropertyUpsert(phone);
            int dob = Api.HL7MessageRenderPropertyUpsert(new HL7MessageRenderPropertyContainer { TemplateId = template, HL7MessagePropertyId = (int)HL7MessageProperties.DateOfBirth, Format = "yyyyMMdd", DefaultValue = "19000101" });
            // Setting Id makes the next upsert update the phone property's default value instead
            // of adding a second one.
            phone.Id = phoneId;
            phone.DefaultValue = "0000000000";

            Assert.Equal(phoneId, Api.HL7MessageRenderPropertyUpsert(phone));
            // A render property for an unknown template gives 0, and the list for one is empty.
            Assert.Equal(0, Api.HL7MessageRenderPropertyUpsert(new HL7MessageRenderPropertyContainer { TemplateId = Db.NewId(), Format = "x", DefaultValue = "" }));
            Assert.Equal(new[] { (phoneId, (int)HL7MessageProperties.Phone1, "(###) ###-####", "0000000000"), (dob, (int)HL7MessageProperties.DateOfBirth, "yyyyMMdd", "19000101") },
                Api.HL7MessageRenderPropertiesRetrieveByTemplateId(template).Select(p => (p.Id, p.HL7MessagePropertyId, p.Format, p.DefaultValue)));
            Assert.Empty(Api.HL7MessageRenderPropertiesRetrieveByTemplateId(Db.NewId()));
        }

        [Fact]
        public void RenderTemplatesKeepTheirOwnTextsAndGiveTheDefaultForADefault()
        {
            int custom = Template("Custom", Db.NewId(), true), standard = Template("Standard", Db.NewId(), true);
            // A new container carries the default lead text in HL7CreateLeadDefaultTemplate; the
            // test sends that text as the lead template for standard.
            var defaults = new HL7MessageRenderTemplateContainer();

            // The render template upsert returns the template id, not a row id of its own, and an
            // unknown template gives 0.
            Assert.Equal(custom, Api.HL7MessageRenderTemplateUpsert(new HL7MessageRenderTemplateContainer { TemplateId = custom, HL7CreateLeadTemplate = "MSH|lead", HL7AcknowledgementTemplate = "MSH|ack" }));
            var sent = new HL7MessageRenderTemplateContainer { TemplateId = standard, HL7CreateLeadTemplate = defaults.HL7CreateLeadDefaultTemplate, HL7AcknowledgementTemplate = "MSH|ack2" };
            Assert.Equal(standard, Api.HL7MessageRenderTemplateUpsert(sent));
            Assert.Equal(0, Api.HL7MessageRenderTemplateUpsert(new HL7MessageRenderTemplateContainer { TemplateId = Db.NewId(), HL7CreateLeadTemplate = "x", HL7AcknowledgementTemplate = "y" }));
            // A second upsert for the same template overwrites its lead text instead of adding
            // another row.
            Assert.Equal(custom, Api.HL7MessageRenderTemplateUpsert(new HL7MessageRenderTemplateContainer { TemplateId = custom, HL7CreateLeadTemplate = "MSH|lead v2", HL7AcknowledgementTemplate = "MSH|ack" }));

            var a = Api.HL7MessageRenderTemplateRetrieveByTemplateId(custom);
            var b = Api.HL7MessageRenderTemplateRetrieveByTemplateId(standard);
            Assert.Equal((custom, "MSH|lead v2", "MSH|ack"), (a.TemplateId, a.HL7CreateLeadTemplate, a.HL7AcknowledgementTemplate));
            // The standard template reads back with the default lead text, so sending the default
            // yields the default on retrieval.
            Assert.Equal((standard, defaults.HL7CreateLeadDefaultTemplate, "MSH|ack2"), (b.TemplateId, b.HL7CreateLeadTemplate, b.HL7AcknowledgementTemplate));
            Assert.Equal(0, Api.HL7MessageRenderTemplateRetrieveByTemplateId(Db.NewId()).TemplateId);
        }

        // ---------------------------------------------------------------- HL7 message queues

        [Fact]
        public void ReceivedMessagesArePendingUntilProcessedAndListedPerAccount()
        {
            int emr = Db.NewId();
            Integration("EMR " + emr, emr);
            int accountId = Account("Harbor Eye", emr);
            // The queue insert returns 1 for the row written, not the new message's id, so ids are
            // taken from the pending list.
            Assert.Equal(1, Api.HL7MessageQueueInsert(new HL7MessageQueueContainer { AccountId = accountId, HL7 = "MSH|1", MessageTypeId = "ADT^A04" }));
            Assert.Equal(1, Api.HL7MessageQueueInsert(new HL7MessageQueueContainer { AccountId = accountId, HL7 = "MSH|2", MessageTypeId = "SIU^S12" }));
            Assert.Equal(1, Api.HL7MessageQueueInsert(new HL7MessageQueueContainer { AccountId = accountId, HL7 = "MSH|3", MessageTypeId = "ADT^A08" }));
            var pending = Api.HL7MessageQueueRetrievePending().Where(m => m.AccountId == accountId).ToList();

            Assert.Equal(new[] { ("MSH|1", "ADT^A04"), ("MSH|2", "SIU^S12"), ("MSH|3", "ADT^A08") }, pending.Select(m => (m.HL7, m.MessageTypeId)));
            // Pending messages are joined to their account name and to their EMR type and name
            // through the account.
            Assert.All(pending, m => Assert.Equal(("Harbor Eye", emr, "EMR " + emr, false), (m.AccountName, m.EMRTypeId, m.EMRName, m.IsProcessed)));
            Assert.Equal(1, Api.HL7MessageQueueUpdateStatus(new HL7MessageQueueContainer { Id = pending[0].Id, IsProcessed = true }));
            Assert.Equal(0, Api.HL7MessageQueueUpdateStatus(new HL7MessageQueueContainer { Id = Db.NewId(), IsProcessed = true }));

            // Recent messages come newest first, and the count caps how many are returned.
            var recent = Api.HL7MessageQueueRetrieveRecent(accountId, 2);
            Assert.Equal(new[] { "MSH|3", "MSH|2" }, recent.Select(m => m.HL7));
            // A count of 0 does not give an empty page: the list reaches back to MSH|1, now
            // processed and stamped with a processing time.
            var all = Api.HL7MessageQueueRetrieveRecent(accountId, 0);
            Assert.Equal((true, "MSH|1"), (all.Last().IsProcessed, all.Last().HL7));
            Assert.NotEqual(DateTime.MinValue, all.Last().ProcessedTimeStamp);
            Assert.DoesNotContain(Api.HL7MessageQueueRetrievePending(), m => m.Id == pending[0].Id);
        }

        [Fact]
        public void RecentMessagesOfNoAccountAreThePendingOnesCappedAt100()
        {
            int accountId = Db.NewId();
            // 101 messages ensure that more than 100 are pending, whatever other tests left
            // behind.
            for (int i = 0; i < 101; i++) Api.HL7MessageQueueInsert(new HL7MessageQueueContainer { AccountId = accountId, HL7 = "MSH|" + i, MessageTypeId = "ADT^A04" });

            // Account 0 means every account's pending messages; even when 250 are asked for, only
            // 100 come back, while a smaller count such as 2 is honoured.
            var capped = Api.HL7MessageQueueRetrieveRecent(0, 250);
            var two = Api.HL7MessageQueueRetrieveRecent(0, 2);

            Assert.Equal(100, capped.Count);
            Assert.Equal(2, two.Count);
            Assert.All(capped.Concat(two), m => Assert.False(m.IsProcessed));
        }

        [Fact]
        public void SentMessagesAreAcknowledgedByTheirMessageId()
        {
            int emr = Db.NewId();
            Integration("EMR " + emr, emr);
            int accountId = Account("Bay Clinic", emr), template = Db.NewId();
            string first = "MSG" + Db.NewId(), second = "MSG" + Db.NewId();
            // TemplateId is just a number here, and no template row is made for it.
            Assert.Equal(1, Api.HL7MessageSentQueueInsert(new HL7MessageSentQueueContainer { AccountId = accountId, TemplateId = template, MessageName = first, HL7 = "MSH|a" }));
            Assert.Equal(1, Api.HL7MessageSentQueueInsert(new HL7MessageSentQueueContainer { AccountId = accountId, TemplateId = template, MessageName = second, HL7 = "MSH|b" }));

            // Sent messages are acknowledged by MessageName, and an unknown name returns false.
            Assert.True(Api.HL7MessageSentQueueUpdateAcknowledged(first));
            Assert.False(Api.HL7MessageSentQueueUpdateAcknowledged("MSG-unknown-" + first));

            var sent = Api.HL7MessageSentQueueRetreive(accountId);
            // The sent queue lists newest first; only the acknowledged message has an
            // acknowledgement time later than DateTime.MinValue.
            Assert.Equal(new[] { (second, "MSH|b", false), (first, "MSH|a", true) },
                sent.Select(m => (m.MessageName, m.HL7, m.AcknowledgementTimeStamp > DateTime.MinValue)));
            Assert.All(sent, m => Assert.Equal((accountId, "Bay Clinic", template, emr, "EMR " + emr), (m.AccountId, m.AccountName, m.TemplateId, m.EMRTypeId, m.EMRName)));
            // Account 0 lists sent messages across all accounts, so the result is narrowed to this
            // account before checking order.
            Assert.Equal(new[] { second, first }, Api.HL7MessageSentQueueRetreive(0).Where(m => m.AccountId == accountId).Select(m => m.MessageName));
        }

        [Fact]
        public void MetricsCountTheInboundOrOutboundQueueOfTheAccount()
        {
            int emr = Db.NewId();
            Integration("EMR " + emr, emr);
            int accountId = Account("Metro Derm", emr);
            for (int i = 0; i < 3; i++) Api.HL7MessageQueueInsert(new HL7MessageQueueContainer { AccountId = accountId, HL7 = "MSH|" + i, MessageTypeId = "ADT^A04" });
            var received = Api.HL7MessageQueueRetrieveRecent(accountId, 0);
            // One of the three received messages is marked processed, so inbound should count 1
            // success and 2 pending.
            Api.HL7MessageQueueUpdateStatus(new HL7MessageQueueContainer { Id = received[0].Id, IsProcessed = true });
            string message = "MSG" + Db.NewId();
            Api.HL7MessageSentQueueInsert(new HL7MessageSentQueueContainer { AccountId = accountId, MessageName = message, HL7 = "MSH|out" });

            var inbound = Api.HL7CommunicationMetrics(accountId, true);
            var outbound = Api.HL7CommunicationMetrics(accountId, false);

            Assert.Equal((accountId, "Metro Derm", emr, "EMR " + emr, true), (inbound.AccountId, inbound.AccountName, inbound.EMRTypeId, inbound.EMRName, inbound.IsActive));
            Assert.Equal((3, 1, 2, 0), (inbound.TotalCount, inbound.SuccessCount, inbound.PendingCount, inbound.HeldCount));
            // Outbound counts the sent queue: one unacknowledged message gives 1 total and 1
            // pending.
            Assert.Equal((1, 0, 1, 0), (outbound.TotalCount, outbound.SuccessCount, outbound.PendingCount, outbound.HeldCount));
            // An unknown account gives metrics with AccountId 0.
            Assert.Equal(0, Api.HL7CommunicationMetrics(Db.NewId(), true).AccountId);
        }

        [Fact]
        public void MessagesOfAnAccountWithoutAnActiveIntegrationAreHeld()
        {
            int emr = Db.NewId();
            // A StatusId of 2 leaves this account's EMR type without an active integration.
            SetIntegration(Integration("EMR " + emr, emr), "StatusId", 2);
            int accountId = Account("Paused", emr);
            Api.HL7MessageQueueInsert(new HL7MessageQueueContainer { AccountId = accountId, HL7 = "MSH|1", MessageTypeId = "ADT^A04" });
            Api.HL7MessageQueueInsert(new HL7MessageQueueContainer { AccountId = accountId, HL7 = "MSH|2", MessageTypeId = "ADT^A04" });

            var metrics = Api.HL7CommunicationMetrics(accountId, true);

            // Held overlaps pending rather than splitting it: both messages are counted as pending
            // and as held, with IsActive false.
            Assert.Equal((false, 2, 2, 2), (metrics.IsActive, metrics.TotalCount, metrics.PendingCount, metrics.HeldCount));
        }
    }
}
