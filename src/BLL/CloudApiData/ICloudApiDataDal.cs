/*
 * Exposes cloud API integration setup, sync reports, HL7 templates and blueprints, HL7 message
 * queues and pull-resource jobs to the business layer through two forwarding steps. Callers
 * holding ICloudApiDataDal reach CloudApiDataDal, whose instance methods each call the same-named
 * static method on CloudApiData. Those statics call SiteProvider.CloudApiData, which the alias
 * pins to PELVELIN.DAL.SiteProvider. Almost all calls pass arguments and results through
 * untouched. Only CloudApiRetrieveActiveIntegrations and HL7MessageRenderTemplateUpsert change
 * data on the way, and because the instance path goes through the statics, both paths get the same
 * changes.
 */
using System.Collections.Generic;
using PELVELIN.DAL;
using SiteProvider = PELVELIN.DAL.SiteProvider;

namespace PELVELIN.BLL.CloudApiData
{
    /// <summary>
    /// Interface for Cloud API Data connectors
    /// </summary>
    public interface ICloudApiDataDal
    {
        /// <summary>
        /// CloudApiDataDal below implements every member here with a one-line call into
        /// CloudApiData, so callers that take this interface can be handed another implementation
        /// without touching the static layer. The int returned here comes straight from the data
        /// layer unchanged.
        /// </summary>
        int CloudApiCreateOrUpdate(CloudApiSetupContainer container);
        int CloudApiUpdateLastMessageAndDate(CloudApiSetupContainer container);
        /// <summary>
        /// The account lookup needs both the remote client id and the EMR type id, and the pair is
        /// handed to the data layer as given, with no trimming or null check on the string.
        /// </summary>
        int CloudApiGetAccountIdByRemoteClientId(string remoteClientId, int emrTypeId);
        /// <summary>
        /// Both the EMR type id and the version string travel unchanged to the data layer, which
        /// decides how a missing match is reported.
        /// </summary>
        CloudApiSetupContainer CloudApiRetrieveByEMR(int emrTypeId, string version);
        CloudApiSetupContainer CloudApiRetrieveById(int id);
        CloudApiSetupContainer CloudApiRetrieveByName(string name);
        /// <summary>
        /// Returns the data layer's bool as is; the container is not inspected or altered on the
        /// way.
        /// </summary>
        bool CloudApiUpdateAuthentication(CloudApiSetupContainer container);
        /// <summary>
        /// The int from the report insert is passed back unchanged, while line items are recorded
        /// separately through CloudApiSyncReportInsertLineItem, each call taking its own line-item
        /// container.
        /// </summary>
        int CloudApiSyncReportInsert(CloudApiSyncReportContainer container);
        bool CloudApiSyncReportInsertLineItem(CloudApiSyncReportLineItemContainer container);
        /// <summary>
        /// In this file's implementation each returned model has EMRIntegrationTypeName filled from
        /// its EMRIntegrationTypeId before the list comes back, so callers need not map the id
        /// themselves.
        /// </summary>
        List<CloudIntegrationModelContainer> CloudApiRetrieveActiveIntegrations();
        /// <summary>
        /// Template members take either a whole container or an HL7TemplateRequest that selects
        /// what to read, and status changes use only the id and an isActive flag.
        /// </summary>
        int HL7TemplateUpsert(HL7TemplateContainer template);
        bool HL7TemplateUpdateStatus(int id, bool isActive);
        HL7TemplateContainer HL7TemplateRetrieve(HL7TemplateRequest request);
        List<HL7TemplateContainer> HL7TemplateRetrieveAll(HL7TemplateRequest request);
        int HL7BluePrintUpsert(HL7MessageBluePrintContainer blueprint);
        HL7MessageBluePrintContainer HL7BluePrintRetrieve(HL7TemplateRequest request);
        /// <summary>
        /// Unlike HL7BluePrintRetrieve, detection takes an HL7 message type id string alongside the
        /// request, and both are forwarded as given.
        /// </summary>
        HL7MessageBluePrintContainer HL7BluePrintDetect(HL7TemplateRequest request, string hl7MessageTypeId);
        List<HL7MessageBluePrintContainer> HL7BluePrintRetrieveAll(HL7TemplateRequest request);
        bool HL7BluePrintUpdateStatus(int id, bool isActive);
        /// <summary>
        /// The add and remove pair share the same key shape, a blueprint id plus an identifier
        /// string, both forwarded unchanged.
        /// </summary>
        bool HL7BluePrintMessageTypeIdenfierUpsert(int bluePrintId, string identifier);
        bool HL7BluePrintMessageTypeIdenfierDelete(int bluePrintId, string identifier);
        string HL7BluePrintRetrieveTemplate(HL7TemplateRequest request);
        bool HL7BluePrintUpdateRenderTemplate(int id, string template);
        /// <summary>
        /// Mappings are written and deleted as a blueprint id plus a mapping string, but read back
        /// through HL7BluePrintMappingRetrieve as HL7BluePrintMappingContainer objects.
        /// </summary>
        bool HL7BluePrintMappingUpsert(int bluePrintId, string mapping);
        bool HL7BluePrintMappingDelete(int bluePrintId, string mapping);
        List<HL7BluePrintMappingContainer> HL7BluePrintMappingRetrieve(int bluePrintId);
        int HL7BluePrintSegmentExampleUpsert(HL7SegmentExampleContainer example);
        string HL7BluePrintSegmentExampleRetrieve(int segmentId);
        /// <summary>
        /// Segments and composites are upserted with a detail container returning an int, and
        /// deleted with the same container type returning a bool.
        /// </summary>
        int HL7BluePrintSegmentUpsert(HL7SegmentDetailContainer segment);
        bool HL7BluePrintSegmentDelete(HL7SegmentDetailContainer segment);
        int HL7BluePrintCompositeUpsert(HL7CompositeDetailContainer composite);
        bool HL7BluePrintCompositeDelete(HL7CompositeDetailContainer composite);
        /// <summary>
        /// Message properties follow the same shape as segments and composites: upsert returns an
        /// int and delete returns a bool.
        /// </summary>
        int HL7BluePrintMessagePropertyUpsert(HL7MessagePropertyContainer hl7Property);
        bool HL7BluePrintMessagePropertyDelete(HL7MessagePropertyContainer composite);
        List<HL7MessagePropertyContainer> HL7BluePrintMessagePropertyRetrieveAll(
            HL7TemplateRequest request);

