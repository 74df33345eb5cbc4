/*
 * Implements ICampaignJobDal with instance methods that each forward to the static method of the
 * same name on CampaignJob. This class sits in the same namespace as the business CampaignJob, so
 * the unqualified name resolves to that class rather than to anything in PELVELIN.DAL. Every call
 * therefore goes here, then through CampaignJob, then to SiteProvider.CampaignJob. The class has
 * no fields, so one instance can serve any number of calls, and callers can hold it through the
 * interface instead of naming the static class.
 */
using PELVELIN.DAL;

namespace PELVELIN.BLL.MarketingCampaign
{
    public class CampaignJobDal: ICampaignJobDal
    {
        /// <summary>
        /// Returns the data layer's long through both forwarding layers without change.
        /// </summary>
        public long PersistJob(CampaignJobContainer container)
        {
            return CampaignJob.PersistJob(container);
        }

        public long PersistActionJob(CampaignActionJobContainer container)
        {
            return CampaignJob.PersistActionJob(container);
        }

        public long UpdateJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus)
        {
            return CampaignJob.UpdateJobStatus(accountId, campaignJobId, newCampaignJobStatus);
        }

        /// <summary>
        /// Action jobs have their own status update, separate from UpdateJobStatus. Each forwards
        /// to a different data-layer method, so the two are not interchangeable.
        /// </summary>
        public long UpdateActionJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus)
        {
            return CampaignJob.UpdateActionJobStatus(accountId, campaignJobId, newCampaignJobStatus);
        }

        /// <summary>
        /// Uses System.DateTime fully qualified because this file has no using System directive.
        /// </summary>
        public long RescheduleActionJob(int accountId, long campaignJobId, System.DateTime timestamp)
        {
            return CampaignJob.RescheduleActionJob(accountId, campaignJobId, timestamp);
        }

        public long RemoveLeadFromCampaign(int accountId, long leadId, int campaignId, int newCampaignJobStatus)
        {
            return CampaignJob.RemoveLeadFromCampaign(accountId, leadId, campaignId, newCampaignJobStatus);
        }

        public long RemoveAppointmentFromCampaign(int accountId, long appointmentId, int campaignId, int newCampaignJobStatus)
        {
            return CampaignJob.RemoveAppointmentFromCampaign(accountId, appointmentId, campaignId, newCampaignJobStatus);
        }

        public bool CampaignActionJobsDelete(int campaignId, int newStatus)
        {
            return CampaignJob.CampaignActionJobsDelete(campaignId, newStatus);
        }

        /// <summary>
        /// Calls the four-argument overload on this instance with appointmentId 0, rather than the
        /// CampaignJob overload directly. The outcome matches because that overload also passes 0.
        /// </summary>
        public bool RemoveCampaignJobsForLead(long leadId, int campaignId, int newStatus)
        {
            return RemoveCampaignJobsForLead(leadId, 0, campaignId, newStatus);
        }

        public bool RemoveCampaignJobsForLead(long leadId, long appointmentId, int campaignId, int newStatus)
        {
            return CampaignJob.RemoveCampaignJobsForLead(leadId, appointmentId, campaignId, newStatus);
        }

        /// <summary>
        /// Passes the four ids in the same order the CampaignJob method takes them. Swapping leadId
        /// and flowChartItemId would still compile, since both are long.
        /// </summary>
        public bool CheckLeadForOutgoingMessage(long leadId, int accountId, int campaignId, long flowChartItemId)
        {
            return CampaignJob.CheckLeadForOutgoingMessage(leadId, accountId, campaignId, flowChartItemId);   
        }

        /// <summary>
        /// A missing job comes back however the data layer reports it; no null handling is added
        /// here.
        /// </summary>
        public CampaignActionJobContainer RetrieveActionJobByDetails(long leadId, int accountId, int campaignId, long flowChartItemId)
        {
            return CampaignJob.RetrieveActionJobByDetails(leadId, accountId, campaignId, flowChartItemId);
        }

        /// <summary>
        /// List is fully qualified for the same reason as DateTime, and the list object from the
        /// data layer is returned as is.
        /// </summary>
        public System.Collections.Generic.List<CampaignJobContainer> RetrieveJobsByType(int accountId, int campaignJobTypeId, bool includeProcessed, bool includeDeleted)
        {
            return CampaignJob.RetrieveJobsByType(accountId, campaignJobTypeId, includeProcessed, includeDeleted);
        }

        public System.Collections.Generic.List<CampaignJobContainer> RetrievePendingJobs(int accountId, int campaignJobTypeId)
        {
            return CampaignJob.RetrievePendingJobs(accountId, campaignJobTypeId);
        }

        public System.Collections.Generic.List<CampaignActionJobContainer> CampaignActionJobsByLeadId(long leadId)
        {
            return CampaignJob.CampaignActionJobsByLeadId(leadId);
        }
        
        public System.Collections.Generic.List<CampaignCommunicationJobContainer> CampaignCommunicationJobsByLeadId(long leadId)
        {
            return CampaignJob.CampaignCommunicationJobsByLeadId(leadId);
        }

        public System.Collections.Generic.List<CampaignActionJobContainer> CampaignActionJobsPendingByAccountId(int accountId)
        {
            return CampaignJob.CampaignActionJobsPendingByAccountId(accountId);
        }

        public int CampaignActionJobCountByCampaignId(int campaignId, int messageTypeId)
        {
            return CampaignJob.CampaignActionJobCountByCampaignId(campaignId, messageTypeId);
        }

        public int CampaignActionJobCountByItemId(int itemId, int messageTypeId)
        {
            return CampaignJob.CampaignActionJobCountByItemId(itemId, messageTypeId);
        }

        /// <summary>
        /// These "" defaults apply only when the call is made through a CampaignJobDal reference; a
        /// call through ICampaignJobDal uses the defaults declared on the interface.
        /// </summary>
        public int CampaignActionJobTotalSentByCampaignId(int campaignId, string fromDate = "", string toDate = "")
        {
            return CampaignJob.CampaignActionJobTotalSentByCampaignId(campaignId, fromDate, toDate);
        }

        /// <summary>
        /// Paging values pass through unchecked to the data layer.
        /// </summary>
        public System.Collections.Generic.List<CampaignJobLeadContainer> CampaignActionJobLeadsSentByCampaignId(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "")
        {
            return CampaignJob.CampaignActionJobLeadsSentByCampaignId(campaignId, pageSize, pageIndex, fromDate, toDate);
        }

        public int CampaignActionJobTotalSentByCampaignItemId(int campaignId, int campaignItemId, string fromDate = "", string toDate = "")
        {
            return CampaignJob.CampaignActionJobTotalSentByCampaignItemId(campaignId, campaignItemId, fromDate, toDate);
        }

        public System.Collections.Generic.List<CampaignActionJobContainer> CampaignActionJobsByCampaignId(int campaignId)
        {
            return CampaignJob.CampaignActionJobsByCampaignId(campaignId);
        }

        public System.Collections.Generic.List<CampaignActionJobContainer> CampaignActionJobsByItemId(int itemId)
        {
            return CampaignJob.CampaignActionJobsByItemId(itemId);
        }
    }
}
