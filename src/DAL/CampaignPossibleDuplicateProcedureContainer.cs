/*
 * Names a campaign, one of its lead views and the filter that selects a procedure, as one possible
 * duplicate-procedure match for an account.
 */
namespace PELVELIN.DAL
{
	public class CampaignPossibleDuplicateProcedureContainer
	{
		public int AccountID { get; set; }
		public int CampaignId { get; set; }
		public string CampaignName { get; set; }
		public int LeadViewId { get; set; }

		public int ProcedureId { get; set; }
		public string ProcedureName { get; set; }
		public int FilterID { get; set; }

	}
	
}
