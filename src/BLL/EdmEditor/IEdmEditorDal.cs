/*
 * Declares the status and style enums for EDM editor accounts, users and editors, and the
 * data-access contract that loads an account by id or name, manages its email templates and their
 * attachments, and persists accounts, auth tokens with an expiry, and editor emails.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.EdmEditor {
    public enum EdmEditorAccountStatus {
        Pending,
        Active,
        CanceledAccount,
        DeletedAccount
    }

    public enum EdmEditorUserStatus {
        Pending,
        Active,
        CanceledAccount,
        DeletedAccount
    }

    /// <summary>
    /// Enabled is 0, Disabled 1, CanceledAccount 2 and DeletedAccount 3. The two status enums above
    /// count the same way from Pending, but each is its own type, so moving between them needs a
    /// cast.
    /// </summary>
    public enum EdmEditorStatus {
        Enabled,
        Disabled,
        CanceledAccount,
        DeletedAccount
    }

    public enum EdmEditorStyleTypes {
        Default
    }

    public interface IEdmEditorDal {
        EdmEditorAccountContainer RetrieveByAccountId(int accountId);
        List<TemplateEmailContainer> RetrieveEmailTemplatesByAccountId(int accountId);
        TemplateEmailContainer RetrieveEmailTemplatesById(int templateId);
        List<TemplateEmailAttachmentContainer> RetrieveEmailAttachmentsByTemplateId(int templateId);
        int AddEditEmailTemplates(int userId, TemplateEmailContainer container);
        int AddEditEmailTemplatesAttachment(TemplateEmailAttachmentContainer container);
        int DeleteEmailTemplates(int userId, int templateId);
        EdmEditorAccountContainer RetrieveByAccountName(string edmAccountName);
        int PersistEdmAccount(EdmEditorAccountContainer edm);
        void PersistAuthToken(int accountId, string authToken, DateTime expiry);
        int PersistEdmEditorEmail(EdmEditorEmailContainer edm);
    }
}
