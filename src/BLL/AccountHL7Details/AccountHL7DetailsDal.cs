/*
 * Exposes account HL7, EMR-mapping, cloud-integration and online-scheduling data through the
 * IAccountHL7DetailsDal interface by forwarding each call to a static method. Every member except
 * OnlineSchedulingAppointmentTypesRetrieveById passes its arguments unchanged to the same-named
 * static method on AccountHL7Details and returns that method's result as-is. The class has no
 * fields and keeps no state between calls, so instances are interchangeable. It adds no
 * validation, catching or transformation, so null containers, unknown account ids and exceptions
 * from the static layer all reach the caller exactly as produced below.
 */
using PELVELIN.DAL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;

namespace PELVELIN.BLL.AccountHL7Details
{
    /// <summary>
    /// Each interface member must have a matching forwarder here, and renaming a static method
    /// means updating the call in its matching member.
    /// </summary>
    public class AccountHL7DetailsDal : IAccountHL7DetailsDal
    {
        /// <summary>
        /// Returns whatever the static lookup yields for the id; the result for an account with no
        /// record is decided there, not here.
        /// </summary>
        public AccountHL7Details RetrieveByAccountId(int accountId)
        {
            return AccountHL7Details.RetrieveByAccountId(accountId);
        }

        /// <summary>
        /// The onlyActive flag is handed through untouched; any filtering happens in the static
        /// layer.
        /// </summary>
        public List<AccountHL7Details> RetrieveAll(Boolean onlyActive)
        {
            return AccountHL7Details.RetrieveAll(onlyActive);
        }

        public List<AccountHL7Details> RetrieveByEMR(int emrTypeId, Boolean onlyActive)
        {
            return AccountHL7Details.RetrieveByEMR(emrTypeId, onlyActive);
        }

        /// <summary>
        /// onOff is forwarded as given; this member neither reads the current value nor checks that
        /// the account exists before the update.
        /// </summary>
        public void UpdateRevenuePullStatus(int accountId, Boolean onOff)
        {
            AccountHL7Details.UpdateRevenuePullStatus(accountId, onOff);
        }

        public void UpdateRevenuePullTimeStamp(int accountId, DateTime timeStamp)
        {
            AccountHL7Details.UpdateRevenuePullTimeStamp(accountId, timeStamp);
        }

        public void UpdateIsMi7(int accountId, Boolean onOff)
        {
            AccountHL7Details.UpdateIsMi7(accountId, onOff);
        }

        /// <summary>
        /// emrTypeId and emrVersion are written together in one forwarded call;
        /// RetrieveSQLQueryForHL7 below takes the same pair, alongside queryTypeId, as its lookup
        /// arguments.
        /// </summary>
        public void UpdateEMRIntegrationDetails(int accountId, int emrTypeId, string emrVersion)
        {
            AccountHL7Details.UpdateEMRIntegrationDetails(accountId, emrTypeId, emrVersion);
        }

        public void ResetHL7IdsByAccountId(int accountId)
        {
            AccountHL7Details.ResetHL7IdsByAccountId(accountId);
        }

        /// <summary>
        /// The query text comes back as a plain string, unmodified, so a caller that runs it
        /// receives exactly what the static method produced.
        /// </summary>
        public string RetrieveSQLQueryForHL7(int queryTypeId, int emrTypeId, string emrVersion)
        {
            return AccountHL7Details.RetrieveSQLQueryForHL7(queryTypeId, emrTypeId, emrVersion);
        }

        /// <summary>
        /// messageType is forwarded as a plain int, and the returned list holds account ids rather
        /// than account records.
        /// </summary>
        public List<int> RetrieveAccountsByPreference(int messageType)
        {
            return AccountHL7Details.RetrieveAccountsByPreference(messageType);
        }

        /// <summary>
        /// Of the two overloads, this one supplies no timestamp and leaves the choice of time to
        /// the static method, while the overload below passes the caller's timestamp through.
        /// </summary>
        public void UpdateLastAppointmentPoll(int accountId)
        {
            AccountHL7Details.UpdateLastAppointmentPoll(accountId);
        }

        public void UpdateLastAppointmentPoll(int accountId, DateTime timestamp)
        {
            AccountHL7Details.UpdateLastAppointmentPoll(accountId, timestamp);
        }

