/*
 * Integration tests that run the static Twilio facade (aliased T) and the SiteProvider.Twilio
 * provider against a live database. Each test seeds its own accounts, sources, leads and members
 * through Db helpers, then calls the methods under test and checks what comes back. Fresh ids from
 * Db.NewId are built into account SIDs, phone numbers and phone SIDs, so each test's filters match
 * only its own rows. Lookups that miss are expected to return an object with Id 0, since the tests
 * read .Id directly. The areas covered are numbers, greetings, call logging, outgoing search,
 * metrics, SMS sessions, TLS test logs and phone formatting.
 */
using System;
using System.Linq;
using PELVELIN.BLL.Twilio;
using PELVELIN.DAL;
using Xunit;
using T = PELVELIN.BLL.Twilio.Twilio;

namespace PELVELIN.Tests
{
    /// <summary>
    /// Tests are independent of each other, except that the TLS test purges a table shared by every
    /// run.
    /// </summary>
    public class TwilioTests
    {
        /// <summary>
        /// Inserts an account and returns its id. The practice name is "Practice " plus the SID,
        /// which the appointment test expects back as AccountName. maxNumbers and freeMinutes feed
        /// the remaining-number and free-minute metrics, and both default to 0.
        /// </summary>
        static int Account(string sid, int maxNumbers = 0, int freeMinutes = 0)
        {
            return Db.Insert("INSERT INTO Account (strNameOfPractice, strSID, MaxTwilioNumber, FreeMinutes) VALUES (@n, @s, @m, @f)",
                ("@n", "Practice " + sid), ("@s", sid), ("@m", maxNumbers), ("@f", freeMinutes));
        }

        static int Source(string name)
        {
            // Source names can repeat across tests, so tests compare on the returned id rather
            // than on the name. The metrics test makes its names unique by appending the account
            // id.
            return Db.Insert("INSERT INTO LeadSource (strSourceName) VALUES (@n)", ("@n", name));
        }

        static int Lead(int accountId, int sourceId, string first, string last, string phone)
        {
            // Every lead gets status 2, which the call details test reads back as LeadStatus. A
            // null phone is written as DBNull so the column is stored as SQL NULL.
            return Db.Insert("INSERT INTO Lead (intAccountId, intLeadSourceId, strCustomerFirstName, strCustomerLastName, strPhone1, intLeadStatus) VALUES (@a, @s, @f, @l, @p, 2)",
                ("@a", accountId), ("@s", sourceId), ("@f", first), ("@l", last), ("@p", (object)phone ?? DBNull.Value));
        }

        /// <summary>
        /// Appends a fresh id, zero-padded to seven digits, to "+1555". For example, id 42 gives
        /// "+15550000042", and ids wider than seven digits just make the string longer.
        /// </summary>
        static string Digits() { return "+1555" + Db.NewId().ToString("D7"); }

        /// <summary>
        /// Adds a local tracked number with creator id 7, a fixed forwarding number, and a
        /// sub-source and whisper text built from the phone SID. Numbers added here come back with
        /// recording on and whisper off, as the first test asserts.
        /// </summary>
        static int AddNumber(int accountId, int sourceId, string number, string phoneSid, string areaCode = "555", int? locationId = null,
            bool? greetings = null, bool? enableText = null, string state = null)
        {
            // Optional arguments that are not supplied pass through as null, which leaves those
            // settings to the insert method.
            return T.TwilioNumberInsert(accountId, 7, sourceId, (int)TwilioNumberType.Local, number, "+15550001111", phoneSid, areaCode, state,
                "Sub " + phoneSid, locationId, greetings, false, true, null, null, "Whisper " + phoneSid, null, enableText);
        }

        /// <summary>
        /// Adds two numbers to one account, the first tied to a location and state with texting on.
        /// Every lookup path is then checked to resolve to the expected row.
        /// </summary>
        [Fact]
        public void NumbersAreAddedAndFoundByIdNumberSidAndLocation()
        {
            string sid = "AC" + Db.NewId();
            int accountId = Account(sid);
            int sourceId = Source("Billboard");
            int locationId = Db.Insert("INSERT INTO Location (intAccountId, strLocationName) VALUES (@a, 'Downtown')", ("@a", accountId));
            // The state code is made unique so that passing it to AddNumber resolves to exactly
            // this State row, whose id and code are asserted below.
            string state = "Q" + Db.NewId();
            int stateId = Db.Insert("INSERT INTO State (strStateCode, strStateName) VALUES (@c, 'Test State')", ("@c", state));
            string first = Digits(), second = Digits();
            int firstId = AddNumber(accountId, sourceId, first, "PN" + first, locationId: locationId, enableText: true, state: state);
            int secondId = AddNumber(accountId, sourceId, second, "PN" + second);

            var active = T.PhoneNumbersRetrieveActiveByAccount(accountId);
            // Active numbers are expected in insertion order, which is ascending id.
            Assert.Equal(new[] { firstId, secondId }, active.Select(n => n.Id));
            Assert.Equal(new[] { first, second }, active.Select(n => n.TwilioNumber));
            Assert.All(active, n => Assert.Equal("Billboard", n.LeadSourceName));
            Assert.All(active, n => Assert.Equal(sid, n.AccountSID));
            // TotalCount repeats the size of the whole result set on each row, so it is 2 here.
            Assert.Equal(2, active[0].TotalCount);
            Assert.Equal(2, T.TwilioNumberActiveCount(accountId));

            var byId = T.RetrieveTwilioNumberByPhoneId(accountId, firstId);
            Assert.Equal(first, byId.TwilioNumber);
            Assert.Equal("Downtown", byId.LocationName);
            Assert.Equal(stateId, byId.StateId);
            Assert.Equal(state, byId.StateName);
            Assert.Equal("Sub PN" + first, byId.SubSourceName);
            Assert.True(byId.IsRecordingOn && byId.IsEnableText && !byId.IsWhisperOn);
            Assert.Equal(sourceId, T.GetLeadSourceIdByTwilioNumber(accountId, second).LeadSourceId);
            Assert.Equal(secondId, T.RetrieveTwilioNumberByPhoneNumber(second).Id);
            Assert.Equal(firstId, T.RetrieveTwilioNumberForIncomingCall(first, sid).Id);
            // RetrieveTwilioNumberInformation accepts either a phone id or a phone SID, with the
            // other null. Both forms are scoped by the account SID.
            Assert.Equal(secondId, T.RetrieveTwilioNumberInformation(null, "PN" + second, sid).Id);
            Assert.Equal("PN" + first, T.RetrieveTwilioNumberInformation(firstId, null, sid).PhoneSID);
            // The location's texting number is the one added with enableText true.
            Assert.Equal(firstId, T.RetrieveTextingPhoneNumberByLocation(locationId, accountId).Id);
            Assert.True(T.TwilioNumberExists("PN" + second, sid));
        }

