/*
 * Sets out storage calls for login lockouts and failed login attempts. Lockouts are checked,
 * inserted, given a new status directly or by the minutes-based auto unlock, and paged by account
 * or by status. Attempts are recorded, purged and checked using an IP address and email pair.
 */
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.LoginLockout
{
    /// <summary>
    /// Locked is 0, so a default-valued LoginLockoutStatus reads as Locked.
    /// </summary>
    public enum LoginLockoutStatus
    {
        Locked = 0,
        Unlocked = 1,
        AutomatedUnlock = 2,
    }

    public interface ILoginLockoutDal
    {
        bool CheckLoginInformationForLockout(string ipAddress, string emailAddress, int userId, int accountId);
        bool LoginLockoutInsert(LoginLockoutInsertContainer container);
        void LoginLockoutAutoUnlock(int minutes);
        void LoginLockoutUpdateStatus(LoginLockoutStatusUpdateContainer container);
        LoginLockoutDetailsContainer RetrieveById(int id);
        List<LoginLockoutDetailsContainer> RetrieveByAccountId(int accountId, int statusId, int pageIndex, int pageSize);
        List<LoginLockoutDetailsContainer> RetrieveByStatusId(int statusId, int pageIndex, int pageSize);

        void LoginAttemptsPurged(string ipAddress, string emailAddress);
        void LoginAttemptInsert(string ipAddress, string emailAddress);
        LoginAttemptsContainer CheckLoginAttemptsInformation(string ipAddress, string emailAddress);
    }
}
