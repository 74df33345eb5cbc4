/*
 * Ties a mapping string to an account's lead source and to a referrer. LeadSourceProvider fills
 * every property from one reader row.
 */
namespace PELVELIN.DAL {
	public class LeadSourceMappingContainer {

		public int Id { get; set; }

		public int AccountId { get; set; }

		public int LeadSourceId { get; set; }

		public string LeadSourceName { get; set; }

		public string MappingString { get; set; }

        public int ReferrerId { get; set; }

        public string ReferrerName { get; set; }
	}
}
