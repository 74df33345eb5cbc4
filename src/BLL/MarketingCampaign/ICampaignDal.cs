/*
 * Numbers the states and kinds that marketing campaigns use and defines the storage contract for
 * them. The contract covers campaigns, their lead views, view filters and filter values, flow
 * chart items and test details, along with queries about leads, appointments and sent messages.
 * Several readers take a bool named usePending or pendingVersion, which chooses between a pending
 * and a live copy of views, filters or flow chart items. Views and flow chart items each have
 * separate mark-for-deletion and delete methods for the pending and the live copy. Some lists are
 * paged by index and size.
 */
using PELVELIN.DAL;
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.MarketingCampaign
{
    /// <summary>
    /// Pending is 0 and Deleted is 3 here, so these numbers cannot be swapped with those of the
    /// flow chart item, view filter or filter value statuses.
    /// </summary>
    public enum CampaignStatus
    {
        Pending = 0,
        Live = 1,
        Testing = 2,
        Deleted = 3,
        Deactivated = 4,
    }

    /// <summary>
    /// Live 0, Deleted 1, Pending 2 is the same numbering as CampaignViewFilterStatus and
    /// CampaignViewFilterValueStatus, but not CampaignViewStatus.
    /// </summary>
    public enum CampaignFlowChartItemStatus
    {
        Live = 0,
        Deleted = 1,
        Pending = 2,
    }

    /// <summary>
    /// Pending is 0 and Live is 1 here, the reverse of the filter and flow chart item statuses, so
    /// the same int means a different state depending on which enum it is cast to.
    /// </summary>
    public enum CampaignViewStatus
    {
        Pending = 0,
        Live = 1,
        Deleted = 2,
    }

    public enum CampaignViewFilterStatus
    {
        Live = 0,
        Deleted = 1,
        Pending = 2,
    }

    public enum CampaignViewFilterValueStatus
    {
        Live = 0,
        Deleted = 1,
        Pending = 2
    }

    /// <summary>
    /// Unavailable sits between Live and Deleted, so Deleted is 2 here rather than 1.
    /// </summary>
    public enum CampaignVoiceMessageFileStatus
    {
        Live = 0,
        Unavailable = 1,
        Deleted = 2,
    }

    /// <summary>
    /// Values run from 0 to 15 with no gaps. The before, after, canceled and no-show groups each
    /// list consultation, surgery and non-surgery in that order.
    /// </summary>
    public enum CampaignScenarioTypes
    {
        AfterPost = 0,
        AfterPreviousMessage = 1,
        BeforeConsultation = 2,
        BeforeSurgery = 3,
        BeforeNonSurgery = 4,
        AfterConsultation = 5,
        AfterSurgery = 6,
        AfterNonSugery = 7,
        AfterCanceledConsultation = 8,
        AfterCanceledSurgery = 9,
        AfterCanceledNonSurgery = 10,
        AfterNoShowConsultation = 11,
        AfterNoshowSurgery = 12,
        AfterNoShowNonSurgery = 13,
        AfterEmailOpened=14,
        AfterEmailLinkClick = 15

    }

    public enum CampaignScenarioMetrics
    {
        Days = 0,
        Weeks = 1,
        DayOfMonth = 2,
        DayOfWeek = 3
    }

    /// <summary>
    /// DoesNotMatter is 0, so it is the value a default-initialized field holds.
    /// </summary>
    public enum CampaignScenarioFutureAppointmentValues
    {
        DoesNotMatter = 0,
        MustHaveFutureAppointment = 1,
        MustNotHaveFutureAppointment = 2
    }

    /// <summary>
    /// NotApplicable is 0, the default, and CampaignTesting (8) comes after the lead and
    /// appointment changes.
    /// </summary>
    public enum CampaignJobChangeDescription
    {
        NotApplicable = 0,
        LeadNew = 1,
        LeadUpdated = 2,
        LeadDeleted = 3,
        AppointmentNew = 4,
        AppointmentUpdate = 5,
        AppointmentRescheduled = 6,
        AppointmentCanceled = 7,
        CampaignTesting = 8,
    }

    /// <summary>
    /// Beyond Pending (0) and Processed (1), not every value is a Deleted_ reason.
    /// CampaignHasNoFlowChartItems (18), CurrentlyProcessing (24), Error (25),
    /// CampaignHasNoLeadViews (27) and CampaignHasNoLeadViewFilters (28) are interleaved with them,
    /// so a test such as greater than 1 does not pick out deletions alone.
    /// </summary>
    public enum CampaignJobStatus
    {
        Pending = 0,
        Processed = 1,
        Deleted_CampaignReset = 2,
        Deleted_CampaignUpdate = 3,
        Deleted_CampaignDeactivated = 4,
        Deleted_CampaignAlreadyDeleted = 5,
        Deleted_Manually = 6,
        Deleted_InvalidData = 7,
        Deleted_InvalidLead = 8,
        Deleted_LeadPreferences = 9,
        Deleted_LeadUpdated = 10,
        Deleted_LeadDeleted = 11,
        Deleted_ApptUpdated = 12,
        Deleted_ApptCanceled = 13,
        Deleted_LeadNoContactData = 14,
        Deleted_AccountPreferences = 15,
        Deleted_Unknown = 16,
        Deleted_MessageNotFound = 17,
        CampaignHasNoFlowChartItems = 18,
        Deleted_DefaultCampaignPublished = 19,
        Deleted_FoundBetterMatchingCampaign = 20,
        Deleted_ApptDetected = 21,
        Deleted_EndCritieriaMet = 22,
        Deleted_AccountNotConfigured = 23,
        CurrentlyProcessing = 24,
        Error = 25,
        Deleted_Expired = 26,
        CampaignHasNoLeadViews = 27,
        CampaignHasNoLeadViewFilters = 28,
    }

    /// <summary>
    /// Numbering starts at 1, so 0, the default of an uninitialized CampaignJobTypes, is not a
    /// named member.
    /// </summary>
    public enum CampaignJobTypes
    {
        ResetCampaign = 1,
        CheckLead = 2,
        DoAction = 3,
        PublishCampaign = 4,
        TestCampaign = 5,
        TestAction = 6,
        DeactivateCampaign = 7,
    }

    /// <summary>
    /// Starts at 1, so the default 0 has no name.
    /// </summary>
    public enum CampaignUpdateSource
    {
        Manual = 1,
        API = 2,
        Twilio = 3,
        EMR = 4
    }

    /// <summary>
    /// Values 0 to 10 match CampaignViewFilterValueTypes by both name and number. From 11 on the
    /// two enums diverge, with AppointmentTypes here and NaturalResult there, so casting one to the
    /// other by number keeps the same name only up to LeadSources (10).
    /// </summary>
    public enum CampaignViewFilterTypes
    {
        Procedures = 0,
        Physicians = 1,
        Locations = 2,
        PatientGender = 3,
        PatientAgeRange = 4,
        LeadStatus = 5,
        PatientStatus = 6,
        LeadView = 7,
        Revenue = 8,
        Review = 9,
        LeadSources = 10,
        AppointmentTypes = 11,
        LeadPostedDate = 12,
        Not_Used = 13,
        Not_Used1 = 14,
        Not_Used2 = 15, 
        Not_Used3 = 16,
        Not_Used4 = 17,
        Not_Used5 = 18,
        IncludeLeadIds = 19,
        DoNotIncludeLeadIds = 20
    }

    /// <summary>
    /// Numbered from 1, while CampaignActionTypes starts at 0. Email, Text, VoiceMessage/Voice and
    /// OutboundCall therefore differ by one between the two enums, Reminder is 6 here but 4 there,
    /// and IfStatement (5) has no action counterpart.
    /// </summary>
    public enum CampaignFlowChartItemTypes
    {
        Email       = 1,
        Text        = 2,
        VoiceMessage = 3,
        OutboundCall = 4,
        IfStatement = 5,
        Reminder = 6,
    }

    /// <summary>
    /// Fixed is 0, and the other values are time units of increasing size from Minutes (1) to
    /// Months (5).
    /// </summary>
    public enum CampaignFlowChartItemWhenTypes
    {
        Fixed = 0,
        Minutes = 1,
        Hours = 2,
        Days = 3,
        Weeks = 4,
        Months = 5,
    }

    /// <summary>
    /// Starts at 1, so 0 is not a campaign type.
    /// </summary>
    public enum CampaignTypes
    {
        Procedural = 1,
        Recall = 2,
        PreConsultation = 3,
        PostConsultation = 4,
        PreProcedure = 5,
        PostProcedure = 6,
        Events = 7,
        Newsletter = 8,
        Birthdays = 9,
        Confirmations = 10,
        Reminders = 11,
        Feedback = 12,
        Blast = 13,
        NoShow = 14,
        Canceled = 15
    }

    public enum CampaignViewFilterValueTypes
    {
        Procedures = 0,
        Physicians = 1,
        Locations = 2,
        PatientGender = 3,
        PatientAgeRange = 4,
        LeadStatus = 5,
        PatientStatus = 6,
        LeadView = 7,
        Revenue = 8,
        Review = 9,
        LeadSources = 10,
        NaturalResult = 11,
        CostEstimation = 12,
        SurgeryCosmetic = 13,
    }

    public enum CampaignTestDetailStatus
    {
        Pending = 0,
        InProgress = 1,
        Completed = 2
    }

    /// <summary>
    /// Email, Text and Voice carry the same numbers (0 to 2) as in CampaignCommunicationTypes, and
    /// OutboundCall and Reminder have no communication type.
    /// </summary>
    public enum CampaignActionTypes
    {
        Email = 0,
        Text = 1,
        Voice = 2,
        OutboundCall = 3,
        Reminder = 4,
    }

    public enum CampaignCommunicationTypes
    {
        Email = 0,
        Text = 1,
        Voice = 2,
    }

    /// <summary>
    /// Numbered from 1, so the default 0 is neither choice.
    /// </summary>
    public enum EMRLeadCreationPreferences
    {
        DoNotCreate = 1,
        Create = 2,
    }

    public enum EMRTypes
    {
        Independent = 0,
        PatientNOW = 1,
        NexTech = 2,
        MediTabs = 3,
    }

    /// <summary>
    /// Parts run in order from Intro (0) to End (8), with Date and Time kept apart by
    /// BetweenDateAndTime.
    /// </summary>
    public enum CampaignVoiceMessageFileTypes
    {
        Intro = 0,
        BeforePracticeName = 1,
        AfterPracticeName = 2,
        BeforeDateAndTime = 3,
        Date = 4,
        BetweenDateAndTime = 5,
        Time = 6,
        AfterDateAndTime = 7,
        End = 8,
    }

    public enum CampaignCommunicationStatus
    {
        Pending_NotSent = 0,
        Sent = 1,
        Canceled = 2,
        Deleted = 3,
    }

    /// <summary>
    /// Starts at 1. CampaignCommunicationTypes, with the plural name, is a separate enum numbered
    /// from 0.
    /// </summary>
    public enum CampaignCommunicationType
    {
        Marketing = 1,
        Transactional = 2,
    }

    public enum CampaignActionStatus
    {
        Live = 0,
        Deleted = 1,
    }

    public interface ICampaignDal
    {
        int Create(CampaignContainer campaign);
        int Update(CampaignContainer campaign, int userId);
        bool UpdateStatus(int campaignId, int statusId, int userId);
        bool CampaignPublish(int campaignId, int viewId, int userId);
        List<Campaign> RetrieveAllByAccountId(int accountId, int userId, int pageIndex, int pageSize);
        List<Campaign> RetrieveActiveCampaignsByAccountId(int accountId);
        Campaign RetrieveById(int campaignId, int accountId, int userId);
        /// <summary>
        /// fromDate and toDate default to empty strings. C# copies default parameter values into
        /// each call site at compile time, so a changed default reaches only callers that are
        /// rebuilt.
        /// </summary>
        int CampaignTotalAppointmentsByCampaignId(int campaignId, string fromDate = "", string toDate = "");
        double CampaignTotalRevenueByCampaignId(int campaignId, string fromDate = "", string toDate = "");
        int MarketingCampaignsRetrieveByProcedureId(int accountId, int procedureId);
        CampaignSearchProcedureContainer MarketingCampaignsSearchByProcedureId(int accountId, int procedureId);
        void UpdateOverrideEndCriteria(int campaignId, bool OverrideEndCriteria);
        List<CampaignListItemContainer> CampaignListItemRetrieveByAccountId(int accountId);

        int CampaignViewAddUpdate(CampaignViewContainer view, int userId);
        List<CampaignViewContainer> RetrieveActiveCampaignViewsByAccountId(int accountId);
        /// <summary>
        /// usePending chooses the copy that is read, and the same flag appears on the filter and
        /// filter value readers below.
        /// </summary>
        List<CampaignView> RetrieveCampaignViewsByCampaignId(int campaignId, int accountId, int userId, bool usePending);
        /// <summary>
        /// This method and RetrievePendingCampaignViewById take the same arguments, so the version
        /// returned depends on which method is called rather than on a flag.
        /// </summary>
        CampaignView RetrieveCampaignViewById(int viewId, int accountId, int userId);
        CampaignView RetrievePendingCampaignViewById(int viewId, int accountId, int userId);
        /// <summary>
        /// Pending and live view elements each have a mark-for-deletion method and a delete method,
        /// all keyed by view id alone and returning bool.
        /// </summary>
        bool MarkPendingCampaignViewElementsForDeletion(int viewId);
        bool DeletePendingCampaignViewElements(int viewId);
        bool MarkLiveCampaignViewElementsForDeletion(int viewId);
        bool DeleteLiveCampaignViewElements(int viewId);

        List<AppointmentsGenerated> RetrieveCampaignAppointmentsGenerated(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "");
        
        /// <summary>
        /// Filter and filter value ids are long, while view ids stay int.
        /// </summary>
        long AddUpdateCampaignViewFilter(int viewId, CampaignViewFilterContainer filter, int userId);
        List<CampaignViewFilter> RetrieveCampaignViewFiltersByViewId(int viewId, int accountId, bool usePending);
        List<CampaignViewFilterValue> RetrieveCampaignViewFilterValuesByViewId(int viewId, int accountId, bool usePending);
        List<CampaignViewFilterValue> RetrieveCampaignViewFilterValuesByFilterId(long filterId, int accountId, bool usePending);
        long CampaignViewFilterValueAddToFilter(CampaignViewFilterValueContainer container);
        /// <summary>
        /// A value can be taken off a filter either by its string value or by its long value id.
        /// </summary>
        bool CampaignViewFilterValueRemoveFromFilter(long filterId, string value);
        bool CampaignViewFilterValueRemoveByValueId(long filterId, long valueId);
        /// <summary>
        /// Procedure ids arrive as a single string rather than a list, and type defaults to 0.
        /// </summary>
        List<CampaignPossibleDuplicateProcedure> RetriveCampaignPossibleDuplicateProcedure(int AccountID, int ViewId, string ProcIds, int CampaignTypeId, int type = 0);

        long AddUpdateCampaignFlowChartItem(int campaignId, CampaignFlowChartContainer container);
        /// <summary>
        /// pendingVersion chooses the copy, and IncludedDeleted defaults to false.
        /// </summary>
        List<CampaignFlowChartContainer> RetrieveCampaignFlowChartItems(int campaignId, int accountId, int userId, bool pendingVersion, bool IncludedDeleted = false);
        bool MarkPendingCampaignFlowChartItemsForDeletion(int campaignId);
        bool DeletePendingCampaignFlowChartItems(int campaignId);
        bool MarkLiveCampaignFlowChartItemssForDeletion(int campaignId);
        bool FlowChartItemUpdatePendingItemsToNewItems(int campaignId, int oldId, int newId);
        bool DeleteLiveCampaignFlowChartItems(int campaignId);
        CampaignFlowChartContainer RetrieveCampaignFlowChartItemsByItemId(long ItemId, bool pendingVersion);
        A2PMessageContainer GetBlastCampaignTextStatus(int accountId);

        /// <summary>
        /// Each of these lead and appointment checks has an overload with an extra
        /// currentlyInCampaign bool, and the shorter form takes no such flag.
        /// </summary>
        bool IsLeadInCampaign(int campaignId, int accountId, long leadId);
        bool IsLeadInCampaign(int campaignId, int accountId, long leadId, bool currentlyInCampaign);
        bool IsAppointmentInCampaign(int campaignId, int accountId, long leadId, long appointmentId);
        bool IsAppointmentInCampaign(int campaignId, int accountId, long leadId, long appointmentId, bool currentlyInCampaign);
        bool IsLeadManuallyAddedToCampaign(int campaignId, int accountId, long leadId);
        bool HasLeadReceivedMessage(int campaignId, long messageId, int accountId, long leadId);
        /// <summary>
        /// Both take SQL text built by the caller. GetEstimatedLeadCount returns a count, and
        /// RunSql returns rows as CampaignLeadContainer items.
        /// </summary>
        int GetEstimatedLeadCount(string sql);
        List<CampaignLeadContainer> RunSql(string sql);

        long CampaignTestDetailsAddUpdate(CampaignTestDetailsContainer container);
        /// <summary>
        /// newStatus is a plain int, and CampaignTestDetailStatus numbers Pending, InProgress and
        /// Completed 0 to 2.
        /// </summary>
        long CampaignTestDetailsUpdateStatus(long testDetailsId, int newStatus);
        CampaignTestDetailsContainer CampaignTestDetailsRetrieveById(long testDetailsId, int campaignId, int accountId);
    }
}
