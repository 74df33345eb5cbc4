using System;
using System.Collections.Generic;
using PELVELIN.DAL;


namespace PELVELIN.BLL.AccountHL7Details
{
    /// <summary>
    /// Stored as a status number for cloud integration; Pending (2) sits between turning off (0)
    /// and activating (1) while setup is not yet finished.
    /// </summary>
    public enum CloudActivationStatus
    {
        OFF = 0,
        Activated = 1,
        Pending = 2
    }

    /// <summary>
    /// Data-access contract for per-account EMR and HL7 settings, appointment mappings, cloud sync
    /// queues and online scheduling settings.
    /// </summary>
    public interface IAccountHL7DetailsDal
    {
        /// <summary>
        /// Returns the HL7 settings for a single account.
        /// </summary>
        AccountHL7Details RetrieveByAccountId(int accountId);

        /// <summary>
        /// Retrieve a list of HL7 settings
        /// </summary>
        /// <param name="onlyActive"></param>
        /// <returns></returns>
        List<AccountHL7Details> RetrieveAll(bool onlyActive);

        /// <summary>
        /// Retrieve a list of HL7 settings by the EMR type ID
        /// </summary>
        /// <param name="emrTypeId"></param>
        /// <param name="onlyActive"></param>
        /// <returns></returns>
        List<AccountHL7Details> RetrieveByEMR(int emrTypeId, bool onlyActive);

        /// <summary>
        /// Update the date of the last poll for the specified account
        /// </summary>
        /// <param name="accountId"></param>
        void UpdateLastAppointmentPoll(int accountId);

        /// <summary>
        /// Update the date of the last poll for the specified account
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="lastPullTime"></param>
        void UpdateLastAppointmentPoll(int accountId, DateTime lastPullTime);

        /// <summary>
        /// Turn the revenue pull on or off
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="onOff"></param>
        void UpdateRevenuePullStatus(int accountId, bool onOff);

        /// <summary>
        /// Update the latest revenue timestamp
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="timeStamp"></param>
        void UpdateRevenuePullTimeStamp(int accountId, DateTime timeStamp);

        /// <summary>
        /// Sets the IsMi7 flag to the specified account.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="onOff"></param>
        void UpdateIsMi7(int accountId, bool onOff);

        /// <summary>
        /// Records which EMR type and version the account integrates with; RetrieveSQLQueryForHL7
        /// also takes both values, so queries can differ by version.
        /// </summary>
        void UpdateEMRIntegrationDetails(int accountId, int emrTypeId, string emrVersion);

        /// <summary>
        /// Clears the stored HL7 identifiers for the account, which lets a later sync match records
        /// again from scratch.
        /// </summary>
        void ResetHL7IdsByAccountId(int accountId);

        /// <summary>
        /// return a SQL query string based on query type and EMR type.
        /// </summary>
        /// <param name="queryTypeId"></param>
        /// <param name="emrTypeId"></param>
        /// <returns></returns>
        string RetrieveSQLQueryForHL7(int queryTypeId, int emrTypeId, string emrVersion);

        /// <summary>
        /// Returns ids of accounts whose preferences enable the given message type.
        /// </summary>
        List<int> RetrieveAccountsByPreference(int messageType);

        /// <summary>
        /// Add a new appointment status mapping
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentStatusMappingsAdd(AppointmentStatusMappingContainer mapping);
        
        /// <summary>
        /// Remove an appointment status mapping
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentStatusMappingsRemove(AppointmentStatusMappingContainer mapping);
        
        /// <summary>
        /// Retrieves all the mappings the specified account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<AppointmentStatusMappingContainer> AppointmentStatusMappingsByAccountId(int accountId);

        /// <summary>
        /// Check if the account has customized appointment status mappings
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        bool AppointmentStatusMappingsCheckAccount(int accountId);

        /// <summary>
        /// Add a secretary to doctor mapping
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentProfileMappingsAdd(AppointmentProfileMappingContainer mapping);
        
