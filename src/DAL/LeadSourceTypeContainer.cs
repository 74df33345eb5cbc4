/*
 * The id and name of a lead source type, filled from intSourceTypeID and strSourceTypeName.
 */
namespace PELVELIN.DAL {
	public class LeadSourceTypeContainer {
		public int Id { get; set; }
		public string Name { get; set; }
		#region Construcors
		public LeadSourceTypeContainer() { }
		#endregion
	}
}
