/*
 * Defines the data-access contract for practice locations. It covers creating, updating and
 * reading locations by id, by account or by an HL7 office name, turning state text into an id, and
 * copying a location. It also keeps incoming and outgoing location mappings and outgoing room
 * mappings. Every Retrieve method takes an account id. LocationStatus fixes the numbers of the two
 * location states.
 */
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.Location
{
    /// <summary>
    /// Active is 0 and Deleted is 1, so Active is what a default-initialized value holds, and
    /// renumbering changes what any stored int cast to this enum means.
    /// </summary>
    public enum LocationStatus
    {
        Active = 0,
        Deleted = 1,
    }

    public interface ILocationDal
    {
        /// <summary>
        /// stateId is a plain int here, while Update takes it as int?, so only Update lets a caller
        /// pass no state.
        /// </summary>
        int Insert(int accountId,
                    int repId,
                    string name,
                    string address,
                    string address2,
                    string city,
                    int stateId,
                    string postal,
                    string phoneNumber,
                    string phoneExt,
                    string mapUrl,
                    string hl7Mapping);

        /// <summary>
        /// stateId and status are nullable, unlike in Insert, and the result is a bool rather than
        /// an int.
        /// </summary>
        bool Update(int locationId,
                    int accountId,
                    int repId,
                    string name,
                    string address,
                    string address2,
                    string city,
                    int? stateId,
                    string postal,
                    string phoneNumber,
                    string phoneExt,
                    string mapUrl,
                    string hl7Mapping,
                    int? status);

        Location RetrieveLocationById(int locationId, int accountId);
        /// <summary>
        /// Finds one Location by account plus an office-name string instead of by id.
        /// </summary>
        Location RetrieveLocationByHL7Mapping(int accountId, string officeName);
        List<Location> RetrieveLocationsByAccountId(int accountId);
        /// <summary>
        /// A single string carries either a state name or an abbreviation, and an int id comes
        /// back.
        /// </summary>
        int GetStateId(string stateNameOrAbbr);
        int Duplicate(int accountId, int locationId);

        /// <summary>
        /// Location Mapping Methods
        /// </summary>
        int SaveLocationMapping(LocationMappingContainer mapping);
        void LocationMappingsAdd(LocationMappingContainer mapping);
        void LocationMappingsRemove(LocationMappingContainer mapping);
        List<LocationMappingContainer> LocationMappingsRetrieveByLocation(int accountId, int LocationId);
        List<LocationMappingContainer> LocationMappingsRetrieveAll(int accountId);
        void LocationMappingsRemoveByLocationId(int accountId, int LocationId);

        /// <summary>
        /// Outgoing Location Mapping
        /// </summary>
        int OutgoingLocationMappingPersist(LocationMappingContainer mapping);
        void OutgoingLocationMappingsRemove(LocationMappingContainer mapping);
        /// <summary>
        /// Returns a single container per location, whereas the incoming
        /// LocationMappingsRetrieveByLocation returns a list.
        /// </summary>
        LocationMappingContainer OutgoingLocationMappingRetrieveByLocation(int accountId, int locationId);
        List<LocationMappingContainer> OutgoingLocationMappingRetrieveByAccountId(int accountId);

        /// <summary>
        /// Outgoing Location Room Mapping
        /// </summary>
        int OutgoingLocationRoomMappingPersist(LocationRoomMappingContainer mapping);
        void OutgoingLocationRoomMappingsRemoveByLocation(int accountId, int locationId);
        void OutgoingLocationRoomMappingsSelectMapping(int accountId, int mappingId, int locationId);
        List<LocationRoomMappingContainer> OutgoingLocationRoomMappingRetrieveByLocation(int accountId, int locationId);
        LocationRoomMappingContainer OutgoingLocationRoomMappingRetrieveSelectedByLocation(int accountId, int locationId);
    }
}
