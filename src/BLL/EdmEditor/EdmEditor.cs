/*
 * Static entry point to DAL.SiteProvider.EdmEditor for email templates and their attachments, EDM
 * editor accounts, auth tokens and editor emails, plus mappers that copy DAL containers into
 * business objects. The data-access methods return DAL containers as they are, and only the
 * Get...FromContainer methods build EdmEditor, EdmEditorAccount or EdmEditorUser objects.
 * EdmEditorDal reaches the data store through these statics. An EdmEditor instance carries only
 * the five account and status properties that GetEdmEditorFromContainer fills.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.EdmEditor
{
    /// <summary>
    /// Inherits Settings and the CacheData helper from EdmEditorBase.
    /// </summary>
    public class EdmEditor : EdmEditorBase
    {
        #region Properties

        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public int StatusId { get; set; }
        public int EdmStatusId { get; set; }
        public int EdmUserStatusId { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The object initializer in GetEdmEditorFromContainer uses this parameterless constructor.
        /// </summary>
        public EdmEditor()
        {
            //Empty constructor.
        }

        #endregion Constructors

        #region Methods
        public static List<DAL.TemplateEmailContainer> RetrieveEmailTemplatesByAccountId(int accountId)
        {
            return DAL.SiteProvider.EdmEditor.RetrieveEmailTemplatesByAccountId(accountId);
        }

        public static DAL.TemplateEmailContainer RetrieveEmailTemplatesById(int templateId)
        {
            return DAL.SiteProvider.EdmEditor.RetrieveEmailTemplatesById(templateId);
        }

        public static List<DAL.TemplateEmailAttachmentContainer> RetrieveEmailAttachmentsByTemplateId(int templateId)
        {
            return DAL.SiteProvider.EdmEditor.RetrieveEmailAttachmentsByTemplateId(templateId);
        }

        public static int AddEditEmailTemplates(int userId, DAL.TemplateEmailContainer container)
        {
            return DAL.SiteProvider.EdmEditor.AddEditEmailTemplates(userId, container);
        }

        public static int AddEditEmailTemplatesAttachment(DAL.TemplateEmailAttachmentContainer container)
        {
            return DAL.SiteProvider.EdmEditor.AddEditEmailTemplatesAttachment(container);
        }

        public static int DeleteEmailTemplates(int userId, int templateId)
        {
            return DAL.SiteProvider.EdmEditor.DeleteEmailTemplates(userId, templateId);
        }

        public static int PersistAccount(DAL.EdmEditorAccountContainer edm)
        {
            return DAL.SiteProvider.EdmEditor.PersistAccount(edm);
        }

        public static DAL.EdmEditorAccountContainer RetrieveByAccountId(int accountId)
        {
            return DAL.SiteProvider.EdmEditor.RetrieveByAccountId(accountId);
        }

        public static DAL.EdmEditorAccountContainer RetrieveByAccountName(string edmAccountName)
        {
            return DAL.SiteProvider.EdmEditor.RetrieveByAccountName(edmAccountName);
        }

        /// <summary>
        /// Returns nothing, so a caller gets no value back that confirms the token and expiry were
        /// written.
        /// </summary>
        public static void PersistAuthToken(int accountId, string authToken, DateTime expiry)
        {
            DAL.SiteProvider.EdmEditor.PersistAuthToken(accountId, authToken, expiry);
        }

        /// <summary>
        /// The name differs from the DAL method: this calls DAL.SiteProvider.EdmEditor.PersistEmail
        /// and returns its int unchanged.
        /// </summary>
        public static int PersistEdmEditorEmail(DAL.EdmEditorEmailContainer edm)
        {
            return DAL.SiteProvider.EdmEditor.PersistEmail(edm);
        }


        /// <summary>
        /// Converts each container through GetEdmEditorFromContainer in input order. A null element
        /// becomes a null entry rather than being skipped, an empty list gives an empty list, and a
        /// null recordSet throws in the foreach.
        /// </summary>
        public static List<EdmEditor> GetEdmEditorCollectionFromContainerCollection(List<DAL.EdmEditorContainer> recordSet)
        {
            List<EdmEditor> returnList = new List<EdmEditor>();
            foreach(DAL.EdmEditorContainer cc in recordSet)
            {
                returnList.Add(GetEdmEditorFromContainer(cc));
            }
            return returnList;
        }

        public static EdmEditor GetEdmEditorFromContainer(DAL.EdmEditorContainer cc)
        {
            // A null container maps to null instead of an object with default values.
            if (cc == null) { return null; }

            // Copies the account id and name and the three status ids one to one, with no lookup
            // or conversion.
            var returnObject = new EdmEditor()
            {
                AccountId = cc.AccountId,
                AccountName = cc.AccountName,
                EdmStatusId =cc.EdmStatusId,
                StatusId = cc.StatusId,
                EdmUserStatusId = cc.EdmUserStatusId
            };
            return returnObject;
        }

        /// <summary>
        /// Same loop as the EdmEditor collection mapper: order is kept and null elements stay null.
        /// </summary>
        public static List<EdmEditorAccount> GetEdmEditorAccountCollectionFromContainerCollection(List<DAL.EdmEditorAccountContainer> recordSet)
        {
            List<EdmEditorAccount> returnList = new List<EdmEditorAccount>();
            foreach(DAL.EdmEditorAccountContainer cc in recordSet)
            {
                returnList.Add(GetEdmEditorAccountFromContainer(cc));
            }
            return returnList;
        }

        /// <summary>
        /// Copies all nine account fields, including AuthToken and AuthTokenExpiry, exactly as the
        /// container holds them.
        /// </summary>
        public static EdmEditorAccount GetEdmEditorAccountFromContainer(DAL.EdmEditorAccountContainer cc)
        {
            if (cc == null) { return null; }

            var returnObject = new EdmEditorAccount()
            {
                Id = cc.Id,
                AccountId = cc.AccountId,
                AccountName = cc.AccountName,
                EdmName = cc.EdmName,
                Enabled = cc.Enabled,
                AuthToken = cc.AuthToken,
                AuthTokenExpiry = cc.AuthTokenExpiry,
                LastLogin = cc.LastLogin,
                CreateDate = cc.CreateDate
            };
            return returnObject;
        }

        /// <summary>
        /// Same pattern again: each element goes through GetEdmEditorUserFromContainer, and a null
        /// element gives a null entry.
        /// </summary>
        public static List<EdmEditorUser> GetEdmEditorUserCollectionFromContainerCollection(List<DAL.EdmEditorUserContainer> recordSet)
        {
            List<EdmEditorUser> returnList = new List<EdmEditorUser>();
            foreach(DAL.EdmEditorUserContainer cc in recordSet)
            {
                returnList.Add(GetEdmEditorUserFromContainer(cc));
            }
            return returnList;
        }

        public static EdmEditorUser GetEdmEditorUserFromContainer(DAL.EdmEditorUserContainer cc)
        {
            if (cc == null) { return null; }

            // ApiKey, MagicWord and AuthToken are copied unchanged along with TokenExpiry and the
            // status ids.
            var returnObject = new EdmEditorUser()
            {
                AccountId = cc.AccountId,
                AccountName = cc.AccountName,
                UserName = cc.UserName,
                ApiKey = cc.ApiKey,
                MagicWord = cc.MagicWord,
                AuthToken = cc.AuthToken,
                TokenExpiry = cc.TokenExpiry,
                EdmStatusId = cc.EdmStatusId,
                StatusId = cc.StatusId,
                CreateDate = cc.CreateDate
            };
            return returnObject;
        }
        #endregion Methods
    }
}
