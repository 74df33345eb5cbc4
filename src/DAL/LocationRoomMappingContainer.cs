/*
 * A location mapping that adds an OutboundMapping string beside MappingString and a Selected flag.
 */
namespace PELVELIN.DAL {
	public class LocationRoomMappingContainer {
		public int Id { get; set; }
		public int AccountId { get; set; }
		public int LocationId { get; set; }
		public string LocationName { get; set; }
		public string MappingString { get; set; }
		public string OutboundMapping { get; set; }
		public bool Selected { get; set; }
	}
}
