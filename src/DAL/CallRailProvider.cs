using System;
using System.Data;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Contains Abstract methods for Call Rail Data Adapters
    /// </summary>
    public abstract class CallRailProvider : DataAdapter
    {
        /// <summary>
        /// Lazily created single instance shared through Instance.
        /// </summary>
        private static CallRailProvider instance;

        #region abstract methods

        /// <summary>
        /// Stores the webhook id when integration is first set up for an account. Later changes to
        /// it go through UpdateCallRailWebhookUrlId.
        /// </summary>
        public abstract bool CreateCallRailIntegrationDetails(int accountId, string webhookUrlId);

        /// <summary>
        /// Switches activation on or off according to activateCallRail.
        /// </summary>
        public abstract bool UpdateCallRailStatus(bool activateCallRail, int accountId);

        public abstract bool UpdateCallRailWebhookUrlId(int accountId, string webhookUrlId);

        /// <summary>
        /// Sets the lead source and referrer that the account uses by default.
        /// </summary>
        public abstract bool UpdateCallRailDefaultLeadSource(int accountId, int leadSourceId, int referrerId);

        public abstract CallRailContainer RetrieveByAccountId(int accountId);

        #endregion

        #region serialize methods

        /// <summary>
        /// Serializes a Call Rail Container from a IDataReader
        /// </summary>
        /// <param name="reader">A IDataReader containing data information</param>
        /// <returns> A Call Rail Container</returns>
        protected virtual CallRailContainer GetCallRailContainerFromDataReader(IDataReader reader)
        {
            // The column names differ from the property names: "WebHookUrlID" fills
            // CallRailWebHookUrlID and "ActivationStatus" fills StatusId. The row must already be
            // current on the reader.
            CallRailContainer container = new CallRailContainer
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                AccountName = GetString(reader, "AccountName"),
                CallRailWebHookUrlID = GetString(reader, "WebHookUrlID"),
                StatusId = GetInteger(reader, "ActivationStatus"),
                DefaultReferrerId = GetInteger(reader, "DefaultReferrerId"),
                DefaultReferrerName = GetString(reader, "DefaultReferrerName"),
                DefaultLeadSourceId = GetInteger(reader, "DefaultLeadSourceId"),
                DefaultLeadSourceName = GetString(reader, "DefaultLeadSourceName"),
                LastActivatedTimeStamp = GetDateTime(reader, "LastActivatedTimeStamp"),
                LastDeactivatedTimeStamp = GetDateTime(reader, "LastDeactivatedTimeStamp")
            };
            return container;
        }

        #endregion

        #region Override Properties

        /// <summary>
        /// Instance of Call Rail provider
        /// </summary>
        public static CallRailProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    // Resolved from the CallRail ProviderType setting on first access. An
                    // unresolvable type name makes the call throw. The null check is not locked
                    // against concurrent callers.
                    instance = ((CallRailProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.CallRail.ProviderType)));
                }
                return instance;
            }
        }

        /// <summary>
        /// Constructor for Call Rail provider
        /// </summary>
        public CallRailProvider() : base()
        {
            // Settings are read from the CallRail section at construction time.
            ConnectionString = ConfigManager.Settings.CallRail.ConnectionString;
            EnableCaching = ConfigManager.Settings.CallRail.EnableCaching;
            CacheDuration = ConfigManager.Settings.CallRail.CacheDuration;
        }

        #endregion
    }

    /// <summary>
    /// Container to hold Call Rail information
    /// </summary>
    public class CallRailContainer
    {
        #region Variables

        private int id;
        private int accountId;
        private string accountName;
        private int statusId;
        private string callRailWebHookUrlID;
        private int defaultLeadSourceId;
        private string defaultLeadSourceName;
        private int defaultReferrerId;
        private string defaultReferrerName;
        /// <summary>
        /// These hold whatever DateTime the reader mapping produces for the timestamp columns.
        /// </summary>
        private DateTime lastActivatedTimeStamp;
        private DateTime lastDeactivatedTimeStamp;

        #endregion

        #region Properties


        /// <summary>
        /// Call rail ID
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Account ID of clinic or doctor
        /// </summary>
        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        /// <summary>
        /// Account name of clinic or doctor
        /// </summary>
        public string AccountName 
        {
            get { return accountName; }
            set { accountName = value; }
        }

        /// <summary>
        /// Current activation status of Call Rail
        /// </summary>
        public int StatusId
        {
            get { return statusId; }
            set { statusId = value; }
        }

        /// <summary>
        /// Call Rail specific webhook key/id
        /// </summary>
        public string CallRailWebHookUrlID
        {
            get { return callRailWebHookUrlID; }
            set { callRailWebHookUrlID = value; }
        }

        /// <summary>
        /// Default Lead Source ID associated with the account
        /// </summary>
        public int DefaultLeadSourceId
        {
            get { return defaultLeadSourceId; }
            set { defaultLeadSourceId = value; }
        }

        /// <summary>
        /// Default Lead Source Name associated with the account
        /// </summary>
        public string DefaultLeadSourceName
        {
            get { return defaultLeadSourceName; }
            set { defaultLeadSourceName = value; }
        }

        /// <summary>
        /// Default Referrer ID associated with the account
        /// </summary>
        public int DefaultReferrerId
        {
            get { return defaultReferrerId; }
            set { defaultReferrerId = value; }
        }

        /// <summary>
        /// Default Referrer Name associated with the account
        /// </summary>
        public string DefaultReferrerName
        {
            get { return defaultReferrerName; }
            set { defaultReferrerName = value; }
        }

        /// <summary>
        /// Timestamp of the last time the call rail number(s) were activated
        /// </summary>
        public DateTime LastActivatedTimeStamp
        {
            get { return lastActivatedTimeStamp; }
            set { lastActivatedTimeStamp = value; }
        }

        /// <summary>
        /// Timestamp of the last time the call rail number(s) were de-activated
        /// </summary>
        public DateTime LastDeactivatedTimeStamp 
        {
            get { return lastDeactivatedTimeStamp; }
            set { lastDeactivatedTimeStamp = value; }
        }
        #endregion
    }
}
