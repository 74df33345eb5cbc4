/*
 * Abstract data source for account locations and their mappings. On first use, Instance creates
 * one provider whose concrete type and connection settings come from the locations configuration
 * section. Concrete subclasses implement the inserts, updates, lookups and mapping persistence
 * declared here and build their results through the protected factories. The single-row factories
 * read the reader's current row, while the collection factories advance the reader through all
 * remaining rows.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PELVELIN.DAL
{
    public abstract class LocationProvider : DataAdapter
    {
        #region Singleton Implementation
        /// <summary>
        /// Assigned only inside Instance and shared by every caller afterward.
        /// </summary>
        static LocationProvider instance;

        /// <summary>
        /// Same lazy reflection pattern as the member provider, but driven by the Locations
        /// settings. A name that Type.GetType cannot resolve makes Activator.CreateInstance throw,
        /// and a type not derived from LocationProvider makes the cast throw.
        /// </summary>
        public static LocationProvider Instance
        {
            get
            {
                if (instance == null)
                    instance = (LocationProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Locations.ProviderType));
                return instance;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Copies the Locations section's connection string and caching settings into the
        /// DataAdapter base for every subclass instance.
        /// </summary>
        public LocationProvider()
        {
            ConnectionString = ConfigManager.Settings.Locations.ConnectionString;
            EnableCaching = ConfigManager.Settings.Locations.EnableCaching;
            CacheDuration = ConfigManager.Settings.Locations.CacheDuration;
        }

        #endregion

        #region Abstract Methods
        public abstract int LocationInsert(int accountId, int repId, string name, string address, string address2, string city, int stateId, string postal, string phoneNumber, string phoneExt, string mapUrl, string hl7Mapping);
        public abstract int LocationDuplicate(int accountId, int locationId);
        /// <summary>
        /// stateId and status are nullable here, unlike in LocationInsert, so callers can pass null
        /// for them; what null does is decided by the implementation.
        /// </summary>
        public abstract bool LocationUpdate(int locationId, int accountId, int repId, string name, string address, string address2, string city, int? stateId, string postal, string phoneNumber, string phoneExt, string mapUrl, string hl7Mapping, int? status);

        public abstract LocationContainer RetrieveLocationById(int locationId, int accountId);
        public abstract List<LocationContainer> RetrieveLocationsByAccountId(int accountId);
        public abstract LocationContainer RetrieveLocationByHL7Mapping(int accountId, string officeName);
        public abstract int RetrieveStateId(string stateNameOrAbbr);

        public abstract int SaveLocationMapping(LocationMappingContainer mapping);

        public abstract void LocationMappingsAdd(LocationMappingContainer mapping);
        public abstract void LocationMappingsRemove(LocationMappingContainer mapping);

        public abstract List<LocationMappingContainer> LocationMappingsRetrieveByLocation(int accountId, int LocationId);

        public abstract List<LocationMappingContainer> LocationMappingsRetrieveAll(int accountId);

        public abstract void LocationMappingsRemoveByLocationId(int accountId, int LocationId);
        #endregion

        #region Outgoing Mapping Methods

        /// <summary>
        /// Outgoing location mappings: retrieval by location returns a single container, whereas
        /// the incoming LocationMappingsRetrieveByLocation returns a list.
        /// </summary>
        public abstract int OutgoingLocationMappingPersist(LocationMappingContainer mapping);
        public abstract void OutgoingLocationMappingsRemove(LocationMappingContainer mapping);
        public abstract LocationMappingContainer OutgoingLocationMappingRetrieveByLocation(int accountId, int locationId);
        public abstract List<LocationMappingContainer> OutgoingLocationMappingRetrieveByAccountId(int accountId);

        /// <summary>
        /// Room mappings carry a Selected flag on each row. SelectMapping takes a mapping id and a
        /// location id, and RetrieveSelectedByLocation returns one container where
        /// RetrieveByLocation returns the list.
        /// </summary>
        public abstract int OutgoingLocationRoomMappingPersist(LocationRoomMappingContainer mapping);
        public abstract void OutgoingLocationRoomMappingsRemoveByLocation(int accountId, int locationId);
        public abstract void OutgoingLocationRoomMappingsSelectMapping(int accountId, int mappingId, int locationId);
        public abstract List<LocationRoomMappingContainer> OutgoingLocationRoomMappingRetrieveByLocation(int accountId, int locationId);
        public abstract LocationRoomMappingContainer OutgoingLocationRoomMappingRetrieveSelectedByLocation(int accountId, int locationId);

        #endregion

        #region Entity Factories

        /// <summary>
        /// Reads the current row without advancing it; the state id, code and name all come from
        /// that row. DeletedByName joins strDeleteFirstName and strDeleteLastName with a space and
        /// trims the result. So "Ann" and "Lee" give "Ann Lee", a lone "Lee" gives "Lee", and two
        /// empty names give an empty string.
        /// </summary>
        protected virtual LocationContainer GetLocationContainerFromDataReader(IDataReader reader)
        {
            return new LocationContainer
            {
                LocationId = GetInteger(reader, "intOfficeId"),
                AccountId = GetInteger(reader, "intAccountId"),
                Name = GetString(reader, "strLocationName"),
                Status = GetInteger(reader, "intStatus"),
                StreetAddress = GetString(reader, "strAddress"),
                StreetAddress2 = GetString(reader, "strAddress2"),
                City = GetString(reader, "strCity"),
                StateId = GetInteger(reader, "intState"),
                StateAbbr = GetString(reader, "strStateCode"),
                StateName = GetString(reader, "strStateName"),
                Postal = GetString(reader, "intZipCode"),
                PhoneNumber = GetString(reader, "strPhone"),
                PhoneExt = GetString(reader, "strExtension"),
                IsDeleted = GetBoolean(reader, "IsDeleted"),
                DeletedById = GetInteger(reader, "DeletedBY"),
                DeleteTimeStamp = GetDateTime(reader, "DtDeleted"),
                MapUrl = GetString(reader, "strMapUrl"),
                HL7Mapping = GetString(reader, "HL7Location"),
                DeletedByName = (string.Format("{0} {1}", GetString(reader, "strDeleteFirstName"), GetString(reader, "strDeleteLastName"))).Trim(),
                phoneId = GetInteger(reader, "intPhoneId")

            };
        }

        /// <summary>
        /// Calls Read until it returns false and adds one location per row. An empty result gives
        /// an empty list, and the reader is left at the end of its result.
        /// </summary>
        protected virtual List<LocationContainer> GetLocationContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<LocationContainer>();

            while (reader.Read())
            {
                collection.Add(GetLocationContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Reads the current row of an incoming location mapping: strMapping is paired with
        /// intLocationId, and strLocationName is joined from the same row.
        /// </summary>
        protected virtual LocationMappingContainer GetLocationMappingContainerFromDataReader(IDataReader reader)
        {
            return new LocationMappingContainer
            {
                Id = GetInteger(reader, "Id"),
                MappingString = GetString(reader, "strMapping"),
                LocationId = GetInteger(reader, "intLocationId"),
                LocationName = GetString(reader, "strLocationName"),
                AccountId = GetInteger(reader, "intAccountId")
            };
        }

        /// <summary>
        /// Read-to-end loop producing one location mapping per row.
        /// </summary>
        protected virtual List<LocationMappingContainer> GetLocationMappingContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<LocationMappingContainer>();

            while (reader.Read())
            {
                collection.Add(GetLocationMappingContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Room-mapping rows use unprefixed column names. They add OutboundMapping and the Selected
        /// flag to the usual mapping fields.
        /// </summary>
        protected virtual LocationRoomMappingContainer GetLocationRoomMappingContainerFromDataReader(IDataReader reader)
        {
            return new LocationRoomMappingContainer
            {
                Id = GetInteger(reader, "Id"),
                MappingString = GetString(reader, "MappingString"),
                OutboundMapping = GetString(reader, "OutboundMapping"),
                LocationId = GetInteger(reader, "LocationId"),
                LocationName = GetString(reader, "LocationName"),
                Selected = GetBoolean(reader, "Selected"),
                AccountId = GetInteger(reader, "AccountId")
            };
        }

        /// <summary>
        /// Read-to-end loop producing one room mapping per row, including its Selected flag.
        /// </summary>
        protected virtual List<LocationRoomMappingContainer> GetLocationRoomMappingContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<LocationRoomMappingContainer>();

            while (reader.Read())
            {
                collection.Add(GetLocationRoomMappingContainerFromDataReader(reader));
            }

            return collection;
        }

        #endregion
    }
}
