using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Threading;

namespace PELVELIN.Tests
{
    /// <summary>
    /// Test helper: ids of their own for each test's rows, and the rows and values that no BLL call of
    /// the test's area writes or reads, through the stand-in with parameters.
    /// </summary>
    static class Db
    {
        static int next = new Random().Next(1000, 1000000) * 100;

        public static int NewId()
        {
            return Interlocked.Increment(ref next);
        }

        public static int Insert(string sql, params (string Name, object Value)[] values)
        {
            return Convert.ToInt32(Scalar(sql + "; SELECT CAST(LAST_INSERT_ID() AS SIGNED)", values));
        }

        /// <summary>
        /// The first value that sql selects (for records that no BLL call reads back).
        /// </summary>
        public static object Scalar(string sql, params (string Name, object Value)[] values)
        {
            using (var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["PELVELIN"].ConnectionString))
            {
                var command = new SqlCommand(sql, connection);
                foreach (var (name, value) in values)
                {
                    command.Parameters.AddWithValue(name, value);
                }
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// A member row (a rep, doctor or user of the account) with only its name.
        /// </summary>
        public static int Member(int accountId, string first, string last)
        {
            return Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, @f, @l)",
                ("@a", accountId), ("@f", first), ("@l", last));
        }

        public static string Read(string sql, params (string Name, object Value)[] values)
        {
            return Convert.ToString(Scalar(sql, values));
        }
    }
}