        /// <summary>
        /// Each lookup here is given one wrong key: an unknown account, account SID or number. Each
        /// must come back as a default object with Id 0, false, or 0.
        /// </summary>
        [Fact]
        public void LookupsThatFindNothingGiveEmptyNumbers()
        {
            string sid = "AC" + Db.NewId();
            int accountId = Account(sid);
            string number = Digits();
            // Location 4 is not created here; the number only needs to carry that id with texting
            // off.
            int phoneId = AddNumber(accountId, Source("Radio"), number, "PN" + number, enableText: false, locationId: 4);

            Assert.Equal(0, T.RetrieveTwilioNumberByPhoneId(Db.NewId(), phoneId).Id);
            // A number exists at location 4, but texting is off, so no texting number is found.
            Assert.Equal(0, T.RetrieveTextingPhoneNumberByLocation(4, accountId).Id);
            // The number is correct but the account SID is unknown, so the incoming-call lookup
            // misses.
            Assert.Equal(0, T.RetrieveTwilioNumberForIncomingCall(number, "AC" + Db.NewId()).Id);
            Assert.Equal(0, T.GetLeadSourceIdByTwilioNumber(accountId, Digits()).Id);
            Assert.False(T.TwilioNumberExists("PN" + number, "AC" + Db.NewId()));
            Assert.Equal(0, T.TwilioNumberActiveCount(Db.NewId()));
        }

        /// <summary>
        /// Checks that an update only changes the fields it is given, and that delete is a soft
        /// delete which hides the number from active queries.
        /// </summary>
        [Fact]
        public void UpdateChangesOnlyWhatIsGivenAndDeleteMarksTheNumber()
        {
            string sid = "AC" + Db.NewId();
            int accountId = Account(sid);
            int sourceId = Source("Web"), otherSource = Source("Print");
            string number = Digits();
            int phoneId = AddNumber(accountId, sourceId, number, "PN" + number);
            int repId = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, 'Dee', 'Lopez')", ("@a", accountId));

            // Null arguments leave fields as they were, so the number itself is unchanged. The
            // empty string clears the sub-source. The booleans turn greeting and whisper on,
            // recording off and texting on, as asserted below.
            Assert.True(T.TwilioNumberUpdate(phoneId, accountId, otherSource, null, null, null, "+15559998888", null, "TX", "", null, true, true, false, null, true));
            var updated = T.RetrieveTwilioNumberByPhoneId(accountId, phoneId);
            Assert.Equal(number, updated.TwilioNumber);
            Assert.Equal("+15559998888", updated.ForwardedNumber);
            Assert.Equal("Print", updated.LeadSourceName);
            Assert.Equal("", updated.SubSourceName);
            Assert.True(updated.IsGreetingOn && updated.IsWhisperOn && !updated.IsRecordingOn && updated.IsEnableText);
            // An account id that does not own the phone id makes the update return false.
            Assert.False(T.TwilioNumberUpdate(phoneId, Db.NewId(), null, null, null, null, null, null, null, null, null, true, true, true, null, null));

            Assert.True(T.TwilioNumberDelete(phoneId, accountId, repId));
            // Deleting an already deleted number returns false.
            Assert.False(T.TwilioNumberDelete(phoneId, accountId, repId));
            Assert.Equal(0, T.TwilioNumberActiveCount(accountId));
            Assert.Empty(T.PhoneNumbersRetrieveActiveByAccount(accountId));
            Assert.False(T.TwilioNumberExists("PN" + number, sid));
            // The provider-level lookup still returns the deleted row, while the active list,
            // active count and exists check all exclude it. DeletedBy is the member's first and
            // last name joined by a space.
            var deleted = SiteProvider.Twilio.RetrieveTwilioNumberByPhoneId(accountId, phoneId);
            Assert.Equal((int)TwilioNumberStatus.Deleted, deleted.Status);
            Assert.Equal("Dee Lopez", deleted.DeletedBy);
            Assert.NotEqual(DateTime.MinValue, deleted.DeletedTimeStamp);
        }

