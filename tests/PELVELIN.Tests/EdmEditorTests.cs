/*
 * Exercises the eDM editor's BLL and DAL against a live database: editor accounts with their login
 * token, editor emails keyed by account and email name, and email templates with their attachments
 * and deletion. Each test takes fresh ids from Db.NewId, or a new Account row, so its rows don't
 * collide with other tests' rows. It writes through EdmEditor or EdmEditorDal, then reads back
 * through both layers and compares tuples of fields. Member rows from Db.Member supply the
 * creator, editor and deleter names that template reads are expected to join in. Lookups by an
 * unknown id are expected to return an empty container with Id 0, or an empty list.
 */
using System;
using System.Linq;
using PELVELIN.BLL.EdmEditor;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class EdmEditorTests
    {
        /// <summary>
        /// Builds a template whose subject, body and eDM id all derive from name. For name "Recall"
        /// the row is expected to read back "Recall subject", "&lt;p&gt;Recall&lt;/p&gt;" and
        /// "edm-Recall". An id of 0 adds a new row, while a nonzero id edits that row.
        /// </summary>
        static TemplateEmailContainer Template(int accountId, string name, int id = 0)
        {
            return new TemplateEmailContainer
            {
                Id = id, AccountId = accountId, TemplateName = name, Subject = name + " subject", HtmlBody = "<p>" + name + "</p>",
                SignatureId = 3, EdmId = "edm-" + name
            };
        }

        [Fact]
        public void EditorAccountsAreFoundByAccountAndNameAndKeepTheirLoginToken()
        {
            // A real Account row is needed here because the stored account's AccountName comes
            // from its practice name. The other tests use bare NewId values as account ids.
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@name)", ("@name", "Lakeside Dermatology"));
            string name = "lakeside-" + accountId, other = "other-" + accountId;
            int id = EdmEditor.PersistAccount(new EdmEditorAccountContainer { AccountId = accountId, EdmName = name, Enabled = true });
            // The second account is persisted without Enabled or a token, so the by-name lookup
            // below expects the defaults: false, an empty token and DateTime.MinValue for the last
            // login.
            int otherId = EdmEditor.PersistAccount(new EdmEditorAccountContainer { AccountId = Db.NewId(), EdmName = other });
            DateTime expiry = new DateTime(2031, 5, 6, 7, 8, 9);
            // The token is set by a separate call keyed by account id, and the read-back expects
            // it and its expiry on the same record.
            EdmEditor.PersistAuthToken(accountId, "token-" + accountId, expiry);

            var stored = EdmEditor.RetrieveByAccountId(accountId);
            Assert.Equal((id, accountId, "Lakeside Dermatology", name, true, "token-" + accountId, expiry),
                (stored.Id, stored.AccountId, stored.AccountName, stored.EdmName, stored.Enabled, stored.AuthToken, stored.AuthTokenExpiry));
            // The test never supplies these timestamps, so only that they are set is checked.
            Assert.NotEqual(DateTime.MinValue, stored.LastLogin);
            Assert.NotEqual(DateTime.MinValue, stored.CreateDate);
            // Reads through the DAL directly, while the next test looks up by name through the
            // BLL, so both layers are covered.
            var byName = new EdmEditorDal().RetrieveByAccountName(other);
            Assert.Equal((otherId, false, "", DateTime.MinValue), (byName.Id, byName.Enabled, byName.AuthToken, byName.LastLogin));
        }

        [Fact]
        public void PersistingTheAccountAgainEditsItsLoginAndLookupsThatFindNothingAreEmpty()
        {
            int accountId = Db.NewId();
            int id = EdmEditor.PersistAccount(new EdmEditorAccountContainer { AccountId = accountId, EdmName = "first-" + accountId, Enabled = true });

            // Persisting again for the same account is expected to return the same id and
            // overwrite the name. Enabled is left false here, and the read-back shows it reset
            // rather than kept.
            Assert.Equal(id, new EdmEditorDal().PersistEdmAccount(new EdmEditorAccountContainer { AccountId = accountId, EdmName = "second-" + accountId }));

            var stored = EdmEditor.RetrieveByAccountId(accountId);
            Assert.Equal(("second-" + accountId, false), (stored.EdmName, stored.Enabled));
            // After the rename, the old name finds nothing, and like an unknown account id it
            // gives an empty record with Id 0.
            Assert.Equal(0, EdmEditor.RetrieveByAccountName("first-" + accountId).Id);
            Assert.Equal(0, EdmEditor.RetrieveByAccountId(Db.NewId()).Id);
        }

        [Fact]
        public void EditorEmailsAreAddedAndEditedByAccountAndName()
        {
            int accountId = Db.NewId();
            var dal = new EdmEditorDal();
            // Emails are matched by account and EmailName: the third call reuses "Welcome", so it
            // edits the first row instead of adding a third.
            int welcome = EdmEditor.PersistEdmEditorEmail(new EdmEditorEmailContainer { AccountId = accountId, EmailName = "Welcome", EdmTemplateId = 11, DefaultSubjectLine = "Hi" });
            int promo = dal.PersistEdmEditorEmail(new EdmEditorEmailContainer { AccountId = accountId, EmailName = "Promo", EdmTemplateId = 12, DefaultSubjectLine = "Sale" });
            int edited = dal.PersistEdmEditorEmail(new EdmEditorEmailContainer { AccountId = accountId, EmailName = "Welcome", EdmTemplateId = 13, DefaultSubjectLine = "Hello" });

            // Besides the order, this check proves welcome is a real id rather than 0.
            Assert.True(welcome > 0 && promo > welcome);
            Assert.Equal(welcome, edited);
            // Fields are read with raw SQL joined by '|' through CONCAT_WS, because no BLL call of
            // this area reads an editor email back.
            Assert.Equal("13|Hello", Db.Read("SELECT CONCAT_WS('|', EdmTemplateId, Subject) FROM EdmEditorEmail WHERE EmailId = @id", ("@id", welcome)));
            Assert.Equal($"{accountId}|Promo|12|Sale",
                Db.Read("SELECT CONCAT_WS('|', AccountId, EmailName, EdmTemplateId, Subject) FROM EdmEditorEmail WHERE EmailId = @id", ("@id", promo)));
        }

        [Fact]
        public void TemplatesAndTheirAttachmentsAreStoredAndListedByAccount()
        {
            int accountId = Db.NewId();
            // Two members of the account, so the created-by and updated-by names can be told apart
            // after the edit below.
            int author = Db.Member(accountId, "Ana", "Ruiz"), editor = Db.Member(accountId, "Ben", "Cole");
            int welcome = EdmEditor.AddEditEmailTemplates(author, Template(accountId, "Welcome"));
            int recall = EdmEditor.AddEditEmailTemplates(author, Template(accountId, "Recall"));
            // A template of another account, which must not show up in this account's list.
            EdmEditor.AddEditEmailTemplates(author, Template(Db.NewId(), "Elsewhere"));
            // Editing with the template's id returns that id. Editing the same id under another
            // account returns 0 and, as the checks below show, leaves the row unchanged.
            Assert.Equal(recall, EdmEditor.AddEditEmailTemplates(editor, Template(accountId, "Yearly recall", recall)));
            Assert.Equal(0, EdmEditor.AddEditEmailTemplates(editor, Template(Db.NewId(), "Hijack", recall)));
            int pdf = EdmEditor.AddEditEmailTemplatesAttachment(new TemplateEmailAttachmentContainer { AccountId = accountId, TemplateId = welcome, Url = "http://cdn/a.pdf", StatusId = 1 });
            int png = EdmEditor.AddEditEmailTemplatesAttachment(new TemplateEmailAttachmentContainer { AccountId = accountId, TemplateId = welcome, Url = "http://cdn/b.png", StatusId = 1 });
            // Passing Id edits the attachment in place: its URL and status change, and it keeps
            // its place in the list.
            Assert.Equal(png, EdmEditor.AddEditEmailTemplatesAttachment(new TemplateEmailAttachmentContainer { Id = png, AccountId = accountId, TemplateId = welcome, Url = "http://cdn/c.png", StatusId = 2 }));

            // Only this account's templates appear, in the order they were created, with the
            // edited name.
            Assert.Equal(new[] { "Welcome", "Yearly recall" }, EdmEditor.RetrieveEmailTemplatesByAccountId(accountId).Select(t => t.TemplateName));
            var stored = EdmEditor.RetrieveEmailTemplatesById(recall);
            // Description was never set, so it reads back as an empty string. The names come from
            // the author and editor Member rows.
            Assert.Equal((recall, accountId, "Yearly recall subject", "<p>Yearly recall</p>", "", 3, "edm-Yearly recall", "Ana Ruiz", "Ben Cole"),
                (stored.Id, stored.AccountId, stored.Subject, stored.HtmlBody, stored.Description, stored.SignatureId, stored.EdmId, stored.CreatedByName, stored.UpdatedByName));
            Assert.Equal((author, editor), (stored.CreateById, stored.UpdateById));
            var attachments = new EdmEditorDal().RetrieveEmailAttachmentsByTemplateId(welcome);
            Assert.Equal(new[] { (pdf, "http://cdn/a.pdf", 1), (png, "http://cdn/c.png", 2) }, attachments.Select(a => (a.Id, a.Url, a.StatusId)));
            Assert.All(attachments, a => Assert.Equal((accountId, welcome), (a.AccountId, a.TemplateId)));
            // Attachments belong to their template, so the recall template has none.
            Assert.Empty(EdmEditor.RetrieveEmailAttachmentsByTemplateId(recall));
        }

        [Fact]
        public void ADeletedTemplateLeavesTheAccountsListAndIsDeletedOnce()
        {
            int accountId = Db.NewId();
            int author = Db.Member(accountId, "Ana", "Ruiz");
            int keep = EdmEditor.AddEditEmailTemplates(author, Template(accountId, "Keep"));
            int drop = EdmEditor.AddEditEmailTemplates(author, Template(accountId, "Drop"));

            // Deleting reports 1 for the row it marks. A second delete of the same template and a
            // delete of an unknown id both report 0.
            Assert.Equal(1, EdmEditor.DeleteEmailTemplates(author, drop));
            Assert.Equal(0, new EdmEditorDal().DeleteEmailTemplates(author, drop));
            Assert.Equal(0, EdmEditor.DeleteEmailTemplates(author, Db.NewId()));

            Assert.Equal(new[] { keep }, EdmEditor.RetrieveEmailTemplatesByAccountId(accountId).Select(t => t.Id));
            // A deleted template still reads by id, with who deleted it and when, though it is
            // gone from the account list.
            var deleted = EdmEditor.RetrieveEmailTemplatesById(drop);
            Assert.Equal((drop, author, "Ana Ruiz"), (deleted.Id, deleted.DeleteById, deleted.DeletedByName));
            Assert.NotEqual(DateTime.MinValue, deleted.DeleteDate);
            Assert.Equal(0, EdmEditor.RetrieveEmailTemplatesById(Db.NewId()).Id);
            Assert.Empty(EdmEditor.RetrieveEmailTemplatesByAccountId(Db.NewId()));
        }
    }
}
