/*
 * Exposes campaign job data operations as static methods that each pass their arguments straight
 * to PELVELIN.DAL.SiteProvider.CampaignJob. Each returns the result unchanged, with no checks,
 * caching or conversion in between. Instances of the class carry one job's fields, inherited from
 * CampaignJobBase, while the statics do persistence. That covers saving jobs and action jobs,
 * changing their status, rescheduling, removing leads or appointments from a campaign, and
 * querying jobs and sent counts. CampaignJobDal wraps these statics behind ICampaignJobDal, so a
 * signature change here has to be made there too.
 */
using System;
using System.Collections.Generic;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.MarketingCampaign
{	
	/// <summary>
	/// Static business facade over PELVELIN.DAL.SiteProvider.CampaignJob. The fully qualified name
	/// is required because this class has the same simple name as the data-layer class, and the
	/// short name would resolve to itself.
	/// </summary>
	public class CampaignJob: CampaignJobBase
    {
        #region Constructor
        /// <summary>
        /// Parameterless, so a job object can be built and its inherited properties set one by one.
        /// </summary>
        public CampaignJob()
        {
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// The long result comes straight from the data layer; nothing here inspects the container
        /// or the value.
        /// </summary>
        public static long PersistJob(CampaignJobContainer container)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.PersistJob(container);
        }

        public static long PersistActionJob(CampaignActionJobContainer container)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.PersistActionJob(container);
        }

        /// <summary>
        /// Status values are plain ints. CampaignJobBase.StatusName lists 0, 1, 2, 6 and 16 as
        /// known codes, but nothing here limits which int is passed.
        /// </summary>
        public static long UpdateJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.UpdateJobStatus(accountId, campaignJobId, newCampaignJobStatus);
        }

        public static long UpdateActionJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.UpdateActionJobStatus(accountId, campaignJobId, newCampaignJobStatus);
        }

        /// <summary>
        /// The new time is handed on as given, with no time-zone or range handling in this layer.
        /// </summary>
        public static long RescheduleActionJob(int accountId, long campaignJobId, DateTime timestamp)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.RescheduleActionJob(accountId, campaignJobId, timestamp);
        }

        public static long RemoveLeadFromCampaign(int accountId, long leadId, int campaignId, int newCampaignJobStatus)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.RemoveLeadFromCampaign(accountId, leadId, campaignId, newCampaignJobStatus);
        }

        public static long RemoveAppointmentFromCampaign(int accountId, long appointmentId, int campaignId, int newCampaignJobStatus)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.RemoveAppointmentFromCampaign(accountId, appointmentId, campaignId, newCampaignJobStatus);
        }

        public static bool CampaignActionJobsDelete(int campaignId, int newStatus)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobsDelete(campaignId, newStatus);
        }

        /// <summary>
        /// Shorthand for the four-argument overload with appointmentId 0, so
        /// RemoveCampaignJobsForLead(5, 3, 16) becomes RemoveCampaignJobsForLead(5, 0, 3, 16).
        /// </summary>
        public static bool RemoveCampaignJobsForLead(long leadId, int campaignId, int newStatus)
        {
            return RemoveCampaignJobsForLead(leadId, 0, campaignId, newStatus);
        }

        public static bool RemoveCampaignJobsForLead(long leadId, long appointmentId, int campaignId, int newStatus)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.RemoveCampaignJobsForLead(leadId, appointmentId, campaignId, newStatus);
        }

        public static bool CheckLeadForOutgoingMessage(long leadId, int accountId, int campaignId, long flowChartItemId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CheckLeadForOutgoingMessage(leadId, accountId, campaignId, flowChartItemId);
        }

        /// <summary>
        /// The result is passed back as is, so any null from the data layer reaches the caller.
        /// </summary>
        public static CampaignActionJobContainer RetrieveActionJobByDetails(long leadId, int accountId, int campaignId, long flowChartItemId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.RetrieveActionJobByDetails(leadId, accountId, campaignId, flowChartItemId);
        }

        public static List<CampaignJobContainer> RetrieveJobsByType(int accountId, int campaignJobTypeId, bool includeProcessed, bool includeDeleted)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.RetrieveJobsByType(accountId, campaignJobTypeId, includeProcessed, includeDeleted);
        }

        /// <summary>
        /// Takes no includeProcessed or includeDeleted flags, unlike RetrieveJobsByType; which jobs
        /// count as pending is decided in the data layer.
        /// </summary>
        public static List<CampaignJobContainer> RetrievePendingJobs(int accountId, int campaignJobTypeId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.RetrievePendingJobs(accountId, campaignJobTypeId);
        }

        public static List<CampaignActionJobContainer> CampaignActionJobsByLeadId(long leadId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobsByLeadId(leadId);
        }
        
        /// <summary>
        /// Gets campaign jobs for this lead
        /// </summary> 
        public static List<CampaignCommunicationJobContainer> CampaignCommunicationJobsByLeadId(long leadId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignCommunicationJobsByLeadId(leadId);
        }

        public static List<CampaignActionJobContainer> CampaignActionJobsPendingByAccountId(int accountId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobsPendingByAccountId(accountId);
        }

        public static int CampaignActionJobCountByCampaignId(int campaignId, int messageTypeId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobCountByCampaignId(campaignId, messageTypeId);
        }

        /// <summary>
        /// Counts by item id rather than campaign id; otherwise it matches
        /// CampaignActionJobCountByCampaignId.
        /// </summary>
        public static int CampaignActionJobCountByItemId(int itemId, int messageTypeId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobCountByItemId(itemId, messageTypeId);
        }

        /// <summary>
        /// The dates are strings that default to empty, so a call with only campaignId passes ""
        /// for both. How an empty or malformed date is read is left to the data layer.
        /// </summary>
        public static int CampaignActionJobTotalSentByCampaignId(int campaignId, string fromDate = "", string toDate = "")
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobTotalSentByCampaignId(campaignId, fromDate, toDate);
        }

        /// <summary>
        /// pageSize and pageIndex are passed on without checks, so zero or negative values reach
        /// the data layer unchanged.
        /// </summary>
        public static List<CampaignJobLeadContainer> CampaignActionJobLeadsSentByCampaignId(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "")
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobLeadsSentByCampaignId(campaignId, pageSize, pageIndex, fromDate, toDate);
        }

        public static int CampaignActionJobTotalSentByCampaignItemId(int campaignId, int campaignItemId, string fromDate = "", string toDate = "")
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobTotalSentByCampaignItemId(campaignId, campaignItemId, fromDate, toDate);
        }

        public static List<CampaignActionJobContainer> CampaignActionJobsByCampaignId(int campaignId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobsByCampaignId(campaignId);
        }

        public static List<CampaignActionJobContainer> CampaignActionJobsByItemId(int itemId)
        {
            return PELVELIN.DAL.SiteProvider.CampaignJob.CampaignActionJobsByItemId(itemId);
        }

        #endregion
    }
}
