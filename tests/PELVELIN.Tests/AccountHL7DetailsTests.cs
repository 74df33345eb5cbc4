/*
 * Tests the account HL7 details data layer against the database that Db and the static Details
 * methods reach. Each test inserts its own accounts and related rows through Db, writes through
 * Details update and add methods, then reads back through Details retrieve methods and asserts on
 * the fields. Tests share no state except a lazily computed flag that says whether long-named
 * procedures can be called; tests that need those procedures check it first so they are skipped
 * instead of failing. Because rows from other tests share the same tables, list results are
 * narrowed to the accounts or ids the test created before comparing. Ids from Db.NewId that have
 * no rows stand for unknown accounts, so tests can check the false, empty or zero answers.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PELVELIN.BLL.HL7QueueItem;
using PELVELIN.DAL;
using Xunit;
using AccountEMR = PELVELIN.BLL.Account.EMRTypes;
using AccountStatus = PELVELIN.BLL.Account.AccountStatus;
using Details = PELVELIN.BLL.AccountHL7Details.AccountHL7Details;

namespace PELVELIN.Tests
{
    public class AccountHL7DetailsTests
    {
        /// <summary>
        /// Inserts a bare Account row and returns its new id. The defaults give a live account, so
        /// most tests can call it with no arguments. The status is cast to int because it is passed
        /// as the integer column value.
        /// </summary>
        static int NewAccount(string name = "Harbor Plastic Surgery", AccountStatus status = AccountStatus.Live)
        {
            return Db.Insert("INSERT INTO Account (strNameOfPractice, intStatus) VALUES (@n, @s)", ("@n", name), ("@s", (int)status));
        }

        /// <summary>
        /// A fixed time with whole seconds, used in place of DateTime.Now wherever a stored time is
        /// read back and compared for exact equality.
        /// </summary>
        static readonly DateTime May1 = new DateTime(2024, 5, 1, 10, 30, 0);

        // MariaDB's names hold 64 characters: the procedures whose names are longer exist under their
        // first 64 (db/AccountHL7Details.sql). Until the stand-in cuts a longer name the same way,
        // calling them fails with MariaDB's error 1059, and the tests that need them are skipped.
        static readonly Lazy<bool> longNames = new Lazy<bool>(() =>
        {
            // Probes with account 0: any answer, even an empty one, means the call works, and only
            // error 1059 turns into false. Any other exception escapes the factory, and Lazy<T> in
            // its default mode caches that exception, so every later read of Value rethrows it.
            // The probe runs at most once per test run.
            try { Details.RetrieveAppointmentStatusDefault(0); return true; }
            catch (SqlException e) when (e.Number == 1059) { return false; }
        });

        /// <summary>
        /// Must come before a test inserts anything. When the flag is false, the skip exception
        /// ends the test at this point, so no rows are left half set up.
        /// </summary>
        static void NeedsLongProcedureNames() =>
            Assert.SkipUnless(longNames.Value, "the stand-in doesn't call procedures whose names are over 64 characters yet");

        [Fact]
        public void IntegrationDetailsAreStoredPerAccountAndReadBack()
        {
            // Two accounts, so the test also shows that writes to one account don't reach the
            // other.
            int account = NewAccount("Harbor Plastic Surgery"), other = NewAccount("Bayview Dermatology");

            Details.UpdateEMRIntegrationDetails(account, (int)AccountEMR.NextGen, "5.9");
            Details.UpdateIsMi7(account, true);
            Details.UpdateRevenuePullStatus(account, true);
            Details.UpdateRevenuePullTimeStamp(account, May1);
            Details.UpdateLastAppointmentPoll(account, May1.AddHours(2));
            // The second account gets only EMR details, so its Mi7 and revenue flags are never set
            // and must read false.
            Details.UpdateEMRIntegrationDetails(other, (int)AccountEMR.NexTech, "12");

            // Name is the value given to NewAccount, so the retrieve reads it from the Account row
            // alongside the detail fields.
            var details = Details.RetrieveByAccountId(account);
            Assert.Equal(account, details.AccountId);
            Assert.Equal("Harbor Plastic Surgery", details.Name);
            Assert.Equal((int)AccountEMR.NextGen, details.EMRTypeId);
            Assert.Equal("5.9", details.EMRVersion);
            Assert.True(details.IsMi7Integrated);
            Assert.True(details.PullRevenue);
            Assert.Equal(May1, details.LastPulledRevenueTimeStamp);
            Assert.Equal(May1.AddHours(2), details.LastPulledAppointmentTimeStamp);
            var second = Details.RetrieveByAccountId(other);
            // Comparing tuples checks all three fields in one assert and shows the whole tuple
            // when it fails.
            Assert.Equal(("Bayview Dermatology", (int)AccountEMR.NexTech, "12"), (second.Name, second.EMRTypeId, second.EMRVersion));
            // Passes only if both flags are false; either one being true fails the test.
            Assert.False(second.IsMi7Integrated || second.PullRevenue);
        }

        [Fact]
        public void AnAccountWithoutDetailsReadsAsDefaultsAndAnUnknownOneAsEmpty()
        {
            int account = NewAccount("Fresh Start Clinic");

            // An account with no stored details still comes back with its id and name, and the
            // other fields keep their defaults: 0, empty string and DateTime.MinValue.
            var fresh = Details.RetrieveByAccountId(account);
            // An id with no Account row still yields an object, not null, with AccountId 0 and an
            // empty Name, so callers here don't null-check the result.
            var unknown = Details.RetrieveByAccountId(Db.NewId());

            Assert.Equal((account, "Fresh Start Clinic", 0, ""), (fresh.AccountId, fresh.Name, fresh.EMRTypeId, fresh.EMRVersion));
            Assert.Equal(DateTime.MinValue, fresh.LastPulledAppointmentTimeStamp);
            Assert.Equal((0, ""), (unknown.AccountId, unknown.Name));
        }

        [Fact]
        public void LastAppointmentPollWithoutATimeIsNow()
        {
            int account = NewAccount();

            // The overload without a time stamps the poll with the current time.
            Details.UpdateLastAppointmentPoll(account);

            var polled = Details.RetrieveByAccountId(account).LastPulledAppointmentTimeStamp;
            // The window of five minutes on each side allows for clock differences between the
            // test host and the database server.
            Assert.InRange(polled, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
        }

        [Fact]
        public void RetrieveAllAndByEmrKeepOnlyLiveAccountsWhenAsked()
        {
            // Only the second account is deactivated; otherEmr, inserted next, is live by default.
            int live = NewAccount("Live", AccountStatus.Live), off = NewAccount("Off", AccountStatus.Deactivated);
            int otherEmr = NewAccount("Other EMR");
            Details.UpdateEMRIntegrationDetails(live, (int)AccountEMR.Symplast, "1");
            Details.UpdateEMRIntegrationDetails(off, (int)AccountEMR.Symplast, "1");
            Details.UpdateEMRIntegrationDetails(otherEmr, (int)AccountEMR.EyeDoc, "1");
            var mine = new[] { live, off, otherEmr };

            // Keeps only this test's three accounts and leaves them in the order the retrieve
            // returned them. The expected arrays are in insert order, so these asserts also
            // require each retrieve to list accounts in that order.
            List<int> Ids(List<Details> list) => list.Select(d => d.AccountId).Where(mine.Contains).ToList();

            // Traced: all three accounts are listed when liveOnly is false. With true, the
            // deactivated account drops out. Filtering by the shared EMR type keeps two accounts,
            // and adding liveOnly leaves only the live one.
            Assert.Equal(new[] { live, off, otherEmr }, Ids(Details.RetrieveAll(false)));
            Assert.Equal(new[] { live, otherEmr }, Ids(Details.RetrieveAll(true)));
            Assert.Equal(new[] { live, off }, Ids(Details.RetrieveByEMR((int)AccountEMR.Symplast, false)));
            Assert.Equal(new[] { live }, Ids(Details.RetrieveByEMR((int)AccountEMR.Symplast, true)));
            // Single with a predicate also fails if the account appears twice, and it shows that
            // the EMR version travels with each row.
            Assert.Equal("1", Details.RetrieveByEMR((int)AccountEMR.EyeDoc, true).Single(d => d.AccountId == otherEmr).EMRVersion);
        }

        [Fact]
        public void CloudSettingsAreStoredAndTokensNotGivenAreKept()
        {
            int account = NewAccount();
            var expires = May1.AddDays(30);

            // Returns true because a row for the account was updated.
            Assert.True(Details.UpdateCloudEMRData(new CloudEMRDataContainer
            {
                AccountId = account, EMRTypeId = (int)AccountEMR.DrChronoAPI, CloudActivationStatusId = 2,
                AuthToken = "auth-1", RefreshToken = "refresh-1", AuthTokenExpiration = expires
            }));
            // This call gives no tokens or expiration. The asserts below still read the first
            // call's tokens and expiration, so missing token values are kept and only the type and
            // activation status change, from 2 to 3.
            Assert.True(Details.UpdateCloudEMRData(new CloudEMRDataContainer { AccountId = account, EMRTypeId = (int)AccountEMR.DrChronoAPI, CloudActivationStatusId = 3 }));
            // The interval reads back as Interval_PullAppointments.
            Assert.True(Details.UpdateCloudIntegrationInterval(account, 15));
            Details.UpdateRemoteClientId(account, "client-42");
            Details.UpdateRemoteCredentials(account, "harbor", "s3cret");

            var details = Details.RetrieveByAccountId(account);
            Assert.Equal(((int)AccountEMR.DrChronoAPI, 3), (details.EMRTypeId, details.CloudActivationStatusId));
            Assert.Equal(("auth-1", "refresh-1", expires), (details.AuthToken, details.RefreshToken, details.AuthTokenExpiration));
            Assert.Equal((15, "client-42", "harbor", "s3cret"), (details.Interval_PullAppointments, details.RemoteClientId, details.CloudUserName, details.CloudPassword));

            // Unlike UpdateCloudEMRData, this call writes what it is given: the empty refresh
            // token replaces the old one. The expiration left at its default reads back as
            // DateTime.MinValue, not as the earlier value.
            Assert.True(Details.UpdateCloudEMRAuthenticationData(new CloudEMRDataContainer
            {
                AccountId = account, EMRTypeId = (int)AccountEMR.DrChronoAPI, AuthToken = "auth-2", RefreshToken = ""
            }));
            // Sets the activation status to 1, replacing the 3 stored above.
            Assert.True(Details.UpdateCloudIntegrationStatus(account, 1));
            details = Details.RetrieveByAccountId(account);
            Assert.Equal(("auth-2", "", DateTime.MinValue, 1), (details.AuthToken, details.RefreshToken, details.AuthTokenExpiration, details.CloudActivationStatusId));
        }

        [Fact]
        public void CloudUpdatesOfAnUnknownAccountAnswerFalse()
        {
            // A fresh id with no Account row, so every update below matches nothing.
            int unknown = Db.NewId();

            // Each cloud update answers false when no account row was changed, instead of
            // throwing.
            Assert.False(Details.UpdateCloudEMRData(new CloudEMRDataContainer { AccountId = unknown, EMRTypeId = 8, CloudActivationStatusId = 1 }));
            Assert.False(Details.UpdateCloudEMRAuthenticationData(new CloudEMRDataContainer { AccountId = unknown, AuthToken = "a", RefreshToken = "r" }));
            Assert.False(Details.UpdateCloudIntegrationInterval(unknown, 5));
            Assert.False(Details.UpdateCloudIntegrationStatus(unknown, 1));
            Assert.False(Details.UpdateCloudFTPData(new CloudEMRFTPDataContainer { AccountId = unknown, UserName = "u" }));
            // The FTP read for an unknown account gives a container with an empty user name rather
            // than null.
            Assert.Equal("", Details.RetrieveCloudFTPData(unknown).UserName);
        }

        [Fact]
        public void FtpDataIsStoredAndBlankDirectoriesReadAsTheDefaults()
        {
            // The second account stores empty directory strings, to show how blanks read back.
            int account = NewAccount(), blank = NewAccount();

            Assert.True(Details.UpdateCloudFTPData(new CloudEMRFTPDataContainer
            {
                AccountId = account, UserName = "ftpuser", Password = "pw", Url = "ftp.harbor.test", Port = 2121,
                IncomingDirectory = "/in", OutgoingDirectory = "/out"
            }));
            // No password is given here; only the user name and the directories are checked for
            // this account.
            Assert.True(Details.UpdateCloudFTPData(new CloudEMRFTPDataContainer { AccountId = blank, UserName = "other", Url = "ftp.other.test", Port = 21, IncomingDirectory = "", OutgoingDirectory = "" }));

            var ftp = Details.RetrieveCloudFTPData(account);
            Assert.Equal((account, "ftpuser", "pw", "ftp.harbor.test", 2121, "/in", "/out"),
                (ftp.AccountId, ftp.UserName, ftp.Password, ftp.Url, ftp.Port, ftp.IncomingDirectory, ftp.OutgoingDirectory));
            var defaults = Details.RetrieveCloudFTPData(blank);
            // Empty stored directories read back as defaults: incoming becomes "/Export" and
            // outgoing becomes "/Import", as asserted.
            Assert.Equal(("other", "/Export", "/Import"), (defaults.UserName, defaults.IncomingDirectory, defaults.OutgoingDirectory));
        }

        [Fact]
        public void AccountsByPreferenceFollowTheirPullSwitch()
        {
            // Both accounts are switched on, and one is then switched off, so the test shows that
            // the last write wins rather than only that a row is missing.
            int on = NewAccount(), off = NewAccount();
            Details.UpdateRevenuePullStatus(on, true);
            Details.UpdateRevenuePullStatus(off, true);
            Details.UpdateRevenuePullStatus(off, false);

            // Revenue and paginated revenue messages both select accounts by the revenue pull
            // switch. The users message does not, so on is absent from its list.
            var revenue = Details.RetrieveAccountsByPreference((int)HL7MessageTypes.PullData_Revenue);
            var paginated = Details.RetrieveAccountsByPreference((int)HL7MessageTypes.PullData_Revenue_Paginated);
            var users = Details.RetrieveAccountsByPreference((int)HL7MessageTypes.PullData_Users);

            Assert.Contains(on, revenue);
            Assert.Contains(on, paginated);
            Assert.DoesNotContain(off, revenue);
            Assert.DoesNotContain(on, users);
        }

        [Fact]
        public void ResetHL7IdsClearsTheAccountsLeadAndAppointmentIdsOnly()
        {
            int account = NewAccount(), other = NewAccount();
            // Builds a lead, an appointment on it and a detected confirmation queue item. Together
            // they let the reset's effect show through RetrieveDetectedAppointmentConfirmations,
            // which reports both HL7 ids.
            long Appointment(int acct, string leadHl7, string apptHl7)
            {
                int lead = Db.Insert("INSERT INTO Lead (intAccountId, HL7PatientId) VALUES (@a, @h)", ("@a", acct), ("@h", leadHl7));
                // Db.Insert returns an int; it is widened here to the long the appointment id
                // uses.
                long appt = Db.Insert("INSERT INTO LeadActivity (intLeadID, HL7Id) VALUES (@l, @h)", ("@l", lead), ("@h", apptHl7));
                HL7QueueItem.InsertAppointmentConfirmationDetected(new AppointmentConfirmationDetectedContainer { AccountId = acct, AppointmentId = appt, ConfirmationStatusId = 1 });
                return appt;
            }
            // Each account gets its own lead and appointment HL7 ids, so a reset of one can be
            // told apart from the other.
            long mine = Appointment(account, "P-1", "A-1"), theirs = Appointment(other, "P-2", "A-2");

            // The reset is given only the first account; the second account's ids must survive it.
            Details.ResetHL7IdsByAccountId(account);

            var active = HL7QueueItem.RetrieveDetectedAppointmentConfirmations();
            var cleared = active.Single(c => c.AppointmentId == mine);
            var kept = active.Single(c => c.AppointmentId == theirs);
            // Reset ids read back as empty strings, not null.
            Assert.Equal(("", ""), (cleared.LeadHL7Id, cleared.AppointmentHL7Id));
            Assert.Equal(("P-2", "A-2"), (kept.LeadHL7Id, kept.AppointmentHL7Id));
        }

        [Fact]
        public void SqlForHL7IsChosenByQueryTypeEmrAndVersion()
        {
            // A fresh query type id keeps these query rows apart from any other HL7SqlQuery rows.
            int queryType = Db.NewId();
            void Query(int emr, string version, string sql) =>
                Db.Insert("INSERT INTO HL7SqlQuery (intQueryTypeId, intEMRTypeId, chrEMRVersion, strSQLQuery) VALUES (@q, @e, @v, @s)",
                    ("@q", queryType), ("@e", emr), ("@v", version), ("@s", sql));
            Query((int)AccountEMR.NexTech, "12", "SELECT * FROM Patients12");
            Query((int)AccountEMR.NexTech, "13", "SELECT * FROM Patients13");

            // The query is chosen by exact match on query type, EMR type and version together.
            Assert.Equal("SELECT * FROM Patients13", Details.RetrieveSQLQueryForHL7(queryType, (int)AccountEMR.NexTech, "13"));
            // Version "14" gets no fallback to the nearest version "13"; no match gives an empty
            // string.
            Assert.Equal("", Details.RetrieveSQLQueryForHL7(queryType, (int)AccountEMR.NexTech, "14"));
            // A different EMR type with a version that exists for another EMR also matches
            // nothing.
            Assert.Equal("", Details.RetrieveSQLQueryForHL7(queryType, (int)AccountEMR.EyeDoc, "12"));
        }

        [Fact]
        public void DefaultCalendarIsStoredAndEmptyWhenNoneIs()
        {
            int account = NewAccount(), none = NewAccount();

            Details.OnlineSchedulingUpdateDefaultCalendarType(account, "Main Calendar");
            // The second update replaces the first, so each account keeps one default calendar.
            Details.OnlineSchedulingUpdateDefaultCalendarType(account, "Surgery Calendar");

            Assert.Equal("Surgery Calendar", Details.OnlineSchedulingRetrieveDefaultCalendarType(account));
            // An account that never set a default reads as an empty string, not null.
            Assert.Equal("", Details.OnlineSchedulingRetrieveDefaultCalendarType(none));
        }

        [Fact]
        public void DefaultAppointmentStatusIsStoredAndEmptyWhenNoneIs()
        {
            // Both the update and the retrieve of the default status depend on long procedure
            // names.
            NeedsLongProcedureNames();
            int account = NewAccount(), none = NewAccount();

            Details.UpdateAppointmentStatusDefault(account, "Scheduled");
            // As with the calendar, the later value overwrites the earlier one.
            Details.UpdateAppointmentStatusDefault(account, "Booked");

            Assert.Equal("Booked", Details.RetrieveAppointmentStatusDefault(account));
            Assert.Equal("", Details.RetrieveAppointmentStatusDefault(none));
        }

        [Fact]
        public void StatusMappingsAreAddedUpdatedRemovedAndChecked()
        {
            int account = NewAccount(), empty = NewAccount();
            Details.AppointmentStatusMappingsAdd(new AppointmentStatusMappingContainer { AccountId = account, Mapping = "Arrived", AppointmentStatusId = 3 });
            Details.AppointmentStatusMappingsAdd(new AppointmentStatusMappingContainer { AccountId = account, Mapping = "No Show", AppointmentStatusId = 7 });
            Details.AppointmentStatusMappingsAdd(new AppointmentStatusMappingContainer { AccountId = account, Mapping = "Cxl", AppointmentStatusId = 1 });
            // Read back in insert order: added[0] is "Arrived", added[1] is "No Show" and added[2]
            // is "Cxl".
            var added = Details.AppointmentStatusMappingsByAccountId(account);

            // Add with an existing Id updates that row in place; the "No Show" mapping keeps its
            // Id and its status becomes 8.
            Details.AppointmentStatusMappingsAdd(new AppointmentStatusMappingContainer { Id = added[1].Id, AccountId = account, Mapping = "No Show", AppointmentStatusId = 8 });
            // Remove by Id only.
            Details.AppointmentStatusMappingsRemove(new AppointmentStatusMappingContainer { Id = added[0].Id, AccountId = account });
            // Remove with no Id but a mapping text deletes the row with that text for the account.
            Details.AppointmentStatusMappingsRemove(new AppointmentStatusMappingContainer { AccountId = account, Mapping = "Cxl" });

            var left = Details.AppointmentStatusMappingsByAccountId(account).Single();
            // AppointmentStatusName is not stored with the mapping; it comes back with the status
            // id, as the expected value shows.
            Assert.Equal((added[1].Id, account, "No Show", 8, "NoShow"), (left.Id, left.AccountId, left.Mapping, left.AppointmentStatusId, left.AppointmentStatusName));
            // The check answers whether the account has any status mappings.
            Assert.True(Details.AppointmentStatusMappingsCheckAccount(account));
            Assert.False(Details.AppointmentStatusMappingsCheckAccount(empty));
            // An account with no mappings gets an empty list, not null.
            Assert.Empty(Details.AppointmentStatusMappingsByAccountId(empty));
        }

        [Fact]
        public void InboundTypeMappingsAreAddedUpdatedRemovedAndChecked()
        {
            int account = NewAccount(), empty = NewAccount();
            Details.AppointmentTypeMappingsAdd(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "CONSULT", AppointmentTypeId = 2 });
            Details.AppointmentTypeMappingsAdd(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "SX", AppointmentTypeId = 1 });
            Details.AppointmentTypeMappingsAdd(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "FU", AppointmentTypeId = 4 });
            var added = Details.AppointmentTypeMappingsByAccountId(account);

            // An update by Id renames the mapping from "SX" to "SURG" and keeps the same type and
            // Id.
            Details.AppointmentTypeMappingsAdd(new AppointmentTypeMappingContainer { Id = added[1].Id, AccountId = account, Mapping = "SURG", AppointmentTypeId = 1 });
            // Removes the "CONSULT" mapping by its Id.
            Details.AppointmentTypeMappingsRemove(new AppointmentTypeMappingContainer { Id = added[0].Id, AccountId = account });
            // The third mapping is removed by its text and type, with no Id.
            Details.AppointmentTypeMappingsRemove(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "FU", AppointmentTypeId = 4 });

            var left = Details.AppointmentTypeMappingsByAccountId(account).Single();
            // AppointmentType is the type name read with type id 1, not the mapping text.
            Assert.Equal((added[1].Id, account, "SURG", "Surgery"), (left.Id, left.AccountId, left.Mapping, left.AppointmentType));
            Assert.True(Details.AppointmentTypeMappingsCheckAccount(account));
            Assert.False(Details.AppointmentTypeMappingsCheckAccount(empty));
        }

        [Fact]
        public void OutboundTypeMappingsKeepTheirEmrIdAndAreRemovedById()
        {
            int account = NewAccount();
            // Outbound mappings also carry MappingId, a number stored beside the mapping text.
            Details.AppointmentTypeMappingsOutboundAdd(new AppointmentTypeMappingOutboundContainer { AccountId = account, MappingId = 501, Mapping = "New Consult", AppointmentTypeId = 2 });
            Details.AppointmentTypeMappingsOutboundAdd(new AppointmentTypeMappingOutboundContainer { AccountId = account, MappingId = 502, Mapping = "Pre-Op Visit", AppointmentTypeId = 5 });
            var added = Details.AppointmentTypeMappingsOutboundByAccountId(account);

            // The update by Id changes MappingId from 502 to 503 and shortens the text; both
            // changes must read back.
            Details.AppointmentTypeMappingsOutboundAdd(new AppointmentTypeMappingOutboundContainer { Id = added[1].Id, AccountId = account, MappingId = 503, Mapping = "Pre-Op", AppointmentTypeId = 5 });
            Details.AppointmentTypeMappingsOutboundRemove(new AppointmentTypeMappingOutboundContainer { Id = added[0].Id, AccountId = account });

            var left = Details.AppointmentTypeMappingsOutboundByAccountId(account).Single();
            // Here the type name read for id 5 and the mapping text are asserted to be the same
            // string.
            Assert.Equal((added[1].Id, account, 503, "Pre-Op", 5, "Pre-Op"), (left.Id, left.AccountId, left.MappingId, left.Mapping, left.AppointmentTypeId, left.AppointmentType));
        }

        [Fact]
        public void OutgoingTypeMappingsCheckTellsWhetherTheAccountHasAny()
        {
            int account = NewAccount(), empty = NewAccount();
            Details.AppointmentTypeOutboundMappingsAdd(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "CONS", AppointmentTypeId = 2 });
            // Two mappings share type 2, so the removal below has to clear both for the check to
            // turn false.
            Details.AppointmentTypeOutboundMappingsAdd(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "CONS-2", AppointmentTypeId = 2 });

            Assert.True(Details.AppointmentTypeOutboundMappingsCheckAccount(account));
            Assert.False(Details.AppointmentTypeOutboundMappingsCheckAccount(empty));
            // Remove with only a type id and no Id or text deletes every mapping of that type for
            // the account.
            Details.AppointmentTypeOutboundMappingsRemove(new AppointmentTypeMappingContainer { AccountId = account, AppointmentTypeId = 2 });
            Assert.False(Details.AppointmentTypeOutboundMappingsCheckAccount(account));
        }

        [Fact]
        public void OutgoingTypeMappingsAreFoundByTypeAndRemoved()
        {
            // Looking mappings up by type id needs a long-named procedure.
            NeedsLongProcedureNames();
            int account = NewAccount(), empty = NewAccount();
            Details.AppointmentTypeOutboundMappingsAdd(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "CONS", AppointmentTypeId = 2 });
            Details.AppointmentTypeOutboundMappingsAdd(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "CONS-2", AppointmentTypeId = 2 });
            Details.AppointmentTypeOutboundMappingsAdd(new AppointmentTypeMappingContainer { AccountId = account, Mapping = "POST", AppointmentTypeId = 6 });
            // In insert order: added[0] is "CONS", added[1] is "CONS-2" and added[2] is "POST".
            var added = Details.AppointmentTypeOutboundMappingsByAccountId(account);
            // Renames the first mapping in place, so the lookup by type must show the new text.
            Details.AppointmentTypeOutboundMappingsAdd(new AppointmentTypeMappingContainer { Id = added[0].Id, AccountId = account, Mapping = "CONSULT", AppointmentTypeId = 2 });

            // Lists both type 2 mappings in Id order and leaves out "POST", which has type 6.
            Assert.Equal(new[] { "CONSULT", "CONS-2" }, Details.AppointmentTypeOutboundMappingsByTypeId(account, 2).Select(m => m.Mapping));
            Assert.Empty(Details.AppointmentTypeOutboundMappingsByTypeId(empty, 2));

            // Removing by type clears both type 2 mappings; the Id removal then clears the last
            // one, so nothing is left.
            Details.AppointmentTypeOutboundMappingsRemove(new AppointmentTypeMappingContainer { AccountId = account, AppointmentTypeId = 2 });
            Details.AppointmentTypeOutboundMappingsRemove(new AppointmentTypeMappingContainer { Id = added[2].Id, AccountId = account });
            Assert.Empty(Details.AppointmentTypeOutboundMappingsByAccountId(account));
        }

        [Fact]
        public void ProfileMappingsAreRemovedOneByOneOrAllForTheAccount()
        {
            int account = NewAccount(), other = NewAccount();
            // The other account gets one mapping, so the removal of all mappings can be shown to
            // stay within the given account.
            foreach (var (acct, ext, map) in new[] { (account, "DR1", "Dr. Lane"), (account, "DR2", "Dr. Moss"), (account, "DR3", "Dr. Park"), (other, "DR9", "Dr. Vale") })
                Details.AppointmentProfileMappingsAdd(new AppointmentProfileMappingContainer { AccountId = acct, ExternalId = ext, Mapping = map });
            var added = Details.AppointmentProfileMappingsByAccountId(account);
            // Updates the third mapping in place; its external id stays the same and the display
            // text changes.
            Details.AppointmentProfileMappingsAdd(new AppointmentProfileMappingContainer { Id = added[2].Id, AccountId = account, ExternalId = "DR3", Mapping = "Dr. Parker" });

            Details.AppointmentProfileMappingsRemove(new AppointmentProfileMappingContainer { Id = added[0].Id, AccountId = account });
            // Removes by mapping text, with no Id.
            Details.AppointmentProfileMappingsRemove(new AppointmentProfileMappingContainer { AccountId = account, Mapping = "Dr. Moss" });
            var left = Details.AppointmentProfileMappingsByAccountId(account).Single();
            Assert.Equal((added[2].Id, account, "DR3", "Dr. Parker"), (left.Id, left.AccountId, left.ExternalId, left.Mapping));

            // Deletes every profile mapping of this account and leaves the other account's mapping
            // in place.
            Details.AppointmentProfileMappingsRemoveByAccountId(account);
            Assert.Empty(Details.AppointmentProfileMappingsByAccountId(account));
            Assert.Equal("DR9", Details.AppointmentProfileMappingsByAccountId(other).Single().ExternalId);
        }

        [Fact]
        public void ImportRequestsGoFromPendingToWorkingToCompleted()
        {
            int account = NewAccount(), other = NewAccount();
            Assert.True(Details.AppointmentImportRequest_Insert(new CloudEMRImportAppointmentRequest { AccountId = account, StartTime = May1, EndTime = May1.AddDays(7), TimeStamp = May1.AddHours(-1) }));
            Assert.True(Details.AppointmentImportRequest_Insert(new CloudEMRImportAppointmentRequest { AccountId = other, StartTime = May1.AddDays(1), EndTime = May1.AddDays(2), TimeStamp = May1 }));
            // Requests from other tests share the table, so only these two accounts are kept. The
            // first assert below also requires the requests to come back in insert order.
            List<CloudEMRImportAppointmentRequest> Mine() => Details.RetrieveAppointmentImportRequests().Where(r => r.AccountId == account || r.AccountId == other).ToList();

            var requests = Mine();
            Assert.Equal(new[] { account, other }, requests.Select(r => r.AccountId));
            // A new request starts with status 0 and keeps the start, end and time stamp exactly
            // as given.
            Assert.Equal((May1, May1.AddDays(7), May1.AddHours(-1), 0), (requests[0].StartTime, requests[0].EndTime, requests[0].TimeStamp, requests[0].Status));

            // Completing fails while the request is still pending; it has to be marked working
            // first.
            Assert.False(Details.AppointmentImportRequest_MarkCompleted(account));
            // Pending to working moves the status from 0 to 1 for this account only; the other
            // account's request stays at 0.
            Assert.True(Details.AppointmentImportRequest_MarkWorking(account));
            Assert.Equal(new[] { 1, 0 }, Mine().Select(r => r.Status));
            Assert.True(Details.AppointmentImportRequest_MarkCompleted(account));
            // Once the request is completed, it can't be marked working again.
            Assert.False(Details.AppointmentImportRequest_MarkWorking(account));
            // Completed requests drop out of the list, so only the other account's request
            // remains.
            Assert.Equal(new[] { other }, Mine().Select(r => r.AccountId));
        }

        [Fact]
        public void ConfirmationPushRequestsAreListedUntilCompleted()
        {
            int account = NewAccount();
            // Fresh ids serve as appointment ids; no appointment rows are needed for push
            // requests.
            long first = Db.NewId(), second = Db.NewId();
            Assert.True(Details.AppointmentConfirmationPushRequest_Insert(new CloudEMRConfirmAppointmentPushRequest { AccountId = account, AppointmentId = first }));
            Assert.True(Details.AppointmentConfirmationPushRequest_Insert(new CloudEMRConfirmAppointmentPushRequest { AccountId = account, AppointmentId = second }));
            List<CloudEMRConfirmAppointmentPushRequest> Mine() => Details.RetrieveAppointmentConfirmationPushRequests().Where(r => r.AccountId == account).ToList();

            var requests = Mine();
            Assert.Equal(new[] { first, second }, requests.Select(r => r.AppointmentId));
            Assert.All(requests, r => Assert.False(r.IsProcessed));
            // CreateTime is set to the current time at insert, within the same five-minute
            // tolerance used above.
            Assert.All(requests, r => Assert.InRange(r.CreateTime, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5)));

            // The first completion returns true.
            Assert.True(Details.AppointmentConfirmationPushRequest_MarkCompleted(account, first));
            // A second completion of the same request returns false, because the request is
            // already processed.
            Assert.False(Details.AppointmentConfirmationPushRequest_MarkCompleted(account, first));
            // Completion must match both the account and the appointment; an existing appointment
            // id under another account returns false.
            Assert.False(Details.AppointmentConfirmationPushRequest_MarkCompleted(Db.NewId(), second));
            // Processed requests are no longer listed.
            Assert.Equal(new[] { second }, Mine().Select(r => r.AppointmentId));
        }

        [Fact]
        public void OnlineSchedulingSettingsAreStoredOnTheAccount()
        {
            int account = NewAccount();

            // The second argument is a fresh id that this test does not read back.
            Details.OnlineSchedulingStatusUpdate(account, Db.NewId(), (int)OnlineSchedulingAccountStatus.Live);
            Details.OnlineSchedulingUpdateDefaultDoctorId(account, 71);
            Details.OnlineSchedulingUpdateDefaultLocationId(account, 72);

            var details = Details.RetrieveByAccountId(account);
            Assert.Equal(((int)OnlineSchedulingAccountStatus.Live, 71, 72),
                (details.OnlineSchedulingStatusId, details.OnlineSchedulingDefaultDoctorId, details.OnlineSchedulingDefaultLocationId));
        }

        /// <summary>
        /// Inserts a location owned by the account and returns its id.
        /// </summary>
        static int Location(int account, string name) =>
            Db.Insert("INSERT INTO Location (intAccountId, strLocationName) VALUES (@a, @n)", ("@a", account), ("@n", name));

        /// <summary>
        /// Only the Id is set; names of linked doctors and locations are filled in when types are
        /// read back.
        /// </summary>
        static OnlineSchedulingEntityContainer Entity(int id) => new OnlineSchedulingEntityContainer { Id = id };

        [Fact]
        public void AppointmentTypesAreSavedWithTheirDoctorsAndLocations()
        {
            NeedsLongProcedureNames();
            int account = NewAccount();
            // Member names read back as the first and last name joined by a space.
            int lane = Db.Member(account, "Ada", "Lane"), moss = Db.Member(account, "Ben", "Moss");
            int north = Location(account, "North Office"), south = Location(account, "South Office");
            int procedure = Db.Insert("INSERT INTO Procedures (strProcedureName) VALUES (@n)", ("@n", "Rhinoplasty"));

            // Add without an Id inserts a type and returns its new id. The Doctors and Locations
            // lists become the type's links.
            int consult = Details.OnlineSchedulingAppointmentTypesAddUpdate(new OnlineSchedulingAppointmentTypesContainer
            {
                AccountId = account, DisplayName = "Rhinoplasty consult", IsProcedure = true, ProcedureId = procedure, Duration = 45,
                EMRAppointmentType = "CONS", EMRAppointmentTypeId = "E-7", EMRAppointmentStatus = "Booked", EMRAppointmentCalendar = "Main",
                Doctors = new List<OnlineSchedulingEntityContainer> { Entity(lane), Entity(moss) },
                Locations = new List<OnlineSchedulingEntityContainer> { Entity(north) }
            });
            // This type uses the single DoctorId and LocationId fields instead of the lists; the
            // read below joins in their names.
            int followUp = Details.OnlineSchedulingAppointmentTypesAddUpdate(new OnlineSchedulingAppointmentTypesContainer
            {
                AccountId = account, DisplayName = "Follow up", DoctorId = moss, LocationId = south, Duration = 15
            });

            var types = Details.OnlineSchedulingAppointmentTypesRetrieveByAccountId(account);
            // Types come back in creation order.
            Assert.Equal(new[] { consult, followUp }, types.Select(t => t.Id));
            var c = types[0];
            Assert.Equal(("Rhinoplasty consult", true, "Rhinoplasty", 45, "CONS", "E-7", "Booked", "Main"),
                (c.DisplayName, c.IsProcedure, c.ProcedureName, c.Duration, c.EMRAppointmentType, c.EMRAppointmentTypeId, c.EMRAppointmentStatus, c.EMRAppointmentCalendar));
            Assert.Equal(new[] { "Ada Lane", "Ben Moss" }, c.Doctors.Select(d => d.Name));
            Assert.Equal(new[] { north }, c.Locations.Select(l => l.Id));
            var f = types[1];
            Assert.Equal((moss, "Ben Moss", south, "South Office"), (f.DoctorId, f.DoctorName, f.LocationId, f.LocationName));
            // With no linked doctors, Doctors reads as null, not as an empty list.
            Assert.Null(f.Doctors);

            // After removal the type is no longer listed for the account.
            Details.OnlineSchedulingAppointmentTypesRemove(new OnlineSchedulingAppointmentTypesContainer { Id = followUp, AccountId = account });
            Assert.Equal(new[] { consult }, Details.OnlineSchedulingAppointmentTypesRetrieveByAccountId(account).Select(t => t.Id));
        }

        [Fact]
        public void EditingATypeReplacesGivenLinksAndKeepsTheOthers()
        {
            NeedsLongProcedureNames();
            int account = NewAccount();
            int lane = Db.Member(account, "Ada", "Lane"), moss = Db.Member(account, "Ben", "Moss");
            int north = Location(account, "North Office");
            var type = new OnlineSchedulingAppointmentTypesContainer
            {
                AccountId = account, DisplayName = "Consult", Duration = 30,
                Doctors = new List<OnlineSchedulingEntityContainer> { Entity(lane) },
                Locations = new List<OnlineSchedulingEntityContainer> { Entity(north) }
            };
            // The returned id is kept on the container so the same object can be resubmitted as an
            // edit.
            type.Id = Details.OnlineSchedulingAppointmentTypesAddUpdate(type);

            type.DisplayName = "Consultation";
            type.Doctors = new List<OnlineSchedulingEntityContainer> { Entity(moss) };
            // A null Locations list leaves the existing location links untouched.
            type.Locations = null;
            // An edit returns the same id it was given.
            Assert.Equal(type.Id, Details.OnlineSchedulingAppointmentTypesAddUpdate(type));
            // The empty list is only saved by the later call; the edit with the wrong account
            // below doesn't use this container.
            type.Doctors = new List<OnlineSchedulingEntityContainer>();
            // An Id paired with an account that doesn't own the type returns 0 and changes
            // nothing, so "Hijack" never appears.
            Assert.Equal(0, Details.OnlineSchedulingAppointmentTypesAddUpdate(new OnlineSchedulingAppointmentTypesContainer { Id = type.Id, AccountId = Db.NewId(), DisplayName = "Hijack" }));

            var saved = Details.OnlineSchedulingAppointmentTypesRetrieveByAccountId(account).Single();
            Assert.Equal("Consultation", saved.DisplayName);
            // The given Doctors list replaced the old links: only the second doctor remains.
            Assert.Equal(new[] { moss }, saved.Doctors.Select(d => d.Id));
            // The location link from the first save is still there because Locations was null on
            // the edit.
            Assert.Equal(new[] { "North Office" }, saved.Locations.Select(l => l.Name));

            // Saving an empty Doctors list removes every doctor link, and Doctors then reads as
            // null.
            Details.OnlineSchedulingAppointmentTypesAddUpdate(type);
            Assert.Null(Details.OnlineSchedulingAppointmentTypesRetrieveByAccountId(account).Single().Doctors);
        }

        [Fact]
        public void TypeStatusChangesRecordWhoActivatedAndWhoRemoved()
        {
            int account = NewAccount();
            int admin = Db.Member(account, "Cara", "Diaz");
            int id = Details.OnlineSchedulingAppointmentTypesAddUpdate(new OnlineSchedulingAppointmentTypesContainer { AccountId = account, DisplayName = "Botox" });
            var pending = Details.OnlineSchedulingAppointmentTypesRetrieveById(account, id);
            // A new type starts as Pending.
            Assert.Equal(((int)OnlineSchedulingAppointmentTypesStatus.Pending, "Botox"), (pending.StatusId, pending.DisplayName));
            // The check counts a pending type, so it is true before any activation.
            Assert.True(Details.OnlineSchedulingAppointmentTypesRetrieveCheckAccount(account));

            // A status change for the owning account returns 1 and records who activated the type
            // and when.
            Assert.Equal(1, Details.OnlineSchedulingAppointmentTypesUpdateStatus(new OnlineSchedulingAppointmentTypesContainer
            {
                Id = id, AccountId = account, UserId = admin, StatusId = (int)OnlineSchedulingAppointmentTypesStatus.Live
            }));
            // The same change under an unknown account returns 0 and leaves the status alone.
            Assert.Equal(0, Details.OnlineSchedulingAppointmentTypesUpdateStatus(new OnlineSchedulingAppointmentTypesContainer { Id = id, AccountId = Db.NewId(), StatusId = 2 }));
            var live = Details.OnlineSchedulingAppointmentTypesRetrieveById(account, id);
            Assert.Equal(((int)OnlineSchedulingAppointmentTypesStatus.Live, admin, "Cara Diaz"), (live.StatusId, live.LastActivatedById, live.LastActivatedUserName));
            Assert.NotEqual(DateTime.MinValue, live.LastActivatedTimeStamp);

            // Removal with a UserId records who deleted the type and when.
            Details.OnlineSchedulingAppointmentTypesRemove(new OnlineSchedulingAppointmentTypesContainer { Id = id, AccountId = account, UserId = admin });
            // The removed type can still be read by id, with status Deleted, while the account
            // check below turns false.
            var removed = Details.OnlineSchedulingAppointmentTypesRetrieveById(account, id);
            Assert.Equal(((int)OnlineSchedulingAppointmentTypesStatus.Deleted, admin, "Cara Diaz"), (removed.StatusId, removed.DeletedById, removed.DeletedByUserName));
            Assert.NotEqual(DateTime.MinValue, removed.DeletedTimeStamp);
            Assert.False(Details.OnlineSchedulingAppointmentTypesRetrieveCheckAccount(account));
            // An unknown account gives a container with Id 0 rather than null, even for an id that
            // exists.
            Assert.Equal(0, Details.OnlineSchedulingAppointmentTypesRetrieveById(Db.NewId(), id).Id);
        }
    }
}
