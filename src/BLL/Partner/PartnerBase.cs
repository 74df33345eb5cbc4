/*
 * Abstract base for partner business objects. It keeps id, name, status and creation date in
 * backing fields and exposes partner configuration that is read from ConfigManager on every
 * access.
 */
using System;
using System.Web;

namespace PELVELIN.BLL.Partner
{
	public abstract class PartnerBase : BusinessBase
	{
		private int partnerId;
		private string partnerName;
		private int status;
		private System.DateTime createDate;
		private static PELVELIN.DAL.PartnerElement settings = null;

		public int PartnerId
		{
			get { return partnerId; }
			set { partnerId = value; }
		}
		public string PartnerName
		{
			get { return partnerName; }
			set { partnerName = value; }
		}
		public int Status
		{
			get { return status; }
			set { status = value; }
		}
		public System.DateTime CreateDate
		{
			get { return createDate; }
			set { createDate = value; }
		}

		public static PELVELIN.DAL.PartnerElement Settings
		{
			get { return PELVELIN.DAL.ConfigManager.Settings.Partner; }
		}
		#region protected methods
		/// <summary>
		/// Caches only when partner caching is enabled and data is non-null, with an absolute
		/// expiry CacheDuration seconds from now.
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
