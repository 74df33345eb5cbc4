using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Threading;

namespace PELVELIN.Tests
{
    /// <summary>
    /// Test helper: ids of their own for each test's rows, and rows of the areas whose procedures
    /// don't exist yet, written through the stand-in with parameters.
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
            using (var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["PELVELIN"].ConnectionString))
            {
                var command = new SqlCommand(sql + "; SELECT CAST(LAST_INSERT_ID() AS SIGNED)", connection);
                foreach (var (name, value) in values)
                {
                    command.Parameters.AddWithValue(name, value);
                }
                connection.Open();
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
