/*
 * Declares HL7 enums and the contract for three queues: HL7 query items that are inserted, counted
 * and marked sent; cloud lead push items that are marked in process, sent, not sent or requeued;
 * and detected appointment confirmations that are inserted, listed and marked processed.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.HL7QueueItem {
    /// <summary>
    /// No member is 0, so default(HL7EntityTypes) names neither Lead nor Appointment.
    /// </summary>
    public enum HL7EntityTypes {
        Lead=1,
        Appointment=2
    }

    /// <summary>
    /// Unknown is 0 and the rest count up by position, so New_Patient is 1 and
    /// PullData_IndividualAppt is 11.
    /// </summary>
    public enum HL7MessageTypes {
        Unknown = 0,
        New_Patient,
        PullData_Users,
        PullData_Providers,
        PullData_Locations,
        PullData_Procedures,
        PullData_LeadSources,
        PullData_Revenue,
        PullData_Revenue_Paginated,
        PullData_Birthdays,
        PullData_IndividualLead,
        PullData_IndividualAppt,
    }

    public enum AppointmentConfirmationStatus
    {
        Unknown = 0,
        Confirmed = 1,
        DidNotConfirm = 2,
        LeftMessage = 3
    }

    public interface IHL7QueueItemDal {
        int Insert(HL7QueueItemContainer container);
        int IncreaseSentCount(int accountId, long entityId, int messageTypeId);
        bool MarkSent(int accountId, long queueId);
        bool MarkSent(int accountId, string hl7MessageId);
        bool MarkSent(string hl7MessageId);
        HL7QueueItem RetrievePushedQueries(int accountId);
        HL7QueueItem RetrieveQueryByHL7Id(int accountId, string hl7MessageId);
        List<LeadPushItemContainer> RetrieveCloudPushRequests();
        long InsertLeadPushItem(int accountId, long leadId, int userId);
        long InsertLeadPushItem(int accountId, long leadId, int userId, long apptQueueId);
        bool MarkCloudSent(int accountId, long queueId);
        bool MarkCloudNotSent(int accountId, long queueId);
        bool MarkCloudRequeued(LeadPushItemContainer item);
        /// <summary>
        /// This is the only member that accepts a processId. LeadPushItemRetrieveProcessId reads a
        /// string back under the same accountId and queueId key.
        /// </summary>
        bool MarkCloudInProcess(int accountId, long queueId, string processId);
        string LeadPushItemRetrieveProcessId(int accountId, long queueId);
        List<AppointmentConfirmationDetectedContainer> RetrieveDetectedAppointmentConfirmations();
        long InsertAppointmentConfirmationDetected(AppointmentConfirmationDetectedContainer appointmentConfirmationDetails);
        bool MarkAppointmentConfirmationAsProcessed(int accountId, long confirmationRequestId);
    }
}
