/*
 * Carries an account's default external lead source and its default external referrer source, each
 * as an integer key plus a string id and a name.
 */
namespace PELVELIN.DAL {
	public class ExternalLeadSourceDefaultContainer {
		
		public int AccountId {get;set;}

		public int ExternalLeadSourceId {get;set;}

		public string LeadSourceId {get;set;}
		
		public string LeadSourceName {get;set;}

        public int ExternalReferrerSourceId { get; set; }

        public string ReferrerSourceId { get; set; }

        public string ReferrerSourceName { get; set; }
	}
}
