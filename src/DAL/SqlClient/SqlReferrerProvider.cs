/*
 * Looks up referrer records by domain name through a stored procedure, opening its own SQL Server
 * connection for each call and mapping the returned rows with an inherited list builder.
 */
namespace PELVELIN.DAL.SqlClient
{
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    public class SqlReferrerProvider : ReferrerProvider
    {

        public override List<ReferrerContainer> RetrieveByDomain(string domainName)
        {
            string storedProcName = "SP_PELVELIN_Referrer_GetByDomain";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand(storedProcName, cn);

                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@domainName", domainName));

                cn.Open();
                SqlDataReader rdr = (SqlDataReader)this.ExecuteReader(command);

                // With no rows, the builder is skipped and a new empty list is returned, so this
                // path never yields null.
                if (rdr.HasRows)
                {
                    return this.GetReferrerContainerCollectionFromDataReader(rdr);
                }
            }

            return (new List<ReferrerContainer>());

        }
    }
}
