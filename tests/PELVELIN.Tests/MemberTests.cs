/*
 * Exercises the Member business class against a live database, one scenario per test. Each test
 * creates its own account through Db.Insert, adds members through Member calls or direct SQL, then
 * reads them back and asserts ids, field values and row order. Email addresses and name tags come
 * from Db.NewId, so lookups that span every account find only the rows this test wrote. An id
 * freshly taken from Db.NewId stands for one with no row, which lets each test check that misses
 * return an object whose id is 0 rather than null or an exception.
 */
using System;
using System.Linq;
using PELVELIN.BLL.Member;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    /// <summary>
    /// Every test builds its own account and members, so no test depends on rows written by another
    /// or on the order the tests run in.
    /// </summary>
    public class MemberTests
    {
        /// <summary>
        /// Only the practice name is set, and later assertions read it back as the member's
        /// AccountName. The new account id returned here scopes every account-level query in the
        /// test.
        /// </summary>
        static int NewAccount(string name) => Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", name));

        /// <summary>
        /// Each call gives a distinct address, so email-keyed calls such as MemberLogin and
        /// RetrieveByEmailAddress match only the member this test created.
        /// </summary>
        static string NewEmail() => $"m{Db.NewId()}@example.com";

        /// <summary>
        /// The display name is built as first + space + last. A null email gets a fresh address,
        /// but an empty string passes through unchanged because ?? replaces only null. Password,
        /// salt and roles default to the literal values the login tests later compare against.
        /// </summary>
        static Member Add(int accountId, MemberTypes type, string first, string last, string email = null, string password = "hash")
        {
            return Member.InsertMember(accountId, (int)type, first, last, first + " " + last, email ?? NewEmail(), password, "salt", "User");
        }

        [Fact]
        public void MembersRepsAndContactsAreStoredAndRetrievedByAccountAndId()
        {
            int accountId = NewAccount("Hillside Clinic");
            Member doctor = Add(accountId, MemberTypes.Doctor, "Ana", "Ruiz");
            // AccountRepAddUpdate returns a MemberContainer. The Phone2 given here is read back as
            // CellPhone on that container.
            MemberContainer rep = Member.AccountRepAddUpdate(new AccountMemberContainer
            {
                AccountId = accountId, FirstName = "Ben", LastName = "Stone", EmailAddress = NewEmail(), Password = "pw",
                MemberTypeId = (int)MemberTypes.Rep, TimeZoneId = 5, Phone2 = "555-0102"
            });
            // This InsertMember overload takes a container and returns only the new id, not a
            // Member.
            int contactId = Member.InsertMember(new AccountMemberContainer
            {
                AccountId = accountId, MemberTypeId = (int)MemberTypes.Management, Title = "Manager", FirstName = "Cal",
                LastName = "Troy", Address = "1 Main St", City = "Springfield", StateId = 12, PostalCode = "12345",
                Phone1 = "555-0103", EmailAddress = NewEmail(), TimeZoneId = 3
            });

            // Type is the enum member name as a string, and AccountName is the practice name of
            // the owning account.
            Assert.Equal(new[] { "Doctor", "Hillside Clinic" }, new[] { doctor.Type, doctor.AccountName });
            Assert.Equal("Ben", rep.FirstName);
            Assert.Equal("555-0102", rep.CellPhone);
            var members = Member.RetrieveByAccountId(accountId);
            // Members come back in the order they were added: doctor, rep, then contact, whichever
            // call created each one.
            Assert.Equal(new[] { doctor.MemberId, rep.MemberId, contactId }, members.Select(m => m.MemberId));
            Assert.Equal(new[] { "Doctor", "Rep", "Management" }, members.Select(m => m.Type));
            Assert.Equal("Manager", Member.RetrieveByMemberId(contactId).Title);
            AccountMember contact = Member.RetrieveAccountMember(contactId, accountId);
            Assert.Equal(new object[] { "1 Main St", "Springfield", 12, "12345", "555-0103", 3, "Hillside Clinic" },
                new object[] { contact.Address, contact.City, contact.StateId, contact.PostalCode, contact.Phone1, contact.TimeZoneId, contact.AccountName });
            // A missing id yields a Member whose MemberId is 0, not null.
            Assert.Equal(0, Member.RetrieveByMemberId(Db.NewId()).MemberId);
        }

        [Fact]
        public void UpdatesRewriteTheMemberTheyName()
        {
            int accountId = NewAccount("Update Clinic");
            Member member = Add(accountId, MemberTypes.Rep, "Dana", "Lee");
            var other = Add(accountId, MemberTypes.Rep, "Eli", "Moss");
            string email = NewEmail();

            Assert.True(Member.AccountMemberUpdateDetails(member.MemberId, (int)MemberTypes.Doctor, 0, "Dana", "Leeds", email,
                "555-1", "555-2", "2 Oak St", "Dayton", 7, "45402", "MD", 4, "Dr. Leeds"));
            // An id with no member gives false even though every other argument is accepted.
            Assert.False(Member.AccountMemberUpdateDetails(Db.NewId(), 1, 0, "X", "Y", email, "", "", "", "", 0, "", "", 0, ""));
            AccountMember updated = Member.RetrieveAccountMember(member.MemberId, accountId);
            // RetrieveAccountMember is read after the update to show that the new member type id
            // and each detail field were stored.
            Assert.Equal(new object[] { "Leeds", email, "555-2", "Dayton", 7, "MD", "Dr. Leeds", (int)MemberTypes.Doctor },
                new object[] { updated.LastName, updated.EmailAddress, updated.Phone2, updated.City, updated.StateId, updated.Title, updated.SignatureBody, updated.MemberTypeId });

            // The email is passed back unchanged, so only the last name and phone differ from what
            // Add wrote.
            Assert.True(Member.AccountRepUpdate(new AccountMemberContainer
            {
                MemberId = other.MemberId, AccountId = accountId, MemberTypeId = (int)MemberTypes.Rep, FirstName = "Eli",
                LastName = "Mosley", EmailAddress = other.EmailAddress, Phone1 = "555-9"
            }));
            // A container holding only an unknown member id and the account id makes the update
            // report false.
            Assert.False(Member.AccountRepUpdate(new AccountMemberContainer { MemberId = Db.NewId(), AccountId = accountId }));
            Assert.Equal("Mosley", Member.RetrieveByMemberId(other.MemberId).LastName);

            string newEmail = NewEmail();
            Assert.True(Member.ChangeEmailAddress(other.MemberId, newEmail));
            Assert.True(Member.UpdateTCPAAgreement(other.MemberId, true));
            Member reread = Member.RetrieveByMemberId(other.MemberId);
            Assert.Equal(newEmail, reread.EmailAddress);
            Assert.True(reread.TCPAAgreement);
            // The agreement flag was set only on the other rep, so this member still reads false.
            // The flag is stored per member and starts false.
            Assert.False(Member.RetrieveByMemberId(member.MemberId).TCPAAgreement);
        }

        [Fact]
        public void RepStatusDecidesWhetherTheRepIsListed()
        {
            int accountId = NewAccount("Status Clinic");
            // MemberId is left at 0, so AccountRepAddUpdate inserts. The returned id is copied
            // back into the container so the next call with the same container updates that row.
            var rep = new AccountMemberContainer { AccountId = accountId, FirstName = "Fay", LastName = "Ng", EmailAddress = NewEmail(), MemberTypeId = 2 };
            rep.MemberId = Member.AccountRepAddUpdate(rep).MemberId;
            int active = Add(accountId, MemberTypes.Rep, "Gus", "Ng").MemberId;

            rep.StatusId = 1;
            Assert.Equal(rep.MemberId, Member.AccountRepAddUpdate(rep).MemberId);

            Assert.Equal(new[] { active }, Member.RetrieveByAccountId(accountId).Select(m => m.MemberId));
            Assert.True(Member.RetrieveByMemberId(rep.MemberId).IsDeleted);
            // RetrieveAllMembersInDatabase and RetrieveActiveMembers span every account, so they
            // are filtered to this account before their order is compared.
            var all = Member.RetrieveAllMembersInDatabase().Where(m => m.AccountId == accountId).Select(m => m.MemberId);
            Assert.Equal(new[] { rep.MemberId, active }, all);
            var activeMembers = Member.RetrieveActiveMembers().Where(m => m.AccountId == accountId).Select(m => m.MemberId);
            Assert.Equal(new[] { active }, activeMembers);
            // A nonzero MemberId with no row makes AccountRepAddUpdate return a container with
            // MemberId 0 instead of inserting a new member.
            Assert.Equal(0, Member.AccountRepAddUpdate(new AccountMemberContainer { MemberId = Db.NewId(), AccountId = accountId }).MemberId);
        }

        [Fact]
        public void MembersAreFoundByLastNameFullNameAndSearchTerm()
        {
            int accountId = NewAccount("Names Clinic");
            string tag = "Zq" + Db.NewId();
            int doctor = Add(accountId, MemberTypes.Doctor, "Hal", tag).MemberId;
            int rep = Add(accountId, MemberTypes.Rep, "Ivy", tag).MemberId;
            int third = Add(accountId, MemberTypes.Rep, "Jo", tag + "x").MemberId;
            // The same name in another account is excluded by the account-scoped lookups. It is
            // still counted by RetrieveAccountMembers, which gives a total of 4 rather than 3.
            Add(NewAccount("Elsewhere"), MemberTypes.Doctor, "Hal", tag);

            // A type of -1 returns both members with the tag as last name. Passing the Rep type
            // keeps only the rep.
            Assert.Equal(new[] { doctor, rep }, Member.RetrieveByAccountIdAndLastName(accountId, tag, -1).Select(m => m.MemberId));
            Assert.Equal(new[] { rep }, Member.RetrieveByAccountIdAndLastName(accountId, tag, (int)MemberTypes.Rep).Select(m => m.MemberId));
            var doctors = Member.RetrieveDoctorByAccountIdAndLastName(accountId, tag);
            // FormalName is "Dr. " followed by the first and last names.
            Assert.Equal(new[] { "Dr. Hal " + tag }, doctors.Select(m => m.FormalName));
            Assert.Equal(new[] { rep }, Member.RetrieveByAccountIdAndFullName(accountId, "Ivy", tag).Select(m => m.MemberId));
            // Full-name lookup needs the exact last name, so the tag plus "x" finds no one, even
            // though a member with that last name exists under another first name.
            Assert.Empty(Member.RetrieveByAccountIdAndFullName(accountId, "Ivy", tag + "x"));

            // Page index starts at 0 with two rows per page. Page 1 holds the rep and the third
            // member, so page 0 holds the two doctors. Every row carries TotalCount 4, the whole
            // match count, not the page size.
            var page0 = Member.RetrieveAccountMembers(tag, 0, 2);
            var page1 = Member.RetrieveAccountMembers(tag, 1, 2);
            Assert.Equal(2, page0.Count);
            Assert.Equal(new[] { rep, third }, page1.Select(m => m.MemberId));
            Assert.All(page0.Concat(page1), m => Assert.Equal(4, m.TotalCount));
            Assert.Empty(Member.RetrieveAccountMembers("no-such-" + tag, 0, 10));
        }

        [Fact]
        public void DefaultDoctorHL7RepAndSenderAreTheAccountsFirstActiveOnes()
        {
            int accountId = NewAccount("Defaults Clinic");
            // An empty email is passed on as-is, not replaced by a generated one, because Add
            // swaps in a fresh address only for null.
            Add(accountId, MemberTypes.Management, "Kim", "Ode", email: "");
            int sender = Add(accountId, MemberTypes.Rep, "Lou", "Pax").MemberId;
            int doctor = Add(accountId, MemberTypes.Doctor, "Max", "Quo").MemberId;
            Add(accountId, MemberTypes.Doctor, "Ned", "Rue");

            // The default doctor is the first doctor added, not the later one.
            Assert.Equal(doctor, Member.RetrieveDefaultDoctor(accountId).MemberId);
            // Neither default pick is the Management member added first. Both the HL7 default and
            // the default sender are the rep.
            Assert.Equal(sender, Member.RetrieveDefaultHL7Member(accountId).MemberId);
            Assert.Equal(sender, Member.RetrieveDefaultFromMember(accountId).MemberId);
            int empty = NewAccount("Empty Clinic");
            // An account with no members yields objects with MemberId 0 from all three default
            // lookups.
            Assert.Equal(0, Member.RetrieveDefaultDoctor(empty).MemberId);
            Assert.Equal(0, Member.RetrieveDefaultHL7Member(empty).MemberId);
            Assert.Equal(0, Member.RetrieveDefaultFromMember(empty).MemberId);
            Assert.True(Member.ClearCache());
        }

        [Fact]
        public void MembersWhoAskedForAPreferenceByEmailOrText()
        {
            int accountId = NewAccount("Prefs Clinic");
            int byEmail = Add(accountId, MemberTypes.Rep, "Oda", "Sun").MemberId;
            int byText = Add(accountId, MemberTypes.Rep, "Pia", "Tam").MemberId;
            int pref = (int)MemberPreferences.NewLeadNotfication;
            // Preference rows are written directly. The first member asks only by email; the
            // second asks by both email and SMS.
            Db.Insert("INSERT INTO MemberPreference (intContactID, intPreferenceId, boolEmail, boolSms) VALUES (@m, @p, 1, 0)", ("@m", byEmail), ("@p", pref));
            Db.Insert("INSERT INTO MemberPreference (intContactID, intPreferenceId, boolEmail, boolSms) VALUES (@m, @p, 1, 1)", ("@m", byText), ("@p", pref));

            // With true, the lookup returns members whose email flag is set, which is both of
            // them. With false, it returns those with the SMS flag, which is only the second.
            Assert.Equal(new[] { byEmail, byText }, Member.RetrieveByAccountIdAndPreferenceId(accountId, pref, true).Select(m => m.MemberId));
            Assert.Equal(new[] { byText }, Member.RetrieveByAccountIdAndPreferenceId(accountId, pref, false).Select(m => m.MemberId));
            // No member holds a row for this other preference id, so the result is empty.
            Assert.Empty(Member.RetrieveByAccountIdAndPreferenceId(accountId, (int)MemberPreferences.WebAPIErrors, true));
        }

        [Fact]
        public void LoginChecksTheStoredPasswordAndRecordsTheAttempts()
        {
            int accountId = NewAccount("Login Clinic");
            string email = NewEmail();
            Member member = Add(accountId, MemberTypes.Rep, "Quin", "Vale", email, "h1");

            // MemberLogin compares the given string with the stored password value as-is, so a
            // wrong value returns MemberId 0 and raises LoginAttempts to 1.
            Assert.Equal(0, Member.MemberLogin(email, "wrong").MemberId);
            MemberLogin login = Member.RetrieveByEmailAddress(email);
            Assert.Equal(new object[] { member.MemberId, "h1", "salt", "User", 1 },
                new object[] { login.MemberId, login.Password, login.Salt, login.Roles, login.LoginAttempts });
            // A successful login returns the member, resets LoginAttempts to 0 and sets LastLogin
            // past DateTime.MinValue.
            Assert.Equal(member.MemberId, Member.MemberLogin(email, "h1").MemberId);
            Assert.Equal(0, Member.RetrieveByEmailAddress(email).LoginAttempts);
            Assert.NotEqual(DateTime.MinValue, Member.RetrieveByEmailAddress(email).LastLogin);

            // ChangePassword needs the current stored value. A mismatch returns false and leaves
            // the password unchanged.
            Assert.False(Member.ChangePassword(email, "wrong", "h2"));
            Assert.True(Member.ChangePassword(email, "h1", "h2"));
            Assert.Equal(0, Member.MemberLogin(email, "h1").MemberId);
            // UpdateAuthentication replaces both password and salt, but only when the account id
            // owns the member. Any other account id returns false.
            Assert.True(Member.UpdateAuthentication(accountId, member.MemberId, "h3", "salt3"));
            Assert.False(Member.UpdateAuthentication(Db.NewId(), member.MemberId, "h4", "salt4"));
            Assert.Equal("salt3", Member.RetrieveByEmailAddress(email).Salt);
            Assert.Equal(member.MemberId, Member.MemberLogin(email, "h3").MemberId);
            // An email with no member gives a MemberLogin with MemberId 0.
            Assert.Equal(0, Member.RetrieveByEmailAddress(NewEmail()).MemberId);
        }

        [Fact]
        public void PartnerLoginAndPasswordChange()
        {
            // The partner row supplies the PartnerName and PartnerLogo that PartnerLogin joins
            // into its result.
            int partnerId = Db.Insert("INSERT INTO Partner (strPartnerName, chrPartnerLogo) VALUES (@n, @l)", ("@n", "Acme Partners"), ("@l", "acme.png"));
            string email = NewEmail();
            // Partner logins are made outside this library: the row is written directly.
            int userId = Db.Insert("INSERT INTO Member (intPartnerID, intContactType, strFirstName, strLastName, strEmail, strHashedPassword) VALUES (@p, 5, 'Rae', 'West', @e, 'p1')",
                ("@p", partnerId), ("@e", email));

            PartnerMember partner = Member.PartnerLogin(email, "p1");
            // PartnerLogin returns the member row's id as UserId, together with the partner's name
            // and logo from the Partner table.
            Assert.Equal(new object[] { userId, partnerId, "Rae", "Acme Partners", "acme.png", (int)MemberTypes.Partner_User },
                new object[] { partner.UserId, partner.PartnerId, partner.FirstName, partner.PartnerName, partner.PartnerLogo, partner.MemberType });
            // A wrong password gives a PartnerMember with UserId 0.
            Assert.Equal(0, Member.PartnerLogin(email, "nope").UserId);

            // PartnerUpdatePassword checks the old value before replacing it, and afterwards only
            // the new value logs in.
            Assert.False(Member.PartnerUpdatePassword(userId, "nope", "p2"));
            Assert.True(Member.PartnerUpdatePassword(userId, "p1", "p2"));
            Assert.Equal(0, Member.PartnerLogin(email, "p1").UserId);
            Assert.Equal(userId, Member.PartnerLogin(email, "p2").UserId);
            // This rep shares the partner's email and password but has no partner id, and
            // PartnerUpdatePassword refuses it.
            int rep = Add(NewAccount("Not a partner"), MemberTypes.Rep, "Sam", "Yu", email, "p2").MemberId;
            Assert.False(Member.PartnerUpdatePassword(rep, "p2", "p3"));
        }

        [Fact]
        public void AdminsAreKeptApartFromAccountMembers()
        {
            string email = NewEmail();
            // An admin is inserted with account id 0. This InsertMember overload takes one more
            // string argument than Add passes.
            Member admin = Member.InsertMember(0, (int)MemberTypes.Internal_Admin, "Tia", "Xu", "Tia Xu", email, "a1", "salt", "Signature", "User");

            Assert.Equal("Internal_Admin", admin.Type);
            // RetrieveByEmailAddress does not return admins, so the same address gives MemberId 0
            // there and finds the admin only through RetrieveAdminByEmailAddress.
            Assert.Equal(0, Member.RetrieveByEmailAddress(email).MemberId);
            Assert.Equal(new object[] { admin.MemberId, "a1", "User" },
                new object[] { Member.RetrieveAdminByEmailAddress(email).MemberId, Member.RetrieveAdminByEmailAddress(email).Password, Member.RetrieveAdminByEmailAddress(email).Roles });
            Assert.Equal(admin.MemberId, Member.RetrieveMercuryAdminByEmailAddress(email).MemberId);
            Assert.Equal("Xu", Member.RetrieveAdminByMemberId(admin.MemberId).LastName);
            Assert.Equal(0, Member.RetrieveAdminByMemberId(Db.NewId()).MemberId);

            AdminMember stored = Member.AdminMemberRetrieveById(admin.MemberId);
            // The admin is loaded, changed and saved through AdminMemberAddUpdate, which returns
            // the existing id when it updates.
            stored.StatusId = 1;
            stored.City = "Reno";
            Assert.Equal(admin.MemberId, Member.AdminMemberAddUpdate(stored));
            Assert.Equal("Reno", Member.AdminMemberRetrieveById(admin.MemberId).City);
            // After StatusId 1 is saved, RetrieveMercuryAdminByEmailAddress no longer finds the
            // admin, while RetrieveAdminByEmailAddress still returns it flagged IsDeleted.
            Assert.Equal(0, Member.RetrieveMercuryAdminByEmailAddress(email).MemberId);
            Assert.True(Member.RetrieveAdminByEmailAddress(email).IsDeleted);
        }

        [Fact]
        public void AdminMembersAddUpdateListAndChangePassword()
        {
            string email = NewEmail();
            // With no AdminId set, AdminMemberAddUpdate inserts and returns the new id. The second
            // admin is created already at StatusId 1.
            int first = Member.AdminMemberAddUpdate(new AdminMemberContainer { FirstName = "Uma", LastName = "Yale", EmailAddress = email, Password = "x", PasswordSalt = "s", Roles = "Mercury", Postal = "89501" });
            int second = Member.AdminMemberAddUpdate(new AdminMemberContainer { FirstName = "Vic", LastName = "Zane", EmailAddress = NewEmail(), StatusId = 1 });

            AdminMember admin = Member.AdminMemberRetrieveById(first);
            // FullName is built as first + space + last name.
            Assert.Equal(new[] { "Uma", "Yale", email, "89501", "Mercury", "Uma Yale" },
                new[] { admin.FirstName, admin.LastName, admin.EmailAddress, admin.Postal, admin.Roles, admin.FullName });
            // The active list includes the first admin and leaves out the one created with
            // StatusId 1.
            var active = Member.AdminMemberRetrieveActive().Select(a => a.AdminId).ToList();
            Assert.Contains(first, active);
            Assert.DoesNotContain(second, active);

            // AdminMemberUpdatePassword takes no old password. Its second and third arguments
            // become Password and PasswordSalt, and an unknown id returns false.
            Assert.True(Member.AdminMemberUpdatePassword(first, "y", "t"));
            Assert.False(Member.AdminMemberUpdatePassword(Db.NewId(), "y", "t"));
            Assert.Equal(new[] { "y", "t" }, new[] { Member.AdminMemberRetrieveById(first).Password, Member.AdminMemberRetrieveById(first).PasswordSalt });
            Assert.Equal(0, Member.AdminMemberRetrieveById(Db.NewId()).AdminId);
        }

        /// <summary>
        /// Builds a job that expires two days from today at midnight, so Expiration compares
        /// exactly after a round trip. TypeId is left to the caller.
        /// </summary>
        static CreateUserPasswordResetJobContainer Job(int accountId, int memberId, int initiatorId, string token) => new CreateUserPasswordResetJobContainer
        {
            AccountId = accountId, MemberId = memberId, InitiatorId = initiatorId, EncryptedAuthentication = token,
            Expiration = DateTime.Today.AddDays(2), IPAddress = "10.0.0.1", Roles = "User"
        };

        [Fact]
        public void ResetPasswordJobsArePendingUntilTheirStatusChanges()
        {
            int accountId = NewAccount("Reset Clinic");
            Member member = Add(accountId, MemberTypes.Rep, "Wes", "Ash");
            Member initiator = Add(accountId, MemberTypes.Management, "Xia", "Bay");
            var job = Job(accountId, member.MemberId, initiator.MemberId, "tok-1");
            job.TypeId = (int)CreateUserPasswordResetJobTypes.ResetPassword;
            // The same container is saved twice with a different token, and each CreateJob call
            // inserts its own job and returns a new id.
            int first = Member.ResetPasswordRequest_CreateJob(job);
            job.EncryptedAuthentication = "tok-2";
            int second = Member.ResetPasswordRequest_CreateJob(job);

            var stored = Member.ResetPasswordRequest_RetrieveById(first);
            // The stored job joins in the account name, the member's first name and the
            // initiator's last name.
            Assert.Equal(new object[] { "tok-1", "Reset Clinic", "Wes", "Bay", "10.0.0.1", DateTime.Today.AddDays(2), (int)CreateUserPasswordResetJobTypes.ResetPassword },
                new object[] { stored.EncryptedAuthentication, stored.AccountName, stored.MemberFirstName, stored.InitiatorLastName, stored.IPAddress, stored.Expiration, stored.TypeId });
            // With two jobs for the member, RetrieveByMemberId returns the later one.
            Assert.Equal(second, Member.ResetPasswordRequest_RetrieveByMemberId(member.MemberId).Id);
            // Pending jobs are listed in creation order. The list spans all accounts, so it is
            // filtered to this one.
            Assert.Equal(new[] { first, second }, Member.ResetPasswordRequests_RetrievePending().Where(j => j.AccountId == accountId).Select(j => j.Id));

            // Marking a job Processed takes it off the pending list. An unknown id returns false.
            Assert.True(Member.UpdatePasswordRequest_UpdateStatus(first, (int)CreateUserPasswordResetJobStatuses.Processed));
            Assert.False(Member.UpdatePasswordRequest_UpdateStatus(Db.NewId(), 1));
            Assert.Equal(new[] { second }, Member.ResetPasswordRequests_RetrievePending().Where(j => j.AccountId == accountId).Select(j => j.Id));
            Assert.Equal((int)CreateUserPasswordResetJobStatuses.Processed, Member.ResetPasswordRequest_RetrieveById(first).StatusId);
            Assert.Equal(0, Member.ResetPasswordRequest_RetrieveById(Db.NewId()).Id);
            // Reset jobs are kept apart from invite jobs, so this account has none in the invite
            // pending list.
            Assert.DoesNotContain(Member.InviteUserRequests_RetrievePending(), j => j.AccountId == accountId);
        }

        [Fact]
        public void InviteUserJobsArePendingUntilTheirStatusChanges()
        {
            int accountId = NewAccount("Invite Clinic");
            Member member = Add(accountId, MemberTypes.Rep, "Yul", "Cox");
            Member initiator = Add(accountId, MemberTypes.Management, "Zed", "Dow");
            var job = Job(accountId, member.MemberId, initiator.MemberId, "inv-1");
            job.TypeId = (int)CreateUserPasswordResetJobTypes.CreateUser;
            int first = Member.InviteUserRequest_CreateJob(job);
            // The second invite swaps member and initiator and leaves TypeId at its default.
            int second = Member.InviteUserRequest_CreateJob(Job(accountId, initiator.MemberId, member.MemberId, "inv-2"));

            var stored = Member.InviteUserRequest_RetrieveById(first);
            Assert.Equal(new object[] { "inv-1", "Yul", "Dow", (int)CreateUserPasswordResetJobTypes.CreateUser },
                new object[] { stored.EncryptedAuthentication, stored.MemberFirstName, stored.InitiatorLastName, stored.TypeId });
            // Looking up by the initiator's id finds the second invite, because in that job the
            // initiator is the member.
            Assert.Equal(second, Member.InviteUserRequest_RetrieveByMemberId(initiator.MemberId).Id);
            // Marking the second invite Sent removes it from the pending list, leaving only the
            // first.
            Assert.True(Member.UpdateInviteUserRequest_UpdateStatus(second, (int)CreateUserPasswordResetJobStatuses.Sent));
            Assert.False(Member.UpdateInviteUserRequest_UpdateStatus(Db.NewId(), 1));
            Assert.Equal(new[] { first }, Member.InviteUserRequests_RetrievePending().Where(j => j.AccountId == accountId).Select(j => j.Id));
            Assert.Equal(0, Member.InviteUserRequest_RetrieveByMemberId(Db.NewId()).Id);
            // Reset-password lookup does not see invite jobs, so a member with only an invite gets
            // Id 0.
            Assert.Equal(0, Member.ResetPasswordRequest_RetrieveByMemberId(member.MemberId).Id);
        }

        [Fact]
        public void DoctorMappingsAreAddedUpdatedListedAndRemoved()
        {
            int accountId = NewAccount("Mapping Clinic");
            int ana = Add(accountId, MemberTypes.Doctor, "Ana", "Bell").MemberId;
            int bo = Add(accountId, MemberTypes.Doctor, "Bo", "Cruz").MemberId;
            // SaveDoctorMapping returns the new mapping's id. DoctorMappingsAdd is called only for
            // its effect.
            int first = Member.SaveDoctorMapping(new DoctorMappingContainer { AccountId = accountId, DoctorId = ana, MappingString = "ABELL" });
            Member.DoctorMappingsAdd(new DoctorMappingContainer { AccountId = accountId, DoctorId = ana, MappingString = "A.BELL" });
            Member.DoctorMappingsAdd(new DoctorMappingContainer { AccountId = accountId, DoctorId = bo, MappingString = "BCRUZ" });

            var all = Member.DoctorMappingsRetrieveAll(accountId);
            // Mappings come back in insertion order, each with the doctor's name joined as first +
            // space + last.
            Assert.Equal(new[] { "ABELL", "A.BELL", "BCRUZ" }, all.Select(m => m.MappingString));
            Assert.Equal(new[] { "Ana Bell", "Ana Bell", "Bo Cruz" }, all.Select(m => m.DoctorName));
            Assert.Equal(first, all[0].Id);

            // Passing an existing Id makes DoctorMappingsAdd rewrite that mapping in place, not
            // add a fourth.
            Member.DoctorMappingsAdd(new DoctorMappingContainer { Id = first, AccountId = accountId, DoctorId = ana, MappingString = "ANA.BELL" });
            // Removal takes the container returned by the listing, here the doctor's second
            // mapping.
            Member.DoctorMappingsRemove(all[1]);
            Assert.Equal(new[] { "ANA.BELL" }, Member.DoctorMappingsRetrieveByDoctor(accountId, ana).Select(m => m.MappingString));
            // Removing by doctor id clears every mapping of that doctor, leaving one mapping in
            // the account.
            Member.DoctorMappingsRemoveByDoctorId(accountId, bo);
            Assert.Empty(Member.DoctorMappingsRetrieveByDoctor(accountId, bo));
            Assert.Single(Member.DoctorMappingsRetrieveAll(accountId));
        }

        [Fact]
        public void AnOutgoingDoctorMappingIsOnePerDoctor()
        {
            int accountId = NewAccount("Outgoing Clinic");
            int ana = Add(accountId, MemberTypes.Doctor, "Ana", "Dale").MemberId;
            int bo = Add(accountId, MemberTypes.Doctor, "Bo", "Eng").MemberId;

            int id = Member.OutgoingDoctorMappingPersist(new DoctorMappingContainer { AccountId = accountId, DoctorId = ana, MappingString = "AD1" });
            // A second persist for the same doctor returns the first id and overwrites its mapping
            // string, so there is one outgoing mapping per doctor.
            Assert.Equal(id, Member.OutgoingDoctorMappingPersist(new DoctorMappingContainer { AccountId = accountId, DoctorId = ana, MappingString = "AD2" }));
            int other = Member.OutgoingDoctorMappingPersist(new DoctorMappingContainer { AccountId = accountId, DoctorId = bo, MappingString = "BE1" });

            DoctorMappingContainer mapping = Member.OutgoingDoctorMappingRetrieveByDoctor(accountId, ana);
            // Outgoing mappings also carry the doctor's last name separately.
            Assert.Equal(new object[] { id, "AD2", "Ana Dale", "Dale" }, new object[] { mapping.Id, mapping.MappingString, mapping.DoctorName, mapping.DoctorLastName });
            Assert.Equal(new[] { id, other }, Member.OutgoingDoctorMappingRetrieveByAccountId(accountId).Select(m => m.Id));
            // Outgoing mappings are stored apart from the ones DoctorMappingsRetrieveAll lists, so
            // that list has nothing for this account.
            Assert.DoesNotContain(Member.DoctorMappingsRetrieveAll(accountId), m => m.AccountId == accountId);

            // After removal, the doctor's lookup gives Id 0 and only the other doctor's mapping
            // remains.
            Member.OutgoingDoctorMappingsRemove(mapping);
            Assert.Equal(0, Member.OutgoingDoctorMappingRetrieveByDoctor(accountId, ana).Id);
            Assert.Equal(new[] { other }, Member.OutgoingDoctorMappingRetrieveByAccountId(accountId).Select(m => m.Id));
        }

        [Fact]
        public void EmailsAreObfuscatedForDeletionAndActivationAndRestored()
        {
            string deleted = Member.ObfuscateEmailForDeletion("ana@example.com");
            Assert.Matches(@"^ana@[0-9a-f-]{8}\*example\.com$", deleted);
            Assert.Equal(deleted, Member.ObfuscateEmailForDeletion(deleted));
            Assert.Equal("ana@example.com", Member.UnObfuscateEmailForDeletion(deleted));
            // Starting from the deletion form, activation gives the plain domain back and puts '*'
            // and eight such characters before '@' instead.
            Assert.Matches(@"^ana\*[0-9a-f-]{8}@example\.com$", Member.ObfuscateEmailForActivation(deleted));
            Assert.Equal("not-an-email", Member.ObfuscateEmailForDeletion("not-an-email"));
            Assert.Equal("ana@example.com", Member.UnObfuscateEmailForDeletion("ana@example.com"));
        }
    }
}
