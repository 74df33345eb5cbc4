/*
 * Exercises the Communication layer and CommunicationDal through the database. The tests persist
 * emails with attachments, texts, voice messages, sent-message records and email events, then read
 * them back by id, account, status, campaign, lead or item. Three static builders fill every field
 * from a name or id, so the stored values are predictable: the subject is the name plus "
 * subject", and EmailId is the item id times ten. Each test persists its own rows under ids it
 * takes at its start, so list assertions compare exact id sequences in creation order. The
 * sent-message test reads raw columns through SQL to check which table and columns each channel
 * writes.
 */
using System;
using System.Linq;
using PELVELIN.BLL;
using PELVELIN.BLL.Communication;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class CommunicationTests
    {
        /// <summary>
        /// Derives every text field from name, so "Welcome" gives Subject "Welcome subject", Body
        /// "Welcome text" and Html "&lt;p&gt;Welcome&lt;/p&gt;"; SignatureId is fixed at 7 and the
        /// type is Marketing. The default id of 0 is used to add a row, while passing an existing
        /// id makes PersistEmail update it.
        /// </summary>
        static CampaignEmailContainer Email(int accountId, string name, CommunicationMessageStatus status, int id = 0)
        {
            return new CampaignEmailContainer
            {
                Id = id, AccountId = accountId, Name = name, Subject = name + " subject", Body = name + " text", Html = "<p>" + name + "</p>",
                Description = name + " description", SignatureId = 7, CommunicationTypeId = (int)CommunicationTypes.Marketing,
                StatusId = (int)status, EdmId = "edm-" + name
            };
        }

        /// <summary>
        /// As with Email, the default Id of 0 is passed to add a row; the attachment is tied to the
        /// email through emailId.
        /// </summary>
        static CampaignEmailAttachmentContainer Attachment(int accountId, int emailId, string url, CommunicationMessageStatus status, int id = 0)
        {
            return new CampaignEmailAttachmentContainer { Id = id, AccountId = accountId, EmailId = emailId, Url = url, StatusId = (int)status };
        }

        /// <summary>
        /// EmailId is derived as itemId * 10L, which is computed as a long, so item 42 gives 420.
        /// Type is the lowercase enum name, so Click gives "click". Only Click events carry a Url;
        /// every other type leaves it null.
        /// </summary>
        static EmailEventContainer Event(int accountId, long leadId, int campaignId, int itemId, EmailEventTypes type, long eventId = 0)
        {
            return new EmailEventContainer
            {
                EventId = eventId, AccountId = accountId, LeadId = leadId, CampaignId = campaignId, CampaignItemId = itemId, EmailId = itemId * 10L,
                EventTypeId = (int)type, SendGridId = "sg-" + itemId, EmailAddress = "lead@example.com", Type = type.ToString().ToLower(),
                Url = type == EmailEventTypes.Click ? "http://example.com/offer" : null
            };
        }

        [Fact]
        public void EmailsAndTheirAttachmentsAreStoredAndListedByAccount()
        {
            int accountId = Db.NewId();
            int author = Db.Member(accountId, "Ana", "Ruiz");
            // Welcome is Active and Draft is Pending; that split is what the include flag and the
            // status filter below tell apart.
            int welcome = Communication.PersistEmail(author, Email(accountId, "Welcome", CommunicationMessageStatus.Active));
            int draft = Communication.PersistEmail(author, Email(accountId, "Draft", CommunicationMessageStatus.Pending));
            // Both attachments belong to Welcome, one Active and one Pending, mirroring the two
            // emails.
            int pdf = Communication.PersistEmailAttachment(Attachment(accountId, welcome, "http://cdn/a.pdf", CommunicationMessageStatus.Active));
            int png = Communication.PersistEmailAttachment(Attachment(accountId, welcome, "http://cdn/b.png", CommunicationMessageStatus.Pending));

            var stored = Communication.RetrieveEmailById(welcome);
            // Each field written by the builder must come back unchanged; tuples let one assertion
            // compare many columns.
            Assert.Equal((welcome, accountId, "Welcome", "Welcome subject", "Welcome text", "<p>Welcome</p>", "Welcome description", 7, "edm-Welcome"),
                (stored.Id, stored.AccountId, stored.Name, stored.Subject, stored.Body, stored.Html, stored.Description, stored.SignatureId, stored.EdmId));
            // CreatedByName is expected as the member's first and last name joined by a space,
            // resolved from the user id passed to PersistEmail.
            Assert.Equal(((int)CommunicationTypes.Marketing, (int)CommunicationMessageStatus.Active, author, "Ana Ruiz"),
                (stored.CommunicationTypeId, stored.StatusId, stored.CreateById, stored.CreatedByName));
            // The builder never sets CreateDate, so the stored value must come from the persist
            // step; the test only checks that it is no longer the default.
            Assert.NotEqual(DateTime.MinValue, stored.CreateDate);

            // With false only the Active email is listed; with true the Pending one follows, in
            // creation order.
            Assert.Equal(new[] { welcome }, Communication.RetrieveEmailsByAccountId(accountId, false).Select(e => e.Id));
            Assert.Equal(new[] { welcome, draft }, Communication.RetrieveEmailsByAccountId(accountId, true).Select(e => e.Id));
            Assert.Equal(new[] { draft }, Communication.RetrieveEmailsByAccountIdandStatus(accountId, (int)CommunicationMessageStatus.Pending).Select(e => e.Id));

            // Attachments of one email come back in insertion order whatever their status.
            Assert.Equal(new[] { "http://cdn/a.pdf", "http://cdn/b.png" }, Communication.RetrieveEmailAttachmentsByEmailId(welcome).Select(a => a.Url));
            // Lookup by attachment id returns a sequence, hence Single to assert exactly one
            // match.
            var byId = Communication.RetrieveEmailAttachmentsByAttachmentId(png).Single();
            Assert.Equal((png, welcome, accountId, (int)CommunicationMessageStatus.Pending), (byId.Id, byId.EmailId, byId.AccountId, byId.StatusId));
            // Attachments follow the same rule as emails: the Pending png appears only when the
            // flag is true.
            Assert.Equal(new[] { pdf }, Communication.RetrieveEmailAttachmentsByAccountId(accountId, false).Select(a => a.Id));
            Assert.Equal(new[] { pdf, png }, Communication.RetrieveEmailAttachmentsByAccountId(accountId, true).Select(a => a.Id));
        }

        [Fact]
        public void AnEditRecordsItsUserADeleteHidesTheEmailAndAnotherAccountCannotEdit()
        {
            int accountId = Db.NewId();
            // Two members of the same account make the creating and updating users
            // distinguishable.
            int author = Db.Member(accountId, "Ana", "Ruiz"), editor = Db.Member(accountId, "Ben", "Cole");
            int id = Communication.PersistEmail(author, Email(accountId, "Old", CommunicationMessageStatus.Active));

            // An update returns the id it was given.
            Assert.Equal(id, Communication.PersistEmail(editor, Email(accountId, "New", CommunicationMessageStatus.Active, id)));
            // The same id sent under a different AccountId must return 0. The read below still
            // shows "New", so an update only applies within the owning account.
            Assert.Equal(0, Communication.PersistEmail(editor, Email(Db.NewId(), "Hijack", CommunicationMessageStatus.Active, id)));
            var edited = Communication.RetrieveEmailById(id);
            // The creator stays Ana while UpdatedByName becomes Ben. DeletedByName reads as an
            // empty string, not null, when nothing was deleted.
            Assert.Equal(("New", "Ana Ruiz", "Ben Cole", ""), (edited.Name, edited.CreatedByName, edited.UpdatedByName, edited.DeletedByName));
            Assert.NotEqual(DateTime.MinValue, edited.UpdateDate);
            // DeleteDate stays at DateTime.MinValue until deletion.
            Assert.Equal(DateTime.MinValue, edited.DeleteDate);

            // Deleting is a PersistEmail call with status Deleted; the test uses no separate
            // delete method.
            Communication.PersistEmail(editor, Email(accountId, "New", CommunicationMessageStatus.Deleted, id));
            var deleted = Communication.RetrieveEmailById(id);
            Assert.Equal(("Ben Cole", editor), (deleted.DeletedByName, deleted.DeleteById));
            Assert.NotEqual(DateTime.MinValue, deleted.DeleteDate);
            // Even with the include flag true, a Deleted email is left out; it only shows through
            // an explicit status filter.
            Assert.Empty(Communication.RetrieveEmailsByAccountId(accountId, true));
            Assert.Equal(new[] { id }, Communication.RetrieveEmailsByAccountIdandStatus(accountId, (int)CommunicationMessageStatus.Deleted).Select(e => e.Id));
        }

        [Fact]
        public void TheEditorsHtmlReplacesTheBodyOfAnEmailThatExists()
        {
            int accountId = Db.NewId();
            int id = Communication.PersistEmail(1, Email(accountId, "Promo", CommunicationMessageStatus.Active));

            // Only Html is replaced; the call is expected to return true when an email row was
            // changed.
            Assert.True(Communication.UpdateEmailBodyFromEDM(id, "<h1>From the editor</h1>"));
            // No email was persisted under this id in the test, and the call is expected to return
            // false rather than throw.
            Assert.False(Communication.UpdateEmailBodyFromEDM(Db.NewId(), "<h1>Nowhere</h1>"));

            var stored = Communication.RetrieveEmailById(id);
            // Body keeps the builder's "Promo text", so the plain-text and HTML versions differ
            // after an editor update.
            Assert.Equal(("<h1>From the editor</h1>", "Promo text"), (stored.Html, stored.Body));
            // A missing email comes back as an object with Id 0, not null, so callers must test
            // Id.
            Assert.Equal(0, Communication.RetrieveEmailById(Db.NewId()).Id);
        }

        [Fact]
        public void TextsAreStoredWithTheirActiveFlagAndListedByAccountAndStatus()
        {
            int accountId = Db.NewId();
            int author = Db.Member(accountId, "Ana", "Ruiz");
            // Active is set explicitly here, unlike Offer, which leaves it at its default of
            // false.
            int reminder = Communication.PersistText(author, new CampaignTextContainer
            {
                AccountId = accountId, Name = "Reminder", Body = "See you tomorrow", CommunicationTypeId = (int)CommunicationTypes.Transactional,
                StatusId = (int)CommunicationMessageStatus.Active, Active = true
            });
            int offer = Communication.PersistText(author, new CampaignTextContainer
            {
                AccountId = accountId, Name = "Offer", Body = "20% off", CommunicationTypeId = (int)CommunicationTypes.Marketing,
                StatusId = (int)CommunicationMessageStatus.Pending
            });

            var stored = Communication.RetrieveTextById(reminder);
            // Description was never set yet reads back as an empty string.
            Assert.Equal((reminder, accountId, "Reminder", "See you tomorrow", "", (int)CommunicationTypes.Transactional, true, "Ana Ruiz"),
                (stored.Id, stored.AccountId, stored.Name, stored.Body, stored.Description, stored.CommunicationTypeId, stored.Active, stored.CreatedByName));
            Assert.False(Communication.RetrieveTextById(offer).Active);
            // Texts follow the same include-flag rule as emails: false lists only Active rows.
            Assert.Equal(new[] { reminder }, Communication.RetrieveTextsByAccountId(accountId, false).Select(t => t.Id));
            Assert.Equal(new[] { reminder, offer }, Communication.RetrieveTextsByAccountId(accountId, true).Select(t => t.Id));
            Assert.Equal(new[] { offer }, Communication.RetrieveTextsByAccountIdandStatus(accountId, (int)CommunicationMessageStatus.Pending).Select(t => t.Id));
            Assert.Equal(0, Communication.RetrieveTextById(Db.NewId()).Id);
        }

        [Fact]
        public void VoiceMessagesAreStoredEditedAndListedByAccount()
        {
            int accountId = Db.NewId();
            int author = Db.Member(accountId, "Ana", "Ruiz");
            int greeting = Communication.PersistVoiceMessage(author, new CampaignVoiceMessageContainer
            {
                AccountId = accountId, Name = "Greeting", Text = "Hello from the clinic", TypeId = 2, StatusId = (int)CommunicationMessageStatus.Active
            });
            int recall = Communication.PersistVoiceMessage(author, new CampaignVoiceMessageContainer
            {
                AccountId = accountId, Name = "Recall", Text = "Time for a check-up", TypeId = 1, StatusId = (int)CommunicationMessageStatus.Pending
            });
            // Persisting with Id = recall updates that row and returns its id. Because the same
            // author edits, UpdatedByName equals CreatedByName.
            Assert.Equal(recall, Communication.PersistVoiceMessage(author, new CampaignVoiceMessageContainer
            {
                Id = recall, AccountId = accountId, Name = "Recall", Text = "Time for your yearly check-up", TypeId = 1,
                Description = "yearly", StatusId = (int)CommunicationMessageStatus.Active
            }));

            var stored = Communication.RetrieveVoiceMessageById(recall);
            Assert.Equal((recall, accountId, "Recall", "Time for your yearly check-up", "yearly", 1, "Ana Ruiz", "Ana Ruiz"),
                (stored.Id, stored.AccountId, stored.Name, stored.Text, stored.Description, stored.TypeId, stored.CreatedByName, stored.UpdatedByName));
            // Recall was created Pending but became Active in the edit, so it now appears in the
            // list without the include flag, after greeting.
            Assert.Equal(new[] { "Hello from the clinic", "Time for your yearly check-up" },
                Communication.RetrieveVoiceMessagesByAccountId(accountId, false).Select(v => v.Text));
            Assert.Equal(2, Communication.RetrieveVoiceMessageById(greeting).TypeId);
            Assert.Equal(0, Communication.RetrieveVoiceMessageById(Db.NewId()).Id);
        }

        [Fact]
        public void SentMessagesAreRecordedByTheirCommunicationType()
        {
            int accountId = Db.NewId(), campaignId = Db.NewId(), repId = Db.NewId();
            long leadId = Db.NewId();
            var dal = new CommunicationDal();
            // Captures the test's account, lead, campaign and rep ids and fills every field. Only
            // the channel and body vary per call.
            CommunicationSentContainer Sent(BusinessBase.CommunicationType type, string body) => new CommunicationSentContainer
            {
                AccountId = accountId, LeadId = leadId, CampaignId = campaignId, CommunicationTypeId = (int)type, Subject = "Hello",
                Body = body, From = "clinic@example.com", To = "lead@example.com", CC = "cc@example.com", Attachments = "http://cdn/a.pdf", RepId = repId
            };

            // A 5000-character body checks that a long email body is stored whole; the SQL below
            // reads back only its LENGTH.
            long email = dal.PersistSentMessage(Sent(BusinessBase.CommunicationType.Email, new string('x', 5000)));
            long text = dal.PersistSentMessage(Sent(BusinessBase.CommunicationType.Text, "Your visit is at 10"));
            long voice = dal.PersistSentMessage(Sent(BusinessBase.CommunicationType.Voice, "Voice greeting"));
            // Goes through Communication rather than the DAL. Its id is expected to be larger than
            // the first email record's id.
            long second = Communication.PersistSentEmail(Sent(BusinessBase.CommunicationType.Email, "Follow-up"));

            Assert.True(email > 0 && text > 0 && voice > 0);
            Assert.True(second > email);
            // A CommunicationType value outside the three channels used here is expected to store
            // nothing and return 0.
            Assert.Equal(0, dal.PersistSentMessage(Sent((BusinessBase.CommunicationType)9, "nowhere")));
            // CONCAT_WS joins the columns with '|' so that one string compares a whole row. The
            // rep id is expected in intMailSendBy, and the From address is not among the checked
            // columns.
            Assert.Equal($"{accountId}|{leadId}|{campaignId}|Hello|5000|http://cdn/a.pdf|lead@example.com|cc@example.com|{repId}",
                Db.Read("SELECT CONCAT_WS('|', intAccountId, intLeadId, intCampaignId, strMailSubject, LENGTH(strMailBody), strAttachURL, strMailTo, strMailCC, intMailSendBy) FROM LeadMailSendDetails WHERE intMailSendId = @id", ("@id", email)));
            // Texts land in a separate table where From and To become FromPhone and ToPhone; no
            // subject, CC or attachment columns are read.
            Assert.Equal($"{leadId}|{campaignId}|Your visit is at 10|clinic@example.com|lead@example.com",
                Db.Read("SELECT CONCAT_WS('|', LeadId, CampaignId, TextBody, FromPhone, ToPhone) FROM LeadTextSent WHERE Id = @id", ("@id", text)));
            // For voice, only the lead and body are checked.
            Assert.Equal($"{leadId}|Voice greeting", Db.Read("SELECT CONCAT_WS('|', LeadId, Body) FROM LeadVoiceSent WHERE Id = @id", ("@id", voice)));
        }

        [Fact]
        public void EmailEventsAreStoredAndFoundByAccountTypeCampaignLeadAndItem()
        {
            int accountId = Db.NewId(), campaignId = Db.NewId(), otherCampaign = Db.NewId(), item = Db.NewId();
            long leadId = Db.NewId(), otherLead = Db.NewId();
            // Open and Click share the campaign, lead and item. Bounce shares only the account, so
            // each filter below selects a different subset.
            long open = Communication.EmailEventAddEdit(Event(accountId, leadId, campaignId, item, EmailEventTypes.Open));
            long click = Communication.EmailEventAddEdit(Event(accountId, leadId, campaignId, item, EmailEventTypes.Click));
            long bounce = Communication.EmailEventAddEdit(Event(accountId, otherLead, otherCampaign, Db.NewId(), EmailEventTypes.Bounce));

            var stored = Communication.EmailEventRetrieveById(click);
            // Reason was never set and reads back as an empty string. EmailId is the item times
            // ten, as the builder made it.
            Assert.Equal((click, accountId, leadId, campaignId, item, item * 10L, (int)EmailEventTypes.Click, "sg-" + item, "click", "http://example.com/offer", ""),
                (stored.EventId, stored.AccountId, stored.LeadId, stored.CampaignId, stored.CampaignItemId, stored.EmailId, stored.EventTypeId,
                 stored.SendGridId, stored.Type, stored.Url, stored.Reason));
            // A new event starts Pending with a null ProcessedTimeStamp, which puts it in the
            // not-processed list.
            Assert.Equal(((int)EmailEventStatus.Pending, (DateTime?)null), (stored.Status, stored.ProcessedTimeStamp));

            Assert.Equal(new[] { open, click, bounce }, Communication.EmailEventRetrieveByAccountId(accountId).Select(e => e.EventId));
            // The optional second argument narrows the account's events to one event type.
            Assert.Equal(new[] { bounce }, Communication.EmailEventRetrieveByAccountId(accountId, (int)EmailEventTypes.Bounce).Select(e => e.EventId));
            Assert.Equal(new[] { open, click }, Communication.EmailEventRetrieveByCampaignId(campaignId).Select(e => e.EventId));
            Assert.Equal(new[] { bounce }, Communication.EmailEventRetrieveByLeadId(otherLead).Select(e => e.EventId));
            Assert.Equal(new[] { open, click }, Communication.EmailEventRetrieveByItemId(item).Select(e => e.EventId));
            // The not-processed query is not limited to one account, so the result is filtered to
            // this test's account before comparing.
            Assert.Equal(new[] { open, click, bounce },
                Communication.EmailEventRetrieveNotProcessed().Where(e => e.AccountId == accountId).Select(e => e.EventId));
        }

        [Fact]
        public void EventsOfAnItemAreLimitedByTheDatesGiven()
        {
            int item = Db.NewId();
            long first = Communication.EmailEventAddEdit(Event(Db.NewId(), Db.NewId(), Db.NewId(), item, EmailEventTypes.Open));
            long second = Communication.EmailEventAddEdit(Event(Db.NewId(), Db.NewId(), Db.NewId(), item, EmailEventTypes.Spam));
            // Bounds are local "yyyy-MM-dd HH:mm:ss" strings an hour either side of now, so the
            // events just created fall between them.
            string hourAgo = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"), inAnHour = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");

            Assert.Equal(new[] { first, second }, Communication.EmailEventRetrieveByItemId(item, hourAgo, inAnHour).Select(e => e.EventId));
            // With the end date omitted, the range has no upper limit.
            Assert.Equal(new[] { first, second }, Communication.EmailEventRetrieveByItemId(item, hourAgo).Select(e => e.EventId));
            // A start an hour ahead of now excludes both events.
            Assert.Empty(Communication.EmailEventRetrieveByItemId(item, inAnHour));
            // An empty start string leaves only the upper bound, an hour ago, which is before both
            // events, so nothing matches.
            Assert.Empty(Communication.EmailEventRetrieveByItemId(item, "", hourAgo));
        }

        [Fact]
        public void AnEventIsEditedAndLeavesTheUnprocessedOnesWhenItsStatusChanges()
        {
            int accountId = Db.NewId(), item = Db.NewId();
            long leadId = Db.NewId();
            // The event starts with type Unknown and is then edited to Bounce.
            long id = Communication.EmailEventAddEdit(Event(accountId, leadId, Db.NewId(), item, EmailEventTypes.Unknown));
            // Passing the stored event id as eventId makes EmailEventAddEdit update that row
            // instead of adding one.
            var edit = Event(accountId, leadId, Db.NewId(), item, EmailEventTypes.Bounce, id);
            edit.Reason = "mailbox full";

            Assert.Equal(id, Communication.EmailEventAddEdit(edit));
            // The change to Processed is expected to set ProcessedTimeStamp as well, which is
            // checked below.
            Assert.True(Communication.EmailEventUpdateStatus(id, (int)EmailEventStatus.Processed));
            Assert.False(Communication.EmailEventUpdateStatus(Db.NewId(), (int)EmailEventStatus.Processed));

            var stored = Communication.EmailEventRetrieveById(id);
            Assert.Equal(((int)EmailEventTypes.Bounce, "mailbox full", (int)EmailEventStatus.Processed), (stored.EventTypeId, stored.Reason, stored.Status));
            Assert.NotNull(stored.ProcessedTimeStamp);
            // Once Processed, the event no longer appears among the not-processed events.
            Assert.DoesNotContain(Communication.EmailEventRetrieveNotProcessed(), e => e.EventId == id);
            // A missing event comes back as an object with EventId 0, not null.
            Assert.Equal(0, Communication.EmailEventRetrieveById(Db.NewId()).EventId);
        }
    }
}
