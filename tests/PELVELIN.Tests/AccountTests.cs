/*
 * Exercises the account business layer against a live database and checks that values written
 * through it, or inserted as raw SQL rows, read back through its lookups. Three helpers at the top
 * make practice accounts, member rows and collision-free names, and most facts build their own
 * rows with them. Reads usually go through the static Account methods. Some also call AccountDal
 * directly, so both paths are checked for the same result. Names, codes and abbreviations get a
 * fresh Db.NewId suffix, so facts sharing one database do not match each other's rows or rows left
 * by earlier runs.
 */
using System;
using System.Linq;
using PELVELIN.BLL.Account;
using PELVELIN.DAL;
using Xunit;
using EMRTypes = PELVELIN.BLL.Account.EMRTypes;

namespace PELVELIN.Tests
{
    /// <summary>
    /// Facts here make rows without removing them, so assertions about lists use Contains, relative
    /// counts or ids made in the same fact rather than exact totals.
    /// </summary>
    public class AccountTests
    {
        /// <summary>
        /// Creates an account through Account.AddOrUpdate and returns the id it gives back. City,
        /// address, postal code and EMR type are fixed. The HL7 installation code ("IC" + name) and
        /// delete password ("del-" + name) come from the name, so a fact can predict them. Its HL7
        /// install, create-patient and delete-password preferences are all set to true.
        /// </summary>
        static int NewAccount(string name, int status = (int)AccountStatus.Live, string phone = null, int stateId = 0)
        {
            return Account.AddOrUpdate(new AccountSummary
            {
                Name = name, Status = status, Phone = phone, StateId = stateId, City = "Austin", Address = "1 Main St",
                PostalCode = "78701", EmrTypeId = (int)EMRTypes.NexTech, HL7InstallationCode = "IC" + name,
                HL7InstallFlag = true, Pref_HL7CreatePatientAlways = true, Pref_DeletePasswordRequired = true, DeletePassword = "del-" + name
            });
        }

