/*
 * Holds a campaign's lead view: its name, status, roles, an estimated lead count and the filters
 * that define it. Filters is not initialised here, so it is null until assigned. IsValid and
 * ExceptionMessage carry a result flag and an error text.
 */
using System.Collections.Generic;

namespace PELVELIN.DAL
{
	public class CampaignViewContainer
	{
		public int ViewId { get; set; }

		public int CampaignId { get; set; }

		public string CampaignName { get; set; }

		public int AccountId { get; set; }

		public string AccountName { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public int CreatedById { get; set; }

		public string CreatedBy { get; set; }

		public int StatusId { get; set; }

		public int EstimatedLeadCount { get; set; }

		public string Roles { get; set; }

		public List<CampaignViewFilterContainer> Filters { get; set; }

		public System.DateTime CreateDate { get; set; }

		public int TotalCount { get; set; }

		public bool IsValid { get; set; }

		public string ExceptionMessage { get; set; }
	}
}
