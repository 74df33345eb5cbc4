/*
 * Business-layer front for marketing campaigns: static methods forward calls to
 * SiteProvider.Campaign, then turn the data layer's container objects into model objects
 * (Campaign, CampaignView, CampaignViewFilter, CampaignViewFilterValue, CampaignFlowChart,
 * CampaignPossibleDuplicateProcedure), and the mapping helpers also turn models back into
 * containers. Instance properties hold one campaign's fields, and TypeName, TypeDescription and
 * StatusName derive display text from TypeId and StatusId. Several retrieval methods return fixed
 * sample objects when a chosen id argument is negative, and in that case they never reach the data
 * layer. Otherwise results go through the mapping helpers at the end of the file. Those helpers
 * return a new empty object for a null input rather than null, and campaign views are copied three
 * levels deep: view, filters, values.
 */
using System;
using System.Collections.Generic;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.MarketingCampaign
{
	/// <summary>
	/// Campaign model plus a static service surface. Its instances come from
	/// GetCampaignFromContainer or from the sample branches, and GetCampaignContainer turns them
	/// back into CampaignContainer for the data layer.
	/// </summary>
	public class Campaign : CampaignBase
	{

		#region IValueObject Members

		/// <summary>
		/// Zero on a Campaign built from a null container, since GetCampaignFromContainer then
		/// returns a default instance.
		/// </summary>
		public int CampaignId { get; set; }
		/// <summary>
		/// Filled from the container when loading, but GetCampaignContainer does not write it back,
		/// so a round trip through the container drops it.
		/// </summary>
		public int ViewId { get; set; }
		public int AccountId { get; set; }
		public string AccountName { get; set; }
		/// <summary>
		/// Holds a CampaignTypes value cast to int. TypeName and TypeDescription switch on it, so
		/// an id outside the listed cases shows the procedural text.
		/// </summary>
		public int TypeId { get; set; }

        public string TypeName
        {
            // Recomputed on every read from TypeId, with nothing cached, so changing TypeId
            // changes the name at once.
            get
            {
                    // The seed value is overwritten by every branch of the switch, including
                    // default. Procedural has no case of its own and is reached through default,
                    // along with any unknown id.
                    string value = "Procedural";
                    switch (this.TypeId)
                    {
                        case (int)CampaignTypes.Recall:
                            value = "Recall";
                            break;
                        case (int)CampaignTypes.Newsletter:
                            value = "Newletter";
                            break;
                        case (int)CampaignTypes.Birthdays:
                            value = "Birthdays";
                            break;
                        case (int)CampaignTypes.Confirmations:
                            // Confirmations, Reminders and Feedback get their own labels here, but
                            // TypeDescription has no case for them, so their description falls
                            // through to the procedural text.
                            value = "Confirmations (not used)";
                            break;
                        case (int)CampaignTypes.Reminders:
                            value = "Reminders (not used)";
                            break;
                        case (int)CampaignTypes.Feedback:
                            value = "Feedback (not used)";
                            break;
                        case (int)CampaignTypes.PostConsultation:
                            value = "Post Consultation";
                            break;
                        case (int)CampaignTypes.PreConsultation:
                            value = "Pre-Consultation";
                            break;
                        case (int)CampaignTypes.PostProcedure:
                            value = "Post Op";
                            break;
                        case (int)CampaignTypes.PreProcedure:
                            value = "Pre Op";
                            break;
                        case (int)CampaignTypes.Blast:
                            value = "Blast";
                            break;
                        // For example, TypeId 999 or any id without a case lands here and reads
                        // "Procedural".
                        default:
                            value = "Procedural";
                            break;
                    }
                    return value;
            }
        }

        public string TypeDescription
        {
            // Long user-facing text for the current TypeId, built the same way as TypeName: a seed
            // string that every switch branch overwrites.
            get
            {
                    // Seed equals the default branch's text, so the result is the same whether or
                    // not a case matches.
                    string value = "This campaign type markets to the Leads that are interested in a particular procedure, but has not scheduled yet.  It will begin upon the lead being entered into the account with the procedure selected and ends once the Patient Schedules for a Consultation/Procedure.";
                    switch (this.TypeId)
                    {
                        case (int)CampaignTypes.Recall:
                            // The string is split across two literals joined with +, and the first
                            // keeps a trailing double space so the sentences stay apart once
                            // joined.
                            value = "This campaign type starts when a Procedure, that is routinely performed, has been marked Completed.  " +
                                "The campaign will send out reminders for the Patient to schedule another appointment and ends once the Patient has scheduled the next appointment";
                            break;
                        case (int)CampaignTypes.Newsletter:
                            value = "Sends out a single communication on a pre-selected date";
                            break;
                        case (int)CampaignTypes.Birthdays:
                            value = "This type of Campaign targets Patients who have a Birthday today or X days in the future.";
                            break;
                        case (int)CampaignTypes.Blast:
                            // For Blast the returned text reads as a message shown after
                            // publishing, including the throughput note, rather than a description
                            // of the type's behaviour like the others.
                            value = "Campaign publish successfully. Existing Leads will not be placed within the campaign immediately. Please allow some time for our system to evaluate and send the campaign. For large blasts the system will take longer (ie Text - 10,000 per hour). Large text blasts are subject to additional charges.";
                            break;
                        case (int)CampaignTypes.PreConsultation:
                            value = "Allows you to configure a set of Communications before a Consultation";
                            break;
                        case (int)CampaignTypes.PostConsultation:
                            value = "Allows you to configure a set of Communications after a Consultation";
                            break;
                        case (int)CampaignTypes.PreProcedure:
                            value = "Allows you to configure a set of Communications before a Procedure/Surgery";
                            break;
                        case (int)CampaignTypes.PostProcedure:
                            value = "Allows you to configure a set of Communications after a Procedure/Surgery";
                            break;
                        // Procedural and the three "(not used)" types, plus any id without a case,
                        // all receive this text.
                        default:
                            value = "This campaign type markets to the Leads that are interested in a particular procedure, but has not scheduled yet.  It will begin upon the lead being entered into the account with the procedure selected and ends once the Patient Schedules for a Consultation/Procedure.";
                            break;
                    }
                    return value;
            }
        }


        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Numeric id of the creating user. CreatedBy beside it holds the display text, and both
        /// are copied in both mapping directions.
        /// </summary>
        public int CreatedById { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// Read by StatusName, where 0 to 3 have labels and every other value is shown as Pending.
        /// </summary>
        public int StatusId { get; set; }
        /// <summary>
        /// Copied to and from CampaignContainer unchanged, with nothing here computing it.
        /// </summary>
        public int TotalMessageCount { get; set; }
        /// <summary>
        /// Filled only by GetCampaignFromContainer and not copied by GetCampaignContainer, so it
        /// cannot be saved through that mapper.
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// The existing note in GetCampaignFromContainer covers where this comes from;
        /// GetCampaignContainer also copies it back out.
        /// </summary>
        public int TotalCount { get; set; }

        public string StatusName
        {
            // Status labels are matched on raw integers, not on the CampaignStatus enum used in
            // the sample data, so those enum values must keep matching 0 to 3 for the labels to
            // line up.
            get {
                string value = "Pending";
                switch (this.StatusId)
                {
                    case 0:
                        value = "Pending";
                        break;
                    case 1:
                        value = "Live";
                        break;
                    case 2:
                        // Status 2 is labelled as a testing mode that logs communications; nothing
                        // in this class sends or logs anything itself.
                        value = "Testing (logs communications)";
                        break;
                    case 3:
                        value = "Deleted";
                        break;
                    // A negative StatusId or any value above 3 is reported as Pending, the same
                    // label as 0.
                    default:
                        value = "Pending";
                        break;
                }
                return value;
            }
        }
        /// <summary>
        /// Persisted on its own through UpdateOverrideEndCriteria. Through the mappers it is also
        /// copied both ways with the rest of the campaign.
        /// </summary>
        public bool OverrideEndCriteria { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Loaded from the container only; GetCampaignContainer leaves LastDate at the container's
        /// default.
        /// </summary>
        public DateTime LastDate { get; set; }


        #endregion

		#region Campaign Specific Code

        /// <summary>
        /// Passes the container straight to SaveCampaign and returns its int unchanged. Unlike
        /// UpdateCampaign, there is no null or id check before the call.
        /// </summary>
        public static int CreateCamapaign(CampaignContainer campaign)
        {
            return SiteProvider.Campaign.SaveCampaign(campaign);
        }

        /// <summary>
        /// Shares SaveCampaign with CreateCamapaign, so the only difference between create and
        /// update here is the guard below. userId is not passed on.
        /// </summary>
        public static int UpdateCampaign(CampaignContainer campaign, int userId)
        {
            // A null container or one with CampaignId 0 returns 0 without reaching the data layer.
            // Callers cannot tell this apart from a data-layer result of 0.
            if (campaign == null || campaign.CampaignId == 0)
            {
                return 0;
            }
            return SiteProvider.Campaign.SaveCampaign(campaign);
        }

        /// <summary>
        /// Builds a container holding only the id, new status and user, so every other field
        /// reaches UpdateCampaignStatus at its default value.
        /// </summary>
        public static bool UpdateCampaignStatus(int campaignId, int statusId, int userId)
        {
            CampaignContainer c = new CampaignContainer()
            {
                CampaignId = campaignId,
                StatusId = statusId,
                UserId = userId
            };
            int r = SiteProvider.Campaign.UpdateCampaignStatus(c);
            // Success means the data layer reported a positive count. For example, 1 gives true,
            // while 0 or any negative value gives false.
            return r > 0;
        }

        /// <summary>
        /// Paged list of an account's campaigns. pageIndex comes before pageSize here, which is the
        /// opposite order from RetrieveCampaignAppointmentsGenerated.
        /// </summary>
        public static List<Campaign> RetrieveAllByAccountId(int accountId, int userId, int pageIndex, int pageSize)
        {
            // A negative userId selects four fixed sample campaigns and skips the data layer.
            // accountId is echoed into each sample, and paging is ignored.
            if (userId < 0)
            {
                List<Campaign> c = new List<Campaign>()
                {
                    new Campaign()
                    {
                        // Sample campaigns use the CampaignTypes and CampaignStatus enums, so
                        // TypeName and StatusName on them read "Procedural"/"Recall" and the Live
                        // label.
                        CampaignId = 1,
                        Name = "Botox",
                        AccountId = accountId,
                        AccountName = "Test Account",
                        Description = "Botox Marketing",
                        TypeId = (int)CampaignTypes.Procedural,
                        StatusId = (int)CampaignStatus.Live
                    },
                    new Campaign()
                    {
                        CampaignId = 1,
                        Name = "Breast Augmentation",
                        AccountId = accountId,
                        AccountName = "Test Account",
                        Description = "Breast Augmentation Marketing",
                        TypeId = (int)CampaignTypes.Procedural,
                        StatusId = (int)CampaignStatus.Live
                    },
                    new Campaign()
                    {
                        CampaignId = 1,
                        Name = "Juvederm",
                        AccountId = accountId,
                        AccountName = "Test Account",
                        Description = "Juvederm Recall",
                        TypeId = (int)CampaignTypes.Recall,
                        StatusId = (int)CampaignStatus.Live
                    },
                    new Campaign()
                    {
                        CampaignId = 1,
                        Name = "Chemical Peel Recall Marketing",
                        AccountId = accountId,
                        AccountName = "Test Account",
                        Description = "Chemical Peel Recall Marketing",
                        TypeId = (int)CampaignTypes.Recall,
                        StatusId = (int)CampaignStatus.Live
                    }
                };
                return c;
            }
            // The data layer's list is enumerated directly by the mapper, so it must not be null.
            // An empty list gives an empty result.
            return GetCampaignCollectionFromContainerCollection(
                SiteProvider.Campaign.RetrieveAll(accountId, userId, pageIndex, pageSize));
        }

        /// <summary>
        /// Active campaigns for one account, mapped through the same helper, so the same non-null
        /// list rule applies and there is no sample branch.
        /// </summary>
        public static List<Campaign> CampaignsRetrieveActiveByAccountId(int accountId)
        {
            return GetCampaignCollectionFromContainerCollection(
                SiteProvider.Campaign.CampaignRetrieveActiveByAccountId(accountId));
        }

        public static Campaign RetrieveById(int campaignId, int accountId, int userId)
        {
            // Here the sample branch depends on campaignId, not on userId or accountId. Any
            // negative id returns one fixed recall campaign.
            if (campaignId < 0)
            {
                return new Campaign()
                {
                    CampaignId = 1,
                    Name = "Chemical Peel Recall Marketing",
                    AccountId = accountId,
                    AccountName = "Test Account",
                    Description = "Chemical Peel Recall Marketing",
                    TypeId = (int)CampaignTypes.Recall,
                    StatusId = (int)CampaignStatus.Live
                };
            }
                // A null result from the data layer becomes a default Campaign with CampaignId 0,
                // not null, so callers should test the id rather than test for null.
                return GetCampaignFromContainer(
                    SiteProvider.Campaign.RetrieveById(campaignId, accountId, userId));
        }

        public static CampaignView RetrieveEstimate(CampaignViewContainer container, int accountId)
        {
            // For a negative accountId, returns a fixed view with three filters and an
            // EstimatedLeadCount of 2500, and container is not read.
            if (accountId < 0)
            {
                return new CampaignView()
                {
                    CampaignId = 500,
                    AccountId = accountId,
                    Name = "All Males (15-30) interested in BrowLift,Botox,Breast Aug and Rhinoplasty",
                    Description = "All Males (15-30) interested in Botox",
                    AccountName = "Test Account",
                    CampaignName = "Test Campaign Name",
                    EstimatedLeadCount = 2500,
                    StatusId = 1,
                    ViewId = 1,
                    CreateDate = DateTime.Now.AddYears(-1),
                    CreatedBy = "Test User",
                    CreatedById = 1,
                    Filters = new List<CampaignViewFilter>()
                    {
                        new CampaignViewFilter()
                        {
                            // Each value repeats its parent's FilterId (100 here), which matches
                            // how the mappers copy FilterId on every value.
                            FilterId = 100,
                            TypeId = 3,
                            Values = new List<CampaignViewFilterValue>()
                            {
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 25,
                                    FilterId = 100,
                                    Value = "Male"

                                }
                            }
                        },
                        new CampaignViewFilter()
                        {
                            FilterId = 101,
                            TypeId = 4,
                            Values = new List<CampaignViewFilterValue>()
                            {
                                new CampaignViewFilterValue()
                                {
                                    // A filter can carry several values; this one holds two, and
                                    // the one below holds four.
                                    ValueId = 26,
                                    FilterId = 101,
                                    Value = "15"
                                },
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 27,
                                    FilterId = 101,
                                    Value = "30"
                                }
                            }
                        },
                        new CampaignViewFilter()
                        {
                            FilterId = 102,
                            TypeId = 0,
                            Values = new List<CampaignViewFilterValue>()
                            {
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 28,
                                    FilterId = 102,
                                    Value = "1",
                                },
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 29,
                                    FilterId = 102,
                                    Value = "5",
                                },
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 30,
                                    FilterId = 102,
                                    Value = "9",
                                },
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 31,
                                    FilterId = 102,
                                    Value = "22",
                                }
                            }
                        }
                    }
                };
            }
            return new CampaignView();
        }

        /// <summary>
        /// Publishes the given view for the campaign and returns the data layer's bool as is.
        /// </summary>
        public static bool CampaignPublish(int campaignId, int viewId, int userId)
        {
            return SiteProvider.Campaign.CampaignPublish(campaignId, viewId, userId);
        }

        /// <summary>
        /// Date bounds are strings, not DateTime, and the empty defaults are passed to the data
        /// layer unchanged for it to interpret.
        /// </summary>
        public static int CampaignTotalAppointmentsByCampaignId(int campaignId, string fromDate = "", string toDate = "")
        {
           return SiteProvider.Campaign.CampaignTotalAppointmentsByCampaignId(campaignId, fromDate, toDate);
        }

        /// <summary>
        /// Same date-string convention as the appointment total. The revenue comes back as a double
        /// from the data layer.
        /// </summary>
        public static double CampaignTotalRevenueByCampaignId(int campaignId, string fromDate = "", string toDate = "")
        {
            return SiteProvider.Campaign.CampaignTotalRevenueByCampaignId(campaignId, fromDate, toDate);
        }


        /// <summary>
        /// Returns the data layer's int for this account and procedure, with no mapping or checks
        /// here.
        /// </summary>
        public static int MarketingCampaignsRetrieveByProcedureId(int accountId, int procedureId)
        { 
            return SiteProvider.Campaign.MarketingCampaignsRetrieveByProcedureId(accountId, procedureId);

        }

        /// <summary>
        /// Returns the data-layer container type directly instead of a model, so callers work with
        /// CampaignSearchProcedureContainer.
        /// </summary>
        public static CampaignSearchProcedureContainer MarketingCampaignsSearchByProcedureId(int accountId, int procedureId)
        {
            return SiteProvider.Campaign.MarketingCampaignsSearchByProcedureId(accountId, procedureId);
        }

        /// <summary>
        /// Writes only the flag for one campaign, without loading or saving the rest of it.
        /// </summary>
        public static void UpdateOverrideEndCriteria(int campaignId, bool OverrideEndCriteria)
        {
            SiteProvider.Campaign.UpdateOverrideEndCriteria(campaignId, OverrideEndCriteria);
        }
        #endregion

        #region Campaign Selection Item Code

        /// <summary>
        /// Returns containers straight from the data layer, with no conversion to a model type.
        /// </summary>
        public static List<CampaignListItemContainer> CampaignListItemRetrieveByAccountId(int accountId)
        {
            return SiteProvider.Campaign.CampaignListItemRetrieveByAccountId(accountId);
        }

        #endregion

        #region Campaign View Specific Code

        /// <summary>
        /// Add and update share one data-layer call, and the returned int comes back unchanged.
        /// </summary>
        public static int CampaignViewAddUpdate(CampaignViewContainer view, int userId)
        {
            return SiteProvider.Campaign.CampaignViewAddUpdate(view);
        }
        /// <summary>
        /// Another pass-through that hands back CampaignViewContainer objects; callers needing
        /// CampaignView can use GetCampaignViewCollection.
        /// </summary>
        public static List<CampaignViewContainer> RetrieveActiveCampaignViewsByAccountId(
            int accountId)
        {
            return SiteProvider.Campaign.RetrieveActiveCampaignViewsByAccountId(accountId);
        }

        /// <summary>
        /// usePending is forwarded to the data layer to choose which copy of the view to load. The
        /// real path always yields exactly one element.
        /// </summary>
        public static List<CampaignView> RetrieveCampaignViewsByCampaignId(
            int campaignId, 
            int accountId,
            int userId, 
            bool usePending)
        {
            // A negative accountId returns one sample view whose CampaignId echoes the argument,
            // with EstimatedLeadCount 123 rather than the 2500 used by RetrieveEstimate.
            if (accountId < 0)
            {
                CampaignView cv = new CampaignView()
                {
                    CampaignId = campaignId,
                    AccountId = accountId,
                    Name = "All Males (15-30) interested in BrowLift,Botox,Breast Aug and Rhinoplasty",
                    Description = "All Males (15-30) interested in Botox",
                    AccountName = "Test Account",
                    CampaignName = "Test Campaign Name",
                    EstimatedLeadCount = 123,
                    StatusId = 1,
                    ViewId = 1,
                    CreateDate = DateTime.Now.AddYears(-1),
                    CreatedBy = "Test User",
                    CreatedById = 1
                };
                // Filters are set after construction here, while the other sample branches set
                // them inside the initializer; the resulting data is the same three filters.
                cv.Filters = new List<CampaignViewFilter>()
                {
                        new CampaignViewFilter()
                        {
                            FilterId = 100,
                            TypeId = 3,
                            Values = new List<CampaignViewFilterValue>()
                            {
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 25,
                                    FilterId = 100,
                                    Value = "Male"

                                }
                            }
                        },
                        new CampaignViewFilter()
                        {
                            FilterId = 101,
                            TypeId = 4,
                            Values = new List<CampaignViewFilterValue>()
                            {
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 26,
                                    FilterId = 101,
                                    Value = "15"
                                },
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 27,
                                    FilterId = 101,
                                    Value = "30"
                                }
                            }
                        },
                        new CampaignViewFilter()
                        {
                            FilterId = 102,
                            TypeId = 0,
                            Values = new List<CampaignViewFilterValue>()
                            {
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 28,
                                    FilterId = 102,
                                    Value = "1",
                                },
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 29,
                                    FilterId = 102,
                                    Value = "5",
                                },
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 30,
                                    FilterId = 102,
                                    Value = "9",
                                },
                                new CampaignViewFilterValue()
                                {
                                    ValueId = 31,
                                    FilterId = 102,
                                    Value = "22",
                                }
                            }
                        }
                    };
                List<CampaignView> lcc = new List<CampaignView>()
                {
                    cv
                };
                return lcc;
            }
            // The data layer returns a single container, and GetCampaignView turns null into an
            // empty view, so this list never comes back empty.
            return new List<CampaignView>()
            {
                GetCampaignView(
                    SiteProvider.Campaign.CampaignViewRetrieveByCampaignId(campaignId, accountId, userId, usePending))
            };
        }

        /// <summary>
        /// Loads one view by its id. The sample branch keys on a negative accountId and echoes
        /// viewId, with CampaignId fixed at 8.
        /// </summary>
        public static CampaignView RetrieveCampaignViewById(int viewId, int accountId, int userId)
        {
            if (accountId < 0)
            {
                return new CampaignView()
                {
                    ViewId = viewId,
                    CampaignId = 8,
                    AccountId = accountId,
                    Name = "All Males (15-30) interested in BrowLift,Botox,Breast Aug and Rhinoplasty",
                    Description = "All Males (15-30) interested in Botox",
                    AccountName = "Test Account",
                    CampaignName = "Test Campaign Name",
                    EstimatedLeadCount = 123,
                    StatusId = 1,
                    CreateDate = DateTime.Now.AddYears(-1),
                    CreatedBy = "Test User",
                    CreatedById = 1,
                    Filters = new List<CampaignViewFilter>()
                    {
                            new CampaignViewFilter()
                            {
                                FilterId = 100,
                                TypeId = 3,
                                Values = new List<CampaignViewFilterValue>()
                                {
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 25,
                                        FilterId = 100,
                                        Value = "Male"

                                    }
                                }
                            },
                            new CampaignViewFilter()
                            {
                                FilterId = 101,
                                TypeId = 4,
                                Values = new List<CampaignViewFilterValue>()
                                {
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 26,
                                        FilterId = 101,
                                        Value = "15"
                                    },
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 27,
                                        FilterId = 101,
                                        Value = "30"
                                    }
                                }
                            },
                            new CampaignViewFilter()
                            {
                                FilterId = 102,
                                TypeId = 0,
                                Values = new List<CampaignViewFilterValue>()
                                {
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 28,
                                        FilterId = 102,
                                        Value = "1",
                                    },
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 29,
                                        FilterId = 102,
                                        Value = "5",
                                    },
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 30,
                                        FilterId = 102,
                                        Value = "9",
                                    },
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 31,
                                        FilterId = 102,
                                        Value = "22",
                                    }
                                }
                            }
                        }
                };
            }
            // A null container from the data layer maps to an empty CampaignView whose Filters
            // list is empty, not null.
            return GetCampaignView(SiteProvider.Campaign.CampaignViewRetrieveById(viewId, accountId, userId));
        }

        /// <summary>
        /// Same as RetrieveCampaignViewById but calls the pending variant of the data-layer lookup.
        /// The sample data is identical to that method's.
        /// </summary>
        public static CampaignView RetrievePendingCampaignViewById(int viewId, int accountId, int userId)
        {
            if (accountId < 0)
            {
                return new CampaignView()
                {
                    ViewId = viewId,
                    CampaignId = 8,
                    AccountId = accountId,
                    Name = "All Males (15-30) interested in BrowLift,Botox,Breast Aug and Rhinoplasty",
                    Description = "All Males (15-30) interested in Botox",
                    AccountName = "Test Account",
                    CampaignName = "Test Campaign Name",
                    EstimatedLeadCount = 123,
                    StatusId = 1,
                    CreateDate = DateTime.Now.AddYears(-1),
                    CreatedBy = "Test User",
                    CreatedById = 1,
                    Filters = new List<CampaignViewFilter>()
                    {
                            new CampaignViewFilter()
                            {
                                FilterId = 100,
                                TypeId = 3,
                                Values = new List<CampaignViewFilterValue>()
                                {
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 25,
                                        FilterId = 100,
                                        Value = "Male"

                                    }
                                }
                            },
                            new CampaignViewFilter()
                            {
                                FilterId = 101,
                                TypeId = 4,
                                Values = new List<CampaignViewFilterValue>()
                                {
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 26,
                                        FilterId = 101,
                                        Value = "15"
                                    },
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 27,
                                        FilterId = 101,
                                        Value = "30"
                                    }
                                }
                            },
                            new CampaignViewFilter()
                            {
                                FilterId = 102,
                                TypeId = 0,
                                Values = new List<CampaignViewFilterValue>()
                                {
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 28,
                                        FilterId = 102,
                                        Value = "1",
                                    },
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 29,
                                        FilterId = 102,
                                        Value = "5",
                                    },
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 30,
                                        FilterId = 102,
                                        Value = "9",
                                    },
                                    new CampaignViewFilterValue()
                                    {
                                        ValueId = 31,
                                        FilterId = 102,
                                        Value = "22",
                                    }
                                }
                            }
                        }
                };
            }
            // Mapped through GetCampaignView, so a missing pending view also comes back as an
            // empty view rather than null.
            return GetCampaignView(SiteProvider.Campaign.CampaignViewRetrievePendingById(viewId, accountId, userId));
        }

        /// <summary>
        /// pendingVersion is forwarded to pick which copy of the view's elements is marked. The
        /// bool result comes from the data layer.
        /// </summary>
        public static bool MarkPendingCampaignViewElementsForDeletion(int viewId, bool pendingVersion)
        {
            return SiteProvider.Campaign.CampaignViewMarkElementsForDeletion(viewId, pendingVersion);
        }

        /// <summary>
        /// Companion to the marking call above, taking the same pendingVersion flag and returning
        /// the data layer's bool.
        /// </summary>
        public static bool DeletePendingCampaignViewElements(int viewId, bool pendingVersion)
        {
            return SiteProvider.Campaign.CampaignViewElementsDeletePending(viewId, pendingVersion);
        }

        /// <summary>
        /// Takes pageSize before pageIndex, the reverse of RetrieveAllByAccountId, so positional
        /// callers must mind the order. Dates follow the string convention used above.
        /// </summary>
        public static List<AppointmentsGenerated> RetrieveCampaignAppointmentsGenerated(int campaignId,
            int pageSize, int pageIndex, string fromDate = "", string toDate = "")
        {
            return SiteProvider.Campaign.RetrieveCampaignAppointmentsGenerated(campaignId, pageSize, pageIndex, fromDate, toDate);
        }

        #endregion

        #region Campaign View Filter Code

        /// <summary>
        /// The data-layer method is add-only by name but is used for add-or-update here. The long
        /// returned is passed back as is.
        /// </summary>
        public static long AddUpdateCampaignViewFilter(int viewId, CampaignViewFilterContainer filter, int userId)
        {
            return 
                SiteProvider.Campaign.CampaignViewAddFilter(viewId, filter);
        }

        /// <summary>
        /// Filters of a view, mapped to models. usePending selects pending or live data in the data
        /// layer.
        /// </summary>
        public static List<CampaignViewFilter> RetrieveCampaignViewFilterByViewId(int viewId, int accountId, bool usePending)
        {
            // A negative accountId returns a single sample filter with one value and skips the
            // data layer.
            if (accountId < 0)
            {
                CampaignViewFilter cvf = new CampaignViewFilter()
                {
                    FilterId = 100,
                    Values = new List<CampaignViewFilterValue>()
                    {
                        new CampaignViewFilterValue()
                        {
                            ValueId = 1001,
                            FilterId = 100,
                            Value = "2"
                        }
                    },
                    TypeId = 0
                };
                return new List<CampaignViewFilter>()
                {
                    cvf
                };
            }
            // Each container's Values list is enumerated by GetCampaignViewFilter, so neither the
            // list nor any filter's Values may be null.
            return GetCampaignViewFilterCollection(SiteProvider.Campaign.CampaignViewFiltersByViewId(viewId, accountId, usePending));
        }
        #endregion

        #region Campaign View Filter Value Code

        /// <summary>
        /// Returns all filter values of a view, flattened across its filters, through the value
        /// mapper.
        /// </summary>
        public static List<CampaignViewFilterValue> RetrieveCampaignViewFilterValuesByViewId(int viewId, int accountId, bool usePending)
        {
            return GetCampaignViewFilterValueCollection(SiteProvider.Campaign.CampaignViewFilterValuesByViewId(viewId, accountId, usePending));
        }
        /// <summary>
        /// filterId is a long here, matching the long filter ids that AddUpdateCampaignViewFilter
        /// returns.
        /// </summary>
        public static List<CampaignViewFilterValue> RetrieveCampaignViewFilterValuesByFilterId(long filterId, int accountId, bool usePending)
        {
            return GetCampaignViewFilterValueCollection(SiteProvider.Campaign.CampaignViewFilterValuesByFilterId(filterId, accountId, usePending));
        }

        /// <summary>
        /// Add and update share this call. The long result is returned unchanged.
        /// </summary>
        public static long CampaignViewFilterValueAddToFilter(CampaignViewFilterValueContainer container)
        {
            return SiteProvider.Campaign.CampaignViewFilterValueAddUpdate(container);
        }

        /// <summary>
        /// Removes by the value's text within a filter, as opposed to
        /// CampaignViewFilterValueRemoveByValueId, which removes by id.
        /// </summary>
        public static bool CampaignViewFilterValueRemoveFromFilter(long filterId, string value)
        {
            return SiteProvider.Campaign.CampaignViewFilterValueRemoveByValue(filterId, value);
        }

        /// <summary>
        /// Removes one value by its id within the given filter and returns the data layer's bool.
        /// </summary>
        public static bool CampaignViewFilterValueRemoveByValueId(long filterId, long valueId)
        {
            return SiteProvider.Campaign.CampaignViewFilterValueRemoveById(filterId, valueId);
        }

        #endregion

        #region Campaign Possible Duplicate Procedures
        /// <summary>
        /// ProcIds is a single string passed through unchanged, and type defaults to 0. Results go
        /// through the duplicate-procedure mapper, which requires a non-null list.
        /// </summary>
        public static List<CampaignPossibleDuplicateProcedure> RetriveCampaignPossibleDuplicateProcedure(int AccountID, int ViewId, string ProcIds,int CampaignTypeId, int type = 0)
        {
            return GetCampaignPossibleDuplicateProcedureCollection(SiteProvider.Campaign.RetriveCampaignPossibleDuplicateProcedure(AccountID, ViewId, ProcIds, CampaignTypeId, type));
        }
        #endregion

        #region Campaign Flow Charts Code

        /// <summary>
        /// Saves one flow chart item for the campaign and returns the long that the data layer
        /// returns.
        /// </summary>
        public static long AddUpdateCampaignFlowChartItem(int campaignId, CampaignFlowChartContainer container)
        {
            return
                SiteProvider.Campaign.CampaignFlowChartItemAddUdpate(campaignId, container);
        }

        /// <summary>
        /// Returns containers, not CampaignFlowChart models. IncludedDeleted defaults to false and
        /// is forwarded with pendingVersion.
        /// </summary>
        public static List<CampaignFlowChartContainer> RetrieveCampaignFlowChartItems(
            int campaignId, 
            int accountId, 
            int userId, 
            bool pendingVersion,
            bool IncludedDeleted = false)
        {
            return SiteProvider.Campaign.RetrieveCampaignFlowChartItems(campaignId, 
                accountId, 
                userId, 
                pendingVersion,
                IncludedDeleted);
        }

        /// <summary>
        /// This and the three methods below differ only in the flag they pass: true works on the
        /// pending items, false on the live items.
        /// </summary>
        public static bool MarkPendingCampaignFlowChartItemsForDeletion(int campaignId)
        {
            return SiteProvider.Campaign.CampaignFlowChartItemsMarkForDeletion(campaignId, true);
        }

        /// <summary>
        /// Pending counterpart of DeleteLiveCampaignFlowChartItems, passing true to the same
        /// data-layer method.
        /// </summary>
        public static bool DeletePendingCampaignFlowChartItems(int campaignId)
        {
            return SiteProvider.Campaign.CampaignFlowChartItemsDelete(campaignId, true);
        }

        /// <summary>
        /// Passes false, so the data layer marks the live items instead of the pending ones.
        /// </summary>
        public static bool MarkLiveCampaignFlowChartItemssForDeletion(int campaignId)
        {
            return SiteProvider.Campaign.CampaignFlowChartItemsMarkForDeletion(campaignId, false);
        }

        /// <summary>
        /// Passes false to the delete call, acting on the live items of the campaign.
        /// </summary>
        public static bool DeleteLiveCampaignFlowChartItems(int campaignId)
        {
            return SiteProvider.Campaign.CampaignFlowChartItemsDelete(campaignId, false);
        }

        /// <summary>
        /// Forwards the old and new ids to the data layer, which updates pending items from oldId
        /// to newId, and returns its bool.
        /// </summary>
        public static bool FlowChartItemUpdatePendingItemsToNewItems(int campaignId, int oldId, int newId)
        {
            return SiteProvider.Campaign.FlowChartItemUpdatePendingItemsToNewItems(campaignId, oldId, newId);
        }

        /// <summary>
        /// Loads one item by id; pendingVersion picks which copy. The container is returned without
        /// mapping.
        /// </summary>
        public static CampaignFlowChartContainer RetrieveCampaignFlowChartItemsByItemId(long ItemId, bool pendingVersion)
        {
            return SiteProvider.Campaign.RetrieveCampaignFlowChartItemsByItemId(ItemId, pendingVersion);
        }

        /// <summary>
        /// Per-account text status container for blast campaigns, returned straight from the data
        /// layer.
        /// </summary>
        public static A2PMessageContainer GetBlastCampaignTextStatus(int accountId)
        {
            return SiteProvider.Campaign.GetBlastCampaignTextStatus(accountId);
        }

        #endregion

        #region Campaign Utility Code

        /// <summary>
        /// currentlyInCampaign is forwarded to the data layer, which uses it to narrow the check.
        /// The bool is returned as is.
        /// </summary>
        public static bool IsLeadInCampaign(int campaignId, int accountId, long leadId, bool currentlyInCampaign)
        {
            return SiteProvider.Campaign.IsLeadInCampaign(campaignId, accountId, leadId, currentlyInCampaign);
        }

        /// <summary>
        /// Same pattern as IsLeadInCampaign, extended with an appointment id.
        /// </summary>
        public static bool IsAppointmentInCampaign(int campaignId, int accountId, long leadId, long appointmentId, bool currentlyInCampaign)
        {
            return SiteProvider.Campaign.IsAppointmentInCampaign(campaignId, accountId, leadId, appointmentId, currentlyInCampaign);
        }

        /// <summary>
        /// Asks the data layer whether the lead was added to the campaign by hand.
        /// </summary>
        public static bool IsLeadManuallyAddedToCampaign(int campaignId, int accountId, long leadId)
        {
            return SiteProvider.Campaign.IsLeadManuallyAddedToCampaign(campaignId, accountId, leadId);
        }

        /// <summary>
        /// True or false for whether this lead has received this message in this campaign, as
        /// reported by the data layer.
        /// </summary>
        public static bool HasLeadReceivedMessage(int campaignId, long messageId, int accountId, long leadId)
        {
            return SiteProvider.Campaign.HasLeadReceivedMessage(campaignId, messageId, accountId, leadId);
        }

        public static int GetEstimatedLeadCount(string sql)
        {
            return SiteProvider.Campaign.GetEstimatedLeadCount(sql);
        }

        public static List<CampaignLeadContainer> RunSql(string sql)
        {
            return SiteProvider.Campaign.RunSql(sql);
        }
        #endregion

        #region Campaign Test Details
        /// <summary>
        /// Saves test details and returns the data layer's long result.
        /// </summary>
        public static long CampaignTestDetailsAddUpdate(CampaignTestDetailsContainer container)
        {
            return SiteProvider.Campaign.SaveCampaignTestDetails(container);
        }

        /// <summary>
        /// Sets a new integer status on one test-details record and returns the data layer's long.
        /// </summary>
        public  static long CampaignTestDetailsUpdateStatus(long testDetailsId, int newStatus)
        {
            return SiteProvider.Campaign.UpdateCampaignTestDetailsStatus(testDetailsId, newStatus);
        }

        /// <summary>
        /// All three ids are forwarded, and the container is returned unmapped.
        /// </summary>
        public static CampaignTestDetailsContainer CampaignTestDetailsRetrieveById(
            long testDetailsId,
            int campaignId,
            int accountId)
        {
            return SiteProvider.Campaign.RetrieveCampaignTestDetailsById(testDetailsId, campaignId, accountId);
        }
        #endregion

        #region Campaign Object Mapping
        /// <summary>
        /// Model from container. A null container yields a default Campaign, so callers never
        /// receive null from here.
        /// </summary>
        public static Campaign GetCampaignFromContainer(CampaignContainer container)
        {
            if (container == null)
            {
                return new Campaign();
            }
            // TotalCount is copied in this direction, so campaigns loaded through here carry the
            // data layer's total.
            return new Campaign()
            {
                CampaignId = container.CampaignId,
                Name = container.Name,
                ViewId = container.ViewId,
                TypeId = container.TypeId,
                AccountId = container.AccountId,
                Description = container.Description,
                StatusId = container.StatusId,
                AccountName = container.AccountName,
                TotalMessageCount = container.TotalMessageCount,
                CreateDate = container.CreateDate,
                CreatedBy = container.CreatedBy,
                CreatedById = container.CreatedById,
                IsDefault = container.IsDefault,
                OverrideEndCriteria = container.OverrideEndCriteria,
                LastDate = container.LastDate,
                TotalCount = container.TotalCount
            };
        }

        /// <summary>
        /// Maps each element in order. A null recordSet throws when enumerated, and a null element
        /// becomes a default Campaign.
        /// </summary>
        public static List<Campaign> GetCampaignCollectionFromContainerCollection(List<CampaignContainer> recordSet)
        {
            List<Campaign> values = new List<Campaign>();
            foreach (CampaignContainer v in recordSet)
            {
                values.Add(GetCampaignFromContainer(v));
            }
            return values;
        }

        /// <summary>
        /// The parameter is a Campaign despite its name. ViewId, IsDefault and LastDate are not
        /// copied, so they stay at CampaignContainer defaults.
        /// </summary>
        public static CampaignContainer GetCampaignContainer(Campaign container)
        {
            if (container == null)
            {
                return new CampaignContainer();
            }
            return new CampaignContainer()
            {
                CampaignId = container.CampaignId,
                Name = container.Name,
                TypeId = container.TypeId,
                AccountId = container.AccountId,
                Description = container.Description,
                StatusId = container.StatusId,
                AccountName = container.AccountName,
                TotalMessageCount = container.TotalMessageCount,
                CreateDate = container.CreateDate,
                CreatedBy = container.CreatedBy,
                CreatedById = container.CreatedById,
                OverrideEndCriteria = container.OverrideEndCriteria,
                TotalCount = container.TotalCount
            };
        }

        /// <summary>
        /// Reverse of GetCampaignCollectionFromContainerCollection, with the same per-element null
        /// handling and the same non-null list requirement.
        /// </summary>
        public static List<CampaignContainer> GetCampaignContainerCollection(List<Campaign> recordSet)
        {
            List<CampaignContainer> values = new List<CampaignContainer>();
            foreach (Campaign v in recordSet)
            {
                values.Add(GetCampaignContainer(v));
            }
            return values;
        }
        #endregion

        #region Campaign View Filter Value Object Mapping

        /// <summary>
        /// Copies the three value fields into a new container. A null model gives an empty
        /// container.
        /// </summary>
        public static CampaignViewFilterValueContainer GetCampaignViewFilterValueContainer(CampaignViewFilterValue model)
        {
            if (model == null)
            {
                return new CampaignViewFilterValueContainer();
            }
            return new CampaignViewFilterValueContainer()
            {
                ValueId = model.ValueId,
                Value = model.Value,
                FilterId = model.FilterId
            };
        }

        /// <summary>
        /// Requires a non-null list, and keeps input order and count in the output.
        /// </summary>
        public static List<CampaignViewFilterValueContainer> GetCampaignViewFilterValueContainerCollection(List<CampaignViewFilterValue> recordSet)
        {
            List<CampaignViewFilterValueContainer> values = new List<CampaignViewFilterValueContainer>();
            foreach (CampaignViewFilterValue v in recordSet)
            {
                values.Add(GetCampaignViewFilterValueContainer(v));
            }
            return values;
        }

        /// <summary>
        /// Container-to-model direction of the value mapping, copying the same three fields.
        /// </summary>
        public static CampaignViewFilterValue GetCampaignViewFilterValue(CampaignViewFilterValueContainer model)
        {
            if (model == null)
            {
                return new CampaignViewFilterValue();
            }
            return new CampaignViewFilterValue()
            {
                ValueId = model.ValueId,
                Value = model.Value,
                FilterId = model.FilterId
            };
        }

        /// <summary>
        /// Used by both value-retrieval methods above. A null element maps to a default
        /// CampaignViewFilterValue.
        /// </summary>
        public static List<CampaignViewFilterValue> GetCampaignViewFilterValueCollection(List<CampaignViewFilterValueContainer> recordSet)
        {
            List<CampaignViewFilterValue> values = new List<CampaignViewFilterValue>();
            foreach (CampaignViewFilterValueContainer v in recordSet)
            {
                values.Add(GetCampaignViewFilterValue(v));
            }
            return values;
        }
        #endregion

        #region Campaign Possible Duplicate Procedure Mapping

        /// <summary>
        /// Copies account, campaign id and name, and procedure name. A null input becomes a default
        /// object.
        /// </summary>
        public static CampaignPossibleDuplicateProcedure GetCampaignPossibleDuplicateProcedureValue(
            CampaignPossibleDuplicateProcedureContainer model)
        {
            if (model == null)
            {
                return new CampaignPossibleDuplicateProcedure();
            }
            return new CampaignPossibleDuplicateProcedure()
            {
                AccountID = model.AccountID,
                CampaignId = model.CampaignId,
                CampaignName = model.CampaignName,
                ProcedureName = model.ProcedureName
            };
        }

        /// <summary>
        /// Enumerates recordSet directly, so RetriveCampaignPossibleDuplicateProcedure needs a
        /// non-null list from the data layer.
        /// </summary>
        public static List<CampaignPossibleDuplicateProcedure> GetCampaignPossibleDuplicateProcedureCollection(List<CampaignPossibleDuplicateProcedureContainer> recordSet)
        {
            List<CampaignPossibleDuplicateProcedure> values = new List<CampaignPossibleDuplicateProcedure>();
            foreach (CampaignPossibleDuplicateProcedureContainer v in recordSet)
            {
                values.Add(GetCampaignPossibleDuplicateProcedureValue(v));
            }
            return values;
        }

        #endregion

        #region Campaign View Filter Object Mapping

        /// <summary>
        /// Copies a filter and its values into fresh model objects. Unlike GetCampaignView, a null
        /// model.Values is not replaced and makes the loop throw.
        /// </summary>
        public static CampaignViewFilter GetCampaignViewFilter(CampaignViewFilterContainer model)
        {
            if (model == null)
            {
                return new CampaignViewFilter();
            }
            CampaignViewFilter cvf = new CampaignViewFilter()
            {
                FilterId = model.FilterId,
                StatusId = model.StatusId,
                TypeId = model.TypeId,
                Values = new List<CampaignViewFilterValue>()
            };
            // Values are rebuilt one by one instead of sharing the container's list, so later
            // changes to the model's Values do not touch the container's list.
            foreach (CampaignViewFilterValueContainer v in model.Values)
            {
                cvf.Values.Add(
                    new CampaignViewFilterValue()
                    {
                        FilterId  = v.FilterId,
                        ValueId = v.ValueId,
                        Value = v.Value
                    });
            }
            return cvf;
        }

        /// <summary>
        /// One filter per container, in the same order. Used by RetrieveCampaignViewFilterByViewId.
        /// </summary>
        public static List<CampaignViewFilter> GetCampaignViewFilterCollection(List<CampaignViewFilterContainer> recordSet)
        {
            List<CampaignViewFilter> values = new List<CampaignViewFilter>();
            foreach (CampaignViewFilterContainer v in recordSet)
            {
                values.Add(GetCampaignViewFilter(v));
            }
            return values;
        }

        /// <summary>
        /// Model-to-container direction of GetCampaignViewFilter, with the same rule that Values
        /// must be non-null.
        /// </summary>
        public static CampaignViewFilterContainer GetCampaignViewFilterContainer(CampaignViewFilter model)
        {
            if (model == null)
            {
                return new CampaignViewFilterContainer();
            }
            CampaignViewFilterContainer cvf = new CampaignViewFilterContainer()
            {
                FilterId = model.FilterId,
                StatusId = model.StatusId,
                TypeId = model.TypeId,
                Values = new List<CampaignViewFilterValueContainer>()
            };
            // Each value is rebuilt with its own FilterId, not the parent's, so a value's FilterId
            // is kept even if it differs from the filter's.
            foreach (CampaignViewFilterValue v in model.Values)
            {
                cvf.Values.Add(
                    new CampaignViewFilterValueContainer()
                    {
                        FilterId = v.FilterId,
                        ValueId = v.ValueId,
                        Value = v.Value
                    });
            }
            return cvf;
        }

        /// <summary>
        /// Requires a non-null list, and each null element becomes an empty
        /// CampaignViewFilterContainer.
        /// </summary>
        public static List<CampaignViewFilterContainer> GetCampaignViewFilterContainerCollection(List<CampaignViewFilter> recordSet)
        {
            List<CampaignViewFilterContainer> values = new List<CampaignViewFilterContainer>();
            foreach (CampaignViewFilter v in recordSet)
            {
                values.Add(GetCampaignViewFilterContainer(v));
            }
            return values;
        }
        #endregion

        #region Campaign View Object Mapping

        /// <summary>
        /// Builds a CampaignView with its own Filters list and newly created filter and value
        /// objects; Roles is assigned as is.
        /// </summary>
        public static CampaignView GetCampaignView(CampaignViewContainer container)
        {
            // Even the fallback view gets an empty Filters list, so callers can enumerate Filters
            // without a null check.
            if (container == null)
            {
                return new CampaignView()
                {
                    Filters = new List<CampaignViewFilter>()
                };
            }
            CampaignView cv = new CampaignView()
            {
                ViewId = container.ViewId,
                AccountId = container.AccountId,
                AccountName = container.AccountName,
                CampaignId = container.CampaignId,
                CampaignName = container.CampaignName,
                CreateDate = container.CreateDate,
                CreatedBy = container.CreatedBy,
                CreatedById = container.CreatedById,
                Description = container.Description,
                EstimatedLeadCount = container.EstimatedLeadCount,
                Filters = new List<CampaignViewFilter>(),
                Name = container.Name,
                StatusId = container.StatusId,
                Roles = container.Roles
            };
            // This writes back to the caller's container, replacing a null Filters with an empty
            // list. An already empty list is also swapped for a new empty one.
            if (container.Filters == null || container.Filters.Count == 0)
            {
                container.Filters = new List<CampaignViewFilterContainer>();
            }
            foreach (CampaignViewFilterContainer c in container.Filters)
            {
                CampaignViewFilter cvf = new CampaignViewFilter();
                cvf.FilterId = c.FilterId;
                cvf.StatusId = c.StatusId;
                cvf.TypeId = c.TypeId;
                cvf.Values = new List<CampaignViewFilterValue>();
                // Each filter's Values must be non-null; only the outer Filters list gets the null
                // substitution above.
                foreach (CampaignViewFilterValueContainer v in c.Values)
                {
                    cvf.Values.Add(new CampaignViewFilterValue()
                    {
                        FilterId = v.FilterId,
                        ValueId = v.ValueId,
                        Value = v.Value
                    });
                }
                // Filters are appended in container order, so the view keeps the data layer's
                // filter order.
                cv.Filters.Add(cvf);
            }
            return cv;
        }

        /// <summary>
        /// Not called within this file. It maps each container through GetCampaignView and needs a
        /// non-null list.
        /// </summary>
        public static List<CampaignView> GetCampaignViewCollection(List<CampaignViewContainer> recordSet)
        {
            List<CampaignView> values = new List<CampaignView>();
            foreach (CampaignViewContainer container in recordSet)
            {
                values.Add(GetCampaignView(container));
            }
            return values;
        }

        /// <summary>
        /// Mirror of GetCampaignView: copies the same scalar fields and Roles, and rebuilds filters
        /// and values as containers.
        /// </summary>
        public static CampaignViewContainer GetCampaignViewContainer(CampaignView model)
        {
            if (model == null)
            {
                return new CampaignViewContainer()
                {
                    Filters = new List<CampaignViewFilterContainer>()
                };
            }
            CampaignViewContainer cv = new CampaignViewContainer()
            {
                ViewId = model.ViewId,
                AccountId = model.AccountId,
                AccountName = model.AccountName,
                CampaignId = model.CampaignId,
                CampaignName = model.CampaignName,
                CreateDate = model.CreateDate,
                CreatedBy = model.CreatedBy,
                CreatedById = model.CreatedById,
                Description = model.Description,
                EstimatedLeadCount = model.EstimatedLeadCount,
                Filters = new List<CampaignViewFilterContainer>(),
                Name = model.Name,
                StatusId = model.StatusId,
                Roles = model.Roles
            };

            // Like GetCampaignView, this sets the caller's model.Filters to a new empty list when
            // it is null or empty.
            if (model.Filters == null || model.Filters.Count == 0)
            {
                model.Filters = new List<CampaignViewFilter>();
            }
            // For example, a view with two filters holding 1 and 4 values gives a container with
            // two filters and 5 value containers in total.
            foreach (CampaignViewFilter c in model.Filters)
            {
                CampaignViewFilterContainer cvf = new CampaignViewFilterContainer();
                cvf.FilterId = c.FilterId;
                cvf.StatusId = c.StatusId;
                cvf.TypeId = c.TypeId;
                cvf.Values = new List<CampaignViewFilterValueContainer>();
                foreach (CampaignViewFilterValue v in c.Values)
                {
                    cvf.Values.Add(new CampaignViewFilterValueContainer()
                    {
                        FilterId = v.FilterId,
                        ValueId = v.ValueId,
                        Value = v.Value
                    });
                }
                cv.Filters.Add(cvf);
            }
            return cv;
        }

        /// <summary>
        /// Requires a non-null list. Null elements map to containers with an empty Filters list.
        /// </summary>
        public static List<CampaignViewContainer> GetCampaignViewContainerCollection(List<CampaignView> recordSet)
        {
            List<CampaignViewContainer> values = new List<CampaignViewContainer>();
            foreach (CampaignView model in recordSet)
            {
                values.Add(GetCampaignViewContainer(model));
            }
            return values;
        }

        #endregion

        #region Campaign Flow Chart Object Mapping

        /// <summary>
        /// Field-by-field copy, including layout fields (Left, Top, Width, Height) and timing
        /// fields (When, WhenMetric, WhenDate). A null input yields a default CampaignFlowChart.
        /// </summary>
        public static CampaignFlowChart GetCampaignFlowChartFromContainer(CampaignFlowChartContainer container)
        {
            if (container == null)
            {
                return new CampaignFlowChart();
            }
            return new CampaignFlowChart()
            {
                ItemId = container.ItemId,
                AccountId = container.AccountId,
                CampaignId = container.CampaignId,
                CampaignName = container.CampaignName,
                Description = container.Description,
                FromEmail = container.FromEmail,
                FromPhone = container.FromPhone,
                Height = container.Height,
                IfType = container.IfType,
                IfValue = container.IfValue,
                IsIfChild = container.IsIfChild,
                Left = container.Left,
                Message = container.Message,
                MessageId = container.MessageId,
                SortOrder = container.SortOrder,
                StatusId = container.StatusId,
                SubjectLine = container.SubjectLine,
                Top = container.Top,
                TypeId = container.TypeId,
                UseAssignedRep = container.UseAssignedRep,
                WhenDate = container.WhenDate,
                When = container.When,
                WhenMetric = container.WhenMetric,
                Width = container.Width
            };
        }

        /// <summary>
        /// Keeps input order. The list itself must be non-null, since it is enumerated directly.
        /// </summary>
        public static List<CampaignFlowChart> GetCampaignFlowChartCollectionFromContainerCollection(List<CampaignFlowChartContainer> recordSet)
        {
            List<CampaignFlowChart> values = new List<CampaignFlowChart>();
            foreach (CampaignFlowChartContainer v in recordSet)
            {
                values.Add(GetCampaignFlowChartFromContainer(v));
            }
            return values;
        }

        /// <summary>
        /// The parameter is a CampaignFlowChart despite its name. It copies the same field set as
        /// GetCampaignFlowChartFromContainer in the other direction.
        /// </summary>
        public static CampaignFlowChartContainer GetCampaignFlowChartContainer(CampaignFlowChart container)
        {
            if (container == null)
            {
                return new CampaignFlowChartContainer();
            }
            return new CampaignFlowChartContainer()
            {
                ItemId = container.ItemId,
                AccountId = container.AccountId,
                CampaignId = container.CampaignId,
                CampaignName = container.CampaignName,
                Description = container.Description,
                FromEmail = container.FromEmail,
                FromPhone = container.FromPhone,
                Height = container.Height,
                IfType = container.IfType,
                IfValue = container.IfValue,
                IsIfChild = container.IsIfChild,
                Left = container.Left,
                Message = container.Message,
                MessageId = container.MessageId,
                SortOrder = container.SortOrder,
                StatusId = container.StatusId,
                SubjectLine = container.SubjectLine,
                Top = container.Top,
                TypeId = container.TypeId,
                UseAssignedRep = container.UseAssignedRep,
                WhenDate = container.WhenDate,
                When = container.When,
                WhenMetric = container.WhenMetric,
                Width = container.Width
            };
        }

        /// <summary>
        /// Reverse of the collection mapper above, with the same non-null list requirement and
        /// per-element null handling.
        /// </summary>
        public static List<CampaignFlowChartContainer> GetCampaignFlowChartContainerCollection(List<CampaignFlowChart> recordSet)
        {
            List<CampaignFlowChartContainer> values = new List<CampaignFlowChartContainer>();
            foreach (CampaignFlowChart v in recordSet)
            {
                values.Add(GetCampaignFlowChartContainer(v));
            }
            return values;
        }

        #endregion
    }
}
