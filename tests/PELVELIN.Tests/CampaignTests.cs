/*
 * Exercises the Campaign business layer. It covers creating, paging, updating and publishing
 * campaigns, views, and view filters and flow chart items that keep a live and a pending copy. It
 * also covers lead and appointment checks, appointment and revenue reports, test runs, text status
 * and SQL that the caller supplies. The helpers build the chain of account, campaign, view, filter
 * and values, and LiveCampaign takes that chain through CampaignPublish. Several tests add action
 * jobs with CampaignJobTests.Action and mark some processed, because sent counts, received-message
 * checks and the reports follow processed jobs.
 */
using System;
using System.Linq;
using PELVELIN.BLL.MarketingCampaign;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class CampaignTests
    {
        /// <summary>
        /// The practice name given here is what AccountName reads back in later lookups.
        /// </summary>
        internal static int NewAccount(string name = "Harbor Aesthetics")
        {
            return Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", name));
        }

        /// <summary>
        /// New campaigns start Pending and, unless told otherwise, are Procedural with user 0. The
        /// description is derived from the name.
        /// </summary>
        internal static int NewCampaign(int accountId, string name, int typeId = (int)CampaignTypes.Procedural, int userId = 0)
        {
            return Campaign.CreateCamapaign(new CampaignContainer
            {
                AccountId = accountId, Name = name, Description = name + " marketing", TypeId = typeId,
                StatusId = (int)CampaignStatus.Pending, UserId = userId
            });
        }

        /// <summary>
        /// ViewId 0 adds a view; an existing id updates that view and returns the same id. Roles is
        /// always admin, which RetrieveCampaignViewById echoes.
        /// </summary>
        static int NewView(int accountId, int campaignId, string name, CampaignViewStatus status, int viewId = 0)
        {
            return Campaign.CampaignViewAddUpdate(new CampaignViewContainer
            {
                ViewId = viewId, AccountId = accountId, CampaignId = campaignId, Name = name, StatusId = (int)status, Roles = "admin"
            }, 0);
        }

        /// <summary>
        /// One flag sets the status of both the filter and each of its values. Values are added in
        /// the order given, and the filter id is returned even when no values are passed.
        /// </summary>
        static long NewFilter(int viewId, CampaignViewFilterTypes type, bool pending, params string[] values)
        {
            int status = pending ? (int)CampaignViewFilterStatus.Pending : (int)CampaignViewFilterStatus.Live;
            long filterId = Campaign.AddUpdateCampaignViewFilter(viewId, new CampaignViewFilterContainer { TypeId = (int)type, StatusId = status }, 0);
            foreach (var value in values)
            {
                Campaign.CampaignViewFilterValueAddToFilter(new CampaignViewFilterValueContainer { FilterId = filterId, ViewId = viewId, Value = value, StatusId = status });
            }
            return filterId;
        }

        /// <summary>A live campaign on a live view with a live filter of the type and values given.</summary>
        internal static int LiveCampaign(int accountId, string name, CampaignViewFilterTypes type, params string[] values)
        {
            int campaignId = NewCampaign(accountId, name);
            // The view is saved Pending, and publishing is what turns it and the campaign Live.
            // The assertion fails the calling test if publishing does not succeed.
            int viewId = NewView(accountId, campaignId, name + " leads", CampaignViewStatus.Pending);
            NewFilter(viewId, type, false, values);
            Assert.True(Campaign.CampaignPublish(campaignId, viewId, 0));
            return campaignId;
        }

        /// <summary>
        /// With itemId 0 a new item is added. An existing live id is updated in place. Passing a
        /// pending item's id with pending false gives a separate live row with its own id. The
        /// returned id is cast to int.
        /// </summary>
        internal static int NewItem(int campaignId, int accountId, CampaignFlowChartItemTypes type, bool pending, int sortOrder = 0, int messageId = 0, string subject = null, int itemId = 0)
        {
            return (int)Campaign.AddUpdateCampaignFlowChartItem(campaignId, new CampaignFlowChartContainer
            {
                ItemId = itemId, CampaignId = campaignId, AccountId = accountId, TypeId = (int)type, MessageId = messageId,
                SubjectLine = subject, SortOrder = sortOrder,
                StatusId = pending ? (int)CampaignFlowChartItemStatus.Pending : (int)CampaignFlowChartItemStatus.Live
            });
        }

        [Fact]
        public void CampaignsAreCreatedUpdatedAndReadBackWithAccountAndCreator()
        {
            int accountId = NewAccount("Bayview Plastic Surgery");
            // This member is the creator, and its first and last names come back joined as
            // CreatedBy.
            int userId = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, 'Lena', 'Park')", ("@a", accountId));
            int botox = NewCampaign(accountId, "Botox", (int)CampaignTypes.Procedural, userId);
            int recall = NewCampaign(accountId, "Peel recall", (int)CampaignTypes.Recall, userId);

            // The arguments are account, user, zero-based page index and page size. Both campaigns
            // fit on a page of 10 and come back in creation order with type and account names.
            var all = Campaign.RetrieveAllByAccountId(accountId, userId, 0, 10);
            Assert.Equal(new[] { botox, recall }, all.Select(c => c.CampaignId));
            Assert.Equal(new[] { "Botox", "Peel recall" }, all.Select(c => c.Name));
            Assert.Equal(new[] { "Procedural", "Recall" }, all.Select(c => c.TypeName));
            Assert.All(all, c => Assert.Equal("Bayview Plastic Surgery", c.AccountName));
            Assert.All(all, c => Assert.Equal("Lena Park", c.CreatedBy));

            // UpdateCampaign returns the campaign id on success.
            Assert.Equal(recall, Campaign.UpdateCampaign(new CampaignContainer
            {
                CampaignId = recall, AccountId = accountId, Name = "Peel recall 2", Description = "Yearly", TypeId = (int)CampaignTypes.Recall
            }, userId));
            var updated = Campaign.RetrieveById(recall, accountId, userId);
            Assert.Equal("Peel recall 2", updated.Name);
            Assert.Equal("Yearly", updated.Description);

            // A container without a campaign id, or with an account that does not own the
            // campaign, returns 0 and stores nothing. So the count stays 2, and a read under
            // another account gives CampaignId 0.
            Assert.Equal(0, Campaign.UpdateCampaign(new CampaignContainer { AccountId = accountId, Name = "Never stored" }, userId));
            Assert.Equal(0, Campaign.UpdateCampaign(new CampaignContainer { CampaignId = recall, AccountId = Db.NewId(), Name = "Other account" }, userId));
            Assert.Equal(2, Campaign.RetrieveAllByAccountId(accountId, userId, 0, 10).Count);
            Assert.Equal(0, Campaign.RetrieveById(recall, Db.NewId(), userId).CampaignId);
        }

        [Fact]
        public void CampaignPagesCountTheAccountsCampaignsButDeletedOnes()
        {
            int accountId = NewAccount();
            var ids = new[] { "A", "B", "C" }.Select(n => NewCampaign(accountId, n)).ToList();
            // Marking the second campaign Deleted leaves two campaigns for paging. A page size of
            // 1 gives the first on page 0 and the third on page 1, each with TotalCount 2. Page 4
            // lies past the end and is empty.
            Assert.True(Campaign.UpdateCampaignStatus(ids[1], (int)CampaignStatus.Deleted, 0));

            var page0 = Campaign.RetrieveAllByAccountId(accountId, 1, 0, 1);
            var page1 = Campaign.RetrieveAllByAccountId(accountId, 1, 1, 1);
            var past = Campaign.RetrieveAllByAccountId(accountId, 1, 4, 1);

            Assert.Equal((ids[0], 2), (page0.Single().CampaignId, page0.Single().TotalCount));
            Assert.Equal(ids[2], page1.Single().CampaignId);
            Assert.Empty(past);
            // An unknown campaign id changes nothing, so UpdateCampaignStatus returns false.
            Assert.False(Campaign.UpdateCampaignStatus(Db.NewId(), (int)CampaignStatus.Live, 0));
        }

        [Fact]
        public void PublishingPutsTheCampaignAndItsViewLive()
        {
            int accountId = NewAccount();
            int campaignId = NewCampaign(accountId, "Fillers");
            int viewId = NewView(accountId, campaignId, "Filler leads", CampaignViewStatus.Pending);
            // Before publishing, no campaign is active and the view is still found as pending.
            Assert.Empty(Campaign.CampaignsRetrieveActiveByAccountId(accountId));
            Assert.Equal(viewId, Campaign.RetrievePendingCampaignViewById(viewId, accountId, 0).ViewId);

            // Publishing sets the campaign Live with this view attached and a last date filled in.
            Assert.True(Campaign.CampaignPublish(campaignId, viewId, 0));

            var live = Campaign.CampaignsRetrieveActiveByAccountId(accountId).Single();
            Assert.Equal(campaignId, live.CampaignId);
            Assert.Equal(viewId, live.ViewId);
            Assert.Equal("Live", live.StatusName);
            Assert.NotEqual(DateTime.MinValue, live.LastDate);
            var view = Campaign.RetrieveActiveCampaignViewsByAccountId(accountId).Single();
            Assert.Equal((viewId, (int)CampaignViewStatus.Live, "Fillers"), (view.ViewId, view.StatusId, view.CampaignName));
            // The view is now Live, so the pending lookup returns ViewId 0. An unknown campaign id
            // makes CampaignPublish return false.
            Assert.Equal(0, Campaign.RetrievePendingCampaignViewById(viewId, accountId, 0).ViewId);
            Assert.False(Campaign.CampaignPublish(Db.NewId(), viewId, 0));
        }

        [Fact]
        public void ListItemsCountTheLiveItemsAndTheMessagesSent()
        {
            int accountId = NewAccount();
            int campaignId = NewCampaign(accountId, "Welcome", (int)CampaignTypes.Newsletter);
            int deleted = NewCampaign(accountId, "Gone");
            // The deleted campaign is left out of the list, which is why Single holds.
            Campaign.UpdateCampaignStatus(deleted, (int)CampaignStatus.Deleted, 0);
            int email = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, false);
            NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Text, false);
            NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Text, true);
            // The email item gets two action jobs and only one is processed, so NumOfSentComms
            // follows that one job.
            long sent = CampaignJobTests.Action(accountId, campaignId, email, Db.NewId());
            CampaignJobTests.Action(accountId, campaignId, email, Db.NewId());
            CampaignJob.UpdateActionJobStatus(accountId, sent, (int)CampaignJobStatus.Processed);
            // The override flag set here is read back through RetrieveById.
            Campaign.UpdateOverrideEndCriteria(campaignId, true);

            var item = Campaign.CampaignListItemRetrieveByAccountId(accountId).Single();

            Assert.Equal((campaignId, "Welcome", (int)CampaignTypes.Newsletter), (item.CampaignId, item.Name, item.TypeId));
            Assert.Equal(2, item.NumOfComms);
            Assert.Equal(1, item.NumOfSentComms);
            Assert.True(Campaign.RetrieveById(campaignId, accountId, 0).OverrideEndCriteria);
        }

        [Fact]
        public void ViewsAreSavedAsPendingOrLiveAndFoundByCampaign()
        {
            int accountId = NewAccount("Northside Derm");
            int campaignId = NewCampaign(accountId, "Lasers");
            int published = NewView(accountId, campaignId, "All laser leads", CampaignViewStatus.Pending);
            // Publishing makes the first view live. The second view stays pending and is renamed
            // by saving it again with its own id.
            Campaign.CampaignPublish(campaignId, published, 0);
            int draft = NewView(accountId, campaignId, "Draft", CampaignViewStatus.Pending);
            Assert.Equal(draft, NewView(accountId, campaignId, "Laser leads 30+", CampaignViewStatus.Pending, draft));

            // The last argument picks pending views when true and live views when false; each list
            // holds one view here.
            var live = Campaign.RetrieveCampaignViewsByCampaignId(campaignId, accountId, 0, false).Single();
            var pending = Campaign.RetrieveCampaignViewsByCampaignId(campaignId, accountId, 0, true).Single();
            var byId = Campaign.RetrieveCampaignViewById(draft, accountId, 0);

            Assert.Equal((published, "All laser leads", "Live"), (live.ViewId, live.Name, live.StatusName));
            Assert.Equal((draft, "Laser leads 30+", "Pending"), (pending.ViewId, pending.Name, pending.StatusName));
            Assert.Equal(("Northside Derm", "Lasers", "admin"), (byId.AccountName, byId.CampaignName, byId.Roles));
            // Another account gets ViewId 0. A campaign with no view still yields a single row,
            // with ViewId 0, rather than an empty list.
            Assert.Equal(0, Campaign.RetrieveCampaignViewById(draft, Db.NewId(), 0).ViewId);
            Assert.Equal(0, Campaign.RetrieveCampaignViewsByCampaignId(NewCampaign(accountId, "No view"), accountId, 0, false).Single().ViewId);
        }

        [Fact]
        public void FiltersAndValuesKeepALiveAndAPendingCopy()
        {
            int accountId = NewAccount();
            // A view can be saved with campaign id 0; filters and values belong to the view alone.
            int viewId = NewView(accountId, 0, "Women 30-50", CampaignViewStatus.Pending);
            long gender = NewFilter(viewId, CampaignViewFilterTypes.PatientGender, false, "Female");
            long age = NewFilter(viewId, CampaignViewFilterTypes.PatientAgeRange, true, "30", "50");

            // Filters and values are split by status. The live query holds the gender filter and
            // its one value. The pending query holds the age filter with 30 and 50 in insertion
            // order. A wrong account gets nothing.
            var liveFilter = Campaign.RetrieveCampaignViewFilterByViewId(viewId, accountId, false).Single();
            var pendingFilter = Campaign.RetrieveCampaignViewFilterByViewId(viewId, accountId, true).Single();
            Assert.Equal((gender, (int)CampaignViewFilterTypes.PatientGender, "Live"), (liveFilter.FilterId, liveFilter.TypeId, liveFilter.StatusName));
            Assert.Equal((age, "Pending"), (pendingFilter.FilterId, pendingFilter.StatusName));
            Assert.Equal(new[] { "Female" }, Campaign.RetrieveCampaignViewFilterValuesByViewId(viewId, accountId, false).Select(v => v.Value));
            Assert.Equal(new[] { "30", "50" }, Campaign.RetrieveCampaignViewFilterValuesByViewId(viewId, accountId, true).Select(v => v.Value));
            Assert.Equal(new[] { "30", "50" }, Campaign.RetrieveCampaignViewFilterValuesByFilterId(age, accountId, true).Select(v => v.Value));
            Assert.Empty(Campaign.RetrieveCampaignViewFilterValuesByFilterId(age, accountId, false));
            Assert.Empty(Campaign.RetrieveCampaignViewFilterByViewId(viewId, Db.NewId(), false));

            // This is the last pending value, 50. Saving with its ValueId replaces it with 55 and
            // returns the same id. The container sets no StatusId, yet the value stays in the
            // pending list.
            var fifty = Campaign.RetrieveCampaignViewFilterValuesByFilterId(age, accountId, true).Last();
            Assert.Equal(fifty.ValueId, Campaign.CampaignViewFilterValueAddToFilter(new CampaignViewFilterValueContainer { ValueId = fifty.ValueId, FilterId = age, Value = "55" }));
            // A filter saved with its own id changes type and returns that id, and it still reads
            // back as the single live filter.
            Assert.Equal(gender, Campaign.AddUpdateCampaignViewFilter(viewId, new CampaignViewFilterContainer { FilterId = gender, TypeId = (int)CampaignViewFilterTypes.Physicians }, 0));
            Assert.Equal((int)CampaignViewFilterTypes.Physicians, Campaign.RetrieveCampaignViewFilterByViewId(viewId, accountId, false).Single().TypeId);
            // RemoveFromFilter matches on the value text and returns false once nothing matches.
            // RemoveByValueId needs the filter and the value id to match, so the gender filter
            // with the age value's id removes nothing.
            Assert.True(Campaign.CampaignViewFilterValueRemoveFromFilter(age, "30"));
            Assert.False(Campaign.CampaignViewFilterValueRemoveFromFilter(age, "30"));
            Assert.Equal(new[] { "55" }, Campaign.RetrieveCampaignViewFilterValuesByFilterId(age, accountId, true).Select(v => v.Value));
            Assert.True(Campaign.CampaignViewFilterValueRemoveByValueId(age, fifty.ValueId));
            Assert.False(Campaign.CampaignViewFilterValueRemoveByValueId(gender, fifty.ValueId));
            Assert.Empty(Campaign.RetrieveCampaignViewFilterValuesByFilterId(age, accountId, true));
        }

        [Fact]
        public void PendingViewElementsAreMarkedThenDeletedWithoutTouchingTheLiveOnes()
        {
            int accountId = NewAccount();
            int viewId = NewView(accountId, 0, "Men", CampaignViewStatus.Pending);
            // One live filter and two pending ones, each with a single value.
            NewFilter(viewId, CampaignViewFilterTypes.PatientGender, false, "Male");
            long kept = NewFilter(viewId, CampaignViewFilterTypes.Procedures, true, "7");
            NewFilter(viewId, CampaignViewFilterTypes.Locations, true, "3");

            // Marking hides the pending filters from the pending query and leaves the live filter
            // as it is.
            Assert.True(Campaign.MarkPendingCampaignViewElementsForDeletion(viewId, true));
            Assert.Empty(Campaign.RetrieveCampaignViewFilterByViewId(viewId, accountId, true));
            // Adding a value-less pending filter and saving the marked filter again as pending
            // brings the count to 2. The re-saved filter's value 7 shows again, while the
            // locations filter and its value stay hidden.
            NewFilter(viewId, CampaignViewFilterTypes.Procedures, true);
            Campaign.AddUpdateCampaignViewFilter(viewId, new CampaignViewFilterContainer { FilterId = kept, TypeId = (int)CampaignViewFilterTypes.Procedures, StatusId = (int)CampaignViewFilterStatus.Pending }, 0);
            Assert.Equal(2, Campaign.RetrieveCampaignViewFilterByViewId(viewId, accountId, true).Count);
            Assert.Equal(new[] { "7" }, Campaign.RetrieveCampaignViewFilterValuesByViewId(viewId, accountId, true).Select(v => v.Value));

            // Deleting removes every pending filter, the re-saved ones included, and reports true.
            // Afterwards both the delete and the mark find nothing and return false, and the live
            // value remains.
            Assert.True(Campaign.DeletePendingCampaignViewElements(viewId, true));
            Assert.False(Campaign.DeletePendingCampaignViewElements(viewId, true));
            Assert.False(Campaign.MarkPendingCampaignViewElementsForDeletion(viewId, true));
            Assert.Empty(Campaign.RetrieveCampaignViewFilterByViewId(viewId, accountId, true));
            Assert.Equal(new[] { "Male" }, Campaign.RetrieveCampaignViewFilterValuesByViewId(viewId, accountId, false).Select(v => v.Value));
        }

        [Fact]
        public void LiveCampaignsAreFoundByTheProceduresTheyMarket()
        {
            int accountId = NewAccount();
            int botox = Db.Insert("INSERT INTO Procedures (intAccountId, strProcedureName) VALUES (@a, 'Botox')", ("@a", accountId));
            int peel = Db.Insert("INSERT INTO Procedures (intAccountId, strProcedureName) VALUES (@a, 'Peel')", ("@a", accountId));
            // Two live campaigns name the botox id in a Procedures filter. A third names it only
            // in a Physicians filter, and a fourth is never published.
            int first = LiveCampaign(accountId, "Botox intro", CampaignViewFilterTypes.Procedures, botox.ToString(), peel.ToString());
            int second = LiveCampaign(accountId, "Botox again", CampaignViewFilterTypes.Procedures, botox.ToString());
            LiveCampaign(accountId, "By doctor", CampaignViewFilterTypes.Physicians, botox.ToString());
            NewCampaign(accountId, "Not live");

            // Only live campaigns whose Procedures filter holds the id are counted, giving 2. The
            // search returns the first of them with TotalCount 2, and an unknown procedure gives
            // CampaignId 0.
            Assert.Equal(2, Campaign.MarketingCampaignsRetrieveByProcedureId(accountId, botox));
            var search = Campaign.MarketingCampaignsSearchByProcedureId(accountId, botox);
            Assert.Equal((first, 2), (search.CampaignId, search.TotalCount));
            Assert.Equal(0, Campaign.MarketingCampaignsSearchByProcedureId(accountId, Db.NewId()).CampaignId);

            // The ids go in as one comma-separated string, and each matching campaign and
            // procedure pair becomes a row with the procedure's name. A Recall type matches none,
            // since these campaigns are Procedural.
            var duplicates = Campaign.RetriveCampaignPossibleDuplicateProcedure(accountId, 0, botox + ", " + peel, (int)CampaignTypes.Procedural);
            Assert.Equal(new[] { (first, "Botox"), (first, "Peel"), (second, "Botox") }, duplicates.Select(d => (d.CampaignId, d.ProcedureName)));
            Assert.Empty(Campaign.RetriveCampaignPossibleDuplicateProcedure(accountId, 0, botox.ToString(), (int)CampaignTypes.Recall));
            // Passing a view id leaves out the campaign that owns that view, so only the first
            // campaign remains.
            int secondView = Campaign.RetrieveById(second, accountId, 0).ViewId;
            Assert.Equal(new[] { first }, Campaign.RetriveCampaignPossibleDuplicateProcedure(accountId, secondView, botox.ToString(), (int)CampaignTypes.Procedural).Select(d => d.CampaignId));
        }

        [Fact]
        public void FlowChartItemsKeepALiveAndAPendingCopy()
        {
            int accountId = NewAccount();
            int campaignId = NewCampaign(accountId, "Drip");
            int email = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, false, 1, 40, "Welcome");
            var when = new DateTime(2030, 5, 1, 9, 30, 0);
            // This item is given CustomType Text but no TypeId or StatusId. It still reads back in
            // the live list with the text type, the fixed date, its position, the phone and the
            // rep flag.
            int text = (int)Campaign.AddUpdateCampaignFlowChartItem(campaignId, new CampaignFlowChartContainer
            {
                CampaignId = campaignId, AccountId = accountId, CustomType = "Text", MessageId = 41, SortOrder = 2, WhenDate = when,
                WhenMetric = (int)CampaignFlowChartItemWhenTypes.Fixed, Left = 10.5, Top = 20, FromPhone = "5550100", UseAssignedRep = true
            });
            // The draft shares sort order 1 with the email but, being pending, appears only in the
            // pending list.
            int draft = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.VoiceMessage, true, 1);

            // The live list runs in sort order, and WhenDate stays null for an item saved without
            // one.
            var live = Campaign.RetrieveCampaignFlowChartItems(campaignId, accountId, 0, false);
            Assert.Equal(new[] { email, text }, live.Select(i => i.ItemId));
            Assert.Equal(new[] { (int)CampaignFlowChartItemTypes.Email, (int)CampaignFlowChartItemTypes.Text }, live.Select(i => i.TypeId));
            Assert.Equal(("Welcome", 40, "Drip"), (live[0].SubjectLine, live[0].MessageId, live[0].CampaignName));
            Assert.Equal((when, 10.5, 20.0, "5550100", true), (live[1].WhenDate, live[1].Left, live[1].Top, live[1].FromPhone, live[1].UseAssignedRep));
            Assert.Null(live[0].WhenDate);
            Assert.Equal(new[] { draft }, Campaign.RetrieveCampaignFlowChartItems(campaignId, accountId, 0, true).Select(i => i.ItemId));
            // The flag picks which copy to look up; asking for a copy that does not exist gives
            // ItemId 0.
            Assert.Equal(draft, Campaign.RetrieveCampaignFlowChartItemsByItemId(draft, true).ItemId);
            Assert.Equal(0, Campaign.RetrieveCampaignFlowChartItemsByItemId(draft, false).ItemId);

            // The update changes sort order and message but passes a null subject, and Welcome is
            // kept, so a null subject does not overwrite the stored one.
            Assert.Equal(email, NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, false, 3, 42, itemId: email));
            var changed = Campaign.RetrieveCampaignFlowChartItemsByItemId(email, false);
            Assert.Equal((3, 42, "Welcome"), (changed.SortOrder, changed.MessageId, changed.SubjectLine));
        }

        [Fact]
        public void DeletingFlowChartItemsMarksOrRemovesOneCopy()
        {
            int accountId = NewAccount();
            int campaignId = NewCampaign(accountId, "Recall");
            int live = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, false);
            int pending = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, true);

            // Marking sets the live item's status to Deleted. It drops from the default list but
            // returns when the fifth argument is true. The pending item is untouched, and a second
            // mark finds nothing.
            Assert.True(Campaign.MarkLiveCampaignFlowChartItemssForDeletion(campaignId));
            Assert.Empty(Campaign.RetrieveCampaignFlowChartItems(campaignId, accountId, 0, false));
            var deleted = Campaign.RetrieveCampaignFlowChartItems(campaignId, accountId, 0, false, true).Single();
            Assert.Equal((live, (int)CampaignFlowChartItemStatus.Deleted), (deleted.ItemId, deleted.StatusId));
            Assert.Single(Campaign.RetrieveCampaignFlowChartItems(campaignId, accountId, 0, true));
            Assert.False(Campaign.MarkLiveCampaignFlowChartItemssForDeletion(campaignId));

            // The pending item is marked and then removed, and a second delete finds nothing.
            Assert.True(Campaign.MarkPendingCampaignFlowChartItemsForDeletion(campaignId));
            Assert.True(Campaign.DeletePendingCampaignFlowChartItems(campaignId));
            Assert.Equal(0, Campaign.RetrieveCampaignFlowChartItemsByItemId(pending, true).ItemId);
            Assert.False(Campaign.DeletePendingCampaignFlowChartItems(campaignId));
            // DeleteLiveCampaignFlowChartItems removes the marked live item, so even the list that
            // includes deleted items is empty.
            Assert.True(Campaign.DeleteLiveCampaignFlowChartItems(campaignId));
            Assert.Empty(Campaign.RetrieveCampaignFlowChartItems(campaignId, accountId, 0, false, true));
        }

        [Fact]
        public void PendingItemsArePointedAtTheIdsTheirLiveCopiesGot()
        {
            int accountId = NewAccount();
            int campaignId = NewCampaign(accountId, "Publish me");
            int pending = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Text, true, 1, 77);
            // Saving the pending item's id as live creates a new live row with a different id.
            int published = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Text, false, 1, 77, itemId: pending);
            Assert.NotEqual(pending, published);

            var dal = new CampaignDal();
            // This data layer call moves pending rows from the old item id to the new one, and it
            // returns false once none are left to move.
            Assert.True(dal.FlowChartItemUpdatePendingItemsToNewItems(campaignId, pending, published));
            Assert.False(dal.FlowChartItemUpdatePendingItemsToNewItems(campaignId, pending, published));

            // After the move, the pending copy is found under the live id with message 77, and no
            // pending row remains under the old id.
            var copy = Campaign.RetrieveCampaignFlowChartItemsByItemId(published, true);
            Assert.Equal((published, 77), (copy.ItemId, copy.MessageId));
            Assert.Equal(published, Campaign.RetrieveCampaignFlowChartItemsByItemId(published, false).ItemId);
            Assert.Equal(0, Campaign.RetrieveCampaignFlowChartItemsByItemId(pending, true).ItemId);
        }

        [Fact]
        public void LeadChecksFollowTheLeadsActionJobsAndIncludeFilter()
        {
            int accountId = NewAccount();
            long leadId = Db.NewId(), appointmentId = Db.NewId(), addedLead = Db.NewId();
            // The campaign's only filter includes addedLead by id; leadId enters the campaign only
            // through the action job.
            int campaignId = LiveCampaign(accountId, "Hand picked", CampaignViewFilterTypes.IncludeLeadIds, addedLead.ToString());
            int item = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, false);
            long job = CampaignJob.PersistActionJob(new CampaignActionJobContainer
            {
                AccountId = accountId, CampaignId = campaignId, LeadId = leadId, AppointmentId = appointmentId, FlowChartItemId = item, TimeStamp = DateTime.Now
            });

            // The last argument restricts the check to pending jobs. While the job is pending both
            // forms are true, and the lead has not received the message yet.
            Assert.True(Campaign.IsLeadInCampaign(campaignId, accountId, leadId, false));
            Assert.True(Campaign.IsLeadInCampaign(campaignId, accountId, leadId, true));
            Assert.True(Campaign.IsAppointmentInCampaign(campaignId, accountId, leadId, appointmentId, true));
            Assert.False(Campaign.HasLeadReceivedMessage(campaignId, item, accountId, leadId));

            // After processing, only the form without the restriction stays true, and
            // HasLeadReceivedMessage turns true. IsAppointmentInCampaign follows the same rule for
            // the job's appointment.
            CampaignJob.UpdateActionJobStatus(accountId, job, (int)CampaignJobStatus.Processed);

            Assert.True(Campaign.IsLeadInCampaign(campaignId, accountId, leadId, false));
            Assert.False(Campaign.IsLeadInCampaign(campaignId, accountId, leadId, true));
            Assert.True(Campaign.IsAppointmentInCampaign(campaignId, accountId, leadId, appointmentId, false));
            Assert.False(Campaign.IsAppointmentInCampaign(campaignId, accountId, leadId, appointmentId, true));
            Assert.True(Campaign.HasLeadReceivedMessage(campaignId, item, accountId, leadId));
            Assert.False(Campaign.IsLeadInCampaign(campaignId, accountId, Db.NewId(), false));
            // IsLeadManuallyAddedToCampaign looks at the include filter's values. So it is true
            // for addedLead and false for the lead that only has a job.
            Assert.True(Campaign.IsLeadManuallyAddedToCampaign(campaignId, accountId, addedLead));
            Assert.False(Campaign.IsLeadManuallyAddedToCampaign(campaignId, accountId, leadId));
        }

        [Fact]
        public void AppointmentsAndRevenueGeneratedComeFromLeadsTheCampaignMessaged()
        {
            int accountId = NewAccount();
            int campaignId = NewCampaign(accountId, "Consults");
            int item = NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, false);
            var sentAt = new DateTime(2026, 3, 1, 10, 0, 0);
            long ann = Lead(accountId, "Ann"), bea = Lead(accountId, "Bea"), cal = Lead(accountId, "Cal");
            // The first two leads get processed jobs at the send time; the third lead gets only a
            // pending one.
            foreach (var lead in new[] { ann, bea })
            {
                CampaignJob.UpdateActionJobStatus(accountId, CampaignJobTests.Action(accountId, campaignId, item, lead, sentAt), (int)CampaignJobStatus.Processed);
            }
            CampaignJobTests.Action(accountId, campaignId, item, cal, sentAt);
            // Two appointments count, made 2 and 5 days after the send. The one made a day before
            // the send and the third lead's do not. Revenue counts 1200 plus 300, giving 1500. The
            // 999 paid before the send and the third lead's 500 are left out.
            long annAppt = Appointment(ann, sentAt.AddDays(2), sentAt.AddDays(9));
            long beaAppt = Appointment(bea, sentAt.AddDays(5), sentAt.AddDays(7));
            Appointment(bea, sentAt.AddDays(-1), sentAt.AddDays(1));
            Appointment(cal, sentAt.AddDays(3), sentAt.AddDays(4));
            Revenue(ann, 1200, sentAt.AddDays(10));
            Revenue(bea, 300, sentAt.AddDays(20));
            Revenue(bea, 999, sentAt.AddDays(-5));
            Revenue(cal, 500, sentAt.AddDays(10));

            Assert.Equal(2, Campaign.CampaignTotalAppointmentsByCampaignId(campaignId));
            // The range starts three days after the send. The appointment made on day 2, though it
            // starts on day 9, drops out, and the one made on day 5 stays. So the range applies to
            // when an appointment was made.
            Assert.Equal(1, Campaign.CampaignTotalAppointmentsByCampaignId(campaignId, "2026-03-04", "2026-03-31"));
            Assert.Equal(1500, Campaign.CampaignTotalRevenueByCampaignId(campaignId));
            // From 14 days after the send, only the 300 paid on day 20 remains.
            Assert.Equal(300, Campaign.CampaignTotalRevenueByCampaignId(campaignId, "2026-03-15"));
            Assert.Equal(0, Campaign.CampaignTotalRevenueByCampaignId(Db.NewId()));

            // One row per page, each with totalCount 2. The second lead's appointment, which
            // starts sooner, comes first. apptDate is the scheduled start, and leadId is an int,
            // hence the cast.
            var page0 = Campaign.RetrieveCampaignAppointmentsGenerated(campaignId, 1, 0);
            var page1 = Campaign.RetrieveCampaignAppointmentsGenerated(campaignId, 1, 1);
            Assert.Equal((beaAppt, "Bea", 2), (page0.Single().activityId, page0.Single().custFirstName, page0.Single().totalCount));
            Assert.Equal((annAppt, (int)ann, sentAt.AddDays(9)), (page1.Single().activityId, page1.Single().leadId, page1.Single().apptDate));
            Assert.Equal(accountId, page1.Single().accountId);
        }

        static long Lead(int accountId, string firstName)
        {
            return Db.Insert("INSERT INTO Lead (intAccountId, strCustomerFirstName, strCustomerLastName) VALUES (@a, @f, 'Lopez')", ("@a", accountId), ("@f", firstName));
        }

        static long Appointment(long leadId, DateTime madeAt, DateTime startsAt)
        {
            // madeAt fills dtCalled and startsAt fills dtScheduleDateTime. The activity type is
            // always 6.
            return Db.Insert("INSERT INTO LeadActivity (intLeadID, intActivityType, dtCalled, dtScheduleDateTime) VALUES (@l, 6, @m, @s)",
                ("@l", leadId), ("@m", madeAt), ("@s", startsAt));
        }

        static void Revenue(long leadId, int amount, DateTime paidAt)
        {
            Db.Insert("INSERT INTO RevenueDetail (intLeadId, intRevenueAmount, dtPaymentTimeStamp) VALUES (@l, @a, @p)", ("@l", leadId), ("@a", amount), ("@p", paidAt));
        }

        [Fact]
        public void TestRunsAreStoredWithTheirRepAndStatus()
        {
            int accountId = NewAccount("Cedar Clinic");
            int repId = Db.Insert("INSERT INTO Member (intAccountID, strFirstName, strLastName) VALUES (@a, 'Omar', 'Diaz')", ("@a", accountId));
            int campaignId = NewCampaign(accountId, "Tested");
            // The first run uses the pending version and names the creating member. The second run
            // sets fewer fields.
            long first = Campaign.CampaignTestDetailsAddUpdate(new CampaignTestDetailsContainer
            {
                CampaignId = campaignId, AccountId = accountId, EmailAddress = "omar@example.com", CellPhone = "5550111", CreatedById = repId, UsePendingVersion = true
            });
            long second = Campaign.CampaignTestDetailsAddUpdate(new CampaignTestDetailsContainer { CampaignId = campaignId, AccountId = accountId, EmailAddress = "qa@example.com", CreatedById = repId });

            // UpdateStatus returns the run's id, or 0 when no run has that id.
            Assert.Equal(first, Campaign.CampaignTestDetailsUpdateStatus(first, (int)CampaignTestDetailStatus.InProgress));
            Assert.Equal(0, Campaign.CampaignTestDetailsUpdateStatus(Db.NewId(), (int)CampaignTestDetailStatus.InProgress));
            // Retrieval joins the account name and the creator's names. A new run starts Pending,
            // and MessageInterval reads 30 although this test never sets it.
            var run = Campaign.CampaignTestDetailsRetrieveById(first, campaignId, accountId);

            Assert.NotEqual(first, second);
            Assert.Equal(("omar@example.com", "5550111", true), (run.EmailAddress, run.CellPhone, run.UsePendingVersion));
            Assert.Equal(("Cedar Clinic", "Omar", "Diaz"), (run.AccountName, run.RepFirstName, run.RepLastName));
            Assert.Equal(((int)CampaignTestDetailStatus.InProgress, 30), (run.StatusId, run.MessageInterval));
            Assert.Equal((int)CampaignTestDetailStatus.Pending, Campaign.CampaignTestDetailsRetrieveById(second, campaignId, accountId).StatusId);
            // Saving with an existing Id updates that run and returns the same id.
            Assert.Equal(first, Campaign.CampaignTestDetailsAddUpdate(new CampaignTestDetailsContainer { Id = first, CampaignId = campaignId, AccountId = accountId, EmailAddress = "new@example.com" }));
            Assert.Equal("new@example.com", Campaign.CampaignTestDetailsRetrieveById(first, campaignId, accountId).EmailAddress);
            // The lookup also filters by campaign, so a wrong campaign id gives Id 0.
            Assert.Equal(0, Campaign.CampaignTestDetailsRetrieveById(first, Db.NewId(), accountId).Id);
        }

        [Fact]
        public void TextStatusIsTheAccountsAndOffWhenItHasNone()
        {
            int registered = NewAccount(), unregistered = NewAccount();
            // Only the registered account gets a text status row.
            Db.Insert("INSERT INTO AccountCampaignTextStatus (AccountId, TextStatus, A2PMessage1, isLink, LinkPopMsg) VALUES (@a, 1, 'Registered', 1, 'See details')", ("@a", registered));

            // An account without a row still gets its AccountId back, with TextStatus false. An id
            // with no account gives AccountId 0.
            var on = Campaign.GetBlastCampaignTextStatus(registered);
            var off = Campaign.GetBlastCampaignTextStatus(unregistered);

            Assert.Equal((registered, true, "Registered", true, "See details"), (on.AccountId, on.TextStatus, on.A2PMessage1, on.isLink, on.LinkPopMsg));
            Assert.Equal((unregistered, false), (off.AccountId, off.TextStatus));
            Assert.Equal(0, Campaign.GetBlastCampaignTextStatus(Db.NewId()).AccountId);
        }

        [Fact]
        public void SqlTheCallerGivesIsRunAsItIs()
        {
            int accountId = NewAccount();
            long ann = Lead(accountId, "Ann");
            Lead(accountId, "Bo");
            // The first lead gets an email address and boolDontText set to 1; boolDontEmail is
            // left unset.
            Db.Insert("UPDATE Lead SET strCustomerMail = 'ann@example.com', boolDontText = 1 WHERE intLeadId = @l", ("@l", ann));

            // The count query names its column result. It counts the two leads of this account.
            Assert.Equal(2, Campaign.GetEstimatedLeadCount("SELECT COUNT(*) AS result FROM Lead WHERE intAccountId = " + accountId));
            // RunSql maps the selected columns onto lead fields. boolDontText at 1 reads back as
            // OkayToText false, and the unset boolDontEmail gives OkayToEmail true. A query
            // matching no rows returns an empty list.
            var leads = Campaign.RunSql("SELECT intLeadId, intAccountId, strCustomerFirstName, strCustomerMail, boolDontEmail, boolDontText FROM Lead WHERE intAccountId = " + accountId + " ORDER BY intLeadId");

            Assert.Equal(new[] { "Ann", "Bo" }, leads.Select(l => l.FirstName));
            Assert.Equal((ann, accountId, "ann@example.com"), (leads[0].LeadId, leads[0].AccountId, leads[0].EmailAddress));
            Assert.Equal((true, false), (leads[0].OkayToEmail, leads[0].OkayToText));
            Assert.Empty(Campaign.RunSql("SELECT intLeadId FROM Lead WHERE intAccountId = " + Db.NewId()));
        }
    }
}
