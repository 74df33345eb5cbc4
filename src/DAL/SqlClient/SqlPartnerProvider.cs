/*
 * Reads and writes partner records, partner lead-source links, and lead and communication
 * summaries through SQL Server stored procedures. Each method opens its own connection, builds a
 * stored-procedure command, runs it through the inherited ExecuteReader, and maps results with
 * inherited Get... helpers. Methods that take a start/end range add @start and @end only for
 * bounds that differ from DateTime.MinValue and DateTime.MaxValue, which lets callers leave either
 * side open. When nothing comes back, the methods return a neutral value: an empty container or
 * list, 0, -1 or false. No state other than ConnectionString is shared, so calls are independent.
 */
namespace PELVELIN.DAL.SqlClient
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    /// <summary>
    /// Each public method overrides a member of PartnerProvider and disposes its connection at the
    /// end of its using block.
    /// </summary>
    public class SqlPartnerProvider : PartnerProvider
    {
        /// <summary>
        /// Retrieve the data for a partner
        /// </summary>
        /// <param name="partnerId">ID of the partner.</param>
        /// <returns>Partner information</returns>
        public override PartnerContainer PartnerGetById(int partnerId)
        {
            // The partner starts as an empty container, so an unknown partnerId returns this
            // default object instead of null.
            PartnerContainer partner = new PartnerContainer();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Partner_RetrieveById", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@partnerId", partnerId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                // Only the first row is read, and later rows are ignored.
                if (dr.HasRows)
                {
                    dr.Read();
                    partner = GetPartnerContainerFromDataReader(dr);
                }
            }
            return partner;
        }

        /// <summary>
        /// Get the ID of the default lead source
        /// </summary>
        /// <param name="partnerId">Partner ID</param>
        /// <returns>Lead Source ID, or 0 if none specified</returns>
        public override int PartnerDefaultLeadSource(int partnerId)
        {
            // Stays 0 when the procedure returns no row, which callers read as "no default lead
            // source".
            int result = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Partner_RetrieveDefaultLeadSourceId", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@partnerId", partnerId));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    // The id comes from the intSourceId column of the first row.
                    result = GetInteger(dr, "intSourceId");
                }

            }
            return result;
        }

        /// <summary>
        /// Insert/Update Partner
        /// </summary>
        public override int PartnerAddOrUpdate(PartnerContainer partner)
        {
            // -1 marks "no row returned". Callers can tell it apart from real ids, which are read
            // from intResultId.
            int result = -1;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Partner_AddOrUpdate", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The procedure chooses between insert and update from @partnerId, so the
                // partner's current id decides which one happens.
                cmd.Parameters.Add(new SqlParameter("@partnerId", partner.PartnerId));
                cmd.Parameters.Add(new SqlParameter("@name", partner.PartnerName));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                // The outcome is read from the first row only. An empty result set leaves -1.
                if (dr.HasRows)
                {
                    dr.Read();
                    result = Convert.ToInt32(GetInteger(dr, "intResultId"));
                }

            }
            return result;
        }

        /// <summary>
        /// Add or Remove leadSource from Partner
        /// </summary>
        public override bool PartnerAddOrRemoveLeadSource(int leadSourceId, int partnerId, int accountId, DateTime start, DateTime end, bool isDefault, bool addToPartner)
        {
            bool result = false;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Partners_LeadSourceAddOrUpdate", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                // @remove is sent only for removals, so an add call omits it and the procedure
                // sees its absence.
                if (!addToPartner)
                {
                    cmd.Parameters.Add(new SqlParameter("@remove", true));
                }

                cmd.Parameters.Add(new SqlParameter("@partnerId", partnerId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                // isDefault is sent for both adds and removals.
                cmd.Parameters.Add(new SqlParameter("@isDefault", isDefault));
                
                // MinValue means "no start bound", and the parameter is then left out. Omitting it
                // also keeps a year-one date out of a SQL datetime parameter, whose range begins
                // in 1753.
                if (start > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                }
                // MaxValue likewise means "no end bound". For example, passing MinValue and
                // MaxValue sends neither @start nor @end.
                if (end < DateTime.MaxValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@end", end));
                }

                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    // Success is the bitSuccess flag of the first row. No row means false.
                    result = GetBoolean(dr, "bitSuccess");
                }
            }

            return result;
        }

        /// <summary>
        /// Update Status
        /// </summary>
        public override bool PartnerUpdateStatus(int partnerId, int newStatus)
        {
            // Defaults to false so that an empty result set counts as failure.
            bool result = false;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Partner_UpdateStatus", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@partnerId", partnerId));
                cmd.Parameters.Add(new SqlParameter("@status", newStatus));
                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    // Any intResultId above 0 counts as success. For example, 1 gives true, while
                    // 0 or -1 gives false.
                    result = Convert.ToInt32(GetInteger(dr, "intResultId")) > 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Get Partners by status
        /// </summary>
        public override List<PartnerContainer> PartnerGetByStatus(int status)
        {
            // Starts empty so that a status with no partners returns an empty list, never null.
            List<PartnerContainer> result = new List<PartnerContainer>();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Partner_RetrieveByStatus", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@status", status));

                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                // The collection helper is called only when rows exist. Otherwise the empty list
                // from above is returned.
                if (dr.HasRows)
                {
                    result = GetPartnerContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Get Partner Leads
        /// </summary>
        public override List<PartnerLeadDetailsContainer> PartnersLeadsRetrieve(int leadSourceId, DateTime start, DateTime end)
        {
            List<PartnerLeadDetailsContainer> result = new List<PartnerLeadDetailsContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Metric_LeadSourceGetAccountSummaries", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The timeout is raised to 150 seconds from SqlCommand's 30-second default,
                // because this summary procedure is allowed to run longer.
                cmd.CommandTimeout = 150;
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));

                // The same open-bound rule applies: only bounds other than MinValue and MaxValue
                // are sent.
                if (start > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                }
                if (end < DateTime.MaxValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@end", end));
                }

                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    // Every returned row becomes one PartnerLeadDetailsContainer, and the list is
                    // built while the connection is still open.
                    result = GetPartnerLeadDetailsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Get Partner Leads by (Lead) Partner Id
        /// </summary>
        public override List<PartnerLeadDetailsContainer> PartnersLeadsRetrieveById(int partnerId, DateTime start, DateTime end)
        {
            // This works like the lead-source version but filters by partner through a different
            // procedure. An empty result also gives an empty list.
            List<PartnerLeadDetailsContainer> result = new List<PartnerLeadDetailsContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Partner_GetAccountSummaries", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The same 150-second timeout as the lead-source summary.
                cmd.CommandTimeout = 150;
                cmd.Parameters.Add(new SqlParameter("@partnerId", partnerId));

                // A start of MinValue or an end of MaxValue leaves that side of the range open.
                if (start > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                }
                if (end < DateTime.MaxValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@end", end));
                }

                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetPartnerLeadDetailsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Retrieve all Partner-source communications to a specific account within the time range
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <param name="start">Start Date</param>
        /// <param name="end">End Date</param>
        /// <returns>List of Partner-Lead communications</returns>
        public override List<PartnerLeadCommDetailsContainer> PartnersLeadCommDetailsRetrieve(int accountId, DateTime start, DateTime end)
        {
            // The result defaults to an empty list when the account has no communications in the
            // range.
            List<PartnerLeadCommDetailsContainer> result = new List<PartnerLeadCommDetailsContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_PartnerLead_CommSummaryRetrieve", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                // Either date can be left unbounded by passing MinValue or MaxValue.
                if (start > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                }
                if (end < DateTime.MaxValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@end", end));
                }

                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    // Rows map to PartnerLeadCommDetailsContainer, and the same row shape is used
                    // by the two account-summary methods below.
                    result = GetPartnerLeadCommDetailsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Get Partner Leads for an Account by LeadSource 
        /// </summary>
        public override List<PartnerLeadCommDetailsContainer> PartnersLeadRetrieveAccountSummary(int accountId, int leadSourceId, DateTime start, DateTime end)
        {
            // This filters one account's summaries by lead source. It returns an empty list when
            // nothing matches.
            List<PartnerLeadCommDetailsContainer> result = new List<PartnerLeadCommDetailsContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_PartnerLead_LeadSourceGetAccountSummaries", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));

                // The optional date bounds follow the same MinValue/MaxValue rule.
                if (start > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                }
                if (end < DateTime.MaxValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@end", end));
                }

                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetPartnerLeadCommDetailsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

        /// <summary>
        /// Get Partner Leads for an Account by PartnerId
        /// </summary>
        public override List<PartnerLeadCommDetailsContainer> PartnersLeadRetrieveAccountSummaryByPartnerId(int accountId, int partnerId, DateTime start, DateTime end)
        {
            // This filters one account's summaries by partner instead of lead source. Its result
            // type and mapping match the method above.
            List<PartnerLeadCommDetailsContainer> result = new List<PartnerLeadCommDetailsContainer>();

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_PartnerLead_PartnerGetAccountSummaries", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@partnerId", partnerId));

                // Only real bounds are sent, and the sentinel values leave the range open on that
                // side.
                if (start > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                }
                if (end < DateTime.MaxValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@end", end));
                }

                conn.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    result = GetPartnerLeadCommDetailsContainerCollectionFromDataReader(dr);
                }

                return result;
            }
        }

    }
}
