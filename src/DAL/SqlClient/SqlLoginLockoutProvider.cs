/*
 * Wraps a set of stored procedures that track login attempts and lockouts, keyed by IP address and
 * email address and optionally by user and account ids. Each method opens its own SqlConnection
 * inside a using block, so no connection or command state is shared between calls. Writes return
 * nothing or a fixed true. Reads map rows through the base class's Get...FromDataReader helpers
 * and fall back to false, an empty container or an empty list when the procedure returns no rows.
 * No method here calls another, so the caller decides when to record an attempt, lock, purge or
 * unlock.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PELVELIN.DAL.SqlClient
{
    public class SqlLoginLockoutProvider : LoginLockoutProvider
    {
        #region public methods / overrides

        /// <summary>
        /// Answers whether the given login details are locked out. Only the IsLocked flag of the
        /// mapped check result is passed back, and an empty result set counts as not locked.
        /// </summary>
        public override bool CheckLoginInformationForLockout(string ipAddress, string emailAddress, int userId, int accountId)
        {
            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginLockout_Check", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ipAddress", ipAddress));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                // Ids of zero or below are left off the call entirely rather than sent as 0. For
                // example, userId 0 with accountId 7 sends only @ipAddress, @emailAddress and
                // @accountId.
                if (userId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@userId", userId));
                }
                if (accountId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                }

                dc.Open();

                SqlDataReader reader = cmd.ExecuteReader();

                // Returning from inside the using block still disposes the connection before the
                // caller receives the flag.
                if (reader.HasRows)
                {
                    return GetLoginLockoutCheckResultContainerFromDataReader(reader).IsLocked;
                }

                return false;
            }
        }

        /// <summary>
        /// Records a lockout row for the container's IP, email, user and account. All four are sent
        /// unconditionally, unlike the check above, which omits non-positive ids.
        /// </summary>
        public override bool LoginLockoutInsert(LoginLockoutInsertContainer container)
        {
            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginLockout_Insert", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ipAddress", container.IpAddress));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", container.EmailAddress));
                cmd.Parameters.Add(new SqlParameter("@userId", container.UserId));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));

                dc.Open();

                // Runs through the inherited ExecuteNonQuery helper rather than
                // cmd.ExecuteNonQuery. The true returned below only means this call finished
                // without throwing, since no row count is inspected.
                ExecuteNonQuery(cmd);

                return true;
            }
        }

        /// <summary>
        /// Asks the procedure to release lockouts using a period given in minutes.
        /// </summary>
        public override void LoginLockoutAutoUnlock(int minutes)
        {
            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginLockout_AutoUnlock", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                // The procedure always receives a value of zero or less: 30 becomes -30, while -30
                // and 0 pass through unchanged. Callers may therefore give the period as either a
                // positive or a negative number.
                if (minutes > 0)
                {
                    minutes *= -1;
                }

                cmd.Parameters.Add(new SqlParameter("@lockoutPeriodInMinutes", minutes));

                dc.Open();

                cmd.ExecuteNonQuery();
            }
        }

        public override void LoginLockoutUpdateStatus(LoginLockoutStatusUpdateContainer container)
        {
            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginLockout_UpdateStatus", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@ipAddress", container.IpAddress));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", container.EmailAddress));
                cmd.Parameters.Add(new SqlParameter("@userId", container.UserId));
                cmd.Parameters.Add(new SqlParameter("@newStatus", container.NewStatus));
                cmd.Parameters.Add(new SqlParameter("@statusUpdatedByUserId", container.StatusUpdatedByUserId));
                cmd.Parameters.Add(new SqlParameter("@statusUpdatedByAdmin", container.StatusUpdatedByAdmin));

                dc.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads one lockout record. When no row comes back, the freshly constructed container is
        /// returned, so callers get an empty object rather than null.
        /// </summary>
        public override LoginLockoutDetailsContainer RetrieveById(int id)
        {
            LoginLockoutDetailsContainer details = new LoginLockoutDetailsContainer();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginLockout_RetrieveId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@id", id));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    // Only the first row is read, so any further rows the procedure returned would
                    // be ignored.
                    reader.Read();
                    details = GetLoginLockoutDetailsContainerFromDataReader(reader);
                }
            }

            return details;
        }

        /// <summary>
        /// Pages through the lockout records of one account, filtered by status. pageIndex and
        /// pageSize go to the procedure untouched, so whether they start at zero or one is decided
        /// there.
        /// </summary>
        public override List<LoginLockoutDetailsContainer> RetrieveByAccountId(int accountId, int statusId, int pageIndex, int pageSize)
        {
            List<LoginLockoutDetailsContainer> list = new List<LoginLockoutDetailsContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginLockout_RetrieveByAccountId", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@statusId", statusId));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetLoginLockoutDetailsContainerCollectionFromDataReader(reader);
                }
            }

            return list;
        }

        public override List<LoginLockoutDetailsContainer> RetrieveByStatusId(int statusId, int pageIndex, int pageSize)
        {
            List<LoginLockoutDetailsContainer> list = new List<LoginLockoutDetailsContainer>();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginLockout_Retrieve", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@statusId", statusId));
                cmd.Parameters.Add(new SqlParameter("@index", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@size", pageSize));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    list = GetLoginLockoutDetailsContainerCollectionFromDataReader(reader);
                }
            }

            return list;
        }

        /// <summary>
        /// Removes the recorded login attempts for an IP and email pair. Nothing is returned, so
        /// success shows only as the absence of an exception.
        /// </summary>
        public override void LoginAttemptsPurged(string ipAddress, string emailAddress)
        {
            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginAttempt_Purge", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ipAddress", ipAddress));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));

                dc.Open();

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Records one login attempt for the IP and email pair. CheckLoginAttemptsInformation reads
        /// attempt information back for the same pair.
        /// </summary>
        public override void LoginAttemptInsert(string ipAddress, string emailAddress)
        {
            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LoginAttempt_Insert", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ipAddress", ipAddress));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));

                dc.Open();

                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns attempt information for the IP and email pair as a LoginAttemptsContainer. It
        /// maps the first row only and returns an empty container when nothing is found.
        /// </summary>
        public override LoginAttemptsContainer CheckLoginAttemptsInformation(string ipAddress, string emailAddress)
        {
            LoginAttemptsContainer attempts = new LoginAttemptsContainer();

            using (SqlConnection dc = new SqlConnection(ConnectionString))
            {
                // This procedure name does not carry the PELVELIN prefix that the other procedures
                // use.
                SqlCommand cmd = new SqlCommand("SP_LoginAttempts_Check", dc);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@ipAddress", ipAddress));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));

                dc.Open();

                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);

                if (reader.HasRows)
                {
                    reader.Read();
                    attempts = GetLoginAttemptsContainerFromDataReader(reader);
                }
            }

            return attempts;
        }

        #endregion
    }
}
