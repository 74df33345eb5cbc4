/*
 * Stores and loads campaign message templates (emails, email attachments, texts and voice
 * messages), logs messages sent to leads, and records and queries email events, all through SQL
 * Server stored procedures. Each method opens its own connection inside a using block, so no
 * connection or command is shared between calls, and the connection is closed whether the method
 * returns or throws. Write methods bind container fields to named parameters, run the procedure
 * through the inherited ExecuteScalar, and then read the outcome from an output parameter. Read
 * methods run the inherited ExecuteReader and pass the reader to a mapping helper. When the
 * procedure yields no rows, they return a new empty container or list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// The class declares no fields, so its methods share no instance state and can be called in
    /// any order. ConnectionString, ExecuteScalar, ExecuteReader and the reader-mapping helpers are
    /// inherited from CommunicationProvider.
    /// </summary>
    public class SqlCommunicationProvider : CommunicationProvider
    {
        public override int PersistEmail(int userId , CampaignEmailContainer container)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // The command is built against the connection before the connection is opened.
                // This is fine because it only has to be open by the time ExecuteScalar runs.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmail_AddUpdate", conn);
                cmd.Parameters.Add(new SqlParameter("@emailId", container.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@name", container.Name));
                cmd.Parameters.Add(new SqlParameter("@subject", container.Subject));
                cmd.Parameters.Add(new SqlParameter("@textBody", container.Body));
                cmd.Parameters.Add(new SqlParameter("@htmlBody", container.Html));
                // A null or empty Description becomes string.Empty. An ADO.NET parameter whose
                // Value is null is not sent to the procedure, so this keeps @description present
                // with a value on every call.
                cmd.Parameters.Add(new SqlParameter("@description", (String.IsNullOrEmpty(container.Description)? string.Empty : container.Description)));
                cmd.Parameters.Add(new SqlParameter("@signatureId", container.SignatureId));
                // The cast to short makes SqlClient infer a smallint parameter rather than an int.
                cmd.Parameters.Add(new SqlParameter("@communicationTypeId", (short)container.CommunicationTypeId));
                cmd.Parameters.Add(new SqlParameter("@status", container.StatusId));
                cmd.Parameters.Add(new SqlParameter("@userId", userId));
                cmd.Parameters.Add(new SqlParameter("@edmId", container.EdmId));
                // No DbType is set, so SqlClient infers Int32 from Value = 0. That inferred type
                // is why the boxed result can be unboxed with (int) after execution.
                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "result";
                paramResult.Value = 0;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                // The connection must be open before ExecuteScalar. Disposal at the end of the
                // using block closes it.
                conn.Open();
                // The scalar result is discarded. The outcome is read from the output parameter,
                // which SqlClient fills in once the procedure has finished.
                ExecuteScalar(cmd);
                // If the procedure leaves result as NULL, the value comes back as DBNull and this
                // unboxing cast throws InvalidCastException.
                return (int)paramResult.Value;
            }
        }

        /// <summary>
        /// Adds or updates one attachment row linking a URL to an email template. Unlike the
        /// template methods it takes no user id. It returns the procedure's int "result" output,
        /// obtained the same way as in PersistEmail.
        /// </summary>
        public override int PersistEmailAttachment(CampaignEmailAttachmentContainer container)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmailAttachment_AddUpdate", conn);
                cmd.Parameters.Add(new SqlParameter("@attachmentId", container.Id));
                cmd.Parameters.Add(new SqlParameter("@emailId", container.EmailId));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@url", container.Url));
                cmd.Parameters.Add(new SqlParameter("@status", container.StatusId));
                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "result";
                paramResult.Value = 0;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return (int)paramResult.Value;
            }
        }

        public override int PersistText(int userId, CampaignTextContainer container)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignText_AddUpdate", conn);
                cmd.Parameters.Add(new SqlParameter("@textId", container.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@body", container.Body));
                cmd.Parameters.Add(new SqlParameter("@name", container.Name));
                // This is the same null-to-empty substitution as in PersistEmail, so @description
                // is sent on every call.
                cmd.Parameters.Add(new SqlParameter("@description", (String.IsNullOrEmpty(container.Description) ? string.Empty : container.Description)));
                cmd.Parameters.Add(new SqlParameter("@communicationTypeId", (short)container.CommunicationTypeId));
                cmd.Parameters.Add(new SqlParameter("@status", container.StatusId));
                cmd.Parameters.Add(new SqlParameter("@userId", userId));
                cmd.Parameters.Add(new SqlParameter("@active", container.Active));
                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "result";
                paramResult.Value = 0;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return (int)paramResult.Value;
            }
        }

        public override int PersistVoiceMessage(int userId, CampaignVoiceMessageContainer container)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                // The id is bound as @voiceMessageId here, while RetrieveVoiceMessageById sends
                // its id as @voiceId to a different procedure.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignVoiceMessage_AddUpdate", conn);
                cmd.Parameters.Add(new SqlParameter("@voiceMessageId", container.Id));
                cmd.Parameters.Add(new SqlParameter("@name", container.Name));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@typeId", container.TypeId));
                cmd.Parameters.Add(new SqlParameter("@body", container.Text));
                cmd.Parameters.Add(new SqlParameter("@description", (String.IsNullOrEmpty(container.Description) ? string.Empty : container.Description)));
                cmd.Parameters.Add(new SqlParameter("@status", container.StatusId));
                cmd.Parameters.Add(new SqlParameter("@userId", userId));
                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "result";
                paramResult.Value = 0;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return (int)paramResult.Value;
            }
        }

        /// <summary>
        /// Logs one sent email for a lead and campaign, including the addresses, subject, body and
        /// attachments. It returns the procedure's bigint output, named "ReturnValue" here rather
        /// than "result".
        /// </summary>
        public override long PersistSentEmail(CommunicationSentContainer container)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LEAD_MAIL_SEND_DETAILS_ADD", conn);
                // The cast to long makes SqlClient infer a bigint parameter for @accountId.
                // PersistSent passes AccountId without a cast.
                cmd.Parameters.Add(new SqlParameter("@accountId", (long)container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                cmd.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
                cmd.Parameters.Add(new SqlParameter("@MailSubject", container.Subject));
                // for large body
                SqlParameter paramMailBody = new SqlParameter("@mailBody", System.Data.SqlDbType.NText);
                // A parameter declared with an explicit SqlDbType keeps that type regardless of
                // the string's length. Without it, SqlClient would infer NVarChar from the string
                // value.
                paramMailBody.Value = container.Body;
                cmd.Parameters.Add(paramMailBody); 
                // The container's Attachments value is bound as-is to the single @AttachUrl
                // parameter.
                cmd.Parameters.Add(new SqlParameter("@AttachUrl", container.Attachments));
                cmd.Parameters.Add(new SqlParameter("@MailFrom", container.From));
                cmd.Parameters.Add(new SqlParameter("@MailTo", container.To));
                cmd.Parameters.Add(new SqlParameter("@MailCC", container.CC));
                cmd.Parameters.Add(new SqlParameter("@MailBCC", container.BCC));
                // The container's RepId is recorded as the sender in @MailSendBy.
                cmd.Parameters.Add(new SqlParameter("@MailSendBy", container.RepId));
                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "ReturnValue";
                paramResult.Value = 0;
                // DbType.Int64 makes the returned value a boxed long. A boxed object can only be
                // unboxed to its exact type, so an inferred Int32 would make the (long) cast below
                // throw.
                paramResult.DbType = DbType.Int64;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                // The result is read after ExecuteScalar has completed, when the output parameter
                // holds the procedure's value.
                return (long)paramResult.Value;
            }
        }

        public override long PersistSentText(CommunicationSentContainer container)
        {
            return PersistSent("SP_PELVELIN_LeadText_Sent", "@textBody", container);
        }

        /// <summary>
        /// Logs a voice message sent to a lead and returns the procedure's bigint "result", as
        /// PersistSentText does for texts.
        /// </summary>
        public override long PersistSentVoice(CommunicationSentContainer container)
        {
            // The voice procedure takes its body under @body, while the text procedure uses
            // @textBody. That name is the only difference passed to the shared helper besides the
            // procedure name.
            return PersistSent("SP_PELVELIN_LeadVoice_Sent", "@body", container);
        }

        private long PersistSent(string procedureName, string bodyParameterName, CommunicationSentContainer container)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(procedureName, conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                cmd.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter(bodyParameterName, container.Body));
                cmd.Parameters.Add(new SqlParameter("@fromPhone", container.From));
                cmd.Parameters.Add(new SqlParameter("@toPhone", container.To));
                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "result";
                // The Int64 type is set explicitly so the (long) unboxing below matches the boxed
                // type. For example, a result of 7 comes back as a boxed long 7, not a boxed int.
                paramResult.DbType = DbType.Int64;
                paramResult.Value = 0;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return (long)paramResult.Value;
            }
        }

        /// <summary>
        /// Adds or updates one email event row keyed by EventId and tied to an account, lead,
        /// campaign, campaign item and email. The return type is long, but the result is an
        /// inferred Int32 that is widened on return.
        /// </summary>
        public override long EmailEventAddEdit(EmailEventContainer container)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_AddUpdate", conn);
                cmd.Parameters.Add(new SqlParameter("@eventId", container.EventId));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                cmd.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
                cmd.Parameters.Add(new SqlParameter("@itemId", container.CampaignItemId));
                cmd.Parameters.Add(new SqlParameter("@emailId", container.EmailId));
                cmd.Parameters.Add(new SqlParameter("@typeId", container.EventTypeId));
                // All the optional text fields from here down to @reason are normalised from null
                // or empty to string.Empty. This way each parameter is sent with a value and never
                // omitted.
                cmd.Parameters.Add(new SqlParameter("@sendGridId", (String.IsNullOrEmpty(container.SendGridId) ? string.Empty : container.SendGridId)));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", container.EmailAddress));
                cmd.Parameters.Add(new SqlParameter("@userAgent", (String.IsNullOrEmpty(container.UserAgent) ? string.Empty : container.UserAgent)));
                cmd.Parameters.Add(new SqlParameter("@Ip", (String.IsNullOrEmpty(container.Ip) ? string.Empty : container.Ip)));
                cmd.Parameters.Add(new SqlParameter("@Type", (String.IsNullOrEmpty(container.Type) ? string.Empty : container.Type)));
                cmd.Parameters.Add(new SqlParameter("@Url", (String.IsNullOrEmpty(container.Url) ? string.Empty : container.Url)));
                cmd.Parameters.Add(new SqlParameter("@reason", (String.IsNullOrEmpty(container.Reason) ? string.Empty : container.Reason)));

                // Value = 0 with no DbType infers Int32. So the result is unboxed with (int) and
                // implicitly widened to long. For example, 12345 is returned as 12345L.
                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "result";
                paramResult.Value = 0;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return (int)paramResult.Value;
            }
        }

        /// <summary>
        /// Sets the status of one event. It reports success only when the procedure echoes back the
        /// same event id in its "result" output.
        /// </summary>
        public override bool EmailEventUpdateStatus(long eventId, int status)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_UpdateStatus", conn);
                cmd.Parameters.Add(new SqlParameter("@eventId", eventId));
                cmd.Parameters.Add(new SqlParameter("@status", status));

                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "result";
                paramResult.Value = 0;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                // The int result is promoted to long for the comparison. For eventId 42, a result
                // of 42 gives true, and a result of 0 gives false. An id above int.MaxValue can
                // never compare equal, because the inferred Int32 output cannot hold it.
                return (int)paramResult.Value == eventId;
            }
        }

        /// <summary>
        /// Replaces the HTML body of the email identified by messageId. It returns the procedure's
        /// bit "result" output as a bool.
        /// </summary>
        public override bool UpdateEmailBodyFromEDM(int messageId, string htmlBody)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmail_EDMEmailUpdate", conn);
                cmd.Parameters.Add(new SqlParameter("@messageId", messageId));
                cmd.Parameters.Add(new SqlParameter("@htmlBody", htmlBody));

                var paramResult = new SqlParameter();
                paramResult.Direction = ParameterDirection.Output;
                paramResult.ParameterName = "result";
                // Both the false initial value and DbType.Boolean give the parameter the bit type,
                // so the boxed result is a bool and the (bool) cast below unboxes it. A NULL
                // result would come back as DBNull and make that cast throw.
                paramResult.Value = false;
                paramResult.DbType = DbType.Boolean;
                cmd.Parameters.Add(paramResult);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return (bool)paramResult.Value;
            }
        }

        /// <summary>
        /// Loads one email template by id. If nothing matches, the caller gets a freshly
        /// constructed container with default field values instead of null.
        /// </summary>
        public override CampaignEmailContainer RetrieveEmailById(int emailId)
        {
            CampaignEmailContainer container = new CampaignEmailContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmail_RetrieveById", conn);
                cmd.Parameters.Add(new SqlParameter("@emailId", emailId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                // The inherited ExecuteReader result is cast to SqlDataReader for HasRows. The
                // reader is consumed while the connection from the using block is still open.
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                // HasRows is checked before Read, so an empty result skips the mapping helper and
                // keeps the default container created above.
                if (dr.HasRows)
                {
                    // Only the first row is read and mapped. Any further rows the procedure
                    // returns are ignored.
                    dr.Read();
                    container = GetCampaignEmailContainerFromDataReader(dr);
                }
                return container;
            }
        }

        /// <summary>
        /// Loads one text template by id, using the same single-row pattern as RetrieveEmailById.
        /// It returns a new empty container when no row matches.
        /// </summary>
        public override CampaignTextContainer RetrieveTextById(int textId)
        {
            CampaignTextContainer container = new CampaignTextContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignText_RetrieveById", conn);
                cmd.Parameters.Add(new SqlParameter("@textId", textId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    container = GetCampaignTextContainerFromDataReader(dr);
                }
                return container;
            }
        }

        public override CampaignVoiceMessageContainer RetrieveVoiceMessageById(int voiceMessageId)
        {
            CampaignVoiceMessageContainer container = new CampaignVoiceMessageContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignVoiceMessage_RetrieveById", conn);
                cmd.Parameters.Add(new SqlParameter("@voiceId", voiceMessageId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    container = GetCampaignVoiceMessageContainerFromDataReader(dr);
                }
                return container;
            }
        }

        /// <summary>
        /// Returns all attachments of one email template, mapped by the collection helper. If the
        /// procedure yields no rows, the empty list created here is returned.
        /// </summary>
        public override List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByEmailId(int emailId)
        {
            List<CampaignEmailAttachmentContainer> list = new List<CampaignEmailAttachmentContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmailAttachment_RetrieveByEmailId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@emailId", emailId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    // The whole reader is handed to the collection helper, which builds the list
                    // from the rows. The list variable is only replaced when at least one row
                    // exists.
                    list = GetCampaignEmailAttachmentContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// This uses the same attachment collection helper as the lookup by email id, so a single
        /// attachment id still yields a list with zero or more entries.
        /// </summary>
        public override List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAttachmentId(int attachmentId)
        {
            List<CampaignEmailAttachmentContainer> list = new List<CampaignEmailAttachmentContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmailAttachment_RetrieveByAttachmentId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@attachmentId", attachmentId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetCampaignEmailAttachmentContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists an account's email templates. The includePending flag is passed through to the
        /// procedure, which does any filtering. It returns an empty list when there are no rows.
        /// </summary>
        public override List<CampaignEmailContainer> RetrieveEmailsByAccountId(int accountId, bool includePending)
        {
            List<CampaignEmailContainer> list = new List<CampaignEmailContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmail_RetrieveByAccountId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@includePending", includePending));
                conn.Open();                
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetCampaignEmailContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists an account's email templates filtered by a status value passed straight to the
        /// procedure. It shares its mapping helper with RetrieveEmailsByAccountId.
        /// </summary>
        public override List<CampaignEmailContainer> RetrieveEmailsByAccountIdandStatus(int accountId, int status)
        {
            List<CampaignEmailContainer> list = new List<CampaignEmailContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmail_RetrieveByAccountIdandStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@status", status));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetCampaignEmailContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists an account's text templates, passing includePending through to the procedure. It
        /// returns an empty list when there are no rows.
        /// </summary>
        public override List<CampaignTextContainer> RetrieveTextsByAccountId(int accountId, bool includePending)
        {
            List<CampaignTextContainer> list = new List<CampaignTextContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignText_RetrieveByAccountId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@includePending", includePending));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetCampaignTextContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists an account's text templates with a given status, mapped by the same text
        /// collection helper.
        /// </summary>
        public override List<CampaignTextContainer> RetrieveTextsByAccountIdandStatus(int accountId, int status)
        {
            List<CampaignTextContainer> list = new List<CampaignTextContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignText_RetrieveByAccountIdandStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@status", status));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetCampaignTextContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists an account's voice message templates, passing includePending through. It returns
        /// an empty list when there are no rows.
        /// </summary>
        public override List<CampaignVoiceMessageContainer> RetrieveVoiceMessagesByAccountId(int accountId, bool includePending)
        {
            List<CampaignVoiceMessageContainer> list = new List<CampaignVoiceMessageContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignVoiceMessage_RetrieveByAccountId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@includePending", includePending));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetCampaignVoiceMessageContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists all email attachments for an account rather than for one email, with
        /// includePending passed to the procedure.
        /// </summary>
        public override List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAccountId(int accountId, bool includePending)
        {
            List<CampaignEmailAttachmentContainer> list = new List<CampaignEmailAttachmentContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CampaignEmailAttachment_RetrieveByAccountId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@includePending", includePending));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetCampaignEmailAttachmentContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Fetches the event rows the procedure selects as unprocessed. It takes no parameters and
        /// returns an empty list when there are none.
        /// </summary>
        public override List<EmailEventContainer> EmailEventRetrieveNotProcessed()
        {
            List<EmailEventContainer> list = new List<EmailEventContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_RetrieveUnprocessed", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetEmailEventContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// The email-event queries that follow differ only in procedure name and filter parameters.
        /// Each one maps rows with GetEmailEventContainerCollectionFromDataReader and returns an
        /// empty list on no rows.
        /// </summary>
        public override List<EmailEventContainer> EmailEventRetrieveByCampaignId(int campaignId)
        {
            List<EmailEventContainer> list = new List<EmailEventContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_RetrieveByCampaignId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetEmailEventContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        public override List<EmailEventContainer> EmailEventRetrieveByAccountId(int accountId)
        {
            List<EmailEventContainer> list = new List<EmailEventContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_RetrieveByAccountId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetEmailEventContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        public override List<EmailEventContainer> EmailEventRetrieveByAccountId(int accountId, int typeId)
        {
            List<EmailEventContainer> list = new List<EmailEventContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_RetrieveByAccountIdAndType", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@typeId", typeId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetEmailEventContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// The lead id is a long, so SqlClient infers a bigint parameter, unlike the int ids used
        /// for campaigns, accounts and items.
        /// </summary>
        public override List<EmailEventContainer> EmailEventRetrieveByLeadId(long leadId)
        {
            List<EmailEventContainer> list = new List<EmailEventContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_RetrieveByLeadId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetEmailEventContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists events for one campaign item, optionally bounded by dates passed as strings.
        /// Conversion of those strings, if any, happens in the procedure.
        /// </summary>
        public override List<EmailEventContainer> EmailEventRetrieveByItemId(int itemId, string fromDate = "", string toDate = "")
        {
            List<EmailEventContainer> list = new List<EmailEventContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_RetrieveByItemId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@itemId", itemId));
                // A date parameter is added only when its argument differs from "". With the
                // defaults the procedure receives no @fromDate or @toDate. A null argument passes
                // this test and adds a parameter whose Value is null, which SqlClient does not
                // send.
                if (fromDate != "")
                {
                    cmd.Parameters.Add(new SqlParameter("@fromDate", fromDate));
                }
                if (toDate != "")
                {
                    cmd.Parameters.Add(new SqlParameter("@toDate", toDate));
                }
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    list = GetEmailEventContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Loads one event by id using the single-row pattern. If no row matches, it returns a new
        /// EmailEventContainer with default values rather than null.
        /// </summary>
        public override EmailEventContainer EmailEventRetrieveById(long eventId)
        {
            EmailEventContainer container = new EmailEventContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SendGridEvent_RetrieveById", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@eventId", eventId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    // Only the first returned row is mapped into the container.
                    dr.Read();
                    container = GetEmailEventContainerFromDataReader(dr);
                }
            }
            return container;
        }
    }
}