        /// <summary>
        /// Remove a secretary to doctor mapping
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentProfileMappingsRemove(AppointmentProfileMappingContainer mapping);

        /// <summary>
        /// Remove all secretary to doctor mappings for a specific account
        /// </summary>
        /// <param name="accountId"></param>
        void AppointmentProfileMappingsRemoveByAccountId(int accountId);
        
        /// <summary>
        /// Retrieve secretary to doctor mappings by account ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<AppointmentProfileMappingContainer> AppointmentProfileMappingsByAccountId(int accountId);

        /// <summary>
        /// Add a new appointment type mapping
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentTypeMappingsAdd(AppointmentTypeMappingContainer mapping);

        /// <summary>
        /// Remove an appointment type mapping
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentTypeMappingsRemove(AppointmentTypeMappingContainer mapping);
        
        /// <summary>
        /// Retrieve appointment type mappings by account ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<AppointmentTypeMappingContainer> AppointmentTypeMappingsByAccountId(int accountId);

        /// <summary>
        /// Add a new outbound appointment type mapping
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentTypeMappingsOutboundAdd(AppointmentTypeMappingOutboundContainer mapping);

        /// <summary>
        /// Remove an appointment type mapping
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentTypeMappingsOutboundRemove(AppointmentTypeMappingOutboundContainer mapping);

        /// <summary>
        /// Retrieve appointment type mappings by account ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<AppointmentTypeMappingOutboundContainer> AppointmentTypeMappingsOutboundByAccountId(int accountId);

        /// <summary>
        /// Check if the account has customized appointment type mappings
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        bool AppointmentTypeMappingsCheckAccount(int accountId);

        /// <summary>
        /// Add a new appointment type mapping for outbound appointments
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentTypeOutboundMappingsAdd(AppointmentTypeMappingContainer mapping);

        /// <summary>
        /// Remove an appointment type mapping for outbound appointments
        /// </summary>
        /// <param name="mapping"></param>
        void AppointmentTypeOutboundMappingsRemove(AppointmentTypeMappingContainer mapping);
        
        /// <summary>
        /// Retrieve appointment type mappings by account ID for outbound appointments
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByAccountId(int accountId);

        /// <summary>
        /// Retrieve outbound appointment type mappings by account ID and type ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="typeId"></param>
        /// <returns></returns>
        List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByTypeId(int accountId, int typeId);

        /// <summary>
        /// Check if the account has customized outbound appointment type mappings
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        bool AppointmentTypeOutboundMappingsCheckAccount(int accountId);

        /// <summary>
        /// Update the cloud EMR status
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool UpdateCloudEMRData(CloudEMRDataContainer container);

        /// <summary>
        /// Update this cloud EMR status
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool UpdateCloudEMRAuthenticationData(CloudEMRDataContainer container);

        /// <summary>
        /// Update remote client ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="clientId"></param>
        void UpdateRemoteClientId(int accountId, string clientId);

        /// <summary>
        /// Update remote credentials
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        void UpdateRemoteCredentials(int accountId, string username, string password);

        /// <summary>
        /// Update remote interval execution
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        bool UpdateCloudIntegrationInterval(int accountId, int interval);

        /// <summary>
        /// Update remote status
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="statusId"></param>
        /// <returns></returns>
        bool UpdateCloudIntegrationStatus(int accountId, int statusId);

        /// <summary>
        /// Update ftp data to communicate with EMR
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool UpdateCloudFTPData(CloudEMRFTPDataContainer container);

        /// <summary>
        /// Retrieve ftp data to communicate with EMR
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        CloudEMRFTPDataContainer RetrieveCloudFTPData(int accountId);

        /// <summary>
        /// Retrieve outstanding appointment import requests
        /// </summary>
        /// <returns></returns>
        List<CloudEMRImportAppointmentRequest> RetrieveAppointmentImportRequests();

