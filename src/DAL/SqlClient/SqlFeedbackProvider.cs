/*
 * Saves, updates and queries feedback records and the review and mail-sent reports built on them,
 * one stored procedure per method. Each method opens a fresh connection from the inherited
 * ConnectionString and attaches named parameters. It then reads an integer back, from an output
 * parameter or a named column of the first row, or hands the reader to an inherited mapping
 * helper. Many ids are sent only when above zero and text only when non-empty, so the procedure's
 * declared defaults apply when they are left off. Several lookups return an empty container or
 * list when no rows come back; the others leave that case to the mapping helper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    public class SqlFeedbackProvider : FeedbackProvider
    {
        public override int AddOrUpdateFeedback(FeedbackContainer container)
        {
            int retVal = 0;
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                SqlCommand myCommand = new SqlCommand("SP_PELVELIN_Feedback_AddEdit", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter returnValue = new SqlParameter("@ReturnValue", SqlDbType.Int);
                returnValue.Direction = ParameterDirection.Output;
                myCommand.Parameters.Add(returnValue);
                myCommand.Parameters.Add(new SqlParameter("@intFeedbackID", container.FeedbackId));
                myCommand.Parameters.Add(new SqlParameter("@intAccountID", container.AccountId));
                myCommand.Parameters.Add(new SqlParameter("@boolIsPublish", container.IsPublish));
                if (container.DoctorId > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@doctorId", container.DoctorId));
                }
                
                if (container.LeadSourceId > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@intLeadSourceID", container.LeadSourceId));
                }
                // The rating is gated on ProcedureId, not on Rating. It is sent whenever
                // ProcedureId is zero or more, so ProcedureId 0 sends @intRating but not
                // @intProcedureId.
                if (container.ProcedureId >= 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@intRating", container.Rating));
                }
                if (container.ProcedureId > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@intProcedureId", container.ProcedureId));
                }
                if (container.LeadId > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@intLeadId", container.LeadId));
                }
          
                if (!String.IsNullOrEmpty(container.Comment))
                    myCommand.Parameters.Add(new SqlParameter("@strComment", container.Comment));
                myConnection.Open();
                this.ExecuteNonQuery(myCommand);
                // @ReturnValue is read after execution, once SqlClient has filled it; a NULL
                // output would make the int cast throw.
                retVal = (int)myCommand.Parameters["@ReturnValue"].Value;
            }
            return retVal;
        }


        /// <summary>
        /// Changes a feedback status and returns the intResult column of the first row the
        /// procedure selects, or 0 when it selects none. The result comes from a result set, not
        /// from an output parameter.
        /// </summary>
        public override int UpdateFeedbackStatus(int feedbackId, int newStatus)
        {
            int retVal = 0;
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                SqlCommand myCommand = new SqlCommand("SP_PELVELIN_Feedback_UpdateStatus", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@feedbackId", feedbackId));
                myCommand.Parameters.Add(new SqlParameter("@newStatus", newStatus));
                myConnection.Open();
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    myReader.Read();
                   retVal = this.GetInteger(myReader, "intResult");
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the matching feedback, or a new empty FeedbackContainer when no row comes back.
        /// </summary>
        public override FeedbackContainer GetFeedbackById(int feedbackId)
        {
            var retVal = new FeedbackContainer();
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_Feedback_Get", myConnection);
                myCommand.Parameters.Add(new SqlParameter("@feedbackId", feedbackId));
                myCommand.CommandType = CommandType.StoredProcedure;
                myConnection.Open();
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    myReader.Read();
                    retVal = this.GetFeedbackContainerFromDataReader(myReader);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Reads an account-level feedback summary from the first row only. Any further rows are
        /// ignored, and an empty AccountFeedbackContainer is returned when there are none.
        /// </summary>
        public override AccountFeedbackContainer GetByAccountId(int accountId)
        {
            var retVal = new AccountFeedbackContainer();
            using (var myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_FeedBack_GetByAccountId", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                myConnection.Open();
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    myReader.Read();
                    retVal = this.GetAccountFeedbackContainerFromDataReader(myReader);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Maps rows with the legacy collection helper rather than
        /// GetFeedbackContainerCollectionFromDataReader, and returns an empty list when no rows
        /// come back.
        /// </summary>
        public override List<FeedbackContainer> GetListByAccountId(int accountId)
        {
            var retVal = new List<FeedbackContainer>();
            using (var myConnection = new SqlConnection(ConnectionString))
            {
                // This calls SP_PELVELIN_FeedBack_Get, differing only in case from
                // GetFeedbackById's procedure, but passes @intAccountID instead of @feedbackId.
                var myCommand = new SqlCommand("SP_PELVELIN_FeedBack_Get", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@intAccountID", accountId));
                myConnection.Open();
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    retVal = this.GetLegacyFeedbackContainerCollectionFromDataReader(myReader);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Lists one doctor's feedback within an account. There is no HasRows check, so the
        /// collection helper receives the reader even when it has no rows and decides what to
        /// return.
        /// </summary>
        public override List<FeedbackContainer> GetByDoctorId(int accountId, int doctorId)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_Feedback_ByDoctortId", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@accountId", accountId));
                myCommand.Parameters.Add(new SqlParameter("@doctorId", doctorId));
                myConnection.Open();
                var ad = this.ExecuteReader(myCommand);
                return this.GetFeedbackContainerCollectionFromDataReader(ad);
            }
        }
        
        /// <summary>
        /// reportDate is passed through as a string, so the procedure determines which format it
        /// accepts. The rows are mapped by the inherited helper while the connection is still open.
        /// </summary>
        public override List<FeedbackMailSentReportContainer> RetriveFeedbackMailSentReport(int accountId, string reportDate, int status)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_FeedbackMailSentReport", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@AccountID", accountId));
                myCommand.Parameters.Add(new SqlParameter("@ReportDate", reportDate));
                myCommand.Parameters.Add(new SqlParameter("@Status", status));
                myConnection.Open();
                var ad = this.ExecuteReader(myCommand);
                return this.RetriveFeedbackMailSentReportContainerCollectionFromDataReader(ad);
            }
        }

        public override List<ReviewReportConsolidateContainer> RetriveReviewReportConsolidate(int accountId,string fromDate, string toDate,int providerID)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_ReviewReportConsolidate", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@AccountID", accountId));
                myCommand.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                myCommand.Parameters.Add(new SqlParameter("@ToDate", toDate));
                if (providerID > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@providerID", providerID));
                }
                myConnection.Open();
                var ad = this.ExecuteReader(myCommand);
                return this.RetriveReviewReportConsolidateContainerCollectionFromDataReader(ad);
            }
        }

        public override List<ReviewReportDetailsContainer> RetriveReviewReportDetails(int accountId,string fromDate, string toDate,string ReviewSite, int providerID,int reviewType)
        {
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                var myCommand = new SqlCommand("SP_PELVELIN_ReviewReportDetails", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.Add(new SqlParameter("@AccountID", accountId));
                myCommand.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                myCommand.Parameters.Add(new SqlParameter("@ToDate", toDate));
                myCommand.Parameters.Add(new SqlParameter("@ReviewSite", ReviewSite));
                if (providerID > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@providerID", providerID));
                }
                if (reviewType > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@reviewType", reviewType));
                }
                myConnection.Open();
                var ad = this.ExecuteReader(myCommand);
                return this.RetriveReviewReportDetailContainerCollectionFromDataReader(ad);
            }
        }
   
        /// <summary>
        /// Adds a feedback entry and returns the FeedbackID column from the first row the procedure
        /// selects, or 0 when it returns no rows.
        /// </summary>
        public override int FeedbackAdd(FeedbackContainer container)
        {
            int retVal = 0;
            using (SqlConnection myConnection = new SqlConnection(ConnectionString))
            {
                SqlCommand myCommand = new SqlCommand("SP_PELVELIN_FeedBackAdd", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;            
                myCommand.Parameters.Add(new SqlParameter("@AccountID", container.AccountId));
                // The lead, appointment (sent as @ActivityID) and doctor (sent as @ProviderID) ids
                // are optional and go only when above zero. The rating, comment, contact and flag
                // fields below are always sent.
                if (container.LeadId > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@LeadID", container.LeadId));
                }
                if (container.AppointmentId > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@ActivityID", container.AppointmentId));
                }
                if (container.DoctorId > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@ProviderID", container.DoctorId));
                }
                
                myCommand.Parameters.Add(new SqlParameter("@Rating", container.Rating));
                myCommand.Parameters.Add(new SqlParameter("@Comment", container.Comment));
                myCommand.Parameters.Add(new SqlParameter("@Name", container.Name));
                myCommand.Parameters.Add(new SqlParameter("@Email", container.EmailAddress));
                myCommand.Parameters.Add(new SqlParameter("@Publish", container.IsPublish));
                myCommand.Parameters.Add(new SqlParameter("@NewsLetter", container.NewsLetter));
                myCommand.Parameters.Add(new SqlParameter("@FeedbackProcess", container.FeedbackProcess));
                myCommand.Parameters.Add(new SqlParameter("@RatingType", container.RatingType));
                // FeedbackType is sent only when positive, so zero or a negative value leaves the
                // procedure's default in place.
                if (container.FeedbackType > 0)
                {
                    myCommand.Parameters.Add(new SqlParameter("@FeedbackType", container.FeedbackType));
                }
                myConnection.Open();
                // The new id comes back as a row, so ExecuteReader is used here instead of
                // ExecuteNonQuery.
                var myReader = (SqlDataReader)this.ExecuteReader(myCommand);
                if (myReader.HasRows)
                {
                    myReader.Read();
                    retVal = this.GetInteger(myReader, "FeedbackID");
                }
            }
            return retVal;
        }

    }
}
