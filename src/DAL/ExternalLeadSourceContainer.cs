/*
 * Holds one external lead source row for an account. Equals and GetHashCode decide when two rows
 * count as the same source. Two rows are equal when both have the same positive Id, or when their
 * LeadSourceId strings match. The hash is taken from LeadSourceId read as a number.
 */
namespace PELVELIN.DAL {
	using System;
	
	public class ExternalLeadSourceContainer {

		public int Id {get; set;}
		
		public int AccountId {get;set;}

		public string LeadSourceId {get;set;}
		
		public string LeadSourceName {get;set;}
		
		/// <summary>
		/// Kept as a string so it can be compared with another row's LeadSourceId when
		/// LeadSourceProvider groups rows into parents and children; a null or empty value marks a
		/// top-level source.
		/// </summary>
		public string ParentId {get;set;}

        public int StatusId { get; set; }

        public bool IsOutboundDefault { get; set; }

		public DateTime CreateDate {get;set;}
		
		public DateTime LastUpdated {get;set;}

        #region Public methods
        public override bool Equals(object obj)
        {
            //type mismatch or cant cast
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            ExternalLeadSourceContainer temp = (ExternalLeadSourceContainer)obj;
            // An Id of 0 or less on either side skips this test and falls through to the
            // LeadSourceId check. For example, Ids 5 and 5 are equal here, while Ids 0 and 0 are
            // not.
            if (temp.Id > 0 && this.Id > 0 && temp.Id == this.Id)
            {
                return true;
            }
            
            // Compares the LeadSourceId strings; a null LeadSourceId on either side is allowed.
            if(string.Equals(temp.LeadSourceId, this.LeadSourceId))
                return true;
            
            return false;
        }
        public override int GetHashCode()
        {
            // A null or empty LeadSourceId hashes to 0.
            if (string.IsNullOrEmpty(this.LeadSourceId))
            {
                return 0;
            }
            int hashCode;
            
            try
            {
                // A numeric id such as "123" hashes to 123. Text that is not a number, or a value
                // outside the int range, throws a format or overflow exception, which is caught
                // below and gives 0.
                hashCode = Convert.ToInt32(this.LeadSourceId);
            }
            catch
            {
                //type converson exception
                hashCode = 0;
            }
            return hashCode;
        }
        #endregion
	}
}
