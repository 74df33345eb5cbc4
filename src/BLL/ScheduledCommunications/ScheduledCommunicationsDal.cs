/*
 * Exposes the scheduled-communication data calls behind IScheduledCommunicationsDal, so callers
 * can depend on the interface instead of on static members. Every method is a one-line
 * pass-through: it hands its arguments, unchanged and in the same order, to the static method of
 * the same name on ScheduledCommunications and returns any result as is. One lookup goes straight
 * to SiteProvider instead. The class keeps no state and checks no arguments, so nulls, zero ids
 * and failures surface from the called layer. Writes take DAL container types, while session and
 * log reads come back as this namespace's CommunicationSession and CommunicationLog classes.
 */
using System;
using System.Collections.Generic;

using PELVELIN.DAL;

namespace PELVELIN.BLL.ScheduledCommunications
{
    /// <summary>
    /// With no fields, any instance behaves the same as any other.
    /// </summary>
    public class ScheduledCommunicationsDal : IScheduledCommunicationsDal
    {
        /// <summary>
        /// The int returned is whatever ScheduledCommunications.CreateOrUpdate yields for the
        /// container; this layer makes no choice of its own between insert and update.
        /// </summary>
        public int CreateOrUpdate(ScheduledCommunicationsContainer model)
        {
            return ScheduledCommunications.CreateOrUpdate(model);
        }

        /// <summary>
        /// UpdateStatus and UpdateStatus2 share a signature but reach different static methods, so
        /// swapping them changes which update runs even though the compiler will not object.
        /// </summary>
        public void UpdateStatus(int commId, int newStatus)
        {
            ScheduledCommunications.UpdateStatus(commId, newStatus);
        }

        public void UpdateStatus2(int commId, int newStatus)
        {
            ScheduledCommunications.UpdateStatus2(commId, newStatus);
        }

        /// <summary>
        /// Insert and Update each forward to their own static method, so here the caller picks
        /// which one runs, unlike with CreateOrUpdate.
        /// </summary>
        public int Insert(ScheduledCommunicationsContainer container)
        {
            return ScheduledCommunications.Insert(container);
        }

        public int Update(PELVELIN.DAL.ScheduledCommunicationsContainer container)
        {
            return ScheduledCommunications.Update(container);
        }

        /// <summary>
        /// Takes an int communication id and returns a single ScheduledCommunications object,
        /// whereas the lookup by appointment below takes a long id and returns a list.
        /// </summary>
        public ScheduledCommunications RetrieveByCommunicationId(int accountId, int communicationId)
        {
            return ScheduledCommunications.RetrieveByCommunicationId(accountId, communicationId);
        }

        public List<ScheduledCommunications> RetrieveByAppointmentId(int accountId, long appointmentId)
        {
            return ScheduledCommunications.RetrieveByAppointmentId(accountId, appointmentId);
        }

        /// <summary>
        /// isCanceled is forwarded unchanged with the appointment id; no account id is taken,
        /// unlike the two retrievals above.
        /// </summary>
        public void AutoUpdate(long appointmentId, bool isCanceled)
        {
            ScheduledCommunications.AutoUpdate(appointmentId, isCanceled);
        }

        /// <summary>
        /// Keyed only by appointment id, with no account id, the same as AutoUpdate.
        /// </summary>
        public void CancelAll(long appointmentId)
        {
            ScheduledCommunications.CancelAll(appointmentId);
        }

        public void InsertFeedbackEmail(ScheduledCommunicationsContainer container)
        {
            ScheduledCommunications.InsertFeedbackEmail(container);
        }

        /// <summary>
        /// The three ints go through in account, location, type order; location is the only extra
        /// key compared with the other account-scoped calls here.
        /// </summary>
        public string RetrieveCustomTemplateForCommunication(int accountId, int locationId, int communicationTypeId)
        {
            return ScheduledCommunications.RetrieveCustomTemplateForCommunication(accountId, locationId, communicationTypeId);
        }

        /// <summary>
        /// AddLeadId and HasLeadReceived take the same (leadId, typeId) pair, while Reset takes no
        /// arguments at all and so is not scoped to an account, lead or type.
        /// </summary>
        public void ConfirmationDaillySendList_AddLeadId(Int64 leadId, int typeId)
        {
            ScheduledCommunications.ConfirmationDaillySendList_AddLeadId(leadId, typeId);
        }

