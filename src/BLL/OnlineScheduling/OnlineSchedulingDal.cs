/*
 * Instance implementation of IOnlineSchedulingDal that forwards every call to the static
 * OnlineScheduling class. That class in turn forwards to the site data provider, so a caller typed
 * to the interface reaches the data layer through two pass-through layers.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.OnlineScheduling
{
	public class OnlineSchedulingDal : IOnlineSchedulingDal
	{
		public int OnlineFormTemplateCreateUpdate(OnlineFormTemplateContainer container)
		{
			return PELVELIN.BLL.OnlineScheduling.OnlineScheduling.OnlineFormTemplateCreateUpdate(container);
		}

		public OnlineFormTemplateContainer OnlineFormTemplateById(long id)
		{
			return PELVELIN.BLL.OnlineScheduling.OnlineScheduling.OnlineFormTemplateById(id);
		}

		public List<OnlineFormTemplateContainer> OnlineFormTemplatesByAccountId(int accountId)
		{
			return PELVELIN.BLL.OnlineScheduling.OnlineScheduling.OnlineFormTemplatesByAccountId(accountId);
		}

		public bool OnlineFormTemplateUpdateStatus(long id, int newStatus)
		{
			return PELVELIN.BLL.OnlineScheduling.OnlineScheduling.OnlineFormTemplateUpdateStatus(id, newStatus);
		}

		/// <summary>
		/// Inside this namespace the short name OnlineScheduling resolves to the class, so these
		/// calls reach the same methods as the fully qualified ones above.
		/// </summary>
		public int OnlineFormDesignCreateUpdate(OnlineFormDesignContainer container)
		{
			return OnlineScheduling.OnlineFormDesignCreateUpdate(container);
		}

		public OnlineFormDesignContainer OnlineDesignById(long id)
		{
			return OnlineScheduling.OnlineDesignById(id);
		}

		public List<OnlineFormDesignContainer> OnlineDesignByAccountId(int accountId)
		{
			return OnlineScheduling.OnlineDesignByAccountId(accountId);
		}

		public bool OnlineFormDesignUpdateStatus(long id, int newStatus)
		{
			return OnlineScheduling.OnlineFormDesignUpdateStatus(id, newStatus);
		}

	}
}
