/*
 * Reads and writes the lead, revenue and WebApi queues in SQL Server through stored procedures.
 * Every public method opens its own connection inside a using block, builds a command with
 * CommandType.StoredProcedure, and runs it through the base class's ExecuteReader, ExecuteNonQuery
 * or ExecuteScalar. Rows are turned into containers by Get...FromDataReader mappers defined
 * outside this file. Optional values are left out of the command when empty, or when a date still
 * holds DateTime.MinValue, so the procedure's own parameter defaults apply. No method depends on
 * another being called first, and none keeps state beyond the ConnectionString it reads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;


namespace PELVELIN.DAL.SqlClient
{
	/// <summary>
	/// Implements the abstract LeadQueueProvider against SQL Server, one stored procedure per
	/// operation, with no caching or connection reuse between calls.
	/// </summary>
	public class SqlLeadQueueProvider : LeadQueueProvider
	{
		#region Private Methods

		/// <summary>
		/// Check the patient name to see if it is valid
		/// </summary>
		/// <param name="name">Name of the pateint being checked</param>
		/// <returns>true if the name is valid</returns>
		private bool ValidName(string name)
		{
			// Trimming first means a whitespace-only name becomes empty and is rejected by the
			// check below. For example, "  Texas " becomes "texas" before it is compared.
			name = name.Trim();

			if (string.IsNullOrEmpty(name))
			{
				return false;
			}

			// Lowercasing makes the whole-string comparisons below case-insensitive, so "TX", "Tx"
			// and "tx" are all treated alike.
			name = name.ToLower();

			// Only the success flag of TryParse matters here; the parsed value itself is never
			// used.
			double asNumber = 0;

			// Any name that parses as a number is rejected, for example "12345" or "3.5". Parsing
			// follows the current culture's number format.
			if (double.TryParse(name, out asNumber))
			{
				return false;
			}

			// Rejects names that exactly equal a placeholder word, a two-letter state code or a
			// full state name. Only the whole trimmed, lowercased string is compared, so "in" is
			// rejected but "Indiana Jones" passes. Several codes, such as "me", "hi", "ok" and
			// "or", are also ordinary short words and are rejected the same way.
			if (name.Equals("caller") || name.Equals("call") || name.Equals("cell") ||
			    name.Equals("wireless") || name.Equals("phone") || name.Equals("notavailable") ||
			    name.Equals("unavailable") || name.Equals("unknown") || name.Equals("hospice") ||
			    name.Equals("inc") || name.Equals("company") || 
					name.Equals("ak") || name.Equals("ar") || name.Equals("az") || name.Equals("ca") || name.Equals("co") ||
			    name.Equals("ct") || name.Equals("de") || name.Equals("dc") || name.Equals("fl") || name.Equals("ga") ||
			    name.Equals("hi") || name.Equals("id") || name.Equals("il") || name.Equals("in") || name.Equals("ia") ||
			    name.Equals("ks") || name.Equals("ky") || name.Equals("la") || name.Equals("me") || name.Equals("md") ||
			    name.Equals("ma") || name.Equals("mi") || name.Equals("mn") || name.Equals("ms") || name.Equals("mo") ||
			    name.Equals("mt") || name.Equals("ne") || name.Equals("nv") || name.Equals("nh") || name.Equals("nj") ||
			    name.Equals("nm") || name.Equals("ny") || name.Equals("nc") || name.Equals("nd") || name.Equals("oh") ||
			    name.Equals("ok") || name.Equals("or") || name.Equals("pa") || name.Equals("ri") || name.Equals("sc") ||
			    name.Equals("sd") || name.Equals("tn") || name.Equals("tx") || name.Equals("ut") || name.Equals("vt") ||
			    name.Equals("va") || name.Equals("wa") || name.Equals("wv") || name.Equals("wi") || name.Equals("wy") ||
			    name.Equals("alabama") || name.Equals("arkansas") || name.Equals("alaska") || name.Equals("arizona") ||
			    name.Equals("arkansas") || name.Equals("california") || name.Equals("colorado") || name.Equals("connecticut") ||
			    name.Equals("delaware") || name.Equals("florida") || name.Equals("hawaii") || name.Equals("idaho") ||
			    name.Equals("illinois") || name.Equals("indiana") || name.Equals("iowa") || name.Equals("kansas") ||
			    name.Equals("kentucky") || name.Equals("louisiana") || name.Equals("maine") || name.Equals("maryland") ||
			    name.Equals("massachusetts") || name.Equals("michigan") || name.Equals("minnesota") || name.Equals("mississippi") ||
			    name.Equals("missouri") || name.Equals("nebraska") || name.Equals("nevada") || name.Equals("new hampshire") ||
			    name.Equals("new jersey") || name.Equals("new mexico") || name.Equals("new york") || name.Equals("north carolina") ||
			    name.Equals("north dakota") || name.Equals("ohio") || name.Equals("oklahoma") || name.Equals("oregon") ||
			    name.Equals("pennsylvania") || name.Equals("rhode island") || name.Equals("south carolina") || name.Equals("south dakota") ||
			    name.Equals("tennessee") || name.Equals("texas") || name.Equals("utah") || name.Equals("vermont") ||
			    name.Equals("west virginia") || name.Equals("wisconsin") || name.Equals("wyoming") || name.Equals("wy") || name.Equals("wy")
			    )
			{
				return false;
			}

			// Any non-empty, non-numeric name that is not in the list counts as valid.
			return true;
		}

		#endregion

		#region Overridden HL7 Lead Queue Methods

		/// <summary>
		/// Retrieve leads in the queue that have not been processed
		/// </summary>
		/// <returns>A list of unprocessed lead containers</returns>
		public override List<LeadQueueContainer> RetrieveForProcessing()
		{
			// Starts as an empty list, so a caller gets an empty list rather than null when the
			// procedure returns no rows.
			List<LeadQueueContainer> retVal = new List<LeadQueueContainer>();
			string query = "SP_Queue_RetrieveUnProcessed";

			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				// Init the sql command object
				SqlCommand cmd = new SqlCommand(query, conn);
				cmd.CommandType = CommandType.StoredProcedure;

				conn.Open();
				// HasRows exists on SqlDataReader but not on IDataReader, which is why the base
				// class's reader is cast here. The cast needs ExecuteReader to hand back a
				// SqlDataReader.
				SqlDataReader dr = (SqlDataReader) ExecuteReader(cmd);

				if (dr.HasRows)
				{
					// The mapper is only called when at least one row exists. Otherwise the empty
					// list from above is returned.
					retVal = GetLeadQueueContainerCollectionFromDataReader(dr);
				}
			}

			return retVal;
		}


		/// <summary>
		/// Query the HL7 Transaction Database Using the filters speicifed.
		/// </summary>
		/// <param name="container">The filters to apply to the SQL Query</param>
		/// <returns>The HL7 Transaction Containers that match the filters specified</returns>
		public override List<LeadQueueContainer> Query(HL7QuerySearchContainer container, out int totalCount)
		{
			// initialize the total count to 0
			totalCount = 0;

			// create the database connection
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				// initialize the sql command to be used to retrive the hl7 queue items
				SqlCommand cmd = new SqlCommand("SP_Queue_Query", conn);
				// Each filter below is added only when it has a value. Filters that are left out
				// fall back to the procedure's own defaults, rather than being sent as empty
				// strings or NULL.
				cmd.CommandType = CommandType.StoredProcedure;

				// Account, message type, sort direction, the appointment-time flag, page and max
				// are always sent. The remaining filters are optional.
				cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
				cmd.Parameters.Add(new SqlParameter("@messageTypeId", container.MessageTypeId));

				// add the sortd order parameter
				cmd.Parameters.Add(new SqlParameter("@sortAsc", container.SortAsc));

				// add the sort column parameter - only add if populated
				if (!string.IsNullOrEmpty(container.SortColumn))
				{
					cmd.Parameters.Add(new SqlParameter("@sortColumn", container.SortColumn));
				}

				// Add the HL7 Appointment Id to the filter - Only if it isn't blank
				if (!string.IsNullOrEmpty(container.AppointmentHL7Id))
				{
					cmd.Parameters.Add(new SqlParameter("@apptHL7Id", container.AppointmentHL7Id));
				}

				// add the date filter apply flag
				cmd.Parameters.Add(new SqlParameter("@filterByApptTimeStamp", container.DateFiltersApplyToAppointmentStartTime));

				// add the email address filter - Only if it isn't blank
				if (!string.IsNullOrEmpty(container.EmailAddress))
				{
					cmd.Parameters.Add(new SqlParameter("@emailAddress", container.EmailAddress));
				}

				// add the first name filter - Only if it isn't blank
				if (!string.IsNullOrEmpty(container.FirstName))
				{
					cmd.Parameters.Add(new SqlParameter("@firstName", container.FirstName));
				}

				// add the last name filter - Only if it isn't blank
				if (!string.IsNullOrEmpty(container.LastName))
				{
					cmd.Parameters.Add(new SqlParameter("@lastName", container.LastName));
				}

				// Add the HL7 Lead or Patient Id to the filter - Only if it isn't blank
				if (!string.IsNullOrEmpty(container.LeadHL7Id))
				{
					cmd.Parameters.Add(new SqlParameter("@leadHL7Id", container.LeadHL7Id));
				}

				// add the primary phone number filter - Only if it isn't blank
				if (!string.IsNullOrEmpty(container.Phone1))
				{
					cmd.Parameters.Add(new SqlParameter("@phone1", container.Phone1));
				}

				// add the second phone number filter - Only if it isn't blank
				if (!string.IsNullOrEmpty(container.Phone2))
				{
					cmd.Parameters.Add(new SqlParameter("@phone2", container.Phone2));
				}

				// add the street address filter - Only if it isn't blank
				if (!string.IsNullOrEmpty(container.StreetAddress))
				{
					cmd.Parameters.Add(new SqlParameter("@street", container.StreetAddress));
				}

				// add the paging start row index filter
				cmd.Parameters.Add(new SqlParameter("@page", container.PageNum));

				// add the paging max rows filter
				cmd.Parameters.Add(new SqlParameter("@max", container.MaxRecords));

				// add the start date filter
				if (container.StartFilter > DateTime.MinValue)
				{
					cmd.Parameters.Add(new SqlParameter("@start", container.StartFilter));
				}

				// add the end date filter
				if (container.EndFilter > DateTime.MinValue)
				{
					cmd.Parameters.Add(new SqlParameter("@end", container.EndFilter));
				}

				// open connection
				conn.Open();

				// execute stored proc
				IDataReader dr = ExecuteReader(cmd);
				// The first result set holds the page of queue rows. The total row count for
				// paging comes from a second result set that is read next.
				List<LeadQueueContainer> retVal = GetLeadQueueContainerCollectionFromDataReader(dr);

				// if there was no null pointer exception then get the total count from the query
				try
				{
					// Moves the reader to the second result set and reads the TotalCount column of
					// its first row. If that set is missing, empty, or its value cannot be
					// converted, the catch swallows the error and totalCount stays 0 while the
					// rows already mapped are still returned.
					dr.NextResult();
					dr.Read();
					totalCount = Convert.ToInt32(dr["TotalCount"]);
				}
				catch
				{
				}
				return retVal;
			}
		}


		/// <summary>
		/// Retrieve the last 10 messages processed by PELVELIN
		/// </summary>
		/// <returns></returns>
		public override List<LeadQueueContainer> RetrieveLastTenMessages(int accountId)
		{
			// Unlike RetrieveForProcessing, there is no HasRows check here. The mapper is given
			// the reader directly and supplies the list.
			var retVal = new List<LeadQueueContainer>();
			// How many rows come back, and in what order, is decided by this procedure. This
			// method applies no limit of its own.
			string query = "SP_Queue_RecentMessages";
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				SqlCommand cmd = new SqlCommand(query, conn);
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

				conn.Open();

				IDataReader dr = ExecuteReader(cmd);

				retVal = GetLeadQueueContainerCollectionFromDataReader(dr);
			}

			return retVal;
		}


		/// <summary>
		/// Retrieve the last HL7 message for the specified appointment
		/// </summary>
		/// <param name="accountId">The account the record belongs to</param>
		/// <param name="appointmentHL7Id">The appointment hl7 id to retrieve for</param>
		/// <returns>LeadQueueContainer of the last HL7 message for the specified appointment</returns>
		public override LeadQueueContainer RetrieveLastHL7MessageForAppointment(int accountId, string appointmentHL7Id)
		{
			// This empty container is replaced by the mapper's result on every path that does not
			// throw.
			var retVal = new LeadQueueContainer();
			string query = "SP_Queue_RetrieveLastHL7MessageForAppointment";

			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				SqlCommand cmd = new SqlCommand(query, conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
				cmd.Parameters.Add(new SqlParameter("@appointmentHL7Id", appointmentHL7Id));

				conn.Open();
				// The procedure is filtered by both account and appointment id. The first row of
				// its result is taken as the last message.
				IDataReader dr = ExecuteReader(cmd);

				// there should only be a single record returned
				dr.Read();

				// The container is built from whatever row the reader is positioned on after the
				// single Read above.
				retVal = GetLeadQueueContainerFromDataReader(dr);
			}

			return retVal;

		}

		#endregion

		#region Overridden Revenue Queue Methods

		/// <summary>
		/// Returns every pending revenue transaction across all accounts, since no account
		/// parameter is passed. The result is an empty list when there are no rows.
		/// </summary>
		public override List<RevenueQueueTransactionContainer> RevenueQueueRetrievePending()
		{
			List<RevenueQueueTransactionContainer> retVal = new List<RevenueQueueTransactionContainer>();
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				// Init the sql command object
				SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueQueue_RetrievePending", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				conn.Open();
				// The cast to SqlDataReader is needed for HasRows, as in RetrieveForProcessing.
				SqlDataReader dr = (SqlDataReader) ExecuteReader(cmd);

				if (dr.HasRows)
				{
					retVal = GetRevenueQueueTransactionContainerCollectionFromDataReader(dr);
				}
			}

			return retVal;
		}


		/// <summary>
		/// Insert the transaction into the queue
		/// </summary>
		/// <param name="container">The required containers for revenue transactions</param>
		/// <returns>the new revenue item queue id</returns>
		public override long RevenueQueueInsert(RevenueQueueTransactionContainer container)
		{
			// Stays 0 only if the output value cannot be read. In that case the cast below throws,
			// rather than returning 0.
			long retVal = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand cmd = new SqlCommand("SP_RevenueQueue_Insert", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				// An output parameter declared as BigInt that the procedure fills with the new
				// queue id. It is read back after execution.
				SqlParameter paramId = new SqlParameter("@queueId", SqlDbType.BigInt);
				paramId.Direction = ParameterDirection.Output;
				cmd.Parameters.Add(paramId);

				cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
				cmd.Parameters.Add(new SqlParameter("@revenueHL7Id", container.RevenueHL7Id));
				cmd.Parameters.Add(new SqlParameter("@EMRTypeId", container.EMRTypeId));
				cmd.Parameters.Add(new SqlParameter("@leadHL7Id", container.LeadHL7Id));
				cmd.Parameters.Add(new SqlParameter("@apptHL7Id", container.ApptHl7Id));
				cmd.Parameters.Add(new SqlParameter("@apptDesc", container.AppointmentDescription));
				cmd.Parameters.Add(new SqlParameter("@amount", container.PaymentAmount));

				// The payment time is sent only when it has been set. Otherwise the procedure's
				// default for @timeStamp applies.
				if (container.PaymentTimestamp > DateTime.MinValue)
				{
					cmd.Parameters.Add(new SqlParameter("@timeStamp", container.PaymentTimestamp));
				}

				// Both the status id and its raw text are stored, so the original status string is
				// kept alongside the mapped value.
				cmd.Parameters.Add(new SqlParameter("@revenueStatusId", container.RevenueStatus));
				cmd.Parameters.Add(new SqlParameter("@revenueStatusRaw", container.RevenueStatusRaw));

				conn.Open();
				ExecuteNonQuery(cmd);

				// Output parameters are only populated after ExecuteNonQuery completes, so this
				// read has to come after it. The direct cast requires a non-null bigint; a DBNull
				// value would throw InvalidCastException.
				retVal = (long)cmd.Parameters["@queueId"].Value;
			}

			return retVal;
		}

		/// <summary>
		/// Returns true on every path that does not throw. A database failure surfaces as an
		/// exception from ExecuteNonQuery, never as false.
		/// </summary>
		public override bool RevenueQueueUpdateStatus(long queueId, int revenueQueueStatus)
		{
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				// Init the sql command object
				SqlCommand cmd = new SqlCommand("SP_RevenueQueue_UpdateStatus", conn);
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add(new SqlParameter("@queueId", queueId));
				cmd.Parameters.Add(new SqlParameter("@statusId", revenueQueueStatus));

				conn.Open();
				ExecuteNonQuery(cmd);
			}

			return true;
		}

		/// <summary>
		/// Attaches a lead id to a revenue queue row. Like RevenueQueueUpdateStatus, it returns
		/// true whenever no exception is raised.
		/// </summary>
		public override bool RevenueQueueUpdateLeadId(long queueId, long leadId)
		{
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				// Init the sql command object
				SqlCommand cmd = new SqlCommand("SP_RevenueQueue_UpdateLeadId", conn);
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add(new SqlParameter("@queueId", queueId));
				cmd.Parameters.Add(new SqlParameter("@leadId", leadId));

				conn.Open();
				ExecuteNonQuery(cmd);
			}

			return true;
		}

		#endregion

		#region Overridden HL7 Lead Queue Methods

		/// <summary>
		/// Inserts one HL7 message into the lead queue. Patient and appointment fields are each
		/// sent as a separate parameter.
		/// </summary>
		public override bool Insert(LeadQueueContainer lead)
		{
			bool retVal = false;

			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				// Init the sql command object
				SqlCommand cmd = new SqlCommand("SP_Queue_Insert", conn);
				// Parameters are added before CommandType is set further down. The order does not
				// matter, as long as both are in place before ExecuteScalar runs.
				cmd.Parameters.Add(new SqlParameter("@accountId", lead.AccountId));
				cmd.Parameters.Add(new SqlParameter("@hl7MessageId", lead.HL7MessageId));
				cmd.Parameters.Add(new SqlParameter("@hl7MessageTypeId", lead.HL7MessageTypeId));
				cmd.Parameters.Add(new SqlParameter("@patientHL7Id", lead.PatientHL7Id));
				cmd.Parameters.Add(new SqlParameter("@firstName", lead.FirstName));
				cmd.Parameters.Add(new SqlParameter("@lastName", lead.LastName));
				cmd.Parameters.Add(new SqlParameter("@email", lead.Email));
				cmd.Parameters.Add(new SqlParameter("@phone1", lead.Phone1));
				cmd.Parameters.Add(new SqlParameter("@phone2", lead.Phone2));
				cmd.Parameters.Add(new SqlParameter("@street", lead.Address));
				cmd.Parameters.Add(new SqlParameter("@street2", lead.Address2));
				cmd.Parameters.Add(new SqlParameter("@city", lead.City));
				cmd.Parameters.Add(new SqlParameter("@state", lead.StateName));
				cmd.Parameters.Add(new SqlParameter("@postal", lead.PostalCode));

				// Only birth dates after 1 January 1900 are sent. A default date, or one such as
				// 1899-12-31, leaves @dateOfBirth out so the procedure's default applies.
				if (lead.DateOfBirth > DateTime.MinValue && lead.DateOfBirth > new DateTime(1900,1,1))
				{
					cmd.Parameters.Add(new SqlParameter("@dateOfBirth", lead.DateOfBirth));
				}

				cmd.Parameters.Add(new SqlParameter("@isMale", lead.IsMale));
				cmd.Parameters.Add(new SqlParameter("@defaultLocation", lead.DefaultLocation));
				cmd.Parameters.Add(new SqlParameter("@defaultDoctor", lead.DefaultDoctor));
				cmd.Parameters.Add(new SqlParameter("@patientComments", lead.PatientComments));

				// Each appointment has a second id, status, location and doctor. Both values of
				// each pair are always passed, even when the second one is empty.
				cmd.Parameters.Add(new SqlParameter("@appointmentHL7Id", lead.AppointmentHL7Id));
				cmd.Parameters.Add(new SqlParameter("@appointmentHL7Id2", lead.AppointmentHL7Id2));

				// The same 1900 cutoff as the birth date applies to the appointment start time.
				if (lead.AppointmentStartTime > DateTime.MinValue && lead.AppointmentStartTime > new DateTime(1900, 1, 1))
				{
					cmd.Parameters.Add(new SqlParameter("@appointmentStartTime", lead.AppointmentStartTime));
				}

				cmd.Parameters.Add(new SqlParameter("@appointmentDuration", lead.AppointmentDuration));
				cmd.Parameters.Add(new SqlParameter("@appointmentStatus", lead.AppointmentStatus));
				cmd.Parameters.Add(new SqlParameter("@appointmentStatus2", lead.AppointmentStatus2));
				cmd.Parameters.Add(new SqlParameter("@appointmentLocation", lead.AppointmentLocation));
				cmd.Parameters.Add(new SqlParameter("@appointmentLocation2", lead.AppointmentLocation2));
				cmd.Parameters.Add(new SqlParameter("@appointmentDoctor", lead.AppointmentDoctor));
				cmd.Parameters.Add(new SqlParameter("@appointmentDoctor2", lead.AppointmentDoctor2));
				cmd.Parameters.Add(new SqlParameter("@appointmentType", lead.AppointmentType));
				cmd.Parameters.Add(new SqlParameter("@appointmentProcedure", lead.AppointmentProcedure));
				cmd.Parameters.Add(new SqlParameter("@appointmentComments", lead.AppointmentComments));

				cmd.Parameters.Add(new SqlParameter("@hl7CustomNotes", lead.CustomNotes));
				cmd.Parameters.Add(new SqlParameter("@emrTypeId", lead.EmrTypeId));

				cmd.CommandType = CommandType.StoredProcedure;

				conn.Open();
				// Success is judged only by ExecuteScalar returning a non-null reference. A DBNull
				// value is not null, so it also counts as success.
				retVal = (ExecuteScalar(cmd) != null);
			}

			return retVal;
		}


		public override bool MarkAsProcessed(LeadQueueContainer lead)
		{
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				SqlCommand cmd = new SqlCommand("SP_Queue_MarkAsProcessed", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@messageId", lead.QueueId));

				conn.Open();
				this.ExecuteNonQuery(cmd);
			}

			return true;
		}


		public override bool CheckStatus(LeadQueueContainer lead)
		{
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				SqlCommand cmd = new SqlCommand("SP_Queue_CheckStatus", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@messageId", lead.MessageId));

				conn.Open();
				// True when the procedure finds the message processed; false when it is pending or
				// not found.
				IDataReader reader = ExecuteReader(cmd);
				return reader.Read() && GetBoolean(reader, "IsProcessed");
			}
		}


		/// <summary>
		/// Both the account and the message id go to the procedure, so a message id is only reset
		/// within the given account.
		/// </summary>
		public override void ResetHL7Message(int accountId, long messageId)
		{
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				SqlCommand cmd = new SqlCommand("SP_Queue_ResetMessage", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
				cmd.Parameters.Add(new SqlParameter("@messageId", messageId));

				conn.Open();
				ExecuteNonQuery(cmd);
			}
		}


		/// <summary>
		/// Inserts a revenue item through a different procedure from RevenueQueueInsert. Its output
		/// id is declared as Int and widened to long when it is read.
		/// </summary>
		public override long InsertRevenueQueueItem(RevenueQueueContainer container)
		{
			long queueId = 0;
			using (var conn = new SqlConnection(this.ConnectionString))
			{
				var cmd = new SqlCommand("SP_Queue_RevenueInsert", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				// The output @queueId is declared as SqlDbType.Int here, while RevenueQueueInsert
				// declares it as BigInt.
				var param = new SqlParameter("@queueId", SqlDbType.Int);
				param.Direction = ParameterDirection.Output;
				cmd.Parameters.Add(param);

				cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
				cmd.Parameters.Add(new SqlParameter("@revenueHL7Id", container.PaymentId));
				cmd.Parameters.Add(new SqlParameter("@leadHL7Id", container.LeadHL7Id));
				cmd.Parameters.Add(new SqlParameter("@apptHL7Id", container.ApptHl7Id));
				cmd.Parameters.Add(new SqlParameter("@apptDesc", container.ProcedureName));
				cmd.Parameters.Add(new SqlParameter("@amount", container.TotalAmount));
				// The timestamp is always sent, even when it is still DateTime.MinValue.
				// RevenueQueueInsert leaves it out in that case.
				cmd.Parameters.Add(new SqlParameter("@timeStamp", container.PaymentTimestamp));
				cmd.Parameters.Add(new SqlParameter("@totalCount", container.TotalCount));
				cmd.Parameters.Add(new SqlParameter("@status", container.Status));

				conn.Open();
				ExecuteNonQuery(cmd);

				try
				{
					// Convert.ToInt64 throws on DBNull, and the empty catch turns that, or any
					// other conversion failure, into the default 0. A caller should read 0 as "no
					// id returned".
					queueId = Convert.ToInt64(cmd.Parameters["@queueId"].Value);
				}
				catch
				{
				}
			}

			return queueId;
		}


		/// <summary>
		/// Looks up one revenue item by account and HL7 revenue id. When nothing matches, a new,
		/// empty RevenueQueueContainer is returned rather than null.
		/// </summary>
		public override RevenueQueueContainer RetrieveRevenueQueueItemByHL7Id(int accountId, string hl7RevenueId)
		{
			var retVal = new RevenueQueueContainer();

			using (var conn = new SqlConnection(this.ConnectionString))
			{
				var cmd = new SqlCommand("SP_Queue_Revenue_ByHL7Id", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
				cmd.Parameters.Add(new SqlParameter("@revenueHL7Id", hl7RevenueId));

				conn.Open();
				SqlDataReader dr = (SqlDataReader) ExecuteReader(cmd);

				if (dr.HasRows)
				{
					// Positions the reader on the first row, since HasRows alone does not advance
					// it. Only that row is mapped, even if more were returned.
					dr.Read();

					retVal = GetRevenueQueueContainerFromDataReader(dr);
				}
			}

			return retVal;
		}


		/// <summary>
		/// Returns all revenue queue items for the account, or an empty list when the procedure
		/// yields no rows.
		/// </summary>
		public override List<RevenueQueueContainer> RetrieveRevenueQueueItemsByAccountId(int accountId)
		{
			var retVal = new List<RevenueQueueContainer>();

			using (var conn = new SqlConnection(this.ConnectionString))
			{
				var cmd = new SqlCommand("SP_Queue_Revenue_RetrieveByAccountId", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

				conn.Open();
				var dr = (SqlDataReader) ExecuteReader(cmd);

				if (dr.HasRows)
				{
					retVal = GetRevenueQueueContainerCollectionFromDataReader(dr);
				}
			}

			return retVal;
		}


		/// <summary>
		/// Runs the delete procedure for the account. The value it returns is the accountId
		/// argument itself, not a count of deleted rows.
		/// </summary>
		public override int DeleteRevenueQueueItemsByAccountId(int accountId)
		{
			var retVal = 0;

			using (var conn = new SqlConnection(this.ConnectionString))
			{
				var cmd = new SqlCommand("SP_Queue_RevenueDeleteByAccountId", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

				conn.Open();
				ExecuteNonQuery(cmd);

				retVal = accountId;
			}

			return retVal;
		}


		public override List<UniqueItemContainer> RetrieveUniqueByType(int accountId, int uniqueItemTypeId)
		{
			// This initial name is overwritten in every branch of the switch below, including the
			// default.
			var queryRetrieveUniqueResults = "SP_Queue_RetrieveUniqueProcedures";
			// Get the stored procedure matching the type
			switch (uniqueItemTypeId)
			{
				// Maps the type id to a procedure: 0 gives locations, 1 procedures, 2 appointment
				// types and 3 doctors. Any other value, for example 7 or -1, falls to the default
				// and also gives locations.
				case 0:
				{
					queryRetrieveUniqueResults = "SP_Queue_RetrieveUniqueLocations";
					break;
				}
				case 1:
				{
					queryRetrieveUniqueResults = "SP_Queue_RetrieveUniqueProcedures";
					break;
				}
				case 2:
				{
					queryRetrieveUniqueResults = "SP_Queue_RetrieveUniqueAppointmentTypes";
					break;
				}
				case 3:
				{
					queryRetrieveUniqueResults = "SP_Queue_RetrieveUniqueDoctors";
					break;
				}
				default:
				{
					queryRetrieveUniqueResults = "SP_Queue_RetrieveUniqueLocations";
					break;
				}
			}

			var retVal = new List<UniqueItemContainer>();

			using (var conn = new SqlConnection(this.ConnectionString))
			{
				var cmd = new SqlCommand(queryRetrieveUniqueResults, conn);
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

				conn.Open();
				var dr = (SqlDataReader)ExecuteReader(cmd);

				if (dr.HasRows)
				{
					// Each procedure is mapped by the same mapper, so all four must return columns
					// that GetUniqueItemContainerCollectionFromDataReader can read.
					retVal = GetUniqueItemContainerCollectionFromDataReader(dr);
				}
			}

			return retVal;
		}

		#endregion


		#region Overridden WebApi Methods


		/// <summary>
		/// Inserts a lead submitted through the WebApi and returns its new queue id. The result is
		/// 0 when no id comes back.
		/// </summary>
		public override long WebApiInsert(WebApiLeadContainer lead)
		{
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var cmd = new SqlCommand("SP_WebApiLead_Insert", conn);
				cmd.Parameters.Add(new SqlParameter("@accountId", lead.AccountId));
				cmd.Parameters.Add(new SqlParameter("@transactionKey", lead.TransactionKey));
				cmd.Parameters.Add(new SqlParameter("@fullName", lead.FullName));
				cmd.Parameters.Add(new SqlParameter("@email", lead.Email));
				cmd.Parameters.Add(new SqlParameter("@phone1", lead.Phone1));
				cmd.Parameters.Add(new SqlParameter("@phone2", lead.Phone2));
				cmd.Parameters.Add(new SqlParameter("@street", lead.Address));
				cmd.Parameters.Add(new SqlParameter("@city", lead.City));
				cmd.Parameters.Add(new SqlParameter("@state", lead.StateName));
				cmd.Parameters.Add(new SqlParameter("@postal", lead.PostalCode));

				// Unlike Insert, there is no 1900 cutoff here. Any birth date later than
				// DateTime.MinValue is sent.
				if (lead.DateOfBirth > DateTime.MinValue)
				{
					cmd.Parameters.Add(new SqlParameter("@dateOfBirth", lead.DateOfBirth));
				}

				cmd.Parameters.Add(new SqlParameter("@isMale", lead.IsMale));
				cmd.Parameters.Add(new SqlParameter("@defaultLocation", lead.DefaultLocation));
				cmd.Parameters.Add(new SqlParameter("@defaultDoctor", lead.DefaultDoctor));
				cmd.Parameters.Add(new SqlParameter("@patientComments", lead.PatientComments));
				cmd.Parameters.Add(new SqlParameter("@hasCaptcha", lead.HasCaptcha));

				// Procedure data and referring URL are left out when null or empty, so the
				// procedure's defaults apply to them.
				if (!string.IsNullOrEmpty(lead.ProcedureData))
				{
					cmd.Parameters.Add(new SqlParameter("@procedureData", lead.ProcedureData));
				}

				if (!string.IsNullOrEmpty(lead.ReferringUrl))
				{
					cmd.Parameters.Add(new SqlParameter("@referringUrl", lead.ReferringUrl));
				}

				// The appointment start time gates all four appointment parameters. If only a
				// doctor id is set and the start time is still MinValue, none of the four are
				// sent.
				if (lead.AppointmentStartTime > DateTime.MinValue)
				{
					cmd.Parameters.Add(new SqlParameter("@appointmentDoctorId", lead.AppointmentDoctorId));
					cmd.Parameters.Add(new SqlParameter("@appointmentLocationId", lead.AppointmentLocationId));
					cmd.Parameters.Add(new SqlParameter("@appointmentProcedureId", lead.AppointmentProcedureId));
					cmd.Parameters.Add(new SqlParameter("@appointmentStartTime", lead.AppointmentStartTime));
				}

				cmd.CommandType = CommandType.StoredProcedure;

				conn.Open();

				// The new queue id; 0 when no id comes back.
				var queueId = ExecuteScalar(cmd);

				// Both a null reference and DBNull map to 0. Any other scalar is converted, so a
				// numeric id such as 42 comes back as 42L.
				return queueId == null || queueId == DBNull.Value ? 0 : Convert.ToInt64(queueId);
			}
		}


		/// <summary>
		/// Records the processing outcome and the spam flag for a queue row. It returns true
		/// whenever no exception is raised.
		/// </summary>
		public override bool WebApiMarkAsProcess(long queueId, bool isSPAM, string processingMessage)
		{
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				SqlCommand cmd = new SqlCommand("SP_WebApiLead_MarkAsProcessed", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@queueId", queueId));
				cmd.Parameters.Add(new SqlParameter("@isSPAM", isSPAM));
				cmd.Parameters.Add(new SqlParameter("@processingMessage", processingMessage));

				conn.Open();
				this.ExecuteNonQuery(cmd);
			}

			return true;
		}


		/// <summary>
		/// Clears the spam flag for a queue row, scoped to the given account. It returns true
		/// whenever the call does not throw.
		/// </summary>
		public override bool WebApiMarkAsNotSPAM(long queueId, int accountId)
		{
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				SqlCommand cmd = new SqlCommand("SP_WebApiLead_MarkAsNotSPAM", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@queueId", queueId));
				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

				conn.Open();
				this.ExecuteNonQuery(cmd);
			}

			return true;
		}


		/// <summary>
		/// Asks the procedure to queue the lead again for processing, scoped to the account. It
		/// always returns true unless an exception is raised.
		/// </summary>
		public override bool WebApiReprocessLead(long queueId, int accountId)
		{
			using (SqlConnection conn = new SqlConnection(this.ConnectionString))
			{
				SqlCommand cmd = new SqlCommand("SP_WebApiLead_ReprocessLead", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				cmd.Parameters.Add(new SqlParameter("@queueId", queueId));
				cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

				conn.Open();
				this.ExecuteNonQuery(cmd);
			}

			return true;
		}


		/// <summary>
		/// Retrieve the WebApi Leads that haven't been processed
		/// </summary>
		/// <returns>List of unprocessed WebApi leads</returns>
		public override List<WebApiLeadContainer> WebApiRetrievePending()
		{
			// Returns every pending WebApi lead across all accounts, or an empty list when there
			// are no rows.
			var retVal = new List<WebApiLeadContainer>();

			using (var conn = new SqlConnection(this.ConnectionString))
			{
				// Init the sql command object
				SqlCommand cmd = new SqlCommand("SP_PELVELIN_WebApiLead_RetrievePending", conn);
				cmd.CommandType = CommandType.StoredProcedure;

				conn.Open();
				var dr = (SqlDataReader) ExecuteReader(cmd);

				if (dr.HasRows)
				{
					retVal = GetWebApiLeadContainerCollectionFromDataReader(dr);
				}
			}

			return retVal;
		}


		/// <summary>
		/// Loads one WebApi lead by its queue id. The first row the procedure returns is the one
		/// that gets mapped.
		/// </summary>
		public override WebApiLeadContainer RetrieveById(long id)
		{
			using (var conn = new SqlConnection(this.ConnectionString))
			{
				// Init the sql command object
				SqlCommand cmd = new SqlCommand("SP_PELVELIN_WebApiLead_RetrieveById", conn);
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add(new SqlParameter("@queueId", id));

				conn.Open();
				IDataReader dr = ExecuteReader(cmd);

				// there should only be a single record returned
				dr.Read();
				// The mapper reads whatever row the single Read above positioned the reader on.
				// Its result is returned directly, before the connection is disposed.
				return GetWebApiLeadContainerFromDataReader(dr);
			}
		}




		#endregion

	}
}