        /// <summary>
        /// Add and Remove each take a whole container rather than an id, so the static method
        /// decides which fields identify the row to add or delete.
        /// </summary>
        public void AppointmentStatusMappingsAdd(AppointmentStatusMappingContainer mapping)
        {
            AccountHL7Details.AppointmentStatusMappingsAdd(mapping);
        }

        public void AppointmentStatusMappingsRemove(AppointmentStatusMappingContainer mapping)
        {
            AccountHL7Details.AppointmentStatusMappingsRemove(mapping);
        }

        public List<AppointmentStatusMappingContainer> AppointmentStatusMappingsByAccountId(int accountId)
        {
            return AccountHL7Details.AppointmentStatusMappingsByAccountId(accountId);
        }

        /// <summary>
        /// The CheckAccount members return the static layer's Boolean as-is, and nothing is cached
        /// here, so each call reaches the static method again.
        /// </summary>
        public Boolean AppointmentStatusMappingsCheckAccount(int accountId)
        {
            return AccountHL7Details.AppointmentStatusMappingsCheckAccount(accountId);
        }

        public void AppointmentProfileMappingsAdd(AppointmentProfileMappingContainer mapping)
        {
            AccountHL7Details.AppointmentProfileMappingsAdd(mapping);
        }

        public void AppointmentProfileMappingsRemove(AppointmentProfileMappingContainer mapping)
        {
            AccountHL7Details.AppointmentProfileMappingsRemove(mapping);
        }

        /// <summary>
        /// Unlike the single-mapping Remove above, this removes by account id alone and forwards
        /// only that id.
        /// </summary>
        public void AppointmentProfileMappingsRemoveByAccountId(int accountId)
        {
            AccountHL7Details.AppointmentProfileMappingsRemoveByAccountId(accountId);
        }

        public List<AppointmentProfileMappingContainer> AppointmentProfileMappingsByAccountId(int accountId)
        {
            return AccountHL7Details.AppointmentProfileMappingsByAccountId(accountId);
        }

        public void AppointmentTypeMappingsAdd(AppointmentTypeMappingContainer mapping)
        {
            AccountHL7Details.AppointmentTypeMappingsAdd(mapping);
        }

        public void AppointmentTypeMappingsRemove(AppointmentTypeMappingContainer mapping)
        {
            AccountHL7Details.AppointmentTypeMappingsRemove(mapping);
        }

        public List<AppointmentTypeMappingContainer> AppointmentTypeMappingsByAccountId(int accountId)
        {
            return AccountHL7Details.AppointmentTypeMappingsByAccountId(accountId);
        }


        /// <summary>
        /// These Outbound members take AppointmentTypeMappingOutboundContainer, while the
        /// AppointmentTypeOutboundMappings members further down take
        /// AppointmentTypeMappingContainer; the two groups call different static methods and are
        /// not interchangeable.
        /// </summary>
        public void AppointmentTypeMappingsOutboundAdd(AppointmentTypeMappingOutboundContainer mapping)
        {
            AccountHL7Details.AppointmentTypeMappingsOutboundAdd(mapping);
        }

        public void AppointmentTypeMappingsOutboundRemove(AppointmentTypeMappingOutboundContainer mapping)
        {
            AccountHL7Details.AppointmentTypeMappingsOutboundRemove(mapping);
        }

        public List<AppointmentTypeMappingOutboundContainer> AppointmentTypeMappingsOutboundByAccountId(int accountId)
        {
            return AccountHL7Details.AppointmentTypeMappingsOutboundByAccountId(accountId);
        }

        /// <summary>
        /// Shares the AppointmentTypeMappings prefix but is a separate static call from
        /// AppointmentTypeOutboundMappingsCheckAccount below.
        /// </summary>
        public Boolean AppointmentTypeMappingsCheckAccount(int accountId)
        {
            return AccountHL7Details.AppointmentTypeMappingsCheckAccount(accountId);
        }

        /// <summary>
        /// Both cloud EMR update members take a CloudEMRDataContainer but forward to different
        /// static methods, so the caller chooses which update runs by choosing the member.
        /// </summary>
        public bool UpdateCloudEMRData(CloudEMRDataContainer container)
        {
            return AccountHL7Details.UpdateCloudEMRData(container);
        }

