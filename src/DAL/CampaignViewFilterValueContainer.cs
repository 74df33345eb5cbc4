/*
 * Holds one value of a view filter, keyed by ValueId and tied back to its filter and view.
 */
namespace PELVELIN.DAL
{
	public class CampaignViewFilterValueContainer
	{
		public long ValueId { get; set; }

		public long FilterId { get; set; }

		public int ViewId { get; set; }

		public string Value { get; set; }

		public int StatusId { get; set; }
	}
}
