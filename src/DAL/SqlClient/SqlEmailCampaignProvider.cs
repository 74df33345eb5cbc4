/*
 * Stores and reads an account's email campaigns, email bodies, attachments and templates in SQL
 * Server, and records each email sent to a lead. Every public method builds a stored-procedure
 * command from a container or plain arguments, runs it through the inherited ExecuteNonQuery or
 * ExecuteReader helper, and turns reader rows into containers with the inherited
 * Get...FromDataReader mappers. Writes that create or change a record hand back the id the
 * procedure puts in an output parameter. Status changes and adding a template to a campaign report
 * success as a positive affected-row count. Single-record reads give back an empty container
 * instead of null. The two template writes share PersistTemplate, which differs between them only
 * in the procedure it calls and whether the template id is sent. Calls share no state apart from
 * the inherited ConnectionString, so they can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// SQL Server implementation of EmailCampaignProvider. Each method opens its own connection inside
    /// a using block and calls one stored procedure. Lists page with a 0-based index and a page size.
    /// </summary>
    public class SqlEmailCampaignProvider : EmailCampaignProvider
    {
        /// <summary>
        /// Inserts a campaign (CampaignId 0) or updates the account's campaign and returns its id.
        /// </summary>
        public override int AddUpdateCampaign(EmailCampaignContainer container)
        {
            // The using block disposes the connection even when the procedure throws, and @result
            // is read before it closes.
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailCampaign_AddUpdate", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@name", container.Name));
                cmd.Parameters.Add(new SqlParameter("@status", container.Status));
                cmd.Parameters.Add(new SqlParameter("@typeId", container.TypeId));
                // DateTime.MinValue means no start or no expiration; it is left off and the procedure
                // gets NULL.
                if (container.StartDate > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@startDate", container.StartDate));
                }
                if (container.ExpirationDate > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@expirationDate", container.ExpirationDate));
                }
                // The procedure fills @result with the id. If it leaves it unset, Value is DBNull
                // and the (int) unboxing below throws InvalidCastException.
                SqlParameter result = new SqlParameter("@result", SqlDbType.Int);
                result.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(result);
                // The connection opens only after every parameter is set, so it is held for no
                // longer than the single execute.
                conn.Open();
                ExecuteNonQuery(cmd);
                return (int)result.Value;
            }
        }

        /// <summary>
        /// Returns true only when the helper's count is above 0. A count of 0 (no row matched
        /// campaignId) or a negative count gives false, so a false result does not tell these cases
        /// apart.
        /// </summary>
        public override bool UpdateCampaignStatus(int campaignId, int status)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailCampaign_UpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmd.Parameters.Add(new SqlParameter("@status", status));
                conn.Open();
                return ExecuteNonQuery(cmd) > 0;
            }
        }

        /// <summary>
        /// Works the same way as UpdateCampaignStatus but for a template id. A template that does
        /// not exist gives false rather than an exception.
        /// </summary>
        public override bool UpdateTemplateStatus(int templateId, int status)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailTemplate_UpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@templateId", templateId));
                cmd.Parameters.Add(new SqlParameter("@status", status));
                conn.Open();
                return ExecuteNonQuery(cmd) > 0;
            }
        }

        /// <summary>
        /// Inserts a body (BodyId 0) or updates the account's body and returns its id.
        /// </summary>
        public override int AddUpdateEmailBody(EmailBodyContainer emailBody)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailBody_AddUpdate", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@bodyId", emailBody.BodyId));
                cmd.Parameters.Add(new SqlParameter("@accountId", emailBody.AccountId));
                cmd.Parameters.Add(new SqlParameter("@name", emailBody.Name));
                cmd.Parameters.Add(new SqlParameter("@status", emailBody.Status));
                cmd.Parameters.Add(new SqlParameter("@authorId", emailBody.AuthorId));
                cmd.Parameters.Add(new SqlParameter("@edmProjectId", emailBody.EdmProjectId));
                cmd.Parameters.Add(new SqlParameter("@edmId", emailBody.EdmId));
                // Size -1 makes this nvarchar(max), so a long body is not cut to a size inferred
                // from the value. Null is turned into DBNull because a SqlParameter whose Value is
                // null is not sent at all.
                cmd.Parameters.Add(new SqlParameter("@body", SqlDbType.NVarChar, -1) { Value = (object)emailBody.Body ?? DBNull.Value });
                SqlParameter result = new SqlParameter("@result", SqlDbType.Int);
                result.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(result);
                conn.Open();
                ExecuteNonQuery(cmd);
                return (int)result.Value;
            }
        }

        /// <summary>
        /// The attachment overload: inserts an attachment (AttachmentId 0) or updates the account's
        /// attachment and returns its id.
        /// </summary>
        public override int AddUpdateEmailBody(EmailAttachmentContainer emailBody)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailAttachment_AddUpdate", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Only the file fields and the account are sent. Name, status and body have no
                // place in this overload, even though it shares the body method's name.
                cmd.Parameters.Add(new SqlParameter("@attachmentId", emailBody.AttachmentId));
                cmd.Parameters.Add(new SqlParameter("@accountId", emailBody.AccountId));
                cmd.Parameters.Add(new SqlParameter("@fileId", emailBody.FileId));
                cmd.Parameters.Add(new SqlParameter("@fileName", emailBody.FileName));
                cmd.Parameters.Add(new SqlParameter("@fileLocation", emailBody.FileLocation));
                SqlParameter result = new SqlParameter("@result", SqlDbType.Int);
                result.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(result);
                conn.Open();
                ExecuteNonQuery(cmd);
                return (int)result.Value;
            }
        }

        /// <summary>
        /// Always inserts a new template and returns its id.
        /// </summary>
        public override int CreateTemplate(EmailTemplateContainer emailTemplate)
        {
            // Passing false keeps @templateId out of the command, so the create procedure cannot
            // be pointed at an existing template.
            return PersistTemplate("SP_PELVELIN_EmailTemplate_Create", emailTemplate, false);
        }

        /// <summary>
        /// Inserts a template (TemplateId 0) or updates the account's template and returns its id.
        /// </summary>
        public override int AddUpdateTemplate(EmailTemplateContainer container)
        {
            return PersistTemplate("SP_PELVELIN_EmailTemplate_AddUpdate", container, true);
        }

        /// <summary>
        /// sp chooses the procedure. sendId decides whether container.TemplateId is sent, and is
        /// true only for AddUpdateTemplate. Every other parameter is the same for both procedures,
        /// so a template field added here reaches both.
        /// </summary>
        private int PersistTemplate(string sp, EmailTemplateContainer container, bool sendId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(sp, conn);
                cmd.CommandType = CommandType.StoredProcedure;
                if (sendId)
                {
                    cmd.Parameters.Add(new SqlParameter("@templateId", container.TemplateId));
                }
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@name", container.Name));
                cmd.Parameters.Add(new SqlParameter("@status", container.Status));
                cmd.Parameters.Add(new SqlParameter("@bodyId", container.BodyId));
                cmd.Parameters.Add(new SqlParameter("@sort", container.Sort));
                // This follows the same rule as campaign dates: an ExpirationDate left at
                // DateTime.MinValue is not sent, so the procedure sees no expiration.
                if (container.ExpirationDate > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@expirationDate", container.ExpirationDate));
                }
                cmd.Parameters.Add(new SqlParameter("@repSignatureId", container.RepSignatureId));
                cmd.Parameters.Add(new SqlParameter("@sqlQuery", container.SqlQuery));
                SqlParameter result = new SqlParameter("@result", SqlDbType.Int);
                result.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(result);
                conn.Open();
                ExecuteNonQuery(cmd);
                return (int)result.Value;
            }
        }

        /// <summary>
        /// True when the template was added; false when it was in the campaign already.
        /// </summary>
        public override bool AddTemplateToCampaign(EmailCampaignContainer campaign, EmailTemplateContainer template)
        {
            // Only campaign.CampaignId and template.TemplateId are read. The rest of each
            // container is ignored, so a container holding just the ids is enough.
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailCampaign_AddTemplate", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@campaignId", campaign.CampaignId));
                cmd.Parameters.Add(new SqlParameter("@templateId", template.TemplateId));
                conn.Open();
                return ExecuteNonQuery(cmd) > 0;
            }
        }

        /// <summary>
        /// index and size are passed to the procedure unchecked. A size of 0 or a negative index is
        /// left to the procedure to handle.
        /// </summary>
        public override List<EmailCampaignContainer> RetrieveEmailCampaign(int accountId, bool includeDeleted, int index, int size)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailCampaign_Retrieve", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@includeDeleted", includeDeleted));
                cmd.Parameters.Add(new SqlParameter("@index", index));
                cmd.Parameters.Add(new SqlParameter("@size", size));
                conn.Open();
                // The mapper has to read the whole reader before this returns, because the using
                // block then closes the connection. A List that is already filled satisfies this.
                // A lazily read sequence would not.
                return GetEmailCampaignContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// When no campaign has this id, a default container (CampaignId 0) is returned, not null.
        /// </summary>
        public override EmailCampaignContainer RetrieveEmailCampaignById(int campaignId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailCampaign_RetrieveById", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                conn.Open();
                // Only the first row is mapped. Any further rows the procedure returns are
                // ignored.
                IDataReader reader = ExecuteReader(cmd);
                return reader.Read() ? GetEmailCampaignContainerFromDataReader(reader) : new EmailCampaignContainer();
            }
        }

        public override List<EmailBodyContainer> RetrieveEmailBodies(int accountId, bool includeDeleted, int index, int size)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailBody_Retrieve", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@includeDeleted", includeDeleted));
                cmd.Parameters.Add(new SqlParameter("@index", index));
                cmd.Parameters.Add(new SqlParameter("@size", size));
                conn.Open();
                return GetEmailBodyContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Returns the body whose id is given (a default container when there is none).
        /// </summary>
        public override EmailBodyContainer RetrieveEmailBodyById(int campaignId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailBody_RetrieveById", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The argument named campaignId is sent as @bodyId, so callers must pass a body id
                // here.
                cmd.Parameters.Add(new SqlParameter("@bodyId", campaignId));
                conn.Open();
                IDataReader reader = ExecuteReader(cmd);
                return reader.Read() ? GetEmailBodyContainerFromDataReader(reader) : new EmailBodyContainer();
            }
        }

        /// <summary>
        /// The account's templates (and the public ones when includePublic is true), only those added
        /// to the campaign when campaignId is not 0.
        /// </summary>
        public override List<EmailTemplateContainer> RetrieveTemplates(int accountId, int campaignId, bool includePublic, int index, int size)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailTemplate_Retrieve", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                // When includePublic is false, only the account's own templates come back. The
                // campaignId filter is applied on top of either choice.
                cmd.Parameters.Add(new SqlParameter("@includePublic", includePublic));
                cmd.Parameters.Add(new SqlParameter("@index", index));
                cmd.Parameters.Add(new SqlParameter("@size", size));
                conn.Open();
                return GetEmailTemplateContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        public override List<EmailAttachmentContainer> RetrieveAttachments(int templateId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // Attachments are found by template id only. There is no account or paging
                // argument, so every attachment of the template is returned, and the list may be
                // empty.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailAttachment_RetrieveByTemplateId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@templateId", templateId));
                conn.Open();
                return GetEmailAttachmentContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// The template when it is the account's or public; a default container when there is none.
        /// </summary>
        public override EmailTemplateContainer RetrieveEmailTemplateById(int accountId, int templateId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EmailTemplate_RetrieveById", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@templateId", templateId));
                conn.Open();
                IDataReader reader = ExecuteReader(cmd);
                // Unlike the other by-id reads, this default container gets an empty Filters list.
                // Code that loops over Filters on a template that was not found therefore meets no
                // null.
                return reader.Read() ? GetEmailTemplateContainerFromDataReader(reader) : new EmailTemplateContainer { Filters = new List<QueryFilterContainer>() };
            }
        }

        /// <summary>
        /// Records an email sent to a lead (the same procedure as the activity history's sent mail)
        /// and returns the record's id.
        /// </summary>
        public override int InsertOutgoingMailDetails(int accountId, int leadId, string subject, string body, string attachUrl, string from, string to, string cc, string bcc, int repId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LEAD_MAIL_SEND_DETAILS_ADD", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                // Casting to long makes SqlParameter infer BigInt rather than Int for @LeadID. A
                // lead id of 42 is sent as the bigint 42.
                cmd.Parameters.Add(new SqlParameter("@LeadID", (long)leadId));
                cmd.Parameters.Add(new SqlParameter("@MailSubject", subject));
                // This is nvarchar(max) with a DBNull fallback, for the same reasons as the email
                // body's @body parameter.
                cmd.Parameters.Add(new SqlParameter("@MailBody", SqlDbType.NVarChar, -1) { Value = (object)body ?? DBNull.Value });
                cmd.Parameters.Add(new SqlParameter("@AttachURL", attachUrl));
                cmd.Parameters.Add(new SqlParameter("@MailFrom", from));
                cmd.Parameters.Add(new SqlParameter("@MailTo", to));
                cmd.Parameters.Add(new SqlParameter("@MailCC", cc));
                cmd.Parameters.Add(new SqlParameter("@MailBCC", bcc));
                cmd.Parameters.Add(new SqlParameter("@MailSendBy", repId));
                // The procedure returns the new record's id as a bigint, not through @result like
                // the other writes.
                SqlParameter result = new SqlParameter("@ReturnValue", SqlDbType.BigInt);
                result.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(result);
                conn.Open();
                ExecuteNonQuery(cmd);
                // Convert.ToInt32 is used because a boxed long cannot be unboxed with (int). For
                // example, 5L becomes 5. An id above int.MaxValue throws OverflowException, and an
                // unset output value (DBNull) throws InvalidCastException.
                return Convert.ToInt32(result.Value);
            }
        }
    }
}
