/*
 * Stores and reads text-messaging data in SQL Server: conversations, message templates, consent
 * tracking, outgoing send jobs and individual messages. Each method opens its own SqlConnection
 * from the inherited ConnectionString and calls one stored procedure, with parameters copied from
 * a container or from arguments. It then returns one of four things: a "Result" flag from the
 * first returned row, a value from an output parameter, a single mapped row, or a list built by an
 * inherited mapping helper. The class keeps no fields between calls, and each connection is
 * disposed when its using block ends. The two job areas work in the same order: create a job,
 * fetch the pending jobs, then update each job's status by its Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Every override has the same structure. It builds a command, sets CommandType to
    /// StoredProcedure, opens the connection, then executes through the inherited ExecuteReader or
    /// ExecuteScalar helpers. A change to how results are read usually has to be repeated across
    /// many methods.
    /// </summary>
    public class SqlTextingProvider : TextingProvider
    {
        #region Text Conversation

        /// <summary>
        /// Queues a consent-request job for the container's account and conversation. It returns
        /// the "Result" column of the first row, or false when the procedure returns no rows.
        /// </summary>
        public override Boolean ConsentRequestJobCreate(ConsentRequestJobContainer container)
        {
            // Stays false unless a row comes back, so callers cannot tell an empty result set from
            // a row whose Result is false.
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConsent_CreateJob", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));

                // The connection is opened here, before the helper runs the command. The command
                // is built on this connection and needs it open to execute.
                sp_conn.Open();

                // The reader is only valid while the connection is open. All reading happens
                // inside this using block because disposing the connection at the closing brace
                // also ends the reader.
                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    // Read() moves onto the first row before GetBoolean looks up the column. Any
                    // later rows are ignored.
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Fetches every pending consent-request job as a container. Each one's Id and StatusId can
        /// then be passed to ConsentRequestJobUpdateStatus.
        /// </summary>
        public override List<ConsentRequestJobContainer> ConsentRequestJobRetrievePending()
        {
            // Created before the query so the no-rows path returns an empty list rather than null.
            List<ConsentRequestJobContainer> collection = new List<ConsentRequestJobContainer>();
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConsent_RetrievePendingJob", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    // The mapping helper runs inside the using block, so the reader is fully
                    // consumed before the connection closes.
                    collection = GetConsentRequestJobContainerCollectionFromDataReader(dr);
                }
            }
            return collection;
        }

        public override Boolean ConsentRequestJobUpdateStatus(ConsentRequestJobContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConsentJob_UpdateStatus", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;
                sp_comm.Parameters.Add(new SqlParameter("@JobId", container.Id));
                sp_comm.Parameters.Add(new SqlParameter("@statusId", container.StatusId));

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a conversation for a lead and returns its new identifier. The identifier comes
        /// from the output parameter rather than from a result row.
        /// </summary>
        public override long TextConversationCreate(TextConversationContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_Create", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@phoneId", container.PhoneId));
                sp_comm.Parameters.Add(new SqlParameter("@repId", container.RepId));
                sp_comm.Parameters.Add(new SqlParameter("@leadPhone", container.LeadPhone));

                // The output parameter is typed Int64 so the value the procedure writes back
                // matches the long this method returns.
                var result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                result.DbType = DbType.Int64;
                sp_comm.Parameters.Add(result);

                // CommandType only has to be set before execution; here it comes after the
                // parameters, which works the same way.
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();
                // The helper's return value is discarded. The identifier is read from the output
                // parameter, which holds the procedure's value only after the command has run.
                ExecuteScalar(sp_comm);
                // Unboxing to long needs the procedure to assign a bigint to the output. If it is
                // left NULL, Value is DBNull and this cast throws InvalidCastException.
                return (long)result.Value;
            }
        }

        /// <summary>
        /// Updates the last communication date of the conversation identified by container.Id.
        /// Returns the first-row Result flag, or false when nothing comes back.
        /// </summary>
        public override Boolean TextConversationUpdateLastCommunicationDate(TextConversationContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_UpdateLastCommunicationDate", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.Id));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the conversation's status from container.StatusId, keyed by container.Id. The flag
        /// handling matches the other update methods.
        /// </summary>
        public override Boolean TextConversationUpdateStatus(TextConversationContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_UpdateStatus", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.Id));
                sp_comm.Parameters.Add(new SqlParameter("@statusId", container.StatusId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Records read state for a conversation by sending IsRead and ReadBy.
        /// TextConversationReadUnread sends the same three values to a different procedure but
        /// reads no result.
        /// </summary>
        public override Boolean TextConversationUpdateUnraedStatus(TextConversationContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_UpdateUnraedStatus", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.Id));
                sp_comm.Parameters.Add(new SqlParameter("@IsRead", container.IsRead));
                sp_comm.Parameters.Add(new SqlParameter("@ReadBy", container.ReadBy));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Finds conversations for an account that match a lead phone number and a phone id. The
        /// reader goes to the mapping helper uncast, inside the using block.
        /// </summary>
        public override List<TextConversationIncomingResultContainer> TextConversationInboundSearch(TextConversationSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_InboundSearch", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@phone", container.LeadPhone));
                sp_comm.Parameters.Add(new SqlParameter("@phoneId", container.PhoneId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextConversationIncomingResultContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        public override List<TextConversationSearchResultsContainer> TextConversationRetrieveByAccountId(TextConversationSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_RetrieveByAccountId", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                // An empty string for fromDate, toDate or custName, or a type or repId of zero or
                // less, leaves that parameter out, and the procedure's own default applies. For
                // example, type 0 with repId 5 sends @repId = 5 and no @type.
                if (container.fromDate!="")
                    sp_comm.Parameters.Add(new SqlParameter("@fromDate", container.fromDate));
                if (container.toDate != "")
                    sp_comm.Parameters.Add(new SqlParameter("@toDate", container.toDate));
                if (container.type > 0)
                    sp_comm.Parameters.Add(new SqlParameter("@type", container.type));
                if (container.repId > 0)
                    sp_comm.Parameters.Add(new SqlParameter("@repId", container.repId));
                if (container.custName != "")
                    sp_comm.Parameters.Add(new SqlParameter("@custName", container.custName));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextConversationSearchResultsContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        /// <summary>
        /// Returns one page of conversations for a single lead within an account. All four
        /// parameters are always sent.
        /// </summary>
        public override List<TextConversationContainer> TextConversationRetrieveByLeadId(TextConversationSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_RetrieveByLeadId", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextConversationContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        /// <summary>
        /// Looks up one conversation by account, lead id, lead phone and phone id. When no row
        /// matches, the caller gets the freshly constructed container, never null.
        /// </summary>
        public override TextConversationContainer TextConversationRetrieveByLead(TextConversationSearchContainer container)
        {
            TextConversationContainer result = new TextConversationContainer();
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_RetrieveByLeadPhone", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                sp_comm.Parameters.Add(new SqlParameter("@phone", container.LeadPhone));
                sp_comm.Parameters.Add(new SqlParameter("@phoneId", container.PhoneId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();

                    // Only the first row is mapped. Read() has already positioned the reader on
                    // it, which the mapper relies on.
                    result = GetTextConversationContainerFromDataReader(dr);
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the same procedure with the same three parameters and mapper as
        /// TextConversationInboundSearch, so both return the same list for the same container.
        /// </summary>
        public override List<TextConversationIncomingResultContainer> TextConversationRetrieve(TextConversationSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_InboundSearch", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@phone", container.LeadPhone));
                sp_comm.Parameters.Add(new SqlParameter("@phoneId", container.PhoneId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextConversationIncomingResultContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        /// <summary>
        /// Fetches a conversation by its id within an account. It follows the same single-row
        /// pattern, returning an empty container when nothing matches.
        /// </summary>
        public override TextConversationContainer TextConversationRetrieveByConversation(TextConversationSearchContainer container)
        {
            TextConversationContainer result = new TextConversationContainer();
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_RetrieveByConversationId", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();

                    result = GetTextConversationContainerFromDataReader(dr);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes a conversation's read state without reporting any outcome. Nothing here catches
        /// exceptions, so errors from opening or executing propagate to the caller.
        /// </summary>
        public override void TextConversationReadUnread(TextConversationReadUnreadContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_ReadUnread", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@IsRead", container.IsRead));
                sp_comm.Parameters.Add(new SqlParameter("@ReadBy", container.ReadBy));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
            }
        }

        /// <summary>
        /// Lists conversation contacts for an account, with optional type, rep and customer-name
        /// filters. Unlike TextConversationRetrieveByAccountId, it sends no paging or date
        /// parameters.
        /// </summary>
        public override List<TextConversationContactSearchResultsContainer> TextConversationContactRetrieveByAccountId(TextConversationSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversationContact_RetrieveByAccountId", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                // Uses the same omission rule as the conversation search: a type or repId of zero
                // or less, or an empty custName, is not sent at all.
                if (container.type > 0)
                    sp_comm.Parameters.Add(new SqlParameter("@type", container.type));
                if (container.repId > 0)
                    sp_comm.Parameters.Add(new SqlParameter("@repId", container.repId));
                if (container.custName != "")
                    sp_comm.Parameters.Add(new SqlParameter("@custName", container.custName));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextConversationContactSearchResultsContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        #endregion Text Conversation

        #region Text Template

        /// <summary>
        /// Adds or edits a message template in one call. It passes the container's Id with the
        /// account, name, message text and user. The outcome comes back as an int output parameter.
        /// </summary>
        public override int TextTemplateCreateUpdate(TextTemplateContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextTemplate_AddEdit", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@id", container.Id));
                sp_comm.Parameters.Add(new SqlParameter("@AccountID", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@TextName", container.TextName));
                sp_comm.Parameters.Add(new SqlParameter("@TextMessage", container.TextMessage));
                sp_comm.Parameters.Add(new SqlParameter("@User", container.UserId));

                var result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                // Typed Int32 here, not Int64, to match the int unboxing at the return.
                result.DbType = DbType.Int32;
                sp_comm.Parameters.Add(result);

                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();
                ExecuteScalar(sp_comm);

                // The output must come back as an int; a NULL output makes Value DBNull and the
                // cast throws.
                return (int)result.Value;
            }
        }

        /// <summary>
        /// Fetches one template by id within an account. It returns a new, empty container when no
        /// row comes back, so the result is never null.
        /// </summary>
        public override TextTemplateContainer TextTemplateGetById(int id, int accountId)
        {
            TextTemplateContainer result = new TextTemplateContainer();
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextTemplate_Get", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@id", id));
                sp_comm.Parameters.Add(new SqlParameter("@AccountID", accountId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();

                    // The reader sits on the first row after Read(), and only that row is mapped
                    // into the template.
                    result = TextTemplateGetByIdContainerFromDataReader(dr);
                }
            }
            return result;
        }

        public override List<TextTemplateContainer> TextTemplateGetByAccountId(int accountId)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextTemplate_Get", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", accountId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextTemplateResultContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        public override int TextTemplateDelete(TextTemplateContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextTemplate_Delete", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@id", container.Id));
                sp_comm.Parameters.Add(new SqlParameter("@User", container.UserId));

                var result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                result.DbType = DbType.Int32;
                sp_comm.Parameters.Add(result);

                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();
                ExecuteScalar(sp_comm);

                return (int)result.Value;
            }
        }

        #endregion Text Template

        #region Text Consent
        /// <summary>
        /// Reports whether an account requires text consent, read from the TextConsentRequired
        /// column of the first row. An account with no returned row reads as not required.
        /// </summary>
        public override Boolean IsTextConsentRequired(int accountId)
        {
            Boolean result = false;
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_IsConsentRequired", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_comm.Parameters.Add(new SqlParameter("@accountId", accountId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "TextConsentRequired");
                }
            }
            return result;
        }

        public override Boolean TextConversationSentConsentRequest(TextConsentUpateDataContainer container)
        {
            Boolean result = false;
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConsent_SentConsentRequest", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@Id", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@activityId", container.ActivityId));
                sp_comm.Parameters.Add(new SqlParameter("@PhoneId", container.PhoneId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Records a positive consent reply for a conversation, passing the activity id and the
        /// message text. Returns the procedure's Result flag.
        /// </summary>
        public override Boolean TextConversationPositiveResponseDetected(TextConsentUpateDataContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConsent_PositiveDetected", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@activityId", container.ActivityId));
                sp_comm.Parameters.Add(new SqlParameter("@message", container.Message));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// The negative counterpart of TextConversationPositiveResponseDetected. It sends the same
        /// three values to a different procedure and returns the Result flag.
        /// </summary>
        public override Boolean TextConversationNegativeResponseDetected(TextConsentUpateDataContainer container)
        {
            Boolean result = false;
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConsent_NegativeDetected", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@activityId", container.ActivityId));
                sp_comm.Parameters.Add(new SqlParameter("@message", container.Message));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        public override Boolean ConsentRequestSentUpdateStatus(ConsentRequestSentContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConsent_SentConsentRequest", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@activityId", container.ActivityId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        public override Boolean ConsentRequestUpdateStatus(ConsentRequestSentContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConsent_UpdateStatus", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;
                sp_comm.Parameters.Add(new SqlParameter("@Id", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@newStatus", container.StatusId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        #endregion

        #region Text Messages

        /// <summary>
        /// Queues an outgoing text for a conversation, with rep and phone id, and returns the new
        /// job's identifier from the output parameter.
        /// </summary>
        public override long TextMessageSendJobCreate(TextMessageSendJobContainer container)
        {
            // The 0 here is only the value before the call. After execution it is replaced by
            // whatever the output parameter holds.
            Int64 result = 0;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessageSendJob_Create", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@textMessage", container.TextMessage));    
               sp_comm.Parameters.Add(new SqlParameter("@repId", container.RepId));
                sp_comm.Parameters.Add(new SqlParameter("@phoneId", container.PhoneId));


                var resultParameter = new SqlParameter();
                resultParameter.Direction = ParameterDirection.Output;
                resultParameter.ParameterName = "result";
                resultParameter.Value = (Int64)0;
                resultParameter.DbType = DbType.Int64;
                sp_comm.Parameters.Add(resultParameter);

                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();
                ExecuteScalar(sp_comm);
                // Read only after execution. A NULL output makes Value DBNull, and the Int64 cast
                // throws instead of returning 0.
                result = (Int64)resultParameter.Value;
            }
            return result;
        }

        /// <summary>
        /// Fetches all pending send jobs as containers. Each job's Id and StatusId are what
        /// TextMessageSendJobUpdateStatus sends back.
        /// </summary>
        public override List<TextMessageSendJobContainer> TextMessageSendJobRetrievePending()
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessageSendJob_RetrievePending", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextMessageSendJobContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        public override Boolean TextMessageSendJobUpdateStatus(TextMessageSendJobContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessageSendJob_UpdateStatus", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;
                sp_comm.Parameters.Add(new SqlParameter("@JobId", container.Id));
                sp_comm.Parameters.Add(new SqlParameter("@statusId", container.StatusId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Stores a message row with its conversation, lead, account, rep, phone, text and
        /// MessageSID. It also stores three flags: consent-related, deferred and outgoing. The new
        /// message identifier comes back through the Int64 output.
        /// </summary>
        public override long TextMessageCreate(TextMessageFullContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessage_Create", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@repId", container.RepId));
                sp_comm.Parameters.Add(new SqlParameter("@phoneId", container.PhoneId));
                sp_comm.Parameters.Add(new SqlParameter("@message", container.Message));
                sp_comm.Parameters.Add(new SqlParameter("@messageSID", container.MessageSID));
                sp_comm.Parameters.Add(new SqlParameter("@isConsentRelated", container.ConsentRequestRelated));
                sp_comm.Parameters.Add(new SqlParameter("@deferred", container.Deferred));
                sp_comm.Parameters.Add(new SqlParameter("@isOutgoing", container.IsOutgoing));

                var result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "@result";
                result.Value = (Int64)0;
                result.DbType = DbType.Int64;
                sp_comm.Parameters.Add(result);

                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();
                ExecuteScalar(sp_comm);
                // Unboxing needs a bigint in the output; if the procedure leaves it NULL, this
                // throws InvalidCastException.
                return (Int64)result.Value;
            }
        }

        /// <summary>
        /// Updates the deferred state of a single message by id. The method itself sends no flag
        /// value. TextMessageMarkAsNotDeferred, by contrast, sends false explicitly to a different
        /// procedure.
        /// </summary>
        public override Boolean TextMessageUpdateDeferred(long messageId)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessage_UpdateDeferred", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@Id", messageId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes a message, scoped to its account and conversation as well as its id. It turns
        /// the procedure's int output into a success flag.
        /// </summary>
        public override Boolean TextMessageDelete(TextMessageFullContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessage_Delete", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@messageId", container.Id));
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));

                var result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "@result";
                result.Value = 0;
                result.DbType = DbType.Int32;
                sp_comm.Parameters.Add(result);

                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();
                ExecuteScalar(sp_comm);
                // Any positive output counts as success. For example, an output of 1 returns true,
                // while 0 or a negative value returns false.
                return (int)result.Value > 0;
            }
        }

        /// <summary>
        /// Returns one page of brief message results for a conversation, using the same mapper as
        /// the lead-based brief retrievals.
        /// </summary>
        public override List<TextMessageSearchResultContainer> TextMessageBriefRetrieveByConversation(TextMessageSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextConversation_RetrieveMessages", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextMessageSearchResultContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }
        public override List<TextMessageSearchResultContainer> TextMessageBreifRetrieveByLead(TextMessageSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessageBrief_RetrieveByLeadId", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                sp_comm.Parameters.Add(new SqlParameter("@include", container.IncludeConsentRequestMessages));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextMessageSearchResultContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        /// <summary>
        /// Returns one page of message detail containers for a conversation. The mapper differs
        /// from the brief retrieval, so the result type is TextMessageContainer.
        /// </summary>
        public override List<TextMessageContainer> TextMessageDetailsRetrieveFromConversation(TextMessageSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessage_RetrieveByConversation", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextMessageContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        /// <summary>
        /// Returns one page of message details for a lead within an account, mapped the same way as
        /// the conversation-based detail retrieval.
        /// </summary>
        public override List<TextMessageContainer> TextMessageDetailsRetrieveByLeadId(TextMessageSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessages_RetrieveByLeadId", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextMessageContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        /// <summary>
        /// Returns one page of the fullest message containers for a conversation. These are the
        /// same type TextMessageCreate stores and TextMessageDelete takes.
        /// </summary>
        public override List<TextMessageFullContainer> TextMessageFullDetailsRetrieveFromConversation(TextMessageSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessageDetails_RetrieveByConversation", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextMessageFullContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        /// <summary>
        /// Returns the first row the deferred-message procedure yields for a conversation. When
        /// there is none, it returns a newly constructed TextMessageFullContainer rather than null.
        /// </summary>
        public override TextMessageFullContainer TextMessageRetrieveAnyDeferredMessagesFromConversation(TextMessageSearchContainer container)
        {
            TextMessageFullContainer result = new TextMessageFullContainer();

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessage_RetrieveDeferredMessageByConversation", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();

                    result = GetTextMessageFullContainerFromDataReader(dr);
                }
            }
            return result;
        }

        public override Boolean TextMessageMarkAsNotDeferred(TextMessageSearchContainer container)
        {
            Boolean result = false;
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessage_UpdateDeferredStatus", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;
                sp_comm.Parameters.Add(new SqlParameter("@TextMessageId", container.TextMessageId));
                sp_comm.Parameters.Add(new SqlParameter("@isDeferred", false));

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();
                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        public override Boolean TextMessageCheckForNewMessagesByLead(TextMessageSearchContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                // This procedure name has no SP_PELVELIN_ prefix, so the call depends on a
                // procedure existing under exactly this name.
                var sp_comm = new SqlCommand("TextMessage_CheckForNewByLead", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                sp_comm.Parameters.Add(new SqlParameter("@lastMessageId", container.TextMessageId));

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();

                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Conversation-based version of the new-message check. It sends the conversation id and
        /// the last known message id, and returns the first-row Result flag.
        /// </summary>
        public override Boolean TextMessageCheckForNewMessagesByConversation(TextMessageSearchContainer container)
        {
            Boolean result = false;

            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                // As with the lead-based check, the name carries no SP_PELVELIN_ prefix and must
                // match the database procedure exactly as written.
                var sp_comm = new SqlCommand("TextMessage_CheckForNewByConversion", sp_conn);
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@lastMessageId", container.TextMessageId));

                sp_conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(sp_comm);
                if (dr.HasRows)
                {
                    dr.Read();

                    result = GetBoolean(dr, "Result");
                }
            }
            return result;
        }

        /// <summary>
        /// Makes the identical call to TextMessageBreifRetrieveByLead: same procedure, same five
        /// parameters, same mapper. The two therefore return the same list.
        /// </summary>
        public override List<TextMessageSearchResultContainer> TextMessagesForConversationByLead(TextMessageSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessageBrief_RetrieveByLeadId", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                sp_comm.Parameters.Add(new SqlParameter("@include", container.IncludeConsentRequestMessages));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextMessageSearchResultContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        /// <summary>
        /// Returns one page of brief messages for a conversation within an account, with the
        /// consent-message include flag. It uses a different procedure from
        /// TextMessageBriefRetrieveByConversation.
        /// </summary>
        public override List<TextMessageSearchResultContainer> TextMessagesForConversationByConversation(TextMessageSearchContainer container)
        {
            using (var sp_conn = new SqlConnection(ConnectionString))
            {
                var sp_comm = new SqlCommand("SP_PELVELIN_TextMessageBrief_RetrieveByConversationId", sp_conn);
                sp_comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                sp_comm.Parameters.Add(new SqlParameter("@conversationId", container.ConversationId));
                sp_comm.Parameters.Add(new SqlParameter("@include", container.IncludeConsentRequestMessages));
                sp_comm.Parameters.Add(new SqlParameter("@pageIndex", container.PageIndex));
                sp_comm.Parameters.Add(new SqlParameter("@pageSize", container.PageSize));
                sp_comm.CommandType = CommandType.StoredProcedure;

                sp_conn.Open();

                return GetTextMessageSearchResultContainerCollectionFromDataReader(ExecuteReader(sp_comm));
            }
        }

        #endregion Text Messages
    }
}
