/*
 * Stores and reads rows of an appointment push queue in SQL Server, one stored procedure per
 * operation. Each method opens its own short-lived SqlConnection and builds a stored-procedure
 * command. It then runs the command through the inherited ExecuteNonQuery or ExecuteReader. The
 * using block closes the connection when the method exits. Rows are inserted, then updated with a
 * status or a lead id, and read back through inherited mapping helpers. Apart from
 * ConnectionString, calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PELVELIN.DAL.SqlClient
{
    public class SqlAppointmentQueueProvider : AppointmentQueueProvider
    {
        public override long AppointmentQueueInsert(AppointmentPushItemContainer container)
        {
            long queueId = 0;

            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_AppointmentPushQueue_Insert", connection);
                command.CommandType = CommandType.StoredProcedure;

                // The output is declared as a 32-bit int, so Convert.ToInt64 below widens it to
                // the long the method returns.
                SqlParameter outputParam = new SqlParameter("@queueId", SqlDbType.Int);
                outputParam.Direction = ParameterDirection.Output;
                command.Parameters.Add(outputParam);

                // Parameters are matched to the procedure by name, so the order they are added in
                // does not matter. Values are taken from the container unchanged.
                command.Parameters.Add(new SqlParameter("@leadQueueId", container.LeadQueueId));
                command.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                command.Parameters.Add(new SqlParameter("@startTime", container.StartTime));
                command.Parameters.Add(new SqlParameter("@endTime", container.EndTime));
                command.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                command.Parameters.Add(new SqlParameter("@locationId", container.LocationId));
                command.Parameters.Add(new SqlParameter("@locationName", container.LocationName));
                command.Parameters.Add(new SqlParameter("@notes", container.Notes));
                command.Parameters.Add(new SqlParameter("@doctorId", container.DoctorId));
                command.Parameters.Add(new SqlParameter("@doctorName", container.DoctorName));
                command.Parameters.Add(new SqlParameter("@procedureId", container.ProcedureId));
                command.Parameters.Add(new SqlParameter("@procedureName", container.ProcedureName));
                command.Parameters.Add(new SqlParameter("@appointmentType", container.AppointmentType));
                command.Parameters.Add(new SqlParameter("@appointmentStatus", container.AppointmentStatus));

                // The connection is opened only after the command is fully built and must be open
                // before ExecuteNonQuery runs.
                connection.Open();

                ExecuteNonQuery(command);

                // An output parameter is filled only after the command has run, so it is read
                // here. For example, a DBNull output throws InvalidCastException, which the empty
                // catch swallows, leaving queueId at 0.
                try
                {
                    queueId = Convert.ToInt64(command.Parameters["@queueId"].Value);
                }
                catch { }
            }

            return queueId;
        }

        /// <summary>
        /// Overwrites the status and the requeue attempt count of the row with the given queue id.
        /// </summary>
        public override void AppointmentQueueUpdateStatus(long queueId, int newStatusId, int requeueAttempts)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_AppointmentPushQueue_StatusUpdate", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@queueId", queueId));
                command.Parameters.Add(new SqlParameter("@newStatusId", newStatusId));
                command.Parameters.Add(new SqlParameter("@requeueAttempts", requeueAttempts));

                connection.Open();

                ExecuteNonQuery(command);
            }
        }

        public override void AppointmentQueuePrepareToSend(long leadQueueId, int accountId, long leadId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_AppointmentPushQueue_LeadUpdate", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@queueId", leadQueueId));
                command.Parameters.Add(new SqlParameter("@leadId", leadId));
                command.Parameters.Add(new SqlParameter("@accountId", accountId));

                connection.Open();

                ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Returns the first matching row for the account and lead queue id. When no row matches,
        /// it returns a freshly constructed container rather than null.
        /// </summary>
        public override AppointmentPushItemContainer AppointmentQueueItem_CheckForPending(int accountId, long leadQueueId)
        {
            AppointmentPushItemContainer container = new AppointmentPushItemContainer();

            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_AppointmentPushQueue_RetrieveByLeadQueueId", connection);
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@leadQueueId", leadQueueId));
                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                // The reader is cast to SqlDataReader so that HasRows can be checked before
                // reading.
                SqlDataReader reader = (SqlDataReader)ExecuteReader(command);

                // Read is called only when a row exists, so the mapping helper never sees an
                // unpositioned reader.
                if (reader.HasRows)
                {
                    reader.Read();
                    container = GetAppointmentPushItemContainerFromDataReader(reader);
                }
                
                // Returning inside the using means the container is built before the connection is
                // disposed.
                return container;
            }
        }

        public override List<AppointmentPushItemContainer> AppointmentQueueItem_CheckForReadyToSend()
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_AppointmentPushQueue_RetrieveUnprocessed", connection);
                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                // The mapping helper reads the whole result while the connection is still open,
                // because the return sits inside the using block.
                return GetAppointmentPushItemContainerCollectionFromDataReader(ExecuteReader(command));
            }
        }

        /// <summary>
        /// The arguments come in a different order than in AppointmentQueuePrepareToSend. They
        /// reach the procedure under the same parameter names.
        /// </summary>
        public override void AppointmentQueueItemUpdateWithLeadId(int accountId, long leadId, long leadQueueId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_AppointmentPushQueue_LeadUpdate", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@queueId", leadQueueId));
                command.Parameters.Add(new SqlParameter("@leadId", leadId));
                command.Parameters.Add(new SqlParameter("@accountId", accountId));

                connection.Open();

                ExecuteNonQuery(command);
            }
        }

    }
}
