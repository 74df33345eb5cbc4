using System;
using System.Collections.Generic;
using System.Linq;

namespace PELVELIN.BLL.MarketingCampaign
{
    /// <summary>
    /// Business-side view of a campaign audience. It maps one-to-one onto DAL.CampaignViewContainer
    /// through the static helpers below. Roles is the only property those helpers never copy in
    /// either direction.
    /// </summary>
    public class CampaignView
    {
        public int ViewId { get; set; }
        public int CampaignId { get; set; }
        public string CampaignName { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int CreatedById { get; set; }
        public string CreatedBy { get; set; }
        public int StatusId { get; set; }
        public int EstimatedLeadCount { get; set; }

        /// <summary>
        /// The status mapping here is 1 = Live and 2 = Deleted. Every other value, including 0 for
        /// a freshly constructed view, reads as Pending. CampaignViewFilter.StatusName uses a
        /// different mapping for the same ids, so the two are not interchangeable.
        /// </summary>
        public string StatusName
        {
            get
            {
                switch (this.StatusId)
                {
                    case 1:
                        return "Live";
                    case 2:
                        return "Deleted";
                    default:
                        return "Pending";
                }
            }
        }

        public DateTime CreateDate { get; set; }
        public List<CampaignViewFilter> Filters { get; set; }

        /// <summary>
        /// Roles is not copied by GetCampaignViewFromContainer or GetCampaignViewContainer, so it
        /// is lost on a round trip through the data container.
        /// </summary>
        public string Roles { get; set; }

        public CampaignView()
        { }

        #region Helper methods

        /// <summary>
        /// Helper method to get CampaignView from data container
        /// </summary>
        /// <param name="container">CampaignViewContainer object with required data</param>
        /// <returns>CampaignView object</returns>
        public static CampaignView GetCampaignViewFromContainer(DAL.CampaignViewContainer container)
        {
            // A null container yields an empty view rather than null. The collection helpers
            // therefore return exactly one item per input item, in the same order, with no null
            // entries.
            if (container == null)
                return new CampaignView();

            // container.Filters must not be null. The filter collection helper iterates it with
            // foreach, which throws NullReferenceException on a null list.
            return new CampaignView
            {
                CampaignId = container.CampaignId,
                Name = container.Name,
                CampaignName = container.CampaignName,
                Filters = CampaignView.GetCampaignViewFilterCollection(container.Filters),
                ViewId = container.ViewId,
                AccountId = container.AccountId,
                Description = container.Description,
                StatusId = container.StatusId,
                AccountName = container.AccountName,
                EstimatedLeadCount = container.EstimatedLeadCount,
                CreateDate = container.CreateDate,
                CreatedBy = container.CreatedBy,
                CreatedById = container.CreatedById
            };
        }

        /// <summary>
        /// Helper method to get collection of CampaignView from collection of data container
        /// </summary>
        /// <param name="recordSet">List of CampaignViewContainer objects with required data</param>
        /// <returns>List of CampaignView objects</returns>
        public static List<CampaignView> GetCampaignViewCollectionFromContainerCollection(List<DAL.CampaignViewContainer> recordSet)
        {
            // recordSet must not be null, or the foreach throws. An empty list returns an empty
            // list.
            var collection = new List<CampaignView>();

            foreach (DAL.CampaignViewContainer temp in recordSet)
            {
                collection.Add(CampaignView.GetCampaignViewFromContainer(temp));
            }

            return collection;
        }

        /// <summary>
        /// Helper method to get data container from filter View object
        /// </summary>
        /// <param name="container">CampaignView object with required data</param>
        /// <returns>CampaignViewContainer object</returns>
        public static DAL.CampaignViewContainer GetCampaignViewContainer(CampaignView container)
        {
            // A null view maps to an empty container, not null, so a list of n views always gives
            // n containers.
            if (container == null)
                return new DAL.CampaignViewContainer();

            // Filters must not be null here, for the same foreach reason. Roles is not carried
            // into the container.
            return new DAL.CampaignViewContainer
            {
                CampaignId = container.CampaignId,
                Name = container.Name,
                CampaignName = container.CampaignName,
                Filters = CampaignView.GetCampaignViewFilterContainerCollection(container.Filters),
                ViewId = container.ViewId,
                AccountId = container.AccountId,
                Description = container.Description,
                StatusId = container.StatusId,
                AccountName = container.AccountName,
                EstimatedLeadCount = container.EstimatedLeadCount,
                CreateDate = container.CreateDate,
                CreatedBy = container.CreatedBy,
                CreatedById = container.CreatedById
            };
        }

        /// <summary>
        /// Helper method to get collection of data containers from collection of CampaignView objects
        /// </summary>
        /// <param name="recordSet">List of CampaignView objects with required data</param>
        /// <returns>List of CampaignViewContainer objects</returns>
        public static List<DAL.CampaignViewContainer> GetCampaignViewContainerCollection(List<CampaignView> recordSet)
        {
            // recordSet must not be null. Output order and count match the input.
            var collection = new List<DAL.CampaignViewContainer>();

            foreach (CampaignView temp in recordSet)
            {
                collection.Add(CampaignView.GetCampaignViewContainer(temp));
            }

            return collection;
        }

        /// <summary>
        /// Helper method to get filter container from campaign view filter object
        /// </summary>
        /// <param name="container">CampaignViewFilter object with required data</param>
        /// <returns>CampaignViewFilterContainer object</returns>
        public static DAL.CampaignViewFilterContainer GetCampaignViewFilterContainer(CampaignViewFilter container)
        {
            // A null filter maps to an empty container, not null.
            if (container == null)
                return new DAL.CampaignViewFilterContainer();

            // Only FilterId, StatusId and TypeId are copied. The filter's Values and ViewId are
            // not carried into the container, so values reach the data layer through the
            // filter-value calls instead.
            return new DAL.CampaignViewFilterContainer
            {
                FilterId = container.FilterId,
                StatusId = container.StatusId,
                TypeId = container.TypeId
            };
        }

        /// <summary>
        /// Helper method to get collection of filter containers from collection of CampaignViewFilter objects
        /// </summary>
        /// <param name="recordSet">List of CampaignViewFilter objects with required data</param>
        /// <returns>List of CampaignViewFilterContainer objects</returns>
        public static List<DAL.CampaignViewFilterContainer> GetCampaignViewFilterContainerCollection(List<CampaignViewFilter> recordSet)
        {
            // recordSet must not be null, or the foreach throws. Each filter is mapped
            // independently, so a null entry becomes an empty container in place.
            var collection = new List<DAL.CampaignViewFilterContainer>();

            foreach (CampaignViewFilter temp in recordSet)
            {
                collection.Add(CampaignView.GetCampaignViewFilterContainer(temp));
            }

            return collection;
        }

        /// <summary>
        /// Get campaign view filter object from container
        /// </summary>
        /// <param name="container">CampaignViewFilterContainer object with data required</param>
        /// <returns>CampaignViewFilter object</returns>
        public static CampaignViewFilter GetCampaignViewFilterFromContainer(DAL.CampaignViewFilterContainer container)
        {
            // A null container gives an empty filter whose Values list is null, not empty.
            if (container == null)
                return new CampaignViewFilter();

            // container.Values must not be null, since the value collection helper iterates it.
            // ViewId is not set from the container and stays 0.
            return new CampaignViewFilter
            {
                FilterId = container.FilterId,
                TypeId = container.TypeId,
                Values = CampaignView.GetCampaignViewFilterValueCollection(container.Values),
                StatusId = container.StatusId
            };
        }

        /// <summary>
        /// Helper method to get collection of CampaignViewFilter from collection of data container
        /// </summary>
        /// <param name="recordSet">List of CampaignViewFilterContainer objects with required data</param>
        /// <returns>List of CampaignViewFilter objects</returns>
        public static List<CampaignViewFilter> GetCampaignViewFilterCollection(List<DAL.CampaignViewFilterContainer> recordSet)
        {
            // recordSet must not be null. Count and order are preserved one-to-one.
            var collection = new List<CampaignViewFilter>();

            foreach (DAL.CampaignViewFilterContainer temp in recordSet)
            {
                collection.Add(CampaignView.GetCampaignViewFilterFromContainer(temp));
            }

            return collection;
        }

        /// <summary>
        /// Helper method to get campaign view filter value container from campaign view filter object
        /// </summary>
        /// <param name="container">CampaignViewFilterValue object with required data</param>
        /// <returns>CampaignViewFilterValueContainer object</returns>
        public static DAL.CampaignViewFilterValueContainer GetCampaignViewFilterValueContainer(CampaignViewFilterValue container)
        {
            // A null value maps to an empty container rather than null.
            if (container == null)
                return new DAL.CampaignViewFilterValueContainer();

            // ViewId and StatusId on the value are not copied; only FilterId, Value and ValueId
            // cross over.
            return new DAL.CampaignViewFilterValueContainer
            {
                FilterId = container.FilterId,
                Value = container.Value,
                ValueId = container.ValueId
            };
        }

        /// <summary>
        /// Helper method to get collection of filter value containers from collection of campaign view filter value objects
        /// </summary>
        /// <param name="recordSet">List of CampaignViewFilterValue objects with required data</param>
        /// <returns>List of CampaignViewFilterValueContainer objects</returns>
        public static List<DAL.CampaignViewFilterValueContainer> GetCampaignViewFilterValueContainerCollection(List<CampaignViewFilterValue> recordSet)
        {
            // recordSet must not be null, or the foreach throws.
            var collection = new List<DAL.CampaignViewFilterValueContainer>();

            foreach (CampaignViewFilterValue temp in recordSet)
            {
                collection.Add(CampaignView.GetCampaignViewFilterValueContainer(temp));
            }

            return collection;
        }

        /// <summary>
        /// Helper method to get CampaignViewFilterValue object from CampaignViewFilterValueContainer container
        /// </summary>
        /// <param name="container">CampaignViewFilterValueContainer containing desired data</param>
        /// <returns>CampaignViewFilterValue object</returns>
        public static CampaignViewFilterValue GetCampaignViewFilterValue(DAL.CampaignViewFilterValueContainer container)
        {
            // A null container yields an empty value object, keeping the output list aligned with
            // the input.
            if (container == null)
                return new CampaignViewFilterValue();

            // ViewId and StatusId stay at 0 because the container fields used here do not include
            // them.
            return new CampaignViewFilterValue
            {
                FilterId = container.FilterId,
                Value = container.Value,
                ValueId = container.ValueId
            };
        }

        /// <summary>
        /// Helper method to get collection of CampaignViewFilterValue from collection of CampaignViewFilterValueContainer object
        /// </summary>
        /// <param name="recordSet">List of CampaignViewFilterValueContainer object containing needed data</param>
        /// <returns>List of CampaignViewFilterValue object</returns>
        public static List<CampaignViewFilterValue> GetCampaignViewFilterValueCollection(List<DAL.CampaignViewFilterValueContainer> recordSet)
        {
            // recordSet must not be null. An empty input returns an empty list.
            var collection = new List<CampaignViewFilterValue>();

            foreach (DAL.CampaignViewFilterValueContainer temp in recordSet)
            {
                collection.Add(CampaignView.GetCampaignViewFilterValue(temp));
            }

            return collection;
        }

        #endregion
    }

