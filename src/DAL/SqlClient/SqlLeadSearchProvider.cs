/*
 * Runs lead searches against SQL Server by calling one stored procedure per method, each on a new
 * connection that is opened just before the read and disposed when its using block ends. Each
 * method builds a stored-procedure command, adds the account id and whatever filters it was given,
 * executes it through the inherited ExecuteReader, and hands the reader to one of three inherited
 * mappers that turn rows into search, summary or export containers. The paged methods also attach
 * an Int output parameter @totalCount, close the reader after mapping, and only then read the
 * count back. Zero or negative ids and the DateTime.MinValue and MaxValue sentinels mean "no
 * filter" and leave the matching parameter out of the call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Declares no fields of its own, so the only state its methods share is the inherited
    /// ConnectionString; every call builds and disposes its own connection and command, so calls do
    /// not depend on each other or on their order.
    /// </summary>
    public class SqlLeadSearchProvider : LeadSearchProvider
    {
        public override List<LeadSearchContainer> AutoComplete(int accountId, string query)
        {
            // A connection is created per call and disposed by the using block, which closes it
            // even when the procedure or the mapper throws.
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_Lead_AutoComplete", connection);
                // StoredProcedure makes SqlClient call the procedure by name and bind the
                // parameters below to its arguments by their @ names.
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                // When query is null the parameter's Value is null, and SqlClient does not send
                // such a parameter, so the procedure then falls back on its own default for
                // @search or fails if it has none.
                command.Parameters.Add(new SqlParameter("@search", query));

                // The connection has to be open before ExecuteReader runs, and opening it only
                // here keeps it open just for the read.
                connection.Open();
                // The list is fully built while the connection is still open inside the using
                // block; returning the reader itself would leave the caller with a reader on a
                // disposed connection.
                return GetLeadSearchContainerCollectionFromDataReader(this.ExecuteReader(command));
            }
        }

        public override List<LeadSearchContainer> Query(int accountId, string query)
        {
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_Lead_Query", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@search", query));

                connection.Open();
                return GetLeadSearchContainerCollectionFromDataReader(this.ExecuteReader(command));
            }
        }

        public override List<LeadSearchContainer> Query(int accountId, string name, string phone)
        {
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_Lead_TargetedQuery", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@name", name));
                command.Parameters.Add(new SqlParameter("@phone", phone));

                connection.Open();
                return GetLeadSearchContainerCollectionFromDataReader(this.ExecuteReader(command));
            }
        }

        /// <summary>
        /// Returns one page of summary rows plus, through totalCount, the overall number of matches
        /// that the procedure reports, which callers can use to work out how many pages exist. Sort
        /// key and direction are passed through unchecked.
        /// </summary>
        public override List<LeadSearchSummaryContainer> QueryAll(int accountId, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            // An out parameter must be assigned before any normal return; it starts at 0 and is
            // overwritten from the output parameter once the read completes.
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveActive", connection);
                command.CommandType = CommandType.StoredProcedure;
                // Raises the wait to 60 seconds from SqlCommand's default of 30; the methods that
                // do not set this keep the default.
                command.CommandTimeout = 60;

                totalCount = 0;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                // DateTime.MinValue and MaxValue act as "no bound": with start equal to MinValue
                // (also the value of default(DateTime)) @startDate is not sent at all. MinValue
                // would also lie outside the range of SQL Server's datetime type, which starts in
                // 1753.
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                // totalCount is an int variable, not a literal 0, so this resolves to the
                // SqlParameter(string, object) overload and the parameter is typed Int; a literal
                // 0 would convert to SqlDbType and pick the other constructor.
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                // Output direction lets the procedure return the match count alongside the rows of
                // the current page.
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader dataReader = this.ExecuteReader(command);
                var leadSearchSummaryContainers = GetLeadSearchSummaryContainerCollectionFromDataReader(dataReader);
                // SqlClient fills output parameters only after the result set has been read and
                // the reader closed, so the close must come before the Value is read.
                dataReader.Close();
                // If the procedure leaves @totalCount NULL, Value is DBNull and this cast throws
                // InvalidCastException.
                totalCount = (int)totalCountParameter.Value;

                return leadSearchSummaryContainers;
            }
        }

        public override List<LeadSearchSummaryContainer> Query(int accountId, int repId, int leadSourceId, int procedureId, int typeId, int status, int locationId, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveCustom", connection);
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.CommandTimeout = 60;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The rule is the same for every filter id below: greater than zero adds the
                // parameter, and zero or any negative value leaves it out of the call.
                if (leadSourceId > 0) command.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                if (repId > 0) command.Parameters.Add(new SqlParameter("@repId", repId));
                if (procedureId > 0) command.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                if (typeId > 0) command.Parameters.Add(new SqlParameter("@typeId", typeId));
                if (status > 0) command.Parameters.Add(new SqlParameter("@status", status));
                if (locationId > 0) command.Parameters.Add(new SqlParameter("@locationId", locationId));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                // The mapper consumes the whole result set here, before the reader is closed and
                // the count is read.
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        public override List<LeadSearchSummaryContainer> QueryWithFinalSql(string finalQuery, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveCustom_WithFinalQuery", connection);
                // This variant sets no CommandTimeout, so the 30-second default applies, unlike
                // ExportWithFinalSql.
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.Parameters.Add(new SqlParameter("@finalQuery", finalQuery));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                // Reading follows the same order as the other paged methods: map every row, close
                // the reader, then read the output count.
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        /// <summary>
        /// Takes the same filters, sentinels and paging as the custom summary Query but calls an
        /// export procedure and maps rows through the export mapper, so callers get
        /// LeadSearchExportContainer objects instead of summaries.
        /// </summary>
        public override List<LeadSearchExportContainer> Export(int accountId, int repId, int leadSourceId, int procedureId, int typeId, int status, int locationId, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchExport_RetrieveCustom", connection);
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.CommandTimeout = 60;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                if (leadSourceId > 0) command.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                if (repId > 0) command.Parameters.Add(new SqlParameter("@repId", repId));
                if (procedureId > 0) command.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                if (typeId > 0) command.Parameters.Add(new SqlParameter("@typeId", typeId));
                if (status > 0) command.Parameters.Add(new SqlParameter("@status", status));
                if (locationId > 0) command.Parameters.Add(new SqlParameter("@locationId", locationId));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                // The export mapper is used here, so the result set this procedure returns has to
                // fit export containers rather than summary ones.
                var containers = GetLeadSearchExportContainerCollectionFromDataReader(reader);
                reader.Close();
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        public override List<LeadSearchExportContainer> ExportWithFinalSql(string finalQuery, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchExport_RetrieveCustom_WithFinalQuery", connection);
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.CommandTimeout = 60;
                command.Parameters.Add(new SqlParameter("@finalQuery", finalQuery));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchExportContainerCollectionFromDataReader(reader);
                reader.Close();
                // The count is read only after the reader is closed, matching the other paged
                // methods.
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        /// <summary>
        /// Searches under accountId with an optional childAccountId, which is added only when
        /// positive; otherwise it takes the same filter set as the custom Query except locationId,
        /// which this variant has no parameter for.
        /// </summary>
        public override List<LeadSearchSummaryContainer> QueryParent(int accountId, int childAccountId, int repId, int leadSourceId, int procedureId, int typeId, int status, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveParentCustom", connection);
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.CommandTimeout = 60;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                // childAccountId follows the same rule as the other ids: zero or negative leaves
                // @childAccountId out of the call.
                if (childAccountId > 0) command.Parameters.Add(new SqlParameter("@childAccountId", childAccountId));
                if (leadSourceId > 0) command.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                if (repId > 0) command.Parameters.Add(new SqlParameter("@repId", repId));
                if (procedureId > 0) command.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                if (typeId > 0) command.Parameters.Add(new SqlParameter("@typeId", typeId));
                if (status > 0) command.Parameters.Add(new SqlParameter("@status", status));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                // Same DBNull rule as elsewhere: a NULL count from the procedure makes this cast
                // throw.
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        /// <summary>
        /// Takes the custom Query's filters minus locationId and calls a separate procedure; it
        /// sets no timeout, so the 30-second default applies.
        /// </summary>
        public override List<LeadSearchSummaryContainer> QueryCallCenter(int accountId, int repId, int leadSourceId, int procedureId, int typeId, int status, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveCallCenterCustom", connection);
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                if (leadSourceId > 0) command.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                if (repId > 0) command.Parameters.Add(new SqlParameter("@repId", repId));
                if (procedureId > 0) command.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                if (typeId > 0) command.Parameters.Add(new SqlParameter("@typeId", typeId));
                if (status > 0) command.Parameters.Add(new SqlParameter("@status", status));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        /// <summary>
        /// Here leadSourceId is always sent, even when zero or negative, unlike the custom searches
        /// that drop non-positive ids; the date sentinels and paging behave as in QueryAll.
        /// </summary>
        public override List<LeadSearchSummaryContainer> QueryByLeadSource(int accountId, int leadSourceId, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))	
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_ByLeadSourceId", connection);
                command.CommandType = CommandType.StoredProcedure;				

                totalCount = 0;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                // Because this parameter is unconditional, a value of 0 reaches the procedure as 0
                // rather than being left out.
                command.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        public override List<LeadSearchSummaryContainer> QueryByProcedure(int accountId, int procedureId, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))	
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveActive", connection);
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The procedure receives @procedureId even when it is zero or negative, since no
                // positivity check is made here.
                command.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        /// <summary>
        /// Sends the same parameters to the same procedure as QueryAll, without its 60-second
        /// timeout.
        /// </summary>
        public override List<LeadSearchSummaryContainer> QueryByLeadType(int accountId, int leadTypeId, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveActive", connection);
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        public override List<LeadSearchSummaryContainer> QueryByRepId(int accountId, int repId, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))	
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveByRepId", connection);
                command.CommandType = CommandType.StoredProcedure;			

                totalCount = 0;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                // Sent even when zero or negative, unlike the repId filter of the custom searches,
                // which drops such values.
                command.Parameters.Add(new SqlParameter("@repId", repId));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }

        /// <summary>
        /// Sends the same parameters to the same procedure as QueryAll, under the default 30-second
        /// timeout.
        /// </summary>
        public override List<LeadSearchSummaryContainer> QueryAllActiveByRepId(int accountId, int repId, int sortById, bool descending, DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (var connection = new SqlConnection(this.ConnectionString))
            {
                var command = new SqlCommand("SP_PELVELIN_LeadSearchSummary_RetrieveActive", connection);
                command.CommandType = CommandType.StoredProcedure;

                totalCount = 0;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@sortBy", sortById));
                command.Parameters.Add(new SqlParameter("@descending", descending));
                if (start > DateTime.MinValue) command.Parameters.Add(new SqlParameter("@startDate", start));
                if (end < DateTime.MaxValue) command.Parameters.Add(new SqlParameter("@endDate", end));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                var totalCountParameter = new SqlParameter("@totalCount", totalCount);
                totalCountParameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(totalCountParameter);

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);
                // Rows are mapped through the summary mapper while the connection is open; the
                // reader is then closed so the output count becomes available.
                var containers = GetLeadSearchSummaryContainerCollectionFromDataReader(reader);
                reader.Close();
                // totalCount keeps the 0 it started with only if an exception is thrown before
                // this line; after a successful read it always holds the procedure's reported
                // count.
                totalCount = (int)totalCountParameter.Value;
                return containers;
            }
        }
    }
}
