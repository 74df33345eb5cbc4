/*
 * Runs the CallRail data operations against SQL Server, with one stored procedure for each
 * operation. Each method builds its own connection from the inherited ConnectionString inside a
 * using block, so no connection is kept between calls. The command goes to the base class's
 * ExecuteNonQuery or ExecuteReader helper. The four write methods return true only when that
 * helper reports a row count above zero.
 */
using System.Data;
using System.Data.SqlClient;
using System.Web.Configuration;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Overrides the CallRailProvider operations. It declares no fields, so all state lives in the
    /// database and each call stands on its own.
    /// </summary>
    public class SqlCallRailProvider:CallRailProvider
    {
        #region Public Overrides
        /// <summary>
        /// Creates the CallRail record that links an account to a webhook id. The result is true
        /// only for a count of 1 or more, so a count of 0 gives false. A negative count, which
        /// ADO.NET returns when the procedure runs with SET NOCOUNT ON, also gives false.
        /// </summary>
        public override bool CreateCallRailIntegrationDetails(int accountId, string webhookUrlId)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_CallRail_Create", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@webhookUrlId", webhookUrlId));
                // The command is bound to this connection, so it must be open before execution.
                // The using block closes it even if the call throws.
                connection.Open();
                return ExecuteNonQuery(command) > 0;
            }
        }
        public override bool UpdateCallRailStatus(bool activateCallRail, int accountId)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_CallRail_UpdateActivationStatus", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@activate", activateCallRail));
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                connection.Open();
                return ExecuteNonQuery(command) > 0;
            }
        }

        /// <summary>
        /// Replaces the stored webhook id for an account. Success is judged in the same way as the
        /// other updates, by a row count above zero.
        /// </summary>
        public override bool UpdateCallRailWebhookUrlId(int accountId, string webhookUrlId)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_CallRail_UpdateWebHookUrl", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The webhook id is sent under the name "@activate". That name must match the
                // parameter that SP_PELVELIN_CallRail_UpdateWebHookUrl declares.
                command.Parameters.Add(new SqlParameter("@activate", webhookUrlId));
                connection.Open();
                return ExecuteNonQuery(command) > 0;
            }
        }
        /// <summary>
        /// Sets the default lead source and referrer for an account. All three ids are sent as int
        /// parameters.
        /// </summary>
        public override bool UpdateCallRailDefaultLeadSource(int accountId, int leadSourceId, int referrerId)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_CallRail_UpdateDefaultLeadSource", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                command.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                connection.Open();
                return ExecuteNonQuery(command) > 0;
            }
        }
        /// <summary>
        /// Maps the first row returned for the account with the base
        /// GetCallRailContainerFromDataReader. Read is called once, so any further rows are
        /// ignored.
        /// </summary>
        public override CallRailContainer RetrieveByAccountId(int accountId)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_CallRail_ByAccountId", connection);
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();
                var reader = ExecuteReader(command);
                reader.Read();
                return GetCallRailContainerFromDataReader(reader);
            }
        }
        #endregion
    }
}