        public void ConfirmationDaillySendList_Reset()
        {
            ScheduledCommunications.ConfirmationDaillySendList_Reset();
        }


        /// <summary>
        /// Unlike every other method in this class, this one calls
        /// SiteProvider.ScheduledCommunications directly rather than the static
        /// ScheduledCommunications method, so anything that static layer does around the other
        /// calls does not apply here.
        /// </summary>
        public bool ConfirmationDaillySendList_HasLeadReceived(Int64 leadId, int typeId)
        {
            return SiteProvider.ScheduledCommunications.ConfirmationDaillySendList_HasLeadReceived(leadId, typeId);
        }


        /// <summary>
        /// originalStartTime is nullable and is forwarded as is, null included; the Int64 returned
        /// comes straight from the called method.
        /// </summary>
        public Int64 AppointmentCommunicationJob_AddUpdate(int accountId, Int64 appointmentId, Int64 leadId, int typeId, DateTime timestamp,
            Nullable<DateTime> originalStartTime)
        {
            return ScheduledCommunications.AppointmentCommunicationJob_AddUpdate(accountId, appointmentId, leadId, typeId, timestamp, 
                originalStartTime);
        }


        /// <summary>
        /// Pending jobs are fetched per account here, while
        /// AppointmentConfirmationJob_RetrievePending further down takes no account id.
        /// </summary>
        public List<AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrievePending(int accountId)
        {
            return ScheduledCommunications.AppointmentCommunicationJob_RetrievePending(accountId);
        }


        /// <summary>
        /// Keyed by appointment id alone, with no account filter.
        /// </summary>
        public List<AppointmentCommunicationJobContainer> AppointmentCommunicationJob_RetrieveByAppointment(Int64 appointmentId)
        {
            return ScheduledCommunications.AppointmentCommunicationJob_RetrieveByAppointment(appointmentId);
        }


        /// <summary>
        /// Returns the Int64 from the called method; this layer neither checks newStatus nor
        /// interprets the result.
        /// </summary>
        public Int64 AppointmentCommunicationJob_UpdateStatus(Int64 jobId, int newStatus)
        {
            return ScheduledCommunications.AppointmentCommunicationJob_UpdateStatus(jobId, newStatus);
        }


        /// <summary>
        /// Both the appointment id and the type id are forwarded, with no account id.
        /// </summary>
        public void AppointmentCommunicationJob_DeleteJobs(Int64 appointmentId, int typeId)
        {
            ScheduledCommunications.AppointmentCommunicationJob_DeleteJobs(appointmentId, typeId);
        }


        /// <summary>
        /// The reset-job calls below pass the whole AppointmentConfirmationResetJobContainer rather
        /// than separate ids, so the called methods see every field the caller set on it.
        /// </summary>
        public List<AppointmentConfirmationResetJobContainer> AppointmentConfirmationResetJob_RetrieveActive()
        {
            return ScheduledCommunications.AppointmentConfirmationResetJob_RetrieveActive();
        }


        public void AppointmentConfirmationResetJob_UpdateStatus(AppointmentConfirmationResetJobContainer job)
        {
            ScheduledCommunications.AppointmentConfirmationResetJob_UpdateStatus(job);
        }


        public void AppointmentConfirmationResetJob_MarkCompleted(AppointmentConfirmationResetJobContainer job)
        {
            ScheduledCommunications.AppointmentConfirmationResetJob_MarkCompleted(job);
        }


        public void AppointmentConfirmationResetJob_Create(AppointmentConfirmationResetJobContainer job)
        {
            ScheduledCommunications.AppointmentConfirmationResetJob_Create(job);
        }


        public List<AppointmentConfirmationAccountSettingsContainer> RetrieveAppointmentCommunicationSettings(int accountId)
        {
            return ScheduledCommunications.RetrieveAppointmentCommunicationSettings(accountId);
        }


