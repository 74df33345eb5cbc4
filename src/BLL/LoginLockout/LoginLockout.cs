using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LoginLockout
{
    /// <summary>
    /// Static entry points for lockouts and login attempts; it does not derive from
    /// LoginLockoutBase, so it has no settings or cache helper of its own.
    /// </summary>
    public class LoginLockout
    {


        /// <summary>
        /// Holds no state; every working member is static.
        /// </summary>
        public LoginLockout()
        {
        }

        /// <summary>
        /// Sets nothing and stores none of its arguments; it behaves exactly like the default
        /// constructor.
        /// </summary>
        public LoginLockout(Int32 accountId, Double averageRating, Int32 feedbackCount)
            : this()
        {
        }

        #region CONTROLLING METHODS


        /// <summary>
        /// Tests if the login qualifies to be locked out completely, should be blocked from logins 
        /// </summary>
        /// <returns>True if is under lockout, login should be blocked, or false if the attempt is OK and may login</returns>
        public static bool CheckLoginInformationForLockout(string ipAddress, string emailAddress, int userId, int accountId)
        {
            /**
             * Login information exists
             * To check if the user is currently locked out or not
             * */
            return SiteProvider.LoginLockout.CheckLoginInformationForLockout(ipAddress, emailAddress, userId, accountId);
        }

        /// <summary>
        /// The provider decides whether the insert succeeded.
        /// </summary>
        public static bool LoginLockoutInsert(LoginLockoutInsertContainer container)
        {
            return SiteProvider.LoginLockout.LoginLockoutInsert(container);
        }

        /// <summary>
        /// Removes the lock due to lockout if time has past
        /// </summary>
        /// <param name="minutes">Lockout duration in minutes</param>
        public static void LoginLockoutAutoUnlock(int minutes)
        {
            // The duration is in minutes and goes to the provider unchanged.
            SiteProvider.LoginLockout.LoginLockoutAutoUnlock(minutes);
        }

        /// <summary>
        /// Applies the status carried by the container.
        /// </summary>
        public static void LoginLockoutUpdateStatus(LoginLockoutStatusUpdateContainer container)
        {
            // Returns nothing, so a failed update is not reported to the caller here.
            SiteProvider.LoginLockout.LoginLockoutUpdateStatus(container);
            
        }

        /// <summary>
        /// One lockout record by id.
        /// </summary>
        public static LoginLockoutDetailsContainer RetrieveById(int id)
        {            
            // The lookup is by id alone, with no account filter.
            return SiteProvider.LoginLockout.RetrieveById(id);
        }

        /// <summary>
        /// Paged lockouts for one account with the given status.
        /// </summary>
        public static List<LoginLockoutDetailsContainer> RetrieveByAccountId(int accountId, int statusId, int pageIndex, int pageSize)
        {                       
            // The provider applies the page index and page size.
            return SiteProvider.LoginLockout.RetrieveByAccountId(accountId, statusId, pageIndex, pageSize);
        }

        /// <summary>
        /// Paged lockouts with the given status, across accounts.
        /// </summary>
        public static List<LoginLockoutDetailsContainer> RetrieveByStatusId(int statusId, int pageIndex, int pageSize)
        {            
            // No account filter is applied at this layer.
            return SiteProvider.LoginLockout.RetrieveByStatusId(statusId, pageIndex, pageSize);
        }


        /// <summary>
        /// Removes all recorded login attempts before the lockout has kicked in
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="emailAddress"></param>
        public static void LoginAttemptsPurged(string ipAddress, string emailAddress)
        {            
            // Removes recorded attempts for this IP and email pair.
            SiteProvider.LoginLockout.LoginAttemptsPurged(ipAddress, emailAddress);
        }

        /// <summary>
        /// Tracks a login attempt with details. It can track if the username exists or not
        /// </summary>
        public static void LoginAttemptInsert(string ipAddress, string emailAddress)
        {            
            // Stores one attempt for this IP and email pair.
            SiteProvider.LoginLockout.LoginAttemptInsert(ipAddress, emailAddress);
        }


        /// <summary>
        /// Retrieves the recorded login attempts information, used to check if the user has made too many login attempts
        /// </summary>
        /// <returns>The login attempts information</returns>
        public static LoginAttemptsContainer CheckLoginAttemptsInformation(string ipAddress, string emailAddress)
        {
            // Retrieve the login information container
            return SiteProvider.LoginLockout.CheckLoginAttemptsInformation(ipAddress, emailAddress);
        }
        #endregion
    }
}
