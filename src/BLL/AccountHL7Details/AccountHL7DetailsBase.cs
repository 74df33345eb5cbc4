/*
 * Gives AccountHL7Details its config section and a CacheData helper that stores non-null data for
 * CacheDuration seconds with absolute expiry when caching is enabled.
 */
using System;
using PELVELIN.DAL;

namespace PELVELIN.BLL.AccountHL7Details
{
	public abstract class AccountHL7DetailsBase : BusinessBase
	{
		private static AccountHL7DetailsElement settings = null;

		public static AccountHL7DetailsElement Settings
		{
			get
			{
				return ConfigManager.Settings.AccountHL7Details;
			}
		}

		protected static void CacheData(string key, object data)
		{
			if (Settings.EnableCaching && data != null)
			{
				Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
			}
		}
	}
}