        /// <summary>
        /// Render properties and the render template are both looked up by templateId. In this
        /// file's implementation, the template upsert blanks acknowledgement and create-lead
        /// templates that equal their defaults before saving.
        /// </summary>
        List<HL7MessageRenderPropertyContainer> HL7MessageRenderPropertiesRetrieveByTemplateId(int templateId);
        int HL7MessageRenderPropertyUpsert(HL7MessageRenderPropertyContainer container);
        int HL7MessageRenderTemplateUpsert(HL7MessageRenderTemplateContainer container);
        HL7MessageRenderTemplateContainer HL7MessageRenderTemplateRetrieveByTemplateId(int templateId);
        /// <summary>
        /// Queue insert and status update both return a long from the data layer. Pending messages
        /// are read with no argument, and recent ones by accountId and the int last.
        /// </summary>
        long HL7MessageQueueInsert(HL7MessageQueueContainer container);
        long HL7MessageQueueUpdateStatus(HL7MessageQueueContainer container);
        List<HL7MessageQueueContainer> HL7MessageQueueRetrievePending();
        List<HL7MessageQueueContainer> HL7MessageQueueRetrieveRecent(int accountId, int last);
        /// <summary>
        /// Sent messages form a separate queue: inserted with their own container, marked
        /// acknowledged by a string message id, and read back per account.
        /// </summary>
        long HL7MessageSentQueueInsert(HL7MessageSentQueueContainer message);
        bool HL7MessageSentQueueUpdateAcknowledged(string messageId);
        List<HL7MessageSentQueueContainer> HL7MessageSentQueueRetreive(int accountId);
        /// <summary>
        /// The accountId and inbound flag go to the data layer unchanged, and its metric container
        /// is returned as is.
        /// </summary>
        HL7CommunicationMetricContainer HL7CommunicationMetrics(int accountId, bool inbound);
        /// <summary>
        /// Pull-resource jobs are created and marked completed by the same accountId and typeId
        /// pair and return nothing. In this file's implementation they call JobPullResource_Create
        /// and JobPullResource_MarkCompleted on the data layer.
        /// </summary>
        void CreateJob_PullResources(int accountId, int typeId);
        void MarkJobCompleted_PullResources(int accountId, int typeId);
        List<CloudApiPullResourceJobContainer> RetrievePendingPullResourceJobs();
    }

    /// <summary>
    /// PELVELIN.BLL Connector methods for Cloud API vendor data
    /// </summary>
    public class CloudApiDataDal : ICloudApiDataDal
    {
        #region CloudApi Methods