        /// <summary>
        /// Three numbers are spread over two sources and two area codes, plus one on another
        /// account. This checks that filters, sorting, paging and the total are all scoped to the
        /// account.
        /// </summary>
        [Fact]
        public void QueryForPhoneNumbersFiltersSortsAndPages()
        {
            int accountId = Account("AC" + Db.NewId());
            int web = Source("Web"), tv = Source("TV");
            string a = Digits(), b = Digits(), c = Digits();
            int ida = AddNumber(accountId, web, a, "PN" + a, "212", greetings: true);
            int idb = AddNumber(accountId, web, b, "PN" + b, "305");
            int idc = AddNumber(accountId, tv, c, "PN" + c, "212");
            // This number belongs to a different account, so the totals below stay at 3.
            AddNumber(Db.NewId(), web, Digits(), "PN-other");

            // The call uses sort column 1, descending, with page index 0 and page size 2. The
            // total counts every match, not just the page, so both page calls report 3.
            var page0 = T.QueryForPhoneNumbers(accountId, null, null, null, null, 0, null, null, null, null, 1, true, 0, 2, out int total);
            var page1 = T.QueryForPhoneNumbers(accountId, null, null, null, null, 0, null, null, null, null, 1, true, 1, 2, out int total1);
            Assert.Equal(3, total);
            Assert.Equal(3, total1);
            // The three ids come back as c, b, a across the two pages, which is the reverse of
            // insertion order.
            Assert.Equal(new[] { idc, idb }, page0.Select(n => n.Id));
            Assert.Equal(new[] { ida }, page1.Select(n => n.Id));
            Assert.Equal(3, page0[0].TotalCount);

            // Source web combined with area code 212 leaves only number a. Number b is in 305, and
            // number c belongs to the TV source.
            var bySource = T.QueryForPhoneNumbers(accountId, web, null, null, null, 0, "212", null, null, null, 0, false, 0, 10, out int sourceTotal);
            Assert.Equal(new[] { ida }, bySource.Select(n => n.Id));
            Assert.Equal(1, sourceTotal);
            // Only number a was added with greetings on, so the greeting filter returns just that
            // one.
            var greeting = T.QueryForPhoneNumbers(accountId, null, null, null, null, 0, null, true, null, null, 0, false, 0, 10, out int greetTotal);
            Assert.Equal(new[] { ida }, greeting.Select(n => n.Id));
            // Substring(5) drops the "+1555" prefix, leaving the seven-digit tail. This shows the
            // number filter matches part of a number.
            var byNumber = T.QueryForPhoneNumbers(accountId, null, b.Substring(5), null, null, 0, null, null, null, null, 0, false, 0, 10, out int numberTotal);
            Assert.Equal(new[] { idb }, byNumber.Select(n => n.Id));
        }

        /// <summary>
        /// Creates a text greeting and an MP3 greeting, assigns them to numbers, and checks the
        /// per-number greeting fields and the incoming-call lookup.
        /// </summary>
        [Fact]
        public void GreetingsAreStoredAssignedToNumbersAndFoundForAnIncomingCall()
        {
            string sid = "AC" + Db.NewId();
            int accountId = Account(sid);
            int fileId = Db.Insert("INSERT INTO ResourceFile (strFileName, intTypeId, strRelativePath, intAccountId) VALUES ('hello.mp3', 2, 'greetings/', @a)", ("@a", accountId));
            int text = T.TwilioGreetingInsert(accountId, 7, "Welcome", (int)TwilioGreetingType.Normal, (int)TwilioGreetingScheduleType.Scheduled,
                (int)TwilioGreetingRenderType.Text, null, "Thanks for calling");
            // This overload takes no schedule type, and the greeting is stored with NoSchedule, as
            // asserted below.
            int mp3 = T.TwilioGreetingInsert(accountId, 7, "After hours", (int)TwilioGreetingType.VoiceMessage, (int)TwilioGreetingRenderType.MP3File, fileId, null);
            string first = Digits(), second = Digits();
            int firstId = AddNumber(accountId, Source("Web"), first, "PN" + first);
            int secondId = AddNumber(accountId, Source("Web"), second, "PN" + second);

            var byId = T.GreetingRetrieveById(text, accountId);
            Assert.Equal("Welcome", byId.DisplayName);
            Assert.Equal((int)TwilioGreetingType.Normal, byId.GreetingType);
            Assert.Equal((int)TwilioGreetingScheduleType.Scheduled, byId.ScheduleType);
            Assert.Equal("Thanks for calling", byId.Text);
            var file = T.GreetingRetrieveById(mp3, accountId);
            Assert.Equal((int)TwilioGreetingType.VoiceMessage, file.GreetingType);
            Assert.Equal((int)TwilioGreetingScheduleType.NoSchedule, file.ScheduleType);
            // The file name and relative path come from the ResourceFile row linked through
            // fileId.
            Assert.Equal("hello.mp3", file.FileName);
            Assert.Equal("greetings/", file.RelativePath);

            Assert.True(T.TwilioNumberAddGreeting(firstId, text, accountId));
            var number = T.RetrieveTwilioNumberByPhoneId(accountId, firstId);
            Assert.Equal(text, number.GreetingId);
            // Assigning the text greeting makes the number's greeting type Text, and its custom
            // text is the greeting's text.
            Assert.Equal(TwilioNumberGreetingType.Text, number.GreetingType);
            Assert.Equal("Thanks for calling", number.CustomGreetingText);
            // The incoming-call lookup is keyed by phone SID and account SID. The second number
            // has no greeting, so it returns Id 0.
            var call = T.GreetingRetrieveActive("PN" + first, sid);
            Assert.Equal(text, call.Id);
            Assert.Equal("Thanks for calling", call.Text);
            Assert.Equal(0, T.GreetingRetrieveActive("PN" + second, sid).Id);
            // The account id is wrong, so nothing is assigned.
            Assert.False(T.TwilioNumberAddGreeting(secondId, mp3, Db.NewId()));
            Assert.True(T.TwilioNumberRemoveGreeting(firstId, text, accountId));
            // Removing a greeting that is no longer assigned returns false.
            Assert.False(T.TwilioNumberRemoveGreeting(firstId, text, accountId));

            // After setting the MP3 greeting globally, it is attached to both numbers of the
            // account. The list below therefore shows 0 numbers for the removed text greeting and
            // 2 for the MP3, in id order.
            Assert.True(T.TwilioGreetingSetGlobally(mp3, accountId));
            var all = T.GreetingRetrieveByAccountId(accountId);
            Assert.Equal(new[] { text, mp3 }, all.Select(g => g.Id));
            Assert.Equal(new[] { 0, 2 }, all.Select(g => g.NumbersAssociated));
            // The MP3 path is the relative path followed by the file name. The URL form adds a
            // leading slash.
            Assert.Equal("greetings/hello.mp3", T.RetrieveTwilioNumberByPhoneId(accountId, secondId).CustomGreetingMP3);
            Assert.Equal("/greetings/hello.mp3", T.RetrieveTwilioNumberByPhoneId(accountId, secondId).CustomGreetingRelativeUrl);
        }

