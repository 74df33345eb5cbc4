/*
 * Implements ICallRailDal as instance methods that forward each call unchanged to the static
 * CallRail methods. Interface consumers get the same results, including a null CallRail from
 * RetrieveByAccountId when no record exists.
 */
using PELVELIN.DAL;

namespace PELVELIN.BLL.CallRail
{
    public class CallRailDal : ICallRailDal
    {
        public bool CreateCallRailIntegrationDetails(int accountId, string webhookUrlId)
        {
            return CallRail.CreateCallRailIntegrationDetails(accountId, webhookUrlId);
        }

        /// <summary>
        /// Keeps CallRail's parameter order, with the activation flag first and accountId second.
        /// </summary>
        public bool UpdateCallRailStatus(bool activateCallRail, int accountId)
        {
            return CallRail.UpdateCallRailStatus(activateCallRail, accountId);
        }

        public bool UpdateCallRailWebhookUrlId(int accountId, string webhookUrlId)
        {
            return CallRail.UpdateCallRailWebhookUrlId(accountId, webhookUrlId);
        }

        public bool UpdateCallRailDefaultLeadSource(int accountId, int leadSourceId, int referrerId)
        {
            return CallRail.UpdateCallRailDefaultLeadSource(accountId, leadSourceId, referrerId);
        }

        public CallRail RetrieveByAccountId(int accountId)
        {
            return CallRail.RetrieveByAccountId(accountId);
        }
    }
}
