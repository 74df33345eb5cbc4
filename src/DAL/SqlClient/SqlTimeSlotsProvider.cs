/*
 * Saves and reads appointment time slots, weekly and per-day working-hour preferences, holidays
 * and scheduling rules through SQL Server stored procedures. Each method builds its own connection
 * from the inherited ConnectionString inside a using block and adds named parameters. It then
 * passes the command to a base-class helper: ExecuteScalar for most writes, and ExecuteReader for
 * reads. Each reader is mapped by a base Get...FromDataReader method. Three persist methods return
 * the integer the procedure writes to an output parameter named "result". The other writes return
 * a fixed 1 or true once the call completes without throwing.
 */
using System;
using System.Collections.Generic;
using System.Web.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Overrides the TimeSlotsProvider operations. It declares no fields, so each call opens, uses
    /// and closes its own connection.
    /// </summary>
    public class SqlTimeSlotsProvider : TimeSlotsProvider
    {
        /// <summary>
        /// Adds or edits a slot with SP_TimeSlot_AddEdit. Every field of the container is sent,
        /// including Id. The method returns whatever integer the procedure places in its output
        /// parameter.
        /// </summary>
        public override int TimeSlotsPersist(TimeSlotsContainer timeslot)
        {
            using (var connection = new
            SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlot_AddEdit", connection);
                command.Parameters.Add(new SqlParameter("@Id", timeslot.Id));
                command.Parameters.Add(new SqlParameter("@accountId", timeslot.AccountId));
                command.Parameters.Add(new SqlParameter("@hl7Id", timeslot.HL7Id));
                command.Parameters.Add(new SqlParameter("@doctorId", timeslot.DoctorId));
                command.Parameters.Add(new SqlParameter("@locationId", timeslot.LocationId));
                command.Parameters.Add(new SqlParameter("@procedureId", timeslot.ProcedureId));
                command.Parameters.Add(new SqlParameter("@startTime", timeslot.StartTime));
                command.Parameters.Add(new SqlParameter("@endTime", timeslot.EndTime));
                command.Parameters.Add(new SqlParameter("@statusId", timeslot.StatusId));
                command.Parameters.Add(new SqlParameter("@isCanceled", timeslot.IsCanceled));
                // Output parameter that the procedure fills during execution. Assigning 0 here
                // makes ADO.NET infer an int type for it, which matches the (int) cast below.
                SqlParameter returnValue = new SqlParameter();
                returnValue.Direction = ParameterDirection.Output;
                returnValue.ParameterName = "result";
                returnValue.Value = 0;
                command.Parameters.Add(returnValue);
                // Parameters may be added before CommandType is set, because the type is only used
                // when the command runs.
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();
                // The scalar result is discarded. The method's answer comes only from the output
                // parameter, which ADO.NET fills once execution has finished.
                base.ExecuteScalar(command);
                // The value is unboxed here. If the procedure leaves the output as DBNull, this
                // cast throws InvalidCastException.
                return (int)returnValue.Value;
            }
           
        }


        /// <summary>
        /// Returns the slots the procedure reports as booked for the doctor and location between
        /// StartTime and EndTime. The base helper maps the whole reader to a list, one container
        /// per row.
        /// </summary>
        public override List<TimeSlotsContainer> TimeSlotsRetrieveBooked(TimeSlotsRequestContainer request)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlot_RetrieveBooked", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", request.AccountId));
                command.Parameters.Add(new SqlParameter("@doctorId", request.DoctorId));
                command.Parameters.Add(new SqlParameter("@locationId", request.LocationId));
                command.Parameters.Add(new SqlParameter("@startTime", request.StartTime));
                command.Parameters.Add(new SqlParameter("@endTime", request.EndTime));

                connection.Open();
                IDataReader reader = base.ExecuteReader(command);
                return base.GetTimeSlotsContainerCollectionFromDataReader(reader);
            }
        }

        /// <summary>
        /// Looks up one slot by the account and the HL7 id. Only those two fields of the request
        /// are sent.
        /// </summary>
        public override TimeSlotsContainer TimeSlotsRetrieveByHL7Id(TimeSlotsRequestContainer request)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlot_RetrieveByHL7Id", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", request.AccountId));
                command.Parameters.Add(new SqlParameter("@hl7Id", request.HL7Id));


                connection.Open();
                // The cast relies on the base ExecuteReader returning a SqlDataReader. Any other
                // reader type would throw InvalidCastException here.
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(command);
                // A single Read moves to the first row, and only that row is mapped.
                reader.Read();
                return base.GetTimeSlotsContainerFromDataReader(reader);
            }
        }


        /// <summary>
        /// Sets the status of the slot that matches the account and HL7 id. It executes through
        /// ExecuteReader and advances one row, then returns true whatever the procedure produced.
        /// Only an exception signals failure to the caller.
        /// </summary>
        public override bool TimeSlotsUpdateStatusByHL7(TimeSlotsContainer timeslot)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlot_UpdateStatusByHL7", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", timeslot.AccountId));
                command.Parameters.Add(new SqlParameter("@hl7Id", timeslot.HL7Id));
                command.Parameters.Add(new SqlParameter("@statusId", timeslot.StatusId));


                connection.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(command);
                reader.Read();
                return true;
            }
        }


        /// <summary>
        /// Saves a doctor's weekly hours at one location with SP_TimeSlotPreferences_AddUpdate. It
        /// sends a working start/end pair and an off-hour start/end pair for each day, Monday to
        /// Sunday. That makes 28 hour values plus the account, doctor and location ids. The
        /// procedure's output integer is returned.
        /// </summary>
        public override int TimeSlotsPreferencesPersist(TimeSlotsPreferencesContainer timeslot)
        {
            using (var connection = new
            SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotPreferences_AddUpdate", connection);
                command.Parameters.Add(new SqlParameter("@accountId", timeslot.AccountId));
                command.Parameters.Add(new SqlParameter("@doctorId", timeslot.DoctorId));
                command.Parameters.Add(new SqlParameter("@locationId", timeslot.LocationId));
                // Working-hour window for each day, sent in Monday-to-Sunday order. Each name must
                // match a parameter that the procedure declares.
                command.Parameters.Add(new SqlParameter("@mondayStart", timeslot.MondayStartHour));
                command.Parameters.Add(new SqlParameter("@mondayEnd", timeslot.MondayEndHour));
                command.Parameters.Add(new SqlParameter("@tuesdayStart", timeslot.TuesdayStartHour));
                command.Parameters.Add(new SqlParameter("@tuesdayEnd", timeslot.TuesdayEndHour));
                command.Parameters.Add(new SqlParameter("@wednesdayStart", timeslot.WednesdayStartHour));
                command.Parameters.Add(new SqlParameter("@wednesdayEnd", timeslot.WednesdayEndHour));
                command.Parameters.Add(new SqlParameter("@thursdayStart", timeslot.ThursdayStartHour));
                command.Parameters.Add(new SqlParameter("@thursdayEnd", timeslot.ThursdayEndHour));
                command.Parameters.Add(new SqlParameter("@fridayStart", timeslot.FridayStartHour));
                command.Parameters.Add(new SqlParameter("@fridayEnd", timeslot.FridayEndHour));
                command.Parameters.Add(new SqlParameter("@saturdayStart", timeslot.SaturdayStartHour));
                command.Parameters.Add(new SqlParameter("@saturdayEnd", timeslot.SaturdayEndHour));
                command.Parameters.Add(new SqlParameter("@sundayStart", timeslot.SundayStartHour));
                command.Parameters.Add(new SqlParameter("@sundayEnd", timeslot.SundayEndHour));

                // Off-hour window for each day, in the same order as the working hours. For
                // example, a Monday with hours 9 to 17 and off hours 12 to 13 sends @mondayStart
                // 9, @mondayEnd 17, @mondayOffStart 12 and @mondayOffEnd 13.
                command.Parameters.Add(new SqlParameter("@mondayOffStart", timeslot.MondayStartOffHour));
                command.Parameters.Add(new SqlParameter("@mondayOffEnd", timeslot.MondayEndOffHour));
                command.Parameters.Add(new SqlParameter("@tuesdayOffStart", timeslot.TuesdayStartOffHour));
                command.Parameters.Add(new SqlParameter("@tuesdayOffEnd", timeslot.TuesdayEndOffHour));
                command.Parameters.Add(new SqlParameter("@wednesdayOffStart", timeslot.WednesdayStartOffHour));
                command.Parameters.Add(new SqlParameter("@wednesdayOffEnd", timeslot.WednesdayEndOffHour));
                command.Parameters.Add(new SqlParameter("@thursdayOffStart", timeslot.ThursdayStartOffHour));
                command.Parameters.Add(new SqlParameter("@thursdayOffEnd", timeslot.ThursdayEndOffHour));
                command.Parameters.Add(new SqlParameter("@fridayOffStart", timeslot.FridayStartOffHour));
                command.Parameters.Add(new SqlParameter("@fridayOffEnd", timeslot.FridayEndOffHour));
                command.Parameters.Add(new SqlParameter("@saturdayOffStart", timeslot.SaturdayStartOffHour));
                command.Parameters.Add(new SqlParameter("@saturdayOffEnd", timeslot.SaturdayEndOffHour));
                command.Parameters.Add(new SqlParameter("@sundayOffStart", timeslot.SundayStartOffHour));
                command.Parameters.Add(new SqlParameter("@sundayOffEnd", timeslot.SundayEndOffHour));
                
                // Same output-parameter pattern as TimeSlotsPersist. The value is read only after
                // ExecuteScalar has returned.
                SqlParameter returnValue = new SqlParameter();
                returnValue.Direction = ParameterDirection.Output;
                returnValue.ParameterName = "result";
                returnValue.Value = 0;
                command.Parameters.Add(returnValue);
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(command);
                // The value is unboxed here, and a DBNull output throws InvalidCastException.
                return (int)returnValue.Value;
            }

        }

        /// <summary>
        /// Saves the start and end hours for one day of the week, for a doctor at a location.
        /// DayOfWeek is passed as the container holds it, and the procedure decides how it is
        /// numbered.
        /// </summary>
        public override int TimeSlotsDayPreferencesPersist(TimeSlotsDayPreferenceContainer timeslot)
        {
            using (var connection = new
            SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotDayPreferences_AddUpdate", connection);
                command.Parameters.Add(new SqlParameter("@accountId", timeslot.AccountId));
                command.Parameters.Add(new SqlParameter("@doctorId", timeslot.DoctorId));
                command.Parameters.Add(new SqlParameter("@locationId", timeslot.LocationId));
                command.Parameters.Add(new SqlParameter("@start", timeslot.StartHour));
                command.Parameters.Add(new SqlParameter("@end", timeslot.EndHour));
                command.Parameters.Add(new SqlParameter("@dayOfWeek", timeslot.DayOfWeek));
                SqlParameter returnValue = new SqlParameter();
                returnValue.Direction = ParameterDirection.Output;
                returnValue.ParameterName = "result";
                returnValue.Value = 0;
                command.Parameters.Add(returnValue);
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(command);
                // Returns the integer that SP_TimeSlotDayPreferences_AddUpdate writes to its
                // output parameter.
                return (int)returnValue.Value;
            }

        }

        /// <summary>
        /// Returns every preference row stored for the account, across all doctors and locations,
        /// as a list.
        /// </summary>
        public override List<TimeSlotsPreferencesContainer> TimeSlotsPreferencesRetrieveByAccountId(int accountId)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotPreferences_RetrieveByAccountId", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", accountId));
                connection.Open();
                IDataReader reader = base.ExecuteReader(command);
                return base.GetTimeSlotsPreferencesContainerCollectionFromDataReader(reader);
            }
        }

        /// <summary>
        /// Returns the preference row for one account, doctor and location. A single Read maps only
        /// the first row returned.
        /// </summary>
        public override TimeSlotsPreferencesContainer TimeSlotsPreferencesRetrieve(TimeSlotsPreferenceRequestContainer request)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotPreferences_Retrieve", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@accountId", request.AccountId));
                command.Parameters.Add(new SqlParameter("@doctorId", request.DoctorId));
                command.Parameters.Add(new SqlParameter("@locationId", request.LocationId));
                connection.Open();
                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(command);
                reader.Read();
                return base.GetTimeSlotsPreferencesContainerFromDataReader(reader);
            }
        }




        /// <summary>
        /// Adds one holiday date for a doctor at a location. The result is always 1 once
        /// ExecuteScalar returns, not an id or a row count.
        /// </summary>
        public override int TimeSlotsHoliDayPreferencesPersist(TimeSlotsHolidayContainer Holiday)
        {
            using (var connection = new
            SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotHolidayPreferences_Add", connection);
                command.Parameters.Add(new SqlParameter("@AccountId", Holiday.AccountId));
                command.Parameters.Add(new SqlParameter("@DoctorId", Holiday.DoctorId));
                command.Parameters.Add(new SqlParameter("@LocationId", Holiday.LocationId));
                command.Parameters.Add(new SqlParameter("@Holiday", Holiday.Holiday));
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(command);
                return 1;
            }

        }

        /// <summary>
        /// Only AccountId, DoctorId and LocationId of the argument are sent, so its Holiday value
        /// plays no part in the lookup. All matching holidays are returned as a list.
        /// </summary>
        public override List<TimeSlotsHolidayContainer> TimeSlotsHoliDayPreferencesRetrive(TimeSlotsHolidayContainer Holiday)
        {

            using (var connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotHolidayPreferences_Get", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@AccountId", Holiday.AccountId));
                command.Parameters.Add(new SqlParameter("@DoctorId", Holiday.DoctorId));
                command.Parameters.Add(new SqlParameter("@LocationId", Holiday.LocationId));
                connection.Open();
                IDataReader reader = base.ExecuteReader(command);
                return base.GetTimeSlotsHolidayPreferencesContainerCollectionFromDataReader(reader);
            }
        }

        /// <summary>
        /// Deletes a holiday by its id alone, with no account id sent. The result is 1 whenever the
        /// call completes, whether or not a row existed.
        /// </summary>
        public override int TimeSlotsHoliDayPreferencesRemove(int HolidayId)
        {
            using (var connection = new
            SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotHolidayPreferences_Delete", connection);
                command.Parameters.Add(new SqlParameter("@Id", HolidayId));
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(command);
                return 1;
            }

        }
        /// <summary>
        /// Adds or edits a scheduling rule with SP_TimeSlotRules_AddEdit. The result is always 1
        /// after ExecuteScalar returns.
        /// </summary>
        public override int TimeSlotsRulePersist(TimeSlotRulesContainer rule)
        {
            using (var connection = new
            SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotRules_AddEdit", connection);
                command.Parameters.Add(new SqlParameter("@Id", rule.Id));
                command.Parameters.Add(new SqlParameter("@Name", rule.Name));
                command.Parameters.Add(new SqlParameter("@AccountId", rule.AccountId));
                command.Parameters.Add(new SqlParameter("@LocationId", rule.LocationId));
                command.Parameters.Add(new SqlParameter("@DoctorId", rule.DoctorId));
                command.Parameters.Add(new SqlParameter("@ProcedureId", rule.ProcedureId));
                command.Parameters.Add(new SqlParameter("@RuleTypeId", rule.RuleTypeId));
                command.Parameters.Add(new SqlParameter("@MonthDay", rule.MonthDay));
                command.Parameters.Add(new SqlParameter("@Day", rule.Day));
                // Each of the four times is sent only when it is later than DateTime.MinValue, the
                // value of an unset DateTime. For example, a rule with StartTime 09:00 and no
                // EndTime sends @StartTime but no @EndTime. The procedure must declare a default
                // for every omitted parameter, or SQL Server rejects the call. Leaving them out
                // also keeps year 1 away from SQL Server's datetime type, which cannot hold it.
                if (rule.StartTime > DateTime.MinValue)
                    command.Parameters.Add(new SqlParameter("@StartTime", rule.StartTime));
                if (rule.EndTime > DateTime.MinValue)
                    command.Parameters.Add(new SqlParameter("@EndTime", rule.EndTime));
                if (rule.BreakStartTime > DateTime.MinValue)
                    command.Parameters.Add(new SqlParameter("@BreakStartTime", rule.BreakStartTime));
                if (rule.BreakEndTime > DateTime.MinValue)
                    command.Parameters.Add(new SqlParameter("@BreakEndTime", rule.BreakEndTime));

                // Parameter names stay case-sensitive for the procedure's collation only if that
                // collation is case-sensitive. The @AccountId spelling here differs in case from
                // the @accountId used in the other procedures.
                command.CommandType = CommandType.StoredProcedure;
                connection.Open();
                base.ExecuteScalar(command);
                return 1;
            }

        }
        /// <summary>
        /// Returns every rule stored for the account, with no doctor or location filter.
        /// </summary>
        public override List<TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId)
        {
            using (var connection = new
            SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotRules_RetrieveAll", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@AccountId", accountId));
                connection.Open();
                IDataReader reader = base.ExecuteReader(command);
                return base.GetTimeSlotRulesContainerCollectionFromDataReader(reader);
            }

        }

        /// <summary>
        /// Returns the rules for one doctor at one location within the account. It uses the same
        /// list mapper as the account-wide overload.
        /// </summary>
        public override List<TimeSlotRulesContainer> TimeSlotsRuleRetrieve(int accountId, int doctorId, int locationId)
        {
            using (var connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotRules_Retrieve", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@AccountId", accountId));
                command.Parameters.Add(new SqlParameter("@DoctorId", doctorId));
                command.Parameters.Add(new SqlParameter("@LocationId", locationId));
                connection.Open();
                IDataReader reader = base.ExecuteReader(command);
                return base.GetTimeSlotRulesContainerCollectionFromDataReader(reader);
            }

        }
        /// <summary>
        /// Starts from a new empty container, so a rule that is not found gives an empty container,
        /// never null.
        /// </summary>
        public override TimeSlotRulesContainer TimeSlotsRuleRetrieveById(int id, int accountId)
        {
            TimeSlotRulesContainer container = new TimeSlotRulesContainer();
            using (SqlConnection sqlConnection = new SqlConnection(ConnectionString))
            {
                SqlCommand sqlCommand = new SqlCommand("SP_TimeSlotRules_RetrieveById", sqlConnection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.Add(new SqlParameter("@Id", id));
                sqlCommand.Parameters.Add(new SqlParameter("@AccountId", accountId));
                sqlConnection.Open();

                SqlDataReader reader = (SqlDataReader)base.ExecuteReader(sqlCommand);
                // HasRows guards the single Read, so mapping happens only when the procedure
                // returned at least one row.
                if (reader.HasRows)
                {
                    reader.Read();
                    container = base.GetTimeSlotRulesContainerFromDataReader(reader);
                }
            }
            // The container is returned after the using block has closed the connection. It was
            // already filled while the connection was open.
            return container;
        }

        /// <summary>
        /// Deletes a rule by id within the account. The result is true whenever ExecuteScalar
        /// completes without throwing, even if no row matched.
        /// </summary>
        public override bool TimeSlotsRuleDelete(int id, int accountId)
        {
            using (var connection = new
            SqlConnection(ConnectionString))
            {
                SqlCommand command = new SqlCommand("SP_TimeSlotRules_Delete", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Id", id));
                command.Parameters.Add(new SqlParameter("@AccountId", accountId));
                connection.Open();
                base.ExecuteScalar(command);
                return true;
            }
        }
      
    }
}
