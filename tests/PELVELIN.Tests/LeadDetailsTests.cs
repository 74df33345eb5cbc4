/*
 * Runs the lead business layer (the LeadDetails statics) and the SiteProvider.LeadDetails provider
 * against a live database. It checks how leads from web forms, manual entry, imports, phone calls
 * and HL7 feeds are stored, read, matched, updated, deleted, merged and pushed to an EMR. Each
 * test takes new account ids from Db.NewId and ten-digit numbers from Phone, so its lookups see
 * only its own leads. Web fills most fields and stamps each lead at Posted plus some hours, giving
 * a known newest-first order. Columns that no read call returns are checked with raw SQL through
 * Column.
 */
using System;
using System.Linq;
using PELVELIN.BLL.Job;
using PELVELIN.BLL.LeadDetails;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class LeadDetailsTests
    {
        /// <summary>
        /// Base posting time for every Web lead. The date-range filters of the not-qualified,
        /// procedure and lead-list searches use its day, and a range starting a day later finds
        /// nothing.
        /// </summary>
        static readonly DateTime Posted = new DateTime(2024, 5, 1, 9, 0, 0);

        /// <summary>A phone number of the test's own (10 digits).</summary>
        static string Phone() => "5" + Db.NewId().ToString("D9");

        /// <summary>
        /// Inserts a lead source for the account and returns its id. Lead reads then report this
        /// row's name through the lead's source id.
        /// </summary>
        static int Source(int accountId, string name) =>
            Db.Insert("INSERT INTO LeadSource (intAccountId, strSourceName) VALUES (@a, @n)", ("@a", accountId), ("@n", name));

        /// <summary>
        /// Creates a Request-type web lead with a fixed address and comment and returns only its
        /// id. hoursAfter moves the post time so that leads of one test sort in a known order.
        /// </summary>
        static long Web(int accountId, string first, string last, string phone, string email = null, int sourceId = 0,
            int gender = 0, DateTime dob = default, int hoursAfter = 0)
        {
            return LeadDetails.CreateWebLead(accountId, sourceId, first, last, phone, null, email, "1 Main St", "Austin", "78701",
                "TX", "Wants a consult", gender, 0, null, null, null, 0, null, dob, Posted.AddHours(hoursAfter), 0, 0,
                (int)LeadTypeEnum.Request).LeadId;
        }

        /// <summary>Reads one value of a lead column that no call of this area reads back.</summary>
        static object Column(string sql, long id) => Db.Scalar(sql, ("@id", id));

        /// <summary>
        /// The full CreateWebLead call returns a container whose id, source, account and time stamp
        /// echo the input, and a new lead reads as okay to email and to text. RetrieveByAccountId
        /// lists leads newest first and reports the count through total.
        /// </summary>
        [Fact]
        public void WebLeadsAreStoredAndReadBackByIdAndAccount()
        {
            int accountId = Db.NewId(), sourceId = Source(accountId, "Website");
            var first = LeadDetails.CreateWebLead(accountId, sourceId, "Ann", "Lee", "512-555-0101", "512-555-0102", "ann@example.com",
                "1 Main St", "Austin", "78701", "TX", "Botox", (int)LeadGenders.Female, 0, "http://ref", "botox austin", "g1", 0,
                "Botox", new DateTime(1980, 2, 3), Posted, 0, 0, (int)LeadTypeEnum.Request);
            // Posted an hour after the first lead, so it leads the account list checked below.
            long second = Web(accountId, "Bob", "Stone", Phone(), gender: (int)LeadGenders.Male, hoursAfter: 1);

            Assert.True(first.LeadId > 0);
            Assert.Equal(sourceId, first.LeadSourceId);
            Assert.Equal(accountId, first.AccountId);
            Assert.Equal(Posted, first.TimeStamp);
            var ann = LeadDetails.RetrieveByLeadId(first.LeadId, accountId);
            Assert.Equal(new[] { "Ann", "Lee", "ann@example.com", "512-555-0101", "512-555-0102", "1 Main St", "Austin", "TX", "78701", "Botox", "Website" },
                new[] { ann.FirstName, ann.LastName, ann.EmailAddress, ann.HomePhone, ann.CellPhone, ann.StreetAddress, ann.City, ann.StateName, ann.PostalCode, ann.Comments, ann.LeadSourceName });
            Assert.Equal((int)LeadGenders.Female, ann.Gender);
            Assert.Equal(new DateTime(1980, 2, 3), ann.DateOfBirth);
            Assert.True(ann.IsOkayToEmail && ann.IsOkayToText);
            var leads = LeadDetails.RetrieveByAccountId(accountId, false, 0, 10, out int total);
            Assert.Equal(2, total);
            Assert.Equal(new[] { second, first.LeadId }, leads.Select(l => l.LeadId));
            Assert.Equal((int)LeadGenders.Male, leads[0].Gender);
            // Reading through an account the lead does not belong to gives an empty container, not
            // null. Its LeadId is 0 and its string fields stay null.
            var missing = LeadDetails.RetrieveByLeadId(first.LeadId, Db.NewId());
            Assert.Equal(0, missing.LeadId);
            Assert.Null(missing.PhoneExtension);
        }

        [Fact]
        public void AccountLeadsArePagedNewestFirst()
        {
            int accountId = Db.NewId();
            // Posts are 0, 1 and 2 hours after Posted, and Reverse makes ids newest first to match
            // the listing.
            var ids = Enumerable.Range(0, 3).Select(h => Web(accountId, "P" + h, "Page", Phone(), hoursAfter: h)).Reverse().ToList();

            var page0 = LeadDetails.RetrieveByAccountId(accountId, false, 0, 2, out int total0);
            var page1 = LeadDetails.RetrieveByAccountId(accountId, false, 1, 2, out int total1);
            // With the deleted flag true, only deleted leads are listed, so here the page is empty
            // and the total is 0.
            var deleted = LeadDetails.RetrieveByAccountId(accountId, true, 0, 2, out int deletedTotal);

            Assert.Equal(ids.Take(2), page0.Select(l => l.LeadId));
            Assert.Equal(ids.Skip(2), page1.Select(l => l.LeadId));
            // total counts every matching lead, not just the page, so both pages report 3.
            Assert.Equal(new[] { 3, 3 }, new[] { total0, total1 });
            Assert.Empty(deleted);
            Assert.Equal(0, deletedTotal);
        }

        /// <summary>
        /// This overload takes an origin type and a start time. A start other than
        /// DateTime.MinValue also creates a maintenance row with the doctor, location and that
        /// time. With MinValue no row exists, and RetrieveMaintenanceData returns LeadId 0. The
        /// origin value ends up in the lead's intLeadType column in both cases.
        /// </summary>
        [Fact]
        public void AWebLeadWithAStartTimeGetsItsAppointment()
        {
            int accountId = Db.NewId();
            var start = new DateTime(2030, 1, 2, 10, 30, 0);
            var booked = LeadDetails.CreateWebLead(accountId, 0, "Cy", "Appt", Phone(), null, null, null, null, null, null, null,
                0, 0, null, null, null, 0, null, DateTime.MinValue, (int)LeadOriginTypes.ClickToCall, start, 41, 42, 1);
            var plain = LeadDetails.CreateWebLead(accountId, 0, "Di", "NoAppt", Phone(), null, null, null, null, null, null, null,
                0, 0, null, null, null, 0, null, DateTime.MinValue, (int)LeadOriginTypes.EmailMapper, DateTime.MinValue, 41, 42, 1);

            var appointment = LeadDetails.RetrieveMaintenanceData(booked.LeadId);
            Assert.Equal(new object[] { booked.LeadId, 41, 42, start },
                new object[] { appointment.LeadId, appointment.DoctorId, appointment.LocationId, appointment.TimeStamp });
            Assert.True(plain.LeadId > 0);
            Assert.Equal(0, LeadDetails.RetrieveMaintenanceData(plain.LeadId).LeadId);
            Assert.Equal(new[] { (int)LeadOriginTypes.ClickToCall, (int)LeadOriginTypes.EmailMapper },
                new[] { booked.LeadId, plain.LeadId }.Select(id => Convert.ToInt32(Column("SELECT intLeadType FROM Lead WHERE intLeadId = @id", id))));
        }

        /// <summary>
        /// Manual, imported and Twilio call leads are each stored with the account, and RepId holds
        /// the rep passed in. The imported lead's origin type is stored in intLeadType.
        /// </summary>
        [Fact]
        public void ManualImportedAndCallLeadsAreCreated()
        {
            int accountId = Db.NewId(), rep = Db.NewId(), sourceId = Source(accountId, "Phone");
            string callerPhone = Phone();
            var manual = LeadDetails.CreateManualLead(accountId, rep, sourceId, 0, "walk in", "Eve", "Hand", Phone(), null, "eve@example.com", "At the desk", Posted);
            var imported = LeadDetails.CreateImportedLead(accountId, sourceId, "Fay", "Port", Phone(), null, null, null, "Waco", "76701",
                "TX", null, (int)LeadGenders.Female, 0, null, null, null, rep, null, DateTime.MinValue, Posted.AddDays(1), (int)LeadOriginTypes.EmailMapper, 0, 0);
            var call = LeadDetails.CreateTwilioLead(accountId, sourceId, 7, "CA123", "Gus", "Ring", callerPhone, "Dallas", "75201", "TX");

            var eve = LeadDetails.RetrieveByLeadId(manual.LeadId, accountId);
            Assert.Equal(new object[] { "Eve", rep, Posted, "At the desk" }, new object[] { eve.FirstName, eve.RepId, eve.DatePosted, eve.Comments });
            var fay = LeadDetails.RetrieveByLeadId(imported.LeadId, accountId);
            Assert.Equal(new object[] { "Fay", (int)LeadGenders.Female, "Waco", rep }, new object[] { fay.FirstName, fay.Gender, fay.City, fay.RepId });
            Assert.Equal((int)LeadOriginTypes.EmailMapper, Convert.ToInt32(Column("SELECT intLeadType FROM Lead WHERE intLeadId = @id", imported.LeadId)));
            Assert.Equal(accountId, call.AccountId);
            // The first name differs from the call and the number carries a +1 and a space, yet
            // the call lead is found. The lookup after this one shows that a different last name
            // finds nothing.
            var gus = LeadDetails.RetrieveLeadByPhoneCallDetails(accountId, "Caller", "Ring", "+1 " + callerPhone);
            Assert.Equal(call.LeadId, gus.LeadId);
            Assert.Equal("Phone", gus.LeadSourceName);
            Assert.Equal(0, LeadDetails.RetrieveLeadByPhoneCallDetails(accountId, "Gus", "Other", callerPhone).LeadId);
            // A +1 prefix still finds the caller's lead, and an unknown number gives 0.
            Assert.Equal(call.LeadId, LeadDetails.GetLeadIdFromPhone("+1" + callerPhone));
            Assert.Equal(0, LeadDetails.GetLeadIdFromPhone(Phone()));
        }

        /// <summary>
        /// The second call passes the created id with only some fields set. Fields it leaves null
        /// or zero (first name, gender, post time) keep their stored values; the last name, state,
        /// status and consult status it sets overwrite them. The lead is then found by HL7 id
        /// within the account, and an unknown HL7 id gives 0.
        /// </summary>
        [Fact]
        public void HL7LeadsAreAddedThenUpdatedInPlace()
        {
            int accountId = Db.NewId();
            var created = LeadDetails.CreateUpdateHL7Lead(accountId, new LeadDetailsContainer
            {
                AccountId = accountId, FirstName = "Hal", LastName = "Seven", HomePhone = Phone(), HL7Id = "MRN-" + accountId,
                StateId = 44, StatusId = 2, ConsultStatus = 1, Gender = (int)LeadGenders.Male, DatePosted = Posted
            });
            var updated = LeadDetails.CreateUpdateHL7Lead(accountId, new LeadDetailsContainer
            {
                LeadId = created.LeadId, AccountId = accountId, LastName = "Eight", HL7Id = "MRN-" + accountId, StateId = 45, StatusId = 3, ConsultStatus = 2
            });

            Assert.Equal(created.LeadId, updated.LeadId);
            var hal = LeadDetails.RetrieveByHL7Id("MRN-" + accountId, accountId);
            Assert.Equal(new object[] { created.LeadId, "Hal", "Eight", 45, 3, 2, (int)LeadGenders.Male, Posted },
                new object[] { hal.LeadId, hal.FirstName, hal.LastName, hal.StateId, hal.StatusId, hal.ConsultStatus, hal.Gender, hal.DatePosted });
            Assert.Equal(0, LeadDetails.RetrieveByHL7Id("MRN-none", accountId).LeadId);
        }

        /// <summary>
        /// A submission naming an existing lead of the account updates that lead and logs one row
        /// in LeadFormSubmission. The new last name and phone replace the old ones. An empty email
        /// string keeps the stored address. A lead id with no row returns 0.
        /// </summary>
        [Fact]
        public void AFormSubmissionUpdatesTheLeadItNames()
        {
            int accountId = Db.NewId();
            long leadId = Web(accountId, "Ivy", "Form", Phone(), "ivy@example.com");
            string newPhone = Phone();

            var again = LeadDetails.InsertFormSubmission(leadId, accountId, 0, "Ivy", "Former", newPhone, null, "", null, null,
                null, null, "Second form", (int)LeadGenders.Female, 0, null, "kw", null, 0, "Fillers", 0, 0, DateTime.MinValue, DateTime.MinValue);
            var stranger = LeadDetails.InsertFormSubmission(Db.NewId(), accountId, 0, "No", "Lead", Phone(), null, null, null, null,
                null, null, null, 0, 0, null, null, null, 0, null, 0, 0, DateTime.MinValue, DateTime.MinValue);

            Assert.Equal(leadId, again.LeadId);
            var ivy = LeadDetails.RetrieveByLeadId(leadId, accountId);
            Assert.Equal(new object[] { "Former", newPhone, "ivy@example.com", (int)LeadGenders.Female },
                new object[] { ivy.LastName, ivy.HomePhone, ivy.EmailAddress, ivy.Gender });
            Assert.Equal(1L, Convert.ToInt64(Column("SELECT COUNT(*) FROM LeadFormSubmission WHERE intLeadId = @id", leadId)));
            Assert.Equal(0, stranger.LeadId);
        }

        /// <summary>
        /// Matching needs names plus a matching contact, an email alone, or a first name with the
        /// second phone slot. Names with a non-matching email find nothing, as do all nulls. Given
        /// an HL7 id, the HL7 lead comes first and carries that id, ahead of the name match.
        /// Another account finds none.
        /// </summary>
        [Fact]
        public void ExistingLeadsAreFoundByNamesAndContactsOrHL7Id()
        {
            int accountId = Db.NewId();
            string phone = Phone();
            long jo = Web(accountId, "Jo", "Match", phone, "jo@example.com");
            long other = Web(accountId, "Jo", "Else", Phone(), "else@example.com");
            // Gives the second lead an HL7 id, which the last lookup in this test searches by.
            LeadDetails.ConvertToHL7(accountId, other, 0, "H-" + other, false);

            Assert.Equal(new[] { jo }, LeadDetails.FindExistingLead(accountId, "Jo", "Match", phone).Select(l => l.LeadId));
            Assert.Equal(new[] { jo }, LeadDetails.FindExistingLead(accountId, null, null, null, null, "jo@example.com").Select(l => l.LeadId));
            // The fourth argument is a new number and the fifth is the first lead's phone, so the
            // match comes through the second phone slot.
            Assert.Equal(new[] { jo }, LeadDetails.FindExistingLead(accountId, "Jo", null, Phone(), phone, null).Select(l => l.LeadId));
            Assert.Empty(LeadDetails.FindExistingLead(accountId, "Jo", "Match", null, null, "nobody@example.com"));
            Assert.Empty(LeadDetails.FindExistingLead(accountId, null, null, null, null, null));
            var hl7 = LeadDetails.FindExistingLead(accountId, "Jo", "Match", null, null, null, "H-" + other);
            Assert.Equal(new[] { other, jo }, hl7.Select(l => l.LeadId));
            Assert.Equal("H-" + other, hl7[0].HL7Id);
            Assert.Empty(LeadDetails.FindExistingLead(Db.NewId(), "Jo", "Match", phone));
        }

        /// <summary>
        /// FindPossibleMatch finds the namesake by first and last name, though no birth date is
        /// passed, and the other lead by the shared phone. The newer namesake is listed first.
        /// RetrieveSimilar also requires the birth date to match for a name match, so a different
        /// year leaves only the phone match. All blank inputs match nothing.
        /// </summary>
        [Fact]
        public void PossibleMatchesShareAContactOrTheNameAndBirthDate()
        {
            int accountId = Db.NewId();
            string phone = Phone();
            long byPhone = Web(accountId, "Kim", "One", phone);
            long byName = Web(accountId, "Lu", "Twin", Phone(), dob: new DateTime(1990, 1, 1), hoursAfter: 1);
            Web(accountId, "Mo", "Other", Phone(), "mo@example.com", hoursAfter: 2);

            var matches = LeadDetails.FindPossibleMatch(accountId, "Lu", "Twin", phone, null, null, null);
            Assert.Equal(new[] { byName, byPhone }, matches.Select(m => m.LeadId));
            Assert.Equal("Twin", matches[0].LastName);
            Assert.Equal(new[] { byName, byPhone }, LeadDetails.RetrieveSimilar(accountId, "Lu", "Twin", "", phone, "", new DateTime(1990, 1, 1), "").Select(l => l.LeadId));
            Assert.Equal(new[] { byPhone }, LeadDetails.RetrieveSimilar(accountId, "Lu", "Twin", "", phone, "", new DateTime(1991, 1, 1), "").Select(l => l.LeadId));
            Assert.Empty(LeadDetails.RetrieveSimilar(accountId, "", "", "", "", "", DateTime.MinValue, ""));
        }

        /// <summary>
        /// The deletion password belongs to the account and the check is case-sensitive.
        /// MarkLeadAsDeleted refuses a foreign account and a second delete of the same lead. A
        /// deleted lead vanishes from RetrieveByLeadId and the default list, but
        /// RetrieveByLeadId_IgnoreStatus still reads it and the deleted list shows it.
        /// </summary>
        [Fact]
        public void DeletingNeedsTheAccountsPasswordAndHidesTheLead()
        {
            // The account row is inserted directly so that it carries both a practice name and the
            // password the check compares against.
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice, LeadPassword) VALUES (@n, @p)", ("@n", "Delete Clinic"), ("@p", "s3cret"));
            int rep = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, 'Del', 'Eter')", ("@a", accountId));
            long gone = Web(accountId, "Ned", "Gone", Phone());
            long kept = Web(accountId, "Ola", "Kept", Phone(), hoursAfter: 1);

            Assert.True(LeadDetails.CheckLeadDeletionPassword(accountId, "s3cret"));
            Assert.False(LeadDetails.CheckLeadDeletionPassword(accountId, "S3CRET"));
            Assert.False(LeadDetails.CheckLeadDeletionPassword(Db.NewId(), "s3cret"));
            Assert.False(LeadDetails.MarkLeadAsDeleted(gone, Db.NewId(), rep, 2, 5));
            Assert.True(LeadDetails.MarkLeadAsDeleted(gone, accountId, rep, 2, 5));
            Assert.False(LeadDetails.MarkLeadAsDeleted(gone, accountId, rep, 2, 5));

            Assert.Equal(0, LeadDetails.RetrieveByLeadId(gone, accountId).LeadId);
            Assert.Equal("Gone", LeadDetails.RetrieveByLeadId_IgnoreStatus(gone, accountId).LastName);
            Assert.Equal(new[] { kept }, LeadDetails.RetrieveByAccountId(accountId, false, 0, 10, out _).Select(l => l.LeadId));
            Assert.Equal(new[] { gone }, LeadDetails.RetrieveByAccountId(accountId, true, 0, 10, out _).Select(l => l.LeadId));
            // The not-qualified row joins the rep's full name, the practice name, a total and the
            // delete call's last argument shown as text. Page numbers start at 1 here. A third
            // argument of 0 lists the lead, while 3 lists nothing.
            var notQualified = LeadDetails.NotQualifiedLead(0, accountId, 0, 1, 10, "", "", "", "", "").Single();
            Assert.Equal(new object[] { gone, "Gone", "Del Eter", "5", "Delete Clinic", 1 },
                new object[] { notQualified.LeadId, notQualified.CustomerLasttName, notQualified.UserName, notQualified.DeleteDescription, notQualified.NameOfPractice, notQualified.Total });
            Assert.Empty(LeadDetails.NotQualifiedLead(0, accountId, 3, 1, 10, "", "", "", "", ""));
        }

        /// <summary>
        /// Bulk delete gives false when it is run again over the same ids. NotQualifiedLead counts
        /// pages from 1: page 1 of size 2 holds two rows and page 2 the third, and each row carries
        /// the total of 3.
        /// </summary>
        [Fact]
        public void NotQualifiedLeadsArePagedFromOneAndFiltered()
        {
            int accountId = Db.NewId();
            var ids = new[] { "Ada", "Bea", "Cid" }.Select((n, i) => Web(accountId, n, "Nq", Phone(), hoursAfter: i)).ToList();
            Assert.True(LeadDetails.MarkLeadsAsDeleted(ids.ToArray(), accountId, 1, 1, 0));
            Assert.False(LeadDetails.MarkLeadsAsDeleted(ids.ToArray(), accountId, 1, 1, 0));

            // Both dates are the post day; the sort column and direction put first names in
            // descending order.
            var page1 = LeadDetails.NotQualifiedLead(0, accountId, 1, 1, 2, "2024-05-01", "2024-05-01", "strCustomerFirstName", "DESC", "");
            var page2 = LeadDetails.NotQualifiedLead(0, accountId, 1, 2, 2, "2024-05-01", "2024-05-01", "strCustomerFirstName", "DESC", "");

            Assert.Equal(new[] { "Cid", "Bea" }, page1.Select(l => l.CustomerFirstName));
            Assert.Equal(new[] { "Ada" }, page2.Select(l => l.CustomerFirstName));
            Assert.All(page1.Concat(page2), l => Assert.Equal(3, l.Total));
            // Search text matching the first and last name, in lower case, narrows the list to the
            // second lead. A nonzero first argument narrows it to that one lead, and a start date
            // after the post day excludes all.
            Assert.Equal(new[] { ids[1] }, LeadDetails.NotQualifiedLead(0, accountId, 0, 1, 10, "", "", "", "", "bea nq").Select(l => l.LeadId));
            Assert.Equal(new[] { ids[2] }, LeadDetails.NotQualifiedLead((int)ids[2], accountId, 0, 1, 10, "", "", "", "", "").Select(l => l.LeadId));
            Assert.Empty(LeadDetails.NotQualifiedLead(0, accountId, 0, 1, 10, "2024-05-02", "", "", "", ""));
        }

        /// <summary>
        /// UpdateLead rewrites contact fields and preference flags, and UpdateAssignedRep gives
        /// false for an unknown lead. The details view joins first and last name with a space and
        /// shows the cell phone as PhoneNumber2. It also carries the rep's names, the source name,
        /// the appointment set through UpdateLeadMaintenanceTable, and the original post time. A
        /// foreign account gets an empty view.
        /// </summary>
        [Fact]
        public void TheDetailsViewShowsTheFormsValuesTheRepAndTheComingAppointment()
        {
            int accountId = Db.NewId(), sourceId = Source(accountId, "Referral");
            int rep = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, 'Rae', 'Rep')", ("@a", accountId));
            long leadId = Web(accountId, "Pat", "View", Phone(), sourceId: sourceId);
            string cell = Phone();

            LeadDetails.UpdateLead(new PersistDetailsContainer
            {
                LeadId = leadId, FirstName = "Patty", LastName = "Viewed", EmailAddress = "patty@example.com", HomePhone = "111", CellPhone = cell,
                City = "Plano", StateId = 44, PostalCode = "75024", Gender = (int)LeadGenders.Female, DateOfBirth = new DateTime(1970, 7, 7),
                SpanishSpeaking = true, Newsletter = true, DoNotText = true, DoNotEmail = false
            });
            Assert.True(LeadDetails.UpdateAssignedRep(leadId, rep));
            Assert.False(LeadDetails.UpdateAssignedRep(Db.NewId(), rep));
            LeadDetails.UpdateLeadMaintenanceTable(leadId, 5, 6, new DateTime(2031, 3, 4, 8, 0, 0));

            var view = LeadDetails.RetrieveDetailsViewByLeadId(leadId, accountId);
            Assert.Equal(new object[] { "Patty Viewed", "patty@example.com", cell, "Plano", 44, "75024", (int)LeadGenders.Female, new DateTime(1970, 7, 7) },
                new object[] { view.LeadName, view.EmailAddress, view.PhoneNumber2, view.City, view.StateId, view.PostalCode, view.Gender, view.DateOfBirth });
            Assert.Equal(new[] { true, true, true, false }, new[] { view.Pref_SpanishSpeaking, view.Pref_Newsletter, view.Pref_DoNotText, view.Pref_DoNotEmail });
            Assert.Equal(new object[] { rep, "Rae", "Rep", sourceId, "Referral", new DateTime(2031, 3, 4, 8, 0, 0), Posted },
                new object[] { view.RepId, view.RepFName, view.RepLName, view.LeadSourceId, view.LeadSourceName, view.NextAppointmentTime, view.LeadPosted });
            Assert.Equal(0, LeadDetails.RetrieveDetailsViewByLeadId(leadId, Db.NewId()).LeadId);
        }

        /// <summary>
        /// Each upkeep call changes only the lead it names, as the untouched second lead shows.
        /// UpdateStatus sets the status and then the consult status. UpdateLeadSource sets the
        /// source, whose name is read back, and a keyword that appears in the details view.
        /// UpdateStateOrRegion fills StateName, and UpdateResponseTime stores the number given.
        /// </summary>
        [Fact]
        public void UpkeepCallsChangeTheLeadTheyName()
        {
            int accountId = Db.NewId(), sourceId = Source(accountId, "Ads");
            long leadId = Web(accountId, "Quin", "Keep", Phone());
            long other = Web(accountId, "Rex", "Same", Phone());

            LeadDetails.UpdateByLeadId(leadId, new LeadDetailsContainer
            {
                AccountId = accountId, FirstName = "Quinn", LastName = "Kept", StreetAddress = "2 Elm", City = "Katy", StateId = 44,
                PostalCode = "77449", HomePhone = "281", CellPhone = "282", Gender = (int)LeadGenders.Male, Comments = "Edited"
            });
            LeadDetails.UpdateStatus(leadId, 4, 2);
            LeadDetails.UpdateLeadSource(leadId, sourceId, 9, "http://ads", "laser");
            LeadDetails.UpdateStateOrRegion(leadId, "Ontario");
            LeadDetails.UpdateResponseTime(leadId, 35);

            var lead = LeadDetails.RetrieveByLeadId(leadId, accountId);
            Assert.Equal(new object[] { "Quinn", "Kept", "2 Elm", "Katy", 44, "77449", "281", "282", (int)LeadGenders.Male, "Edited" },
                new object[] { lead.FirstName, lead.LastName, lead.StreetAddress, lead.City, lead.StateId, lead.PostalCode, lead.HomePhone, lead.CellPhone, lead.Gender, lead.Comments });
            Assert.Equal(new object[] { 4, 2, sourceId, "Ads", "Ontario", 35 },
                new object[] { lead.StatusId, lead.ConsultStatus, lead.LeadSourceId, lead.LeadSourceName, lead.StateName, lead.ResponseTime });
            Assert.Equal("laser", LeadDetails.RetrieveDetailsViewByLeadId(leadId, accountId).Keyword);
            Assert.Equal("Rex", LeadDetails.RetrieveByLeadId(other, accountId).FirstName);
        }

        /// <summary>
        /// Single-column updates are checked with raw SQL because no read call returns them. The
        /// second UpdateReferredBy names another account and leaves the first value in place.
        /// UpdateLeadDetailsValue sets the phone message flag to true, and the click-to-call number
        /// goes on the member row.
        /// </summary>
        [Fact]
        public void SmallUpdatesAreStoredOnTheLeadAndTheRep()
        {
            int accountId = Db.NewId();
            int rep = Db.Insert("INSERT INTO Member (intAccountID, strFirstName) VALUES (@a, 'Cal')", ("@a", accountId));
            long leadId = Web(accountId, "Sal", "Small", Phone());
            long dupId = Web(accountId, "Sal", "Small", Phone());

            LeadDetails.UpdateAttachDocument(leadId, "consent.pdf");
            LeadDetails.UpdateReferredBy(leadId, accountId, "Dr. Who");
            LeadDetails.UpdateReferredBy(leadId, Db.NewId(), "Someone else");
            LeadDetails.UpdateLeadDetailsValue(leadId);
            LeadDetails.UpdateLeadDetailsForProcedure((int)leadId, "Botox|Filler");
            LeadDetails.UpdateClickToCallDefaultNo(rep, "5125550199");
            Assert.True(LeadDetails.InsertPossibleDuplicate(accountId, leadId, dupId));

            Assert.Equal("consent.pdf", Column("SELECT strAttachDocument FROM Lead WHERE intLeadId = @id", leadId));
            Assert.Equal("Dr. Who", Column("SELECT ReferredBy FROM Lead WHERE intLeadId = @id", leadId));
            Assert.Equal(true, Column("SELECT bitPhoneMsgStatus FROM Lead WHERE intLeadId = @id", leadId));
            Assert.Equal("Botox|Filler", Column("SELECT strProcedures FROM Lead WHERE intLeadId = @id", leadId));
            Assert.Equal("5125550199", Column("SELECT strClickToCallDefaultNo FROM Member WHERE intContactID = @id", rep));
            // After InsertPossibleDuplicate, the clones list holds the first id alone, with a
            // total of 1.
            var clones = SiteProvider.LeadDetails.RetrieveClonesByAccountId(accountId, false, "strCustomerFirstName", "ASC", 0, 10, out int total);
            Assert.Equal(new[] { leadId }, clones.Select(c => c.LeadId));
            Assert.Equal(1, total);
        }

        /// <summary>
        /// A new lead has no preferences, so the read gives LeadId 0. A second AddUpdate for the
        /// same lead returns the same id and replaces all flags rather than merging them: the email
        /// and text flags set first read false afterwards. The read adds the lead's cell phone and
        /// email, and a foreign account gets nothing.
        /// </summary>
        [Fact]
        public void CommunicationPreferencesAreAddedThenUpdated()
        {
            int accountId = Db.NewId();
            string cell = Phone();
            long leadId = LeadDetails.CreateWebLead(accountId, 0, "Tia", "Prefs", Phone(), cell, "tia@example.com", null, null, null,
                null, null, 0, 0, null, null, null, 0, null, DateTime.MinValue).LeadId;

            Assert.Equal(0, LeadDetails.RetrieveCommPreferencesByLeadId(leadId, accountId).LeadId);
            long id = LeadDetails.LeadCommPreference_AddUpdate(new LeadCommPreferenceContainer { LeadId = leadId, OkayToEmail = true, OkayToText_Marketing = true });
            long again = LeadDetails.LeadCommPreference_AddUpdate(new LeadCommPreferenceContainer { LeadId = leadId, OkayToVoice = true, OkayToVoice_Transactional = true });

            Assert.True(id > 0);
            Assert.Equal(id, again);
            var prefs = LeadDetails.RetrieveCommPreferencesByLeadId(leadId, accountId);
            Assert.Equal(new object[] { leadId, cell, "tia@example.com" }, new object[] { prefs.LeadId, prefs.CellPhone, prefs.EmailAddress });
            Assert.Equal(new[] { false, false, true, false, true },
                new[] { prefs.OkayToEmail, prefs.OkayToText_Marketing, prefs.OkayToVoice, prefs.OkayToVoice_Marketing, prefs.OkayToVoice_Transactional });
            Assert.Equal(0, LeadDetails.RetrieveCommPreferencesByLeadId(leadId, Db.NewId()).LeadId);
        }

        /// <summary>
        /// Each opt-out call takes the account, the lead, an opt-out flag and a note. A foreign
        /// account gets false and changes nothing. True turns the matching okay flag off and false
        /// turns it back on; email and text change independently.
        /// </summary>
        [Fact]
        public void EmailAndTextOptOutsChangeOnlyTheAccountsLead()
        {
            int accountId = Db.NewId();
            long leadId = Web(accountId, "Uma", "OptOut", Phone());

            Assert.True(LeadDetails.SetLeadEmailCommunicationPreference(accountId, leadId, true, "unsubscribe"));
            Assert.False(LeadDetails.SetLeadTextCommunicationPreference(Db.NewId(), leadId, true, "STOP"));
            var lead = LeadDetails.RetrieveByLeadId(leadId, accountId);
            Assert.False(lead.IsOkayToEmail);
            Assert.True(lead.IsOkayToText);
            Assert.True(LeadDetails.SetLeadTextCommunicationPreference(accountId, leadId, true, "STOP"));
            Assert.True(LeadDetails.SetLeadEmailCommunicationPreference(accountId, leadId, false, "resubscribe"));
            lead = LeadDetails.RetrieveByLeadId(leadId, accountId);
            Assert.True(lead.IsOkayToEmail);
            Assert.False(lead.IsOkayToText);
        }

        [Fact]
        public void APhoneNumberFindsAndOptsOutEveryLeadOnIt()
        {
            int accountId = Db.NewId();
            string phone = Phone();
            long first = Web(accountId, "Val", "Phone", phone);
            // The second lead stores the shared number in the fifth place, in parenthesised form,
            // so formatting differences must not stop the phone match.
            long second = LeadDetails.CreateManualLead(accountId, 0, 0, 0, null, "Wes", "Phone", Phone(), "(" + phone.Substring(0, 3) + ") " + phone.Substring(3), null, null, Posted).LeadId;
            long elsewhere = Web(accountId, "Xia", "Else", Phone());

            // A +1 prefix on the query still matches both leads, which come back in creation
            // order.
            Assert.Equal(new[] { first, second }, LeadDetails.RetrieveLeadIdsByPhoneNo("+1" + phone, accountId).Select(l => l.LeadId));
            Assert.Empty(LeadDetails.RetrieveLeadIdsByPhoneNo(phone, Db.NewId()));
            // Opts every lead of the account on this number out of texting and returns how many
            // changed. The third lead keeps its text permission, and an unknown number gives 0.
            Assert.Equal(2, LeadDetails.LeadIdsByPhoneNo_Update(phone, accountId));
            Assert.False(LeadDetails.RetrieveByLeadId(second, accountId).IsOkayToText);
            Assert.True(LeadDetails.RetrieveByLeadId(elsewhere, accountId).IsOkayToText);
            Assert.Equal(0, LeadDetails.LeadIdsByPhoneNo_Update(Phone(), accountId));
        }

        [Fact]
        public void MergingKeepsTheFirstLeadWithTheValuesGiven()
        {
            int accountId = Db.NewId();
            long keep = Web(accountId, "Yan", "Merge", Phone());
            long drop = Web(accountId, "Yann", "Merged", Phone());
            long single = Web(accountId, "Zed", "Alone", Phone());

            // Ids are pipe-separated. The first survives with the values given, and the true flag
            // here reads back as male. The second is hidden and its intMergedIntoLeadId points at
            // the survivor.
            LeadDetails.MergeLeads(keep + "|" + drop, "Yanni", "Merge", "3 Oak", "Tyler", 44, "75701", "yanni@example.com", "903", "904",
                true, new DateTime(1985, 5, 5), "HM-" + keep);
            // A single id changes nothing, so that lead keeps its first name.
            LeadDetails.MergeLeads(single.ToString(), "Nobody", "Else", null, null, 0, null, null, null, null, false, null, null);

            var kept = LeadDetails.RetrieveByLeadId(keep, accountId);
            Assert.Equal(new object[] { "Yanni", "3 Oak", "yanni@example.com", "904", (int)LeadGenders.Male, new DateTime(1985, 5, 5), "HM-" + keep },
                new object[] { kept.FirstName, kept.StreetAddress, kept.EmailAddress, kept.CellPhone, kept.Gender, kept.DateOfBirth, kept.HL7Id });
            Assert.Equal(0, LeadDetails.RetrieveByLeadId(drop, accountId).LeadId);
            Assert.Equal(keep, Convert.ToInt64(Column("SELECT intMergedIntoLeadId FROM Lead WHERE intLeadId = @id", drop)));
            Assert.Equal("Zed", LeadDetails.RetrieveByLeadId(single, accountId).FirstName);

            // Names and gender are replaced, but an empty Comments keeps the stored comment, and
            // the HL7 id set by the merge stays.
            LeadDetails.UpdateMergedLead(new MergedLeadContainer { LeadId = keep, FirstName = "Yanni", LastName = "Final", Gender = (int)LeadGenders.Male, Comments = "" });
            kept = LeadDetails.RetrieveByLeadId(keep, accountId);
            Assert.Equal(new object[] { "Final", (int)LeadGenders.Male, "Wants a consult", "HM-" + keep }, new object[] { kept.LastName, kept.Gender, kept.Comments, kept.HL7Id });
        }

        /// <summary>
        /// PushToEMR queues a lead for the EMR type stored on the account row. A second argument of
        /// 1 lists queued leads with their send count and names; 7 lists appointments of converted
        /// leads.
        /// </summary>
        [Fact]
        public void PushedLeadsWaitForTheEMRUntilConvertedThenTheirAppointmentsGo()
        {
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice, HL7MRSSystemType) VALUES ('EMR Clinic', 11)");
            int rep = Db.NewId();
            long pushed = Web(accountId, "Abe", "Push", Phone(), gender: (int)LeadGenders.Male);
            Web(accountId, "Bo", "Stay", Phone());
            var when = new DateTime(2032, 6, 1, 14, 0, 0);

            Assert.True(LeadDetails.PushToEMR(pushed, rep));
            var waiting = LeadDetails.FindPushedEMREntities(accountId, 1).Single();
            Assert.Equal(new object[] { pushed, 11, 1, "Abe", true }, new object[] { waiting.LeadId, waiting.EMRTypeId, waiting.TimesSent, waiting.FirstName, waiting.IsMale });
            Assert.Empty(LeadDetails.FindPushedEMREntities(accountId, 7));

            // Converting with true takes the lead out of the queue. Once it also has a maintenance
            // row, it is listed with its HL7 id, time, doctor and location, and the details view
            // reports it as sent.
            Assert.True(LeadDetails.ConvertToHL7(accountId, pushed, rep, "E-" + pushed, true));
            LeadDetails.UpdateMaintenanceData(new LeadMaintenanceTableContainer { LeadId = pushed, DoctorId = 3, LocationId = 4, TimeStamp = when });
            Assert.Empty(LeadDetails.FindPushedEMREntities(accountId, 1));
            var appointment = LeadDetails.FindPushedEMREntities(accountId, 7).Single();
            Assert.Equal(new object[] { pushed, "E-" + pushed, when, 3, 4 },
                new object[] { appointment.LeadId, appointment.HL7Id, appointment.AppointmentTime, appointment.DoctorId, appointment.LocationId });
            Assert.True(LeadDetails.RetrieveDetailsViewByLeadId(pushed, accountId).HL7Sent);
            Assert.Empty(LeadDetails.FindPushedEMREntities(accountId, 3));

            // Reset empties the HL7 id and clears the sent flag, and the lead drops out of the
            // appointment list.
            Assert.True(LeadDetails.ResetHL7Data(accountId, pushed));
            Assert.Empty(LeadDetails.FindPushedEMREntities(accountId, 7));
            var reset = LeadDetails.RetrieveDetailsViewByLeadId(pushed, accountId);
            Assert.Equal(new object[] { "", false }, new object[] { reset.HL7Id, reset.HL7Sent });
        }

        /// <summary>
        /// UpdateLeadMaintenanceTable creates the row with doctor and location, and
        /// UpdateConsultationDate sets its time. Each of the two partial updates, one through the
        /// business layer and one straight through the provider, carries a single field. The other
        /// fields it leaves at zero keep their stored values.
        /// </summary>
        [Fact]
        public void MaintenanceDataKeepsTheValuesNotGiven()
        {
            long leadId = Web(Db.NewId(), "Cas", "Maint", Phone());
            var consult = new DateTime(2033, 2, 2, 9, 15, 0);

            LeadDetails.UpdateLeadMaintenanceTable(leadId, 8, 9, DateTime.MinValue);
            LeadDetails.UpdateConsultationDate(leadId, consult);
            LeadDetails.UpdateMaintenanceData(new LeadMaintenanceTableContainer { LeadId = leadId, LocationId = 10 });
            SiteProvider.LeadDetails.MaintenanceDataUpdate(new LeadMaintenanceTableContainer { LeadId = leadId, DoctorId = 12 });

            var data = LeadDetails.RetrieveMaintenanceData(leadId);
            Assert.Equal(new object[] { 12, 10, consult }, new object[] { data.DoctorId, data.LocationId, data.TimeStamp });
            // A consultation date of DateTime.MinValue makes the code store the current time
            // instead; the check allows five minutes either way.
            LeadDetails.UpdateConsultationDate(leadId, DateTime.MinValue);
            Assert.True(Math.Abs((LeadDetails.RetrieveMaintenanceData(leadId).TimeStamp - DateTime.Now).TotalMinutes) < 5);
        }

        /// <summary>
        /// Each form update returns the lead id, or 0 when no such lead exists. The dates and
        /// gender arrive as strings: the gender text Female reads back as the enum value, and the 1
        /// flags read back as true preferences. The appointment fills the maintenance row.
        /// </summary>
        [Fact]
        public void TheLeadFormsUpdateTheLeadItsAppointmentAndReminder()
        {
            int accountId = Db.NewId(), rep = Db.NewId();
            long leadId = Web(accountId, "Dee", "Form", Phone());

            long updated = LeadDetails.UpdateLeadDetails(new updateleadContainer
            {
                LeadID = leadId, FirstName = "Dee", LastName = "Formed", Email = "dee@example.com", City = "Frisco", StateId = 44,
                ZipCode = "75034", Gender = "Female", Phone1 = "972", DateofBirth = "1975-03-04", IsSpanish = 1, IsNewsletter = 1,
                IsDontText = 1, CustomerComments = "From the form"
            });
            long appointment = LeadDetails.UpdateLeadDetailsForAppointment(new updateleadAppointmentContainer
            {
                LeadID = leadId, ScheduleDateTime = "2034-01-05 11:00:00", DoctorID = 21, LocationID = 22, AppointmentType = 2
            });
            // The reminder date is two days ahead so that Job.RetrieveFutureReminders lists it for
            // the rep with the lead, the account and the subject as message.
            long reminder = LeadDetails.UpdateLeadDetailsForReminder(new updateleadReminderContainer
            {
                LeadID = leadId, ReminderDate = DateTime.Now.AddDays(2).ToString("yyyy-MM-dd HH:mm:ss"), ReminderSubject = "Call Dee", RepID = rep
            });

            Assert.Equal(new[] { leadId, leadId }, new[] { updated, appointment });
            var view = LeadDetails.RetrieveDetailsViewByLeadId(leadId, accountId);
            Assert.Equal(new object[] { "Formed", "dee@example.com", "Frisco", (int)LeadGenders.Female, new DateTime(1975, 3, 4), true, true, true, "From the form" },
                new object[] { view.LastName, view.EmailAddress, view.City, view.Gender, view.DateOfBirth, view.Pref_SpanishSpeaking, view.Pref_Newsletter, view.Pref_DoNotText, view.Comments });
            var slot = LeadDetails.RetrieveMaintenanceData(leadId);
            Assert.Equal(new object[] { 21, 22, new DateTime(2034, 1, 5, 11, 0, 0) }, new object[] { slot.DoctorId, slot.LocationId, slot.TimeStamp });
            var job = Job.RetrieveFutureReminders(rep, 0, false, 0, 10, out int total).Single();
            Assert.Equal(new object[] { reminder, leadId, accountId, "Call Dee" }, new object[] { job.Id, job.LeadId, job.AccountId, job.Message });
            long missing = Db.NewId();
            Assert.Equal(new long[] { 0, 0, 0 }, new[] {
                LeadDetails.UpdateLeadDetails(new updateleadContainer { LeadID = missing }),
                LeadDetails.UpdateLeadDetailsForAppointment(new updateleadAppointmentContainer { LeadID = missing }),
                LeadDetails.UpdateLeadDetailsForReminder(new updateleadReminderContainer { LeadID = missing, ReminderDate = "2030-01-01" }) });
        }

        /// <summary>
        /// Autocomplete matches a two-letter prefix shared by two first names, or a full first name
        /// plus a last-name prefix, and returns nothing for an empty term. The procedure search
        /// filters by the post-day range and a name fragment, which here matches one last name; a
        /// later start date finds nothing.
        /// </summary>
        [Fact]
        public void AutocompleteAndSearchesFindTheirLeads()
        {
            int accountId = Db.NewId();
            long ella = Web(accountId, "Ella", "Auto", Phone(), "ella@example.com");
            long eli = Web(accountId, "Eli", "Complete", Phone());
            Web(accountId, "Zoe", "Other", Phone());
            LeadDetails.UpdateStatus(eli, 1, 3);

            Assert.Equal(new[] { eli, ella }, LeadDetails.Autocomplete(accountId, "el").Select(l => l.LeadId));
            Assert.Equal(new[] { ella }, LeadDetails.Autocomplete(accountId, "Ella Au").Select(l => l.LeadId));
            Assert.Empty(LeadDetails.Autocomplete(accountId, ""));
            var consulted = LeadDetails.ProcedureCompletedLeadSearch(accountId, "2024-05-01", "2024-05-01", "comp").Single();
            Assert.Equal(new[] { "Eli", "Complete" }, new[] { consulted.CustomerFirstName, consulted.CustomerLasttName });
            Assert.Empty(LeadDetails.ProcedureCompletedLeadSearch(accountId, "2024-05-02", "", ""));
        }

        [Fact]
        public void EncodePairsComeBackInOrder()
        {
            int first = Db.Insert("INSERT INTO HTMLEncodeDecode (HTMLEncode, HTMLDecode) VALUES ('&amp;', '&')");
            int second = Db.Insert("INSERT INTO HTMLEncodeDecode (HTMLEncode, HTMLDecode) VALUES ('&lt;', '<')");

            // The table is shared by all runs, so only the two rows inserted here are kept. They
            // come back in insertion order.
            var pairs = LeadDetails.GetHTMLEncodeDecode().Where(p => p.SlNo == first || p.SlNo == second).ToList();

            Assert.Equal(new[] { "&amp;", "&lt;" }, pairs.Select(p => p.HTMLEncode));
            Assert.Equal(new[] { "&", "<" }, pairs.Select(p => p.HTMLDecode));
        }

        /// <summary>
        /// GetLeadList takes many positional filters. Only the account, the post-day date range, a
        /// sort column, a search text, one boolean and the zero-based page index and size vary
        /// here.
        /// </summary>
        [Fact]
        public void TheLeadListFiltersSortsAndPages()
        {
            int accountId = Db.NewId();
            var ids = new[] { "Gia", "Fox", "Hal" }.Select((n, i) => Web(accountId, n, "List", Phone(), hoursAfter: i)).ToList();
            var from = new DateTime(2024, 5, 1);

            // Sorting by first name puts the later two names last, so page 0 of size 2 holds the
            // first two and total still counts all three.
            var page0 = SiteProvider.LeadDetails.GetLeadList(accountId, 0, 0, "", 0, from, from, "strCustomerFirstName", 0, "", 0, false, 0, 0, 0, 0, 2, out int total);
            var page1 = SiteProvider.LeadDetails.GetLeadList(accountId, 0, 0, "", 0, from, from, "strCustomerFirstName", 0, "", 0, false, 0, 0, 0, 1, 2, out _);
            // The lowercase search text finds one lead, and the total reflects the match, not the
            // account.
            var byName = SiteProvider.LeadDetails.GetLeadList(accountId, 0, 0, "hal", 0, from, from, "", 1, "", 0, false, 0, 0, 0, 0, 10, out int oneTotal);

            Assert.Equal(new[] { "Fox", "Gia" }, page0.Select(l => l.FirstName));
            Assert.Equal(new[] { "Hal" }, page1.Select(l => l.FirstName));
            Assert.Equal(3, total);
            Assert.Equal(new[] { ids[2] }, byName.Select(l => l.LeadId));
            Assert.Equal(1, oneTotal);
            // Turning the boolean on returns none of these three leads.
            Assert.Empty(SiteProvider.LeadDetails.GetLeadList(accountId, 0, 0, "", 0, from, from, "", 0, "", 0, true, 0, 0, 0, 0, 10, out _));
        }

        [Fact]
        public void RunSqlMapsEveryRowTheSqlSelects()
        {
            int accountId = Db.NewId();
            long a = Web(accountId, "Ian", "Sql", Phone()), b = Web(accountId, "Jan", "Sql", Phone(), hoursAfter: 1);

            // The account id is concatenated into the text because RunSql takes only a string.
            // Each returned row becomes a lead with just the selected columns filled, in the order
            // the SQL gives.
            var leads = SiteProvider.LeadDetails.RunSql("SELECT intLeadId, intAccountId, strCustomerFirstName FROM Lead WHERE intAccountId = " + accountId + " ORDER BY intLeadId");

            Assert.Equal(new[] { a, b }, leads.Select(l => l.LeadId));
            Assert.Equal(new[] { "Ian", "Jan" }, leads.Select(l => l.FirstName));
        }
    }
}
