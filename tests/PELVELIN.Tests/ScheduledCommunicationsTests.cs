/*
 * These tests exercise the ScheduledCommunications class, aliased SC, by writing rows with raw SQL
 * through Db or through SC's own insert methods, calling the method under test, and reading the
 * results back through SC's retrieve methods. Small helpers build the chain the lookups rely on: a
 * Lead row for an account, a LeadActivity row that serves as the appointment, and scheduled
 * communications on that appointment. NewAppointment bundles these steps. Times go through At so
 * they compare exactly after a round trip. The sections cover scheduled communications, templates,
 * the daily send list, communication and confirmation jobs, sessions, logs, resets and settings.
 */
using System;
using System.Linq;
using PELVELIN.BLL.ScheduledCommunications;
using PELVELIN.DAL;
using Xunit;
using SC = PELVELIN.BLL.ScheduledCommunications.ScheduledCommunications;

namespace PELVELIN.Tests
{
    /// <summary>
    /// Some lists span accounts, such as pending confirmation jobs and active reset jobs. Those are
    /// checked with Contains or filtered by account, because rows written elsewhere can show up in
    /// them. Per-account and per-appointment lists are compared exactly.
    /// </summary>
    public class ScheduledCommunicationsTests
    {
        /// <summary>Now plus the hours, to the whole second (as a DATETIME holds it).</summary>
        static DateTime At(double hours)
        {
            // Each call reads the clock afresh, so a test keeps the returned value in a local when
            // it must compare against it later. Negative hours give past times.
            var t = DateTime.Now.AddHours(hours);
            // Drops the sub-second remainder. For example, 10:00:05.750 has 7,500,000 ticks past
            // the second, and subtracting them gives 10:00:05.000. Without this, Assert.Equal on a
            // ScheduledTime or TimeStamp read back would fail on the lost fraction.
            return t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// The default names matter only where a full name is asserted. The session and log tests
        /// pass their own names so that LeadFullName can be checked as first and last joined by a
        /// space.
        /// </summary>
        static int Lead(int accountId, string first = "Mia", string last = "Chen") =>
            Db.Insert("INSERT INTO Lead (intAccountId, strCustomerFirstName, strCustomerLastName) VALUES (@a, @f, @l)",
                ("@a", accountId), ("@f", first), ("@l", last));

        /// <summary>
        /// The int result is used as the appointment id. The row ties the appointment to its lead,
        /// and through the lead to the account, which is how later lookups report LeadId and
        /// AccountId.
        /// </summary>
        static int Appointment(long leadId, DateTime start) =>
            Db.Insert("INSERT INTO LeadActivity (intLeadID, dtScheduleDateTime) VALUES (@l, @s)", ("@l", leadId), ("@s", start));

        /// <summary>
        /// Status is left unset, and the first test shows that a row inserted this way comes back
        /// Active.
        /// </summary>
        static int Schedule(long appointmentId, CommunicationTypes type, double hours) =>
            SC.Insert(new ScheduledCommunicationsContainer { ActivityHistoryId = appointmentId, CommunicationTypeId = (int)type, ScheduledTime = At(hours) });

        /// <summary>
        /// No Account row is written here; the account is only an id carried on the Lead row. Tests
        /// that need an account name or settings insert an Account row themselves.
        /// </summary>
        static (int Account, int Lead, int Appointment) NewAppointment()
        {
            int account = Db.NewId(), lead = Lead(account);
            // The appointment starts 48 hours ahead, so communications scheduled a few hours out
            // fall before it.
            return (account, lead, Appointment(lead, At(48)));
        }

        /// <summary>
        /// RetrieveByCommunicationId is scoped by account, so the account passed here must be the
        /// one the communication's lead belongs to.
        /// </summary>
        static int StatusOf(int accountId, int commId) => SC.RetrieveByCommunicationId(accountId, commId).Status;

        // ------------------------------------------------------------ scheduled communications

        [Fact]
        public void CommunicationsOfAnAppointmentComeBackWithItsLeadAndAccount()
        {
            var (account, lead, appt) = NewAppointment();
            DateTime t1 = At(24), t2 = At(30);
            // Insert gets only the appointment id, type and time, with no lead or account.
            int text = SC.Insert(new ScheduledCommunicationsContainer { ActivityHistoryId = appt, CommunicationTypeId = (int)CommunicationTypes.SMSConfirmation, ScheduledTime = t1 });
            // No EmailReminder exists yet for this appointment, so CreateOrUpdate creates a row
            // and returns its new id.
            int mail = SC.CreateOrUpdate(new ScheduledCommunicationsContainer { ActivityHistoryId = appt, CommunicationTypeId = (int)CommunicationTypes.EmailReminder, ScheduledTime = t2 });

            // The list comes back in creation order: the text first, then the mail.
            var list = SC.RetrieveByAppointmentId(account, appt);

            Assert.Equal(new long[] { text, mail }, list.Select(c => c.CommunicationId));
            Assert.Equal(new[] { (int)CommunicationTypes.SMSConfirmation, (int)CommunicationTypes.EmailReminder }, list.Select(c => c.CommunicationTypeId));
            Assert.Equal(new[] { t1, t2 }, list.Select(c => c.ScheduledTime));
            // LeadId and AccountId were never passed to Insert or CreateOrUpdate. The lookup must
            // derive them from the LeadActivity and Lead rows written by NewAppointment.
            Assert.All(list, c => { Assert.Equal(lead, c.LeadId); Assert.Equal(account, c.AccountId); Assert.Equal(appt, c.ActivityHistoryId); });
            Assert.All(list, c => Assert.Equal((int)CommunicationStatus.Active, c.Status));
            // The single lookup by communication id returns the same lead, so both retrieval paths
            // resolve the lead the same way.
            var one = SC.RetrieveByCommunicationId(account, mail);
            Assert.Equal(mail, one.CommunicationId);
            Assert.Equal(lead, one.LeadId);
        }

        [Fact]
        public void InsertUpdateAndCreateOrUpdateRewriteTheAppointmentsCommunicationOfThatType()
        {
            var (account, _, appt) = NewAppointment();
            // This SMSReminder is the only row of that type on the appointment, so the Update and
            // CreateOrUpdate below both target it.
            int id = Schedule(appt, CommunicationTypes.SMSReminder, 10);
            DateTime later = At(20);

            // Update gets no communication id. It finds the row by appointment and type, rewrites
            // time and status, and returns that row's id.
            int updated = SC.Update(new ScheduledCommunicationsContainer { ActivityHistoryId = appt, CommunicationTypeId = (int)CommunicationTypes.SMSReminder, ScheduledTime = later, Status = (int)CommunicationStatus.Hold });
            // CreateOrUpdate finds the existing SMSReminder and returns its id instead of adding a
            // second row. It sets no Status.
            int again = SC.CreateOrUpdate(new ScheduledCommunicationsContainer { ActivityHistoryId = appt, CommunicationTypeId = (int)CommunicationTypes.SMSReminder, ScheduledTime = later });

            Assert.Equal(id, updated);
            Assert.Equal(id, again);
            // Single fails if either call had inserted a duplicate of the type.
            var only = SC.RetrieveByAppointmentId(account, appt).Single();
            Assert.Equal(later, only.ScheduledTime);
            // The Hold status set by Update survives the later CreateOrUpdate, which set no
            // status.
            Assert.Equal((int)CommunicationStatus.Hold, only.Status);
        }

        [Fact]
        public void FeedbackEmailIsScheduledForTheAppointmentAtTheGivenTime()
        {
            var (account, lead, appt) = NewAppointment();
            DateTime when = At(72);

            // The container carries no type. InsertFeedbackEmail supplies EmailFeedback itself, as
            // the assertion below shows.
            SC.InsertFeedbackEmail(new ScheduledCommunicationsContainer { LeadId = lead, ActivityHistoryId = appt, ScheduledTime = when });

            var feedback = SC.RetrieveByAppointmentId(account, appt).Single();
            Assert.Equal((int)CommunicationTypes.EmailFeedback, feedback.CommunicationTypeId);
            Assert.Equal(when, feedback.ScheduledTime);
            Assert.Equal(lead, feedback.LeadId);
        }

        [Fact]
        public void LookupsOfAnotherAccountOrAnUnknownIdFindNothing()
        {
            var (account, _, appt) = NewAppointment();
            int id = Schedule(appt, CommunicationTypes.SMSConfirmation, 5);

            // With a different account id the lookup still returns an object, since reading
            // CommunicationId from it does not throw. That object's CommunicationId is 0.
            Assert.Equal(0, SC.RetrieveByCommunicationId(Db.NewId(), id).CommunicationId);
            Assert.Equal(0, SC.RetrieveByCommunicationId(account, Db.NewId()).CommunicationId);
            // The appointment list is filtered by account as well as appointment, so a foreign
            // account sees no rows even for a real appointment.
            Assert.Empty(SC.RetrieveByAppointmentId(Db.NewId(), appt));
            Assert.Empty(SC.RetrieveByAppointmentId(account, Db.NewId()));
        }

        [Fact]
        public void UpdateStatusSetsAnyStatusAndUpdateStatus2OnlyAnUnsentOne()
        {
            var (account, _, appt) = NewAppointment();
            // The first communication is marked Sent below, so it stands for an already delivered
            // one.
            int sent = Schedule(appt, CommunicationTypes.SMSConfirmation, 1);
            int open = Schedule(appt, CommunicationTypes.SMSReminder, 2);

            // UpdateStatus writes the status unconditionally.
            SC.UpdateStatus(sent, (int)CommunicationStatus.Sent);
            // UpdateStatus2 leaves the Sent row as it was: its Error never lands, as the assertion
            // on the sent row shows.
            SC.UpdateStatus2(sent, (int)CommunicationStatus.Error);
            // The Active row accepts Hold through UpdateStatus2.
            SC.UpdateStatus2(open, (int)CommunicationStatus.Hold);

            Assert.Equal((int)CommunicationStatus.Sent, StatusOf(account, sent));
            Assert.Equal((int)CommunicationStatus.Hold, StatusOf(account, open));
        }

        [Fact]
        public void CancelingTheAppointmentCancelsItsUnsentCommunicationsAndAutoUpdateBringsThemBack()
        {
            var (account, _, appt) = NewAppointment();
            int sent = Schedule(appt, CommunicationTypes.SMSConfirmation, 1);
            int text = Schedule(appt, CommunicationTypes.SMSReminder, 2);
            int mail = Schedule(appt, CommunicationTypes.EmailReminder, 3);
            SC.UpdateStatus(sent, (int)CommunicationStatus.Sent);
            // Statuses reads the three rows in creation order: sent, text, mail.
            int[] Statuses() => SC.RetrieveByAppointmentId(account, appt).Select(c => c.Status).ToArray();
            int canceled = (int)CommunicationStatus.Canceled_Appointment, active = (int)CommunicationStatus.Active, wasSent = (int)CommunicationStatus.Sent;

            // Only the two unsent rows are counted and canceled; the Sent one is skipped.
            Assert.Equal(2, SC.CancelCommunicationsByAppointmentId(appt));
            Assert.Equal(new[] { wasSent, canceled, canceled }, Statuses());
            // A second cancel returns 0, because rows already in Canceled_Appointment are not
            // counted again.
            Assert.Equal(0, SC.CancelCommunicationsByAppointmentId(appt));

            // AutoUpdate with false turns the canceled rows back to Active. With true it cancels
            // them again, and in both directions the Sent row is untouched.
            SC.AutoUpdate(appt, false);
            Assert.Equal(new[] { wasSent, active, active }, Statuses());
            SC.AutoUpdate(appt, true);
            Assert.Equal(new[] { wasSent, canceled, canceled }, Statuses());
            SC.AutoUpdate(appt, false);
            // CancelAll reaches the same result as the cancel above, leaving Sent as it was.
            SC.CancelAll(appt);
            Assert.Equal(new[] { wasSent, canceled, canceled }, Statuses());
            // No call in this sequence deletes rows: all three ids are still there in creation
            // order.
            Assert.Equal(new long[] { sent, text, mail }, SC.RetrieveByAppointmentId(account, appt).Select(c => c.CommunicationId));
        }

        [Fact]
        public void RescheduleMovesTheUnsentCommunicationsAndCountsThem()
        {
            var (account, _, appt) = NewAppointment();
            int sent = Schedule(appt, CommunicationTypes.SMSConfirmation, 1);
            Schedule(appt, CommunicationTypes.SMSReminder, 2);
            Schedule(appt, CommunicationTypes.EmailReminder, 3);
            SC.UpdateStatus(sent, (int)CommunicationStatus.Sent);
            DateTime moved = At(50);

            // Two rows move, the SMSReminder and the EmailReminder. The Sent confirmation is
            // excluded from both the update and the count.
            Assert.Equal(2, SC.RescheduleCommunicationsByAppointmentId(appt, moved));
            // An appointment id with no communications moves nothing and returns 0.
            Assert.Equal(0, SC.RescheduleCommunicationsByAppointmentId(Db.NewId(), moved));

            var list = SC.RetrieveByAppointmentId(account, appt);
            // The list is in creation order, so index 0 is the Sent row.
            Assert.Equal(sent, list[0].CommunicationId);
            // The Sent row keeps the time it was scheduled for, one hour ahead, rather than the
            // moved time.
            Assert.NotEqual(moved, list[0].ScheduledTime);
            Assert.All(list.Skip(1), c => Assert.Equal(moved, c.ScheduledTime));
        }

        [Fact]
        public void DeleteActiveConfirmationsRemovesTheAccountsActiveOnesOnly()
        {
            var (account, _, appt) = NewAppointment();
            // A second appointment, under its own account, checks that the delete stays within the
            // first account.
            var other = NewAppointment();
            int sent = Schedule(appt, CommunicationTypes.SMSConfirmation, 1);
            Schedule(appt, CommunicationTypes.SMSReminder, 2);
            Schedule(other.Appointment, CommunicationTypes.SMSReminder, 2);
            SC.UpdateStatus(sent, (int)CommunicationStatus.Sent);

            // The delete removes this account's Active SMSReminder, even though its type is a
            // reminder, and returns true because a row went.
            Assert.True(SC.AppointmentConfirmation_DeleteActiveConfirmations(account));
            // A second run finds nothing Active left, and returns false.
            Assert.False(SC.AppointmentConfirmation_DeleteActiveConfirmations(account));

            // Only the Sent row survives on this appointment.
            Assert.Equal(new long[] { sent }, SC.RetrieveByAppointmentId(account, appt).Select(c => c.CommunicationId));
            // The other account's Active reminder is untouched.
            Assert.Single(SC.RetrieveByAppointmentId(other.Account, other.Appointment));
        }

        // ------------------------------------------------------------ templates and the daily send list

        [Fact]
        public void CustomTemplateIsTheOneOfTheLocationAndTypeOrEmpty()
        {
            int account = Db.NewId();
            // The three rows differ in location or type, so each lookup below can match at most
            // one.
            foreach (var (location, type, path) in new[] { (1, 3, "/t/1-confirm.html"), (2, 3, "/t/2-confirm.html"), (1, 4, "/t/1-remind.html") })
            {
                Db.Insert("INSERT INTO AccountCustomEmailTemplate (AccountId, LocationId, TypeId, Path) VALUES (@a, @l, @t, @p)",
                    ("@a", account), ("@l", location), ("@t", type), ("@p", path));
            }

            // Arguments go as account, location, type. Location 2 with type 3 picks the second
            // row, not the first, which has the same type at location 1.
            Assert.Equal("/t/2-confirm.html", SC.RetrieveCustomTemplateForCommunication(account, 2, 3));
            Assert.Equal("/t/1-remind.html", SC.RetrieveCustomTemplateForCommunication(account, 1, 4));
            // Location 2 with type 4 has no row, and the result is an empty string rather than
            // null.
            Assert.Equal("", SC.RetrieveCustomTemplateForCommunication(account, 2, 4));
        }

        [Fact]
        public void DailySendListKnowsTheLeadsOfEachTypeUntilReset()
        {
            // These lead ids have no Lead rows, so the send list holds bare lead ids and types.
            long lead = Db.NewId(), other = Db.NewId();
            SC.ConfirmationDaillySendList_AddLeadId(lead, 1);
            SC.ConfirmationDaillySendList_AddLeadId(other, 2);

            Assert.True(SC.ConfirmationDaillySendList_HasLeadReceived(lead, 1));
            Assert.True(SC.ConfirmationDaillySendList_HasLeadReceived(other, 2));
            // Entries are keyed by lead and type together: this lead was added under type 1, so
            // type 2 is false.
            Assert.False(SC.ConfirmationDaillySendList_HasLeadReceived(lead, 2));

            // Reset clears the list, so lookups made afterward see no entries.
            SC.ConfirmationDaillySendList_Reset();
            Assert.False(SC.ConfirmationDaillySendList_HasLeadReceived(lead, 1));
        }

        // ------------------------------------------------------------ appointment communication jobs

        [Fact]
        public void CommunicationJobsAreAddedMovedAndListedPending()
        {
            var (account, lead, appt) = NewAppointment();
            DateTime t1 = At(1), t3 = At(3);
            // The first argument after the lead is the job type. The times set the job's
            // TimeStamp.
            long ack = SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentAcknowledgement, t1, null);
            long moved = SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentRescheduled, At(2), At(-5));
            // Same appointment and the same Rescheduled type as the previous call, so the existing
            // job is reused: its id returns and its TimeStamp becomes t3.
            long same = SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentRescheduled, t3, null);

