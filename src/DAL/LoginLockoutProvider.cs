using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Data access layer for Login Lockout specific data.  Part of the Data access layer
    /// hierarchy.
    /// </summary>
    /// <remarks>This class makes use of the abstract factory pattern to create
    /// the appropriate providers of concrete implementations.  These providers will retrieve
    /// the login lockout data from the background repository.  The base implementation
    /// relies on a Microsoft SQL Server repository but can be adapted to meet specific needs such
    /// as using Oracle or retreiving the data from an XML file.</remarks>
    public abstract class LoginLockoutProvider : DataAdapter
    {
        #region Static Members
        /// <summary>
        /// The provider instance is created on first use and cached for the life of the application
        /// domain; every caller shares it.
        /// </summary>
        private static LoginLockoutProvider instance = null;

        /// <summary>
        /// Singleton instance of the default concrete implementation.
        /// </summary>
        public static LoginLockoutProvider Instance
        {
            get
            {
                // This check and the assignment are not locked, so two first callers at once can
                // each create an instance; the later assignment wins.
                if (instance == null)
                {
                    // The configured provider type name is resolved by reflection; the type must
                    // derive from LoginLockoutProvider and have a public parameterless
                    // constructor, or the cast or creation throws.
                    instance = (LoginLockoutProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.LoginLockout.ProviderType));
                }

                return instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Hidden constructor.  This ensures that only a concrete version is created.
        /// </summary>
        public LoginLockoutProvider()
            : base() 
        {
            //  Set the connection string to the configured value.  The default
            //  or the override should have been set at the web.config level.
            ConnectionString = ConfigManager.Settings.Account.ConnectionString;

            //  Set the EnableCaching parameter to whatever was specified like 
            //  in the web.config file
            EnableCaching = ConfigManager.Settings.Account.EnableCaching;

            //  Set the CacheDuration parameter to whatever was specified in the
            //  web.config file
            CacheDuration = ConfigManager.Settings.Account.CacheDuration;
        }
        #endregion

        #region Abstract Methods
        /// <summary>
        /// Checks ip address, account id, and user id/email address to find out if they 
        /// are locked out from trying to login.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="emailAddress"></param>
        /// <param name="userId"></param>
        /// <param name="accountId"></param>
        /// <returns>
        /// True if it is locked, False if it is not locked.
        /// </returns>
        public abstract bool CheckLoginInformationForLockout(string ipAddress, string emailAddress, int userId, int accountId);

        /// <summary>
        /// Inserts a new lockout into the login lockout table.
        /// </summary>
        /// <param name="container"></param>
        /// <returns>
        /// True if the insert was successful
        /// </returns>
        public abstract bool LoginLockoutInsert(LoginLockoutInsertContainer container);

        /// <summary>
        /// Auto unlocks any lockouts unlocked for X amount of minutes.
        /// </summary>
        /// <param name="minutes"></param>
        public abstract void LoginLockoutAutoUnlock(int minutes);

        /// <summary>
        /// Updates anything in the login lockout table that uses this status.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public abstract void LoginLockoutUpdateStatus(LoginLockoutStatusUpdateContainer container);

        /// <summary>
        /// retrieves the login lockout details by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public abstract LoginLockoutDetailsContainer RetrieveById(int id);

        /// <summary>
        /// Retrieves a list of login lockout information by account id.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="statusId"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public abstract List<LoginLockoutDetailsContainer> RetrieveByAccountId(int accountId, int statusId, int pageIndex, int pageSize);

        /// <summary>
        /// Retrieves a list of login lockout information by status id.
        /// </summary>
        /// <param name="statusId"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public abstract List<LoginLockoutDetailsContainer> RetrieveByStatusId(int statusId, int pageIndex, int pageSize);

        /// <summary>
        /// Purges a login attempts row that is either locked or unlocked. 
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="emailAddress"></param>
        public abstract void LoginAttemptsPurged(string ipAddress, string emailAddress);

        /// <summary>
        /// Inserts a login attempts row or incrementally increases the times_attempted column by 1
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="emailAddress"></param>
        public abstract void LoginAttemptInsert(string ipAddress, string emailAddress);

        /// <summary>
        /// Checks login attempts table to determine if login attempts need to update.
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="emailAddress"></param>
        /// <returns></returns>
        public abstract LoginAttemptsContainer CheckLoginAttemptsInformation(string ipAddress, string emailAddress);
        #endregion

        #region Data Access Methods
        /// <summary>
        /// Converts a data reader to a valid login lockout details container.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected virtual LoginLockoutDetailsContainer GetLoginLockoutDetailsContainerFromDataReader(IDataReader reader)
        {
            // Maps one row that the reader is already positioned on; it does not call Read.
            // StatusUpdatedByUserId, UpdatedByUserId and UserId are all read from the same UserId
            // column, so they always hold the same value.
            LoginLockoutDetailsContainer item = new LoginLockoutDetailsContainer
            {
                AccountId = base.GetInteger(reader, "AccountId"),
                AccountName = base.GetString(reader, "strNameOfPractice"),
                StatusId = base.GetInteger(reader, "StatusId"),
                EmailAddress = base.GetString(reader, "EmailAddressUsed"),
                IpAddress = base.GetString(reader, "IpAddress"),
                UserName = base.GetString(reader, "UserName"),
                Id = base.GetLong(reader, "Id"),
                StatusUpdatedByUserId = base.GetInteger(reader, "UserId"),
                TotalCount = base.GetInteger(reader, "TotalCount"),
                UpdatedBy = base.GetString(reader, "strFullName"),
                UpdatedByUserId = base.GetInteger(reader, "UserId"),
                CreateDate = base.GetDateTime(reader, "TimeStamp"),
                StatusUpdated = base.GetDateTime(reader, "StatusUpdatedTimeStamp"),
                StatusUpdatedBy = base.GetString(reader, "StatusUpdatedBy"),
                UserId = base.GetInteger(reader, "UserId"),
            };

            return item;
        }

        /// <summary>
        /// Converts a data reader to a valid list of login lockout details containers.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected virtual List<LoginLockoutDetailsContainer> GetLoginLockoutDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            // Reads until the reader is exhausted; an empty result set gives an empty list, never
            // null.
            List<LoginLockoutDetailsContainer> list = new List<LoginLockoutDetailsContainer>();
            while (reader.Read())
            {
                list.Add(GetLoginLockoutDetailsContainerFromDataReader(reader));
            }
            return list;
        }

        /// <summary>
        /// Converts a data reader to a valid checklogincontainer
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        protected virtual LoginLockoutCheckResultContainer GetLoginLockoutCheckResultContainerFromDataReader(IDataReader reader)
        {
            // Advances to the first row only and ignores the result of Read; any further rows are
            // not consumed. The row is expected to carry an Id column.
            reader.Read();
            // A lockout is reported when the returned Id is above zero, so an Id of zero or a
            // negative one counts as not locked.
            LoginLockoutCheckResultContainer item = new LoginLockoutCheckResultContainer
            {
                IsLocked = base.GetInteger(reader, "Id") > 0
            };
            return item;
        }

        //********************************
        //  EDM Account message
        //********************************
        protected virtual EdmEditorAccountContainer GetEdmEditorAccountContainerFromDataReader(IDataReader reader)
        {
            // Maps one EDM editor account row from the current reader position, including its auth
            // token and its expiry.
            EdmEditorAccountContainer item = new EdmEditorAccountContainer
            {
                Id = base.GetInteger(reader, "Id"),
                AccountId = base.GetInteger(reader, "AccountId"),
                AccountName = base.GetString(reader, "strNameOfPractice"),
                Enabled = base.GetBoolean(reader, "Enabled"),
                EdmName = base.GetString(reader, "EdmName"),
                AuthToken = base.GetString(reader, "AuthToken"),
                AuthTokenExpiry = base.GetDateTime(reader, "AuthTokenExpiry"),
                LastLogin = base.GetDateTime(reader, "LastLogin"),
                CreateDate = base.GetDateTime(reader, "CreateDate")
            };
            return item;
        }

        protected virtual List<EdmEditorAccountContainer> GetEdmEditorAccountContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EdmEditorAccountContainer> list = new List<EdmEditorAccountContainer>();
            while (reader.Read())
            {
                list.Add(GetEdmEditorAccountContainerFromDataReader(reader));
            }
            return list;
        }

        //********************************
        //  EDM EMAIL message
        //********************************
        protected virtual EdmEditorEmailContainer GetEdmEditorEmailContainerFromDataReader(IDataReader reader)
        {
            // The account id here comes from the intAccountId column, unlike the account reader
            // above, which uses AccountId.
            EdmEditorEmailContainer item = new EdmEditorEmailContainer
            {
                AccountId = base.GetInteger(reader, "intAccountId"),
                AccountName = base.GetString(reader, "strNameOfPractice"),
                StatusId = base.GetInteger(reader, "StatusId"),
                EmailName = base.GetString(reader, "EmailName"),
                DefaultSubjectLine = base.GetString(reader, "Subject"),
                EdmTemplateId = base.GetInteger(reader, "EdmTemplateId"),
                CreatedById = base.GetInteger(reader, "CreatedById"),
                UpdatedById = base.GetInteger(reader, "UpdatedById"),
                LastUpdate = base.GetDateTime(reader, "LastUpdate"),
                CreateDate = base.GetDateTime(reader, "CreateDate")
            };
            return item;
        }

        protected virtual List<EdmEditorEmailContainer> GetEdmEditorEmailContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EdmEditorEmailContainer> list = new List<EdmEditorEmailContainer>();
            while (reader.Read())
            {
                list.Add(GetEdmEditorEmailContainerFromDataReader(reader));
            }
            return list;
        }

        #region EMAIL_TEMPLATES
        //********************************
        //  EMAIL_TEMPLATES message
        //********************************
        protected virtual List<TemplateEmailContainer> GetEmailTemplatesContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TemplateEmailContainer> list = new List<TemplateEmailContainer>();
            while (reader.Read())
            {
                list.Add(GetEmailTemplatesContainerFromDataReader(reader));
            }
            return list;
        }

        protected virtual TemplateEmailContainer GetEmailTemplatesContainerFromDataReader(IDataReader reader)
        {
            // The template Id comes from the TemplateId column. Attachments always starts as an
            // empty list, so attachment rows must be read and added separately.
            TemplateEmailContainer item = new TemplateEmailContainer
            {
                Id = base.GetInteger(reader, "TemplateId"),
                AccountId = base.GetInteger(reader, "AccountId"),
                TemplateName = base.GetString(reader, "TemplateName"),
                Subject = base.GetString(reader, "Subject"),
                HtmlBody = base.GetString(reader, "HtmlBody"),
                Description = base.GetString(reader, "Description"),
                SignatureId = base.GetInteger(reader, "SignatureId"),
                EdmId = base.GetString(reader, "EdmId"),
                CreateDate = base.GetDateTime(reader, "CreatedDate"),
                UpdateDate = base.GetDateTime(reader, "UpdatedDate"),
                DeleteDate = base.GetDateTime(reader, "DeletedDate"),
                CreateById = base.GetInteger(reader, "CreatedbyId"),
                UpdateById = base.GetInteger(reader, "UpdatedById"),
                DeleteById = base.GetInteger(reader, "DeletedById"),
                CreatedByName = base.GetString(reader, "CreateName"),
                UpdatedByName = base.GetString(reader, "UpdateName"),
                DeletedByName = base.GetString(reader, "DeleteName"),
                Attachments = new List<TemplateEmailAttachmentContainer>()
            };
            return item;
        }
        #endregion

        #region EMAIL_TEMPLATES_ATTACHMENTS
        //********************************
        //  EMAIL_TEMPLATES_ATTACHMENTS message
        //********************************
        protected virtual List<TemplateEmailAttachmentContainer> GetEmailTemplatesAttachmentContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TemplateEmailAttachmentContainer> list = new List<TemplateEmailAttachmentContainer>();
            while (reader.Read())
            {
                list.Add(GetEmailTemplatesAttachmentContainerFromDataReader(reader));
            }
            return list;
        }

        protected virtual TemplateEmailAttachmentContainer GetEmailTemplatesAttachmentContainerFromDataReader(IDataReader reader)
        {
            // The attachment Id comes from the AttachmentId column, and Url from AttachmentUrl.
            TemplateEmailAttachmentContainer item = new TemplateEmailAttachmentContainer
            {
                Id = base.GetInteger(reader, "AttachmentId"),
                AccountId = base.GetInteger(reader, "AccountId"),
                TemplateId = base.GetInteger(reader, "TemplateId"),
                Url = base.GetString(reader, "AttachmentUrl"),
                StatusId = base.GetInteger(reader, "StatusId")
            };
            return item;
        }
        #endregion

        /// <summary>
        /// LoginAttemptsContainer reads FailedLogins as a count and keeps the row Id as a 64-bit
        /// value.
        /// </summary>
        protected virtual LoginAttemptsContainer GetLoginAttemptsContainerFromDataReader(IDataReader reader)
        {
            LoginAttemptsContainer item = new LoginAttemptsContainer
            {
                Id = base.GetLong(reader, "Id"),
                IpAddress = base.GetString(reader, "IpAddress"),
                EmailAddress = base.GetString(reader, "EmailAddressUsed"),
                FailedLogins = base.GetInteger(reader, "FailedLogins"),
                TimeStamp = base.GetDateTime(reader, "TimeStamp")
            };
            return item;
        }

        #endregion
    }

}
