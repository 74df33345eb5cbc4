/*
 * Provides storage calls for campaign jobs and campaign action jobs. Jobs are saved, given a new
 * status and, for action jobs, rescheduled. Leads or appointments are removed from a campaign with
 * a given new status. Jobs and sent-message counts are read by lead, account, campaign or flow
 * chart item. Status arguments are plain ints rather than enum values.
 */
using PELVELIN.DAL;
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.MarketingCampaign
{
    public interface ICampaignJobDal
    {
        long PersistJob(CampaignJobContainer container);
        long PersistActionJob(CampaignActionJobContainer container);
        long UpdateJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus);
        long UpdateActionJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus);
        /// <summary>
        /// Rescheduling takes a DateTime timestamp instead of a status.
        /// </summary>
        long RescheduleActionJob(int accountId, long campaignJobId, DateTime timestamp);

        long RemoveLeadFromCampaign(int accountId, long leadId, int campaignId, int newCampaignJobStatus);
        long RemoveAppointmentFromCampaign(int accountId, long appointmentId, int campaignId, int newCampaignJobStatus);
        bool CampaignActionJobsDelete(int campaignId, int newStatus);
        /// <summary>
        /// Two overloads exist: one keyed by lead and campaign, and one that also takes an
        /// appointment id.
        /// </summary>
        bool RemoveCampaignJobsForLead(long leadId, int campaignId, int newStatus);
        bool RemoveCampaignJobsForLead(long leadId, long appointmentId, int campaignId, int newStatus);

        bool CheckLeadForOutgoingMessage(long leadId, int accountId, int campaignId, long flowChartItemId);
        CampaignActionJobContainer RetrieveActionJobByDetails(long leadId, int accountId, int campaignId, long flowChartItemId);
        List<CampaignJobContainer> RetrieveJobsByType(int accountId, int campaignJobTypeId, bool includeProcessed, bool includeDeleted);
        /// <summary>
        /// RetrievePendingJobs has no include flags, unlike RetrieveJobsByType, where the caller
        /// chooses whether processed and deleted jobs are added.
        /// </summary>
        List<CampaignJobContainer> RetrievePendingJobs(int accountId, int campaignJobTypeId);

        List<CampaignCommunicationJobContainer> CampaignCommunicationJobsByLeadId(long leadId);
        List<CampaignActionJobContainer> CampaignActionJobsByLeadId(long leadId);
        List<CampaignActionJobContainer> CampaignActionJobsPendingByAccountId(int accountId);
        int CampaignActionJobCountByCampaignId(int campaignId, int messageTypeId);
        int CampaignActionJobCountByItemId(int itemId, int messageTypeId);
        /// <summary>
        /// fromDate and toDate are strings that default to empty, as in the campaign totals of
        /// ICampaignDal.
        /// </summary>
        int CampaignActionJobTotalSentByCampaignId(int campaignId, string fromDate = "", string toDate = "");
        List<CampaignJobLeadContainer> CampaignActionJobLeadsSentByCampaignId(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "");
        int CampaignActionJobTotalSentByCampaignItemId(int campaignId, int campaignItemId, string fromDate = "", string toDate = "");

        List<CampaignActionJobContainer> CampaignActionJobsByCampaignId(int campaignId);
        List<CampaignActionJobContainer> CampaignActionJobsByItemId(int itemId);
    }
}
