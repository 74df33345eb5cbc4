/*
 * Reads and writes cloud API setup, sync reports, HL7 templates and blueprints, HL7 message queues
 * and pull-resource jobs in SQL Server through stored procedures. Every public method follows the
 * same path: it opens its own connection from ConnectionString, builds a stored-procedure command
 * with named parameters taken from a container or from its arguments, and runs one of the
 * ExecuteReader, ExecuteScalar or ExecuteNonQuery helpers. Results come back in one of three ways:
 * whether any row exists becomes 1 or 0, a scalar becomes an int or a bool, or reader rows become
 * containers through the Get…FromDataReader mappers. When a result cannot be converted, the error
 * is swallowed and the default value is returned. The parameter lists link records by id:
 * blueprint to template, segment and property to blueprint, composite to segment, and render
 * property to template. The ids that the upserts return are the values those later calls pass on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// No state lives on the instance apart from ConnectionString. Each method creates a fresh
    /// SqlConnection and disposes it at the end of its using block, so no connection or transaction
    /// is shared between two calls. Multi-step changes are therefore not atomic from this class's
    /// side.
    /// </summary>
    public class SqlCloudApiDataProvider : CloudApiDataProvider
    {
        #region API Authentication

        /// <summary>
        /// Returns 1 when the procedure yields at least one row and 0 when it yields none. The
        /// row's columns are never read, so the result says only that something came back, not
        /// which record was created or updated.
        /// </summary>
        public override int CloudApiCreateOrUpdate(CloudApiSetupContainer container)
        {
            int result = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApi_CreateUpdate", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // All nine container values are sent exactly as they are, with no defaulting or
                // trimming here. Id, EMRTypeId and the other fields reach the procedure unchanged.
                cmd.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@Name", container.Name));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", container.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@clientId", container.ClientId));
                cmd.Parameters.Add(new SqlParameter("@clientSecret", container.ClientSecret));
                cmd.Parameters.Add(new SqlParameter("@authenticationRedirectUrl", container.AuthenticationRedirectUrl));
                cmd.Parameters.Add(new SqlParameter("@AuthenticationResetRedirectUrl", container.AuthenticationResetRedirectUrl));
                cmd.Parameters.Add(new SqlParameter("@timeZoneTypeId", container.TimeZoneTypeId));
                cmd.Parameters.Add(new SqlParameter("@lastMessageId", container.LastMessageId));

                conn.Open();
                // The reader is used only to test for a row. It is not closed explicitly and
                // remains tied to the connection until the using block disposes that connection.
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    // Read moves onto the first row only so that the row is consumed. None of its
                    // values are used, and any further rows are ignored.
                    reader.Read();

                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same row-presence result as CloudApiCreateOrUpdate: 1 if the procedure returns
        /// any row, 0 otherwise. Only the id, EMR type and last-message fields are sent.
        /// </summary>
        public override int CloudApiUpdateLastMessageAndDate(CloudApiSetupContainer container)
        {
            int result = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApi_UpdateLastMessageInfo", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", container.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@lastMessageId", container.LastMessageId));
                // An unassigned DateTime equals DateTime.MinValue, so a container whose
                // LastMessageTimeStamp was never set sends no @lastMessageTimeStamp parameter at
                // all. Any later value, such as a real receive time, is sent as given.
                if (container.LastMessageTimeStamp > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@lastMessageTimeStamp", container.LastMessageTimeStamp));
                }

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Looks up an account id from a remote client id within one EMR type. The result is the
        /// intAccountId column of the first returned row, or 0 otherwise.
        /// </summary>
        public override int CloudApiGetAccountIdByRemoteClientId(string remoteClientId, int emrTypeId)
        {
            int result = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_RetrieveByClientId", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@remoteClientId", remoteClientId));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", emrTypeId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    try
                    {
                        // GetInteger failures land in the empty catch and leave result at 0. A
                        // missing or unreadable intAccountId column therefore gives the same 0 as
                        // no matching row, and callers cannot tell the two apart.
                        result = GetInteger(reader, "intAccountId");
                    }
                    catch
                    {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// When no row matches, the caller receives a freshly constructed CloudApiSetupContainer
        /// rather than null. Found and not-found must be distinguished by inspecting the
        /// container's contents.
        /// </summary>
        public override CloudApiSetupContainer CloudApiRetrieveByEMR(int emrTypeId, string version)
        {
            CloudApiSetupContainer result = new CloudApiSetupContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApi_RetreiveByEMRTypeId", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@emrTypeId", emrTypeId));
                // The version string is sent alongside emrTypeId as a second lookup key. Null is
                // passed straight to the SqlParameter constructor without conversion.
                cmd.Parameters.Add(new SqlParameter("@version", version));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    // Only the first row is advanced to and mapped. If the procedure returns
                    // several setups for this EMR type and version, the rest are dropped.
                    reader.Read();

                    result = GetCloudApiSetupContainerFromDataReader(reader);
                }
            }

            return result;
        }

        /// <summary>
        /// Same single-row, empty-container-on-miss behaviour as CloudApiRetrieveByEMR, keyed on
        /// the setup id alone.
        /// </summary>
        public override CloudApiSetupContainer CloudApiRetrieveById(int id)
        {
            CloudApiSetupContainer result = new CloudApiSetupContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApi_RetreiveById", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", id));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    result = GetCloudApiSetupContainerFromDataReader(reader);
                }
            }

            return result;
        }

        /// <summary>
        /// Same single-row, empty-container-on-miss behaviour, keyed on the setup name.
        /// </summary>
        public override CloudApiSetupContainer CloudApiRetrieveByName(string name)
        {
            CloudApiSetupContainer result = new CloudApiSetupContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApi_RetreiveByName", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@name", name));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    result = GetCloudApiSetupContainerFromDataReader(reader);
                }
            }

            return result;
        }

        /// <summary>
        /// Collection readers differ from the single-row readers. Read is not called here, and the
        /// reader is handed to the mapper still positioned before the first row, so the mapper must
        /// advance it itself. An empty result gives an empty list, never null.
        /// </summary>
        public override List<CloudIntegrationModelContainer> CloudApiRetrieveActiveIntegrations()
        {
            List<CloudIntegrationModelContainer> result = new List<CloudIntegrationModelContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApi_RetreiveActiveIntegrations", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    result = GetCloudIntegrationModelContainerCollectionFromDataReader(reader);
                }
            }

            return result;
        }

        public override bool CloudApiUpdateAuthentication(CloudApiSetupContainer container)
        {
            int updated = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApi_UpdateAuthentication", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // This update is keyed by EMRTypeId and EMRVersion, not by container.Id. It
                // therefore targets whichever setup the procedure matches on those two values.
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", container.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@emrVersion", container.EMRVersion));
                // The AuthCode property supplies the @authToken parameter, and RefreshToken
                // supplies @refreshToken.
                cmd.Parameters.Add(new SqlParameter("@authToken", container.AuthCode));
                cmd.Parameters.Add(new SqlParameter("@refreshToken", container.RefreshToken));
                // A non-empty scope shorter than 2048 characters is sent unchanged. A null or
                // empty scope sends no @scope parameter at all.
                if (!string.IsNullOrEmpty(container.Scope) && container.Scope.Length < 2048)
                {
                    cmd.Parameters.Add(new SqlParameter("@scope", container.Scope));
                }
                else if (!string.IsNullOrEmpty(container.Scope) && container.Scope.Length > 2048)
                {
                    // A longer scope keeps only its last 2048 characters. For example, a
                    // 3000-character scope becomes Substring(952), which is characters 952 through
                    // 2999. The shortened value is written back into container.Scope, so the
                    // caller's object changes too.
                    container.Scope = container.Scope.Substring(container.Scope.Length - 2048);
                    cmd.Parameters.Add(new SqlParameter("@scope", container.Scope));
                }
                cmd.Parameters.Add(new SqlParameter("@expiration", container.AuthTokenExpiration));

                conn.Open();

                // ExecuteNonQuery's affected-row count is turned into the bool result. The method
                // returns true only when that count is at least 1.
                updated = ExecuteNonQuery(cmd);
            }

            return updated > 0;
        }

        #endregion

        #region CloudAPISyncReport

        public override int CloudApiSyncReportInsert(CloudApiSyncReportContainer container)
        {
            int result = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApiSyncReport_CreateUpdate", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@jobId", container.JobId));
                cmd.Parameters.Add(new SqlParameter("@typeId", container.TypeId));
                cmd.Parameters.Add(new SqlParameter("@statusId", container.StatusId));
                // As with message timestamps, a SyncDate left at DateTime.MinValue is treated as
                // unset and @completed is not sent. A report that is still in progress can
                // therefore be saved without a completion time.
                if (container.SyncDate > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@completed", container.SyncDate));
                }

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    try
                    {
                        // reader["Result"] throws if the column is absent, and Convert.ToInt32
                        // throws on DBNull or non-numeric text. All of these are swallowed, so
                        // result stays 0.
                        result = Convert.ToInt32(reader["Result"]);
                    }
                    catch
                    {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inserts one line item under the report whose id is container.ReportId. That report id
        /// comes from CloudApiSyncReportInsert.
        /// </summary>
        public override bool CloudApiSyncReportInsertLineItem(CloudApiSyncReportLineItemContainer container)
        {
            bool result = false;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApiSyncReportLineItem_Create", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ReportId", container.ReportId));
                cmd.Parameters.Add(new SqlParameter("@ActionTakenId", container.ActionTakenId));
                // The original and new entity ids travel as a pair, together with the mapping
                // string and notes, so one line item records a single entity change.
                cmd.Parameters.Add(new SqlParameter("@OriginalEntity", container.EntityId_Original));
                cmd.Parameters.Add(new SqlParameter("@NewEntity", container.EntityId_New));
                cmd.Parameters.Add(new SqlParameter("@MappingString", container.MappingString));
                cmd.Parameters.Add(new SqlParameter("@Notes", container.Notes));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    int outResult = 0;
                    reader.Read();

                    try
                    {
                        outResult = Convert.ToInt32(reader["Result"]);
                    }
                    catch
                    {
                    }

                    // Only a positive Result counts as success. Zero, a negative value, a missing
                    // column or DBNull all give false, and so does an empty result set, because
                    // result starts false.
                    result = outResult > 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Both accountId and reportId are sent, so a report id is looked up within the given
        /// account. A miss returns an empty CloudApiSyncReportContainer rather than null.
        /// </summary>
        public override CloudApiSyncReportContainer CloudApiSyncReportRetrieve(int accountId, int reportId)
        {
            CloudApiSyncReportContainer result = new CloudApiSyncReportContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApiSyncReport_Retrieve", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@reportId", reportId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    result = GetCloudApiSyncReportContainerFromDataReader(reader);
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the same account and report pair as CloudApiSyncReportRetrieve. It returns the
        /// report's line items through the collection mapper, or an empty list when there are none.
        /// </summary>
        public override List<CloudApiSyncReportLineItemContainer> CloudApiSyncReportRetrieveLineItems(int accountId, int reportId)
        {
            List<CloudApiSyncReportLineItemContainer> result = new List<CloudApiSyncReportLineItemContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudApiSyncReport_RetrieveLineItems", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@reportId", reportId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    result = GetCloudApiSyncReportLineItemContainerCollectionFromDataReader(reader);
                }
            }
            return result;
        }

        #endregion

        #region HL7Template

        #region Template

        /// <summary>
        /// ExecuteScalar gives the first column of the first row. When there are no rows it gives
        /// null, which Convert.ToInt32 turns into 0. A DBNull throws and is caught, also leaving 0.
        /// So newId is 0 whenever no id came back.
        /// </summary>
        public override int HL7TemplateUpsert(HL7TemplateContainer template)
        {
            int newId = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_TemplateUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", template.Id));
                cmd.Parameters.Add(new SqlParameter("@name", template.Name));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", template.EMRTypeId));
                // Two triples of segment header, composite index and sub-composite index are sent.
                // The first comes from the HL7MessageType_ fields and the second from the
                // HL7AccountId_ fields.
                cmd.Parameters.Add(new SqlParameter("@segmentHeader", template.HL7MessageType_SegmentHeader));
                cmd.Parameters.Add(new SqlParameter("@compositeIndex", template.HL7MessageType_CompositeIndex));
                cmd.Parameters.Add(new SqlParameter("@subCompositeIndex", template.HL7MessageType_SubCompositeIndex));
                cmd.Parameters.Add(new SqlParameter("@segmentHeader_AccountId", template.HL7AccountId_SegmentHeader));
                cmd.Parameters.Add(new SqlParameter("@compositeIndex_AccountId", template.HL7AccountId_CompositeIndex));
                cmd.Parameters.Add(new SqlParameter("@subCompositeIndex_AccountId", template.HL7AccountId_SubCompositeIndex));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    newId = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return newId;
        }

        /// <summary>
        /// Sets the template's active flag. The method returns true only when the scalar the
        /// procedure returns converts to a positive integer; null, DBNull, zero or a negative value
        /// all give false.
        /// </summary>
        public override bool HL7TemplateUpdateStatus(int id, bool isActive)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_TemplateUpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", id));
                cmd.Parameters.Add(new SqlParameter("@isActive", isActive));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal > 0;
        }

        /// <summary>
        /// Sends the blueprint's TemplateId, AccountId, EMR type and version, and HL7MessageTypeId
        /// together with its own Id. It returns the scalar as the blueprint id, or 0 using the same
        /// conversion rules as HL7TemplateUpsert.
        /// </summary>
        public override int HL7BluePrintUpsert(HL7MessageBluePrintContainer blueprint)
        {
            int newId = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", blueprint.Id));
                cmd.Parameters.Add(new SqlParameter("@templateId", blueprint.TemplateId));
                cmd.Parameters.Add(new SqlParameter("@accountId", blueprint.AccountId));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", blueprint.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@emrVersion", blueprint.EMRVersion));
                cmd.Parameters.Add(new SqlParameter("@hl7MessageTypeId", blueprint.HL7MessageTypeId));
                cmd.Parameters.Add(new SqlParameter("@name", blueprint.Name));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    newId = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return newId;
        }

        /// <summary>
        /// Sends both request.Id and request.EMRTypeId. Only the first returned row is mapped, and
        /// a miss returns an empty HL7TemplateContainer.
        /// </summary>
        public override HL7TemplateContainer HL7TemplateRetrieve(HL7TemplateRequest request)
        {
            HL7TemplateContainer template = new HL7TemplateContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_TemplateRetrieve", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", request.Id));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", request.EMRTypeId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    template = GetHL7TemplateContainerFromDataReader(reader);
                }
            }

            return template;
        }

        /// <summary>
        /// Only EMRTypeId and IncludePending are taken from the request; its Id is ignored here. No
        /// rows gives an empty list.
        /// </summary>
        public override List<HL7TemplateContainer> HL7TemplateRetrieveAll(HL7TemplateRequest request)
        {
            List<HL7TemplateContainer> templates = new List<HL7TemplateContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_TemplateRetrieveAll", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@emrTypeId", request.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@includePending", request.IncludePending));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    templates = GetHL7TemplateContainerCollectionFromDataReader(reader);
                }
            }

            return templates;
        }

        #endregion

        #region BluePrint Header

        /// <summary>
        /// Five request fields narrow the lookup: Id, MessageTypeId, AccountId, EMRTypeId and
        /// EMRVersion. The first matching row is mapped, and a miss returns an empty blueprint.
        /// </summary>
        public override HL7MessageBluePrintContainer HL7BluePrintRetrieve(HL7TemplateRequest request)
        {
            HL7MessageBluePrintContainer blueprint = new HL7MessageBluePrintContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintRetrieve", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", request.Id));
                cmd.Parameters.Add(new SqlParameter("@messageTypeId", request.MessageTypeId));
                cmd.Parameters.Add(new SqlParameter("@accountId", request.AccountId));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", request.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@emrVersion", request.EMRVersion));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    blueprint = GetHL7MessageBluePrintContainerFromDataReader(reader);
                }
            }

            return blueprint;
        }

        public override HL7MessageBluePrintContainer HL7BluePrintDetect(HL7TemplateRequest request, string hl7MessageTypeId)
        {
            HL7MessageBluePrintContainer blueprint = new HL7MessageBluePrintContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintDetect", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", request.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", request.AccountId));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", request.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@emrVersion", request.EMRVersion));
                cmd.Parameters.Add(new SqlParameter("@messageType", hl7MessageTypeId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    blueprint = GetHL7MessageBluePrintContainerFromDataReader(reader);
                }
            }

            return blueprint;
        }

        /// <summary>
        /// The blueprints come in brief form (identifiers in HL7MessageTypes, no properties).
        /// </summary>
        public override List<HL7MessageBluePrintContainer> HL7BluePrintRetrieveAll(HL7TemplateRequest request)
        {
            List<HL7MessageBluePrintContainer> blueprints = new List<HL7MessageBluePrintContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintRetrieveByEMRType", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@emrTypeId", request.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@emrVersion", request.EMRVersion));
                cmd.Parameters.Add(new SqlParameter("@includePending", request.IncludePending));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    // The brief mapper is used here, not the full blueprint mapper used by the
                    // single-row lookups.
                    blueprints = GetHL7MessageBluePrintContainerBriefCollectionFromDataReader(reader);
                }
            }

            return blueprints;
        }

        /// <summary>
        /// Follows the same rule as HL7TemplateUpdateStatus: true only for a positive converted
        /// scalar.
        /// </summary>
        public override bool HL7BluePrintUpdateStatus(int id, bool isActive)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintUpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", id));
                cmd.Parameters.Add(new SqlParameter("@isActive", isActive));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal > 0;
        }

        /// <summary>
        /// Adds or updates one message-type identifier string on a blueprint. The method returns
        /// true only when the scalar converts to a positive number.
        /// </summary>
        public override bool HL7BluePrintMessageTypeIdenfierUpsert(int bluePrintId, string identifier)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintMessageTypeIdentifierUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@bluePrintId", bluePrintId));
                cmd.Parameters.Add(new SqlParameter("@identifier", identifier));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal > 0;
        }

        /// <summary>
        /// The delete is matched on the blueprint id and the identifier text together. Success
        /// again requires a positive scalar.
        /// </summary>
        public override bool HL7BluePrintMessageTypeIdenfierDelete(int bluePrintId, string identifier)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintMessageTypeIdentifierDelete", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@bluePrintId", bluePrintId));
                cmd.Parameters.Add(new SqlParameter("@identifier", identifier));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal > 0;
        }

        /// <summary>
        /// Returns the RenderTemplate column of the first matching row. When no row matches or the
        /// column is absent, it returns string.Empty.
        /// </summary>
        public override string HL7BluePrintRetrieveTemplate(HL7TemplateRequest request)
        {
            string renderTemplate = string.Empty;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintRetrieveRenderTemplate", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", request.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", request.AccountId));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", request.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@emrVersion", request.EMRVersion));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    try
                    {
                        // A NULL column arrives as DBNull, whose ToString is an empty string. A
                        // stored NULL therefore reads as string.Empty instead of throwing.
                        renderTemplate = reader["RenderTemplate"].ToString();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return renderTemplate;
        }

        /// <summary>
        /// This method tests retVal != 0 rather than &gt; 0, so a negative scalar counts as success
        /// here, unlike the status and identifier methods.
        /// </summary>
        public override bool HL7BluePrintUpdateRenderTemplate(int id, string template)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintUpdateRenderTemplate", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", id));
                cmd.Parameters.Add(new SqlParameter("@renderTemplate", template));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal != 0;
        }

        #endregion

        #region BluePrint Mapping

        /// <summary>
        /// Success is also != 0 here, so any non-zero scalar, including a negative one, returns
        /// true.
        /// </summary>
        public override bool HL7BluePrintMappingUpsert(int bluePrintId, string mapping)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintMappingUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@bluePrintId", bluePrintId));
                cmd.Parameters.Add(new SqlParameter("@mapping", mapping));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal != 0;
        }

        /// <summary>
        /// Delete is matched on the blueprint id plus the exact mapping string. Success is any
        /// non-zero scalar.
        /// </summary>
        public override bool HL7BluePrintMappingDelete(int bluePrintId, string mapping)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintMappingDelete", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@bluePrintId", bluePrintId));
                cmd.Parameters.Add(new SqlParameter("@mapping", mapping));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal != 0;
        }

        /// <summary>
        /// Returns every mapping row for one blueprint through the collection mapper, or an empty
        /// list when there are none.
        /// </summary>
        public override List<HL7BluePrintMappingContainer> HL7BluePrintMappingRetrieve(int bluePrintId)
        {
            List<HL7BluePrintMappingContainer> mappings = new List<HL7BluePrintMappingContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintRetrieveMappings", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@bluePrintId", bluePrintId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    mappings = GetHL7BluePrintMappingContainerCollectionFromDataReader(reader);
                }
            }

            return mappings;
        }

        #endregion

        #region BluePrint Segments

        #region Segment Example

        /// <summary>
        /// Returns the raw converted scalar rather than a bool, or 0 when it is null or cannot be
        /// converted. The example text is attached by segment id only.
        /// </summary>
        public override int HL7BluePrintSegmentExampleUpsert(HL7SegmentExampleContainer example)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintSegmentExampleUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@SegmentId", example.SegmentId));
                cmd.Parameters.Add(new SqlParameter("@segmentText", example.SegmentExample));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        public override string HL7BluePrintSegmentExampleRetrieve(int segmentId)
        {
            string renderTemplate = string.Empty;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintSegmentRetrieveExampleText", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", segmentId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    try
                    {
                        renderTemplate = reader["SegmentText"].ToString();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return renderTemplate;
        }

        #endregion

        #region Segment

        public override int HL7BluePrintSegmentUpsert(HL7SegmentDetailContainer segment)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintSegmentUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", segment.Id));
                cmd.Parameters.Add(new SqlParameter("@parentId", segment.BluePrintId));
                cmd.Parameters.Add(new SqlParameter("@compositeCount", segment.CompositeCount));
                cmd.Parameters.Add(new SqlParameter("@segmentTypeId", segment.SegmentTypeId));
                cmd.Parameters.Add(new SqlParameter("@segmentHeader", segment.SegmentHeader));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Only segment.Id is sent, and the other fields of the container are ignored. The method
        /// returns true when the scalar is positive.
        /// </summary>
        public override bool HL7BluePrintSegmentDelete(HL7SegmentDetailContainer segment)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintSegmentDelete", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", segment.Id));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal > 0;
        }
        #endregion

        #region Composite

        public override int HL7BluePrintCompositeUpsert(HL7CompositeDetailContainer composite)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintCompositeUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", composite.Id));
                cmd.Parameters.Add(new SqlParameter("@segmentId", composite.SegmentId));
                cmd.Parameters.Add(new SqlParameter("@count", composite.SubCompositeCount));
                cmd.Parameters.Add(new SqlParameter("@compositeIndex", composite.CompositeIndex));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Deletes by composite.Id alone and reports success for a positive scalar.
        /// </summary>
        public override bool HL7BluePrintCompositeDelete(HL7CompositeDetailContainer composite)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintCompositeDelete", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", composite.Id));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal > 0;
        }

        #endregion

        #region Segment-Composite-SubComposite Properties

        public override int HL7BluePrintMessagePropertyUpsert(HL7MessagePropertyContainer hl7Property)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintMessagePropertyUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", hl7Property.Id));
                cmd.Parameters.Add(new SqlParameter("@bluePrintId", hl7Property.ParentId));
                cmd.Parameters.Add(new SqlParameter("@segment", hl7Property.Segment));
                cmd.Parameters.Add(new SqlParameter("@compositeIndex", hl7Property.CompositeIndex));
                cmd.Parameters.Add(new SqlParameter("@subCompositeIndex", hl7Property.SubCompositeIndex));
                cmd.Parameters.Add(new SqlParameter("@propertyId", hl7Property.HL7MessagePropertyId));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Deletes by hl7Property.Id alone. True requires a positive scalar.
        /// </summary>
        public override bool HL7BluePrintMessagePropertyDelete(HL7MessagePropertyContainer hl7Property)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintMessagePropertyDelete", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", hl7Property.Id));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal > 0;
        }

        /// <summary>
        /// request.Id is sent as the blueprint id, and the other request fields are unused. No rows
        /// gives an empty list.
        /// </summary>
        public override List<HL7MessagePropertyContainer> HL7BluePrintMessagePropertyRetrieveAll(HL7TemplateRequest request)
        {
            List<HL7MessagePropertyContainer> properties = new List<HL7MessagePropertyContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_BluePrintMessagePropertyRetrieveByBluePrint", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@bluePrintId", request.Id));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    properties = GetHL7MessagePropertyContainerCollectionFromDataReader(reader);
                }
            }

            return properties;
        }
        #endregion
        #endregion

        #region Render Template Properties (HL7RenderTemplateProperty)

        /// <summary>
        /// Returns all render properties for one template, or an empty list.
        /// </summary>
        public override List<HL7MessageRenderPropertyContainer> HL7MessageRenderPropertiesRetrieveByTemplateId(int templateId)
        {
            List<HL7MessageRenderPropertyContainer> properties = new List<HL7MessageRenderPropertyContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_MessageRenderPropertyRetrieveByTemplateId", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@templateId", templateId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    properties = GetHL7MessageRenderPropertyContainerCollectionFromDataReader(reader);
                }
            }

            return properties;
        }

        /// <summary>
        /// Links a message property to a template, together with its default value and format. The
        /// method returns the scalar id, or 0 when none can be converted.
        /// </summary>
        public override int HL7MessageRenderPropertyUpsert(HL7MessageRenderPropertyContainer container)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_MessageRenderPropertyUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@templateId", container.TemplateId));
                cmd.Parameters.Add(new SqlParameter("@defaultValue", container.DefaultValue));
                cmd.Parameters.Add(new SqlParameter("@format", container.Format));
                cmd.Parameters.Add(new SqlParameter("@messagePropertyId", container.HL7MessagePropertyId));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Only TemplateId and the two template texts are sent; there is no Id parameter. The
        /// procedure is therefore keyed on the template id.
        /// </summary>
        public override int HL7MessageRenderTemplateUpsert(HL7MessageRenderTemplateContainer container)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_MessageRenderTemplateUpsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@templateId", container.TemplateId));
                cmd.Parameters.Add(new SqlParameter("@createLeadTemplate", container.HL7CreateLeadTemplate));
                cmd.Parameters.Add(new SqlParameter("@acknowledgementTemplate", container.HL7AcknowledgementTemplate));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps the first row for the template. A miss returns a new, empty render template
        /// container rather than null.
        /// </summary>
        public override HL7MessageRenderTemplateContainer HL7MessageRenderTemplateRetrieveByTemplateId(int templateId)
        {
            var result = new HL7MessageRenderTemplateContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_MessageRenderTemplateRetrieve", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@templateId", templateId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    result = GetHL7MessageRenderTemplateContainerFromDataReader(reader);
                }
            }

            return result;
        }

        #endregion
        #endregion

        #region HL7 Data

        #region Queue

        /// <summary>
        /// The result is ExecuteNonQuery's affected-row count, or -1 when execution throws.
        /// conn.Open sits outside the try, so connection failures still propagate to the caller as
        /// exceptions.
        /// </summary>
        public override long HL7MessageQueueInsert(HL7MessageQueueContainer container)
        {
            long result = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7MessageQueueInsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@hl7Message", container.HL7));
                cmd.Parameters.Add(new SqlParameter("@hl7MessageTypeId", container.MessageTypeId));

                conn.Open();

                try
                {
                    // The count is widened into a long. The new queue row's id is not returned by
                    // this call.
                    result = ExecuteNonQuery(cmd);
                }
                catch (Exception)
                {
                    result = -1;
                }
            }

            return result;
        }

        /// <summary>
        /// Follows the same pattern as the insert: affected-row count on success and -1 if
        /// ExecuteNonQuery throws. Only Id and IsProcessed are sent.
        /// </summary>
        public override long HL7MessageQueueUpdateStatus(HL7MessageQueueContainer container)
        {
            long result = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7MessageQueueUpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@isProcessed", container.IsProcessed));

                conn.Open();

                try
                {
                    result = ExecuteNonQuery(cmd);
                }
                catch (Exception)
                {
                    result = -1;
                }
            }

            return result;
        }

        /// <summary>
        /// Takes no parameters and returns whatever pending queue rows the procedure yields, or an
        /// empty list.
        /// </summary>
        public override List<HL7MessageQueueContainer> HL7MessageQueueRetrievePending()
        {
            List<HL7MessageQueueContainer> result = new List<HL7MessageQueueContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7MessageQueueRetrievePending", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    result = GetHL7MessageQueueContainerCollectionFromDataReader(reader);
                }
            }

            return result;
        }

        public override List<HL7MessageQueueContainer> HL7MessageQueueRetrieveRecent(int accountId, int last)
        {
            List<HL7MessageQueueContainer> result = new List<HL7MessageQueueContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // With accountId 0 or below, the pending-queue procedure is used instead of the
                // per-account one, and no @accountId is sent.
                var sp = "SP_PELVELIN_HL7MessageQueueRetrievePending";
                if (accountId > 0)
                {
                    sp = "SP_PELVELIN_HL7MessageQueueRetrieveRecentByAccount";
                }
                SqlCommand cmd = new SqlCommand(sp, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                if (accountId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                }
                // A last of 0 or below sends no @last parameter, leaving the row count to the
                // procedure.
                if (last > 0)
                {
                    // Values above 100 are capped. For example, last = 250 sends @last = 100,
                    // while last = 20 is sent unchanged.
                    if (last > 100)
                    {
                        last = 100;
                    }

                    cmd.Parameters.Add(new SqlParameter("@last", last));
                }

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    result = GetHL7MessageQueueContainerCollectionFromDataReader(reader);
                }
            }

            return result;
        }

        #endregion

        #region SentQueue

        public override long HL7MessageSentQueueInsert(HL7MessageSentQueueContainer message)
        {
            long result = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7MessageSentQueueInsert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", message.AccountId));
                cmd.Parameters.Add(new SqlParameter("@templateId", message.TemplateId));
                cmd.Parameters.Add(new SqlParameter("@messageId", message.MessageName));
                cmd.Parameters.Add(new SqlParameter("@hl7Message", message.HL7));

                conn.Open();

                try
                {
                    result = ExecuteNonQuery(cmd);
                }
                catch (Exception)
                {
                    result = -1;
                }
            }

            return result;
        }

        /// <summary>
        /// Marks a sent message as acknowledged using its message id string. The method returns
        /// true only when the scalar converts to a positive number.
        /// </summary>
        public override bool HL7MessageSentQueueUpdateAcknowledged(string messageId)
        {
            int retVal = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7MessageSentQueueAcknowledged", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@messageId", messageId));

                conn.Open();
                object result = ExecuteScalar(cmd);

                try
                {
                    retVal = Convert.ToInt32(result);
                }
                catch (Exception)
                {
                }
            }

            return retVal > 0;
        }

        public override List<HL7MessageSentQueueContainer> HL7MessageSentQueueRetreive(int accountId)
        {
            List<HL7MessageSentQueueContainer> result = new List<HL7MessageSentQueueContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // With accountId 0 or below, the recent-sent procedure is used; otherwise the
                // per-account one is used.
                var sp = "SP_PELVELIN_HL7MessageSentQueueReceiveRecent";
                if (accountId > 0)
                {
                    sp = "SP_PELVELIN_HL7MessageSentQueueRetrieveRecentByAccount";
                }
                SqlCommand cmd = new SqlCommand(sp, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // Unlike HL7MessageQueueRetrieveRecent, @accountId is always sent, including
                // values of 0 or below that select the non-account procedure.
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    result = GetHL7MessageSentQueueContainerCollectionFromDataReader(reader);
                }
            }

            return result;
        }

        #endregion

        #region Metrics

        /// <summary>
        /// Returns metrics from the first row, or an empty container when nothing comes back. The
        /// account id is sent in both cases.
        /// </summary>
        public override HL7CommunicationMetricContainer HL7CommunicationMetrics(int accountId, bool inbound)
        {
            var result = new HL7CommunicationMetricContainer();

            // inbound = true reads metrics for the received-message queue, and false reads them
            // for the sent-message queue.
            var sp = inbound ? "SP_PELVELIN_HL7MessageQueueMetrics" : "SP_PELVELIN_HL7MessageSentQueueMetrics";

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(sp, conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();

                    result = GetHL7CommunicationMetricContainerFromDataReader(reader);
                }
            }

            return result;
        }

        #endregion

        #endregion
        #region CloudJobs

        /// <summary>
        /// Returns nothing. The affected-row count is discarded and there is no try block, so any
        /// database error reaches the caller as an exception.
        /// </summary>
        public override void JobPullResource_Create(int accountId, int typeId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_PullResource_Insert", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@typeId", typeId));

                conn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Marks the job complete by account and type, not by a job id. Like
        /// JobPullResource_Create, it discards the row count and lets exceptions propagate.
        /// </summary>
        public override void JobPullResource_MarkCompleted(int accountId, int typeId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_PullResource_MarkCompleted", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@typeId", typeId));

                conn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the pending pull-resource jobs through the collection mapper, or an empty list
        /// when there are none.
        /// </summary>
        public override List<CloudApiPullResourceJobContainer> RetrievePendingPullResourceJobs()
        {
            List<CloudApiPullResourceJobContainer> result = new List<CloudApiPullResourceJobContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_PullResource_RetrievePending", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                var reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    result = GetCloudApiPullResourceJobContainerCollectionFromDataReader(reader);
                }
            }
            return result;
        }


        #endregion
    }
}