        /// <summary>
        /// Greetings a and c share type 1, and b has type 2. Greeting c is assigned to the number,
        /// so the type, number and delete paths each select different rows.
        /// </summary>
        [Fact]
        public void GreetingUpdateDeactivatesAndDeleteRemovesItFromNumbersAndQueries()
        {
            int accountId = Account("AC" + Db.NewId());
            int a = T.TwilioGreetingInsert(accountId, 7, "Alpha", 1, 3, null, "A");
            int b = T.TwilioGreetingInsert(accountId, 7, "Beta", 2, 3, null, "B");
            int c = T.TwilioGreetingInsert(accountId, 7, "Gamma", 1, 3, null, "C");
            string number = Digits();
            int phoneId = AddNumber(accountId, Source("Web"), number, "PN" + number);
            Assert.True(T.TwilioNumberAddGreeting(phoneId, c, accountId));

            // The update renames greeting a and changes its text. The false argument deactivates
            // it; the nulls leave other fields unchanged.
            Assert.True(T.TwilioGreetingUpdate(a, accountId, "Alpha 2", null, null, null, false, null, "A2"));
            // An account id that does not own the greeting makes the update fail.
            Assert.False(T.TwilioGreetingUpdate(a, Db.NewId(), "X", null, null, null, null, null, null, null));
            var updated = T.GreetingRetrieveById(a, accountId);
            Assert.Equal("Alpha 2", updated.DisplayName);
            Assert.Equal("A2", updated.Text);
            Assert.False(updated.IsActive);
            // The active list drops greeting a because it was deactivated.
            Assert.Equal(new[] { b, c }, T.GreetingRetrieveActive(accountId).Select(g => g.Id));

            // The query uses sort column 1, ascending, with page index 0 and size 2. The total of
            // 3 still counts the inactive greeting a.
            var page = T.QueryForGreetings(accountId, null, null, null, null, 1, false, 0, 2, out int total);
            Assert.Equal(3, total);
            Assert.Equal(new[] { a, b }, page.Select(g => g.Id));
            Assert.Equal(3, page[0].TotalCount);
            // Filtering by the number returns only greeting c, which is assigned to it.
            Assert.Equal(new[] { c }, T.QueryForGreetings(accountId, null, number, null, null, 0, false, 0, 10, out int byNumber).Select(g => g.Id));
            // Type 1 sorted descending gives c then a, and only these two are counted.
            Assert.Equal(new[] { c, a }, T.QueryForGreetings(accountId, null, null, null, 1, 1, true, 0, 10, out int byType).Select(g => g.Id));
            Assert.Equal(2, byType);

            // Delete is soft: the first call succeeds and the second returns false.
            Assert.True(T.TwilioGreetingDelete(c, accountId, 7));
            Assert.False(T.TwilioGreetingDelete(c, accountId, 7));
            // The deleted greeting is unassigned from the number, so the number's GreetingId falls
            // back to 0.
            Assert.Equal(0, T.RetrieveTwilioNumberByPhoneId(accountId, phoneId).GreetingId);
            Assert.Equal((int)TwilioGreetingStatus.Deleted, T.GreetingRetrieveById(c, accountId).Status);
            // The query now counts 2, yet the account listing below still returns all 3 greetings,
            // including the deleted one.
            T.QueryForGreetings(accountId, null, null, null, null, 0, false, 0, 10, out int afterDelete);
            Assert.Equal(2, afterDelete);
            Assert.Equal(3, T.GreetingRetrieveByAccountId(accountId).Count);
        }

