/*
 * Implements lead-source data access on SQL Server by calling one stored procedure per operation,
 * each over its own connection that a using block closes on return or on exception. Each
 * database-backed method builds a SqlCommand with the procedure name, marks it as a stored
 * procedure, adds named parameters, opens the connection and passes the command to the inherited
 * ExecuteReader, ExecuteNonQuery or ExecuteScalar helpers. Readers are mapped into containers by
 * inherited helpers while still inside the using block, because the connection is disposed as soon
 * as the method returns. Single-row lookups return a new, empty container rather than null when
 * nothing matches. Several writes report their outcome through an output parameter that the
 * procedure fills.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using System.Data;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// SQL Server implementation of LeadSourceProvider.
    /// </summary>
    public class SqlLeadSourceProvider : LeadSourceProvider
    {
        /// <summary>
        /// Sets nothing up; every method reads ConnectionString, which this class never assigns.
        /// </summary>
        public SqlLeadSourceProvider(){}

        /// <summary>
        /// Retrieves a list of Lead Sources by account id
        /// </summary>
        public override List<LeadSourceContainer> GetByAccountId(int accountId)
        {
            // A fresh connection is used for each call and nothing is shared between methods. The
            // using block disposes it even if execution or mapping throws.
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSources_RetrieveByAccountId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;
                // The account id is sent as a typed, named parameter, so it never becomes part of
                // the SQL text. Which lead sources belong to the account is decided by the
                // procedure alone.
                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));

                // The connection must be open before ExecuteReader runs, because the command is
                // bound to this connection.
                conn.Open();
                IDataReader r = ExecuteReader(sqlComm);
                // The return expression is evaluated before the using block disposes the
                // connection, so the mapping helper still reads from an open connection.
                return GetLeadSourceContainerCollectionFromDataReader(r);
            }
        }
        
        /// <summary>
        /// Retrieves a list of Referrers
        /// </summary>
        public override List<LeadSourceContainer> GetReferrer()
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // No parameters are sent, so the procedure alone decides which referrers come
                // back. Its rows go through the same mapping helper as lead sources, so referrers
                // arrive as LeadSourceContainer items.
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_Referrer_Retrieve", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;
                
                conn.Open();
                IDataReader r = ExecuteReader(sqlComm);
                return GetLeadSourceContainerCollectionFromDataReader(r);
            }
        }
        
        /// <summary>
        /// Retrieves a list of all Referrer
        /// </summary>
        public override List<LeadSourceContainer> RetrieveAllReferrers()
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // This call differs from GetReferrer only in the procedure it names. Any
                // difference between the two result sets comes from those procedures, not from
                // this code.
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_Referrer_RetrieveAll", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                IDataReader r = ExecuteReader(sqlComm);
                return GetLeadSourceContainerCollectionFromDataReader(r);
            }
        }

       

        /// <summary>
        /// Retrieves a list of Lead Sources by partner id
        /// </summary>
        public override List<LeadSourceContainer> GetByPartnerId(int partnerId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSources_RetrieveByPartnerId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;
                // With CommandType.StoredProcedure, SqlClient sends parameters by name.
                // "@partnerId" must therefore match the procedure's declared parameter, or the
                // call fails when executed.
                sqlComm.Parameters.Add(new SqlParameter("@partnerId", partnerId));

                conn.Open();
                IDataReader r = ExecuteReader(sqlComm);
                return GetLeadSourceContainerCollectionFromDataReader(r);
            }
        }

        /// <summary>
        /// Retrieves a list of all hidden Lead Sources
        /// </summary>
        public override List<LeadSourceContainer> RetrieveAllHiddentLeadSources()
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // No account or partner filter is passed, so any scoping of the hidden list is
                // left to the procedure.
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSources_RetrieveAllHidden", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;
                
                conn.Open();
                IDataReader r = ExecuteReader(sqlComm);
                return GetLeadSourceContainerCollectionFromDataReader(r);
            }
        }

        /// <summary>
        /// Gets LeadSource container by id
        /// </summary>
        public override LeadSourceContainer GetById(int leadSourceId)
        {
            // The method starts with an empty container, so an unknown id yields that empty object
            // rather than null. Callers must inspect its contents to tell a miss from a hit.
            LeadSourceContainer container = new LeadSourceContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSources_RetrieveById", conn);

                // Here parameters are added before CommandType is set. The order of these two
                // steps does not matter, as long as both happen before execution.
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                // The cast to SqlDataReader is what exposes HasRows, which the IDataReader
                // interface does not have.
                SqlDataReader r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    // Only the first row is read and mapped. If the procedure returns several
                    // rows, the rest are ignored.
                    r.Read();
                    container = GetLeadSourceContainerFromDataReader(r);
                }
                return container;
            }
        }

        /// <summary>
        /// Gets LeadSource container by name and account id
        /// </summary>
        public override LeadSourceContainer GetByNameAndAccountId(int accountId, string leadSourceName)
        {
            LeadSourceContainer container = new LeadSourceContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSources_RetrieveByAccountIdAndName", conn);

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The name is sent exactly as given, without the Trim that CreateOrUpdate applies
                // when saving.
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceName", leadSourceName));

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                SqlDataReader r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    r.Read();
                    // This uses the same single-row mapping as GetById, so both lookups fill the
                    // container the same way.
                    container = GetLeadSourceContainerFromDataReader(r);
                }
                return container;
            }
        }

        /// <summary>
        /// Gets LeadSource container by transaction key and account id
        /// </summary>
        public override LeadSourceContainer GetByTransactionKeyAndAccountId(int accountId, string transactionKey)
        {
            LeadSourceContainer container = new LeadSourceContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSources_RetrieveByAccountIdAndKey", conn);

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The transaction key is passed as given, and the match is scoped by the account
                // id sent alongside it.
                sqlComm.Parameters.Add(new SqlParameter("@transactionKey", transactionKey));

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                SqlDataReader r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    r.Read();
                    // First matching row only. When there is no match, the pre-built empty
                    // container is returned.
                    container = GetLeadSourceContainerFromDataReader(r);
                }
                return container;
            }
        }

        /// <summary>
        /// Adds or Updates a Lead Source
        /// </summary>
        public override int CreateOrUpdate(LeadSourceContainer container)
        {
            // This stays 0 unless the procedure's output can be read as an int. 0 is therefore
            // both the default result and the result when that read fails.
            int returnValue = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSource_AddUpdate", conn);

                sqlComm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                // The name is trimmed before saving, so " Web " is stored as "Web". A null Name
                // throws NullReferenceException here, before the connection is opened.
                sqlComm.Parameters.Add(new SqlParameter("@sourceName", container.Name.Trim()));
                sqlComm.Parameters.Add(new SqlParameter("@sourceType", container.TypeId));
                // Optional ids are sent only when positive. A zero or negative ParentSourceId
                // leaves @parentSourceId out of the call entirely.
                if (container.ParentSourceId > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@parentSourceId", container.ParentSourceId));
                }
                // Same rule for the rep: RepId 0 sends no @repId parameter.
                if (container.RepId > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@repId", container.RepId));
                }
                // Only an existing id above 0 is sent. A new container with LeadSourceId 0 reaches
                // the procedure without @intSourceID, while LeadSourceId 42 sends 42.
                if (container.LeadSourceId > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@intSourceID", container.LeadSourceId));
                }
                // SourceStatus is always sent, whatever its value, unlike the optional ids above.
                sqlComm.Parameters.Add(new SqlParameter("@SourceStatus", container.SourceStatus));

                // The output parameter is declared with an explicit SqlDbType.Int so the procedure
                // can write an int back. Its value is only available after execution.
                SqlParameter rv = new SqlParameter("@returnValue", SqlDbType.Int);
                rv.Direction = ParameterDirection.Output;
                sqlComm.Parameters.Add(rv);
                sqlComm.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteNonQuery(sqlComm);
                try
                {
                    // The cast needs a boxed int. If the output comes back as DBNull or another
                    // type, the cast throws, the empty catch swallows it, and the method returns
                    // 0.
                    returnValue = (int)sqlComm.Parameters["@returnValue"].Value;
                }
                catch { }
            }
            return returnValue;
        }

        /// <summary>
        /// Persists the changes of how a leadSource is associated with a specific account
        /// </summary>
        public override int PersistToAccount(LeadSourceContainer container)
        {
            // A null container, or an AccountId or LeadSourceId equal to 0, returns 0 without
            // touching the database. Negative ids are not caught by this check.
            if (container == null || container.AccountId == 0 || container.LeadSourceId == 0)
            {
                return 0;
            }
            int returnValue = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSource_AddToAccount", conn);

                sqlComm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", container.LeadSourceId));
                // TypeId is always sent, even when it is 0.
                sqlComm.Parameters.Add(new SqlParameter("@sourceType", container.TypeId));
                // Unlike CreateOrUpdate, the name is optional here. A null or empty Name omits
                // @sourceName, so Trim is never called on null.
                if (!string.IsNullOrEmpty(container.Name))
                {
                    sqlComm.Parameters.Add(new SqlParameter("@sourceName", container.Name.Trim()));
                }
                if (container.RepId > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@repId", container.RepId));
                }
                // TimeFrame is sent only when positive, so 0 leaves @timeFrame out of the call.
                if (container.TimeFrame > 0)
                {
                    sqlComm.Parameters.Add(new SqlParameter("@timeFrame", container.TimeFrame));
                }
                SqlParameter rv = new SqlParameter("@returnValue", SqlDbType.Int);
                rv.Direction = ParameterDirection.Output;
                sqlComm.Parameters.Add(rv);
                sqlComm.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteNonQuery(sqlComm);
                try
                {
                    // As in CreateOrUpdate, a non-int or NULL output value is swallowed and the
                    // method returns 0.
                    returnValue = (int)sqlComm.Parameters["@returnValue"].Value;
                }
                catch { }
            }
            return returnValue;
        }

        /// <summary>
        /// Returns a populated instance of LeadSourceContainer for a given accountid and leadsourceid
        /// </summary>
        public override LeadSourceContainer RetrieveFullDetails(int accountId, int leadSourceId)
        {
            LeadSourceContainer container = new LeadSourceContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // The lead source id is added before the account id here; since parameters are
                // matched by name, that order has no effect.
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSourceFullyPopulated_ById", conn);

                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                SqlDataReader r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    r.Read();
                    // This uses the fully populated mapping helper rather than the one in GetById.
                    // Which fields get filled depends on that helper and on this procedure's
                    // columns.
                    container = GetLeadSourceContainerFullyPopulatedFromDataReader(r);
                }
                return container;
            }
        }

        
        /// <summary>
        /// Adds / Updates external lead source
        /// </summary>
        public override int ExternalLeadSourcePersist(ExternalLeadSourceContainer externalLeadSource)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_ExternalLeadSource_AddUpdate", conn);

                // Every field is sent, including Id, whatever its value. IsOutboundDefault goes to
                // the procedure as @isDefault.
                sqlComm.Parameters.Add(new SqlParameter("@Id", externalLeadSource.Id));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", externalLeadSource.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", externalLeadSource.LeadSourceId));
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceName", externalLeadSource.LeadSourceName));
                sqlComm.Parameters.Add(new SqlParameter("@parentId", externalLeadSource.ParentId));
                sqlComm.Parameters.Add(new SqlParameter("@isDefault", externalLeadSource.IsOutboundDefault));

                // This output parameter has no SqlDbType. Setting Value to 0 makes SqlClient infer
                // an int type from that value.
                SqlParameter p = new SqlParameter();
                p.Direction = System.Data.ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                sqlComm.Parameters.Add(p);

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                // ExecuteScalar's own return value is discarded. The result is taken from the
                // output parameter, which is populated once the command completes.
                ExecuteScalar(sqlComm);

                // This returns the int the procedure wrote into result. Unlike CreateOrUpdate,
                // there is no catch here, so a failed cast reaches the caller as an exception.
                return (int)p.Value;
            }
        }

        /// <summary>
        /// The row is identified by Id together with the account and lead source ids. Nothing is
        /// read back, so this method cannot report whether a row was removed.
        /// </summary>
        public override void ExternalLeadSourceRemove(ExternalLeadSourceContainer externalLeadSource)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_ExternalLeadSource_Remove", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@Id", externalLeadSource.Id));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", externalLeadSource.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", externalLeadSource.LeadSourceId));

                conn.Open();
                ExecuteNonQuery(sqlComm);
            }
        }

        public override List<ExternalLeadSourceRelationshipContainer> ExternalLeadSourceByAccountId(int accountId, bool includeDeleted)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_ExternalLeadSource_RetrieveByAccountId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The bool is sent as a SQL bit. When it is false, any rows the procedure treats
                // as deleted are left out at the procedure's discretion.
                sqlComm.Parameters.Add(new SqlParameter("@includeDeleted", includeDeleted));

                conn.Open();
                var dataReader = (SqlDataReader) ExecuteReader(sqlComm);
                // An empty result skips the mapping helper and returns a new empty list, so
                // callers always get a non-null list.
                return dataReader.HasRows ? GetExternalLeadSourceRelationshipContainerCollectionFromDataReader(dataReader) : new List<ExternalLeadSourceRelationshipContainer>();
            }
        }

        public override void ExternalLeadSourceSetDefault(ExternalLeadSourceDefaultContainer externalLeadSource)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_ExternalLeadSource_SetDefault", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", externalLeadSource.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", externalLeadSource.LeadSourceId));
                // Three ids are sent, and no result or output parameter is read. Success is known
                // only from the absence of an exception.
                sqlComm.Parameters.Add(new SqlParameter("@referrerSourceId", externalLeadSource.ReferrerSourceId));

                conn.Open();
                ExecuteNonQuery(sqlComm);
            }
        }

        public override ExternalLeadSourceDefaultContainer ExternalLeadSourceRetrieveDefaultByAccountId(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_ExternalLeadSource_RetrieveDefault", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                var r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    r.Read();
                    // Only the first row is mapped. With no rows, a new empty default container is
                    // returned instead of null.
                    return GetExternalLeadSourceDefaultContainerFromDataReader(r);
                }
                return new ExternalLeadSourceDefaultContainer();
            }
        }

        /// <summary>
        /// Retrieves a list of Lead Source Types
        /// </summary>
        public override List<LeadSourceTypeContainer> LeadSourceTypesRetrieveAll()
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // No parameters are sent, so the list of types does not depend on any account.
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSourceTypes_RetrieveAll", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;
                conn.Open();
                IDataReader r = ExecuteReader(sqlComm);
                return GetLeadSourceTypeContainerCollectionFromDataReader(r);
            }
        }

        public override List<MercuryLeadSourceContainer> MercuryLeadSourceRetrieveByAccountId(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSourcesMercury_RetrieveByAccountId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;
                // The rows are mapped into MercuryLeadSourceContainer items by a separate
                // collection helper, not the lead-source one.
                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                IDataReader r = ExecuteReader(sqlComm);
                return GetMercuryLeadSourceContainerCollectionFromDataReader(r);
            }
        }

        public override MercuryLeadSourceContainer MercuryLeadSourceRetrieveById(int accountId, int leadSourceId)
        {
            // This is the empty fallback returned when the account and lead source pair matches no
            // row.
            MercuryLeadSourceContainer container = new MercuryLeadSourceContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSourcesMercury_RetrieveById", conn);

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                SqlDataReader r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    r.Read();
                    // Only the first row is mapped; any further rows are ignored.
                    container = GetMercuryLeadSourceContainerFromDataReader(r);
                }
                return container;
            }
        }

        public override bool UpdateNotifyTime(int accountId, int leadSourceId, int timeFrame)
        {
            // The method returns false unless the procedure confirms the update by echoing the
            // lead source id.
            bool returnValue = false;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_LeadSourcesMercury_UpdateNotifyTime", conn);

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                sqlComm.Parameters.Add(new SqlParameter("@timeFrame", timeFrame));

                sqlComm.CommandType = CommandType.StoredProcedure;

                // The connection is opened outside the try, so a failure to connect still throws
                // to the caller instead of returning false.
                conn.Open();
                // The try covers execution and reading. A procedure error, a missing result column
                // or a non-numeric value all return false instead of propagating.
                try
                {
                    var r = (SqlDataReader)ExecuteReader(sqlComm);
                    if (r.HasRows)
                    {
                        r.Read();
                        // The update counts as confirmed only when the result column equals the
                        // requested id. For leadSourceId 42, a result of 42 gives true, and 0 or 7
                        // gives false. A DBNull becomes an empty string, which Convert.ToInt32
                        // cannot parse, so it ends in the catch.
                        returnValue = (Convert.ToInt32(r["result"].ToString()) == leadSourceId);
                    }
                }
                catch (Exception)
                {
                    returnValue = false;
                }
            }
            return returnValue;

        }

        #region Lead Source Mapping

        public override int SaveLeadSourceMapping(LeadSourceMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceAdd", conn);

                // The lead source id goes in as @SourceId, with a capital S. That name must match
                // this procedure's declaration.
                sqlComm.Parameters.Add(new SqlParameter("@SourceId", mapping.LeadSourceId));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));

                SqlParameter p = new SqlParameter();
                p.Direction = System.Data.ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                sqlComm.Parameters.Add(p);

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                // The scalar return is ignored; the outcome is read from the result output
                // parameter below.
                ExecuteScalar(sqlComm);

                // This returns the int written to result. There is no catch, so a non-int output
                // throws to the caller.
                return (int)p.Value;
            }
        }

        public override void LeadSourceMappingsAdd(LeadSourceMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceAddUpdate", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                // Unlike SaveLeadSourceMapping, this call also sends the mapping's own Id and
                // returns nothing to the caller.
                sqlComm.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                sqlComm.Parameters.Add(new SqlParameter("@SourceId", mapping.LeadSourceId));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));

                SqlParameter p = new SqlParameter();
                p.Direction = System.Data.ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                sqlComm.Parameters.Add(p);

                conn.Open();

                // The call runs as a non-query, so no rows or values come back to this method.
                ExecuteNonQuery(sqlComm);
            }
        }

        public override void LeadSourceMappingsRemove(LeadSourceMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceRemove", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                // The mapping text is sent as @mapping here, not @mappingString as in the add
                // calls. Each name must match its own procedure.
                sqlComm.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                sqlComm.Parameters.Add(new SqlParameter("@SourceId", mapping.LeadSourceId));

                conn.Open();
                ExecuteNonQuery(sqlComm);
            }
        }

        public override List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveByLeadSource(int accountId, int LeadSourceId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceMappingsBySourceId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                sqlComm.Parameters.Add(new SqlParameter("@SourceId", LeadSourceId));

                conn.Open();
                // The HasRows check keeps an empty result from reaching the collection helper and
                // returns a new empty list instead.
                SqlDataReader r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    return GetLeadSourceMappingContainerCollectionFromDataReader(r);
                }
                else
                {
                    return new List<LeadSourceMappingContainer>();
                }

            }
        }

        public override List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveAll(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceMappingsByAccountId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                // Only the account id is sent, so every mapping the procedure finds for that
                // account is returned in one list.
                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                SqlDataReader r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    return GetLeadSourceMappingContainerCollectionFromDataReader(r);
                }
                else
                {
                    return new List<LeadSourceMappingContainer>();
                }

            }
        }

        public override void LeadSourceMappingsRemoveByLeadSourceId(int accountId, int LeadSourceId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceRemoveByLeadSource", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                // Mappings are identified only by account and lead source id. No mapping id or
                // text is sent, unlike LeadSourceMappingsRemove.
                sqlComm.Parameters.Add(new SqlParameter("@SourceId", LeadSourceId));

                conn.Open();

                ExecuteNonQuery(sqlComm);
            }
        }

        #endregion

        #region LeadSourceType Mapping

        public override int SaveLeadSourceTypeMapping(LeadSourceTypeMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceTypeAdd", conn);

                // This mirrors SaveLeadSourceMapping, but for lead source types, which are
                // identified by @sourceTypeId instead of @SourceId.
                sqlComm.Parameters.Add(new SqlParameter("@sourceTypeId", mapping.LeadSourceTypeId));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));

                SqlParameter p = new SqlParameter();
                p.Direction = System.Data.ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                sqlComm.Parameters.Add(p);

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                ExecuteScalar(sqlComm);

                // This returns the result output as an int. A NULL or non-int value throws, since
                // there is no catch.
                return (int)p.Value;
            }
        }

        public override void LeadSourceTypeMappingsAdd(LeadSourceTypeMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceTypeAddUpdate", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                // The mapping Id is sent along with the type, account and text. Nothing is
                // returned to the caller.
                sqlComm.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                sqlComm.Parameters.Add(new SqlParameter("@sourceTypeId", mapping.LeadSourceTypeId));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));

                SqlParameter p = new SqlParameter();
                p.Direction = System.Data.ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                sqlComm.Parameters.Add(p);

                conn.Open();

                ExecuteNonQuery(sqlComm);
            }
        }

        public override void LeadSourceTypeMappingsRemove(LeadSourceTypeMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceTypeRemove", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                // As in the lead-source remove, the text goes in as @mapping, and the type id is
                // also sent so the procedure can match the row.
                sqlComm.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                sqlComm.Parameters.Add(new SqlParameter("@sourceTypeId", mapping.LeadSourceTypeId));

                conn.Open();
                ExecuteNonQuery(sqlComm);
            }
        }

        public override List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveByLeadSourceType(int accountId, int leadSourceTypeId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceTypeMappingsBySourceId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                sqlComm.Parameters.Add(new SqlParameter("@sourceTypeId", leadSourceTypeId));

                conn.Open();
                var r = (SqlDataReader)ExecuteReader(sqlComm);
                // An empty result returns a new empty list, so the caller never receives null.
                if (r.HasRows)
                {
                    return GetLeadSourceTypeMappingContainerCollectionFromDataReader(r);
                }
                return new List<LeadSourceTypeMappingContainer>();
            }
        }

        public override List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveAll(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceTypeMappingsByAccountId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                // The HasRows check keeps an empty result from reaching the mapping helper; an
                // empty list is returned instead.
                var r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    return GetLeadSourceTypeMappingContainerCollectionFromDataReader(r);
                }
                return new List<LeadSourceTypeMappingContainer>();
            }
        }

        public override void LeadSourceTypeMappingsRemoveByLeadSourceTypeId(int accountId, int leadSourceTypeId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_LeadSourceTypeRemoveByLeadSourceType", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The type mappings are identified by account and type id only, without a mapping
                // id or text.
                sqlComm.Parameters.Add(new SqlParameter("@sourceTypeId", leadSourceTypeId));

                conn.Open();

                ExecuteNonQuery(sqlComm);
            }
        }

        #endregion

        #region Outgoing Lead Source Mapping

        public override int OutgoingLeadSourceMappingPersist(LeadSourceMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingLeadSourceAddUpdate", conn);

                // Five values are sent: lead source, account, mapping text, referrer and mapping
                // Id.
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", mapping.LeadSourceId));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                sqlComm.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                // The referrer id is sent as @RefererId, spelled exactly this way, because the
                // name must match the procedure's declaration.
                sqlComm.Parameters.Add(new SqlParameter("@RefererId", mapping.ReferrerId));
                sqlComm.Parameters.Add(new SqlParameter("@MappingId", mapping.Id));

                SqlParameter p = new SqlParameter();
                p.Direction = System.Data.ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                sqlComm.Parameters.Add(p);

                sqlComm.CommandType = CommandType.StoredProcedure;

                conn.Open();
                ExecuteScalar(sqlComm);

                // This returns the int the procedure wrote into result. A NULL or non-int value
                // surfaces as an exception.
                return (int)p.Value;
            }
        }

        public override void OutgoingLeadSourceMappingsRemove(LeadSourceMappingContainer mapping)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingLeadSourceRemove", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                sqlComm.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                // The mapping is identified by its Id, account and lead source. The mapping text
                // is not sent, unlike the incoming remove.
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", mapping.LeadSourceId));

                conn.Open();
                ExecuteNonQuery(sqlComm);
            }
        }

        public override LeadSourceMappingContainer OutgoingLeadSourceMappingRetrieveByLeadSource(int accountId, int leadSourceId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingLeadSourceMappingByLeadSourceId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));
                sqlComm.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));

                conn.Open();
                var r = (SqlDataReader)ExecuteReader(sqlComm);
                if (r.HasRows)
                {
                    // Only the first row is mapped into a single container; with no rows, a new
                    // empty mapping is returned.
                    r.Read();
                    return GetLeadSourceMappingContainerFromDataReader(r);
                }
                return new LeadSourceMappingContainer();
            }
        }

        public override List<LeadSourceMappingContainer> OutgoingLeadSourceMappingRetrieveByAccount(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlComm = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingLeadSourceMappingByAccountId", conn);

                sqlComm.CommandType = CommandType.StoredProcedure;

                sqlComm.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                var r = (SqlDataReader)ExecuteReader(sqlComm);
                // An empty result returns a new empty list rather than calling the collection
                // helper.
                if (r.HasRows)
                {
                    return GetLeadSourceMappingContainerCollectionFromDataReader(r);
                }
                return new List<LeadSourceMappingContainer>();
            }
        }

        #endregion
    }
}