        public void AppointmentTypeOutboundMappingsAdd(AppointmentTypeMappingContainer mapping)
        {
            AccountHL7Details.AppointmentTypeOutboundMappingsAdd(mapping);
        }

        public void AppointmentTypeOutboundMappingsRemove(AppointmentTypeMappingContainer mapping)
        {
            AccountHL7Details.AppointmentTypeOutboundMappingsRemove(mapping);
        }

        public List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByAccountId(int accountId)
        {
            return AccountHL7Details.AppointmentTypeOutboundMappingsByAccountId(accountId);
        }

        /// <summary>
        /// Narrows the outbound lookup by both accountId and typeId, yet still returns a list, so
        /// callers must handle zero or several matches.
        /// </summary>
        public List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByTypeId(int accountId, int typeId)
        {
            return AccountHL7Details.AppointmentTypeOutboundMappingsByTypeId(accountId, typeId);
        }

        public Boolean AppointmentTypeOutboundMappingsCheckAccount(int accountId)
        {
            return AccountHL7Details.AppointmentTypeOutboundMappingsCheckAccount(accountId);
        }
        public bool UpdateCloudEMRAuthenticationData(CloudEMRDataContainer container)
        {
            return AccountHL7Details.UpdateCloudEMRAuthenticationData(container);
        }
        /// <summary>
        /// The client id string is forwarded without trimming or null checks.
        /// </summary>
        public void UpdateRemoteClientId(int accountId, string clientId)
        {
            AccountHL7Details.UpdateRemoteClientId(accountId, clientId);
        }

        /// <summary>
        /// username and password are forwarded as the plain strings received; this member does not
        /// transform them.
        /// </summary>
        public void UpdateRemoteCredentials(int accountId, string username, string password)
        {
            AccountHL7Details.UpdateRemoteCredentials(accountId, username, password);
        }

        /// <summary>
        /// interval gets no range check here, so zero or negative values reach the static method
        /// unchanged.
        /// </summary>
        public bool UpdateCloudIntegrationInterval(int accountId, int interval)
        {
            return AccountHL7Details.UpdateCloudIntegrationInterval(accountId, interval);
        }

        public bool UpdateCloudIntegrationStatus(int accountId, int statusId)
        {
            return AccountHL7Details.UpdateCloudIntegrationStatus(accountId, statusId);
        }

        public bool UpdateCloudFTPData(CloudEMRFTPDataContainer container)
        {
            return AccountHL7Details.UpdateCloudFTPData(container);
        }

        public CloudEMRFTPDataContainer RetrieveCloudFTPData(int accountId)
        {
            return AccountHL7Details.RetrieveCloudFTPData(accountId);
        }

        /// <summary>
        /// Takes no account filter; which requests are returned is decided entirely by the static
        /// method.
        /// </summary>
        public List<CloudEMRImportAppointmentRequest> RetrieveAppointmentImportRequests()
        {
            return AccountHL7Details.RetrieveAppointmentImportRequests();
        }

        /// <summary>
        /// Insert, MarkWorking and MarkCompleted are independent forwards; this class does not
        /// require a request to be marked working before it is marked completed.
        /// </summary>
        public bool AppointmentImportRequest_Insert(CloudEMRImportAppointmentRequest container)
        {
            return AccountHL7Details.AppointmentImportRequest_Insert(container);
        }

        /// <summary>
        /// The import request markers are keyed by accountId only, unlike the confirmation push
        /// marker below, which also takes an appointmentId.
        /// </summary>
        public bool AppointmentImportRequest_MarkWorking(int accountId)
        {
            return AccountHL7Details.AppointmentImportRequest_MarkWorking(accountId);
        }

        public bool AppointmentImportRequest_MarkCompleted(int accountId)
        {
            return AccountHL7Details.AppointmentImportRequest_MarkCompleted(accountId);
        }

        public List<CloudEMRConfirmAppointmentPushRequest> RetrieveAppointmentConfirmationPushRequests()
        {
            return AccountHL7Details.RetrieveAppointmentConfirmationPushRequests();
        }

        public bool AppointmentConfirmationPushRequest_Insert(CloudEMRConfirmAppointmentPushRequest container)
        {
            return AccountHL7Details.AppointmentConfirmationPushRequest_Insert(container);
        }