        /// <summary>
        /// Logs two calls for two leads on one source and checks every retrieval path, date window,
        /// update path and the Twilio cost details.
        /// </summary>
        [Fact]
        public void CallsAreRecordedUpdatedAndFoundByLeadSourceSidAndActivity()
        {
            int accountId = Account("AC" + Db.NewId());
            int sourceId = Source("Google");
            string number = Digits();
            AddNumber(accountId, sourceId, number, "PN" + number);
            int lead = Lead(accountId, sourceId, "Ann", "Lee", "+15551230000");
            int otherLead = Lead(accountId, sourceId, "Bo", "Kim", "+15551230001");
            int repId = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, 'Rae', 'Fox')", ("@a", accountId));
            long activityId = Db.Insert("INSERT INTO LeadActivity (intLeadID, intActivityType, intContactStatus, strStaffComments) VALUES (@l, 2, 1, 'Asked about pricing')", ("@l", lead));
            string sid1 = "CA" + Db.NewId(), sid2 = "CA" + Db.NewId();
            DateTime t1 = DateTime.Today.AddDays(-3).AddHours(9), t2 = DateTime.Today.AddDays(-1).AddHours(9);
            // Only call1 gets temporary information. Its ToNumber and PhoneSID, asserted below,
            // match the tracked number recorded here.
            T.PhoneCallInsertTemporaryInformation(accountId, sid1, number, t1);
            int call1 = T.InsertPhoneCall(lead, sourceId, "completed", 75, 60, sid1, "RE1", "http://rec/1.mp3", t1);
            // The container overload takes the account id separately and carries the same call
            // fields.
            int call2 = T.PhoneCallInsert(accountId, new TwilioPhoneCallContainer
            {
                LeadId = otherLead, LeadSourceId = sourceId, ContactStatusText = "completed", CallDuration = 20, CallSID = sid2, TimeStamp = t2
            });

            Assert.True(call1 > 0 && call2 > call1);
            var byLead = T.PhoneCallsRetrieveByLeadId(accountId, lead);
            var only = Assert.Single(byLead);
            Assert.Equal(call1, only.Id);
            Assert.Equal(number, only.ToNumber);
            // FromNumber is the lead's stored phone.
            Assert.Equal("+15551230000", only.FromNumber);
            Assert.Equal("PN" + number, only.PhoneSID);
            Assert.Equal("Ann", only.LeadFirstName);
            Assert.Equal("Lee", only.LeadLastName);
            Assert.Equal("Google", only.LeadSourceName);
            Assert.Equal(75, only.CallDuration);
            Assert.Equal("http://rec/1.mp3", only.RecordingUrl);
            Assert.Equal(t1, only.TimeStamp);
            // Calls are listed newest first, so call2 comes before call1.
            Assert.Equal(new[] { call2, call1 }, T.PhoneCallsRetrieveByLeadSourceId(accountId, sourceId, DateTime.MinValue, DateTime.MaxValue).Select(c => c.Id));
            // t2 is yesterday at 9:00 and t1 is three days ago at 9:00. A window starting two days
            // ago therefore keeps only call2, and the lead's own calls in that window are empty.
            Assert.Equal(new[] { call2 }, T.PhoneCallsRetrieveByLeadSourceId(accountId, sourceId, DateTime.Today.AddDays(-2), DateTime.Now).Select(c => c.Id));
            Assert.Empty(T.PhoneCallsRetrieveByLeadId(accountId, lead, DateTime.Today.AddDays(-2), DateTime.Now));
            Assert.Equal(new[] { call1 }, T.PhoneCallsRetrieveByPhoneSID(accountId, "PN" + number).Select(c => c.Id));
            Assert.Equal(new[] { call1 }, T.PhoneCallsRetrieveByPhoneSID(accountId, "PN" + number, t1.AddHours(-1), t1.AddHours(1)).Select(c => c.Id));
            Assert.Equal(new[] { call2 }, T.PhoneCallsRetrieveByCallSID(accountId, sid2).Select(c => c.Id));
            Assert.Equal(call2, T.PhoneCallRetrieveByCallSID(accountId, sid2).Id);
            Assert.Equal(0, T.PhoneCallRetrieveByCallSID(accountId, "CA-none").Id);
            // The last argument is a lower bound on the timestamp. One minute before t2 includes
            // call2, and one minute after excludes it.
            Assert.Equal(new[] { call2 }, T.PhoneCallRetrieve(accountId, sid2, null, null, t2.AddMinutes(-1)).Select(c => c.Id));
            Assert.Empty(T.PhoneCallRetrieve(accountId, sid2, null, null, t2.AddMinutes(1)));
            // Lead lookups are scoped by account, so an unknown account finds nothing.
            Assert.Empty(T.PhoneCallsRetrieveByLeadId(Db.NewId(), lead));

            // This update finds the call by call id. It links the activity and the rep, sets the
            // duration to 80 and marks the call Completed.
            Assert.True(T.PhoneCallUpdate(lead, accountId, (int)activityId, call1, repId, null, 80, null, null, (int)TwilioPhoneCallStatus.Completed));
            // With call id 0, the call is found by its SID instead, and only the recording SID and
            // URL are set.
            Assert.True(T.PhoneCallUpdate(otherLead, accountId, 0, 0, 0, sid2, 0, "RE2", "http://rec/2.mp3", null));
            Assert.False(T.PhoneCallUpdate(lead, Db.NewId(), 0, call1, 0, null, 0, null, null, null));
            // PhoneCallRetrieveById takes the activity id, not the call id. CallType,
            // ContactStatus and CallComments come from the LeadActivity row inserted above.
            var byActivity = T.PhoneCallRetrieveById(accountId, (int)activityId);
            Assert.Equal(call1, byActivity.Id);
            Assert.Equal(80, byActivity.CallDuration);
            Assert.Equal("Rae", byActivity.RepFirstName);
            Assert.Equal("Fox", byActivity.RepLastName);
            Assert.Equal(2, byActivity.CallType);
            Assert.Equal(1, byActivity.ContactStatus);
            Assert.Equal("Asked about pricing", byActivity.CallComments);
            Assert.Equal("RE2", T.PhoneCallRetrieveByCallSID(accountId, sid2).RecordingSID);
            Assert.Equal(0, T.PhoneCallRetrieveById(accountId, Db.NewId()).Id);

