using PELVELIN.DAL;
using System;

namespace PELVELIN.BLL.CallRail
{
    /// <summary>
    ///The business-logic class for performing actions related to calls and websites related to CallRail
    /// </summary>
    public abstract class CallRailBase : BusinessBase
	{
        #region Fields

		/// <summary>
		/// Plain backing fields filled by GetCallRailFromContainer. No property validates or
		/// converts its value.
		/// </summary>
		private int id;
		private int accountId;
		private string accountName;
		private int statusId;
		private string callRailWebHookUrlID;
		private int defaultLeadSourceId;
		private string defaultLeadSourceName;
		private string defaultReferrerName;
		private int defaultReferrerId;
		/// <summary>
		/// The timestamps cannot be null. A record that was never activated or deactivated holds
		/// whatever value the container supplies.
		/// </summary>
		private DateTime lastActivatedTimeStamp;
		private	DateTime lastDeactivatedTimeStamp;
        private static CallRailElement settings;

		#endregion

		#region Properties

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		public int AccountId
		{
			get { return accountId; }
			set { accountId = value; }
		}

		public string AccountName
		{
			get { return accountName; }
			set { accountName = value; }
		}

		public int StatusId
		{
			get { return statusId; }
			set { statusId = value; }
		}

		public string CallRailWebHookUrlID
		{
			get { return callRailWebHookUrlID;}
			set { callRailWebHookUrlID = value; }
		}

		public int DefaultLeadSourceId
		{
			get { return defaultLeadSourceId;}
			set { defaultLeadSourceId = value; }
		}

		public string DefaultLeadSourceName
		{
			get { return defaultLeadSourceName; }
			set { defaultLeadSourceName = value; }
		}

		public string DefaultReferrerName
		{
			get { return defaultReferrerName; }
			set { defaultReferrerName = value; }
		}

		public int DefaultReferrerId
		{
			get { return defaultReferrerId; }
			set { defaultReferrerId = value; }
		}

		public DateTime LastActivatedTimeStamp
		{
			get { return lastActivatedTimeStamp; }
			set { lastActivatedTimeStamp = value; }
		}

		public DateTime LastDeactivatedTimeStamp
		{
			get { return lastDeactivatedTimeStamp; }
			set { lastDeactivatedTimeStamp = value; }
		}

		/// <summary>
		/// Gets the configuration settings as defined in the PELVELIN.config file.
		/// </summary>
		public static CallRailElement Settings
		{
			// Read from configuration on every access rather than kept in a field, so
			// configuration changes show up on the next read.
			get { return ConfigManager.Settings.CallRail; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds the specified object to the cache, using a set timeout.
		/// </summary>
		/// <param name="key">The identification of the object in the cache.</param>
		/// <param name="data">The object to cache.</param>
		protected static void CacheData(string key, object data)
		{
			// Null data and disabled caching both skip the insert. Expiry is absolute,
			// CacheDuration seconds from now, with no sliding renewal on reads.
			if (Settings.EnableCaching && data != null)
			{
				// Add the specified data to the cache for the configured period of time.
				Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
			}
		}

		#endregion
	}
}
