/*
 * Pairs a campaign id with a total count from a procedure search.
 */
namespace PELVELIN.DAL
{
	public class CampaignSearchProcedureContainer
	{
		public int TotalCount { get; set; }

		public int CampaignId { get; set; }
	}
}
