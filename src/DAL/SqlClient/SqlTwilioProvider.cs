/*
 * Reads and writes the telephony data (tracked phone numbers, greetings, call records, call
 * metrics, SMS sessions and TLS test rows) through SQL Server stored procedures. Every method
 * follows the same path: open a new SqlConnection from the inherited ConnectionString, build a
 * stored-procedure SqlCommand, add the required parameters, add each optional one only when the
 * caller's value counts as set, run it through the base provider's ExecuteReader, ExecuteNonQuery
 * or ExecuteScalar, and hand any rows to the base provider's Get...FromDataReader mappers. The
 * only state the methods share is the connection string, and each connection is disposed when its
 * using block ends, so the methods can be called in any order. A value counts as unset when it is
 * null, an empty string, zero or a negative id, or DateTime.MinValue or DateTime.MaxValue for a
 * date bound; an unset value leaves the stored procedure's own default in force.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Overrides the abstract provider for SQL Server. Regions group the overrides into account
    /// metrics, phone numbers, incoming-call lookup, greetings, call records and SMS sessions with
    /// TLS tests. No override calls another, so a change to one method affects no other.
    /// </summary>
    public class SqlTwilioProvider : TwilioProvider
    {
        #region ACCOUNT/CALL METRICS CALLS

        /// <summary>
        /// Returns the call detail rows for one lead source of an account. Passing
        /// DateTime.MinValue as start or DateTime.MaxValue as end leaves that side of the date
        /// range open.
        /// </summary>
        public override List<TwilioCallDetailsContainer> CallDetailsByLeadSource(int accountId, int leadSourceId, DateTime start, DateTime end)
        {
            List<TwilioCallDetailsContainer> returnList = new List<TwilioCallDetailsContainer>();
            // The connection lives only for this call and is disposed when the block ends. The
            // reader is fully consumed by the mapper inside the block, before that happens.
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_PhoneCalls_ByLeadSource", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));

                // The extreme DateTime values stand for "no bound". The parameter is then left out
                // and the procedure falls back to its own default. For example, start =
                // DateTime.MinValue and end = 2-day-old value sends only @end.
                if (start > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                if (end < DateTime.MaxValue)
                    cmd.Parameters.Add(new SqlParameter("@end", end));

                cmd.CommandType = CommandType.StoredProcedure;
                // This raises the timeout from the SqlCommand default of 30 seconds to 120
                // seconds. Call-detail queries over a wide date range can run long, and without
                // this they would time out sooner.
                cmd.CommandTimeout = 120;

                connection.Open();
                // The reader is passed straight to the collection mapper, which reads every row
                // into the returned list. An empty result set gives whatever the mapper builds for
                // no rows.
                return GetTwilioCallDetailsContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Returns the single metrics header row for an account, optionally bounded by start and
        /// end using the same MinValue/MaxValue convention as the other metric calls.
        /// </summary>
        public override TwilioAccountMetricsContainer GetAccountMetricsByAccountId(int accountId, DateTime start, DateTime end)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Twilio_Header_GET", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                if (start > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                if (end < DateTime.MaxValue)
                    cmd.Parameters.Add(new SqlParameter("@end", end));

                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                // Read is called without checking its result, so the mapper is positioned on the
                // first row when there is one. Only that first row is used, and any further rows
                // are ignored.
                reader.Read();
                return GetTwilioAccountMetricsContainerFromDataReader(reader);
            }
        }

        /// <summary>
        /// Returns per-lead-source metrics for an account over an optional date range. The range is
        /// sent only for the non-extreme ends.
        /// </summary>
        public override List<TwilioLeadSourceMetricsContainer> GetLeadSourceMetricsByAccountId(int accountId, DateTime start, DateTime end)
        {
            List<TwilioLeadSourceMetricsContainer> returnList = new List<TwilioLeadSourceMetricsContainer>();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_LeadSource_Metrics_GET", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                if (start > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                if (end < DateTime.MaxValue)
                    cmd.Parameters.Add(new SqlParameter("@end", end));

                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // Unlike the call-detail query, this uses the default command timeout.
                IDataReader reader = ExecuteReader(cmd);
                return GetTwilioLeadSourceMetricsContainerCollectionFromDataReader(reader);
            }
        }

        /// <summary>
        /// Same shape as the lead-source metrics call, but it runs the unique-metrics procedure and
        /// maps rows to the unique-metrics container.
        /// </summary>
        public override List<TwilioLeadSourceUniqueMetricsContainer> GetLeadSourceUniqueMetricsByAccountId(
            int accountId, DateTime start, DateTime end)
        {
            List<TwilioLeadSourceUniqueMetricsContainer> returnList = new List<TwilioLeadSourceUniqueMetricsContainer>();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_LeadSource_UniqueMetrics_GET", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                if (start > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                if (end < DateTime.MaxValue)
                    cmd.Parameters.Add(new SqlParameter("@end", end));

                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                return GetTwilioLeadSourceUniqueMetricsContainerCollectionFromDataReader(reader);
            }
        }

        #endregion


        #region PHONE NUMBER CALLS

        /// <summary>
        /// Looks up one tracked number within a given account. The overloads below look it up by
        /// number alone, or by number and account SID.
        /// </summary>
        public override TwilioPhoneNumberContainer GetByPhoneNumber(int accountId, string phoneNumber)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_PhoneNumber_GET", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@phoneNumber", phoneNumber));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // The cast to SqlDataReader is needed because HasRows is not part of IDataReader.
                // The cast relies on the base helper returning a SqlDataReader for a SqlCommand.
                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);
                // Read is called only when a row exists. The mapper is called either way, so what
                // comes back for an unknown number is decided by how the mapper treats a reader
                // that has no current row.
                if (reader.HasRows) { reader.Read(); }
                return GetTwilioPhoneNumberContainerFromDataReader(reader);
            }
        }

        public override TwilioPhoneNumberContainer GetByPhoneNumber(string phoneNumber)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_RetrieveByNumber", connection);
                cmd.Parameters.Add(new SqlParameter("@twilioNumber", phoneNumber));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);
                if (reader.HasRows) { reader.Read(); }
                return GetTwilioPhoneNumberContainerFromDataReader(reader);
            }
        }

        /// <summary>
        /// Finds the number used for outgoing texts at a location of an account. If no row comes
        /// back, the caller gets a new, unpopulated container rather than whatever the mapper would
        /// build.
        /// </summary>
        public override TwilioPhoneNumberContainer RetrieveTextingPhoneNumberByLocation(int locationId, int accountId)
        {
            // This default is returned as-is when the procedure yields no rows, so callers can
            // rely on a non-null result.
            TwilioPhoneNumberContainer returnContainer = new TwilioPhoneNumberContainer();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_RetrieveForOutgoingTexts", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);
                if (reader.HasRows)
                {
                    reader.Read();
                    returnContainer = GetTwilioPhoneNumberContainerFromDataReader(reader);
                }
                return returnContainer;
            }
        }


        /// <summary>
        /// Returns the number summaries for an account from the summary procedure. Any active-only
        /// filtering happens inside that procedure, since no flag is passed.
        /// </summary>
        public override List<TwilioPhoneNumberSummaryContainer> PhoneNumberSummaryIsActiveAndAccountId(int accountId)
        {
            List<TwilioPhoneNumberSummaryContainer> returnList = new List<TwilioPhoneNumberSummaryContainer>();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumberSummary_RetrieveByAccountId", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                return GetTwilioPhoneNumberSummaryContainerCollectionFromDataReader(reader);
            }
        }

        /// <summary>
        /// Returns the account's numbers as summaries, always asking the procedure for active ones
        /// only.
        /// </summary>
        public override List<TwilioPhoneNumberSummaryContainer> PhoneNumbersByAccountId(int accountId)
        {
            List<TwilioPhoneNumberSummaryContainer> returnList = new List<TwilioPhoneNumberSummaryContainer>();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_RetrieveByAccountId", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The active flag is fixed to true, so inactive numbers cannot be fetched through
                // this method.
                cmd.Parameters.Add(new SqlParameter("@isActive", true));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                return GetTwilioPhoneNumberSummaryContainerCollectionFromDataReader(reader);
            }
        }

        /// <summary>
        /// Inserts a tracked number and returns its new id. The result is 0 when the procedure
        /// returns no row, or when executing or converting throws. Callers should treat 0 as "not
        /// added".
        /// </summary>
        public override int PhoneNumberAdd(int accountId, int repId, int leadSourceId, int phoneTypeId, string twilioNumber,
            string forwardedNumber, string phoneSid, string areaCode, string stateAbbr, string subLeadSource, int? locationId, bool? greetingsOn, bool? whispersOn,
            bool? recordingsOn, int? greetingId, int? whisperTypeId, string customWhisperText, int? referrerId, bool? enableText)
        {
            int phoneId = 0;
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_Add", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                // These eight values are always sent, including null strings, so the procedure's
                // signature must accept them on every call.
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@phoneTypeId", phoneTypeId));
                cmd.Parameters.Add(new SqlParameter("@twilioNumber", twilioNumber));
                cmd.Parameters.Add(new SqlParameter("@forwardedNumber", forwardedNumber));
                cmd.Parameters.Add(new SqlParameter("@phoneSid", phoneSid));
                cmd.Parameters.Add(new SqlParameter("@areaCode", areaCode));
                // Nullable settings are sent only when they have a value. A null leaves the
                // procedure's default in place rather than writing NULL.
                if (locationId.HasValue) cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                if (greetingsOn.HasValue) cmd.Parameters.Add(new SqlParameter("@greetingsOn", greetingsOn));
                if (whispersOn.HasValue) cmd.Parameters.Add(new SqlParameter("@whispersOn", whispersOn));
                if (recordingsOn.HasValue) cmd.Parameters.Add(new SqlParameter("@recordingsOn", recordingsOn));
                if (whisperTypeId.HasValue) cmd.Parameters.Add(new SqlParameter("@whisperTypeId", whisperTypeId));
                // Null and empty strings are treated alike and omitted. An empty custom whisper
                // text therefore cannot be stored as an explicit empty value.
                if (!string.IsNullOrEmpty(customWhisperText)) cmd.Parameters.Add(new SqlParameter("@customWhisperText", customWhisperText));
                if (!string.IsNullOrEmpty(stateAbbr)) cmd.Parameters.Add(new SqlParameter("@stateAbbr", stateAbbr));
                // The sub lead source is sent under the name @subSourceName here, while the update
                // method sends it as @subLeadSource. Each name has to match its own procedure.
                if (!string.IsNullOrEmpty(subLeadSource)) cmd.Parameters.Add(new SqlParameter("@subSourceName", subLeadSource));
                if (greetingId.HasValue) cmd.Parameters.Add(new SqlParameter("@greetingId", greetingId));
                // A referrer is sent only when it is a positive id, so both null and 0 or less
                // mean "no referrer".
                if (referrerId.HasValue && referrerId > 0) cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                // The enableText flag maps to the procedure's @OutboundTextEnabled parameter.
                if (enableText.HasValue) cmd.Parameters.Add(new SqlParameter("@OutboundTextEnabled", enableText));

                connection.Open();
                // The try covers execution and conversion only, not connection.Open. A failure to
                // connect still throws to the caller instead of returning 0.
                try
                {
                    SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                    if (dr.HasRows)
                    {
                        dr.Read();
                        // The column is read through ToString and then Convert.ToInt32. A stored
                        // value of 42 becomes "42" and then 42. A DBNull becomes "", which throws
                        // a FormatException that the catch below turns into 0.
                        phoneId = Convert.ToInt32(dr["intPhoneId"].ToString());
                    }
                }
                catch (Exception )
                {
                    phoneId = 0;
                }
            }
            return phoneId;
        }

        /// <summary>
        /// Returns the number of active tracked numbers for an account from the intCount column of
        /// the first row. It returns 0 when there is no row or when execution or conversion throws.
        /// </summary>
        public override int PhoneNumberActiveCount(int accountId)
        {
            int activeCount = 0;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_ActiveCount", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                connection.Open();
                try
                {
                    SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                    if (dr.HasRows)
                    {
                        dr.Read();
                        // As in PhoneNumberAdd, a DBNull count becomes an empty string, and
                        // Convert.ToInt32 rejects it. The catch turns that into 0.
                        activeCount = Convert.ToInt32(dr["intCount"].ToString());
                    }
                }
                catch (Exception )
                {
                    activeCount = 0;
                }
            }
            return activeCount;
        }

        /// <summary>
        /// Updates a tracked number and reports whether the procedure affected at least one row.
        /// Unset optional values are omitted so that the procedure keeps the stored values for
        /// them.
        /// </summary>
        public override bool PhoneNumberUpdate(int phoneId, int accountId, int? leadSourceId, int? phoneTypeId, int? greetingId, string twilioNumber,
            string forwardedNumber, string areaCode, string stateAbbr, string subSourceName, int? locationId, bool? greetingsOn, bool? whispersOn,
            bool? recordingsOn, int? referrerId, bool? enableText)
        {
            bool isSuccess = false;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_Update", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                // The phone id and the account id are both always sent, so the update is keyed on
                // the pair.
                cmd.Parameters.Add(new SqlParameter("@phoneId", phoneId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                if (leadSourceId.HasValue) cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                if (phoneTypeId.HasValue) cmd.Parameters.Add(new SqlParameter("@phoneTypeId", phoneTypeId));
                if (greetingId.HasValue) cmd.Parameters.Add(new SqlParameter("@greetingId", greetingId));
                // Null and empty strings are omitted here, so a number, forwarded number or area
                // code cannot be blanked through this method.
                if (!string.IsNullOrEmpty(twilioNumber)) cmd.Parameters.Add(new SqlParameter("@twilioNumber", twilioNumber));
                if (!string.IsNullOrEmpty(forwardedNumber)) cmd.Parameters.Add(new SqlParameter("@forwardedNumber", forwardedNumber));
                if (!string.IsNullOrEmpty(areaCode)) cmd.Parameters.Add(new SqlParameter("@areaCode", areaCode));
                // Unlike the other strings, state abbreviation and sub lead source are sent
                // unconditionally, whatever the caller passes.
                cmd.Parameters.Add(new SqlParameter("@stateAbbr", stateAbbr));
                cmd.Parameters.Add(new SqlParameter("@subLeadSource", subSourceName));
                if (locationId.HasValue) cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                if (greetingsOn.HasValue) cmd.Parameters.Add(new SqlParameter("@greetingsOn", greetingsOn));
                if (whispersOn.HasValue) cmd.Parameters.Add(new SqlParameter("@whispersOn", whispersOn));
                if (recordingsOn.HasValue) cmd.Parameters.Add(new SqlParameter("@recordingsOn", recordingsOn));
                // As in PhoneNumberAdd, a referrer is sent only when it is positive.
                if (referrerId.HasValue && referrerId > 0) cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                if (enableText.HasValue) cmd.Parameters.Add(new SqlParameter("@OutboundTextEnabled", enableText));

                connection.Open();
                // Success means a row count above zero. If the procedure runs with NOCOUNT on, it
                // reports -1 and the method returns false even when the update happened.
                isSuccess = ExecuteNonQuery(cmd) > 0;
                return isSuccess;
            }
        }

        /// <summary>
        /// Deletes a tracked number for an account, passing the acting rep id to the procedure. It
        /// returns true when at least one row is affected.
        /// </summary>
        public override bool PhoneNumberDelete(int phoneId, int accountId, int repId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_Delete", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@phoneId", phoneId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));

                connection.Open();
                return ExecuteNonQuery(cmd) > 0;
            }
        }

        /// <summary>
        /// Attaches a greeting to a tracked number. It succeeds only when exactly one row is
        /// affected, so zero rows or several rows both report false.
        /// </summary>
        public override bool PhoneNumberAddGreeting(int phoneId, int greetingId, int accountId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_AddGreeting", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@phoneId", phoneId));
                cmd.Parameters.Add(new SqlParameter("@greetingId", greetingId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                connection.Open();
                return ExecuteNonQuery(cmd) == 1;
            }
        }

        /// <summary>
        /// Detaches a greeting from a number, with the same exactly-one-row rule as the attach
        /// call.
        /// </summary>
        public override bool PhoneNumberRemoveGreeting(int phoneId, int greetingId, int accountId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_RemoveGreeting", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@phoneId", phoneId));
                cmd.Parameters.Add(new SqlParameter("@greetingId", greetingId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                connection.Open();
                return ExecuteNonQuery(cmd) == 1;
            }
        }

        /// <summary>
        /// Asks whether a number SID already exists under an account SID, reading the bitExists
        /// column of the first row.
        /// </summary>
        public override bool PhoneNumberCheckExisting(string phoneSid, string accountSid)
        {
            // The starting value is true, so "exists" is reported when the procedure returns no
            // row or when bitExists cannot be converted. Only an explicit false value yields
            // false.
            bool exists = true;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_Exists", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@phoneSid", phoneSid));
                cmd.Parameters.Add(new SqlParameter("@accountSid", accountSid));

                connection.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    try
                    {
                        // Convert.ToBoolean throws on DBNull. The empty catch keeps the default of
                        // true in that case.
                        exists = Convert.ToBoolean(dr["bitExists"]);
                    }
                    catch { }
                }
                return exists;
            }
        }

        /// <summary>
        /// Fetches one number summary by phone id or by number SID, or both, always within an
        /// account SID.
        /// </summary>
        public override TwilioPhoneNumberSummaryContainer PhoneNumberSummaryRetrieve(int? phoneId, string phoneSid, string accountSid)
        {
            TwilioPhoneNumberSummaryContainer container = new TwilioPhoneNumberSummaryContainer();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_Retrieve", connection);

                // The phone id and the number SID are each optional. The procedure receives
                // whichever ones are set, plus the account SID, which is sent even when null.
                if (phoneId.HasValue) cmd.Parameters.Add(new SqlParameter("@phoneId", phoneId.Value));
                if (!string.IsNullOrEmpty(phoneSid)) cmd.Parameters.Add(new SqlParameter("@phoneSid", phoneSid));
                cmd.Parameters.Add(new SqlParameter("@accountSid", accountSid));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                // As with the other single-row reads, the result of Read is not checked before
                // mapping.
                reader.Read();
                return GetTwilioPhoneNumberSummaryContainerFromDataReader(reader);
            }
        }

        /// <summary>
        /// Runs a filtered, sorted and paged search of an account's numbers. It returns one page of
        /// summaries and reports the total number of matches through totalCount.
        /// </summary>
        public override List<TwilioPhoneNumberSummaryContainer> PhoneNumbersQuery(int accountId, int? leadSourceId, string twilioNumber, string forwardedNumber, string locationName,
            int phoneTypeId, string areaCode, bool? greetings, bool? whispers, bool? recordings, int sortBy, bool isDesc, int pageIndex, int pageSize, out int totalCount)
        {
            // The out parameter must be assigned before any exit. Zero also serves as the initial
            // value of the output parameter created below.
            totalCount = 0;
            List<TwilioPhoneNumberSummaryContainer> returnList = new List<TwilioPhoneNumberSummaryContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_RetrieveCustom", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@descending", isDesc));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                // @totalCount is declared as an output parameter. The procedure fills it with the
                // full match count, independent of the page size.
                SqlParameter outputParam = new SqlParameter("@totalCount", totalCount);
                outputParam.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(outputParam);

                // Each filter is added only when it is set. Leaving a filter out lets the
                // procedure match every value for that column.
                if (leadSourceId.HasValue) cmd.Parameters.Add(new SqlParameter("@leadSourceId", (int)leadSourceId));
                if (!string.IsNullOrEmpty(twilioNumber)) cmd.Parameters.Add(new SqlParameter("@twilioNumber", twilioNumber));
                if (!string.IsNullOrEmpty(forwardedNumber)) cmd.Parameters.Add(new SqlParameter("@forwardNumber", forwardedNumber));
                if (!string.IsNullOrEmpty(locationName)) cmd.Parameters.Add(new SqlParameter("@locationName", locationName));
                // A phone type of 0 or less means "any type", and the filter is omitted.
                if (phoneTypeId > 0) cmd.Parameters.Add(new SqlParameter("@typeId", phoneTypeId));
                if (!string.IsNullOrEmpty(areaCode)) cmd.Parameters.Add(new SqlParameter("@areaCode", areaCode));
                if (greetings.HasValue) cmd.Parameters.Add(new SqlParameter("@isSetToGreet", (bool)greetings));
                if (whispers.HasValue) cmd.Parameters.Add(new SqlParameter("@isSetToWhisper", (bool)whispers));
                if (recordings.HasValue) cmd.Parameters.Add(new SqlParameter("@isSetToRecord", (bool)recordings));
                // A sortBy of 0 or less leaves the procedure's default ordering in effect.
                if (sortBy > 0) cmd.Parameters.Add(new SqlParameter("@sortBy", sortBy));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                returnList = GetTwilioPhoneNumberSummaryContainerCollectionFromDataReader(reader);
                // SqlClient fills output parameters only after the data reader is closed. Reading
                // outputParam.Value before this Close would return the value that was sent in, not
                // the procedure's count.
                reader.Close();
                // The unboxing cast needs an int in the output parameter. For example, a procedure
                // that sets @totalCount = 57 with pageSize 20 gives a list of up to 20 items and
                // totalCount 57.
                totalCount = (int)outputParam.Value;
                return returnList;
            }
        }

        #endregion


        #region PHONE CALL CALLS

        /// <summary>
        /// Resolves the called number and the account SID of an incoming call to the tracked
        /// number's container. This is the third GetByPhoneNumber overload.
        /// </summary>
        public override TwilioPhoneNumberContainer GetByPhoneNumber(string toPhone, string accountSID)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_RetrieveForIncomingCall", connection);

                // These two parameter names are written without the @ prefix used everywhere else
                // in this file.
                cmd.Parameters.Add(new SqlParameter("accountSid", accountSID));
                cmd.Parameters.Add(new SqlParameter("twilioNumber", toPhone));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                // Read is called only when a row exists. The mapper is then called with or without
                // a current row.
                if (dr.HasRows) { dr.Read(); }
                return GetTwilioPhoneNumberContainerFromDataReader(dr);
            }
        }

        /// <summary>
        /// Fetches a tracked number by its id within an account, with the same HasRows-then-map
        /// pattern as the other number lookups.
        /// </summary>
        public override TwilioPhoneNumberContainer RetrieveTwilioNumberByPhoneId(int accountId, int PhoneId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneNumber_RetrieveByPhoneId", connection);

                cmd.Parameters.Add(new SqlParameter("@PhoneId", PhoneId));
                cmd.Parameters.Add(new SqlParameter("@AccountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows) { dr.Read(); }
                return GetTwilioPhoneNumberContainerFromDataReader(dr);
            }
        }

        #endregion


        #region GREETING CALLS

        /// <summary>
        /// Creates a greeting and returns its new id, read from the intGreetingId column of the
        /// first row. It returns 0 when there is no row or when execution or conversion throws.
        /// </summary>
        public override int GreetingAdd(int accountId, int repId, string name, int greetingTypeId, int scheduleTypeId, int renderTypeId, int? fileId, string greetingText)
        {
            int greetingId = 0;
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreeting_Add", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));
                cmd.Parameters.Add(new SqlParameter("@greetingName", name));
                cmd.Parameters.Add(new SqlParameter("@scheduleTypeId", scheduleTypeId));
                cmd.Parameters.Add(new SqlParameter("@greetingTypeId", greetingTypeId));
                cmd.Parameters.Add(new SqlParameter("@renderTypeId", renderTypeId));
                // A file id is sent only when present. This lets a greeting be created from text
                // alone.
                if (fileId.HasValue) cmd.Parameters.Add(new SqlParameter("@fileId", (int)fileId));
                // Greeting text is sent as @text here, but the update method sends it as
                // @greetingText.
                if (!string.IsNullOrEmpty(greetingText)) cmd.Parameters.Add(new SqlParameter("@text", greetingText));

                connection.Open();
                try
                {
                    SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                    if (dr.HasRows)
                    {
                        dr.Read();
                        // Same conversion path as the phone id. A DBNull id ends as 0 through the
                        // catch.
                        greetingId = Convert.ToInt32(dr["intGreetingId"].ToString());
                    }
                }
                catch (Exception )
                {
                    greetingId = 0;
                }
            }
            return greetingId;
        }

        /// <summary>
        /// Updates a greeting and returns true when at least one row is affected. Only the id, the
        /// account and the values that are set are sent.
        /// </summary>
        public override bool GreetingUpdate(int greetingId, int accountId, string name, int? greetingTypeId, int? renderTypeId, int? scheduleTypeId, int? status, bool? isActive, int? fileId, string greetingText)
        {
            bool isSuccess = false;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreeting_Update", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@greetingId", greetingId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                // An empty name is omitted, so a greeting cannot be renamed to an empty string.
                if (!string.IsNullOrEmpty(name)) cmd.Parameters.Add(new SqlParameter("@greetingName", name));
                if (greetingTypeId.HasValue) cmd.Parameters.Add(new SqlParameter("@greetingTypeId", greetingTypeId.Value));
                if (renderTypeId.HasValue) cmd.Parameters.Add(new SqlParameter("@renderTypeId", renderTypeId.Value));
                if (scheduleTypeId.HasValue) cmd.Parameters.Add(new SqlParameter("@scheduleTypeId", scheduleTypeId.Value));
                // A status of 0 is still sent, because only null counts as unset here.
                if (status.HasValue) cmd.Parameters.Add(new SqlParameter("@status", status));
                if (isActive.HasValue) cmd.Parameters.Add(new SqlParameter("@isActive", (bool)isActive));
                if (fileId.HasValue) cmd.Parameters.Add(new SqlParameter("@fileId", (int)fileId));
                if (!string.IsNullOrEmpty(greetingText)) cmd.Parameters.Add(new SqlParameter("@greetingText", greetingText));

                connection.Open();
                isSuccess = ExecuteNonQuery(cmd) > 0;
                return isSuccess;
            }
        }

        /// <summary>
        /// Deletes a greeting for an account, passing the acting rep id. It returns true when at
        /// least one row is affected.
        /// </summary>
        public override bool GreetingDelete(int greetingId, int accountId, int repId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreeting_Delete", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@greetingId", greetingId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));

                connection.Open();
                return ExecuteNonQuery(cmd) > 0;
            }
        }

        /// <summary>
        /// Asks the procedure to apply one greeting across the account. It returns true when at
        /// least one row is affected.
        /// </summary>
        public override bool GreetingSetGlobally(int greetingId, int accountId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreeting_SetGlobally", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@greetingId", greetingId));

                connection.Open();
                return ExecuteNonQuery(cmd) > 0;
            }
        }

        /// <summary>
        /// Fetches one greeting by id within an account and maps the first row without checking
        /// whether Read found one.
        /// </summary>
        public override TwilioGreetingContainer GreetingRetrieve(int greetingId, int accountId)
        {
            TwilioGreetingContainer container = new TwilioGreetingContainer();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreeting_RetrieveById", connection);
                cmd.Parameters.Add(new SqlParameter("@greetingId", greetingId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                reader.Read();
                return GetTwilioGreetingContainerFromDataReader(reader);
            }
        }

        /// <summary>
        /// Returns the active greeting details for a number SID under an account SID.
        /// </summary>
        public override TwilioGreetingDetailsContainer GreetingRetrieve(string phoneSid, string accountSid)
        {
            TwilioGreetingDetailsContainer container = new TwilioGreetingDetailsContainer();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                // The active greeting is selected by number SID and account SID.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreeting_RetrieveActive", connection);
                cmd.Parameters.Add(new SqlParameter("@phoneSid", phoneSid));
                cmd.Parameters.Add(new SqlParameter("@accountSid", accountSid));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                reader.Read();
                return GetTwilioGreetingDetailsContainerFromDataReader(reader);
            }
        }

        /// <summary>
        /// Runs a filtered, sorted and paged search of an account's greetings. Like the number
        /// search, it reports the full match count through totalCount.
        /// </summary>
        public override List<TwilioGreetingContainer> GreetingsQuery(int accountId, string greetingName, string twilioNumber, bool? isActive, int? greetingTypeId,
            int sortBy, bool isDesc, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            List<TwilioGreetingContainer> returnList = new List<TwilioGreetingContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreetings_RetrieveCustom", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@descending", isDesc));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                // The output parameter carries the total count back. It is only readable after the
                // reader is closed further down.
                SqlParameter outputParam = new SqlParameter("@totalCount", totalCount);
                outputParam.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(outputParam);

                // Name and number filters are skipped when they are null or empty. The active flag
                // and the type are skipped when they are null.
                if (!string.IsNullOrEmpty(greetingName)) cmd.Parameters.Add(new SqlParameter("@greetingName", greetingName));
                if (!string.IsNullOrEmpty(twilioNumber)) cmd.Parameters.Add(new SqlParameter("@twilioNumber", twilioNumber));
                if (isActive.HasValue) cmd.Parameters.Add(new SqlParameter("@isActive", (bool)isActive));
                if (greetingTypeId.HasValue) cmd.Parameters.Add(new SqlParameter("@typeId", (int)greetingTypeId));
                if (sortBy > 0) cmd.Parameters.Add(new SqlParameter("@sortBy", sortBy));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                returnList = GetTwilioGreetingContainerCollectionFromDataReader(reader);
                // Closing first is required for SqlClient to populate @totalCount. The cast then
                // unboxes the count.
                reader.Close();
                totalCount = (int)outputParam.Value;
                return returnList;
            }
        }

        /// <summary>
        /// Returns the account's greetings as chosen by the retrieve-active procedure, passing only
        /// the account id.
        /// </summary>
        public override List<TwilioGreetingContainer> GreetingsRetrieveActive(int accountId)
        {
            List<TwilioGreetingContainer> returnList = new List<TwilioGreetingContainer>();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreeting_RetrieveActive", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                return GetTwilioGreetingContainerCollectionFromDataReader(reader);
            }
        }

        /// <summary>
        /// Returns every greeting of the account, with no activity filter.
        /// </summary>
        public override List<TwilioGreetingContainer> GreetingsRetrieveAll(int accountId)
        {
            List<TwilioGreetingContainer> returnList = new List<TwilioGreetingContainer>();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioGreeting_RetrieveByAccountId", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                return GetTwilioGreetingContainerCollectionFromDataReader(reader);
            }
        }

        #endregion


        #region PHONE CALLS

        /// <summary>
        /// Searches call records of an account by any mix of lead, lead source, lead activity,
        /// number SID, call SID and date range. Only the criteria that are set are sent.
        /// </summary>
        public override List<TwilioPhoneCallContainer> PhoneCallSearchByFilter(int accountId, long leadId, int leadSourceId, int leadActivityId,
            string phoneSID, string callSID, DateTime start, DateTime end)
        {
            List<TwilioPhoneCallContainer> returnList = new List<TwilioPhoneCallContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_PhoneCall_GET", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                // Ids count as set only when positive, so passing 0 for leadId, leadSourceId or
                // leadActivityId drops that filter.
                if (leadId > 0)
                    cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                if (leadSourceId > 0)
                    cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                if (!string.IsNullOrEmpty(phoneSID))
                    cmd.Parameters.Add(new SqlParameter("@phoneSID", phoneSID));
                if (!string.IsNullOrEmpty(callSID))
                    cmd.Parameters.Add(new SqlParameter("@callSID", callSID));
                if (leadActivityId > 0)
                    cmd.Parameters.Add(new SqlParameter("@leadActivityId", leadActivityId));

                // Date bounds use the same sentinel convention as the metric queries: MinValue for
                // start and MaxValue for end mean "no bound".
                if (start > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@start", start));
                if (end < DateTime.MaxValue)
                    cmd.Parameters.Add(new SqlParameter("@end", end));
                cmd.CommandType = CommandType.StoredProcedure;
                // The call search, like the call-detail report, gets 120 seconds instead of the
                // 30-second default.
                cmd.CommandTimeout = 120;
                connection.Open();
                return GetTwilioPhoneCallContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Finds calls of an account by call SID, caller number and called number from a given
        /// start time onward.
        /// </summary>
        public override List<TwilioPhoneCallContainer> PhoneCallSearchByTwilioDetails(int accountId, string callSID, string from, string to, DateTime start)
        {
            List<TwilioPhoneCallContainer> returnList = new List<TwilioPhoneCallContainer>();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_PhoneCall_RetrieveByTwilioDetails", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                // Start is always sent, even when it is DateTime.MinValue. Values outside SQL
                // datetime's range then reach the server as given.
                cmd.Parameters.Add(new SqlParameter("@start", start));
                if (!string.IsNullOrEmpty(callSID))
                    cmd.Parameters.Add(new SqlParameter("@callSID", callSID));
                if (!string.IsNullOrEmpty(from))
                    cmd.Parameters.Add(new SqlParameter("@from", from));
                if (!string.IsNullOrEmpty(to))
                    cmd.Parameters.Add(new SqlParameter("@to", to));

                cmd.CommandType = CommandType.StoredProcedure;
                connection.Open();
                return GetTwilioPhoneCallContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Finds outgoing calls of an account from a start time, optionally narrowed by call SID
        /// and destination number.
        /// </summary>
        public override List<TwilioPhoneCallContainer> PhoneCallOutgoingSearch(int accountId, string callSID, string to, DateTime start)
        {
            List<TwilioPhoneCallContainer> returnList = new List<TwilioPhoneCallContainer>();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_OutgoingPhoneCall_GET", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@start", start));
                if (!string.IsNullOrEmpty(callSID))
                    cmd.Parameters.Add(new SqlParameter("@callSID", callSID));
                if (!string.IsNullOrEmpty(to))
                    cmd.Parameters.Add(new SqlParameter("@to", to));

                cmd.CommandType = CommandType.StoredProcedure;
                connection.Open();
                return GetTwilioPhoneCallContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Fetches one call by call SID within an account. It returns a new, empty container when
        /// no row matches.
        /// </summary>
        public override TwilioPhoneCallContainer PhoneCallByCallSID(int accountId, string callSID)
        {
            TwilioPhoneCallContainer returnContainer = new TwilioPhoneCallContainer();
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneCall_GetByCallSID", connection);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@callSID", callSID));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)ExecuteReader(cmd);
                if (reader.HasRows)
                {
                    reader.Read();
                    returnContainer = GetTwilioPhoneCallContainerFromDataReader(reader);
                }
            }
            return returnContainer;
        }

        /// <summary>
        /// Inserts a call record and returns its id. It returns 0 when the mapper gives null or a
        /// container whose Id is 0.
        /// </summary>
        public override int PhoneCallInsert(int leadId, int leadSourceId, string statusText, int callDuration, int callActualDuration,
            string callSID, string recordingSID, string recordingUrl, DateTime timeStamp)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneCall_Insert", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@statusText", statusText));
                // Durations of 0 or less are omitted. A call with no measured length therefore
                // gets the procedure's default instead of 0.
                if (callDuration > 0)
                    cmd.Parameters.Add(new SqlParameter("@callDuration", callDuration));
                if (callActualDuration > 0)
                    cmd.Parameters.Add(new SqlParameter("@callActualDuration", callActualDuration));
                cmd.Parameters.Add(new SqlParameter("@callSID", callSID));
                if (!string.IsNullOrEmpty(recordingSID))
                    cmd.Parameters.Add(new SqlParameter("@recordingSID", recordingSID));
                if (!string.IsNullOrEmpty(recordingUrl))
                    cmd.Parameters.Add(new SqlParameter("@recordingUrl", recordingUrl));
                // The timestamp is sent only when it lies strictly between the DateTime extremes.
                // Otherwise the procedure picks its own time.
                if (timeStamp > DateTime.MinValue && timeStamp < DateTime.MaxValue)
                    cmd.Parameters.Add(new SqlParameter("@timeStamp", timeStamp));

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                reader.Read();
                TwilioPhoneCallContainer ret = GetTwilioPhoneCallContainerFromDataReader(reader);
                // The chain maps null to 0 and otherwise returns Id. For example, a mapped Id of
                // 315 returns 315, and a null container returns 0.
                return ret == null ? 0 : ret.Id == 0 ? 0 : ret.Id;
            }
        }

        /// <summary>
        /// Updates cost and full duration of a call identified by account and call SID. The
        /// affected-row count is discarded.
        /// </summary>
        public override void UpdateCallDetails(int accountId, string callSid, double cost, int fullDuration)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_PhoneCalls_UpdateTwilioDetails", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@callSid", callSid));
                // The cost is stored as its absolute value. For example, -0.0085 is sent as
                // 0.0085, and 0.0085 stays as it is.
                cmd.Parameters.Add(new SqlParameter("@cost", (cost < 0 ? cost*-1 : cost)));
                cmd.Parameters.Add(new SqlParameter("@fullDuration", fullDuration));

                connection.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Updates a call record for a lead and account with whichever details are set. It returns
        /// true when at least one row is affected.
        /// </summary>
        public override bool PhoneCallUpdate(long leadId, int accountId, int activityId, int callId, int repId, string callSid, int callDuration,
            string recordingSid, string recordingUrl, int? status)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioPhoneCall_Update", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                // Positive ids and non-empty strings count as set. The procedure receives only
                // those values together with the lead and the account.
                if (activityId > 0) cmd.Parameters.Add(new SqlParameter("@activityId", activityId));
                if (!string.IsNullOrEmpty(callSid)) cmd.Parameters.Add(new SqlParameter("@callSid", callSid));
                if (callId > 0) cmd.Parameters.Add(new SqlParameter("@callId", callId));
                if (callDuration > 0) cmd.Parameters.Add(new SqlParameter("@callDuration", callDuration));
                if (repId > 0) cmd.Parameters.Add(new SqlParameter("@repId", repId));
                if (!string.IsNullOrEmpty(recordingSid)) cmd.Parameters.Add(new SqlParameter("@recordingSid", recordingSid));
                if (!string.IsNullOrEmpty(recordingUrl)) cmd.Parameters.Add(new SqlParameter("@recordingUrl", recordingUrl));
                // Any status value, including 0, is sent when the nullable has a value.
                if (status.HasValue) cmd.Parameters.Add(new SqlParameter("@status", status.Value));

                connection.Open();
                return ExecuteNonQuery(cmd) > 0;
            }
        }

        /// <summary>
        /// Writes a call into the temporary call table with its account, call SID, called number
        /// and timestamp. The row count is discarded.
        /// </summary>
        public override void PhoneCallInsertTemporary(int accountId, string callSid, string called, DateTime timestamp)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Temp_PhoneCallsInsert", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@callSid", callSid));
                cmd.Parameters.Add(new SqlParameter("@phone", called));
                cmd.Parameters.Add(new SqlParameter("@callTimeStamp", timestamp));

                connection.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Logs a sent message for a lead and returns the value the procedure puts in its
        /// ReturnValue output parameter.
        /// </summary>
        public override int InsertSentTwilioMessageLog(long leadId, int messageTypeId, string status, string toNumber, string fromNumber, 
            string message, string messageSID)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Log_Twilio_Msg_ADD", connection);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@msgTypeId", messageTypeId));
                cmd.Parameters.Add(new SqlParameter("@status", status));
                cmd.Parameters.Add(new SqlParameter("@toPhone", toNumber));
                cmd.Parameters.Add(new SqlParameter("@fromPhone", fromNumber));
                // Null message text and null SID are replaced with empty strings, so the procedure
                // always receives a non-null value for both.
                cmd.Parameters.Add(new SqlParameter("@msg", (string.IsNullOrEmpty(message) ? string.Empty : message)));
                cmd.Parameters.Add(new SqlParameter("@extSystemId", (string.IsNullOrEmpty(messageSID) ? string.Empty : messageSID)));

                // An output parameter named ReturnValue starts at 0. The procedure overwrites it,
                // and ExecuteScalar's own result is not used.
                SqlParameter returnParameter = new SqlParameter { Direction = ParameterDirection.Output, ParameterName = "ReturnValue", Value = 0 };
                cmd.Parameters.Add(returnParameter);
                cmd.CommandType = CommandType.StoredProcedure;
                connection.Open();
                ExecuteScalar(cmd);
                // The unboxing cast requires the procedure to leave an int in ReturnValue.
                int result = (int)returnParameter.Value;

                return result;
            }
        }

        /// <summary>
        /// Calls the same logging procedure with an appointment-oriented parameter set (account,
        /// appointment id and time, activity type, text). It returns the ReturnValue output the
        /// same way as the message log.
        /// </summary>
        public override int Twilio_Sms_LeadActivity_And_SessionLookup_Add(long leadId, int accountId, string toNumber, long apptId, DateTime apptTimeStamp, 
            int activityTypeId, string message)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Log_Twilio_Msg_ADD", connection);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@appointmentId", apptId));
                cmd.Parameters.Add(new SqlParameter("@toPhone", toNumber));
                cmd.Parameters.Add(new SqlParameter("@appointmentDatetime", apptTimeStamp));
                cmd.Parameters.Add(new SqlParameter("@activityType", activityTypeId));
                cmd.Parameters.Add(new SqlParameter("@smsTxt", message));

                // The output parameter follows the same ReturnValue convention as in
                // InsertSentTwilioMessageLog.
                SqlParameter returnParameter = new SqlParameter { Direction = ParameterDirection.Output, ParameterName = "ReturnValue", Value = 0 };
                cmd.Parameters.Add(returnParameter);
                cmd.CommandType = CommandType.StoredProcedure;
                connection.Open();
                ExecuteScalar(cmd);
                int result = (int)returnParameter.Value;

                return result;
            }
        }

        /// <summary>
        /// Updates an appointment's confirmation activity for a lead. A new message is sent only
        /// when it is non-empty.
        /// </summary>
        public override bool AppointmentConfirmation_Update(long leadId, long activityId, long appointmentId, int activityTypeId, string newMessage)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Lead_Appointment_UPDATE", connection);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@leadActivityId", activityId));
                cmd.Parameters.Add(new SqlParameter("@activityTypeId", activityTypeId));
                cmd.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                if (!string.IsNullOrEmpty(newMessage)) cmd.Parameters.Add(new SqlParameter("@msg", newMessage));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // The scalar result is ignored. The method returns true whenever execution does
                // not throw, and exceptions propagate to the caller.
                ExecuteScalar(cmd);

                return true;
            }
        }

        /// <summary>
        /// Reports whether the appointment of a lead is managed. Any row at all counts as true,
        /// whatever its columns hold.
        /// </summary>
        public override bool AppointmentConfirmation_IsManaged(long leadId, long appointmentId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Lead_Appointment_IsManaged", connection);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // HasRows needs the SqlDataReader cast. No row is read, because only the presence
                // of a row matters.
                return ((SqlDataReader)ExecuteReader(cmd)).HasRows;
            }
        }

                #endregion


        #region twilio sms session calls

        /// <summary>
        /// Fetches the SMS session for a lead's phone number within an account. It maps the first
        /// row after an unchecked Read.
        /// </summary>
        public override TwilioSmsSessionContainer GetSessionByLeadPhoneNumber(string leadPhone, int accountId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioSmsSession_RetrieveByPhoneTo", connection);
                cmd.Parameters.Add(new SqlParameter("@phoneTo", leadPhone));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = ExecuteReader(cmd);
                reader.Read();
                return GetTwilioSmsSessionContainerContainerFromDataReader(reader);
            }
        }

        /// <summary>
        /// Inserts or updates an SMS session from the container's fields and returns the
        /// procedure's result. The result is 0 when no row comes back or when execution or
        /// conversion throws.
        /// </summary>
        public override int AddUpdateSession(TwilioSmsSessionContainer container)
        {
            int result = 0;
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TwilioSmsSession_AddUpdate", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                // An Int output parameter named @result is declared before the input parameters,
                // since its position in the collection does not matter for a stored procedure
                // call.
                var returnParam = new SqlParameter("@result", SqlDbType.Int);
                returnParam.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(returnParam);
                // The container's Id is always sent, so the procedure chooses between insert and
                // update from the values it receives.
                cmd.Parameters.Add(new SqlParameter("@Id", container.Id));
                cmd.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                cmd.Parameters.Add(new SqlParameter("@activityId", container.ActivityId));
                cmd.Parameters.Add(new SqlParameter("@appointmentId", container.AppointmentId));
                cmd.Parameters.Add(new SqlParameter("@toPhone", container.ToPhoneNumber));
                cmd.Parameters.Add(new SqlParameter("@conversationTypeId", container.SmsConversationType));
                cmd.Parameters.Add(new SqlParameter("@conversationStateId", container.ConversationState));

                connection.Open();
                try
                {
                    SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                    if (dr.HasRows)
                    {
                        dr.Read();
                        // The result is read from a result-set column literally named "@result" in
                        // the first row. The output parameter's Value is not consulted.
                        result = Convert.ToInt32(dr["@result"].ToString());
                    }
                }
                catch (Exception )
                {
                    result = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one TLS test row for a lead with its success flag, message and location. These
        /// parameter names carry no @ prefix.
        /// </summary>
        public override void InsertTLSTest(TLSTestContainer container)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TLSTest_Insert", connection);

                cmd.Parameters.Add(new SqlParameter("leadId", container.LeadId));
                cmd.Parameters.Add(new SqlParameter("successful", container.Successful));
                cmd.Parameters.Add(new SqlParameter("message", container.Message));
                cmd.Parameters.Add(new SqlParameter("location", container.Location));
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // ExecuteReader runs the insert, and the returned reader is not used.
                ExecuteReader(cmd);
            }
        }

        public override List<TLSTestContainer> RetrieveTLSTests(int pageIndex, int pageSize)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TLSTests_Retrieve", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@index", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@size", pageSize));

                connection.Open();
                return GetTLSTestContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Runs the purge procedure for TLS test rows with no parameters. The call returns nothing
        /// to the caller.
        /// </summary>
        public override void PurgeTLSTests()
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TLSTest_Purge", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                connection.Open();
                ExecuteReader(cmd);
            }
        }

        #endregion


    }
}