        /// <summary>
        /// Each method in this class makes one call to the static CloudApiData method of the same
        /// name and returns its result. It adds no checks, caching or exception handling, so
        /// exceptions from the data layer reach the caller.
        /// </summary>
        public int CloudApiCreateOrUpdate(CloudApiSetupContainer container)
        {
            return CloudApiData.CloudApiCreateOrUpdate(container);
        }

        public int CloudApiUpdateLastMessageAndDate(CloudApiSetupContainer container)
        {
            return CloudApiData.CloudApiUpdateLastMessageAndDate(container);
        }

        public int CloudApiGetAccountIdByRemoteClientId(string remoteClientId, int emrTypeId)
        {
            return CloudApiData.CloudApiGetAccountIdByRemoteClientId(remoteClientId, emrTypeId);
        }

        public CloudApiSetupContainer CloudApiRetrieveByEMR(int emrTypeId, string version)
        {
            return CloudApiData.CloudApiRetrieveByEMR(emrTypeId, version);
        }

        public CloudApiSetupContainer CloudApiRetrieveById(int id)
        {
            return CloudApiData.CloudApiRetrieveById(id);
        }

        public CloudApiSetupContainer CloudApiRetrieveByName(string name)
        {
            return CloudApiData.CloudApiRetrieveByName(name);
        }

        public bool CloudApiUpdateAuthentication(CloudApiSetupContainer container)
        {
            return CloudApiData.CloudApiUpdateAuthentication(container);
        }

        /// <summary>
        /// The fully qualified PELVELIN.DAL container types here name the same types as the
        /// interface's unqualified ones, as an implicit interface implementation must match the
        /// signature exactly.
        /// </summary>
        public int CloudApiSyncReportInsert(PELVELIN.DAL.CloudApiSyncReportContainer container)
        {
            return CloudApiData.CloudApiSyncReportInsert(container);
        }

        public bool CloudApiSyncReportInsertLineItem(PELVELIN.DAL.CloudApiSyncReportLineItemContainer container)
        {
            return CloudApiData.CloudApiSyncReportInsertLineItem(container);
        }

        /// <summary>
        /// Goes through the static CloudApiRetrieveActiveIntegrations, so the list returned here
        /// already carries integration type names.
        /// </summary>
        public List<CloudIntegrationModelContainer> CloudApiRetrieveActiveIntegrations()
        {
            return CloudApiData.CloudApiRetrieveActiveIntegrations();
        }
        
        #endregion

        #region HL7 Methods

        /// <summary>
        /// The HL7 region mirrors the interface one to one, and template, blueprint, mapping,
        /// segment, composite and property calls all forward without changes.
        /// </summary>
        public int HL7TemplateUpsert(HL7TemplateContainer template)
        {
            return CloudApiData.HL7TemplateUpsert(template);
        }

        public bool HL7TemplateUpdateStatus(int id, bool isActive)
        {
            return CloudApiData.HL7TemplateUpdateStatus(id, isActive);
        }

        public HL7TemplateContainer HL7TemplateRetrieve(HL7TemplateRequest request)
        {
            return CloudApiData.HL7TemplateRetrieve(request);
        }

        public List<HL7TemplateContainer> HL7TemplateRetrieveAll(HL7TemplateRequest request)
        {
            return CloudApiData.HL7TemplateRetrieveAll(request);
        }
        
        public int HL7BluePrintUpsert(HL7MessageBluePrintContainer blueprint)
        {
            return CloudApiData.HL7BluePrintUpsert(blueprint);
        }

        public HL7MessageBluePrintContainer HL7BluePrintRetrieve(HL7TemplateRequest request)
        {
            return CloudApiData.HL7BluePrintRetrieve(request);
        }

        public HL7MessageBluePrintContainer HL7BluePrintDetect(HL7TemplateRequest request, string hl7MessageTypeId)
        {
            return CloudApiData.HL7BluePrintDetect(request, hl7MessageTypeId);
        }

        public List<HL7MessageBluePrintContainer> HL7BluePrintRetrieveAll(HL7TemplateRequest request)
        {
            return CloudApiData.HL7BluePrintRetrieveAll(request);
        }

        public bool HL7BluePrintUpdateStatus(int id, bool isActive)
        {
            return CloudApiData.HL7BluePrintUpdateStatus(id, isActive);
        }

