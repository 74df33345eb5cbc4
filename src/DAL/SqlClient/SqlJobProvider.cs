/*
 * Reads and writes job reminders in SQL Server through stored procedures. Each method opens its
 * own connection inside a using block and builds a stored-procedure command. It then runs the
 * command through the ExecuteNonQuery or ExecuteReader helpers it calls. The three paging methods
 * share one pattern: seeAll picks an account-wide procedure over a per-rep one, rows are mapped by
 * GetJobContainerCollectionFromDataReader, and the @totalCount output parameter is read only after
 * the reader is closed.
 */
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Data;
using System.Data.SqlClient;


namespace PELVELIN.DAL.SqlClient
{
    public class SqlJobProvider : JobProvider
    {
        #region Constructors



        #endregion

        #region Methods

        public override int Insert(JobContainer container)
        {
            // Stays 0 only if the block throws before assignment, in which case the exception
            // propagates and this value is never returned.
            int jobId = 0;

            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_JobReminder_Insert", connection);
                command.CommandType = CommandType.StoredProcedure;
                // The procedure must set @JobId; if it leaves it NULL, the cast when reading it
                // back throws InvalidCastException.
                SqlParameter jobIdParam = new SqlParameter("@JobId", SqlDbType.Int);
                jobIdParam.Direction = ParameterDirection.Output;
                command.Parameters.Add(jobIdParam);
                // Id is sent alongside the output @JobId, so how an existing id is treated is
                // decided inside the procedure.
                command.Parameters.Add(new SqlParameter("@id", container.Id));
                command.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                command.Parameters.Add(new SqlParameter("@repId", container.RepId));
                command.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                command.Parameters.Add(new SqlParameter("@activityId", container.ActivityId));
                command.Parameters.Add(new SqlParameter("@message", container.Message));
                command.Parameters.Add(new SqlParameter("@typeId", container.TypeId));
                command.Parameters.Add(new SqlParameter("@notificationTypeId", container.NotificationTypeId));
                command.Parameters.Add(new SqlParameter("@timestamp", container.TimeStamp));
                connection.Open();

                ExecuteNonQuery(command);
                // Output values are readable once ExecuteNonQuery has returned, and only while the
                // command object is still in scope here.
                jobId = (int)command.Parameters["@JobId"].Value;
            }

           return jobId;
        }

        public override int Update(JobContainer container)
        {
            // Updating goes through the same insert procedure, passing the container's Id like any
            // insert.
            return Insert(container);
        }

        public override bool UpdateStatus(int jobId, long activityId, int newStatus)
        {
            string sp = "SP_PELVELIN_JobReminders_UpdateStatusByJob";

            // Activity-based update is chosen only when no job id is given: jobId 0 with
            // activityId 42 uses ByActivity, while jobId 5 with activityId 42 uses ByJob and still
            // sends @activityId.
            if (jobId == 0 && activityId > 0)
            {
                sp = "SP_PELVELIN_JobReminders_UpdateStatusByActivity";
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(sp, connection);
                command.CommandType = CommandType.StoredProcedure;
                // @jobId is sent even when it is 0 and the ByActivity procedure is used.
                command.Parameters.Add(new SqlParameter("@jobId", jobId));
                // Zero or negative activity ids are left out entirely, so the procedure sees its
                // own default for @activityId.
                if (activityId > 0)
                {
                    command.Parameters.Add(new SqlParameter("@activityId", activityId));
                }
                command.Parameters.Add(new SqlParameter("@newStatus", newStatus));
                connection.Open();

                // True when the affected-row count returned is at least one. A status change that
                // matches no rows yields false rather than an exception.
                return ExecuteNonQuery(command) > 0;
            }
        }

        public override List<JobContainer> RetrievePending()
        {
           using (SqlConnection connection = new SqlConnection(ConnectionString))
           {
                SqlCommand command = new SqlCommand("SP_PELVELIN_JobReminders_RetrievePending", connection);
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();

                // The reader is mapped before the using block ends, because disposing the
                // connection at the closing brace would make the reader unusable.
                return GetJobContainerCollectionFromDataReader(ExecuteReader(command));

            }
        }

