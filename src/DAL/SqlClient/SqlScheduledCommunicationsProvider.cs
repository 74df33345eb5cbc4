/*
 * Wraps a set of SQL Server stored procedures for scheduled communications, confirmation jobs,
 * reset jobs, communication sessions and logs. Every method opens its own SqlConnection from the
 * inherited ConnectionString and builds a CommandType.StoredProcedure command. It then hands that
 * command to the base class's ExecuteNonQuery, ExecuteScalar or ExecuteReader and disposes the
 * connection on return, so no state is shared between calls. Writes that report a value read it
 * either from an output parameter after execution or from the scalar result. Reads map rows
 * through the base class's Get...FromDataReader helpers, and the collection reads return a new
 * empty list when the reader has no rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
	/// <summary>
	/// Depends on the base class for ConnectionString, the three Execute wrappers, GetString and
	/// every row-mapping helper. A change to any of those changes the behaviour of many methods
	/// here at once. Parameters are built with SqlParameter(name, value), so each SqlDbType is
	/// inferred from the C# type: int becomes Int, long becomes BigInt, DateTime becomes DateTime
	/// and bool becomes Bit.
	/// </summary>
	public class SqlScheduledCommunicationsProvider : ScheduledCommunicationsProvider
	{
		public override int CreateOrUpdate(ScheduledCommunicationsContainer container)
		{
			// Stays 0 unless the output read below succeeds, so 0 is what the caller sees when the
			// procedure leaves @commResult unset.
			int cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_CreateOrUpdate", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", container.ActivityHistoryId));
                SelectCommand.Parameters.Add(new SqlParameter("@dateTime", container.ScheduledTime));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", container.CommunicationTypeId));

                //output parameters
                SqlParameter cOutput = new SqlParameter("@commResult", SqlDbType.Int);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                // Output parameter values are filled in only after the command has run, so this
                // call must come before the read of @commResult.
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    // If the procedure never assigns @commResult, Value is DBNull.Value and the
                    // unbox throws InvalidCastException. The catch below absorbs it, so cResult
                    // stays 0. For example, a procedure path that returns early without SET
                    // @commResult gives the caller 0.
                    cResult = (int)SelectCommand.Parameters["@commResult"].Value;
                }
                catch (Exception e)
				{
					e.ToString();
				}
                
            }

			return cResult;
		}

		public override void UpdateStatus(int communicationId, int newStatus)
		{
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                // AppointmentConfirmationJob_UpdateStatus calls this same procedure with an extra
                // @commResult output and a long id. Both call shapes have to stay acceptable to
                // the one procedure.
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_UpdateStatus", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@commId", communicationId));
                SelectCommand.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);
            }
		}

        /// <summary>
        /// Has the same parameter shape as UpdateStatus but runs the UpdateStatus2 procedure. Any
        /// difference in effect between the two lives entirely in the database.
        /// </summary>
        public override void UpdateStatus2(int communicationId, int newStatus)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_UpdateStatus2", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@commId", communicationId));
                SelectCommand.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);
            }
        }

		public override void CancelAll(long appointmentId)
		{
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_CancelAll", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);
            }
		}

        /// <summary>
        /// isCanceled is inferred as a Bit parameter, so true is sent as 1 and false as 0. This is
        /// a separate procedure from AppointmentConfirmationJob_AppointmentCanceled, which takes
        /// only the appointment id.
        /// </summary>
        public override void AutoUpdate(long appointmentId, bool isCanceled)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_AutoUpdate", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@isCanceled", isCanceled));

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);
            }
        }

		public override int Insert(ScheduledCommunicationsContainer container)
		{
			using (SqlConnection connection = new SqlConnection(ConnectionString))
			{
				SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_AddUpdate", connection);
				// Here the activity-history id is named @activityId, whereas CreateOrUpdate sends
				// the same property as @appointmentId. Each name has to match its own procedure's
				// declaration.
				SelectCommand.Parameters.Add(new SqlParameter("@activityId", container.ActivityHistoryId));
				SelectCommand.Parameters.Add(new SqlParameter("@dateTime", container.ScheduledTime));
				SelectCommand.Parameters.Add(new SqlParameter("@typeId", container.CommunicationTypeId));
				SelectCommand.Parameters.Add(new SqlParameter("@commId", SqlDbType.Int));
				SelectCommand.Parameters["@commId"].Direction = ParameterDirection.Output;
				SelectCommand.CommandType = CommandType.StoredProcedure;
				connection.Open();
				return Convert.ToInt32(base.ExecuteScalar(SelectCommand));
			}
		}

        public override void InsertEmailFeedback(ScheduledCommunicationsContainer container)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_Email_Feedback_Comm_ADD", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", container.ActivityHistoryId));
                SelectCommand.Parameters.Add(new SqlParameter("@dtScheduleDateTime", container.ScheduledTime));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(SelectCommand);
            }
        }

		public override int Update(ScheduledCommunicationsContainer container)
		{
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_AddUpdate", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@activityId", container.ActivityHistoryId));
                SelectCommand.Parameters.Add(new SqlParameter("@dateTime", container.ScheduledTime));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", container.CommunicationTypeId));
                SelectCommand.Parameters.Add(new SqlParameter("@status", container.Status));
                SelectCommand.Parameters.Add(new SqlParameter("@commId", SqlDbType.Int));
                SelectCommand.Parameters["@commId"].Direction = ParameterDirection.Output;
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                return Convert.ToInt32(base.ExecuteScalar(SelectCommand));
            }
		}

		/// <summary>
		/// Maps one row through base.GetScheduledCommunicationsContainerFromDataReader. A missing
		/// communication yields a newly constructed, default-valued container rather than null, so
		/// callers must check its fields to detect a miss.
		/// </summary>
		public override ScheduledCommunicationsContainer RetrieveByCommunicationId(int accountId, int communicationId)
		{
			using (SqlConnection connection = new SqlConnection(ConnectionString))
			{
				SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_RetrieveByCommId", connection);
				SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
				SelectCommand.Parameters.Add(new SqlParameter("@commId", communicationId));
				SelectCommand.CommandType = CommandType.StoredProcedure;
				connection.Open();
				SqlDataReader rdr = (SqlDataReader) base.ExecuteReader(SelectCommand);
				if (rdr.HasRows)
				{
					// Only one Read is made, so only the first row the procedure returns reaches
					// the mapper and any others are ignored.
					rdr.Read();
					return base.GetScheduledCommunicationsContainerFromDataReader(rdr);
				}
				else
				{
					return new ScheduledCommunicationsContainer();
				}
			}
		}

		/// <summary>
		/// The reader is passed to the collection mapper before any Read, so the mapper itself
		/// walks the rows. With no rows, a new empty list is returned instead of calling the
		/// mapper.
		/// </summary>
		public override List<ScheduledCommunicationsContainer> RetrieveByAppointmentId(int accountId, long appointmentId)
		{
			using (SqlConnection connection = new SqlConnection(ConnectionString))
			{
				// AppointmentConfirmationJob_RetrieveByAppointmentId runs this same procedure but
				// maps rows to a different container type. A change to this procedure's columns
				// affects both mappings.
				SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_RetrieveByAppointmentId", connection);
				SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
				SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
				SelectCommand.CommandType = CommandType.StoredProcedure;
				connection.Open();
				SqlDataReader rdr = (SqlDataReader) base.ExecuteReader(SelectCommand);
				if (rdr.HasRows)
				{
					return base.GetScheduledCommunicationsContainerCollectionFromDataReader(rdr);
				}
				else
				{
					return new List<ScheduledCommunicationsContainer>();
				}
			}
		}

        /// <summary>
        /// Returns the Path column of the first matching row, or string.Empty when the procedure
        /// returns no row. How a NULL Path is handled is decided by base.GetString.
        /// </summary>
        public override string RetrieveCustomTemplateForCommunication(int accountId, int locationId, int communicationTypeId)
        {
            string retText = string.Empty;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_Account_CustomEmailTemplates_RetrieveByTypeLocation", connection);
                SelectCommand.CommandType = CommandType.StoredProcedure;
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.Parameters.Add(new SqlParameter("@locationid", locationId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", communicationTypeId));

                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                // No row found leaves retText at string.Empty, and that is returned after the
                // connection is disposed.
                if (rdr.HasRows)
                {
                    rdr.Read();
                    retText = base.GetString(rdr, "Path");
                }
            }
            return retText;
        }

        /// <summary>
        /// Sends the (leadId, typeId) pair, which is the same key
        /// ConfirmationDaillySendList_HasLeadReceived sends. The scalar result is discarded.
        /// </summary>
        public override void ConfirmationDaillySendList_AddLeadId(long leadId, int typeId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ConfirmationDailySendList_AddLeadId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", leadId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", typeId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(SelectCommand);
            }
        }

        /// <summary>
        /// Converts the scalar to an int and treats any positive value as received. For example, 2
        /// gives true and 0 gives false. A null scalar converts to 0 and so reads as false, while a
        /// DBNull scalar makes Convert.ToInt32 throw InvalidCastException.
        /// </summary>
        public override bool ConfirmationDaillySendList_HasLeadReceived(long leadId, int typeId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ConfirmationDailySendList_CheckLead", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", leadId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", typeId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                int cResult = Convert.ToInt32(base.ExecuteScalar(SelectCommand));
                return cResult > 0;
            }
        }

        /// <summary>
        /// Sends no parameters at all, so whatever this procedure does is not narrowed to a lead,
        /// type or account by this call. The scalar result is discarded.
        /// </summary>
        public override void ConfirmationDaillySendList_Reset()
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ConfirmationDailySendList_Reset", connection);
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(SelectCommand);
            }
        }

        public override long AppointmentCommunicationJob_AddUpdate(int accountId, long appointmentId, long leadId, int typeId, DateTime timestamp, DateTime? originalStartTime)
        {
            long cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentCommunicationJob_AddUpdate", connection);
                
                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", leadId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", typeId));
                SelectCommand.Parameters.Add(new SqlParameter("@timestamp", timestamp));
                // Both null and DateTime.MinValue mean "no original start" and leave the parameter
                // out entirely. The procedure must then declare a default for @originalStartTime,
                // or SQL Server rejects the call for a missing parameter. Sending MinValue would
                // fail anyway, because an inferred DateTime parameter cannot hold a year before
                // 1753. For example, a value of 09:00 on some day is sent as-is.
                if (originalStartTime.HasValue && originalStartTime.Value > DateTime.MinValue)
                {
                    SelectCommand.Parameters.Add(new SqlParameter("@originalStartTime", originalStartTime.Value));
                }

                //output parameters
                SqlParameter cOutput = new SqlParameter("@result", SqlDbType.BigInt);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    // An unset @result is DBNull.Value, so the unbox throws. The exception is
                    // caught and the method returns 0.
                    cResult = (long)SelectCommand.Parameters["@result"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        public override List<AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrievePending(int accountId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentCommunicationJob_RetrievePending", connection);
                //supplied parameters
                if (accountId > 0)
                {
                    SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                }
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetAppointmentCommunicationJobContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<AppointmentCommunicationJobContainer>();
                }
            }
        }

        public override List<AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrieveByAppointment(long appointmentId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentCommunicationJob_RetrieveByAppointment", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@appointment", appointmentId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetAppointmentCommunicationJobContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<AppointmentCommunicationJobContainer>();
                }
            }
        }

        public override long AppointmentCommunicationJob_UpdateStatus(long jobId, int newStatus)
        {
            long cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentCommunicationJob_UpdateStatus", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@jobId", jobId));
                SelectCommand.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                //output parameters
                SqlParameter cOutput = new SqlParameter("@result", SqlDbType.BigInt);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    cResult = (long)SelectCommand.Parameters["@result"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        public override void AppointmentCommunicationJob_DeleteJobs(long appointmentId, int typeId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentCommunicationJob_DeleteJobs", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", typeId));

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(SelectCommand);
            }
        }

        public override long AppointmentConfirmationJob_AddUpdate(long commId, int accountId, long appointmentId, long leadId, int typeId, DateTime timestamp)
        {
            long cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_CreateOrUpdate", connection);
                // With commId of 0 or less, @commId is left out and the procedure's default
                // applies. For example, 0 sends no @commId while 17 sends @commId = 17. How the
                // procedure treats each case is decided there.
                if (commId > 0)
                {
                    SelectCommand.Parameters.Add(new SqlParameter("@commId", commId));
                }
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", leadId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", typeId));
                SelectCommand.Parameters.Add(new SqlParameter("@datetime", timestamp));

                //output parameters
                SqlParameter cOutput = new SqlParameter("@commResult", SqlDbType.BigInt);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    // Reads 0 when the procedure leaves @commResult unset, because the failed
                    // unbox is caught.
                    cResult = (long)SelectCommand.Parameters["@commResult"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        /// <summary>
        /// Sends no parameters and maps every returned row to AppointmentConfirmationJobContainer.
        /// It returns an empty list when the procedure yields no rows.
        /// </summary>
        public override List<AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrievePending()
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_RetrievePending", connection);
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetAppointmentConfirmationJobContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<AppointmentConfirmationJobContainer>();
                }
            }
        }

        /// <summary>
        /// Uses the same procedure and parameters as RetrieveByAppointmentId, added in the opposite
        /// order. That order does not matter because stored-procedure parameters bind by name. Rows
        /// are mapped to AppointmentConfirmationJobContainer, and an empty list is returned when
        /// there are none.
        /// </summary>
        public override List<AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrieveByAppointmentId(int accountId, long appointmentId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_RetrieveByAppointmentId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetAppointmentConfirmationJobContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<AppointmentConfirmationJobContainer>();
                }
            }
        }

        public override long AppointmentConfirmationJob_UpdateStatus(long jobId, int newStatus)
        {
            long cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_UpdateStatus", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@commId", jobId));
                SelectCommand.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                //output parameters
                SqlParameter cOutput = new SqlParameter("@commResult", SqlDbType.BigInt);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    cResult = (long)SelectCommand.Parameters["@commResult"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        public override long AppointmentConfirmationJob_UpdateStatusByAppointmentId(long appointmentId, int typeId, int newStatus)
        {
            long cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_UpdateStatusByAppointment", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", typeId));
                SelectCommand.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                //output parameters
                SqlParameter cOutput = new SqlParameter("@commResult", SqlDbType.BigInt);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    cResult = (long)SelectCommand.Parameters["@commResult"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        public override long AppointmentConfirmationJob_UpdateStatusByLeadId(long leadId, int typeId, int newStatus, DateTime timestamp)
        {
            long cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_UpdateStatusByLeadId", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", leadId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", typeId));
                SelectCommand.Parameters.Add(new SqlParameter("@newStatus", newStatus));
                SelectCommand.Parameters.Add(new SqlParameter("@timestamp", timestamp));

                //output parameters
                SqlParameter cOutput = new SqlParameter("@commResult", SqlDbType.BigInt);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    cResult = (long)SelectCommand.Parameters["@commResult"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        public override long AppointmentConfirmationJob_AppointmentCanceled(long appointmentId)
        {
            long cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_AppointmentCanceled", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));

                //output parameters
                SqlParameter cOutput = new SqlParameter("@commResult", SqlDbType.BigInt);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    cResult = (long)SelectCommand.Parameters["@commResult"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        public override int AppointmentConfirmationSession_Create(SmsSessionLookupContainer container)
        {
            int cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationSession_Create", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", container.AppointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@typeId", container.CommunicationActivityType));
                SelectCommand.Parameters.Add(new SqlParameter("@toPhone", container.ToPhone));
                SelectCommand.Parameters.Add(new SqlParameter("@message", container.MessageBody));

                //output parameters
                SqlParameter cOutput = new SqlParameter("@commResult", SqlDbType.Int);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    cResult = (int)SelectCommand.Parameters["@commResult"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        /// <summary>
        /// Returns true when base.ExecuteNonQuery reports more than zero rows; for example, 3 gives
        /// true and 0 gives false. If that count comes from a procedure running with SET NOCOUNT
        /// ON, SqlCommand reports -1, which also reads as false.
        /// </summary>
        public override bool AppointmentConfirmation_DeleteActiveConfirmations(int accountId)
        {
            int cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmation_DeleteActive", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                cResult = base.ExecuteNonQuery(SelectCommand);
            }
            return (cResult > 0);
        }

        public override int AppointmentConfirmationLog_Create(SmsCommunicationLogContainer container)
        {
            int cResult = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationLog_Create", connection);

                //supplied parameters
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                SelectCommand.Parameters.Add(new SqlParameter("@activityTypeId", container.TypeId));
                SelectCommand.Parameters.Add(new SqlParameter("@to", container.ToPhone));
                SelectCommand.Parameters.Add(new SqlParameter("@from", container.FromPhone));
                SelectCommand.Parameters.Add(new SqlParameter("@status", container.Status));
                SelectCommand.Parameters.Add(new SqlParameter("@message", container.MessageBody));
                // A null or empty ExternalId leaves @externalId unsent, so this path never passes
                // an empty string. The procedure sees its own default instead.
                if (!String.IsNullOrEmpty(container.ExternalId))
                {
                    SelectCommand.Parameters.Add(new SqlParameter("@externalId", container.ExternalId));
                }

                //output parameters
                SqlParameter cOutput = new SqlParameter("@logId", SqlDbType.Int);
                cOutput.Direction = ParameterDirection.Output;
                SelectCommand.Parameters.Add(cOutput);

                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);

                try
                {
                    cResult = (int)SelectCommand.Parameters["@logId"].Value;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

            }

            return cResult;
        }

        /// <summary>
        /// start and end are passed unchanged as DateTime parameters, so whether the range includes
        /// its ends is decided by the procedure. The rows are mapped by the SMS log collection
        /// helper, and an empty list is returned when there are none.
        /// </summary>
        public override List<SmsCommunicationLogContainer> AppointmentConfirmationLogRetrieve(int accountId, DateTime start, DateTime end)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationLog_RetrieveByAccount", connection);
                SelectCommand.CommandType = CommandType.StoredProcedure;
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.Parameters.Add(new SqlParameter("@start", start));
                SelectCommand.Parameters.Add(new SqlParameter("@end", end));
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetSmsCommunicationLogContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<SmsCommunicationLogContainer>();
                }
            }
        }

        public override List<SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByLeadId(int accountId, long leadId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationLog_RetrieveByLeadId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", leadId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetSmsCommunicationLogContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<SmsCommunicationLogContainer>();
                }
            }
        }

        public override List<SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByAppointmentId(int accountId, long appointmentId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationLog_RetrieveByAppointmentId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetSmsCommunicationLogContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<SmsCommunicationLogContainer>();
                }
            }
        }

        /// <summary>
        /// Moves the appointment's unsent communications to the given time and returns how many
        /// were moved.
        /// </summary>
        public override int RescheduleCommunicationsByAppointmentId(long appointmentId, DateTime communicationTimeStamp)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_ScheduledComm_RescheduleByAppointmentId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@dateTime", communicationTimeStamp));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                // The count is the base.ExecuteNonQuery result passed through unchanged. For
                // example, an appointment with two matching rows returns 2 when the procedure
                // reports affected rows.
                return base.ExecuteNonQuery(SelectCommand);
            }
        }

        /// <summary>
        /// Returns true when the base call reports at least one affected row. The ids this method
        /// and DoReset and UpdateStatus take are the same kind of account id that
        /// AutomatedCommunicationsReset_RetrieveActiveJobs returns.
        /// </summary>
        public override bool AutomatedCommunicationsReset_InsertJob(int accountId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AutomatedCommunicationsReset_InsertJob", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                return (base.ExecuteNonQuery(SelectCommand) > 0);
            }
        }

        /// <summary>
        /// Runs the AppointmentCommunications_Reset procedure rather than one from the
        /// AutomatedCommunicationsReset set. Like its siblings, it returns true only when more than
        /// zero rows are reported.
        /// </summary>
        public override bool AutomatedCommunicationsReset_DoReset(int accountId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentCommunications_Reset", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                return (base.ExecuteNonQuery(SelectCommand) > 0);
            }
        }

        /// <summary>
        /// statusId is passed through without any check, so its allowed values are whatever the
        /// procedure accepts. It returns true when more than zero rows are reported.
        /// </summary>
        public override bool AutomatedCommunicationsReset_UpdateStatus(int accountId, int statusId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AutomatedCommunicationsReset_UpdateStatus", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.Parameters.Add(new SqlParameter("@statusId", statusId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                return (base.ExecuteNonQuery(SelectCommand) > 0);
            }
        }

        /// <summary>
        /// Maps the rows to plain int account ids through GetAccountIdCollectionFromDataReader. It
        /// returns an empty list when no jobs come back.
        /// </summary>
        public override List<int> AutomatedCommunicationsReset_RetrieveActiveJobs()
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AutomatedCommunicationsReset_RetrieveActiveJobs", connection);
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetAccountIdCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<int>();
                }
            }
        }

        /// <summary>
        /// Returns reset jobs as containers. Their Id, StatusId and AccountId are the only fields
        /// that the UpdateStatus, MarkCompleted and Create methods below send back.
        /// </summary>
        public override List<AppointmentConfirmationResetJobContainer> AppointmentConfirmationResetJob_RetrieveActive()
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationResetJob_RetrieveActiveJobs", connection);
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetAppointmentConfirmationResetJobContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<AppointmentConfirmationResetJobContainer>();
                }
            }
        }

        /// <summary>
        /// Only job.Id and job.StatusId are sent, so other container fields changed by the caller
        /// are not saved by this call.
        /// </summary>
        public override void AppointmentConfirmationResetJob_UpdateStatus(AppointmentConfirmationResetJobContainer job)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationResetJob_UpdateStatus", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@id", job.Id));
                SelectCommand.Parameters.Add(new SqlParameter("@statusId", job.StatusId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);
            }
        }

        /// <summary>
        /// Only job.Id is sent, and the result of the base call is ignored.
        /// </summary>
        public override void AppointmentConfirmationResetJob_MarkCompleted(AppointmentConfirmationResetJobContainer job)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationResetJob_MarkCompleted", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@id", job.Id));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);
            }
        }

        /// <summary>
        /// Only job.AccountId is sent, and nothing is read back. job.Id therefore keeps whatever
        /// value the caller gave it.
        /// </summary>
        public override void AppointmentConfirmationResetJob_Create(AppointmentConfirmationResetJobContainer job)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmationResetJob_Create", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", job.AccountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);
            }
        }

        /// <summary>
        /// Returns every settings row for the account as a list, or a new empty list when the
        /// account has none.
        /// </summary>
        public override List<AppointmentConfirmationAccountSettingsContainer> RetrieveAppointmentCommunicationSettings(int accountId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmations_RetrieveSettings", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetAppointmentConfirmationAccountSettingsContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<AppointmentConfirmationAccountSettingsContainer>();
                }
            }
        }

        /// <summary>
        /// Sends only the account id to the ResetFuture procedure and returns nothing, including
        /// any count of affected rows.
        /// </summary>
        public override void AppointmentConfirmationResetJob_ResetConfirmations(int accountId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_AppointmentConfirmation_ResetFuture", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteNonQuery(SelectCommand);
            }
        }

        public override long CommunicationSessionAddUpdate(CommunicationSessionContainer container)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationSession_AddUpdate", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@id", container.Id));
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                SelectCommand.Parameters.Add(new SqlParameter("@communicationActivityId", container.ActivityId));
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", container.AppointmentId));
                SelectCommand.Parameters.Add(new SqlParameter("@to", container.To));
                SelectCommand.Parameters.Add(new SqlParameter("@communicationTypeId", container.CommunicationTypeId));
                SelectCommand.Parameters.Add(new SqlParameter("@status", container.ConversationState));
                SelectCommand.Parameters.Add(new SqlParameter("@commId", SqlDbType.BigInt));
                SelectCommand.Parameters["@commId"].Direction = ParameterDirection.Output;
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                return Convert.ToInt64(base.ExecuteScalar(SelectCommand));
            }
        }

        /// <summary>
        /// Passes start and end unchanged, maps the rows with the session collection helper, and
        /// returns an empty list when there are none.
        /// </summary>
        public override List<CommunicationSessionContainer> CommunicationSessionsByAccountId(int accountId, DateTime start, DateTime end)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationSession_ByAccountId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.Parameters.Add(new SqlParameter("@start", start));
                SelectCommand.Parameters.Add(new SqlParameter("@end", end));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetCommunicationSessionContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<CommunicationSessionContainer>();
                }
            }
        }

        public override CommunicationSessionContainer CommunicationSessionByDetails(int accountId, string leadContactDetails)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationSession_ByDetails", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@to", leadContactDetails));
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    rdr.Read();
                    return base.GetCommunicationSessionContainerContainerFromDataReader(rdr);
                }
                else
                {
                    return new CommunicationSessionContainer();
                }
            }
        }

        public override CommunicationSessionContainer CommunicationSessionByDetails(int accountId, long appointmentId, string leadContactDetails)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationSession_ByDetails", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@to", leadContactDetails));
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    rdr.Read();
                    return base.GetCommunicationSessionContainerContainerFromDataReader(rdr);
                }
                else
                {
                    return new CommunicationSessionContainer();
                }
            }
        }

        /// <summary>
        /// Unlike the ByDetails lookups, this method has no HasRows branch. The bool returned by
        /// Read is not checked, and the mapper is called straight after it. When no session has
        /// this id, the outcome depends on how the mapper handles a reader with no current row.
        /// </summary>
        public override CommunicationSessionContainer CommunicationSessionById(long id)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationSession_ById", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@id", id));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                IDataReader rdr = base.ExecuteReader(SelectCommand);
                rdr.Read();
                return base.GetCommunicationSessionContainerContainerFromDataReader(rdr);
            }
        }

        public override long CommunicationLogAddUpdate(CommunicationLogContainer container)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationLog_AddUpdate", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@id", container.Id));
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                SelectCommand.Parameters.Add(new SqlParameter("@communicationActivityId", container.ActivityId));
                SelectCommand.Parameters.Add(new SqlParameter("@to", container.To));
                SelectCommand.Parameters.Add(new SqlParameter("@from", container.From));
                SelectCommand.Parameters.Add(new SqlParameter("@sentToLead", container.SentToLead));
                SelectCommand.Parameters.Add(new SqlParameter("@message", container.Message));
                SelectCommand.Parameters.Add(new SqlParameter("@logId", SqlDbType.BigInt));
                SelectCommand.Parameters["@logId"].Direction = ParameterDirection.Output;
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                return Convert.ToInt64(base.ExecuteScalar(SelectCommand));
            }
        }

        public override List<CommunicationLogContainer> CommunicationLogByCommunicationId(int accountId, long communicationId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationLog_ByCommunicationId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@communicationId", communicationId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetCommunicationLogContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<CommunicationLogContainer>();
                }
            }
        }

        public override List<CommunicationLogContainer> CommunicationLogByAppointmentId(long appointmentId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationLog_ByAppointmentId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetCommunicationLogContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<CommunicationLogContainer>();
                }
            }
        }

        public override List<CommunicationLogContainer> CommunicationLogByLeadId(int accountId, long leadId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationLog_ByLeadId", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@leadId", leadId));
                SelectCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                SqlDataReader rdr = (SqlDataReader)base.ExecuteReader(SelectCommand);
                if (rdr.HasRows)
                {
                    return base.GetCommunicationLogContainerCollectionFromDataReader(rdr);
                }
                else
                {
                    return new List<CommunicationLogContainer>();
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as CommunicationSessionById: there is no HasRows branch, and
        /// the mapper runs directly after a single unchecked Read. What a missing id produces is
        /// therefore up to GetCommunicationLogContainerContainerFromDataReader.
        /// </summary>
        public override CommunicationLogContainer CommunicationLogById(long id)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand SelectCommand = new SqlCommand("SP_PELVELIN_CommunicationLog_ById", connection);
                SelectCommand.Parameters.Add(new SqlParameter("@id", id));
                SelectCommand.CommandType = CommandType.StoredProcedure;
                connection.Open();
                IDataReader rdr = base.ExecuteReader(SelectCommand);
                rdr.Read();
                return base.GetCommunicationLogContainerContainerFromDataReader(rdr);
            }
        }
	}
}
