/*
 * Ties a mapping string to a lead source type for an account. LeadSourceProvider fills every
 * property from a reader row.
 */
namespace PELVELIN.DAL {
	public class LeadSourceTypeMappingContainer {

		public int Id { get; set; }

		public int AccountId { get; set; }

		public int LeadSourceTypeId { get; set; }

		public string LeadSourceTypeName { get; set; }

		public string MappingString { get; set; }
	}
}
