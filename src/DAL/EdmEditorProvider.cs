/*
 * Declares the abstract data-access contract for the EDM editor: accounts, auth tokens, email
 * templates with their attachments, and emails. A concrete subclass is chosen at runtime by the
 * type name in the EdmEditor configuration section. It is reached through the static Instance
 * property, which builds it on the first read and then reuses it. The base constructor loads
 * connection and caching settings before the subclass constructor runs. The protected mappers turn
 * IDataReader rows into containers: the collection mappers drive reader.Read() themselves, while
 * the single-row mappers expect the reader to already sit on a row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PELVELIN.DAL;


namespace PELVELIN.DAL
{
    public abstract class EdmEditorProvider : DataAdapter
    {
        #region Singleton Instance and Constructor

        /// <summary>
        /// Stays null until the first Instance read, then holds the one provider every caller
        /// shares.
        /// </summary>
        private static EdmEditorProvider instance = null;

        public abstract int PersistAccount(EdmEditorAccountContainer container);
        public abstract EdmEditorAccountContainer RetrieveByAccountId(int accountId);
        public abstract EdmEditorAccountContainer RetrieveByAccountName(string edmAccountName);
        public abstract int PersistAuthToken(int accountId, string authToken, DateTime expiry);
        public abstract List<TemplateEmailContainer> RetrieveEmailTemplatesByAccountId(int accountId);
        public abstract TemplateEmailContainer RetrieveEmailTemplatesById(int templateId);
        /// <summary>
        /// Attachment rows are mapped on their own by
        /// GetEmailTemplatesAttachmentContainerFromDataReader; templates from the template mapper
        /// arrive with an empty Attachments list.
        /// </summary>
        public abstract List<TemplateEmailAttachmentContainer> RetrieveEmailAttachmentsByTemplateId(int templateId);
        public abstract int AddEditEmailTemplates(int userId, TemplateEmailContainer container);
        public abstract int AddEditEmailTemplatesAttachment(TemplateEmailAttachmentContainer container);
        public abstract int DeleteEmailTemplates(int userId, int templateId);
        public abstract int PersistEmail(EdmEditorEmailContainer container);



        public static EdmEditorProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    // Type.GetType must resolve the configured name, usually assembly-qualified
                    // for a type in another assembly. If it returns null, Activator.CreateInstance
                    // throws ArgumentNullException, and an object that is not an EdmEditorProvider
                    // fails the cast with InvalidCastException. The type also needs a public
                    // parameterless constructor.
                    instance = (EdmEditorProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.EdmEditor.ProviderType));
                    return instance;
                }
                else
                {
                    // Later reads return the same object, so connection and caching settings are
                    // fixed after the first creation.
                    return instance;
                }
            }
        }

        public EdmEditorProvider()
        {
            // Runs before any subclass constructor body, so a concrete provider can rely on these
            // values. They come from the Account settings section, while the provider type itself
            // comes from the EdmEditor section.
            this.ConnectionString = ConfigManager.Settings.Account.ConnectionString;
            this.EnableCaching = ConfigManager.Settings.Account.EnableCaching;
            this.CacheDuration = ConfigManager.Settings.Account.CacheDuration;
        }

        #endregion

        #region Methods needed to map data reader results to our container
        /// <summary>
        /// Maps only the reader's current row and never calls Read, so the caller must have
        /// advanced the reader first. EdmStatusId is not read from any column; every mapped user
        /// gets -1.
        /// </summary>
        protected virtual EdmEditorUserContainer GetEdmEditorUserContainerFromDataReader(IDataReader reader)
        {
            return new EdmEditorUserContainer()
            {
                AccountId = GetInteger(reader, "AccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                StatusId = GetInteger(reader, "StatusId"),
                ApiKey = GetString(reader, "ApiKey"),
                MagicWord = GetString(reader, "MagicWord"),
                EdmStatusId = -1,
                UserName = GetString(reader, "UserName"),
                AuthToken = GetString(reader, "AuthToken"),
                CreateDate = GetDateTime(reader, "CreateDate"),
                TokenExpiry = GetDateTime(reader, "TokenExpiry")
            };
        }

        /// <summary>
        /// Loops until Read returns false, so a result with no rows yields an empty list rather
        /// than null. The reader is left at its end, and nothing here closes it.
        /// </summary>
        protected virtual List<EdmEditorUserContainer> GetEdmEditorUserContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EdmEditorUserContainer> returnList = new List<EdmEditorUserContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEdmEditorUserContainerFromDataReader(reader));
            }

            return returnList;
        }

        /// <summary>
        /// AccountName is read from strNameOfPractice, the same column the user and email mappers
        /// use. Enabled is the only value in these mappers read with GetBoolean.
        /// </summary>
        protected virtual EdmEditorAccountContainer GetEdmEditorAccountContainerFromDataReader(IDataReader reader)
        {
            return new EdmEditorAccountContainer()
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                Enabled = GetBoolean(reader, "Enabled"),
                EdmName = GetString(reader, "EdmName"),
                AuthToken = GetString(reader, "AuthToken"),
                AuthTokenExpiry = GetDateTime(reader, "AuthTokenExpiry"),
                LastLogin = GetDateTime(reader, "LastLogin"),
                CreateDate = GetDateTime(reader, "CreateDate")
                
            };
        }

        /// <summary>
        /// Each row becomes one container, kept in the order the reader returns them.
        /// </summary>
        protected virtual List<EdmEditorAccountContainer> GetEdmEditorAccountContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EdmEditorAccountContainer> returnList = new List<EdmEditorAccountContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEdmEditorAccountContainerFromDataReader(reader));
            }

            return returnList;
        }

        /// <summary>
        /// AccountId comes from intAccountId here, while the user and account mappers read an
        /// AccountId column. DefaultSubjectLine is filled from Subject. EmailId and Body are never
        /// assigned, so they stay 0 and null.
        /// </summary>
        protected virtual EdmEditorEmailContainer GetEdmEditorEmailContainerFromDataReader(IDataReader reader)
        {
            return new EdmEditorEmailContainer()
            {
                AccountId = GetInteger(reader, "intAccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                StatusId = GetInteger(reader, "StatusId"),
                EmailName = GetString(reader, "EmailName"),
                DefaultSubjectLine = GetString(reader, "Subject"),
                EdmTemplateId = GetInteger(reader, "EdmTemplateId"),
                CreatedById = GetInteger(reader, "CreatedById"),
                UpdatedById = GetInteger(reader, "UpdatedById"),
                LastUpdate = GetDateTime(reader, "LastUpdate"),
                CreateDate = GetDateTime(reader, "CreateDate")
            };
        }

        protected virtual List<EdmEditorEmailContainer> GetEdmEditorEmailContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EdmEditorEmailContainer> returnList = new List<EdmEditorEmailContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEdmEditorEmailContainerFromDataReader(reader));
            }

            return returnList;
        }

        /// <summary>
        /// Each template in the list gets its own fresh, empty Attachments list; no attachment data
        /// comes from this reader.
        /// </summary>
        protected virtual List<TemplateEmailContainer> GetEmailTemplatesContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TemplateEmailContainer> returnList = new List<TemplateEmailContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEmailTemplatesContainerFromDataReader(reader));
            }

            return returnList;
        }


        /// <summary>
        /// Id is filled from the TemplateId column. The update and delete dates, ids and names are
        /// read for every row, so a template never updated or deleted gets whatever GetDateTime,
        /// GetInteger and GetString return for an empty column. Attachments starts empty so callers
        /// can add to it without a null check.
        /// </summary>
        protected virtual TemplateEmailContainer GetEmailTemplatesContainerFromDataReader(IDataReader reader)
        {
            return new TemplateEmailContainer()
            {
                Id = GetInteger(reader, "TemplateId"),
                AccountId = GetInteger(reader, "AccountId"),
                TemplateName = GetString(reader, "TemplateName"),
                Subject = GetString(reader, "Subject"),
                HtmlBody = GetString(reader, "HtmlBody"),
                Description = GetString(reader, "Description"),
                SignatureId = GetInteger (reader, "SignatureId"),
                EdmId = GetString(reader, "EdmId"),              
                CreateDate = GetDateTime(reader, "CreatedDate"),
                UpdateDate = GetDateTime(reader, "UpdatedDate"),
                DeleteDate = GetDateTime(reader, "DeletedDate"),
                CreateById = GetInteger(reader, "CreatedbyId"),
                UpdateById = GetInteger(reader, "UpdatedById"),
                DeleteById = GetInteger(reader, "DeletedById"),
                CreatedByName = GetString(reader, "CreateName"),
                UpdatedByName = GetString(reader, "UpdateName"),
                DeletedByName = GetString(reader, "DeleteName"),
                Attachments = new List < TemplateEmailAttachmentContainer>()
    };
        }

        /// <summary>
        /// Zero rows give an empty list; rows are added in reader order.
        /// </summary>
        protected virtual List<TemplateEmailAttachmentContainer> GetEmailTemplatesAttachmentContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TemplateEmailAttachmentContainer> returnList = new List<TemplateEmailAttachmentContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEmailTemplatesAttachmentContainerFromDataReader(reader));
            }

            return returnList;
        }


        /// <summary>
        /// Id comes from AttachmentId and Url from AttachmentUrl. Like the other single-row
        /// mappers, it reads the current row without advancing.
        /// </summary>
        protected virtual TemplateEmailAttachmentContainer GetEmailTemplatesAttachmentContainerFromDataReader(IDataReader reader)
        {
            return new TemplateEmailAttachmentContainer()
            {
                Id = GetInteger(reader, "AttachmentId"),
                AccountId = GetInteger(reader, "AccountId"),
                TemplateId = GetInteger(reader, "TemplateId"),
                Url = GetString(reader, "AttachmentUrl"),              
                StatusId = GetInteger(reader, "StatusId")
            };
        }
        #endregion
    }
}