        public bool HL7BluePrintMessageTypeIdenfierUpsert(int bluePrintId, string identifier)
        {
            return CloudApiData.HL7BluePrintMessageTypeIdenfierUpsert(bluePrintId, identifier);
        }
        public bool HL7BluePrintMessageTypeIdenfierDelete(int bluePrintId, string identifier)
        {
            return CloudApiData.HL7BluePrintMessageTypeIdenfierDelete(bluePrintId, identifier);
        }
        public string HL7BluePrintRetrieveTemplate(HL7TemplateRequest request)
        {
            return CloudApiData.HL7BluePrintRetrieveTemplate(request);
        }

        public bool HL7BluePrintUpdateRenderTemplate(int id, string template)
        {
            return CloudApiData.HL7BluePrintUpdateRenderTemplate(id, template);
        }

        public bool HL7BluePrintMappingUpsert(int bluePrintId, string mapping)
        {
            return CloudApiData.HL7BluePrintMappingUpsert(bluePrintId, mapping);
        }

        public bool HL7BluePrintMappingDelete(int bluePrintId, string mapping)
        {
            return CloudApiData.HL7BluePrintMappingDelete(bluePrintId, mapping);
        }

        public List<HL7BluePrintMappingContainer> HL7BluePrintMappingRetrieve(int bluePrintId)
        {
            return CloudApiData.HL7BluePrintMappingRetrieve(bluePrintId);
        }

        public int HL7BluePrintSegmentExampleUpsert(HL7SegmentExampleContainer example)
        {
            return CloudApiData.HL7BluePrintSegmentExampleUpsert(example);
        }

        public string HL7BluePrintSegmentExampleRetrieve(int segmentId)
        {
            return CloudApiData.HL7BluePrintSegmentExampleRetrieve(segmentId);
        }

        public int HL7BluePrintSegmentUpsert(HL7SegmentDetailContainer segment)
        {
            return CloudApiData.HL7BluePrintSegmentUpsert(segment);
        }

        public bool HL7BluePrintSegmentDelete(HL7SegmentDetailContainer segment)
        {
            return CloudApiData.HL7BluePrintSegmentDelete(segment);
        }

        public int HL7BluePrintCompositeUpsert(HL7CompositeDetailContainer composite)
        {
            return CloudApiData.HL7BluePrintCompositeUpsert(composite);
        }

        public bool HL7BluePrintCompositeDelete(HL7CompositeDetailContainer composite)
        {
            return CloudApiData.HL7BluePrintCompositeDelete(composite);
        }
        public int HL7BluePrintMessagePropertyUpsert(HL7MessagePropertyContainer hl7Property)
        {
            return CloudApiData.HL7BluePrintMessagePropertyUpsert(hl7Property);
        }

        public bool HL7BluePrintMessagePropertyDelete(HL7MessagePropertyContainer composite)
        {
            return CloudApiData.HL7BluePrintMessagePropertyDelete(composite);
        }

        public List<HL7MessagePropertyContainer> HL7BluePrintMessagePropertyRetrieveAll(
            HL7TemplateRequest request)
        {
            return CloudApiData.HL7BluePrintMessagePropertyRetrieveAll(request);
        }

        public List<HL7MessageRenderPropertyContainer> HL7MessageRenderPropertiesRetrieveByTemplateId(int templateId)
        {
            return CloudApiData.HL7MessageRenderPropertiesRetrieveByTemplateId(templateId);
        }

        public int HL7MessageRenderPropertyUpsert(HL7MessageRenderPropertyContainer container)
        {
            return CloudApiData.HL7MessageRenderPropertyUpsert(container);
        }

        /// <summary>
        /// Calling the static counterpart means the default-template blanking in CloudApiData also
        /// applies to calls made through this interface.
        /// </summary>
        public int HL7MessageRenderTemplateUpsert(HL7MessageRenderTemplateContainer container)
        {
            return CloudApiData.HL7MessageRenderTemplateUpsert(container);
        }

        public HL7MessageRenderTemplateContainer HL7MessageRenderTemplateRetrieveByTemplateId(int templateId)
        {
            return CloudApiData.HL7MessageRenderTemplateRetrieveByTemplateId(templateId);
        }

        public long HL7MessageQueueInsert(HL7MessageQueueContainer container)
        {
            return CloudApiData.HL7MessageQueueInsert(container);
        }

        public long HL7MessageQueueUpdateStatus(HL7MessageQueueContainer container)
        {
            return CloudApiData.HL7MessageQueueUpdateStatus(container);
        }

