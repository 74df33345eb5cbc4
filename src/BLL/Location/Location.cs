using System;
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.Location
{
    /// <summary>
    /// Location entity together with static data access; lookups turn provider containers into
    /// Location objects, while mapping calls return the containers unchanged.
    /// </summary>
    public class Location : LocationBase
    {
        //*************************************************************************
        //  C O N S T R U C T O R S   
        //*************************************************************************
        /// <summary>
        /// Default constructor
        /// </summary>
        public Location()
        {
        }

        /// <summary>
        /// Constructor that promts the user for all the essential information
        /// </summary>
        /// <param name="locationId">ID of the location</param>
        /// <param name="accountId">AccountID of the company this location is associated with</param>
        /// <param name="name"> Name of the location</param>
        /// <param name="address">Primary address of the location</param>
        /// <param name="city">Primary city of the location</param>
        /// <param name="stateId">Primary state of the location</param>
        /// <param name="postal">Primary zip of the address</param>
        /// <param name="phoneNumber">Primary phone number to reach the company</param>
        /// <param name="phoneExt">PrimayExtension of the contact number</param>
        /// <param name="mapUrl">MapUrl of the location</param>
        /// <param name="hl7Mapping"> Mapping to integrat with HL7 product</param>
        /// <param name="status">Current status of the location</param>
        /// <param name="deleteTimeStamp">TimeStamp indicating when the location was deleted</param>
        public Location(Int32 locationId, Int32 accountId, string name, string address, string address2, string city, Int32 stateId,
            string stateName, string stateAbbr, string postal, string phoneNumber, string phoneExt,
            string mapUrl, string hl7Mapping, Int32 status, Boolean isDeleted, Int32 deletedById,
            string deletedByName, DateTime deleteTimeStamp, Int32 phoneId)
            : this()
        {
            // Set the local fields
            this.LocationId = locationId;
            // Each field is copied straight from its argument; no validation or defaulting is
            // done.
            this.AccountId = accountId;
            // Name is kept as given, which may be null.
            this.Name = name;
            // The address argument becomes StreetAddress.
            this.StreetAddress = address;
            // The address2 argument becomes StreetAddress2.
            this.StreetAddress2 = address2;
            // City is kept as given.
            this.City = city;
            // StateId is stored alongside its derived name and abbreviation.
            this.StateId = stateId;
            // The abbreviation is not checked against StateId.
            this.StateAbbr = stateAbbr;
            // The state name is not checked against StateId either.
            this.StateName = stateName;
            // Postal is kept as given.
            this.Postal = postal;
            // The phone number is kept as given.
            this.PhoneNumber = phoneNumber;
            // The extension is stored separately from the number.
            this.PhoneExt = phoneExt;
            // The map url is stored as given.
            this.MapUrl = mapUrl;
            // The outgoing interface code for this location.
            this.HL7Mapping = hl7Mapping;
            // Status is an int whose meaning is set by the data layer.
            this.Status = status;

            // The deletion fields are filled even when isDeleted is false, so check IsDeleted
            // rather than the timestamp.
            this.IsDeleted = isDeleted;
            // Member id of whoever deleted the location.
            this.DeletedById = deletedById;
            // Display name of whoever deleted the location.
            this.DeletedByName = deletedByName;
            // When the deletion happened.
            this.DeleteTimeStamp = deleteTimeStamp;
            // Assigned to the lower-case phoneId property.
            this.phoneId = phoneId;
        }


        //*************************************************************************
        //  M E T H O D S
        //*************************************************************************
        /// <summary>
        /// Inserts a new location 
        /// </summary>
        /// <param name="accountId">AccountID of the company this location is associated with</param>
        /// <param name="name"> Name of the location</param>
        /// <param name="address">Primary address of the location</param>
        /// <param name="city">Primary city of the location</param>
        /// <param name="stateId">Primary state of the location</param>
        /// <param name="postal">Primary zip of the address</param>
        /// <param name="phoneNumber">Primary phone number to reach the company</param>
        /// <param name="phoneExt">PrimayExtension of the contact number</param>
        /// <param name="mapUrl">MapUrl of the location</param>
        /// <param name="hl7Mapping"> Mapping to integrat with HL7 product</param>
        /// <returns>The result of the insert</returns>
        public static Int32 Insert(Int32 accountId, Int32 repId, string name, string address, string address2, string city, Int32 stateId,
                                                    string postal, string phoneNumber, string phoneExt,
                                                    string mapUrl, string hl7Mapping)
        {
            // Insert the location data
            return SiteProvider.Locations.LocationInsert(accountId, repId, name, address, address2, city, stateId, postal, phoneNumber, phoneExt, mapUrl, hl7Mapping);
        }

        /// <summary>
        /// Duplicates an existing location 
        /// </summary>
        /// <param name="accountId">Current access account</param>
        /// <param name="locationId">ID of the location to duplicate</param>
        /// <returns>The result of the duplication</returns>
        public static Int32 Duplicate(Int32 accountId, Int32 locationId)
        {
            // Duplicate the location data
            return SiteProvider.Locations.LocationDuplicate(accountId, locationId);
        }

        /// <summary>
        /// Updates a location
        /// </summary>
        public static Boolean Update(Int32 locationId, Int32 accountId, Int32 repId, string name, string address, string address2, string city, Int32? stateId,
            string postal, string phoneNumber, string phoneExt,
            string mapUrl, string hl7Mapping, Int32? status)
        {
            // Update the location data
            return SiteProvider.Locations.LocationUpdate(locationId, accountId, repId, name, address, address2, city, stateId, postal, phoneNumber, phoneExt, mapUrl, hl7Mapping, status);
        }


        /// <summary>
        /// Returns the appropriate Location as defined by the ID and the account.
        /// </summary>
        /// <param name="locationId">ID representing the location</param>
        /// <param name="accountId">The account of the location</param>
        /// <returns>Location for which an match was found, otherwise null</returns>
        public static Location RetrieveLocationById(Int32 locationId, int accountId)
        {
            // Retrieve the location from the database
            return GetLocationFromContainer(SiteProvider.Locations.RetrieveLocationById(locationId, accountId));
        }

        /// <summary>
        /// Returns the Location with the given HL7 mapping
        /// </summary>
        public static Location RetrieveLocationByHL7Mapping(Int32 accountId, string officeName)
        {
            // Retrieve the location from the database
            return GetLocationFromContainer(SiteProvider.Locations.RetrieveLocationByHL7Mapping(accountId, officeName));
        }    

        /// <summary>
        /// Retrieves a collection of Locations that are associated with the
        /// passed in Account AccountID from data storage.
        /// </summary>
        /// <param name="accountId">Account AccountID to whom the locations to be retrieved are owned by.</param>        
        /// <returns>Collection of Locations corresponding to Account</returns>
        public static List<Location> RetrieveLocationsByAccountId(Int32 accountId)
        {
            // Retrieve the locations from the database
            return GetLocationCollectionFromContainerCollection(SiteProvider.Locations.RetrieveLocationsByAccountId(accountId));
        }

        /// <summary>
        /// Returns the ID of a state by its name or abbreviation
        /// </summary>
        public static Int32 RetrieveStateId(string stateNameOrAbbr)
        {
            // Retrieve the state id from the database
            return SiteProvider.Locations.RetrieveStateId(stateNameOrAbbr);
        }

        #region Location Mappings
        
        /// <summary>
        /// Returns the provider's int result for the saved mapping.
        /// </summary>
        public static Int32 SaveLocationMapping(LocationMappingContainer mapping)
        {
            // Passed straight to the provider.
            return SiteProvider.Locations.SaveLocationMapping(mapping);
        }

        /// <summary>
        /// Adds a mapping; no result is returned.
        /// </summary>
        public static void LocationMappingsAdd(LocationMappingContainer mapping)
        {
            // Passed straight to the provider.
            SiteProvider.Locations.LocationMappingsAdd(mapping);
        }

        /// <summary>
        /// Removes the mapping described by the container.
        /// </summary>
        public static void LocationMappingsRemove(LocationMappingContainer mapping)
        {
            // Passed straight to the provider.
            SiteProvider.Locations.LocationMappingsRemove(mapping);
        }

        /// <summary>
        /// Every mapping in the account.
        /// </summary>
        public static List<LocationMappingContainer> LocationMappingsRetrieveAll(int accountId)
        {
            // Passed straight to the provider.
            return SiteProvider.Locations.LocationMappingsRetrieveAll(accountId);
        }

        /// <summary>
        /// Mappings for one location in the account.
        /// </summary>
        public static List<LocationMappingContainer> LocationMappingsRetrieveByLocation(int accountId, Int32 LocationId)
        {
            // Passed straight to the provider.
            return SiteProvider.Locations.LocationMappingsRetrieveByLocation(accountId, LocationId);
        }

        /// <summary>
        /// Removes all mappings for one location.
        /// </summary>
        public static void LocationMappingsRemoveByLocationId(int accountId, Int32 LocationId)
        {
            // Passed straight to the provider.
            SiteProvider.Locations.LocationMappingsRemoveByLocationId(accountId, LocationId);
        }


        /// <summary>
        /// Persists a locationHL7Mapping
        /// </summary>
        /// <param name="mapping">locationHL7Mapping data</param>
        /// <returns>id of the mapping on success or -1 on failure</returns>
        public static Int32 OutgoingLocationMappingPersist(LocationMappingContainer mapping)
        {
            // Save the location HL7 Mapping to the database
            return SiteProvider.Locations.OutgoingLocationMappingPersist(mapping);
        }

        /// <summary>
        /// Removes a locationHL7Mapping 
        /// </summary>
        /// <param name="mapping">locationHL7Mapping with the id to remove.  must contain valid accountId.</param>
        public static void OutgoingLocationMappingsRemove(LocationMappingContainer mapping)
        {
            // Remove the locationHL7Mapping from the database
            SiteProvider.Locations.OutgoingLocationMappingsRemove(mapping);
        }


        /// <summary>
        /// Locates a locationHL7Mapping
        /// </summary>
        /// <param name="accountId">Accountid of the Account.</param>
        /// <param name="locationId">id of the location.</param>        
        /// <returns>null if match is not found</returns>
        public static LocationMappingContainer OutgoingLocationMappingRetrieveByLocation(Int32 accountId, Int32 locationId)
        {
            // Returns null when no mapping matches.
            return SiteProvider.Locations.OutgoingLocationMappingRetrieveByLocation(accountId, locationId);
        }

        /// <summary>
        /// Locates all locationHL7Mapping
        /// </summary>
        /// <param name="accountId">Accountid of the Account.</param>        
        /// <returns>locationMapping</returns>
        public static List<LocationMappingContainer> OutgoingLocationMappingRetrieveByAccountId(int accountId)
        {
            // All outgoing mappings in the account.
            return SiteProvider.Locations.OutgoingLocationMappingRetrieveByAccountId(accountId);
        }


        #region Location Room Mapping

        /// <summary>
        /// Persists a locationRoomHL7Mapping
        /// </summary>
        /// <param name="mapping">locationHL7Mapping data</param>
        /// <returns>id of the mapping on success or -1 on failure</returns>
        public static Int32 OutgoingLocationRoomMappingPersist(LocationRoomMappingContainer mapping)
        {
            // Save the location HL7 Mapping to the database
            return SiteProvider.Locations.OutgoingLocationRoomMappingPersist(mapping);
        }

        /// <summary>
        /// Removes the locationRoomHL7Mappings of a location
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="locationId"></param>
        public static void OutgoingLocationRoomMappingsRemoveByLocation(int accountId, int locationId)
        {
            // Remove the locationRoomHL7Mappings from the database
            SiteProvider.Locations.OutgoingLocationRoomMappingsRemoveByLocation( accountId,  locationId);
        }

        /// <summary>
        /// Selects the active room within a location that is mapped
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="mappingId"></param>
       public static void OutgoingLocationRoomMappingsSelectMapping(int accountId, int mappingId, int locationId)
       {
            // Select the room mapping in the database
            SiteProvider.Locations.OutgoingLocationRoomMappingsSelectMapping( accountId,  mappingId,  locationId);
       }

       /// <summary>
       /// Locates a locationRoomMapping  by locationId
       /// </summary>
        /// <param name="accountId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public static List<LocationRoomMappingContainer> OutgoingLocationRoomMappingRetrieveByLocation(int accountId, int locationId)
        {
            // Retrieve this mapping
            return SiteProvider.Locations.OutgoingLocationRoomMappingRetrieveByLocation(accountId, locationId);
        }

        /// <summary>
        /// Locates a locationRoomMapping that is active by locationId
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public static LocationRoomMappingContainer OutgoingLocationRoomMappingRetrieveSelectedByLocation(int accountId, int locationId)
        {
            // Retrieve this mapping
            return SiteProvider.Locations.OutgoingLocationRoomMappingRetrieveSelectedByLocation(accountId, locationId);

        }


        #endregion



        #endregion

        /// <summary>
        /// Creates a Location from a location container
        /// </summary>
        /// <param name="container"></param>
        /// <returns>The location, or null if the container is null</returns>
        public static Location GetLocationFromContainer(LocationContainer container)
        {
            // Lets single lookups return null when there is no match, instead of throwing.
            if (container == null)
                return null;

            // The argument order must match the constructor, including stateName before stateAbbr;
            // swapping them would compile but mislabel the state.
            return new Location(container.LocationId, container.AccountId, container.Name, container.StreetAddress,
                container.StreetAddress2, container.City, container.StateId, container.StateName, container.StateAbbr, container.Postal, container.PhoneNumber,
                container.PhoneExt, container.MapUrl, container.HL7Mapping, container.Status, container.IsDeleted,
                container.DeletedById, container.DeletedByName, container.DeleteTimeStamp, container.phoneId);
        }

        /// <summary>
        /// Creates a list of Locations from a list of location containers
        /// </summary>
        /// <param name="recordSet"></param>
        /// <returns></returns>
        public static List<Location> GetLocationCollectionFromContainerCollection(List<LocationContainer> recordSet)
        {
            // Create the list in which we will store the locations
            List<Location> list = new List<Location>();

            // Create a new location object for each record            
            foreach (LocationContainer locationMapping in recordSet)
            {
                // A null container in the set would add a null entry rather than being skipped; an
                // empty set yields an empty list, while a null set throws.
                list.Add(GetLocationFromContainer(locationMapping));
            }

            // Return the results
            return list;
        }
    }
}