            // Charged seconds follow the updated duration of 80 until the Twilio details set them
            // to 95.
            Assert.Equal(80, byActivity.CallSecondsCharged);
            T.PhoneCallUpdateTwilioDetails(accountId, sid1, -0.0085, 95);
            Assert.Equal(95, T.PhoneCallRetrieveByCallSID(accountId, sid1).CallSecondsCharged);
            // The cost was passed as -0.0085 and is stored as 0.0085, compared to six decimal
            // places.
            Assert.Equal(0.0085, (double)Db.Scalar("SELECT decCost FROM TwilioPhoneCall WHERE intCallId = @id", ("@id", call1)), 6);

            // Details are listed newest first and carry charged seconds of 20 and 95. Every lead
            // has status 2, set by the Lead helper.
            var details = T.CallDetailsByLeadSourceId(accountId, sourceId, DateTime.MinValue, DateTime.MaxValue);
            Assert.Equal(new[] { call2, call1 }, details.Select(d => d.Id));
            Assert.Equal(new[] { 20, 95 }, details.Select(d => d.CallSecondsCharged));
            Assert.Equal(new[] { "Bo", "Ann" }, details.Select(d => d.LeadFirstName));
            Assert.All(details, d => Assert.Equal(2, d.LeadStatus));
            Assert.Equal(new[] { call2 }, T.CallDetailsByLeadSourceId(accountId, sourceId, DateTime.Today.AddDays(-2), DateTime.Now).Select(d => d.Id));
        }

        /// <summary>
        /// Only temporary call information is used here. The call to the tracked number must never
        /// appear, and the other calls are filtered by SID, to-number and start time.
        /// </summary>
        [Fact]
        public void OutgoingSearchFindsCallsToNumbersThatAreNotTracked()
        {
            int accountId = Account("AC" + Db.NewId());
            string tracked = Digits(), lead = Digits(), other = Digits();
            AddNumber(accountId, Source("Web"), tracked, "PN" + tracked);
            string sidIn = "CA" + Db.NewId(), sidOut = "CA" + Db.NewId(), sidOld = "CA" + Db.NewId(), sidOther = "CA" + Db.NewId();
            // Five seconds in the past keeps every timestamp, including now plus one second,
            // earlier than the real current time.
            DateTime now = DateTime.Now.AddSeconds(-5);
            // This call goes to the account's own tracked number, and every search below leaves it
            // out.
            T.PhoneCallInsertTemporaryInformation(accountId, sidIn, tracked, now);
            T.PhoneCallInsertTemporaryInformation(accountId, sidOut, lead, now);
            T.PhoneCallInsertTemporaryInformation(accountId, sidOther, other, now.AddSeconds(1));
            T.PhoneCallInsertTemporaryInformation(accountId, sidOld, lead, now.AddDays(-1));

            // The lower bound of one minute ago excludes sidOld from yesterday. The rest are
            // ordered newest first, so sidOther comes before sidOut.
            var all = T.PhoneCallsOutgoingSearch(accountId, null, null, now.AddMinutes(-1));
            Assert.Equal(new[] { sidOther, sidOut }, all.Select(c => c.CallSID));
            // Filtering by to-number with a two-day window brings back sidOld, after sidOut.
            var toLead = T.PhoneCallsOutgoingSearch(accountId, null, lead, now.AddDays(-2));
            Assert.Equal(new[] { sidOut, sidOld }, toLead.Select(c => c.CallSID));
            Assert.All(toLead, c => Assert.Equal(lead, c.ToNumber));
            Assert.Equal(sidOut, T.PhoneCallsOutgoingSearch(accountId, sidOut, null, now.AddYears(-1)).Single().CallSID);
            Assert.Empty(T.PhoneCallsOutgoingSearch(accountId, sidIn, null, now.AddYears(-1)));
        }

        /// <summary>
        /// The account allows 5 numbers and 100 free minutes and has two numbers on two sources. It
        /// gets three calls from two leads yesterday at 9:00, 10:00 and 11:00.
        /// </summary>
        [Fact]
        public void MetricsCountTheAccountsNumbersMinutesAndCallsPerLeadSource()
        {
            int accountId = Account("AC" + Db.NewId(), 5, 100);
            int web = Source("Web " + accountId), tv = Source("TV " + accountId);
            string a = Digits(), b = Digits();
            AddNumber(accountId, web, a, "PN" + a);
            AddNumber(accountId, tv, b, "PN" + b);
            int ann = Lead(accountId, web, "Ann", "Lee", null), bo = Lead(accountId, tv, "Bo", "Kim", null);
            DateTime day = DateTime.Today.AddDays(-1);
            T.InsertPhoneCall(ann, web, "completed", 30, 0, "CA" + Db.NewId(), null, null, day.AddHours(9));
            T.InsertPhoneCall(ann, web, "completed", 90, 0, "CA" + Db.NewId(), null, null, day.AddHours(10));
            string costly = "CA" + Db.NewId();
            T.InsertPhoneCall(bo, tv, "completed", 50, 0, costly, null, null, day.AddHours(11));
            // The 11:00 call is then charged 61 seconds at a cost of 0.05.
            T.PhoneCallUpdateTwilioDetails(accountId, costly, 0.05, 61);

            var m = T.AccountMetricsRetrieveByAccountId(accountId);
            Assert.Equal(accountId, m.AccountId);
            Assert.Equal(2, m.PhoneNumber_ActiveCount);
            // Remaining numbers are the 5 allowed minus the 2 active, which gives 3.
            Assert.Equal(3, m.PhoneNumber_RemainingCount);
            Assert.Equal(3, m.CallCount);
            // There are 3 calls but only 2 distinct leads.
            Assert.Equal(2, m.UniqueCalls);
            Assert.Equal(100, m.CallMinutes_MonthlyFreeMinutes);
            // Five used minutes matches rounding each call up to whole minutes: 30s gives 1, 90s
            // gives 2 and 61s gives 2. Rounding the 181-second total would give 4 instead. The
            // remaining 95 is 100 minus 5.
            Assert.Equal(5, m.CallMinutes_UsedCount);
            Assert.Equal(95, m.CallMinutes_RemainingCount);
            // The averages are 5 minutes over 3 calls, 3 calls over 2 unique leads = 1.5, and a
            // cost of 0.05 over 5 minutes.
            Assert.Equal(5 / 3.0, m.AverageCallMinutes, 3);
            Assert.Equal(1.5, m.AverageCallPerLead, 3);
            Assert.Equal(0.05 / 5, m.AverageCostPerMinute, 6);
            Assert.Equal(0.05, m.CostPerMinute, 6);
            // Without a range, StartDate is the earliest call at 9:00. With a 9:30–12:00 range,
            // StartDate is the range start and only the 10:00 and 11:00 calls count.
            Assert.Equal(day.AddHours(9), m.StartDate);
            var ranged = T.AccountMetricsRetrieveByAccountId(accountId, day.AddHours(9.5), day.AddHours(12));
            Assert.Equal(2, ranged.CallCount);
            Assert.Equal(day.AddHours(9.5), ranged.StartDate);

            var sources = T.LeadSourceMetricsRetrieveByAccountId(accountId);
            // TV comes first, with 1 call and 61 seconds. Web has 2 calls and 30+90 = 120 seconds,
            // and each source lists its own number.
            Assert.Equal(new[] { tv, web }, sources.Select(s => s.LeadSourceId));
            Assert.Equal(new[] { 1, 2 }, sources.Select(s => s.CallCount));
            Assert.Equal(new[] { 61, 120 }, sources.Select(s => s.SecondCount));
            Assert.Equal(new[] { b, a }, sources.Select(s => s.LeadSource_PhoneNumbers));
            // The 10:30–12:00 window contains only the TV call at 11:00, so one source is
            // returned.
            Assert.Single(T.LeadSourceMetricsRetrieveByAccountId(accountId, day.AddHours(10.5), day.AddHours(12)));
            var unique = T.LeadSourceUniqueMetricsRetrieveByAccountId(accountId, DateTime.MinValue, DateTime.MaxValue);
            // Each source has one distinct lead, even though web has two calls.
            Assert.Equal(new[] { 1, 1 }, unique.Select(s => s.UniqueCallCount));
            Assert.Equal(new[] { 1, 2 }, unique.Select(s => s.CallCount));
        }

        /// <summary>
        /// Logs two outgoing texts to a lead and opens an appointment-confirmation session. It
        /// checks the session fields, then applies a confirmation reply.
        /// </summary>
        [Fact]
        public void AppointmentTextsOpenASessionAndConfirmationUpdatesItsActivity()
        {
            string sid = "AC" + Db.NewId();
            int accountId = Account(sid);
            // The lead is created with source id 0.
            int lead = Lead(accountId, 0, "Cy", "Diaz", null);
            string phone = Digits();
            long appointment = Db.NewId();
            DateTime at = DateTime.Today.AddDays(2).AddHours(14);
            int log = T.TwilioTextMessageSent_AddLog(lead, 1, "sent", phone, "+15550002222", "Reminder", "SM1");
            // Both logs go to the same phone from different numbers. The session's
            // FromPhoneNumber, asserted below, equals this second log's sender.
            int log2 = T.TwilioTextMessageSent_AddLog(lead, 1, "sent", phone, "+15550003333", null, null);
            // This call creates a lead activity of type 25 and a session lookup for the phone,
            // tied to the appointment id.
            int activity = T.Twilio_Sms_LeadActivity_And_SessionLookup_Add(lead, accountId, phone, appointment, at, 25, "Reply C to confirm");

            Assert.True(log > 0 && log2 > log && activity > 0);
            Assert.True(T.AppointmentConfirmation_IsManaged(lead, appointment));
            // Only the appointment that was registered is managed.
            Assert.False(T.AppointmentConfirmation_IsManaged(lead, appointment + 1));
            var session = SiteProvider.Twilio.GetSessionByLeadPhoneNumber(phone, accountId);
            Assert.Equal(lead, session.LeadId);
            Assert.Equal(appointment, session.AppointmentId);
            Assert.Equal(activity, session.ActivityId);
            Assert.Equal(25, session.ActivityTypeId);
            Assert.Equal(at, session.AppointmentStartTime);
            // LeadFullName is the first and last name joined by a space.
            Assert.Equal("Cy Diaz", session.LeadFullName);
            Assert.Equal("Practice " + sid, session.AccountName);
            Assert.Equal("+15550003333", session.FromPhoneNumber);

            // The confirmation sets the activity type to 22 and stores the reply "C" as staff
            // comments. The session reads the new type through its activity.
            Assert.True(T.AppointmentConfirmation_Update(lead, activity, appointment, 22, "C"));
            Assert.Equal(22, SiteProvider.Twilio.GetSessionByLeadPhoneNumber(phone, accountId).ActivityTypeId);
            Assert.Equal("C", Db.Scalar("SELECT strStaffComments FROM LeadActivity WHERE intLeadActivityID = @id", ("@id", activity)));
            // Sessions are scoped by account, so an unknown account returns LeadId 0.
            Assert.Equal(0, SiteProvider.Twilio.GetSessionByLeadPhoneNumber(phone, Db.NewId()).LeadId);
        }

        /// <summary>
        /// Shows that AddUpdateSession inserts when Id is 0, updates when Id matches, and returns 0
        /// for an unknown Id.
        /// </summary>
        [Fact]
        public void SmsSessionsAreAddedAndUpdated()
        {
            int accountId = Account("AC" + Db.NewId());
            string phone = Digits();
            var container = new TwilioSmsSessionContainer { LeadId = Db.NewId(), AccountId = accountId, ActivityId = Db.NewId(), AppointmentId = Db.NewId(),
                ToPhoneNumber = phone, SmsConversationType = (int)SmsConversationTypes.Reminder, ConversationState = (int)SmsConversationState_Reminder.Pending };

            // Id is 0 here, so a new session is inserted and its id returned; the next insert gets
            // a larger id.
            int id = SiteProvider.Twilio.AddUpdateSession(container);
            int other = SiteProvider.Twilio.AddUpdateSession(new TwilioSmsSessionContainer { LeadId = Db.NewId(), AccountId = accountId, ToPhoneNumber = Digits() });
            Assert.True(id > 0 && other > id);
            container.Id = id;
            container.ConversationState = (int)SmsConversationState_Reminder.Sent;
            // With Id set, the same row is updated, its id is returned, and the state change to
            // Sent is read back below.
            Assert.Equal(id, SiteProvider.Twilio.AddUpdateSession(container));

            var session = SiteProvider.Twilio.GetSessionByLeadPhoneNumber(phone, accountId);
            Assert.Equal(container.LeadId, session.LeadId);
            Assert.Equal(container.AppointmentId, session.AppointmentId);
            Assert.Equal((int)SmsConversationTypes.Reminder, session.SmsConversationType);
            Assert.Equal((int)SmsConversationState_Reminder.Sent, session.ConversationState);
            // An Id that matches no session returns 0.
            Assert.Equal(0, SiteProvider.Twilio.AddUpdateSession(new TwilioSmsSessionContainer { Id = Db.NewId(), AccountId = accountId }));
        }

        /// <summary>
        /// Log rows are added with 1, 2 and 3 in order, and the second one fails.
        /// </summary>
        [Fact]
        public void TlsTestsArePagedLatestFirstAndPurged()
        {
            long lead = Db.NewId();
            // The purge clears the table first, so the paging and TotalCount below see only these
            // three rows.
            T.PurgeTLSTests();
            foreach (var n in new[] { 1, 2, 3 })
            {
                T.InsertTLSTest(new TLSTestContainer { LeadId = lead, Successful = n != 2, Message = "Try " + n, Location = "east" });
            }

            // Page index 0 with size 2 returns the latest two rows, and page 1 returns the
            // remaining one.
            var page0 = T.RetrieveTLSTests(0, 2);
            var page1 = T.RetrieveTLSTests(1, 2);
            Assert.Equal(new[] { "Try 3", "Try 2" }, page0.Select(t => t.Message));
            Assert.Equal(new[] { "Try 1" }, page1.Select(t => t.Message));
            Assert.Equal(new[] { true, false }, page0.Select(t => t.Successful));
            // Every row carries the full count of 3, whichever page it is on.
            Assert.All(page0.Concat(page1), t => Assert.Equal(3, t.TotalCount));
            Assert.All(page0, t => Assert.Equal(lead, t.LeadId));

            T.PurgeTLSTests();
            Assert.Empty(T.RetrieveTLSTests(0, 10));
        }

        /// <summary>
        /// Formatting needs exactly ten digits: ten give "(555) 123-4567" and six give an empty
        /// string. For dialing, all non-digits are stripped, and the flag keeps the leading 1 (11
        /// digits) or drops it (10 digits). A null input gives an empty string.
        /// </summary>
        [Fact]
        public void PhoneNumbersAreFormattedForDisplayAndDialing()
        {
            Assert.Equal("(555) 123-4567", T.ConvertToFriendlyPhoneNumber("5551234567"));
            Assert.Equal(string.Empty, T.ConvertToFriendlyPhoneNumber("555123"));
            Assert.Equal("5551234567", T.ConvertToNumericPhoneNumber("+1 (555) 123-4567", false));
            Assert.Equal("15551234567", T.ConvertToNumericPhoneNumber("+1 (555) 123-4567", true));
            Assert.Equal(string.Empty, T.ConvertToNumericPhoneNumber(null, true));
        }
    }
}
