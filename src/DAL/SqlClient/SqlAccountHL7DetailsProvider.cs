/*
 * Reads and writes per-account HL7, cloud EMR, appointment mapping and online scheduling settings
 * in SQL Server. Each method builds a SqlCommand for a named stored procedure and adds its
 * parameters, then opens a fresh SqlConnection that the using block closes when the method leaves.
 * Reads go through the ExecuteReader helper and a family of Get…FromDataReader mappers. Writes use
 * ExecuteNonQuery, ExecuteScalar, or a reader whose first row carries a boolean Result column.
 * Apart from ConnectionString the methods read no shared state, and
 * OnlineSchedulingAppointmentTypesAddUpdate is the one method that chains calls, saving a type
 * before relinking its doctors and locations. Optional inputs are marked by DateTime.MinValue,
 * null or empty strings, or null collections, and these leave the matching parameter off the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// SQL Server implementation of AccountHL7DetailsProvider. Every override maps its arguments
    /// onto named stored procedure parameters whose types SqlClient infers from the .NET values
    /// (int to Int, bool to Bit, DateTime to DateTime, Int64 to BigInt). A string argument that is
    /// null leaves the parameter's Value null, which ADO.NET treats as not supplied rather than as
    /// SQL NULL.
    /// </summary>
    public class SqlAccountHL7DetailsProvider : AccountHL7DetailsProvider
    {
        #region Overrides

        /// <summary>
        /// Loads one account's HL7 preferences. The reader is advanced once and handed straight to
        /// GetAccountHL7DetailsContainerFromDataReader without checking what Read returned, so that
        /// mapper alone decides what an unknown account produces. The return sits inside the using
        /// block because the mapper must read while the connection is still open.
        /// </summary>
        public override AccountHL7DetailsContainer RetrieveByAccountId(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountHL7Preferences_ByAccountId", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                // The cast assumes the ExecuteReader helper hands back the SqlDataReader produced
                // by a SqlCommand; the reader streams from cn and is only usable until the using
                // block closes it.
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                dr.Read();
                return GetAccountHL7DetailsContainerFromDataReader(dr);
            }
        }

        /// <summary>
        /// Returns HL7 details for all accounts; onlyActive is passed to the procedure, so any
        /// filtering to active accounts happens in SQL rather than here. The collection mapper runs
        /// inside the using block because the reader yields rows only while the connection is open.
        /// </summary>
        public override List<AccountHL7DetailsContainer> RetrieveAll(bool onlyActive)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_RetrieveAll", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@onlyActive", onlyActive));

                cn.Open();

                return GetAccountHL7DetailsContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Same shape as RetrieveAll with an extra emrTypeId filter. Both filters go to the
        /// procedure, and the rows come back through the same collection mapper, so the two methods
        /// return identically built containers.
        /// </summary>
        public override List<AccountHL7DetailsContainer> RetrieveByEMR(int emrTypeId, bool onlyActive)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_RetrieveByEmr", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@emrTypeId", emrTypeId));

                cmd.Parameters.Add(new SqlParameter("@onlyActive", onlyActive));

                cn.Open();

                return GetAccountHL7DetailsContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Turns revenue pulling on or off for an account. Nothing is returned, so a caller cannot
        /// tell from this method whether the account id matched any row.
        /// </summary>
        public override void UpdateRevenuePullStatus(int accountId, bool onOff)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdatePullRevenueStatus", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@onOff", onOff));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Records the time revenue was last pulled for an account. Unlike
        /// UpdateLastAppointmentPoll there is no MinValue guard, so the timestamp is always sent
        /// and callers need to pass a real date.
        /// </summary>
        public override void UpdateRevenuePullTimeStamp(int accountId, DateTime timeStamp)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdatePullRevenueTimeStamp", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@timeStamp", timeStamp));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Sets the flag the procedure names IsMi7 for an account, using the same account id plus
        /// boolean pattern as UpdateRevenuePullStatus.
        /// </summary>
        public override void UpdateIsMi7(int accountId, bool onOff)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountHL7Preferences_UpdateIsMi7", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@onOff", onOff));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Stores which EMR type and version an account integrates with. The same emrTypeId and
        /// emrVersion pair is the lookup key RetrieveSqlForHl7 sends, together with a query type.
        /// </summary>
        public override void UpdateEMRIntegrationDetails(int accountId, int emrTypeId, string emrVersion)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountHL7Preferences_UpdateIntegrationDetails", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", emrTypeId));
                cmd.Parameters.Add(new SqlParameter("@emrVersion", emrVersion));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes every HL7 id stored for the account in one procedure call; only the account id
        /// is sent, so there is no way to reset a subset through this method.
        /// </summary>
        public override void ResetHL7IdsByAccountId(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountHL7_DeleteAllHL7Ids", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Looks up stored SQL text for a query type, EMR type and EMR version and returns it from
        /// the strSQLQuery column. Only the first row is read; when the procedure returns no rows
        /// the method returns string.Empty, so callers treat empty text as no query configured.
        /// </summary>
        public override string RetrieveSqlForHl7(int queryTypeId, int emrTypeId, string emrVersion)
        {
            string result = string.Empty;
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_RetrieveSqlForHL7", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@queryTypeId", queryTypeId));

                cmd.Parameters.Add(new SqlParameter("@emrTypeId", emrTypeId));

                cmd.Parameters.Add(new SqlParameter("@emrVersion", emrVersion));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                // HasRows guards the single Read so an empty result leaves the default in place
                // instead of reading a column from a reader positioned before any row. The same
                // guard pattern repeats in every single-value retrieval below.
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetString(dr, "strSQLQuery");
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the ids of the accounts the procedure selects for the given message type. The
        /// list starts empty and is only replaced by GetAccountIdsFromDataReader when rows exist,
        /// so no rows yields an empty list.
        /// </summary>
        public override List<int> RetrieveAccountsByPreference(int messageTypeId)
        {

            List<int> accountIds = new List<int>();

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_RetrieveAccountsByPreferences", cn);
                cmd.Parameters.Add(new SqlParameter("@messageTypeId", messageTypeId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    accountIds = GetAccountIdsFromDataReader(dr);
                }

                return accountIds;
            }
        }

        public override void UpdateLastAppointmentPoll(int accountId, DateTime timestamp)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountHL7Preferences_UpdateLastApptPollTime", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                // MinValue is year 1, earlier than the range of SqlDbType.DateTime (from 1753),
                // which is the type a DateTime value infers; the guard keeps that value from ever
                // being sent.
                if (timestamp > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@timestamp", timestamp));
                }
                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Saves the default appointment status text for an account; the matching read is
        /// RetrieveAppointmentStatusDefault.
        /// </summary>
        public override void UpdateAppointmentStatusDefault(int accountId, string status)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountHL7Preferences_UpdateAppointmentStatusDefault", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@status", status));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the account's default appointment status from the first row's
        /// strDefaultAppointmentStatus column, or string.Empty when the procedure returns no rows.
        /// </summary>
        public override String RetrieveAppointmentStatusDefault(int accountId)
        {
            string result = string.Empty;
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountHL7Preferences_RetrieveAppointmentStatusDefault", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetString(dr, "strDefaultAppointmentStatus");
                }
            }

            return result;
        }
        #endregion

        #region Change Requests (CloudEMR)
        /// <summary>
        /// Writes cloud EMR activation data for an account and reports the outcome through the
        /// first row's Result column; false when no row comes back.
        /// </summary>
        public override Boolean UpdateCloudEMRData(CloudEMRDataContainer container)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdateCloudEMRData", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                //these ones cannot by null
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", container.EMRTypeId));
                // CloudActivationStatusId travels under the name @emrStatus.
                cmd.Parameters.Add(new SqlParameter("@emrStatus", container.CloudActivationStatusId));

                //these ones can
                if (!string.IsNullOrEmpty(container.AuthToken))
                {
                    // A token is skipped when it is null or empty, so this method can never write
                    // an empty token; only non-empty values reach the procedure.
                    cmd.Parameters.Add(new SqlParameter("@AuthToken", container.AuthToken));
                }
                if (!string.IsNullOrEmpty(container.RefreshToken))
                {
                    cmd.Parameters.Add(new SqlParameter("@RefreshToken", container.RefreshToken));
                }
                // An AuthTokenExpiration of DateTime.MinValue marks an unknown expiry and omits
                // @Expiration; see UpdateLastAppointmentPoll for why MinValue is not sent.
                if (container.AuthTokenExpiration > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@Expiration", container.AuthTokenExpiration));
                }

                cn.Open();

                // Run as a reader rather than a non-query because the procedure reports its
                // outcome as a result row; only the first row's Result is used, and any later rows
                // are ignored.
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /// <summary>
        /// Stores refreshed authentication data for an account. Unlike UpdateCloudEMRData,
        /// AuthToken, RefreshToken and EMRTypeId are always added with no empty check, no
        /// activation status is sent, and only the expiration is optional. Returns the first row's
        /// Result, false when no row comes back.
        /// </summary>
        public override Boolean UpdateCloudEMRAuthenticationData(CloudEMRDataContainer container)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdateCloudUpdateAuthentication", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@AuthToken", container.AuthToken));
                cmd.Parameters.Add(new SqlParameter("@RefreshToken", container.RefreshToken));
                cmd.Parameters.Add(new SqlParameter("@EMRTypeId", container.EMRTypeId));

                if (container.AuthTokenExpiration > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@Expiration", container.AuthTokenExpiration));
                }

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /// <summary>
        /// Stores the client id the account uses with its remote integration; a plain write that
        /// reports nothing back.
        /// </summary>
        public override void UpdateRemoteClientId(int accountId, string clientId)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdateRemoteClientId", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@clientId", clientId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Stores the user name and password for the account's remote integration; both strings are
        /// passed to the procedure as given, with no processing here.
        /// </summary>
        public override void UpdateRemoteCredentials(int accountId, string username, string password)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdateRemoteCredentials", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@userName", username));
                cmd.Parameters.Add(new SqlParameter("@password", password));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Sets the account's cloud integration interval; nothing here converts or checks the
        /// number, so its unit is whatever the procedure stores. Returns the first row's Result,
        /// false when no row comes back.
        /// </summary>
        public override Boolean UpdateCloudIntegrationInterval(int accountId, int interval)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdateCloudIntegrationInterval", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@interval", interval));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        public override Boolean UpdateCloudIntegrationStatus(int accountId, int statusId)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdateCloudIntegrationStatus", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@status", statusId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /// <summary>
        /// Saves the FTP connection settings for an account's cloud integration: credentials, URL,
        /// port and incoming and outgoing directories. All seven values are always sent, and the
        /// first row's Result tells whether the procedure accepted them.
        /// </summary>
        public override Boolean UpdateCloudFTPData(CloudEMRFTPDataContainer container)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_UpdateCloudFTPData", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                //these ones cannot by null
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@userName", container.UserName));
                cmd.Parameters.Add(new SqlParameter("@password", container.Password));
                cmd.Parameters.Add(new SqlParameter("@Url", container.Url));
                cmd.Parameters.Add(new SqlParameter("@Port", container.Port));
                cmd.Parameters.Add(new SqlParameter("@incomingDirectory", container.IncomingDirectory));
                cmd.Parameters.Add(new SqlParameter("@outgoingDirectory", container.OutgoingDirectory));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /// <summary>
        /// Loads an account's FTP settings. The container created up front is replaced by whatever
        /// GetCloudEMRFTPDataContainerFromDataReader builds, and Read's return is not checked, so
        /// the mapper alone decides what an account with no settings yields.
        /// </summary>
        public override CloudEMRFTPDataContainer RetrieveCloudFTPData(int accountId)
        {

            CloudEMRFTPDataContainer result = new CloudEMRFTPDataContainer();

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_RetrieveCloudFTPData", cn);

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                dr.Read();

                result = GetCloudEMRFTPDataContainerFromDataReader(dr);
            }

            return result;
        }

        /*
         * Import appointments cloud requests
         */

        public override List<CloudEMRImportAppointmentRequest> RetrieveAppointmentImportRequests()
        {

            // Lists the appointment import requests the retrieve procedure returns; no parameter
            // is sent, so any filtering is done by the procedure. The list starts empty and is
            // only replaced when rows exist, so callers get an empty list, not null, when nothing
            // is returned.
            List<CloudEMRImportAppointmentRequest> result = new List<CloudEMRImportAppointmentRequest>();

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_ImportAppointments_Retrieve", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetCloudEMRImportAppointmentRequestCollectionFromDataReader(dr);
                }
            }
            return result;
        }

        /// <summary>
        /// Inserts an appointment import request for an account covering StartTime to EndTime,
        /// stamped with TimeStamp. All three DateTime values are sent without MinValue guards, so
        /// they need real dates. Returns the first row's Result.
        /// </summary>
        public override Boolean AppointmentImportRequest_Insert(CloudEMRImportAppointmentRequest container)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_ImportAppointments_Insert", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@start", container.StartTime));
                cmd.Parameters.Add(new SqlParameter("@end", container.EndTime));
                cmd.Parameters.Add(new SqlParameter("@timestamp", container.TimeStamp));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /// <summary>
        /// Flags an account's import request as in progress. Only the account id is sent, so the
        /// procedure decides which of that account's requests it marks. Returns Result, false when
        /// no row comes back.
        /// </summary>
        public override Boolean AppointmentImportRequest_MarkWorking(int accountId)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_ImportAppointments_MarkWorking", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /// <summary>
        /// Counterpart of AppointmentImportRequest_MarkWorking, keyed the same way by account id
        /// alone; returns the first row's Result, false when no row comes back.
        /// </summary>
        public override Boolean AppointmentImportRequest_MarkCompleted(int accountId)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_ImportAppointments_MarkCompleted", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /*
         * Confirm appointments cloud requests
         */

        public override List<CloudEMRConfirmAppointmentPushRequest> RetrieveAppointmentConfirmationPushRequests()
        {

            // Lists appointment confirmation push requests. Unlike the import list, the mapper
            // runs without a HasRows check, so the empty case is handled entirely by
            // GetCloudEMRConfirmAppointmentPushRequestCollectionFromDataReader.
            List<CloudEMRConfirmAppointmentPushRequest> result = new List<CloudEMRConfirmAppointmentPushRequest>();

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_ConfirmAppointmentPushRequest_Retrieve", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                result = GetCloudEMRConfirmAppointmentPushRequestCollectionFromDataReader(dr);

            }
            return result;
        }

        /// <summary>
        /// Inserts a confirmation push request for one appointment of an account and returns the
        /// first row's Result, false when no row comes back.
        /// </summary>
        public override Boolean AppointmentConfirmationPushRequest_Insert(CloudEMRConfirmAppointmentPushRequest container)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_ConfirmAppointmentPushRequest_Insert", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@appointmentId", container.AppointmentId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /// <summary>
        /// Marks the push request for one appointment as completed. appointmentId is Int64, so its
        /// parameter infers SqlDbType.BigInt while accountId infers Int.
        /// </summary>
        public override Boolean AppointmentConfirmationPushRequest_MarkCompleted(int accountId, Int64 appointmentId)
        {
            Boolean result = false;

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloudJob_ConfirmAppointmentPushRequest_MarkCompleted", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /* 
         * status mappings for remote integrations
         */

        public override void AppointmentStatusMappingsAdd(AppointmentStatusMappingContainer mapping)
        {
            // Sends the mapping's Id, AccountId, Mapping text and AppointmentStatusId to the
            // AddUpdate procedure, which decides from them whether a row is inserted or changed.
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentStatusAddUpdate", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.Mapping));

                cmd.Parameters.Add(new SqlParameter("@statusId", mapping.AppointmentStatusId));

                // Registers an output parameter; assigning Value 0 before execution makes
                // SqlClient infer an int type for it.
                SqlParameter p = new SqlParameter();
                p.Direction = ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                cmd.Parameters.Add(p);

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes a status mapping, matched on Id, AccountId and the mapping text; the status id
        /// is not sent.
        /// </summary>
        public override void AppointmentStatusMappingsRemove(AppointmentStatusMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentStatusMappingsRemove", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.Mapping));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns all status mappings for the account, or an empty list when the procedure yields
        /// no rows. The return runs inside the using block, before the connection closes, which the
        /// streaming reader requires.
        /// </summary>
        public override List<AppointmentStatusMappingContainer> AppointmentStatusMappingsByAccountId(int accountId)
        {
            List<AppointmentStatusMappingContainer> result = new List<AppointmentStatusMappingContainer>();
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentStatusMappingsRetrieve", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetAppointmentStatusMappingsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the Result flag the check procedure produces for the account, or false when it
        /// returns no row.
        /// </summary>
        public override Boolean AppointmentStatusMappingsCheckAccount(int accountId)
        {
            Boolean result = false;
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentStatusMappingsCheck", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }

                return result;
            }
        }

        /* 
         * appointment types mappings for remote integrations
         */

        public override void AppointmentTypeMappingsAdd(AppointmentTypeMappingContainer mapping)
        {
            // Stores an appointment type mapping tying the Mapping text to AppointmentTypeId for
            // an account, together with the mapping's Id.
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_AppointmentTypeMappingsAdd", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.Mapping));


                cmd.Parameters.Add(new SqlParameter("@typeId", mapping.AppointmentTypeId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Unlike status mapping removal, this also sends the type id, so all four values reach the
        /// procedure for matching.
        /// </summary>
        public override void AppointmentTypeMappingsRemove(AppointmentTypeMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_AppointmentTypeMappingsRemove", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.Mapping));

                cmd.Parameters.Add(new SqlParameter("@typeId", mapping.AppointmentTypeId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the account's appointment type mappings, or an empty list when the procedure
        /// yields no rows.
        /// </summary>
        public override List<AppointmentTypeMappingContainer> AppointmentTypeMappingsByAccountId(int accountId)
        {
            List<AppointmentTypeMappingContainer> result = new List<AppointmentTypeMappingContainer>();
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_AppointmentTypeMappingsRetrieve", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetAppointmentTypeMappingsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /* 
        * outbound appointment types mappings for remote integrations
        */

        public override void AppointmentTypeMappingsOutboundAdd(AppointmentTypeMappingOutboundContainer mapping)
        {
            // AppointmentTypeMappingOutboundContainer carries both an Id, sent as @Id, and a
            // separate MappingId, sent as @mappingId, plus the account, mapping text and type id.
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_OutboundAppointmentTypeMappingsAdd", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@Id", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.MappingId));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.Mapping));


                cmd.Parameters.Add(new SqlParameter("@typeId", mapping.AppointmentTypeId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        public override void AppointmentTypeMappingsOutboundRemove(AppointmentTypeMappingOutboundContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_OutboundAppointmentTypeMappingsRemove", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));


                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the account's outbound type mappings built by the outbound mapper, or an empty
        /// list when there are no rows.
        /// </summary>
        public override List<AppointmentTypeMappingOutboundContainer> AppointmentTypeMappingsOutboundByAccountId(int accountId)
        {
            List<AppointmentTypeMappingOutboundContainer> result = new List<AppointmentTypeMappingOutboundContainer>();
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_OutboundAppointmentTypeMappingsRetrieve", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetAppointmentTypeMappingsOutboundContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the Result flag of the appointment type mapping check for the account, false
        /// when no row comes back.
        /// </summary>
        public override Boolean AppointmentTypeMappingsCheckAccount(int accountId)
        {
            Boolean result = false;
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentTypesMappingsCheck", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }

                return result;
            }
        }
        /*
         * Outgoing appointment types mappings
         */

        public override void AppointmentTypeOutboundMappingsAdd(AppointmentTypeMappingContainer mapping)
        {
            // These outgoing mappings reuse AppointmentTypeMappingContainer instead of the
            // outbound container above and go through the Outgoing procedures, so the two outbound
            // method groups write through different procedures.
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeAddUpdate", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.Mapping));

                cmd.Parameters.Add(new SqlParameter("@typeId", mapping.AppointmentTypeId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes an outgoing mapping matched on Id, AccountId and type id; the mapping text is
        /// not sent.
        /// </summary>
        public override void AppointmentTypeOutboundMappingsRemove(AppointmentTypeMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeRemove", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@typeId", mapping.AppointmentTypeId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the account's outgoing type mappings, or an empty list when the procedure yields
        /// no rows.
        /// </summary>
        public override List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByAccountId(int accountId)
        {
            List<AppointmentTypeMappingContainer> result = new List<AppointmentTypeMappingContainer>();
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeMappingByAccountId", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetAppointmentTypeOutboundMappingsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Narrows outgoing mappings to one internal type id for the account. Rows are built by the
        /// same mapper as AppointmentTypeOutboundMappingsByAccountId, so both return identically
        /// shaped containers.
        /// </summary>
        public override List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByTypeId(int accountId, int typeId)
        {
            List<AppointmentTypeMappingContainer> result = new List<AppointmentTypeMappingContainer>();
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeMappingByAppointmentTypeId", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@typeId", typeId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetAppointmentTypeOutboundMappingsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the Result flag of the outgoing mapping check for the account, false when no row
        /// comes back.
        /// </summary>
        public override Boolean AppointmentTypeOutboundMappingsCheckAccount(int accountId)
        {
            Boolean result = false;
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingAppointmentTypeMappingsCheck", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }

                return result;
            }
        }

        /* 
        * appointment profile type mappings 
        */

        public override void AppointmentProfileMappingsAdd(AppointmentProfileMappingContainer mapping)
        {
            // Stores a profile mapping for an account: its Id, ExternalId and Mapping text.
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentProfilesAdd", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@externalId", mapping.ExternalId));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.Mapping));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes a profile mapping matched on Id, AccountId and Mapping; ExternalId is not sent.
        /// </summary>
        public override void AppointmentProfileMappingsRemove(AppointmentProfileMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentProfilesRemove", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));

                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.Mapping));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes every profile mapping of the account in one call, which is broader than removing
        /// them one at a time with AppointmentProfileMappingsRemove.
        /// </summary>
        public override void AppointmentProfileMappingsRemoveByAccountId(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentProfilesRemoveByAccountId", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the account's profile mappings, or an empty list when the procedure yields no
        /// rows.
        /// </summary>
        public override List<AppointmentProfileMappingContainer> AppointmentProfileMappingsByAccountId(int accountId)
        {
            List<AppointmentProfileMappingContainer> result = new List<AppointmentProfileMappingContainer>();
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_AppointmentProfilesRetrieve", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetAppointmentProfileMappingsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }
        #region Online Scheduling
        /// <summary>
        /// Saves an online scheduling appointment type and, when the save yields a positive id,
        /// replaces its doctor and location links. Doctors and Locations select the mode: a null
        /// list sends the single DoctorId or LocationId with the type, while a non-null list omits
        /// it and rebuilds the links from the list, an empty list clearing them. Each step opens
        /// its own connection, and the calls share no transaction.
        /// </summary>
        public override int OnlineSchedulingAppointmentTypesAddUpdate(OnlineSchedulingAppointmentTypesContainer types)
        {
            //appointment type
            int result = 0;
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_ADD_EDIT", cn);

                cmd.Parameters.Add(new SqlParameter("@typeId", types.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", types.AccountId));

                cmd.Parameters.Add(new SqlParameter("@procedureId", types.ProcedureId));

                cmd.Parameters.Add(new SqlParameter("@displayName", types.DisplayName));

                cmd.Parameters.Add(new SqlParameter("@isProcedure", types.IsProcedure));

                cmd.Parameters.Add(new SqlParameter("@emrAppointmentType", types.EMRAppointmentType));

                cmd.Parameters.Add(new SqlParameter("@emrAppointmentTypeId", types.EMRAppointmentTypeId));

                // A null Doctors list means one doctor given by DoctorId; any non-null list, even
                // empty, leaves @doctorId off and the doctor links are written after the save.
                if (types.Doctors == null)
                    cmd.Parameters.Add(new SqlParameter("@doctorId", types.DoctorId));

                // Same rule for locations: only a null Locations list sends the single LocationId.
                if (types.Locations == null)
                    cmd.Parameters.Add(new SqlParameter("@locationId", types.LocationId));

                cmd.Parameters.Add(new SqlParameter("@emrAppointmentStatus", types.EMRAppointmentStatus));

                cmd.Parameters.Add(new SqlParameter("@emrAppointmentCalendar", types.EMRAppointmentCalendar));

                cmd.Parameters.Add(new SqlParameter("@duration", types.Duration));

                // The procedure returns the saved type's id through this output parameter; Value 0
                // gives it an inferred int type so the cast after execution matches.
                SqlParameter p = new SqlParameter();
                p.Direction = ParameterDirection.Output;
                p.ParameterName = "result";
                p.Value = 0;
                cmd.Parameters.Add(p);

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                ExecuteScalar(cmd);

                // Output parameters are filled only once the command has finished, so p.Value is
                // read after ExecuteScalar. For example, a type stored as id 42 gives result 42,
                // which becomes @typeId for every doctor and location link below; 0 or a negative
                // value skips all link work.
                result = (int)p.Value;
            }

            //if the doc and loc mapping collections are not null then we must go and save all those mappings as well
            if (result > 0)
            {
                // These hold the codes the removal procedures return; a negative code ends the
                // method before links are added for that list.
                int addDocResult = 0;
                int addLocationResult = 0;

                //docs
                if (types.Doctors != null)
                {

                    //remove previous doctors
                    using (SqlConnection cn = new SqlConnection(ConnectionString))
                    {
                        // The type's existing doctor links are removed first, so types.Doctors
                        // becomes the complete set rather than being merged with earlier links.
                        SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_RemoveDoctors", cn);

                        cmd.Parameters.Add(new SqlParameter("@typeId", result));

                        cmd.Parameters.Add(new SqlParameter("@accountId", types.AccountId));

                        SqlParameter p = new SqlParameter();
                        p.Direction = ParameterDirection.Output;
                        p.ParameterName = "result";
                        p.Value = 0;
                        cmd.Parameters.Add(p);

                        cmd.CommandType = CommandType.StoredProcedure;

                        cn.Open();

                        ExecuteScalar(cmd);

                        addDocResult = (int)p.Value;
                    }

                    // A negative removal code returns the type id at once: no doctors are added
                    // and the location step is skipped, while the caller still receives the
                    // positive id.
                    if (addDocResult < 0)
                    {
                        return result;
                    }
                    else
                    {
                        if (types.Doctors.Count > 0)
                        {
                            addDocResult = 0;
                            // Each doctor gets its own connection and procedure call, so three
                            // doctors mean three round trips; repeated ids in the list are sent as
                            // separate calls.
                            foreach (OnlineSchedulingEntityContainer c in types.Doctors)
                            {
                                using (SqlConnection cn = new SqlConnection(ConnectionString))
                                {
                                    SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_AddDoctor", cn);

                                    cmd.Parameters.Add(new SqlParameter("@typeId", result));

                                    cmd.Parameters.Add(new SqlParameter("@accountId", types.AccountId));

                                    cmd.Parameters.Add(new SqlParameter("@doctorId", c.Id));

                                    SqlParameter p = new SqlParameter();
                                    p.Direction = ParameterDirection.Output;
                                    p.DbType = DbType.Int32;
                                    p.ParameterName = "result";
                                    p.Value = 0;
                                    cmd.Parameters.Add(p);

                                    cmd.CommandType = CommandType.StoredProcedure;

                                    cn.Open();

                                    ExecuteScalar(cmd);
                                }
                            }
                        }
                    }
                }

                //locations
                if (types.Locations != null)
                {
                    //remove previous locations
                    using (SqlConnection cn = new SqlConnection(ConnectionString))
                    {
                        // Location links follow the same remove-then-add sequence as doctors,
                        // keyed by the id the save returned.
                        SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_RemoveLocations", cn);

                        cmd.Parameters.Add(new SqlParameter("@typeId", result));

                        cmd.Parameters.Add(new SqlParameter("@accountId", types.AccountId));

                        SqlParameter p = new SqlParameter();
                        p.Direction = ParameterDirection.Output;
                        p.ParameterName = "result";
                        p.Value = 0;
                        cmd.Parameters.Add(p);

                        cmd.CommandType = CommandType.StoredProcedure;

                        cn.Open();

                        ExecuteScalar(cmd);

                        addLocationResult = (int)p.Value;
                    }

                    // As with doctors, a negative removal code returns the type id without adding
                    // any locations.
                    if (addLocationResult < 0)
                    {
                        return result;
                    }
                    else
                    {
                        if (types.Locations.Count > 0)
                        {
                            addLocationResult = 0;
                            // One connection and one AddLocation call per entry in
                            // types.Locations, using each entry's Id.
                            foreach (OnlineSchedulingEntityContainer c in types.Locations)
                            {
                                using (SqlConnection cn = new SqlConnection(ConnectionString))
                                {
                                    SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_AddLocation", cn);

                                    cmd.Parameters.Add(new SqlParameter("@typeId", result));

                                    cmd.Parameters.Add(new SqlParameter("@accountId", types.AccountId));

                                    cmd.Parameters.Add(new SqlParameter("@locationId", c.Id));

                                    SqlParameter p = new SqlParameter();
                                    p.Direction = ParameterDirection.Output;
                                    p.ParameterName = "result";
                                    p.Value = 0;
                                    cmd.Parameters.Add(p);

                                    cmd.CommandType = CommandType.StoredProcedure;

                                    cn.Open();

                                    ExecuteScalar(cmd);
                                }
                            }
                        }
                    }
                }
            }

            // Returns the saved type id, or the save procedure's non-positive code when the save
            // produced no id.
            return result;
        }

        /// <summary>
        /// Changes a type's status on behalf of a user and returns what ExecuteNonQuery returns. An
        /// exception while executing is caught and turned into 0, so a failed call and one that
        /// changed nothing look the same; an exception from cn.Open lies outside the try and still
        /// propagates.
        /// </summary>
        public override int OnlineSchedulingAppointmentTypesUpdateStatus(OnlineSchedulingAppointmentTypesContainer types)
        {
            int result = 0;
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_UpdateStatus", cn);

                cmd.Parameters.Add(new SqlParameter("@accountId", types.AccountId));

                cmd.Parameters.Add(new SqlParameter("@typeId", types.Id));

                cmd.Parameters.Add(new SqlParameter("@userId", types.UserId));

                cmd.Parameters.Add(new SqlParameter("@statusId", types.StatusId));

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                try
                {
                    result = ExecuteNonQuery(cmd);
                }
                catch (Exception)
                {
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Removes an online scheduling type, sending the acting user's id along with the type and
        /// account ids.
        /// </summary>
        public override void OnlineSchedulingAppointmentTypesRemove(OnlineSchedulingAppointmentTypesContainer types)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_Remove", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@typeId", types.Id));

                cmd.Parameters.Add(new SqlParameter("@accountId", types.AccountId));

                cmd.Parameters.Add(new SqlParameter("@userId", types.UserId));

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Loads one type by account and type id. Only the first row is mapped and no further
        /// result sets are read here, so doctors and locations are not attached the way
        /// OnlineSchedulingAppointmentTypesRetrieveByAccountId attaches them.
        /// </summary>
        public override OnlineSchedulingAppointmentTypesContainer OnlineSchedulingAppointmentTypesRetrieveById(int accountId, int apptTypeId)
        {
            OnlineSchedulingAppointmentTypesContainer result = new OnlineSchedulingAppointmentTypesContainer();
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_RetrieveByTypeId", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cmd.Parameters.Add(new SqlParameter("@typeId", apptTypeId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                dr.Read();
                result = GetOnlineSchedulingAppointmentTypesContainerFromDataReader(dr);
            }
            return result;
        }

        /// <summary>
        /// Loads every online scheduling type of an account and attaches their doctors and
        /// locations. The procedure's output is read as three result sets in fixed order: types,
        /// then doctor links, then location links, each link row carrying the
        /// OnlineAppointmentTypeId it belongs to.
        /// </summary>
        public override List<OnlineSchedulingAppointmentTypesContainer> OnlineSchedulingAppointmentTypesRetrieveByAccountId(int accountId)
        {
            List<OnlineSchedulingAppointmentTypesContainer> result = new List<OnlineSchedulingAppointmentTypesContainer>();
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_RetrieveByAccountId", cn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                result = GetOnlineSchedulingAppointmentTypesContainerCollectionFromDataReader(dr);

                //second result set
                List<OnlineSchedulingEntityContainer> docs = new List<OnlineSchedulingEntityContainer>();
                List<OnlineSchedulingEntityContainer> locs = new List<OnlineSchedulingEntityContainer>();
                // If advancing to or mapping a link result set throws, the exception is swallowed
                // and any list not yet assigned stays as the empty list created above, so the
                // types are still returned, only without those links.
                try
                {
                    dr.NextResult();
                    docs = GetOnlineSchedulingAppointmentDoctorsFromDataReader(dr);

                    dr.NextResult();
                    locs = GetOnlineSchedulingAppointmentLocationsFromDataReader(dr);
                }
                catch
                {
                    //fail silently in this case.
                }


                // Links are matched to types by comparing OnlineAppointmentTypeId with the type's
                // Id, scanning every link for every type. For types 5 and 7 with doctor rows (3,
                // type 5) and (9, type 5), type 5 gets doctors 3 and 9 while type 7 keeps Doctors
                // null.
                foreach (OnlineSchedulingAppointmentTypesContainer c in result)
                {
                    if (docs.Count > 0)
                    {
                        foreach (OnlineSchedulingEntityContainer entity in docs)
                        {
                            if (entity != null)
                            {
                                if (entity.OnlineAppointmentTypeId == c.Id)
                                {
                                    // The list is created on the first match, so a type without
                                    // doctor rows keeps Doctors null; saved back through
                                    // OnlineSchedulingAppointmentTypesAddUpdate, such a type sends
                                    // its single DoctorId instead of rebuilding links.
                                    if (c.Doctors == null)
                                        c.Doctors = new List<OnlineSchedulingEntityContainer>();
                                    // Each match is copied into a new container with only Id, Name
                                    // and OnlineAppointmentTypeId, so the attached lists share no
                                    // instances with docs and any other mapped properties are
                                    // dropped.
                                    c.Doctors.Add(new OnlineSchedulingEntityContainer { Id = entity.Id, Name = entity.Name, OnlineAppointmentTypeId = entity.OnlineAppointmentTypeId});

                                }
                            }
                        }
                    }
                    if (locs.Count > 0)
                    {
                        foreach (OnlineSchedulingEntityContainer entity in locs)
                        {
                            if (entity != null)
                            {
                                if (entity.OnlineAppointmentTypeId == c.Id)
                                {
                                    // Same first-match creation for locations: a type with no
                                    // location rows keeps Locations null, which
                                    // OnlineSchedulingAppointmentTypesAddUpdate reads as the
                                    // single-location mode.
                                    if (c.Locations == null)
                                        c.Locations = new List<OnlineSchedulingEntityContainer>();
                                    c.Locations.Add(new OnlineSchedulingEntityContainer { Id = entity.Id, Name = entity.Name, OnlineAppointmentTypeId = entity.OnlineAppointmentTypeId });

                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the Result flag of the online scheduling account check, false when the procedure
        /// returns no row.
        /// </summary>
        public override Boolean OnlineSchedulingAppointmentTypesRetrieveCheckAccount(int accountId)
        {
            Boolean result = false;
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentTypes_AccountCheck", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }

                return result;
            }
        }

        /// <summary>
        /// Sets the account-wide online scheduling status to newStatus, passing the user id as
        /// well. Unlike OnlineSchedulingAppointmentTypesUpdateStatus it returns nothing and does
        /// not catch exceptions.
        /// </summary>
        public override void OnlineSchedulingStatusUpdate(int accountId, int userId, int newStatus)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_UpdateStatus", cn);

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cmd.Parameters.Add(new SqlParameter("@userId", userId));

                cmd.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Online scheduling client account settings based methods.
        /// </summary>


        public override void OnlineSchedulingUpdateDefaultCalendarType(int accountId, string apptCal)
        {
            // Stores the account's default outgoing appointment calendar, sent as @calType;
            // OnlineSchedulingRetrieveDefaultCalendarType is the matching read.
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentCalendar_UpdateDefault", cn);

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cmd.Parameters.Add(new SqlParameter("@calType", apptCal));

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns the first row's strDefaultOutgoingAppointmentCalendar value, or an empty string
        /// when the procedure returns no rows.
        /// </summary>
        public override string OnlineSchedulingRetrieveDefaultCalendarType(int accountId)
        {
            string result = "";
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_AppointmentCalendar_RetrieveDefault", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetString(dr, "strDefaultOutgoingAppointmentCalendar");
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the default doctor id used for the account's online scheduling; a plain write that
        /// reports nothing back.
        /// </summary>
        public override void OnlineSchedulingUpdateDefaultDoctorId(int accountId, int doctorId)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_UpdateDefaultDoctorId", cn);

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cmd.Parameters.Add(new SqlParameter("@doctorId", doctorId));

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Sets the default location id for the account's online scheduling, the same way
        /// OnlineSchedulingUpdateDefaultDoctorId sets the doctor.
        /// </summary>
        public override void OnlineSchedulingUpdateDefaultLocationId(int accountId, int locationId)
        {
            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineScheduling_UpdateDefaultLocationId", cn);

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                cmd.Parameters.Add(new SqlParameter("@locationId", locationId));

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();

                ExecuteNonQuery(cmd);
            }
        }

        #endregion
        #endregion
    }
}
