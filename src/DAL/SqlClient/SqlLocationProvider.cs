/*
 * Creates, copies, updates and reads account locations, looks up state ids, and keeps incoming,
 * outgoing and room EMR mapping rows per location, all through SQL Server stored procedures. Every
 * method follows the same order. It opens a fresh SqlConnection from ConnectionString in a using
 * block, builds a stored-procedure SqlCommand with named parameters, and opens the connection. It
 * then passes the command to the ExecuteReader, ExecuteNonQuery or ExecuteScalar helper from
 * LocationProvider. Result rows are turned into container objects by the Get...FromDataReader
 * helpers. Integer results come back either from a column of the first row or from an output
 * parameter, and nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// SQL Server implementation of LocationProvider with no fields of its own. Each override opens
    /// and disposes its own connection, so no method here needs another to have run first.
    /// </summary>
    public class SqlLocationProvider : LocationProvider
    {
        /// <summary>
        /// Adds a location with SP_PELVELIN_AccountLocation_Add and returns the new id from the
        /// first result row, or 0 on no row or failure. All twelve arguments are added whatever
        /// their values, unlike LocationUpdate, which skips empty ones.
        /// </summary>
        public override int LocationInsert(int accountId, int repId, string name, string address, string address2, string city, int stateId,
            string postal, string phoneNumber, string phoneExt, string mapUrl, string hl7Mapping)
        {
            // Stays 0 when the procedure returns no rows or anything in the try block throws, so 0
            // is this method's failure value.
            int result = 0;
            {

                // The connection lives only for this call and is disposed when the using ends,
                // including on the return path inside it.
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLocation_Add", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                        cmd.Parameters.Add(new SqlParameter("@repId", repId));
                        cmd.Parameters.Add(new SqlParameter("@name", name));
                        cmd.Parameters.Add(new SqlParameter("@address", address));
                        cmd.Parameters.Add(new SqlParameter("@address2", address2));
                        cmd.Parameters.Add(new SqlParameter("@city", city));
                        cmd.Parameters.Add(new SqlParameter("@stateId", stateId));
                        cmd.Parameters.Add(new SqlParameter("@postal", postal));
                        cmd.Parameters.Add(new SqlParameter("@phoneNumber", phoneNumber));
                        cmd.Parameters.Add(new SqlParameter("@phoneExt", phoneExt));
                        cmd.Parameters.Add(new SqlParameter("@mapUrl", mapUrl));
                        cmd.Parameters.Add(new SqlParameter("@hl7Mapping", hl7Mapping));

                        // Open is outside the try, so a connection failure reaches the caller as
                        // an exception instead of turning into 0.
                        conn.Open();
                        try
                        {
                            // The id comes from the procedure's result set, so the procedure must
                            // select an intLocationId column for this method to return anything
                            // but 0.
                            SqlDataReader dr = ExecuteReader(cmd) as SqlDataReader;
                            if (dr.HasRows)
                            {
                                dr.Read();
                                // The value is turned into a string and parsed back. For example,
                                // 57 becomes "57" and then 57. DBNull becomes "", which
                                // Convert.ToInt32 rejects with FormatException, caught below as 0.
                                // Only the first row is read.
                                result = Convert.ToInt32(dr["intLocationId"].ToString());
                            }
                            else { result = 0; }
                        }
                        catch (Exception)
                        {
                            // Catches any failure from execution, reading or conversion; the
                            // exception itself is discarded and only the 0 result remains.
                            result = 0;
                        }
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// Copies a location of the account with SP_PELVELIN_Account_Offices_Duplicate and returns
        /// an integer from the first result row. It returns 0 when no row comes back or any step in
        /// the try throws.
        /// </summary>
        public override int LocationDuplicate(int accountId, int locationId)
        {
            int result = 0;
            {

                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Offices_Duplicate", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                        cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                        SqlParameter prm = new SqlParameter();
                        prm.Direction = ParameterDirection.Output;
                        prm.ParameterName = "@ReturnValue";
                        prm.Value = 0;
                        cmd.Parameters.Add(prm);

                        conn.Open();
                        try
                        {
                            SqlDataReader dr = ExecuteReader(cmd) as SqlDataReader;

                            if (dr.HasRows)
                            {
                                dr.Read();
                                // Reads a result column whose name is literally "@ReturnValue"; if
                                // the row has no such column the indexer throws, and the catch
                                // turns that into 0.
                                result = Convert.ToInt32(dr["@ReturnValue"].ToString());
                            }
                            else { result = 0; }
                        }
                        catch (Exception)
                        {
                            result = 0;
                        }
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// Updates a location with SP_PELVELIN_AccountLocation_Update and returns true only when
        /// ExecuteNonQuery reports more than zero rows. The three ids are always sent. Every other
        /// field is sent only when it has a value, so callers pass null or empty for fields they do
        /// not want to send.
        /// </summary>
        public override bool LocationUpdate(int locationId, int accountId, int repId,
            string name, string address, string address2, string city, int? stateId, string postal,
            string phoneNumber, string phoneExt, string mapUrl, string hl7Mapping, int? status)
        {
            bool result = false;
            {

                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLocation_Update", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                        cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                        cmd.Parameters.Add(new SqlParameter("@repId", repId));

                        // Null and empty strings are both treated as absent. For example, name ""
                        // and stateId null leave @name and @stateId off the command, so this
                        // method cannot send an empty string to blank a field.
                        if (!string.IsNullOrEmpty(name))
                            cmd.Parameters.Add(new SqlParameter("@name", name));
                        if (!string.IsNullOrEmpty(address))
                            cmd.Parameters.Add(new SqlParameter("@address", address));
                        if (!string.IsNullOrEmpty(address2))
                            cmd.Parameters.Add(new SqlParameter("@address2", address2));
                        if (!string.IsNullOrEmpty(city))
                            cmd.Parameters.Add(new SqlParameter("@city", city));
                        if (!string.IsNullOrEmpty(postal))
                            cmd.Parameters.Add(new SqlParameter("@postal", postal));
                        // Nullable ints are checked with HasValue, so stateId 0 is still sent as a
                        // real value; only null leaves @stateId out.
                        if (stateId.HasValue)
                            cmd.Parameters.Add(new SqlParameter("@stateId", stateId.Value));
                        if (!string.IsNullOrEmpty(phoneNumber))
                            cmd.Parameters.Add(new SqlParameter("@phoneNumber", phoneNumber));
                        if (!string.IsNullOrEmpty(phoneExt))
                            cmd.Parameters.Add(new SqlParameter("@phoneExt", phoneExt));
                        if (!string.IsNullOrEmpty(mapUrl))
                            cmd.Parameters.Add(new SqlParameter("@mapUrl", mapUrl));
                        if (!string.IsNullOrEmpty(hl7Mapping))
                            cmd.Parameters.Add(new SqlParameter("@hl7Mapping", hl7Mapping));
                        // Status can be set only here; LocationInsert takes no status argument.
                        if (status.HasValue)
                            cmd.Parameters.Add(new SqlParameter("@status", status.Value));

                        conn.Open();
                        // There is no try/catch here, unlike the insert, so database errors reach
                        // the caller as exceptions rather than coming back as false.
                        result = ExecuteNonQuery(cmd) > 0;
                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// Loads one location by location id and account id with
        /// SP_PELVELIN_AccountLocation_Retrieve and maps the first row with
        /// GetLocationContainerFromDataReader.
        /// </summary>
        public override LocationContainer RetrieveLocationById(int locationId, int accountId)
        {
            LocationContainer result = new LocationContainer();

            using (SqlConnection newSqlConnection = new SqlConnection(ConnectionString))
            {
                // Parameters are added before CommandType is set; the type only has to be in place
                // before the command runs.
                SqlCommand newSqlCommand = new SqlCommand("SP_PELVELIN_AccountLocation_Retrieve", newSqlConnection);
                newSqlCommand.Parameters.Add(new SqlParameter("@locationId", locationId));
                newSqlCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                newSqlCommand.CommandType = CommandType.StoredProcedure;
                newSqlConnection.Open();
                IDataReader objDataReader = ExecuteReader(newSqlCommand);

                objDataReader.Read();
                result = GetLocationContainerFromDataReader(objDataReader);
            }

            return result;
        }

        /// <summary>
        /// Finds the account's location whose mapping matches officeName, using
        /// SP_PELVELIN_AccountLocations_RetrieveByMapping. When no row matches, it returns the
        /// empty LocationContainer created first instead of null, so callers must tell "not found"
        /// from the container's contents.
        /// </summary>
        public override LocationContainer RetrieveLocationByHL7Mapping(int accountId, string officeName)
        {
            LocationContainer result = new LocationContainer();

            using (SqlConnection newSqlConnection = new SqlConnection(ConnectionString))
            {
                SqlCommand newSqlCommand = new SqlCommand("SP_PELVELIN_AccountLocations_RetrieveByMapping", newSqlConnection);
                newSqlCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                newSqlCommand.Parameters.Add(new SqlParameter("@officeName", officeName));
                
                newSqlCommand.CommandType = CommandType.StoredProcedure;
                newSqlConnection.Open();
                SqlDataReader objDataReader = ExecuteReader(newSqlCommand) as SqlDataReader;

                if (objDataReader.HasRows)
                {
                    // Only the first matching row is mapped; any later rows are ignored.
                    objDataReader.Read();
                    result = GetLocationContainerFromDataReader(objDataReader);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every location of the account from SP_PELVELIN_AccountLocation_RetrieveAll,
        /// mapped by GetLocationContainerCollectionFromDataReader.
        /// </summary>
        public override List<LocationContainer> RetrieveLocationsByAccountId(int accountId)
        {
            List<LocationContainer> result = new List<LocationContainer>();

            using (SqlConnection newSqlConnection = new SqlConnection(ConnectionString))
            {
                SqlCommand newSqlCommand = new SqlCommand("SP_PELVELIN_AccountLocation_RetrieveAll", newSqlConnection);
                newSqlCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                newSqlCommand.CommandType = CommandType.StoredProcedure;
                newSqlConnection.Open();
                IDataReader objDataReader = ExecuteReader(newSqlCommand);
                // The return sits inside the using, so the list is built while the connection is
                // still open, and the connection is disposed only after the helper returns.
                return GetLocationContainerCollectionFromDataReader(objDataReader);
            }
        }

        /// <summary>
        /// Turns a state name or abbreviation into its id through the stateId output parameter of
        /// SP_PELVELIN_States_GET_Id. It returns 0 whenever that output is not an int, for example
        /// when it comes back as DBNull.
        /// </summary>
        public override int RetrieveStateId(string stateNameOrAbbr)
        {
            int result = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_States_GET_Id", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@state", stateNameOrAbbr));
                    SqlParameter outpStateId = new SqlParameter();
                    outpStateId.Direction = ParameterDirection.Output;
                    outpStateId.ParameterName = "stateId";
                    // The starting value 0 is a boxed int; after the call the parameter holds
                    // whatever value the procedure assigned.
                    outpStateId.Value = 0;
                    cmd.Parameters.Add(outpStateId);

                    cmd.CommandType = CommandType.StoredProcedure;
                    conn.Open();
                    // The scalar result is discarded; the answer is read from the output parameter
                    // afterwards.
                    ExecuteScalar(cmd);
                    
                    try
                    {
                        // This is an unboxing cast, so only a boxed int succeeds. DBNull, or a
                        // boxed long or decimal, throws InvalidCastException, and the empty catch
                        // turns that into a result of 0.
                        result = (int)outpStateId.Value;
                    }
                    catch { }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds an incoming EMR mapping string for a location with
        /// SP_PELVELIN_EMRMappings_LocationAdd and returns the procedure's int "result" output
        /// parameter.
        /// </summary>
        public override int SaveLocationMapping(LocationMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationAdd", conn))
                {
                    cmd.Parameters.Add(new SqlParameter("@LocationId", mapping.LocationId));
                    cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                    SqlParameter outpResult = new SqlParameter();
                    outpResult.Direction = ParameterDirection.Output;
                    outpResult.ParameterName = "result";
                    outpResult.Value = 0;
                    cmd.Parameters.Add(outpResult);
                    cmd.CommandType = CommandType.StoredProcedure;

                    conn.Open();
                    ExecuteScalar(cmd);
                    // There is no catch here: a DBNull or non-int output makes this unboxing cast
                    // throw InvalidCastException to the caller, unlike RetrieveStateId, which
                    // falls back to 0.
                    return (int)outpResult.Value;
                }
            }
        }

        public override void LocationMappingsAdd(LocationMappingContainer mapping)
        {

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationAddUpdate", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                    cmd.Parameters.Add(new SqlParameter("@LocationId", mapping.LocationId));
                    cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                    SqlParameter outpResult = new SqlParameter();
                    outpResult.Direction = ParameterDirection.Output;
                    outpResult.ParameterName = "result";
                    outpResult.Value = 0;
                    cmd.Parameters.Add(outpResult);

                    conn.Open();

                    ExecuteNonQuery(cmd);

                }
            }
        }

        public override void LocationMappingsRemove(LocationMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationRemove", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                    cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                    cmd.Parameters.Add(new SqlParameter("@LocationId", mapping.LocationId));

                    conn.Open();

                    ExecuteNonQuery(cmd);

                }
            }
        }

        /// <summary>
        /// Lists the incoming mappings of one location for the account. The reader is handed to the
        /// collection helper without a prior Read.
        /// </summary>
        public override List<LocationMappingContainer> LocationMappingsRetrieveByLocation(int accountId, int LocationId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationMappingsByLocationId", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    cmd.Parameters.Add(new SqlParameter("@LocationId", LocationId));

                    conn.Open();

                    SqlDataReader dr = ExecuteReader(cmd) as SqlDataReader;
                    if (dr.HasRows)
                    {
                        // Returning inside both using blocks lets the helper consume the reader
                        // before the command and the connection are disposed.
                        return GetLocationMappingContainerCollectionFromDataReader(dr);
                    }
                }
            }
            // Reached only when the reader has no rows; a new empty list is returned on each such
            // call.
            return new List<LocationMappingContainer>();
        }

        public override List<LocationMappingContainer> LocationMappingsRetrieveAll(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationMappingsByAccountId", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    conn.Open();
                    SqlDataReader dr = ExecuteReader(cmd) as SqlDataReader;
                    if (dr.HasRows)
                    {
                        return GetLocationMappingContainerCollectionFromDataReader(dr);
                    }
                }
            }
            return new List<LocationMappingContainer>();
        }

        /// <summary>
        /// Removes all incoming mappings of one location in a single procedure call, whereas
        /// LocationMappingsRemove targets one mapping by its id and string.
        /// </summary>
        public override void LocationMappingsRemoveByLocationId(int accountId, int LocationId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationsRemoveByLocation", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    cmd.Parameters.Add(new SqlParameter("@LocationId", LocationId));

                    conn.Open();

                    ExecuteNonQuery(cmd);

                }
            }
        }

        /// <summary>
        /// Saves the outgoing mapping for a location with
        /// SP_PELVELIN_EMRMappings_OutgoingLocationAddUpdate and returns the int "result" output.
        /// Only the location id, account id and mapping string are sent; no mapping id is passed.
        /// </summary>
        public override int OutgoingLocationMappingPersist(LocationMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingLocationAddUpdate", conn))
                {
                    cmd.Parameters.Add(new SqlParameter("@LocationId", mapping.LocationId));

                    cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                    SqlParameter outpResult = new SqlParameter();
                    outpResult.Direction = ParameterDirection.Output;
                    outpResult.ParameterName = "result";
                    outpResult.Value = 0;
                    cmd.Parameters.Add(outpResult);
                    cmd.CommandType = CommandType.StoredProcedure;

                    conn.Open();

                    ExecuteScalar(cmd);

                    // Same unboxing rule as SaveLocationMapping: a DBNull or non-int output throws
                    // instead of returning a number.
                    return (int)outpResult.Value;

                }
            }
        }

        public override void OutgoingLocationMappingsRemove(LocationMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingLocationRemove", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                    cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                    cmd.Parameters.Add(new SqlParameter("@LocationId", mapping.LocationId));

                    conn.Open();

                    ExecuteNonQuery(cmd);

                }
            }
        }

        /// <summary>
        /// Returns a single outgoing mapping for a location. Only the first row is mapped, and an
        /// empty LocationMappingContainer is returned when there is no row.
        /// </summary>
        public override LocationMappingContainer OutgoingLocationMappingRetrieveByLocation(int accountId, int locationId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingLocationMappingByLocationId", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    cmd.Parameters.Add(new SqlParameter("@LocationId", locationId));

                    conn.Open();

                    SqlDataReader dr = ExecuteReader(cmd) as SqlDataReader;
                    if (dr.HasRows)
                    {
                        // Read must come before the single-row helper, whereas the collection
                        // helpers are handed the reader without a prior Read.
                        dr.Read();
                        return GetLocationMappingContainerFromDataReader(dr);
                    }
                }
            }
            return new LocationMappingContainer();
        }

        /// <summary>
        /// Lists all outgoing mappings of the account, or a new empty list when the reader has no
        /// rows.
        /// </summary>
        public override List<LocationMappingContainer> OutgoingLocationMappingRetrieveByAccountId(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingLocationMappingByAccountId", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                    conn.Open();

                    SqlDataReader dr = ExecuteReader(cmd) as SqlDataReader;
                    if (dr.HasRows)
                    {
                        return GetLocationMappingContainerCollectionFromDataReader(dr);
                    }
                }
            }

            return new List<LocationMappingContainer>();
        }

        /// <summary>
        /// Adds a room mapping for a location with SP_PELVELIN_EMRMappings_LocationRoomAdd, sending
        /// both MappingString and OutboundMapping. It returns the int "result" output under the
        /// same unboxing rule as the other persist methods.
        /// </summary>
        public override int OutgoingLocationRoomMappingPersist(LocationRoomMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationRoomAdd", conn))
                {
                    cmd.Parameters.Add(new SqlParameter("@locationId", mapping.LocationId));
                    cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                    cmd.Parameters.Add(new SqlParameter("@outboundMapping", mapping.OutboundMapping));
                    SqlParameter outpResult = new SqlParameter();
                    outpResult.Direction = ParameterDirection.Output;
                    outpResult.ParameterName = "result";
                    outpResult.Value = 0;
                    cmd.Parameters.Add(outpResult);
                    cmd.CommandType = CommandType.StoredProcedure;
                    conn.Open();
                    ExecuteScalar(cmd);
                    return (int)outpResult.Value;
                }
            }
        }

        /// <summary>
        /// Removes every room mapping of one location for the account in a single call to
        /// SP_PELVELIN_EMRMappings_LocationRoomsRemoveByLocation.
        /// </summary>
        public override void OutgoingLocationRoomMappingsRemoveByLocation(int accountId, int locationId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationRoomsRemoveByLocation", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    conn.Open();
                    ExecuteNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Passes the chosen mappingId together with the location id and account id to
        /// SP_PELVELIN_EMRMappings_LocationRoomsSelectMapping and returns nothing; what selecting
        /// changes is defined by that procedure.
        /// </summary>
        public override void OutgoingLocationRoomMappingsSelectMapping(int accountId, int mappingId, int locationId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationRoomsSelectMapping", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@mappingId", mappingId));
                    cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                    conn.Open();

                    ExecuteNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Lists all room mappings of a location for the account, or a new empty list when the
        /// reader has no rows.
        /// </summary>
        public override List<LocationRoomMappingContainer> OutgoingLocationRoomMappingRetrieveByLocation(int accountId, int locationId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationRoomMappingsByLocationId", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    cmd.Parameters.Add(new SqlParameter("@LocationId", locationId));

                    conn.Open();

                    SqlDataReader dr = ExecuteReader(cmd) as SqlDataReader;
                    if (dr.HasRows)
                    {
                        return GetLocationRoomMappingContainerCollectionFromDataReader(dr);
                    }
                }
            }
            return new List<LocationRoomMappingContainer>();
        }

        /// <summary>
        /// Returns the room mapping row that
        /// SP_PELVELIN_EMRMappings_LocationRoomMappingsSelectedByLocationId reports for the
        /// location, mapping only the first row. An empty LocationRoomMappingContainer is returned
        /// when no row comes back.
        /// </summary>
        public override LocationRoomMappingContainer OutgoingLocationRoomMappingRetrieveSelectedByLocation(int accountId, int locationId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {

                using (SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_LocationRoomMappingsSelectedByLocationId", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    cmd.Parameters.Add(new SqlParameter("@locationId", locationId));

                    conn.Open();

                    SqlDataReader dr = ExecuteReader(cmd) as SqlDataReader;
                    if (dr.HasRows)
                    {
                        dr.Read();
                        return GetLocationRoomMappingContainerFromDataReader(dr);
                    }
                }
            }
            return new LocationRoomMappingContainer();
        }
    }
}
