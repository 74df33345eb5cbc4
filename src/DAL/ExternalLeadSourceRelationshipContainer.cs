/*
 * A top-level external lead source together with the child rows whose ParentId equals its
 * LeadSourceId.
 */
namespace PELVELIN.DAL {
	using System.Collections.Generic;

	public class ExternalLeadSourceRelationshipContainer {

		public int Id {get; set;}
		
		public int AccountId {get;set;}

		public string LeadSourceId {get;set;}
		
		public string LeadSourceName {get;set;}
		
		public List<ExternalLeadSourceContainer> SubLeadSources {get;set;}
	}
}
