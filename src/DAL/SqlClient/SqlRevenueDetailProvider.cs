/*
 * Stores and reads revenue records for an account's leads, and the reconciliation ids linked to a
 * revenue's HL7 id, through SQL Server stored procedures. Write methods run ExecuteNonQuery and
 * read an integer output parameter named @result. Read methods run ExecuteReader and pass the
 * reader to inherited mapping helpers. Each method opens its own connection inside a using block
 * and passes accountId to its procedure. Retrieval methods return an empty container or empty
 * list, never null, when no rows come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    public class SqlRevenueDetailProvider : RevenueDetailProvider
    {
        #region Create/Update a Revenue

        /// <summary>
        /// Always sends revenueId, accountId, leadId and amount; every other value is sent only
        /// when it passes its "set" test. The declared return type is Int64, but the value comes
        /// from an Int32 output parameter, so results are limited to the int range.
        /// </summary>
        public override Int64 CreateUpdateRevenue(RevenueDetailContainer container)
        {
            int resultId = 0;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueDetail_AddEdit", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                // The output parameter is looked up by name after execution, so its position among
                // the parameters does not matter; its value exists only once ExecuteNonQuery has
                // completed.
                SqlParameter myOPParameter = new SqlParameter("@result", SqlDbType.Int);
                myOPParameter.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(myOPParameter);

                cmd.Parameters.Add(new SqlParameter("@revenueId", container.RevenueId));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                cmd.Parameters.Add(new SqlParameter("@amount", container.RevenueAmount));

                if (container.ProcedureId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@procedureId", container.ProcedureId));
                }

                if (!string.IsNullOrEmpty(container.ProcedureName))
                {
                    cmd.Parameters.Add(new SqlParameter("@procedureName", container.ProcedureName));
                }

                if (!string.IsNullOrEmpty(container.RevenueHL7Id))
                {
                    cmd.Parameters.Add(new SqlParameter("@hl7Id", container.RevenueHL7Id));
                }

                // isDeleted is sent only when it is true; false omits the parameter, leaving the
                // procedure's default for that column.
                if (container.IsDeleted)
                {
                    cmd.Parameters.Add(new SqlParameter("@isDeleted", container.IsDeleted));
                }

                // The test is >= 0, so an id of 0 is sent and only a negative id such as -1 omits
                // the parameter; the same rule applies to updatedById and deletedById.
                if (container.CreatedById >= 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@createdById", container.CreatedById));
                }

                // DateTime.MinValue is treated as "not set" and omits the parameter; any later
                // date is sent. The same rule applies to the other three dates.
                if (container.CreateDate > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@createDate", container.CreateDate));
                }

                if (container.UpdatedById >= 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@updatedById", container.UpdatedById));
                }

                if (container.UpdatedDate > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@updatedDate", container.UpdatedDate));
                }

                if (container.DeletedById >= 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@deletedById", container.DeletedById));
                }

                if (container.DeleteDate > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@deleteDate", container.DeleteDate));
                }

                // PaymentTimeStamp is sent under the procedure's parameter name @receivedDate.
                if (container.PaymentTimeStamp > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@receivedDate", container.PaymentTimeStamp));
                }

                conn.Open();

                ExecuteNonQuery(cmd);

                // The unboxing cast throws InvalidCastException if the procedure leaves @result as
                // DBNull.
                resultId = (int)cmd.Parameters["@result"].Value;
            }

            return resultId;
        }
        #endregion

        #region Retrieve methods

        /// <summary>
        /// Returns a new, empty container when no row matches; only the first row is mapped.
        /// </summary>
        public override RevenueDetailContainer RetrieveById(int accountId, Int64 revenueId)
        {
            RevenueDetailContainer rc = new RevenueDetailContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueDetail_RetrieveById", conn);
                // Parameters are added before CommandType is set; the order does not matter,
                // because both are applied only when the command executes.
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@revenueId", revenueId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);
                if (rdr.HasRows)
                {
                    rdr.Read();
                    rc = GetRevenueDetailContainerFromDataReader(rdr);
                }

                return rc;
            }
        }

        /// <summary>
        /// Returns every row the procedure gives for the account and timestamp; the list stays
        /// empty when there are no rows, because the collection helper is called only when rows
        /// exist.
        /// </summary>
        public override List<RevenueDetailContainer> RetrieveByFromDate(int accountId, DateTime timeStamp)
        {
            List<RevenueDetailContainer> rc = new List<RevenueDetailContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueDetail_RetrieveByDate", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@timeStamp", timeStamp));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);
                if (rdr.HasRows)
                {
                    rc = GetRevenueDetailContainerCollectionFromDataReader(rdr);
                }
            }

            return rc;
        }

        /// <summary>
        /// Looks up a revenue by its HL7 id within the account and returns an empty container when
        /// none matches; if several rows come back, only the first is mapped.
        /// </summary>
        public override RevenueDetailContainer RetrieveByHL7Id(int accountId, string revenueHL7Id)
        {
            RevenueDetailContainer rc = new RevenueDetailContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueDetail_RetrieveByHL7Id", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@hl7Id", revenueHL7Id));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);
                if (rdr.HasRows)
                {
                    rdr.Read();
                    rc = GetRevenueDetailContainerFromDataReader(rdr);
                }

                return rc;
            }
        }

        /// <summary>
        /// Returns all revenues the procedure gives for the lead, or the initial empty list when
        /// there are none.
        /// </summary>
        public override List<RevenueDetailContainer> RetrieveByLeadId(int accountId, Int64 leadId)
        {
            var revenues = new List<RevenueDetailContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueDetail_RetrieveByLeadId", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));

                conn.Open();

                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);
                if (rdr.HasRows)
                {
                    revenues = GetRevenueDetailContainerCollectionFromDataReader(rdr);
                }
            }

            return revenues;
        }

        #endregion

        #region Lead Amount Update

        public override bool UpdateLeadTotalAmount(int accountId, Int64 leadId)
        {
            bool wasSuccessful = false;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueDetail_UpdateLeadTotalAmount", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter myOPParameter = new SqlParameter("@result", SqlDbType.Int);
                myOPParameter.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(myOPParameter);

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));

                conn.Open();

                ExecuteNonQuery(cmd);

                wasSuccessful = (int)cmd.Parameters["@result"].Value > 0;
            }

            return wasSuccessful;
        }

        #endregion

        #region Payment Reconciliations

        public override bool PaymentReconciliationAdd(int accountId, string revenueHL7Id, string reconciliationId)
        {
            bool wasSuccessful = false;

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueDetail_InsertPaymentReconciliation", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlParameter myOPParameter = new SqlParameter("@result", SqlDbType.Int);
                myOPParameter.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(myOPParameter);

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@revenueHL7Id", revenueHL7Id));
                cmd.Parameters.Add(new SqlParameter("@reconciliationId", reconciliationId));

                conn.Open();

                ExecuteNonQuery(cmd);

                wasSuccessful = (int)cmd.Parameters["@result"].Value > 0;
            }

            return wasSuccessful;
        }

        /// <summary>
        /// Returns the reconciliation ids stored for a revenue's HL7 id, as produced by the
        /// inherited helper; the list is empty when the procedure returns no rows.
        /// </summary>
        public override List<string> PaymentReconciliationRetrieveByPaymentHL7Id(int accountId, string revenueHL7Id)
        {
            var ids = new List<string>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_RevenueDetail_PaymentReconciliationsRetrieveByRevenueHL7Id", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@revenueHL7Id", revenueHL7Id));

                conn.Open();

                SqlDataReader rdr = (SqlDataReader)ExecuteReader(cmd);
                if (rdr.HasRows)
                {
                    ids = GetPaymentReconciliationHL7IdIdsFromDataReader(rdr);
                }
            }

            return ids;
        }

        #endregion
    }
}
