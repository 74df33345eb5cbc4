/*
 * Reads and updates member task records through stored procedures, using one fresh SqlConnection
 * per call with no state shared between methods. Two methods change a task and turn the
 * affected-row count from the inherited ExecuteNonQuery helper into a bool. The rest return lists
 * of tasks for hot, future and past-due views, either for a whole account or for one rep within
 * it. Most of these take a start/end window plus a page index and size that go to the procedure as
 * given. Each list method maps rows with a base class collection helper and yields an empty list
 * when no rows come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PELVELIN.DAL.SqlClient
{
    public class SqlMemberTaskProvider : MemberTaskProvider
    {
        #region public methods / overrides

        /// <summary>
        /// Sets the completion flag of one activity within an account.
        /// </summary>
        public override bool MemberTask_UpdateStatus(int accountId, long activityId, bool isCompleted)
        {
            bool returnValue = false;

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MemberTasks_UpdateStatus", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@activityId", activityId));
                cmd.Parameters.Add(new SqlParameter("@isCompleted", isCompleted));

                dc.Open();

                // Success means exactly one row changed. A count of 0, or of 2 or more, gives
                // false.
                returnValue = (ExecuteNonQuery(cmd) == 1);
            }

            return returnValue;
        }

        /// <summary>
        /// Updates the reassignment of an activity within an account.
        /// </summary>
        public override bool MemberTask_ReassignLeadUpdateStatus(int accountId, long activityId)
        {
            bool returnValue = false;

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MemberTasks_UpdateReassignment", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@activityId", activityId));

                dc.Open();

                // Here any positive count is success, unlike MemberTask_UpdateStatus, which
                // demands exactly one row. For example, 3 affected rows gives true here but false
                // there.
                returnValue = ExecuteNonQuery(cmd) > 0;
            }

            return returnValue;
        }

        /// <summary>
        /// Pages through the account's hot-list tasks between start and end. The DateTime values
        /// are sent unchanged, so their kind and time-of-day bounds are interpreted by the
        /// procedure.
        /// </summary>
        public override List<MemberTaskContainer> HotListRetrieveByAccountId(int accountId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            List<MemberTaskContainer> list = new List<MemberTaskContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MemberTasks_HotListRetrieveByAccountId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@start", start));
                cmd.Parameters.Add(new SqlParameter("@end", end));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));

                dc.Open();

                // The result of the inherited ExecuteReader is cast to SqlDataReader. Rows must be
                // mapped before the using block closes the connection, which is why mapping
                // happens inside it.
                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                // HasRows guards the mapping call, so an empty result leaves the list created
                // above in place and the caller gets an empty list, never null.
                if (reader.HasRows)
                {
                    list = GetMemberTaskContainerCollectionFromDataReader(reader);
                }
            }

            return list;
        }

        /// <summary>
        /// Hot list for one rep, with no date window or paging. It is mapped by
        /// GetMemberToDoContainerCollectionFromDataReader instead of the task collection helper the
        /// other list methods use.
        /// </summary>
        public override List<MemberTaskContainer> HotListRetrieveByMemberId(int accountId, int repId)
        {
            List<MemberTaskContainer> list = new List<MemberTaskContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MemberTasks_HotListRetrieveByMemberId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetMemberToDoContainerCollectionFromDataReader(reader);
                }
            }

            return list;
        }

        /// <summary>
        /// Future-list counterpart of HotListRetrieveByAccountId. It takes the same parameters and
        /// uses the same mapping; only the procedure differs.
        /// </summary>
        public override List<MemberTaskContainer> FutureListRetrieveByAccountId(int accountId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            List<MemberTaskContainer> list = new List<MemberTaskContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MemberTasks_FutureListRetrieveByAccountId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@start", start));
                cmd.Parameters.Add(new SqlParameter("@end", end));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetMemberTaskContainerCollectionFromDataReader(reader);
                }
            }

            return list;
        }

        public override List<MemberTaskContainer> FutureListRetrieveByMemberId(int accountId, int repId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            List<MemberTaskContainer> list = new List<MemberTaskContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MemberTasks_FutureListRetrieveByMemberId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));
                cmd.Parameters.Add(new SqlParameter("@start", start));
                cmd.Parameters.Add(new SqlParameter("@end", end));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetMemberTaskContainerCollectionFromDataReader(reader);
                }
            }

            return list;
        }

        /// <summary>
        /// Past-due list for a whole account, built exactly like the hot and future account lists.
        /// </summary>
        public override List<MemberTaskContainer> PastDueListRetrieveByAccountId(int accountId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            List<MemberTaskContainer> list = new List<MemberTaskContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MemberTasks_PastDueListRetrieveByAccountId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@start", start));
                cmd.Parameters.Add(new SqlParameter("@end", end));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetMemberTaskContainerCollectionFromDataReader(reader);
                }
            }

            return list;
        }

        /// <summary>
        /// Past-due list for one rep of the account, mirroring FutureListRetrieveByMemberId
        /// parameter for parameter.
        /// </summary>
        public override List<MemberTaskContainer> PastDueListRetrieveByMemberId(int accountId, int repId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            List<MemberTaskContainer> list = new List<MemberTaskContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_MemberTasks_PastDueListRetrieveByMemberId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));
                cmd.Parameters.Add(new SqlParameter("@start", start));
                cmd.Parameters.Add(new SqlParameter("@end", end));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetMemberTaskContainerCollectionFromDataReader(reader);
                }
            }

            return list;
        }

        #endregion
    }
}
