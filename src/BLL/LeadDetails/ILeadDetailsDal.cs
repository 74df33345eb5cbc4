using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LeadDetails {

    /// <summary>
    /// These values differ from LeadTypes for the same kind: ClickToCall is 5 here but 7 in
    /// LeadTypes, and IncomingCall is 7 here but 8 there. Never convert one enum to the other by
    /// number.
    /// </summary>
    public enum LeadOriginTypes {
    ManualEntry=1,
    Web=2,
    EmailMapper=3,
    ImportedLead=4,
    ClickToCall = 5,
    EMR = 6,
    IncomingCall = 7
}

    /// <summary>
    /// Numbering starts at 1. FromAPI=2 has no match in LeadOriginTypes.
    /// </summary>
    public enum LeadTypes {
        ManuallyEntered=1,
        FromAPI=2,
        WebGenerated=3,
        EmailExtracted=4,
        Imported=5,
        EMRGenerated=6,
        ClickToCall=7,
        IncomingCall=8
    }

    /// <summary>
    /// NotSet=0 is the default. The gender int taken by CreateWebLead and InsertFormSubmission can
    /// hold these values.
    /// </summary>
    public enum LeadGenders
    {
        NotSet = 0,
        Male = 1,
        Female = 2
    }

    /// <summary>
    /// Success=1 and Success_notused=2 are successes. Values 3 to 10 are failures on the PELVELIN
    /// side, and 11 to 15 are EMR failures. The numbers are explicit, so reordering the members
    /// does not change them.
    /// </summary>
    public enum LeadCreationStatuses{
        NotProcessed = 0,
        Success = 1,
        Success_notused = 2,
        Failure_General = 3,
        Failure_PELVELINCouldNotCreateTheLead = 4,
        Failure_PELVELINCouldNotCreateTheLead_Database = 5,
        Failure_PELVELINCouldNotCreateTheLead_InvalidAccount = 6,
        Failure_PELVELINCouldNotCreateTheLead_InvalidLeadData = 7,
        Failure_PELVELINCouldNotCreateTheLead_SPAMDetected = 8,
        Failure_PELVELINCouldNotMergeTheLead = 9,
        Failure_PELVELINNotValidLeadInformation = 10,
        Failure_EMRIntegrationNotActive = 11,
        Failure_EMRCouldNotCreateTheLead = 12,
        Failure_EMRNotValidLeadInformation = 13,
        Failure_EMRCouldNotCreateTheAppointment = 14,
        Failure_EMRNotValidAppointmentInformation = 15
    }

    public interface ILeadDetailsDal {

        List<LeadHL7Summary> RetrieveForEMR(int accountId, int messageTypeId);
        /// <summary>
        /// The three FindExistingLead overloads add match fields step by step: phone2 and email,
        /// then hl7Id.
        /// </summary>
        List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone);
        List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress);
        List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id);
        /// <summary>
        /// Takes the same fields as the widest FindExistingLead overload, but returns
        /// duplicate-candidate containers instead.
        /// </summary>
        List<LeadPossibleDuplicateContainer> FindPossibleMatch(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id);
        Results CreateTwilioLead(int accountId, int leadSourceId, int phoneId, string callSid, string firstName, string lastName, string phone, string city, string zipCode, string stateName);
        /// <summary>
        /// The CreateWebLead overloads differ in their trailing parameters: an explicit now
        /// timestamp, doctor and location ids, or appointment details, and one has no leadTypeId at
        /// all.
        /// </summary>
        Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, string procedureData, DateTime dob, int leadTypeId);
        Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, string procedureData, DateTime dob, DateTime now, int leadTypeId);
        /// <summary>
        /// This overload has no leadTypeId.
        /// </summary>
        Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, string procedureData, DateTime dob);
        /// <summary>
        /// Adds now, doctorId and locationId before leadTypeId.
        /// </summary>
        Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, string procedureData ,DateTime dob, DateTime now, int doctorId, int locationId, int leadTypeId);
        /// <summary>
        /// Adds appointment start time, doctor, location and type after leadTypeId.
        /// </summary>
        Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, string procedureData, DateTime dob, int leadTypeId, DateTime appointmentStartTime, int appointmentDoctorId, int appointmentLocationId, int appointmentTypeId);
        /// <summary>
        /// leadPosted sets the lead's time; phonse2 is the second phone number.
        /// </summary>
        Results CreateManualLead(int accountId, int repId, int leadSourceId, int referrerId, string keywords, string firstName, string lastName, string phone, string phonse2, string emailAddress, string comments, DateTime leadPosted);
        
        Results CreateUpdateHL7Lead(LeadDetailsContainer model);
        /// <summary>
        /// Takes an existing leadId and stores a submission for it, with the same fields as the web
        /// lead.
        /// </summary>
        Results InsertFormSubmission(long leadId, int accountId, int leadSourceId, string firstName, string lastName, string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId, string procedureData, int doctorId, int locationId, DateTime dob, DateTime now);
        
        LeadDetails RetrieveByLeadId(long leadId, int accountId);

        LeadDetails RetrieveByHL7Id(string hl7Id, int accountId);
        /// <summary>
        /// A sibling of RetrieveByLeadId that ignores the lead's status.
        /// </summary>
        LeadDetails RetrieveByLeadId_IgnoreStatus(long leadId, int accountId);

        LeadDetails RetrieveLeadByPhoneCallDetails(int accountId, string firstName, string lastName, string phoneNumber);
        /// <summary>
        /// Takes only the phone number, with no accountId, so it is not limited to one account.
        /// </summary>
        long GetLeadIdFromPhone(string From);

        bool CheckLeadDeletionPassword(int accountId, string password);
        /// <summary>
        /// reason and description are both ints.
        /// </summary>
        bool MarkLeadAsDeleted(long leadId, int accountId, int userId, int reason, int description);
        /// <summary>
        /// Bulk form of MarkLeadAsDeleted, with one reason and description for all the leadIds.
        /// </summary>
        bool MarkLeadsAsDeleted(long[] leadIds, int accountId, int userId, int reason, int description);

        /// <summary>
        /// Updates the location of the lead (has a caveat - see SPROC Notes)
        /// </summary>
        /// <param name="leadID">ID of the lead to update</param>
        /// <param name="state">name of the location/state (generic data storage field on lead)</param>
        void UpdateStateOrRegion(long leadID, string state);

        /// <summary>
        /// Caller ID autocomplete
        /// </summary>
        /// <param name="accountId">Account ID</param>
        /// <param name="query">Search string</param>
        /// <returns>List of leads that fit the query</returns>
        List<LeadDetails> Autocomplete(int accountId, string query);

        bool UpdateAssignedRep(long leadID, int repId);
        bool UpdateMaintenanceTable(long leadID, int doctorId, int locationId, DateTime scheduled);

        /// <summary>
        /// leadIds is one string, not an array. dob is nullable; the other fields are the merged
        /// values.
        /// </summary>
        void MergeLeads(string leadIds, string firstName, string lastName, string address, string city, int stateId, string postalCode, string emailAddress, string phone1, string phone2, bool isMale, DateTime? dob, string hl7Id);

        /// <summary>
        /// Paged by pageIndex and pageSize; totalCount returns the full count.
        /// </summary>
        List<LeadDetails> RetrieveByAccountId(int accountId, bool isDeleted, int pageIndex, int pageSize, out int totalCount);
        /// <summary>
        /// leadStatus and consultStatus are raw ints.
        /// </summary>
        void UpdateStatus(long leadId, int leadStatus, int consultStatus);
        void UpdateLeadSource(long leadId, int leadSourceId, int referrerId, string referringUrl, string keywords);
        void UpdateReferredBy(long leadId, int accountId, string referredBy);
        void UpdateByLeadId(long leadId, LeadDetailsContainer container);

        /// <summary>
        /// dob is a non-nullable DateTime here, unlike in MergeLeads.
        /// </summary>
        List<LeadDetails> RetrieveSimilar(int accountId, string firstName, string lastName, string emailAddress, string phone1, string phone2, DateTime dob, string hl7Id);

        /// <summary>
        /// Marks a lead as a possible duplicate of another (existing) lead
        /// </summary>
        /// <param name="accountId">account of the source lead</param>
        /// <param name="leadId">LeadID of the source lead</param>
        /// <param name="dupId">LeadID of the assumed-duplicate lead</param>
        /// <returns>true if the lead was marked, false otherwise</returns>
        bool InsertPossibleDuplicate(int accountId, long leadId, long dupId);

        /// <summary>
        /// Converts a lead to HL7
        /// </summary>
        /// <param name="accountId">the account of the lead to convert</param>
        /// <param name="leadId">id of the PELVELIN lead to convert to HL7</param>
        /// <param name="repId">the rep who is associated with the change</param>
        /// <param name="hl7Id">the HL7 ID of the equivalent tempPatient; leave null (or empty string) to auto-generate</param>
        /// <returns>true if the conversion was a success; false otherwise</returns>
        bool ConvertToHL7(int accountId, long leadId, int repId, string hl7Id);

        /// <summary>
        /// Adds wasAutoPushed to the four-argument ConvertToHL7.
        /// </summary>
        bool ConvertToHL7(int accountId, long leadId, int repId, string hl7Id, bool wasAutoPushed);

        /// <summary>
        /// Removes all HL7 data associated with a lead
        /// </summary>
        /// <param name="leadId">id of the PELVELIN lead to remove association from</param>
        /// <returns>true if the operation was successful; false otherwise</returns>
        bool ResetHL7Data(int accountId, long leadId);

        /// <summary>
        /// Sets or updates a LEAD's email communication preferences
        /// </summary>
        /// <param name="accountId">AccountId of the Lead in question</param>
        /// <param name="leadId">Lead's ID</param>
        /// <param name="doNotEmail">Lead's requested setting</param>
        /// <param name="updateFrom">Who/what updated the information (optional)</param>
        /// <returns>True if the user has been flagged successfully; otherwise false.</returns>
        bool SetLeadEmailCommunicationPreference(int accountId, long leadId, bool doNotEmail, string updateFrom);

        /// <summary>
        /// Sets or updates a LEAD's text communication preferences
        /// </summary>
        /// <param name="accountId">AccountId of the Lead in question</param>
        /// <param name="leadId">Lead's ID</param>
        /// <param name="doNotText">Lead's requested setting</param>
        /// <param name="updateFrom">Who/what updated the information (optional)</param>
        /// <returns>True if the user has been flagged successfully; otherwise false.</returns>
        bool SetLeadTextCommunicationPreference(int accountId, long leadId, bool doNotText, string updateFrom);

        LeadCommPreferences RetrieveCommPreferencesByLeadId(long leadId, int accountId);
        /// <summary>
        /// Add and update in one call; returns a long id.
        /// </summary>
        long LeadCommPreference_AddUpdate(LeadCommPreferenceContainer container);
        LeadDetailsView RetrieveDetailsViewByLeadId(long leadId, int accountId);
        void UpdateLead(PersistDetailsContainer container);
        void UpdateMergedLead(MergedLeadContainer container);
        bool PushToEMR( long leadId, int repId);
        LeadMaintenanceTableContainer RetrieveMaintenanceData(long leadId);
        void UpdateMaintenanceData(LeadMaintenanceTableContainer model);
        void UpdateConsultationDate(long leadId, DateTime timestamp);
        void UpdateResponseTime(long leadId, int responseTime);
        void UpdateAttachDocument(long leadId, string documentName);
        void UpdateClickToCallDefaultNo(int RepId, string DefaultNo);
        /// <summary>
        /// leadId is an int here, while most lead methods take a long.
        /// </summary>
        List<NotQualifiedLeadContainer> NotQualifiedLead(int leadId, int accountId, int Status, int PageNo, int Records, string FromDate, string ToDate,string SortBy,string SortType, string CustomerName);
        long UpdateLeadDetails(updateleadContainer UpdateleadContainer);
        long UpdateLeadDetailsForAppointment(updateleadAppointmentContainer updateleadAppointmentContainer);
        long UpdateLeadDetailsForReminder(updateleadReminderContainer updateleadReminderContainer);
        /// <summary>
        /// LeadId is an int here too.
        /// </summary>
        void UpdateLeadDetailsForProcedure(int LeadId, string Procedures);
        List<ProcedureCompletedLeadSearchContainer> ProcedureCompletedLeadSearch(int accountId, string FromDate, string ToDate, string CustomerName);
        List<HTMLEncodeDecodeContainer> GetHTMLEncodeDecode();
    }
}

namespace PELVELIN.BLL.LeadDetails
{
    /// <summary>
    /// The lead type of a lead requested through a web form (LeadOriginTypes.Web).
    /// </summary>
    public enum LeadTypeEnum
    {
        Request = LeadOriginTypes.Web
    }
}
