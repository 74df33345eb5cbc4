/*
 * Records error reports and reads them back, each operation calling its own stored procedure on a
 * short-lived connection. addError sends a report's fields and returns nothing. GetAllError passes
 * date, paging, sort and filter arguments and maps every returned row. GetErrorById returns the
 * matching report or an empty container.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    public class SqlErrorReportProvider : ErrorReportProvider
    {
        /// <summary>
        /// Sends every field of the report, including Id, to SP_PELVELIN_Error_Page_AddEdit. It
        /// calls SqlCommand.ExecuteNonQuery directly and discards the affected-row count.
        /// </summary>
        public override void addError(ErrorReportContainer errContainer)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_Error_Page_AddEdit", myConnection);
                myCommand.Parameters.Add(new SqlParameter("@Id", errContainer.Id));
                myCommand.Parameters.Add(new SqlParameter("@Category", errContainer.categoryId));
                myCommand.Parameters.Add(new SqlParameter("@AccountId", errContainer.AccountId));
                myCommand.Parameters.Add(new SqlParameter("@LeadId", errContainer.LeadId));
                myCommand.Parameters.Add(new SqlParameter("@ErrorMessage", errContainer.ErrorMessage));
                myCommand.Parameters.Add(new SqlParameter("@Severity", errContainer.Severity));
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                myCommand.ExecuteNonQuery();
            }
        }

        public override List<ErrorReportContainer> GetAllError(string FromDate, string ToDate, int pageSize, int pageIndex, string orderby, string ordertype, string filterby)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_Error_Page_Get_All", myConnection);
                if (FromDate != "")
                    myCommand.Parameters.Add(new SqlParameter("@fromdate", FromDate));
                if (ToDate != "")
                    myCommand.Parameters.Add(new SqlParameter("@todate", ToDate));
                myCommand.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                myCommand.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                myCommand.Parameters.Add(new SqlParameter("@orderby", orderby));
                myCommand.Parameters.Add(new SqlParameter("@ordertype", ordertype));
                myCommand.Parameters.Add(new SqlParameter("@filterby", filterby));
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                var ad = this.ExecuteReader(myCommand);
                return this.GetErrorContainerCollectionFromDataReader(ad);
            }
        }

        /// <summary>
        /// Returns the first matching row, or a new empty ErrorReportContainer when the procedure
        /// returns none. The connection is still disposed because the return happens inside the
        /// using block.
        /// </summary>
        public override ErrorReportContainer GetErrorById(int id)
        {
            var retVal = new ErrorReportContainer();
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {

                var myCommand = new SqlCommand("SP_PELVELIN_Error_Page_Get", myConnection);
                myCommand.Parameters.Add(new SqlParameter("@Id", id));
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    myReader.Read();
                    retVal = this.GetErrorContainerFromDataReader(myReader);
                }
                return retVal;
            }
        }
    }
}
