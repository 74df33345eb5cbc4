/*
 * Drives the Location business layer through its static calls and checks what it reads back:
 * adding and listing locations, partial updates limited to one account, the Deleted and Active
 * statuses with who deleted, duplication, state id lookup, HL7 lookup, incoming and outgoing
 * mapping upkeep, and choosing one outgoing room. State and member rows are written as raw SQL
 * through Db.Insert, and locations through the Add helper. Each test keys its rows to an account
 * id from Db.NewId. Lookups made with a second Db.NewId value are expected to find nothing, and
 * they return empty lists or containers with a zero id rather than null.
 */
using System;
using System.Linq;
using PELVELIN.BLL.Location;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class LocationTests
    {
        /// <summary>
        /// The int that Db.Insert hands back is the value the tests compare with a location's
        /// StateId and with RetrieveStateId.
        /// </summary>
        static int State(string code, string name) =>
            Db.Insert("INSERT INTO State (strStateCode, strStateName) VALUES (@c, @n)", ("@c", code), ("@n", name));

        /// <summary>
        /// Every address and phone field is fixed, so tests can assert them as constants. Only the
        /// map URL and the HL7 mapping vary with the name. A null hl7 falls back to the name plus
        /// -HL7, so North gets North-HL7, and stateId defaults to 0 when no state row is wanted.
        /// </summary>
        static int Add(int accountId, string name, int stateId = 0, string hl7 = null) =>
            Location.Insert(accountId, Db.NewId(), name, "1 Main St", "Suite 2", "Austin", stateId, "78701", "512-555-0100", "12",
                "http://map/" + name, hl7 ?? name + "-HL7");

        [Fact]
        public void InsertedLocationsComeBackByAccountAndById()
        {
            int accountId = Db.NewId(), texas = State("TX", "Texas");
            int north = Add(accountId, "North", texas);
            int downtown = Add(accountId, "Downtown", texas);
            Add(Db.NewId(), "Elsewhere");

            var all = Location.RetrieveLocationsByAccountId(accountId);

            // North was added first, yet the expected order is Downtown then North, so the listing
            // is not in insertion order; this pair fits ordering by name.
            Assert.Equal(new[] { downtown, north }, all.Select(l => l.LocationId));
            // StateAbbr and StateName come from the State row that StateId points at, not from the
            // location itself.
            Assert.All(all, l => Assert.Equal(new object[] { accountId, texas, "TX", "Texas", "1 Main St", "Suite 2", "Austin", "78701", "512-555-0100", "12" },
                new object[] { l.AccountId, l.StateId, l.StateAbbr, l.StateName, l.StreetAddress, l.StreetAddress2, l.City, l.Postal, l.PhoneNumber, l.PhoneExt }));
            var one = Location.RetrieveLocationById(north, accountId);
            Assert.Equal(new object[] { "North", "http://map/North", "North-HL7", 0, false }, new object[] { one.Name, one.MapUrl, one.HL7Mapping, one.Status, one.IsDeleted });
            // An account that does not own the id still gets an object back, only with LocationId
            // 0, so callers check the id rather than null.
            Assert.Equal(0, Location.RetrieveLocationById(north, Db.NewId()).LocationId);
            Assert.Empty(Location.RetrieveLocationsByAccountId(Db.NewId()));
        }

        [Fact]
        public void UpdateChangesOnlyTheFieldsGivenAndOnlyInItsAccount()
        {
            int accountId = Db.NewId(), ohio = State("OH", "Ohio");
            int id = Add(accountId, "Old");

            // Null arguments leave their fields untouched. Afterwards only the name, city, state,
            // extension and HL7 mapping differ, while the street, postal code and map URL keep
            // what Add gave them.
            Assert.True(Location.Update(id, accountId, 0, "New", null, "", "Dayton", ohio, null, null, "34", null, "NEW-HL7", null));
            // The same id under another account is refused with false, and the name read back
            // below is still New.
            Assert.False(Location.Update(id, Db.NewId(), 0, "Other", null, null, null, null, null, null, null, null, null, null));

            var l = Location.RetrieveLocationById(id, accountId);
            Assert.Equal(new object[] { "New", "1 Main St", "Suite 2", "Dayton", ohio, "OH", "78701", "34", "http://map/Old", "NEW-HL7" },
                new object[] { l.Name, l.StreetAddress, l.StreetAddress2, l.City, l.StateId, l.StateAbbr, l.Postal, l.PhoneExt, l.MapUrl, l.HL7Mapping });
        }

        [Fact]
        public void TheDeletedStatusRecordsWhoDeletedItAndActiveRestores()
        {
            int accountId = Db.NewId();
            // This member supplies the rep id recorded as the deleter and, through its first and
            // last name, the DeletedByName.
            int repId = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, 'Ana', 'Ruiz')", ("@a", accountId));
            int id = Add(accountId, "Closing");

            Location.Update(id, accountId, repId, null, null, null, null, null, null, null, null, null, null, (int)LocationStatus.Deleted);
            var deleted = Location.RetrieveLocationById(id, accountId);
            Location.Update(id, accountId, repId, null, null, null, null, null, null, null, null, null, null, (int)LocationStatus.Active);
            var restored = Location.RetrieveLocationById(id, accountId);

            // Deleted reads back as Status 1 with IsDeleted true, and the member's names are
            // joined by one space. The location name is unchanged because every field argument was
            // null.
            Assert.Equal(new object[] { 1, true, repId, "Ana Ruiz", "Closing" }, new object[] { deleted.Status, deleted.IsDeleted, deleted.DeletedById, deleted.DeletedByName, deleted.Name });
            Assert.True(deleted.DeleteTimeStamp > DateTime.Now.AddDays(-2));
            // Going back to Active clears the delete record: deleter 0, an empty name rather than
            // null, and DateTime.MinValue for the time.
            Assert.Equal(new object[] { 0, false, 0, "", DateTime.MinValue }, new object[] { restored.Status, restored.IsDeleted, restored.DeletedById, restored.DeletedByName, restored.DeleteTimeStamp });
        }

        [Fact]
        public void DuplicateCopiesALocationOfTheAccount()
        {
            int accountId = Db.NewId(), texas = State("TX", "Texas");
            int id = Add(accountId, "Main", texas);

            int copy = Location.Duplicate(accountId, id);

            Assert.NotEqual(0, copy);
            Assert.NotEqual(id, copy);
            var c = Location.RetrieveLocationById(copy, accountId);
            // The copy keeps the source's name unchanged, along with its address, state and HL7
            // mapping.
            Assert.Equal(new object[] { "Main", "1 Main St", "Austin", texas, "Main-HL7" }, new object[] { c.Name, c.StreetAddress, c.City, c.StateId, c.HL7Mapping });
            // Duplicating under an account that does not own the source returns 0, and the count
            // of two below shows that no row was added.
            Assert.Equal(0, Location.Duplicate(Db.NewId(), id));
            Assert.Equal(2, Location.RetrieveLocationsByAccountId(accountId).Count);
        }

        [Fact]
        public void AStateIdIsFoundByCodeOrName()
        {
            // The code and name are built from Db.NewId values rather than fixed text like TX,
            // which other tests insert more than once.
            string code = "S" + Db.NewId(), name = "State " + Db.NewId();
            int id = State(code, name);

            Assert.Equal(id, Location.RetrieveStateId(code));
            // The name lookup ignores case and surrounding spaces: the lower-cased name padded
            // with a space on each side still finds the row, and an unknown text gives 0.
            Assert.Equal(id, Location.RetrieveStateId(" " + name.ToLower() + " "));
            Assert.Equal(0, Location.RetrieveStateId("Atlantis " + Db.NewId()));
        }

        [Fact]
        public void TheHL7LookupMatchesTheLocationsMappingOrAnIncomingMapping()
        {
            int accountId = Db.NewId();
            int north = Add(accountId, "North", hl7: "NORTH"), south = Add(accountId, "South", hl7: "SOUTH");
            // This gives South a second string that resolves to it, besides its own HL7 code.
            Location.SaveLocationMapping(new LocationMappingContainer { AccountId = accountId, LocationId = south, MappingString = "South Office" });

            Assert.Equal(north, Location.RetrieveLocationByHL7Mapping(accountId, "NORTH").LocationId);
            // The lookup checks the saved incoming mapping strings as well as each location's own
            // HL7 field, and it is scoped to the account.
            Assert.Equal(south, Location.RetrieveLocationByHL7Mapping(accountId, "South Office").LocationId);
            Assert.Equal(0, Location.RetrieveLocationByHL7Mapping(accountId, "West").LocationId);
            Assert.Equal(0, Location.RetrieveLocationByHL7Mapping(Db.NewId(), "NORTH").LocationId);
        }

        [Fact]
        public void IncomingLocationMappingsAreSavedUpdatedAndRemoved()
        {
            int accountId = Db.NewId();
            int north = Add(accountId, "North"), south = Add(accountId, "South");
            // With Id 0 in the container, both SaveLocationMapping and LocationMappingsAdd create
            // a row; the first also returns the new id.
            int n1 = Location.SaveLocationMapping(new LocationMappingContainer { AccountId = accountId, LocationId = north, MappingString = "N1" });
            Location.LocationMappingsAdd(new LocationMappingContainer { AccountId = accountId, LocationId = north, MappingString = "N2" });
            Location.LocationMappingsAdd(new LocationMappingContainer { AccountId = accountId, LocationId = south, MappingString = "S1" });

            var forNorth = Location.LocationMappingsRetrieveByLocation(accountId, north);
            // Mappings of one location come back in the order they were added, each with the
            // location's name.
            Assert.Equal(new[] { "N1", "N2" }, forNorth.Select(m => m.MappingString));
            Assert.Equal(n1, forNorth[0].Id);
            Assert.All(forNorth, m => Assert.Equal("North", m.LocationName));

            forNorth[1].MappingString = "N2b";
            // A retrieved container has its Id set, so adding it again edits that row in place:
            // the account list below holds N2b and no N2.
            Location.LocationMappingsAdd(forNorth[1]);
            Location.LocationMappingsRemove(forNorth[0]);
            Assert.Equal(new[] { "N2b", "S1" }, Location.LocationMappingsRetrieveAll(accountId).Select(m => m.MappingString));

            // This drops every incoming mapping of North in one call and leaves South's mappings
            // alone.
            Location.LocationMappingsRemoveByLocationId(accountId, north);
            Assert.Equal(south, Location.LocationMappingsRetrieveAll(accountId).Single().LocationId);
            Assert.Empty(Location.LocationMappingsRetrieveByLocation(accountId, north));
        }

        [Fact]
        public void AnOutgoingLocationMappingIsOnePerLocation()
        {
            int accountId = Db.NewId();
            int north = Add(accountId, "North"), south = Add(accountId, "South");

            // Outgoing mappings are one per location. The second call for North returns the same
            // id and replaces N1 with N2 rather than adding a row.
            int id = Location.OutgoingLocationMappingPersist(new LocationMappingContainer { AccountId = accountId, LocationId = north, MappingString = "N1" });
            int same = Location.OutgoingLocationMappingPersist(new LocationMappingContainer { AccountId = accountId, LocationId = north, MappingString = "N2" });
            Location.OutgoingLocationMappingPersist(new LocationMappingContainer { AccountId = accountId, LocationId = south, MappingString = "S1" });

            Assert.Equal(id, same);
            var mapping = Location.OutgoingLocationMappingRetrieveByLocation(accountId, north);
            Assert.Equal(new object[] { id, "N2", "North" }, new object[] { mapping.Id, mapping.MappingString, mapping.LocationName });
            Assert.Equal(new[] { "N2", "S1" }, Location.OutgoingLocationMappingRetrieveByAccountId(accountId).Select(m => m.MappingString));

            Location.OutgoingLocationMappingsRemove(mapping);

            // After removal, North's lookup gives a zero-id container while South's row remains.
            Assert.Equal(0, Location.OutgoingLocationMappingRetrieveByLocation(accountId, north).Id);
            Assert.Equal(south, Location.OutgoingLocationMappingRetrieveByAccountId(accountId).Single().LocationId);
        }

        [Fact]
        public void OneRoomOfALocationIsSelected()
        {
            int accountId = Db.NewId();
            int north = Add(accountId, "North");
            // Builds a room for North whose outbound mapping is the room name plus -out.
            LocationRoomMappingContainer Room(string name) =>
                new LocationRoomMappingContainer { AccountId = accountId, LocationId = north, MappingString = name, OutboundMapping = name + "-out" };
            int room1 = Location.OutgoingLocationRoomMappingPersist(Room("Room 1"));
            int room2 = Location.OutgoingLocationRoomMappingPersist(Room("Room 2"));

            // Before any selection, the selected-room lookup returns Id 0 rather than null.
            Assert.Equal(0, Location.OutgoingLocationRoomMappingRetrieveSelectedByLocation(accountId, north).Id);
            // The arguments are the account, the room id, then the location id.
            Location.OutgoingLocationRoomMappingsSelectMapping(accountId, room2, north);
            var rooms = Location.OutgoingLocationRoomMappingRetrieveByLocation(accountId, north);
            Assert.Equal(new[] { room1, room2 }, rooms.Select(r => r.Id));
            // Rooms come back in insertion order, and only the chosen room reads Selected.
            Assert.Equal(new[] { false, true }, rooms.Select(r => r.Selected));
            var selected = Location.OutgoingLocationRoomMappingRetrieveSelectedByLocation(accountId, north);
            Assert.Equal(new object[] { room2, "Room 2", "Room 2-out", "North" }, new object[] { selected.Id, selected.MappingString, selected.OutboundMapping, selected.LocationName });

            // Choosing another room moves the selection, so the lookup now returns Room 1.
            Location.OutgoingLocationRoomMappingsSelectMapping(accountId, room1, north);
            Assert.Equal(room1, Location.OutgoingLocationRoomMappingRetrieveSelectedByLocation(accountId, north).Id);

            Location.OutgoingLocationRoomMappingsRemoveByLocation(accountId, north);
            Assert.Empty(Location.OutgoingLocationRoomMappingRetrieveByLocation(accountId, north));
        }
    }
}
