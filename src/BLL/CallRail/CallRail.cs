/*
 * Business-layer entry point for an account's CallRail integration. Static methods forward creates
 * and updates to SiteProvider.CallRail and return its success flag, while reads turn the
 * provider's CallRailContainer records into CallRail objects. GetCallRailFromContainer is the
 * single mapping step for both one record and a list, and CallRailDal exposes the same operations
 * through ICallRailDal.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.CallRail
{
	/// <summary>
	/// The business-logic class for performing actions related to calls and websites related to CallRail
	/// </summary>
	public class CallRail : CallRailBase
	{
		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public CallRail()
		{
		}

		#endregion

		#region Methods

        public static bool CreateCallRailIntegrationDetails(int accountId, string webhookUrlId)
        {
            return SiteProvider.CallRail.CreateCallRailIntegrationDetails(accountId, webhookUrlId);
        }

        /// <summary>
        /// Note the argument order: the activation flag comes before accountId here, unlike the
        /// other methods.
        /// </summary>
        public static bool UpdateCallRailStatus(bool activateCallRail, int accountId)
        {
            return SiteProvider.CallRail.UpdateCallRailStatus(activateCallRail, accountId);
        }

        public static bool UpdateCallRailWebhookUrlId(int accountId, string webhookUrlId)
        {
            return SiteProvider.CallRail.UpdateCallRailWebhookUrlId(accountId, webhookUrlId);
        }

        public static bool UpdateCallRailDefaultLeadSource(int accountId, int leadSourceId, int referrerId)
        {
            return SiteProvider.CallRail.UpdateCallRailDefaultLeadSource(accountId, leadSourceId,
                referrerId);
        }

        /// <summary>
        /// Returns null when the provider yields no container for the account, because the mapper
        /// passes null through.
        /// </summary>
        public static CallRail RetrieveByAccountId(int accountId)
	    {
            return GetCallRailFromContainer(SiteProvider.CallRail.RetrieveByAccountId(accountId));
	    }

		/// <summary>
		/// Gets the collection of classes that represent the specified recordset.
		/// </summary>
		/// <param name="recordSet">The recordset to pull information from to populate the collection of business-logic classes.</param>
		public static List<CallRail> GetCallRailCollectionFromContainerCollection(List<CallRailContainer> recordSet)
		{
			var container = new List<CallRail>();
			// A null recordSet throws at the foreach. A null entry is not skipped but becomes a
			// null element in the result, so the output keeps the input's length and order.
			foreach (CallRailContainer c in recordSet)
			{
				container.Add(GetCallRailFromContainer(c));
			}
			return container;
		}


        public static CallRail GetCallRailFromContainer(CallRailContainer container)
        {
            if (container == null)
            {
                return null;
            }

            // Copies each CallRail property from the container field by field; a property added to
            // CallRailBase stays at its default here until it is mapped.
            return new CallRail
            {
                Id = container.Id,
                AccountName = container.AccountName,
                AccountId = container.AccountId,
                StatusId = container.StatusId,
                CallRailWebHookUrlID = container.CallRailWebHookUrlID,
                DefaultLeadSourceId = container.DefaultLeadSourceId,
                DefaultReferrerName = container.DefaultReferrerName,
                DefaultReferrerId = container.DefaultReferrerId,
                DefaultLeadSourceName = container.DefaultLeadSourceName,
                LastDeactivatedTimeStamp = container.LastDeactivatedTimeStamp,
                LastActivatedTimeStamp = container.LastActivatedTimeStamp,

            };
        }

        #endregion
    }
}
