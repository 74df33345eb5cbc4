/*
 * Declares the abstract data-access contract for campaigns, campaign views, view filters and
 * filter values, flow chart items and test details. It also supplies protected helpers that map
 * IDataReader rows into container objects. Callers get an implementation through the static
 * Instance property. On first use it creates the class named in the Campaign configuration section
 * and then keeps returning that same object. The base constructor copies the Campaign section's
 * connection string and caching settings into the inherited DataAdapter properties. Most mappers
 * read the reader's current row and leave advancing to a collection helper that loops Read. Two
 * helpers call Read themselves and read only the first row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace PELVELIN.DAL
{
	/// <summary>
	/// Data access layer component for container data object list(s)
	/// </summary>
	public abstract class CampaignProvider : DataAdapter
	{
		/// <summary>
		/// Cached provider object; null until Instance is first read, then the same object is
		/// returned to every caller.
		/// </summary>
		private static CampaignProvider instance;

		#region Campaign Methods

		/// <summary>
		/// Saves a campaign
		/// </summary>
		public abstract int SaveCampaign(CampaignContainer container);

		/// <summary>
		/// Takes a whole CampaignContainer, like SaveCampaign, but returns its own int result for
		/// the status change.
		/// </summary>
		public abstract int UpdateCampaignStatus(CampaignContainer container);

		/// <summary>
		/// Retrieve all campaigns
		/// </summary>
		public abstract List<CampaignContainer> RetrieveAll(int accountId, int userId, int pageIndex, int pageSize);

		/// <summary>
		/// Takes only an account id, with no user id or paging arguments, unlike RetrieveAll.
		/// </summary>
		public abstract List<CampaignContainer> CampaignRetrieveActiveByAccountId(int accountId);

		/// <summary>
		/// Retrieve one campaign by a campaign's unique identifier
		/// </summary>
		public abstract CampaignContainer RetrieveById(int campaignId, int accountId, int userId);

		/// <summary>
		/// Publish a campaign that uses a previously non-published view
		/// </summary>
		public abstract bool CampaignPublish(int campaignId, int viewId, int userId);

		/// <summary>
		/// Retrieves the total number of appointments generated for a campaign
		/// </summary>
		public abstract int CampaignTotalAppointmentsByCampaignId(int campaignId, string fromDate = "", string toDate = "");

		/// <summary>
		/// Shares the optional string date-bound parameters of the appointment total but returns a
		/// double.
		/// </summary>
		public abstract double CampaignTotalRevenueByCampaignId(int campaignId, string fromDate = "", string toDate = "");

		/// <summary>
		/// Retrieves all marketing campaigns for a specific procedure
		/// </summary>
		public abstract int MarketingCampaignsRetrieveByProcedureId(int accountId, int procedureId);

		/// <summary>
		/// Same inputs as MarketingCampaignsRetrieveByProcedureId but returns a
		/// CampaignSearchProcedureContainer, which holds a campaign id and a total count.
		/// </summary>
		public abstract CampaignSearchProcedureContainer MarketingCampaignsSearchByProcedureId(int accountId, int procedureId);

		/// <summary>
		/// Returns nothing, so callers get no success signal from this call.
		/// </summary>
		public abstract void UpdateOverrideEndCriteria(int campaignId, bool OverrideEndCriteria);

		/// <summary>
		/// Rows come back as CampaignListItemContainer, built by
		/// GetCampaignListItemContainerFromDataReader.
		/// </summary>
		public abstract List<CampaignListItemContainer> CampaignListItemRetrieveByAccountId(int accountId);

		#endregion

		#region Campaign View Methods

		/// <summary>
		///Save one or more campaign view(s)
		/// </summary>
		public abstract int CampaignViewAddUpdate(CampaignViewContainer container);

		/// <summary>
		///Update campaign view status
		/// </summary>
		public abstract int CampaignViewUpdateStatus(CampaignViewContainer container);

		/// <summary>
		/// Retrieve all active campaign views
		/// </summary>
		public abstract List<CampaignViewContainer> RetrieveActiveCampaignViewsByAccountId(int accountId);

		/// <summary>
		/// Retrieve all campaign views
		/// </summary>
		public abstract List<CampaignViewContainer> CampaignViewRetrieveAll(int accountId, bool showDeleted, int userId, int pageIndex, int pageSize);

		/// <summary>
		/// Retrieve one campaign view by a campaign view's unique identifier
		/// </summary>
		public abstract CampaignViewContainer CampaignViewRetrieveById(int viewId, int accountId, int userId);

		/// <summary>
		/// Retrieve one campaign view along with it's filter and filter value collections
		/// </summary>
		public abstract CampaignViewContainer CampaignViewRetrievePendingById(int viewId, int accountId, int userId);

		/// <summary>
		/// Retrieve (using the pending version if specified) one campaign view along with it's filter and filter value collections
		/// </summary>
		public abstract CampaignViewContainer CampaignViewRetrieveByCampaignId(int campaignId, int accountId, int userId, bool usePending);

		/// <summary>
		/// Works on either the pending or the published elements of a view, selected by the
		/// pendingVersion flag.
		/// </summary>
		public abstract bool CampaignViewMarkElementsForDeletion(int viewId, bool pendingVersion);

		/// <summary>
		/// Paired with CampaignViewMarkElementsForDeletion and takes the same view id and version
		/// flag.
		/// </summary>
		public abstract bool CampaignViewElementsDeletePending(int viewId, bool pendingVersion);

		#endregion

		#region Campaign Appointment generated methods

		/// <summary>
		/// Paged like the sent-leads query: each AppointmentsGenerated item carries a totalCount
		/// read from its own row.
		/// </summary>
		public abstract List<AppointmentsGenerated> RetrieveCampaignAppointmentsGenerated(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "");
		#endregion

		#region Campaign View Filter Methods

		/// <summary>
		///Save the campaign view filter
		/// </summary>
		public abstract long CampaignViewAddFilter(int viewId, CampaignViewFilterContainer filter);

		/// <summary>
		///Remove the campaign view filter
		/// </summary>
		public abstract bool CampaignViewRemoveFilter(int viewId, CampaignViewFilterContainer filter);

		/// <summary>
		/// Retrieve all campaign view filters by the campaign view's unique identifier
		/// </summary>
		public abstract List<CampaignViewFilterContainer> CampaignViewFiltersByViewId(int viewId, int accountId, bool usePending);

		#endregion

		#region Campaign View Filter Value Methods

		/// <summary>
		///Retrieve all campaign view filter values by the campaign view's unique identifier
		/// </summary>
		public abstract List<CampaignViewFilterValueContainer> CampaignViewFilterValuesByViewId(int viewId, int accountId, bool usePending);

		/// <summary>
		///Retrieve all campaign view filter values by the campaign campaign view filter's unique identifier
		/// </summary>
		public abstract List<CampaignViewFilterValueContainer> CampaignViewFilterValuesByFilterId(long filterId, int accountId, bool usePending);

		/// <summary>
		///Save the campaign view filter value
		/// </summary>
		public abstract long CampaignViewFilterValueAddUpdate(CampaignViewFilterValueContainer container);

		/// <summary>
		///Remove the campaign view filter value
		/// </summary>
		public abstract bool CampaignViewFilterValueRemoveByValue(long filterId, string value);
		public abstract bool CampaignViewFilterValueRemoveById(long filterId, long valueId);

		#endregion

		/// <summary>
		/// The procedure ids arrive as one string, and the trailing type argument defaults to 0
		/// when callers omit it.
		/// </summary>
		public abstract List<CampaignPossibleDuplicateProcedureContainer> RetriveCampaignPossibleDuplicateProcedure(int AccountID, int ViewId, string ProcIds, int CampaignTypeId, int type = 0);

		#region Campaign Flow Chart Methods

		/// <summary>
		/// Returns a long id for the saved item; the campaign id is passed separately from the
		/// container.
		/// </summary>
		public abstract long CampaignFlowChartItemAddUdpate(int campaignId, CampaignFlowChartContainer container);

		/// <summary>
		/// IncludedDeleted is optional and defaults to false, so existing callers leave it out.
		/// </summary>
		public abstract List<CampaignFlowChartContainer> RetrieveCampaignFlowChartItems(int campaignId, int accountId, int userId, bool pendingVersion, bool IncludedDeleted = false);

		/// <summary>
		/// Applies to either the pending or the published items of a campaign, chosen by
		/// pendingVersion.
		/// </summary>
		public abstract bool CampaignFlowChartItemsDelete(int campaignId, bool pendingVersion);

		public abstract bool CampaignFlowChartItemsMarkForDeletion(int campaignId, bool pendingVersion);

		/// <summary>
		/// Takes an old id and a new id for one campaign.
		/// </summary>
		public abstract bool FlowChartItemUpdatePendingItemsToNewItems(int campaignId, int oldId, int newId);

		#endregion

		/// <summary>
		/// Fetches one flow chart item by id from the pending or the published version.
		/// </summary>
		public abstract CampaignFlowChartContainer RetrieveCampaignFlowChartItemsByItemId(long ItemId, bool pendingVersion);

		/// <summary>
		/// Returns an A2PMessageContainer for one account; the mapper below shows the columns it
		/// carries.
		/// </summary>
		public abstract A2PMessageContainer GetBlastCampaignTextStatus(int accountId);
		/// <summary>
		/// Receives a full SQL statement as a string and returns an int count from the
		/// implementation.
		/// </summary>
		public abstract int GetEstimatedLeadCount(string sql);

		/// <summary>
		/// does lead pass the campaign filters if the view it was published under contains at least one filter?
		/// </summary>
		public abstract bool IsLeadInCampaign(int campaignId, int accountId, long leadId, bool currentlyInCampaign);

		/// <summary>
		/// does appointment pass the campaign filters if the view it was published under contains at least one filter?
		/// </summary>
		public abstract bool IsAppointmentInCampaign(int campaignId, int accountId, long leadId, long appointmentId, bool currentlyInCampaign);

		/// <summary>
		/// Unlike IsLeadInCampaign, this takes no currentlyInCampaign flag.
		/// </summary>
		public abstract bool IsLeadManuallyAddedToCampaign(int campaignId, int accountId, long leadId);

		/// <summary>
		/// Checks one lead against one message within a campaign and account.
		/// </summary>
		public abstract bool HasLeadReceivedMessage(int campaignId, long messageId, int accountId, long leadId);

		/// <summary>
		/// Executes the SQL filter statement and returns the resulting value
		/// </summary>
		public abstract List<CampaignLeadContainer> RunSql(string sql);

		#region Campaign Test Details Methods

		/// <summary>
		/// Returns a long id for the stored test details.
		/// </summary>
		public abstract long SaveCampaignTestDetails(CampaignTestDetailsContainer container);

		/// <summary>
		/// Changes only the status of a test details record, identified by its long id.
		/// </summary>
		public abstract long UpdateCampaignTestDetailsStatus(long testDetailsId, int newStatus);

		/// <summary>
		/// Lookup needs the test details id together with the campaign and account ids.
		/// </summary>
		public abstract CampaignTestDetailsContainer RetrieveCampaignTestDetailsById(long testDetailsId, int campaignId, int accountId);

		#endregion

		/// <summary>
		/// Singleton instance for the CampaignProvider component
		/// </summary>
		public static CampaignProvider Instance
		{
			// On first read, the type name from the Campaign configuration section is resolved and
			// instantiated through its public parameterless constructor. An unresolvable name
			// fails in Activator.CreateInstance, and a type that does not derive from
			// CampaignProvider fails the cast.
			get
			{
				// Skipped once the field is set, so the configured type is resolved only once per
				// process.
				if (instance == null)
				{
					// Campaign's Configuration
					instance = (CampaignProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Campaign.ProviderType));
				}
				// Every caller receives the same object, so state held by a subclass instance is
				// shared.
				return instance;
			}
		}

		/// <summary>
		/// Runs before any subclass constructor body, so the connection and cache settings exist
		/// before the first query.
		/// </summary>
		public CampaignProvider()
		{
			// Assign the connection string
			this.ConnectionString = ConfigManager.Settings.Campaign.ConnectionString;

			// Set caching
			this.EnableCaching = ConfigManager.Settings.Campaign.EnableCaching;
			// All three values come from the same Campaign section whose ProviderType Instance
			// reads.
			this.CacheDuration = ConfigManager.Settings.Campaign.CacheDuration;
		}

		#region SQL helper functions
		/// <summary>
		/// Process a Results datareader object 
		/// </summary>
		protected virtual ResultsContainer GetResultsContainerFromDataReader(IDataReader reader)
		{
			// This helper advances the reader itself and its result is not checked. A caller that
			// has already called Read would therefore map the second row, and any rows after the
			// first are ignored.
			reader.Read();
			// The six columns are passed positionally to the ResultsContainer constructor, so the
			// argument order must match that constructor's parameter order.
			return new ResultsContainer(GetLong(reader, "intLeadId"), GetInteger(reader, "intLeadSourceId"), GetInteger(reader, "intLeadActivityId"), GetInteger(reader, "intAccountId"), GetInteger(reader, "intCallId"), GetDateTime(reader, "dtTimeStamp"));
		}

		/// <summary>
		/// Process a Campaign datareader object 
		/// </summary>
		protected virtual CampaignContainer GetCampaignContainerFromDataReader(IDataReader reader)
		{
			// Several properties come from columns with different names: StatusId from "Status",
			// AccountName from "strNameOfPractice" and LastDate from "LastStatusUpdateDate".
			// TotalMessageCount is not read at all and is always 0 here.
			return new CampaignContainer
			{
				CampaignId = GetInteger(reader, "CampaignId"),
				Name = GetString(reader, "CampaignName"),
				AccountId = GetInteger(reader, "AccountId"),
				TypeId = GetInteger(reader, "TypeId"),
				ViewId = GetInteger(reader, "ViewId"),
				StatusId = GetInteger(reader, "Status"),
				AccountName = GetString(reader, "strNameOfPractice"),
				Description = GetString(reader, "Description"),
				CreatedById = GetInteger(reader, "CreatedById"),
				CreateDate = GetDateTime(reader, "CreateDate"),
				CreatedBy = GetString(reader, "CreatedBy"),
				TotalCount = GetInteger(reader, "TotalCount"),
				OverrideEndCriteria = GetBoolean(reader, "OverrideEndCriteria"), // at present this is just a true or false value
				TotalMessageCount = 0,
				IsDefault = GetBoolean(reader, "IsDefault"),
				LastDate = GetDateTime(reader, "LastStatusUpdateDate")
			};
		}

		/// <summary>
		/// Process a Campaign datareader object 
		/// </summary>
		protected virtual List<CampaignContainer> GetCampaignContainerCollectionFromDataReader(IDataReader reader)
		{
			// Returns an empty list, not null, when the reader has no rows.
			var containerCollection = new List<CampaignContainer>();

			// One CampaignContainer per row, in reader order; the mapper reads the current row
			// without moving the cursor.
			while (reader.Read())
			{
				containerCollection.Add(GetCampaignContainerFromDataReader(reader));
			}

			// The list holds every remaining row; the reader is left exhausted.
			return containerCollection;
		}

		/// <summary>
		/// Process a A2P datareader object 
		/// </summary>
		protected virtual A2PMessageContainer GetA2PMessageContainerFromDataReader(IDataReader reader)
		{
			// Maps one A2P row; the isLink property keeps its lower-case name and is read from a
			// column spelled the same way.
			return new A2PMessageContainer
			{
				AccountId = GetInteger(reader, "AccountId"),
				TextStatus = GetBoolean(reader, "TextStatus"),
				A2PMessage1 = GetString(reader, "A2PMessage1"),
				A2PMessage2 = GetString(reader, "A2PMessage2"),
				isLink = GetBoolean(reader, "isLink"),
				LinkPopMsg = GetString(reader, "LinkPopMsg")
			};
		}

		/// <summary>
		/// Process a CampaignSearchProcedure datareader object 
		/// </summary>
		protected virtual CampaignSearchProcedureContainer GetCampaignSearchProcedureContainerFromDataReader(IDataReader reader)
		{
			// Carries only the campaign id and the row's TotalCount.
			return new CampaignSearchProcedureContainer
			{
				CampaignId = GetInteger(reader, "CampaignId"),
				TotalCount = GetInteger(reader, "TotalCount")
			};
		}

		/// <summary>
		/// Process a CampaignSearchProcedure datareader object 
		/// </summary>
		protected virtual List<CampaignSearchProcedureContainer> GetCampaignSearchProcedureContainerCollectionFromDataReader(IDataReader reader)
		{
			// Empty reader gives an empty list; each row goes through the single-row search
			// mapper.
			var containerCollection = new List<CampaignSearchProcedureContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignSearchProcedureContainerFromDataReader(reader));
			}

			return containerCollection;
		}

		/// <summary>
		/// Process a CampaignListItem datareader object 
		/// </summary>
		protected virtual CampaignListItemContainer GetCampaignListItemContainerFromDataReader(IDataReader reader)
		{
			// NumOfComms comes from "NumberOfCommunications", TypeId from "CampaignTypeId" and
			// ActivatedDate from "LastStatusUpdateDate".
			return new CampaignListItemContainer
			{
				CampaignId = GetInteger(reader, "CampaignId"),
				Name = GetString(reader, "CampaignName"),
				StatusId = GetInteger(reader, "StatusId"),
				TypeId = GetInteger(reader, "CampaignTypeId"),
				NumOfSentComms = GetInteger(reader, "NumOfSentComms"),
				NumOfComms = GetInteger(reader, "NumberOfCommunications"),
				CreateDate = GetDateTime(reader, "CreateDate"),
				ActivatedDate = GetDateTime(reader, "LastStatusUpdateDate")
			};
		}

		/// <summary>
		/// Process a CampaignListItem datareader object 
		/// </summary>
		protected virtual List<CampaignListItemContainer> GetCampaignListItemContainerCollectionFromDataReader(IDataReader reader)
		{
			// Same looping pattern as the other collection helpers; no rows gives an empty list.
			List<CampaignListItemContainer> containerCollection = new List<CampaignListItemContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignListItemContainerFromDataReader(reader));
			}

			return containerCollection;
		}

		#region Campaign View SQL Helpers

		/// <summary>
		/// Process a CampaignView datareader object 
		/// </summary>
		protected virtual CampaignViewContainer GetCampaignViewContainerFromDataReader(IDataReader reader)
		{
			// EstimatedLeadCount is fixed at 0 and Filters starts as a new empty list, so callers
			// can add filters without a null check. Neither value comes from the row.
			return new CampaignViewContainer
			{
				ViewId = GetInteger(reader, "ViewId"),
				Name = GetString(reader, "ViewName"),
				AccountId = GetInteger(reader, "AccountId"),
				StatusId = GetInteger(reader, "Status"),
				AccountName = GetString(reader, "strNameOfPractice"),
				Description = GetString(reader, "Description"),
				CreatedById = GetInteger(reader, "CreatedById"),
				CreateDate = GetDateTime(reader, "CreateDate"),
				CreatedBy = GetString(reader, "CreatedBy"),
				CampaignId = GetInteger(reader, "CampaignId"),
				CampaignName = GetString(reader, "CampaignName"),
				Roles = GetString(reader, "Roles"),
				EstimatedLeadCount = 0,
				TotalCount = GetInteger(reader, "TotalCount"),
				Filters = new List<CampaignViewFilterContainer>()
			};
		}

		/// <summary>
		/// Process a CampaignView datareader object 
		/// </summary>
		protected virtual List<CampaignViewContainer> GetCampaignViewContainerCollectionFromDataReader(IDataReader reader)
		{
			// Builds one view per row; the Filters list on each starts empty.
			List<CampaignViewContainer> containerCollection = new List<CampaignViewContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignViewContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Process a CampaignViewFilter datareader object 
		/// </summary>
		protected virtual CampaignViewFilterContainer GetCampaignViewFilterContainerFromDataReader(IDataReader reader)
		{
			// ViewId is read from the "LeadViewId" column, and Values starts as an empty list that
			// is not filled from this row.
			return new CampaignViewFilterContainer
			{
				FilterId = GetLong(reader, "Id"),
				ViewId = GetInteger(reader, "LeadViewId"),
				Values = new List<CampaignViewFilterValueContainer>(),
				TypeId = GetInteger(reader, "TypeId"),
				StatusId = GetInteger(reader, "Status")
			};
		}

		/// <summary>
		/// Process a CampaignViewFilter datareader object 
		/// </summary>
		protected virtual List<CampaignViewFilterContainer> GetCampaignViewFilterContainerCollectionFromDataReader(IDataReader reader)
		{
			// Returns an empty list for an empty reader; filter values are not loaded here.
			List<CampaignViewFilterContainer> containerCollection = new List<CampaignViewFilterContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignViewFilterContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Process a CampaignViewFilterValue datareader object 
		/// </summary>
		protected virtual CampaignViewFilterValueContainer GetCampaignViewFilterValueContainerFromDataReader(IDataReader reader)
		{
			// Only three columns are read: the value's own id, its parent filter id and the value
			// text.
			return new CampaignViewFilterValueContainer
			{
				ValueId = GetLong(reader, "Id"),
				FilterId = GetLong(reader, "FilterId"),
				Value = GetString(reader, "Value")
			};
		}

		/// <summary>
		/// Process a CampaignViewFilterValue datareader object 
		/// </summary>
		protected virtual List<CampaignViewFilterValueContainer> GetCampaignViewFilterValueContainerCollectionFromDataReader(IDataReader reader)
		{
			// One value container per row, in reader order, and an empty list when there are no
			// rows.
			var containerCollection = new List<CampaignViewFilterValueContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignViewFilterValueContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		#endregion Campaign View SQL Helpers

		/// <summary>
		/// Maps the four columns of a possible-duplicate row; AccountID keeps the upper-case "ID"
		/// in both property and column name.
		/// </summary>
		protected virtual CampaignPossibleDuplicateProcedureContainer GetCampaignPossibleDuplicateProcedureContainerFromDataReader(IDataReader reader)
		{
			return new CampaignPossibleDuplicateProcedureContainer
			{
				AccountID = GetInteger(reader, "AccountID"),
				CampaignId = GetInteger(reader, "CampaignId"),
				CampaignName = GetString(reader, "CampaignName"),
				ProcedureName = GetString(reader, "ProcedureName")
			};
		}
		/// <summary>
		/// Loops the reader and collects one duplicate entry per row; zero rows give an empty list.
		/// </summary>
		protected virtual List<CampaignPossibleDuplicateProcedureContainer> GetCampaignPossibleDuplicateProcedureContainerCollectionFromDataReader(IDataReader reader)
		{
			var containerCollection = new List<CampaignPossibleDuplicateProcedureContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignPossibleDuplicateProcedureContainerFromDataReader(reader));
			}
			return containerCollection;
		}


		/// <summary>
		/// Start and end dates are read with GetDateTime, the non-nullable reader, unlike WhenDate
		/// in the flow chart mapper.
		/// </summary>
		protected virtual CampaignUpdateDescriptionContainer GetCampaignUpdateDescriptionContainerFromDataReader(IDataReader reader)
		{
			return new CampaignUpdateDescriptionContainer
			{
				CampaignId = GetInteger(reader, "CampaignId"),
				CampaignName = GetString(reader, "CampaignName"),
				EndDate = GetDateTime(reader, "EndDate"),
				StartDate = GetDateTime(reader, "StartDate"),
				UpdateDescription = GetString(reader, "UpdateDescription"),
				UserId = GetInteger(reader, "UserId"),
				UserFirstName = GetString(reader, "UserFirstName"),
				UserLastName = GetString(reader, "UserLastName")
			};
		}
		/// <summary>
		/// Collects update-description rows in reader order; an empty reader gives an empty list.
		/// </summary>
		protected virtual List<CampaignUpdateDescriptionContainer> GetCampaignUpdateDescriptionContainerCollectionFromDataReader(IDataReader reader)
		{
			var containerCollection = new List<CampaignUpdateDescriptionContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignUpdateDescriptionContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Process a CampaignFlowChart datareader object 
		/// </summary>
		protected virtual CampaignFlowChartContainer GetCampaignFlowChartContainerFromDataReader(IDataReader reader)
		{
			// Several properties have differently named columns: ItemId comes from
			// "CampaignMessageId", SubjectLine from "Description", When from "WhenCount" and
			// WhenMetric from "WhenTypeId". Message is always set to an empty string, and WhenDate
			// is the only value read with GetNullableDateTime.
			return new CampaignFlowChartContainer
			{
				ItemId = GetInteger(reader, "CampaignMessageId"),
				CampaignId = GetInteger(reader, "CampaignId"),
				CampaignName = GetString(reader, "CampaignName"),
				AccountId = GetInteger(reader, "AccountId"),
				TypeId = GetInteger(reader, "MessageTypeId"),
				SubjectLine = GetString(reader, "Description"),
				FromEmail = GetString(reader, "FromEmail"),
				FromPhone = GetString(reader, "FromPhone"),
				Height = GetInteger(reader, "Height"),
				IfType = GetInteger(reader, "IfType"),
				IfValue = GetString(reader, "IfValue"),
				IsIfChild = GetBoolean(reader, "IsIfChild"),
				SignatureId = GetInteger(reader, "SignatureId"),
				Left = GetDouble(reader, "Left"),
				Message = string.Empty,
				MessageId = GetInteger(reader, "MessageId"),
				SortOrder = GetInteger(reader, "SortOrder"),
				StatusId = GetInteger(reader, "Status"),
				Top = GetDouble(reader, "Top"),
				UseAssignedRep = GetBoolean(reader, "UseAssignedRep"),
				WhenDate = GetNullableDateTime(reader, "WhenDate"),
				When = GetInteger(reader, "WhenCount"),
				WhenMetric = GetInteger(reader, "WhenTypeId"),
				Width = GetInteger(reader, "Width"),
				IsMandatory = GetBoolean(reader, "IsMandatory")
            };
		}

		/// <summary>
		/// Process a Campaign Appointments Generated datareader object 
		/// </summary>
		protected virtual AppointmentsGenerated CampaignAppointmentsGeneratedFromDataReader(IDataReader reader)
		{
            // The fields use lower-case names. activityId comes from "intLeadActivityId" and
            // apptDate from "dtScheduleDateTime"; leadId is read with GetInteger, while other
            // mappers read that column with GetLong.
            return new AppointmentsGenerated
            {
                accountId = GetInteger(reader, "intAccountId"),
                activityId = GetInteger(reader, "intLeadActivityId"),
                apptDate = GetDateTime(reader, "dtScheduleDateTime"),
				custFirstName = GetString(reader, "strCustomerFirstName"),
                custLasttName = GetString(reader, "strCustomerLastName"),
                leadId = GetInteger(reader, "intLeadId"),
                totalCount = GetInteger(reader, "TotalCount")
            };
		}


		/// <summary>
		/// Process a CampaignFlowChart datareader object 
		/// </summary>
		protected virtual List<CampaignFlowChartContainer> GetCampaignFlowChartContainerCollectionFromDataReader(IDataReader reader)
		{
			// One flow chart item per row; an empty reader returns an empty list.
			var containerCollection = new List<CampaignFlowChartContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignFlowChartContainerFromDataReader(reader));
			}
			return containerCollection;
		}


        /// <summary>
        /// Wraps the appointments-generated mapper in the usual Read loop, giving an empty list
        /// when no rows come back.
        /// </summary>
        protected virtual List<AppointmentsGenerated> CampaignAppointmentsGeneratedCollectionFromDataReader(IDataReader reader)
        {
            var containerCollection = new List<AppointmentsGenerated>();

            while (reader.Read())
            {
                containerCollection.Add(CampaignAppointmentsGeneratedFromDataReader(reader));
            }

            return containerCollection;
        }

        /// <summary>
        /// Process a CampaignLead datareader object 
        /// </summary>
        protected virtual List<CampaignLeadContainer> GetCampaignLeadContainerCollectionFromDataReader(IDataReader reader)
		{
			// Builds a lead list row by row; the result is empty, not null, for an empty reader.
			var containerCollection = new List<CampaignLeadContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignLeadContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Process a CampaignLead datareader object 
		/// </summary>
		protected virtual CampaignLeadContainer GetCampaignLeadContainerFromDataReader(IDataReader reader)
		{
			// Consent flags are inverted from "don't" columns. With boolDontText true, OkayToText
			// and its Marketing and Transactional variants are all false. All three email flags
			// share boolDontEmail, and all three voice flags are always true. The name fields for
			// doctor, lead source, state, procedure and rep are left empty. HomePhone and
			// CellPhone come from strPhone1 and strPhone2.
			return new CampaignLeadContainer
			{
				LeadId = GetLong(reader, "intLeadId"),
				AccountId = GetInteger(reader, "intAccountId"),
				AppointmentId = GetLong(reader, "intLeadActivityId"),
				AppointmentStartTime = GetDateTime(reader, "dtScheduleDateTime"),
				AppointmentStatus = GetInteger(reader, "intAppointmentStatus"),
				AppointmentTypeId = GetInteger(reader, "intTimeRange"),
				CellPhone = GetString(reader, "strPhone2"),
				DoctorId = GetInteger(reader, "intDoctorId"),
				DoctorName = string.Empty,
				EmailAddress = GetString(reader, "strCustomerMail"),
				FirstName = GetString(reader, "strCustomerFirstName"),
				LastName = GetString(reader, "strCustomerLastName"),
				HomePhone = GetString(reader, "strPhone1"),
				LeadPosted = GetDateTime(reader, "dtLeadPosted"),
				DateOfBirth = GetDateTime(reader, "DateOfBirth"),
				LeadSourceId = GetInteger(reader, "intLeadSourceId"),
				LeadSourceName = string.Empty,
				LocationAddress = GetString(reader, "strAddress"),
				LocationCity = GetString(reader, "strCity"),
				LocationId = GetInteger(reader, "intLocationId"),
				LocationName = GetString(reader, "strLocationName"),
				LocationPostal = GetString(reader, "strLocationPostal"),
				LocationStateId = GetInteger(reader, "intStateId"),
				LocationStateName = string.Empty,
				ProcedureId = GetInteger(reader, "intProcedureId"),
				ProcedureName = string.Empty,
				RepId = GetInteger(reader, "intRepId"),
				RepName = string.Empty,
				OkayToEmail = !GetBoolean(reader, "boolDontEmail"),
				OkayToEmail_Marketing = !GetBoolean(reader, "boolDontEmail"),
				OkayToEmail_Transactional = !GetBoolean(reader, "boolDontEmail"),
				OkayToText = !GetBoolean(reader, "boolDontText"),
				OkayToText_Marketing = !GetBoolean(reader, "boolDontText"),
				OkayToText_Transactional = !GetBoolean(reader, "boolDontText"),
				OkayToVoice = true,
				OkayToVoice_Marketing = true,
				OkayToVoice_Transactional = true
			};
		}

		/// <summary>
		/// Process a CampaignTestDetails datareader object 
		/// </summary>
		protected virtual CampaignTestDetailsContainer GetCampaignTestDetailsContainerFromDataReader(IDataReader reader)
		{
			// Builds the container first so MessageInterval can be adjusted after it is read.
			var container = new CampaignTestDetailsContainer
			{
				Id = GetLong(reader, "Id"),
				EmailAddress = GetString(reader, "EmailAddress"),
                CellPhone = GetString(reader, "CellPhone"),
				AccountId = GetInteger(reader, "AccountId"),
				AccountName = GetString(reader, "strNameOfPractice"),
				StatusId = GetInteger(reader, "StatusId"),
				CreatedById = GetInteger(reader, "CreatedById"),
				CreateDate = GetDateTime(reader, "CreateDate"),
				RepFirstName = GetString(reader, "RepFirstName"),
				RepLastName = GetString(reader, "RepLastName"),
				CampaignId = GetInteger(reader, "CampaignId"),
				MessageInterval = GetInteger(reader, "MessageInterval"),
				UpdateDate = GetDateTime(reader, "UpdateDate"),
				UsePendingVersion = GetBoolean(reader, "UsePending")
			};

			// A stored interval of 0 is replaced by 30; for example, a row with 15 keeps 15, while
			// a row with 0 returns 30.
			if (container.MessageInterval == 0)
			{
				container.MessageInterval = 30;
			}
			// Any nonzero interval, including a negative one, is returned unchanged.
			return container;
		}

		/// <summary>
		/// Process a CampaignTestDetails datareader object 
		/// </summary>
		protected virtual List<CampaignTestDetailsContainer> GetCampaignTestDetailsContainerCollectionFromDataReader(IDataReader reader)
		{
			var containerCollection = new List<CampaignTestDetailsContainer>();

			while (reader.Read())
			{
				containerCollection.Add(GetCampaignTestDetailsContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		#endregion

		#region Misc SQL Helpers
		/// <summary>
		/// Process a Results datareader object 
		/// </summary>
		protected virtual int GetIntegerFromDataReader(IDataReader reader)
		{
			// Like GetResultsContainerFromDataReader, this advances the reader itself and reads
			// only the first row, so callers must not call Read beforehand.
			reader.Read();
			// Expects the single-value result in a column named "result".
			return GetInteger(reader, "result");
		}

		#endregion
	} //end of class
} //end of namespace
