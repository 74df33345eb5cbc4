/*
 * Stores and reads three kinds of queued work through SQL Server stored procedures: HL7 message
 * queue items, lead push items and detected appointment confirmations. Every method follows one
 * pattern: it creates a fresh SqlConnection from the inherited ConnectionString, builds a
 * stored-procedure SqlCommand with named parameters, opens the connection and hands the command to
 * an inherited Execute helper. The using block closes the connection on return or on exception.
 * Inserts return the id the procedure selects, Mark methods report whether any row was affected,
 * and Retrieve methods map rows through inherited Get…FromDataReader builders. No state is kept
 * between calls beyond the connection string, so the order of calls is left to callers.
 */
namespace PELVELIN.DAL.SqlClient
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;

    public class SqlHL7QueueItemProvider : HL7QueueItemProvider
    {

        /// <summary>
        /// Inserts a queue item from seven container fields and returns the scalar the procedure
        /// selects, converted to int.
        /// </summary>
        public override int AddHL7QueueItem(HL7QueueItemContainer container)
        {
            // The new queue item's id, as the procedure selects it; 0 when none comes back.
            int newIdentity = 0;
            string storedProcName = "HL7MessageQueueAdd";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                // Each parameter name must match a name the procedure declares; the
                // SqlParameter(name, value) constructor infers the SQL type from the runtime type
                // of the value.
                command.Parameters.Add(new SqlParameter("@MessageTypeId", container.MessageTypeId));
                command.Parameters.Add(new SqlParameter("@AccountId", container.AccountId));
                command.Parameters.Add(new SqlParameter("@EntityId", container.EntityId));
                command.Parameters.Add(new SqlParameter("@SentFlag", container.SentFlag));
                command.Parameters.Add(new SqlParameter("@DateQueued", container.DateQueued));
                command.Parameters.Add(new SqlParameter("@DateSent", container.DateSent));
                command.Parameters.Add(new SqlParameter("@hl7MessageId", container.HL7MessageId));

                cn.Open();
                // If the scalar is a long or decimal larger than Int32.MaxValue, Convert.ToInt32
                // throws OverflowException instead of wrapping around.
                newIdentity = Convert.ToInt32(this.ExecuteScalar(command));
            }

            return newIdentity;
        }

        /// <summary>
        /// Finds the message by account, entity and message type rather than by a queue id, and
        /// returns the scalar the procedure selects as an int.
        /// </summary>
        public override int UpdateHL7QueueItemCount(int accountId, long entityId, int messageTypeId)
        {
            // The message's new requeue count; 0 when no message matches.
            int queueCount = 0;
            string storedProcName = "SP_PELVELIN_HL7_MessageQueueUpdateCount";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@MessageTypeId", messageTypeId));
                command.Parameters.Add(new SqlParameter("@accountID", accountId));
                command.Parameters.Add(new SqlParameter("@EntityId", entityId));

                cn.Open();
                queueCount = Convert.ToInt32(this.ExecuteScalar(command));
            }

            return queueCount;
        }

        public override bool MarkAsSent(int accountId, string hl7MessageId)
        {
            // True when the procedure marked a message; a failing call throws.
            bool success = false;

            string storedProcName = "SP_PELVELIN_HL7_MessageQueueMarkSent";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@hl7MessageId", hl7MessageId));

                cn.Open();
                // Any positive result counts as success, and zero means the procedure affected no
                // rows.
                success = this.ExecuteNonQuery(command) > 0;
            }

            return success;
        }

        public override bool MarkAsSent(int accountId, long queueId)
        {
            bool success = false;

            string storedProcName = "SP_PELVELIN_HL7_MessageQueueMarkSent";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@queueId", queueId));

                cn.Open();
                success = this.ExecuteNonQuery(command) > 0;
            }

            return success;
        }

        /// <summary>
        /// this function will return a single item from the queue for processing
        /// </summary>
        public override HL7QueueItemContainer RetrieveHL7QueueItem(int accountId, long entityId, int messageTypeId)
        {
            // Starts as an empty container, so when no row matches, callers get a non-null object
            // and must check its fields to tell the two cases apart.
            HL7QueueItemContainer item = new HL7QueueItemContainer();
            string storedProcName = "SP_PELVELIN_HL7_MessageQueueRetrieve";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.Parameters.Add(new SqlParameter("@MessageTypeId", messageTypeId));
                command.Parameters.Add(new SqlParameter("@accountID", accountId));
                command.Parameters.Add(new SqlParameter("@EntityId", entityId));
                command.CommandType = CommandType.StoredProcedure;

                cn.Open();
                
                // The cast assumes the inherited helper returns a SqlDataReader; any other
                // IDataReader makes it throw InvalidCastException.
                SqlDataReader reader = (SqlDataReader) this.ExecuteReader(command);

                // Only the first row is mapped, and any further rows the procedure returns are
                // ignored.
                if (reader.HasRows)
                {
                    reader.Read();

                    //populate the object with data from the database
                    item = this.GetHL7QueueItemContainerFromDataReader(reader);
                }
                
                // Returning inside the using block still disposes the connection after the
                // container is filled, and disposing it also ends the reader.
                return item;
            }
        }

        /// <summary>
        /// Uses the same single-row pattern as RetrieveHL7QueueItem but filters only by account, so
        /// it yields at most one row per call even if several match.
        /// </summary>
        public override HL7QueueItemContainer RetrievePushedQueries(int accountId)
        {
            HL7QueueItemContainer item = new HL7QueueItemContainer();
            string storedProcName = "SP_PELVELIN_HL7_MessageQueueRetrievePushedQueries";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.Parameters.Add(new SqlParameter("@accountID", accountId));
                command.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);

                if (reader.HasRows)
                {
                    reader.Read();

                    //populate the object with data from the database
                    item = this.GetHL7QueueItemContainerFromDataReader(reader);
                }

                return item;
            }
        }

        /// <summary>
        /// this function will return a single item from the queue for processing
        /// </summary>
        public override HL7QueueItemContainer RetrieveHL7QueryItemByHL7Id(int accountId, string hl7MessageId)
        {
            HL7QueueItemContainer item = new HL7QueueItemContainer();
            string storedProcName = "SP_PELVELIN_HL7_MessageQueueRetrieveByHL7Id";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.Parameters.Add(new SqlParameter("@accountID", accountId));
                // This procedure takes the string id as @messageId, while MarkAsSent passes the
                // same kind of value as @hl7MessageId; each name must match its own procedure.
                command.Parameters.Add(new SqlParameter("@messageId", hl7MessageId));
                command.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);

                if (reader.HasRows)
                {
                    reader.Read();

                    //populate the object with data from the database
                    item = this.GetHL7QueueItemContainerFromDataReader(reader);
                }

                return item;
            }
        }

        /// <summary>
        /// Passes no parameters, so the procedure alone decides which push items are returned; the
        /// whole result set becomes a list.
        /// </summary>
        public override List<LeadPushItemContainer> RetrieveCloudPushRequests()
        {

            string storedProcName = "SP_PELVELIN_HL7_LeadPushItemRetrieve";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);

                command.CommandType = CommandType.StoredProcedure;

                cn.Open();
                IDataReader rdr = this.ExecuteReader(command);

                // The list is built while the connection is still open. Returning the reader
                // itself would leave it unusable once the using block disposes the connection.
                return this.GetLeadPushItemContainerCollectionFromDataReader(rdr);
            }
        }

        public override long InsertLeadPushItem(int accountId, long leadId, int userId, long appointmentQueueId)
        {
            // The new push item's id, as the procedure selects it.
            long queueId = 0;

            string storedProcName = "SP_PELVELIN_HL7_InsertLeadPushItem";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@leadId", leadId));
                command.Parameters.Add(new SqlParameter("@userId", userId));
                command.Parameters.Add(new SqlParameter("@apptQueueId", appointmentQueueId));

                cn.Open();
                // Convert.ToInt64 accepts an integer or decimal scalar; a null scalar gives 0.
                queueId = Convert.ToInt64(this.ExecuteScalar(command));
            }

            return (queueId);
        }

        /// <summary>
        /// MarkCloudSent and MarkCloudNotSent differ only in the procedure they call. Both return
        /// true only when at least one row was affected.
        /// </summary>
        public override bool MarkCloudSent(int accountId, long queueId)
        {
            bool success = false;

            string storedProcName = "SP_PELVELIN_HL7_LeadPushItemMarkSent";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@queueId", queueId));

                cn.Open();
                success = this.ExecuteNonQuery(command) > 0;
            }

            return success;
        }

        public override bool MarkCloudNotSent(int accountId, long queueId)
        {
            bool success = false;

            string storedProcName = "SP_PELVELIN_HL7_LeadPushItemMarkNotSent";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@queueId", queueId));

                cn.Open();
                success = this.ExecuteNonQuery(command) > 0;
            }

            return success;
        }

        /// <summary>
        /// Takes the whole item because it also sends the requeue date and attempt count. These are
        /// written exactly as the item holds them; this method neither increments nor timestamps
        /// them.
        /// </summary>
        public override bool MarkCloudRequeued(LeadPushItemContainer item)
        {
            bool success = false;

            string storedProcName = "SP_PELVELIN_HL7_LeadPushItemMarkForRequeue";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", item.AccountId));
                command.Parameters.Add(new SqlParameter("@queueId", item.QueueId));
                command.Parameters.Add(new SqlParameter("@dateRequeued", item.DateRequeued));
                command.Parameters.Add(new SqlParameter("@requeueAttempts", item.RequeueAttempts));

                cn.Open();
                success = this.ExecuteNonQuery(command) > 0;
            }

            return success;
        }

        /// <summary>
        /// Stores processId against the queue item identified by account and queue id.
        /// LeadPushItemRetrieveProcessId reads it back using the same two keys.
        /// </summary>
        public override bool MarkCloudInProcess(int accountId, long queueId, string processId)
        {
            bool success = false;

            string storedProcName = "SP_PELVELIN_HL7_LeadPushItemMarkForInProcess";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@queueId", queueId));
                command.Parameters.Add(new SqlParameter("@processId", processId));

                cn.Open();
                success = this.ExecuteNonQuery(command) > 0;
            }

            return success;
        }

        public override string LeadPushItemRetrieveProcessId(int accountId, long queueId)
        {
            // Returned when the procedure yields no row.
            string processId = String.Empty;

            string storedProcName = "SP_PELVELIN_HL7_LeadPushItemRetrieveProcessId";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@queueId", queueId));

                cn.Open();

                SqlDataReader rdr = (SqlDataReader)this.ExecuteReader(command);

                // Read() both tests for a row and moves to it, so no HasRows check is needed; only
                // the processId column of the first row is used.
                if (rdr.Read())
                {
                    return (this.GetString(rdr, "processId"));
                }
            }

            return (processId);

        }

        /// <summary>
        /// Passes no account or other filter, and returns every row the procedure selects as a list
        /// built before the connection closes.
        /// </summary>
        public override List<AppointmentConfirmationDetectedContainer> RetrieveDetectedAppointmentConfirmations()
        {
            string storedProcName = "SP_PELVELIN_HL7_AppointmentConfirmationsRetrieveActive";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);

                command.CommandType = CommandType.StoredProcedure;

                cn.Open();

                SqlDataReader rdr = (SqlDataReader)this.ExecuteReader(command);

                return GetAppointmentConfirmationDetectedContainerCollectionFromDataReader(rdr);
            }
        }

        /// <summary>
        /// Sends only the account, appointment and confirmation status; any other fields on the
        /// container play no part in the insert.
        /// </summary>
        public override long InsertAppointmentConfirmationDetected(AppointmentConfirmationDetectedContainer appointmentConfirmationDetails)
        {
            // The id of the inserted row, as the procedure selects it.
            long queueId = 0;

            string storedProcName = "SP_PELVELIN_HL7_AppointmentConfirmation_Insert";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", appointmentConfirmationDetails.AccountId));
                command.Parameters.Add(new SqlParameter("@appointmentId", appointmentConfirmationDetails.AppointmentId));
                command.Parameters.Add(new SqlParameter("@confirmationStatusId", appointmentConfirmationDetails.ConfirmationStatusId));

                cn.Open();
                queueId = Convert.ToInt64(this.ExecuteScalar(command));
            }

            return (queueId);
        }

        public override bool MarkAppointmentConfirmationAsProcessed(int accountId, long confirmationRequestId)
        {
            bool success = false;

            string storedProcName = "SP_PELVELIN_HL7_AppointmentConfirmationDetectedMarkSent";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@Id", confirmationRequestId));

                cn.Open();
                success = this.ExecuteNonQuery(command) > 0;
            }

            return success;
        }
    }
}
