/*
 * Runs campaign data access against SQL Server. This covers campaigns, lead views, view filters
 * and their values, flowchart message items, in-campaign checks and test details, mostly through
 * stored procedures, plus two methods that run command text supplied by the caller. Every method
 * opens its own SqlConnection from the inherited connection string and builds one SqlCommand with
 * named parameters. It then runs the command through the inherited ExecuteScalar or ExecuteReader.
 * Most writes report their outcome through an output parameter named "result", while reads hand
 * the open reader to a mapping helper before the using block disposes the connection. Many methods
 * choose between a pending and a live procedure from a status value or a flag, so the pending and
 * live copies of views, filters, filter values and flowchart items are written and read through
 * different procedures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PELVELIN.BLL.MarketingCampaign;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Has no fields of its own. Each override creates, uses and disposes its own connection and
    /// command, so no call depends on another having run first. The only shared input is the base
    /// class connection string.
    /// </summary>
    public class SqlCampaignProvider : CampaignProvider
    {
        /// <summary>
        /// Adds or updates a campaign with one procedure call and returns the int the procedure
        /// writes to the output parameter. The scalar value returned by the call is discarded. The
        /// output parameter has no DbType, so ADO.NET infers Int32 from its starting Value of 0,
        /// which is what makes the final (int) cast match. If the procedure leaves the output NULL,
        /// Value comes back as DBNull and the cast throws InvalidCastException to the caller.
        /// </summary>
        public override int SaveCampaign(CampaignContainer container)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_Campaign_AddUpdate", sqliConnection);
                // All seven inputs go to the procedure as they are, each with its SQL type
                // inferred from the container property's runtime type. Nothing is validated or
                // defaulted here.
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmdSave.Parameters.Add(new SqlParameter("@typeId", container.TypeId));
                cmdSave.Parameters.Add(new SqlParameter("@userId", container.UserId));
                cmdSave.Parameters.Add(new SqlParameter("@name", container.Name));
                cmdSave.Parameters.Add(new SqlParameter("@description", container.Description));
                cmdSave.Parameters.Add(new SqlParameter("@status", container.StatusId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                // Output parameter values are filled in only once the command has run, so
                // paramResultId must be read after this call and not before.
                this.ExecuteScalar(cmdSave);
                return (int)paramResultId.Value;
            }
        }

        /// <summary>
        /// Changes only the status of one campaign, identified by campaign id and account id, and
        /// returns the procedure's output int. Unlike SaveCampaign, it sets the output DbType to
        /// Int32 explicitly instead of relying on inference from the starting value, and both lead
        /// to the same (int) cast.
        /// </summary>
        public override int UpdateCampaignStatus(CampaignContainer container)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_Campaign_UpdateStatus", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmdSave.Parameters.Add(new SqlParameter("@status", container.StatusId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                paramResultId.DbType = DbType.Int32;
                cmdSave.Parameters.Add(paramResultId);                
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                return (int)paramResultId.Value;
            }
        }

        public override List<CampaignContainer> RetrieveAll(int accountId, int userId, int pageIndex, int pageSize)
        {
            List<CampaignContainer> lstCampaignContainers = new List <CampaignContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_Campaign_RetrieveAll", sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@userId", userId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@startIndex", pageIndex));
                cmdRetrieve.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                sqliConnection.Open();
                // The reader is never closed explicitly. It closes when the using block disposes
                // its connection, so the mapping helper must finish with it inside the block.
                SqlDataReader sdrReader = (SqlDataReader) this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignContainers = GetCampaignContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignContainers;
        }

        /// <summary>
        /// Follows the same read pattern as RetrieveAll but filters by account only, with no user,
        /// paging or status arguments. It returns an empty list when the procedure yields no rows.
        /// </summary>
        public override List<CampaignContainer> CampaignRetrieveActiveByAccountId(int accountId)
        {
            List<CampaignContainer> lstCampaignContainers = new List <CampaignContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_Campaign_RetrieveActiveByAccountId", sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignContainers = GetCampaignContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignContainers;
        }

        /// <summary>
        /// Fetches one campaign by campaign, account and user id. When nothing matches, the caller
        /// gets a newly constructed CampaignContainer rather than null, so a miss has to be
        /// detected from the container's contents.
        /// </summary>
        public override CampaignContainer RetrieveById(int campaignId, int accountId, int userId)
        {
            CampaignContainer campaignContainer = new CampaignContainer();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_Campaign_RetrieveById", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@userId", userId));
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    // Read moves to the first row before the single-row mapper runs. Any further
                    // rows the procedure returns are ignored.
                    sdrReader.Read();
                    campaignContainer = GetCampaignContainerFromDataReader(sdrReader);
                }
                // Returning from inside the using block still disposes the connection, and the
                // reader with it, before the caller receives the container.
                return campaignContainer;
            }
        }

        /// <summary>
        /// Publishes a view for a campaign on behalf of a user and turns the output int into a
        /// bool. 0 gives false and any other value gives true, including negatives, so 1 gives true
        /// and -1 also gives true.
        /// </summary>
        public override bool CampaignPublish(int campaignId, int viewId, int userId)
        {            
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_Campaign_Publish", sqliConnection);
                cmdSave.CommandType = CommandType.StoredProcedure;
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@viewId", viewId));
                cmdSave.Parameters.Add(new SqlParameter("@userId", userId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);    
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }         
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }     
        
        /// <summary>
        /// Counts the appointments generated by a campaign, optionally bounded by two date strings
        /// passed through as text. An empty string leaves that parameter off the command entirely,
        /// so the procedure runs without that bound. Only reading and conversion sit inside the
        /// try, so a connection failure from Open still throws while a read failure turns into 0.
        /// </summary>
        public override int CampaignTotalAppointmentsByCampaignId(int campaignId, string fromDate = "", string toDate = "")
        {            
            int result = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_Campaign_RetrieveTotalAppointmentsGenerated", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                if (fromDate != "")
                    cmdRetrieve.Parameters.Add(new SqlParameter("@fromDate", fromDate));
                if (toDate != "")
                    cmdRetrieve.Parameters.Add(new SqlParameter("@toDate", toDate));
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                // Any exception from executing or reading is swallowed and reported as 0, so the
                // caller cannot tell a failed query from a campaign with no appointments.
                try
                {
                    SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                    if (sdrReader.HasRows)
                    {
                        sdrReader.Read();
                        // The Count column is turned into text and then parsed. A NULL count
                        // becomes an empty string, Convert.ToInt32 throws FormatException, and the
                        // catch yields 0. A value of 17 comes through as "17" and returns 17.
                        result = Convert.ToInt32(sdrReader["Count"].ToString());
                    }
                }
                catch (System.Exception)
                {
                    result = 0;
                }
                return result;
            }
        }

        /// <summary>
        /// Mirrors the appointment total: the same optional date strings, the same error handling
        /// and the same 0 for failure. It returns the campaign's revenue as a double read from the
        /// Amount column.
        /// </summary>
        public override double CampaignTotalRevenueByCampaignId(int campaignId, string fromDate = "", string toDate = "")
        {
            double result = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_Campaign_RetrieveTotalRevenueGenerated", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                if (fromDate != "")
                    cmdRetrieve.Parameters.Add(new SqlParameter("@fromDate", fromDate));
                if (toDate != "")
                    cmdRetrieve.Parameters.Add(new SqlParameter("@toDate", toDate));
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open(); 
                try
                {
                    SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                    if (sdrReader.HasRows)
                    {
                        sdrReader.Read();
                        // Amount is converted to text and parsed back as a double, so an amount of
                        // 250.75 returns 250.75. A NULL amount gives an empty string, which throws
                        // FormatException and ends as 0 in the catch.
                        result = Convert.ToDouble(sdrReader["Amount"].ToString());
                    }
                } 
                catch (System.Exception)
                {
                    result = 0;
                }
                return result;
            }
        }        

        /// <summary>
        /// Reads no result rows. It sends the account id and procedure id and returns the int the
        /// procedure writes to the output parameter, with its type inferred as Int32 from the
        /// starting Value of 0.
        /// </summary>
        public override int MarketingCampaignsRetrieveByProcedureId(int accountId, int procedureId)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_Campaign_ActiveProcedureMarketingByProcedureId", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdRetrieve.Parameters.Add(paramResultId);                 
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdRetrieve);
                return (int)paramResultId.Value;
            }
        }

        /// <summary>
        /// Maps the first row of the search procedure into a CampaignSearchProcedureContainer, or
        /// returns a newly constructed one when there are no rows. The parameters are added in a
        /// different order from the method's arguments, which has no effect because stored
        /// procedure parameters bind by name.
        /// </summary>
        public override CampaignSearchProcedureContainer MarketingCampaignsSearchByProcedureId(int accountId, int procedureId)
        {
            CampaignSearchProcedureContainer campaignContainer = new CampaignSearchProcedureContainer();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_CampaignSearch_ActiveProcedureMarketingByProcedureId", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    sdrReader.Read();
                    campaignContainer = GetCampaignSearchProcedureContainerFromDataReader(sdrReader);
                }
                return campaignContainer;
            }
        }

        #region Override End Criteria
        /// <summary>
        /// Sets the override-end-criteria flag of one campaign; the bool is inferred as a bit
        /// parameter. There is no output parameter and nothing is returned, so only an exception
        /// signals that the update failed.
        /// </summary>
        public override void UpdateOverrideEndCriteria(int campaignId, bool OverrideEndCriteria)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_Campaign_UpdateOverrideEndCriteria", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@OverrideEndCriteria", OverrideEndCriteria));
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                ExecuteScalar(cmdSave);                
            }
        }
        #endregion

        #region Campaign Landing Page
        /// <summary>
        /// Returns the list-item rows for an account's campaigns through a separate procedure and
        /// mapper from the full campaign list. The result is empty when there are no rows.
        /// </summary>
        public override List<CampaignListItemContainer> CampaignListItemRetrieveByAccountId(int accountId)
        {
            List<CampaignListItemContainer> lstCampaignContainers = new List<CampaignListItemContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_CampaignListItem_RetrieveByAccountId", sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignContainers = GetCampaignListItemContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignContainers;
        }
        #endregion

        #region Campaign View
        /// <summary>
        /// Adds or updates a lead view and returns the procedure's output int.
        /// </summary>
        public override int CampaignViewAddUpdate(CampaignViewContainer container)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_LeadView_AddUpdate";
                // A StatusId of 0 sends the view to the pending procedure, and any other status
                // goes to the live one. For example, status 0 writes the pending copy and status 1
                // writes the live copy, while both receive the same eight inputs.
                if(container.StatusId == 0)
                {
                    strSProc = "SP_PELVELIN_LeadViewPending_AddUpdate";
                }                
                SqlCommand cmdSave = new SqlCommand(strSProc, sqliConnection);                
                cmdSave.Parameters.Add(new SqlParameter("@viewId", container.ViewId));
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmdSave.Parameters.Add(new SqlParameter("@name", container.Name));
                // The container's CreatedById is what the procedure receives as @userId.
                cmdSave.Parameters.Add(new SqlParameter("@userId", container.CreatedById));
                // A null or empty Description is replaced by the literal text "description", so
                // the procedure never gets an empty description from this method.
                cmdSave.Parameters.Add(new SqlParameter("@description", String.IsNullOrEmpty(container.Description) ? "description" : container.Description));
                cmdSave.Parameters.Add(new SqlParameter("@status", container.StatusId));
                cmdSave.Parameters.Add(new SqlParameter("@roles", container.Roles));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                return (int)paramResultId.Value;
            }
        }

        /// <summary>
        /// Changes a view's status through the live procedure only. Unlike CampaignViewAddUpdate,
        /// the status value does not route the call to a pending variant.
        /// </summary>
        public override int CampaignViewUpdateStatus(CampaignViewContainer container)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_LeadView_UpdateStatus", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@viewId", container.ViewId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmdSave.Parameters.Add(new SqlParameter("@status", container.StatusId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                return (int)paramResultId.Value;
            }
        }

        /// <summary>
        /// Lists an account's active campaign views. It uses the same collection mapper as
        /// CampaignViewRetrieveAll and returns an empty list when there are no rows.
        /// </summary>
        public override List<CampaignViewContainer> RetrieveActiveCampaignViewsByAccountId(int accountId)
        {
            List<CampaignViewContainer> lstCampaignViewContainers = new List<CampaignViewContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_LeadView_CampaignsRetrieveActiveByAccountId", sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignViewContainers = GetCampaignViewContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignViewContainers;
        }

        public override List<CampaignViewContainer> CampaignViewRetrieveAll(int accountId, bool showDeleted, int userId, int pageIndex, int pageSize)
        {
            List<CampaignViewContainer> lstCampaignViewContainers = new List<CampaignViewContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_LeadView_RetrieveAll", sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@userId", userId));                 
                cmdRetrieve.Parameters.Add(new SqlParameter("@showDeleted", showDeleted));                 
                cmdRetrieve.Parameters.Add(new SqlParameter("@startIndex", pageIndex));
                cmdRetrieve.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignViewContainers = GetCampaignViewContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignViewContainers;
        }

        /// <summary>
        /// Fetches the live copy of one view by view, account and user id, or a newly constructed
        /// container on a miss. Only the first row is mapped.
        /// </summary>
        public override CampaignViewContainer CampaignViewRetrieveById(int viewId, int accountId, int userId)
        {
            CampaignViewContainer campaignViewContainer = new CampaignViewContainer();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_LeadView_RetrieveById", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@viewId", viewId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@userId", userId));
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    sdrReader.Read();
                    campaignViewContainer = GetCampaignViewContainerFromDataReader(sdrReader);
                }
                return campaignViewContainer;
            }
        }

        /// <summary>
        /// Fetches the pending copy of the same view through its own procedure. It shares the
        /// single-row mapper with the live lookup, so both procedures must return the columns that
        /// mapper reads.
        /// </summary>
        public override CampaignViewContainer CampaignViewRetrievePendingById(int viewId, int accountId, int userId)
        {
            CampaignViewContainer campaignViewContainer = new CampaignViewContainer();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_LeadView_RetrievePendingById", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@viewId", viewId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@userId", userId));
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    sdrReader.Read();
                    campaignViewContainer = GetCampaignViewContainerFromDataReader(sdrReader);
                }
                return campaignViewContainer;
            }
        }

        /// <summary>
        /// Fetches a campaign's view, live or pending.
        /// </summary>
        public override CampaignViewContainer CampaignViewRetrieveByCampaignId(int campaignId, int accountId, int userId, bool usePending)
        {
            CampaignViewContainer campaignViewContainer = new CampaignViewContainer();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_LeadView_RetrieveByCampaignId";
                // usePending only switches the procedure name. The same three parameters go to
                // either procedure, so both must accept @campaignId, @accountId and @userId.
                if (usePending)
                {
                    strSProc = "SP_PELVELIN_LeadView_RetrievePendingByCampaignId";
                }
                SqlCommand cmdRetrieve = new SqlCommand(strSProc, sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@userId", userId));
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    sdrReader.Read();
                    campaignViewContainer = GetCampaignViewContainerFromDataReader(sdrReader);
                }
                return campaignViewContainer;
            }
        }

        /// <summary>
        /// Marks a view's elements as deleted through one procedure, passing pendingVersion along
        /// as a bit instead of choosing a procedure here. An output of 0 gives false and any other
        /// value gives true.
        /// </summary>
        public override bool CampaignViewMarkElementsForDeletion(int viewId, bool pendingVersion)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_LeadViewElements_MarkDeletedByViewId", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@viewId", viewId));
                cmdSave.Parameters.Add(new SqlParameter("@pendingVersion", pendingVersion));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }            
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Has the same inputs and bool rule as the marking method above but calls the delete
        /// procedure. Which of the two is called decides whether elements are flagged or removed,
        /// with pendingVersion again left for the procedure to interpret.
        /// </summary>
        public override bool CampaignViewElementsDeletePending(int viewId, bool pendingVersion)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_LeadViewElements_DeleteByViewId", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@viewId", viewId));
                cmdSave.Parameters.Add(new SqlParameter("@pendingVersion", pendingVersion));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        #region Campaign Appointments Generated
        public override List<AppointmentsGenerated> RetrieveCampaignAppointmentsGenerated(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "")
        {
            List<AppointmentsGenerated> lstAppointmentContainers = new List<AppointmentsGenerated>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_Campaign_RetrieveAppointmentsGenerated", sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                cmdRetrieve.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                if (fromDate != "")
                    cmdRetrieve.Parameters.Add(new SqlParameter("@fromDate", fromDate));
                if (toDate != "")
                    cmdRetrieve.Parameters.Add(new SqlParameter("@toDate", toDate));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstAppointmentContainers = CampaignAppointmentsGeneratedCollectionFromDataReader(sdrReader);
                }
            }
            return lstAppointmentContainers;
        }
        #endregion

        #region Campaign View Filter
        /// <summary>
        /// Adds or updates a view filter and returns its id as a long.
        /// </summary>
        public override long CampaignViewAddFilter(int viewId, CampaignViewFilterContainer filter)
        {            
            long iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_LeadViewFilter_AddUpdate";
                // A filter whose status equals CampaignViewFilterStatus.Pending goes to the
                // pending procedure, and any other status goes to the live one.
                if (filter.StatusId == (int)CampaignViewFilterStatus.Pending)
                {
                    strSProc = "SP_PELVELIN_LeadViewFilterPending_AddUpdate";
                }
                SqlCommand cmdSave = new SqlCommand(strSProc, sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@filterId", filter.FilterId));
                cmdSave.Parameters.Add(new SqlParameter("@typeId", filter.TypeId));
                cmdSave.Parameters.Add(new SqlParameter("@viewId", viewId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                // The explicit Int64 type matters. Without it, the starting Value of 0 would make
                // the parameter Int32, the result would come back as a boxed int, and the (long)
                // unboxing cast would throw InvalidCastException.
                paramResultId.DbType = DbType.Int64;
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (long)paramResultId.Value;
            }
            return iResult;
        }

        /// <summary>
        /// Removes a filter from a view. It uses only FilterId from the container and always calls
        /// the live procedure, whatever the filter's status. An output of 0 gives false and
        /// anything else gives true.
        /// </summary>
        public override bool CampaignViewRemoveFilter(int viewId, CampaignViewFilterContainer filter)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_LeadViewFilter_Remove", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@filterId", filter.FilterId));
                cmdSave.Parameters.Add(new SqlParameter("@viewId", viewId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lists a view's filters. usePending chooses the pending procedure, and both variants get
        /// the same account and view parameters. The result is empty when there are no rows.
        /// </summary>
        public override List<CampaignViewFilterContainer> CampaignViewFiltersByViewId(int viewId, int accountId, bool usePending)
        {
            List<CampaignViewFilterContainer> lstCampaignFilterContainers = new List<CampaignViewFilterContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_LeadViewFilter_RetrieveByViewId";
                if (usePending)
                {
                    strSProc = "SP_PELVELIN_LeadViewFilter_RetrievePendingByViewId";
                }
                SqlCommand cmdRetrieve = new SqlCommand(strSProc, sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@viewId", viewId));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignFilterContainers = GetCampaignViewFilterContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignFilterContainers;
        }
        #endregion

        #region Campaign View Filter Values
        /// <summary>
        /// Lists the filter values of a whole view, with usePending choosing the pending procedure.
        /// Both variants share one mapper, so they must return matching columns.
        /// </summary>
        public override List<CampaignViewFilterValueContainer> CampaignViewFilterValuesByViewId(int viewId, int accountId, bool usePending)
        {
            List<CampaignViewFilterValueContainer> lstCampaignFilterValueContainers = new List<CampaignViewFilterValueContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_LeadViewFilterValue_RetrieveByViewId";
                if(usePending)
                {
                    strSProc = "SP_PELVELIN_LeadViewFilterValuePending_RetrieveByViewId";
                }
                SqlCommand cmdRetrieve = new SqlCommand(strSProc, sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@viewId", viewId));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignFilterValueContainers = GetCampaignViewFilterValueContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignFilterValueContainers;
        }

        /// <summary>
        /// Lists the values of one filter, identified by a long filter id. It follows the same
        /// pending/live switch and mapper as the by-view lookup.
        /// </summary>
        public override List<CampaignViewFilterValueContainer> CampaignViewFilterValuesByFilterId(long filterId, int accountId, bool usePending)
        {
            List<CampaignViewFilterValueContainer> lstCampaignFilterValueContainers = new List<CampaignViewFilterValueContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_LeadViewFilterValue_RetrieveByFilterId";
                if (usePending)
                {
                    strSProc = "SP_PELVELIN_LeadViewFilterValuePending_RetrieveByFilterId";
                }
                SqlCommand cmdRetrieve = new SqlCommand(strSProc, sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@filterId", filterId));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignFilterValueContainers = GetCampaignViewFilterValueContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignFilterValueContainers;
        }

        /// <summary>
        /// Adds or updates one filter value and returns its id as a long, using an explicit Int64
        /// output for the same reason as CampaignViewAddFilter.
        /// </summary>
        public override long CampaignViewFilterValueAddUpdate(CampaignViewFilterValueContainer container)
        {
            long iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_LeadViewFilterValue_AddUpdate";
                if(container.StatusId == (int)CampaignViewFilterValueStatus.Pending)
                {
                    strSProc = "SP_PELVELIN_LeadViewFilterValuePending_AddUpdate";
                }
                SqlCommand cmdSave = new SqlCommand(strSProc, sqliConnection);
                // The pending check is repeated here so that @viewId goes only to the pending
                // procedure, while the live procedure receives just the value id, filter id and
                // value. Both checks must stay identical, or the live procedure would get an extra
                // parameter or the pending one would lose the view id.
                if(container.StatusId == (int)CampaignViewFilterValueStatus.Pending)
                {
                    cmdSave.Parameters.Add(new SqlParameter("@viewId", container.ViewId));                    
                }                
                cmdSave.Parameters.Add(new SqlParameter("@valueId", container.ValueId));
                cmdSave.Parameters.Add(new SqlParameter("@filterId", container.FilterId));
                cmdSave.Parameters.Add(new SqlParameter("@value", container.Value));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.DbType = DbType.Int64;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (long)paramResultId.Value;
            }
            return iResult;
        }

        /// <summary>
        /// Removes a filter value by matching its text within a filter. It returns false for an
        /// output of 0 and true otherwise.
        /// </summary>
        public override bool CampaignViewFilterValueRemoveByValue(long filterId, string value)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_LeadViewFilterValue_Remove", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@filterId", filterId));
                cmdSave.Parameters.Add(new SqlParameter("@value", value));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes a filter value by its id within a filter. It has the same output-to-bool rule as
        /// removal by text.
        /// </summary>
        public override bool CampaignViewFilterValueRemoveById(long filterId, long valueId)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_LeadViewFilterValue_RemoveById", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@filterId", filterId));
                cmdSave.Parameters.Add(new SqlParameter("@valueId", valueId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }
        #endregion
        #region get duplicate procedure list
        /// <summary>
        /// Lists possible duplicate procedures for a view. ProcIds is passed on as one string, with
        /// no splitting or checking here, so its format is whatever the procedure expects. type
        /// defaults to 0 and is always sent. The result is empty when there are no rows.
        /// </summary>
        public override List<CampaignPossibleDuplicateProcedureContainer> RetriveCampaignPossibleDuplicateProcedure(int AccountID,int ViewId, string ProcIds, int CampaignTypeId, int type = 0)
        {
            List<CampaignPossibleDuplicateProcedureContainer> lstProcedureDuplicates = new List<CampaignPossibleDuplicateProcedureContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_GetCampaignProcedureDuplicate", sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@AccountID", AccountID));
                cmdRetrieve.Parameters.Add(new SqlParameter("@ViewId", ViewId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@ProcIds", ProcIds));
                cmdRetrieve.Parameters.Add(new SqlParameter("@CampaignTypeId", CampaignTypeId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@Type", type));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstProcedureDuplicates = GetCampaignPossibleDuplicateProcedureContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstProcedureDuplicates;
        }
        #endregion
        #endregion

        #region Campaign Flowchart
        /// <summary>
        /// Adds or updates one flowchart message item and returns its id as a long, through an
        /// output with an explicit Int64 type.
        /// </summary>
        public override long CampaignFlowChartItemAddUdpate(int campaignId, CampaignFlowChartContainer container)
        {
            long iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_CampaignMessage_Pending_AddUpdate";
                // The pending procedure is the default. Only a status other than
                // CampaignFlowChartItemStatus.Pending switches to the live one.
                if (container.StatusId != (int)CampaignFlowChartItemStatus.Pending)
                {
                    strSProc = "SP_PELVELIN_CampaignMessage_AddUpdate";
                }
                SqlCommand cmdSave = new SqlCommand(strSProc, sqliConnection);
                // A non-empty CustomType overwrites container.TypeId before any parameters are
                // added, so the mapped type wins over any TypeId the caller set, and the caller's
                // container is changed too.
                if (!string.IsNullOrEmpty(container.CustomType))
                {
                    // Matching ignores case through ToLower, so "Email" and "EMAIL" both map to
                    // Email. "voice" maps to VoiceMessage, "outbound" to OutboundCall and "if" to
                    // IfStatement. Text that matches no case, such as "sms", leaves TypeId as it
                    // was.
                    switch (container.CustomType.ToLower())
                    {
                        case "email":
                            container.TypeId = (int)CampaignFlowChartItemTypes.Email;
                            break;
                        case "text":
                            container.TypeId = (int)CampaignFlowChartItemTypes.Text;
                            break;
                        case "voice":
                            container.TypeId = (int)CampaignFlowChartItemTypes.VoiceMessage;
                            break;
                        case "outbound":
                            container.TypeId = (int)CampaignFlowChartItemTypes.OutboundCall;
                            break;
                        case "if":
                            container.TypeId = (int)CampaignFlowChartItemTypes.IfStatement;
                            break;
                        case "reminder":
                            container.TypeId = (int)CampaignFlowChartItemTypes.Reminder;
                            break;
                        default:
                            break;

                    }
                }
                cmdSave.Parameters.Add(new SqlParameter("@campaignMessageId", container.ItemId));
                cmdSave.Parameters.Add(new SqlParameter("@CampaignId", container.CampaignId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmdSave.Parameters.Add(new SqlParameter("@FromEmail", container.FromEmail));
                cmdSave.Parameters.Add(new SqlParameter("@FromPhone", container.FromPhone));
                cmdSave.Parameters.Add(new SqlParameter("@Height", container.Height));
                cmdSave.Parameters.Add(new SqlParameter("@Width", container.Width));
                cmdSave.Parameters.Add(new SqlParameter("@IfType", container.IfType));
                cmdSave.Parameters.Add(new SqlParameter("@IfValue", container.IfValue));
                cmdSave.Parameters.Add(new SqlParameter("@IsIfChild", container.IsIfChild));
                cmdSave.Parameters.Add(new SqlParameter("@Left", container.Left));
                cmdSave.Parameters.Add(new SqlParameter("@Top", container.Top));
                cmdSave.Parameters.Add(new SqlParameter("@Message", container.Message));
                cmdSave.Parameters.Add(new SqlParameter("@MessageId", container.MessageId));
                cmdSave.Parameters.Add(new SqlParameter("@SortOrder", container.SortOrder));
                cmdSave.Parameters.Add(new SqlParameter("@StatusId", container.StatusId));
                // SubjectLine is added only when it is non-empty, so items without a subject reach
                // the procedure with no @SubjectLine parameter at all.
                if (!String.IsNullOrEmpty(container.SubjectLine))
                {
                    cmdSave.Parameters.Add(new SqlParameter("@SubjectLine", container.SubjectLine));
                }                
                cmdSave.Parameters.Add(new SqlParameter("@TypeId", container.TypeId));
                cmdSave.Parameters.Add(new SqlParameter("@signatureId", container.SignatureId));                
                cmdSave.Parameters.Add(new SqlParameter("@UseAssignedRep", container.UseAssignedRep));
                // With a WhenDate, the date is sent as @When along with the metric and count.
                // Without one, @When is left off and only the count and metric go. The parameter
                // order differs between the branches, which has no effect because stored procedure
                // parameters bind by name.
                if (container.WhenDate != null)
                {
                    cmdSave.Parameters.Add(new SqlParameter("@When", container.WhenDate ?? DateTime.Today));
                    cmdSave.Parameters.Add(new SqlParameter("@WhenMetric", container.WhenMetric));
                    cmdSave.Parameters.Add(new SqlParameter("@WhenCount", container.When));
                }
                else
                {
                    cmdSave.Parameters.Add(new SqlParameter("@WhenCount", container.When));
                    cmdSave.Parameters.Add(new SqlParameter("@WhenMetric", container.WhenMetric));
                }

                cmdSave.Parameters.Add(new SqlParameter("@IsMandatory", container.IsMandatory));
                
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                paramResultId.DbType = DbType.Int64;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (long)paramResultId.Value;
            }
            return iResult;
        }

        /// <summary>
        /// Lists a campaign's flowchart items. pendingVersion true keeps the pending procedure, and
        /// false switches to the live one.
        /// </summary>
        public override List<CampaignFlowChartContainer> RetrieveCampaignFlowChartItems(int campaignId, int accountId, int userId, bool pendingVersion, bool IncludedDeleted = false)
        {
            List<CampaignFlowChartContainer> lstCampaignFlowChartItems = new List<CampaignFlowChartContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_CampaignMessage_RetrievePendingByCampaignId";
                if (!pendingVersion)
                {
                    strSProc = "SP_PELVELIN_CampaignMessage_RetrieveByCampaignId";
                }
                SqlCommand cmdRetrieve = new SqlCommand(strSProc, sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@userId", userId));
                // @includedDeleted is added only for the live procedure, so IncludedDeleted has no
                // effect when reading the pending copy.
                if (!pendingVersion)
                {
                    cmdRetrieve.Parameters.Add(new SqlParameter("@includedDeleted", IncludedDeleted));
                }
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignFlowChartItems = GetCampaignFlowChartContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignFlowChartItems;
        }

        /// <summary>
        /// Deletes a campaign's flowchart items, passing pendingVersion through as a bit. It
        /// returns false for an output of 0 and true for any other value.
        /// </summary>
        public override bool CampaignFlowChartItemsDelete(int campaignId, bool pendingVersion)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_CampaignMessage_DeleteByCampaignId", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@pendingVersion", pendingVersion));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Has the same inputs and bool rule as the delete above, but calls the procedure that
        /// marks items deleted instead of removing them.
        /// </summary>
        public override bool CampaignFlowChartItemsMarkForDeletion(int campaignId, bool pendingVersion)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_CampaignMessage_MarkDeletedByCampaignId", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@pendingVersion", pendingVersion));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a campaign id with an old and a new item id to the pending update procedure. It
        /// returns true only for a positive output, unlike the other bool methods here that accept
        /// any nonzero value: 3 gives true, while 0 and -1 both give false.
        /// </summary>
        public override bool FlowChartItemUpdatePendingItemsToNewItems(int campaignId, int oldId, int newId)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_CampaignMessage_Pending_UpdateToNewItems", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@oldId", oldId));
                cmdSave.Parameters.Add(new SqlParameter("@newId", newId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                return (int)paramResultId.Value > 0;
            }
        }

        /// <summary>
        /// Fetches one flowchart item by its long id, pending by default and live when
        /// pendingVersion is false. Only the item id is sent, with no campaign or account scoping.
        /// A miss returns a newly constructed container.
        /// </summary>
        public override CampaignFlowChartContainer RetrieveCampaignFlowChartItemsByItemId(long ItemId, bool pendingVersion)
        {                        
            CampaignFlowChartContainer campaignFlowChartContainer = new CampaignFlowChartContainer();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strSProc = "SP_PELVELIN_CampaignMessage_RetrievePendingByFlowchartItemId";
                if (!pendingVersion)
                {
                    strSProc = "SP_PELVELIN_CampaignMessage_RetrieveByFlowchartItemId";
                }
                SqlCommand cmdRetrieve = new SqlCommand(strSProc, sqliConnection);
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                cmdRetrieve.Parameters.Add(new SqlParameter("@ItemId", ItemId));
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    sdrReader.Read();
                    campaignFlowChartContainer = GetCampaignFlowChartContainerFromDataReader(sdrReader);
                }
                return campaignFlowChartContainer;
            }
        }

        /// <summary>
        /// Maps the first row of the account's campaign text status into an A2PMessageContainer. It
        /// returns a newly constructed container when the procedure yields no rows.
        /// </summary>
        public override A2PMessageContainer GetBlastCampaignTextStatus(int accountId)
        {
            A2PMessageContainer container = new A2PMessageContainer();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_GetAccountCampaignTextStatus", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@AccountId", accountId));

                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    sdrReader.Read();
                    container = GetA2PMessageContainerFromDataReader(sdrReader);
                }
                return container;
            }
        }

        #endregion

        #region Campaign Proc

        /// <summary>
        /// Runs the given text as a plain text command and hands the reader, not yet advanced to a
        /// row, to GetIntegerFromDataReader. It returns 0 when the command yields no rows.
        /// </summary>
        public override int GetEstimatedLeadCount(string sql)
        {
            int ret = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand(sql, sqliConnection);
                cmdRetrieve.CommandType = CommandType.Text;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {                    
                    ret = GetIntegerFromDataReader(sdrReader);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reports whether a lead is in a campaign. currentlyInCampaign chooses the "currently in
        /// campaign" procedure instead of the general one, and both get the same campaign, account
        /// and lead parameters. An output of 0 means false and any other value means true. The
        /// output type is inferred as Int32 from the starting Value of 0.
        /// </summary>
        public override bool IsLeadInCampaign(int campaignId, int accountId, long leadId, bool currentlyInCampaign)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strProc = "SP_PELVELIN_CampaignActionJobs_IsLeadInCampaign";
                if (currentlyInCampaign)
                {
                    strProc = "SP_PELVELIN_CampaignActionJobs_IsLeadCurrentlyInCampaign";
                }
                SqlCommand cmdSave = new SqlCommand(strProc, sqliConnection);
                cmdSave.CommandType = CommandType.StoredProcedure;
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdSave.Parameters.Add(new SqlParameter("@leadId", leadId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works like IsLeadInCampaign but also sends the appointment id. The currentlyInCampaign
        /// flag picks between the two appointment procedures, and the same zero-is-false rule
        /// applies.
        /// </summary>
        public override bool IsAppointmentInCampaign(int campaignId, int accountId, long leadId, long appointmentId, bool currentlyInCampaign)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                string strProc = "SP_PELVELIN_CampaignActionJobs_IsAppointmentInCampaign";
                if (currentlyInCampaign)
                {
                    strProc = "SP_PELVELIN_CampaignActionJobs_IsAppointmentCurrentlyInCampaign";
                }
                SqlCommand cmdSave = new SqlCommand(strProc, sqliConnection);
                cmdSave.CommandType = CommandType.StoredProcedure;
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdSave.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmdSave.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));                                
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";                
                paramResultId.Value = 0;                
                cmdSave.Parameters.Add(paramResultId);
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports whether a lead was added to a campaign manually, through a single procedure with
        /// an explicitly Int32 output. 0 gives false and any other value gives true.
        /// </summary>
        public override bool IsLeadManuallyAddedToCampaign(int campaignId, int accountId, long leadId)
        {
            int iResult = 0;            
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_Campaign_IsLeadManuallyAddedToCampaign", sqliConnection);
                cmdSave.CommandType = CommandType.StoredProcedure;
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdSave.Parameters.Add(new SqlParameter("@leadId", leadId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                paramResultId.DbType = DbType.Int32;
                cmdSave.Parameters.Add(paramResultId);
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports whether a lead has received a given message, identified by a long message id,
        /// within a campaign. 0 gives false and any other value gives true.
        /// </summary>
        public override bool HasLeadReceivedMessage(int campaignId, long messageId, int accountId, long leadId)
        {
            int iResult = 0;
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_CampaignActionJobs_HasLeadReceivedMessage", sqliConnection);
                cmdSave.CommandType = CommandType.StoredProcedure;
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdSave.Parameters.Add(new SqlParameter("@messageId", messageId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdSave.Parameters.Add(new SqlParameter("@leadId", leadId));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                iResult = (int)paramResultId.Value;
            }
            if (iResult == 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Campaign SQL        
        /// <summary>
        /// Runs the given text as a plain text command and hands the reader to the lead mapper. The
        /// result is an empty list when the command yields no rows.
        /// </summary>
        public override List<CampaignLeadContainer> RunSql(string sql)
        {
            List<CampaignLeadContainer> lstCampaignLeadContainer = new List<CampaignLeadContainer>();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand(sql, sqliConnection);
                cmdRetrieve.CommandType = CommandType.Text;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    lstCampaignLeadContainer = GetCampaignLeadContainerCollectionFromDataReader(sdrReader);
                }
            }
            return lstCampaignLeadContainer;
        }

        #endregion


        #region Campaign Test Details
        /// <summary>
        /// Adds or updates a campaign's test details: email, cell phone, creating user and the
        /// pending-version flag. It returns the Int64 id from the output parameter.
        /// </summary>
        public override long SaveCampaignTestDetails(CampaignTestDetailsContainer container)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_CampaignTestDetails_AddUpdate", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmdSave.Parameters.Add(new SqlParameter("@campaignId", container.CampaignId));
                cmdSave.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmdSave.Parameters.Add(new SqlParameter("@email", container.EmailAddress));
                cmdSave.Parameters.Add(new SqlParameter("@cellPhone", container.CellPhone));
                cmdSave.Parameters.Add(new SqlParameter("@userId", container.CreatedById));
                cmdSave.Parameters.Add(new SqlParameter("@usePending", container.UsePendingVersion));
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.DbType = DbType.Int64;
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                // The long result is first narrowed with Convert.ToInt32 and widened back on
                // return, so 42 returns 42. A value above int.MaxValue, such as 3000000000, throws
                // OverflowException, which is caught, and the cast below then returns 3000000000.
                // A DBNull result fails in both places, and the second cast throws
                // InvalidCastException to the caller.
                try
                {
                    return Convert.ToInt32(paramResultId.Value);
                }
                catch (Exception)
                {                    
                }
                return (long)paramResultId.Value;
            }
        }

        /// <summary>
        /// Sets a test detail's status and returns the procedure's output widened to long. The
        /// output has no DbType, so it is inferred as Int32 from the starting 0 and read with an
        /// (int) cast.
        /// </summary>
        public override long UpdateCampaignTestDetailsStatus(long testDetailsId, int newStatus)
        {
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdSave = new SqlCommand("SP_PELVELIN_CampaignTestDetails_UpdateStatus", sqliConnection);
                cmdSave.Parameters.Add(new SqlParameter("@Id", testDetailsId));
                cmdSave.Parameters.Add(new SqlParameter("@newStatus", newStatus));                
                SqlParameter paramResultId = new SqlParameter();
                paramResultId.Direction = ParameterDirection.Output;
                paramResultId.ParameterName = "result";
                paramResultId.Value = 0;
                cmdSave.Parameters.Add(paramResultId);
                cmdSave.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                this.ExecuteScalar(cmdSave);
                return (int)paramResultId.Value;
            }
        }

        /// <summary>
        /// Fetches one test-details row, matched by its id and by campaign and account id together.
        /// The first row is mapped, and a miss returns a newly constructed container instead of
        /// null.
        /// </summary>
        public override CampaignTestDetailsContainer RetrieveCampaignTestDetailsById(long testDetailsId, int campaignId, int accountId)
        {
            CampaignTestDetailsContainer campaignTestDetailsContainer = new CampaignTestDetailsContainer();
            using (SqlConnection sqliConnection = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmdRetrieve = new SqlCommand("SP_PELVELIN_CampaignTestDetails_RetrieveById", sqliConnection);
                cmdRetrieve.Parameters.Add(new SqlParameter("@Id", testDetailsId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@campaignId", campaignId));
                cmdRetrieve.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmdRetrieve.CommandType = CommandType.StoredProcedure;
                sqliConnection.Open();
                SqlDataReader sdrReader = (SqlDataReader)this.ExecuteReader(cmdRetrieve);
                if (sdrReader.HasRows)
                {
                    sdrReader.Read();
                    campaignTestDetailsContainer = GetCampaignTestDetailsContainerFromDataReader(sdrReader);
                }
                return campaignTestDetailsContainer;
            }
        }
        #endregion
    }
}