        /// <summary>
        /// appointmentId is a long while accountId is an int; both are forwarded together to
        /// identify the push request.
        /// </summary>
        public bool AppointmentConfirmationPushRequest_MarkCompleted(int accountId, long appointmentId)
        {
            return AccountHL7Details.AppointmentConfirmationPushRequest_MarkCompleted(accountId, appointmentId);
        }

        /// <summary>
        /// This setter and the getter below pass the default status string through unmodified, so
        /// the getter returns whatever the static layer yields, including when none is stored.
        /// </summary>
        public void UpdateAppointmentStatusDefault(int accountId, string status)
        {
            AccountHL7Details.UpdateAppointmentStatusDefault(accountId, status);
        }

        public string RetrieveAppointmentStatusDefault(int accountId)
        {
            return AccountHL7Details.RetrieveAppointmentStatusDefault(accountId);
        }

        /// <summary>
        /// Returns the int produced by the static add-or-update call; its meaning is defined there
        /// and is passed back without interpretation.
        /// </summary>
        public int OnlineSchedulingAppointmentTypesAddUpdate(OnlineSchedulingAppointmentTypesContainer types)
        {
            return AccountHL7Details.OnlineSchedulingAppointmentTypesAddUpdate(types);
        }
        public int OnlineSchedulingAppointmentTypesUpdateStatus(OnlineSchedulingAppointmentTypesContainer types)
        {
            return AccountHL7Details.OnlineSchedulingAppointmentTypesUpdateStatus(types);
        }
        public void OnlineSchedulingAppointmentTypesRemove(OnlineSchedulingAppointmentTypesContainer types)
        {
            AccountHL7Details.OnlineSchedulingAppointmentTypesRemove(types);
        }
        public OnlineSchedulingAppointmentTypesContainer OnlineSchedulingAppointmentTypesRetrieveById(int accountId, int apptTypeId)
        {
            // Unlike the other members, this one reads through SiteProvider.AccountHL7Details
            // rather than the static AccountHL7Details class, so a change to the DAL
            // class alone does not reach this lookup.
            return SiteProvider.AccountHL7Details.OnlineSchedulingAppointmentTypesRetrieveById(accountId, apptTypeId);
        }
        /// <summary>
        /// Unlike the by-id lookup above, this list lookup goes through the static
        /// AccountHL7Details class.
        /// </summary>
        public List<OnlineSchedulingAppointmentTypesContainer> OnlineSchedulingAppointmentTypesRetrieveByAccountId(int accountId)
        {
            return AccountHL7Details.OnlineSchedulingAppointmentTypesRetrieveByAccountId(accountId);
        }
        public bool OnlineSchedulingAppointmentTypesRetrieveCheckAccount(int accountId)
        {
            return AccountHL7Details.OnlineSchedulingAppointmentTypesRetrieveCheckAccount(accountId);
        }
        /// <summary>
        /// userId travels alongside newStatus in the forwarded call, and this member checks neither
        /// value.
        /// </summary>
        public void OnlineSchedulingStatusUpdate(int accountId, int userId, int newStatus)
        {
            AccountHL7Details.OnlineSchedulingStatusUpdate(accountId, userId, newStatus);
        }
        public void OnlineSchedulingUpdateDefaultCalendarType(int accountId, string apptCal)
        {
            AccountHL7Details.OnlineSchedulingUpdateDefaultCalendarType(accountId, apptCal);
        }
        public string OnlineSchedulingRetrieveDefaultCalendarType(int accountId)
        {
            return AccountHL7Details.OnlineSchedulingRetrieveDefaultCalendarType(accountId);
        }
        public void OnlineSchedulingUpdateDefaultDoctorId(int accountId, int doctorId)
        {
            AccountHL7Details.OnlineSchedulingUpdateDefaultDoctorId(accountId, doctorId);
        }
        /// <summary>
        /// Default doctor and location ids are set through separate calls, so nothing here keeps
        /// them consistent with each other or with the default calendar type.
        /// </summary>
        public void OnlineSchedulingUpdateDefaultLocationId(int accountId, int locationId)
        {
            AccountHL7Details.OnlineSchedulingUpdateDefaultLocationId(accountId, locationId);
        }
    }
}
