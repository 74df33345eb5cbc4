/*
 * Lead source view filled by LeadSourceProvider's mercury mapper. Compared with
 * LeadSourceContainer, it drops the deleted flag, type, rep and primary flag, and adds a
 * notification time frame and the time of the last posted lead.
 */
namespace PELVELIN.DAL {
	using System;
	
	public class MercuryLeadSourceContainer {
		
		public int LeadSourceId {get;set;}

		public string Name {get;set;}

		public string TransactionKey {get;set;}

		public bool IsPPC {get;set;}

		public bool IsEMR {get;set;}

		public int AccountId {get;set;}

		/// <summary>
		/// Filled from the intTimeFrame column.
		/// </summary>
		public int NotifyTimeFrame {get;set;}

		public DateTime CreateDate {get;set;}

		/// <summary>
		/// Filled from the dtLastPosted column.
		/// </summary>
		public DateTime LastLeadPosted {get;set;}
		
		#region Constructors
		/// <summary>
		/// Default Constructor
		/// </summary>
		public MercuryLeadSourceContainer() { }
		#endregion
	}
}
