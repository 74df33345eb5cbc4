/*
 * Reads and writes file records, which the code treats as greetings, through SQL Server stored
 * procedures. Each method opens its own connection inside a using block, adds parameters from its
 * arguments or a container, runs one procedure and reads at most the first row. Inherited helpers
 * supply the connection string, run the commands, read integer columns and map rows to
 * Mp3FileContainer objects. Update methods report success only when the procedure returns a count
 * of exactly one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    public class SqlResourceFilesProvider : ResourceFilesProvider
    {
        #region Insert resource files
        /// <summary>
        /// Sends all seven container values unconditionally and returns the intFileId column of the
        /// first row, or 0 when the procedure returns no rows; for example, a returned row with
        /// intFileId 42 gives 42.
        /// </summary>
        public override int InsertResourceFiles(ResourceFilesContainer container)
        {
            int resultId = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ResourceFile_AddUpdate", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // Unlike Mp3File_AddOrUpdate, this method passes fileId, fileName, typeId and
                // relativePath even when they are zero or empty, and it sends no isActive value.
                cmd.Parameters.Add(new SqlParameter("fileId", container.FileId));
                cmd.Parameters.Add(new SqlParameter("fileName", container.FileName));
                cmd.Parameters.Add(new SqlParameter("typeId", container.TypeId));
                cmd.Parameters.Add(new SqlParameter("relativePath", container.RelativePath));
                cmd.Parameters.Add(new SqlParameter("status", container.Status));
                cmd.Parameters.Add(new SqlParameter("accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("userId", container.CreatedById));

                conn.Open();

                // The cast assumes the inherited ExecuteReader returns a SqlDataReader and throws
                // InvalidCastException if it returns another IDataReader.
                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);

                // HasRows is checked before Read so that an empty result yields 0 rather than a
                // read from a missing row.
                if (rdr.HasRows)
                {
                    rdr.Read();
                    resultId = GetInteger(rdr, "intFileId");
                }
                else
                {
                    resultId = 0;
                }
            }

            return resultId;
        }
        #endregion

        #region Mp3File_AddOrUpdate

        /// <summary>
        /// Calls the same procedure as InsertResourceFiles but adds only the optional values that
        /// are set, so the procedure sees omitted parameters and not zeros or empty strings.
        /// </summary>
        public override int Mp3File_AddOrUpdate(Mp3FileContainer container)
        {
            int resultId = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ResourceFile_AddUpdate", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // For example, FileId 0 adds no fileId parameter, while FileId 7 adds fileId = 7.
                if (container.FileId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("fileId", container.FileId));
                }

                if (!String.IsNullOrEmpty(container.FileName))
                {
                    cmd.Parameters.Add(new SqlParameter("fileName", container.FileName));
                }

                if (container.TypeId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("typeId", container.TypeId));
                }

                if (!String.IsNullOrEmpty(container.RelativePath))
                {
                    cmd.Parameters.Add(new SqlParameter("relativePath", container.RelativePath));
                }

                // These four values are always sent, including isActive, which InsertResourceFiles
                // does not pass.
                cmd.Parameters.Add(new SqlParameter("isActive", container.IsActive));
                cmd.Parameters.Add(new SqlParameter("status", container.Status));
                cmd.Parameters.Add(new SqlParameter("accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("userId", container.CreatedById));

                conn.Open();

                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);

                if (rdr.HasRows)
                {
                    rdr.Read();
                    resultId = GetInteger(rdr, "intFileId");
                }
                else
                {
                    resultId = 0;
                }
            }

            return resultId;
        }
        #endregion

        #region Retrieve greetings

        /// <summary>
        /// Returns the account's active greeting, or null when it has none.
        /// </summary>
        public override Mp3FileContainer GetActiveGreeting(int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ResourceFiles_GetActiveGreeting", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                conn.Open();

                IDataReader reader = ExecuteReader(cmd);
                // Only the first row is mapped; if there are more rows, they are ignored.
                return reader.Read() ? GetMp3FileContainerFromDataReader(reader) : null;
            }
        }

        /// <summary>
        /// Returns a new, empty container when no row matches, unlike GetActiveGreeting, which
        /// returns null; callers must check the container's fields rather than test for null.
        /// </summary>
        public override Mp3FileContainer GreetingRetrieveByFileId(int accountId, Int32 fileId)
        {
            Mp3FileContainer container = new Mp3FileContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ResourceFiles_GetByFileId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@fileId", fileId));
                conn.Open();

                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);

                if (rdr.HasRows)
                {
                    rdr.Read();
                    container = GetMp3FileContainerFromDataReader(rdr);
                }

                return container;
            }
        }

        /// <summary>
        /// The showDeleted argument is not passed to the procedure, so the rows returned depend
        /// only on accountId and the fixed type id.
        /// </summary>
        public override List<Mp3FileContainer> GetAllGreetings(int accountId, bool showDeleted)
        {            
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ResourceFile_RetrieveAllByTypeId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                //Typeid 2 = 'Greeting';
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@typeId", 2));

                conn.Open();

                // The reader goes straight to the collection helper without a HasRows check, so
                // what an empty result gives depends on that helper.
                return GetMp3FileContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        #endregion

        #region Update greetings

        /// <summary>
        /// Returns true only when the procedure's intResult column equals 1; a value of 0 or 2, or
        /// no row at all, gives false.
        /// </summary>
        public override bool UpdateFileActiveStatus(int fileId, int accountId, bool onOff)
        {
            int rowsAffected = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ResourceFile_UpdateActiveGreeting", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("fileId", fileId));
                cmd.Parameters.Add(new SqlParameter("accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("onOff", onOff));

                conn.Open();

                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);

                if (rdr.HasRows)
                {
                    rdr.Read();
                    rowsAffected = GetInteger(rdr, "intResult");
                }
                else
                {
                    rowsAffected = 0;
                }
            }

            return (rowsAffected == 1);
        }

        /// <summary>
        /// Uses the same pattern as UpdateFileActiveStatus, passing an integer status in place of
        /// the on/off flag; success means intResult is exactly 1.
        /// </summary>
        public override bool UpdateFileStatus(int fileId, int accountId, int newStatus)
        {
            int rowsAffected = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ResourceFile_UpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("fileId", fileId));
                cmd.Parameters.Add(new SqlParameter("accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("newStatus", newStatus));

                conn.Open();

                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);

                if (rdr.HasRows)
                {
                    rdr.Read();
                    rowsAffected = GetInteger(rdr, "intResult");
                }
                else
                {
                    rowsAffected = 0;
                }
            }

            return (rowsAffected == 1);
        }
        #endregion
    }
}
