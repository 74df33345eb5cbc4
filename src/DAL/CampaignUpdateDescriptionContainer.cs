/*
 * Records a description of a campaign update with its start and end dates, and the id and name of
 * the user who made it.
 */
namespace PELVELIN.DAL
{
	public class CampaignUpdateDescriptionContainer
	{
		public int CampaignId { get; set; }

		public string CampaignName { get; set; }

		public System.DateTime StartDate { get; set; }

		public System.DateTime EndDate { get; set; }

		public string UpdateDescription { get; set; }

		public int UserId { get; set; }

		public string UserFirstName { get; set; }

		public string UserLastName { get; set; }
	}
}
