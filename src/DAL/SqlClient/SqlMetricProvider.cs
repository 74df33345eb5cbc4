/*
 * Runs the metric reports of MetricProvider against SQL Server stored procedures. Each public
 * method names a procedure and either hands it to one of three private helpers or builds the
 * command itself with report-specific parameters; on every path a fresh connection is created, the
 * command is built, the connection is opened, the base ExecuteReader runs it, and a base mapper
 * chosen by result shape turns the reader into containers. Most reports share RangeCommand's
 * account, start and end parameters, while the monthly and appointment reports build their own
 * commands. No state is kept between calls beyond the ConnectionString member.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Metric reports through the SP_PELVELIN_Metric_ procedures. Every list is read in full inside the
    /// using block, before the connection is disposed.
    /// </summary>
    public class SqlMetricProvider : MetricProvider
    {
        /// <summary>
        /// A stored procedure command for the account and range, which most reports take.
        /// </summary>
        private static SqlCommand RangeCommand(string storedProcName, SqlConnection connection, int accountId, DateTime start, DateTime end)
        {
            // The command is bound to the connection but not opened; callers add any further
            // parameters and then open the connection themselves. Stored procedure parameters bind
            // by name, so each name must match the procedure's.
            SqlCommand command = new SqlCommand(storedProcName, connection);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(new SqlParameter("@accountId", accountId));
            // A DateTime parameter maps to the SQL datetime type, whose range starts well after
            // DateTime.MinValue, so passing MinValue as start raises a SqlTypeException when the
            // command executes.
            command.Parameters.Add(new SqlParameter("@start", start));
            command.Parameters.Add(new SqlParameter("@end", end));
            return command;
        }

        /// <summary>
        /// Shared by the conversion-count reports that need only the range: one procedure name goes
        /// in and a list of conversion rows comes out, with the account and range also handed to
        /// the mapper.
        /// </summary>
        private List<LeadSourceConversionMetricContainer> RetrieveConversions(string storedProcName, int accountId, DateTime start, DateTime end)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                // The using block closes the connection whether the method returns normally or
                // Open, ExecuteReader or the mapper throws.
                connection.Open();
                return GetLeadSourceConversionMetricContainerCollectionFromDataReader(ExecuteReader(command), accountId, start, end);
            }
        }

        /// <summary>
        /// byLastAttribution has three states: null leaves the parameter off the command entirely,
        /// while true or false sends it. LeadSourceConversionMetricsByLeadPosted always sends it,
        /// because its bool converts to a bool? with a value, while the DateScheduled and
        /// ScheduledDate reports pass null and send nothing.
        /// </summary>
        private List<LeadSourceMetricContainer> RetrieveLeadSourceMetrics(string storedProcName, int accountId, DateTime start, DateTime end, bool? byLastAttribution)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                if (byLastAttribution.HasValue)
                {
                    command.Parameters.Add(new SqlParameter("@byLastAttribution", byLastAttribution.Value));
                }
                connection.Open();
                return GetLeadSourceMetricContainerCollectionFromDataReader(ExecuteReader(command), accountId, start, end);
            }
        }

        /// <summary>
        /// Passes the literal 0 as the mapper's first argument for every report that uses this
        /// helper; unlike the other helpers, the account and range are not given to the mapper.
        /// </summary>
        private List<MetricKeyValueContainer> RetrieveKeyValues(string storedProcName, int accountId, DateTime start, DateTime end)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                connection.Open();
                return GetMetricKeyValueContainerCollectionFromDataReader(0, ExecuteReader(command));
            }
        }

        public override List<LeadSourceConversionMetricContainer> LeadSourceConversionsByLeadPosted(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_LeadSourceConversions_ByLeadPosted";
            return RetrieveConversions(storedProcName, accountId, start, end);
        }

        /// <summary>
        /// ByDateScheduled and ByScheduledDate below call two distinct procedures; the C# side of
        /// the two differs only in the procedure name.
        /// </summary>
        public override List<LeadSourceConversionMetricContainer> LeadSourceConversionsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_LeadSourceConversions_ByDateScheduled";
            return RetrieveConversions(storedProcName, accountId, start, end);
        }

        public override List<LeadSourceConversionMetricContainer> LeadSourceConversionsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_LeadSourceConversions_ByScheduledDate";
            return RetrieveConversions(storedProcName, accountId, start, end);
        }

        /// <summary>
        /// The referrer reports mirror the lead source ones: same helper, same container, different
        /// procedures.
        /// </summary>
        public override List<LeadSourceConversionMetricContainer> ReferrerConversionsByLeadPosted(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_ReferrerConversions_ByLeadPosted";
            return RetrieveConversions(storedProcName, accountId, start, end);
        }

        public override List<LeadSourceConversionMetricContainer> ReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_ReferrerConversions_ByDateScheduled";
            return RetrieveConversions(storedProcName, accountId, start, end);
        }

        /// <summary>
        /// Optional values on an override come from the declaration a call binds to, so a call made
        /// through a MetricProvider reference uses that class's defaults, not the false and 1
        /// written here. All three extra parameters are always sent, so omitted ones still reach
        /// the procedure as values.
        /// </summary>
        public override List<LeadSourceConversionMetricContainer> ReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end, int leadSourceId, bool ByLastAttribution = false, int ReportType = 1)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                // A different procedure from the one the three-argument overload calls, although
                // the method name is the same.
                string storedProcName = "SP_PELVELIN_Metric_LeadSourceReferrerConversions_ByDateScheduled";
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                command.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                command.Parameters.Add(new SqlParameter("@byLastAttribution", ByLastAttribution));
                command.Parameters.Add(new SqlParameter("@reportType", ReportType));
                connection.Open();
                return GetLeadSourceConversionMetricContainerCollectionFromDataReader(ExecuteReader(command), accountId, start, end);
            }
        }

        public override List<LeadSourceConversionMetricContainer> ReferrerConversionsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_ReferrerConversions_ByScheduledDate";
            return RetrieveConversions(storedProcName, accountId, start, end);
        }

        /// <summary>
        /// The details mapper receives only the reader. LeadSourceID and referrerID are always
        /// sent, so their default 0 reaches the procedure as the value 0, not as a missing
        /// parameter.
        /// </summary>
        public override List<conversionreportDetailsContainer> RetrieveConversionMetricsByLeadPostedDetails(int accountId, DateTime start, DateTime end, int ReportType = 1, int LeadSourceID = 0, int referrerID = 0)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                string storedProcName = "SP_PELVELIN_Metric_ConversionDetails_ByLeadPosted";
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                command.Parameters.Add(new SqlParameter("@reportType", ReportType));
                command.Parameters.Add(new SqlParameter("@leadSourceId", LeadSourceID));
                command.Parameters.Add(new SqlParameter("@referrerId", referrerID));
                connection.Open();
                return GetLeadSourceConversionDetailsMetricContainerCollectionFromDataReader(ExecuteReader(command));
            }
        }

        /// <summary>
        /// The default false is still sent, because the bool always arrives at the helper as a
        /// bool? with a value.
        /// </summary>
        public override List<LeadSourceMetricContainer> LeadSourceConversionMetricsByLeadPosted(int accountId, DateTime start, DateTime end, bool ByLastAttribution = false)
        {
            string storedProcName = "SP_PELVELIN_Metric_LeadSourceConversionMetrics_ByLeadPosted";
            return RetrieveLeadSourceMetrics(storedProcName, accountId, start, end, ByLastAttribution);
        }

        public override List<LeadSourceMetricContainer> LeadSourceConversionMetricsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_LeadSourceConversionMetrics_ByDateScheduled";
            return RetrieveLeadSourceMetrics(storedProcName, accountId, start, end, null);
        }

        public override List<LeadSourceMetricContainer> LeadSourceConversionMetricsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_LeadSourceConversionMetrics_ByScheduledDate";
            return RetrieveLeadSourceMetrics(storedProcName, accountId, start, end, null);
        }

        /// <summary>
        /// onlyConsult is always sent, and this mapper also receives the account and range.
        /// </summary>
        public override List<UserMetricContainer> RetrieveConversionMetricsByUser(int accountId, DateTime start, DateTime end, bool onlyConsult)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                string storedProcName = "SP_PELVELIN_Metric_UserConversionMetrics";
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                command.Parameters.Add(new SqlParameter("@onlyConsult", onlyConsult));
                connection.Open();
                return GetUserMetricContainerCollectionFromDataReader(ExecuteReader(command), accountId, start, end);
            }
        }

        /// <summary>
        /// repId, PageSize and PageIndex are always added, so their defaults reach the procedure as
        /// 0.
        /// </summary>
        public override List<RepPerformanceMetricContainer> RepPerformanceReport(int accountId, DateTime start, DateTime end, int repId = 0, int PageSize = 0, int PageIndex = 0)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                string storedProcName = "SP_PELVELIN_Metric_RepPerformance";
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                command.Parameters.Add(new SqlParameter("@repId", repId));
                command.Parameters.Add(new SqlParameter("@pageSize", PageSize));
                command.Parameters.Add(new SqlParameter("@pageIndex", PageIndex));
                connection.Open();
                return GetRepPerformanceMetricContainerCollectionFromDataReader(ExecuteReader(command));
            }
        }

        public override List<RepResponseTimeMetricContainer> RepResponseTime(int accountId, DateTime start, DateTime end, bool RepResponseTime = false)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                string storedProcName = "SP_PELVELIN_Metric_RepResponseTime";
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                command.Parameters.Add(new SqlParameter("@byActivityRep", RepResponseTime));
                connection.Open();
                return GetRepResponseTimeMetricContainerCollectionFromDataReader(ExecuteReader(command));
            }
        }

        /// <summary>
        /// pag, rec, sort and sortType go to the procedure unchanged; no paging or sorting is done
        /// here.
        /// </summary>
        public override List<LeadResponseTimeMetricContainer> RetrieveLeadResponseTimeMetrics(int accountId, DateTime start, DateTime end, int repId, int pag, int rec, int sort, string sortType)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                string storedProcName = "SP_PELVELIN_Metric_LeadResponseTime";
                SqlCommand command = RangeCommand(storedProcName, connection, accountId, start, end);
                command.Parameters.Add(new SqlParameter("@repId", repId));
                command.Parameters.Add(new SqlParameter("@pag", pag));
                command.Parameters.Add(new SqlParameter("@rec", rec));
                command.Parameters.Add(new SqlParameter("@sort", sort));
                // A SqlParameter whose Value is null is not sent at all, so a null sortType is
                // swapped for DBNull.Value to send SQL NULL; the object cast lets ?? combine a
                // string with DBNull.
                command.Parameters.Add(new SqlParameter("@sortType", (object)sortType ?? DBNull.Value));
                connection.Open();
                return GetLeadResponseTimeMetricContainerCollectionFromDataReader(ExecuteReader(command));
            }
        }

        /// <summary>
        /// The month's call minutes as a call-duration metric (type 0); null when the account has no row.
        /// </summary>
        public override MetricContainer RetrieveMonthlyCallMinutesByAccountId(int accountId, int month, int year)
        {
            // Built without RangeCommand because this report takes a month and a year in place of
            // a date range.
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Metric_MonthlyCallMinutes", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@month", month));
                command.Parameters.Add(new SqlParameter("@year", year));
                connection.Open();
                IDataReader reader = ExecuteReader(command);
                // Read() moves to the first row before mapping, so the mapper gets a positioned
                // reader; any later rows are ignored.
                return reader.Read() ? GetMetricContainerFromDataReader(0, reader) : null;
            }
        }

        /// <summary>
        /// Call counts by day, call counts by hour and the account funnel share one key-value shape
        /// and differ only in the procedure called.
        /// </summary>
        public override List<MetricKeyValueContainer> RetrieveCallCountByDay(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_CallCountByDay";
            return RetrieveKeyValues(storedProcName, accountId, start, end);
        }

        public override List<MetricKeyValueContainer> RetrieveCallCountByHour(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_CallCountByHour";
            return RetrieveKeyValues(storedProcName, accountId, start, end);
        }

        public override List<MetricKeyValueContainer> RetrieveAccountFunnelMetrics(int accountId, DateTime start, DateTime end)
        {
            string storedProcName = "SP_PELVELIN_Metric_AccountFunnel";
            return RetrieveKeyValues(storedProcName, accountId, start, end);
        }

        /// <summary>
        /// The dates arrive as strings and go to the procedure as text, so their format is settled
        /// between the caller and the procedure; a null becomes SQL NULL instead of an unsent
        /// parameter. The remaining arguments are always sent, and the mapper receives the same
        /// strings.
        /// </summary>
        public override List<AppointmentConfirmationMetricContainer> RetrieveAppointmentConfirmation(int accountId, string start, string end, int status, int location, bool showCancel, int pag, int rec, int sort, string sortType)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Metric_AppointmentConfirmation", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@start", (object)start ?? DBNull.Value));
                command.Parameters.Add(new SqlParameter("@end", (object)end ?? DBNull.Value));
                command.Parameters.Add(new SqlParameter("@status", status));
                command.Parameters.Add(new SqlParameter("@location", location));
                command.Parameters.Add(new SqlParameter("@showCancel", showCancel));
                command.Parameters.Add(new SqlParameter("@pag", pag));
                command.Parameters.Add(new SqlParameter("@rec", rec));
                command.Parameters.Add(new SqlParameter("@sort", sort));
                command.Parameters.Add(new SqlParameter("@sortType", (object)sortType ?? DBNull.Value));
                connection.Open();
                return GetAppointmentConfirmationMetricContainerCollectionFromDataReader(ExecuteReader(command), accountId, start, end);
            }
        }

        /// <summary>
        /// Handles the string dates exactly as RetrieveAppointmentConfirmation does, with only the
        /// account and range as parameters.
        /// </summary>
        public override List<DateWiseTotalApptConfContainer> RetrieveDateWiseTotalApptConf(int accountId, string start, string end)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Metric_DateWiseTotalApptConf", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@start", (object)start ?? DBNull.Value));
                command.Parameters.Add(new SqlParameter("@end", (object)end ?? DBNull.Value));
                connection.Open();
                return GetDateWiseTotalApptConfMetricContainerCollectionFromDataReader(ExecuteReader(command), accountId, start, end);
            }
        }
    }
}
