/*
 * Stores and reads lead activity history, appointments, call records and sent-mail details in SQL
 * Server through stored procedures. Every method opens its own connection from ConnectionString,
 * builds a stored-procedure command, runs it through the ExecuteScalar, ExecuteNonQuery or
 * ExecuteReader helpers, and disposes the connection when its using block ends. Write methods read
 * back a long output parameter that the procedure sets. Read methods pass the reader to a
 * Get...FromDataReader mapper. The methods share no state beyond ConnectionString, and each one
 * sets up its parameters and CommandType before opening the connection and executing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// SQL Server implementation of ActivityHistoryProvider. Each override maps one call to one
    /// named stored procedure.
    /// </summary>
    public class SqlActivityHistoryProvider : ActivityHistoryProvider
    {
        /// <summary>
        /// Adds or edits a lead activity row and returns the long id that the procedure writes to
        /// its "result" output parameter. That value comes back as 0 if the procedure never assigns
        /// it. Most container fields are always sent. A few are added only when set, and any
        /// argument left out falls back to however the procedure handles an omitted parameter.
        /// </summary>
        public override long SaveActivityHistory(ActivityHistoryContainer container)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LeadActivity_ADD_EDIT", ConnectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@activityId", container.ActivityHistoryId));
                cmd.Parameters.Add(new SqlParameter("@activityTypeId", container.ActivityTypeId));
                cmd.Parameters.Add(new SqlParameter("@leadId", container.LeadId));



                // @repId is sent only for a positive id, so a RepId of 0 or less reaches the
                // procedure as an omitted argument rather than as 0.
                if (container.RepId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@repId", container.RepId));
                }

                cmd.Parameters.Add(new SqlParameter("@doctorId", container.DoctorId));
                cmd.Parameters.Add(new SqlParameter("@locationId", container.LocationId));
                cmd.Parameters.Add(new SqlParameter("@leadSourceId", container.LeadSourceId));
                cmd.Parameters.Add(new SqlParameter("@startTime", container.ScheduleTimeStamp));
                cmd.Parameters.Add(new SqlParameter("@apptStatus", container.AppointmentStatusId));
                cmd.Parameters.Add(new SqlParameter("@timeRange", container.TimeRange));
                cmd.Parameters.Add(new SqlParameter("@isReminder", container.IsReminder));


                // A ReminderTimeStamp still at default(DateTime) equals DateTime.MinValue and
                // fails this test, so no reminder time is sent. Any later value, such as
                // 2024-05-01 09:00, is passed through unchanged.
                if (container.ReminderTimeStamp > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@reminderTimeStamp", container.ReminderTimeStamp));
                }

                cmd.Parameters.Add(new SqlParameter("@reminderSubject", container.ReminderSubject));
                cmd.Parameters.Add(new SqlParameter("@staffComments", container.StaffComments));

                cmd.Parameters.Add(new SqlParameter("@mailSendId", container.MailSendId));
                cmd.Parameters.Add(new SqlParameter("@HL7ID", container.HL7Id));
                // The nullable confirmation flags are sent only when they hold a value. This keeps
                // "not given" apart from an explicit false.
                if (container.PatientConfirmationEmail.HasValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@confirmationEmail", container.PatientConfirmationEmail.Value));
                }
                if (container.PatientConfirmationSMS.HasValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@confirmationSMS", container.PatientConfirmationSMS.Value));
                }
                // Only the exact empty string is held back here. A null CallSID still passes this
                // comparison and a parameter is added for it.
                if (container.CallSID != "")
                {
                    cmd.Parameters.Add(new SqlParameter("@CallSID", container.CallSID));
                }
                cmd.Parameters.Add(new SqlParameter("@ContactStatusId", container.ContactStatusId));

                // The output parameter is seeded with 0L and typed Int64. This makes the later
                // (long) unbox match the stored value even when the procedure leaves it untouched.
                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.DbType = DbType.Int64;
                result.Value = 0L;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;

                ConnectionSollanex.Open();
                // The scalar value ExecuteScalar returns is discarded. The output parameter is
                // read afterwards, once execution has filled it in.
                ExecuteScalar(cmd);
                return (long)result.Value;


            }
        }

        /// <summary>
        /// Sets an appointment's status to newStatus through its own procedure. It returns the long
        /// that the procedure writes to "result", or 0 when nothing is written.
        /// </summary>
        public override long AppointmentUpdateStatus(long leadId, long activityHistoryId, int newStatus)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {

                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Appointment_StatusUpdate", ConnectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@activityId", activityHistoryId));
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@newStatus", newStatus));

                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.DbType = DbType.Int64;
                result.Value = 0L;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;

                ConnectionSollanex.Open();
                // Unlike most methods here, this one runs through ExecuteNonQuery because no rows
                // are expected. The output parameter is read the same way afterwards.
                ExecuteNonQuery(cmd);
                return (long)result.Value;


            }
        }

        /// <summary>
        /// Marks the given appointment as a no-show for the lead. It returns the long output value
        /// "result", which stays 0 if the procedure does not assign it.
        /// </summary>
        public override long AppointmentMarkAsNoShow(long leadId, long activityHistoryId)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {

                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Appointment_MarkNoShow", ConnectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@activityId", activityHistoryId));
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));


                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.DbType = DbType.Int64;
                result.Value = 0L;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;

                ConnectionSollanex.Open();
                ExecuteScalar(cmd);
                return (long)result.Value;


            }
        }

        /// <summary>
        /// Asks the procedure whether a canceled history item exists for this appointment. It
        /// reports true only when the int output "result" is greater than 0.
        /// </summary>
        public override bool AppointmentHasCanceledHistoryItem(long leadId, long activityHistoryId)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {

                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Appointment_HasCanceledItem", ConnectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@activityId", activityHistoryId));
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));


                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                // No DbType is set here, so the parameter type is inferred from the boxed int 0.
                // That is why the return line unboxes with (int) rather than (long). For example,
                // an output of 3 yields true and 0 yields false.
                result.Value = 0;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;

                ConnectionSollanex.Open();
                ExecuteScalar(cmd);
                return (int)result.Value > 0;


            }
        }

        /// <summary>
        /// Adds or updates an appointment. It returns -1 without touching the database when there
        /// is no usable schedule time; otherwise it returns the long output "result". Most optional
        /// fields are sent only when they hold a meaningful value, so the procedure can tell "not
        /// supplied" apart from zero or empty.
        /// </summary>
        public override long SaveAppointment(ActivityHistoryContainer container)
        {
            // The guard returns -1 when ScheduleTimeStamp is null or earlier than 1899-01-01. For
            // example, a value of 1753-01-01 is rejected here, and no connection is opened.
            if (container.ScheduleTimeStamp == null || container.ScheduleTimeStamp < new DateTime(1899, 1, 1))
            {
                return -1;
            }

            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {

                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ActivityHistory_Appointment_AddUpdate", ConnectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@activityID", container.ActivityHistoryId));
                cmd.Parameters.Add(new SqlParameter("@leadId", container.LeadId));
                cmd.Parameters.Add(new SqlParameter("@status", container.AppointmentStatusId));
                cmd.Parameters.Add(new SqlParameter("@IsReschedule", container.IsReschedule));
                // @mailSendId is sent only when AppointmentStatusId or MailSendId equals 8. In
                // every other case the argument is omitted.
                if (container.AppointmentStatusId == 8 || container.MailSendId == 8)
                {
                    cmd.Parameters.Add(new SqlParameter("@mailSendId", container.MailSendId));
                }

                if (container.RepId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@repId", container.RepId));
                }
                // RepId, DoctorId, TimeRange and LocationId each follow the same rule: zero or
                // negative values are left out instead of being sent as 0.
                if (container.DoctorId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@doctorId", container.DoctorId));
                }

                // This parameter is always sent and carries ReassignNotifyTime, whatever its
                // value.
                cmd.Parameters.Add(new SqlParameter("@procedureId", container.ReassignNotifyTime));

                if (container.TimeRange > 0)
                {
                    // TimeRange is sent under the name @typeId, and only when it is positive.
                    cmd.Parameters.Add(new SqlParameter("@typeId", container.TimeRange));
                }

                if (!String.IsNullOrEmpty(container.ReminderSubject))
                {
                    cmd.Parameters.Add(new SqlParameter("@reminderSubject", container.ReminderSubject));
                }
                if (container.LocationId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@locationId", container.LocationId));
                }

                // The guard at the top already ensures a value at or after 1899-01-01, so
                // @startTime is sent whenever execution reaches this point. .Value is needed to
                // unwrap the nullable.
                if (container.ScheduleTimeStamp != null && container.ScheduleTimeStamp > DateTime.MinValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@startTime", container.ScheduleTimeStamp.Value));
                }

                // Unlike SaveActivityHistory, this method leaves out both null and empty HL7 ids
                // and reminder subjects.
                if (!String.IsNullOrEmpty(container.HL7Id))
                {
                    cmd.Parameters.Add(new SqlParameter("@HL7ID", container.HL7Id));
                }

                if (container.PatientConfirmationEmail.HasValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@confirmationEmail", container.PatientConfirmationEmail.Value));
                }
                if (container.PatientConfirmationSMS.HasValue)
                {
                    cmd.Parameters.Add(new SqlParameter("@confirmationSMS", container.PatientConfirmationSMS.Value));
                }


                SqlParameter result = new SqlParameter();
                result.Direction = ParameterDirection.Output;
                result.ParameterName = "result";
                result.DbType = DbType.Int64;
                result.Value = 0L;
                cmd.Parameters.Add(result);

                cmd.CommandType = CommandType.StoredProcedure;

                ConnectionSollanex.Open();
                ExecuteScalar(cmd);
                return (long)result.Value;
            }
        }

        /// <summary>
        /// Records a detected phone call for a lead by its call SID. It returns the long written to
        /// the "ReturnValue" output, which is 0 if the procedure never sets it.
        /// </summary>
        public override long InsertTwilioCall(long leadId, int leadSourceId, string callSid)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {
                SqlCommand oCommand = new SqlCommand("SP_PELVELIN_Twilio_PhoneCall_Detected", ConnectionSollanex);
                oCommand.Parameters.Add(new SqlParameter("leadId", leadId));
                oCommand.Parameters.Add(new SqlParameter("leadSourceId", leadSourceId));
                oCommand.Parameters.Add(new SqlParameter("callSid", callSid));
                

                SqlParameter oReturnValue = new SqlParameter();
                oReturnValue.Direction = ParameterDirection.Output;
                oReturnValue.ParameterName = "ReturnValue";
                oReturnValue.DbType = DbType.Int64;
                oReturnValue.Value = 0L;
                oCommand.Parameters.Add(oReturnValue);

                oCommand.CommandType = CommandType.StoredProcedure;
                ConnectionSollanex.Open();
                ExecuteScalar(oCommand);
                return (long)oReturnValue.Value;
            }
        }


        /// <summary>
        /// Adds a phone-call row and returns the ResultsContainer mapped from the reader that the
        /// procedure produces. The mapping runs before the using block disposes the connection.
        /// </summary>
        public override ResultsContainer CreateTwilioCall(long leadId, int leadSourceId, string callSid)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {
                SqlCommand oCommand = new SqlCommand("SP_PELVELIN_TwilioPhoneCall_Add", ConnectionSollanex);
                oCommand.Parameters.Add(new SqlParameter("leadId", leadId));
                oCommand.Parameters.Add(new SqlParameter("leadSourceId", leadSourceId));
                oCommand.Parameters.Add(new SqlParameter("callSid", callSid));

                oCommand.CommandType = CommandType.StoredProcedure;
                ConnectionSollanex.Open();

                return GetResultsContainerFromDataReader(ExecuteReader(oCommand));
            }
        }

        /// <summary>
        /// Same procedure as the three-argument overload, with phoneId added as an extra parameter.
        /// Calls that do not pass a phone id therefore go through the other overload, which omits
        /// that parameter altogether.
        /// </summary>
        public override ResultsContainer CreateTwilioCall(long leadId, int leadSourceId, int phoneId, string callSid)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {
                SqlCommand oCommand = new SqlCommand("SP_PELVELIN_TwilioPhoneCall_Add", ConnectionSollanex);
                oCommand.Parameters.Add(new SqlParameter("leadId", leadId));
                oCommand.Parameters.Add(new SqlParameter("leadSourceId", leadSourceId));
                oCommand.Parameters.Add(new SqlParameter("phoneId", phoneId));
                oCommand.Parameters.Add(new SqlParameter("callSid", callSid));

                oCommand.CommandType = CommandType.StoredProcedure;
                ConnectionSollanex.Open();

                return GetResultsContainerFromDataReader(ExecuteReader(oCommand));
            }
        }

        /// <summary>
        /// Returns one page of a lead's activity history. index and size are passed straight to the
        /// procedure, which decides how they select the page.
        /// </summary>
        public override List<ActivityHistoryContainer> GetActivityHistoryByLeadId(long leadId, int index, int size)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_LeadActivity_RetrieveByLeadId", ConnectionSollanex);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadID", leadId));
                cmd.Parameters.Add(new SqlParameter("@index", index));
                cmd.Parameters.Add(new SqlParameter("@size", size));

                ConnectionSollanex.Open();
                return GetActivityHistoryContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        public override List<ActivityHistoryContainer> GetRecentActivityHistoryByLeadId(long leadId, int last)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_LeadActivity_RetrieveRecentByLeadId", ConnectionSollanex);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadID", leadId));
                cmd.Parameters.Add(new SqlParameter("@last", last));

                ConnectionSollanex.Open();
                return GetActivityHistoryContainerCollectionFromDataReader(ExecuteReader(cmd));
            }

        }

        public override List<ActivityHistoryContainer> GetAppointmentActivityHistoryByLeadId(long leadId)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_LeadActivity_RetrieveByLeadId", ConnectionSollanex);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));


                ConnectionSollanex.Open();
                return GetActivityHistoryContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Looks up an appointment by HL7 id within an account. Only the first row is mapped. When
        /// no row comes back, control leaves the using block and a new empty container is returned,
        /// so callers never receive null from this path.
        /// </summary>
        public override ActivityHistoryContainer GetActivityHistoryByHL7Id(int accountId, string hl7Id)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_HL7_Appointment_GET", ConnectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@hl7Id", hl7Id));
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;

                ConnectionSollanex.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    // Read must advance onto the first row before the mapper reads its columns.
                    // The mapper's result is computed before the using block disposes the
                    // connection.
                    dr.Read();
                    return GetActivityHistoryContainerFromDataReader(dr);
                }
            }
            return new ActivityHistoryContainer();
        }

        /// <summary>
        /// Fetches one activity by id and maps only the first row. It returns an empty
        /// ActivityHistoryContainer when the procedure yields no rows.
        /// </summary>
        public override ActivityHistoryContainer GetActivityHistoryById(long activityId)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_ActivityHistory_RetrieveById", ConnectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@activityId", activityId));
                cmd.CommandType = CommandType.StoredProcedure;

                ConnectionSollanex.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    return GetActivityHistoryContainerFromDataReader(dr);
                }
            }
            return new ActivityHistoryContainer();
        }

        public override List<ActivityHistoryContainer> Query(int accountId, long leadId, int repId, int activityType, string data1, int data2, DateTime startDate, DateTime endData, int index, int size)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_LeadActivity_Query", ConnectionSollanex);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@repId", repId));
                cmd.Parameters.Add(new SqlParameter("@activityType", activityType));
                cmd.Parameters.Add(new SqlParameter("@data1", data1));
                cmd.Parameters.Add(new SqlParameter("@data2", data2));
                cmd.Parameters.Add(new SqlParameter("@startDate", startDate));
                cmd.Parameters.Add(new SqlParameter("@endData", endData));
                cmd.Parameters.Add(new SqlParameter("@index", index));
                cmd.Parameters.Add(new SqlParameter("@size", size));

                ConnectionSollanex.Open();
                return GetActivityHistoryContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        public override long InsertOutgoingMailDetails(int accountId, long leadId, string subject, string body, string attachUrl, string from, string to, string cc, string bcc, int repId)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(this.ConnectionString))
            {

                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LEAD_MAIL_SEND_DETAILS_ADD", ConnectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@LeadID", leadId));
                cmd.Parameters.Add(new SqlParameter("@MailSubject", subject));
                cmd.Parameters.Add(new SqlParameter("@MailBody", body));
                cmd.Parameters.Add(new SqlParameter("@AttachURL", attachUrl));
                cmd.Parameters.Add(new SqlParameter("@MailFrom", from));
                cmd.Parameters.Add(new SqlParameter("@MailTo", to));
                cmd.Parameters.Add(new SqlParameter("@MailCC", cc));
                cmd.Parameters.Add(new SqlParameter("@MailBCC", bcc));
                cmd.Parameters.Add(new SqlParameter("@MailSendBy", repId));
                SqlParameter oReturnValue = new SqlParameter();
                oReturnValue.Direction = ParameterDirection.Output;
                // Unlike the other output parameters in this class, this one is named with the
                // leading @.
                oReturnValue.ParameterName = "@ReturnValue";
                oReturnValue.DbType = DbType.Int64;
                oReturnValue.Value = 0L;
                cmd.Parameters.Add(oReturnValue);


                cmd.CommandType = CommandType.StoredProcedure;
                ConnectionSollanex.Open();
                ExecuteScalar(cmd);
                return (long)oReturnValue.Value;
            }


        }

        /// <summary>
        /// Returns the activity rows the procedure selects for one lead and the given date. The
        /// full DateTime is passed, time part included.
        /// </summary>
        public override List<ActivityHistoryContainer> RetrieveAppointmentForSingleDay(long leadId, DateTime date)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_LeadActivity_RetrieveAppointmentForSingleDay", ConnectionSollanex);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@leadId", leadId));
                cmd.Parameters.Add(new SqlParameter("@date", date));

                ConnectionSollanex.Open();
                return GetActivityHistoryContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Account-wide counterpart of RetrieveAppointmentForSingleDay, keyed by accountId instead
        /// of leadId.
        /// </summary>
        public override List<ActivityHistoryContainer> RetrieveAppointmentsForSingleDay(int accountId, DateTime date)
        {
            using (SqlConnection ConnectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_LeadActivity_RetrieveAppointmentsForSingleDay", ConnectionSollanex);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@date", date));

                ConnectionSollanex.Open();
                return GetActivityHistoryContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
        }

        /// <summary>
        /// Fetches one sent-email record and maps only its first row. It returns a new empty
        /// EmailSentContainer when nothing matches.
        /// </summary>
        public override EmailSentContainer EmailSentDetailsRetrieveById(long emailSentId)
        {
            using (SqlConnection connectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_EmailSent_RetrieveById", connectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@emailSentId", emailSentId));
                cmd.CommandType = CommandType.StoredProcedure;

                connectionSollanex.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    return GetEmailSentContainerFromDataReader(dr);
                }
            }
            return new EmailSentContainer();
        }

        /// <summary>
        /// Returns appointment descriptions for an account on the given day. An empty result skips
        /// the mapper and returns a new empty list, so callers never receive null.
        /// </summary>
        public override List<AppointmentDescriptionContainer> RetrieveAppointmentsForOneDay(int accountId, DateTime day)
        {
            using (SqlConnection connectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_Appointment_GetByDay", connectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@day", day));
                cmd.CommandType = CommandType.StoredProcedure;

                connectionSollanex.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    // No Read happens first here, unlike the single-row lookups. The collection
                    // mapper is handed the reader positioned before its first row.
                    return GetAppointmentDescriptionContainerCollectionFromDataReader(dr);
                }
            }
            return new List<AppointmentDescriptionContainer>();
        }

        /// <summary>
        /// Updates the time of a scheduled communication. No output parameter is defined, and the
        /// value ExecuteScalar returns is discarded, so the caller learns nothing about whether a
        /// row changed.
        /// </summary>
        public override void UpdateCommunicationDateTime(long CommunicationId, DateTime CommunicationTime)
        {
            using (SqlConnection connectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_ScheduledComm_UpdateTime", connectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@CommunicationId", CommunicationId));
                cmd.Parameters.Add(new SqlParameter("@CommunicationTime", CommunicationTime));
                cmd.CommandType = CommandType.StoredProcedure;

                connectionSollanex.Open();
                ExecuteScalar(cmd);

            }
        }

        /// <summary>
        /// Loads detailed appointment data for an activity id from the first returned row. It
        /// returns an empty AppointmentActivityHistoryContainer when no row matches.
        /// </summary>
        public override AppointmentActivityHistoryContainer RetrieveAppointmentDetailsById(long activityId)
        {
            using (SqlConnection connectionSollanex = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand(@"SP_PELVELIN_Appointment_RetrieveById", connectionSollanex);
                cmd.Parameters.Add(new SqlParameter("@activityId", activityId));
                cmd.CommandType = CommandType.StoredProcedure;

                connectionSollanex.Open();
                SqlDataReader dr = (SqlDataReader)ExecuteReader(cmd);
                if (dr.HasRows)
                {
                    dr.Read();
                    return GetAppointmentDetailsContainerFromDataReader(dr);
                }
            }
            return new AppointmentActivityHistoryContainer();
        }
    }
}
