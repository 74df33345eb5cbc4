/*
 * Wraps the partner data provider with a read-through cache. Each read builds a cache key that
 * begins with "Partner" from its arguments. It returns the cached object when caching is enabled
 * and the key is present, and otherwise queries SiteProvider.Partner. Writes go straight to the
 * provider and then call PurgeCacheItems with "Partner", the same string every key here starts
 * with. Provider containers become Partner objects through the two helper methods at the end. Only
 * the dated communication-detail read and the account lead-summary reads store their results with
 * CacheData; the other reads only consult the cache.
 */
using System.Collections.Generic;
using PELVELIN.DAL;
using System;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Partner
{
	///<summary>
	///This class is used to Insert/Update/Delete and read PELVELIN/Partner Object
	///</summary>
	public class Partner : PartnerBase
	{
		#region constructors
		public Partner()
		{ }

		/// <summary>
		/// Sets the four PartnerBase properties directly; GetPartnerFromContainer uses this to copy
		/// a provider row.
		/// </summary>
		public Partner(int partnerId, string partnerName, int status, System.DateTime createDate)
		{
			this.PartnerId = partnerId;
			this.PartnerName = partnerName;
			this.Status = status;
			this.CreateDate = createDate;
		}
		#endregion


		#region Public Methods
		/// <summary>
		/// Inserts/Updates the partner.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <returns></returns>
		public static int PartnerAddOrUpdate(PartnerContainer container)
		{
			// Only a positive return code purges the partner cache; zero or a negative code leaves
			// cached reads as they are.
			int ReturnCode = PELVELIN.DAL.SiteProvider.Partner.PartnerAddOrUpdate(container);
			if (ReturnCode > 0)
				PurgeCacheItems("Partner");
			return ReturnCode;
		}

		/// <summary>
		/// Adds the or remove lead source.
		/// </summary>
		/// <param name="leadSourceId">The lead source id.</param>
		/// <param name="partnerId">The partner id.</param>
		/// <param name="accountId">The account id.</param>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		/// <param name="isDefault">if set to <c>true</c> [is default].</param>
		/// <param name="addToPartner">if set to <c>true</c> [add to partner].</param>
		/// <returns></returns>
		public static bool AddOrRemoveLeadSource(int leadSourceId, int partnerId, int accountId, DateTime start, DateTime end, bool isDefault, bool addToPartner)
		{
			// addToPartner is passed through to the provider along with the date range and the
			// default flag; the cache is purged only when the provider returns true.
			var blnChanges = PELVELIN.DAL.SiteProvider.Partner.PartnerAddOrRemoveLeadSource(leadSourceId, partnerId, accountId, start,
	end, isDefault, addToPartner);
			if (blnChanges)
				PurgeCacheItems("Partner");
			return blnChanges;
		}

		/// <summary>
		/// Gets the partner by id.
		/// </summary>
		/// <param name="partnerId">The partner id.</param>
		/// <returns></returns>
		public static Partner GetPartnerById(int partnerId)
		{
			Partner obj = null;
			// Example: partnerId 42 gives the key "PartnerSingle_Id=42". A hit is cast back to
			// Partner. With caching off or no entry, the provider row is converted instead, and a
			// null row gives a null result.
			string key = "PartnerSingle_Id=" + partnerId.ToString();

			// if we are caching AND the item exists in the cache then return cached item
			if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
			{
				obj = (Partner)Cache[key];
			}
			// otherwise get data from the database
			else
			{
				obj = GetPartnerFromContainer(PELVELIN.DAL.SiteProvider.Partner.PartnerGetById(partnerId));
			}
			return obj;
		}

		/// <summary>
		/// Gets all active partners.
		/// </summary>
		/// <returns></returns>
		public static List<Partner> GetAllActivePartners()
		{
			List<Partner> list = new List<Partner>();
			// One fixed key covers the whole active list; a miss queries the provider with the
			// Active status value cast to int.
			string key = "Partner_All_Active";

			// if we are caching AND the item exists in the cache then return cached item
			if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
			{
				list = (List<Partner>)Cache[key];
			}
			// otherwise get data from the database
			else
			{
				list = GetPartnerCollectionFromContainerCollection(PELVELIN.DAL.SiteProvider.Partner.PartnerGetByStatus((int)PartnerStatus.Active));
			}
			return list;
		}

		/// <summary>
		/// Partners the update status.
		/// </summary>
		/// <param name="partnerId">The partner id.</param>
		/// <param name="newStatus">The new status.</param>
		/// <returns></returns>
		public static bool PartnerUpdateStatus(int partnerId, int newStatus)
		{
			// Unlike the other writes, the purge here runs whatever the provider returns.
			var ret = PELVELIN.DAL.SiteProvider.Partner.PartnerUpdateStatus(partnerId, newStatus);
			PurgeCacheItems("Partner");
			return ret;
		}

		public static int PartnerRetrieveDefaultLeadSourceId(int partnerId)
		{
			// Read straight from the provider on every call, with no cache lookup.
			return PELVELIN.DAL.SiteProvider.Partner.PartnerDefaultLeadSource(partnerId);
		}

		/// <summary>
		/// Partners the retrieve.
		/// </summary>
		/// <param name="partnerId">The partner id.</param>
		/// <param name="leadSourceId">The lead source id.</param>
		/// <returns></returns>
		public static List<PartnerLeadDetailsContainer> RetrievePartnersLeads(int partnerId, int leadSourceId)
		{
			// A positive partnerId selects leads by partner and ignores leadSourceId; zero or
			// negative selects by leadSourceId instead. Both paths pass DateTime.MinValue and
			// DateTime.MaxValue, so the date range is unbounded.
			if (partnerId > 0)
			{
				var list = new List<PartnerLeadDetailsContainer>();
				string key = "Partner_RetrievePartnersLeads_" + partnerId;

				if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
				{
					list = (List<PartnerLeadDetailsContainer>)Cache[key];
				}
				else
				{
					list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadsRetrieveById(partnerId, DateTime.MinValue, DateTime.MaxValue);
				}
				return list;
			}
			else
			{
				var list = new List<PartnerLeadDetailsContainer>();
				// The key keeps partnerId even in this branch, so partnerId 0 with leadSourceId 7
				// gives "Partner_RetrievePartnersLeads_0_7", distinct from the partner-only key of
				// the other branch.
				string key = "Partner_RetrievePartnersLeads_" + partnerId + "_" + leadSourceId.ToString();

				if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
				{
					list = (List<PartnerLeadDetailsContainer>)Cache[key];
				}
				else
				{
					list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadsRetrieve(leadSourceId, DateTime.MinValue, DateTime.MaxValue);
				}
				return list;
			}
		}

		public static List<PartnerLeadDetailsContainer> RetrievePartnersLeads(int partnerId, int leadSourceId, DateTime start, DateTime end)
		{
			// With a positive partnerId, the lookup selects by partner within start and end.
			if (partnerId > 0)
			{
				var list = new List<PartnerLeadDetailsContainer>();
				// The date bounds enter the key as tick counts, so each distinct range for a
				// partner gets its own cache entry.
				string key = "Partner_RetrievePartnersLeads_" + partnerId + "_" + start.Ticks + "_" + end.Ticks;

				if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
				{
					list = (List<PartnerLeadDetailsContainer>)Cache[key];
				}
				else
				{
					list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadsRetrieveById(partnerId, start, end);
				}
				return list;
			}
			else
			{
				var list = new List<PartnerLeadDetailsContainer>();
				// The lead-source branch key carries partnerId, leadSourceId and both tick values;
				// for example, partnerId 0 and leadSourceId 7 give
				// "Partner_RetrievePartnersLeads_0_7_" followed by the two tick counts.
				string key = "Partner_RetrievePartnersLeads_" + partnerId + "_" + leadSourceId.ToString() + "_" + start.Ticks + "_" + end.Ticks;

				if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
				{
					list = (List<PartnerLeadDetailsContainer>)Cache[key];
				}
				else
				{

					list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadsRetrieve(leadSourceId, start, end);
				}
				return list;
			}
		}

		/// <summary>
		/// Retrieves the partners lead communication details.
		/// </summary>
		/// <param name="accountId">The account id.</param>
		/// <returns></returns>
		public static List<PartnerLeadCommDetailsContainer> RetrievePartnersLeadCommunicationDetails(int accountId)
		{
			var list = new List<PartnerLeadCommDetailsContainer>();
			// Undated read over the full date range; the cache is only consulted, and results are
			// not stored here.
			string key = "Partner_RetrievePartnersLeadCommunicationDetails_" + accountId;

			if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
			{
				list = (List<PartnerLeadCommDetailsContainer>)Cache[key];
			}
			else
			{
				list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadCommDetailsRetrieve(accountId, DateTime.MinValue, DateTime.MaxValue);
			}
			return list;
		}

		public static List<PartnerLeadCommDetailsContainer> RetrievePartnersLeadCommunicationDetails(int accountId, DateTime start, DateTime end)
		{
			var list = new List<PartnerLeadCommDetailsContainer>();
			// A miss is stored back under this tick-based key via CacheData, so later calls with
			// the same account and range are served from the cache while the entry lasts.
			string key = "Partner_RetrievePartnersLeadCommunicationDetails_" + accountId + "_" + start.Ticks + "_" + end.Ticks;

			if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
			{
				list = (List<PartnerLeadCommDetailsContainer>)Cache[key];
			}
			else
			{
				list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadCommDetailsRetrieve(accountId, start, end);
				CacheData(key, list);
			}
			return list;
		}

		public static List<PartnerLeadCommDetailsContainer> AccountLeadsByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end)
		{
			var list = new List<PartnerLeadCommDetailsContainer>();
			// Keyed on account, lead source and both tick counts; a miss is loaded from the
			// account summary by lead source and then stored with CacheData.
			string key = "Partner_AccountLeadsByLeadSourceId_" + accountId + "_" + leadSourceId + "_" + start.Ticks + "_" + end.Ticks;

			if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
			{
				list = (List<PartnerLeadCommDetailsContainer>)Cache[key];
			}
			else
			{
				list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadRetrieveAccountSummary(accountId, leadSourceId, start, end);
				CacheData(key, list);
			}
			return list;
		}

		public static List<PartnerLeadCommDetailsContainer> AccountLeadsByPartnerId(int accountId, int partnerId, DateTime start, DateTime end)
		{
			var list = new List<PartnerLeadCommDetailsContainer>();
			// This key shares its prefix with RetrievePartnersLeadCommunicationDetails. The extra
			// partnerId segment gives it one more part, so the two methods never build the same
			// key, and both cache the same list type.
			string key = "Partner_RetrievePartnersLeadCommunicationDetails_" + accountId + "_" + partnerId + "_" + start.Ticks + "_" + end.Ticks;

			if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
			{
				list = (List<PartnerLeadCommDetailsContainer>)Cache[key];
			}
			else
			{
				list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadRetrieveAccountSummaryByPartnerId(accountId, partnerId, start, end);
				CacheData(key, list);
			}
			return list;
		}

		public static List<PartnerLeadCommDetailsContainer> AccountLeadsByPartnerId(int accountId, int partnerId)
		{
			var list = new List<PartnerLeadCommDetailsContainer>();
			// Undated variant: it passes DateTime.MinValue and DateTime.MaxValue to the same
			// provider call and caches under a key with no tick parts.
			string key = "Partner_AccountLeadsByPartnerId_" + accountId + "_" + partnerId;

			if (PELVELIN.DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
			{
				list = (List<PartnerLeadCommDetailsContainer>)Cache[key];
			}
			else
			{
				list = PELVELIN.DAL.SiteProvider.Partner.PartnersLeadRetrieveAccountSummaryByPartnerId(accountId, partnerId, DateTime.MinValue, DateTime.MaxValue);
				CacheData(key, list);
			}
			return list;
		}
		#endregion

		#region helper methods

		public static Partner GetPartnerFromContainer(PartnerContainer container)
		{
			// A null container maps to null rather than throwing.
			if (container == null)
				return null;

			return new Partner(container.PartnerId, container.PartnerName, container.Status, container.CreateDate);
		}

		public static List<Partner> GetPartnerCollectionFromContainerCollection(List<PartnerContainer> recordSet)
		{
			List<Partner> objlist = new List<Partner>();
			// recordSet must not be null, because foreach over null throws. A null element becomes
			// a null entry in the result, and the input order is kept.
			foreach (PartnerContainer container in recordSet)
			{
				objlist.Add(GetPartnerFromContainer(container));
			}
			return objlist;
		}
		#endregion
	}
}