    /// <summary>
    /// One audience filter inside a campaign view. TypeId selects the criterion and Values holds
    /// its operands.
    /// </summary>
    public class CampaignViewFilter
    {
        public long FilterId { get; set; }
        public int ViewId { get; set; }
        public int TypeId { get; set; }
        public int StatusId { get; set; }

        /// <summary>
        /// Ids not listed fall through to "Patient Gender". That includes gaps such as 3 and 7, and
        /// any negative or unknown id, so an unexpected TypeId is shown as a gender filter rather
        /// than rejected.
        /// </summary>
        public string TypeName
        {
            get
            {
                switch (this.TypeId)
                {
                    case 0:
                        return "By Procedures";
                    case 1:
                        return "By Doctors";
                    case 2:
                        return "By Locations";
                    case 4:
                        return "Age Range";
                    case 5:
                        return "By Lead Status";
                    case 6:
                        return "By Patient Status";
                    case 8:
                        return "By Revenue";
                    case 9:
                        return "By Reviews";
                    case 10:
                        return "By LeadSources";
                    case 11:
                        return "By AppointmentTypes";
                    case 12:
                        return "By LeadPosted";
                    case 19:
                        return "Include Leads";
                    case 20:
                        return "Disinclude Leads";
                    default:
                        return "Patient Gender";
                }
            }
        }

