/*
 * Exposes lead-queue, revenue-queue, web-API-lead and unique-item operations through an instance
 * that implements ILeadQueueDal, holding no state and adding no logic of its own. Every member
 * except RetrieveRevenueQueueItemByHL7Id passes its arguments unchanged to a static method of the
 * LeadQueue class and returns that method's result. That one member calls SiteProvider.LeadQueue
 * directly. The overloads that take a LeadQueue object first turn it into a LeadQueueContainer
 * with LeadQueue.GetLeadQueueContainerFromLeadQueue, so both forms reach the same static method.
 */
using System.Collections.Generic;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LeadQueue
{
    /// <summary>
    /// Has no fields, so any instance behaves the same, and code written against ILeadQueueDal
    /// reaches the static LeadQueue methods through it.
    /// </summary>
    public class LeadQueueDal : ILeadQueueDal
    {
        public bool InsertLeadData(LeadQueueContainer lead)
        {
            return PELVELIN.BLL.LeadQueue.LeadQueue.InsertLeadData(lead);
        }

        public List<PELVELIN.BLL.LeadQueue.LeadQueue> RetrieveLeadDataForProcessing()
        {
            return PELVELIN.BLL.LeadQueue.LeadQueue.RetrieveLeadDataForProcessing();
        }

        public bool MarkLeadQueueAsProcessed(LeadQueueContainer lead)
        {
            return PELVELIN.BLL.LeadQueue.LeadQueue.MarkLeadQueueAsProcessed(lead);
        }

        public bool MarkLeadQueueAsProcessed(PELVELIN.BLL.LeadQueue.LeadQueue lead)
        {
            // Converts the LeadQueue to a container first, so this overload and the container
            // overload run the same static update.
            return PELVELIN.BLL.LeadQueue.LeadQueue.MarkLeadQueueAsProcessed(PELVELIN.BLL.LeadQueue.LeadQueue.GetLeadQueueContainerFromLeadQueue(lead));
        }

        public bool CheckStatus(LeadQueueContainer lead)
        {
            return PELVELIN.BLL.LeadQueue.LeadQueue.CheckStatus(lead);
        }

        public bool CheckStatus(PELVELIN.BLL.LeadQueue.LeadQueue lead)
        {
            // Uses the same conversion as MarkLeadQueueAsProcessed, then runs the container-based
            // status check.
            return PELVELIN.BLL.LeadQueue.LeadQueue.CheckStatus(PELVELIN.BLL.LeadQueue.LeadQueue.GetLeadQueueContainerFromLeadQueue(lead));
        }

        public List<PELVELIN.BLL.LeadQueue.LeadQueue> Query(HL7QuerySearchContainer container, out int totalCount)
        {
            // totalCount is assigned by the static Query and handed straight back through the out
            // parameter.
            return PELVELIN.BLL.LeadQueue.LeadQueue.Query(container, out totalCount);
        }

        public List<PELVELIN.BLL.LeadQueue.LeadQueue> RetrieveLastTenMessages(int accountId)
        {
            // Nothing here limits the list; the static method decides how many messages come back.
            return PELVELIN.BLL.LeadQueue.LeadQueue.RetrieveLastTenMessages(accountId);
        }

        public BLL.LeadQueue.LeadQueue RetrieveLastHL7MessageForAppointment(int accountId, string appointmentHL7Id)
        {
            return BLL.LeadQueue.LeadQueue.RetrieveLastHL7MessageForAppointment(accountId, appointmentHL7Id);
        }

        public void ResetHL7Message(int accountId, long messageId)
        {
            // Returns nothing, so callers get no success flag from this member.
            PELVELIN.BLL.LeadQueue.LeadQueue.ResetHL7Message(accountId, messageId);
        }

        public long InsertRevenueQueueItem(RevenueQueueContainer container)
        {
            return BLL.LeadQueue.LeadQueue.InsertRevenueQueueItem(container);
        }

        public RevenueQueueContainer RetrieveRevenueQueueItemByHL7Id(int accountId, string hl7RevenueId)
        {
            // The only member that skips LeadQueue and reads through SiteProvider.LeadQueue,
            // returning its RevenueQueueContainer as the data layer produces it.
            return SiteProvider.LeadQueue.RetrieveRevenueQueueItemByHL7Id(accountId, hl7RevenueId);
        }

        public List<RevenueQueueContainer> RetrieveRevenueQueueItemsByAccountId(int accountId)
        {
            return BLL.LeadQueue.LeadQueue.RetrieveRevenueQueueItemsByAccountId(accountId);
        }

        public int DeleteRevenueQueueItemsByAccountId(int accountId)
        {
            return BLL.LeadQueue.LeadQueue.DeleteRevenueQueueItemsByAccountId(accountId);
        }

        public long RevenueQueueInsert(RevenueQueueTransactionContainer container)
        {
            return BLL.LeadQueue.LeadQueue.RevenueQueueInsert(container);
        }

        public bool RevenueQueueUpdateStatus(long queueId, int revenueQueueStatus)
        {
            // The status is a plain int with no range check in this class.
            return BLL.LeadQueue.LeadQueue.RevenueQueueUpdateStatus(queueId, revenueQueueStatus);
        }

        public List<RevenueQueueTransactionContainer> RevenueQueueRetreivePending()
        {
            return BLL.LeadQueue.LeadQueue.RevenueQueueRetreivePending();
        }

        public long WebApiInsert(WebApiLeadContainer container)
        {
            return BLL.LeadQueue.LeadQueue.WebApiInsert(container);
        }

        public bool WebApiMarkAsProcess(long queueId, bool isSPAM, string processingMessage)
        {
            // The spam flag and message are forwarded unchanged to the static update for queueId.
            return BLL.LeadQueue.LeadQueue.WebApiMarkAsProcess(queueId, isSPAM, processingMessage);
        }

        public List<WebApiLeadContainer> WebApiRetrievePending()
        {
            return BLL.LeadQueue.LeadQueue.WebApiRetrievePending();
        }

        public WebApiLeadContainer RetrieveById(long id)
        {
            return BLL.LeadQueue.LeadQueue.RetrieveById(id);
        }

        public List<UniqueItemContainer> RetrieveUniqueProcedures(int accountId)
        {
            // Each RetrieveUnique member shares one query and passes the UniqueItemTypes cast to
            // int. Any new enum member needs its own wrapper here to be reachable.
            return BLL.LeadQueue.LeadQueue.RetrieveUniqueByType(accountId, (int)UniqueItemTypes.Procedure);
        }

        public List<UniqueItemContainer> RetrieveUniqueAppointmentTypes(int accountId)
        {
            // Uses the same shared query as RetrieveUniqueProcedures and differs only in the
            // UniqueItemTypes member passed.
            return BLL.LeadQueue.LeadQueue.RetrieveUniqueByType(accountId, (int)UniqueItemTypes.AppointmentType);
        }

        public List<UniqueItemContainer> RetrieveUniqueLocations(int accountId)
        {
            return BLL.LeadQueue.LeadQueue.RetrieveUniqueByType(accountId, (int)UniqueItemTypes.Location);
        }

        public List<UniqueItemContainer> RetrieveUniqueDoctors(int accountId)
        {
            return BLL.LeadQueue.LeadQueue.RetrieveUniqueByType(accountId, (int)UniqueItemTypes.Doctors);
        }
    }
}
