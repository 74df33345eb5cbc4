/*
 * Exercises LoginLockout end to end. Failed attempts are counted per address and email pair until
 * purged, and lockouts are recorded with their account and user details. A login is matched
 * against a locked address, email or user, and lockouts are unlocked by id or by address and
 * email. The tests also cover paging the lists by account and status, and auto-unlocking old
 * lockouts. Addresses and emails come from Db.NewId values, and Lock inserts a lockout and then
 * reads it back through the account listing.
 */
using System.Linq;
using PELVELIN.BLL.LoginLockout;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class LoginLockoutTests
    {
        /// <summary>
        /// Spreads a Db.NewId value over the last three octets of a 10.x.x.x address. For 70000 the
        /// octets are 70000/65536%256 = 1, 70000/256%256 = 17 and 70000%256 = 112, giving
        /// 10.1.17.112.
        /// </summary>
        static string NewIp()
        {
            int id = Db.NewId();
            return $"10.{id / 65536 % 256}.{id / 256 % 256}.{id % 256}";
        }

        static string NewEmail() => $"l{Db.NewId()}@example.com";

        /// <summary>
        /// Asserts the insert succeeded, then takes page 0 of the account's Locked lockouts at one
        /// per page. The paging test shows the newest comes first, so this is the lockout just
        /// written even when the account holds others.
        /// </summary>
        static LoginLockoutDetailsContainer Lock(string ip, string email, int userId, int accountId)
        {
            Assert.True(LoginLockout.LoginLockoutInsert(new LoginLockoutInsertContainer { IpAddress = ip, EmailAddress = email, UserId = userId, AccountId = accountId }));
            return LoginLockout.RetrieveByAccountId(accountId, (int)LoginLockoutStatus.Locked, 0, 1).Single();
        }

        [Fact]
        public void FailedAttemptsAreCountedPerAddressAndEmailUntilPurged()
        {
            string ip = NewIp(), email = NewEmail();
            LoginLockout.LoginAttemptInsert(ip, email);
            LoginLockout.LoginAttemptInsert(ip, email);
            LoginLockout.LoginAttemptInsert(ip, email);
            // This attempt uses the same address with another email and is left out of the three
            // counted below, so attempts are tallied per address and email pair.
            LoginLockout.LoginAttemptInsert(ip, NewEmail());

            LoginAttemptsContainer attempts = LoginLockout.CheckLoginAttemptsInformation(ip, email);
            Assert.Equal(new object[] { 3, ip, email }, new object[] { attempts.FailedLogins, attempts.IpAddress, attempts.EmailAddress });
            Assert.True(attempts.Id > 0);

            // Purging removes the pair's record, so the check returns Id 0, and the next failure
            // starts the count again at 1.
            LoginLockout.LoginAttemptsPurged(ip, email);
            Assert.Equal(0, LoginLockout.CheckLoginAttemptsInformation(ip, email).Id);
            LoginLockout.LoginAttemptInsert(ip, email);
            Assert.Equal(1, LoginLockout.CheckLoginAttemptsInformation(ip, email).FailedLogins);
        }

        [Fact]
        public void ALockoutIsRecordedWithTheAccountAndUser()
        {
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES ('Lockout Clinic')");
            string email = NewEmail();
            int userId = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName, strEmail) VALUES (@a, 'Ida', 'Fox', @e)", ("@a", accountId), ("@e", email));
            string ip = NewIp();

            LoginLockoutDetailsContainer locked = Lock(ip, email, userId, accountId);
            LoginLockoutDetailsContainer byId = LoginLockout.RetrieveById((int)locked.Id);

            // AccountName is the practice name, UserName is the member's email and UpdatedBy is
            // the member's first and last name. Status comes back as text, and TotalCount is 1 for
            // this single row.
            Assert.Equal(new object[] { ip, email, userId, accountId, "Lockout Clinic", email, "Ida Fox", "Locked", 1 },
                new object[] { byId.IpAddress, byId.EmailAddress, byId.UserId, byId.AccountId, byId.AccountName, byId.UserName, byId.UpdatedBy, byId.Status, byId.TotalCount });
            // An unknown id gives a container with Id 0, not null.
            Assert.Equal(0, LoginLockout.RetrieveById(Db.NewId()).Id);
        }

        [Fact]
        public void ALockMatchesTheAddressTheEmailOrTheUserUntilUnlocked()
        {
            int accountId = Db.NewId(), userId = Db.NewId();
            string ip = NewIp(), email = NewEmail();
            LoginLockoutDetailsContainer locked = Lock(ip, email, userId, accountId);

            // Any one key is enough: the address alone with zeros for user and account, the email
            // under its account, or the user id under its account.
            Assert.True(LoginLockout.CheckLoginInformationForLockout(ip, NewEmail(), 0, 0));
            Assert.True(LoginLockout.CheckLoginInformationForLockout(NewIp(), email, 0, accountId));
            Assert.True(LoginLockout.CheckLoginInformationForLockout(NewIp(), NewEmail(), userId, accountId));
            // The account alone does not lock out another user of that account.
            Assert.False(LoginLockout.CheckLoginInformationForLockout(NewIp(), NewEmail(), Db.NewId(), accountId));

            // When StatusUpdatedByAdmin is set, this admin row supplies the name read back as
            // StatusUpdatedBy.
            int adminId = Db.Insert("INSERT INTO AdminMember (strUserFirstName, strUserLastName) VALUES ('Joy', 'Gale')");
            LoginLockout.LoginLockoutUpdateStatus(new LoginLockoutStatusUpdateContainer
            {
                Id = locked.Id, NewStatus = (int)LoginLockoutStatus.Unlocked, StatusUpdatedByUserId = adminId, StatusUpdatedByAdmin = true
            });

            // Once unlocked, nothing matches any more, not even all three keys together.
            Assert.False(LoginLockout.CheckLoginInformationForLockout(ip, email, userId, accountId));
            LoginLockoutDetailsContainer unlocked = LoginLockout.RetrieveById((int)locked.Id);
            Assert.Equal(new object[] { "Unlocked", "Joy Gale" }, new object[] { unlocked.Status, unlocked.StatusUpdatedBy });
            Assert.NotEqual(default, unlocked.StatusUpdated);
        }

        [Fact]
        public void WithoutAnIdTheStatusChangeTakesTheAddressAndEmail()
        {
            int accountId = Db.NewId();
            string ip = NewIp(), email = NewEmail();
            Lock(ip, email, 0, accountId);
            Lock(ip, email, 0, accountId);
            Lock(ip, NewEmail(), 0, accountId);

            // With no Id, the change applies to every lockout matching both address and email. The
            // two for this pair are unlocked, and the one with another email stays locked.
            LoginLockout.LoginLockoutUpdateStatus(new LoginLockoutStatusUpdateContainer { IpAddress = ip, EmailAddress = email, NewStatus = (int)LoginLockoutStatus.Unlocked });

            Assert.Equal(2, LoginLockout.RetrieveByAccountId(accountId, (int)LoginLockoutStatus.Unlocked, 0, 10).Count);
            Assert.Single(LoginLockout.RetrieveByAccountId(accountId, (int)LoginLockoutStatus.Locked, 0, 10));
        }

        [Fact]
        public void LockoutsAreListedByAccountAndStatusAPageAtATime()
        {
            int accountId = Db.NewId();
            var ids = Enumerable.Range(0, 3).Select(_ => Lock(NewIp(), NewEmail(), 0, accountId).Id).ToList();
            LoginLockout.LoginLockoutUpdateStatus(new LoginLockoutStatusUpdateContainer { Id = ids[0], NewStatus = (int)LoginLockoutStatus.Unlocked });

            var page0 = LoginLockout.RetrieveByAccountId(accountId, (int)LoginLockoutStatus.Locked, 0, 1);
            var page1 = LoginLockout.RetrieveByAccountId(accountId, (int)LoginLockoutStatus.Locked, 1, 1);
            // Pages are zero-based and run newest first: page 0 of size 1 holds the third lockout,
            // page 1 the second, and page 2 is empty.
            Assert.Equal(new[] { ids[2], ids[1] }, page0.Concat(page1).Select(l => l.Id));
            // TotalCount counts all matching rows, 2, not the page size.
            Assert.All(page0.Concat(page1), l => Assert.Equal(2, l.TotalCount));
            Assert.Empty(LoginLockout.RetrieveByAccountId(accountId, (int)LoginLockoutStatus.Locked, 2, 1));
            Assert.Empty(LoginLockout.RetrieveByAccountId(Db.NewId(), (int)LoginLockoutStatus.Locked, 0, 10));

            // RetrieveByStatusId is not tied to an account and returns only rows of the given
            // status.
            var unlocked = LoginLockout.RetrieveByStatusId((int)LoginLockoutStatus.Unlocked, 0, 1000);
            Assert.Contains(unlocked, l => l.Id == ids[0]);
            Assert.All(unlocked, l => Assert.Equal("Unlocked", l.Status));
            Assert.DoesNotContain(unlocked, l => l.Id == ids[1]);
        }

        [Fact]
        public void AutoUnlockReleasesTheLockoutsOlderThanThePeriod()
        {
            int accountId = Db.NewId();
            string ip = NewIp();
            // A lockout of two hours ago; no call of this library writes the time.
            int old = Db.Insert("INSERT INTO LoginLockout (IpAddress, EmailAddressUsed, AccountId, TimeStamp) VALUES (@i, @e, @a, NOW() - INTERVAL 2 HOUR)",
                ("@i", ip), ("@e", NewEmail()), ("@a", accountId));
            int fresh = (int)Lock(NewIp(), NewEmail(), 0, accountId).Id;

            // Lockouts older than the period of 60 become AutomatedUnlock. The fresh lockout stays
            // Locked, and the released address no longer locks.
            LoginLockout.LoginLockoutAutoUnlock(60);

            Assert.Equal((int)LoginLockoutStatus.AutomatedUnlock, LoginLockout.RetrieveById(old).StatusId);
            Assert.Equal((int)LoginLockoutStatus.Locked, LoginLockout.RetrieveById(fresh).StatusId);
            Assert.False(LoginLockout.CheckLoginInformationForLockout(ip, NewEmail(), 0, 0));
        }
    }
}
