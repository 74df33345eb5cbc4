/*
 * Business object for an account's EMR/HL7 integration settings, built from
 * AccountHL7DetailsContainer records. RetrieveByAccountId, RetrieveAll and RetrieveByEMR read
 * containers through SiteProvider.AccountHL7Details and map them with
 * GetAccountHL7DetailsFromContainer. RetrieveAll and RetrieveByEMR keep non-empty lists in the
 * cache under keys built from their arguments. Most other static methods pass their arguments
 * straight to the provider for pull settings, appointment status, profile and type mappings, cloud
 * EMR credentials, import and confirmation push requests, and online scheduling. Only
 * UpdateRemoteClientId purges a cache entry.
 */
using System;
using System.Collections.Generic;

using PELVELIN.DAL;


namespace PELVELIN.BLL.AccountHL7Details
{
	/// <summary>
	/// Inherits Settings and CacheData from AccountHL7DetailsBase. Every static method here reaches
	/// data through SiteProvider.AccountHL7Details.
	/// </summary>
	public class AccountHL7Details : AccountHL7DetailsBase
	{
        #region Properties

        public int AccountId { get; set; }
        public string Name { get; set; }
        public int StatusId { get; set; }
        /// <summary>
        /// Gives "Live" only when StatusId is 0 and an empty string for any other value.
        /// </summary>
        public string Status
        {
            get {
                if (this.StatusId == 0)
                {
                    return "Live";
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        public bool IsHL7Integrated { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRVersion { get; set; }
	public bool IsMi7Integrated { get; set; }
        public string ActivationCode { get; set; }

        /// <summary>
        /// The LastPulled ids and time stamps are only filled from the container. Of these, only
        /// the revenue and appointment time stamps have update methods below.
        /// </summary>
        public int LastPulledUserId { get; set; }
        public DateTime LastPulledUserTimeStamp { get; set; }
        public int LastPulledLocationId { get; set; }
        public DateTime LastPulledLocationTimeStamp { get; set; }
        public int LastPulledLeadSourceId { get; set; }
        public DateTime LastPulledLeadSourceTimeStamp { get; set; }
        public int LastPulledProcedureId { get; set; }
        public DateTime LastPulledProcedureTimeStamp { get; set; }
        public DateTime LastPulledAppointmentTimeStamp { get; set; }
        public DateTime LastPulledRevenueTimeStamp { get; set; }

        public bool PullRevenue { get; set; }
        public bool PullProcedures { get; set; }
        public bool PullUsers { get; set; }
        public bool PullLocations { get; set; }
        public bool PullLeadSources { get; set; }
        public bool PullLeadPreferences { get; set; }

        public bool Revenue_CreateNewLeads { get; set; }
        public bool Revenue_ProcessRefunds { get; set; }
        public bool Revenue_ProcessFutureAppointments { get; set; }
        public bool Revenue_DoNotMarkApptCompleted { get; set; }
        public int Revenue_NumberOfDaysToPull { get; set; }

        public bool LeadSource_UpdateLeads { get; set; }
        public bool LeadSource_CreateNewSources { get; set; }

        // Online Scheduling
        public int OnlineSchedulingStatusId { get; set; }
        public int OnlineSchedulingDefaultDoctorId { get; set; }
        public int OnlineSchedulingDefaultLocationId { get; set; }

        public int Interval_PullAppointments { get; set; }
        public int Internal_PullPatients { get; set; }

        public bool SendAppointmentNotificationForSurgeries { get; set; }
        public bool SendAppointmentReschedulesForSurgeries { get; set; }
        public bool SendAppointmentCancelationsForSurgeries { get; set; }

        public int CloudActivationStatusId { get; set; }
        /// <summary>
        /// GetAccountHL7DetailsFromContainer copies the tokens, client id and cloud credentials
        /// into the object as plain strings. The lists cached by RetrieveAll and RetrieveByEMR
        /// therefore hold them as well.
        /// </summary>
        public string AuthToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime AuthTokenExpiration { get; set; }
        public int HL7StatusId { get; set; }
        /// <summary>
        /// Remote ClientId used in Cloud API authentication
        /// </summary>
        public string RemoteClientId { get; set; }
        public string CloudUserName { get; set; }
        public string CloudPassword { get; set; }
        public bool AbleToSendConfirmationToEMR { get; set; }

        #endregion

        #region Constructors

        public AccountHL7Details() { }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Reads from the provider on every call with no cache lookup. A null container maps to
        /// null, so callers must check the result.
        /// </summary>
        public static AccountHL7Details RetrieveByAccountId(int accountId)
        {
            AccountHL7DetailsContainer acc = SiteProvider.AccountHL7Details.RetrieveByAccountId(accountId);
            return GetAccountHL7DetailsFromContainer(acc);
        }

        /// <summary>
        /// The key is "AccountHL7Detailss_True" or "AccountHL7Detailss_False", depending on
        /// onlyActive. A cached hit returns the same list object other callers receive, so changing
        /// its items changes what later calls see.
        /// </summary>
        public static List<AccountHL7Details> RetrieveAll(bool onlyActive)
        {
            string key = String.Format("AccountHL7Detailss_{0}", onlyActive);
            List<AccountHL7Details> list;
            // Both conditions must hold. With caching disabled, any entry still in the cache is
            // ignored and the provider is queried.
            if (ConfigManager.Settings.AccountHL7Details.EnableCaching && Cache[key] != null)
            {
                list = (List<AccountHL7Details>)Cache[key];
            }
            else
            {
                list = GetAccountHL7DetailsCollectionFromContainerCollection(SiteProvider.AccountHL7Details.RetrieveAll(onlyActive));
                // An empty result is not cached, so a query that finds no accounts goes to the
                // provider every time. CacheData checks EnableCaching again before storing.
                if (list.Count > 0)
                {
                    CacheData(key, list);
                }
            }
            return list;
        }

        /// <summary>
        /// Works like RetrieveAll with keys such as "accthl7_byemr_2_True" for active NexTech
        /// accounts. Each emrTypeId and onlyActive pair is cached separately.
        /// </summary>
        public static List<AccountHL7Details> RetrieveByEMR(int emrTypeId, bool onlyActive)
        {
            string key = string.Format("accthl7_byemr_{0}_{1}", emrTypeId, onlyActive);
            List<AccountHL7Details> list;
            if (ConfigManager.Settings.AccountHL7Details.EnableCaching && Cache[key] != null)
            {
                list = (List<AccountHL7Details>)Cache[key];
            }
            else
            {
                list = GetAccountHL7DetailsCollectionFromContainerCollection(SiteProvider.AccountHL7Details.RetrieveByEMR(emrTypeId, onlyActive));
                if (list.Count > 0)
                {
                    CacheData(key, list);
                }
            }
            return list;
        }

        /// <summary>
        /// This and the following update methods write through the provider and purge no cache.
        /// Lists already cached by RetrieveAll or RetrieveByEMR keep their old values until they
        /// expire.
        /// </summary>
        public static void UpdateRevenuePullStatus(int accountId, bool onOff)
        {
            SiteProvider.AccountHL7Details.UpdateRevenuePullStatus(accountId, onOff);
        }

        public static void UpdateRevenuePullTimeStamp(int accountId, DateTime timeStamp)
        {
            SiteProvider.AccountHL7Details.UpdateRevenuePullTimeStamp(accountId, timeStamp);
        }

        public static void UpdateIsMi7(int accountId, bool onOff)
        {
            SiteProvider.AccountHL7Details.UpdateIsMi7(accountId, onOff);
        }

        public static void UpdateEMRIntegrationDetails(int accountId, int emrTypeId, string emrVersion)
        {
            SiteProvider.AccountHL7Details.UpdateEMRIntegrationDetails(accountId, emrTypeId, emrVersion);
        }

        public static void ResetHL7IdsByAccountId(int accountId)
        {
            SiteProvider.AccountHL7Details.ResetHL7IdsByAccountId(accountId);
        }

        public static void OnlineSchedulingStatusUpdate(int accountId, int userId, int newStatus)
        {
            SiteProvider.AccountHL7Details.OnlineSchedulingStatusUpdate(accountId, userId, newStatus);
        }

        /// <summary>
        /// Returns whatever string the provider gives for the query type, EMR type and version.
        /// Nothing here runs or checks it.
        /// </summary>
        public static string RetrieveSQLQueryForHL7(int queryTypeId, int emrTypeId, string emrVersion)
        {
            return SiteProvider.AccountHL7Details.RetrieveSqlForHl7(queryTypeId, emrTypeId, emrVersion);
        }

        /// <summary>
        /// Returns the ids of accounts the provider associates with the given message type.
        /// </summary>
        public static List<int> RetrieveAccountsByPreference(int messageTypeId)
        {
            return SiteProvider.AccountHL7Details.RetrieveAccountsByPreference(messageTypeId);
        }

        /// <summary>
        /// Passes DateTime.MinValue as the timestamp, while the overload below passes the caller's
        /// value.
        /// </summary>
        public static void UpdateLastAppointmentPoll(int accountId)
        {
            SiteProvider.AccountHL7Details.UpdateLastAppointmentPoll(accountId, DateTime.MinValue);
        }
        public static void UpdateLastAppointmentPoll(int accountId, DateTime timestamp)
        {
            SiteProvider.AccountHL7Details.UpdateLastAppointmentPoll(accountId, timestamp);
        }

        /// <summary>
        /// Status and type mappings each have add, remove, list by account and a bool check per
        /// account. Profile mappings have no check but add a remove-all by account id.
        /// </summary>
        public static void AppointmentStatusMappingsAdd(AppointmentStatusMappingContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentStatusMappingsAdd(mapping);
        }

        public static void AppointmentStatusMappingsRemove(AppointmentStatusMappingContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentStatusMappingsRemove(mapping);
        }

        public static List<AppointmentStatusMappingContainer> AppointmentStatusMappingsByAccountId(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentStatusMappingsByAccountId(accountId);
        }

        public static bool AppointmentStatusMappingsCheckAccount(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentStatusMappingsCheckAccount(accountId);
        }

        public static void AppointmentProfileMappingsAdd(AppointmentProfileMappingContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentProfileMappingsAdd(mapping);
        }

        public static void AppointmentProfileMappingsRemove(AppointmentProfileMappingContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentProfileMappingsRemove(mapping);
        }

        public static void AppointmentProfileMappingsRemoveByAccountId(int accountId)
        {
            SiteProvider.AccountHL7Details.AppointmentProfileMappingsRemoveByAccountId(accountId);
        }

        public static List<AppointmentProfileMappingContainer> AppointmentProfileMappingsByAccountId(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentProfileMappingsByAccountId(accountId);
        }

        public static void AppointmentTypeMappingsAdd(AppointmentTypeMappingContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentTypeMappingsAdd(mapping);
        }

        public static void AppointmentTypeMappingsRemove(AppointmentTypeMappingContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentTypeMappingsRemove(mapping);
        }

        public static List<AppointmentTypeMappingContainer> AppointmentTypeMappingsByAccountId(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentTypeMappingsByAccountId(accountId);
        }

        /// <summary>
        /// Two outbound families exist with different container types. The
        /// AppointmentTypeMappingsOutbound methods take AppointmentTypeMappingOutboundContainer,
        /// while the AppointmentTypeOutboundMappings methods further down take
        /// AppointmentTypeMappingContainer. They call different provider methods, so results from
        /// one family do not appear in the other.
        /// </summary>
        public static void AppointmentTypeMappingsOutboundAdd(AppointmentTypeMappingOutboundContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentTypeMappingsOutboundAdd(mapping);
        }

        public static void AppointmentTypeMappingsOutboundRemove(AppointmentTypeMappingOutboundContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentTypeMappingsOutboundRemove(mapping);
        }

        public static List<AppointmentTypeMappingOutboundContainer> AppointmentTypeMappingsOutboundByAccountId(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentTypeMappingsOutboundByAccountId(accountId);
        }

        public static bool AppointmentTypeMappingsCheckAccount(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentTypeMappingsCheckAccount(accountId);
        }

        public static void AppointmentTypeOutboundMappingsAdd(AppointmentTypeMappingContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentTypeOutboundMappingsAdd(mapping);
        }

        public static void AppointmentTypeOutboundMappingsRemove(AppointmentTypeMappingContainer mapping)
        {
            SiteProvider.AccountHL7Details.AppointmentTypeOutboundMappingsRemove(mapping);
        }

        public static List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByAccountId(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentTypeOutboundMappingsByAccountId(accountId);
        }

        public static bool AppointmentTypeOutboundMappingsCheckAccount(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentTypeOutboundMappingsCheckAccount(accountId);
        }
        
        /// <summary>
        /// Narrows the outbound mappings to one type id within the account.
        /// </summary>
        public static List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByTypeId(int accountId, int typeId)
        {
            return SiteProvider.AccountHL7Details.AppointmentTypeOutboundMappingsByTypeId(accountId, typeId);
        }

        /// <summary>
        /// After the write, purges only the "AccountHL7DetailsById_{accountId}" key. RetrieveAll
        /// and RetrieveByEMR use other keys, so their cached lists keep the old RemoteClientId
        /// until they expire.
        /// </summary>
        public static void UpdateRemoteClientId(int accountId, string clientId)
        {
            SiteProvider.AccountHL7Details.UpdateRemoteClientId(accountId, clientId);
            PurgeCacheItems(String.Format("AccountHL7DetailsById_{0}", accountId));
        }

        /// <summary>
        /// Unlike UpdateRemoteClientId, this purges no cache entry after the write.
        /// </summary>
        public static void UpdateRemoteCredentials(int accountId, string username, string password)
        {
            SiteProvider.AccountHL7Details.UpdateRemoteCredentials(accountId, username, password);
        }

        /// <summary>
        /// Each cloud update returns the provider's bool result unchanged, so callers decide what a
        /// false result means.
        /// </summary>
        public static bool UpdateCloudEMRData(CloudEMRDataContainer container)
        {
            return SiteProvider.AccountHL7Details.UpdateCloudEMRData(container);
        }

        public static bool UpdateCloudEMRAuthenticationData(CloudEMRDataContainer container)
        {
            return SiteProvider.AccountHL7Details.UpdateCloudEMRAuthenticationData(container);
        }

        public static bool UpdateCloudIntegrationInterval(int accountId, int interval)
        {
            return SiteProvider.AccountHL7Details.UpdateCloudIntegrationInterval(accountId, interval);
        }

        public static bool UpdateCloudIntegrationStatus(int accountId, int statusId)
        {
            return SiteProvider.AccountHL7Details.UpdateCloudIntegrationStatus(accountId, statusId);
        }

        public static bool UpdateCloudFTPData(CloudEMRFTPDataContainer container)
        {
            return SiteProvider.AccountHL7Details.UpdateCloudFTPData(container);
        }

        public static CloudEMRFTPDataContainer RetrieveCloudFTPData(int accountId)
        {
            return SiteProvider.AccountHL7Details.RetrieveCloudFTPData(accountId);
        }

        /// <summary>
        /// Import requests are marked working or completed by account id alone. Confirmation push
        /// requests below are marked completed by account id plus a long appointment id.
        /// </summary>
        public static List<CloudEMRImportAppointmentRequest> RetrieveAppointmentImportRequests()
        {
            return SiteProvider.AccountHL7Details.RetrieveAppointmentImportRequests();
        }
        public static bool AppointmentImportRequest_Insert(CloudEMRImportAppointmentRequest container)
        {
            return SiteProvider.AccountHL7Details.AppointmentImportRequest_Insert(container);
        }
        public static bool AppointmentImportRequest_MarkWorking(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentImportRequest_MarkWorking(accountId);
        }
        public static bool AppointmentImportRequest_MarkCompleted(int accountId)
        {
            return SiteProvider.AccountHL7Details.AppointmentImportRequest_MarkCompleted(accountId);
        }
        public static List<CloudEMRConfirmAppointmentPushRequest> RetrieveAppointmentConfirmationPushRequests()
        {
            return SiteProvider.AccountHL7Details.RetrieveAppointmentConfirmationPushRequests();
        }
        public static bool AppointmentConfirmationPushRequest_Insert(CloudEMRConfirmAppointmentPushRequest container)
        {
            return SiteProvider.AccountHL7Details.AppointmentConfirmationPushRequest_Insert(container);
        }
        public static bool AppointmentConfirmationPushRequest_MarkCompleted(int accountId, long appointmentId)
        {
            return SiteProvider.AccountHL7Details.AppointmentConfirmationPushRequest_MarkCompleted(accountId, appointmentId);
        }

        public static void UpdateAppointmentStatusDefault(int accountId, string status)
        {
            SiteProvider.AccountHL7Details.UpdateAppointmentStatusDefault(accountId, status);
        }

        public static string RetrieveAppointmentStatusDefault(int accountId)
        {
            return SiteProvider.AccountHL7Details.RetrieveAppointmentStatusDefault(accountId);
        }

        /// <summary>
        /// AddUpdate and UpdateStatus return the provider's integer result unchanged.
        /// </summary>
        public static int OnlineSchedulingAppointmentTypesAddUpdate(OnlineSchedulingAppointmentTypesContainer types)
        {
            return SiteProvider.AccountHL7Details.OnlineSchedulingAppointmentTypesAddUpdate(types);
        }

        public static int OnlineSchedulingAppointmentTypesUpdateStatus(OnlineSchedulingAppointmentTypesContainer types)
        {
            return SiteProvider.AccountHL7Details.OnlineSchedulingAppointmentTypesUpdateStatus(types);
        }

        public static void OnlineSchedulingAppointmentTypesRemove(OnlineSchedulingAppointmentTypesContainer types)
        {
            SiteProvider.AccountHL7Details.OnlineSchedulingAppointmentTypesRemove(types);
        }

        public static OnlineSchedulingAppointmentTypesContainer OnlineSchedulingAppointmentTypesRetrieveById(int accountId, int apptTypeId)
        {
            return SiteProvider.AccountHL7Details.OnlineSchedulingAppointmentTypesRetrieveById(accountId, apptTypeId);
        }

        public static List<OnlineSchedulingAppointmentTypesContainer> OnlineSchedulingAppointmentTypesRetrieveByAccountId(int accountId)
        {
            return SiteProvider.AccountHL7Details.OnlineSchedulingAppointmentTypesRetrieveByAccountId(accountId);
        }

        public static bool OnlineSchedulingAppointmentTypesRetrieveCheckAccount(int accountId)
        {
            return SiteProvider.AccountHL7Details.OnlineSchedulingAppointmentTypesRetrieveCheckAccount(accountId);
        }

        /// <summary>
        /// The default calendar type is passed and returned as a plain string without checks.
        /// </summary>
        public static void OnlineSchedulingUpdateDefaultCalendarType(int accountId, string apptCal)
        {
            SiteProvider.AccountHL7Details.OnlineSchedulingUpdateDefaultCalendarType(accountId, apptCal);
        }

        public static string OnlineSchedulingRetrieveDefaultCalendarType(int accountId)
        {
            return SiteProvider.AccountHL7Details.OnlineSchedulingRetrieveDefaultCalendarType(accountId);
        }

        /// <summary>
        /// The default doctor and location ids are written with no cache purge, so cached lists
        /// keep the previous OnlineScheduling ids until they expire.
        /// </summary>
        public static void OnlineSchedulingUpdateDefaultDoctorId(int accountId, int doctorId)
        {
            SiteProvider.AccountHL7Details.OnlineSchedulingUpdateDefaultDoctorId(accountId, doctorId);
        }

        public static void OnlineSchedulingUpdateDefaultLocationId(int accountId, int locationId)
        {
            SiteProvider.AccountHL7Details.OnlineSchedulingUpdateDefaultLocationId(accountId, locationId);
        }

        #endregion

        #region Overload and Helper Functions

        /// <summary>
        /// Maps containers in order. A null recordSet makes the foreach throw
        /// NullReferenceException, and a null container adds a null entry.
        /// </summary>
        public static List<AccountHL7Details> GetAccountHL7DetailsCollectionFromContainerCollection(List<AccountHL7DetailsContainer> recordSet)
        {
            List<AccountHL7Details> accounts = new List<AccountHL7Details>();
            foreach (AccountHL7DetailsContainer container in recordSet)
            {
                accounts.Add(GetAccountHL7DetailsFromContainer(container));
            }
            return accounts;
        }

        /// <summary>
        /// Copies fields one at a time, so a property added to both types must also be added here.
        /// Revenue_ProcessFutureAppointments, Revenue_DoNotMarkApptCompleted and
        /// AbleToSendConfirmationToEMR are not copied and stay false.
        /// </summary>
        public static AccountHL7Details GetAccountHL7DetailsFromContainer(AccountHL7DetailsContainer cc)
        {
            if (cc == null) return null;

            AccountHL7Details v = new AccountHL7Details();
            v.AccountId = cc.AccountId;
            v.ActivationCode = cc.ActivationCode;
            v.Name = cc.Name;
            v.EMRTypeId = cc.EMRTypeId;
            v.EMRVersion = cc.EMRVersion;
            v.HL7StatusId = cc.HL7StatusId;
            v.IsHL7Integrated = cc.IsHL7Integrated;
            v.LastPulledLeadSourceId = cc.LastPulledLeadSourceId;
            v.LastPulledLeadSourceTimeStamp = cc.LastPulledLeadSourceTimeStamp;
            v.LastPulledLocationId = cc.LastPulledLocationId;
            v.LastPulledLocationTimeStamp = cc.LastPulledLocationTimeStamp;
            v.LastPulledProcedureId = cc.LastPulledProcedureId;
            v.LastPulledProcedureTimeStamp = cc.LastPulledProcedureTimeStamp;
            v.LastPulledRevenueTimeStamp = cc.LastPulledRevenueTimeStamp;
            v.LastPulledUserId = cc.LastPulledUserId;
            v.LastPulledUserTimeStamp = cc.LastPulledUserTimeStamp;
            v.PullLeadSources = cc.PullLeadSources;
            v.PullRevenue = cc.PullRevenue;
            v.PullLocations = cc.PullLocations;
            v.PullUsers = cc.PullUsers;
            v.PullProcedures = cc.PullProcedures;
            v.PullLeadPreferences = cc.PullLeadPreferences;

            v.Revenue_CreateNewLeads = cc.Revenue_CreateNewLeads;
            v.Revenue_NumberOfDaysToPull = cc.Revenue_NumberOfDaysToPull;
            v.Revenue_ProcessRefunds = cc.Revenue_ProcessRefunds;

            v.LeadSource_CreateNewSources = cc.LeadSource_CreateNewSources;
            v.LeadSource_UpdateLeads = cc.LeadSource_UpdateLeads;

            v.StatusId = cc.StatusId;
            v.IsMi7Integrated = cc.IsMi7Integrated;

            v.OnlineSchedulingStatusId = cc.OnlineSchedulingStatusId;
            v.OnlineSchedulingDefaultDoctorId = cc.OnlineSchedulingDefaultDoctorId;
            v.OnlineSchedulingDefaultLocationId = cc.OnlineSchedulingDefaultLocationId;

            v.Interval_PullAppointments = cc.Interval_PullAppointments;
            v.Internal_PullPatients = cc.Internal_PullPatients;
            v.SendAppointmentCancelationsForSurgeries = cc.SendAppointmentCancelationsForSurgeries;
            v.SendAppointmentNotificationForSurgeries = cc.SendAppointmentNotificationForSurgeries;
            v.SendAppointmentReschedulesForSurgeries = cc.SendAppointmentReschedulesForSurgeries;

            v.CloudActivationStatusId = cc.CloudActivationStatusId;
            v.AuthToken = cc.AuthToken;
            v.RefreshToken = cc.RefreshToken;
            v.AuthTokenExpiration = cc.AuthTokenExpiration;
            v.RemoteClientId = cc.RemoteClientId;
            v.CloudUserName = cc.CloudUserName;
            v.CloudPassword = cc.CloudPassword;
            v.LastPulledAppointmentTimeStamp = cc.LastPulledAppointmentTimeStamp;

            return v;
        }

        #endregion
    }
}
