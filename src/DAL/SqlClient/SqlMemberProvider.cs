/*
 * Reads and writes member, admin, partner, password-reset and invite job, and doctor-mapping
 * records in SQL Server by calling stored procedures. Each public method opens its own
 * SqlConnection from ConnectionString in a using block, builds a StoredProcedure command with any
 * named parameters, opens the connection, runs the command through the ExecuteReader,
 * ExecuteScalar or ExecuteNonQuery helpers, and maps any rows with the Get...FromDataReader
 * helpers. ConnectionString is the only state the methods share, so they can be called in any
 * order. Single-row lookups return a new empty container when no row comes back, and writes report
 * success as an id, a boolean or nothing.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// The class has no fields of its own. Stored procedure names and SqlParameter names are the
    /// only link to the database, so they must match the procedure definitions exactly. An unknown
    /// or renamed procedure parameter shows up as a SqlException when the command runs, not when it
    /// is built, and a wrong procedure name fails the same way.
    /// </summary>
    public class SqlMemberProvider : MemberProvider
    {
        /// <summary>
        /// True if the name is not empty, not a number, not a placeholder such as
        /// caller, call, cell, wireless, phone, notavailable, unavailable, unknown,
        /// hospice, inc or company, and not a US state name or abbreviation.
        /// </summary>
        private bool ValidName(string name)
        {
            // Trimming comes before the empty check, so a name of only spaces such as "   "
            // becomes "" and is rejected. Surrounding spaces are also removed before the list
            // comparison, so " Ohio " is compared as "ohio" and rejected.
            name = name.Trim();

            // result stays false throughout; it is the value every early exit returns, while a
            // name that passes all checks returns the literal true at the end.
            bool result = false;

            // Emptiness is tested on the trimmed text, so this one check covers both "" and
            // whitespace-only input.
            if (string.IsNullOrEmpty(name))
                return result;

            // Lower-casing before the comparisons makes them case-insensitive: "TEXAS", "Texas"
            // and "texas" all become "texas" and are rejected. The comparisons that follow are
            // whole-string equality, so "New York City" or "caller id" do not match any entry and
            // pass.
            name = name.ToLower();

            //check if number
            double d = 0;
            // Anything double.TryParse accepts under the current culture counts as a number, not
            // just digit runs: "42", "3.5", "-7" and "1e3" are all rejected here, while "4b" fails
            // the parse and goes on to the list check. The parsed value itself is never used.
            if (double.TryParse(name, out d))
                return result;

            //check for invalid names
            if (name.Equals("caller") || name.Equals("call") || name.Equals("cell") || name.Equals("wireless") || name.Equals("phone") || name.Equals("notavailable") || name.Equals("unavailable") || name.Equals("unknown") || name.Equals("hospice") || name.Equals("inc") || name.Equals("company") || name.Equals("ak") || name.Equals("ar") || name.Equals("az") || name.Equals("ca") || name.Equals("co") || name.Equals("ct") || name.Equals("de") || name.Equals("dc") || name.Equals("fl") || name.Equals("ga") || name.Equals("hi") || name.Equals("id") || name.Equals("il") || name.Equals("in") || name.Equals("ia") || name.Equals("ks") || name.Equals("ky") || name.Equals("la") || name.Equals("me") || name.Equals("md") || name.Equals("ma") || name.Equals("mi") || name.Equals("mn") || name.Equals("ms") || name.Equals("mo") || name.Equals("mt") || name.Equals("ne") || name.Equals("nv") || name.Equals("nh") || name.Equals("nj") || name.Equals("nm") || name.Equals("ny") || name.Equals("nc") || name.Equals("nd") || name.Equals("oh") || name.Equals("ok") || name.Equals("or") || name.Equals("pa") || name.Equals("ri") || name.Equals("sc") || name.Equals("sd") || name.Equals("tn") || name.Equals("tx") || name.Equals("ut") || name.Equals("vt") || name.Equals("va") || name.Equals("wa") || name.Equals("wv") || name.Equals("wi") || name.Equals("wy") || name.Equals("alabama") || name.Equals("arkansas") || name.Equals("alaska") || name.Equals("arizona") || name.Equals("arkansas") || name.Equals("california") || name.Equals("colorado") || name.Equals("connecticut") || name.Equals("delaware") || name.Equals("florida") || name.Equals("hawaii") || name.Equals("idaho") || name.Equals("illinois") || name.Equals("indiana") || name.Equals("iowa") || name.Equals("kansas") || name.Equals("kentucky") || name.Equals("louisiana") || name.Equals("maine") || name.Equals("maryland") || name.Equals("massachusetts") || name.Equals("michigan") || name.Equals("minnesota") || name.Equals("mississippi") || name.Equals("missouri") || name.Equals("nebraska") || name.Equals("nevada") || name.Equals("new hampshire") || name.Equals("new jersey") || name.Equals("new mexico") || name.Equals("new york") || name.Equals("north carolina") || name.Equals("north dakota") || name.Equals("ohio") || name.Equals("oklahoma") || name.Equals("oregon") || name.Equals("pennsylvania") || name.Equals("rhode island") || name.Equals("south carolina") || name.Equals("south dakota") || name.Equals("tennessee") || name.Equals("texas") || name.Equals("utah") || name.Equals("vermont") || name.Equals("west virginia") || name.Equals("wisconsin") || name.Equals("wyoming") || name.Equals("wy") || name.Equals("wy"))
                return result;

            //not a invalid name, return TRUE
            return true;
        }


        /// <summary>
        /// Saves an account rep through the add-or-edit procedure and, when the procedure reports
        /// an id, reloads that member so the caller receives the row as stored rather than its own
        /// input. When the reported id is 0 the method returns the new empty MemberContainer built
        /// at the start.
        /// </summary>
        public override MemberContainer AccountRepAddUpdate(AccountMemberContainer member)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Account_Reps_ADD_EDIT", connection);
                // MemberId goes out as @intRepID; the procedure receives it alongside the account
                // id and uses it to pick between adding and editing.
                command.Parameters.Add(new SqlParameter("@intRepID", member.MemberId));
                command.Parameters.Add(new SqlParameter("@intAccountID", member.AccountId));
                command.Parameters.Add(new SqlParameter("@strFirstName", member.FirstName));
                command.Parameters.Add(new SqlParameter("@strLastName", member.LastName));
                command.Parameters.Add(new SqlParameter("@strRepEmail", member.EmailAddress));
                // The extension is sent as an empty string regardless of what the member object
                // holds.
                command.Parameters.Add(new SqlParameter("@strExtension", string.Empty));
                command.Parameters.Add(new SqlParameter("@strRepPassword", member.Password));
                // This SqlParameter constructor takes a name and a SqlDbType, so @intSalesQuota
                // gets a BigInt type and no value; @intContactID below is built the same way.
                command.Parameters.Add(new SqlParameter("@intSalesQuota", SqlDbType.BigInt));
                // MemberTypeId, StatusId and TimeZoneId are sent as plain ints, so their meaning
                // is whatever ids the procedure and its tables use.
                command.Parameters.Add(new SqlParameter("@intRepType", member.MemberTypeId));
                command.Parameters.Add(new SqlParameter("@intRepStatus", member.StatusId));
                command.Parameters.Add(new SqlParameter("@intZoneID", member.TimeZoneId));
                command.Parameters.Add(new SqlParameter("@intContactID", SqlDbType.BigInt));
                command.Parameters.Add(new SqlParameter("@strMobile", member.Phone2));

                // Add the output parameter to the command object
                SqlParameter outputParameter = new SqlParameter();
                // The output parameter carries the saved rep id back. It must be read after the
                // command has run, because ADO.NET fills output values only once execution has
                // finished.
                outputParameter.Direction = ParameterDirection.Output;
                // Its name is ReturnValue but its Direction is Output rather than ReturnValue, so
                // it binds to a procedure output argument of that name, not to the procedure's
                // RETURN status. The name also has no @ prefix, unlike the input parameters.
                outputParameter.ParameterName = "ReturnValue";
                // The preset 0 is what outputId sees if the procedure leaves the output unchanged.
                outputParameter.Value = 0;
                command.Parameters.Add(outputParameter);

                // Setting CommandType to StoredProcedure makes the command text a procedure name;
                // without it the text would be run as a batch and the named parameters would not
                // bind as procedure arguments.
                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // The scalar the helper returns is discarded; only the output parameter filled by
                // this execution matters.
                this.ExecuteScalar(command); // Execute the command
                int outputId = (int)outputParameter.Value;
                // An id of 0 is taken to mean nothing was saved, and the empty container is
                // returned without a reload.
                if (outputId == 0)
                    return result;

                // GetByMemberId opens a second connection while this one is still inside its using
                // block, so two connections are held for the length of the reload.
                result = this.GetByMemberId(outputId);
                return result;
            }
        }

        /// <summary>
        /// Creates a member or, for the Admin member type, an internal admin, and maps the first
        /// row the insert procedure returns into a MemberContainer. When the procedure returns no
        /// rows the new empty container from the start is returned.
        /// </summary>
        public override MemberContainer InsertMember(int accountId, int memberTypeId, string firstName, string lastName, string displayName, string emailAddress, string hashedPassword, string salt, string signature, string roles)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {

                string sp = "SP_PELVELIN_AccountMember_Insert";

                // Only MemberTypeEnum.Admin switches to the internal admins procedure; any other
                // type id, including values outside the enum, uses the account member procedure.
                // Both procedures receive the same nine parameters.
                if (memberTypeId == (int)MemberTypeEnum.Admin)
                {
                    sp = "SP_PELVELIN_InternalAdmins_Insert";
                }

                SqlCommand command = new SqlCommand(sp, connection);

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@memberTypeId", memberTypeId));
                command.Parameters.Add(new SqlParameter("@email", emailAddress));
                // The password arrives already hashed, with its salt passed alongside; no hashing
                // or salting happens in this method.
                command.Parameters.Add(new SqlParameter("@password", hashedPassword));
                command.Parameters.Add(new SqlParameter("@salt", salt));
                command.Parameters.Add(new SqlParameter("@firstName", firstName));
                command.Parameters.Add(new SqlParameter("@lastName", lastName));
                // roles is sent as the caller supplied it; any format or separator is set by the
                // caller and the procedure.
                command.Parameters.Add(new SqlParameter("@roles", roles));
                command.Parameters.Add(new SqlParameter("@displayName", displayName));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // The cast requires the ExecuteReader helper to hand back a SqlDataReader; any
                // other IDataReader type would throw InvalidCastException here.
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                // HasRows guards against an insert that returns nothing. Only the first row is
                // read; further rows are ignored.
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Same as the overload above but without the signature argument: the same procedure choice
        /// by member type, the same nine parameters and the same first-row mapping with an empty
        /// container on no rows.
        /// </summary>
        public override MemberContainer InsertMember(int accountId, int memberTypeId, string firstName, string lastName, string displayName, string emailAddress, string hashedPassword, string salt, string roles)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                string sp = "SP_PELVELIN_AccountMember_Insert";

                // As above, only the Admin type id selects the internal admins procedure.
                if (memberTypeId == (int)MemberTypeEnum.Admin)
                {
                    sp = "SP_PELVELIN_InternalAdmins_Insert";
                }

                SqlCommand command = new SqlCommand(sp, connection);

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@memberTypeId", memberTypeId));
                command.Parameters.Add(new SqlParameter("@email", emailAddress));
                command.Parameters.Add(new SqlParameter("@password", hashedPassword));
                command.Parameters.Add(new SqlParameter("@salt", salt));
                command.Parameters.Add(new SqlParameter("@firstName", firstName));
                command.Parameters.Add(new SqlParameter("@lastName", lastName));
                command.Parameters.Add(new SqlParameter("@roles", roles));
                command.Parameters.Add(new SqlParameter("@displayName", displayName));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                // An empty result leaves result as the new empty container created at the top.
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }

        public override bool AccountRepUpdate(AccountMemberContainer member)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Account_Contact_Details_ADD_EDIT", connection);
                // MemberId goes out as the contact id here, while AccountRepAddUpdate sends the
                // same property as @intRepID.
                command.Parameters.Add(new SqlParameter("@intContactID", member.MemberId));
                command.Parameters.Add(new SqlParameter("@intAccountID", member.AccountId));
                command.Parameters.Add(new SqlParameter("@intContactType", member.MemberTypeId));
                command.Parameters.Add(new SqlParameter("@strFirstName", member.FirstName));
                command.Parameters.Add(new SqlParameter("@strLastName", member.LastName));
                command.Parameters.Add(new SqlParameter("@strAddress", member.Address));
                command.Parameters.Add(new SqlParameter("@strCity", member.City));
                // The state is sent as the numeric StateId, not as a name or abbreviation.
                command.Parameters.Add(new SqlParameter("@intState", member.StateId));
                command.Parameters.Add(new SqlParameter("@strZipCode", member.PostalCode));
                command.Parameters.Add(new SqlParameter("@strPhone", member.Phone1));
                command.Parameters.Add(new SqlParameter("@strMobile", member.Phone2));
                command.Parameters.Add(new SqlParameter("@strEmail", member.EmailAddress));
                command.Parameters.Add(new SqlParameter("@strTitle", member.Title));
                // The password is sent exactly as held in member.Password; nothing here hashes it.
                command.Parameters.Add(new SqlParameter("@strPassword", member.Password));
                command.Parameters.Add(new SqlParameter("@intZoneID", member.TimeZoneId));

                // Add the output parameter to the command object
                SqlParameter outputParameter = new SqlParameter();
                outputParameter.Direction = ParameterDirection.Output;
                outputParameter.ParameterName = "ReturnValue";
                // Starts at 0 so an unchanged output reads as failure below.
                outputParameter.Value = 0;
                command.Parameters.Add(outputParameter);

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                this.ExecuteScalar(command); // Execute the command
                int outputId = (int)outputParameter.Value;
                // A zero id is reported as false; any nonzero id, whatever its value, is reported
                // as true. The id itself is not returned.
                if (outputId == 0)
                    return false;

                return true;
            }
        }

        public override int InsertMember(AccountMemberContainer member)
        {
            int result = 0;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Account_Contact_Details_ADD_EDIT", connection);
                command.Parameters.Add(new SqlParameter("@intAccountID", member.AccountId));
                command.Parameters.Add(new SqlParameter("@intContactType", member.MemberTypeId));
                // Title is added before the name fields here while AccountRepUpdate adds it later;
                // order does not matter because the parameters are matched by name.
                command.Parameters.Add(new SqlParameter("@strTitle", member.Title));
                command.Parameters.Add(new SqlParameter("@strFirstName", member.FirstName));
                command.Parameters.Add(new SqlParameter("@strLastName", member.LastName));
                command.Parameters.Add(new SqlParameter("@strAddress", member.Address));
                command.Parameters.Add(new SqlParameter("@strCity", member.City));
                command.Parameters.Add(new SqlParameter("@intState", member.StateId));
                command.Parameters.Add(new SqlParameter("@strZipCode", member.PostalCode));
                command.Parameters.Add(new SqlParameter("@strPhone", member.Phone1));
                command.Parameters.Add(new SqlParameter("@strMobile", member.Phone2));
                command.Parameters.Add(new SqlParameter("@strEmail", member.EmailAddress));
                command.Parameters.Add(new SqlParameter("@strPassword", member.Password));
                command.Parameters.Add(new SqlParameter("@intZoneID", member.TimeZoneId));

                // Add the output parameter to the command object
                SqlParameter outputParameter = new SqlParameter();
                outputParameter.Direction = ParameterDirection.Output;
                outputParameter.ParameterName = "ReturnValue";
                outputParameter.Value = 0;
                command.Parameters.Add(outputParameter);

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                this.ExecuteScalar(command); // Execute the command
                // The id is read inside the using block after execution; result is then returned
                // outside it, so the connection is disposed before the caller receives the id.
                result = (int)outputParameter.Value;
            }

            return result;
        }


        /// <summary>
        /// Lists the members of one account. The reader goes straight into the collection mapper
        /// with no HasRows check, so an empty result is whatever that mapper produces for a reader
        /// with no rows.
        /// </summary>
        public override List<MemberContainer> GetByAccountId(int accountId)
        {
            // This list is replaced by the mapper's list below; it is the return value only if
            // execution is not reached.
            List<MemberContainer> result = new List<MemberContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveByAccountID", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountID", accountId));
                connection.Open();

                // The reader is consumed while the connection is still open; mapping after the
                // using block would fail because disposing the connection closes the reader.
                result = GetMemberContainerCollectionFromDataReader(ExecuteReader(command));
            }

            return result;
        }


        /// <summary>
        /// Lists members of an account filtered by a preference id. emailSms is a bool, which
        /// SqlParameter sends as a SQL bit, 1 for true and 0 for false; which channel each value
        /// selects is decided by the procedure.
        /// </summary>
        public override List<MemberContainer> GetByAccountIdPreferenceId(int accountId, int preferenceId, bool emailSms)
        {
            List<MemberContainer> result = new List<MemberContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveByPreferences", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@preferenceId", preferenceId));
                command.Parameters.Add(new SqlParameter("@emailSms", emailSms));
                connection.Open();

                // As in GetByAccountId, mapping happens before the connection is disposed at the
                // end of the using block.
                result = GetMemberContainerCollectionFromDataReader(ExecuteReader(command));
            }

            return result;
        }

        /// <summary>
        /// Sends no parameters, so the result is not limited to any account. Rows are mapped as
        /// AccountMemberContainer rather than MemberContainer, giving the richer account-member
        /// shape.
        /// </summary>
        public override List<AccountMemberContainer> RetrieveAllMembersInDatabase()
        {
            List<AccountMemberContainer> result = new List<AccountMemberContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveAllMembersInDatabase", connection);
                command.CommandType = CommandType.StoredProcedure;
                
                connection.Open();

                // The whole result is read into memory in one list; large tables produce a
                // correspondingly large list.
                result = GetAccountMemberContainerCollectionFromDataReader(ExecuteReader(command));
            }

            return result;
        }


        /// <summary>
        /// Returns the member with the given id, or the new empty MemberContainer when the
        /// procedure returns no row. AccountRepAddUpdate calls this to reload a rep after saving
        /// it.
        /// </summary>
        public override MemberContainer GetByMemberId(int memberId)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveByMemberID", connection);
                command.Parameters.Add(new SqlParameter("@memberId", memberId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // Only the first row is mapped; a second row for the same id would be ignored.
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }


        public override MemberLoginContainer GetByEmailAddress(string emailAddress, bool checkAdmin)
        {
            MemberLoginContainer result = new MemberLoginContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                string sp = "SP_PELVELIN_AccountMember_RetrieveByEmailAddress";

                // When checkAdmin is false the account member procedure is kept, so callers must
                // pass true explicitly to search internal users.
                if (checkAdmin)
                {
                    sp = "SP_PELVELIN_InternalUser_RetrieveByEmailAddress";
                }

                SqlCommand command = new SqlCommand(sp, connection);
                command.Parameters.Add(new SqlParameter("@email", emailAddress));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                // A missing email is reported through the empty container, not through null or an
                // exception.
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberLoginContainerFromDataReader(reader);
                }

                return result;
            }
        }


        /// <summary>
        /// Works like GetByEmailAddress with checkAdmin set, but calls a separate admin lookup
        /// procedure. The row goes through the same login mapper, and no row gives a new empty
        /// MemberLoginContainer.
        /// </summary>
        public override MemberLoginContainer GetMercuryAdminByEmailAddress(string emailAddress)
        {
            MemberLoginContainer result = new MemberLoginContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_InternalUser_RetrieveAdminByEmailAddress", connection);
                command.Parameters.Add(new SqlParameter("@email", emailAddress));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberLoginContainerFromDataReader(reader);
                }

                return result;
            }
        }


        /// <summary>
        /// Fetches the account's default HL7 rep as the procedure selects it. Only the first
        /// returned row is mapped, and an account with none gives a new empty MemberContainer.
        /// </summary>
        public override MemberContainer GetDefaultHL7Member(int accountId)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMembers_RetrieveDefaultHL7Rep", connection);
                command.Parameters.Add(new SqlParameter("@accountId", accountId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // The cast and HasRows pattern here matches the other single-row lookups in this
                // class.
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Fetches the account's default doctor as the procedure selects it, with the same
        /// first-row mapping and empty-container fallback as GetDefaultHL7Member.
        /// </summary>
        public override MemberContainer GetDefaultDoctor(int accountId)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMembers_RetrieveDefaultDoctor", connection);
                command.Parameters.Add(new SqlParameter("@accountId", accountId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Passes the user name and password straight to the check procedure, so matching happens
        /// in the database. A failed check shows up as a new empty PartnerMemberContainer rather
        /// than null or an exception.
        /// </summary>
        public override PartnerMemberContainer PartnerLogin(string credentials, string password)
        {
            PartnerMemberContainer result = new PartnerMemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Partners_CheckCredentials", connection);
                // The credentials argument is sent as @userName.
                command.Parameters.Add(new SqlParameter("@userName", credentials));
                command.Parameters.Add(new SqlParameter("@password", password));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                // With several matching rows only the first becomes the result.
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetPartnerMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Lists an account's members with a given last name, optionally narrowed by member type.
        /// How the last name is matched, exactly or by pattern, is decided by the procedure.
        /// </summary>
        public override List<MemberContainer> GetByAccountIdAndLastName(int accountId, string lastName, int memberTypeId)
        {
            List<MemberContainer> result = new List<MemberContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveByLastName", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@lastName", lastName));

                // A negative memberTypeId leaves @memberType out of the call entirely, so the
                // procedure runs without that argument: -1 sends no type, while 0 is sent as type
                // 0.
                if (memberTypeId >= 0)
                {
                    command.Parameters.Add(new SqlParameter("@memberType", memberTypeId));
                }

                connection.Open();
                result = GetMemberContainerCollectionFromDataReader(ExecuteReader(command));
            }

            return result;
        }

        /// <summary>
        /// Lists an account's members matching both first and last name; no HasRows check is made,
        /// so an empty result is whatever the collection mapper returns for a reader with no rows.
        /// </summary>
        public override List<MemberContainer> GetByAccountIdAndFullName(int accountId, string firstName, string lastName)
        {
            List<MemberContainer> result = new List<MemberContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveByFullName", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@firstName", firstName));
                command.Parameters.Add(new SqlParameter("@lastName", lastName));

                connection.Open();

                result = GetMemberContainerCollectionFromDataReader(ExecuteReader(command));
            }

            return result;
        }


        /// <summary>
        /// Updates a member's profile, including the signature body, and reports success when the
        /// scalar the procedure returns is above 0.
        /// </summary>
        public override bool AccountMemberUpdateDetails(int memberId, int memberTypeId, int statusId, string firstName, string lastName, string emailAddress, string phone1, string phone2, string address, string city, int stateId, string postalCode, string title, int timeZoneId, string signatureBody)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Members_UpdateDetails", connection);
                command.Parameters.Add(new SqlParameter("@memberId", memberId));
                command.Parameters.Add(new SqlParameter("@memberTypeId", memberTypeId));
                command.Parameters.Add(new SqlParameter("@statusId", statusId));
                command.Parameters.Add(new SqlParameter("@firstName", firstName));
                command.Parameters.Add(new SqlParameter("@lastName", lastName));
                command.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                command.Parameters.Add(new SqlParameter("@phone1", phone1));
                command.Parameters.Add(new SqlParameter("@phone2", phone2));
                command.Parameters.Add(new SqlParameter("@address", address));
                command.Parameters.Add(new SqlParameter("@city", city));
                command.Parameters.Add(new SqlParameter("@stateId", stateId));
                command.Parameters.Add(new SqlParameter("@postalCode", postalCode));
                command.Parameters.Add(new SqlParameter("@title", title));
                command.Parameters.Add(new SqlParameter("@timeZoneId", timeZoneId));
                // signatureBody is the only parameter this overload adds over the one that follows
                // later in the class.
                command.Parameters.Add(new SqlParameter("@signature", signatureBody));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // The scalar is cast straight to int, so the procedure must return an int in the
                // first column of its first row; for example a return of 1 gives true and 0 gives
                // false.
                int result = (int)this.ExecuteScalar(command);
                return result > 0;
            }
        }


        /// <summary>
        /// Looks a member up by user name and password through the credential check procedure; a
        /// failed check gives the new empty MemberContainer. The password is passed through as
        /// received, so any hashing must be done by the caller.
        /// </summary>
        public override MemberContainer GetByUserNameAndPassword(string username, string password)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Members_CheckCredentials", connection);
                command.Parameters.Add(new SqlParameter("@userName", username));
                command.Parameters.Add(new SqlParameter("@password", password));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                // Only the first matching row is mapped into the result.
                if (reader.HasRows)
                {
                    reader.Read();
                    result = GetMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }


        /// <summary>
        /// Sends the user name with both the old and new passwords, so the procedure receives the
        /// old value to compare. True means its returned scalar was above 0; as with
        /// AccountMemberUpdateDetails, the scalar must be an int.
        /// </summary>
        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Members_UpdatePassword", connection);
                command.Parameters.Add(new SqlParameter("@userName", username));
                command.Parameters.Add(new SqlParameter("@oldPassword", oldPassword));
                command.Parameters.Add(new SqlParameter("@newPassword", newPassword));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                int result = (int)this.ExecuteScalar(command);
                return result > 0;
            }
        }

        /// <summary>
        /// Same success rule as ChangePassword, but the partner is identified by numeric userId
        /// instead of a user name.
        /// </summary>
        public override bool PartnerUpdatePassword(int userId, string oldPassword, string newPassword)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Partners_UpdatePassword", connection);
                command.Parameters.Add(new SqlParameter("@userId", userId));
                command.Parameters.Add(new SqlParameter("@oldPassword", oldPassword));
                command.Parameters.Add(new SqlParameter("@newPassword", newPassword));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                // A returned 0 or a negative value gives false.
                int result = (int)this.ExecuteScalar(command);
                return result > 0;
            }
        }

        /// <summary>
        /// Changes a member's email address and returns true once the non-query has run; the row
        /// count ExecuteNonQuery returns is not consulted, so failures reach the caller only as
        /// exceptions.
        /// </summary>
        public override bool ChangeEmailAddress(int memberId, string newEmailAddress)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_UpdateEmail", connection);
                command.Parameters.Add(new SqlParameter("@memberId", memberId));
                command.Parameters.Add(new SqlParameter("@emailAddress", newEmailAddress));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                this.ExecuteNonQuery(command);
                return true;
            }
        }

        /// <summary>
        /// Loads a member by id from either the account member procedure or, when checkAdmin is
        /// true, the internal user procedure. Both paths map through the same member mapper, and no
        /// row gives a new empty MemberContainer.
        /// </summary>
        public override MemberContainer GetByMemberId(int memberId, bool checkAdmin)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {

                string sp = "SP_PELVELIN_AccountMember_RetrieveByMemberID";

                // With checkAdmin false this behaves exactly like the one-argument GetByMemberId.
                if (checkAdmin)
                {
                    sp = "SP_PELVELIN_InternalUser_RetrieveByMemberId";
                }

                SqlCommand command = new SqlCommand(sp, connection);
                command.Parameters.Add(new SqlParameter("@memberId", memberId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }


        /// <summary>
        /// Uses the same procedure as GetByMemberId but maps the row with the account member
        /// mapper, producing an AccountMemberContainer. No row gives the new empty
        /// AccountMemberContainer.
        /// </summary>
        public override AccountMemberContainer RetrieveAccountMember(int memberId, int accountId)
        {
            AccountMemberContainer result = new AccountMemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveByMemberID", connection);
                command.Parameters.Add(new SqlParameter("@memberId", memberId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetAccountMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }


        /// <summary>
        /// Stores a new hashed password and salt for a member within an account. Success is judged
        /// by the affected row count from ExecuteNonQuery: 1 changed row gives true, 0 gives false.
        /// </summary>
        public override bool UpdateAuthentication(int accountId, int memberId, string hashedPassword, string salt)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_UpdateAuthentication", connection);
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@memberId", memberId));
                // The value is already hashed by the caller and is stored as passed, together with
                // its salt.
                command.Parameters.Add(new SqlParameter("@hashedPassword", hashedPassword));
                command.Parameters.Add(new SqlParameter("@salt", salt));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                int result = this.ExecuteNonQuery(command);
                return result > 0;
            }
        }


        public override bool AccountMemberUpdateDetails(int memberId, int memberTypeId, int statusId, string firstName, string lastName, string emailAddress, string phone1, string phone2, string address, string city, int stateId, string postalCode, string title, int timeZoneId)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_Members_UpdateDetails", connection);
                command.Parameters.Add(new SqlParameter("@memberId", memberId));
                command.Parameters.Add(new SqlParameter("@memberTypeId", memberTypeId));
                command.Parameters.Add(new SqlParameter("@statusId", statusId));
                command.Parameters.Add(new SqlParameter("@firstName", firstName));
                command.Parameters.Add(new SqlParameter("@lastName", lastName));
                command.Parameters.Add(new SqlParameter("@emailAddress", emailAddress));
                command.Parameters.Add(new SqlParameter("@phone1", phone1));
                command.Parameters.Add(new SqlParameter("@phone2", phone2));
                command.Parameters.Add(new SqlParameter("@address", address));
                command.Parameters.Add(new SqlParameter("@city", city));
                command.Parameters.Add(new SqlParameter("@stateId", stateId));
                command.Parameters.Add(new SqlParameter("@postalCode", postalCode));
                command.Parameters.Add(new SqlParameter("@title", title));
                command.Parameters.Add(new SqlParameter("@timeZoneId", timeZoneId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // As in the other overload, the first-column scalar must be an int; a value above
                // 0 counts as success.
                int result = (int)this.ExecuteScalar(command);
                return result > 0;
            }
        }

        /// <summary>
        /// Fetches the account's default sender member, as the procedure chooses it, mapping only
        /// the first row; no row gives a new empty MemberContainer.
        /// </summary>
        public override MemberContainer RetrieveDefaultFromMember(int accountId)
        {
            MemberContainer result = new MemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveDefaultFrom", connection);
                command.Parameters.Add(new SqlParameter("@accountId", accountId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Searches account members by term one page at a time. pageIndex and pageSize are passed
        /// through unchanged, so whether page numbering starts at 0 or 1 is whatever the procedure
        /// expects.
        /// </summary>
        public override List<AccountMemberContainer> RetrieveAccountMembers(string term, int pageIndex, int pageSize)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_ByName", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@term", term));
                command.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                command.Parameters.Add(new SqlParameter("@pageSize", pageSize));

                connection.Open();
                // The reader is kept as IDataReader here because the collection mapper accepts it
                // without a cast.
                IDataReader reader = this.ExecuteReader(command);

                // Mapping happens inside the using block, while the reader's connection is still
                // open.
                List<AccountMemberContainer> result = GetAccountMemberContainerCollectionFromDataReader(reader);

                return result;
            }
        }

        /// <summary>
        /// Lists active account members with no parameters; which members count as active is
        /// decided by the procedure.
        /// </summary>
        public override List<AccountMemberContainer> RetrieveActiveMembers()
        {

            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AccountMember_RetrieveActive", connection);
                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                IDataReader reader = this.ExecuteReader(command);

                List<AccountMemberContainer> result = GetAccountMemberContainerCollectionFromDataReader(reader);

                return result;
            }
        }


        /// <summary>
        /// Lists active internal admins through the admin member procedure and maps them with the
        /// admin collection mapper.
        /// </summary>
        public override List<AdminMemberContainer> AdminMemberRetrieveActive()
        {

            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AdminMember_RetrieveActive", connection);
                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                // No HasRows check is made, so an empty result is whatever the admin collection
                // mapper returns for a reader with no rows.
                List<AdminMemberContainer> result = GetAdminMemberContainerCollectionFromDataReader(ExecuteReader(command));

                return result;
            }
        }


        /// <summary>
        /// Loads one admin by id; with no row the new empty AdminMemberContainer is returned.
        /// </summary>
        public override AdminMemberContainer AdminMemberRetrieveById(int adminId)
        {
            AdminMemberContainer result = new AdminMemberContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AdminMember_RetrieveById", connection);
                command.Parameters.Add(new SqlParameter("@adminId", adminId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetAdminMemberContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Adds or updates an internal admin and returns the intAdminId column from the first row
        /// the procedure returns. A return of 0 stands both for no row and for any exception raised
        /// while executing or reading.
        /// </summary>
        public override int AdminMemberAddUpdate(AdminMemberContainer admin)
        {
            int result = 0;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AdminMember_AddUpdate", connection);

                command.Parameters.Add(new SqlParameter("@adminId", admin.AdminId));
                command.Parameters.Add(new SqlParameter("@firstName", admin.FirstName));
                command.Parameters.Add(new SqlParameter("@lastName", admin.LastName));
                command.Parameters.Add(new SqlParameter("@email", admin.EmailAddress));
                command.Parameters.Add(new SqlParameter("@phone", admin.PhoneNumber));
                // The password and its salt come from the container as they are; this method does
                // not hash them.
                command.Parameters.Add(new SqlParameter("@password", admin.Password));
                command.Parameters.Add(new SqlParameter("@salt", admin.PasswordSalt));
                command.Parameters.Add(new SqlParameter("@roles", admin.Roles));
                command.Parameters.Add(new SqlParameter("@displayName", admin.DisplayName));
                command.Parameters.Add(new SqlParameter("@address", admin.Address));
                command.Parameters.Add(new SqlParameter("@city", admin.City));
                command.Parameters.Add(new SqlParameter("@stateId", admin.StateId));
                command.Parameters.Add(new SqlParameter("@postal", admin.Postal));
                command.Parameters.Add(new SqlParameter("@statusId", admin.StatusId));

                command.CommandType = CommandType.StoredProcedure;

                // Opening the connection sits outside the try block, so connection failures still
                // propagate to the caller instead of becoming 0.
                connection.Open();

                try
                {
                    SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                    if (reader.HasRows)
                    {
                        reader.Read();
                        // The column passes through ToString and Convert.ToInt32, so a stored
                        // value of 17 of any numeric type becomes "17" and then 17; a DBNull turns
                        // into an empty string, which makes Convert throw, and the catch then
                        // returns 0.
                        result = System.Convert.ToInt32(reader["intAdminId"].ToString());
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
        /// Replaces an admin's hashed password and salt, reporting success only when the procedure
        /// echoes back a matching admin id.
        /// </summary>
        public override bool AdminMemberUpdatePassword(int adminId, string password, string salt)
        {
            bool result = false;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_AdminMember_UpdatePassword", connection);

                command.Parameters.Add(new SqlParameter("@adminId", adminId));
                command.Parameters.Add(new SqlParameter("@hashedPassword", password));
                command.Parameters.Add(new SqlParameter("@salt", salt));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                try
                {
                    // Executing inside the try means SQL errors from the procedure become false
                    // rather than exceptions; only Open above can still throw.
                    SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                    if (reader.HasRows)
                    {
                        reader.Read();
                        // Success means the procedure returns the admin id in its result column:
                        // for adminId 5, a result of 5 gives true, while 0 or any other id gives
                        // false.
                        result = System.Convert.ToInt32(reader["result"].ToString()) == adminId;
                    }
                }
                catch (System.Exception)
                {
                    result = false;
                }
                return result;
            }
        }

        /// <summary>
        /// Records a contact's TCPA agreement flag, sent as a SQL bit. True means the non-query ran
        /// without an exception; the row count it reports is not checked.
        /// </summary>
        public override bool UpdateTCPAAgreement(int ContactId, bool TCPAAgreement)
        {
            bool result = false;
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_UpdateTCPAAgreement", connection);
                command.Parameters.Add(new SqlParameter("@ContactId", ContactId));
                command.Parameters.Add(new SqlParameter("@TCPAAgreement", TCPAAgreement));
                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                // Any exception during execution turns into false; an exception from Open above
                // still reaches the caller.
                try
                {
                    this.ExecuteNonQuery(command);
                    result = true;

                }
                catch (System.Exception)
                {
                    result = false;
                }
                return result;
            }
        }




        /// <summary>
        /// Inserts a password reset job and returns its jobId from the first returned row. A return
        /// of 0 means either no row came back or an exception occurred while executing or reading.
        /// </summary>
        public override int ResetPasswordRequest_CreateJob(CreateUserPasswordResetJobContainer container)
        {
            int result = 0;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_PasswordResetJob_Insert", connection);

                command.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                command.Parameters.Add(new SqlParameter("@memberId", container.MemberId));
                command.Parameters.Add(new SqlParameter("@initiatorId", container.InitiatorId));
                command.Parameters.Add(new SqlParameter("@typeId", container.TypeId));
                // The container's EncryptedAuthentication property is sent under the name
                // @encryptionAuthentication.
                command.Parameters.Add(new SqlParameter("@encryptionAuthentication", container.EncryptedAuthentication));
                // Expiration is passed as the container holds it, and SqlParameter infers the SQL
                // type from the CLR value.
                command.Parameters.Add(new SqlParameter("@expiration", container.Expiration));
                command.Parameters.Add(new SqlParameter("@ipAddress", container.IPAddress));
                command.Parameters.Add(new SqlParameter("@roles", container.Roles));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                try
                {
                    SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                    if (reader.HasRows)
                    {
                        reader.Read();
                        // Same ToString and Convert.ToInt32 conversion as AdminMemberAddUpdate: a
                        // jobId of 42 becomes "42" and then 42, while a DBNull makes Convert throw
                        // and the catch returns 0.
                        result = System.Convert.ToInt32(reader["jobId"].ToString());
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
        /// Sets a reset job's status and reports true only when at least one row was affected; 0
        /// rows or an exception during execution give false.
        /// </summary>
        public override bool UpdatePasswordRequest_UpdateStatus(int jobId, int newStatus)
        {
            bool result = false;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_PasswordResetJob_UpdateStatus", connection);

                command.Parameters.Add(new SqlParameter("@jobId", jobId));
                command.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                try
                {
                    // The count comes from ExecuteNonQuery, so it reflects rows the procedure
                    // reports as changed.
                    int cnt = this.ExecuteNonQuery(command);
                    if (cnt > 0)
                    {
                        result = true;
                    }
                }
                catch (System.Exception)
                {
                    result = false;
                }
                return result;
            }
        }


        /// <summary>
        /// Lists pending password reset jobs, with pending defined by the procedure.
        /// </summary>
        public override List<CreateUserPasswordResetJobContainer> ResetPasswordRequests_RetrievePending()
        {
            List<CreateUserPasswordResetJobContainer> result = new List<CreateUserPasswordResetJobContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_PasswordResetJob_RetrievePending", connection);

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                // The HasRows check means an empty result keeps the new empty list built above
                // instead of relying on the collection mapper's handling of no rows.
                if (reader.HasRows)
                {
                    result = this.GetCreateUserPasswordResetJobContainerCollectionFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Loads one reset job by id; no row gives a new empty CreateUserPasswordResetJobContainer.
        /// </summary>
        public override CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveById(int jobId)
        {
            CreateUserPasswordResetJobContainer result = new CreateUserPasswordResetJobContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_PasswordResetJob_RetrieveById", connection);

                command.Parameters.Add(new SqlParameter("@jobId", jobId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetCreateUserPasswordResetJobContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Loads a reset job for a member; if the procedure returns several jobs for that member,
        /// only the first row is mapped, so the procedure's ordering decides which one.
        /// </summary>
        public override CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveByMemberId(int memberId)
        {
            CreateUserPasswordResetJobContainer result = new CreateUserPasswordResetJobContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_PasswordResetJob_RetrieveByMemberId", connection);

                command.Parameters.Add(new SqlParameter("@memberId", memberId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetCreateUserPasswordResetJobContainerFromDataReader(reader);
                }

                return result;
            }
        }


        /// <summary>
        /// Mirrors ResetPasswordRequest_CreateJob with the invite procedure: the same container
        /// type, the same eight parameters and the same jobId column, with 0 on no row or failure.
        /// </summary>
        public override int InviteUserRequest_CreateJob(CreateUserPasswordResetJobContainer container)
        {
            int result = 0;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_InviteUserRequestJob_Insert", connection);

                command.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                command.Parameters.Add(new SqlParameter("@memberId", container.MemberId));
                command.Parameters.Add(new SqlParameter("@initiatorId", container.InitiatorId));
                command.Parameters.Add(new SqlParameter("@typeId", container.TypeId));
                command.Parameters.Add(new SqlParameter("@encryptionAuthentication", container.EncryptedAuthentication));
                command.Parameters.Add(new SqlParameter("@expiration", container.Expiration));
                command.Parameters.Add(new SqlParameter("@ipAddress", container.IPAddress));
                command.Parameters.Add(new SqlParameter("@roles", container.Roles));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                try
                {
                    SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                    if (reader.HasRows)
                    {
                        reader.Read();
                        // The jobId column is converted through a string exactly as in the reset
                        // job insert.
                        result = System.Convert.ToInt32(reader["jobId"].ToString());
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
        /// Mirrors UpdatePasswordRequest_UpdateStatus for invite jobs: true only when at least one
        /// row is affected, false on 0 rows or an exception during execution.
        /// </summary>
        public override bool UpdateInviteUserRequest_UpdateStatus(int jobId, int newStatus)
        {
            bool result = false;

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_InviteUserJob_UpdateStatus", connection);

                command.Parameters.Add(new SqlParameter("@jobId", jobId));
                command.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                try
                {
                    int cnt = this.ExecuteNonQuery(command);
                    if (cnt > 0)
                    {
                        result = true;
                    }
                }
                catch (System.Exception)
                {
                    result = false;
                }
                return result;
            }
        }


        /// <summary>
        /// Lists pending invite jobs as CreateUserPasswordResetJobContainer objects, the same type
        /// used for reset jobs, so both job kinds share one mapper.
        /// </summary>
        public override List<CreateUserPasswordResetJobContainer> InviteUserRequests_RetrievePending()
        {
            List<CreateUserPasswordResetJobContainer> result = new List<CreateUserPasswordResetJobContainer>();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_InviteUserRequestJob_RetrievePending", connection);

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                // As with pending reset jobs, no rows leaves the new empty list in place.
                if (reader.HasRows)
                {
                    result = this.GetCreateUserPasswordResetJobContainerCollectionFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Loads one invite job by id; no row gives a new empty
        /// CreateUserPasswordResetJobContainer.
        /// </summary>
        public override CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveById(int jobId)
        {
            CreateUserPasswordResetJobContainer result = new CreateUserPasswordResetJobContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_InviteUserJob_RetrieveById", connection);

                command.Parameters.Add(new SqlParameter("@jobId", jobId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetCreateUserPasswordResetJobContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Loads an invite job for a member, mapping only the first row the procedure returns; no
        /// row gives a new empty container.
        /// </summary>
        public override CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveByMemberId(int memberId)
        {
            CreateUserPasswordResetJobContainer result = new CreateUserPasswordResetJobContainer();

            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_InviteUserJob_RetrieveByMemberId", connection);

                command.Parameters.Add(new SqlParameter("@memberId", memberId));

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = this.GetCreateUserPasswordResetJobContainerFromDataReader(reader);
                }

                return result;
            }
        }

        /// <summary>
        /// Adds a doctor mapping and returns the int the procedure writes to its result output
        /// parameter; the scalar from ExecuteScalar is discarded.
        /// </summary>
        public override int SaveDoctorMapping(DoctorMappingContainer mapping)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_DoctorAdd", connection);

                command.Parameters.Add(new SqlParameter("@doctorId", mapping.DoctorId));
                command.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                command.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));

                // Add the output parameter to the command object
                SqlParameter outputParameter = new SqlParameter();
                outputParameter.Direction = ParameterDirection.Output;
                // The output name is result without an @ prefix, matching the style of the
                // ReturnValue outputs above.
                outputParameter.ParameterName = "result";
                outputParameter.Value = 0;
                command.Parameters.Add(outputParameter);

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                this.ExecuteScalar(command); // Execute the command
                // The cast assumes the procedure sets result to an int; the preset 0 is returned
                // if the procedure leaves it unchanged.
                return ((int)outputParameter.Value);
            }
        }

        /// <summary>
        /// Adds or updates a mapping identified by mapping.Id, running the command as a non-query.
        /// The method returns nothing, so unlike SaveDoctorMapping the caller receives no value
        /// from the result output.
        /// </summary>
        public override void DoctorMappingsAdd(DoctorMappingContainer mapping)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_DoctorAddUpdate", connection);
                // CommandType is set before the parameters here; the order has no effect because
                // it only needs to be set before execution.
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                command.Parameters.Add(new SqlParameter("@doctorId", mapping.DoctorId));
                command.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                command.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));

                // Add the output parameter to the command object
                SqlParameter outputParameter = new SqlParameter();
                outputParameter.Direction = ParameterDirection.Output;
                outputParameter.ParameterName = "result";
                outputParameter.Value = 0;
                command.Parameters.Add(outputParameter);

                connection.Open();
                ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Removes one doctor mapping, sending its id, account, mapping string and doctor; nothing
        /// is returned and the affected row count is ignored.
        /// </summary>
        public override void DoctorMappingsRemove(DoctorMappingContainer mapping)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_DoctorRemove", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                command.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                // Here the mapping string goes out as @mapping, not @mappingString as in the add
                // procedures.
                command.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                command.Parameters.Add(new SqlParameter("@doctorId", mapping.DoctorId));

                connection.Open();
                ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Lists a doctor's mappings within one account; callers receive a list in both the empty
        /// and non-empty case.
        /// </summary>
        public override List<DoctorMappingContainer> DoctorMappingsRetrieveByDoctor(int accountId, int doctorId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_DoctorMappingsByDoctorId", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@doctorId", doctorId));

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                // HasRows decides the return: a result with rows goes to the collection mapper,
                // otherwise a new empty list is returned.
                if (reader.HasRows)
                {
                    return GetDoctorMappingContainerCollectionFromDataReader(reader);
                }

                return new List<DoctorMappingContainer>();
            }
        }

        /// <summary>
        /// Lists all doctor mappings for an account, with the same empty-list fallback as
        /// DoctorMappingsRetrieveByDoctor.
        /// </summary>
        public override List<DoctorMappingContainer> DoctorMappingsRetrieveAll(int accountId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_DoctorMappingsByAccountId", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    return GetDoctorMappingContainerCollectionFromDataReader(reader);
                }

                return new List<DoctorMappingContainer>();
            }
        }

        /// <summary>
        /// Removes a doctor's mappings within an account through the remove-by-doctor procedure; no
        /// count or status is returned.
        /// </summary>
        public override void DoctorMappingsRemoveByDoctorId(int accountId, int doctorId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_DoctorsRemoveByDoctor", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@doctorId", doctorId));

                connection.Open();
                ExecuteNonQuery(command);
            }
        }


        /// <summary>
        /// Adds or updates a doctor's outgoing mapping and returns the int the procedure writes to
        /// its result output; the scalar from ExecuteScalar is discarded.
        /// </summary>
        public override int OutgoingDoctorMappingPersist(DoctorMappingContainer mapping)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingDoctorAddUpdate", connection);
                
                // The doctor parameter is spelled @DoctorId here while the incoming mapping
                // procedures use @doctorId.
                command.Parameters.Add(new SqlParameter("@DoctorId", mapping.DoctorId));
                command.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                command.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));

                // Add the output parameter to the command object
                SqlParameter outputParameter = new SqlParameter();
                outputParameter.Direction = ParameterDirection.Output;
                outputParameter.ParameterName = "result";
                outputParameter.Value = 0;
                command.Parameters.Add(outputParameter);

                command.CommandType = CommandType.StoredProcedure;

                connection.Open();
                this.ExecuteScalar(command); // Execute the command

                // The preset 0 is returned if the procedure does not write the output.
                return ((int)outputParameter.Value);
            }
        }

        /// <summary>
        /// Removes an outgoing doctor mapping by id, account and doctor; nothing is returned and
        /// the row count is ignored.
        /// </summary>
        public override void OutgoingDoctorMappingsRemove(DoctorMappingContainer mapping)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingDoctorRemove", connection);
                command.CommandType = CommandType.StoredProcedure;

                command.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                command.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                command.Parameters.Add(new SqlParameter("@DoctorId", mapping.DoctorId));

                connection.Open();
                ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Returns a single outgoing mapping for a doctor in an account: only the first row is
        /// mapped, and with no row a new empty DoctorMappingContainer is returned.
        /// </summary>
        public override DoctorMappingContainer OutgoingDoctorMappingRetrieveByDoctor(int accountId, int doctorId)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingDoctorMappingByDoctorId", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                command.Parameters.Add(new SqlParameter("@doctorId", doctorId));

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    reader.Read();
                    return GetDoctorMappingContainerFromDataReader(reader);
                }

                return new DoctorMappingContainer();
            }
        }

        /// <summary>
        /// Lists all outgoing doctor mappings for an account; with no rows the new empty list built
        /// above is returned instead of calling the collection mapper.
        /// </summary>
        public override List<DoctorMappingContainer> OutgoingDoctorMappingRetrieveByAccount(int accountId)
        {
            List<DoctorMappingContainer> result = new List<DoctorMappingContainer>();

            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingDoctorMappingByAccountId", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));

                connection.Open();

                SqlDataReader reader = (SqlDataReader)this.ExecuteReader(command);
                if (reader.HasRows)
                {
                    result = GetDoctorMappingContainerCollectionFromDataReader(reader);
                }

                return result;
            }
        }
    }
}