        /// <summary>
        /// The mapping here is 1 = Deleted and 2 = Pending, with 0 and all other values reading as
        /// Live. It is the reverse sense of CampaignView.StatusName for ids 1 and 2.
        /// </summary>
        public string StatusName
        {
            get
            {
                switch (this.StatusId)
                {
                    case 1:
                        return "Deleted";
                    case 2:
                        return "Pending";
                    default:
                        return "Live";
                }
            }
        }

        public List<CampaignViewFilterValue> Values { get; set; }
    }

    public class CampaignViewFilterValue
    {
        public long ValueId { get; set; }
        public long FilterId { get; set; }
        public int ViewId { get; set; }
        public string Value { get; set; }
        public int StatusId { get; set; }
    }

    /// <summary>
    /// One row reported when a procedure already targeted by another campaign view may overlap the
    /// view being edited.
    /// </summary>
    public class CampaignPossibleDuplicateProcedure
    {
        public int AccountID { get; set; }
        public int CampaignId { get; set; }
        public string CampaignName { get; set; }
        public int LeadViewId { get; set; }
        public int ProcedureId { get; set; }
        public string ProcedureName { get; set; }

        public int FilterID { get; set; }
    }

    /// <summary>
    /// Data-access facade over the static Campaign methods. Each member forwards its arguments
    /// unchanged and returns the result as-is.
    /// </summary>
    public class CampaignDal : ICampaignDal
    {
        #region Create

