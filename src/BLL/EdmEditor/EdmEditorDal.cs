/*
 * Implements IEdmEditorDal by forwarding each call unchanged to the static EdmEditor methods,
 * which in turn call DAL.SiteProvider.EdmEditor. The class holds no state and adds no checks or
 * conversion, so arguments and return values pass through exactly as given.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.EdmEditor
{
    public class EdmEditorDal : IEdmEditorDal
    {
        /// <summary>
        /// The interface name PersistEdmAccount maps to EdmEditor.PersistAccount, and the DAL's int
        /// result is returned as is.
        /// </summary>
        public int PersistEdmAccount(DAL.EdmEditorAccountContainer edm)
        {
            return EdmEditor.PersistAccount(edm);
        }

        public DAL.EdmEditorAccountContainer RetrieveByAccountId(int accountId)
        {
            return EdmEditor.RetrieveByAccountId(accountId);
        }

        public DAL.EdmEditorAccountContainer RetrieveByAccountName(string edmAccountName)
        {
            return EdmEditor.RetrieveByAccountName(edmAccountName);
        }

        /// <summary>
        /// Returns nothing, so callers get no confirmation that the token and expiry were saved.
        /// </summary>
        public void PersistAuthToken(int accountId, string authToken, DateTime expiry)
        {
            EdmEditor.PersistAuthToken(accountId, authToken, expiry);
        }

        /// <summary>
        /// Template lookups return DAL containers directly, not business objects.
        /// </summary>
        public List<DAL.TemplateEmailContainer> RetrieveEmailTemplatesByAccountId(int accountId)
        {
            return EdmEditor.RetrieveEmailTemplatesByAccountId(accountId);
        }

        public DAL.TemplateEmailContainer RetrieveEmailTemplatesById(int templateId)
        {
            return EdmEditor.RetrieveEmailTemplatesById(templateId);
        }

        public List<DAL.TemplateEmailAttachmentContainer> RetrieveEmailAttachmentsByTemplateId(int templateId)
        {
            return EdmEditor.RetrieveEmailAttachmentsByTemplateId(templateId);
        }

        public int AddEditEmailTemplates(int userId, DAL.TemplateEmailContainer container)
        {
            return EdmEditor.AddEditEmailTemplates(userId, container);
        }

        public int AddEditEmailTemplatesAttachment(DAL.TemplateEmailAttachmentContainer container)
        {
            return EdmEditor.AddEditEmailTemplatesAttachment(container);
        }

        public int DeleteEmailTemplates(int userId, int templateId)
        {
            return EdmEditor.DeleteEmailTemplates(userId, templateId);
        }

        /// <summary>
        /// Goes through EdmEditor.PersistEdmEditorEmail, which calls the DAL method named
        /// PersistEmail.
        /// </summary>
        public int PersistEdmEditorEmail(DAL.EdmEditorEmailContainer edm)
        {
            return EdmEditor.PersistEdmEditorEmail(edm);
        }
    }
}
