using PELVELIN.DAL;


namespace PELVELIN.BLL.CallRail
{
    /// <summary>
    /// Stored as the CallRail integration status number for an account.
    /// </summary>
    public enum CallRailActivationStatus
    {
        OFF = 0, 
        ON = 1
    }

    /// <summary>
    /// Data-access contract for per-account CallRail settings: webhook id, sync on or off and the
    /// default lead source.
    /// </summary>
    public interface ICallRailDal
    {
        /// <summary>
        /// Create account CallRail details
        /// </summary>
        /// <returns></returns>
        bool CreateCallRailIntegrationDetails(int accountId, string webhookUrlId);

        /// <summary>
        /// Update account CallRail sync status
        /// </summary>
        /// <param name="activateCallRail"></param>
        /// <param name="accountId"></param>
        /// <returns></returns>
        bool UpdateCallRailStatus(bool activateCallRail, int accountId);

        /// <summary>
        /// Update account CallRail webhook Url Id from CallRail
        /// </summary>
        /// <returns></returns>
        bool UpdateCallRailWebhookUrlId(int accountId, string webhookUrlId);

        /// <summary>
        /// Update account CallRail Default Lead Source
        /// </summary>
        /// <returns></returns>
        bool UpdateCallRailDefaultLeadSource(int accountId, int leadSourceId, int referrerId);

        /// <summary>
        /// Retrieve CallRail by accountId
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        CallRail RetrieveByAccountId(int accountId);
    }
}