        public int Create(DAL.CampaignContainer campaign)
        {
            return Campaign.CreateCamapaign(campaign);
        }

        #endregion

        #region Update

        public int Update(DAL.CampaignContainer campaign, int userId)
        {
            return Campaign.UpdateCampaign(campaign, userId);
        }

        public bool UpdateStatus(int campaignId, int statusId, int userId)
        {
            return Campaign.UpdateCampaignStatus(campaignId, statusId, userId);
        }

        public bool CampaignPublish(int campaignId, int viewId, int userId)
        {
            return Campaign.CampaignPublish(campaignId, viewId, userId);
        }

        #endregion

        #region Campaign Retrieve

        public List<Campaign> RetrieveAllByAccountId(int accountId, int userId, int pageIndex, int pageSize)
        {
            return Campaign.RetrieveAllByAccountId(accountId, userId, pageIndex, pageSize);
        }

        public List<Campaign> RetrieveActiveCampaignsByAccountId(int accountId)
        {
            return Campaign.CampaignsRetrieveActiveByAccountId(accountId);
        }

        public Campaign RetrieveById(int campaignId, int accountId, int userId)
        {
            return Campaign.RetrieveById(campaignId, accountId, userId);
        }

        #endregion

        #region Campaign Reports

        /// <summary>
        /// Empty fromDate and toDate are passed through as empty strings. The interpretation of an
        /// empty range is left to Campaign.
        /// </summary>
        public int CampaignTotalAppointmentsByCampaignId(int campaignId, string fromDate = "", string toDate = "")
        {
            return Campaign.CampaignTotalAppointmentsByCampaignId(campaignId, fromDate, toDate);
        }

        /// <summary>
        /// Date bounds are strings, not DateTime, so their format is whatever Campaign expects.
        /// Empty strings are the defaults.
        /// </summary>
        public double CampaignTotalRevenueByCampaignId(int campaignId, string fromDate = "", string toDate = "")
        {
            return Campaign.CampaignTotalRevenueByCampaignId(campaignId, fromDate, toDate);
        }

        #endregion

        #region Campaign By Procedural Retrieve

        /// <summary>
        /// Description: Fetch campaigns applicable to this procedureId - unavailability criteria excluded
        /// </summary>
        /// <param name="accountId">account id</param>
        /// <param name="procedureId">procedure id</param>
        /// <returns></returns>
        public int MarketingCampaignsRetrieveByProcedureId(int accountId, int procedureId)
        {
            return Campaign.MarketingCampaignsRetrieveByProcedureId(accountId, procedureId);
        }

        /// <summary>
        /// Description: Fetch campaigns that match their filters against 'procedureId' 
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="procedureId"></param>
        /// <returns></returns>
        public DAL.CampaignSearchProcedureContainer MarketingCampaignsSearchByProcedureId(int accountId, int procedureId)
        {
            return Campaign.MarketingCampaignsSearchByProcedureId(accountId, procedureId);
        }

        public void UpdateOverrideEndCriteria(int campaignId, bool OverrideEndCriteria)
        {
            Campaign.UpdateOverrideEndCriteria(campaignId, OverrideEndCriteria);
        }

        #endregion

        #region Campaign View

        public List<DAL.CampaignListItemContainer> CampaignListItemRetrieveByAccountId(int accountId)
        {
            return Campaign.CampaignListItemRetrieveByAccountId(accountId);
        }