        /// <summary>
        /// Takes no filter, so what counts as pending is decided entirely by the data layer query.
        /// </summary>
        public List<HL7MessageQueueContainer> HL7MessageQueueRetrievePending()
        {
            return CloudApiData.HL7MessageQueueRetrievePending();
        }

        /// <summary>
        /// accountId and last are forwarded without range checks, so a zero or negative last
        /// reaches the data layer as is.
        /// </summary>
        public List<HL7MessageQueueContainer> HL7MessageQueueRetrieveRecent(int accountId, int last)
        {
            return CloudApiData.HL7MessageQueueRetrieveRecent(accountId, last);
        }

        public long HL7MessageSentQueueInsert(HL7MessageSentQueueContainer message)
        {   
            return CloudApiData.HL7MessageSentQueueInsert(message);
        }

        /// <summary>
        /// Takes a string message id, while HL7MessageSentQueueInsert returns a long.
        /// </summary>
        public bool HL7MessageSentQueueUpdateAcknowledged(string messageId)
        {
            return CloudApiData.HL7MessageSentQueueUpdateAcknowledged(messageId);
        }

        public List<HL7MessageSentQueueContainer> HL7MessageSentQueueRetreive(int accountId)
        {
            return CloudApiData.HL7MessageSentQueueRetreive(accountId);
        }

        public PELVELIN.DAL.HL7CommunicationMetricContainer HL7CommunicationMetrics(int accountId, bool inbound)
        {
            return CloudApiData.HL7CommunicationMetrics(accountId, inbound);
        }

        /// <summary>
        /// Returns nothing, so a caller cannot learn from this call whether a job was created, and
        /// failures surface only as exceptions from the data layer.
        /// </summary>
        public void CreateJob_PullResources(int accountId, int typeId)
        {
            CloudApiData.CreateJob_PullResources(accountId, typeId);
        }


        /// <summary>
        /// Takes the same accountId and typeId pair as CreateJob_PullResources.
        /// </summary>
        public void MarkJobCompleted_PullResources(int accountId, int typeId)
        {
            CloudApiData.MarkJobCompleted_PullResources(accountId, typeId);
        }


        /// <summary>
        /// Pairs with the two job methods above; what remains pending after
        /// MarkJobCompleted_PullResources is decided by the data layer.
        /// </summary>
        public List<PELVELIN.DAL.CloudApiPullResourceJobContainer> RetrievePendingPullResourceJobs()
        {
            return CloudApiData.RetrievePendingPullResourceJobs();
        }

        #endregion
    }


    /// <summary>
    /// PELVELIN.BLL Connector methods for Cloud API vendor data
    /// </summary>
    public class CloudApiData : CloudApiDataBase
    {
        #region Variables and Properties

        /// <summary> 
        /// This property represents the Cloud API request object's response status contained in the payload .  
        /// </summary>
        public int StatusId { get; set; }

        #endregion

        #region CloudApi Methods

        /// <summary>
        /// Each static method in this class forwards to SiteProvider.CloudApiData. The exceptions
        /// are the two that reshape data and the pull-resource job methods, which call differently
        /// named data-layer methods. Everywhere else the data-layer method has the same name and
        /// arguments. The instance StatusId property is not read or written by any of these static
        /// methods.
        /// </summary>
        public static int CloudApiCreateOrUpdate(CloudApiSetupContainer container)
        {
            return SiteProvider.CloudApiData.CloudApiCreateOrUpdate(container);
        }

        public static int CloudApiUpdateLastMessageAndDate(CloudApiSetupContainer container)
        {
            return SiteProvider.CloudApiData.CloudApiUpdateLastMessageAndDate(container);
        }

        public static int CloudApiGetAccountIdByRemoteClientId(string remoteClientId, int emrTypeId)
        {
            return SiteProvider.CloudApiData.CloudApiGetAccountIdByRemoteClientId(remoteClientId, emrTypeId);
        }
        
        public static CloudApiSetupContainer CloudApiRetrieveByEMR(int emrTypeId, string version)
        {
            return SiteProvider.CloudApiData.CloudApiRetrieveByEMR(emrTypeId, version);
        }

        public static CloudApiSetupContainer CloudApiRetrieveById(int id)
        {
            return SiteProvider.CloudApiData.CloudApiRetrieveById(id);
        }

        public static CloudApiSetupContainer CloudApiRetrieveByName(string name)
        {
            return SiteProvider.CloudApiData.CloudApiRetrieveByName(name);
        }
        
