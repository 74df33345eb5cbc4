/*
 * Plain lead source record. The two constructors differ only in whether AccountId is taken as an
 * argument or set to 0, and both store the overwriteLeadSource argument in IsPrimaryLeadSource.
 * Neither constructor sets TypeId, TypeName, ParentSourceId, RepId, TimeFrame or SourceStatus, so
 * those keep their default values.
 */
namespace PELVELIN.DAL {
	using System;
	
	public class LeadSourceContainer {

		public int LeadSourceId {get;set;}

		public int TypeId {get;set;}

		public string TypeName {get;set;}

		public int ParentSourceId {get;set;}

		public string Name {get;set;}

		public string TransactionKey {get;set;}
		
		public bool IsDeleted {get;set;}

		public bool IsPPC {get;set;}

		public bool IsEMR {get;set;}

		public int AccountId {get;set;}

		public int RepId { get; set; }

		public int TimeFrame { get; set; }

		public bool IsPrimaryLeadSource { get; set; }

		public DateTime CreateDate { get; set; }

		public int SourceStatus { get; set; }

		#region Constructors

		public LeadSourceContainer() { }

		public LeadSourceContainer(int leadSourceId, string leadSourceName, string leadSourceTransactionKey, bool isDeleted, bool isPPC, bool isEMR, int accountId, bool overwriteLeadSource, DateTime createDate) {
			LeadSourceId = leadSourceId;
			Name = leadSourceName;
			TransactionKey = leadSourceTransactionKey;
			IsDeleted = isDeleted;
			IsPPC = isPPC;
			IsEMR = isEMR;
			AccountId = accountId;
			// The overwrite flag becomes IsPrimaryLeadSource; LeadSourceProvider's mappers
			// likewise fill this property from the OverWriteSourceOnReferrer column.
			IsPrimaryLeadSource = overwriteLeadSource;
			CreateDate = createDate;
		}

		public LeadSourceContainer(int leadSourceId, string leadSourceName, string leadSourceTransactionKey, bool isDeleted, bool isPPC, bool isEMR, bool overwriteLeadSource, DateTime createDate) {
			LeadSourceId = leadSourceId;
			Name = leadSourceName;
			TransactionKey = leadSourceTransactionKey;
			IsDeleted = isDeleted;
			IsPPC = isPPC;
			IsEMR = isEMR;
			// This overload has no account argument, so the record starts with account 0.
			AccountId = 0;
			IsPrimaryLeadSource = overwriteLeadSource;
			CreateDate = createDate;
		}
		#endregion
	}
}