        public int CampaignViewAddUpdate(DAL.CampaignViewContainer view, int userId)
        {
            return Campaign.CampaignViewAddUpdate(view, userId);
        }

        public List<DAL.CampaignViewContainer> RetrieveActiveCampaignViewsByAccountId(int accountId)
        {
            return Campaign.RetrieveActiveCampaignViewsByAccountId(accountId);
        }

        public List<CampaignView> RetrieveCampaignViewsByCampaignId(int campaignId, int accountId, int userId, bool usePending)
        {
            return Campaign.RetrieveCampaignViewsByCampaignId(campaignId, accountId, userId, usePending);
        }

        public CampaignView RetrieveCampaignViewById(int viewId, int accountId, int userId)
        {
            return Campaign.RetrieveCampaignViewById(viewId, accountId, userId);
        }

        public CampaignView RetrievePendingCampaignViewById(int viewId, int accountId, int userId)
        {
            return Campaign.RetrievePendingCampaignViewById(viewId, accountId, userId);
        }

        /// <summary>
        /// This shares Campaign.MarkPendingCampaignViewElementsForDeletion with the live variant
        /// below. The flag true selects the pending elements.
        /// </summary>
        public bool MarkPendingCampaignViewElementsForDeletion(int viewId)
        {
            return Campaign.MarkPendingCampaignViewElementsForDeletion(viewId, true);
        }

        /// <summary>
        /// The flag true targets the pending elements of the view. DeleteLiveCampaignViewElements
        /// calls the same method with false.
        /// </summary>
        public bool DeletePendingCampaignViewElements(int viewId)
        {
            return Campaign.DeletePendingCampaignViewElements(viewId, true);
        }

        /// <summary>
        /// This reuses the "pending" method with false, which selects the live elements despite the
        /// method's name.
        /// </summary>
        public bool MarkLiveCampaignViewElementsForDeletion(int viewId)
        {
            return Campaign.MarkPendingCampaignViewElementsForDeletion(viewId, false);
        }

        /// <summary>
        /// The flag false makes the shared delete method act on the live elements instead of the
        /// pending ones.
        /// </summary>
        public bool DeleteLiveCampaignViewElements(int viewId)
        {
            return Campaign.DeletePendingCampaignViewElements(viewId, false);
        }

        #endregion

        #region Campaign Results

        /// <summary>
        /// pageSize comes before pageIndex here, while RetrieveAllByAccountId takes pageIndex
        /// first. Argument order matters when calling positionally.
        /// </summary>
        public List<DAL.AppointmentsGenerated> RetrieveCampaignAppointmentsGenerated(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "")
        {
            return Campaign.RetrieveCampaignAppointmentsGenerated(campaignId, pageSize, pageIndex, fromDate, toDate);
        }
        #endregion

        #region Campaign View Filter

        public long AddUpdateCampaignViewFilter(int viewId, DAL.CampaignViewFilterContainer filter, int userId)
        {
            return Campaign.AddUpdateCampaignViewFilter(viewId, filter, userId);
        }

        /// <summary>
        /// usePending chooses between the pending and the live copy of the filters.
        /// </summary>
        public List<CampaignViewFilter> RetrieveCampaignViewFiltersByViewId(int viewId, int accountId, bool usePending)
        {
            return Campaign.RetrieveCampaignViewFilterByViewId(viewId, accountId, usePending);
        }
        #endregion

        #region Campaign View Filter Value

        public List<CampaignViewFilterValue> RetrieveCampaignViewFilterValuesByViewId(int viewId, int accountId, bool usePending)
        {
            return Campaign.RetrieveCampaignViewFilterValuesByViewId(viewId, accountId, usePending);
        }

        public List<CampaignViewFilterValue> RetrieveCampaignViewFilterValuesByFilterId(long filterId, int accountId, bool usePending)
        {
            return Campaign.RetrieveCampaignViewFilterValuesByFilterId(filterId, accountId, usePending);
        }

        public long CampaignViewFilterValueAddToFilter(DAL.CampaignViewFilterValueContainer container)
        {
            return Campaign.CampaignViewFilterValueAddToFilter(container);
        }

        /// <summary>
        /// This removes a value by its text within the filter. RemoveByValueId below removes by id
        /// instead.
        /// </summary>
        public bool CampaignViewFilterValueRemoveFromFilter(long filterId, string value)
        {
            return Campaign.CampaignViewFilterValueRemoveFromFilter(filterId, value);
        }

