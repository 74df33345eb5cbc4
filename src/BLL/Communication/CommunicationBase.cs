/*
 * Base class that supplies the Communication configuration section and a helper that stores
 * non-null results in the inherited cache with a fixed expiry.
 */
using System;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Communication
{
	public abstract class CommunicationBase : BusinessBase
	{
		private static CommunicationElement settings;
		public static CommunicationElement Settings { get { return ConfigManager.Settings.Communication; } }

		protected static void CacheData(string key, object data)
		{
			if (Settings.EnableCaching && (data != null))
			{
				// An entry expires CacheDuration seconds after insertion, so 300 gives five
				// minutes, and TimeSpan.Zero means reads do not extend its life.
				Cache.Insert(key, data, null, (DateTime.Now.AddSeconds(Settings.CacheDuration)), TimeSpan.Zero);
			}
		}
	}
}
