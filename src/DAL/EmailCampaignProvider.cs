/*
 * Declares the abstract data-access contract for email campaigns: campaigns, templates, email
 * bodies, attachments and outgoing-mail records. The concrete class is named in the EmailCampaign
 * configuration section, created by reflection on the first read of Instance and shared
 * afterwards. Its constructor loads the connection string and caching options from that same
 * section before any subclass constructor runs. The protected mappers convert IDataReader rows
 * into containers. The list mappers call Read in a loop, and all single-row mappers except
 * GetResultsContainerFromDataReader work on the row the caller has already moved to.
 */
using System.Collections.Generic;
using System.Data;
using System;

namespace PELVELIN.DAL
{
    public abstract class EmailCampaignProvider : DataAdapter
    {
        #region Singleton Instance and Constructor

        /// <summary>
        /// Null until the first Instance read, then the single provider every caller receives.
        /// </summary>
        private static EmailCampaignProvider instance = null;

        public abstract int AddUpdateCampaign(EmailCampaignContainer container);
        public abstract bool UpdateCampaignStatus(int campaignId, int status);
        public abstract bool UpdateTemplateStatus(int templateId, int status);
        public abstract int AddUpdateEmailBody(EmailBodyContainer emailBody);
        /// <summary>
        /// Overload of AddUpdateEmailBody taking an attachment container; C# picks between the two
        /// overloads by argument type at compile time.
        /// </summary>
        public abstract int AddUpdateEmailBody(EmailAttachmentContainer emailBody);
        public abstract int CreateTemplate(EmailTemplateContainer emailTemplate);
        public abstract bool AddTemplateToCampaign(EmailCampaignContainer campaign, EmailTemplateContainer template);
        public abstract int AddUpdateTemplate(EmailTemplateContainer container);



        public abstract List<EmailCampaignContainer> RetrieveEmailCampaign(int accountId, bool includeDeleted,int index, int size);
        public abstract EmailCampaignContainer RetrieveEmailCampaignById(int campaignId);

        public abstract List<EmailBodyContainer> RetrieveEmailBodies(int accountId, bool includeDeleted, int index, int size);

        public abstract EmailBodyContainer RetrieveEmailBodyById(int campaignId);

        public abstract List<EmailTemplateContainer> RetrieveTemplates(int accountId, int campaignId, bool includePublic,int index, int size);

        public abstract List<EmailAttachmentContainer> RetrieveAttachments(int templateId);

        public abstract EmailTemplateContainer RetrieveEmailTemplateById(int accountId, int templateId);

        public abstract int InsertOutgoingMailDetails(int accountId, int leadId, string subject, string body, string attachUrl, string from, string to, string cc, string bcc, int repId);

       



