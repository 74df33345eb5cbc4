/*
 * Maps campaign job and campaign action job operations onto SQL Server stored procedures, with one
 * procedure call per method. Each method opens its own connection from the base-class
 * ConnectionString inside a using block, binds its arguments as named parameters, and runs the
 * command through the base-class ExecuteScalar or ExecuteReader helpers. Methods that don't read
 * rows take their answer from an output parameter named result and either return it as a long or
 * reduce it to a bool by testing for a value above zero. Row-reading methods hand the reader to
 * mapping helpers and fall back to an empty container or list when no rows come back, while the
 * count methods turn any failure after the connection opens into 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
	/// <summary>
	/// SQL Server Implementation of CampaignJobProvider.
	/// </summary>
	public class SqlCampaignJobProvider : CampaignJobProvider
	{
		/// <summary>
		/// Adds or updates a campaign job from the container's fields and returns the long that the
		/// procedure writes to its result output parameter; the container is only read, never
		/// changed.
		/// </summary>
		public override long PersistJob(CampaignJobContainer container)
		{
			// Declared outside the using block so the connection is disposed before the value is
			// returned.
			long returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignJob_AddUpdate", conn);
				comm.Parameters.Add(new SqlParameter("@jobId", container.JobId));
				comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
				comm.Parameters.Add(new SqlParameter("@appointmentId", container.AppointmentId));
				comm.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
				comm.Parameters.Add(new SqlParameter("@changeTypeId", container.ChangeTypeId));
				comm.Parameters.Add(new SqlParameter("@jobTypeId", container.JobTypeId));
				comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
				comm.Parameters.Add(new SqlParameter("@flowChartItemId", container.FlowChartItemId));
				comm.Parameters.Add(new SqlParameter("@timestamp", container.TimeStamp));

				// Output parameter for the procedure's answer. DbType Int64 matches the long cast
				// below, and the starting Value of 0 is only what is passed in.
				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.Value = 0;
				resultParam.DbType = DbType.Int64;
				comm.Parameters.Add(resultParam);

				// Must be StoredProcedure so the text above runs as a procedure name with the
				// bound parameters; setting it after the parameters is fine as long as it comes
				// before execution.
				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				// The scalar return value is discarded; the answer is read from the output
				// parameter instead, which is filled once the command has run.
				ExecuteScalar(comm);

				// The unboxing cast needs a boxed long; if the procedure leaves result NULL, the
				// parameter holds DBNull and this cast throws InvalidCastException.
				returnResult = (long)resultParam.Value;
			}
			return returnResult;
		}

		/// <summary>
		/// Same add-or-update pattern as PersistJob but for an action job: it sends TestDetailsId
		/// where PersistJob sends ChangeTypeId and JobTypeId, and it calls the CampaignActionJob
		/// procedure.
		/// </summary>
		public override long PersistActionJob(CampaignActionJobContainer container)
		{
			long returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignActionJob_AddUpdate", conn);
				comm.Parameters.Add(new SqlParameter("@jobId", container.JobId));
				comm.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
				comm.Parameters.Add(new SqlParameter("@appointmentId", container.AppointmentId));
				comm.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
				comm.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
				comm.Parameters.Add(new SqlParameter("@testDetailsId", container.TestDetailsId));
				comm.Parameters.Add(new SqlParameter("@flowChartItemId", container.FlowChartItemId));
				comm.Parameters.Add(new SqlParameter("@timestamp", container.TimeStamp));

				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.Value = 0;
				resultParam.DbType = DbType.Int64;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				// Read only after the command has run; read any earlier, it would still be the 0
				// set above.
				returnResult = (long)resultParam.Value;
			}
			return returnResult;
		}

		/// <summary>
		/// Sets a campaign job's status, scoped by account, and returns the long that the procedure
		/// puts in result.
		/// </summary>
		public override long UpdateJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus)
		{
			long returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignJob_UpdateStatus", conn);
				comm.Parameters.Add(new SqlParameter("@jobId", campaignJobId));
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				// The status is narrowed to short before binding, so the parameter goes out as a
				// 16-bit value; in an unchecked context an int outside -32768..32767 wraps, for
				// example 70000 becomes 4464.
				comm.Parameters.Add(new SqlParameter("@statusId", (short)newCampaignJobStatus));

				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.DbType = DbType.Int64;
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				returnResult = (long)resultParam.Value;
			}
			return returnResult;
		}

		/// <summary>
		/// Passes a lead, account, campaign and short-narrowed status to the CampaignJob
		/// remove-lead procedure; RemoveCampaignJobsForLead calls a CampaignActionJob procedure
		/// with the same suffix but takes different parameters and returns a bool.
		/// </summary>
		public override long RemoveLeadFromCampaign(int accountId, long leadId, int campaignId, int newCampaignJobStatus)
		{
			long returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignJob_RemoveLeadFromCampaign", conn);
				comm.Parameters.Add(new SqlParameter("@leadId", leadId));
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				comm.Parameters.Add(new SqlParameter("@statusId", (short)newCampaignJobStatus));

				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.DbType = DbType.Int64;
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				returnResult = (long)resultParam.Value;
			}
			return returnResult;
		}

		/// <summary>
		/// Appointment counterpart of RemoveLeadFromCampaign: it binds appointmentId instead of
		/// leadId, calls the CampaignActionJob remove-appointment procedure and returns its long
		/// result.
		/// </summary>
		public override long RemoveAppointmentFromCampaign(int accountId, long appointmentId, int campaignId, int newCampaignJobStatus)
		{
			long returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignActionJob_RemoveAppointmentFromCampaign", conn);
				comm.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				comm.Parameters.Add(new SqlParameter("@statusId", (short)newCampaignJobStatus));

				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.DbType = DbType.Int64;
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				returnResult = (long)resultParam.Value;
			}
			return returnResult;
		}

		/// <summary>
		/// Action-job counterpart of UpdateJobStatus, with the same parameters and the same short
		/// narrowing; only the procedure called differs.
		/// </summary>
		public override long UpdateActionJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus)
		{
			long returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignActionJob_UpdateStatus", conn);
				comm.Parameters.Add(new SqlParameter("@jobId", campaignJobId));
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				comm.Parameters.Add(new SqlParameter("@statusId", (short)newCampaignJobStatus));

				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.DbType = DbType.Int64;
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				returnResult = (long)resultParam.Value;
			}
			return returnResult;
		}

		/// <summary>
		/// Sends a new timestamp for one action job, scoped by account, and returns the long
		/// result; the DateTime is bound as given, with no conversion of its Kind.
		/// </summary>
		public override long RescheduleActionJob(int accountId, long campaignJobId, DateTime timestamp)
		{
			long returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignActionJob_Reschedule", conn);
				comm.Parameters.Add(new SqlParameter("@jobId", campaignJobId));
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				comm.Parameters.Add(new SqlParameter("@timestamp", timestamp));

				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.DbType = DbType.Int64;
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				returnResult = (long)resultParam.Value;
			}
			return returnResult;
		}

		/// <summary>
		/// Passes a campaign and a status to the mark-as-deleted procedure and returns true only
		/// when the result output is above zero, so 0 and negative values both give false.
		/// </summary>
		public override bool CampaignActionJobsDelete(int campaignId, int newStatus)
		{
			// Here the result is an int, not a long as in the methods above.
			int returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_MarkMessagesAsDeleted", conn);
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				// newStatus goes out as a full int named @newStatus, unlike the short @statusId
				// used by the status methods.
				comm.Parameters.Add(new SqlParameter("@newStatus", newStatus));

				// No DbType is set, so the type is inferred from the boxed int 0 assigned to
				// Value, which makes this a 32-bit output; that is why the value is later cast to
				// int rather than long.
				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				returnResult = (int)resultParam.Value;
			}
			// Example: a result of 3 returns true, and 0 returns false.
			return (returnResult > 0);
		}

		/// <summary>
		/// Binds both leadId and appointmentId together with the campaign and the int status, calls
		/// the CampaignActionJob remove-lead procedure, and returns whether its int result is above
		/// zero.
		/// </summary>
		public override bool RemoveCampaignJobsForLead(long leadId, long appointmentId, int campaignId, int newStatus)
		{
			int returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignActionJob_RemoveLeadFromCampaign", conn);
				comm.Parameters.Add(new SqlParameter("@leadId", leadId));
				comm.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				comm.Parameters.Add(new SqlParameter("@newStatus", newStatus));

				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				returnResult = (int)resultParam.Value;
			}
			return (returnResult > 0);
		}

		/// <summary>
		/// Asks the check procedure about one lead, campaign and flow chart item within an account,
		/// and returns true when the int result is above zero.
		/// </summary>
		public override bool CheckLeadForOutgoingMessage(long leadId, int accountId, int campaignId, long flowChartItemId)
		{
			int returnResult = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_CheckLeadForActiveJob", conn);
				comm.Parameters.Add(new SqlParameter("@leadId", leadId));
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				comm.Parameters.Add(new SqlParameter("@flowChartItemId", flowChartItemId));

				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				ExecuteScalar(comm);

				returnResult = (int)resultParam.Value;
			}
			return (returnResult > 0);
		}

		/// <summary>
		/// Looks up one action job by lead, account, campaign and flow chart item; when no row
		/// matches, the freshly constructed container from the first line is returned, so a miss
		/// shows as a default container rather than null.
		/// </summary>
		public override CampaignActionJobContainer RetrieveActionJobByDetails(long leadId, int accountId, int campaignId, long flowChartItemId)
		{
			CampaignActionJobContainer returnResult = new CampaignActionJobContainer();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrieveByDetails", conn);
				comm.Parameters.Add(new SqlParameter("@leadId", leadId));
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				comm.Parameters.Add(new SqlParameter("@flowChartItemId", flowChartItemId));

				// This output parameter is bound, but this method never reads its value
				// afterwards.
				SqlParameter resultParam = new SqlParameter();
				resultParam.Direction = ParameterDirection.Output;
				resultParam.ParameterName = "result";
				resultParam.Value = 0;
				comm.Parameters.Add(resultParam);

				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				SqlDataReader dr = (SqlDataReader)ExecuteReader(comm);

				if (dr.HasRows)
				{
					// Read is called before the mapping helper, so the reader sits on the first
					// row; any later rows are left unread.
					dr.Read();
					returnResult = GetCampaignActionJobContainerFromDataReader(dr);
				}
			}
			return returnResult;
		}

		/// <summary>
		/// Returns jobs of one type for an account, choosing between two procedures according to
		/// the include flags; the list created here is returned when no rows come back.
		/// </summary>
		public override List<CampaignJobContainer> RetrieveJobsByType(int accountId, int campaignJobTypeId, bool includeProcessed, bool includeDeleted)
		{
			List<CampaignJobContainer> returnResult = new List<CampaignJobContainer>();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				string proc = "SP_PELVELIN_CampaignJobs_ByType";
				// On two bools the non-short-circuit | is a plain logical OR. If either flag is
				// true the custom procedure is used; for example, includeProcessed false and
				// includeDeleted true selects it.
				if (includeDeleted | includeProcessed)
				{
					proc = "SP_PELVELIN_CampaignJobs_RetrieveCustom";
				}
				SqlCommand comm = new SqlCommand(proc, conn);
				comm.CommandType = CommandType.StoredProcedure;
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				comm.Parameters.Add(new SqlParameter("@jobTypeId", campaignJobTypeId));
				// The same test is repeated so the two flag parameters are bound only for the
				// custom procedure; the ByType procedure receives just the account and job type.
				if (includeDeleted | includeProcessed)
				{
					comm.Parameters.Add(new SqlParameter("@includeProcessed", includeProcessed));
					comm.Parameters.Add(new SqlParameter("@includeDeleted", includeDeleted));
				}

				conn.Open();
				SqlDataReader dr = (SqlDataReader)ExecuteReader(comm);
				if (dr.HasRows)
				{
					// The reader is passed on before any Read call, so stepping through the rows
					// is left to the helper.
					returnResult = GetCampaignJobContainerCollectionFromDataReader(dr);
				}
			}
			return returnResult;
		}

		/// <summary>
		/// Pending jobs of one type for an account; the empty list created above is returned when
		/// the procedure yields no rows.
		/// </summary>
		public override List<CampaignJobContainer> RetrievePendingJobs(int accountId, int campaignJobTypeId)
		{
			List<CampaignJobContainer> returnResult = new List<CampaignJobContainer>();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				SqlCommand comm = new SqlCommand("SP_PELVELIN_CampaignJobs_RetrievePending", conn);
				comm.CommandType = CommandType.StoredProcedure;
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));
				comm.Parameters.Add(new SqlParameter("@jobTypeId", campaignJobTypeId));

				conn.Open();
				SqlDataReader dr = (SqlDataReader)ExecuteReader(comm);
				if (dr.HasRows)
				{
					returnResult = GetCampaignJobContainerCollectionFromDataReader(dr);
				}
			}
			return returnResult;
		}

		/// <summary>
		/// Reads the action jobs for one lead through the active-communication-jobs procedure and
		/// maps them as action job containers.
		/// </summary>
		public override List<CampaignActionJobContainer> CampaignActionJobsByLeadId(long leadId)
		{
			List<CampaignActionJobContainer> returnResult = new List<CampaignActionJobContainer>();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignJobs_RetrieveActiveCommunicationJobsByLeadId", conn);
				comm.CommandType = CommandType.StoredProcedure;
				comm.Parameters.Add(new SqlParameter("@leadId", leadId));

				conn.Open();
				var dr = (SqlDataReader)ExecuteReader(comm);
				if (dr.HasRows) {
					returnResult = GetCampaignActionJobContainerCollectionFromDataReader(dr);
				}
			}
			return returnResult;
		}

		public override List<CampaignCommunicationJobContainer> CampaignCommunicationJobsByLeadId(long leadId)
		{
			List<CampaignCommunicationJobContainer> returnResult = new List<CampaignCommunicationJobContainer>();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignCommunications_RetrieveById", conn);
				comm.CommandType = CommandType.StoredProcedure;
				comm.Parameters.Add(new SqlParameter("@leadId", leadId));

				conn.Open();
				var dr = (SqlDataReader)ExecuteReader(comm);
				if (dr.HasRows) {
					returnResult = GetCampaignCommunicationJobContainerCollectionFromDataReader(dr);
				}
			}
			return returnResult;
		}

		/// <summary>
		/// Pending action jobs for one account, with the same empty-list fallback as the other list
		/// readers.
		/// </summary>
		public override List<CampaignActionJobContainer> CampaignActionJobsPendingByAccountId(int accountId)
		{
			List<CampaignActionJobContainer> returnResult = new List<CampaignActionJobContainer>();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrievePending", conn);
				comm.CommandType = CommandType.StoredProcedure;
				comm.Parameters.Add(new SqlParameter("@accountId", accountId));

				conn.Open();
				var dr = (SqlDataReader)ExecuteReader(comm);
				if (dr.HasRows) {
					returnResult = GetCampaignActionJobContainerCollectionFromDataReader(dr);
				}
			}
			return returnResult;
		}

		/// <summary>
		/// Reads a single Count column for a campaign and message type; returns 0 when there are no
		/// rows or when anything inside the try fails.
		/// </summary>
		public override int CampaignActionJobCountByCampaignId(int campaignId, int messageTypeId)
		{
			int retVal = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrieveCountByCampaignId", conn);
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				comm.Parameters.Add(new SqlParameter("@messageTypeId", messageTypeId));
				comm.CommandType = CommandType.StoredProcedure;

				// Open sits outside the try, so a connection failure propagates to the caller
				// instead of becoming 0.
				conn.Open();
				try {
					var dr = (SqlDataReader)ExecuteReader(comm);
					if (dr.HasRows) {
						dr.Read();
						// The value is turned into text and parsed back. A NULL Count becomes an
						// empty string, which makes Convert.ToInt32 throw FormatException, and a
						// count above int.MaxValue throws OverflowException; the catch below turns
						// both into 0.
						retVal = Convert.ToInt32(dr["Count"].ToString());
					}
				} catch(Exception) {
					retVal = 0;
				}

				// Returning inside the using block still disposes the connection on the way out.
				return retVal;
			}
		}

		/// <summary>
		/// Same count logic as CampaignActionJobCountByCampaignId, keyed by item id instead of
		/// campaign id.
		/// </summary>
		public override int CampaignActionJobCountByItemId(int itemId, int messageTypeId)
		{
			int retVal = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrieveCountByItemId", conn);
				comm.Parameters.Add(new SqlParameter("@itemId", itemId));
				comm.Parameters.Add(new SqlParameter("@messageTypeId", messageTypeId));
				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				try
				{
					var dr = (SqlDataReader)ExecuteReader(comm);
					if (dr.HasRows)
					{
						dr.Read();
						retVal = Convert.ToInt32(dr["Count"].ToString());
					}
				}
				catch (Exception)
				{
					retVal = 0;
				}

				return retVal;
			}
		}
      
		/// <summary>
		/// Counts sent action jobs for a campaign, optionally bounded by date strings that are
		/// passed through without parsing.
		/// </summary>
		public override int CampaignActionJobTotalSentByCampaignId(int campaignId, string fromDate = "", string toDate = "")
		{
			int retVal = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrieveSentByCampaignId", conn);
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				// An empty string leaves the parameter out of the call altogether; a null argument
				// is not equal to "" and so is still added.
				if (fromDate != "") { comm.Parameters.Add(new SqlParameter("@fromDate", fromDate)); }
				if (toDate != "") { comm.Parameters.Add(new SqlParameter("@toDate", toDate)); }
				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				try {
					var dr = (SqlDataReader)ExecuteReader(comm);
					if (dr.HasRows) {
						dr.Read();
						// Any failure after the connection opens, including a NULL or non-numeric
						// Count, yields 0.
						retVal = Convert.ToInt32(dr["Count"].ToString());
					}
				} catch (Exception) {
					retVal = 0;
				}

				return retVal;
			}
		}

		/// <summary>
		/// Pages through the leads sent for a campaign, passing pageSize and pageIndex straight to
		/// the procedure, with the same optional date filters as the total count.
		/// </summary>
		public override List<CampaignJobLeadContainer> CampaignActionJobLeadsSentByCampaignId(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "")
		{
			var returnResult = new List<CampaignJobLeadContainer>();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrieveSentDetailsByCampaignId", conn);
				comm.CommandType = CommandType.StoredProcedure;
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				comm.Parameters.Add(new SqlParameter("@pageSize", pageSize));
				comm.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
				if (fromDate != "") { comm.Parameters.Add(new SqlParameter("@fromDate", fromDate)); }
				if (toDate != "") { comm.Parameters.Add(new SqlParameter("@toDate", toDate)); }
				conn.Open();
				// Unlike the count methods, this has no try/catch, so a failing read reaches the
				// caller.
				var dr = (SqlDataReader)ExecuteReader(comm);
				if (dr.HasRows)
				{
					returnResult = CampaignActionJobLeadsSentByCampaignIdContainerCollectionFromDataReader(dr);
				}
			}
			return returnResult;
		}

		/// <summary>
		/// Per-item version of the sent count: it binds both the campaign id and the campaign item
		/// id, with the same optional dates and the same 0 on failure.
		/// </summary>
		public override int CampaignActionJobTotalSentByCampaignItemId(int campaignId, int campaignItemId, string fromDate = "", string toDate = "")
		{
			int retVal = 0;
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrieveSentByCampaignItemId", conn);
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));
				comm.Parameters.Add(new SqlParameter("@campaignItemId", campaignItemId));
				if (fromDate != "") { comm.Parameters.Add(new SqlParameter("@fromDate", fromDate)); }
				if (toDate != "") { comm.Parameters.Add(new SqlParameter("@toDate", toDate)); }
				comm.CommandType = CommandType.StoredProcedure;

				conn.Open();
				try {
					var dr = (SqlDataReader)ExecuteReader(comm);
					if (dr.HasRows) {
						dr.Read();
						retVal = Convert.ToInt32(dr["Count"].ToString());
					}
				} catch (Exception) {
					retVal = 0;
				}

				return retVal;
			}
		}

		/// <summary>
		/// All action jobs for a campaign through RetrieveByCampaignId; an empty list is returned
		/// when nothing matches.
		/// </summary>
		public override List<CampaignActionJobContainer> CampaignActionJobsByCampaignId(int campaignId)
		{
			List<CampaignActionJobContainer> returnResult = new List<CampaignActionJobContainer>();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrieveByCampaignId", conn);
				comm.CommandType = CommandType.StoredProcedure;
				comm.Parameters.Add(new SqlParameter("@campaignId", campaignId));

				conn.Open();
				var dr = (SqlDataReader)ExecuteReader(comm);
				if (dr.HasRows)
				{
					returnResult = GetCampaignActionJobContainerCollectionFromDataReader(dr);
				}
			}
			return returnResult;
		}

		public override List<CampaignActionJobContainer> CampaignActionJobsByItemId(int itemId)
		{
			List<CampaignActionJobContainer> returnResult = new List<CampaignActionJobContainer>();
			using (SqlConnection conn = new SqlConnection(ConnectionString))
			{
				var comm = new SqlCommand("SP_PELVELIN_CampaignActionJobs_RetrieveByItemId", conn);
				comm.CommandType = CommandType.StoredProcedure;
				comm.Parameters.Add(new SqlParameter("@itemId", itemId));

				conn.Open();
				var dr = (SqlDataReader)ExecuteReader(comm);
				if (dr.HasRows)
				{
					returnResult = GetCampaignActionJobContainerCollectionFromDataReader(dr);
				}
			}
			return returnResult;
		}
	}
}
