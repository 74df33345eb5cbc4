/*
 * Runs the texting business layer against a real database and checks what each Texting call
 * returns. Small helpers insert accounts, Twilio numbers and leads with raw SQL through Db.Insert,
 * then create conversations and messages through Texting itself. Each test builds its own account,
 * or takes fresh ids from Db.NewId, and filters results by that account or id. Within a test the
 * order of steps matters: a conversation needs its account, phone row and lead first, and many
 * assertions rely on insertion order because lists come back newest first or oldest first. Lookups
 * that find nothing are expected to return an empty list, false, 0 or a container with Id 0.
 */
using System;
using System.Linq;
using PELVELIN.BLL.Texting;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class TextingTests
    {
        /// <summary>
        /// Inserts an Account row with the consent flag that IsTextConsentRequired and the inbound
        /// search later report, and returns the new id from Db.Insert.
        /// </summary>
        static int Account(bool consentRequired = false) =>
            Db.Insert("INSERT INTO Account (strNameOfPractice, prefConsentRequired) VALUES ('Texting practice', @c)", ("@c", consentRequired));

        /// <summary>
        /// Adds a Twilio number for the account; locationId defaults to 0, and only the messages
        /// test passes a real Location row so that full message data can carry a location name.
        /// </summary>
        static int Phone(int accountId, string number, int locationId = 0) =>
            Db.Insert("INSERT INTO TwilioPhoneNumber (intAccountId, strTwilioNumber, intLocationId) VALUES (@a, @n, @l)",
                ("@a", accountId), ("@n", number), ("@l", locationId));

        /// <summary>
        /// intConsultStatus is always stored as 2, which the inbound search test reads back as
        /// ConsultStatus; strPhone1 is stored exactly as given, so formatted numbers such as "(555)
        /// 201-0001" test the phone matching in later lookups.
        /// </summary>
        static int Lead(int accountId, string first, string last, string phone, int leadStatus = 0, string hl7 = "") =>
            Db.Insert("INSERT INTO Lead (intAccountId, strCustomerFirstName, strCustomerLastName, strPhone1, intLeadStatus, intConsultStatus, HL7PatientId) VALUES (@a, @f, @l, @p, @s, 2, @h)",
                ("@a", accountId), ("@f", first), ("@l", last), ("@p", phone), ("@s", leadStatus), ("@h", hl7));

        /// <summary>
        /// Creates the conversation through Texting rather than raw SQL and returns its long id;
        /// repId 0 leaves the conversation without a rep.
        /// </summary>
        static long Conversation(int accountId, long leadId, int phoneId, string leadPhone, int repId = 0) =>
            Texting.TextConversationCreate(new TextConversationContainer { AccountId = accountId, LeadId = leadId, PhoneId = phoneId, LeadPhone = leadPhone, RepId = repId });

        /// <summary>
        /// MessageSID is "SM-" plus the text, so "Reply YES" is stored as "SM-Reply YES" and can be
        /// checked on read; by default a message is incoming, not consent related and not deferred.
        /// </summary>
        static long Message(int accountId, long conversationId, long leadId, string text, bool outgoing = false, int repId = 0,
            int phoneId = 0, bool consent = false, bool deferred = false) =>
            Texting.TextMessageCreate(new TextMessageFullContainer
            {
                AccountId = accountId, ConversationId = conversationId, LeadId = leadId, Message = text, IsOutgoing = outgoing, RepId = repId,
                PhoneId = phoneId, ConsentRequestRelated = consent, Deferred = deferred, MessageSID = "SM-" + text
            });

        /// <summary>
        /// Empty date and name strings and a zero type and rep apply no filter, so this lists every
        /// conversation of the account ten to a page; tests copy it and set a single filter.
        /// </summary>
        static TextConversationSearchContainer Search(int accountId) =>
            new TextConversationSearchContainer { AccountId = accountId, fromDate = "", toDate = "", custName = "", PageSize = 10 };

        /// <summary>
        /// Looks up one conversation within an account; a wrong account gives back a container
        /// whose Id is 0.
        /// </summary>
        static TextConversationContainer ByConversation(int accountId, long conversationId) =>
            Texting.TextConversationRetrieveByConversation(new TextConversationSearchContainer { AccountId = accountId, ConversationId = conversationId });

        [Fact]
        public void ConversationsComeBackWithTheLeadTheNumberAndTheRep()
        {
            int account = Account();
            int rep = Db.Member(account, "Rita", "Moss");
            int phone = Phone(account, "+15550001111");
            int ann = Lead(account, "Ann", "Lee", "(555) 201-0001"), bob = Lead(account, "Bob", "Kay", "555-201-0002");
            // Both conversations share the same number and rep, so TwilioNumber and RepLastName
            // must be equal on every row.
            long first = Conversation(account, ann, phone, "5552010001", rep);
            long second = Conversation(account, bob, phone, "5552010002", rep);
            // Only the first conversation gets a message and a last communication update, which is
            // why its LastMessage and LastReponseTimeStamp are set while the second keeps
            // DateTime.MinValue.
            Message(account, first, ann, "Hi");
            Assert.True(Texting.TextConversationUpdateLastCommunicationDate(new TextConversationContainer { Id = first }));

            // Sorted by Id here because the account listing returns newest first, and the
            // assertions below index the conversations in creation order.
            var list = Texting.TextConversationRetrieveByAccountId(Search(account)).OrderBy(c => c.Id).ToList();

            Assert.Equal(new[] { first, second }, list.Select(c => c.Id));
            Assert.Equal(new[] { "Ann", "Bob" }, list.Select(c => c.LeadFirstName));
            Assert.Equal(new[] { "5552010001", "5552010002" }, list.Select(c => c.LeadPhone));
            // TotalCount is repeated on each row and counts all the account's conversations, 2
            // here, not just the rows on the page.
            Assert.All(list, c => Assert.Equal(2, c.TotalCount));
            Assert.All(list, c => Assert.Equal("+15550001111", c.TwilioNumber));
            Assert.All(list, c => Assert.Equal("Moss", c.RepLastName));
            Assert.NotEqual(DateTime.MinValue, list[0].LastMessage);
            Assert.NotEqual(DateTime.MinValue, list[0].LastReponseTimeStamp);
            Assert.Equal(DateTime.MinValue, list[1].LastReponseTimeStamp);

            var one = ByConversation(account, second);
            // Compares a whole tuple so that a mismatch shows every field at once.
            Assert.Equal((bob, account, phone, rep, "Kay", "Rita", "+15550001111"),
                (one.LeadId, one.AccountId, one.PhoneId, one.RepId, one.LeadLastName, one.RepFirstName, one.TwilioPhoneNumber));
            var byLead = Texting.TextConversationRetrieveByLeadId(new TextConversationSearchContainer { AccountId = account, LeadId = ann });
            Assert.Equal(first, byLead.Single().Id);
            // The stored lead phone is "5552010002", yet "+1 555 201 0002" must still find it, so
            // this lookup has to match numbers across spaces and a country code.
            var byPhone = Texting.TextConversationRetrieveByLead(new TextConversationSearchContainer { AccountId = account, LeadId = bob, LeadPhone = "+1 555 201 0002", PhoneId = phone });
            Assert.Equal(second, byPhone.Id);
        }

        [Fact]
        public void LookupsThatFindNothingGiveEmptyResults()
        {
            int account = Account(), phone = Phone(account, "+15550002222");
            long lead = Lead(account, "Cy", "Orr", "5552020001");
            long conversation = Conversation(account, lead, phone, "5552020001");

            // A fresh account id never owns the conversation, so the lookup returns an empty
            // container rather than throwing.
            Assert.Equal(0, ByConversation(Db.NewId(), conversation).Id);
            // The lead and phone are correct but the number is not, so nothing matches.
            Assert.Equal(0, Texting.TextConversationRetrieveByLead(new TextConversationSearchContainer { AccountId = account, LeadId = lead, LeadPhone = "5559999999", PhoneId = phone }).Id);
            Assert.Empty(Texting.TextConversationRetrieveByAccountId(Search(Db.NewId())));
            Assert.False(Texting.TextConversationUpdateStatus(new TextConversationContainer { Id = Db.NewId(), StatusId = 2 }));
            Assert.False(Texting.TextConversationUpdateLastCommunicationDate(new TextConversationContainer { Id = Db.NewId() }));
            // The conversation has no messages at all, so the deferred lookup gives back Id 0.
            Assert.Equal(0, Texting.TextMessageRetrieveAnyDeferredMessagesFromConversation(new TextMessageSearchContainer { ConversationId = conversation }).Id);
        }

        [Fact]
        public void AccountSearchFiltersByDateTypeRepAndNameAndPages()
        {
            int account = Account(), phone = Phone(account, "+15550003333");
            int rep = Db.Member(account, "Al", "Rep"), otherRep = Db.Member(account, "Bo", "Rep");
            // Pads i to two digits: 1 gives "5552030001" and 11 gives "5552030011", so each lead
            // has its own number.
            string Number(int i) => "55520300" + i.ToString("00");
            // Eleven conversations, one more than a page; only the first (ids[0]) belongs to
            // otherRep and all the rest to rep.
            var ids = Enumerable.Range(1, 11).Select(i => Conversation(account, Lead(account, "Lead" + i, "Smith", Number(i)), phone, Number(i), i == 1 ? otherRep : rep)).ToList();
            // Ends the third conversation so that the type filter has exactly one match.
            Texting.TextConversationUpdateStatus(new TextConversationContainer { Id = ids[2], StatusId = (int)TextConversationStatus.Ended });
            // The date filters take yyyy-MM-dd strings; every conversation was created today, so a
            // from date of tomorrow must exclude all of them.
            string today = DateTime.Now.ToString("yyyy-MM-dd"), tomorrow = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");

            var page0 = Texting.TextConversationRetrieveByAccountId(Search(account));
            var page1 = Search(account); page1.PageIndex = 1;
            var dated = Search(account); dated.fromDate = today; dated.toDate = today;
            var future = Search(account); future.fromDate = tomorrow;
            var ended = Search(account); ended.type = (int)TextConversationStatus.Ended;
            var byRep = Search(account); byRep.repId = otherRep;
            // "Lead11 Smi" spans the first name and part of the last name, so it matches "Lead11
            // Smith" but not "Lead1 Smith".
            var byName = Search(account); byName.custName = "Lead11 Smi";

            // Page 0 is capped at ten rows while TotalCount still reports all 11.
            Assert.Equal(10, page0.Count);
            Assert.All(page0, c => Assert.Equal(11, c.TotalCount));
            // Page 1 holds the one row left over; reversing the creation order and skipping ten
            // leaves ids[0], which shows the listing is newest first.
            Assert.Equal(ids.AsEnumerable().Reverse().Skip(10), Texting.TextConversationRetrieveByAccountId(page1).Select(c => c.Id));
            Assert.Equal(11, Texting.TextConversationRetrieveByAccountId(dated)[0].TotalCount);
            Assert.Empty(Texting.TextConversationRetrieveByAccountId(future));
            Assert.Equal(ids[2], Texting.TextConversationRetrieveByAccountId(ended).Single().Id);
            Assert.Equal(ids[0], Texting.TextConversationRetrieveByAccountId(byRep).Single().Id);
            Assert.Equal(ids[10], Texting.TextConversationRetrieveByAccountId(byName).Single().Id);

            // The contact listing joins first and last name into CustomerName and keeps the
            // conversation's lead phone.
            var contacts = Texting.TextConversationContactRetrieveByAccountId(byName);
            Assert.Equal(("Lead11 Smith", "5552030011"), (contacts.Single().CustomerName, contacts.Single().LeadPhone));
            // Returns all 11 contacts even though Search asks for ten per page.
            Assert.Equal(11, Texting.TextConversationContactRetrieveByAccountId(Search(account)).Count);
            Assert.Equal("Lead1 Smith", Texting.TextConversationContactRetrieveByAccountId(byRep).Single().CustomerName);
        }

        [Fact]
        public void StatusAndReadStateAreKeptPerConversation()
        {
            // reader is a fresh id with no member row; ReadBy is stored as given.
            int account = Account(), phone = Phone(account, "+15550004444"), reader = Db.NewId();
            long read = Conversation(account, Lead(account, "Di", "Read", "5552040001"), phone, "5552040001");
            long other = Conversation(account, Lead(account, "Ed", "Unread", "5552040002"), phone, "5552040002");

            Assert.True(Texting.TextConversationUpdateStatus(new TextConversationContainer { Id = read, StatusId = (int)TextConversationStatus.NotActive_DueToPhoneNumberUpdate }));
            // Marks the first conversation read through the single-conversation update.
            Assert.True(Texting.TextConversationUpdateUnraedStatus(new TextConversationContainer { Id = read, IsRead = true, ReadBy = reader }));
            // The second conversation is marked read and then unread by another reader; the later
            // call wins, so it ends unread with ReadBy reader + 1. The casts are needed because
            // this container holds an int ConversationId.
            Texting.TextConversationReadUnread(new TextConversationReadUnreadContainer { ConversationId = (int)other, IsRead = true, ReadBy = reader });
            Texting.TextConversationReadUnread(new TextConversationReadUnreadContainer { ConversationId = (int)other, IsRead = false, ReadBy = reader + 1 });

            var list = Texting.TextConversationRetrieveByAccountId(Search(account)).ToDictionary(c => c.Id);
            // The NotActive_DueToPhoneNumberUpdate status reads back as 1, while the untouched
            // conversation stays at 0.
            Assert.Equal((true, reader, 1), (list[read].IsRead, list[read].ReadBy, list[read].StatusId));
            Assert.Equal((false, reader + 1, 0), (list[other].IsRead, list[other].ReadBy, list[other].StatusId));
            Assert.NotEqual(DateTime.MinValue, list[read].ReadTime);
            var one = ByConversation(account, read);
            // The single lookup must report the same ReadTime as the list, so both read the same
            // stored value.
            Assert.Equal((true, reader, list[read].ReadTime), (one.IsRead, one.ReadBy, one.ReadTime));
        }

        [Fact]
        public void InboundSearchFindsTheLeadsOfThePhoneAndTheirConversationOnTheNumber()
        {
            // A consent-required account with two numbers, so the search can be tried on a number
            // the lead has never talked on.
            int account = Account(consentRequired: true), phone = Phone(account, "+15550005555"), otherPhone = Phone(account, "+15550005556");
            // The lead's phone is stored formatted while the search below uses "+15552050001", so
            // the number match has to ignore formatting.
            int talking = Lead(account, "Fay", "Inbound", "(555) 205-0001", leadStatus: 3, hl7: "PAT-1");
            int silent = Lead(account, "Gus", "Inbound", "5552050002");
            long conversation = Conversation(account, talking, phone, "5552050001");
            // Action 1 sets the consent status to Sent, as the consent test shows, so the inbound
            // row should report Sent.
            Texting.TextConversationUpdateConsentData(new TextConsentUpateDataContainer { ConversationId = conversation, UpdateAction = 1 });
            var search = new TextConversationSearchContainer { AccountId = account, LeadPhone = "+15552050001", PhoneId = phone };

            var found = Texting.TextConversationInboundSearch(search).Single();

            // One row combines conversation, account and lead data: LeadStatus 3 and HL7Id "PAT-1"
            // from the lead, ConsultStatus 2 from the Lead helper, and ConsentRequired from the
            // account.
            Assert.Equal((conversation, account, (long)talking, (int)TextConsentStatus.Sent, true, 3, 2, 0, "PAT-1"),
                (found.ConversationId, found.AccountId, found.LeadId, found.ConsentStatus, found.ConsentRequired, found.LeadStatus, found.ConsultStatus, found.ConversationStatusId, found.HL7Id));
            Assert.Equal(conversation, Texting.TextConversationRetrieve(search).Single().ConversationId);
            search.PhoneId = otherPhone;
            // On the other number the lead is still found but with ConversationId 0, because the
            // search returns the leads of the phone even when they have no conversation on that
            // number.
            Assert.Equal(0, Texting.TextConversationInboundSearch(search).Single().ConversationId);
            search.LeadPhone = "5552050002";
            // A lead who never texted is found by its number alone.
            Assert.Equal((long)silent, Texting.TextConversationInboundSearch(search).Single().LeadId);
            search.LeadPhone = "5552059999";
            // No lead has this number, so the result is empty.
            Assert.Empty(Texting.TextConversationInboundSearch(search));
        }

        [Fact]
        public void ConsentIsRequiredOnlyWhereTheAccountSaysSo()
        {
            Assert.True(Texting.IsTextConsentRequired(Account(consentRequired: true)));
            Assert.False(Texting.IsTextConsentRequired(Account()));
            // An account id with no row reports consent as not required.
            Assert.False(Texting.IsTextConsentRequired(Db.NewId()));
        }

        [Fact]
        public void ConsentUpdatesFollowTheActionAndKeepTheActivity()
        {
            int account = Account(), phone = Phone(account, "+15550006666");
            long yes = Conversation(account, Lead(account, "Hal", "Yes", "5552060001"), phone, "5552060001");
            long no = Conversation(account, Lead(account, "Ivy", "No", "5552060002"), phone, "5552060002");
            long sentActivity = Db.NewId(), replyActivity = Db.NewId();
            // Builds a consent update for this account and phone; the action picks the outcome: 1
            // means sent, 2 accepted and 3 rejected, as the assertions below show.
            TextConsentUpateDataContainer Update(long id, int action, long activity, string message = null) =>
                new TextConsentUpateDataContainer { AccountId = account, ConversationId = id, UpdateAction = action, ActivityId = activity, PhoneId = phone, Message = message };

            Assert.True(Texting.TextConversationUpdateConsentData(Update(yes, 1, sentActivity)));
            var sent = ByConversation(account, yes);
            // After a sent action the activity is stored and a sent time is set, but there is no
            // response time yet.
            Assert.Equal(((int)TextConsentStatus.Sent, sentActivity, DateTime.MinValue), (sent.ConsentStatusId, sent.ConsentActivityId, sent.ConsentResponseTimeStamp));
            Assert.NotEqual(DateTime.MinValue, sent.ConsentSentTimeStamp);

            Assert.True(Texting.TextConversationUpdateConsentData(Update(yes, 2, replyActivity, "YES")));
            // A rejection keeps its reply text, which the container does not expose, so it is read
            // back with raw SQL below.
            Assert.True(Texting.TextConversationUpdateConsentData(Update(no, 3, replyActivity, "STOP")));
            Assert.Equal((int)TextConsentStatus.Accepted, ByConversation(account, yes).ConsentStatusId);
            Assert.NotEqual(DateTime.MinValue, ByConversation(account, yes).ConsentResponseTimeStamp);
            Assert.Equal((int)TextConsentStatus.Rejected, ByConversation(account, no).ConsentStatusId);
            Assert.Equal("STOP", Db.Read("SELECT ConsentResponseMessage FROM TextConversation WHERE ConversationId = @c", ("@c", no)));

            // Conversation 0, action 0 and an unknown conversation each return false.
            Assert.False(Texting.TextConversationUpdateConsentData(Update(0, 1, sentActivity)));
            Assert.False(Texting.TextConversationUpdateConsentData(Update(no, 0, sentActivity)));
            Assert.False(Texting.TextConversationUpdateConsentData(Update(Db.NewId(), 2, replyActivity)));
            // None of the failed calls changed the rejected status.
            Assert.Equal((int)TextConsentStatus.Rejected, ByConversation(account, no).ConsentStatusId);
        }

        [Fact]
        public void ConsentRequestSentAndStatusCallsSetTheConversationsConsent()
        {
            int account = Account(), phone = Phone(account, "+15550007777");
            long conversation = Conversation(account, Lead(account, "Jo", "Sent", "5552070001"), phone, "5552070001");
            long activity = Db.NewId();

            // Sets the status to Sent and records the activity in a single call.
            Assert.True(Texting.ConsentRequestSentUpdateStatus(new ConsentRequestSentContainer { ConversationId = conversation, ActivityId = activity }));
            Assert.Equal(((int)TextConsentStatus.Sent, activity), (ByConversation(account, conversation).ConsentStatusId, ByConversation(account, conversation).ConsentActivityId));
            // A second sent request replaces the stored activity with the new one.
            Assert.True(Texting.TextConversationSentConsentRequest(new TextConsentUpateDataContainer { ConversationId = conversation, ActivityId = activity + 1, PhoneId = phone }));
            Assert.Equal(activity + 1, ByConversation(account, conversation).ConsentActivityId);
            Assert.True(Texting.ConsentRequestUpdateStatus(new ConsentRequestSentContainer { ConversationId = conversation, StatusId = (int)TextConsentStatus.ResetWasSent }));
            Assert.Equal((int)TextConsentStatus.ResetWasSent, ByConversation(account, conversation).ConsentStatusId);
            // Positive and then negative response on the same conversation; only the final status
            // is checked, and it follows the later negative call.
            Assert.True(Texting.TextConversationPositiveResponseDetected(new TextConsentUpateDataContainer { ConversationId = conversation, Message = "Y" }));
            Assert.True(Texting.TextConversationNegativeResponseDetected(new TextConsentUpateDataContainer { ConversationId = conversation, Message = "N" }));
            Assert.Equal((int)TextConsentStatus.Rejected, ByConversation(account, conversation).ConsentStatusId);
            // An unknown conversation returns false.
            Assert.False(Texting.ConsentRequestUpdateStatus(new ConsentRequestSentContainer { ConversationId = Db.NewId(), StatusId = 1 }));
        }

        [Fact]
        public void ConsentRequestJobsArePendingUntilTheirStatusChanges()
        {
            int account = Account();
            // The conversation ids have no rows; a job only needs the ids it is given.
            long first = Db.NewId(), second = Db.NewId();
            Assert.True(Texting.ConsentRequestJobCreate(new ConsentRequestJobContainer { AccountId = account, ConversationId = first }));
            Assert.True(Texting.ConsentRequestJobCreate(new ConsentRequestJobContainer { AccountId = account, ConversationId = second }));

            // The pending list spans all accounts, so it is narrowed to this test's account.
            var pending = Texting.ConsentRequestJobRetrievePending().Where(j => j.AccountId == account).ToList();
            // Pending jobs come back in creation order, each starting as Active.
            Assert.Equal(new[] { first, second }, pending.Select(j => j.ConversationId));
            Assert.All(pending, j => Assert.Equal((int)ConsentRequestJobStatus.Active, j.StatusId));

            // A job marked Processed drops out of the pending list and only the second one is
            // left.
            Assert.True(Texting.ConsentRequestJobUpdateStatus(new ConsentRequestJobContainer { Id = pending[0].Id, StatusId = (int)ConsentRequestJobStatus.Processed }));
            Assert.Equal(second, Texting.ConsentRequestJobRetrievePending().Single(j => j.AccountId == account).ConversationId);
            Assert.False(Texting.ConsentRequestJobUpdateStatus(new ConsentRequestJobContainer { Id = Db.NewId(), StatusId = 1 }));
        }

        [Fact]
        public void SendJobsArePendingUntilTheirStatusChanges()
        {
            int account = Account(), rep = Db.NewId();
            long conversation = Db.NewId();
            // Creating a send job returns its id, which the pending list must repeat.
            long first = Texting.TextMessageSendJobCreate(new TextMessageSendJobContainer { AccountId = account, ConversationId = conversation, RepId = rep, TextMessage = "One", PhoneId = 4 });
            long second = Texting.TextMessageSendJobCreate(new TextMessageSendJobContainer { AccountId = account, ConversationId = conversation, RepId = rep, TextMessage = "Two", PhoneId = 4 });

            var pending = Texting.TextMessageSendJobRetrievePending().Where(j => j.AccountId == account).ToList();
            Assert.Equal(new[] { first, second }, pending.Select(j => j.Id));
            Assert.Equal(new[] { "One", "Two" }, pending.Select(j => j.TextMessage));
            Assert.All(pending, j => Assert.Equal((conversation, rep), (j.ConversationId, j.RepId)));

            // As with consent jobs, a status change removes the job from the pending list, and an
            // unknown id returns false.
            Assert.True(Texting.TextMessageSendJobUpdateStatus(new TextMessageSendJobContainer { Id = first, StatusId = (int)TextMessageSendJobStatus.Processed }));
            Assert.Equal(second, Texting.TextMessageSendJobRetrievePending().Single(j => j.AccountId == account).Id);
            Assert.False(Texting.TextMessageSendJobUpdateStatus(new TextMessageSendJobContainer { Id = Db.NewId(), StatusId = 1 }));
        }

        [Fact]
        public void TemplatesAreCreatedUpdatedReadAndDeletedPerAccount()
        {
            int account = Account(), user = Db.NewId();
            int reminder = Texting.TextTemplateCreateUpdate(new TextTemplateContainer { AccountId = account, TextName = "Reminder", TextMessage = "See you", UserId = user });
            int hello = Texting.TextTemplateCreateUpdate(new TextTemplateContainer { AccountId = account, TextName = "Hello", TextMessage = "Hi there", UserId = user });

            // Hello is listed before Reminder although it was created later, so the account
            // listing is not in creation order.
            Assert.Equal(new[] { hello, reminder }, Texting.TextTemplateGetByAccountId(account).Select(t => t.Id));
            // Saving with an existing Id returns that Id; the message changes, but the read below
            // still shows the original UserId.
            Assert.Equal(hello, Texting.TextTemplateCreateUpdate(new TextTemplateContainer { Id = hello, AccountId = account, TextName = "Hello", TextMessage = "Hello again", UserId = user + 1 }));
            var read = Texting.TextTemplateGetById(hello, account);
            Assert.Equal((account, "Hello", "Hello again", user), (read.AccountId, read.TextName, read.TextMessage, read.UserId));
            // A template read with a different account gives back Id 0.
            Assert.Equal(0, Texting.TextTemplateGetById(hello, Db.NewId()).Id);
            // Updating an existing template under a different account returns 0.
            Assert.Equal(0, Texting.TextTemplateCreateUpdate(new TextTemplateContainer { Id = hello, AccountId = Db.NewId(), TextName = "X", TextMessage = "X" }));

            // Delete returns 1 the first time and 0 once the template is gone.
            Assert.Equal(1, Texting.TextTemplateDelete(new TextTemplateContainer { Id = reminder, UserId = user }));
            Assert.Equal(0, Texting.TextTemplateDelete(new TextTemplateContainer { Id = reminder, UserId = user }));
            Assert.Equal(new[] { hello }, Texting.TextTemplateGetByAccountId(account).Select(t => t.Id));
        }

        [Fact]
        public void MessagesAreListedNewestFirstByConversationAndLead()
        {
            int account = Account(), rep = Db.Member(account, "Kim", "Sender");
            // A real Location row lets the full message data report LocationId and LocationName
            // through the phone.
            int location = Db.Insert("INSERT INTO Location (intAccountId, strLocationName) VALUES (@a, 'Downtown')", ("@a", account));
            int phone = Phone(account, "+15550008888", location);
            int lead = Lead(account, "Lou", "Texter", "5552080001");
            long conversation = Conversation(account, lead, phone, "5552080001");
            // Three messages in order: an outgoing consent request, an outgoing hello and an
            // incoming reply; they are listed newest first.
            long consent = Message(account, conversation, lead, "Reply YES", outgoing: true, repId: rep, phoneId: phone, consent: true);
            long hello = Message(account, conversation, lead, "Hello", outgoing: true, repId: rep, phoneId: phone);
            long reply = Message(account, conversation, lead, "Hi back", phoneId: phone);
            // The conversation search includes consent request messages and the lead search leaves
            // them out, so the same three messages give lists of three and two.
            var byConversation = new TextMessageSearchContainer { AccountId = account, ConversationId = conversation, IncludeConsentRequestMessages = true };
            var byLead = new TextMessageSearchContainer { AccountId = account, LeadId = lead, IncludeConsentRequestMessages = false };

            var briefs = Texting.TextMessageBriefRetrieveByConversation(byConversation);
            Assert.Equal(new[] { reply, hello, consent }, briefs.Select(m => m.Id));
            Assert.Equal(new[] { false, true, true }, briefs.Select(m => m.IsOutgoing));
            // briefs[1] is the hello, carrying the rep's first name and id, the lead and a
            // TotalCount of 3.
            Assert.Equal(("Kim", rep, (long)lead, 3), (briefs[1].RepFirstName, briefs[1].RepId, briefs[1].LeadId, briefs[1].TotalCount));
            Assert.Equal(new[] { reply, hello }, Texting.TextMessageBreifRetrieveByLead(byLead).Select(m => m.Id));
            Assert.Equal(new[] { reply, hello }, Texting.TextMessagesForConversationByLead(byLead).Select(m => m.Id));
            Assert.Equal(new[] { reply, hello, consent }, Texting.TextMessagesForConversationByConversation(byConversation).Select(m => m.Id));
            byConversation.IncludeConsentRequestMessages = false;
            Assert.Equal(new[] { reply, hello }, Texting.TextMessagesForConversationByConversation(byConversation).Select(m => m.Id));

            // The flag is now false, yet this call returns all three messages, the oldest being
            // the consent request.
            var details = Texting.TextMessageRetrieveFromConversation(byConversation);
            Assert.Equal(new[] { false, false, true }, details.Select(m => m.ConsentRequestRelated));
            // Messages that were not deferred have a ProcessedTime.
            Assert.All(details, m => Assert.NotEqual(DateTime.MinValue, m.ProcessedTime));
            // Last() is the oldest message, the consent request, which carries the location name
            // and the SID built by the Message helper.
            var full = Texting.TextMessageRetrieveFullDataFromConversation(byConversation).Last();
            Assert.Equal((consent, account, phone, location, "Downtown", "SM-Reply YES", "Reply YES", "Sender"),
                (full.Id, full.AccountId, full.PhoneId, full.LocationId, full.LocationName, full.MessageSID, full.Message, full.RepLastName));
            Assert.NotEqual(DateTime.MinValue, full.CreateDate);

            // Delete has to match the account; with a fresh account id it returns false and the
            // reply stays.
            Assert.True(Texting.TextMessageDelete(new TextMessageFullContainer { Id = hello, AccountId = account, ConversationId = conversation }));
            Assert.False(Texting.TextMessageDelete(new TextMessageFullContainer { Id = reply, AccountId = Db.NewId(), ConversationId = conversation }));
            Assert.Equal(new[] { reply, consent }, Texting.TextMessageBriefRetrieveByConversation(byConversation).Select(m => m.Id));
        }

        [Fact]
        public void MessagesArePagedByTenWithTheirTotal()
        {
            // Lead and conversation ids are fresh, with no rows behind them; messages are stored
            // and paged by ConversationId alone.
            int account = Account(), lead = Db.NewId();
            long conversation = Db.NewId();
            var ids = Enumerable.Range(1, 12).Select(i => Message(account, conversation, lead, "M" + i)).ToList();

            // PageSize 5 is given, yet ten messages come back, the newest first.
            var page0 = Texting.TextMessageBriefRetrieveByConversation(new TextMessageSearchContainer { ConversationId = conversation, PageSize = 5 });
            var page1 = Texting.TextMessageRetrieveFromConversation(new TextMessageSearchContainer { ConversationId = conversation, PageIndex = 1 });

            Assert.Equal(ids.AsEnumerable().Reverse().Take(10), page0.Select(m => m.Id));
            // Page 1 holds the remaining two, the oldest: ids[1] and then ids[0].
            Assert.Equal(ids.Take(2).Reverse(), page1.Select(m => m.Id));
            Assert.All(page1, m => Assert.Equal(12, m.TotalCount));
        }

        [Fact]
        public void DeferredMessagesComeOutOldestFirstUntilMarkedNotDeferred()
        {
            int account = Account(), lead = Db.NewId();
            long conversation = Db.NewId();
            // A message that is not deferred is added first, so the deferred lookup has to skip
            // it.
            Message(account, conversation, lead, "Sent now", outgoing: true);
            long first = Message(account, conversation, lead, "Held 1", outgoing: true, deferred: true);
            long second = Message(account, conversation, lead, "Held 2", outgoing: true, deferred: true);
            var search = new TextMessageSearchContainer { ConversationId = conversation };

            var deferred = Texting.TextMessageRetrieveAnyDeferredMessagesFromConversation(search);
            // The oldest deferred message comes out first, with no ProcessedTime yet.
            Assert.Equal((first, true, DateTime.MinValue), (deferred.Id, deferred.Deferred, deferred.ProcessedTime));

            // Marking a message not deferred moves the lookup on to the next one, and once none
            // are left it returns Id 0.
            Assert.True(Texting.TextMessageMarkAsNotDeferred(new TextMessageSearchContainer { TextMessageId = first }));
            Assert.Equal(second, Texting.TextMessageRetrieveAnyDeferredMessagesFromConversation(search).Id);
            Assert.True(Texting.TextMessageMarkAsNotDeferred(new TextMessageSearchContainer { TextMessageId = second }));
            Assert.Equal(0, Texting.TextMessageRetrieveAnyDeferredMessagesFromConversation(search).Id);
            Assert.All(Texting.TextMessageRetrieveFromConversation(search), m => Assert.False(m.Deferred));
            // An unknown message id returns false.
            Assert.False(Texting.TextMessageMarkAsNotDeferred(new TextMessageSearchContainer { TextMessageId = Db.NewId() }));
        }

        [Fact]
        public void NewMessageChecksLookPastTheLastMessageSeen()
        {
            int account = Account(), lead = Db.NewId(), otherLead = Db.NewId();
            long conversation = Db.NewId(), otherConversation = Db.NewId();
            long seen = Message(account, conversation, lead, "Seen");
            // TextMessageId holds the last message already seen; only later messages of the same
            // lead or conversation count as new.
            var byLead = new TextMessageSearchContainer { AccountId = account, LeadId = lead, TextMessageId = seen };
            var byConversation = new TextMessageSearchContainer { AccountId = account, ConversationId = conversation, TextMessageId = seen };
            // A message in another conversation for another lead must not count as new.
            Message(account, otherConversation, otherLead, "Someone else");

            Assert.False(Texting.TextMessageCheckForNewMessagesByLead(byLead));
            Assert.False(Texting.TextMessageCheckForNewMessagesByConversation(byConversation));
            // A newer message in the same conversation makes both checks return true.
            Message(account, conversation, lead, "New");
            Assert.True(Texting.TextMessageCheckForNewMessagesByLead(byLead));
            Assert.True(Texting.TextMessageCheckForNewMessagesByConversation(byConversation));
        }
    }
}