        public static EmailCampaignProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    // Throws ArgumentNullException from Activator.CreateInstance if Type.GetType
                    // cannot resolve the configured name. It throws InvalidCastException if the
                    // created object is not an EmailCampaignProvider. The named type needs a
                    // public parameterless constructor.
                    instance = (EmailCampaignProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.EmailCampaign.ProviderType));
                    return instance;
                }
                else
                {
                    // Every later read returns this same object, so settings loaded at creation
                    // stay in effect.
                    return instance;
                }
            }
        }

        public EmailCampaignProvider()
        {
            // Runs before subclass constructor bodies, so these settings are in place when a
            // concrete provider's constructor executes.
            this.ConnectionString = ConfigManager.Settings.EmailCampaign.ConnectionString;
            this.EnableCaching = ConfigManager.Settings.EmailCampaign.EnableCaching;
            this.CacheDuration = ConfigManager.Settings.EmailCampaign.CacheDuration;
        }

        #endregion

        #region Methods needed to map data reader results to our container
        /// <summary>
        /// Maps the current row only and does not call Read. TypeId comes from the intType column
        /// and TemplateCount from intTemplateCount, so the query must return both.
        /// </summary>
        protected virtual EmailCampaignContainer GetEmailCampaignContainerFromDataReader(IDataReader reader)
        {
            return new EmailCampaignContainer()
            {
                CampaignId = GetInteger(reader, "intCampaignId"),
                AccountId = GetInteger(reader, "intAccountId"),
                Name = GetString(reader, "strName"),
                Status = GetInteger(reader, "intStatus"),
                TypeId = GetInteger(reader, "intType"),
                StartDate = GetDateTime(reader, "dtStart"),
                ExpirationDate = GetDateTime(reader, "dtExpiration"),
                TemplateCount = GetInteger(reader, "intTemplateCount")
            };
        }

        /// <summary>
        /// An empty result set gives an empty list, and rows keep the order the reader returns.
        /// </summary>
        protected virtual List<EmailCampaignContainer> GetEmailCampaignContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EmailCampaignContainer> returnList = new List<EmailCampaignContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEmailCampaignContainerFromDataReader(reader));
            }

            return returnList;
        }

        /// <summary>
        /// Filters starts as an empty list and is never filled from this reader, so callers can
        /// append filters without a null check. SqlQuery is copied as stored text.
        /// </summary>
        protected virtual EmailTemplateContainer GetEmailTemplateContainerFromDataReader(IDataReader reader)
        {
            return new EmailTemplateContainer()
            {
                TemplateId = GetInteger(reader, "intTemplateId"),
                AccountId = GetInteger(reader, "intAccountId"),
                Name = GetString(reader, "strName"),
                Status = GetInteger(reader, "intStatus"),
                BodyId = GetInteger(reader, "intEmailBodyId"),
                Sort = GetInteger(reader, "intSort"),
                ExpirationDate = GetDateTime(reader, "dtExpiration"),
                RepSignatureId = GetInteger(reader, "intRepSignatureId"),
                SqlQuery = GetString(reader, "strSqlQuery"),
                Filters = new List<QueryFilterContainer>()
            };
        }

        protected virtual List<EmailTemplateContainer> GetEmailTemplateContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EmailTemplateContainer> returnList = new List<EmailTemplateContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEmailTemplateContainerFromDataReader(reader));
            }

            return returnList;
        }

        /// <summary>
        /// Reads both EDM identifiers as strings along with the full strBody text. AuthorName is
        /// taken directly from strAuthorName, so the query must return it alongside intAuthorId.
        /// </summary>
        protected virtual EmailBodyContainer GetEmailBodyContainerFromDataReader(IDataReader reader)
        {
            return new EmailBodyContainer()
            {
                BodyId = GetInteger(reader, "intBodyId"),
                AccountId = GetInteger(reader, "intAccountId"),
                Name = GetString(reader, "strName"),
                Status = GetInteger(reader, "intStatus"),
                AuthorId = GetInteger(reader, "intAuthorId"),
                AuthorName = GetString(reader, "strAuthorName"),
                EdmProjectId = GetString(reader, "strEdmProjectId"),
                EdmId = GetString(reader, "strEdmId"),
                Body = GetString(reader, "strBody"),
                CreateDate = GetDateTime(reader, "dtCreateDate"),
                LastUpdated = GetDateTime(reader, "dtLastUpdated")
            };
        }

        protected virtual List<EmailBodyContainer> GetEmailBodyContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EmailBodyContainer> returnList = new List<EmailBodyContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEmailBodyContainerFromDataReader(reader));
            }

            return returnList;
        }

        /// <summary>
        /// Maps file id, name and location for the current row. No template id is read into this
        /// container.
        /// </summary>
        protected virtual EmailAttachmentContainer GetEmailAttachmentContainerFromDataReader(IDataReader reader)
        {
            return new EmailAttachmentContainer()
            {
                AttachmentId = GetInteger(reader, "intAttachmentId"),
                AccountId = GetInteger(reader, "intAccountId"),
                FileId = GetInteger(reader, "intFileId"),
                FileName = GetString(reader, "strFileName"),
                FileLocation = GetString(reader, "strFileLocation")
            };
        }

        /// <summary>
        /// Same read-until-false loop: zero rows give an empty list.
        /// </summary>
        protected virtual List<EmailAttachmentContainer> GetEmailAttachmentContainerCollectionFromDataReader(IDataReader reader)
        {
            List<EmailAttachmentContainer> returnList = new List<EmailAttachmentContainer>();

            while (reader.Read())
            {
                returnList.Add(GetEmailAttachmentContainerFromDataReader(reader));
            }

            return returnList;
        }

        /// <summary>
        /// Unlike the other single-row mappers, this one calls Read itself, so the caller must not
        /// advance the reader first. Only the first row is used even if more are returned.
        /// </summary>
        protected virtual ResultsContainer GetResultsContainerFromDataReader(IDataReader reader)
        {
            reader.Read();
            // intLeadId is read with GetLong as a 64-bit value, while the other ids are ints. The
            // six values are passed by position and must match the ResultsContainer constructor's
            // parameter order.
            return new ResultsContainer(GetLong(reader, "intLeadId"), GetInteger(reader, "intLeadSourceId"), GetInteger(reader, "intLeadActivityId"), GetInteger(reader, "intAccountId"), GetInteger(reader, "intCallId"), GetDateTime(reader, "dtTimeStamp"));
        }
        #endregion
    }
}
