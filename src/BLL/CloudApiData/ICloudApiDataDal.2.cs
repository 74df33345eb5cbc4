using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.CloudApiData
{
    /// <summary>
    /// Outcome of one line item in a cloud sync report; values are stored with the report.
    /// </summary>
    public enum SyncActionTakenIds
    {
        Created = 0,
        Deleted = 1,
        Updated = 2,
        NoAction = 3,
        Error = 4
    }
    
    /// <summary>
    /// Which kind of resource a sync report covers; Unknown (0) is the unset default.
    /// </summary>
    public enum SyncReportTypes
    {
        Unknown = 0,
        Locations = 1,
        Members = 2,
        Doctors = 3,
        Procedures = 4,
        AppointmentTypes = 5,
        AppointmentStatus = 6
    }

    /// <summary>
    /// Invalid (0) means no usable integration; the combined values name one transport for pushing
    /// and another for pulling, such as FTP push with FHIR pull.
    /// </summary>
    public enum HL7IntegrationTypes
    {
        Invalid = 0,
        Mi7 = 1,
        FHIR = 2, 
        FTP = 3,
        JSON = 4,
        FTP_Push_FHIR_Pull = 5,
        FHIR_Push_FTP_Pull = 6,
        JSON_Push_FTP_Pull = 7
    }

    /// <summary>
    /// Numbers identify message fields in stored blueprint property mappings, so existing values
    /// must stay fixed and new fields go at the end.
    /// </summary>
    public enum HL7MessageProperties
    {
        Unknown = 0,
        MessageTypeId = 1,
        Id = 2,
        LeadHL7Id = 3,
        FirstName = 4,
        LastName = 5,
        FullName = 6,
        Phone1 = 7,
        Phone1_AreaCode = 8,
        Phone1_Prefix = 9,
        Phone1_Suffix = 10,
        Phone2 = 11,
        Phone2_AreaCode = 12,
        Phone2_Prefix = 13,
        Phone2_Suffix = 14,
        EmailAddress = 15,
        Address = 16,
        City = 17,
        State = 18,
        PostalCode = 19,
        DateOfBirth = 20,
        Gender = 21,
        DefaultDoctorId = 22,
        DefaultDoctorName = 23,
        DefaultLocationId = 24,
        DefaultLocationName = 25,
        LeadSourceId = 26,
        LeadSourceName = 27,
        LoggedInRepId = 28,
        LoggedInRepName = 29,
        AppointmentId = 30,
        AppointmentStartTime = 31,
        AppointmentLocationId = 32,
        AppointmentLocationName = 33,
        AppointmentDoctorId = 34,
        AppointmentDoctorName = 35,
        AppointmentProcedureId = 36,
        AppointmentProcedureName = 37,
        AppointmentType = 38,
        AppointmentStatus = 39,
        RevenueHL7Id = 40,
        RevenueTimeStamp = 41,
        RevenueAmount = 42,
        RevenueDescription = 43,
        RevenueLeadHL7Id = 44,
        RevenueAppointmentHL7Id = 45,
        CurrentTimeStamp = 46,
        DravaRenID = 47,
        HL7OutgoingMessageId = 48
    }

    /// <summary>
    /// Only PID and SCH segment types are named; anything else is Unknown.
    /// </summary>
    public enum HL7SegmentTypes
    {
        Unknown = 0,
        PID = 1,
        SCH = 2
    }

    /// <summary>
    /// Kind of message a blueprint handles; values are stored with blueprint records.
    /// </summary>
    public enum HL7BluePrintMessageTypes
    {
        Unknown = 0,
        Patient_New = 1,
        Patient_Updated = 2,
        Appointment_New = 3,
        Appointment_Updated =4,
        Appointment_Canceled = 5,
        Appointment_Rescheduled = 6
    }

    /// <summary>
    /// Data-access contract for cloud API setup, sync reports, HL7 templates and blueprints,
    /// message queues and resource pull jobs.
    /// </summary>
    public interface ICloudApiDataDal
    {
        /// <summary>
        /// Insert an cloudApiSetup record or update an existing one if it already exists
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        int CloudApiCreateOrUpdate(CloudApiSetupContainer container);

        /// <summary>
        /// Update last message and date for a cloudApiSetup record
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        int CloudApiUpdateLastMessageAndDate(CloudApiSetupContainer container);
        
        /// <summary>
        /// Retrieve account id from the cloudApiSetup table using the remote client ID
        /// </summary>
        /// <param name="remoteClientId"></param>
        /// <returns></returns>
        int CloudApiGetAccountIdByRemoteClientId(string remoteClientId, int emrTypeId);

        /// <summary>
        /// Retrieve integration settings by emr type ID
        /// </summary>
        /// <param name="emrTypeId"></param>
        /// <returns></returns>
        CloudApiSetupContainer CloudApiRetrieveByEMR(int emrTypeId, string version);

        /// <summary>
        /// Retrieve integration settings by ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        CloudApiSetupContainer CloudApiRetrieveById(int id);

        /// <summary>
        /// Retrieve integration settings by emr type name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        CloudApiSetupContainer CloudApiRetrieveByName(string name);

        /// <summary>
        /// Update cloud api authentication for a specific account
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool CloudApiUpdateAuthentication(CloudApiSetupContainer container);
        
        /// <summary>
        /// Insert a CloudapiSync report
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        int CloudApiSyncReportInsert(CloudApiSyncReportContainer container);

        /// <summary>
        /// Insert a CloudapiSync line item into the report
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool CloudApiSyncReportInsertLineItem(CloudApiSyncReportLineItemContainer container);

        /// <summary>
        /// Retrieve active integrations
        /// </summary>
        /// <returns></returns>
        List<CloudIntegrationModelContainer> CloudApiRetrieveActiveIntegrations();

        /// <summary>
        /// Upsert an HL7 template to the database
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        int HL7TemplateUpsert(HL7TemplateContainer template);

        /// <summary>
        /// Update the status (IsActive flag) on a HL7 Template
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        bool HL7TemplateUpdateStatus(int id, bool isActive);

        /// <summary>
        /// Retrieve a HL7 template based on the passed in parameters (uses Name, Source and IncludesSpecialSegments as the unique identifier
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        HL7TemplateContainer HL7TemplateRetrieve(HL7TemplateRequest request);

        /// <summary>
        /// Retrieve all the HL7 templates
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<HL7TemplateContainer> HL7TemplateRetrieveAll(HL7TemplateRequest request);

        /// <summary>
        /// Upsert the high level connection between an account and HL7 message (the blueprint)
        /// </summary>
        /// <param name="blueprint"></param>
        /// <returns></returns>
        int HL7BluePrintUpsert(HL7MessageBluePrintContainer blueprint);
        
        /// <summary>
        /// Retrieve the blueprint connection between an account and HL7 message
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        HL7MessageBluePrintContainer HL7BluePrintRetrieve(HL7TemplateRequest request);

        /// <summary>
        /// Retrieve the blueprint connection between an account and HL7 message
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        HL7MessageBluePrintContainer HL7BluePrintDetect(HL7TemplateRequest request, string hl7MessageId);

        /// <summary>
        /// Retrieve all blueprints based on the template request (AccountId and/or EMR Type ID)
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<HL7MessageBluePrintContainer> HL7BluePrintRetrieveAll(HL7TemplateRequest request);

        /// <summary>
        /// Update the ststatus on a HL7 Mesaage BluePrint
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        bool HL7BluePrintUpdateStatus(int id, bool isActive);

        /// <summary>
        /// Upsert a HL7 BluePrint Message Type Identifier
        /// </summary>
        /// <param name="bluePrintId"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        bool HL7BluePrintMessageTypeIdenfierUpsert(int bluePrintId, string identifier);

        /// <summary>
        /// Delete a specific message type identifier for a blueprint
        /// </summary>
        /// <param name="bluePrintId"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        bool HL7BluePrintMessageTypeIdenfierDelete(int bluePrintId, string identifier);

        /// <summary>
        /// Retrieve the outbound template for the specified blueprint
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        string HL7BluePrintRetrieveTemplate(HL7TemplateRequest request);

        /// <summary>
        /// Update the outbound render template for a specified HL7 Bluprint
        /// </summary>
        /// <param name="id"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        bool HL7BluePrintUpdateRenderTemplate(int id, string template);

        /// <summary>
        /// Upsert a HL7 BluePrint mapping
        /// </summary>
        /// <param name="bluePrintId"></param>
        /// <param name="mapping"></param>
        /// <returns></returns>
        bool HL7BluePrintMappingUpsert(int bluePrintId, string mapping);

        /// <summary>
        /// Delete a specific mapping for a blueprint
        /// </summary>
        /// <param name="bluePrintId"></param>
        /// <param name="mapping"></param>
        /// <returns></returns>
        bool HL7BluePrintMappingDelete(int bluePrintId, string mapping);

        /// <summary>
        /// Retrieve the message type mappings assigned to a bluePrint
        /// </summary>
        /// <param name="bluePrintId"></param>
        /// <returns></returns>
        List<HL7BluePrintMappingContainer> HL7BluePrintMappingRetrieve(int bluePrintId);

        /// <summary>
        /// Upsert an example into the hl7 segment example table
        /// </summary>
        /// <param name="example"></param>
        /// <returns></returns>
        int HL7BluePrintSegmentExampleUpsert(HL7SegmentExampleContainer example);

        /// <summary>
        /// Retrieve an HL7 Segment example
        /// </summary>
        /// <param name="segmentId"></param>
        /// <returns></returns>
        string HL7BluePrintSegmentExampleRetrieve(int segmentId);

        /// <summary>
        /// Upsert a HL7 BluePrint segment
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        int HL7BluePrintSegmentUpsert(HL7SegmentDetailContainer segment);

        /// <summary>
        /// Delete a specific HL7 Blue Print segment mapping
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        bool HL7BluePrintSegmentDelete(HL7SegmentDetailContainer segment);

        /// <summary>
        /// Upsert a HL7 BluePrint composite mapping
        /// </summary>
        /// <param name="composite"></param>
        /// <returns></returns>
        int HL7BluePrintCompositeUpsert(HL7CompositeDetailContainer composite);

        /// <summary>
        /// Delete a specific HL7 Blue Print composite mapping
        /// </summary>
        /// <param name="composite"></param>
        /// <returns></returns>
        bool HL7BluePrintCompositeDelete(HL7CompositeDetailContainer composite);

        /// <summary>
        /// Upserts a HL7 BluePrint Message Property
        /// </summary>
        /// <param name="hl7Property"></param>
        /// <returns></returns>
        int HL7BluePrintMessagePropertyUpsert(HL7MessagePropertyContainer hl7Property);

        /// <summary>
        ///  Deletes an existing message property
        /// </summary>
        /// <param name="composite"></param>
        /// <returns></returns>
        bool HL7BluePrintMessagePropertyDelete(HL7MessagePropertyContainer composite);

        /// <summary>
        /// Retrieve all the message properties based on the passed in request
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        List<HL7MessagePropertyContainer> HL7BluePrintMessagePropertyRetrieveAll(HL7TemplateRequest request);

        /// <summary>
        /// Retrieve a collection of HL7MessageRenderProperties by the templateId
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        List<HL7MessageRenderPropertyContainer> HL7MessageRenderPropertiesRetrieveByTemplateId(int templateId);

        /// <summary>
        /// Add/Update a HL7MessageRenderProperty
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        int HL7MessageRenderPropertyUpsert(HL7MessageRenderPropertyContainer container);

        /// <summary>
        /// Add/Update a HL7MessageRenderTemplate
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        int HL7MessageRenderTemplateUpsert(HL7MessageRenderTemplateContainer container);

        /// <summary>
        /// Retrieve a HL7MessageRenderTemplate by the templateId
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        HL7MessageRenderTemplateContainer HL7MessageRenderTemplateRetrieveByTemplateId(int templateId);

        /// <summary>
        /// Create a HL7 Queue Item   
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        long HL7MessageQueueInsert(HL7MessageQueueContainer container);

        /// <summary>
        /// Update a HL7 Queue Item   
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        long HL7MessageQueueUpdateStatus(HL7MessageQueueContainer container);

        /// <summary>
        /// Retrieve pending HL7MessageQueueContainers   
        /// </summary>
        /// <returns></returns>
        List<HL7MessageQueueContainer> HL7MessageQueueRetrievePending();

        /// <summary>
        /// Retrieve the number of HL7 messages sent for the last X records
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="last"></param>
        /// <returns></returns>
        List<HL7MessageQueueContainer> HL7MessageQueueRetrieveRecent(int accountId, int last);


        /// <summary>
        /// Insert an HL7 message into the message queue
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        long HL7MessageSentQueueInsert(HL7MessageSentQueueContainer message);

        /// <summary>
        /// Update an acknowledged HL7 message in the message queue
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        bool HL7MessageSentQueueUpdateAcknowledged(string messageId);

        /// <summary>
        /// Retrieve HL7 messages from the sent queue
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<HL7MessageSentQueueContainer> HL7MessageSentQueueRetreive(int accountId);

        /// <summary>
        /// Retrieve metrics for communications
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        HL7CommunicationMetricContainer HL7CommunicationMetrics(int accountId, bool inbound);

        /// <summary>
        /// Queues a pull of one resource type for the account; MarkJobCompleted_PullResources
        /// closes it, and RetrievePendingPullResourceJobs lists jobs not yet completed.
        /// </summary>
        void CreateJob_PullResources(int accountId, int typeId);
        void MarkJobCompleted_PullResources(int accountId, int typeId);
        List<CloudApiPullResourceJobContainer> RetrievePendingPullResourceJobs();
    }
}
