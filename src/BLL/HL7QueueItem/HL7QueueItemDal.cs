/*
 * Instance adapter that implements IHL7QueueItemDal over the static HL7QueueItem methods, so
 * callers can work through the interface instead of the statics. Every member forwards its
 * arguments and returns the static result unchanged, and the class holds no state. Two members add
 * a default: the string-only MarkSent supplies account id 0, and the three-argument
 * InsertLeadPushItem supplies appointment queue id 0.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.HL7QueueItem
{
    public class HL7QueueItemDal : IHL7QueueItemDal
    {
        public int Insert(PELVELIN.DAL.HL7QueueItemContainer container)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.Insert(container);
        }

        public int IncreaseSentCount(int accountId, long entityId, int messageTypeId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.IncreaseSentCount(accountId, entityId, messageTypeId);
        }

        /// <summary>
        /// The MarkSent overloads here mirror the static ones: they select by account and HL7
        /// message id, by account and queue id, or by HL7 message id alone.
        /// </summary>
        public bool MarkSent(int accountId, string hl7MessageId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.MarkSent(accountId, hl7MessageId);
        }

        public bool MarkSent(int accountId, long queueId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.MarkSent(accountId, queueId);
        }

        /// <summary>
        /// Calls the two-argument static overload with 0 directly; the static single-argument
        /// MarkSent does the same, so both routes reach the data layer with account id 0.
        /// </summary>
        public bool MarkSent(string hl7MessageId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.MarkSent(0, hl7MessageId);
        }

        /// <summary>
        /// Returns null whenever the data layer yields a null container, because the static method
        /// maps a null container to null.
        /// </summary>
        public PELVELIN.BLL.HL7QueueItem.HL7QueueItem RetrievePushedQueries(int accountId)
        {
            return HL7QueueItem.RetrievePushedQueries(accountId);
        }

        public PELVELIN.BLL.HL7QueueItem.HL7QueueItem RetrieveQueryByHL7Id(int accountId, string hl7MessageId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.RetrieveQueryByHL7Id(accountId, hl7MessageId);
        }

        public List<PELVELIN.DAL.LeadPushItemContainer> RetrieveCloudPushRequests()
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.RetrieveCloudPushRequests();
        }

        /// <summary>
        /// Overload without an appointment queue id: it passes 0 as apptQueueId to the
        /// four-argument static method, so both overloads reach the same data layer insert.
        /// </summary>
        public long InsertLeadPushItem(int accountId, long leadId, int userId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.InsertLeadPushItem(accountId, leadId, userId, 0);
        }

        public long InsertLeadPushItem(int accountId, long leadId, int userId, long apptQueueId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.InsertLeadPushItem(accountId, leadId, userId, apptQueueId);
        }

        public bool MarkCloudSent(int accountId, long queueId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.MarkCloudSent(accountId, queueId);
        }

        public bool MarkCloudNotSent(int accountId, long queueId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.MarkCloudNotSent(accountId, queueId);
        }

        public bool MarkCloudRequeued(PELVELIN.DAL.LeadPushItemContainer item)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.MarkCloudRequeued(item);
        }

        public bool MarkCloudInProcess(int accountId, long queueId, string processId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.MarkCloudInProcess(accountId, queueId, processId);
        }

        public string LeadPushItemRetrieveProcessId(int accountId, long queueId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.LeadPushItemRetrieveProcessId(accountId, queueId);
        }

        /// <summary>
        /// The appointment confirmation members only forward to the statics; the insert returns the
        /// data layer's long and the mark call returns its bool.
        /// </summary>
        public List<PELVELIN.DAL.AppointmentConfirmationDetectedContainer> RetrieveDetectedAppointmentConfirmations()
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.RetrieveDetectedAppointmentConfirmations();
        }

        public long InsertAppointmentConfirmationDetected(PELVELIN.DAL.AppointmentConfirmationDetectedContainer appointmentConfirmationDetails)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.InsertAppointmentConfirmationDetected(appointmentConfirmationDetails);
        }

        public bool MarkAppointmentConfirmationAsProcessed(int accountId, long confirmationRequestId)
        {
            return PELVELIN.BLL.HL7QueueItem.HL7QueueItem.MarkAppointmentConfirmationAsProcessed(accountId, confirmationRequestId);
        }
    }
}