        /// <summary>
        /// Unlike the container-based reset-job calls above, this one takes only the account id.
        /// </summary>
        public void AppointmentConfirmationResetJob_ResetConfirmations(int accountId)
        {
            ScheduledCommunications.AppointmentConfirmationResetJob_ResetConfirmations(accountId);
        }


        /// <summary>
        /// Parameter order differs from AppointmentCommunicationJob_AddUpdate: commId comes first
        /// and accountId second, and there is no originalStartTime, so arguments must be matched by
        /// name when moving between the two.
        /// </summary>
        public Int64 AppointmentConfirmationJob_AddUpdate(Int64 commId, int accountId, Int64 appointmentId, Int64 leadId, int typeId, DateTime timestamp)
        {
            return ScheduledCommunications.AppointmentConfirmationJob_AddUpdate(commId, accountId, appointmentId, leadId, typeId, timestamp);
        }


        public List<AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrievePending()
        {
            return ScheduledCommunications.AppointmentConfirmationJob_RetrievePending();
        }


        /// <summary>
        /// accountId is an int and appointmentId an Int64, the same split used throughout this
        /// class.
        /// </summary>
        public List<AppointmentConfirmationJobContainer> AppointmentConfirmationJob_RetrieveByAppointmentId(int accountId,
            Int64 appointmentId)
        {
            return ScheduledCommunications.AppointmentConfirmationJob_RetrieveByAppointmentId(accountId, appointmentId);
        }


        /// <summary>
        /// The three status updates here change jobs by job id, by appointment id plus type, or by
        /// lead id plus type with a timestamp; each returns the Int64 produced by the called
        /// method.
        /// </summary>
        public Int64 AppointmentConfirmationJob_UpdateStatus(Int64 jobId, int newStatus)
        {
            return ScheduledCommunications.AppointmentConfirmationJob_UpdateStatus(jobId, newStatus);
        }


        public Int64 AppointmentConfirmationJob_UpdateStatusByAppointmentId(Int64 appointmentId, int typeId, int newStatus)
        {
            return ScheduledCommunications.AppointmentConfirmationJob_UpdateStatusByAppointmentId(appointmentId, typeId, newStatus);
        }


        public Int64 AppointmentConfirmationJob_UpdateStatusByLeadId(Int64 leadId, int typeId, int newStatus, DateTime timestamp)
        {
            return ScheduledCommunications.AppointmentConfirmationJob_UpdateStatusByLeadId(leadId, typeId, newStatus, timestamp);
        }


        /// <summary>
        /// Takes only the appointment id; the Int64 result comes from the called method.
        /// </summary>
        public Int64 AppointmentConfirmationJob_AppointmentCanceled(Int64 appointmentId)
        {
            return ScheduledCommunications.AppointmentConfirmationJob_AppointmentCanceled(appointmentId);
        }


        /// <summary>
        /// The parameter is named log but carries an SmsSessionLookupContainer, while
        /// AppointmentConfirmationLog_Create takes an SmsCommunicationLogContainer; the two types
        /// are not interchangeable.
        /// </summary>
        public int AppointmentConfirmationSession_Create(SmsSessionLookupContainer log)
        {
            return ScheduledCommunications.AppointmentConfirmationSession_Create(log);
        }

        /// <summary>
        /// Scoped to one account id, and returns the bool from the called method.
        /// </summary>
        public bool AppointmentConfirmation_DeleteActiveConfirmations(int accountId)
        {
            return ScheduledCommunications.AppointmentConfirmation_DeleteActiveConfirmations(accountId);
        }


        public int AppointmentConfirmationLog_Create(SmsCommunicationLogContainer log)
        {
            return ScheduledCommunications.AppointmentConfirmationLog_Create(log);
        }


        /// <summary>
        /// start and end are forwarded unchanged; no check is made here that start precedes end.
        /// </summary>
        public List<SmsCommunicationLogContainer> AppointmentConfirmationLogRetrieve(int accountId, DateTime start, DateTime end)
        {
            return ScheduledCommunications.AppointmentConfirmationLogRetrieve(accountId, start, end);
        }


        /// <summary>
        /// The log lookups by lead and by appointment both require the account id alongside the
        /// Int64 key.
        /// </summary>
        public List<SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByLeadId(int accountId, Int64 leadId)
        {
            return ScheduledCommunications.AppointmentConfirmationLogsRetrieveByLeadId(accountId, leadId);
        }