        /// <summary>
        /// Fetches the active integrations, then labels each one in place before returning the same
        /// list.
        /// </summary>
        public static List<CloudIntegrationModelContainer> CloudApiRetrieveActiveIntegrations()
        {
            List<CloudIntegrationModelContainer> models = SiteProvider.CloudApiData.CloudApiRetrieveActiveIntegrations();
            
            // An empty list passes through untouched, but a null list from the data layer would
            // make the foreach throw, so the data layer is relied on to return a list.
            foreach (CloudIntegrationModelContainer model in models)
            {
                // For example, an EMRIntegrationTypeId of 4 gets "Cloud - JSON", and 0 or any id
                // outside 1 to 7 gets "not detected".
                model.EMRIntegrationTypeName = CloudApiData.GetIntegrationTypeName(model.EMRIntegrationTypeId);
            }
            
            return models;

        }

        public static bool CloudApiUpdateAuthentication(CloudApiSetupContainer container)
        {
            return SiteProvider.CloudApiData.CloudApiUpdateAuthentication(container);
        }

        public static int CloudApiSyncReportInsert(PELVELIN.DAL.CloudApiSyncReportContainer container)
        {
            return SiteProvider.CloudApiData.CloudApiSyncReportInsert(container);
        }

        public static bool CloudApiSyncReportInsertLineItem(PELVELIN.DAL.CloudApiSyncReportLineItemContainer container)
        {
            return SiteProvider.CloudApiData.CloudApiSyncReportInsertLineItem(container);
        }

        /// <summary>
        /// Returns a string representation of the integration typeId
        /// </summary>
        public static string GetIntegrationTypeName(int integrationTypeId)
        {
            string type = "unknown";

            // Maps ids 1 to 7 to display names and everything else, including 0 and negatives, to
            // "not detected". The method is public and static, so other callers can use it
            // directly.
            switch (integrationTypeId)
            {
                case 1:
                    type = "Mi7 Plugin API";
                    break;
                case 2:
                    type = "Cloud - FHIR API";
                    break;
                case 3:
                    type = "FTP Connections";
                    break;
                // Case order does not matter in a switch: 6 yields "Cloud - Hybrid (FHIR/FTP)" and
                // 5 yields "Cloud - Hybrid (FTP/FHIR)", so swapping the two cases' bodies would
                // swap the labels.
                case 6:
                    type = "Cloud - Hybrid (FHIR/FTP)";
                    break;
                case 5:
                    type = "Cloud - Hybrid (FTP/FHIR)";
                    break;
                case 4:
                    type = "Cloud - JSON";
                    break;
                case 7:
                    type = "Cloud - JSON Hybrid";
                    break;
                // 0 shares the default branch, so an unset id and an unrecognised one both read
                // "not detected".
                case 0:
                default:
                    type = "not detected";
                    break;
            }

            return type;
        }
        #endregion

        #region HL7 Methods

        /// <summary>
        /// HL7 statics pass straight to the data layer; only HL7MessageRenderTemplateUpsert below
        /// changes its input first.
        /// </summary>
        public static int HL7TemplateUpsert(HL7TemplateContainer template)
        {
            return SiteProvider.CloudApiData.HL7TemplateUpsert(template);
        }
        public static bool HL7TemplateUpdateStatus(int id, bool isActive)
        {
            return SiteProvider.CloudApiData.HL7TemplateUpdateStatus(id, isActive);
        }
        public static bool HL7BluePrintMessageTypeIdenfierUpsert(int bluePrintId, string identifier)
        {
            return SiteProvider.CloudApiData.HL7BluePrintMessageTypeIdenfierUpsert(bluePrintId, identifier);
        }
        public static bool HL7BluePrintMessageTypeIdenfierDelete(int bluePrintId, string identifier)
        {
            return SiteProvider.CloudApiData.HL7BluePrintMessageTypeIdenfierDelete(bluePrintId, identifier);
        }

        public static HL7TemplateContainer HL7TemplateRetrieve(HL7TemplateRequest request)
        {
            return SiteProvider.CloudApiData.HL7TemplateRetrieve(request);
        }

        public static List<HL7TemplateContainer> HL7TemplateRetrieveAll(HL7TemplateRequest request)
        {
            return SiteProvider.CloudApiData.HL7TemplateRetrieveAll(request);
        }
        public static int HL7BluePrintUpsert(HL7MessageBluePrintContainer blueprint)
        {
            return SiteProvider.CloudApiData.HL7BluePrintUpsert(blueprint);
        }

