/*
 * Maps procedure, appointment, lead and mapping operations onto SQL Server stored procedures. Each
 * public method opens its own SqlConnection in a using block and builds a stored-procedure
 * SqlCommand with named parameters. It opens the connection and runs the command through the base
 * class's ExecuteScalar, ExecuteNonQuery or ExecuteReader helper. Numbers and flags computed by
 * the database mostly come back through an output parameter named result, read after execution.
 * SaveLeadProcedures and the lead procedure-of-interest calls read the first row instead. Reads
 * convert rows with base-class converters and, where there are no rows, mostly fall back to an
 * empty container, an empty list or false, while SaveLeadProcedures falls back to 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Callers reach these overrides through ProcedureProvider. This subclass supplies the
    /// stored-procedure names and the parameter names each one expects. Stored-procedure parameters
    /// bind by name, so a name changed here must match the procedure's declared parameter. The
    /// class declares no fields; the inherited ConnectionString is its only shared input.
    /// </summary>
    public class SqlProcedureProvider : ProcedureProvider
    {
        /// <summary>
        /// method to check posted source value against blacklist
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool ValidName(string name)
        {
            // Trimming first turns whitespace-only input into an empty string, which the next
            // check rejects. It also means surrounding spaces never reach the comparisons below,
            // so " Texas " is compared as "texas" after lowering.
            name = name.Trim();
            // badName holds false and every rejecting branch returns it. A false result therefore
            // means the name failed a check, and true is returned only after every check passes.
            bool badName = false;

            // Empty after trimming counts as invalid, e.g. "   " becomes "" and the method returns
            // false.
            if (string.IsNullOrEmpty(name))
            {
                return badName;
            }

            // Lowering once here makes every Equals comparison below case-insensitive, so "CALLER"
            // and "Caller" both match "caller".
            name = name.ToLower();
            // Serves only as the out target for TryParse; the parsed value itself is never used.
            double testDouble = 0;

            // ... is a double/int; bad parameter
            if (double.TryParse(name, out testDouble))
            {
                // Any text that parses as a number is rejected, e.g. "12345" or "3.5" returns
                // false. TryParse uses the current culture, so which decimal and group separators
                // count depends on it.
                return badName;
            }

            // The single-word checks below reject exact matches only. A name that merely contains
            // one of these words, such as "callery", is not equal and passes.
            if (name.Equals("caller"))
            { return badName; }

            if (name.Equals("call"))
            { return badName; }

            if (name.Equals("cell"))
            { return badName; }

            if (name.Equals("wireless"))
            { return badName; }

            if (name.Equals("phone"))
            { return badName; }

            if (name.Equals("notavailable"))
            { return badName; }

            if (name.Equals("unavailable"))
            { return badName; }

            if (name.Equals("unknown"))
            { return badName; }

            if (name.Equals("hospice"))
            { return badName; }

            // "inc" and "company" are rejected only as the whole trimmed value. "best inc" is not
            // equal to either and passes.
            if (name.Equals("inc"))
            { return badName; }

            if (name.Equals("company"))
            { return badName; }

            // Rejects values equal to a two-letter state abbreviation or a full state name from
            // this chain. The comparison uses the lowered, trimmed text, so "New York" matches
            // "new york" but "new york city" does not. The || operator stops at the first match.
            if (name.Equals("ak") ||
                name.Equals("ar") ||
                name.Equals("az") ||
                name.Equals("ca") ||
                name.Equals("co") ||
                name.Equals("ct") ||
                name.Equals("de") ||
                name.Equals("dc") ||
                name.Equals("fl") ||
                name.Equals("ga") ||
                name.Equals("hi") ||
                name.Equals("id") ||
                name.Equals("il") ||
                name.Equals("in") ||
                name.Equals("ia") ||
                name.Equals("ks") ||
                name.Equals("ky") ||
                name.Equals("la") ||
                name.Equals("me") ||
                name.Equals("md") ||
                name.Equals("ma") ||
                name.Equals("mi") ||
                name.Equals("mn") ||
                name.Equals("ms") ||
                name.Equals("mo") ||
                name.Equals("mt") ||
                name.Equals("ne") ||
                name.Equals("nv") ||
                name.Equals("nh") ||
                name.Equals("nj") ||
                name.Equals("nm") ||
                name.Equals("ny") ||
                name.Equals("nc") ||
                name.Equals("nd") ||
                name.Equals("oh") ||
                name.Equals("ok") ||
                name.Equals("or") ||
                name.Equals("pa") ||
                name.Equals("ri") ||
                name.Equals("sc") ||
                name.Equals("sd") ||
                name.Equals("tn") ||
                name.Equals("tx") ||
                name.Equals("ut") ||
                name.Equals("vt") ||
                name.Equals("va") ||
                name.Equals("wa") ||
                name.Equals("wv") ||
                name.Equals("wi") ||
                name.Equals("wy") ||
                name.Equals("alabama") ||
                name.Equals("arkansas") ||
                name.Equals("alaska") ||
                name.Equals("arizona") ||
                name.Equals("arkansas") ||
                name.Equals("california") ||
                name.Equals("colorado") ||
                name.Equals("connecticut") ||
                name.Equals("delaware") ||
                name.Equals("florida") ||
                name.Equals("hawaii") ||
                name.Equals("idaho") ||
                name.Equals("illinois") ||
                name.Equals("indiana") ||
                name.Equals("iowa") ||
                name.Equals("kansas") ||
                name.Equals("kentucky") ||
                name.Equals("louisiana") ||
                name.Equals("maine") ||
                name.Equals("maryland") ||
                name.Equals("massachusetts") ||
                name.Equals("michigan") ||
                name.Equals("minnesota") ||
                name.Equals("mississippi") ||
                name.Equals("missouri") ||
                name.Equals("nebraska") ||
                name.Equals("nevada") ||
                name.Equals("new hampshire") ||
                name.Equals("new jersey") ||
                name.Equals("new mexico") ||
                name.Equals("new york") ||
                name.Equals("north carolina") ||
                name.Equals("north dakota") ||
                name.Equals("ohio") ||
                name.Equals("oklahoma") ||
                name.Equals("oregon") ||
                name.Equals("pennsylvania") ||
                name.Equals("rhode island") ||
                name.Equals("south carolina") ||
                name.Equals("south dakota") ||
                name.Equals("tennessee") ||
                name.Equals("texas") ||
                name.Equals("utah") ||
                name.Equals("vermont") ||
                name.Equals("west virginia") ||
                name.Equals("wisconsin") ||
                name.Equals("wyoming") ||
                name.Equals("wy") ||
                name.Equals("wy"))
            {
                return badName;
            }

            // Reached only when the name is non-empty, not numeric and equal to none of the listed
            // words. For example, "Garden" becomes "garden" and returns true.
            return true;
        }

        /// <summary>
        /// Insert a procedure for an account
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="procedureName"></param>
        /// <param name="medicalFieldId"></param>
        /// <returns></returns>
        public override int Insert(int accountId, string procedureName, int medicalFieldId)
        {
            // A name longer than 64 characters is cut to its first 64 before being sent, so a
            // 70-character name is stored as its first 64 characters. Shorter names pass
            // unchanged. A null name throws here, before any connection is made.
            if (procedureName.Length > 64)
            {
                procedureName = procedureName.Substring(0, 64);
            }

            // The using block disposes the connection, which closes it, even if the command
            // throws. The return inside the block reads result.Value before the dispose runs.
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // SP_PELVELIN_Procedures_Create returns the new id through the output parameter,
                // not through the result set. The value from ExecuteScalar is ignored.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_Create", cn);
                // These parameter names bind to the stored procedure's parameters by name, so
                // their spelling must match the procedure's declaration.
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@procedureName", procedureName));
                cmd.Parameters.Add(new SqlParameter("@medicalFieldId", medicalFieldId));
                // The procedure fills this output parameter when it runs; its Value is meaningful
                // only after execution.
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                // No DbType is set, so SqlClient infers an int parameter type from this initial 0.
                result.Value = 0;
                cmd.Parameters.Add(result);

                // Marks the command text as a procedure name, so the parameters are passed as
                // procedure arguments rather than as a plain text batch.
                cmd.CommandType = CommandType.StoredProcedure;
                // The connection must be open before the base helper executes the command.
                cn.Open();
                base.ExecuteScalar(cmd);
                // Casts the output value to int. If the procedure leaves it as DBNull, the cast
                // throws InvalidCastException.
                return (int)result.Value;
            }
        }

        /// <summary>
        /// add an existing procedure to an account
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="procedureId"></param>
        public override void AddToAccount(int accountId, int procedureId)
        {
            // Runs the procedure only for its side effect. Nothing returned by ExecuteScalar is
            // used, and any database error propagates to the caller.
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_AddToAccount", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
            }
        }

        /// <summary>
        /// remove a procedure from an account
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="procedureId"></param>
        public override void RemoveFromAccount(int accountId, int procedureId)
        {
            // Same shape as AddToAccount, with a different procedure. Only the account and
            // procedure ids are sent, and nothing is read back.
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RemoveFromAccount", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
            }
        }

        /// <summary>
        /// add a procedure to an appointment
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="appointmentId"></param>
        /// <param name="procedureId"></param>
        public override void AppointmentAddTo(int accountId, long appointmentId, int procedureId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Links a procedure to an appointment for the given account. The call returns
                // nothing, so success is known only by the absence of an exception.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_AddToAppointment", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                // The appointment id travels as @activityId. Because it is a long, SqlClient
                // infers a bigint parameter for it.
                cmd.Parameters.Add(new SqlParameter("@activityId", appointmentId));
                cmd.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
            }
        }

        /// <summary>
        /// remove a procedure from an appointment
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="appointmentId"></param>
        /// <param name="procedureId"></param>
        public override void AppointmentRemoveFrom(int accountId, long appointmentId, int procedureId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // The mirror of AppointmentAddTo, with the same three parameters and the same
                // @activityId naming for the appointment.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RemoveFromAppointment", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@activityId", appointmentId));
                cmd.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
            }
        }

        /// <summary>
        /// remove all procedures from an appointment
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="appointmentId"></param>
        public override void AppointmentClear(int accountId, long appointmentId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Clears every procedure link for the appointment in one call. The account id is
                // sent alongside the activity id, and no procedure id is needed.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_ClearAppointment", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@activityId", appointmentId));
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
            }
        }


        /// <summary>
        /// insert a procedure mapping for an account
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public override int SaveProcedureMapping(ProcedureMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Uses the _Add procedure and passes no mapping id, unlike ProcedureMappingsAdd,
                // which calls an AddUpdate procedure with mapping.Id. The database reports its int
                // back through result.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ProcedureMapping_Add", cn);
                cmd.Parameters.Add(new SqlParameter("@procedureId", mapping.ProcedureId));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
                // Read after ExecuteScalar so the output value is populated. The same int cast
                // rule as in Insert applies.
                return (int)result.Value;
            }
        }

        #region MP_POP


        /// <summary>
        /// mapping of procedure type (from emr)
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public override int SaveProcedureTypeMapping(ProcedureTypeMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Sends the mapping type id, the account and the mapping string to an
                // add-or-update procedure, then returns the int the procedure writes to result.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedure_EMRMappings_AddUpdate", cn);
                cmd.Parameters.Add(new SqlParameter("@mappingTypeId", mapping.MappingTypeId));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
                return (int)result.Value;
            }
        }

        /// <summary>
        /// save what lead wants done from website
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="procedureData"></param>
        /// <returns></returns>
        public override int SaveLeadProcedures(long leadId, string procedureData)
        {
            // Starts at 0, so an empty result set or any exception inside the try leaves 0 as the
            // returned value.
            int result = 0;

            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_SaveProcedures", cn);
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                // Replaces commas with pipes before sending, e.g. "4,9,15" is sent as "4|9|15";
                // text without commas goes unchanged. This runs before the try, so a null
                // procedureData throws instead of returning 0.
                cmd.Parameters.Add(new SqlParameter("@procedureData", ((procedureData.Contains(",")) ? procedureData.Replace(',', '|') : procedureData)));
                cmd.CommandType = CommandType.StoredProcedure;

                // The open call sits outside the try, so connection failures propagate to the
                // caller instead of producing 0.
                cn.Open();
                try
                {
                    // The reader from the base helper is consumed here while the connection is
                    // still open.
                    SqlDataReader data = (SqlDataReader)base.ExecuteReader(cmd);
                    if (data.HasRows)
                    {
                        data.Read();
                        // Only the first row's Result column is used. It is turned into text and
                        // then parsed, so a stored 7 gives 7, while a null value becomes "" and
                        // throws, landing in the catch.
                        result = Convert.ToInt32(data["Result"].ToString());
                    }
                }
                catch (Exception)
                {
                    // Any exception from executing, reading or parsing is swallowed and reported
                    // as 0. Callers cannot tell this apart from a procedure that genuinely
                    // returned 0.
                    result = 0;
                }

                return result;
            }
        }

        #endregion

        /// <summary>
        /// returns a collection of procedures available for an account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public override List<ProcedureContainer> GetByAccountId(int accountId)
        {
            // The base converter consumes the reader inside the using block, so the list is fully
            // built before the connection closes.
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveByAccountId", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountID", accountId));
                cn.Open();
                return base.GetProcedureContainerCollectionFromDataReader(base.ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Narrows the account's procedures to one medical field through a separate procedure. The
        /// reader goes to the converter without a HasRows check, so what an empty result yields is
        /// decided by the converter.
        /// </summary>
        public override List<ProcedureContainer> GetByAccountId(int accountId, int medicalFieldId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveFieldId", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@medicalFieldId", medicalFieldId));
                cn.Open();
                return base.GetProcedureContainerCollectionFromDataReader(base.ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Fetches the global procedure list through its own procedure, with the account id passed
        /// along. The rows go straight to the shared collection converter.
        /// </summary>
        public override List<ProcedureContainer> RetrieveGlobalProcedures(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveGlobal", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountID", accountId));
                cn.Open();
                return base.GetProcedureContainerCollectionFromDataReader(base.ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Takes no parameters, so the procedure alone decides which rows count as defaults. The
        /// result is built while the connection is open.
        /// </summary>
        public override List<ProcedureContainer> GetDefaults()
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveDefaults", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                return base.GetProcedureContainerCollectionFromDataReader(base.ExecuteReader(cmd));
            }
        }


        /// <summary>
        /// returns a procedure container by the procedure id
        /// </summary>
        /// <param name="ProcedureId"></param>
        /// <returns></returns>
        public override ProcedureContainer GetByProcedureId(int ProcedureId)
        {
            // Starts as a new empty container, which is what callers receive when the id matches
            // nothing, so they get an object rather than null.
            ProcedureContainer result = new ProcedureContainer();
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveByProcedureId", cn);
                cmd.Parameters.Add(new SqlParameter("@procedureId", ProcedureId));
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                if (reader.HasRows)
                {
                    // Reads only the first row, even if the procedure returns several.
                    reader.Read();
                    result = base.GetProcedureContainerFromDataReader(reader);
                }
            }
            // Returned after the using block ends; the container was already filled from the
            // reader before the connection closed.
            return result;
        }

        /// <summary>
        /// Looks up one procedure by name within an account. The name is sent as given, without the
        /// 64-character trimming that Insert applies. An unmatched name yields an empty container,
        /// and only the first matching row is converted.
        /// </summary>
        public override ProcedureContainer RetrieveByName(int accountId, string procedureName)
        {
            ProcedureContainer result = new ProcedureContainer();
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveByName", cn);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@procedureName", procedureName));
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                if (reader.HasRows)
                {
                    reader.Read();
                    result = base.GetProcedureContainerFromDataReader(reader);
                }
                return result;
            }
        }


        /// <summary>
        /// get procedures by lead id
        /// </summary>
        /// <param name="leadId"></param>
        /// <returns></returns>
        public override List<ProcedureContainer> GetByLeadId(long leadId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveByLeadId", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                // The HasRows check lets an empty result return a new empty list without calling
                // the converter. Callers therefore get an empty list when the lead has no
                // procedures.
                if (reader.HasRows)
                {
                    return base.GetProcedureContainerCollectionFromDataReader(reader);
                }
                else
                {
                    return new List<ProcedureContainer>();
                }
            }
        }

        /// <summary>
        /// get procedures by appointment id
        /// </summary>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        public override List<ProcedureContainer> GetByAppointmentId(long appointmentId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveByAppointmentId", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@appointmentId", appointmentId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                // Same empty-list fallback as GetByLeadId, keyed by appointment instead of lead.
                if (reader.HasRows)
                {
                    return base.GetProcedureContainerCollectionFromDataReader(reader);
                }
                else
                {
                    return new List<ProcedureContainer>();
                }
            }
        }



        /// <summary>
        /// get available procedure mapping from recieved value
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public override List<ProcedureMappingContainer> GetMappingsByAccountId(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Procedures_RetrieveMappings", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                if (reader.HasRows)
                {
                    // Rows go through the mapping converter rather than the procedure converter,
                    // so the result is a list of mapping containers.
                    return base.GetMappingsFromDataReader(reader);
                }
                else
                {
                    return new List<ProcedureMappingContainer>();
                }
            }
        }

        /// <summary>
        /// get the procedure mapping types from an account id
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public override List<ProcedureTypeMappingContainer> GetTypeMappingsByAccountId(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // The rows come from an appointment-types procedure and are turned into type
                // mappings by GetTypesFromDataReader. An empty result gives an empty list.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Appointment_RetrieveTypes", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                if (reader.HasRows)
                {
                    return base.GetTypesFromDataReader(reader);
                }
                else
                {
                    return new List<ProcedureTypeMappingContainer>();
                }
            }
        }

        /// <summary>
        /// returns the count of active campaigns for a given procedure
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="procedureId"></param>
        /// <returns></returns>
        public override int ProcedureMarketingActiveCampaignsByProcedureId(int accountId, int procedureId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Campaign_ActiveProcedureMarketingByProcedureId", cn);
                cmd.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                // Unlike the other output parameters in this class, this one has its type set
                // explicitly to Int32 rather than inferred from the initial value.
                result.DbType = DbType.Int32;
                result.Value = 0;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
                // The count is available only after execution. ExecuteScalar's own return value is
                // ignored.
                return (int)result.Value;

            }
        }

        /// <summary>
        /// check lead procedures of interest for a specific procedure
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="procedureId"></param>
        /// <returns></returns>
        public override bool ProcedureOfInterestCheck(long leadId, int procedureId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_CheckProcedure", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                // Only the first row is inspected, and the base helper reads its boolean. An empty
                // result set means false.
                if (reader.HasRows)
                {
                    reader.Read();
                    return base.GetBooleanFromDataReader(reader);
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// add a procedure to the lead procedures
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="procedureId"></param>
        /// <returns></returns>
        public override bool ProcedureOfInterestAdd(long leadId, int procedureId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadDetails_AddProcedure", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                // The add procedure reports success through a row rather than an output parameter.
                // No row means false.
                if (reader.HasRows)
                {
                    reader.Read();
                    return base.GetBooleanFromDataReader(reader);
                }
                else
                {
                    return false;
                }
            }
        }


        #region Procedure Mapping

        /// <summary>
        /// add a procedure mapping for an account
        /// </summary>
        /// <param name="mapping"></param>
        public override void ProcedureMappingsAdd(ProcedureMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // An add-or-update procedure that receives the mapping's Id along with the
                // account, mapping text and procedure id. The method returns nothing, so the
                // caller does not learn the stored id.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ProcedureMappings_AddUpdate", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                cmd.Parameters.Add(new SqlParameter("@procedureId", mapping.ProcedureId));
                cn.Open();
                // ExecuteNonQuery is used because nothing is read back from the procedure.
                base.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// remove a procedure mapping
        /// </summary>
        /// <param name="mapping"></param>
        public override void ProcedureMappingsRemove(ProcedureMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Sends the whole mapping, not just its Id, to the remove procedure, with the same
                // four parameters as the add.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ProcedureMappings_Remove", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                cmd.Parameters.Add(new SqlParameter("@procedureId", mapping.ProcedureId));
                cn.Open();
                base.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// return a collection of procedure mappings for an account
        /// </summary>
        /// <param name="accountId"></param>
        public override List<ProcedureMappingContainer> ProcedureMappingsRetrieveByAccount(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ProcedureMappings_RetrieveByAccount", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);

                // Same empty-list fallback as the other mapping lookups, using the shared mapping
                // converter.
                if (reader.HasRows)
                {
                    return base.GetMappingsFromDataReader(reader);
                }
                else
                {
                    return new List<ProcedureMappingContainer>();
                }
            }
        }

        /// <summary>
        /// Remove all procedure mappings for an account
        /// </summary>
        /// <param name="accountId"></param>
        public override void ProcedureMappingsRemoveByAccountId(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Scoped only by account id. Every procedure mapping the procedure selects for
                // that account is affected in this single call.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ProcedureMappings_RemoveAll", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cn.Open();
                base.ExecuteNonQuery(cmd);
            }
        }

        #endregion


        #region Web Procedure Mapping

        /// <summary>
        /// add a web procedure mapping for an account
        /// </summary>
        /// <param name="mapping"></param>
        public override void WebProcedureMappingsAdd(ProcedureMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Mirrors ProcedureMappingsAdd but targets the web mapping procedures, with the
                // same container type and the same four parameters.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_WebProcedureMappings_AddUpdate", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                cmd.Parameters.Add(new SqlParameter("@procedureId", mapping.ProcedureId));
                cn.Open();
                base.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// remove a web procedure mapping
        /// </summary>
        /// <param name="mapping"></param>
        public override void WebProcedureMappingsRemove(ProcedureMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Mirrors ProcedureMappingsRemove against the web mapping procedure. Nothing is
                // returned.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_WebProcedureMappings_Remove", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@mapping", mapping.MappingString));
                cmd.Parameters.Add(new SqlParameter("@procedureId", mapping.ProcedureId));
                cn.Open();
                base.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// return a collection of web procedure mappings for an account
        /// </summary>
        /// <param name="accountId"></param>
        public override List<ProcedureMappingContainer> WebProcedureMappingsRetrieveByAccount(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_WebProcedureMappings_RetrieveByAccount", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);

                // Returns a new empty list when the account has no web mappings.
                if (reader.HasRows)
                {
                    return base.GetMappingsFromDataReader(reader);
                }
                else
                {
                    return new List<ProcedureMappingContainer>();
                }
            }
        }

        #endregion


        #region Outbound Procedure Items

        /// <summary>
        /// add/update account outbound procedure type mapping
        /// </summary>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public override int OutboundProcedureTypeMappingPersist(ProcedureTypeOutboundMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Sends the mapping id, procedure, account, the mapping text with its separate
                // mapping string id, and the appointment type id. The procedure's int comes back
                // through result.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OutboundProcedureTypeMapping_AddUpdate", cn);
                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                cmd.Parameters.Add(new SqlParameter("@procedureId", mapping.ProcedureId));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                cmd.Parameters.Add(new SqlParameter("@mappingStringId", mapping.MappingStringId));
                cmd.Parameters.Add(new SqlParameter("@appointmentTypeId", mapping.AppointmentTypeId));
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                cmd.Parameters.Add(result);
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
                return (int)result.Value;
            }
        }

        /// <summary>
        /// remove a outbound procedure mapping
        /// </summary>
        /// <param name="mapping"></param>
        public override bool OutboundProcedureTypeMappingsRemove(ProcedureTypeOutboundMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Here CommandType is set before the parameters are added. Either order works as
                // long as both happen before execution.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OutboundProcedureTypeMapping_Remove", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                cmd.Parameters.Add(result);
                cn.Open();
                // Runs through ExecuteNonQuery, yet the output parameter is still populated after
                // execution and is read next.
                base.ExecuteNonQuery(cmd);
                // Any positive result counts as success, e.g. 1 gives true while 0 or a negative
                // value gives false. A DBNull result makes the cast throw.
                return ((int)result.Value > 0);
            }
        }

        /// <summary>
        /// update the selected option of an outbound mapping
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="mappingId"></param>
        /// <returns></returns>
        public override bool OutboundProcedureTypeMappingsUpdateSelected(int accountId, int mappingId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // Sends only the account and mapping ids. The procedure decides what becomes
                // selected and reports back through result.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OutboundProcedureTypeMapping_UpdateSelected", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@mappingId", mappingId));
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                cmd.Parameters.Add(result);
                cn.Open();
                base.ExecuteNonQuery(cmd);
                // Same positive-means-true rule as OutboundProcedureTypeMappingsRemove.
                return ((int)result.Value > 0);
            }
        }

        /// <summary>
        /// get outbound procedure type mappings by procedure id
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="procedureId"></param>
        /// <returns></returns>
        public override List<ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByProcedureId(int accountId, int procedureId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OutboundProcedureTypeMapping_RetrieveByProcedureId", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@procedureId", procedureId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                // An empty result returns a new empty list instead of going to the outbound
                // mapping converter.
                if (reader.HasRows)
                {
                    return base.GetProcedureTypeOutboundMappingContainerCollectionFromDataReader(reader);
                }
                else
                {
                    return new List<ProcedureTypeOutboundMappingContainer>();
                }
            }
        }

        /// <summary>
        /// get all outbound procedure type mappings by account id
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public override List<ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByAccountId(int accountId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_OutboundProcedureTypeMapping_RetrieveByAccountId", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                // Same fallback as the by-procedure lookup, covering every outbound mapping on the
                // account.
                if (reader.HasRows)
                {
                    return base.GetProcedureTypeOutboundMappingContainerCollectionFromDataReader(reader);
                }
                else
                {
                    return new List<ProcedureTypeOutboundMappingContainer>();
                }
            }
        }

        #endregion


        #region Outgoing Procedure Mappings

        /// <summary>
        /// This will add or update a specific mapping for a reason
        /// If the mapping containter doesnt have an id value, it will add
        /// </summary>
        /// <param name="mapping"></param>
        public override int OutgoingProcedureMappingPersist(ProcedureMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // mapping.Id is not sent. Only the procedure id, account and mapping string reach
                // the procedure, which reports an int back through result.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingProcedureAddUpdate", cn);
                cmd.Parameters.Add(new SqlParameter("@ProcedureId", mapping.ProcedureId));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@mappingString", mapping.MappingString));
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.Value = 0;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                base.ExecuteScalar(cmd);
                // Read after execution, with the same int cast rule as the other output-parameter
                // methods.
                return (int)result.Value;
            }
        }

        /// <summary>
        /// remove a outgoing procedure mapping
        /// </summary>
        /// <param name="mapping"></param>
        public override void OutgoingProcedureMappingsRemove(ProcedureMappingContainer mapping)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                // The remove procedure is keyed by mapping id, account and procedure id. The
                // mapping string is not sent.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingProcedureRemove", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@mappingId", mapping.Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", mapping.AccountId));
                cmd.Parameters.Add(new SqlParameter("@ProcedureId", mapping.ProcedureId));
                cn.Open();
                base.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// get a container for a mapping of an outgoing procedure by procedure id
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="ProcedureId"></param>
        /// <returns></returns>
        public override ProcedureMappingContainer OutgoingProcedureMappingRetrieveByProcedure(int accountId, int ProcedureId)
        {
            using (SqlConnection cn = new SqlConnection(base.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_EMRMappings_OutgoingProcedureMappingByProcedureId", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@ProcedureId", ProcedureId));
                cn.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(cmd);
                // With no matching row, a new empty container is returned instead of null.
                // Otherwise only the first row is read and converted.
                if (reader.HasRows)
                {
                    reader.Read();
                    return base.GetProcedureMappingContainerFromDataReader(reader);
                }
                else
                {
                    return new ProcedureMappingContainer();
                }
            }
        }

        #endregion
    }
}