        /// <summary>
        /// Push appointments in queue to be imported or synced
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool AppointmentImportRequest_Insert(CloudEMRImportAppointmentRequest container);

        /// <summary>
        /// Modify importing appointment request status to working
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        bool AppointmentImportRequest_MarkWorking(int accountId);

        /// <summary>
        /// Modifying appointment importing appointment request status to completed
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        bool AppointmentImportRequest_MarkCompleted(int accountId);

        /// <summary>
        /// Retrieve appointments to be pushed out.
        /// </summary>
        /// <returns></returns>
        List<CloudEMRConfirmAppointmentPushRequest> RetrieveAppointmentConfirmationPushRequests();

        /// <summary>
        /// Push appointments in queue to be pushed out to emr
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool AppointmentConfirmationPushRequest_Insert(CloudEMRConfirmAppointmentPushRequest container);

        /// <summary>
        /// Update appointment to be pushed out for confirmation as completed
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        bool AppointmentConfirmationPushRequest_MarkCompleted(int accountId, long appointmentId);

        /// <summary>
        /// Update the default appointment status for a EMR account
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="status"></param>
        void UpdateAppointmentStatusDefault(int accountId, string status);

        /// <summary>
        /// Retrieve the default appointment status for a EMR account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        string RetrieveAppointmentStatusDefault(int accountId);

        /// <summary>
        /// Add or Update an appointment type that is allowed for online appointment scheduling
        /// </summary>
        /// <param name="types"></param>
        /// <returns>Returns the ID for the record added or updated, if 0 or negative, then there was an error</returns>
        int OnlineSchedulingAppointmentTypesAddUpdate(OnlineSchedulingAppointmentTypesContainer types);

        /// <summary>
        /// Update the status of an appointment type that is allowed for online appointment scheduling
        /// </summary>
        /// <param name="types"></param>
        /// <returns>Returns 1 for OK, 0 for not found, and -1 for Error</returns>
        int OnlineSchedulingAppointmentTypesUpdateStatus(OnlineSchedulingAppointmentTypesContainer types);

        /// <summary>
        /// Remove an appointment type that is allowed for online appointment scheduling
        /// </summary>
        /// <param name="types"></param>
        void OnlineSchedulingAppointmentTypesRemove(OnlineSchedulingAppointmentTypesContainer types);

        /// <summary>
        /// Retrieve an appointment type for online scheduling using the account id and appointment type id
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="apptTypeId"></param>
        /// <returns></returns>
        OnlineSchedulingAppointmentTypesContainer OnlineSchedulingAppointmentTypesRetrieveById(int accountId, int apptTypeId);

        /// <summary>
        /// Retrieve the unique appointment types list for online scheduling for a specific account.
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<OnlineSchedulingAppointmentTypesContainer> OnlineSchedulingAppointmentTypesRetrieveByAccountId(int accountId);

        /// <summary>
        /// Check if the specific account has any appointment types that allow for online appointment scheduling
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        bool OnlineSchedulingAppointmentTypesRetrieveCheckAccount(int accountId);

        /// <summary>
        /// Update the account status for online scheduling
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="userId"></param>
        /// <param name="newStatus"></param>
        void OnlineSchedulingStatusUpdate(int accountId, int userId, int newStatus);

        /// <summary>
        /// Update the default Appointment Calendar type for online scheduling
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="apptCal"></param>
        void OnlineSchedulingUpdateDefaultCalendarType(int accountId, string apptCal);

        /// <summary>
        /// Retrieve the deafult Appointment Calendar type for online scheduling
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        string OnlineSchedulingRetrieveDefaultCalendarType(int accountId);

        /// <summary>
        /// Update the default doctor for online scheduling
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="doctorId"></param>
        void OnlineSchedulingUpdateDefaultDoctorId(int accountId, int doctorId);

        /// <summary>
        /// Update the default location for online scheduling
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="locationId"></param>
        void OnlineSchedulingUpdateDefaultLocationId(int accountId, int locationId);
    }
}
