/*
 * Holds a campaign test setup: the email and cell phone to send to, whether to use the pending
 * version, the interval between messages, its status, and the name of the rep who created it.
 */
namespace PELVELIN.DAL
{
	public class CampaignTestDetailsContainer
	{
		public long Id { get; set; }

		public int CampaignId { get; set; }

		public int AccountId { get; set; }

		public string AccountName { get; set; }

		public string EmailAddress { get; set; }

		public string CellPhone { get; set; }

		public bool UsePendingVersion { get; set; }

		public int MessageInterval { get; set; }

		public int StatusId { get; set; }

		public int CreatedById { get; set; }

		public string RepFirstName { get; set; }

		public string RepLastName { get; set; }

		public System.DateTime CreateDate { get; set; }

		public System.DateTime UpdateDate { get; set; }
	}
}
