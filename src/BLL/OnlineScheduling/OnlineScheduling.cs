/*
 * Static business-layer entry points for online scheduling form templates and form designs. Each
 * method passes its arguments unchanged to the matching method on
 * PELVELIN.DAL.SiteProvider.OnlineScheduling and returns that result, adding no checks, caching or
 * mapping. OnlineSchedulingDal wraps these statics for callers that need an IOnlineSchedulingDal
 * instance.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.OnlineScheduling
{
	public class OnlineScheduling : OnlineSchedulingBase
	{
		#region Public Methods
		/// <summary>
		/// The returned int comes straight from the data provider, and its meaning is set there.
		/// </summary>
		public static int OnlineFormTemplateCreateUpdate(OnlineFormTemplateContainer container)
		{
			return PELVELIN.DAL.SiteProvider.OnlineScheduling.OnlineFormTemplateCreateUpdate(container);
		}

		public static OnlineFormTemplateContainer OnlineFormTemplateById(long id)
		{
			return PELVELIN.DAL.SiteProvider.OnlineScheduling.OnlineFormTemplateById(id);
		}

		public static List<OnlineFormTemplateContainer> OnlineFormTemplatesByAccountId(int accountId)
		{
			return PELVELIN.DAL.SiteProvider.OnlineScheduling.OnlineFormTemplatesByAccountId(accountId);
		}

		/// <summary>
		/// Status updates take the new status as a raw int and return the provider's bool result
		/// unchanged.
		/// </summary>
		public static bool OnlineFormTemplateUpdateStatus(long id, int newStatus)
		{
			return PELVELIN.DAL.SiteProvider.OnlineScheduling.OnlineFormTemplateUpdateStatus(id, newStatus);
		}

		public static int OnlineFormDesignCreateUpdate(OnlineFormDesignContainer container)
		{
			return PELVELIN.DAL.SiteProvider.OnlineScheduling.OnlineFormDesignCreateUpdate(container);
		}

		public static OnlineFormDesignContainer OnlineDesignById(long id)
		{
			return PELVELIN.DAL.SiteProvider.OnlineScheduling.OnlineDesignById(id);
		}

		public static List<OnlineFormDesignContainer> OnlineDesignByAccountId(int accountId)
		{
			return PELVELIN.DAL.SiteProvider.OnlineScheduling.OnlineDesignByAccountId(accountId);
		}

		public static bool OnlineFormDesignUpdateStatus(long id, int newStatus)
		{
			return PELVELIN.DAL.SiteProvider.OnlineScheduling.OnlineFormDesignUpdateStatus(id, newStatus);
		}
		#endregion
	}
}
