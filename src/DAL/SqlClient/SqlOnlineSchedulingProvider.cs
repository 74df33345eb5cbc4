/*
 * Stores and loads online form templates and form designs through SQL Server stored procedures.
 * Each method opens its own connection and builds a stored-procedure command. It then passes the
 * command to the inherited ExecuteScalar, ExecuteReader or ExecuteNonQuery helpers, and leaves row
 * mapping to the inherited Get...FromDataReader helpers. Only ConnectionString is shared between
 * calls, so the methods can be called in any order. Templates and designs follow the same
 * four-step pattern: create-or-update returns an id through an output parameter, by-id returns one
 * container, by-account returns a list, and a status change reports whether exactly one row was
 * affected. A template refers to its design through FormDesignId.
 */
namespace PELVELIN.DAL.SqlClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;

    /// <summary>
    /// Every public method overrides a member of OnlineSchedulingProvider. Each method creates and
    /// disposes its own SqlConnection, so no connection is held between calls.
    /// </summary>
    public class SqlOnlineSchedulingProvider : OnlineSchedulingProvider
    {
        #region OnlineFormTemplates

        /// <summary>
        /// This method serves double duty by processing both creates and updates, which differ by &quot;id&quot; on the input side. Creates will receive zero as input and 
        /// return the newly assigned templateId on output. Updates will receive a number greater than zero as input and return the same number on output.
        /// </summary>
        public override int OnlineFormTemplateCreateUpdate(OnlineFormTemplateContainer container)
        {
            // The using block disposes the connection when the method returns or throws, including
            // after the early return below.
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineSchedule_FormTemplatesCreateUpdate", conn);

                // The stored procedure decides between insert and update from @id. A value of 0
                // creates a new row, and any positive value updates that row.
                cmd.Parameters.Add(new SqlParameter("@id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@backgroundColor", container.BackgroundColor));
                cmd.Parameters.Add(new SqlParameter("@displayName", container.DisplayName));
                cmd.Parameters.Add(new SqlParameter("@fontColor", container.FontColor));
                cmd.Parameters.Add(new SqlParameter("@formDesignId", container.FormDesignId));
                cmd.Parameters.Add(new SqlParameter("@knownDomains", container.KnownDomains));
                cmd.Parameters.Add(new SqlParameter("@primaryColor", container.PrimaryColor));
                cmd.Parameters.Add(new SqlParameter("@secondaryColor", container.SecondaryColor));
                cmd.Parameters.Add(new SqlParameter("@thankYouMessage", container.ThankYouMessage));
                cmd.Parameters.Add(new SqlParameter("@transactionKey", container.TransactionKey));

                // @result carries the assigned or existing template id back from the procedure.
                // DbType Int32 fixes its type, because there is no input value from which to infer
                // one.
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.DbType = DbType.Int32;
                result.ParameterName = "@result";
                result.Value = 0;
                cmd.Parameters.Add(result);

                // The command text is a procedure name, not SQL, so CommandType must be
                // StoredProcedure or SqlClient would run the name as a batch.
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                // The scalar return value is ignored. The id is taken only from the output
                // parameter once the command has run.
                ExecuteScalar(cmd);

                // If the procedure leaves @result as DBNull, Convert.ToInt32 throws instead of
                // returning 0. For example, creating with Id 0 yields the new id such as 57, and
                // updating Id 57 yields 57 again.
                return Convert.ToInt32(result.Value);
            }
        }

        /// <summary>
        /// Retrieve single OnlineFormTemplateContainer by templateId
        /// </summary>
        public override OnlineFormTemplateContainer OnlineFormTemplateById(long id)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineSchedule_FormTemplatesRetrieveById", conn);
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                // The reader is cast to SqlDataReader so HasRows can be checked before reading.
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                // Only the first row is mapped, and any further rows are ignored.
                if (dr.HasRows)
                {
                    dr.Read();
                    return GetOnlineFormTemplateContainerFromDataReader(dr);
                }
                else
                {
                    // When no row matches, the caller gets a default-constructed container rather
                    // than null, so it must inspect the fields to tell "not found" from a real
                    // template.
                    return new OnlineFormTemplateContainer();
                }
            }
        }

        /// <summary>
        /// Retrieve OnlineFormTemplateContainerCollection by accountId
        /// </summary>
        public override List<OnlineFormTemplateContainer> OnlineFormTemplatesByAccountId(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineSchedule_FormTemplatesRetrieveByAccount", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                // The connection must stay open while the collection helper reads, which is why
                // the call sits inside the using block.
                return GetOnlineFormTemplateContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Update OnlineFormTemplate Status
        /// </summary>
        public override bool OnlineFormTemplateUpdateStatus(long id, int newStatus)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineSchedule_FormTemplatesUpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.Parameters.Add(new SqlParameter("@newStatus", newStatus));
 
                conn.Open();
                // True only when exactly one row was affected. Zero rows, for an unknown id, or
                // several rows both give false.
                return ExecuteNonQuery(cmd) == 1;
            }
        }

        #endregion

        #region OnlineFormDesign

        /// <summary>
        /// This method serves double duty by processing both creates and updates, which differ by &quot;id&quot; on the input side. Creates will receive zero as input and 
        /// return the newly assigned formDesignId on output. Updates will receive a number greater than zero as input and return the same number on output.
        /// </summary>
        public override int OnlineFormDesignCreateUpdate(OnlineFormDesignContainer container)
        {
            // Same create-or-update contract as templates: Id 0 inserts and returns the new design
            // id, while a positive Id updates that design and returns the same id.
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineSchedule_FormDesignCreateUpdate", conn);

                cmd.Parameters.Add(new SqlParameter("@id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@htmlTemplate", container.HtmlTemplate));
                cmd.Parameters.Add(new SqlParameter("@name", container.Name));
                cmd.Parameters.Add(new SqlParameter("@cssTemplate", container.CssTemplate));
                cmd.Parameters.Add(new SqlParameter("@javascriptTemplate", container.JavascriptTemplate));
                
                // The output parameter is set up as in the template method, and its value is read
                // only after execution.
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.DbType = DbType.Int32;
                result.ParameterName = "@result";
                result.Value = 0;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                ExecuteScalar(cmd);

                // A DBNull in @result makes Convert.ToInt32 throw.
                return Convert.ToInt32(result.Value);
            }
        }

        /// <summary>
        /// Retrieve single OnlineFormDesignContainer by id
        /// </summary>
        public override OnlineFormDesignContainer OnlineDesignById(long id)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineSchedule_FormDesignRetrieveById", conn);
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                // Only the first returned row is mapped into a design container.
                if (dr.HasRows)
                {
                    dr.Read();
                    return GetOnlineDesignContainerFromDataReader(dr);
                }
                else
                {
                    // A missing design yields an empty container, not null.
                    return new OnlineFormDesignContainer();
                }
            }
        }

        /// <summary>
        /// Retrieve OnlineFormDesignContainerCollection by accountId
        /// </summary>
        public override List<OnlineFormDesignContainer> OnlineDesignByAccountId(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineSchedule_FormDesignRetrieveByAccount", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();
                // The mapping helper reads every row while the connection is still open inside the
                // using block.
                return GetOnlineDesignContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Update OnlineFormDesign Status
        /// </summary>
        public override bool OnlineFormDesignUpdateStatus(long id, int newStatus)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OnlineSchedule_FormDesignUpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                conn.Open();
                // ExecuteNonQuery's affected-row count must be exactly 1 for true.
                return ExecuteNonQuery(cmd) == 1;
            }
        }

        #endregion
    }
}