        public static HL7MessageBluePrintContainer HL7BluePrintRetrieve(HL7TemplateRequest request)
        {
            return SiteProvider.CloudApiData.HL7BluePrintRetrieve(request);
        }
        public static HL7MessageBluePrintContainer HL7BluePrintDetect(HL7TemplateRequest request, string hl7MessageTypeId)
        {
            return SiteProvider.CloudApiData.HL7BluePrintDetect(request, hl7MessageTypeId);
        }

        public static List<HL7MessageBluePrintContainer> HL7BluePrintRetrieveAll(HL7TemplateRequest request)
        {
            return SiteProvider.CloudApiData.HL7BluePrintRetrieveAll(request);
        }

        public static bool HL7BluePrintUpdateStatus(int id, bool isActive)
        {
            return SiteProvider.CloudApiData.HL7BluePrintUpdateStatus(id, isActive);
        }

        public static string HL7BluePrintRetrieveTemplate(HL7TemplateRequest request)
        {
            return SiteProvider.CloudApiData.HL7BluePrintRetrieveTemplate(request);
        }

        public static bool HL7BluePrintUpdateRenderTemplate(int id, string template)
        {
            return SiteProvider.CloudApiData.HL7BluePrintUpdateRenderTemplate(id, template);
        }

        public static bool HL7BluePrintMappingUpsert(int bluePrintId, string mapping)
        {
            return SiteProvider.CloudApiData.HL7BluePrintMappingUpsert(bluePrintId, mapping);
        }

        public static bool HL7BluePrintMappingDelete(int bluePrintId, string mapping)
        {
            return SiteProvider.CloudApiData.HL7BluePrintMappingDelete(bluePrintId, mapping);
        }

        public static List<HL7BluePrintMappingContainer> HL7BluePrintMappingRetrieve(int bluePrintId)
        {
            return SiteProvider.CloudApiData.HL7BluePrintMappingRetrieve(bluePrintId);
        }

        public static int HL7BluePrintSegmentExampleUpsert(HL7SegmentExampleContainer example)
        {
            return SiteProvider.CloudApiData.HL7BluePrintSegmentExampleUpsert(example);
        }
        public static string HL7BluePrintSegmentExampleRetrieve(int segmentId)
        {
            return SiteProvider.CloudApiData.HL7BluePrintSegmentExampleRetrieve(segmentId);
        }

        public static int HL7BluePrintSegmentUpsert(HL7SegmentDetailContainer segment)
        {
            return SiteProvider.CloudApiData.HL7BluePrintSegmentUpsert(segment);
        }

        public static bool HL7BluePrintSegmentDelete(HL7SegmentDetailContainer segment)
        {
            return SiteProvider.CloudApiData.HL7BluePrintSegmentDelete(segment);
        }

        public static int HL7BluePrintCompositeUpsert(HL7CompositeDetailContainer composite)
        {
            return SiteProvider.CloudApiData.HL7BluePrintCompositeUpsert(composite);
        }

        public static bool HL7BluePrintCompositeDelete(HL7CompositeDetailContainer composite)
        {
            return SiteProvider.CloudApiData.HL7BluePrintCompositeDelete(composite);
        }

        public static int HL7BluePrintMessagePropertyUpsert(HL7MessagePropertyContainer hl7Property)
        {
            return SiteProvider.CloudApiData.HL7BluePrintMessagePropertyUpsert(hl7Property);
        }

        public static bool HL7BluePrintMessagePropertyDelete(HL7MessagePropertyContainer composite)
        {
            return SiteProvider.CloudApiData.HL7BluePrintMessagePropertyDelete(composite);
        }

        public static List<HL7MessagePropertyContainer> HL7BluePrintMessagePropertyRetrieveAll(
            HL7TemplateRequest request)
        {
            return SiteProvider.CloudApiData.HL7BluePrintMessagePropertyRetrieveAll(request);
        }

        public static List<HL7MessageRenderPropertyContainer> HL7MessageRenderPropertiesRetrieveByTemplateId(int templateId)
        {
            return SiteProvider.CloudApiData.HL7MessageRenderPropertiesRetrieveByTemplateId(templateId);
        }

        public static int HL7MessageRenderPropertyUpsert(HL7MessageRenderPropertyContainer container)
        {
            return SiteProvider.CloudApiData.HL7MessageRenderPropertyUpsert(container);
        }

