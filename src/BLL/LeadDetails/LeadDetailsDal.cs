namespace PELVELIN.BLL.LeadDetails
{
    using System;
    using System.Collections.Generic;
    using PELVELIN.DAL;

    /// <summary>
    /// Contact flags for a single lead. The general email, text and voice flags sit alongside
    /// separate transactional and marketing flags for each channel, and each flag is stored
    /// independently.
    /// </summary>
    public class LeadCommPreferences
    {
        public long LeadId { get; set; }
        public string CellPhone { get; set; }
        public string EmailAddress { get; set; }

        /// <summary>
        /// Indicates if the lead is ok to email
        /// </summary>
        public bool OkayToEmail { get; set; }

        /// <summary>
        /// Indicates if the lead is ok to text
        /// </summary>
        public bool OkayToText { get; set; }

        /// <summary>
        /// Indicates if the lead is ok to call through voice
        /// </summary>
        public bool OkayToVoice { get; set; }

        public bool OkayToEmail_Transactional { get; set; }
        public bool OkayToEmail_Marketing { get; set; }
        public bool OkayToText_Transactional { get; set; }
        public bool OkayToText_Marketing { get; set; }
        public bool OkayToVoice_Transactional { get; set; }
        public bool OkayToVoice_Marketing { get; set; }
    }


    /// <summary>
    /// Carries only a lead id.
    /// </summary>
    public class LeadIdsByPhoneNo
    {
        public long LeadId { get; set; }
    }


    /// <summary>
    /// Each member forwards to the matching static method on LeadDetails. Results, nulls and
    /// exceptions pass through unchanged, apart from the few members that add their own logic.
    /// </summary>
    public class LeadDetailsDal : ILeadDetailsDal
    {
        /// <summary>
        /// Retrieves all the records by the message type 
        /// so that if it is a procedure performed push the details to the EMR system otherwise ignore
        /// </summary>
        public List<LeadHL7Summary> RetrieveForEMR(int accountId, int messageTypeId)
        {
            return LeadDetails.FindPushedEMREntities(accountId, messageTypeId);
        }

        /// <summary>
        /// Searches for a lead by its details and returns all the leads
        /// </summary>
        public List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone)
        {
            return LeadDetails.FindExistingLead(accountId, firstName, lastName, phone);
        }

        /// <summary>
        /// Searches for a lead by its details and returns all the leads
        /// </summary>
        public List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress)
        {
            return LeadDetails.FindExistingLead(accountId, firstName, lastName, phone, phone2, emailAddress);
        }

        /// <summary>
        /// Searches for a lead by its details and returns all the leads
        /// </summary>
        public List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id)
        {
            return LeadDetails.FindExistingLead(accountId, firstName, lastName, phone, phone2, emailAddress, hl7Id);
        }

        /// <summary>
        /// Searches for a possible duplicate lead by its details and returns all the leads
        /// </summary>
        public List<LeadPossibleDuplicateContainer> FindPossibleMatch(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id)
        {
            return LeadDetails.FindPossibleMatch(accountId, firstName, lastName, phone, phone2, emailAddress, hl7Id);
        }

        /// <summary>
        /// Creates a new lead in the sales intelligence system with the twilio details
        /// </summary>
        public Results CreateTwilioLead(int accountId, int leadSourceId, int phoneId, string callSid, string firstName, string lastName,
                                                       string phone, string city, string zipCode, string stateName)
        {
            // The trailing argument is always 0 here, so callers of this overload cannot supply
            // it.
            return LeadDetails.CreateTwilioLead(accountId, leadSourceId, phoneId, callSid, firstName, lastName, phone, city,
                                                                        zipCode, stateName, 0);
        }

        /// <summary>
        /// Creates a new lead in the sales intelligence system with the web form details
        /// ADD Appointment Request
        /// </summary>
        public Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone,
                                                    string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments,
                                                    int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId,
                                                    string procedureData, DateTime dob, DateTime now, int doctorId, int locationId, int leadTypeId)
        {
            // The lead type passed on is always LeadTypeEnum.Request, whatever leadTypeId the
            // caller supplies.
            return LeadDetails.CreateWebLead(accountId, leadSourceId, firstName, lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender, referrerId,
                                                            referrerUrl, keywords, gclid, repId, procedureData, dob, now, doctorId, locationId, (int)LeadTypeEnum.Request);
        }

        /// <summary>
        /// Creates a new lead in the sales intelligence system with the web form details
        /// </summary>
        public Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone,
                                                    string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments,
                                                    int gender, int referrerId, String referrerUrl, string keywords, string gclid, int repId,
                                                    string procedureData, DateTime dob, DateTime now, int leadTypeId)
        {
            // The value of now and the leadTypeId argument are not forwarded. The lead type sent
            // is always LeadTypeEnum.Request.
            return LeadDetails.CreateWebLead(accountId, leadSourceId, firstName, lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments,
                                                            gender, referrerId,
                                                            referrerUrl, keywords, gclid, repId, procedureData, dob, (int)LeadTypeEnum.Request);
        }


        /// <summary>
        /// Creates a new lead in the sales intelligence system with the web form details
        /// </summary>
        public Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone,
                                                    string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments,
                                                    int gender, int referrerId, String referrerUrl, string keywords, string gclid, int repId,
                                                    string procedureData, DateTime dob, int leadTypeId)
        {
            // The lead type sent is always LeadTypeEnum.Request, whatever leadTypeId the caller
            // supplies.
            return LeadDetails.CreateWebLead(accountId, leadSourceId, firstName, lastName, phone, phone2, emailAddress,
                                                            address, city, zipCode, stateName, comments, gender, referrerId,
                                                            referrerUrl, keywords, gclid, repId, procedureData, dob, (int)LeadTypeEnum.Request);
        }

        /// <summary>
        /// Creates a new lead in the sales intelligence system with the web form details
        /// </summary>
        public Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone,
                                                    string phone2, string emailAddress, string address, string city, string zipCode, string stateName, string comments,
                                                    int gender, int referrerId, String referrerUrl, string keywords, string gclid, int repId,
                                                    string procedureData, DateTime dob)
        {
            // This overload passes no lead type at all, so LeadDetails applies its own handling
            // for that case.
            return LeadDetails.CreateWebLead(accountId, leadSourceId, firstName, lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments,
                                                            gender, referrerId,
                                                            referrerUrl, keywords, gclid, repId, procedureData, dob);
        }


        /// <summary>
        /// Create web lead with extra details for appointment
        /// </summary>
        public Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName, string phone, string phone2, string emailAddress, string address, string city, 
                                                                    string zipCode, string stateName, string comments, int gender, int referrerId, String referrerUrl, string keywords, string gclid, int repId, 
                                                                    string procedureData, DateTime dob, int leadTypeId, DateTime appointmentStartTime, int appointmentDoctorId, int appointmentLocationId, int appointmentTypeId)
        {
            // This is the only web overload that forwards the caller's leadTypeId unchanged,
            // together with the appointment time, doctor, location and type.
            return LeadDetails.CreateWebLead(accountId, leadSourceId, firstName, lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender, referrerId,
                                            referrerUrl, keywords, gclid, repId, procedureData, dob, leadTypeId, appointmentStartTime, appointmentDoctorId, appointmentLocationId, appointmentTypeId);
        }

        /// <summary>
        /// Creates a new lead in the sales intelligence system through manual entry
        /// </summary>
        public Results CreateManualLead(int accountId, int repId, int leadSourceId, int referrerId, string keywords,
                                                        string firstName, string lastName, string phone, string phone2,
                                                        string emailAddress, string comments, DateTime leadPosted)
        {
            return LeadDetails.CreateManualLead(accountId, repId, leadSourceId, referrerId, keywords, firstName, lastName,
                                                                phone, phone2, emailAddress, comments, leadPosted);
        }

        /// <summary>
        /// Creates a new lead in the sales intelligence system through hl7 message
        /// </summary>
        public Results CreateUpdateHL7Lead(LeadDetailsContainer model)
        {
            // The account id is taken from the model itself, so the model's AccountId must already
            // be set before this is called.
            return LeadDetails.CreateUpdateHL7Lead(model.AccountId, model);
        }

        /// <summary>
        /// Inserts a new lead when a web form is re-submitted
        /// </summary>
        public Results InsertFormSubmission(long leadId, int accountId, int leadSourceId, string firstName, string lastName,
                                                            string phone, string phone2, string emailAddress, string address, string city,
                                                            string zipCode, string stateName, string comments, int gender, int referrerId,
                                                            string referrerUrl, string keywords, string gclid, int repId, string procedureData,
                                                            int doctorId, int locationId, DateTime dob, DateTime now)
        {
            return LeadDetails.InsertFormSubmission(leadId, accountId, leadSourceId, firstName, lastName, phone, phone2,
                                                                    emailAddress, address, city, zipCode, stateName, comments, gender, referrerId,
                                                                    referrerUrl, keywords, gclid, repId, procedureData, doctorId, locationId, dob, now);
        }

        /// <summary>
        /// Returns the lead by its lead ID
        /// </summary>
        public LeadDetails RetrieveByLeadId(long leadId, int accountId)
        {
            return LeadDetails.RetrieveByLeadId(leadId, accountId);
        }


        /// <summary>
        /// Returns the lead by its HL7 ID
        /// </summary>
        public LeadDetails RetrieveByHL7Id(string hl7Id, int accountId)
        {
            return LeadDetails.RetrieveByHL7Id(hl7Id, accountId);
        }

        /// <summary>
        /// Returns the lead by its lead ID Ignoring Lead Status
        /// </summary>
        public LeadDetails RetrieveByLeadId_IgnoreStatus(long leadId, int accountId)
        {
            return LeadDetails.RetrieveByLeadId_IgnoreStatus(leadId, accountId);
        }

        /// <summary>
        /// Returns a lead by its FirstName, LastName and PastPhone number
        /// </summary>
        public LeadDetails RetrieveLeadByPhoneCallDetails(int accountId, string firstName, string lastName,
                                                                                      string phoneNumber)
        {
            return LeadDetails.RetrieveLeadByPhoneCallDetails(accountId, firstName, lastName, phoneNumber);
        }

        /// <summary>
        /// Returns the lead id by its twilio phone number
        /// </summary>
        public long GetLeadIdFromPhone(string From)
        {
            // Only the phone number is used for the lookup; no account id is passed.
            return LeadDetails.GetLeadIdFromPhone(From);
        }

        /// <summary>
        /// Checks if the password is correct when deleting a lead
        /// </summary>
        public bool CheckLeadDeletionPassword(int accountId, string password)
        {
            return LeadDetails.CheckLeadDeletionPassword(accountId, password);
        }

        /// <summary>
        /// Marks the lead to be deleted
        /// </summary>
        public bool MarkLeadAsDeleted(long leadId, int accountId, int userId, int reason, int description)
        {
            return LeadDetails.MarkLeadAsDeleted(leadId, accountId, userId, reason, description);
        }

        /// <summary>
        /// Mark leads as deleted
        /// </summary>
        public bool MarkLeadsAsDeleted(long[] leadIds, int accountId, int userId, int reason, int description)
        {
            // The result starts as true and turns false when a lead is not marked deleted; every
            // lead id is processed even after that. An empty array therefore returns true without
            // making any calls.
            var status = true;

            foreach (var leadId in leadIds)
            {
                if (!LeadDetails.MarkLeadAsDeleted(leadId, accountId, userId, reason, description))
                {
                    status = false;
                }
            }

            return status;
        }

        /// <summary>
        /// Updates the state or region of the lead
        /// </summary>
        public void UpdateStateOrRegion(long leadID, string state)
        {
            LeadDetails.UpdateStateOrRegion(leadID, state);
        }

        /// <summary>
        /// Updates the status of the lead
        /// </summary>
        public void UpdateStatus(long leadId, int leadStatus, int consultStatus)
        {
            LeadDetails.UpdateStatus(leadId, leadStatus, consultStatus);
        }


        /// <summary>
        /// Sets the email preference for the lead
        /// </summary>
        public bool SetLeadEmailCommunicationPreference(int accountId, long leadId, bool doNotEmail, string updateFrom)
        {
            return LeadDetails.SetLeadEmailCommunicationPreference(accountId, leadId, doNotEmail, updateFrom);
        }

        /// <summary>
        /// Sets the text preference for the lead
        /// </summary>
        public bool SetLeadTextCommunicationPreference(int accountId, long leadId, bool doNotText, string updateFrom)
        {
            return LeadDetails.SetLeadTextCommunicationPreference(accountId, leadId, doNotText, updateFrom);
        }


        /// <summary>
        /// Updates the lead source of the lead
        /// </summary>
        public void UpdateLeadSource(long leadId, int leadSourceId, int referrerId, string referringUrl, string keywords)
        {
            LeadDetails.UpdateLeadSource(leadId, leadSourceId, referrerId, referringUrl, keywords);
        }


        /// <summary>
        /// Updates the lead referred by details
        /// </summary>
        public void UpdateReferredBy(long leadId, int accountId, string referredBy)
        {
            LeadDetails.UpdateReferredBy(leadId, accountId, referredBy);
        }

        /// <summary>
        /// Return leads records based on the query supplied, for autocomplete search
        /// </summary>
        public List<LeadDetails> Autocomplete(int accountId, string query)
        {
            return LeadDetails.Autocomplete(accountId, query);
        }

        /// <summary>
        /// Updates the rep a lead is assigned to
        /// </summary>
        public bool UpdateAssignedRep(long leadID, int repId)
        {
            return LeadDetails.UpdateAssignedRep(leadID, repId);
        }


        /// <summary>
        /// Updates the lead maintenance details for the lead
        /// </summary>
        public bool UpdateMaintenanceTable(long leadID, int doctorId, int locationId, DateTime scheduled)
        {
            return LeadDetails.UpdateLeadMaintenanceTable(leadID, doctorId, locationId, scheduled);
        }


        /// <summary>
        /// Merge multiple leads into one
        /// </summary>
        public void MergeLeads(
            string leadIds, string firstName, string lastName, string address, string city, int stateId,
            string postalCode, string emailAddress, string phone1, string phone2,
            bool isMale, DateTime? dob, string hl7Id)
        {
            // The merge runs only when splitting on '|' yields at least two entries; otherwise the
            // call does nothing and raises no error. For example, "12|34" splits into two entries
            // and merges, while "12" splits into one and is ignored. A trailing separator, as in
            // "12|", still counts as two entries because Split keeps the empty last item. leadIds
            // must not be null, or Split throws.
            if (leadIds.Split("|".ToCharArray()).Length >= 2)
                LeadDetails.MergeLeads(leadIds, firstName, lastName, address, city, stateId, postalCode, emailAddress, phone1,
                                                            phone2, isMale, dob, hl7Id);
        }


        /// <summary>
        /// Returns all the leads in the system by account id
        /// </summary>
        public List<LeadDetails> RetrieveByAccountId(int accountId, bool isDeleted, int pageIndex, int pageSize,
                                                                                 out int totalCount)
        {
            // totalCount is filled in by LeadDetails for the paging inputs given.
            return LeadDetails.RetrieveByAccountId(accountId, isDeleted, pageIndex, pageSize, out totalCount);
        }

        /// <summary>
        /// Updates the lead details 
        /// </summary>
        public void UpdateByLeadId(long leadId, LeadDetailsContainer container)
        {
            LeadDetails.UpdateByLeadId(leadId, container);
        }


        /// <summary>
        /// Returns similar leads (possible duplicates)
        /// </summary>
        public List<LeadDetails> RetrieveSimilar(int accountId, string firstName, string lastName, string emailAddress,
                                                                           string phone1, string phone2, DateTime dob, string hl7Id)
        {
            return LeadDetails.RetrieveSimilar(accountId, firstName, lastName, emailAddress, phone1, phone2, dob, hl7Id);
        }

        /// <summary>
        /// Mark two leads as possible duplicates
        /// </summary>
        public bool InsertPossibleDuplicate(int accountId, long leadId, long dupId)
        {
            return LeadDetails.InsertPossibleDuplicate(accountId, leadId, dupId);
        }


        /// <summary>
        /// Upgrades the Consult to a Procedure
        /// </summary>
        public bool ConvertToHL7(int accountId, long leadId, int repId, string hl7Id)
        {
            // This overload always records wasAutoPushed as false.
            return LeadDetails.ConvertToHL7(accountId, leadId, repId, hl7Id, false);
        }

        /// <summary>
        /// Upgrades the Consult to a Procedure
        /// </summary>
        public bool ConvertToHL7(int accountId, long leadId, int repId, string hl7Id, bool wasAutoPushed)
        {
            return LeadDetails.ConvertToHL7(accountId, leadId, repId, hl7Id, wasAutoPushed);
        }

        /// <summary>
        /// Removes the HL7 information associated with this lead
        /// </summary>
        public bool ResetHL7Data(int accountId, long leadId)
        {
            return LeadDetails.ResetHL7Data(accountId, leadId);
        }

        public LeadCommPreferences RetrieveCommPreferencesByLeadId(long leadId, int accountId)
        {
            // The lead id and the account id are passed together, so the lookup is scoped to that
            // account.
            return LeadDetails.RetrieveCommPreferencesByLeadId(leadId, accountId);
        }

        public long LeadCommPreference_AddUpdate(LeadCommPreferenceContainer container)
        {
            // The container is passed as is, and the long that comes back is returned unchanged.
            return LeadDetails.LeadCommPreference_AddUpdate(container);
        }

        /// <summary>
        /// Retrieves the details view for a lead
        /// </summary>
        public LeadDetailsView RetrieveDetailsViewByLeadId(long leadId, int accountId)
        {
            return LeadDetails.RetrieveDetailsViewByLeadId(leadId, accountId);
        }

        /// <summary>
        /// Updates the details of the lead
        /// </summary>
        public void UpdateLead(PersistDetailsContainer container)
        {
            LeadDetails.UpdateLead(container);
        }

        public void UpdateMergedLead(MergedLeadContainer container)
        {
            LeadDetails.UpdateMergedLead(container);
        }

        /// <summary>
        /// PUSH TO EMR
        /// </summary>
        public bool PushToEMR(long leadId, int repId)
        {
            return LeadDetails.PushToEMR(leadId, repId);
        }

        /// <summary>
        /// Retrieves maintenance data for a lead
        /// </summary>
        public LeadMaintenanceTableContainer RetrieveMaintenanceData(long leadId)
        {
            return LeadDetails.RetrieveMaintenanceData(leadId);
        }

        public void UpdateMaintenanceData(LeadMaintenanceTableContainer model)
        {
            LeadDetails.UpdateMaintenanceData(model);
        }


        /// <summary>
        /// Updates the consultation date in the lead maintenance table
        /// </summary>
        public void UpdateConsultationDate(long leadId, DateTime timestamp)
        {
            LeadDetails.UpdateConsultationDate(leadId, timestamp);
        }


        /// <summary>
        /// Updates the responseTime in the lead maintenancetable
        /// </summary>
        public void UpdateResponseTime(long leadId, int responseTime)
        {
            LeadDetails.UpdateResponseTime(leadId, responseTime);
        }

        /// <summary>
        /// Updates the attach document
        /// </summary>
        public void UpdateAttachDocument(long leadId, string documentName)
        {
            LeadDetails.UpdateAttachDocument(leadId, documentName);
        }

        /// <summary>
        /// Updates the Default for Click to Call
        /// </summary>
        public void UpdateClickToCallDefaultNo(int RepId, string DefaultNo)
        {
            LeadDetails.UpdateClickToCallDefaultNo(RepId, DefaultNo);
        }

        public List<NotQualifiedLeadContainer> NotQualifiedLead(int leadId, int accountId, int Status, int PageNo, int Records, string FromDate, string ToDate, string SortBy, string SortType, string CustomerName)
        {
            // Dates are passed as strings, along with the sort column and sort direction; any
            // parsing or validation is left to LeadDetails.
            return LeadDetails.NotQualifiedLead(leadId,accountId,Status, PageNo, Records, FromDate, ToDate, SortBy, SortType, CustomerName);
        }

        public long UpdateLeadDetails(updateleadContainer UpdateleadContainer)
        {
            return LeadDetails.UpdateLeadDetails(UpdateleadContainer);
        }

        public long UpdateLeadDetailsForAppointment(updateleadAppointmentContainer updateleadAppointmentContainer)
        {
            return LeadDetails.UpdateLeadDetailsForAppointment(updateleadAppointmentContainer);
        }

        public long UpdateLeadDetailsForReminder(updateleadReminderContainer updateleadReminderContainer)
        {
            return LeadDetails.UpdateLeadDetailsForReminder(updateleadReminderContainer);
        }

        public void UpdateLeadDetailsForProcedure(int LeadId , string Procedures)
        {
            // The procedure list is passed through as a single string.
            LeadDetails.UpdateLeadDetailsForProcedure(LeadId, Procedures);
        }

        public List<ProcedureCompletedLeadSearchContainer> ProcedureCompletedLeadSearch(int accountId, string FromDate, string ToDate, string CustomerName) 
        {
            return LeadDetails.ProcedureCompletedLeadSearch(accountId, FromDate, ToDate, CustomerName);
        }

        public List<HTMLEncodeDecodeContainer> GetHTMLEncodeDecode()
        {
            return LeadDetails.GetHTMLEncodeDecode();
        }
    }
}
