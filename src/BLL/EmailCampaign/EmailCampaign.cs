/*
 * Business-layer entry points for email campaigns. Static methods forward saves, status changes
 * and lookups to SiteProvider.EmailCampaign, and the converters copy provider containers into
 * EmailCampaign, EmailTemplate, EmailBody and EmailAttachment objects. Each retrieval passes the
 * provider result straight through a converter, so a list method returns one object per container,
 * in the same order. Writes go the other way: callers such as EmailCampaignDal build the
 * container, and the static method returns the provider's integer or boolean result unchanged.
 * None of these methods reads or writes the cache.
 */
namespace PELVELIN.BLL.EmailCampaign
{
    using PELVELIN.DAL;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    public class EmailCampaign : EmailCampaignBase
    {
        /// <summary>
        /// Used by the converters' object initialisers, and by callers that only need the instance
        /// method RetrieveEmailBodyById.
        /// </summary>
        public EmailCampaign()
        { }

        /// <summary>
        /// Sets every base property except Name, which stays null; the converters below use object
        /// initialisers rather than this constructor.
        /// </summary>
        public EmailCampaign(int campaignId,
            int accountId,
            int status,
            int templateCount,
            int typeId,
            DateTime startDate,
            DateTime expirationDate)
        {
            CampaignId = campaignId;
            AccountId = accountId;
            Status = status;
            TemplateCount = templateCount;
            TypeId = typeId;
            StartDate = startDate;
            ExpirationDate = expirationDate;
        }

        /// <summary>
        /// Forwards the container the caller built and returns the provider's integer result
        /// unchanged; EmailCampaignDal builds that container from an EmailCampaign.
        /// </summary>
        public static Int32 AddUpdateCampaign(EmailCampaignContainer container)
        {
            return SiteProvider.EmailCampaign.AddUpdateCampaign(container);
        }

        /// <summary>
        /// Status is passed as a raw integer; StatusName reads 0 as Disabled, 1 as Active and any
        /// other value as Deleted.
        /// </summary>
        public static Boolean UpdateCampaignStatus(Int32 campaignId, Int32 status)
        {
            return SiteProvider.EmailCampaign.UpdateCampaignStatus(campaignId, status);
        }

        public static Boolean UpdateTemplateStatus(Int32 templateId, Int32 status)
        {
            return SiteProvider.EmailCampaign.UpdateTemplateStatus(templateId, status);

        }

        /// <summary>
        /// Body overload; EmailCampaignDal.UpdateEmailBodyStatus treats its result as the saved
        /// body id and compares it with the id it asked for.
        /// </summary>
        public static Int32 AddUpdateEmailBody(EmailBodyContainer emailBody)
        {
            return SiteProvider.EmailCampaign.AddUpdateEmailBody(emailBody);
        }

        /// <summary>
        /// The attachment overload, as the provider's: adds or updates a file attachment.
        /// </summary>
        public static Int32 AddUpdateEmailBody(EmailAttachmentContainer attachment)
        {
            return SiteProvider.EmailCampaign.AddUpdateEmailBody(attachment);
        }

        public static Int32 CreateTemplate(EmailTemplateContainer emailTemplate)
        {
            return SiteProvider.EmailCampaign.CreateTemplate(emailTemplate);
        }
        /// <summary>
        /// Forwards both containers as given; EmailCampaignDal passes containers that hold only the
        /// campaign and template ids.
        /// </summary>
        public static Boolean AddTemplateToCampaign(EmailCampaignContainer campaign, EmailTemplateContainer template)
        {
            return SiteProvider.EmailCampaign.AddTemplateToCampaign(campaign, template);
        }

        public static Int32 AddUpdateTemplate(EmailTemplateContainer container)
        {
            return SiteProvider.EmailCampaign.AddUpdateTemplate(container);
        }


        /// <summary>
        /// Loads one page of the account's campaigns and maps each container in order; index and
        /// size go to the provider unchanged.
        /// </summary>
        public static List<EmailCampaign> RetrieveEmailCampaign(Int32 accountId, bool includeDeleted, Int32 index, Int32 size)
        {
            return GetEmailCampaignCollectionFromContainerCollection(SiteProvider.EmailCampaign.RetrieveEmailCampaign(accountId, includeDeleted, index, size));
        }

        /// <summary>
        /// A null container from the provider becomes null here, because
        /// GetEmailCampaignFromContainer checks for it.
        /// </summary>
        public static EmailCampaign RetrieveEmailCampaignById(Int32 campaignId)
        { return GetEmailCampaignFromContainer(SiteProvider.EmailCampaign.RetrieveEmailCampaignById(campaignId)); }
        public static List<EmailBody> RetrieveEmailBodies(Int32 accountId, bool includeDeleted, Int32 index, Int32 size)
        { return GetEmailBodyContainerCollectionFromDataReader(SiteProvider.EmailCampaign.RetrieveEmailBodies(accountId, includeDeleted, index, size)); }
        /// <summary>
        /// An instance method, unlike the other lookups, so callers create an EmailCampaign just to
        /// call it; the argument goes to the provider's body lookup.
        /// </summary>
        public EmailBody RetrieveEmailBodyById(Int32 campaignId)
        { return GetEmailBodyContainerFromDataReader(SiteProvider.EmailCampaign.RetrieveEmailBodyById(campaignId)); }

        /// <summary>
        /// includePublic is forwarded as given; the wrapper methods in EmailCampaignDal always pass
        /// false.
        /// </summary>
        public static List<EmailTemplate> RetrieveTemplates(Int32 accountId, int campaignId, bool includePublic, Int32 index, Int32 size)
        {
            return GetEmailTemplateContainerCollectionFromDataReader(SiteProvider.EmailCampaign.RetrieveTemplates(accountId, campaignId, includePublic, index, size));
        }

        public static EmailTemplate RetrieveEmailTemplateById(Int32 accountId, Int32 templateId)
        {
            return GetEmailTemplateContainerFromDataReader(SiteProvider.EmailCampaign.RetrieveEmailTemplateById(accountId, templateId));
        }

        /// <summary>
        /// Returns null for a null container.
        /// </summary>
        public static EmailCampaign GetEmailCampaignFromContainer(EmailCampaignContainer container)
        {
            if (container == null)
                return null;

            // Copies all eight campaign properties, unlike
            // GetEmailCampaignContainerFromDataReader, which leaves StartDate and TemplateCount at
            // their defaults.
            return new EmailCampaign
            {
                CampaignId = container.CampaignId,
                AccountId = container.AccountId,
                ExpirationDate = container.ExpirationDate,
                StartDate = container.StartDate,
                Name = container.Name,
                Status = container.Status,
                TemplateCount = container.TemplateCount,
                TypeId = container.TypeId
            };
        }

        /// <summary>
        /// Expects a non-null list. An empty list gives an empty list, and a null entry gives a
        /// null element at the same position.
        /// </summary>
        public static List<EmailCampaign> GetEmailCampaignCollectionFromContainerCollection(List<EmailCampaignContainer> recordSet)
        {
            List<EmailCampaign> collection = new List<EmailCampaign>();

            foreach (EmailCampaignContainer item in recordSet)
            {
                collection.Add(GetEmailCampaignFromContainer(item));
            }

            return collection;
        }

        /// <summary>
        /// The Results constructor is positional, so these six values must stay in the order of its
        /// parameters.
        /// </summary>
        public static Results GetResultsFromContainer(ResultsContainer container)
        {
            if (container == null)
                return null;

            return new Results
                (container.LeadId,
                 container.LeadSourceId,
                 container.ActivityId,
                 container.AccountId,
                 container.CallId,
                 container.TimeStamp);
        }

        //Methods to convert between container and class object
        public static EmailCampaign GetEmailCampaignContainerFromDataReader(EmailCampaignContainer container)
        {
            // Copies six of the eight campaign properties, leaving StartDate at DateTime.MinValue
            // and TemplateCount at 0; there is no null check, so the container must not be null.
            return (new EmailCampaign
                {
                    CampaignId = container.CampaignId,
                    AccountId = container.AccountId,
                    Name = container.Name,
                    Status = container.Status,
                    TypeId = container.TypeId,
                    ExpirationDate = container.ExpirationDate
                });
        }

        /// <summary>
        /// Same loop as GetEmailCampaignCollectionFromContainerCollection, but with the
        /// six-property copy.
        /// </summary>
        public static List<EmailCampaign> GetEmailCampaignContainerCollectionFromDataReader(List<EmailCampaignContainer> list)
        {
            List<EmailCampaign> collection = new List<EmailCampaign>();

            foreach (EmailCampaignContainer item in list)
            {
                collection.Add(GetEmailCampaignContainerFromDataReader(item));
            }

            return collection;
        }

        public static EmailTemplate GetEmailTemplateContainerFromDataReader(EmailTemplateContainer container)
        {
            // Copies seven properties; FilterCount, RepSignatureId, Filters and SqlQuery keep
            // their defaults (0, 0, null, null). The container must not be null, because the first
            // property read would throw.
            return (new EmailTemplate
            {
                TemplateId = container.TemplateId,
                AccountId = container.AccountId,
                Name = container.Name,
                Status = container.Status,
                BodyId = container.BodyId,
                Sort = container.Sort,
                ExpirationDate = container.ExpirationDate
            });
        }

        /// <summary>
        /// Converts the templates one by one, in order; the list must not be null.
        /// </summary>
        public static List<EmailTemplate> GetEmailTemplateContainerCollectionFromDataReader(List<EmailTemplateContainer> list)
        {
            List<EmailTemplate> collection = new List<EmailTemplate>();

            foreach (EmailTemplateContainer item in list)
            {
                collection.Add(GetEmailTemplateContainerFromDataReader(item));
            }

            return collection;
        }

        public static EmailBody GetEmailBodyContainerFromDataReader(EmailBodyContainer container)
        {
            // Copies all eleven body properties, so a body read and then saved again through
            // EmailCampaignDal keeps every value.
            return (new EmailBody
            {
                BodyId = container.BodyId,
                AccountId = container.AccountId,
                Name = container.Name,
                Status = container.Status,
                AuthorId = container.AuthorId,
                AuthorName = container.AuthorName,
                EdmProjectId = container.EdmProjectId,
                EdmId = container.EdmId,
                Body = container.Body,
                CreateDate = container.CreateDate,
                LastUpdated = container.LastUpdated
            });
        }

        /// <summary>
        /// Converts the bodies one by one, in order; the list must not be null.
        /// </summary>
        public static List<EmailBody> GetEmailBodyContainerCollectionFromDataReader(List<EmailBodyContainer> list)
        {
            List<EmailBody> collection = new List<EmailBody>();

            foreach (EmailBodyContainer item in list)
            {
                collection.Add(GetEmailBodyContainerFromDataReader(item));
            }

            return collection;
        }

        public static EmailAttachment GetEmailAttachmentContainerFromDataReader(EmailAttachmentContainer container)
        {
            // Copies five properties; FilePath, Status and IsActive keep their defaults, and
            // FileTypeId reads 3 whatever the container holds.
            return (new EmailAttachment
            {
                AttachmentId = container.AttachmentId,
                AccountId = container.AccountId,
                FileId = container.FileId,
                FileName = container.FileName,
                FileLocation = container.FileLocation
            });
        }

        public static List<EmailAttachment> GetEmailAttachmentContainerCollectionFromDataReader(List<EmailAttachmentContainer> list)
        {
            List<EmailAttachment> collection = new List<EmailAttachment>();

            foreach (EmailAttachmentContainer item in list)
            {
                collection.Add(GetEmailAttachmentContainerFromDataReader(item));
            }

            return collection;
        }
    }
}
