using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LoginLockout
{
    /// <summary>
    /// Instance adapter for ILoginLockoutDal; each member forwards to the static LoginLockout
    /// method of the same name.
    /// </summary>
    public class LoginLockoutDal : ILoginLockoutDal
    {


        /// <summary>
        /// Tests if the login qualifies to be locked out completely, should be blocked from logins 
        /// </summary>
        /// <returns>True if is under lockout, login should be blocked, or false if the attempt is OK and may login</returns>
        public bool CheckLoginInformationForLockout(string ipAddress, string emailAddress, int userId, int accountId)
        {            
            // True blocks the login. The IP, email, user and account are all passed on, so the
            // provider can match a lockout on any of them.
            return LoginLockout.CheckLoginInformationForLockout(ipAddress, emailAddress, userId,accountId);
        }

        /// <summary>
        /// Records a lockout; the provider's bool result is returned.
        /// </summary>
        public bool LoginLockoutInsert(LoginLockoutInsertContainer container)
        {            
            return LoginLockout.LoginLockoutInsert(container);
        }

        /// <summary>
        /// Removes the lock due to lockout if time has past
        /// </summary>
        /// <param name="minutes">Lockout duration in minutes</param>
        public void LoginLockoutAutoUnlock(int minutes)
        {
            // Lifts locks older than the given number of minutes, for example 30 releases locks
            // set more than half an hour ago.
            LoginLockout.LoginLockoutAutoUnlock(minutes);
        }

        public void LoginLockoutUpdateStatus(LoginLockoutStatusUpdateContainer container)
        {
            // Changes the status of an existing lockout, as described by the container.
            LoginLockout.LoginLockoutUpdateStatus(container);

        }

        /// <summary>
        /// Returns one lockout record by its id.
        /// </summary>
        public LoginLockoutDetailsContainer RetrieveById(int id)
        {            
            return LoginLockout.RetrieveById(id);
        }

        /// <summary>
        /// Lockouts for an account filtered by status, one page at a time.
        /// </summary>
        public List<LoginLockoutDetailsContainer> RetrieveByAccountId(int accountId, int statusId, int pageIndex, int pageSize)
        {                       
            // Paging values go to the provider as they are.
            return LoginLockout.RetrieveByAccountId(accountId, statusId, pageIndex, pageSize);
        }

        /// <summary>
        /// Lockouts across all accounts with the given status, paged.
        /// </summary>
        public List<LoginLockoutDetailsContainer> RetrieveByStatusId(int statusId, int pageIndex, int pageSize)
        {            
            return LoginLockout.RetrieveByStatusId(statusId, pageIndex, pageSize);
        }


        /// <summary>
        /// Removes all recorded login attempts before the lockout has kicked in
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="emailAddress"></param>
        public void LoginAttemptsPurged(string ipAddress, string emailAddress)
        {            
            // Clears the attempt history for this IP and email, so later checks start counting
            // again.
            LoginLockout.LoginAttemptsPurged(ipAddress, emailAddress);
        }

        /// <summary>
        /// Tracks a login attempt with details. It can track if the username exists or not
        /// </summary>
        public void LoginAttemptInsert(string ipAddress, string emailAddress)
        {            
            // Records one attempt, keyed by IP and email.
            LoginLockout.LoginAttemptInsert(ipAddress, emailAddress);
        }


        /// <summary>
        /// Retrieves the recorded login attempts information, used to check if the user has made too many login attempts
        /// </summary>
        /// <returns>The login attempts information</returns>
        public LoginAttemptsContainer CheckLoginAttemptsInformation(string ipAddress, string emailAddress)
        {
            // Retrieve the login information container
           return LoginLockout.CheckLoginAttemptsInformation(ipAddress, emailAddress); 
        }

    }
}
