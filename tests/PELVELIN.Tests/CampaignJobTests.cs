/*
 * Exercises the campaign job store through CampaignJob. It covers plain jobs, which are listed
 * while pending or by type, rewritten by id and removed per lead. It also covers action jobs,
 * which send one flow chart item to a lead. For those it checks how they resolve that item's
 * message, how they are counted and paged once sent, and how they are rescheduled, checked and
 * dropped per appointment, lead or campaign. Setup builds an account, a campaign and one live
 * email and one live text item pointing at message ids 11 and 12, and the assertions expect those
 * same numbers back on the jobs. Action is shared with CampaignTests.
 */
using System;
using System.Linq;
using PELVELIN.BLL.MarketingCampaign;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class CampaignJobTests
    {
        /// <summary>
        /// Saves an action job and returns its new id. With no time given, the job is due one hour
        /// from now. Appointment and test run ids default to 0, so a job is tied to neither unless
        /// a test passes one.
        /// </summary>
        internal static long Action(int accountId, int campaignId, long itemId, long leadId, DateTime? at = null, long appointmentId = 0, long testDetailsId = 0)
        {
            return CampaignJob.PersistActionJob(new CampaignActionJobContainer
            {
                AccountId = accountId, CampaignId = campaignId, FlowChartItemId = itemId, LeadId = leadId,
                AppointmentId = appointmentId, TestDetailsId = testDetailsId, TimeStamp = at ?? DateTime.Now.AddHours(1)
            });
        }

        /// <summary>
        /// Saves a plain job due today at the given hour, always with change type LeadNew. The hour
        /// decides the job's place in the time-ordered lists, so hours 9, 10 and 11 come back in
        /// that order.
        /// </summary>
        static long Job(int accountId, int campaignId, CampaignJobTypes type, long leadId, int hours)
        {
            return CampaignJob.PersistJob(new CampaignJobContainer
            {
                AccountId = accountId, CampaignId = campaignId, JobTypeId = (int)type, LeadId = leadId,
                ChangeTypeId = (int)CampaignJobChangeDescription.LeadNew, TimeStamp = DateTime.Today.AddHours(hours)
            });
        }

        /// <summary>
        /// Both items are live, with sort orders 1 and 2, and point at message ids 11 and 12. Those
        /// numbers are what MessageId on the action jobs must echo.
        /// </summary>
        static (int Account, int Campaign, int Email, int Text) Setup()
        {
            int accountId = CampaignTests.NewAccount();
            int campaignId = CampaignTests.NewCampaign(accountId, "Jobs");
            return (accountId, campaignId,
                CampaignTests.NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, false, 1, 11),
                CampaignTests.NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Text, false, 2, 12));
        }

        [Fact]
        public void JobsComeBackPendingAndByTypeWithProcessedAndDeletedOnesWhenAsked()
        {
            // No account or campaign row is created here; the plain job calls need only the ids.
            int accountId = Db.NewId(), campaignId = Db.NewId();
            long first = Job(accountId, campaignId, CampaignJobTypes.ResetCampaign, 1, 9);
            long second = Job(accountId, campaignId, CampaignJobTypes.ResetCampaign, 2, 10);
            long third = Job(accountId, campaignId, CampaignJobTypes.ResetCampaign, 3, 11);
            // This publish job is due earlier than all three reset jobs yet must not appear,
            // because every lookup below filters by job type.
            Job(accountId, campaignId, CampaignJobTypes.PublishCampaign, 1, 8);

            var pending = CampaignJob.RetrievePendingJobs(accountId, (int)CampaignJobTypes.ResetCampaign);
            Assert.Equal(new[] { first, second, third }, pending.Select(j => j.JobId));
            Assert.All(pending, j => Assert.Equal((campaignId, (int)CampaignJobChangeDescription.LeadNew), (j.CampaignId, j.ChangeTypeId)));
            Assert.Equal(new long[] { 1, 2, 3 }, pending.Select(j => j.LeadId));

            // UpdateJobStatus returns the number of rows it changed. That is 1 for a job of the
            // given account. An account id that does not own the job gives 0 and leaves the first
            // job pending.
            Assert.Equal(1, CampaignJob.UpdateJobStatus(accountId, second, (int)CampaignJobStatus.Processed));
            Assert.Equal(1, CampaignJob.UpdateJobStatus(accountId, third, (int)CampaignJobStatus.Deleted_Manually));
            Assert.Equal(0, CampaignJob.UpdateJobStatus(Db.NewId(), first, (int)CampaignJobStatus.Processed));

            int type = (int)CampaignJobTypes.ResetCampaign;
            Assert.Equal(new[] { first }, CampaignJob.RetrievePendingJobs(accountId, type).Select(j => j.JobId));
            // The two flags widen the result: the third argument adds processed jobs and the
            // fourth adds deleted ones. With both false the call matches RetrievePendingJobs. With
            // both true all three jobs return with their status ids.
            Assert.Equal(new[] { first }, CampaignJob.RetrieveJobsByType(accountId, type, false, false).Select(j => j.JobId));
            Assert.Equal(new[] { first, second }, CampaignJob.RetrieveJobsByType(accountId, type, true, false).Select(j => j.JobId));
            Assert.Equal(new[] { first, third }, CampaignJob.RetrieveJobsByType(accountId, type, false, true).Select(j => j.JobId));
            var all = CampaignJob.RetrieveJobsByType(accountId, type, true, true);
            Assert.Equal(new[] { (int)CampaignJobStatus.Pending, (int)CampaignJobStatus.Processed, (int)CampaignJobStatus.Deleted_Manually }, all.Select(j => j.StatusId));
        }

        [Fact]
        public void AJobIsRewrittenByItsIdAndRemovingALeadDropsItsPendingJobs()
        {
            int accountId = Db.NewId(), campaignId = Db.NewId();
            long leadId = Db.NewId();
            long first = Job(accountId, campaignId, CampaignJobTypes.CheckLead, leadId, 9);
            long second = Job(accountId, campaignId, CampaignJobTypes.CheckLead, leadId, 10);
            long other = Job(accountId, campaignId, CampaignJobTypes.CheckLead, Db.NewId(), 11);

            // Passing an existing JobId rewrites that job instead of adding one, and the call
            // returns the same id. The new time of noon moves the job after the other two, which
            // is why Last finds it.
            Assert.Equal(first, CampaignJob.PersistJob(new CampaignJobContainer
            {
                JobId = first, AccountId = accountId, CampaignId = campaignId, JobTypeId = (int)CampaignJobTypes.CheckLead, LeadId = leadId,
                AppointmentId = 44, FlowChartItemId = 55, TimeStamp = DateTime.Today.AddHours(12)
            }));
            var rewritten = CampaignJob.RetrievePendingJobs(accountId, (int)CampaignJobTypes.CheckLead).Last();
            Assert.Equal((first, 44L, 55L), (rewritten.JobId, rewritten.AppointmentId, rewritten.FlowChartItemId));

            // RemoveLeadFromCampaign marks the lead's pending jobs with the given status and
            // returns how many it marked. That is 2 here, then 0, because none are left pending.
            // The other lead's job is untouched.
            Assert.Equal(2, CampaignJob.RemoveLeadFromCampaign(accountId, leadId, campaignId, (int)CampaignJobStatus.Deleted_LeadDeleted));
            Assert.Equal(0, CampaignJob.RemoveLeadFromCampaign(accountId, leadId, campaignId, (int)CampaignJobStatus.Deleted_LeadDeleted));
            Assert.Equal(new[] { other }, CampaignJob.RetrievePendingJobs(accountId, (int)CampaignJobTypes.CheckLead).Select(j => j.JobId));
            // Deleted jobs are kept with their new status and listed by time: second at hour 10,
            // other at 11, then first at 12 after its rewrite.
            Assert.Equal(new[] { second, other, first }, CampaignJob.RetrieveJobsByType(accountId, (int)CampaignJobTypes.CheckLead, false, true).Select(j => j.JobId));
        }

        [Fact]
        public void ActionJobsCarryTheMessageOfTheItemTheySend()
        {
            var s = Setup();
            long leadId = Db.NewId();
            // The due hours 8, 9 and 10 set the order in which the campaign lists these three
            // jobs.
            long email = Action(s.Account, s.Campaign, s.Email, leadId, DateTime.Today.AddHours(8));
            long text = Action(s.Account, s.Campaign, s.Text, leadId, DateTime.Today.AddHours(9));
            long other = Action(s.Account, s.Campaign, s.Text, Db.NewId(), DateTime.Today.AddHours(10));

            // CampaignActionJobsByCampaignId lists jobs of every status. MessageId and
            // MessageTypeId come from the flow chart item each job points at, so both text jobs
            // report message 12 and the text type.
            var byCampaign = CampaignJob.CampaignActionJobsByCampaignId(s.Campaign);
            Assert.Equal(new[] { email, text, other }, byCampaign.Select(j => j.JobId));
            Assert.Equal(new long[] { 11, 12, 12 }, byCampaign.Select(j => j.MessageId));
            Assert.Equal(new[] { (int)CampaignFlowChartItemTypes.Email, (int)CampaignFlowChartItemTypes.Text, (int)CampaignFlowChartItemTypes.Text }, byCampaign.Select(j => j.MessageTypeId));
            Assert.Equal(new[] { text, other }, CampaignJob.CampaignActionJobsByItemId(s.Text).Select(j => j.JobId));

            // Once processed, the text job drops out of the lead lookup and the account's pending
            // list. The other lead's text job still shows in the pending list.
            CampaignJob.UpdateActionJobStatus(s.Account, text, (int)CampaignJobStatus.Processed);
            Assert.Equal(new[] { email }, CampaignJob.CampaignActionJobsByLeadId(leadId).Select(j => j.JobId));
            Assert.Equal(new[] { email, other }, CampaignJob.CampaignActionJobsPendingByAccountId(s.Account).Select(j => j.JobId));
            // An item id with no jobs gives an empty list, not null.
            Assert.Empty(CampaignJob.CampaignActionJobsByItemId(Db.NewId()));
        }

        [Fact]
        public void ATestRunsJobSendsThePendingCopyItWasMadeFor()
        {
            var s = Setup();
            // The draft is a pending item with message 13. The test run asks for the pending
            // version, and the job carries both the draft's id and the run's id.
            int draft = CampaignTests.NewItem(s.Campaign, s.Account, CampaignFlowChartItemTypes.VoiceMessage, true, 1, 13);
            long testRun = Campaign.CampaignTestDetailsAddUpdate(new CampaignTestDetailsContainer { CampaignId = s.Campaign, AccountId = s.Account, UsePendingVersion = true });
            long job = Action(s.Account, s.Campaign, draft, Db.NewId(), testDetailsId: testRun);

            // Single holds because the two items from Setup get no jobs in this test. The pending
            // item's message and voice type are still resolved for this job.
            var found = CampaignJob.CampaignActionJobsByCampaignId(s.Campaign).Single();

            Assert.Equal((job, testRun, 13L, (int)CampaignFlowChartItemTypes.VoiceMessage), (found.JobId, found.TestDetailsId, found.MessageId, found.MessageTypeId));
        }

        [Fact]
        public void CountsAndSentTotalsFollowMessageTypeStatusAndDates()
        {
            var s = Setup();
            // Real lead rows are needed here because the sent-leads page reports each lead's first
            // name.
            long ann = Db.Insert("INSERT INTO Lead (intAccountId, strCustomerFirstName, strCustomerLastName) VALUES (@a, 'Ann', 'Ray')", ("@a", s.Account));
            long bo = Db.Insert("INSERT INTO Lead (intAccountId, strCustomerFirstName, strCustomerLastName) VALUES (@a, 'Bo', 'Ray')", ("@a", s.Account));
            // Sends are dated from one noon base: the emails on day 0 and day 3, the first lead's
            // text on day 5, and the second lead's text on day 6, which stays pending.
            var day = new DateTime(2026, 4, 1, 12, 0, 0);
            long annEmail = Action(s.Account, s.Campaign, s.Email, ann, day);
            long boEmail = Action(s.Account, s.Campaign, s.Email, bo, day.AddDays(3));
            long annText = Action(s.Account, s.Campaign, s.Text, ann, day.AddDays(5));
            Action(s.Account, s.Campaign, s.Text, bo, day.AddDays(6));
            // Only these three jobs become processed, so every sent figure below counts at most
            // three.
            foreach (var job in new[] { annEmail, boEmail, annText })
            {
                CampaignJob.UpdateActionJobStatus(s.Account, job, (int)CampaignJobStatus.Processed);
            }

            // Counts take any status: there are two email jobs, and two text jobs of which one is
            // pending. Asking the text item for the email type gives 0, since the type must match
            // the item's.
            Assert.Equal(2, CampaignJob.CampaignActionJobCountByCampaignId(s.Campaign, (int)CampaignFlowChartItemTypes.Email));
            Assert.Equal(2, CampaignJob.CampaignActionJobCountByItemId(s.Text, (int)CampaignFlowChartItemTypes.Text));
            Assert.Equal(0, CampaignJob.CampaignActionJobCountByItemId(s.Text, (int)CampaignFlowChartItemTypes.Email));
            // Sent totals count only processed jobs. With a start of day 1, the day 0 email drops
            // out, leaving 2. Adding an end of day 4 also drops the day 5 text, leaving only the
            // day 3 email.
            Assert.Equal(3, CampaignJob.CampaignActionJobTotalSentByCampaignId(s.Campaign));
            Assert.Equal(2, CampaignJob.CampaignActionJobTotalSentByCampaignId(s.Campaign, "2026-04-02"));
            Assert.Equal(1, CampaignJob.CampaignActionJobTotalSentByCampaignId(s.Campaign, "2026-04-02", "2026-04-05"));
            // For the email item alone both sends count. An empty start sets no lower bound, and
            // an end of day 1 keeps only the day 0 email.
            Assert.Equal(2, CampaignJob.CampaignActionJobTotalSentByCampaignItemId(s.Campaign, s.Email));
            Assert.Equal(1, CampaignJob.CampaignActionJobTotalSentByCampaignItemId(s.Campaign, s.Email, "", "2026-04-02"));

            // The page size is 2 and the page index starts at zero. The three sent jobs split 2
            // and 1, the pending text never appears, and every row repeats the total of 3.
            var page0 = CampaignJob.CampaignActionJobLeadsSentByCampaignId(s.Campaign, 2, 0);
            var page1 = CampaignJob.CampaignActionJobLeadsSentByCampaignId(s.Campaign, 2, 1);
            Assert.Equal(new[] { annEmail, boEmail }, page0.Select(j => j.JobId));
            Assert.Equal(new[] { "Ann", "Bo" }, page0.Select(j => j.CustFirstName));
            // In these rows MessageId is the flow chart item id, not message 12, and MessageType
            // is the item's type.
            Assert.Equal((annText, ann, s.Text, (int)CampaignFlowChartItemTypes.Text), (page1.Single().JobId, page1.Single().LeadId, page1.Single().MessageId, page1.Single().MessageType));
            Assert.All(page0.Concat(page1), j => Assert.Equal((3, s.Account, s.Campaign), (j.TotalCount, j.AccountId, j.CampaignId)));
            // The same day 1 to day 4 range applies to paging, keeping only the day 3 email.
            Assert.Equal(new[] { boEmail }, CampaignJob.CampaignActionJobLeadsSentByCampaignId(s.Campaign, 5, 0, "2026-04-02", "2026-04-05").Select(j => j.JobId));
        }

        [Fact]
        public void AnActionJobIsFoundByItsDetailsRescheduledAndChecked()
        {
            var s = Setup();
            long leadId = Db.NewId();
            long job = Action(s.Account, s.Campaign, s.Email, leadId, DateTime.Today.AddHours(8));
            var later = DateTime.Today.AddDays(2).AddHours(15);

            // The check is true only for an item the lead has a job for. No text job exists, so
            // the text item gives false.
            Assert.True(CampaignJob.CheckLeadForOutgoingMessage(leadId, s.Account, s.Campaign, s.Email));
            Assert.False(CampaignJob.CheckLeadForOutgoingMessage(leadId, s.Account, s.Campaign, s.Text));
            // RescheduleActionJob returns the rows changed. The account must own the job, so
            // another account id changes nothing.
            Assert.Equal(1, CampaignJob.RescheduleActionJob(s.Account, job, later));
            Assert.Equal(0, CampaignJob.RescheduleActionJob(Db.NewId(), job, later));
            // RetrieveActionJobByDetails finds the job by lead, account, campaign and item,
            // showing the new time and message 11. With no match it returns a container whose
            // JobId is 0, not null.
            var found = CampaignJob.RetrieveActionJobByDetails(leadId, s.Account, s.Campaign, s.Email);
            Assert.Equal((job, later, 11L), (found.JobId, found.TimeStamp, found.MessageId));
            Assert.Equal(0, CampaignJob.RetrieveActionJobByDetails(leadId, s.Account, s.Campaign, s.Text).JobId);

            // A processed job still counts as an outgoing message; marking it Deleted_Manually is
            // what turns the check false.
            Assert.Equal(1, CampaignJob.UpdateActionJobStatus(s.Account, job, (int)CampaignJobStatus.Processed));
            Assert.True(CampaignJob.CheckLeadForOutgoingMessage(leadId, s.Account, s.Campaign, s.Email));
            CampaignJob.UpdateActionJobStatus(s.Account, job, (int)CampaignJobStatus.Deleted_Manually);
            Assert.False(CampaignJob.CheckLeadForOutgoingMessage(leadId, s.Account, s.Campaign, s.Email));
            // An unknown job id changes no row and returns 0.
            Assert.Equal(0, CampaignJob.UpdateActionJobStatus(s.Account, Db.NewId(), (int)CampaignJobStatus.Processed));
        }

        [Fact]
        public void RemovalsDropPendingActionJobsOfAnAppointmentALeadOrTheCampaign()
        {
            var s = Setup();
            long leadId = Db.NewId(), firstAppt = Db.NewId(), secondAppt = Db.NewId();
            // Three jobs of one lead are spread over two appointments. Another lead gets a pending
            // email, and the sent job is processed at once so the removals below have a
            // non-pending job to skip.
            long a1 = Action(s.Account, s.Campaign, s.Email, leadId, appointmentId: firstAppt);
            long a2 = Action(s.Account, s.Campaign, s.Text, leadId, appointmentId: secondAppt);
            long a3 = Action(s.Account, s.Campaign, s.Text, leadId, appointmentId: secondAppt);
            long other = Action(s.Account, s.Campaign, s.Email, Db.NewId());
            long sent = Action(s.Account, s.Campaign, s.Text, Db.NewId());
            CampaignJob.UpdateActionJobStatus(s.Account, sent, (int)CampaignJobStatus.Processed);

            // RemoveAppointmentFromCampaign returns how many jobs it marked: only the one tied to
            // the first appointment.
            Assert.Equal(1, CampaignJob.RemoveAppointmentFromCampaign(s.Account, firstAppt, s.Campaign, (int)CampaignJobStatus.Deleted_ApptCanceled));
            // With an appointment id, RemoveCampaignJobsForLead drops the lead's jobs for that
            // appointment and returns true. The overload without one then finds nothing pending
            // for the lead and returns false.
            Assert.True(CampaignJob.RemoveCampaignJobsForLead(leadId, secondAppt, s.Campaign, (int)CampaignJobStatus.Deleted_ApptUpdated));
            Assert.False(CampaignJob.RemoveCampaignJobsForLead(leadId, s.Campaign, (int)CampaignJobStatus.Deleted_LeadUpdated));
            Assert.Equal(new[] { other }, CampaignJob.CampaignActionJobsPendingByAccountId(s.Account).Select(j => j.JobId));
            // The lead lookup lists only pending jobs, so it is empty although three jobs exist
            // for the lead.
            Assert.Empty(CampaignJob.CampaignActionJobsByLeadId(leadId));

            // This new job is tied to the first appointment, yet the overload without an
            // appointment id removes it, so that form is not limited to any appointment.
            long again = Action(s.Account, s.Campaign, s.Email, leadId, appointmentId: firstAppt);
            Assert.True(CampaignJob.RemoveCampaignJobsForLead(leadId, s.Campaign, (int)CampaignJobStatus.Deleted_LeadUpdated));
            // CampaignActionJobsDelete marks whatever is still pending in the campaign and reports
            // whether it changed anything, so a second call returns false.
            Assert.True(CampaignJob.CampaignActionJobsDelete(s.Campaign, (int)CampaignJobStatus.Deleted_CampaignDeactivated));
            Assert.False(CampaignJob.CampaignActionJobsDelete(s.Campaign, (int)CampaignJobStatus.Deleted_CampaignDeactivated));
            Assert.Empty(CampaignJob.CampaignActionJobsPendingByAccountId(s.Account));
            // Removal only changes status: all six jobs, processed and deleted alike, are still
            // listed for the campaign. Ids are sorted before comparing.
            Assert.Equal(new[] { a1, a2, a3, other, sent, again }, CampaignJob.CampaignActionJobsByCampaignId(s.Campaign).Select(j => j.JobId).OrderBy(id => id));
        }

        [Fact]
        public void ALeadsCommunicationsNameTheirCampaignAndMessage()
        {
            int accountId = CampaignTests.NewAccount();
            int campaignId = CampaignTests.NewCampaign(accountId, "Spring promo");
            // These email and text rows supply the names shown in the communications list; each
            // item points at one of them through its message id.
            int emailId = Db.Insert("INSERT INTO CampaignEmail (AccountId, EmailName) VALUES (@a, 'Spring email')", ("@a", accountId));
            int textId = Db.Insert("INSERT INTO CampaignText (AccountId, TextName) VALUES (@a, 'Spring text')", ("@a", accountId));
            int emailItem = CampaignTests.NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Email, false, 1, emailId);
            int textItem = CampaignTests.NewItem(campaignId, accountId, CampaignFlowChartItemTypes.Text, false, 2, textId);
            long leadId = Db.NewId();
            long sent = Action(accountId, campaignId, emailItem, leadId, DateTime.Today.AddHours(8));
            Action(accountId, campaignId, textItem, leadId, DateTime.Today.AddHours(9));
            // Only the email job is processed, which gives the two rows different status text.
            CampaignJob.UpdateActionJobStatus(accountId, sent, (int)CampaignJobStatus.Processed);

            // Each row names its campaign and message. StatusName reads Sent for the processed job
            // and Not Sent for the pending one, and CommunicationMediumId is the item type.
            // MessageId carries the flow chart item id, not the email or text row id.
            var comms = CampaignJob.CampaignCommunicationJobsByLeadId(leadId);

            Assert.Equal(new[] { "Spring email", "Spring text" }, comms.Select(c => c.MessageName));
            Assert.Equal(new[] { "Sent", "Not Sent" }, comms.Select(c => c.StatusName));
            Assert.Equal(new[] { (int)CampaignFlowChartItemTypes.Email, (int)CampaignFlowChartItemTypes.Text }, comms.Select(c => c.CommunicationMediumId));
            Assert.All(comms, c => Assert.Equal(("Spring promo", campaignId), (c.CampaignName, c.CampaignId)));
            Assert.Equal(new[] { emailItem, textItem }, comms.Select(c => c.MessageId));
            Assert.Empty(CampaignJob.CampaignCommunicationJobsByLeadId(Db.NewId()));
        }
    }
}
