/*
 * Declares the data operations for cloud API integrations, their sync reports, HL7 templates,
 * blueprints, render settings, message queues and resource pull jobs, and maps IDataReader rows
 * into the matching containers. A concrete subclass, named by a type string in configuration, is
 * created on first use of Instance and kept in a static field. Single-row mappers read the current
 * row without moving the reader, and each collection mapper calls Read in a loop and passes every
 * row to its single-row mapper. Some HL7 mappers also step across result sets with NextResult, so
 * the order of sets returned by storage must match their read order.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Represents a data source for performing operations on cloud API data.
    /// </summary>
    public abstract class CloudApiDataProvider : DataAdapter
    {
        /// <summary>
        /// Filled lazily by Instance and then shared by every caller. It is only assigned there, so
        /// once set, a later change to the configured provider type has no effect on it.
        /// </summary>
        private static CloudApiDataProvider instance;

        #region Forward Declarations

        /// <summary>
        /// CloudApiSetupContainer, which these take and return, is the type filled column by column
        /// by GetCloudApiSetupContainerFromDataReader below.
        /// </summary>
        public abstract int CloudApiCreateOrUpdate(CloudApiSetupContainer container);
        public abstract int CloudApiUpdateLastMessageAndDate(CloudApiSetupContainer container);

        public abstract int CloudApiGetAccountIdByRemoteClientId(string clientId, int emrTypeId);
        public abstract CloudApiSetupContainer CloudApiRetrieveByEMR(int emrTypeId, string version);
        public abstract CloudApiSetupContainer CloudApiRetrieveById(int id);
        public abstract CloudApiSetupContainer CloudApiRetrieveByName(string name);
        /// <summary>
        /// Returns CloudIntegrationModelContainer items, the type
        /// GetCloudIntegrationModelContainerFromDataReader builds, where several per-EMR-type
        /// settings are derived rather than read from columns.
        /// </summary>
        public abstract List<CloudIntegrationModelContainer> CloudApiRetrieveActiveIntegrations();

        public abstract bool CloudApiUpdateAuthentication(CloudApiSetupContainer container);

        #region CloudApiSyncReport

        /// <summary>
        /// A sync report has a header container and separate line items. Retrieval of either takes
        /// both the account id and the report id.
        /// </summary>
        public abstract int CloudApiSyncReportInsert(CloudApiSyncReportContainer container);
        public abstract bool CloudApiSyncReportInsertLineItem(CloudApiSyncReportLineItemContainer container);
        public abstract CloudApiSyncReportContainer CloudApiSyncReportRetrieve(int accountId, int reportId);
        public abstract List<CloudApiSyncReportLineItemContainer> CloudApiSyncReportRetrieveLineItems(int accountId, int reportId);

        #endregion

        #region HL7Template

        /// <summary>
        /// Single and list retrieval share the HL7TemplateRequest filter type. The template mapper
        /// below reads a single template with its brief blueprints, or a list of templates without
        /// them.
        /// </summary>
        public abstract int HL7TemplateUpsert(HL7TemplateContainer template);
        public abstract bool HL7TemplateUpdateStatus(int id, bool isActive);
        public abstract HL7TemplateContainer HL7TemplateRetrieve(HL7TemplateRequest request);
        public abstract List<HL7TemplateContainer> HL7TemplateRetrieveAll(HL7TemplateRequest request);

        #endregion

        #region HL7Blueprint

        /// <summary>
        /// Blueprint operations work either on whole containers or, by blueprint id, on their
        /// message type identifiers, mappings and render template string.
        /// </summary>
        public abstract int HL7BluePrintUpsert(HL7MessageBluePrintContainer blueprint);
        public abstract HL7MessageBluePrintContainer HL7BluePrintRetrieve(HL7TemplateRequest request);
        public abstract HL7MessageBluePrintContainer HL7BluePrintDetect(HL7TemplateRequest request, string hl7MessageTypeId);
        public abstract List<HL7MessageBluePrintContainer> HL7BluePrintRetrieveAll(HL7TemplateRequest request);
        public abstract bool HL7BluePrintUpdateStatus(int id, bool isActive);
        public abstract bool HL7BluePrintMessageTypeIdenfierUpsert(int bluePrintId, string identifier);
        public abstract bool HL7BluePrintMessageTypeIdenfierDelete(int bluePrintId, string identifier);
        public abstract string HL7BluePrintRetrieveTemplate(HL7TemplateRequest request);
        public abstract bool HL7BluePrintUpdateRenderTemplate(int id, string template);
        public abstract bool HL7BluePrintMappingUpsert(int bluePrintId, string mapping);
        public abstract bool HL7BluePrintMappingDelete(int bluePrintId, string mapping);
        public abstract List<HL7BluePrintMappingContainer> HL7BluePrintMappingRetrieve(int bluePrintId);

        /// <summary>
        /// Segment, composite and message property upserts return int, while their deletes return
        /// bool and take the whole container rather than an id.
        /// </summary>
        public abstract int HL7BluePrintSegmentExampleUpsert(HL7SegmentExampleContainer example);
        public abstract string HL7BluePrintSegmentExampleRetrieve(int segmentId);
        public abstract int HL7BluePrintSegmentUpsert(HL7SegmentDetailContainer segment);
        public abstract bool HL7BluePrintSegmentDelete(HL7SegmentDetailContainer segment);

        public abstract int HL7BluePrintCompositeUpsert(HL7CompositeDetailContainer composite);
        public abstract bool HL7BluePrintCompositeDelete(HL7CompositeDetailContainer composite);

        public abstract int HL7BluePrintMessagePropertyUpsert(HL7MessagePropertyContainer hl7Property);
        public abstract bool HL7BluePrintMessagePropertyDelete(HL7MessagePropertyContainer composite);
        public abstract List<HL7MessagePropertyContainer> HL7BluePrintMessagePropertyRetrieveAll(HL7TemplateRequest request);

        #endregion

        #region HL7 Render

        //Render Properties
        public abstract List<HL7MessageRenderPropertyContainer> HL7MessageRenderPropertiesRetrieveByTemplateId(int templateId);
        public abstract int HL7MessageRenderPropertyUpsert(HL7MessageRenderPropertyContainer container);

        //Render Templates
        public abstract int HL7MessageRenderTemplateUpsert(HL7MessageRenderTemplateContainer container);
        /// <summary>
        /// Render templates are keyed by template id. The mapper below fills only TemplateId and
        /// the two template strings.
        /// </summary>
        public abstract HL7MessageRenderTemplateContainer HL7MessageRenderTemplateRetrieveByTemplateId(int templateId);

        #endregion

        #region HL7 Message Queue

        /// <summary>
        /// Queue inserts and status updates return long, matching the Id that both queue mappers
        /// read with GetLong.
        /// </summary>
        public abstract long HL7MessageQueueInsert(HL7MessageQueueContainer container);
        public abstract long HL7MessageQueueUpdateStatus(HL7MessageQueueContainer container);
        public abstract List<HL7MessageQueueContainer> HL7MessageQueueRetrievePending();
        public abstract List<HL7MessageQueueContainer> HL7MessageQueueRetrieveRecent(int accountId, int last);

        /// <summary>
        /// Sent messages are acknowledged by a string message id. The sent-queue mapper reads that
        /// value from the MessageId column into MessageName.
        /// </summary>
        public abstract long HL7MessageSentQueueInsert(HL7MessageSentQueueContainer message);
        public abstract bool HL7MessageSentQueueUpdateAcknowledged(string messageId);
        public abstract List<HL7MessageSentQueueContainer> HL7MessageSentQueueRetreive(int accountId);

        /// <summary>
        /// Returns one container shaped as GetHL7CommunicationMetricContainerFromDataReader fills
        /// it: account, EMR type, counts and an active flag.
        /// </summary>
        public abstract HL7CommunicationMetricContainer HL7CommunicationMetrics(int accountId, bool inbound);

        /// <summary>
        /// Pull resource jobs are addressed here by account id and type id.
        /// RetrievePendingPullResourceJobs returns containers that also carry the job's own Id as
        /// JobId.
        /// </summary>
        public abstract void JobPullResource_Create(int accountId, int typeId);
        public abstract void JobPullResource_MarkCompleted(int accountId, int typeId);

        public abstract List<CloudApiPullResourceJobContainer> RetrievePendingPullResourceJobs();

        #endregion


        #endregion

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static CloudApiDataProvider Instance
        {
            get
            {
                // Creates the provider on first access from
                // ConfigManager.Settings.CloudApiData.ProviderType. Later calls return the cached
                // object.
                if (null == instance)
                {
                    // Type.GetType returns null for a name it cannot resolve, and
                    // Activator.CreateInstance then throws ArgumentNullException. A resolved type
                    // that is not a CloudApiDataProvider fails the cast with InvalidCastException.
                    // In either case the field stays null, so the next access tries again. A name
                    // without an assembly qualifier is looked up only in the calling assembly and
                    // the core library. The type needs a public parameterless constructor.
                    instance = (CloudApiDataProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.CloudApiData.ProviderType));

                    return instance;
                }
                else
                {
                    return instance;
                }
            }
        }

        /// <summary>
        /// Runs for every subclass instance created through Instance. It copies the connection
        /// string and the caching settings into inherited members, taking them from the Account
        /// section of configuration rather than the CloudApiData section that names the provider
        /// type.
        /// </summary>
        public CloudApiDataProvider()
        {
            ConnectionString = ConfigManager.Settings.Account.ConnectionString;
            EnableCaching = ConfigManager.Settings.Account.EnableCaching;
            CacheDuration = ConfigManager.Settings.Account.CacheDuration;
        }

        /// <summary>
        /// Of the two EMR types tested, only the one checked second yields true. The first is set
        /// to false explicitly, and every other id keeps the false default. For example, an
        /// unlisted id such as 0 returns false.
        /// </summary>
        private bool GetIndividualAccounts_AuthenticatebyAccountId(int emrTypeId)
        {
            bool returnValue = false;

            if (emrTypeId == (int)EMRTypes.Types.athenahealth)
            {
                returnValue = false;
            }
            else if (emrTypeId == (int)EMRTypes.Types.NextGen)
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// The EMR type tested here gets the authorization code grant. Every other id, including
        /// unknown ones, keeps the password grant.
        /// </summary>
        private int GetAuthenticationType(int emrTypeId)
        {
            int returnValue = (int)TokenWrapper.TokenWrapper.types.password_grant;

            if (emrTypeId == (int)EMRTypes.Types.athenahealth)
            {
                returnValue = (int)TokenWrapper.TokenWrapper.types.authorization_code;
            }

            return returnValue;
        }

        /// <summary>
        /// Both tested EMR types poll changed appointments. All other ids fall back to polling all
        /// appointments.
        /// </summary>
        private int GetPollAppointmentType(int emrTypeId)
        {
            int returnValue = (int)PollAppointmentTypes.Types.GetAllAppointments;

            //athenahealth
            if (emrTypeId == (int)EMRTypes.Types.athenahealth)
            {
                returnValue = (int)PollAppointmentTypes.Types.GetChangedAppointments;
            }
            else if (emrTypeId == (int)EMRTypes.Types.NextGen)
            {
                returnValue = (int)PollAppointmentTypes.Types.GetChangedAppointments;
            }

            return returnValue;
        }

        /// <summary>
        /// Only the second tested EMR type pushes leads asynchronously. The first is set to Sync
        /// explicitly, which equals the default, so every other id is Sync too.
        /// </summary>
        private int GetPushLeadType(int emrTypeId)
        {
            int returnValue = (int)PushTypes.Types.Sync;

            //athenahealth
            if (emrTypeId == (int)EMRTypes.Types.athenahealth)
            {
                returnValue = (int)PushTypes.Types.Sync;
            }
            else if (emrTypeId == (int)EMRTypes.Types.NextGen)
            {
                returnValue = (int)PushTypes.Types.Async;
            }

            return returnValue;
        }

        /// <summary>
        /// Maps one metrics row, taking the account name from the strNameOfPractice column. The
        /// counts are read as stored, with no check that they add up to TotalCount.
        /// </summary>
        protected virtual HL7CommunicationMetricContainer GetHL7CommunicationMetricContainerFromDataReader(IDataReader reader)
        {
            return new HL7CommunicationMetricContainer()
            {
                AccountId = GetInteger(reader, "AccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                EMRTypeId = GetInteger(reader, "EMRTypeId"),
                EMRName = GetString(reader, "EMRName"),
                TotalCount = GetInteger(reader, "TotalCount"),
                SuccessCount = GetInteger(reader, "SuccessCount"),
                PendingCount = GetInteger(reader, "PendingCount"),
                HeldCount = GetInteger(reader, "HeldCount"),
                IsActive = GetBoolean(reader, "IsActive")
        };
        }

        /// <summary>
        /// Several column names differ from the property they fill. This mapping and the stored
        /// column names must change together, since each value is looked up by name.
        /// </summary>
        protected virtual CloudApiSetupContainer GetCloudApiSetupContainerFromDataReader(IDataReader reader)
        {
            CloudApiSetupContainer returnValue = new CloudApiSetupContainer();

            returnValue.Id = GetInteger(reader, "Id");
            returnValue.Name = GetString(reader, "Name");
            returnValue.ClientId = GetString(reader, "ClientId");
            returnValue.ClientSecret = GetString(reader, "ClientSecret");
            returnValue.EMRTypeId = GetInteger(reader, "EMRTypeId");
            returnValue.StatusId = GetInteger(reader, "StatusId");
            returnValue.TimeZoneTypeId = GetInteger(reader, "TimeZoneTypeId");
            returnValue.AuthenticationRedirectUrl = GetString(reader, "AuthenticationRedirectUrl");
            returnValue.AuthenticationResetRedirectUrl = GetString(reader, "AuthenticationResetRedirectUrl");
            returnValue.MaxRecordsPerRequest = GetInteger(reader, "MaxRecordsPerRequest");
            // LastMessageId is read as long and LastMessageTimeStamp as a date. These are the two
            // values whose names CloudApiUpdateLastMessageAndDate refers to.
            returnValue.LastMessageId = GetLong(reader, "LastMessageId");
            returnValue.LastMessageTimeStamp = GetDateTime(reader, "LastMessageTimeStamp");

            returnValue.URLAuthorize = GetString(reader, "URL_Authorize");
            returnValue.URLToken = GetString(reader, "URL_Token");
            // The URL_ResetToken column fills URLTokenReset.
            returnValue.URLTokenReset = GetString(reader, "URL_ResetToken");

            returnValue.URLPullStaffMembers = GetString(reader, "URL_StaffMembers");
            returnValue.URLPullLocations = GetString(reader, "URL_Locations");
            returnValue.URLPullProcedures = GetString(reader, "URL_Procedures");
            returnValue.URLPullAppointmentTypes = GetString(reader, "URL_AppointmentTypes");
            returnValue.URLPullAppointmentStatus = GetString(reader, "URL_AppointmentStatuses");
            returnValue.URLPullRevenue = GetString(reader, "URL_Revenue");

            returnValue.URLPollPatients = GetString(reader, "URL_PollPatients");
            returnValue.URLPollAppointments = GetString(reader, "URL_PollAppointments");
            returnValue.URLPushPatients = GetString(reader, "URL_PushPatients");

            // The AuthToken column lands in AuthCode, not in a property named after the column.
            returnValue.AuthCode = GetString(reader, "AuthToken");
            returnValue.RefreshToken = GetString(reader, "RefreshToken");

            returnValue.AuthTokenExpiration = GetDateTime(reader, "AuthTokenExpiration");
            returnValue.URLImportAppointments = GetString(reader, "URL_ImportAppointments");
            returnValue.URLImportPatients = GetString(reader, "URL_ImportPatients");
            returnValue.URLPushAppointmentConfirmations = GetString(reader, "URL_PushAppointmentConfirmations");

            returnValue.URLLeadSources = GetString(reader, "URL_LeadSources");

            return returnValue;
        }

        /// <summary>
        /// Reads until Read returns false. An empty result set gives an empty list, not null.
        /// </summary>
        protected virtual List<CloudIntegrationModelContainer> GetCloudIntegrationModelContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CloudIntegrationModelContainer> containers = new List<CloudIntegrationModelContainer>();

            while (reader.Read())
            {
                containers.Add(this.GetCloudIntegrationModelContainerFromDataReader(reader));
            }

            return containers;
        }

        /// <summary>
        /// Only Id, Name, EMRTypeId, StatusId, AccountCount and IntegrationTypeId come straight
        /// from columns. The rest of the model is derived.
        /// </summary>
        protected virtual CloudIntegrationModelContainer GetCloudIntegrationModelContainerFromDataReader(IDataReader reader)
        {
            CloudIntegrationModelContainer returnValue = new CloudIntegrationModelContainer();

            returnValue.Id = GetInteger(reader, "Id");
            returnValue.Name = GetString(reader, "Name");
            int emrTypeId = GetInteger(reader, "EMRTypeId");

            returnValue.EMRTypeId = emrTypeId;
            // The EMR type id, read once above, drives the four helper methods that set
            // authentication, polling and push behaviour.
            returnValue.AccountsHaveIndividualAuthentications = this.GetIndividualAccounts_AuthenticatebyAccountId(emrTypeId);
            returnValue.AuthenticationType = this.GetAuthenticationType(emrTypeId);
            returnValue.PollAppointmentTypeId = this.GetPollAppointmentType(emrTypeId);
            returnValue.PushLeadTypeId = this.GetPushLeadType(emrTypeId);
            returnValue.StatusId = GetInteger(reader, "StatusId");
            // IntegrationDate is the local time at which this row is mapped, not a stored value.
            // Two reads of the same row give different dates.
            returnValue.IntegrationDate = DateTime.Now;
            returnValue.AccountCount = GetInteger(reader, "AccountCount");

            // Each capability flag is true when its URL column holds a non-empty string. For
            // example, an empty or null URL_ImportPatients makes ImportPatients false. The URL
            // values themselves are not kept in this container.
            returnValue.ImportAppointments = !string.IsNullOrEmpty(GetString(reader, "URL_ImportAppointments"));
            returnValue.ImportPatients = !string.IsNullOrEmpty(GetString(reader, "URL_ImportPatients"));

            returnValue.PollAppointments = !string.IsNullOrEmpty(GetString(reader, "URL_PollAppointments"));
            returnValue.PollPatients = !string.IsNullOrEmpty(GetString(reader, "URL_PollPatients"));

            returnValue.PullAppointmentTypes = !string.IsNullOrEmpty(GetString(reader, "URL_AppointmentTypes"));
            returnValue.PullLocations = !string.IsNullOrEmpty(GetString(reader, "URL_Locations"));
            returnValue.PullProcedures = !string.IsNullOrEmpty(GetString(reader, "URL_Procedures"));
            returnValue.PullRevenue = !string.IsNullOrEmpty(GetString(reader, "URL_Revenue"));
            returnValue.PullStaffMembers = !string.IsNullOrEmpty(GetString(reader, "URL_StaffMembers"));

            returnValue.PushAppointmentConfirmations = !string.IsNullOrEmpty(GetString(reader, "URL_PushAppointmentConfirmations"));
            returnValue.PushPatients = !string.IsNullOrEmpty(GetString(reader, "URL_PushPatients"));
            // The IntegrationTypeId column fills EMRIntegrationTypeId.
            returnValue.EMRIntegrationTypeId = GetInteger(reader, "IntegrationTypeId");

            return returnValue;
        }

        protected virtual List<CloudApiSetupContainer> GetCloudApiSetupContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CloudApiSetupContainer> containers = new List<CloudApiSetupContainer>();

            while (reader.Read())
            {
                containers.Add(this.GetCloudApiSetupContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual CloudApiSyncReportContainer GetCloudApiSyncReportContainerFromDataReader(IDataReader reader)
        {
            CloudApiSyncReportContainer returnValue = new CloudApiSyncReportContainer();

            returnValue.Id = GetInteger(reader, "Id");
            returnValue.AccountId = GetInteger(reader, "AccountId");
            returnValue.CreateDate = GetDateTime(reader, "CreateDate");
            // The CompletedDate column fills SyncDate.
            returnValue.SyncDate = GetDateTime(reader, "CompletedDate");
            returnValue.StatusId = GetInteger(reader, "StatusId");

            return returnValue;
        }

        protected virtual List<CloudApiSyncReportContainer> GetCloudApiSyncReportContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CloudApiSyncReportContainer> containers = new List<CloudApiSyncReportContainer>();

            while (reader.Read())
            {
                containers.Add(this.GetCloudApiSyncReportContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual CloudApiSyncReportLineItemContainer GetCloudApiSyncReportLineItemContainerFromDataReader(IDataReader reader)
        {
            CloudApiSyncReportLineItemContainer returnValue = new CloudApiSyncReportLineItemContainer();

            returnValue.Id = GetInteger(reader, "Id");
            returnValue.ActionTakenId = GetInteger(reader, "ActionTakenId");
            returnValue.ReportId = GetInteger(reader, "ReportId");
            // OldEntityId and NewEntityId fill EntityId_Original and EntityId_New.
            returnValue.EntityId_Original = GetInteger(reader, "OldEntityId");
            returnValue.EntityId_New = GetInteger(reader, "NewEntityId");
            returnValue.MappingString = GetString(reader, "MappingString");

            return returnValue;
        }

        protected virtual List<CloudApiSyncReportLineItemContainer> GetCloudApiSyncReportLineItemContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CloudApiSyncReportLineItemContainer> containers = new List<CloudApiSyncReportLineItemContainer>();

            while (reader.Read())
            {
                containers.Add(this.GetCloudApiSyncReportLineItemContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual CloudApiPullResourceJobContainer GetCloudApiPullResourceJobContainerFromDataReader(IDataReader reader)
        {
            CloudApiPullResourceJobContainer returnValue = new CloudApiPullResourceJobContainer();

            returnValue.AccountId = GetInteger(reader, "AccountId");
            returnValue.TypeId	= GetInteger(reader, "TypeId");
            // JobId comes from the row's Id column and is read as long. AccountId and TypeId are
            // the keys that JobPullResource_Create and JobPullResource_MarkCompleted take.
            returnValue.JobId	= GetLong(reader, "Id");
            return returnValue;
        }

        protected virtual List<CloudApiPullResourceJobContainer> GetCloudApiPullResourceJobContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CloudApiPullResourceJobContainer> containers = new List<CloudApiPullResourceJobContainer>();
            while (reader.Read())
            {
                containers.Add(this.GetCloudApiPullResourceJobContainerFromDataReader(reader));
            }
            return containers;
        }

        protected virtual List<int> GetAccountIdsFromDataReader(IDataReader reader)
        {
            List<int> returnValue = new List<int>();

            while (reader.Read())
            {

                // Reads the intAccountId column of each row. Duplicates are kept, and the order
                // follows the result set.
                returnValue.Add(GetInteger(reader, "intAccountId"));
            }

            return returnValue;
        }

        /// <summary>
        /// Expects the template row to be followed by a result set of brief blueprints. The
        /// result-set order from storage must match this read order. A list of templates
        /// (withBluePrints false) has no such set: its rows are read in turn and BluePrints stays empty.
        /// </summary>
        protected virtual HL7TemplateContainer GetHL7TemplateContainerFromDataReader(IDataReader reader, bool withBluePrints = true)
        {
            HL7TemplateContainer container = new HL7TemplateContainer();

            container.Id = GetInteger(reader, "Id");
            container.Name = GetString(reader, "Name");
            container.EMRName = GetString(reader, "EMRName");
            container.EMRTypeId = GetInteger(reader, "EMRTypeId");
            // The message type and the account id are each located by a segment header with a
            // composite and sub-composite index, read from unprefixed and AccountId_-prefixed
            // columns respectively.
            container.HL7MessageType_CompositeIndex = GetInteger(reader, "CompositeIndex");
            container.HL7MessageType_SubCompositeIndex = GetInteger(reader, "SubCompositeIndex");
            container.HL7MessageType_SegmentHeader = GetString(reader, "SegmentHeader");
            container.HL7AccountId_CompositeIndex = GetInteger(reader, "AccountId_CompositeIndex");
            container.HL7AccountId_SubCompositeIndex = GetInteger(reader, "AccountId_SubCompositeIndex");
            container.HL7AccountId_SegmentHeader = GetString(reader, "AccountId_SegmentHeader");
            container.IsActive = GetBoolean(reader, "IsActive");

            //blue prints
            container.BluePrints = new List<HL7MessageBluePrintContainer>();
            if (withBluePrints)
            {
                // After NextResult, the reader sits before the blueprint set's first row. The
                // brief collection mapper then reads that set to its end, leaving the template set
                // behind, so only one template can be read this way per reader.
                reader.NextResult();
                container.BluePrints = this.GetHL7MessageBluePrintContainerBriefCollectionFromDataReader(reader);
            }

            return container;
        }

        protected virtual List<HL7TemplateContainer> GetHL7TemplateContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7TemplateContainer> containers = new List<HL7TemplateContainer>();
            while (reader.Read())
            {
                // Passes false so that no NextResult runs between rows. With true, the second
                // template's Read would run on the blueprint set instead.
                containers.Add(this.GetHL7TemplateContainerFromDataReader(reader, false));
            }

            return containers;
        }

        /// <summary>
        /// Brief form. It reads the blueprint's own columns plus IdentifierList and leaves
        /// MessageProperties empty. It never moves the reader, so it can be called once per row of
        /// a single set.
        /// </summary>
        protected virtual HL7MessageBluePrintContainer GetHL7MessageBluePrintContainerBriefFromDataReader(IDataReader reader)
        {
            HL7MessageBluePrintContainer container = new HL7MessageBluePrintContainer();

            container.Id = GetInteger(reader, "Id");
            container.Name = GetString(reader, "Name");
            container.EMRName = GetString(reader, "EMRName");
            container.EMRVersion = GetString(reader, "EMRVersion");
            container.EMRTypeId = GetInteger(reader, "EMRTypeId");
            container.AccountId = GetInteger(reader, "AccountId");
            container.HL7MessageTypeId = GetInteger(reader, "MessageTypeId");
            container.IsActive = GetBoolean(reader, "IsActive");
            container.TemplateId = GetInteger(reader, "TemplateId");

            container.MessageProperties = new List<HL7MessagePropertyContainer>();

            // IdentifierList arrives as one string in HL7MessageTypes. It is not split into
            // MessageTypeIdentifiers, which stays an empty list.
            container.HL7MessageTypes = GetString(reader, "IdentifierList");
            container.MessageTypeIdentifiers = new List<string>();

            return container;
        }

        protected virtual List<HL7MessageBluePrintContainer> GetHL7MessageBluePrintContainerBriefCollectionFromDataReader(IDataReader reader)
        {
            List<HL7MessageBluePrintContainer> containers = new List<HL7MessageBluePrintContainer>();
            while (reader.Read())
            {
                containers.Add(this.GetHL7MessageBluePrintContainerBriefFromDataReader(reader));
            }

            return containers;
        }

        /// <summary>
        /// Full form. After mapping the current blueprint row, it moves to the next set for message
        /// properties and then to the one after for type identifiers, reading each to its end. The
        /// order blueprint, properties, identifiers is required: swapping the last two sets would
        /// send identifier rows through the property mapper.
        /// </summary>
        protected virtual HL7MessageBluePrintContainer GetHL7MessageBluePrintContainerFromDataReader(IDataReader reader)
        {
            HL7MessageBluePrintContainer container = new HL7MessageBluePrintContainer();

            container.Id = GetInteger(reader, "Id");
            container.Name = GetString(reader, "Name");
            container.EMRName = GetString(reader, "EMRName");
            container.EMRVersion = GetString(reader, "EMRVersion");
            container.EMRTypeId = GetInteger(reader, "EMRTypeId");
            container.AccountId = GetInteger(reader, "AccountId");
            container.HL7MessageTypeId = GetInteger(reader, "MessageTypeId");
            container.IsActive = GetBoolean(reader, "IsActive");
            container.TemplateId = GetInteger(reader, "TemplateId");

            // The empty list is replaced by the read below, which itself gives an empty list when
            // the property set has no rows.
            container.MessageProperties = new List<HL7MessagePropertyContainer>();
            //message props
            reader.NextResult();
            container.MessageProperties = this.GetHL7MessagePropertyContainerCollectionFromDataReader(reader);

            container.MessageTypeIdentifiers = new List<string>();
            reader.NextResult();
            container.MessageTypeIdentifiers = this.GetHL7MessageTypeIdentifierCollectionFromDataReader(reader);

            return container;
        }

        protected virtual List<HL7MessageBluePrintContainer> GetHL7MessageBluePrintContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7MessageBluePrintContainer> containers = new List<HL7MessageBluePrintContainer>();
            // With two blueprints, the sets run B1, P1, I1, B2, P2, I2. Read takes B1's row, the
            // full mapper reads P1 and I1, and NextResult moves to B2. After B2's sets no set
            // remains and the loop ends. Each blueprint set contributes only its first row,
            // because any further rows are passed over by the move.
            while (reader.Read())
            {
                containers.Add(this.GetHL7MessageBluePrintContainerFromDataReader(reader));
                // The full form has read the blueprint's property and identifier sets; the next
                // blueprint is in the result set after them.
                reader.NextResult();
            }

            return containers;
        }

        protected virtual HL7SegmentDetailContainer GetHL7SegmentDetailContainerFromDataReader(IDataReader reader)
        {
            HL7SegmentDetailContainer container = new HL7SegmentDetailContainer();

            container.Id = GetInteger(reader, "Id");
            // The ParentId column fills BluePrintId.
            container.BluePrintId = GetInteger(reader, "ParentId");
            container.SegmentHeader = GetString(reader, "SegmentHeader");
            container.CompositeCount = GetInteger(reader, "CompositeCount");
            container.SegmentTypeId = GetInteger(reader, "SegmentTypeId");

            return container;
        }

        protected virtual List<string> GetHL7MessageTypeIdentifierCollectionFromDataReader(IDataReader reader)
        {
            List<string> returnValue = new List<string>();
            while (reader.Read())
            {
                returnValue.Add(this.GetHL7MessageTypeIdentifierFromDataReader(reader));
            }

            return returnValue;
        }

        /// <summary>
        /// Because it is virtual, a subclass can override how one identifier is read while the
        /// collection loop above stays the same.
        /// </summary>
        protected virtual string GetHL7MessageTypeIdentifierFromDataReader(IDataReader reader)
        {
            return GetString(reader, "Identifier");
        }

        protected virtual List<HL7SegmentDetailContainer> GetHL7SegmentDetailContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7SegmentDetailContainer> containers = new List<HL7SegmentDetailContainer>();
            while (reader.Read())
            {
                containers.Add(this.GetHL7SegmentDetailContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual HL7MessageQueueContainer GetHL7MessageQueueContainerFromDataReader(IDataReader reader)
        {
            HL7MessageQueueContainer container = new HL7MessageQueueContainer();

            container.Id = GetLong(reader, "Id");
            container.AccountId = GetInteger(reader, "AccountId");
            container.AccountName = GetString(reader, "strNameOfPractice");
            container.HL7 = GetString(reader, "HL7Message");
            // MessageTypeId is read as a string here, while the blueprint and message property
            // mappers read a MessageTypeId column as int.
            container.MessageTypeId = GetString(reader, "MessageTypeId");
            container.EMRTypeId = GetInteger(reader, "EMRTypeId");
            container.EMRName = GetString(reader, "EMRName");
            // IsProcessed is read from its own column, not derived from whether ProcessedTimeStamp
            // is set.
            container.IsProcessed = GetBoolean(reader, "IsProcessed");
            container.TimeStamp = GetDateTime(reader, "TimeStamp");
            container.ProcessedTimeStamp = GetDateTime(reader, "ProcessedTimeStamp");

            return container;
        }

        protected virtual List<HL7MessageQueueContainer> GetHL7MessageQueueContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7MessageQueueContainer> containers = new List<HL7MessageQueueContainer>();
            while (reader.Read())
            {
                containers.Add(this.GetHL7MessageQueueContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual HL7MessageSentQueueContainer GetHL7MessageSentQueueContainerFromDataReader(IDataReader reader)
        {
            HL7MessageSentQueueContainer container = new HL7MessageSentQueueContainer();

            container.Id = GetLong(reader, "Id");
            container.AccountId = GetInteger(reader, "AccountId");
            container.AccountName = GetString(reader, "strNameOfPractice");
            container.HL7 = GetString(reader, "HL7Message");
            container.EMRTypeId = GetInteger(reader, "EMRTypeId");
            container.EMRName = GetString(reader, "EMRName");
            container.AcknowledgementTimeStamp = GetDateTime(reader, "AcknowledgementTimeStamp");
            // The MessageId column fills MessageName, and TimeStamp fills SentTimeStamp.
            container.MessageName = GetString(reader, "MessageId");
            container.SentTimeStamp = GetDateTime(reader, "TimeStamp");
            container.TemplateId = GetInteger(reader, "TemplateId");

            return container;
        }

        protected virtual List<HL7MessageSentQueueContainer> GetHL7MessageSentQueueContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7MessageSentQueueContainer> containers = new List<HL7MessageSentQueueContainer>();
            while (reader.Read())
            {
                containers.Add(this.GetHL7MessageSentQueueContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual HL7MessagePropertyContainer GetHL7MessagePropertyContainerFromDataReader(IDataReader reader)
        {
            HL7MessagePropertyContainer container = new HL7MessagePropertyContainer();

            container.Id = GetInteger(reader, "Id");
            // BluePrintId fills ParentId and PropertyId fills HL7MessagePropertyId. The full
            // blueprint mapper uses this mapper for its property set.
            container.ParentId = GetInteger(reader, "BluePrintId");
            container.HL7MessageTypeId = GetInteger(reader, "MessageTypeId");
            container.CompositeIndex = GetInteger(reader, "CompositeIndex");
            container.SubCompositeIndex = GetInteger(reader, "SubCompositeIndex");
            container.HL7MessagePropertyId = GetInteger(reader, "PropertyId");
            container.Segment = GetString(reader, "Segment");

            return container;
        }

        protected virtual List<HL7MessagePropertyContainer> GetHL7MessagePropertyContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7MessagePropertyContainer> containers = new List<HL7MessagePropertyContainer>();
            while (reader.Read())
            {
                containers.Add(this.GetHL7MessagePropertyContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual HL7BluePrintMappingContainer GetHL7BluePrintMappingContainerFromDataReader(IDataReader reader)
        {
            HL7BluePrintMappingContainer container = new HL7BluePrintMappingContainer();

            // Each mapping row is a blueprint id with one mapping string, the same pair that
            // HL7BluePrintMappingUpsert and HL7BluePrintMappingDelete take.
            container.BluePrintId = GetInteger(reader, "BluePrintId");
            container.Mapping = GetString(reader, "Mapping");

            return container;
        }

        protected virtual List<HL7BluePrintMappingContainer> GetHL7BluePrintMappingContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7BluePrintMappingContainer> containers = new List<HL7BluePrintMappingContainer>();
            while (reader.Read())
            {
                containers.Add(this.GetHL7BluePrintMappingContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual HL7MessageRenderPropertyContainer GetHL7MessageRenderPropertyContainerFromDataReader(IDataReader reader)
        {
            HL7MessageRenderPropertyContainer container = new HL7MessageRenderPropertyContainer();

            container.Id = GetInteger(reader, "Id");
            container.TemplateId = GetInteger(reader, "TemplateId");
            container.DefaultValue = GetString(reader, "DefaultValue");
            container.Format = GetString(reader, "Format");
            // PropertyId fills HL7MessagePropertyId, so a render property refers to a message
            // property by id. DefaultValue and Format are copied as strings.
            container.HL7MessagePropertyId = GetInteger(reader, "PropertyId");

            return container;
        }

        protected virtual List<HL7MessageRenderPropertyContainer> GetHL7MessageRenderPropertyContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HL7MessageRenderPropertyContainer> containers = new List<HL7MessageRenderPropertyContainer>();
            while (reader.Read())
            {
                containers.Add(this.GetHL7MessageRenderPropertyContainerFromDataReader(reader));
            }

            return containers;
        }

        protected virtual HL7MessageRenderTemplateContainer GetHL7MessageRenderTemplateContainerFromDataReader(IDataReader reader)
        {
            HL7MessageRenderTemplateContainer container = new HL7MessageRenderTemplateContainer();

            // CreateLeadTemplate and AcknowledgementTemplate fill HL7CreateLeadTemplate and
            // HL7AcknowledgementTemplate. This single-row mapper has no collection form.
            container.TemplateId = GetInteger(reader, "TemplateId");
            container.HL7CreateLeadTemplate = GetString(reader, "CreateLeadTemplate");
            container.HL7AcknowledgementTemplate = GetString(reader, "AcknowledgementTemplate");

            return container;
        }



        protected virtual int GetCountFromDataReader(IDataReader reader)
        {

            // Reads the Count column of the current row. As with every single-row mapper here, the
            // caller must have called Read first.
            return GetInteger(reader, "Count");
        }
    }
}
