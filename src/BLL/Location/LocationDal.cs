using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Location
{
    /// <summary>
    /// Instance adapter for ILocationDal; every member forwards to a static Location method, some
    /// under a different name (GetStateId calls RetrieveStateId).
    /// </summary>
    public class LocationDal : ILocationDal
    {




        //*************************************************************************
        //  M E T H O D S  
        //*************************************************************************
        #region CONTROLLING METHODS


        /// <summary>
        /// Inserts a new location 
        /// </summary>
        /// <param name="accountId">Current access account</param>
        /// <param name="repId">Member performing the insert</param>
        /// <param name="name">Name of the location</param>
        /// <param name="address">Address of the location</param>
        /// <param name="address2">Second address line of the location</param>
        /// <param name="city">City location is in</param>
        /// <param name="stateId">ID of the state location is in</param>
        /// <param name="postal">Postal code associated with the location</param>
        /// <param name="phoneNumber">Phone number of the location</param>
        /// <param name="phoneExt">Phone extension of the location</param>
        /// <param name="mapUrl">Map URL associated with the location</param>
        /// <param name="hl7Mapping">HL7 identifier associated with the location</param>
        /// <returns>The result of the insert</returns>
        public int Insert(int accountId, int repId, string name, string address, string address2, string city, int stateId, string postal, string phoneNumber, string phoneExt, string mapUrl, string hl7Mapping)
        {
            // Insert the location data
            return Location.Insert(accountId, repId, name, address, address2, city, stateId, postal, phoneNumber, phoneExt, mapUrl, hl7Mapping);
        }

        /// <summary>
        /// Duplicates an existing location 
        /// </summary>
        /// <param name="accountId">Current access account</param>
        /// <param name="locationId">ID of the location to duplicate</param>
        /// <returns>The result of the duplication</returns>
        public int Duplicate(int accountId, int locationId)
        {
            // Duplicate the location data
            return Location.Duplicate(accountId, locationId);
        }

        /// <summary>
        /// Updates a location
        /// </summary>
        public bool Update(int locationId, int accountId, int repId, string name, string address, string address2, string city, int? stateId, string postal, string phoneNumber, string phoneExt, string mapUrl, string hl7Mapping, int? status)
        {
            // Update the location data
            return Location.Update(locationId, accountId, repId, name, address, address2, city, stateId, postal, phoneNumber, phoneExt, mapUrl, hl7Mapping, status);
        }


        /// <summary>
        /// Returns the appropriate Location as defined by the ID and the account.
        /// </summary>
        /// <param name="locationId">ID representing the location</param>
        /// <param name="accountId">The account of the location</param>
        /// <returns>Location for which an match was found, otherwise null</returns>
        public Location RetrieveLocationById(int locationId, int accountId)
        {
            // Retrieve the location from the database
            return Location.RetrieveLocationById(locationId, accountId);
        }

        /// <summary>
        /// Returns the Location with the given HL7 mapping
        /// </summary>
        public Location RetrieveLocationByHL7Mapping(int accountId, string officeName)
        {
            // Retrieve the location from the database
            return Location.RetrieveLocationByHL7Mapping(accountId, officeName);
        }

        /// <summary>
        /// Retrieves a collection of Locations that are associated with the
        /// passed in Account AccountID from data storage.
        /// </summary>
        /// <param name="accountId">Account AccountID to whom the locations to be retrieved are owned by.</param>        
        /// <returns>Collection of Locations corresponding to Account</returns>
        public List<Location> RetrieveLocationsByAccountId(int accountId)
        {
            // Retrieve the locations from the database
            return Location.RetrieveLocationsByAccountId(accountId);
        }

        /// <summary>
        /// Returns the ID of a state by its name or abbreviation
        /// </summary>
        public int GetStateId(string stateNameOrAbbr)
        {
            // Retrieve the state id from the database
            return Location.RetrieveStateId(stateNameOrAbbr);
        }



        #region Location Mappings

        /// <summary>
        /// Saves a location mapping and returns the provider's int result.
        /// </summary>
        public int SaveLocationMapping(LocationMappingContainer mapping)
        {
            // No check is made at this layer before saving.
            return Location.SaveLocationMapping(mapping);
        }

        /// <summary>
        /// Adds a mapping without returning a result.
        /// </summary>
        public void LocationMappingsAdd(LocationMappingContainer mapping)
        {
            // Any failure can only surface as an exception from the provider.
            Location.LocationMappingsAdd(mapping);
        }

        /// <summary>
        /// Removes the mapping described by the container.
        /// </summary>
        public void LocationMappingsRemove(LocationMappingContainer mapping)
        {
            // No result is returned to the caller.
            Location.LocationMappingsRemove(mapping);
        }

        /// <summary>
        /// Mappings for one location within the account.
        /// </summary>
        public List<LocationMappingContainer> LocationMappingsRetrieveByLocation(int accountId, Int32 LocationId)
        {
            // The parameter named LocationId is passed through unchanged.
            return Location.LocationMappingsRetrieveByLocation(accountId, LocationId);
        }

        /// <summary>
        /// Every mapping in the account.
        /// </summary>
        public List<LocationMappingContainer> LocationMappingsRetrieveAll(int accountId)
        {
            // The provider decides what comes back when none exist.
            return Location.LocationMappingsRetrieveAll(accountId);
        }

        /// <summary>
        /// Removes all mappings for one location in the account.
        /// </summary>
        public void LocationMappingsRemoveByLocationId(int accountId, Int32 LocationId)
        {
            // Returns nothing.
            Location.LocationMappingsRemoveByLocationId(accountId, LocationId);
        }


        /// <summary>
        /// Persists a location mapping
        /// </summary>
        /// <param name="mapping">locationMapping data</param>
        /// <returns>id of the mapping on success, -1 on failure</returns>
        public int OutgoingLocationMappingPersist(LocationMappingContainer mapping)
        {            
            // Returns the mapping id, or -1 on failure, as documented above.
            return Location.OutgoingLocationMappingPersist(mapping);
        }

        /// <summary>
        /// Removes a locationHL7Mapping 
        /// </summary>
        /// <param name="mapping">locationHL7Mapping with the id to remove.  must contain valid accountId.</param>
        public void OutgoingLocationMappingsRemove(LocationMappingContainer mapping)
        {
            // The accountId carried in the container is needed for the removal to work.
            Location.OutgoingLocationMappingsRemove(mapping);
        }


        /// <summary>
        /// Retrieves a location mapping
        /// </summary>
        /// <param name="accountId">Accountid of the Account.</param>
        /// <param name="locationId">id of the location.</param>        
        /// <returns>null if match is not found</returns>
        public LocationMappingContainer OutgoingLocationMappingRetrieveByLocation(int accountId, int locationId)
        {
            // Returns null when the location has no outgoing mapping.
            return Location.OutgoingLocationMappingRetrieveByLocation(accountId, locationId);
        }

        /// <summary>
        /// Retrieves all location mappings
        /// </summary>
        /// <param name="accountId">Accountid of the Account.</param>        
        /// <returns>List of mappings that have accted to one or more locations</returns>
        public List<LocationMappingContainer> OutgoingLocationMappingRetrieveByAccountId(int accountId)
        {
            // Outgoing mappings for every location in the account.
            return Location.OutgoingLocationMappingRetrieveByAccountId(accountId);
        }

        #region Location Room Mapping

        /// <summary>
        /// Persist a locationRoomHL7Mapping, this sets or sets the room id
        /// </summary>
        /// <param name="mapping">locationHL7Mapping data</param>
        /// <returns>id of the mapping on success or -1 on failure</returns>
        public int OutgoingLocationRoomMappingPersist(LocationRoomMappingContainer mapping)
        {
            // Returns the mapping id, or -1 on failure.
            return Location.OutgoingLocationRoomMappingPersist(mapping);
        }

        /// <summary>
        /// Remove locationRoomHL7Mapping for a location
        /// </summary>
        /// <param name="accountId">accountId</param>
        /// <param name="locationId">locationId</param> 
        public void OutgoingLocationRoomMappingsRemoveByLocation(int accountId, int locationId)
        {
            // Removes every room mapping of the location, not just one.
            Location.OutgoingLocationRoomMappingsRemoveByLocation(accountId, locationId);
        }

        /// <summary>
        /// Selects the active room within a location that is mapped
        /// </summary>
        /// <param name="accountId">accountId</param>
        /// <param name="locationId">locationId</param>
        /// <param name="mappingId">mappingId</param>
        public void OutgoingLocationRoomMappingsSelectMapping(int accountId, int mappingId, int locationId)
        {
            // Note the argument order, account then mapping then location, which differs from the
            // XML param order above.
            Location.OutgoingLocationRoomMappingsSelectMapping(accountId, mappingId, locationId);
        }


        /// <summary>
        /// Locates a locationRoomMapping by locationId
        /// </summary>
        /// <param name="accountId">accountId</param>
        /// <param name="locationId">locationId</param> 
        /// <returns>collection of locationRoomHL7Mappings</returns>
        public List<LocationRoomMappingContainer> OutgoingLocationRoomMappingRetrieveByLocation(int accountId, int locationId)
        {
            // All room mappings for the location, selected or not.
            return Location.OutgoingLocationRoomMappingRetrieveByLocation(accountId, locationId);
        }


        /// <summary>
        /// Locates a locationRoomMapping by locationId that is selected
        /// </summary>
        /// <param name="accountId">accountId</param>
        /// <param name="locationId">locationId</param> 
        /// <returns>mapping of locationRoomHL7Mapping</returns>
        public LocationRoomMappingContainer OutgoingLocationRoomMappingRetrieveSelectedByLocation(int accountId, int locationId)
        {
            // Only the room mapping currently selected for the location.
            return Location.OutgoingLocationRoomMappingRetrieveSelectedByLocation(accountId, locationId);

        }

        #endregion
        #endregion


        #endregion
    }
}