        public List<SmsCommunicationLogContainer> AppointmentConfirmationLogsRetrieveByAppointmentId(int accountId, Int64 appointmentId)
        {
            return ScheduledCommunications.AppointmentConfirmationLogsRetrieveByAppointmentId(accountId, appointmentId);
        }


        /// <summary>
        /// InsertJob, DoReset and UpdateStatus are each keyed by an int account id and return the
        /// called method's bool, and RetrieveActiveJobs returns a list of ints.
        /// </summary>
        public bool AutomatedCommunicationsReset_InsertJob(int accountId)
        {
            return ScheduledCommunications.AutomatedCommunicationsReset_InsertJob(accountId);
        }


        public bool AutomatedCommunicationsReset_DoReset(int accountId)
        {
            return ScheduledCommunications.AutomatedCommunicationsReset_DoReset(accountId);
        }


        public bool AutomatedCommunicationsReset_UpdateStatus(int accountId, int statusId)
        {
            return ScheduledCommunications.AutomatedCommunicationsReset_UpdateStatus(accountId, statusId);
        }


        public List<int> AutomatedCommunicationsReset_RetrieveActiveJobs()
        {
            return ScheduledCommunications.AutomatedCommunicationsReset_RetrieveActiveJobs();
        }


        /// <summary>
        /// Writes take the DAL CommunicationSessionContainer, while the reads below return this
        /// namespace's CommunicationSession; the two are separate types.
        /// </summary>
        public Int64 CommunicationSessionAddUpdate(CommunicationSessionContainer container)
        {
            return ScheduledCommunications.CommunicationSessionAddUpdate(container);
        }


        /// <summary>
        /// Range query per account; start and end are passed through without adjustment.
        /// </summary>
        public List<CommunicationSession> CommunicationSessionsByAccountId(int accountId, DateTime start, DateTime end)
        {
            return ScheduledCommunications.CommunicationSessionsByAccountId(accountId, start, end);
        }


        /// <summary>
        /// leadContactDetails is a free string forwarded as given, together with the account and
        /// appointment ids.
        /// </summary>
        public CommunicationSession CommunicationSessionByDetails(int accountId, long appointmentId, string leadContactDetails)
        {
            return ScheduledCommunications.CommunicationSessionByDetails(accountId, appointmentId, leadContactDetails);
        }


        /// <summary>
        /// Looks up by id alone, with no account id.
        /// </summary>
        public CommunicationSession CommunicationSessionById(Int64 id)
        {
            return ScheduledCommunications.CommunicationSessionById(id);
        }


        /// <summary>
        /// Same split as for sessions: writes take CommunicationLogContainer, and reads return
        /// CommunicationLog.
        /// </summary>
        public Int64 CommunicationLogAddUpdate(CommunicationLogContainer container)
        {
            return ScheduledCommunications.CommunicationLogAddUpdate(container);
        }


        /// <summary>
        /// communicationId is a long here, while RetrieveByCommunicationId above takes an int.
        /// </summary>
        public List<CommunicationLog> CommunicationLogByCommunicationId(int accountId, long communicationId)
        {
            return ScheduledCommunications.CommunicationLogByCommunicationId(accountId, communicationId);
        }


        /// <summary>
        /// Keyed by appointment id only, unlike the lead lookup below, which also needs the account
        /// id.
        /// </summary>
        public List<CommunicationLog> CommunicationLogByAppointmentId(Int64 appointmentId)
        {
            return ScheduledCommunications.CommunicationLogByAppointmentId(appointmentId);
        }


        public List<CommunicationLog> CommunicationLogByLeadId(int accountId, Int64 leadId)
        {
            return ScheduledCommunications.CommunicationLogByLeadId(accountId, leadId);
        }


        /// <summary>
        /// Looks up a single log by id alone; the result for an unmatched id is whatever the called
        /// method returns.
        /// </summary>
        public CommunicationLog CommunicationLogById(Int64 id)
        {
            return ScheduledCommunications.CommunicationLogById(id);
        }
    }
}
