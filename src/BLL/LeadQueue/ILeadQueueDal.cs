using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LeadQueue {
    /// <summary>
    /// No values given, so Location=0 through Doctors=3.
    /// </summary>
    public enum UniqueItemTypes
    {
        Location,
        Procedure,
        AppointmentType,
        Doctors
    }
    /// <summary>
    /// Only Unknown is given a value, so the rest count up from it: NewAppointment_SIUS12=1 through
    /// DeletedAppointment_SIUS17=25. The suffix is an HL7 event name, not the stored number. New
    /// members must go at the end, or every later value shifts.
    /// </summary>
    public enum HL7QMessageTypes {
        Unknown = 0,
        NewAppointment_SIUS12,
        RescheduleAppointment_SIUS13,
        UpdatedAppointment_SIUS14,
        CancelledAppointment_SIUS15,
        NewPatient_ADT04,
        UpdatedPatient_ADT08,
        BlockedSchedule_SIUS23,
        UnblockedSchedule_SIUS24,
        NewDocument_MDMT02,
        UpdatedDocument_MDMT08,
        DocumentStatusChanged_MDMT04,
        ObservationResult_ORUR01,
        DischargedPatient_ADTA03,
        AdmittedPatient_ADTA01,
        TransferredPatient_ADTA02,
        PreadmittedPatient_ADTA05,
        CancelPreAdmittedPatient_ADTA11,
        CancelTransferredPatient_ADTA12,
        CancelDischargedPatient_ADTA13,
        OrderMessage_ORMO01,
        AddPerson_ADTA28,
        DeletePerson_ADTA29,
        UpdatePerson_ADTA31,
        PostFinancialTransaction_DFTP03,
        DeletedAppointment_SIUS17
    }

    public interface ILeadQueueDal {
        /// <summary>
        ///     Inserts HL7 Message into PELVELIN's LeadQueue  "New_Patient", "Update_Patient" "Update_Appointment"
        /// </summary>
        /// <param name="lead">LeadQueueContainer with data stored</param>
        /// <returns>true if the item was inserted; false otherwise</returns>
        bool InsertLeadData(LeadQueueContainer lead);

        /// <summary>
        /// Retreives items where status is "Pending" (no priority/ordering on the query)
        /// </summary>
        /// <returns>list of LeadQueue items</returns>
        List<LeadQueue> RetrieveLeadDataForProcessing();

        /// <summary>
        /// Flags the item as processed (inside the DAL object)
        /// </summary>
        /// <param name="lead">A LeadQueueContainer with the Id, AccountId</param>
        bool MarkLeadQueueAsProcessed(LeadQueueContainer lead);

        /// <summary>
        /// Flags the item as processed (inside the DAL object)
        /// </summary>
        /// <param name="lead">A LeadQueue object with the Id, AccountId</param>
        bool MarkLeadQueueAsProcessed(LeadQueue lead);

        /// <summary>
        /// Retrieves the status of this HL7 message (processed/in process/error)
        /// </summary>
        /// <param name="lead">Lead container with ID and AccountID</param>
        /// <returns>true if the item is processed; false otherwise</returns>
        bool CheckStatus(LeadQueueContainer lead);

        /// <summary>
        /// Retrieves the status of this HL7 message (processed/in process/error)
        /// </summary>
        /// <param name="lead">Lead object with ID and AccountID</param>
        /// <returns>true if the item is processed; false otherwise</returns>
        bool CheckStatus(LeadQueue lead);
        /// <summary>
        /// Filters with the search container and returns the total match count through totalCount.
        /// </summary>
        List<LeadQueue> Query(HL7QuerySearchContainer container, out int totalCount);
        List<LeadQueue> RetrieveLastTenMessages(int accountId);
        /// <summary>
        /// Looks up the latest message by the appointment's HL7 id within one account.
        /// </summary>
        LeadQueue RetrieveLastHL7MessageForAppointment(int accountId, string appointmentHL7Id);
        void ResetHL7Message(int accountId, long messageId);

        /// <summary>
        /// InsertRevenueQueueItem and RevenueQueueInsert take different containers.
        /// </summary>
        long InsertRevenueQueueItem(RevenueQueueContainer container);
        RevenueQueueContainer RetrieveRevenueQueueItemByHL7Id(int accountId, string hl7RevenueId);

        List<RevenueQueueContainer> RetrieveRevenueQueueItemsByAccountId(int accountId);
        /// <summary>
        /// Deletes all revenue queue items of the account and returns an int.
        /// </summary>
        int DeleteRevenueQueueItemsByAccountId(int accountId);

        List<UniqueItemContainer> RetrieveUniqueProcedures(int accountId);
        List<UniqueItemContainer> RetrieveUniqueAppointmentTypes(int accountId);
        List<UniqueItemContainer> RetrieveUniqueLocations(int accountId);
        List<UniqueItemContainer> RetrieveUniqueDoctors(int accountId);
        long RevenueQueueInsert(RevenueQueueTransactionContainer container);
        /// <summary>
        /// revenueQueueStatus is a raw int.
        /// </summary>
        bool RevenueQueueUpdateStatus(long queueId, int revenueQueueStatus);
        List<RevenueQueueTransactionContainer> RevenueQueueRetreivePending();
        long WebApiInsert(WebApiLeadContainer container);
        /// <summary>
        /// isSPAM and the processing messages are stored when the item is marked processed.
        /// </summary>
        bool WebApiMarkAsProcess(long queueId, bool isSPAM, string procesingMessages);
        List<WebApiLeadContainer> WebApiRetrievePending();
        WebApiLeadContainer RetrieveById(long id);
    }
}
