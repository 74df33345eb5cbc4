/*
 * Integration tests that write rows straight into the lead tables with Db.Insert and then check
 * what the LeadSearch and LeadSearchSummary calls return for them. Small helpers insert leads,
 * reps, sources, procedures, procedure links and activities with raw SQL, so each test sets only
 * the columns it cares about. Each test works in its own account, made with Db.NewId or a new
 * Account row, and its assertions rely on no other rows sharing that account. The tests cover
 * autocomplete and free-text search, summary rows with their counts, filters, sorting and paging,
 * date ranges, filter-by-id queries, parent accounts, export rows and SQL supplied by the caller.
 */
using System;
using System.Linq;
using PELVELIN.BLL.LeadDetails;
using PELVELIN.BLL.LeadSearch;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class LeadSearchTests
    {
        /// <summary>
        /// Fixed post time at 09:00, so leads can be placed hours or days apart to check ordering
        /// and day boundaries; the export test expects this date and time back as 05/01/2024 and
        /// 09:00 AM.
        /// </summary>
        static readonly DateTime May1 = new DateTime(2024, 5, 1, 9, 0, 0);
        /// <summary>
        /// The widest possible range, used wherever a test should not be limited by post date.
        /// </summary>
        static readonly DateTime Min = DateTime.MinValue, Max = DateTime.MaxValue;

        /// <summary>
        /// Maps null to DBNull.Value, because ADO.NET parameters need DBNull.Value rather than null
        /// to send SQL NULL.
        /// </summary>
        static object N(object value) => value ?? DBNull.Value;

        /// <summary>
        /// Inserts a lead and returns its new id. By default the lead has status 1 and type 2, with
        /// no source, rep or location, and its phone and email are NULL unless given.
        /// </summary>
        static int Lead(int accountId, string first, string last, DateTime posted, int sourceId = 0, int repId = 0, int status = 1,
            int type = 2, int locationId = 0, string phone = null, string email = null)
        {
            return Db.Insert("INSERT INTO Lead (intAccountId, strCustomerFirstName, strCustomerLastName, dtLeadPosted, intLeadSourceId, " +
                "intAssignUser, intLeadStatus, intLeadType, intLocationID, strPhone1, strCustomerMail) VALUES (@a, @f, @l, @p, @s, @r, @st, @t, @loc, @ph, @e)",
                ("@a", accountId), ("@f", first), ("@l", last), ("@p", posted), ("@s", sourceId), ("@r", repId), ("@st", status),
                ("@t", type), ("@loc", locationId), ("@ph", N(phone)), ("@e", N(email)));
        }

        /// <summary>
        /// Inserts a Member row that the summary tests assign to leads as their rep, and returns
        /// its id.
        /// </summary>
        static int Rep(int accountId, string first, string last) =>
            Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, @f, @l)", ("@a", accountId), ("@f", first), ("@l", last));

        static int Source(int accountId, string name) =>
            Db.Insert("INSERT INTO LeadSource (intAccountId, strSourceName) VALUES (@a, @n)", ("@a", accountId), ("@n", name));

        static int Procedure(int accountId, string name) =>
            Db.Insert("INSERT INTO Procedures (intAccountId, strProcedureName) VALUES (@a, @n)", ("@a", accountId), ("@n", name));

        /// <summary>
        /// Links a lead to a procedure. The summary test expects these links to drive
        /// ProcedureCount and the procedure name.
        /// </summary>
        static void Interest(long leadId, int procedureId) =>
            Db.Insert("INSERT INTO LeadProcedure (intLeadId, intProcedureID) VALUES (@l, @p)", ("@l", leadId), ("@p", procedureId));

        /// <summary>
        /// Adds an activity that has only a type. The tests read call counts and flags that depend
        /// on these types.
        /// </summary>
        static void Activity(long leadId, int type) =>
            Db.Insert("INSERT INTO LeadActivity (intLeadID, intActivityType) VALUES (@l, @t)", ("@l", leadId), ("@t", type));

        [Fact]
        public void AutocompleteAndQueriesFindTheAccountsLeads()
        {
            int accountId = Db.NewId();
            // A ten-digit number that starts with 5 and is unique to this run. D9 pads to nine
            // digits, so NewId 42 gives 5000000042.
            string phone = "5" + Db.NewId().ToString("D9");
            // Creates this lead through the real web-lead path instead of raw SQL, posted at May1
            // with the Request type.
            long ann = LeadDetails.CreateWebLead(accountId, 0, "Ann", "Lee", phone, null, "ann@example.com", "1 Main St", "Austin",
                "78701", "TX", null, 0, 0, null, null, null, 0, null, default(DateTime), May1, 0, 0, (int)LeadTypeEnum.Request).LeadId;
            int andy = Lead(accountId, "Andy", "Stone", May1.AddHours(1), email: "andy@example.com");
            // This lead matches An only through its last name, which is why Autocomplete for An
            // counts three leads.
            Lead(accountId, "Zoe", "Annex", May1.AddHours(2));
            // Same first name but in another account, so it must never show up in this account's
            // results.
            Lead(Db.NewId(), "Ann", "Other", May1);

            // andy, posted an hour after ann, is expected first. Only the first two results are
            // pinned.
            Assert.Equal(new[] { andy, ann }, LeadSearch.Autocomplete(accountId, "An").Take(2).Select(l => l.LeadId));
            Assert.Equal(3, LeadSearch.Autocomplete(accountId, "An").Count);
            // A two-word term is matched against first and last name together, which narrows the
            // result to the single ann lead.
            var found = LeadSearch.Autocomplete(accountId, "Ann L").Single();
            Assert.Equal(new[] { "Ann", "Lee", phone, "ann@example.com" }, new[] { found.FirstName, found.LastName, found.Phone, found.EmailAddress });
            Assert.Equal(accountId, found.AccountId);
            Assert.Equal(May1, found.DatePosted);
            // An empty term gives no results rather than every lead.
            Assert.Empty(LeadSearch.Autocomplete(accountId, ""));

            // Free text matches the email addresses. The third lead has no email and is left out.
            Assert.Equal(new long[] { andy, ann }, LeadSearch.Query(accountId, "example.com").Select(l => l.LeadId));
            // The phone is passed formatted, for example 5000000042 as (500) 0000042, and must
            // still match the digits stored unformatted.
            Assert.Equal(new long[] { ann }, LeadSearch.Query(accountId, "Ann", "(" + phone.Substring(0, 3) + ") " + phone.Substring(3)).Select(l => l.LeadId));
            Assert.Equal(new long[] { andy }, LeadSearch.Query(accountId, "Andy", null).Select(l => l.LeadId));
            // Name and phone must both match: andy's name with ann's phone finds nothing.
            Assert.Empty(LeadSearch.Query(accountId, "Andy", phone));
            // An empty name and an empty phone give no results.
            Assert.Empty(LeadSearch.Query(accountId, "", ""));
        }

        [Fact]
        public void SummaryRowsCarryTheLeadsSourceRepProceduresAndContacts()
        {
            // A real Account row is needed here because AccountName is read from it.
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", "Bay Clinic"));
            int sourceId = Source(accountId, "Google"), repId = Rep(accountId, "Rita", "Moss");
            int locationId = Db.Insert("INSERT INTO Location (intAccountId, strLocationName) VALUES (@a, @n)", ("@a", accountId), ("@n", "Downtown"));
            int lift = Procedure(accountId, "Facelift"), botox = Procedure(accountId, "Botox");
            // This lead has status 3 and type 6 plus a source, rep, location, phone and email. The
            // expected strings show status 3 read as Scheduled.
            int lead = Lead(accountId, "Cara", "Dunn", May1, sourceId, repId, 3, 6, locationId, "5125550101", "cara@example.com");
            // A lead left with every default, used to check what a row shows when nothing is
            // linked to it.
            int bare = Lead(accountId, "Dan", "Bell", May1.AddHours(1));
            Interest(lead, lift);
            Interest(lead, botox);
            // Activities of types 1, 2, 2 and 13. From these the test expects three calls in all,
            // two of them inbound.
            Activity(lead, 1);
            Activity(lead, 2);
            Activity(lead, 2);
            Activity(lead, 13);
            // One mail send and two texts, expected back as NumOfEmails 1 and NumOfText 2.
            Db.Insert("INSERT INTO LeadMailSendDetails (intAccountId, intLeadId) VALUES (@a, @l)", ("@a", accountId), ("@l", lead));
            Db.Insert("INSERT INTO LeadTextSent (AccountId, LeadId) VALUES (@a, @l)", ("@a", accountId), ("@l", lead));
            Db.Insert("INSERT INTO LeadTextSent (AccountId, LeadId) VALUES (@a, @l)", ("@a", accountId), ("@l", lead));
            // Two calls a day apart. The later one (40 s) is expected as LastCallSeconds and the
            // earlier one (95 s) as OriginalCallSeconds.
            Db.Insert("INSERT INTO TwilioPhoneCall (intLeadId, intCallDuration, dtCalled) VALUES (@l, 95, @t)", ("@l", lead), ("@t", May1));
            Db.Insert("INSERT INTO TwilioPhoneCall (intLeadId, intCallDuration, dtCalled) VALUES (@l, 40, @t)", ("@l", lead), ("@t", May1.AddDays(1)));

            // Zeros leave rep, source, procedure, type, status and location unfiltered. pageIndex
            // 0 with pageSize 10 returns the first page, and total receives the count of all
            // matches.
            var rows = LeadSearchSummary.Query(accountId, 0, 0, 0, 0, 0, 0, (int)SortByIds.ByDate, false, Min, Max, 0, 10, out int total);

            Assert.Equal(2, total);
            // Sorted by date ascending, so the 09:00 lead comes before the 10:00 one.
            Assert.Equal(new long[] { lead, bare }, rows.Select(r => r.LeadId));
            var row = rows[0];
            // Of the two linked procedures, Botox is the one expected in Procedure, while
            // ProcedureCount is 2.
            Assert.Equal(new[] { "Bay Clinic", "Google", "Rita", "Moss", "Scheduled", "Botox", "Downtown", "5125550101", "cara@example.com" },
                new[] { row.AccountName, row.LeadSourceName, row.RepFirstName, row.RepLastName, row.StatusName, row.Procedure, row.LocationName, row.Phone, row.EmailAddress });
            // TotalCount on each row repeats the overall total of 2.
            Assert.Equal(new[] { sourceId, repId, 3, 6, 2, 3, 2, 1, 2, 40, 95, 2 },
                new[] { row.LeadSourceId, row.RepId, row.Status, row.LeadType, row.ProcedureCount, row.NumOfCalls, row.NumOfInboundCalls,
                        row.NumOfEmails, row.NumOfText, row.LastCallSeconds, row.OriginalCallSeconds, row.TotalCount });
            // The rep abbreviation is the first name, a space, the initial of the last name and a
            // dot.
            Assert.Equal("Rita M.", row.RepAbbrName);
            // With nothing linked, the counts and RepId are 0, status 1 reads New, and the rep
            // abbreviation is an empty string rather than null.
            Assert.Equal(new object[] { 0, 0, 0, "New", "", 2 },
                new object[] { rows[1].ProcedureCount, rows[1].NumOfCalls, rows[1].RepId, rows[1].StatusName, rows[1].RepAbbrName, rows[1].TotalCount });
        }

        [Fact]
        public void CustomQueryFiltersPagesAndSorts()
        {
            // repId's first name sorts before other's, but its last name sorts after. The rep sort
            // assertion below relies on this difference.
            int accountId = Db.NewId(), sourceId = Source(accountId, "Yelp"), repId = Rep(accountId, "Al", "Zeta"), other = Rep(accountId, "Bo", "Alpha");
            // locationId is a new number with no Location row behind it, and it still works as a
            // filter value.
            int botox = Procedure(accountId, "Botox"), locationId = Db.NewId();
            int a = Lead(accountId, "Amy", "Cole", May1, sourceId, repId, 1, 2, locationId);
            int b = Lead(accountId, "Ben", "Ames", May1.AddHours(1), sourceId, other, 2, 6);
            int c = Lead(accountId, "Cy", "Burr", May1.AddHours(2), 0, repId, 1, 2, locationId);
            Interest(b, botox);
            // A fourth lead is marked deleted, and it must be left out of every count and page.
            Db.Insert("UPDATE Lead SET IsDeleted = 1 WHERE intLeadId = @l", ("@l", Lead(accountId, "Del", "Eted", May1)));

            // Returns only the total for one set of filters, where 0 means that field is not
            // filtered.
            int Count(int rep = 0, int source = 0, int proc = 0, int type = 0, int status = 0, int location = 0)
            {
                LeadSearchSummary.Query(accountId, rep, source, proc, type, status, location, 0, false, Min, Max, 0, 10, out int n);
                return n;
            }
            // Returns lead ids in order for a given sort, direction and page, with no filters
            // applied.
            long[] Ids(int sortBy, bool descending, int pageIndex = 0, int pageSize = 10) =>
                LeadSearchSummary.Query(accountId, 0, 0, 0, 0, 0, 0, sortBy, descending, Min, Max, pageIndex, pageSize, out _).Select(r => r.LeadId).ToArray();

            // The expected totals, in the order of the calls: 3 in all (the deleted lead is left
            // out), 2 for repId, 2 for the source, 1 with Botox, 2 of type 2, 1 of type 6, 2 with
            // status 1, 2 at the location, and 1 for repId and the source together, so the filters
            // combine with AND.
            Assert.Equal(new[] { 3, 2, 2, 1, 2, 1, 2, 2, 1 },
                new[] { Count(), Count(rep: repId), Count(source: sourceId), Count(proc: botox), Count(type: 2), Count(type: 6),
                        Count(status: 1), Count(location: locationId), Count(rep: repId, source: sourceId) });
            Assert.Equal(new long[] { a, b, c }, Ids((int)SortByIds.ByDate, false));
            Assert.Equal(new long[] { c, b, a }, Ids((int)SortByIds.ByDate, true));
            // The name sort follows first names: a, b and c have first names in A, B, C order, so
            // descending gives c, b, a. Sorting by last name would give a, c, b.
            Assert.Equal(new long[] { c, b, a }, Ids((int)SortByIds.ByName, true));
            // b (status 2) comes first when descending, and c comes before a among the status 1
            // leads.
            Assert.Equal(new long[] { b, c, a }, Ids((int)SortByIds.ByStatus, true));
            // Ascending by rep puts repId's leads a and c before other's lead b, so this sort does
            // not go by rep last name.
            Assert.Equal(new long[] { a, c, b }, Ids((int)SortByIds.ByRep, false));
            // pageIndex counts pages from zero: with page size 1, page 1 holds b and page 2 holds
            // c.
            Assert.Equal(new long[] { b, c }, Ids((int)SortByIds.ByDate, false, 1, 1).Concat(Ids((int)SortByIds.ByDate, false, 2, 1)));
            Assert.Empty(Ids((int)SortByIds.ByDate, false, 3, 1));
            // A page past the end is empty, but total still reports all 3 matches.
            LeadSearchSummary.Query(accountId, 0, 0, 0, 0, 0, 0, 0, false, Min, Max, 3, 1, out int pastTheEnd);
            Assert.Equal(3, pastTheEnd);
        }

        [Fact]
        public void DatesLimitTheSearchToWholeDays()
        {
            int accountId = Db.NewId();
            int first = Lead(accountId, "Day", "One", May1);
            // Posted at 10:00 on May 2, after the midnight that the end date of the first query
            // names.
            int second = Lead(accountId, "Day", "Two", May1.AddDays(1).AddHours(10));
            Lead(accountId, "Day", "Three", May1.AddDays(2));

            // The end date is midnight on May 2, yet the lead from 10:00 that day is returned, so
            // the end date covers its whole day.
            var rows = LeadSearchSummary.Query(accountId, 0, 0, 0, 0, 0, 0, 0, false, May1.Date, May1.Date.AddDays(1), 0, 10, out int total);
            // From May 2 onward the second and third leads match, giving 2.
            LeadSearchSummary.Query(accountId, 0, 0, 0, 0, 0, 0, 0, false, May1.Date.AddDays(1), Max, 0, 10, out int fromSecond);

            Assert.Equal(new long[] { first, second }, rows.Select(r => r.LeadId));
            Assert.Equal(new[] { 2, 2 }, new[] { total, fromSecond });
        }

        [Fact]
        public void FilterIdPicksTheSearchAndQueryCountCountsIt()
        {
            int accountId = Db.NewId(), sourceId = Source(accountId, "Radio"), repId = Rep(accountId, "Ivy", "Park"), botox = Procedure(accountId, "Botox");
            int bySource = Lead(accountId, "S", "One", May1, sourceId);
            int byRep = Lead(accountId, "R", "Two", May1.AddHours(1), repId: repId);
            int byProc = Lead(accountId, "P", "Three", May1.AddHours(2));
            Interest(byProc, botox);

            // query is an object, so the same call can take an int, a numeric string, text or
            // null. filterById picks which field it is matched against.
            long[] Ids(object query, int filterById, out int total) =>
                LeadSearchSummary.Query(query, accountId, 0, filterById, false, Min, Max, 0, 10, out total).Select(r => r.LeadId).ToArray();

            // Filter 1 matches the lead source, 2 the rep (given here as a string) and 3 a
            // procedure.
            Assert.Equal(new long[] { bySource }, Ids(sourceId, 1, out int t1));
            Assert.Equal(new long[] { byRep }, Ids(repId.ToString(), 2, out int t2));
            Assert.Equal(new long[] { byProc }, Ids(botox, 3, out int t3));
            // A query that is not a number applies no filter, and all three leads come back.
            Assert.Equal(new long[] { bySource, byRep, byProc }, Ids("not a number", 1, out int tAll));
            // Filter 0 ignores the query value.
            Assert.Equal(new long[] { bySource, byRep, byProc }, Ids(sourceId, 0, out int tNone));
            Assert.Equal(new[] { 1, 1, 1, 3, 3 }, new[] { t1, t2, t3, tAll, tNone });
            // QueryCount returns only the total: 1 lead with Botox, 3 for a null rep query even
            // with page size 1, and 0 for a source id that no lead has.
            Assert.Equal(new[] { 1, 3, 0 }, new[] {
                LeadSearchSummary.QueryCount(botox, accountId, 0, 3, false, Min, Max, 0, 10),
                LeadSearchSummary.QueryCount(null, accountId, 0, 2, false, Min, Max, 0, 1),
                LeadSearchSummary.QueryCount(Db.NewId(), accountId, 0, 1, false, Min, Max, 0, 10) });
        }

        [Fact]
        public void ParentAccountQuerySpansItsChildAccounts()
        {
            // A parent account and two children that point to it through intParentAccountId.
            int parent = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES ('Parent Group')");
            int north = Db.Insert("INSERT INTO Account (strNameOfPractice, intParentAccountId) VALUES ('North', @p)", ("@p", parent));
            int south = Db.Insert("INSERT INTO Account (strNameOfPractice, intParentAccountId) VALUES ('South', @p)", ("@p", parent));
            int own = Lead(parent, "Own", "Lead", May1);
            int n = Lead(north, "North", "Lead", May1.AddHours(1));
            int s = Lead(south, "South", "Lead", May1.AddHours(2));
            // A lead in an unrelated account, which the parent query must not reach.
            Lead(Db.NewId(), "Stranger", "Lead", May1);
            // Activity type 32 is on the north lead only, and only that row is expected to report
            // ParentCompleted.
            Activity(n, 32);

            // Child account 0 spans the parent's own leads and those of each child.
            var all = LeadSearchSummary.QueryParentAccount(parent, 0, 0, 0, 0, 0, 0, 0, false, Min, Max, 0, 10, out int total);
            // A child id limits the results to that child.
            var child = LeadSearchSummary.QueryParentAccount(parent, south, 0, 0, 0, 0, 0, 0, false, Min, Max, 0, 10, out int childTotal);
            // north is not south's parent, so this query finds nothing.
            LeadSearchSummary.QueryParentAccount(north, south, 0, 0, 0, 0, 0, 0, false, Min, Max, 0, 10, out int notItsChild);

            Assert.Equal(new long[] { own, n, s }, all.Select(r => r.LeadId));
            Assert.Equal(new[] { "Parent Group", "North", "South" }, all.Select(r => r.AccountName));
            // The parent's own lead has ParentAccountId 0, while the child leads carry the
            // parent's id.
            Assert.Equal(new[] { 0, parent, parent }, all.Select(r => r.ParentAccountId));
            Assert.Equal(new[] { false, true, false }, all.Select(r => r.ParentCompleted));
            Assert.Equal(new long[] { s }, child.Select(r => r.LeadId));
            Assert.Equal(new[] { 3, 1, 0 }, new[] { total, childTotal, notItsChild });
        }

        [Fact]
        public void ExportCarriesTheLeadsDetails()
        {
            int accountId = Db.NewId(), sourceId = Source(accountId, "Mailer"), repId = Rep(accountId, "Ned", "Fox");
            // A Member with a title. The export joins title, first name and last name with spaces
            // as the provider's formal name.
            int doctor = Db.Insert("INSERT INTO Member (intAccountID, strTitle, strFirstName, strLastName) VALUES (@a, 'Dr', 'Gail', 'Hart')", ("@a", accountId));
            int stateId = Db.Insert("INSERT INTO State (strStateName, strStateCode) VALUES ('Texas', 'TX')");
            int referrer = Db.Insert("INSERT INTO Referrer (strReferrerName) VALUES ('Bing')");
            int lead = Lead(accountId, "Eva", "Gray", May1, sourceId, repId, 3, 6, 0, "5125550111", "eva@example.com");
            // Fills the extra lead columns that only the export reads. Db.Insert runs the UPDATE
            // here, and its return value is ignored.
            Db.Insert("UPDATE Lead SET strAddress = '9 Elm', strCity = 'Austin', intState = @s, strZipCode = '78702', strPhone2 = '5125550112', " +
                "DateofBirth = '1985-06-07', intReferrerId = @r, Keywords = 'lift', strCustomerComments = 'Call after 5', strGender = 'F', " +
                "boolDontText = 1, strCustomFields1 = 'c1' WHERE intLeadId = @l", ("@s", stateId), ("@r", referrer), ("@l", lead));
            // Schedules the lead with the doctor, booked by the rep. The export shows these as
            // provider, ScheduledDate and ScheduledBy.
            Db.Insert("INSERT INTO LeadMaintenance (intLeadID, intDoctorID, dtScheduleDateTime, intScheduleBy) VALUES (@l, @d, @t, @b)",
                ("@l", lead), ("@d", doctor), ("@t", May1.AddDays(7)), ("@b", repId));
            // A type 1 activity with a reminder at 12:00, expected back as LastAttempt, as
            // NumCalls 1 and as the Reminder text.
            Db.Insert("INSERT INTO LeadActivity (intLeadID, intActivityType, dtCalled, boolReminder, dtReminder, strReminderSubject) " +
                "VALUES (@l, 1, @t, 1, @t, 'Confirm visit')", ("@l", lead), ("@t", May1.AddHours(3)));
            // Status 6 falls outside the status 3 filter, so the total stays 1.
            Lead(accountId, "Fay", "Hill", May1.AddHours(1), status: 6);

            // The sixth argument is the status filter, 3 here.
            var rows = LeadSearchSummary.Export(accountId, 0, 0, 0, 0, 3, 0, 0, false, Min, Max, 0, 10, out int total);

            Assert.Equal(1, total);
            var e = rows.Single();
            Assert.Equal(lead, e.LeadId);
            // Type 6 is expected to read Call, and the rep's full name appears both as RepFullName
            // and as ScheduledBy.
            Assert.Equal(new[] { "Eva Gray", "Ned Fox", "9 Elm", "Austin", "Texas", "78702", "5125550111", "5125550112", "eva@example.com",
                                 "Mailer", "Bing", "lift", "Dr Gail Hart", "Scheduled", "Ned Fox", "Confirm visit", "Call after 5", "F", "c1", "Call" },
                new[] { e.FullName, e.RepFullName, e.Address, e.City, e.StateName, e.Postal, e.PhoneNumber, e.CellNumber, e.EmailAddress,
                        e.LeadSourceName, e.ReferralName, e.Keywords, e.ProviderFormalName, e.StatusName, e.ScheduledBy, e.Reminder,
                        e.PatientComments, e.Gender, e.CustomOne, e.LeadTypeName });
            Assert.Equal(new[] { stateId, sourceId, referrer, 3, 1 }, new[] { e.StateId, e.LeadSourceId, e.ReferralId, e.StatusId, e.NumCalls });
            // PostDate2 repeats the post date, and DateOfConsult is DateTime.MinValue when no
            // consult is set.
            Assert.Equal(new[] { May1, new DateTime(1985, 6, 7), May1.AddDays(7), May1.AddHours(3), May1, DateTime.MinValue },
                new[] { e.PostDate, e.DOB, e.ScheduledDate, e.LastAttempt, e.PostDate2, e.DateOfConsult });
            // CustomSix and CustomSeven hold the post date and time as text, month first and in
            // 12-hour form with AM or PM.
            Assert.Equal(new[] { "05/01/2024", "09:00 AM" }, new[] { e.CustomSix, e.CustomSeven });
            Assert.True(e.DontText);
            // Only boolDontText was set, so DontEmail stays false.
            Assert.False(e.DontEmail);
        }

        [Fact]
        public void FinalSqlRunsTheCallersQueryAndCountsWhatItFinds()
        {
            int accountId = Db.NewId();
            int first = Lead(accountId, "Gil", "Ives", May1);
            int second = Lead(accountId, "Hal", "Jay", May1.AddHours(1));
            // SQL built by the caller and limited to this account by concatenating the account id.
            string select = "SELECT l.intLeadId AS intLeadID, l.strCustomerFirstName, l.strCustomerLastName, l.dtLeadPosted FROM Lead l " +
                "WHERE l.intAccountId = " + accountId + " ORDER BY l.intLeadId";

            var rows = LeadSearchSummary.QueryWithFinalSql(select, out int total);
            // With SQL_CALC_FOUND_ROWS and LIMIT 1 only one row comes back, but total still counts
            // the two rows the query finds without the limit.
            var page = LeadSearchSummary.QueryWithFinalSql(select.Replace("SELECT ", "SELECT SQL_CALC_FOUND_ROWS ") + " LIMIT 1", out int pageTotal);
            // The export path maps the same SQL to export rows, with its own total.
            var export = LeadSearchSummary.ExportWithFinalSql(select, out int exportTotal);

            Assert.Equal(new long[] { first, second }, rows.Select(r => r.LeadId));
            Assert.Equal(new[] { "Gil", "Hal" }, rows.Select(r => r.FirstName));
            Assert.Equal(new long[] { first }, page.Select(r => r.LeadId));
            Assert.Equal(new[] { first, second }, export.Select(r => r.LeadId));
            Assert.Equal(new[] { "Ives", "Jay" }, export.Select(r => r.LastName));
            Assert.Equal(new[] { 2, 2, 2 }, new[] { total, pageTotal, exportTotal });
            // Putting another account id in the SQL leaves no matching lead, so the total is 0.
            LeadSearchSummary.QueryWithFinalSql(select.Replace(accountId.ToString(), Db.NewId().ToString()), out int none);
            Assert.Equal(0, none);
        }
    }
}