        public override List<JobContainer> RetrievePastReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            // An out parameter must be assigned on every path, including when the connection or
            // query throws.
            totalCount = 0; 
            string sp = "SP_PELVELIN_JobReminders_RetrievePastRemindersByRepId";
            // seeAll true filters by accountId and ignores repId; false filters by repId and
            // ignores accountId.
            if (seeAll)
            {
                sp = "SP_PELVELIN_JobReminders_RetrievePastRemindersByAccountId";
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(sp, connection);
                command.CommandType = CommandType.StoredProcedure;
                totalCount = 0;

                if (seeAll)
                {
                    command.Parameters.Add(new SqlParameter("@accountId", accountId));
                }
                else
                {
                    command.Parameters.Add(new SqlParameter("@repId", repId));
                }
                // Page arguments pass through unchecked, so their base and limits are whatever the
                // procedure accepts.
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                // The 0 here is only the initial value; as an Output parameter it is overwritten
                // by the procedure.
                var tcParam = new SqlParameter("@totalCount", totalCount);
                tcParam.Direction = ParameterDirection.Output;
                command.Parameters.Add(tcParam);
                connection.Open();

                // The total comes back once the reader is closed.
                IDataReader reader = ExecuteReader(command);
                List<JobContainer> jobs = GetJobContainerCollectionFromDataReader(reader);
                reader.Close();
                // If the procedure leaves @totalCount NULL, the cast throws InvalidCastException
                // and the mapped rows are not returned.
                totalCount = (int)tcParam.Value;
                return jobs;

            }
        }

        public override List<JobContainer> RetrieveFutureReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            string sp = "SP_PELVELIN_JobReminders_RetrieveFutureRemindersByRepId";
            // Same selection as the past-reminders method: seeAll switches the filter from rep to
            // account.
            if (seeAll)
            {
                sp = "SP_PELVELIN_JobReminders_RetrieveFutureRemindersByAccountId";
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(sp, connection);
                command.CommandType = CommandType.StoredProcedure;
                totalCount = 0;

                if (seeAll)
                {
                    command.Parameters.Add(new SqlParameter("@accountId", accountId));
                }
                else
                {
                    command.Parameters.Add(new SqlParameter("@repId", repId));
                }
                
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                // Output direction means the 0 passed in is not sent as a filter; the procedure
                // fills it with the full match count.
                var tcParam = new SqlParameter("@totalCount", totalCount);
                tcParam.Direction = ParameterDirection.Output;
                command.Parameters.Add(tcParam);
                connection.Open();

                // The total comes back once the reader is closed.
                IDataReader reader = ExecuteReader(command);
                List<JobContainer> jobs = GetJobContainerCollectionFromDataReader(reader);
                reader.Close();
                // Read after Close, since SQL Server output parameters arrive only after all
                // result rows are consumed.
                totalCount = (int)tcParam.Value;
                return jobs;

            }
        }

        public override List<JobContainer> RetrieveCompletedReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            string sp = "SP_PELVELIN_JobReminders_RetrieveCompletedRemindersByRepId";
            // Same selection as the other paging methods: seeAll switches the filter from rep to
            // account.
            if (seeAll)
            {
                sp = "SP_PELVELIN_JobReminders_RetrieveCompletedRemindersByAccountId";
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(sp, connection);
                command.CommandType = CommandType.StoredProcedure;
                totalCount = 0;

                if (seeAll)
                {
                    command.Parameters.Add(new SqlParameter("@accountId", accountId));
                }
                else
                {
                    command.Parameters.Add(new SqlParameter("@repId", repId));
                }

                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                // Output direction means the 0 passed in is not sent as a filter; the procedure
                // fills it with the full match count.
                var tcParam = new SqlParameter("@totalCount", totalCount);
                tcParam.Direction = ParameterDirection.Output;
                command.Parameters.Add(tcParam);
                connection.Open();

                // The total comes back once the reader is closed.
                IDataReader reader = ExecuteReader(command);
                List<JobContainer> jobs = GetJobContainerCollectionFromDataReader(reader);
                reader.Close();
                // The total counts every completed reminder matching the filter, not just the rows
                // on this page. With pageSize 10 and 37 matches, for example, the list can hold at
                // most 10 while totalCount is 37.
                totalCount = (int)tcParam.Value;
                return jobs;

            }
        }

        #endregion
    }
}