        /// <summary>
        /// Stores render templates but treats a template identical to its default as no override,
        /// so an exact match is saved as an empty string.
        /// </summary>
        public static int HL7MessageRenderTemplateUpsert(HL7MessageRenderTemplateContainer container)
        {
            // string.Equals here is ordinal and case-sensitive, so a default with one changed
            // character or different casing is kept. HL7AcknowledgementTemplate must not be null,
            // or the call throws before anything is saved.
            if (container.HL7AcknowledgementTemplate.Equals(container.HL7AcknowledgementDefaultTemplate))
            {
                container.HL7AcknowledgementTemplate = string.Empty;
            }
            
            // The create-lead template gets the same check independently, so one template can be
            // blanked while the other is kept. For example, an edited acknowledgement plus an
            // untouched create-lead default saves the acknowledgement text and an empty
            // create-lead template.
            if (container.HL7CreateLeadTemplate.Equals(container.HL7CreateLeadDefaultTemplate))
            {
                container.HL7CreateLeadTemplate = string.Empty;
            }

            // The data layer receives the container after blanking, so values equal to the
            // defaults never reach it in these two template fields.
            return SiteProvider.CloudApiData.HL7MessageRenderTemplateUpsert(container);
        }

        public static HL7MessageRenderTemplateContainer HL7MessageRenderTemplateRetrieveByTemplateId(int templateId)
        {
            return SiteProvider.CloudApiData.HL7MessageRenderTemplateRetrieveByTemplateId(templateId);
        }

        public static long HL7MessageQueueInsert(HL7MessageQueueContainer container)
        {
            return SiteProvider.CloudApiData.HL7MessageQueueInsert(container);
        }

        public static long HL7MessageQueueUpdateStatus(HL7MessageQueueContainer container)
        {
            return SiteProvider.CloudApiData.HL7MessageQueueUpdateStatus(container);
        }

        public static List<HL7MessageQueueContainer> HL7MessageQueueRetrievePending()
        {
            return SiteProvider.CloudApiData.HL7MessageQueueRetrievePending();
        }

        public static List<HL7MessageQueueContainer> HL7MessageQueueRetrieveRecent(int accountId, int last)
        {
            return SiteProvider.CloudApiData.HL7MessageQueueRetrieveRecent(accountId, last);
        }

        public static long HL7MessageSentQueueInsert(HL7MessageSentQueueContainer message)
        {
            return SiteProvider.CloudApiData.HL7MessageSentQueueInsert(message);
        }

        public static bool HL7MessageSentQueueUpdateAcknowledged(string messageId)
        {
            return SiteProvider.CloudApiData.HL7MessageSentQueueUpdateAcknowledged(messageId);
        }

        public static List<HL7MessageSentQueueContainer> HL7MessageSentQueueRetreive(int accountId)
        {
            return SiteProvider.CloudApiData.HL7MessageSentQueueRetreive(accountId);
        }

        public static PELVELIN.DAL.HL7CommunicationMetricContainer HL7CommunicationMetrics(int accountId, bool inbound)
        {
            return SiteProvider.CloudApiData.HL7CommunicationMetrics(accountId, inbound);
        }

        /// <summary>
        /// Named CreateJob_PullResources here but calls JobPullResource_Create on the data layer,
        /// so a search by the business-layer name will not find the data-layer method.
        /// </summary>
        public static void CreateJob_PullResources(int accountId, int typeId)
        {
            SiteProvider.CloudApiData.JobPullResource_Create(accountId, typeId);
        }

        /// <summary>
        /// Likewise calls JobPullResource_MarkCompleted, with the same accountId and typeId pair
        /// used to create the job.
        /// </summary>
        public static void MarkJobCompleted_PullResources(int accountId, int typeId)
        {
            SiteProvider.CloudApiData.JobPullResource_MarkCompleted(accountId, typeId);
        }

        /// <summary>
        /// Unlike the two job calls above, this one keeps the same name in the data layer.
        /// </summary>
        public static List<PELVELIN.DAL.CloudApiPullResourceJobContainer> RetrievePendingPullResourceJobs()
        {
            return SiteProvider.CloudApiData.RetrievePendingPullResourceJobs();
        }
        #endregion
    }

    /// <summary>
    /// An empty abstract base whose only effect is to place CloudApiData under BusinessBase, so
    /// CloudApiData inherits whatever BusinessBase provides.
    /// </summary>
    public abstract class CloudApiDataBase : BusinessBase
    {

    }
}