        public bool CampaignViewFilterValueRemoveByValueId(long filterId, long valueId)
        {
            return Campaign.CampaignViewFilterValueRemoveByValueId(filterId, valueId);
        }
        
        /// <summary>
        /// ProcIds is passed as a single string of ids. type defaults to 0.
        /// </summary>
        public List<CampaignPossibleDuplicateProcedure> RetriveCampaignPossibleDuplicateProcedure(int AccountID, int ViewId, string ProcIds, int CampaignTypeId, int type = 0)
        {
            return Campaign.RetriveCampaignPossibleDuplicateProcedure(AccountID, ViewId, ProcIds, CampaignTypeId, type);
        }

        #endregion

        #region Campaign FlowChart Actions

        /// <summary>
        /// Add/Update campaign flow chart action/layout item - This also augments the pending version of the campaign.
        /// </summary>
        /// <param name="campaignId">Id of the campaign in context</param>
        /// <param name="container">Contaienr with desired campaign flow chart item data</param>
        /// <returns>Campaign Flow Chart Item Id</returns>
        public long AddUpdateCampaignFlowChartItem(int campaignId, DAL.CampaignFlowChartContainer container)
        {
            return Campaign.AddUpdateCampaignFlowChartItem(campaignId, container);
        }

        /// <summary>
        /// pendingVersion picks the pending or live flow-chart copy. IncludedDeleted defaults to
        /// false.
        /// </summary>
        public List<DAL.CampaignFlowChartContainer> RetrieveCampaignFlowChartItems(int campaignId, int accountId, int userId,
                                                                                   bool pendingVersion, bool IncludedDeleted = false)
        {
            return Campaign.RetrieveCampaignFlowChartItems(campaignId, accountId, userId, pendingVersion, IncludedDeleted);
        }

        public bool MarkPendingCampaignFlowChartItemsForDeletion(int campaignId)
        {
            return Campaign.MarkPendingCampaignFlowChartItemsForDeletion(campaignId);
        }

        public bool DeletePendingCampaignFlowChartItems(int campaignId)
        {
            return Campaign.DeletePendingCampaignFlowChartItems(campaignId);
        }

        /// <summary>
        /// The live counterpart of MarkPendingCampaignFlowChartItemsForDeletion. It acts on the
        /// live flow-chart items of the campaign.
        /// </summary>
        public bool MarkLiveCampaignFlowChartItemssForDeletion(int campaignId)
        {
            return Campaign.MarkLiveCampaignFlowChartItemssForDeletion(campaignId);
        }

        public bool FlowChartItemUpdatePendingItemsToNewItems(int campaignId, int oldId, int newId)
        {
            return Campaign.FlowChartItemUpdatePendingItemsToNewItems(campaignId, oldId, newId);
        }

        public bool DeleteLiveCampaignFlowChartItems(int campaignId)
        {
            return Campaign.DeleteLiveCampaignFlowChartItems(campaignId);
        }

        /// <summary>
        /// Given the Item Id, pull up all the details about the campaign flow chart item
        /// </summary>
        /// <param name="ItemId">Campaign Flow Chart Item Id</param>
        /// <param name="pendingVersion">Pending = true, fetch from "pending" Camapgin Flow Chart Item tables</param>
        /// <returns></returns>
        public DAL.CampaignFlowChartContainer RetrieveCampaignFlowChartItemsByItemId(long ItemId, bool pendingVersion)
        {
            return Campaign.RetrieveCampaignFlowChartItemsByItemId(ItemId, pendingVersion);
        }

        /// <summary>
	    /// This method is to check if the A2P Services are active for the Account or not. 
	    /// </summary>
	    /// <param name="accountId">ID of the account</param>
	    /// <returns>A2PMessage container with ProcFlag as stored in account table</returns>
	    public DAL.A2PMessageContainer GetBlastCampaignTextStatus(int accountId)
        {
            return Campaign.GetBlastCampaignTextStatus(accountId);
        }

        /// <summary>
        /// Method to check if the lead has once been a part of the campaign
        /// </summary>
        /// <param name="campaignId"></param>
        /// <param name="accountId"></param>
        /// <param name="leadId"></param>
        /// <returns></returns>
        public bool IsLeadInCampaign(int campaignId, int accountId, long leadId)
        {
            // This passes false for currentlyInCampaign, so it answers whether the lead was ever
            // part of the campaign, not whether it is now.
            return IsLeadInCampaign(campaignId, accountId, leadId, false);
        }