        /// <summary>
        /// Inserts a Member row under an account and returns the new id; a null email is sent as
        /// DBNull.Value because a bare null cannot be bound as a parameter value. The default
        /// contact type is 2. Facts pass 1 for rows that must show up as doctors: DoctorCount and
        /// Doctor_FeedbackRule_Get count only those.
        /// </summary>
        static int Member(int accountId, string first, string last, string email = null, int contactType = 2)
        {
            return Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName, strEmail, intContactType) VALUES (@a, @f, @l, @e, @t)",
                ("@a", accountId), ("@f", first), ("@l", last), ("@e", (object)email ?? DBNull.Value), ("@t", contactType));
        }

        /// <summary>
        /// Appends a fresh id after a space, so name-based lookups such as
        /// RetrieveAccountDetailsByName find only the row this fact made.
        /// </summary>
        static string Unique(string name) => name + " " + Db.NewId();

        /// <summary>
        /// Round-trips one account through the summary save, the id and name lookups, and the
        /// Mercury page, both through Account and through AccountDal.
        /// </summary>
        [Fact]
        public void AccountsAreAddedAndUpdatedAndRetrievedById()
        {
            // The state row is made here so the detail lookup can be checked for resolving StateId
            // to its code, "TX".
            int stateId = Db.Insert("INSERT INTO State (strStateName, strStateCode) VALUES ('Texas', 'TX')");
            string first = Unique("Hill Country Dermatology"), second = Unique("Bayview Plastic Surgery");
            int firstId = NewAccount(first, phone: "5125550100", stateId: stateId);
            int secondId = NewAccount(second, (int)AccountStatus.Trial);

            var account = Account.RetrieveAccountDetailsById(firstId);
            Assert.Equal(first, account.Name);
            Assert.Equal((int)AccountStatus.Live, account.Status);
            Assert.Equal("5125550100", account.PhoneNumber);
            Assert.Equal(stateId, account.StateId);
            Assert.Equal("TX", account.State);
            Assert.Equal((int)EMRTypes.NexTech, account.EMRTypeId);
            // Even though NewAccount sets HL7InstallFlag, the account is not reported as
            // integrated; only MercuryHL7Integrate switches that on.
            Assert.False(account.IsHL7Integrated);
            Assert.Equal(second, Account.RetrieveAccountDetailsById(secondId).Name);
            // Saving with a non-zero AccountId updates that row and returns the same id rather
            // than a new one, and the renamed account is then found by its new name.
            Assert.Equal(secondId, Account.AddOrUpdate(new AccountSummary { AccountId = secondId, Name = second + " II", Status = 1 }));
            Assert.Equal(second + " II", Account.RetrieveAccountDetailsByName(second + " II").Name);

            // The Mercury page exposes the summary fields under other names: the delete password
            // and its flag, the create-patient preference as Pref_HL7CreateLeadsOnAllMessages, the
            // install flag as AllowHL7Install, and the installation code as HL7AccessCode.
            var mercury = Account.RetrieveMercuryPage(firstId);
            Assert.Equal("del-" + first, mercury.PasswordForDeletion);
            Assert.True(mercury.Pref_PasswordForDeletion);
            Assert.True(mercury.Pref_HL7CreateLeadsOnAllMessages);
            Assert.True(mercury.AllowHL7Install);
            Assert.Equal("IC" + first, mercury.HL7AccessCode);

            var dal = new AccountDal();
            // The container save returns 1 here. This container leaves the HL7 create-leads
            // preference unset, and the later read shows it false, so this save overwrites fields
            // it does not carry.
            Assert.Equal(1, dal.AddOrUpdateAccount(new AccountMercuryContainer
            {
                AccountId = firstId, Name = first, DoctorName = "Dr. Reyes", WebsiteUrl = "https://hcd.example", TimeZoneId = 3,
                Status = (int)AccountStatus.Delete, StateId = stateId, EMRTypeId = (int)EMRTypes.PatientNOW, PhoneNumber = "5125550199"
            }));
            // Two contact-type-1 members and one default member give a DoctorCount of 2, not 3;
            // the single phone-number row and three campaign rows give the other two counts.
            Member(firstId, "Ana", "Reyes", contactType: 1);
            Member(firstId, "Bo", "Lee", contactType: 1);
            Member(firstId, "Cy", "Rep");
            Db.Insert("INSERT INTO TwilioPhoneNumber (intAccountId) VALUES (@a)", ("@a", firstId));
            Db.Insert("INSERT INTO Campaign (AccountId) VALUES (@a), (@a), (@a)", ("@a", firstId));
            mercury = dal.RetrieveMercuryPage(firstId);
            Assert.Equal("Dr. Reyes", mercury.DoctorName);
            Assert.Equal("https://hcd.example", mercury.WebsiteUrl);
            Assert.Equal(3, mercury.TimeZoneId);
            Assert.Equal("PatientNOW", mercury.EMRName);
            // IsDeleted follows from the container setting Status to AccountStatus.Delete.
            Assert.True(mercury.IsDeleted);
            Assert.False(mercury.Pref_HL7CreateLeadsOnAllMessages);
            Assert.Equal(2, mercury.DoctorCount);
            Assert.Equal(1, mercury.PhoneNumberCount);
            Assert.Equal(3, mercury.EmailCampaigns);
        }

        /// <summary>
        /// Each lookup gets an id, name or code that cannot exist. The asserts show a miss returns
        /// an empty object with a zero id or a null name, or an empty list, rather than null or an
        /// exception.
        /// </summary>
        [Fact]
        public void LookupsThatFindNothingGiveEmptyAccounts()
        {
            Assert.Equal(0, Account.RetrieveAccountDetailsByName(Unique("No such practice")).AccountId);
            Assert.Equal(0, Account.RetrieveAccountDetailsByHL7AccessCode(Unique("none")).AccountId);
            Assert.Empty(Account.RetrieveAccountDetailsByParentId(Db.NewId()));
            Assert.Equal(0, Account.TwilioDetailsRetrieveByAccountId(Unique("AC")).AccountId);
            Assert.Equal(0, Account.TimeZoneDetailsRetrieveById(Db.NewId()).TimeZoneId);
            // The abbreviation miss is checked by Name being null, as the returned object has no
            // id to compare.
            Assert.Null(Account.TimeZoneDetailsRetrieveByAbbreviation("Q" + Db.NewId()).Name);
            Assert.Equal(0, Account.RetrieveStateId(Unique("Atlantis")));
            Assert.Equal(0, Account.GetEMRTypeByAccountId(Db.NewId()));
            Assert.Equal(0, Account.RetrieveAccountLead(Db.NewId()).AccountId);
        }

        /// <summary>
        /// Child accounts are inserted as raw rows, so their status values go in directly and skip
        /// the business layer.
        /// </summary>
        [Fact]
        public void ListsFilterByParentStatusAndTexting()
        {
            int parent = NewAccount(Unique("Parent Group"));
            int live = Db.Insert("INSERT INTO Account (strNameOfPractice, intStatus, intParentAccountId) VALUES ('Child Live', 1, @p)", ("@p", parent));
            int gone = Db.Insert("INSERT INTO Account (strNameOfPractice, intStatus, intParentAccountId) VALUES ('Child Gone', 6, @p)", ("@p", parent));

            // Both children come back in insertion order, whatever their status; the parent lookup
            // does not filter on status.
            Assert.Equal(new[] { live, gone }, Account.RetrieveAccountDetailsByParentId(parent).Select(a => a.AccountId));
            // With true, RetrieveAll leaves out the child inserted with status 6; with false that
            // child is included, as the check two lines below shows.
            var active = Account.RetrieveAll(true).Select(a => a.AccountId).ToList();
            Assert.Contains(live, active);
            Assert.DoesNotContain(gone, active);
            Assert.Contains(gone, Account.RetrieveAll(false).Select(a => a.AccountId));

            // The account is not in the texting list until UpdateAccountDefaultNumber gives it
            // numbers; afterwards it appears, and the first number passed reads back as
            // DefaultPhoneNumber.
            Assert.DoesNotContain(live, Account.AccountsRetrieveByTextingStatus().Select(a => a.AccountId));
            Account.UpdateAccountDefaultNumber(live, "5125550111", "5125550112");
            Assert.Contains(live, Account.AccountsRetrieveByTextingStatus().Select(a => a.AccountId));
            Assert.Equal("5125550111", Account.TwilioDetailsRetrieveByAccountId(live).DefaultPhoneNumber);
        }

        /// <summary>
        /// The phone-account columns are filled by raw SQL so that both overloads can be checked:
        /// the string overload finds the account by SID, and the DAL's int overload finds it by id.
        /// </summary>
        [Fact]
        public void TwilioDetailsByAccountIdOrSid()
        {
            string sid = Unique("AC");
            int id = Db.Insert("INSERT INTO Account (strNameOfPractice, intStatus, strSID, strFriendlyName, strType, strAuthToken, MaxTwilioNumber) VALUES ('Sid Practice', 2, @s, 'Sid Sub', 'Full', 'tok', 4)",
                ("@s", sid));

            var bySid = Account.TwilioDetailsRetrieveByAccountId(sid);
            var byId = new AccountDal().TwilioDetailsRetrieveByAccountId(id);
            Assert.Equal(id, bySid.AccountId);
            Assert.Equal(sid, byId.TwilioAccountSID);
            // strFriendlyName maps to TwilioAccountName and MaxTwilioNumber to MaxPhoneNumbers.
            Assert.Equal("Sid Sub", byId.TwilioAccountName);
            Assert.Equal("tok", byId.TwilioAuthToken);
            Assert.Equal(4, byId.MaxPhoneNumbers);
        }

        /// <summary>
        /// The five booleans pick which fields AutoComplete searches. From the calls below: the
        /// first matches practice name, the second member full name, the third email, the fourth
        /// phone, and the fifth adds accounts with the Delete status.
        /// </summary>
        [Fact]
        public void AutoCompleteMatchesTheFieldsItIsAskedTo()
        {
            string tag = "Zq" + Db.NewId();
            // Builds a ten-digit number from a fixed three-digit prefix plus the id modulo
            // 10,000,000. For example, NewId 12345678 gives 5120000000 + 2345678 = 5122345678.
            // Each run then gets a phone number of its own to search for.
            string phone = (5120000000L + Db.NewId() % 10000000).ToString();
            int byName = NewAccount(tag + " Eye Care", phone: phone);
            int byMember = NewAccount(Unique("Member Match"));
            Member(byMember, "Dana", tag, tag + "@example.com");
            int deleted = NewAccount(tag + " Closed", (int)AccountStatus.Delete);

            // The name search leaves out the deleted account with the same tag until the fifth
            // flag is also set.
            Assert.Equal(new[] { byName }, Account.AutoComplete(tag, true, false, false, false, false).Select(a => a.AccountId));
            Assert.Equal(new[] { byName, deleted }, Account.AutoComplete(tag, true, false, false, false, true).Select(a => a.AccountId));
            Assert.Equal(new[] { byMember }, Account.AutoComplete(tag + "@", false, false, true, false, false).Select(a => a.AccountId));
            Assert.Equal(new[] { byMember }, Account.AutoComplete("Dana " + tag, false, true, false, false, false).Select(a => a.AccountId));
            Assert.Equal(new[] { byName }, Account.AutoComplete(phone, false, false, false, true, false).Select(a => a.AccountId));
            // The fifth flag alone turns on no field, so nothing matches even though the tag is in
            // two practice names.
            Assert.Empty(Account.AutoComplete(tag, false, false, false, false, true));

            var items = new AccountDal().AutoCompleteByName(tag);
            // The DAL's name search returns the deleted account before the live one, unlike the
            // business-layer call above. It also formats the phone number, so 5122345678 reads
            // back as (512) 234-5678.
            Assert.Equal(new[] { deleted, byName }, items.Select(a => a.AccountId));
            Assert.Equal($"({phone.Substring(0, 3)}) {phone.Substring(3, 3)}-{phone.Substring(6)}", items[1].PhoneNumber);
        }

        /// <summary>
        /// Turns integration on with a code and EMR type, then off with a null code and zero,
        /// checking the code lookup, the flag, the EMR type and its display name.
        /// </summary>
        [Fact]
        public void HL7IntegrationOnAndOffAndEMRType()
        {
            string code = Unique("INSTALL");
            int id = NewAccount(Unique("HL7 Practice"));

            // One call returns 1, sets the access code, marks the account integrated and stores
            // the EMR type, as the next four asserts confirm.
            Assert.Equal(1, Account.MercuryHL7Integrate(id, code, (int)EMRTypes.NextGen, true));
            var account = Account.RetrieveAccountDetailsByHL7AccessCode(code);
            Assert.Equal(id, account.AccountId);
            Assert.True(account.IsHL7Integrated);
            Assert.Equal((int)EMRTypes.NextGen, Account.GetEMRTypeByAccountId(id));
            Assert.Equal("NextGen", Account.GetEMRName(Account.GetEMRTypeByAccountId(id)));

            Assert.Equal(1, Account.MercuryHL7Integrate(id, null, 0, false));
            Assert.False(Account.RetrieveAccountDetailsById(id).IsHL7Integrated);
            // The AllowHL7Install setting is separate from integration and is switched off by its
            // own call.
            Account.UpdateAccountAllowHL7Install(id, false);
            Assert.False(Account.RetrieveMercuryPage(id).AllowHL7Install);
        }

        /// <summary>
        /// A time zone with a known offset is joined to the account first, so the preferences read
        /// can be checked for TimeZoneDiff.
        /// </summary>
        [Fact]
        public void AccountPreferencesAreUpdatedAndReadByIdOrEdmUser()
        {
            int zone = Db.Insert("INSERT INTO TimeZone (timezone, TimeZoneAbb, timediff, StandardName) VALUES ('Eastern', 'EST', -5, 'Eastern Standard Time')");
            int id = NewAccount(Unique("Prefs Practice"));
            // Status is passed explicitly because this container save writes every field it
            // carries, including status.
            new AccountDal().AddOrUpdateAccount(new AccountMercuryContainer { AccountId = id, Name = "Prefs Practice", TimeZoneId = zone, Status = 1 });
            string edmUser = Unique("edm");

            Assert.True(Account.AccountPreferencesUpdate(new AccountPreferencesContainer
            {
                AccountId = id, AlwaysCreateLead = true, FromPhone = "5125550140", AppointmentReminderSms = true,
                AppointmentConfirmationEmail = true, Campaign_NewApptCheck = 2, Campaign_Manual_UpdateLeadCheck_HourInterval = 6,
                Campaign_OkayToTextWeekends = true, EMRType = (int)EMRTypes.DrChrono, EdmEditorEnabled = true,
                EdmEditorUserName = edmUser, EdmEditorMagicWord = "word", SendAppointmentConfirmationsForSurgeries = true, AutoDialer = true
            }));
            // The second, sparser write is what the reads below reflect. The confirmation-email
            // flag reads back false, so this save cleared it, while the editor user name and word
            // from the first write are still there.
            Assert.True(Account.AccountPreferencesUpdate(new AccountPreferencesContainer { AccountId = id, AlwaysCreateLead = true,
                FromPhone = "5125550140", AppointmentReminderSms = true, EMRType = (int)EMRTypes.DrChrono, EdmEditorEnabled = true }));
            // An account id with no row makes the update return false instead of throwing.
            Assert.False(Account.AccountPreferencesUpdate(new AccountPreferencesContainer { AccountId = Db.NewId() }));

            var prefs = Account.RetrieveAccountPreferences(id);
            Assert.True(prefs.AlwaysCreateLead);
            Assert.Equal("5125550140", prefs.FromPhone);
            Assert.True(prefs.AppointmentReminderSms);
            Assert.False(prefs.AppointmentConfirmationEmail);
            Assert.Equal("DrChrono", prefs.EMRName);
            Assert.Equal(-5, prefs.TimeZoneDiff);
            Assert.Equal(edmUser, prefs.EdmEditorUserName);
            Assert.Equal("word", prefs.EdmEditorMagicWord);
            var byEdm = Account.RetrieveAccountPreferencesByEdm(edmUser);
            Assert.Equal(id, byEdm.AccountId);

            // Renames the editor user and disables the editor in one call; the lookup by the new
            // name confirms both.
            Account.EdmEditorUpdate(id, edmUser + "x", "new", false);
            Assert.False(Account.RetrieveAccountPreferencesByEdm(edmUser + "x").EdmEditorEnabled);

            // Communication settings return a fixed list of 11 named preferences with 1 or 0
            // values, taken from the latest preference write.
            var comm = Account.RetrieveCommunicationSettings(id);
            Assert.Equal(id, comm.AccountId);
            Assert.Equal(11, comm.Preferences.Count);
            Assert.Equal(1, comm.Preferences.Single(p => p.PreferenceName == "PrefReminderSms").PrefernceValue);
            Assert.Equal(0, comm.Preferences.Single(p => p.PreferenceName == "PrefConfirmationEmail").PrefernceValue);
            // An unknown account gives a settings object whose Preferences list is null, not
            // empty.
            Assert.Null(Account.RetrieveCommunicationSettings(Db.NewId()).Preferences);
        }

        /// <summary>
        /// A zero PreferenceID adds a row; passing back the id returned then edits that same row.
        /// </summary>
        [Fact]
        public void GeneralPreferencesAreAddedThenEditedInPlace()
        {
            int id = NewAccount(Unique("General Prefs"));
            var prefs = new GeneralAccountPreferencesContainer
            {
                AccountId = id, OfficeSTtime = "08:00", OfficeEndTime = "17:30", NotifyTime = 15, NotifySMS = true, MobileNo = "5125550150",
                LeadPasswordRequired = true, LeadPassword = "lp", NotifyMail = "desk@example.com", SurgeryMail = true,
                RequireConsent = true, LeadExportPassword = "exp"
            };

            // The first save has no PreferenceID, so it inserts and returns the new positive id.
            int prefId = Account.GeneralAccountPreferencesUpdate(prefs);
            Assert.True(prefId > 0);
            prefs.PreferenceID = prefId;
            prefs.OfficeEndTime = "18:00";
            // With PreferenceID set, the save updates in place and returns the same id, so only
            // the end time changes.
            Assert.Equal(prefId, Account.GeneralAccountPreferencesUpdate(prefs));
            Account.UpdateAccountPrefUserConversionReport(id, true);
            Db.Insert("INSERT INTO Campaign (AccountId) VALUES (@a)", ("@a", id));

            var general = new AccountDal().RetrieveGeneralAccountPreferences(id);
            Assert.Equal(prefId, general.PreferenceID);
            Assert.Equal("08:00", general.OfficeSTtime);
            Assert.Equal("18:00", general.OfficeEndTime);
            Assert.Equal("lp", general.LeadPassword);
            Assert.True(general.RequireConsent);
            // CampaignAdded counts the account's campaign rows, here the one inserted just above.
            Assert.Equal(1, general.CampaignAdded);
            var screen = Account.RetrieveAccountPreferenceScreenByAccountId(id);
            // The preference screen parses the stored "18:00" end time into a time whose Hour is
            // 18.
            Assert.Equal(18, screen.CloseTime.Hour);
            Assert.True(screen.IsNotfiySMS);
            Assert.True(screen.IsSurgeryEmail);
            Assert.True(screen.PrefUserConversionReport);
            Assert.Equal("desk@example.com", screen.NotifyEmail);
            Account.UpdateAccountPrefConsentRequired(id, false);
            Assert.False(Account.RetrieveAccountPreferenceScreenByAccountId(id).ConsentRequired);
        }

        /// <summary>
        /// Covers how a message is chosen: a doctor-specific row beats the general one, and a miss
        /// falls back to the general row.
        /// </summary>
        [Fact]
        public void CustomMessagesAreAddedEditedPickedAndDeleted()
        {
            int id = NewAccount(Unique("Messages"));
            int type = (int)CustomMessageTypes.AppointmentReminder_Text;
            int general = Account.CustomMessageAddEdit(new AccountCustomMessageContainer { AccountId = id, TypeId = type, TextMessage = "See you soon" });
            int doctor = Account.CustomMessageAddEdit(new AccountCustomMessageContainer { AccountId = id, TypeId = type, DoctorId = 7, TextMessage = "Dr 7" });
            int other = Account.CustomMessageAddEdit(new AccountCustomMessageContainer { AccountId = id, TypeId = type + 1, EmailTemplatePath = "/t/a.html" });

            // Passing the existing Id edits that message and returns the same id instead of adding
            // a fourth.
            Assert.Equal(doctor, Account.CustomMessageAddEdit(new AccountCustomMessageContainer { Id = doctor, AccountId = id, TypeId = type, DoctorId = 7, TextMessage = "Dr Seven" }));
            Assert.Equal(new[] { general, doctor, other }, Account.CustomMessagesByAccountId(id).Select(m => m.Id));
            Assert.Equal("Dr Seven", Account.CustomMesssageById(doctor).TextMessage);
            Assert.Equal("/t/a.html", Account.CustomMesssageById(other).EmailTemplatePath);
            // With doctor 7 the doctor's own message is returned. With doctor 0, or doctor 9 who
            // has none, the general message for that type is returned. A type with no message
            // gives an empty result with Id 0.
            Assert.Equal(doctor, Account.CustomMessageByDetails(id, type, 0, 7).Id);
            Assert.Equal(general, Account.CustomMessageByDetails(id, type, 0, 0).Id);
            Assert.Equal(general, Account.CustomMessageByDetails(id, type, 3, 9).Id);
            Assert.Equal(0, Account.CustomMessageByDetails(id, type + 2, 0, 0).Id);

            // The first delete removes the row and returns true; a second delete of the same id
            // returns false.
            Assert.True(Account.CustomMessageDelete(general));
            Assert.False(Account.CustomMessageDelete(general));
            Assert.Equal(new[] { doctor, other }, new AccountDal().CustomMessagesByAccountId(id).Select(m => m.Id));
        }

        [Fact]
        public void TimeZonesByIdAbbreviationAndAccount()
        {
            // The abbreviation gets a fresh id so that the abbreviation lookup finds only this
            // zone.
            string abbr = "T" + Db.NewId();
            int zone = Db.Insert("INSERT INTO TimeZone (timezone, TimeZoneAbb, timediff, StandardName) VALUES ('Central', @a, -6, 'Central Standard Time')", ("@a", abbr));
            int id = NewAccount(Unique("Zoned"));
            // This AddOrUpdate overload takes the Mercury container and sets the account's time
            // zone.
            Account.AddOrUpdate(new AccountMercuryContainer { AccountId = id, Name = "Zoned", TimeZoneId = zone, Status = 1 });

            Assert.Equal("Central", Account.TimeZoneDetailsRetrieveById(zone).Name);
            var byAbbr = Account.TimeZoneDetailsRetrieveByAbbreviation(abbr);
            Assert.Equal(zone, byAbbr.TimeZoneId);
            Assert.Equal(-6, byAbbr.TimeDifference);
            Assert.Equal("Central Standard Time", byAbbr.StandardName);
            var details = Account.TimeZoneDetailsRetrieveByAccountId(id);
            Assert.Equal(zone, details.TimeZoneId);
            Assert.Equal("Central Standard Time", details.TimeZoneName);
            Assert.Equal(-6, details.TimeDifference);
            // ServerTimeDifference is the local machine's UTC offset rounded to whole hours; on a
            // machine five hours behind UTC both sides are -5. Rounding also hides the tiny gap
            // between the two clock reads.
            Assert.Equal(Math.Round((DateTime.Now - DateTime.UtcNow).TotalHours), details.ServerTimeDifference);
        }

        /// <summary>
        /// Seven leads are inserted for one account: six on the chosen day and one a year earlier,
        /// each with a status and consult status.
        /// </summary>
        [Fact]
        public void FunnelCountsTheAccountsLeadsPostedInTheRange()
        {
            int id = NewAccount(Unique("Funnel"));
            var day = new DateTime(2024, 3, 10);
            foreach (var (status, consult, posted) in new[] { (1, 0, day), (1, 0, day), (2, 0, day), (3, 1, day), (4, 2, day), (6, 0, day), (1, 0, day.AddYears(-1)) })
            {
                Db.Insert("INSERT INTO Lead (intAccountId, intLeadStatus, intConsultStatus, dtLeadPosted) VALUES (@a, @s, @c, @p)",
                    ("@a", id), ("@s", status), ("@c", consult), ("@p", posted));
            }

            // The window runs from the day before to the day after, so the year-old lead is
            // excluded. The six in range give counts 2, 1, 2, 2, 1, 1 for new, follow-up,
            // scheduled, consulted, completed and not qualified.
            var funnel = Account.AccountFunnelRetrieveByAccountId(id, false, day.AddDays(-1), day.AddDays(1));
            Assert.Equal(new[] { id, 2, 1, 2, 2, 1, 1 }, new[] { funnel.AccountId, funnel.NewCount, funnel.FollowupCount, funnel.ScheduledCount,
                funnel.ConsultedCount, funnel.CompletedCount, funnel.NotQualifiedCount });
            // A window reaching back years takes in the older status-1 lead as well, so NewCount
            // rises from 2 to 3.
            Assert.Equal(3, new AccountDal().FunnelRetrieveByAccountId(id, false, new DateTime(2000, 1, 1), DateTime.Now).NewCount);
            // The overload with only an account id also counts the older lead, so it covers at
            // least that much history.
            Assert.Equal(3, Account.AccountFunnelRetrieveByAccountId(id).NewCount);
            // FunnelRetrieveByAccountId without a range gives the full-history counts; only
            // NewCount differs from the one-day window.
            var whole = Account.FunnelRetrieveByAccountId(id);
            Assert.Equal(new[] { id, 3, 1, 2, 2, 1, 1 }, new[] { whole.AccountId, whole.NewCount, whole.FollowupCount, whole.ScheduledCount,
                whole.ConsultedCount, whole.CompletedCount, whole.NotQualifiedCount });
        }

        [Fact]
        public void AccountLeadsArePagedActivatedAndMarked()
        {
            int stateId = Db.Insert("INSERT INTO State (strStateName, strStateCode) VALUES ('Ohio', 'OH')");
            int zone = Db.Insert("INSERT INTO TimeZone (timezone, TimeZoneAbb, timediff) VALUES ('Eastern', 'EDT', -4)");
            // Leads list oldest first: each run's leads get earlier dates than the runs before.
            var newestFirst = new DateTime(2900, 1, 1).AddSeconds(-(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds);
            // Lead accounts are inserted as raw rows with IsLead set. Within a run, AddSeconds(i)
            // gives each later lead a later creation time, so the three read back in index order.
            int[] leads = Enumerable.Range(0, 3).Select(i => Db.Insert(
                "INSERT INTO Account (strNameOfPractice, strAddress, strCity, intState, intTimeZone, IsLead, intStatus, intRating, intPracticeField, PrimaryAcc, SecondaryAcc, strWebsite, PM_EMR, SchedulingSystemID, intLeadType, MonthlyFeeQuote, SetupFeeQuote, dtCreateDate) " +
                "VALUES (@n, '9 Elm', 'Dayton', @s, @z, 1, 5, 3, 2, 'Referral', 'Web', 'lead.example', 'Nextech', 2, 1, 199.5, 500, @d)",
                ("@n", "Lead " + i), ("@s", stateId), ("@z", zone), ("@d", newestFirst.AddSeconds(i)))).ToArray();
            int contact = Member(leads[0], "Lou", "Grant");
            // Two activity rows of TypeId 1 and one of TypeId 2 give the first lead NumOfCalls 2
            // and NumOfEmails 1. LastContact is the latest of the three dates.
            Db.Insert("INSERT INTO AccountLeadActivity (intAccountId, TypeId, dtCreateDate) VALUES (@a, 1, '2024-01-02'), (@a, 1, '2024-01-05'), (@a, 2, '2024-01-03')", ("@a", leads[0]));

            var lead = Account.RetrieveAccountLead(leads[0]);
            Assert.Equal(new object[] { leads[0], "Lead 0", "9 Elm", "Dayton", stateId, "Ohio", 5, 3, zone, "Eastern", contact, "Lou Grant" },
                new object[] { lead.AccountId, lead.Name, lead.Address, lead.City, lead.StateId, lead.StateName, lead.StatusId, lead.RatingId,
                    lead.TimeZoneId, lead.TimeZoneName, lead.ContactId, lead.ContactName });
            Assert.Equal(new DateTime(2024, 1, 5), lead.LastContact);
            Assert.Equal(199.5, lead.MonthlyFeeQuote);
            Assert.Equal(500, lead.SetupFeeQuote);
            Assert.Equal("Nextech", lead.EMRName);
            // SecondaryAcc maps to LeadSourceTwo and PM_EMR to EMRName.
            Assert.Equal("Web", lead.LeadSourceTwo);
            Assert.Equal("Lou Grant", Account.GetAccountLeadFromContainer(lead).ContactName);

            // Page 0 of size 2 starts with this run's first two leads, since their creation times
            // are earlier than those of any lead from an earlier run. The total counts every lead
            // in the database, hence the lower bound of 3.
            var page = Account.RetrieveAccountLeads(0, 2, out int total);
            Assert.True(total >= 3);
            Assert.Equal(new[] { leads[0], leads[1] }, page.Select(l => l.AccountId));
            Assert.Equal(2, page[0].NumOfCalls);
            Assert.Equal(1, page[0].NumOfEmails);
            Assert.Equal("Ohio", page[0].StateName);
            Assert.Equal(new[] { leads[2] }, Account.RetrieveAccountLeads(1, 2, out _).Take(1).Select(l => l.AccountId));

            var dal = new AccountDal();
            // Activation succeeds once. Afterwards the account is no longer a lead, so a second
            // activation and a later status change both return false, and the lead lookup comes
            // back empty.
            Assert.True(dal.ActivateAccountLead(leads[0], 42));
            Assert.False(dal.ActivateAccountLead(leads[0], 42));
            Assert.Equal((int)AccountStatus.Live, Account.RetrieveAccountDetailsById(leads[0]).Status);
            Assert.Equal(0, Account.RetrieveAccountLead(leads[0]).AccountId);
            // Deactivating with FakeLead keeps the account a lead with that status, so the lead
            // total drops by one, for the activated lead only.
            Assert.True(dal.DeactivateAccountLead(leads[1], (int)AccountStatus.FakeLead));
            Assert.Equal((int)AccountStatus.FakeLead, Account.RetrieveAccountLead(leads[1]).StatusId);
            Assert.False(Account.AccountLeadSetStatus(leads[0], (int)AccountStatus.FakeLead));
            Account.RetrieveAccountLeads(0, 1, out int after);
            Assert.Equal(total - 1, after);
        }

        /// <summary>
        /// The leading integer argument differs between saves and does not change which template a
        /// save creates or edits.
        /// </summary>
        [Fact]
        public void LightBoxTemplatesArePersistedAndFiltered()
        {
            int id = NewAccount(Unique("LightBox"));
            int active = Account.PersistAccountLightBoxTemplate(5, new AccountLightBoxTemplateContainer { AccountID = id.ToString(), TemplateName = "Welcome", TemplateBody = "<p>Hi</p>", IsActive = true, NoActiveCampaigns = true });
            // With no TemplateId a new template is made. Passing one edits it and returns the same
            // id. A TemplateId with no row returns 0.
            int draft = Account.PersistAccountLightBoxTemplate(5, new AccountLightBoxTemplateContainer { AccountID = id.ToString(), TemplateName = "Draft" });
            Assert.Equal(draft, Account.PersistAccountLightBoxTemplate(6, new AccountLightBoxTemplateContainer { TemplateId = draft, AccountID = id.ToString(), TemplateName = "Draft 2", AllActiveAccounts = true }));
            Assert.Equal(0, Account.PersistAccountLightBoxTemplate(6, new AccountLightBoxTemplateContainer { TemplateId = Db.NewId(), AccountID = id.ToString() }));

            Assert.Equal(new[] { "Welcome", "Draft 2" }, Account.GetAccountLightBoxTemplate(id, 0).Select(t => t.TemplateName));
            var one = Account.GetAccountLightBoxTemplate(id, draft).Single();
            Assert.True(one.AllActiveAccounts);
            Assert.Equal(id.ToString(), one.AccountID);
            // The third argument filters the list: 1 returns only the active template and 2 only
            // the other one.
            Assert.Equal(new[] { active }, Account.GetAccountLightBoxTemplate(id, 0, 1).Select(t => t.TemplateId));
            Assert.Equal(new[] { draft }, Account.GetAccountLightBoxTemplate(id, 0, 2).Select(t => t.TemplateId));

            int user = Db.NewId();
            // Both flag updates return 1, and the stored UpdateFlag reads back as the latest
            // value, 3.
            Assert.Equal(1, Account.UpdateLightBoxTemplateUserFlag(user, 2));
            Assert.Equal(1, Account.UpdateLightBoxTemplateUserFlag(user, 3));
            Assert.Equal(3, Convert.ToInt32(Db.Scalar("SELECT UpdateFlag FROM AccountLightBoxTemplateContactFlag WHERE intContactID = @c", ("@c", user))));
        }

        /// <summary>
        /// Account-level review settings are written in several partial saves and read back as one
        /// rule. Saves carrying a ContactID set up the doctor separately.
        /// </summary>
        [Fact]
        public void ReviewSetupOfTheAccountAndOfADoctor()
        {
            int id = NewAccount(Unique("Reviews"));
            int doctor = Member(id, "Mia", "Wong", contactType: 1);
            Member(id, "Rep", "Only");
            Account.ReviewSetup1_Save(new ReviewSetupContainer { AccountID = id, PrefFeedBack = true, AccountResources = 4 });
            var setup1 = Account.ReviewSetup1_Get(id);
            Assert.True(setup1.PrefFeedBack);
            Assert.Equal(4, setup1.AccountResources);

            Account.ReviewSetup2_1_Save(new ReviewSetupContainer { AccountID = id, ReviewSystemStatus = true, SendRule = 2, RuleRating = 4, IsPublic = true, CustomUrl = "hcd", FeedbackTitle = "How did we do?" });
            // TemplateType 1 stores MailTemplate1 and MailTemplate2 as the happy and unhappy
            // mails. TemplateType 2 stores the same two fields as the external-only and internal
            // mails, so both saves end up in one rule.
            Account.ReviewSetup2_4_Save(new ReviewSetupContainer { AccountID = id, TemplateType = 1, MailTemplate1 = "happy", MailTemplate2 = "unhappy", OverWriteHappy = true });
            Account.ReviewSetup2_4_Save(new ReviewSetupContainer { AccountID = id, TemplateType = 2, MailTemplate1 = "external", MailTemplate2 = "internal", IsActiveInternalEmail = true });
            Account.ReviewSetup2_5_Save(new ReviewSetupContainer { AccountID = id, FeedbackSignature = "The team", FeedbackURL = "https://fb.example" });
            Account.ReviewSetup2_7_Save(new ReviewSetupContainer { AccountID = id, TextMessage = "Rate us", TextMessageActive = true });
            Account.ReviewSetup2_1_Save(new ReviewSetupContainer { AccountID = id, ContactID = doctor, ReviewSystemStatus = true, FeedBackProcess = 2, CustomUrl = "mia" });
            Account.ReviewSetup2_4_Save(new ReviewSetupContainer { AccountID = id, ContactID = doctor, TemplateType = 1, MailTemplate1 = "mia happy" });

            var rule = Account.Account_FeedbackRule_Get(id);
            // CityName is the account's own city set by NewAccount, so no review save supplies it.
            Assert.Equal(new object[] { id, 2, 4, true, true, "hcd", "How did we do?", "happy", "unhappy", "external", "internal", true, true, "The team", "https://fb.example", "Rate us", true, "Austin" },
                new object[] { rule.AccountID, rule.SendRule, rule.RuleRating, rule.ReviewSystemStatus, rule.IsPublic, rule.CustomUrl, rule.FeedbackTitle,
                    rule.MailTemplate1, rule.MailTemplate2, rule.ExternalOnlyEmail, rule.InternalEmail, rule.OverWriteHappy, rule.IsActiveInternalEmail,
                    rule.FeedbackSignature, rule.FeedbackURL, rule.TextMessage, rule.TextMessageActive, rule.CityName });
            var mia = new AccountDal().Contact_FeedbackRule_Get(id, doctor);
            Assert.Equal((doctor, "Mia Wong"), (mia.ContactID, mia.ContactName));
            Assert.Equal("mia happy", mia.MailTemplate1);
            Assert.Equal(2, mia.FeedBackProcess);
            var doctors = Account.Doctor_FeedbackRule_Get(id);
            // Only the contact-type-1 member is listed as a doctor; the rep member is left out.
            Assert.Equal(new[] { doctor }, doctors.Select(d => d.ContactID));
            Assert.Equal("Mia Wong", doctors[0].ContactName);
            Assert.True(doctors[0].ReviewSystemStatus);

            // The second argument picks the level: 1 with an account id reads the account's URL,
            // and 2 with a contact id reads the doctor's.
            Assert.Equal("hcd", Account.Reviews_Url_Get(id, 1).CustomUrl);
            Assert.Equal("Austin", Account.Reviews_Url_Get(id, 1).CityName);
            Assert.Equal("mia", Account.Reviews_Url_Get(doctor, 2).CustomUrl);
        }

        /// <summary>
        /// Each save replaces the earlier list for the same account, contact and site type instead
        /// of adding to it.
        /// </summary>
        [Fact]
        public void ReviewSitesAndSendDayPreferencesReplaceTheSavedOnes()
        {
            int id = NewAccount(Unique("Sites"));
            int doctor = Member(id, "Lee", "Park", contactType: 1);
            int[] sites = Enumerable.Range(0, 3).Select(i => Db.Insert("INSERT INTO ReviewSite (SiteName, SiteLink, TrackOwnReview) VALUES (@n, @l, 1)",
                ("@n", "Site " + i), ("@l", "https://site" + i + ".example"))).ToArray();
            int botox = Db.Insert("INSERT INTO Procedures (intAccountId, strProcedureName) VALUES (@a, 'Botox')", ("@a", id));

            Account.ReviewSetup2_23_Save(new ReviewSetupContainer { AccountID = id, SiteType = 1, ReviewSites = $"{sites[0]},{sites[1]}" });
            // This second save drops the first site list, leaving sites 0 and 2. The order string
            // "2,1" matches those two ids in turn, so site 2 reads back first with SlNo 1 and site
            // 0 second with SlNo 2.
            Account.ReviewSetup2_23_Save(new ReviewSetupContainer { AccountID = id, SiteType = 1, ReviewSites = $"{sites[0]},{sites[2]}", reviewSiteOrder = "2,1" });
            Account.ReviewSetup2_23_Save(new ReviewSetupContainer { AccountID = id, ContactID = doctor, SiteType = 2, ReviewSites = $"{sites[1]}" });
            var accountSites = Account.Account_Reviews_Site_Get(id, 1);
            Assert.Equal(new[] { sites[2], sites[0] }, accountSites.Select(s => s.SiteID));
            Assert.Equal(new[] { 1, 2 }, accountSites.Select(s => s.SlNo));
            Assert.Equal("https://site2.example", accountSites[0].SiteLink);
            // The doctor's type-2 site is stored under the contact, so the account's type-2 list
            // stays empty.
            Assert.Empty(Account.Account_Reviews_Site_Get(id, 2));
            Assert.Equal(new[] { sites[1] }, Account.Doctor_Reviews_Site_Get(doctor, 2).Select(s => s.SiteID));

            // The preference strings are comma lists, with "id:value" pairs where a value is
            // needed. "2:7,4:10" becomes appointment type 2 at 7 days and type 4 at 10 days, and
            // "botox-id:14" becomes one procedure at 14 days.
            Account.ReviewSetup2_6_Save(new ReviewSetupContainer { AccountID = id, DaysPref = 3, TextDaysPref = 1, procString = $"{botox}:14",
                apptTypeString = "2,4", apptDaysString = "2:7,4:10", apptMonthsString = "4:6" });
            Account.ReviewSetup2_6_Save(new ReviewSetupContainer { AccountID = id, ContactID = doctor, apptTypeString = "1", apptDaysString = "1:5" });
            var procs = Account.Account_ProcDayPref_Get(id);
            Assert.Equal(new[] { (botox, "Botox", 14) }, procs.Select(p => (p.ProcedureId, p.ProcedureName, p.DaysPref)));
            Assert.Empty(Account.Doctor_ProcDayPref_Get(id, doctor));
            Assert.Equal(new[] { 2, 4 }, Account.Account_ApptTypePref_Get(id).Select(p => p.ApptTypeId));
            Assert.Equal(new[] { (2, 7), (4, 10) }, Account.Account_ApptTypeDaysPref_Get(id).Select(p => (p.ApptTypeId, p.DaysPref)));
            Assert.Equal(new[] { (4, 6) }, Account.Account_ApptTypeMonthsPref_Get(id).Select(p => (p.ApptTypeId, p.MonthsPref)));
            Assert.Equal(new[] { 1 }, Account.Doctor_ApptTypePref_Get(doctor).Select(p => p.ApptTypeId));
            Assert.Equal(new[] { (1, 5) }, Account.Doctor_ApptTypeDaysPref_Get(doctor).Select(p => (p.ApptTypeId, p.DaysPref)));
            Assert.Empty(Account.Doctor_ApptTypeMonthsPref_Get(doctor));
            // The account-level DaysPref saved with the preference strings shows up in the
            // feedback rule.
            Assert.Equal(3, Account.Account_FeedbackRule_Get(id).DaysPref);
        }

        [Fact]
        public void AppointmentNotificationTemplateIsSavedPerAccount()
        {
            int first = NewAccount(Unique("Notify A")), second = NewAccount(Unique("Notify B"));
            Account.ApptNotificationTemplate_Update(new ApptNotificationTemplateContainer { AccountID = first, ApptNotificationTemplate = "Your visit is on {date}", Active = true });
            // The DAL save leaves Active unset, so the second account's template reads back
            // inactive while the first's stays active.
            new AccountDal().ApptNotificationTemplate_Update(new ApptNotificationTemplateContainer { AccountID = second, ApptNotificationTemplate = "B" });

            var template = Account.ApptNotificationTemplate_Get(first);
            Assert.Equal((first, "Your visit is on {date}", true), (template.AccountID, template.ApptNotificationTemplate, template.Active));
            Assert.False(Account.ApptNotificationTemplate_Get(second).Active);
        }

        [Fact]
        public void ReferenceListsAndSchedulerAndSettings()
        {
            string word = "spam" + Db.NewId();
            // An empty word is inserted beside the real one; the spam list must leave it out.
            Db.Insert("INSERT INTO SpamWord (strSpamWord) VALUES (@w), ('')", ("@w", word));
            Assert.Contains(word, Account.RetrieveSPAMFilterList());
            Assert.DoesNotContain("", Account.RetrieveSPAMFilterList());

            int id = NewAccount(Unique("Ignore"));
            Db.Insert("INSERT INTO HL7IgnoreList (intAccountId, HL7Id) VALUES (@a, 'P100')", ("@a", id));
            Assert.True(Account.IsOnHL7IgnoreList(id, "P100"));
            Assert.False(Account.IsOnHL7IgnoreList(id, "P101"));
            // The ignore list matches only on both account and HL7 id, so the right id under an
            // unknown account is not found.
            Assert.False(Account.IsOnHL7IgnoreList(Db.NewId(), "P100"));

            string state = Unique("Vermont");
            int stateId = Db.Insert("INSERT INTO State (strStateName, strStateCode) VALUES (@n, @c)", ("@n", state), ("@c", "V" + Db.NewId()));
            Assert.Equal(stateId, new AccountDal().GetStateId(state));

            // Allowing two seconds either side keeps the scheduler check from failing on small
            // timing drift between the call and the assert.
            var before = DateTime.Now.AddSeconds(-2);
            Account.LegacySchedulerUp();
            Assert.InRange(Account.LegacySchedulerLastPoll(), before, DateTime.Now.AddSeconds(2));

            new AccountDal().UpdateAccountFreeMint(id, 250);
            Assert.Equal(250, Convert.ToInt32(Db.Scalar("SELECT FreeMinutes FROM Account WHERE intAccountId = @a", ("@a", id))));

            // Ratings 4 and 5 give a count of 2 and an average of (4 + 5) / 2 = 4.5.
            Db.Insert("INSERT INTO Feedback (intAccountId, fltRating) VALUES (@a, 4), (@a, 5)", ("@a", id));
            var feedback = Account.RetrieveFeedbackCountAvg(id);
            Assert.Equal((id, 2, 4.5), (feedback.AccountId, feedback.FeedbackCount, feedback.AverageRating));
        }
    }
}
