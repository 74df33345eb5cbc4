/*
 * Implements the lead-data operations of LeadDetailsProvider against SQL Server. Each public
 * method opens its own SqlConnection from the inherited ConnectionString and fills a command with
 * SqlParameters. Apart from RunSql, which runs command text, each command is a stored procedure.
 * The command then goes to ExecuteReader, ExecuteScalar or ExecuteNonQuery. Rows are turned into
 * containers by the Get...FromDataReader mapping helpers, and values a procedure reports back are
 * read from output parameters once execution ends. Optional inputs are marked by sentinel values
 * such as ids of zero, empty strings or DateTime.MinValue, which make the matching parameter be
 * left off. Apart from the connection string the class shares no state between calls, so its
 * methods need no particular calling order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// This class is an implementation of the 'LeadDetailsProvider' abstract class for the SQL Server provider.
    /// </summary>
    public class SqlLeadDetailsProvider : LeadDetailsProvider
    {
        /// <summary>
        /// Decides whether a caller-supplied name is worth sending as a search parameter. It
        /// returns false for null, blank or numeric text and for a fixed set of placeholder words
        /// and US state names or codes, and true otherwise. The check compares the whole trimmed,
        /// lower-cased value, so only an exact match is rejected. For example "New York" is
        /// rejected but "New York City" passes.
        /// </summary>
        private bool ValidName(string name)
        {
            // Null is turned into an empty string before Trim, so a null name flows into the same
            // empty check as "" or "   " instead of throwing.
            name = (name ?? String.Empty).Trim();
            bool validName = false;
            // After trimming, whitespace-only input is empty here and is reported invalid without
            // any further comparisons.
            if (String.IsNullOrEmpty(name))
            {
                return validName;
            }

            // Lower-casing lets the literal list below be written once in lower case and still
            // match "TX", "Tx" or "tx".
            name = name.ToLower();
            double numName = 0;
            // Any text that parses as a double is treated as a non-name. With the default number
            // styles that includes "42", "3.5", "1,000" and "1e5", so a value like " 555 " from a
            // caller-id field is rejected once it is trimmed.
            if (double.TryParse(name,out numName))
            {
                return validName;
            }

            // Exact-match blacklist: generic caller-id words such as "unknown" or "wireless",
            // company words such as "inc", and state codes and names. For example "TX " trims and
            // lowers to "tx" and returns false. "Texas" becomes "texas" and also returns false.
            // "Tex" matches nothing and falls through to true.
            if (name.Equals("caller") || name.Equals("call") 
                || name.Equals("cell")|| name.Equals("wireless") || name.Equals("phone")
                || name.Equals("notavailable") || name.Equals("unavailable") || name.Equals("unknown")
                    || name.Equals("hospice") || name.Equals("inc") || name.Equals("company")
                 || name.Equals("ak") || name.Equals("ar")  || name.Equals("az") || name.Equals("ca")
                || name.Equals("co") || name.Equals("ct") || name.Equals("de") || name.Equals("dc")
                || name.Equals("fl") || name.Equals("ga") || name.Equals("hi") || name.Equals("id")
                 || name.Equals("il") || name.Equals("in") || name.Equals("ia") || name.Equals("ks")
                || name.Equals("ky") || name.Equals("la") || name.Equals("me") || name.Equals("md")
                || name.Equals("ma") || name.Equals("mi") || name.Equals("mn") || name.Equals("ms")
                 || name.Equals("mo") || name.Equals("mt") || name.Equals("ne") || name.Equals("nv")
                 || name.Equals("nh") || name.Equals("nj") || name.Equals("nm") || name.Equals("ny")
                 || name.Equals("nc") || name.Equals("nd") || name.Equals("oh") || name.Equals("ok")
                || name.Equals("or") || name.Equals("pa") || name.Equals("ri") || name.Equals("sc")
                || name.Equals("sd") || name.Equals("tn") || name.Equals("tx") || name.Equals("ut")
                 || name.Equals("vt") || name.Equals("va") || name.Equals("wa") || name.Equals("wv")
                 || name.Equals("wi") || name.Equals("wy") || name.Equals("alabama") || name.Equals("arkansas")
                 || name.Equals("alaska") || name.Equals("arizona") || name.Equals("arkansas") || name.Equals("california")
                || name.Equals("colorado") || name.Equals("connecticut") || name.Equals("delaware") || name.Equals("florida")
                || name.Equals("hawaii") || name.Equals("idaho") || name.Equals("illinois") || name.Equals("indiana")
                 || name.Equals("iowa") || name.Equals("kansas") || name.Equals("kentucky") || name.Equals("louisiana")
                || name.Equals("maine") || name.Equals("maryland") || name.Equals("massachusetts") || name.Equals("michigan")
                || name.Equals("minnesota") || name.Equals("mississippi") || name.Equals("missouri") || name.Equals("nebraska")
                 || name.Equals("nevada") || name.Equals("new hampshire") || name.Equals("new jersey") || name.Equals("new mexico")
                 || name.Equals("new york") || name.Equals("north carolina") || name.Equals("north dakota") || name.Equals("ohio")
                 || name.Equals("oklahoma") || name.Equals("oregon") || name.Equals("pennsylvania") || name.Equals("rhode island")
                || name.Equals("south carolina") || name.Equals("south dakota") || name.Equals("tennessee") || name.Equals("texas")
                 || name.Equals("utah") || name.Equals("vermont") || name.Equals("west virginia") || name.Equals("wisconsin")
                 || name.Equals("wyoming") || name.Equals("wy") || name.Equals("wy")
                )
            {
                return validName;
            }
            // Reached only when the name is non-empty, non-numeric and not in the list.
            return true;
        }

        #region Select
        /// <summary>
        /// Chooses a stored procedure by messageTypeId and returns the mapped rows for the account.
        /// Only ids 1 and 7 reach the database. Every other id returns an empty list without
        /// opening a connection.
        /// </summary>
        public override List<LeadHL7SummaryContainer> GetForHL7(int accountId, int messageTypeId)
        {
            List<LeadHL7SummaryContainer> list = new List<LeadHL7SummaryContainer>();

            // This initial value is overwritten by case 1 and is never used by any other path,
            // because every other case returns before the command is built.
            string messageTypeLabel = "SP_PELVELIN_HL7_RetrievePushedLeads";
            // Worked cases: messageTypeId 1 selects the pushed-leads procedure, 7 selects the
            // pushed-appointments procedure, and 2 through 6 or any other number (0, 8, -1) return
            // the empty list created above.
            switch (messageTypeId)
            {
                case 1:
                    messageTypeLabel = "SP_PELVELIN_HL7_RetrievePushedLeads";
                    break;

                case 7:
                    messageTypeLabel = "SP_PELVELIN_HL7_RetrievePushedAppts";
                    break;

                // Ids 2 to 6 are listed explicitly but behave exactly like the default branch:
                // they return an empty list, not null.
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    return list;

                default:
                    return list;
            }

            // Disposing the connection at the end of this block closes it, and with it any reader
            // still open on it, so the list must be fully built inside the block.
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
            SqlCommand cmd = new SqlCommand(messageTypeLabel, conn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
            conn.Open();

            // The cast to SqlDataReader is what gives access to HasRows, which the IDataReader
            // interface does not expose.
            SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

            // With no rows the mapper is skipped and the empty list from the top of the method is
            // returned, so callers can rely on a non-null list.
            if (dr.HasRows)
            {
                list = GetLeadHL7SummaryContainerCollectionFromDataReader(dr);
            }
            }
            return list;
        }

        /// <summary>
        /// Looks up one lead by id within an account. It returns the first row mapped to a
        /// LeadDetailsContainer, or a fresh empty container when the procedure returns no rows. A
        /// miss is therefore never signalled by null.
        /// </summary>
        public override LeadDetailsContainer GetByLeadId(long leadId, int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_RetrieveById", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    // Read positions the reader on the first row before it is handed to the
                    // single-row mapper. Any further rows are ignored.
                    dr.Read();
                    return GetLeadDetailsContainerFromDataReader(dr);
                }
                else
                {
                    // A default-constructed container stands for "not found". Callers have to test
                    // its fields rather than compare it with null.
                    return new LeadDetailsContainer();
                }
            }
        }

        /// <summary>
        /// Same shape as GetByLeadId, but the key is the external HL7 id string together with the
        /// account. An empty container comes back when nothing matches.
        /// </summary>
        public override LeadDetailsContainer RetrieveByHL7Id(string hl7Id, int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_RetrieveByHL7Id", conn);
                cmd.Parameters.Add(new SqlParameter("@hl7Id", hl7Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    dr.Read();
                    return GetLeadDetailsContainerFromDataReader(dr);
                }
                else
                {
                    return new LeadDetailsContainer();
                }
            }
        }

        /// <summary>
        /// Returns the view-model form of a lead for display. It uses the same first-row-or-empty
        /// rule as the other single-lead lookups, but maps with the view-container mapper.
        /// </summary>
        public override LeadDetailsViewContainer GetDetailViewByLeadId(long leadId, int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetailsView_RetrieveById", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    dr.Read();
                    return GetLeadDetailsViewContainerFromDataReader(dr);
                }
                return new LeadDetailsViewContainer();
            }
        }

        /// <summary>
        /// Same single-row lookup as GetByLeadId, but against the IgnoreStatus procedure. The C#
        /// side is otherwise identical: first row, or an empty container on no rows.
        /// </summary>
        public override LeadDetailsContainer RetreiveLeadByLeadId_IgnoreStatus(long leadId, int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd =
                    new SqlCommand("SP_PELVELIN_LeadDetails_RetrieveById_IgnoreStatus", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    dr.Read();
                    return GetLeadDetailsContainerFromDataReader(dr);
                }
                
                return new LeadDetailsContainer();
            }
        }

        /// <summary>
        /// Finds a lead from phone-call data. The phone number is always sent. A first or last name
        /// is sent only when ValidName accepts it, so placeholder caller-id text such as "WIRELESS
        /// CALLER" parts or a state code never narrows the search.
        /// </summary>
        public override LeadDetailsContainer GetByPhoneCallDetails(int accountId, string firstName, string lastName, string phoneNumber)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Lead_Details_Get_By_PhoneCall_Details", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                // ValidName works on a trimmed copy, but the untrimmed original is what gets sent.
                // For example " Ann " passes the check and is sent with its spaces.
                if (ValidName(firstName))
                {
                    cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                }
                // The last name is judged on its own, so a call can send a first name only, a last
                // name only, both, or neither.
                if (ValidName(lastName))
                {
                    cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                }
                cmd.Parameters.Add(new SqlParameter("@phoneNumber", phoneNumber));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                // The reader is kept as IDataReader because HasRows is not consulted here. Read is
                // called directly and the mapper reads whatever row that leaves current.
                IDataReader dr = ExecuteReader(cmd);
                dr.Read();
                return GetLeadDetailsContainerFromDataReader(dr);
            }
        }

        /// <summary>
        /// Returns one page of an account's leads, filtered by the deleted flag, and reports the
        /// unpaged row count through the out parameter.
        /// </summary>
        public override List<LeadDetailsContainer> GetByAccountId(int accountId, bool isDeleted, int pageIndex, int pageSize, out int totalCount)
        {
            List<LeadDetailsContainer> list = new List<LeadDetailsContainer>();
            // The out parameter must be definitely assigned before the method can return, so it
            // starts at 0 and is replaced from the procedure's output later.
            totalCount = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Leads_Get_By_AccountId", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    totalCount = 0;
                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    cmd.Parameters.Add(new SqlParameter("@isDeleted", isDeleted));
                    cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                    cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                    // The parameter is built from the int 0, so SqlClient infers an Int type for
                    // it. Marking it Output lets the procedure write the total back into Value.
                    var totalCountParam = new SqlParameter("@totalCount", totalCount)
                    {
                        Direction = ParameterDirection.Output
                    };
                    cmd.Parameters.Add(totalCountParam);
                    conn.Open();

                    SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                    if (dr.HasRows)
                    {
                        list = GetLeadDetailsContainerCollectionFromDataReader(dr);
                    }
                    // The total comes back once the reader is closed.
                    dr.Close();
                    // The unboxing cast expects an int. If the procedure leaves @totalCount NULL,
                    // Value holds DBNull and this cast throws InvalidCastException.
                    totalCount = (int)totalCountParam.Value;
            }
            return list;
        }

        /// <summary>
        /// Asks the database for leads that might duplicate the supplied person. All string fields
        /// are sent as given, even when empty. A null argument becomes a parameter whose Value is
        /// null, which SqlClient treats like an omitted parameter rather than SQL NULL.
        /// </summary>
        public override List<LeadDetailsContainer> GetPossibleDuplicates(int accountId, string firstName,
            string lastName, string emailAddress, string phone1, string phone2, DateTime dob, string hl7Id)
        {
            List<LeadDetailsContainer> list = new List<LeadDetailsContainer>();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_RetrievePossibleMatches", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                    cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                    cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                    cmd.Parameters.Add(new SqlParameter("@phone1", phone1));
                    cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                    // Only a real date of birth is sent. default(DateTime) equals
                    // DateTime.MinValue, which lies below the range of SQL Server's datetime type
                    // that a DateTime parameter maps to by default, so sending it would fail.
                    if (dob > DateTime.MinValue)
                    {
                        cmd.Parameters.Add(new SqlParameter("@dob", dob));
                    }
                    cmd.Parameters.Add(new SqlParameter("@hl7Id", hl7Id));
                    conn.Open();

                    SqlDataReader dr = (SqlDataReader) ExecuteReader(cmd);

                    if (dr.HasRows)
                    {
                        list = GetLeadDetailsContainerCollectionFromDataReader(dr);
                    }
            }
            return list;
        }

        /// <summary>
        /// Looks for leads matching data gathered from a phone call. Each of first name, last name
        /// and phone is sent only when non-empty. Omitting a parameter makes the procedure use its
        /// declared default, and if it has none SQL Server raises an error.
        /// </summary>
        public override List<LeadDetailsContainer> FindExistingTwilioLead(int accountId, string firstName,
            string lastName, string phone)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_RetrieveByTwilioData", conn);
                // The command gets five seconds instead of the SqlCommand default of thirty. A
                // slow match raises a timeout SqlException to the caller rather than holding up
                // the call flow.
                cmd.CommandTimeout = 5;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                if (!String.IsNullOrEmpty(firstName))
                {
                    cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                }
                if (!String.IsNullOrEmpty(lastName))
                {
                    cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                }
                if (!String.IsNullOrEmpty(phone))
                {
                    cmd.Parameters.Add(new SqlParameter("@phone", phone));
                }
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                // The reader is passed straight to the collection mapper without a HasRows check,
                // so that helper receives the reader before any Read and decides what an empty
                // result yields.
                return GetLeadDetailsContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Matches incoming lead data against existing leads of the account. Any empty name, phone,
        /// second phone or email is left off the command so it does not take part in the match.
        /// </summary>
        public override List<LeadDetailsContainer> FindExistingLead(int accountId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string hl7Id)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_RetrieveByLeadData", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The String.IsNullOrEmpty test treats null and "" alike. Unlike ValidName,
                // whitespace-only text such as " " still counts as a value and is sent.
                if (!String.IsNullOrEmpty(firstName))
                {
                    cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                }
                if (!String.IsNullOrEmpty(lastName))
                {
                    cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                }
                if (!String.IsNullOrEmpty(phone))
                {
                    cmd.Parameters.Add(new SqlParameter("@phone", phone));
                }
                if (!String.IsNullOrEmpty(phone2))
                {
                    cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                }
                if (!String.IsNullOrEmpty(emailAddress))
                {
                    cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                }
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                return GetLeadDetailsContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        public override List<LeadDetailsContainer> FindExistingHL7Lead(int accountId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string hl7Id)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_RetrieveByHL7LeadData", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                if (!String.IsNullOrEmpty(firstName))
                {
                    cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                }
                if (!String.IsNullOrEmpty(lastName))
                {
                    cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                }
                if (!String.IsNullOrEmpty(phone))
                {
                    cmd.Parameters.Add(new SqlParameter("@phone", phone));
                }
                if (!String.IsNullOrEmpty(phone2))
                {
                    cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                }
                if (!String.IsNullOrEmpty(emailAddress))
                {
                    cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                }
                // Sending the HL7 id only when non-empty lets callers without an HL7 id fall back
                // to matching on the contact fields alone.
                if (!String.IsNullOrEmpty(hl7Id))
                {
                    cmd.Parameters.Add(new SqlParameter("@hl7Id", hl7Id));
                }
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                return GetFullLeadDetailsContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Same inputs as FindExistingHL7Lead, but calls the possible-match procedure and maps each
        /// row to a LeadPossibleDuplicateContainer instead of a lead container.
        /// </summary>
        public override List<LeadPossibleDuplicateContainer> FindPossibleMatch(int accountId, string firstName,
            string lastName, string phone, string phone2, string emailAddress, string hl7Id)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_FindPossibleHL7Match", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                if (!String.IsNullOrEmpty(firstName))
                {
                    cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                }
                if (!String.IsNullOrEmpty(lastName))
                {
                    cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                }
                if (!String.IsNullOrEmpty(phone))
                {
                    cmd.Parameters.Add(new SqlParameter("@phone", phone));
                }
                if (!String.IsNullOrEmpty(phone2))
                {
                    cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                }
                if (!String.IsNullOrEmpty(emailAddress))
                {
                    cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                }
                if (!String.IsNullOrEmpty(hl7Id))
                {
                    cmd.Parameters.Add(new SqlParameter("@hl7Id", hl7Id));
                }
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                return GetLeadPossibleDuplicateContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Pages through an account's clone records, with caller-chosen sort column and direction
        /// passed through as strings, and returns the full count through totalCount.
        /// </summary>
        public override List<CloneDetailsContainer> RetrieveClonesByAccountId(int accountId, bool isDeleted,
            string sortBy, string sortDirection, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_CloneDetails_GetByAccountId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                totalCount = 0;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@isDeleted", isDeleted));
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                cmd.Parameters.Add(new SqlParameter("@sortBy", sortBy));
                cmd.Parameters.Add(new SqlParameter("@sortDirection", sortDirection));
                // As in GetByAccountId, the output parameter takes an Int type from its initial
                // value 0.
                var totalCountParam = new SqlParameter("@totalCount", totalCount) { Direction = ParameterDirection.Output };
                cmd.Parameters.Add(totalCountParam);
                conn.Open();

                IDataReader dr = ExecuteReader(cmd);
                List<CloneDetailsContainer> list = GetCloneDetailsContainerCollectionFromDataReader(dr);
                // Output parameter values reach SqlClient only after the result set is consumed,
                // so the reader is closed before @totalCount is read. Reading it earlier could see
                // the initial value instead.
                dr.Close();
                totalCount = (int)totalCountParam.Value;
                return list;
            }
        }

        /// <summary>
        /// Runs the lead search procedure with the raw query text for type-ahead lookups and maps
        /// every returned row. An empty query is sent as an empty string, and a null one as a
        /// parameter with a null Value.
        /// </summary>
        public override List<LeadDetailsContainer> AutoComplete(int accountId, string query)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_Search", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@search", query));
                conn.Open();

                return GetLeadDetailsContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        public override List<LeadDetailsContainer> GetLeadList(int accountId, int leadId, int customerId, string leadName
            , int leadStatus, DateTime from, DateTime to, string sort, int orderBy, string filterBy,
            int leadType, bool isVoiceStar, int hearSourceId, int leadSourceId, int viewOption,
            int pageIndex, int pageSize, out int totalCount)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Get_View_Patient_Leads_New_Test", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                totalCount = 0;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@intLeadID", leadId));
                // leadName feeds @strCustomerName. Note that it is added before @intCustomerID,
                // but stored-procedure parameters are bound by name, so the order of these Add
                // calls does not matter.
                cmd.Parameters.Add(new SqlParameter("@strCustomerName", leadName));
                cmd.Parameters.Add(new SqlParameter("@intCustomerID", customerId));
                cmd.Parameters.Add(new SqlParameter("@intLeadStatus", leadStatus));
                // Unlike most methods here, the dates are sent unconditionally. A from or to value
                // left at DateTime.MinValue would be out of range for SQL Server's datetime type.
                cmd.Parameters.Add(new SqlParameter("@dtFromDate", from));
                cmd.Parameters.Add(new SqlParameter("@dtToDate", to));
                cmd.Parameters.Add(new SqlParameter("@strSortVal", sort));
                cmd.Parameters.Add(new SqlParameter("@intOrderBy", orderBy));
                cmd.Parameters.Add(new SqlParameter("@strFilter", filterBy));
                cmd.Parameters.Add(new SqlParameter("@intLeadType", leadType));
                cmd.Parameters.Add(new SqlParameter("@IsVoiceStar", isVoiceStar));
                cmd.Parameters.Add(new SqlParameter("@HearSourceID", hearSourceId));
                cmd.Parameters.Add(new SqlParameter("@LeadSourceID", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@ViewOption", viewOption));
                cmd.Parameters.Add(new SqlParameter("@Pag", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@Records", pageSize));
                var totalCountParam = new SqlParameter("@totalCount", totalCount) { Direction = ParameterDirection.Output };
                cmd.Parameters.Add(totalCountParam);
                conn.Open();

                IDataReader dr = ExecuteReader(cmd);
                List<LeadDetailsContainer> list = GetLeadDetailsContainerCollectionFromDataReader(dr);
                // The reader is closed before the output count is read, for the same reason as in
                // RetrieveClonesByAccountId.
                dr.Close();
                totalCount = (int)totalCountParam.Value;
                return list;
            }
        }

        /// <summary>
        /// Executes the supplied text as a command and maps any rows with the lead-details
        /// collection mapper. With no rows the empty list created first is returned.
        /// </summary>
        public override List<LeadDetailsContainer> RunSql(string sql)
        {
            List<LeadDetailsContainer> list = new List<LeadDetailsContainer>();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(sql, conn);
                cmd.CommandType = CommandType.Text;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    list = GetLeadDetailsContainerCollectionFromDataReader(dr);
                }
            }
            return list;
        }

        /// <summary>
        /// Loads a lead's communication-preference row for an account. It returns a fresh empty
        /// container when none exists, so a lead without saved preferences looks like one with
        /// default values.
        /// </summary>
        public override LeadCommPreferenceContainer RetrieveCommPreferencesByLeadId(long leadId, int accountId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_CommPreferencesByLeadId", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    dr.Read();
                    return GetLeadCommPreferenceContainerFromDataReader(dr);
                }
                else
                {
                    return new LeadCommPreferenceContainer();
                }
            }
        }

        public override List<LeadIdsByPhoneNoContainer> RetrieveLeadIdsByPhoneNo(string phoneno, int accountId)
        {
            List<LeadIdsByPhoneNoContainer> list = new List<LeadIdsByPhoneNoContainer>();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadId_Get_ByPhoneNo", conn);
                cmd.Parameters.Add(new SqlParameter("@PhoneNo", phoneno));
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader) ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    list = GetLeadLeadIdsByPhoneNoCollectionFromDataReader(dr);
                }
            }
            return list;
        }
        #endregion

        #region Insert
        public override long LeadCommPreference_AddUpdate(LeadCommPreferenceContainer container)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_CommPreferences_AddUpdate", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                // Each flag is sent as its ToString text, so the procedure receives strings rather
                // than bit values. For a bool that text is "True" or "False".
                cmd.Parameters.Add(new SqlParameter("@okayToEmail", container.OkayToEmail.ToString()));
                cmd.Parameters.Add(new SqlParameter("@okayToEmail_Marketing", container.OkayToEmail_Marketing.ToString()));
                cmd.Parameters.Add(new SqlParameter("@okayToEmail_Transactional", container.OkayToEmail_Transactional.ToString()));
                cmd.Parameters.Add(new SqlParameter("@okayToText", container.OkayToText.ToString()));
                cmd.Parameters.Add(new SqlParameter("@okayToText_Marketing", container.OkayToText_Marketing .ToString()));
                cmd.Parameters.Add(new SqlParameter("@okayToText_Transactional", container.OkayToText_Transactional.ToString()));
                cmd.Parameters.Add(new SqlParameter("@okayToVoice", container.OkayToVoice.ToString()));
                cmd.Parameters.Add(new SqlParameter("@okayToVoice_Marketing", container.OkayToVoice_Marketing.ToString()));
                cmd.Parameters.Add(new SqlParameter("@okayToVoice_Transactional", container.OkayToVoice_Transactional.ToString()));
                // The output parameter needs an explicit DbType because nothing else tells
                // SqlClient its type. Setting Value to 0 gives it a starting value.
                SqlParameter r0 = new SqlParameter();
                r0.Direction = ParameterDirection.Output;
                r0.DbType = System.Data.DbType.Int64;
                r0.ParameterName = "@result";
                r0.Value = 0;
                cmd.Parameters.Add(r0);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                // ExecuteScalar's return value is discarded. The result the caller gets comes only
                // from the output parameter once the command completes.
                ExecuteScalar(cmd);
                // If the procedure leaves @result NULL, Value is DBNull and Convert.ToInt64
                // throws. Otherwise the returned number is whatever the procedure assigned.
                return Convert.ToInt64(r0.Value);
            }
        }

        public override long LeadIdsByPhoneNo_Update(string phoneno, int accountid)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_DonotText_Update_ByPhoneNo", conn);
                cmd.Parameters.Add(new SqlParameter("@PhoneNo", phoneno));
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountid));
                SqlParameter r0 = new SqlParameter();
                r0.Direction = ParameterDirection.Output;
                r0.DbType = System.Data.DbType.Int64;
                r0.ParameterName = "@result";
                r0.Value = 0;
                cmd.Parameters.Add(r0);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return Convert.ToInt64(r0.Value);
            }
        }

        /// <summary>
        /// Reads the maintenance data for one lead. Unlike the other single-lead reads it takes no
        /// account id. It returns an empty container when no row exists.
        /// </summary>
        public override LeadMaintenanceTableContainer MaintenanceDataRetrieve(long leadId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_RetrieveMaintenanceData", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    dr.Read();
                    return GetLeadMaintenanceTableContainerFromDataReader(dr);
                }
                return new LeadMaintenanceTableContainer();
            }
        }
        #endregion

        #region New Update Lead Code 
        /// <summary>
        /// Returns a page of not-qualified leads. Dates are passed as strings and sorting as column
        /// and direction strings, so whatever format the procedure expects must already be applied
        /// by the caller.
        /// </summary>
        public override List<NotQualifiedLeadContainer> NotQualifiedLead(int leadId, int accountId,
            int Status, int PageNo, int Records, string FromDate, string ToDate, string SortBy,
            string SortType, string CustomerName)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Not_qualified_Lead", conn);
                cmd.CommandType= CommandType.StoredProcedure;
                // A leadId of 0 or less leaves @intLeadID off, so the procedure applies its own
                // default for it.
                if (leadId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@intLeadID", leadId));
                }
                cmd.Parameters.Add(new SqlParameter("@intAccountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@intStatus", Status));
                cmd.Parameters.Add(new SqlParameter("@Pag", PageNo));
                cmd.Parameters.Add(new SqlParameter("@Records", Records));
                cmd.Parameters.Add(new SqlParameter("@dtFromDate", FromDate));
                cmd.Parameters.Add(new SqlParameter("@dtToDate", ToDate));
                cmd.Parameters.Add(new SqlParameter("@strSortBy", SortBy));
                cmd.Parameters.Add(new SqlParameter("@strSortType", SortType));
                cmd.Parameters.Add(new SqlParameter("@CustomerName", CustomerName));
                conn.Open();
                // The reader goes straight to the mapper, so an empty result is whatever that
                // helper returns for a reader with no rows.
                return GetNotQualifyLeadDetailsContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        public override long UpdateLeadDetails(updateleadContainer UpdateleadContainer)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadUpdate", conn);
                cmd.Parameters.Add(new SqlParameter("@intLeadID", UpdateleadContainer.LeadID));
                cmd.Parameters.Add(new SqlParameter("@intCustomerID", UpdateleadContainer.CustomerID));
                cmd.Parameters.Add(new SqlParameter("@strCustomerFirstName", UpdateleadContainer.FirstName));
                cmd.Parameters.Add(new SqlParameter("@strCustomerLastName", UpdateleadContainer.LastName));
                cmd.Parameters.Add(new SqlParameter("@strCustomerMail", UpdateleadContainer.Email));
                cmd.Parameters.Add(new SqlParameter("@strAddress", UpdateleadContainer.Address));
                cmd.Parameters.Add(new SqlParameter("@strCity", UpdateleadContainer.City));
                cmd.Parameters.Add(new SqlParameter("@intState", UpdateleadContainer.StateId));
                cmd.Parameters.Add(new SqlParameter("@strZipCode", UpdateleadContainer.ZipCode));
                cmd.Parameters.Add(new SqlParameter("@strGender", UpdateleadContainer.Gender));
                cmd.Parameters.Add(new SqlParameter("@strPhone1",UpdateleadContainer.Phone1));
                cmd.Parameters.Add(new SqlParameter("@strPhone2", UpdateleadContainer.Phone2));
                cmd.Parameters.Add(new SqlParameter("@strExtension", UpdateleadContainer.Extension));
                cmd.Parameters.Add(new SqlParameter("@intHearSourceID", UpdateleadContainer.HearSourceID));
                cmd.Parameters.Add(new SqlParameter("@strCustomerComments", UpdateleadContainer.CustomerComments));
                cmd.Parameters.Add(new SqlParameter("@intLocationID", UpdateleadContainer.LocationID));
                cmd.Parameters.Add(new SqlParameter("@intLeadActivityID", UpdateleadContainer.ActivityID));
                cmd.Parameters.Add(new SqlParameter("@intActivityRepID", UpdateleadContainer.ActivityRep));
                cmd.Parameters.Add(new SqlParameter("@intImageType", UpdateleadContainer.ImageType));
                cmd.Parameters.Add(new SqlParameter("@strStaffComments", UpdateleadContainer.StaffComments));
                cmd.Parameters.Add(new SqlParameter("@intActivityType", UpdateleadContainer.ActivityType));
                cmd.Parameters.Add(new SqlParameter("@DateofBirth", UpdateleadContainer.DateofBirth));
                cmd.Parameters.Add(new SqlParameter("@strPhoneExt2", UpdateleadContainer.PhoneExt2));
                cmd.Parameters.Add(new SqlParameter("@RequestDoctor", UpdateleadContainer.RequestDoctor));
                cmd.Parameters.Add(new SqlParameter("@RefferedBy", UpdateleadContainer.RefferedBy));
                cmd.Parameters.Add(new SqlParameter("@boolDontEmail", UpdateleadContainer.IsDontEmail));
                cmd.Parameters.Add(new SqlParameter("@boolSpanish", UpdateleadContainer.IsSpanish));
                cmd.Parameters.Add(new SqlParameter("@intContactStatus", UpdateleadContainer.ContactStatus));
                cmd.Parameters.Add(new SqlParameter("@strPatientDetails", UpdateleadContainer.PatientDetails));
                cmd.Parameters.Add(new SqlParameter("@boolNewsletter", UpdateleadContainer.IsNewsletter));
                cmd.Parameters.Add(new SqlParameter("@strCustomFields1", UpdateleadContainer.CustomFields1));
                cmd.Parameters.Add(new SqlParameter("@strCustomFields2", UpdateleadContainer.CustomFields2));
                cmd.Parameters.Add(new SqlParameter("@boolDontText", UpdateleadContainer.IsDontText));
                cmd.Parameters.Add(new SqlParameter("@intRequestDoctorID", UpdateleadContainer.RequestDoctorID));
                cmd.Parameters.Add(new SqlParameter("@strCustomFields3", UpdateleadContainer.CustomFields3));
                cmd.Parameters.Add(new SqlParameter("@LeadSourceID2",UpdateleadContainer.LeadSourceID2));
                // Int64 output parameter with a starting value of 0. The procedure's assignment
                // replaces it once ExecuteScalar has run.
                SqlParameter p0 = new SqlParameter();
                p0.Direction = ParameterDirection.Output;
                p0.DbType = System.Data.DbType.Int64;
                p0.ParameterName = "@result";
                p0.Value=0;
                cmd.Parameters.Add(p0);
                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                ExecuteScalar(cmd);
                // A NULL @result makes Value DBNull, and Convert.ToInt64 then throws rather than
                // returning 0.
                return Convert.ToInt64(p0.Value);
            }
        }

        public override long UpdateLeadDetailsForAppointment(updateleadAppointmentContainer updateleadAppointmentContainer)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadUpdate_Appointment", conn);
                cmd.Parameters.Add(new SqlParameter("@intLeadID", updateleadAppointmentContainer.LeadID));
                cmd.Parameters.Add(new SqlParameter("@intScheduleBy", updateleadAppointmentContainer.ScheduleBy));
                cmd.Parameters.Add(new SqlParameter("@dtScheduleDateTime", updateleadAppointmentContainer.ScheduleDateTime));
                cmd.Parameters.Add(new SqlParameter("@intDoctorID", updateleadAppointmentContainer.DoctorID));
                cmd.Parameters.Add(new SqlParameter("@intLocationID", updateleadAppointmentContainer.LocationID));
                cmd.Parameters.Add(new SqlParameter("@NeedSchTextReminder", updateleadAppointmentContainer.NeedSchTextReminder));
                cmd.Parameters.Add(new SqlParameter("@SchTextMobile", updateleadAppointmentContainer.TextMobile));
                cmd.Parameters.Add(new SqlParameter("@boolDontSchReminderMail", updateleadAppointmentContainer.DontSchReminderMail));
                cmd.Parameters.Add(new SqlParameter("@AppointmentType", updateleadAppointmentContainer.AppointmentType));
                cmd.Parameters.Add(new SqlParameter("@ProcedureID", updateleadAppointmentContainer.ProcedureID));
                cmd.Parameters.Add(new SqlParameter("@strLeadReschedule", updateleadAppointmentContainer.IsLeadReschedule));
                cmd.Parameters.Add(new SqlParameter("@strStaffComments", updateleadAppointmentContainer.StaffComments));
                cmd.Parameters.Add(new SqlParameter("@intLeadActivityID", updateleadAppointmentContainer.ActivityId));
                SqlParameter p0 = new SqlParameter();
                p0.Direction = ParameterDirection.Output;
                p0.DbType = System.Data.DbType.Int64;
                p0.ParameterName = "@result";
                p0.Value = 0;
                cmd.Parameters.Add(p0);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return Convert.ToInt64(p0.Value);
            }
        }

        public override long UpdateLeadDetailsForReminder(updateleadReminderContainer updateleadReminderContainer)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadUpdate_Reminder", conn);
                cmd.Parameters.Add(new SqlParameter("@intLeadID", updateleadReminderContainer.LeadID));
                cmd.Parameters.Add(new SqlParameter("@dtReminder", updateleadReminderContainer.ReminderDate));
                cmd.Parameters.Add(new SqlParameter("@strReminderSubject", updateleadReminderContainer.ReminderSubject));
                cmd.Parameters.Add(new SqlParameter("@intActivityRepID", updateleadReminderContainer.RepID));
                cmd.Parameters.Add(new SqlParameter("@intActivityID", updateleadReminderContainer.ActivityID));
                SqlParameter p0 = new SqlParameter();
                p0.Direction = ParameterDirection.Output;
                p0.DbType = System.Data.DbType.Int64;
                p0.ParameterName = "@result";
                p0.Value = 0;
                cmd.Parameters.Add(p0);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
                return Convert.ToInt64(p0.Value);                
            }
        }

        /// <summary>
        /// Replaces a lead's procedure data with the given string. ExecuteScalar runs the command
        /// but its result is not returned, so callers get no confirmation value.
        /// </summary>
        public override void UpdateLeadDetailsForProcedure(int LeadId, string Procedures)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadUpdate_Procedures", conn);
                cmd.Parameters.Add(new SqlParameter("@intLeadID", LeadId));
                cmd.Parameters.Add(new SqlParameter("@strProcData", Procedures));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteScalar(cmd);
            }
        }

        /// <summary>
        /// Searches post-consultation status for an account between two date strings.
        /// </summary>
        public override List<ProcedureCompletedLeadSearchContainer> ProcedureCompletedLeadSearch(int accountId, string FromDate,
            string ToDate,string CustomerName)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_GET_POST_CONSULT_STATUS_INFO", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@strFromDate", FromDate));
                cmd.Parameters.Add(new SqlParameter("@strToDate", ToDate));
                // The single CustomerName argument is sent as both the first-name and the
                // last-name parameter, so one search text is offered to the procedure for both
                // columns.
                cmd.Parameters.Add(new SqlParameter("@strCustomerFirstName", CustomerName));
                cmd.Parameters.Add(new SqlParameter("@strCustomerLastName", CustomerName));
                conn.Open();
                return GetProcedureCompletedLeadSearchContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Loads the procedure's whole encode/decode table with no filters and maps each row to an
        /// HTMLEncodeDecodeContainer.
        /// </summary>
        public override List<HTMLEncodeDecodeContainer> GetHTMLEncodeDecode()
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HTMLEncodeDecode_Get", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                return GetHTMLEncodeDecodeContainerCollectionFromDataReader(ExecuteReader(cmd));               
            }
        }

        #endregion


        /// <summary>
        /// Looks up a lead id from an incoming phone number.
        /// </summary>
        public override long GetLeadIdFromPhone(string From)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_NEW_LEAD_ID_GET_BY_PHONE", conn);
                cmd.Parameters.Add(new SqlParameter("@fromPhone", From));
                // Because SqlDbType.BigInt is an enum, this selects the (name, SqlDbType)
                // constructor overload and sets the type, not a value. The next line then makes it
                // an output parameter.
                cmd.Parameters.Add(new SqlParameter("@leadId", SqlDbType.BigInt));
                cmd.Parameters["@leadId"].Direction = ParameterDirection.Output;
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                // The result is the scalar the command returns. Convert.ToInt64 maps a null object
                // to 0 but throws on DBNull.
                return Convert.ToInt64(ExecuteScalar(cmd));
            }
        }


        /// <summary>
        /// Creates a lead from call data. Unlike CreateApiLead every parameter is always sent,
        /// including referrerId, which defaults to 0 when the caller omits it. The raw reader is
        /// handed to the results mapper without a HasRows check.
        /// </summary>
        public override ResultsContainer CreateTwilioLead(int accountId, int leadSourceId,
            int phoneId, string callSid, string firstName, string lastName, string phone, string city, string zipCode, string stateName, int referrerId=0)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_CreateTwilioLead", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@phoneId", phoneId));
                cmd.Parameters.Add(new SqlParameter("@callSid", callSid));
                cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                cmd.Parameters.Add(new SqlParameter("@phone", phone));
                cmd.Parameters.Add(new SqlParameter("@city", city));
                cmd.Parameters.Add(new SqlParameter("@zipCode", zipCode));
                cmd.Parameters.Add(new SqlParameter("@stateName", stateName));
                cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                return GetResultsContainerFromDataReader(ExecuteReader(cmd));                
            }
        }

        /// <summary>
        /// Creates a lead from API input. Required contact fields are always sent, while optional
        /// ones are left off when they hold their sentinel: empty strings, ids of 0 or less, and
        /// DateTime.MinValue dates. The procedure therefore sees only values the caller actually
        /// supplied.
        /// </summary>
        public override ResultsContainer CreateApiLead(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, 
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, 
            string procedureData, DateTime dob, DateTime now, int doctorId, int locationId, int leadTypeId)
        {
            ResultsContainer returnValue = new ResultsContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {               
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_CreateApiLead", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                cmd.Parameters.Add(new SqlParameter("@phone1", phone));
                cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                cmd.Parameters.Add(new SqlParameter("@address", address));
                cmd.Parameters.Add(new SqlParameter("@city", city));
                cmd.Parameters.Add(new SqlParameter("@state", stateName));
                cmd.Parameters.Add(new SqlParameter("@postalCode", zipCode));
                cmd.Parameters.Add(new SqlParameter("@comments", comments));
                cmd.Parameters.Add(new SqlParameter("@gclid", gclid));                
                if (!String.IsNullOrEmpty(procedureData))
                    cmd.Parameters.Add(new SqlParameter("@procedures", procedureData));
                // Gender is an int code reduced to a bit: 1 sends true, any other positive value
                // such as 2 sends false, and 0 or below leaves @gender off.
                if (gender > 0)
                    cmd.Parameters.Add(new SqlParameter("@gender", gender == 1));
                if (repId > 0)
                    cmd.Parameters.Add(new SqlParameter("@repId", repId));
                if (!String.IsNullOrEmpty(referrerUrl))
                    cmd.Parameters.Add(new SqlParameter("@referringUrl", referrerUrl));
                if (!String.IsNullOrEmpty(keywords))
                    cmd.Parameters.Add(new SqlParameter("@keywords", keywords));
                if (referrerId > 0)
                    cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                if (doctorId > 0)
                    cmd.Parameters.Add(new SqlParameter("@doctorId", doctorId));
                if (locationId > 0)
                    cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                if (leadTypeId > 0)
                    cmd.Parameters.Add(new SqlParameter("@leadTypeId", leadTypeId));
                // Both dates use DateTime.MinValue as "not supplied". A missing @now means the
                // procedure applies its own default.
                if (dob > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@dob", dob));
                if (now > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@now", now));


                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                // With no rows the ResultsContainer created at the top is returned, so the caller
                // never gets null.
                if (dr.HasRows)
                {
                    returnValue = GetResultsContainerFromDataReader(dr);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Uses the same procedure as CreateApiLead with the same lead parameters. It adds the four
        /// appointment parameters, each only when set, so an appointment is requested only when
        /// those values are supplied.
        /// </summary>
        public override ResultsContainer CreateApiAppointment(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, 
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, 
            string procedureData, DateTime dob, DateTime now, int doctorId, int locationId, int leadTypeId,
            DateTime appointmentStartTime, int appointmentDoctorId, int appointmentLocationId, int appointmentTypeId)
        {
            ResultsContainer returnValue = new ResultsContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_CreateApiLead", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                cmd.Parameters.Add(new SqlParameter("@phone1", phone));
                cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                cmd.Parameters.Add(new SqlParameter("@address", address));
                cmd.Parameters.Add(new SqlParameter("@city", city));
                cmd.Parameters.Add(new SqlParameter("@state", stateName));
                cmd.Parameters.Add(new SqlParameter("@postalCode", zipCode));
                cmd.Parameters.Add(new SqlParameter("@comments", comments));
                cmd.Parameters.Add(new SqlParameter("@gclid", gclid));
                if (!String.IsNullOrEmpty(procedureData))
                    cmd.Parameters.Add(new SqlParameter("@procedures", procedureData));
                if (gender > 0)
                    cmd.Parameters.Add(new SqlParameter("@gender", gender == 1));
                if (repId > 0)
                    cmd.Parameters.Add(new SqlParameter("@repId", repId));
                if (!String.IsNullOrEmpty(referrerUrl))
                    cmd.Parameters.Add(new SqlParameter("@referringUrl", referrerUrl));
                if (!String.IsNullOrEmpty(keywords))
                    cmd.Parameters.Add(new SqlParameter("@keywords", keywords));
                if (referrerId > 0)
                    cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                if (doctorId > 0)
                    cmd.Parameters.Add(new SqlParameter("@doctorId", doctorId));
                if (locationId > 0)
                    cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                if (leadTypeId > 0)
                    cmd.Parameters.Add(new SqlParameter("@leadTypeId", leadTypeId));
                if (dob > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@dob", dob));
                if (now > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@now", now));
                // An appointment start time left at DateTime.MinValue is not sent. The doctor,
                // location and type that follow are likewise omitted when 0 or less.
                if (appointmentStartTime > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@appointmentStartTime", appointmentStartTime));
                if (appointmentDoctorId > 0)
                    cmd.Parameters.Add(new SqlParameter("@appointmentDoctorId", appointmentDoctorId));
                if (appointmentLocationId > 0)
                    cmd.Parameters.Add(new SqlParameter("@appointmentLocationId", appointmentLocationId));
                if (appointmentTypeId > 0)
                    cmd.Parameters.Add(new SqlParameter("@appointmentTypeId", appointmentTypeId));

                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    returnValue = GetResultsContainerFromDataReader(dr);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Creates a lead entered by hand. Every field except the posted date is sent as given,
        /// including referrerId even when it is 0. It returns the mapped result row or an empty
        /// ResultsContainer.
        /// </summary>
        public override ResultsContainer CreateManualLead(int accountId, int repId, int leadSourceId, int referrerId, 
            string keywords, string firstName, string lastName, string phone, string phone2, string emailAddress, 
            string comments, DateTime leadPosted)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_CreateManualLead", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                cmd.Parameters.Add(new SqlParameter("@keywords", keywords));
                cmd.Parameters.Add(new SqlParameter("@phone", phone));
                cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                cmd.Parameters.Add(new SqlParameter("@comments", comments));
                // leadPosted is optional: DateTime.MinValue omits @leadPosted, leaving the
                // procedure to apply its own default posted time.
                if (leadPosted > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@leadPosted", leadPosted));

                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    return GetResultsContainerFromDataReader(dr);
                }
                else
                {
                    return new ResultsContainer();
                }
            }
        }

        public override ResultsContainer UpdateApiLead(LeadDetailsContainer leadDetails, string gclid, string procedureData,
            string referrerUrl, int referrerId, string keywords, DateTime now)
        {
            ResultsContainer returnValue = new ResultsContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateApiLead", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadDetails.LeadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", leadDetails.AccountId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadDetails.LeadSourceId));
                cmd.Parameters.Add(new SqlParameter("@firstName", leadDetails.FirstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", leadDetails.LastName));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", leadDetails.EmailAddress));
                cmd.Parameters.Add(new SqlParameter("@phone1", leadDetails.HomePhone));
                cmd.Parameters.Add(new SqlParameter("@phone2", leadDetails.CellPhone));
                cmd.Parameters.Add(new SqlParameter("@address", leadDetails.StreetAddress));
                cmd.Parameters.Add(new SqlParameter("@city", leadDetails.City));
                // This procedure takes the state by name (StateName), whereas CreateUpdateHL7Lead
                // and UpdateByLeadId send the numeric StateId.
                cmd.Parameters.Add(new SqlParameter("@state", leadDetails.StateName));
                cmd.Parameters.Add(new SqlParameter("@postalCode", leadDetails.PostalCode));
                cmd.Parameters.Add(new SqlParameter("@comments", leadDetails.Comments));
                cmd.Parameters.Add(new SqlParameter("@gclid", gclid));
                // The same gender reduction as in the create methods: Gender 1 sends true, 2 sends
                // false, 0 sends nothing.
                if (leadDetails.Gender > 0)
                    cmd.Parameters.Add(new SqlParameter("@gender", leadDetails.Gender == 1));
                if (leadDetails.DefaultDoctorId > 0)
                    cmd.Parameters.Add(new SqlParameter("@doctorId", leadDetails.DefaultDoctorId));
                if (leadDetails.DefaultLocationId > 0)
                    cmd.Parameters.Add(new SqlParameter("@locationId", leadDetails.DefaultLocationId));
                if (!String.IsNullOrEmpty(procedureData))
                    cmd.Parameters.Add(new SqlParameter("@procedures", procedureData));
                if (!String.IsNullOrEmpty(referrerUrl))
                    cmd.Parameters.Add(new SqlParameter("@referringUrl", referrerUrl));
                if (!String.IsNullOrEmpty(keywords))
                    cmd.Parameters.Add(new SqlParameter("@keywords", keywords));
                if (referrerId > 0)
                    cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                // The date of birth is sent only when set. The now argument is accepted but is not
                // added to this command.
                if (leadDetails.DateOfBirth > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@dob", leadDetails.DateOfBirth));

                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    returnValue = GetResultsContainerFromDataReader(dr);
                }
            }
            return returnValue;
        }

        public override ResultsContainer CreateUpdateHL7Lead(LeadDetailsContainer leadDetails)
        {
            ResultsContainer returnValue = new ResultsContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_AddUpdateHL7Lead", conn);
                // A LeadId of 0 or less sends no @leadId, so the call carries no existing lead
                // key. A positive id passes that key to the procedure.
                if (leadDetails.LeadId > 0) cmd.Parameters.Add(new SqlParameter("@leadId", leadDetails.LeadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", leadDetails.AccountId));
                // The test is != 0 rather than > 0, so a negative lead source id is still sent
                // while 0 is left off.
                if(leadDetails.LeadSourceId != 0)  cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadDetails.LeadSourceId));
                // First name is optional here but last name is always sent, so a record with only
                // a surname still reaches the procedure.
                if(!String.IsNullOrEmpty(leadDetails.FirstName)) cmd.Parameters.Add(new SqlParameter("@firstName", leadDetails.FirstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", leadDetails.LastName));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", leadDetails.EmailAddress));
                cmd.Parameters.Add(new SqlParameter("@phone1", leadDetails.HomePhone));
                cmd.Parameters.Add(new SqlParameter("@phone2", leadDetails.CellPhone));
                cmd.Parameters.Add(new SqlParameter("@address", leadDetails.StreetAddress));
                cmd.Parameters.Add(new SqlParameter("@city", leadDetails.City));
                // State is sent as StateId under the name @state, unlike UpdateApiLead, which
                // sends StateName under that name.
                cmd.Parameters.Add(new SqlParameter("@state", leadDetails.StateId));
                cmd.Parameters.Add(new SqlParameter("@postalCode", leadDetails.PostalCode));
                cmd.Parameters.Add(new SqlParameter("@comments", leadDetails.Comments));
                cmd.Parameters.Add(new SqlParameter("@hl7Id", leadDetails.HL7Id));
                cmd.Parameters.Add(new SqlParameter("@leadStatus", leadDetails.StatusId));
                cmd.Parameters.Add(new SqlParameter("@consultStatus", leadDetails.ConsultStatus));
                if (leadDetails.Gender > 0)
                    cmd.Parameters.Add(new SqlParameter("@gender", leadDetails.Gender == 1));
                if (leadDetails.DefaultDoctorId > 0)
                    cmd.Parameters.Add(new SqlParameter("@doctorId", leadDetails.DefaultDoctorId));
                if (leadDetails.DefaultLocationId > 0)
                    cmd.Parameters.Add(new SqlParameter("@locationId", leadDetails.DefaultLocationId));
                if (leadDetails.RepId > 0)
                    cmd.Parameters.Add(new SqlParameter("@repId", leadDetails.RepId));
                if (leadDetails.DateOfBirth > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@dob", leadDetails.DateOfBirth));
                // DatePosted is passed as @now, so the lead's posted time rather than the clock
                // decides the timestamp the procedure receives.
                if (leadDetails.DatePosted > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@now", leadDetails.DatePosted));

                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    returnValue = GetResultsContainerFromDataReader(dr);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Same parameter building as CreateApiLead against the import procedure. Only the
        /// positions of leadTypeId, doctorId and locationId in the signature differ, so callers
        /// passing them positionally must follow this order.
        /// </summary>
        public override ResultsContainer CreateImportedLead(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, 
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, 
            string procedureData, DateTime dob, DateTime now, int leadTypeId, int doctorId, int locationId)
        {
            ResultsContainer returnValue = new ResultsContainer();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_CreateImportedLead", conn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                cmd.Parameters.Add(new SqlParameter("@phone1", phone));
                cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                cmd.Parameters.Add(new SqlParameter("@address", address));
                cmd.Parameters.Add(new SqlParameter("@city", city));
                cmd.Parameters.Add(new SqlParameter("@state", stateName));
                cmd.Parameters.Add(new SqlParameter("@postalCode", zipCode));
                cmd.Parameters.Add(new SqlParameter("@comments", comments));
                cmd.Parameters.Add(new SqlParameter("@gclid", gclid));
                if (!String.IsNullOrEmpty(procedureData))
                    cmd.Parameters.Add(new SqlParameter("@procedures", procedureData));
                if (gender > 0)
                    cmd.Parameters.Add(new SqlParameter("@gender", gender == 1));
                if (repId > 0)
                    cmd.Parameters.Add(new SqlParameter("@repId", repId));
                if (!String.IsNullOrEmpty(referrerUrl))
                    cmd.Parameters.Add(new SqlParameter("@referringUrl", referrerUrl));
                if (!String.IsNullOrEmpty(keywords))
                    cmd.Parameters.Add(new SqlParameter("@keywords", keywords));
                if (referrerId > 0)
                    cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                if (doctorId > 0)
                    cmd.Parameters.Add(new SqlParameter("@doctorId", doctorId));
                if (locationId > 0)
                    cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                if (leadTypeId > 0)
                    cmd.Parameters.Add(new SqlParameter("@leadTypeId", leadTypeId));
                if (dob > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@dob", dob));
                if (now > DateTime.MinValue)
                    cmd.Parameters.Add(new SqlParameter("@now", now));

                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();

                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);

                if (dr.HasRows)
                {
                    returnValue = GetResultsContainerFromDataReader(dr);
                }
            }
            return returnValue;
        }

        #region Update

        /// <summary>
        /// Overwrites a lead's core contact fields. The leadId argument, not c.LeadId, identifies
        /// the row, while the account id is taken from the container. Only the date of birth is
        /// optional. The command runs through ExecuteNonQuery and nothing is returned.
        /// </summary>
        public override void UpdateByLeadId(long leadId, LeadDetailsContainer c)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Lead_Details_Update", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", c.AccountId));
                cmd.Parameters.Add(new SqlParameter("@firstName", c.FirstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", c.LastName));
                cmd.Parameters.Add(new SqlParameter("@address", c.StreetAddress));
                cmd.Parameters.Add(new SqlParameter("@address2", c.StreetAddress2));
                cmd.Parameters.Add(new SqlParameter("@city", c.City));
                cmd.Parameters.Add(new SqlParameter("@stateId", c.StateId));
                cmd.Parameters.Add(new SqlParameter("@postalCode", c.PostalCode));
                cmd.Parameters.Add(new SqlParameter("@phone1", c.HomePhone));
                cmd.Parameters.Add(new SqlParameter("@phone2", c.CellPhone));
                // Gender is sent as its raw int code here, not reduced to a bit as in the create
                // and persist methods.
                cmd.Parameters.Add(new SqlParameter("@gender", c.Gender));
                cmd.Parameters.Add(new SqlParameter("@comments", c.Comments));
                if (c.DateOfBirth > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@dob", c.DateOfBirth));
                }
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Persists an edited lead's contact and preference fields. The four yes/no preferences are
        /// sent as the strings "1" or "0" rather than as bits.
        /// </summary>
        public override void PersistLeadDetails(PersistDetailsContainer c)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_Update", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", c.LeadId));
                cmd.Parameters.Add(new SqlParameter("@firstName", c.FirstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", c.LastName));
                cmd.Parameters.Add(new SqlParameter("@postalCode", c.PostalCode));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", c.EmailAddress));
                cmd.Parameters.Add(new SqlParameter("@phone1", c.HomePhone));
                cmd.Parameters.Add(new SqlParameter("@phone2", c.CellPhone));
                cmd.Parameters.Add(new SqlParameter("@address", c.StreetAddress));
                cmd.Parameters.Add(new SqlParameter("@city", c.City));
                cmd.Parameters.Add(new SqlParameter("@state", c.StateId));
                // Only birth dates after 31 December 1899 are sent. A default DateTime, or any
                // date up to that cut-off, omits @dob.
                if (c.DateOfBirth > (new DateTime(1899, 12, 31)))
                {
                    cmd.Parameters.Add(new SqlParameter("@dob", c.DateOfBirth));
                }
                if (c.Gender > 0)
                {
                    // Here the gender bit is true for code 2: Gender 1 sends false, 2 sends true
                    // and 0 sends nothing. That is the opposite pairing from the create methods,
                    // where 1 sends true.
                    cmd.Parameters.Add(new SqlParameter("@gender",Convert.ToBoolean(c.Gender == 2)));
                }
                // Each bool becomes "1" or "0". For example DoNotText true with DoNotEmail false
                // sends "1" and "0".
                cmd.Parameters.Add(new SqlParameter("@doNotText", c.DoNotText ? "1" : "0"));
                cmd.Parameters.Add(new SqlParameter("@doNotEmail", c.DoNotEmail ? "1" : "0"));
                cmd.Parameters.Add(new SqlParameter("@speaksSpanish", c.SpanishSpeaking ? "1" : "0"));
                cmd.Parameters.Add(new SqlParameter("@newsletter", c.Newsletter ? "1" : "0"));
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Persists the survivor of a merge with the same fields and rules as PersistLeadDetails,
        /// through the merged-lead procedure. It additionally sends comments and the HL7 id when
        /// they are non-empty.
        /// </summary>
        public override void PersistMergedLead(MergedLeadContainer c)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateMergedLead", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", c.LeadId));
                cmd.Parameters.Add(new SqlParameter("@firstName", c.FirstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", c.LastName));
                cmd.Parameters.Add(new SqlParameter("@postalCode", c.PostalCode));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", c.EmailAddress));
                cmd.Parameters.Add(new SqlParameter("@phone1", c.HomePhone));
                cmd.Parameters.Add(new SqlParameter("@phone2", c.CellPhone));
                cmd.Parameters.Add(new SqlParameter("@address", c.StreetAddress));
                cmd.Parameters.Add(new SqlParameter("@city", c.City));
                cmd.Parameters.Add(new SqlParameter("@state", c.StateId));
                if (c.DateOfBirth > (new DateTime(1899, 12, 31)))
                {
                    cmd.Parameters.Add(new SqlParameter("@dob", c.DateOfBirth));
                }
                if (c.Gender > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@gender", Convert.ToBoolean(c.Gender == 2)));
                }
                cmd.Parameters.Add(new SqlParameter("@doNotText", c.DoNotText ? "1" : "0"));
                cmd.Parameters.Add(new SqlParameter("@doNotEmail", c.DoNotEmail ? "1" : "0"));
                cmd.Parameters.Add(new SqlParameter("@speaksSpanish", c.SpanishSpeaking ? "1" : "0"));
                cmd.Parameters.Add(new SqlParameter("@newsletter", c.Newsletter ? "1" : "0"));
                // Empty comments or HL7 ids are left off rather than sent as empty strings, so the
                // procedure never receives "" for either.
                if(!String.IsNullOrEmpty(c.Comments))
                cmd.Parameters.Add(new SqlParameter("@comments", c.Comments));
                if (!String.IsNullOrEmpty(c.HL7Id))
                    cmd.Parameters.Add(new SqlParameter("@hl7Id", c.HL7Id));
                conn.Open();
                ExecuteNonQuery(cmd);
            }            
        }

        /// <summary>
        /// Sets a lead's state from free text rather than a state id.
        /// </summary>
        public override void UpdateStateOrRegion(long leadID, string state)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Lead_Update_State", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadID));
                cmd.Parameters.Add(new SqlParameter("@state", state));
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Sets both the lead status and the consult status in one call. Neither value is checked
        /// here.
        /// </summary>
        public override void UpdateStatus(long leadId, int leadStatus, int consultStatus)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@leadStatus", leadStatus));
                cmd.Parameters.Add(new SqlParameter("@consultStatus", consultStatus));
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Sets or clears a lead's do-not-email flag and records the source of the change. It
        /// returns true only when ExecuteNonQuery reports exactly one affected row, so a procedure
        /// running with SET NOCOUNT ON, which yields -1, makes this return false even after a
        /// successful update.
        /// </summary>
        public override bool SetLeadEmailCommunicationPreference(int accountId, long leadId, bool doNotEmail, string updateFrom)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateEmailStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@doNotEmail", doNotEmail));
                cmd.Parameters.Add(new SqlParameter("@UpdateFrom", updateFrom));                
                conn.Open();
                // Touching zero rows, such as an unknown lead, or more than one row also gives
                // false.
                return (ExecuteNonQuery(cmd) == 1);
            }
        }

        /// <summary>
        /// Sets a lead's text preference through the text-status procedure and returns true only
        /// when exactly one affected row is reported. The same SET NOCOUNT caveat as the email
        /// variant applies.
        /// </summary>
        public override bool SetLeadTextCommunicationPreference(int accountId, long leadId, bool doNotText, string updateFrom)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateTextStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@doNotEmail", doNotText));
                cmd.Parameters.Add(new SqlParameter("@UpdateFrom", updateFrom));                
                conn.Open();
                return (ExecuteNonQuery(cmd) == 1);
            }
        }

        /// <summary>
        /// Replaces a lead's source attribution. All four values are sent unconditionally, so 0 and
        /// null values reach the procedure as given.
        /// </summary>
        public override void UpdateLeadSource(long leadId, int leadSourceId, int referrerId, string referringUrl, string keywords)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateLeadSource", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", leadSourceId));
                cmd.Parameters.Add(new SqlParameter("@referrerId", referrerId));
                cmd.Parameters.Add(new SqlParameter("@referringUrl", referringUrl));
                cmd.Parameters.Add(new SqlParameter("@keywords", keywords));             
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Stores the free-text referred-by value for a lead within an account.
        /// </summary>
        public override void UpdateReferredBy(long leadId, int accountId, string referredBy)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateReferredBy", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@referredBy", referredBy));           
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Runs the phone-message status procedure for one lead. The only input is the lead id.
        /// </summary>
        public override void UpdateLeadDetailsValue(long leadID)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_NEW_LEAD_DETAILS_UPDATE_PHONE_MSG_STATUS", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadID));
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        public override void CreatePossibleDuplicate(int accountId, long leadId, long dupId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Lead_Duplicate_ADD", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@intPELVELINLeadID", leadId));
                cmd.Parameters.Add(new SqlParameter("@intEMRLeadID", dupId));
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Runs the HL7 conversion procedure for a lead with the rep, the HL7 id and whether the
        /// push happened automatically. No result is read back.
        /// </summary>
        public override void ConvertToHL7(int accountId, long leadId, int repId, string hl7Id, bool wasAutoPushed)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_ConvertToHL7", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));
                cmd.Parameters.Add(new SqlParameter("@hl7Id", hl7Id));
                cmd.Parameters.Add(new SqlParameter("@wasAutoPushed", wasAutoPushed));
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Runs the HL7 reset procedure for one lead of an account.
        /// </summary>
        public override void ResetHL7Data(int accountId, long leadId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_ResetHL7Data", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        public override void PushToEMR(long leadId, int repId)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Lead_Convert_To_HL7", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@userId", repId));  
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes maintenance doctor, location and timestamp for a lead. Each is sent only when
        /// set: ids above 0 and a timestamp above DateTime.MinValue. This leaves the procedure free
        /// to apply its own defaults for any that are missing.
        /// </summary>
        public override void MaintenanceDataUpdate(LeadMaintenanceTableContainer lead)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateMaintenanceData", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", lead.LeadId));
                if (lead.DoctorId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@doctorId", lead.DoctorId));
                }
                if (lead.LocationId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@locationId", lead.LocationId));
                }
                if (lead.TimeStamp > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@timeStamp", lead.TimeStamp));
                }
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        public override void UpdateConsultationDate(long leadId, DateTime timestamp)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateConsultationDate", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                if (timestamp > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@timeStamp", timestamp));
                }
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Stores the response time for a lead as a plain int. Any range check is up to the
        /// procedure.
        /// </summary>
        public override void UpdateResponseTime(long leadId, int responseTime)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateResponseTime", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@responseTime", responseTime));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Records the attached document name for a lead.
        /// </summary>
        public override void UpdateAttachDocument(long leadId, string documentName)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateAttachDocument", conn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@documentName", documentName));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Sets a rep's default click-to-call number, keyed by rep id rather than lead id.
        /// </summary>
        public override void UpdateClickToCallDefaultNo(int RepId, string DefaultNo)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateClickToCallDefaultNo", conn);
                cmd.Parameters.Add(new SqlParameter("@RepId", RepId));
                cmd.Parameters.Add(new SqlParameter("@DefaultNo", DefaultNo));
                cmd.CommandType = CommandType.StoredProcedure;
                conn.Open();
                ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Checks a lead-delete password for an account. It returns true when the procedure yields
        /// at least one row and false when it yields none.
        /// </summary>
        public override bool CheckLeadDeletePassword(int accountId, string password)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_CheckPassword", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@password", password));
                conn.Open();
                // The cast to SqlDataReader exposes HasRows. The rows themselves are never read.
                return ((SqlDataReader)ExecuteReader(cmd)).HasRows;
            }
        }

        public override bool MarkAsDeleted(long leadId, int accountId, int userId, int reason, int description)
        {
            bool tmpDelete = false;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_MarkDeleted", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Built from the bool false, so SqlClient infers a Bit type. It is added last,
                // which is fine because stored-procedure parameters bind by name.
                SqlParameter r0 = new SqlParameter("@DidDelete", tmpDelete);
                r0.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@userId", userId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@reason", reason));
                // A description code of 0 or less leaves @description off, while reason is always
                // sent.
                if (description > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@description", description));
                }
                cmd.Parameters.Add(r0);
                conn.Open();
                ExecuteNonQuery(cmd);
                // A NULL @DidDelete makes Value DBNull, and Convert.ToBoolean then throws rather
                // than returning false.
                return Convert.ToBoolean(r0.Value);
            }
        }
        #endregion

        #region Admin calls
        public override bool UpdateAssignedRep(long leadId, int repId)
        {
            bool tmpDelete = false;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateAssignedRep", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter r0 = new SqlParameter("@DidUpdate", tmpDelete);
                r0.Direction = ParameterDirection.Output;
                // The Boolean DbType is set explicitly on top of the type already inferred from
                // the false starting value.
                r0.DbType = System.Data.DbType.Boolean;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@userId", repId));
                cmd.Parameters.Add(r0);
                conn.Open();
                ExecuteNonQuery(cmd);
                return Convert.ToBoolean(r0.Value);
            }
        }

        /// <summary>
        /// Updates a lead's maintenance doctor, location and scheduled time, sending each only when
        /// set: ids above 0 and a date above DateTime.MinValue.
        /// </summary>
        public override bool UpdateMaintenanceTable(long leadId, int doctorId, int locationId, DateTime scheduled)
        {
            bool tmpScheduled = true;
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_UpdateMaintenance", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                if (doctorId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@doctorId", doctorId));
                }
                if (locationId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                }
                if (scheduled > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@scheduled", scheduled));
                }
                conn.Open();
                ExecuteNonQuery(cmd);
                return tmpScheduled;
            }
        }

        /// <summary>
        /// Merges the leads named in leadIds into one record with the given field values. The
        /// leadIds string is passed through unparsed, so its format must match what the procedure
        /// expects.
        /// </summary>
        public override void MergeLeads(string leadIds, string firstName, string lastName, string address,
            string city, int stateId, string postalCode, string emailAddress, string phone1, string phone2,
            bool isMale, DateTime? dob, string hl7Id)
        {
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Lead_Details_Merge", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadIds", leadIds));
                cmd.Parameters.Add(new SqlParameter("@firstName", firstName));
                cmd.Parameters.Add(new SqlParameter("@lastName", lastName));
                cmd.Parameters.Add(new SqlParameter("@address", address));
                cmd.Parameters.Add(new SqlParameter("@city", city));
                cmd.Parameters.Add(new SqlParameter("@stateId", stateId));
                cmd.Parameters.Add(new SqlParameter("@postalCode", postalCode));
                cmd.Parameters.Add(new SqlParameter("@email", emailAddress));
                cmd.Parameters.Add(new SqlParameter("@phone1", phone1));
                cmd.Parameters.Add(new SqlParameter("@phone2", phone2));
                // The gender is sent as the bool isMale under the name @strGender, so true or
                // false reaches the procedure as a bit.
                cmd.Parameters.Add(new SqlParameter("@strGender", isMale));
                // A null dob leaves @dob off. Any non-null date, including DateTime.MinValue, is
                // sent as is.
                if (dob != null)
                {
                    cmd.Parameters.Add(new SqlParameter("@dob", dob));
                }
                cmd.Parameters.Add(new SqlParameter("@hl7Id", hl7Id));                               
                conn.Open();
                ExecuteNonQuery(cmd);

            }
        }

        #endregion
    }
}
