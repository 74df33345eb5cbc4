/*
 * Location record with address and state fields, a phone number and extension, a map URL, an HL7
 * mapping string, status, and deletion audit fields. The full constructor assigns each argument to
 * its matching property. phoneId is set by neither constructor.
 */
namespace PELVELIN.DAL {
	using System;
	
	public class LocationContainer {
		
		public int LocationId {get;set;}

		public int AccountId {get;set;}

		public string Name {get;set;}
		
		public int Status {get;set;}
		
		public string StreetAddress {get;set;}
		
		public string StreetAddress2 {get;set;}
		
		public string City {get;set;}
		
		public int StateId {get;set;}

		public string StateName {get;set;}

		public string StateAbbr {get;set;}

		public string Postal {get;set;}
		
		public string PhoneNumber {get;set;}
		
		public string PhoneExt {get;set;}
		
		public string MapUrl {get;set;}
		
		public string HL7Mapping {get;set;}

		public bool IsDeleted {get;set;}

		public int DeletedById {get;set;}

		public string DeletedByName { get; set; }

		public DateTime DeleteTimeStamp {get;set;}

        /// <summary>
        /// Not assigned by either constructor, so it stays 0 unless set directly.
        /// </summary>
        public int phoneId { get; set; }

		#region Constructors

		public LocationContainer() { }

		/// <summary>
		/// The address and address2 arguments go to StreetAddress and StreetAddress2. stateName and
		/// stateAbbr are neighbouring string parameters, so passing them in the wrong order still
		/// compiles and silently swaps the two values.
		/// </summary>
		public LocationContainer(int locationId, int accountId, string name, string address, string address2, string city, int stateId, string stateName, string stateAbbr, string postal, string phoneNumber, string phoneExt, string mapUrl, string hl7Mapping, int status, bool isDeleted, int deletedById, string deletedByName, DateTime deleteTimeStamp) {
			LocationId = locationId;
			AccountId = accountId;
			Name = name;
			StreetAddress = address;
			StreetAddress2 = address2;
			City = city;
			StateId = stateId;
			StateAbbr = stateAbbr;
			StateName = stateName;
			Postal = postal;
			PhoneNumber = phoneNumber;
			PhoneExt = phoneExt;
			MapUrl = mapUrl;
			HL7Mapping = hl7Mapping;
			Status = status;
			IsDeleted = isDeleted;
			DeletedById = deletedById;
			DeletedByName = deletedByName;
			DeleteTimeStamp = deleteTimeStamp;
		}
		#endregion
	}
}