            Assert.Equal(moved, same);
            var pending = SC.AppointmentCommunicationJob_RetrievePending(account);
            // Pending jobs come back in creation order, and the moved job shows its updated time
            // t3.
            Assert.Equal(new[] { ack, moved }, pending.Select(j => j.Id));
            Assert.Equal(new[] { t1, t3 }, pending.Select(j => j.TimeStamp));
            Assert.All(pending, j => { Assert.Equal(appt, j.AppointmentId); Assert.Equal(lead, j.LeadId); Assert.Equal(account, j.AccountId); });
            Assert.Equal(new[] { (int)CommunicationJobType.AppointmentAcknowledgement, (int)CommunicationJobType.AppointmentRescheduled }, pending.Select(j => j.TypeId));
            Assert.Equal(new[] { ack, moved }, SC.AppointmentCommunicationJob_RetrieveByAppointment(appt).Select(j => j.Id));
            // Account 0 returns pending jobs across accounts, so this account's acknowledgement
            // job is among them.
            Assert.Contains(SC.AppointmentCommunicationJob_RetrievePending(0), j => j.Id == ack);
        }

        [Fact]
        public void ProcessedJobsLeaveThePendingOnesAndDeleteJobsRemovesOneType()
        {
            var (account, lead, appt) = NewAppointment();
            long ack = SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentAcknowledgement, At(1), null);
            long cancel = SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentCanceled, At(2), null);

            // UpdateStatus returns the job's id on success.
            Assert.Equal(ack, SC.AppointmentCommunicationJob_UpdateStatus(ack, (int)AppointmentCommunicationJobStatus.Processed));
            // An unknown job id returns 0.
            Assert.Equal(0, SC.AppointmentCommunicationJob_UpdateStatus(Db.NewId(), (int)AppointmentCommunicationJobStatus.Processed));
            // The Processed acknowledgement drops out of the pending list, leaving the cancel job.
            Assert.Equal(new[] { cancel }, SC.AppointmentCommunicationJob_RetrievePending(account).Select(j => j.Id));
            // With the earlier acknowledgement Processed, adding the same type makes a new row
            // instead of reusing it.
            long next = SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentAcknowledgement, At(4), null);
            Assert.NotEqual(ack, next);

            // DeleteJobs removes every acknowledgement job of the appointment, both the processed
            // one and the new one, and keeps other types.
            SC.AppointmentCommunicationJob_DeleteJobs(appt, (int)CommunicationJobType.AppointmentAcknowledgement);

            var left = SC.AppointmentCommunicationJob_RetrieveByAppointment(appt);
            Assert.Equal(new[] { cancel }, left.Select(j => j.Id));
        }

        // ------------------------------------------------------------ appointment confirmation jobs

        [Fact]
        public void ConfirmationJobsAreAddedUpdatedAndListed()
        {
            var (account, lead, appt) = NewAppointment();
            int text = (int)AppointmentConfirmationTypes.AppointmentConfirmation_Text, mail = (int)AppointmentConfirmationTypes.AppointmentReminder_Email;
            DateTime t6 = At(6), t7 = At(7);
            // An id of 0 creates a job.
            long first = SC.AppointmentConfirmationJob_AddUpdate(0, account, appt, lead, text, At(5));
            long second = SC.AppointmentConfirmationJob_AddUpdate(0, account, appt, lead, mail, t6);
            // Passing first's id updates that job, moving it from five to seven hours ahead and
            // returning the same id.
            long same = SC.AppointmentConfirmationJob_AddUpdate(first, account, appt, lead, text, t7);

            Assert.Equal(first, same);
            var jobs = SC.AppointmentConfirmationJob_RetrieveByAppointmentId(account, appt);
            // Jobs come back ordered by TimeStamp, not creation. The second job at six hours
            // precedes first, now at seven.
            Assert.Equal(new[] { second, first }, jobs.Select(j => j.Id));
            Assert.Equal(new[] { t6, t7 }, jobs.Select(j => j.TimeStamp));
            Assert.Equal(new[] { mail, text }, jobs.Select(j => j.TypeId));
            Assert.All(jobs, j => { Assert.Equal(account, j.AccountId); Assert.Equal(lead, j.LeadId); Assert.Equal(appt, j.AppointmentId); });
            // The pending list is not scoped to an account, so it is filtered here. It keeps the
            // same time order.
            var pending = SC.AppointmentConfirmationJob_RetrievePending().Where(j => j.AccountId == account);
            Assert.Equal(new[] { second, first }, pending.Select(j => j.Id));
        }

        [Fact]
        public void ConfirmationJobStatusChangesByJobAppointmentAndLead()
        {
            var (account, lead, appt) = NewAppointment();
            int text = (int)AppointmentConfirmationTypes.AppointmentConfirmation_Text, remind = (int)AppointmentConfirmationTypes.AppointmentReminder_Text;
            // Three jobs for one lead. The due text job sits two hours in the past. The later text
            // job belongs to a second appointment, 40 hours ahead. The reminder job sits one hour
            // in the past.
            long due = SC.AppointmentConfirmationJob_AddUpdate(0, account, appt, lead, text, At(-2));
            long later = SC.AppointmentConfirmationJob_AddUpdate(0, account, Appointment(lead, At(90)), lead, text, At(40));
            long reminder = SC.AppointmentConfirmationJob_AddUpdate(0, account, appt, lead, remind, At(-1));

            // UpdateStatus returns the id it changed, and 0 for an unknown id, as with
            // communication jobs.
            Assert.Equal(due, SC.AppointmentConfirmationJob_UpdateStatus(due, (int)AppointmentConfirmationStatus.Sent));
            Assert.Equal(0, SC.AppointmentConfirmationJob_UpdateStatus(Db.NewId(), (int)AppointmentConfirmationStatus.Sent));
            // The lead answers now: its text confirmations due by now are complete, the later one stays.
            Assert.Equal(1, SC.AppointmentConfirmationJob_UpdateStatusByLeadId(lead, text, (int)AppointmentConfirmationStatus.Complete, At(0)));
            // Matching is by appointment and type, so only the reminder job is put on Hold.
            Assert.Equal(1, SC.AppointmentConfirmationJob_UpdateStatusByAppointmentId(appt, remind, (int)AppointmentConfirmationStatus.Hold));

            int Status(long id) => StatusOf(account, (int)id);
            Assert.Equal((int)AppointmentConfirmationStatus.Complete, Status(due));
            Assert.Equal((int)AppointmentConfirmationStatus.Active, Status(later));
            Assert.Equal((int)AppointmentConfirmationStatus.Hold, Status(reminder));
            // Complete and Hold jobs are not pending.
            Assert.DoesNotContain(SC.AppointmentConfirmationJob_RetrievePending(), j => j.Id == due || j.Id == reminder);

            // The appointment cancel counts one job. The Hold reminder moves to
            // Canceled_Appointment, while the Complete job stays as it was. The later job is on
            // another appointment.
            Assert.Equal(1, SC.AppointmentConfirmationJob_AppointmentCanceled(appt));
            Assert.Equal((int)AppointmentConfirmationStatus.Canceled_Appointment, Status(reminder));
            Assert.Equal((int)AppointmentConfirmationStatus.Complete, Status(due));
        }

        [Fact]
        public void ConfirmationSessionsAreStoredWithTheirAppointmentAndPhone()
        {
            var (_, lead, appt) = NewAppointment();
            // CommunicationActivityType is stored in the TypeId column, as the read below shows.
            int first = SC.AppointmentConfirmationSession_Create(new SmsSessionLookupContainer { LeadId = lead, AppointmentId = appt, CommunicationActivityType = 1, ToPhone = "5550101", MessageBody = "Reply C to confirm" });
            int second = SC.AppointmentConfirmationSession_Create(new SmsSessionLookupContainer { LeadId = lead, AppointmentId = appt, CommunicationActivityType = 2, ToPhone = "5550102", MessageBody = "See you tomorrow" });

            // Ids grow with each create, so the second session's id is larger than the first's.
            Assert.True(first > 0 && second > first);
            // The WHERE clause also requires the appointment, so the row must carry the
            // AppointmentId it was created with.
            Assert.Equal("5550102|See you tomorrow|2", Db.Read("SELECT CONCAT_WS('|', ToPhone, MessageBody, TypeId) FROM AppointmentConfirmationSession WHERE Id = @id AND AppointmentId = @a", ("@id", second), ("@a", appt)));
        }

        // ------------------------------------------------------------ confirmation logs

        [Fact]
        public void ConfirmationLogsComeBackByLeadAccountAndAppointment()
        {
            var (account, lead, appt) = NewAppointment();
            var other = NewAppointment();
            // Log containers carry only the lead, with no account or appointment. The reply omits
            // ExternalId.
            int sent = SC.AppointmentConfirmationLog_Create(new SmsCommunicationLogContainer { LeadId = lead, TypeId = 16, ToPhone = "5550111", FromPhone = "5550999", Status = "sent", MessageBody = "Please confirm", ExternalId = "SM1" });
            int reply = SC.AppointmentConfirmationLog_Create(new SmsCommunicationLogContainer { LeadId = lead, TypeId = 20, ToPhone = "5550999", FromPhone = "5550111", Status = "received", MessageBody = "C" });
            // The other lead's log must not show up under this lead, account or appointment.
            SC.AppointmentConfirmationLog_Create(new SmsCommunicationLogContainer { LeadId = other.Lead, TypeId = 16, ToPhone = "5550222", MessageBody = "Other" });

            var byLead = SC.AppointmentConfirmationLogsRetrieveByLeadId(account, lead);
            Assert.Equal(new long[] { sent, reply }, byLead.Select(l => l.Id));
            Assert.Equal(new[] { "Please confirm", "C" }, byLead.Select(l => l.MessageBody));
            // A log created without an ExternalId reads back as an empty string.
            Assert.Equal(new[] { "SM1", "" }, byLead.Select(l => l.ExternalId));
            // MessageType is not set on the container. The retrieval supplies this text from each
            // log's TypeId.
            Assert.Equal(new[] { "Appointment Text Confirmation", "Lead Text Response" }, byLead.Select(l => l.MessageType));
            Assert.Equal(new[] { "5550999", "5550111" }, byLead.Select(l => l.FromPhone));
            Assert.Equal("received", byLead[1].Status);
            Assert.All(byLead, l => Assert.Equal(lead, l.LeadId));

            // The window of one hour either side of now holds both logs just written. A window
            // that ended a day ago finds none.
            Assert.Equal(new long[] { sent, reply }, SC.AppointmentConfirmationLogRetrieve(account, At(-1), At(1)).Select(l => l.Id));
            Assert.Empty(SC.AppointmentConfirmationLogRetrieve(account, At(-48), At(-24)));
            // The logs hold no appointment id, so this lookup reaches them through the
            // appointment's lead. A different account, or an unknown appointment, gives an empty
            // list.
            Assert.Equal(new long[] { sent, reply }, SC.AppointmentConfirmationLogsRetrieveByAppointmentId(account, appt).Select(l => l.Id));
            Assert.Empty(SC.AppointmentConfirmationLogsRetrieveByAppointmentId(other.Account, appt));
            Assert.Empty(SC.AppointmentConfirmationLogsRetrieveByAppointmentId(account, Db.NewId()));
        }

        // ------------------------------------------------------------ resets

        [Fact]
        public void ResetJobsAreQueuedOncePerAccountUntilTheyAreDone()
        {
            int account = Db.NewId(), other = Db.NewId();

            // The first insert queues a job and returns true. While that job is still active, a
            // second insert for the same account returns false.
            Assert.True(SC.AutomatedCommunicationsReset_InsertJob(account));
            Assert.False(SC.AutomatedCommunicationsReset_InsertJob(account));
            SC.AppointmentConfirmationResetJob_Create(new AppointmentConfirmationResetJobContainer { AccountId = other });
            Assert.Contains(account, SC.AutomatedCommunicationsReset_RetrieveActiveJobs());
            var job = SC.AppointmentConfirmationResetJob_RetrieveActive().Single(j => j.AccountId == account);
            var otherJob = SC.AppointmentConfirmationResetJob_RetrieveActive().Single(j => j.AccountId == other);
            Assert.Equal((int)AppointmentConfirmationResetJobStatus.Pending, job.StatusId);
            // CreateDate is set when the job is created, so its date is today.
            Assert.Equal(DateTime.Today, job.CreateDate.Date);

            Assert.True(SC.AutomatedCommunicationsReset_UpdateStatus(account, (int)AppointmentConfirmationResetJobStatus.InProgress));
            Assert.Equal((int)AppointmentConfirmationResetJobStatus.InProgress, SC.AppointmentConfirmationResetJob_RetrieveActive().Single(j => j.Id == job.Id).StatusId);
            // After Completed there is no active job left, so the Error update finds nothing and
            // returns false. A fresh InsertJob then succeeds again.
            Assert.True(SC.AutomatedCommunicationsReset_UpdateStatus(account, (int)AppointmentConfirmationResetJobStatus.Completed));
            Assert.False(SC.AutomatedCommunicationsReset_UpdateStatus(account, (int)AppointmentConfirmationResetJobStatus.Error));
            Assert.DoesNotContain(account, SC.AutomatedCommunicationsReset_RetrieveActiveJobs());
            Assert.True(SC.AutomatedCommunicationsReset_InsertJob(account));

            otherJob.StatusId = (int)AppointmentConfirmationResetJobStatus.InProgress;
            // This overload takes the whole container and writes its StatusId.
            SC.AppointmentConfirmationResetJob_UpdateStatus(otherJob);
            Assert.Equal((int)AppointmentConfirmationResetJobStatus.InProgress, SC.AppointmentConfirmationResetJob_RetrieveActive().Single(j => j.Id == otherJob.Id).StatusId);
            SC.AppointmentConfirmationResetJob_MarkCompleted(otherJob);
            Assert.DoesNotContain(SC.AppointmentConfirmationResetJob_RetrieveActive(), j => j.Id == otherJob.Id);
            // The first field is the stored StatusId. The second reads 1 when ProcessedTimeStamp
            // was set by MarkCompleted.
            Assert.Equal("1|1", Db.Read("SELECT CONCAT(StatusId, '|', ProcessedTimeStamp IS NOT NULL) FROM AppointmentConfirmationResetJob WHERE Id = @id", ("@id", otherJob.Id)));
        }

        [Fact]
        public void DoResetRemovesAllTheAccountsCommunicationsAndJobs()
        {
            var (account, lead, appt) = NewAppointment();
            var other = NewAppointment();
            // This Sent communication lies three hours in the past, yet DoReset still removes it.
            int sent = Schedule(appt, CommunicationTypes.SMSConfirmation, -3);
            Schedule(appt, CommunicationTypes.SMSReminder, 3);
            SC.UpdateStatus(sent, (int)CommunicationStatus.Sent);
            SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentAcknowledgement, At(1), null);
            Schedule(other.Appointment, CommunicationTypes.SMSReminder, 3);

            // DoReset returns true the first time, having removed this account's communications
            // and jobs. The second call finds nothing to remove and returns false.
            Assert.True(SC.AutomatedCommunicationsReset_DoReset(account));
            Assert.False(SC.AutomatedCommunicationsReset_DoReset(account));

            Assert.Empty(SC.RetrieveByAppointmentId(account, appt));
            Assert.Empty(SC.AppointmentCommunicationJob_RetrieveByAppointment(appt));
            // The other account's reminder remains.
            Assert.Single(SC.RetrieveByAppointmentId(other.Account, other.Appointment));
        }

        [Fact]
        public void ResetConfirmationsRemovesOnlyTheUnsentOnesStillToCome()
        {
            var (account, lead, appt) = NewAppointment();
            // Among the communications, only the Active one still ahead, the SMSReminder three
            // hours out, is removed. The past Active row and the future Sent row stay. Among the
            // jobs, the past acknowledgement stays and the one an hour ahead goes.
            int past = Schedule(appt, CommunicationTypes.SMSConfirmation, -3);
            int sent = Schedule(appt, CommunicationTypes.EmailConfirmation, 2);
            Schedule(appt, CommunicationTypes.SMSReminder, 3);
            SC.UpdateStatus(sent, (int)CommunicationStatus.Sent);
            long doneJob = SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentAcknowledgement, At(-1), null);
            SC.AppointmentCommunicationJob_AddUpdate(account, appt, lead, (int)CommunicationJobType.AppointmentRescheduled, At(1), null);

            SC.AppointmentConfirmationResetJob_ResetConfirmations(account);

            Assert.Equal(new long[] { past, sent }, SC.RetrieveByAppointmentId(account, appt).Select(c => c.CommunicationId));
            Assert.Equal(new[] { doneJob }, SC.AppointmentCommunicationJob_RetrieveByAppointment(appt).Select(j => j.Id));
        }

        [Fact]
        public void SettingsAreTheAccountsCommunicationPreferences()
        {
            // Three preferences are stored as 1. The remaining preferences are left unset, as
            // columns the insert does not mention.
            int account = Db.Insert("INSERT INTO Account (strNameOfPractice, PrefConfirmationSms, PrefReminderEmail, PrefReminderVoice, SMSDefaultPhone) VALUES (@n, 1, 1, 1, @p)",
                ("@n", "Bayview Eye Care"), ("@p", "5550100"));

            var settings = SC.RetrieveAppointmentCommunicationSettings(account);

            // One row per preference, 11 here, each carrying the same account-level flags and
            // default phone.
            Assert.Equal(11, settings.Count);
            // Rows with value 1 come back in this order.
            Assert.Equal(new[] { "PrefConfirmationSms", "PrefReminderEmail" }, settings.Where(s => s.PreferenceValue == 1).Select(s => s.PreferenceName));
            Assert.Equal("Text", settings.Single(s => s.PreferenceName == "PrefConfirmationSms").PreferenceTypeName);
            Assert.All(settings, s =>
            {
                Assert.Equal(account, s.AccountId);
                Assert.True(s.ConfirmationTextsON && s.ReminderEmailsON && s.ReminderVoiceON);
                Assert.False(s.ConfirmationEmailsON || s.ReminderTextsON || s.ConfirmationVoiceON);
                Assert.Equal("5550100", s.DefaultPhoneNumber);
            });
            // An account id with no Account row yields an empty list.
            Assert.Empty(SC.RetrieveAppointmentCommunicationSettings(Db.NewId()));
        }

        // ------------------------------------------------------------ communication sessions and logs

        static long Session(int account, long lead, long appt, long activity, string to, int state, long id = 0) =>
            SC.CommunicationSessionAddUpdate(new CommunicationSessionContainer { Id = id, AccountId = account, LeadId = lead, AppointmentId = appt, ActivityId = activity, To = to, CommunicationTypeId = 1, ConversationState = state });

        /// <summary>
        /// Session, declared above, creates a session when id is 0 and otherwise updates that id.
        /// It returns the session's id.
        /// </summary>
        [Fact]
        public void SessionsComeBackWithAccountLeadAndAppointment()
        {
            DateTime start = At(48);
            // This account has a name and a default SMS phone so that AccountName and From can be
            // checked.
            int account = Db.Insert("INSERT INTO Account (strNameOfPractice, SMSDefaultPhone) VALUES (@n, @p)", ("@n", "Cedar Dental"), ("@p", "5550200"));
            int lead = Lead(account, "Noah", "Park"), appt = Appointment(lead, start), appt2 = Appointment(lead, At(96));
            long first = Session(account, lead, appt, 501, "5550123", (int)ConversationStatus_Confirmation.Sent);
            long second = Session(account, lead, appt2, 502, "5550123", (int)ConversationStatus_Confirmation.Pending);

            var s = SC.CommunicationSessionById(first);
            // From comes from the account's default phone. LeadFullName is the lead's first and
            // last name. AppointmentStartTime is the LeadActivity start time.
            Assert.Equal(new object[] { first, (long)lead, (long)appt, 501L, account, "Cedar Dental", "5550123", "5550200", "Noah Park", 1, (int)ConversationStatus_Confirmation.Sent, start },
                new object[] { s.Id, s.LeadId, s.AppointmentId, s.ActivityId, s.AccountId, s.AccountName, s.To, s.From, s.LeadFullName, s.CommunicationTypeId, s.ConversationState, s.AppointmentStartTime });
            // Sessions in the window come back newest first.
            Assert.Equal(new[] { second, first }, SC.CommunicationSessionsByAccountId(account, At(-1), At(1)).Select(x => x.Id));
            Assert.Empty(SC.CommunicationSessionsByAccountId(account, At(-48), At(-24)));

            // Passing first's id updates the session in place and returns the same id.
            Assert.Equal(first, Session(account, lead, appt, 501, "5550123", (int)ConversationStatus_Confirmation.AppointmentConfirmed, first));
            Assert.Equal((int)ConversationStatus_Confirmation.AppointmentConfirmed, SC.CommunicationSessionById(first).ConversationState);
        }

        [Fact]
        public void SessionByDetailsIsTheLatestOfThePhoneForTheAppointmentOrAny()
        {
            var (account, lead, appt) = NewAppointment();
            int appt2 = Appointment(lead, At(96));
            long first = Session(account, lead, appt, 601, "5550155", 1);
            long second = Session(account, lead, appt2, 602, "5550155", 1);

            // With an appointment given, the session for that appointment and phone is chosen,
            // even though a later session uses the same phone.
            Assert.Equal(first, SC.CommunicationSessionByDetails(account, appt, "5550155").Id);
            // With appointment 0, the latest session for the phone across the account wins.
            Assert.Equal(second, SC.CommunicationSessionByDetails(account, 0, "5550155").Id);
            // An unknown phone, a foreign account or an unknown id all return a session whose Id
            // is 0.
            Assert.Equal(0, SC.CommunicationSessionByDetails(account, 0, "5550000").Id);
            Assert.Equal(0, SC.CommunicationSessionByDetails(Db.NewId(), appt, "5550155").Id);
            Assert.Equal(0, SC.CommunicationSessionById(Db.NewId()).Id);
        }

        [Fact]
        public void LogsComeBackByCommunicationAppointmentLeadAndId()
        {
            int account = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", "Elm Street Clinic"));
            int lead = Lead(account, "Ava", "Lee"), appt = Appointment(lead, At(24));
            long activity = Db.NewId(), otherActivity = Db.NewId();
            // Only the first activity gets a session. That session ties it to the appointment.
            Session(account, lead, appt, activity, "5550177", 1);
            // toLead picks the direction: true sends from the practice number to the lead's phone,
            // false sends the lead's reply the other way.
            long Log(long act, bool toLead, string message, long id = 0) =>
                SC.CommunicationLogAddUpdate(new CommunicationLogContainer { Id = id, LeadId = lead, ActivityId = act, To = toLead ? "5550177" : "5550300", From = toLead ? "5550300" : "5550177", SentToLead = toLead, Message = message });
            long ask = Log(activity, true, "Confirm?"), answer = Log(activity, false, "Yes"), other = Log(otherActivity, true, "Newsletter");

            Assert.Equal(new[] { ask, answer }, SC.CommunicationLogByCommunicationId(account, activity).Select(l => l.Id));
            // The Newsletter log's activity has no session, so the appointment lookup misses it.
            Assert.Equal(new[] { ask, answer }, SC.CommunicationLogByAppointmentId(appt).Select(l => l.Id));
            // The lead lookup returns all three logs in creation order, including the one with no
            // session.
            Assert.Equal(new[] { ask, answer, other }, SC.CommunicationLogByLeadId(account, lead).Select(l => l.Id));
            Assert.Empty(SC.CommunicationLogByLeadId(Db.NewId(), lead));
            Assert.Empty(SC.CommunicationLogByAppointmentId(Db.NewId()));

            var log = SC.CommunicationLogById(answer);
            // AccountName and LeadFullName come from the lead's account and names, which the log
            // container never carried.
            Assert.Equal(new object[] { answer, (long)lead, activity, account, "Elm Street Clinic", "5550300", "5550177", "Ava Lee", false, "Yes" },
                new object[] { log.Id, log.LeadId, log.ActivityId, log.AccountId, log.AccountName, log.To, log.From, log.LeadFullName, log.SentToLead, log.Message });
            Assert.True(SC.CommunicationLogById(ask).SentToLead);
            // Passing answer's id rewrites its message and returns the same id.
            Assert.Equal(answer, Log(activity, false, "Yes, see you", answer));
            Assert.Equal("Yes, see you", SC.CommunicationLogById(answer).Message);
            // An unknown log id returns a log whose Id is 0.
            Assert.Equal(0, SC.CommunicationLogById(Db.NewId()).Id);
        }
    }
}
