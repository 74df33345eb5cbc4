/*
 * Tests the online scheduling layer's form templates and form designs against the database. Each
 * test creates rows through the CreateUpdate methods, which return the new id, then reads them
 * back by id and by account and compares every stored field. Passing an existing Id to the same
 * call updates that row and returns its id, and the status updates return true only when a row
 * matched. Each test uses its own account ids from Db.NewId, so the by-account lists hold only
 * that test's rows, in creation order.
 */
using System.Linq;
using PELVELIN.BLL.OnlineScheduling;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class OnlineSchedulingTests
    {
        /// <summary>
        /// Every text field is derived from name, so the assertions can tell templates apart. A
        /// designId of 0 is the default and gives a template with no design.
        /// </summary>
        static OnlineFormTemplateContainer Template(int accountId, string name, long designId = 0)
        {
            return new OnlineFormTemplateContainer
            {
                AccountId = accountId, DisplayName = name, KnownDomains = "example.com", PrimaryColor = "#112233",
                SecondaryColor = "#445566", BackgroundColor = "#ffffff", FontColor = "#000000",
                ThankYouMessage = "Thanks, " + name, TransactionKey = "key-" + name, FormDesignId = designId
            };
        }

        [Fact]
        public void TemplatesAreCreatedAndReadBackByIdAndAccount()
        {
            int accountId = Db.NewId();
            long designId = Db.NewId();
            // The two templates under this account are created in this order, and the by-account
            // list is expected in the same order.
            int first = OnlineScheduling.OnlineFormTemplateCreateUpdate(Template(accountId, "Consult", designId));
            int second = OnlineScheduling.OnlineFormTemplateCreateUpdate(Template(accountId, "Follow-up"));
            // This template goes under a different account, so it must not appear in this
            // account's list.
            OnlineScheduling.OnlineFormTemplateCreateUpdate(Template(Db.NewId(), "Other"));

            var byId = OnlineScheduling.OnlineFormTemplateById(first);
            // A new template is expected to start with status Live. The template Id is a long, so
            // it is cast to int to compare it with the id that CreateUpdate returns.
            Assert.Equal((first, accountId, "Consult", "key-Consult", designId, (int)FormTemplateStatus.Live),
                ((int)byId.Id, byId.AccountId, byId.DisplayName, byId.TransactionKey, byId.FormDesignId, byId.StatusId));
            Assert.Equal(("example.com", "Thanks, Consult", "#ffffff", "#000000", "#112233", "#445566"),
                (byId.KnownDomains, byId.ThankYouMessage, byId.BackgroundColor, byId.FontColor, byId.PrimaryColor, byId.SecondaryColor));
            var all = OnlineScheduling.OnlineFormTemplatesByAccountId(accountId);
            Assert.Equal(new long[] { first, second }, all.Select(t => t.Id));
            Assert.Equal(new[] { "Consult", "Follow-up" }, all.Select(t => t.DisplayName));
        }

        [Fact]
        public void ATemplateWithAnIdIsUpdatedAndItsStatusChanged()
        {
            int accountId = Db.NewId();
            int id = OnlineScheduling.OnlineFormTemplateCreateUpdate(Template(accountId, "Draft"));
            var edit = Template(accountId, "Final");
            // Setting Id makes CreateUpdate update the existing row instead of inserting a new
            // one.
            edit.Id = id;

            Assert.Equal(id, OnlineScheduling.OnlineFormTemplateCreateUpdate(edit));
            Assert.True(OnlineScheduling.OnlineFormTemplateUpdateStatus(id, (int)FormTemplateStatus.Disabled));
            // An id with no matching row makes the status update return false.
            Assert.False(OnlineScheduling.OnlineFormTemplateUpdateStatus(Db.NewId(), (int)FormTemplateStatus.Disabled));

            // Single fails if the edit inserted a second row, so this proves the call updated in
            // place.
            var stored = OnlineScheduling.OnlineFormTemplatesByAccountId(accountId).Single();
            Assert.Equal((id, "Final", (int)FormTemplateStatus.Disabled), ((int)stored.Id, stored.DisplayName, stored.StatusId));
            var missing = OnlineScheduling.OnlineFormTemplateById(Db.NewId());
            // A lookup on an unknown id returns an empty container with Id 0 and null fields, not
            // a null reference.
            Assert.Equal((0L, null), (missing.Id, missing.DisplayName));
        }

        [Fact]
        public void DesignsAreCreatedUpdatedAndReadBackByIdAndAccount()
        {
            int accountId = Db.NewId();
            int first = OnlineScheduling.OnlineFormDesignCreateUpdate(new OnlineFormDesignContainer
            {
                AccountId = accountId, Name = "Classic", HtmlTemplate = "<form/>", CssTemplate = "form{}", JavascriptTemplate = "go();"
            });
            // This design leaves CSS and JavaScript unset. The update below must still change its
            // HTML.
            int second = OnlineScheduling.OnlineFormDesignCreateUpdate(new OnlineFormDesignContainer { AccountId = accountId, Name = "Modern", HtmlTemplate = "<div/>" });
            int updated = OnlineScheduling.OnlineFormDesignCreateUpdate(new OnlineFormDesignContainer
            {
                Id = second, AccountId = accountId, Name = "Modern", HtmlTemplate = "<section/>", CssTemplate = "section{}"
            });

            // An update with an Id returns that same id rather than a new one.
            Assert.Equal(second, updated);
            var design = OnlineScheduling.OnlineDesignById(first);
            Assert.Equal((first, accountId, "Classic", "<form/>", "form{}", "go();", (int)OnlineFormDesignStatus.Live),
                (design.Id, design.AccountId, design.Name, design.HtmlTemplate, design.CssTemplate, design.JavascriptTemplate, design.StatusId));
            var all = OnlineScheduling.OnlineDesignByAccountId(accountId);
            Assert.Equal(new[] { first, second }, all.Select(d => d.Id));
            // The list shows the updated HTML for the second design, which confirms no extra row
            // was added.
            Assert.Equal(new[] { "<form/>", "<section/>" }, all.Select(d => d.HtmlTemplate));
            Assert.Equal(new[] { "Classic", "Modern" }, all.Select(d => d.Name));
        }

        [Fact]
        public void ADesignCanBeHiddenAndAnUnknownDesignIsEmpty()
        {
            int accountId = Db.NewId();
            // The design is created with only an account and HTML, and no name.
            int id = OnlineScheduling.OnlineFormDesignCreateUpdate(new OnlineFormDesignContainer { AccountId = accountId, HtmlTemplate = "<p/>" });

            Assert.True(OnlineScheduling.OnlineFormDesignUpdateStatus(id, (int)OnlineFormDesignStatus.Hidden));
            Assert.False(OnlineScheduling.OnlineFormDesignUpdateStatus(Db.NewId(), (int)OnlineFormDesignStatus.Hidden));

            Assert.Equal((int)OnlineFormDesignStatus.Hidden, OnlineScheduling.OnlineDesignById(id).StatusId);
            // As with templates, an unknown design id yields a container with Id 0, and an account
            // with no designs yields an empty list.
            Assert.Equal(0, OnlineScheduling.OnlineDesignById(Db.NewId()).Id);
            Assert.Empty(OnlineScheduling.OnlineDesignByAccountId(Db.NewId()));
        }
    }
}
