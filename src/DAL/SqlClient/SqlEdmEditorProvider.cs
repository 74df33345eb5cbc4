/*
 * Stores and loads the editor account, its email templates and their attachments through SQL
 * Server stored procedures, one procedure per method. Each method opens its own connection from
 * the inherited ConnectionString and builds a stored-procedure command with named parameters. It
 * runs the command through the inherited Execute helpers, and the connection is disposed when the
 * using block ends. Most writes report their outcome in an integer output parameter, which is read
 * only after execution. Reads hand the reader to inherited mapping helpers, which must finish
 * before the connection is disposed. The methods share no state beyond the connection string, so
 * they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    public class SqlEdmEditorProvider : EdmEditorProvider
    {
        public override int PersistAccount(EdmEditorAccountContainer container)
        {
            int retVal = 0;
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                SqlCommand myCommand = new SqlCommand("SP_PELVELIN_EdmEditor_AddUpdate", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                myCommand.Parameters.Add(new SqlParameter("@accountName", container.EdmName));
                myCommand.Parameters.Add(new SqlParameter("@enabled", container.Enabled));
                // The output parameter is typed Int explicitly because it carries no input value
                // to infer a type from, and the int cast after execution depends on that type.
                SqlParameter returnValue = new SqlParameter("@result", SqlDbType.Int);
                returnValue.Direction = ParameterDirection.Output;
                myCommand.Parameters.Add(returnValue);
                myConnection.Open();
                this.ExecuteNonQuery(myCommand);
                // Output values are filled in only after the command has run, so this read must
                // come after ExecuteNonQuery. A NULL from the procedure arrives as DBNull, and the
                // int cast would then throw InvalidCastException.
                retVal = (int)myCommand.Parameters["@result"].Value;
            }
            return retVal;
        }

        /// <summary>
        /// Looks up one account by id and maps the current row with the inherited helper. The
        /// mapping happens inside the using block because disposing the connection closes the
        /// reader.
        /// </summary>
        public override EdmEditorAccountContainer RetrieveByAccountId(int accountId)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_EdmEditor_RetreiveById", myConnection);
                myCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                var myReader = this.ExecuteReader(myCommand);
                // Moves the reader onto the first row, since no column can be read before Read is
                // called.
                myReader.Read();
                return GetEdmEditorAccountContainerFromDataReader(myReader);
            }
        }

        public override EdmEditorAccountContainer RetrieveByAccountName(string edmAccountName)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_EdmEditor_RetreiveByName", myConnection);
                myCommand.Parameters.Add(new SqlParameter("@accountName", edmAccountName));
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                var myReader = this.ExecuteReader(myCommand);
                myReader.Read();
                return GetEdmEditorAccountContainerFromDataReader(myReader);
            }
        }

        /// <summary>
        /// Records an auth token and its expiry for the account through
        /// SP_PELVELIN_EdmEditor_Authenticated. Only input parameters are sent.
        /// </summary>
        public override int PersistAuthToken(int accountId, string authToken, DateTime expiry)
        {
            int retVal = 0;
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_EdmEditor_Authenticated", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                myCommand.Parameters.Add(new SqlParameter("@authToken", authToken));
                myCommand.Parameters.Add(new SqlParameter("@expiry", expiry));
                myConnection.Open();
                this.ExecuteNonQuery(myCommand);

            }
            return retVal;
        }

        /// <summary>
        /// Loads every template row for an account. With no rows, the empty list created above is
        /// returned rather than null. Otherwise the collection helper consumes the reader while the
        /// connection is still open.
        /// </summary>
        public override List<TemplateEmailContainer> RetrieveEmailTemplatesByAccountId(int accountId)
        {
            var retVal = new List<TemplateEmailContainer>();
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {

                var myCommand = new SqlCommand("SP_PELVELIN_Templates_RetrieveByAccountId", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                myConnection.Open();
                // The cast gives access to HasRows and requires the inherited ExecuteReader to
                // return a SqlDataReader at run time.
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    retVal = this.GetEmailTemplatesContainerCollectionFromDataReader(myReader);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns one template. When nothing matches, the caller gets a default-constructed
        /// TemplateEmailContainer rather than null, so callers test its fields instead of testing
        /// for null.
        /// </summary>
        public override TemplateEmailContainer RetrieveEmailTemplatesById(int templateId)
        {
            var retVal = new TemplateEmailContainer();
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {

                var myCommand = new SqlCommand("SP_PELVELIN_Templates_RetrieveById", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@templateId", templateId));
                myConnection.Open();
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    // HasRows only reports that rows exist, so Read is still needed to position on
                    // the first row before mapping.
                    myReader.Read();
                    retVal = this.GetEmailTemplatesContainerFromDataReader(myReader);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Lists a template's attachments, returning an empty list when there are no rows, as
        /// RetrieveEmailTemplatesByAccountId does.
        /// </summary>
        public override List<TemplateEmailAttachmentContainer> RetrieveEmailAttachmentsByTemplateId(int templateId)
        {
            var retVal = new List<TemplateEmailAttachmentContainer>();
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {

                var myCommand = new SqlCommand("SP_PELVELIN_TemplatesAttachment_RetrieveByTemplateId", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@templateId", templateId));
                myConnection.Open();
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    retVal = this.GetEmailTemplatesAttachmentContainerCollectionFromDataReader(myReader);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Sends every template field plus the acting userId and returns the procedure's output
        /// value. A null or empty Description is replaced by string.Empty, so the procedure always
        /// receives a string for it.
        /// </summary>
        public override int AddEditEmailTemplates(int userId, TemplateEmailContainer container)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_Templates_AddUpdate", myConnection);
                myCommand.Parameters.Add(new SqlParameter("@templateId", container.Id));
                myCommand.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                myCommand.Parameters.Add(new SqlParameter("@name", container.TemplateName));
                myCommand.Parameters.Add(new SqlParameter("@subject", container.Subject));
                myCommand.Parameters.Add(new SqlParameter("@htmlBody", container.HtmlBody));
                myCommand.Parameters.Add(new SqlParameter("@description", string.IsNullOrEmpty(container.Description) ? string.Empty : container.Description));
                myCommand.Parameters.Add(new SqlParameter("@signatureId", container.SignatureId));
                myCommand.Parameters.Add(new SqlParameter("@userId", userId));
                myCommand.Parameters.Add(new SqlParameter("@edmId", container.EdmId));
                // No SqlDbType is set. Assigning Value = 0 lets SqlParameter infer Int32, which
                // matches the int cast on return.
                var returnValue = new System.Data.SqlClient.SqlParameter();
                returnValue.Direction = ParameterDirection.Output;
                returnValue.ParameterName = "result";
                returnValue.Value = 0;
                myCommand.Parameters.Add(returnValue);
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                // ExecuteScalar's own return value is discarded. Only the output parameter is
                // used, and it is filled in once the call returns.
                ExecuteScalar(myCommand);
                return (int)returnValue.Value;
            }
        }

        /// <summary>
        /// Saves an attachment (id, account, template, url, status) and returns the procedure's
        /// output value, using the same output-parameter pattern as AddEditEmailTemplates.
        /// </summary>
        public override int AddEditEmailTemplatesAttachment(TemplateEmailAttachmentContainer container)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_TemplatesAttachment_AddUpdate", myConnection);
                myCommand.Parameters.Add(new SqlParameter("@attachmentId", container.Id));
                myCommand.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                myCommand.Parameters.Add(new SqlParameter("@templateId", container.TemplateId));
                myCommand.Parameters.Add(new SqlParameter("@url", container.Url));
                myCommand.Parameters.Add(new SqlParameter("@status", container.StatusId));

                var returnValue = new System.Data.SqlClient.SqlParameter();
                returnValue.Direction = ParameterDirection.Output;
                returnValue.ParameterName = "result";
                returnValue.Value = 0;
                myCommand.Parameters.Add(returnValue);
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                ExecuteScalar(myCommand);
                return (int)returnValue.Value;
            }
        }

        /// <summary>
        /// Deletes a template on behalf of userId and returns the integer that
        /// SP_PELVELIN_Templates_DELETE writes to its output parameter.
        /// </summary>
        public override int DeleteEmailTemplates(int userId, int templateId)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_Templates_DELETE", myConnection);
                myCommand.Parameters.Add(new SqlParameter("@templateId", templateId));
                myCommand.Parameters.Add(new SqlParameter("@userId", userId));
                var returnValue = new System.Data.SqlClient.SqlParameter();
                returnValue.Direction = ParameterDirection.Output;
                returnValue.ParameterName = "result";
                returnValue.Value = 0;
                myCommand.Parameters.Add(returnValue);
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                ExecuteScalar(myCommand);
                return (int)returnValue.Value;
            }
        }
        public override int PersistEmail(EdmEditorEmailContainer container)
        {
            int retVal = 0;
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                SqlCommand myCommand = new SqlCommand("SP_PELVELIN_EdmEditorEmail_AddUpdate", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter returnValue = new SqlParameter("@result", SqlDbType.Int);
                returnValue.Direction = ParameterDirection.Output;
                myCommand.Parameters.Add(returnValue);
                myCommand.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                myCommand.Parameters.Add(new SqlParameter("@emailName", container.EmailName));
                myCommand.Parameters.Add(new SqlParameter("@magicWord", container.EdmTemplateId));
                myCommand.Parameters.Add(new SqlParameter("@userName", container.DefaultSubjectLine));
                myConnection.Open();
                this.ExecuteNonQuery(myCommand);
                retVal = (int)myCommand.Parameters["@result"].Value;
            }
            return retVal;
        }

    }
}
