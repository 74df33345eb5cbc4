/*
 * Shared base for online scheduling types. It holds account display fields and exposes
 * configuration that is read from ConfigManager on every access. CacheData uses that configuration
 * to decide whether to cache and for how long.
 */
using System;

namespace PELVELIN.BLL.OnlineScheduling
{
	public class OnlineSchedulingBase : BusinessBase
	{
		#region properties
		private static PELVELIN.DAL.OnlineSchedulingElement settings;
		#endregion

		#region object
		public long Id { get; set; }

		public Int32 AccountId { get; set; }

		public string AccountName { get; set; }

		public string AccountMessage { get; set; }

		public string PrimaryColor { get; set; }

		public string TimeZoneAbbr { get; set; }

		public string UserProfilePic { get; set; }

		public string TransactionKey { get; set; }

		#endregion

		#region public methods
		public static DAL.OnlineSchedulingElement Settings
		{
			get { return PELVELIN.DAL.ConfigManager.Settings.OnlineScheduling; }
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Stores nothing when caching is off or data is null. Otherwise the entry expires
		/// CacheDuration seconds after insertion; for example, 300 gives five minutes.
		/// </summary>
		protected static void CacheData(string key, object data)
		{
			if ((Settings.EnableCaching && data != null))
			{
				Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
			}
		}
		#endregion
	}
}
