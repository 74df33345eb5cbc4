/*
 * Runs the email campaign business layer and its data-access class against a live database,
 * storing campaigns, templates and bodies and reading them back. Each test takes a new account id
 * from Db.NewId, so the exact lists it asserts hold only its own rows. The helpers Template,
 * Campaign and Add build the containers, so each test names only the fields it checks. Two
 * behaviours recur across the tests: lists keep insertion order within one account unless a sort
 * field says otherwise, and updates aimed at another account's row return 0.
 */
using System;
using System.Linq;
using PELVELIN.BLL.EmailCampaign;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class EmailCampaignTests
    {
        /// <summary>
        /// Builds an active template with fixed expiration, signature and query. An id of 0 asks
        /// for a new row; a nonzero id targets an existing one, as the rename and cross-account
        /// checks use. bodyId defaults to 0, and the third template in the first test is made that
        /// way.
        /// </summary>
        static EmailTemplateContainer Template(int accountId, string name, int sort, int bodyId = 0, int id = 0)
        {
            return new EmailTemplateContainer
            {
                TemplateId = id, AccountId = accountId, Name = name, Sort = sort, BodyId = bodyId, Status = (int)EmailTemplateStatus.Active,
                ExpirationDate = new DateTime(2030, 1, 2), RepSignatureId = 4, SqlQuery = "SELECT 1"
            };
        }

        /// <summary>
        /// Saves an active drip campaign and returns the id AddUpdateCampaign gives back. An
        /// existing id under its own account returns that same id; under another account the result
        /// is 0.
        /// </summary>
        static int Campaign(int accountId, string name, int id = 0, EmailCampaignStatus status = EmailCampaignStatus.Active)
        {
            return EmailCampaign.AddUpdateCampaign(new EmailCampaignContainer
            {
                CampaignId = id, AccountId = accountId, Name = name, Status = (int)status, TypeId = (int)EmailCampaignTypes.Drip,
                StartDate = new DateTime(2030, 1, 15), ExpirationDate = new DateTime(2030, 6, 30)
            });
        }

        /// <summary>
        /// The containers carry only the two ids the link needs. A pair that is already linked
        /// gives false, as the third Add in the first test shows.
        /// </summary>
        static bool Add(int campaignId, int templateId)
        {
            return EmailCampaign.AddTemplateToCampaign(new EmailCampaignContainer { CampaignId = campaignId }, new EmailTemplateContainer { TemplateId = templateId });
        }

        /// <summary>
        /// Templates are added to the first campaign in reverse sort order, but the listing returns
        /// them by Sort. A campaign id of 0 lists every template of the account, including one
        /// linked nowhere. The second campaign has no links, so it lists nothing and its
        /// TemplateCount is 0.
        /// </summary>
        [Fact]
        public void CampaignsAreStoredWithTheTemplatesAddedToThemInSortOrder()
        {
            int accountId = Db.NewId();
            int body = EmailCampaign.AddUpdateEmailBody(new EmailBodyContainer { AccountId = accountId, Name = "Body", Status = 1, Body = "<p>Hi</p>" });
            int spring = Campaign(accountId, "Spring"), fall = Campaign(accountId, "Fall");
            // Second is created before First. The [first, second] result therefore shows ordering
            // by Sort, not by creation; CreateTemplate and AddUpdateTemplate with a zero id both
            // create a row.
            int second = EmailCampaign.CreateTemplate(Template(accountId, "Second", 2, body));
            int first = EmailCampaign.AddUpdateTemplate(Template(accountId, "First", 1, body));
            int unused = EmailCampaign.CreateTemplate(Template(accountId, "Unused", 3));

            Assert.True(Add(spring, second));
            Assert.True(Add(spring, first));
            Assert.False(Add(spring, first));

            // After the account come the include-deleted flag, the zero-based page index and the
            // page size.
            var campaigns = EmailCampaign.RetrieveEmailCampaign(accountId, false, 0, 10);
            Assert.Equal(new[] { ("Spring", 2), ("Fall", 0) }, campaigns.Select(c => (c.Name, c.TemplateCount)));
            var stored = EmailCampaign.RetrieveEmailCampaignById(spring);
            Assert.Equal((spring, accountId, "Spring", (int)EmailCampaignStatus.Active, (int)EmailCampaignTypes.Drip, new DateTime(2030, 1, 15), new DateTime(2030, 6, 30), 2),
                (stored.CampaignId, stored.AccountId, stored.Name, stored.Status, stored.TypeId, stored.StartDate, stored.ExpirationDate, stored.TemplateCount));
            Assert.Equal(new[] { first, second }, EmailCampaign.RetrieveTemplates(accountId, spring, false, 0, 10).Select(t => t.TemplateId));
            Assert.Equal(new[] { first, second, unused }, EmailCampaign.RetrieveTemplates(accountId, 0, false, 0, 10).Select(t => t.TemplateId));
            Assert.Empty(EmailCampaign.RetrieveTemplates(accountId, fall, false, 0, 10));
            var template = EmailCampaign.RetrieveEmailTemplateById(accountId, first);
            Assert.Equal((first, accountId, "First", body, 1, (int)EmailTemplateStatus.Active, new DateTime(2030, 1, 2)),
                (template.TemplateId, template.AccountId, template.Name, template.BodyId, template.Sort, template.Status, template.ExpirationDate));
        }

        /// <summary>
        /// An update or status change lands only on the account's own campaign, and an unknown id
        /// gives false. A Deleted campaign leaves the default list but returns when the flag is
        /// true, and the by-id lookup still reads it with its status name. An unknown id yields an
        /// empty container with CampaignId 0 rather than null.
        /// </summary>
        [Fact]
        public void AnUpdateEditsTheAccountsCampaignAndADeletedOneIsListedOnlyWhenAskedFor()
        {
            int accountId = Db.NewId();
            int keep = Campaign(accountId, "Keep"), drop = Campaign(accountId, "Draft");

            // One update renames the draft and disables it; the next lines confirm the stored
            // status.
            Assert.Equal(drop, Campaign(accountId, "Drop", drop, EmailCampaignStatus.Disabled));
            // A foreign account naming this id gets 0. The name stays as set above, as the
            // include-deleted list shows later.
            Assert.Equal(0, Campaign(Db.NewId(), "Hijack", drop));
            Assert.Equal((int)EmailCampaignStatus.Disabled, EmailCampaign.RetrieveEmailCampaignById(drop).Status);
            Assert.True(EmailCampaign.UpdateCampaignStatus(drop, (int)EmailCampaignStatus.Deleted));
            Assert.False(EmailCampaign.UpdateCampaignStatus(Db.NewId(), (int)EmailCampaignStatus.Deleted));

            Assert.Equal(new[] { keep }, EmailCampaign.RetrieveEmailCampaign(accountId, false, 0, 10).Select(c => c.CampaignId));
            Assert.Equal(new[] { "Keep", "Drop" }, EmailCampaign.RetrieveEmailCampaign(accountId, true, 0, 10).Select(c => c.Name));
            Assert.Equal("Deleted", EmailCampaign.RetrieveEmailCampaignById(drop).StatusName);
            Assert.Equal(0, EmailCampaign.RetrieveEmailCampaignById(Db.NewId()).CampaignId);
        }

        /// <summary>
        /// Paging skips index times size rows. Index 1 with size 2 over three campaigns skips two
        /// and leaves the third; bodies at index 1, size 1 give the second. Index 5 runs past the
        /// end and yields an empty list instead of failing.
        /// </summary>
        [Fact]
        public void ListsPageByIndexAndSize()
        {
            int accountId = Db.NewId();
            var campaigns = new[] { "A", "B", "C" }.Select(n => Campaign(accountId, n)).ToList();
            var templates = new[] { 1, 2, 3 }.Select(s => EmailCampaign.CreateTemplate(Template(accountId, "T" + s, s))).ToList();
            var bodies = new[] { "X", "Y", "Z" }.Select(n => EmailCampaign.AddUpdateEmailBody(new EmailBodyContainer { AccountId = accountId, Name = n, Status = 1 })).ToList();

            Assert.Equal(campaigns.Skip(2), EmailCampaign.RetrieveEmailCampaign(accountId, false, 1, 2).Select(c => c.CampaignId));
            Assert.Equal(templates.Take(2), EmailCampaign.RetrieveTemplates(accountId, 0, false, 0, 2).Select(t => t.TemplateId));
            Assert.Equal(bodies.Skip(1).Take(1), EmailCampaign.RetrieveEmailBodies(accountId, false, 1, 1).Select(b => b.BodyId));
            Assert.Empty(EmailCampaign.RetrieveEmailCampaign(accountId, false, 5, 2));
        }

        /// <summary>
        /// A template saved with account 0 shows only when the include-public flag is true, and the
        /// by-id lookup finds it from any account. Deleted templates and other accounts' templates
        /// never appear. The DAL's id-only lookup takes no account and returns the account's own
        /// template.
        /// </summary>
        [Fact]
        public void PublicTemplatesAreListedAndFoundOnlyWhereAskedForAndDeletedOnesNever()
        {
            int accountId = Db.NewId(), otherAccount = Db.NewId();
            int own = EmailCampaign.CreateTemplate(Template(accountId, "Own " + accountId, 1));
            int shared = EmailCampaign.CreateTemplate(Template(0, "Public " + accountId, 1));
            int deleted = EmailCampaign.CreateTemplate(Template(accountId, "Deleted " + accountId, 2));
            int others = EmailCampaign.CreateTemplate(Template(otherAccount, "Other " + accountId, 1));

            Assert.True(EmailCampaign.UpdateTemplateStatus(deleted, (int)EmailTemplateStatus.Deleted));
            Assert.False(EmailCampaign.UpdateTemplateStatus(Db.NewId(), (int)EmailTemplateStatus.Deleted));
            Assert.Equal(own, EmailCampaign.AddUpdateTemplate(Template(accountId, "Own, renamed", 1, 0, own)));
            // Another account updating own gets 0, and the rename made just above survives.
            Assert.Equal(0, EmailCampaign.AddUpdateTemplate(Template(otherAccount, "Hijack", 1, 0, own)));

            Assert.Equal(new[] { own }, EmailCampaign.RetrieveTemplates(accountId, 0, false, 0, 100).Select(t => t.TemplateId));
            // The page is large because every test's account-0 templates land in the same list,
            // and a small page could leave this test's one out.
            var withPublic = EmailCampaign.RetrieveTemplates(accountId, 0, true, 0, 10000).Select(t => t.TemplateId).ToList();
            Assert.Contains(shared, withPublic);
            Assert.DoesNotContain(deleted, withPublic);
            Assert.DoesNotContain(others, withPublic);
            Assert.Equal("Own, renamed", EmailCampaign.RetrieveEmailTemplateById(accountId, own).Name);
            Assert.Equal(shared, EmailCampaign.RetrieveEmailTemplateById(accountId, shared).TemplateId);
            Assert.Equal(0, EmailCampaign.RetrieveEmailTemplateById(otherAccount, own).TemplateId);
            Assert.Equal(own, new EmailCampaignDal().RetrieveEmailTemplateById(own).TemplateId);
        }

        /// <summary>
        /// Bodies keep their author, EDM ids and a 6000-character body; checking the length shows
        /// nothing is cut short. AuthorName reads back as the member's first and last names joined
        /// by a space. A Deleted body leaves the default list but appears with the flag set, and an
        /// unknown id reads back as BodyId 0.
        /// </summary>
        [Fact]
        public void BodiesAreStoredWithTheirAuthorAndADeletedOneIsListedOnlyWhenAskedFor()
        {
            int accountId = Db.NewId();
            int author = Db.Member(accountId, "Ana", "Ruiz");
            int welcome = EmailCampaign.AddUpdateEmailBody(new EmailBodyContainer
            {
                AccountId = accountId, Name = "Welcome", Status = 1, AuthorId = author, EdmProjectId = "p-1", EdmId = "e-1", Body = new string('w', 6000)
            });
            int recall = EmailCampaign.AddUpdateEmailBody(new EmailBodyContainer { AccountId = accountId, Name = "Recall", Status = 1, AuthorId = author });
            var dal = new EmailCampaignDal();

            Assert.True(dal.UpdateEmailBodyStatus(recall, (int)EmailTemplateStatus.Deleted));
            Assert.False(dal.UpdateEmailBodyStatus(Db.NewId(), (int)EmailTemplateStatus.Deleted));

            // The instance method reads one body by id alone. CreateDate is expected to be filled
            // on insert, so it must not read back as DateTime.MinValue.
            var stored = new EmailCampaign().RetrieveEmailBodyById(welcome);
            Assert.Equal((welcome, accountId, "Welcome", 1, author, "Ana Ruiz", "p-1", "e-1", 6000),
                (stored.BodyId, stored.AccountId, stored.Name, stored.Status, stored.AuthorId, stored.AuthorName, stored.EdmProjectId, stored.EdmId, stored.Body.Length));
            Assert.NotEqual(DateTime.MinValue, stored.CreateDate);
            Assert.Equal(new[] { welcome }, EmailCampaign.RetrieveEmailBodies(accountId, false, 0, 10).Select(b => b.BodyId));
            Assert.Equal(new[] { welcome, recall }, dal.RetrieveAllEmailBodies(accountId, true, 0, 10).Select(b => b.BodyId));
            Assert.Equal((int)EmailTemplateStatus.Deleted, dal.RetrieveEmailBody(accountId, recall).Status);
            Assert.Equal(0, new EmailCampaign().RetrieveEmailBodyById(Db.NewId()).BodyId);
        }

        /// <summary>
        /// The DAL's own calls take an EmailCampaign object and plain ids instead of containers. A
        /// campaign saved without dates reads back with expiration DateTime.MinValue. A disabled
        /// campaign still appears with the include-deleted flag false.
        /// </summary>
        [Fact]
        public void TheDalStoresCampaignsTemplatesAndAttachmentsThroughTheStatics()
        {
            int accountId = Db.NewId();
            var dal = new EmailCampaignDal();
            int campaign = dal.AddUpdateEmailCampaign(new EmailCampaign { AccountId = accountId, Name = "Dal", Status = 1, TypeId = 1 });
            int template = EmailCampaign.CreateTemplate(Template(accountId, "Dal template", 1));
            int other = EmailCampaign.CreateTemplate(Template(accountId, "Other template", 2));

            Assert.True(dal.AddTemplateToCampaign(campaign, template));
            Assert.False(dal.AddTemplateToCampaign(campaign, template));
            Assert.True(dal.UpdateEmailCampaignStatus(campaign, (int)EmailCampaignStatus.Disabled));
            Assert.True(dal.UpdateEmailTemplateStatus(other, (int)EmailTemplateStatus.Disabled));
            // This call stores an EmailAttachment row and returns its positive id. The columns are
            // then read with raw SQL, joined by a pipe.
            int attachment = dal.AddUpdateEmailTemplate(new EmailAttachment { AccountId = accountId, FileId = 5, FileName = "a.pdf", FileLocation = "http://cdn/a.pdf" });

            var stored = dal.RetrieveEmailCampaignById(accountId, campaign);
            Assert.Equal(("Dal", (int)EmailCampaignStatus.Disabled, 1, DateTime.MinValue), (stored.Name, stored.Status, stored.TemplateCount, stored.ExpirationDate));
            Assert.Equal(new[] { campaign }, dal.RetrieveEmailCampaigns(accountId, false, 0, 10).Select(c => c.CampaignId));
            Assert.Equal(new[] { template }, dal.RetrieveEmailTemplatesByCampaign(accountId, campaign, 0, 10).Select(t => t.TemplateId));
            // Only the first template is linked, yet the all-templates list holds both in sort
            // order. The one set to Disabled reads back with status 0.
            Assert.Equal(new[] { (template, 1), (other, 0) }, dal.RetrieveAllEmailTemplates(accountId, false, 0, 10).Select(t => (t.TemplateId, t.Status)));
            Assert.True(attachment > 0);
            Assert.Equal($"{accountId}|5|a.pdf|http://cdn/a.pdf",
                Db.Read("SELECT CONCAT_WS('|', intAccountId, intFileId, strFileName, strFileLocation) FROM EmailAttachment WHERE intAttachmentId = @id", ("@id", attachment)));
        }
    }
}