        /// <summary>
        /// Method to specifically check if the lead is currently part of the campaign
        /// </summary>
        /// <param name="campaignId"></param>
        /// <param name="accountId"></param>
        /// <param name="leadId"></param>
        /// <param name="currentlyInCampaign"></param>
        /// <returns></returns>
        public bool IsLeadInCampaign(int campaignId, int accountId, long leadId, bool currentlyInCampaign)
        {
            return Campaign.IsLeadInCampaign(campaignId, accountId, leadId, currentlyInCampaign);
        }

        /// <summary>
        /// Method to confirm if the appointment is currently the candidate appointment - a little more classic version
        /// </summary>
        /// <param name="campaignId"></param>
        /// <param name="accountId"></param>
        /// <param name="leadId"></param>
        /// <param name="appointmentId"></param>
        /// <returns></returns>
        public bool IsAppointmentInCampaign(int campaignId, int accountId, long leadId, long appointmentId)
        {
            // This passes false for currentlyInCampaign, matching the "has ever been" meaning of
            // the shorter IsLeadInCampaign overload.
            return Campaign.IsAppointmentInCampaign(campaignId, accountId, leadId, appointmentId, false);
        }

        /// <summary>
        /// Method to specifically confirm if the appointment is currently the candidate appointment (in campaign criteria) - a little more classic version
        /// </summary>
        /// <param name="campaignId"></param>
        /// <param name="accountId"></param>
        /// <param name="leadId"></param>
        /// <param name="appointmentId"></param>
        /// <param name="currentlyInCampaign"></param>
        /// <returns></returns>
        public bool IsAppointmentInCampaign(int campaignId, int accountId, long leadId, long appointmentId, bool currentlyInCampaign)
        {
            return Campaign.IsAppointmentInCampaign(campaignId, accountId, leadId, appointmentId, currentlyInCampaign);
        }

        /// <summary>
        /// To know if the lead is a part of the campaign manually
        /// </summary>
        /// <param name="campaignId"></param>
        /// <param name="accountId"></param>
        /// <param name="leadId"></param>
        /// <returns></returns>
        public bool IsLeadManuallyAddedToCampaign(int campaignId, int accountId, long leadId)
        {
            return Campaign.IsLeadManuallyAddedToCampaign(campaignId, accountId, leadId);
        }

        public bool HasLeadReceivedMessage(int campaignId, long messageId, int accountId, long leadId)
        {
            return Campaign.HasLeadReceivedMessage(campaignId, messageId, accountId, leadId);
        }

        /// <summary>
        /// The sql text is handed to Campaign unchanged, and the returned count comes from whatever
        /// that query selects.
        /// </summary>
        public int GetEstimatedLeadCount(string sql)
        {
            return Campaign.GetEstimatedLeadCount(sql);
        }

        /// <summary>
        /// Runs the given lead-selecting SQL and returns the leads it produces
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public List<DAL.CampaignLeadContainer> RunSql(string sql)
        {
            return Campaign.RunSql(sql);
        }

        #endregion

        #region Campaign A/B Testing
        /// <summary>
        /// Add/update test details for campaign split testing
        /// </summary>
        /// <param name="container">Test details info</param>
        /// <returns>TestDetailsId</returns>
        public long CampaignTestDetailsAddUpdate(DAL.CampaignTestDetailsContainer container)
        {
            return Campaign.CampaignTestDetailsAddUpdate(container);
        }

        /// <summary>
        /// Update the status of the test details
        /// </summary>
        /// <param name="testDetailsId">Test details id</param>
        /// <param name="newStatus">New status to set to</param>
        /// <returns>Updated test details id</returns>
        public long CampaignTestDetailsUpdateStatus(long testDetailsId, int newStatus)
        {
            return Campaign.CampaignTestDetailsUpdateStatus(testDetailsId, newStatus);
        }

        /// <summary>
        /// To retrieve campaign test details about a specific test run
        /// </summary>
        /// <param name="testDetailsId">Test details info</param>
        /// <param name="campaignId"></param>
        /// <param name="accountId"></param>
        /// <returns>Test details container with the desired data</returns>
        public DAL.CampaignTestDetailsContainer CampaignTestDetailsRetrieveById(long testDetailsId, int campaignId, int accountId)
        {
            return Campaign.CampaignTestDetailsRetrieveById(testDetailsId, campaignId, accountId);
        }
        #endregion

    }
}
