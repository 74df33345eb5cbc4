/*
 * Adapts the business objects to the static EmailCampaign API. Writes copy an object's properties
 * into a fresh provider container and forward it; reads forward to the static retrievals and
 * return the converted objects. Template listings always pass includePublic as false, and the body
 * and campaign lookups send only the id. UpdateEmailBodyStatus is the only method that chains
 * calls: it reads the body, changes its status and saves it back.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;
namespace PELVELIN.BLL.EmailCampaign
{
    /// <summary>
    /// Implements the campaign data-access interface over the static EmailCampaign calls. The sent
    /// counts and the leads of a template have no provider call and return fixed values.
    /// </summary>
    public class EmailCampaignDal : IEmailCampaignDal
    {
        /// <summary>
        /// Copies all eight campaign properties into a new container; the returned integer is the
        /// provider's result.
        /// </summary>
        public Int32 AddUpdateEmailCampaign(EmailCampaign container)
        {
            return EmailCampaign.AddUpdateCampaign(new EmailCampaignContainer
            {
                CampaignId = container.CampaignId, AccountId = container.AccountId, Name = container.Name, Status = container.Status,
                TypeId = container.TypeId, TemplateCount = container.TemplateCount, StartDate = container.StartDate,
                ExpirationDate = container.ExpirationDate
            });
        }

        public Boolean UpdateEmailCampaignStatus(Int32 campaignId, Int32 status)
        {
            return EmailCampaign.UpdateCampaignStatus(campaignId, status);
        }

        /// <summary>
        /// Saves through the attachment overload of AddUpdateEmailBody, sending five properties;
        /// FilePath, Status and IsActive are not copied.
        /// </summary>
        public Int32 AddUpdateEmailTemplate(EmailAttachment emailBody)
        {
            return EmailCampaign.AddUpdateEmailBody(new EmailAttachmentContainer
            {
                AttachmentId = emailBody.AttachmentId, AccountId = emailBody.AccountId, FileId = emailBody.FileId,
                FileName = emailBody.FileName, FileLocation = emailBody.FileLocation
            });
        }

        public Boolean UpdateEmailTemplateStatus(Int32 templateId,  Int32 status)
        {
            return EmailCampaign.UpdateTemplateStatus(templateId, status);
        }

        /// <summary>
        /// Copies all eleven body properties, so a body read through RetrieveEmailBody is written
        /// back with every value it had.
        /// </summary>
        public Int32 AddUpdateEmailBody(EmailBody emailBody)
        {
            return EmailCampaign.AddUpdateEmailBody(new EmailBodyContainer
            {
                BodyId = emailBody.BodyId, AccountId = emailBody.AccountId, Name = emailBody.Name, Status = emailBody.Status,
                AuthorId = emailBody.AuthorId, AuthorName = emailBody.AuthorName, CreateDate = emailBody.CreateDate,
                LastUpdated = emailBody.LastUpdated, EdmProjectId = emailBody.EdmProjectId, EdmId = emailBody.EdmId, Body = emailBody.Body
            });
        }

        /// <summary>
        /// Saves the stored body with the new status; false when there is no body with this id.
        /// </summary>
        public Boolean UpdateEmailBodyStatus(Int32 bodyId, Int32 status)
        {
            // The lookup is an instance method, which is why a throwaway EmailCampaign is created.
            EmailBody body = new EmailCampaign().RetrieveEmailBodyById(bodyId);
            body.Status = status;
            // Short-circuits: a BodyId of 0 or less returns false without saving. Otherwise the
            // result is true only when the save returns the same id; for bodyId 42, a returned 42
            // gives true and a returned 0 gives false.
            return body.BodyId > 0 && AddUpdateEmailBody(body) == bodyId;
        }

        public Boolean AddTemplateToCampaign(EmailCampaign campaign, EmailTemplate template)
        {
            // Only the two ids are passed on; no other part of either object is sent.
            return AddTemplateToCampaign(campaign.CampaignId, template.TemplateId);
        }
        
        public Boolean AddTemplateToCampaign(Int32 campaignId, Int32 templateId)
        {
            // The containers hold just the ids, with every other field at its default.
            return EmailCampaign.AddTemplateToCampaign(new EmailCampaignContainer { CampaignId = campaignId }, new EmailTemplateContainer { TemplateId = templateId });
        }
        
        public List<EmailCampaign> RetrieveEmailCampaigns(Int32 accountId, bool includeDeleted, Int32 index, Int32 size)
        {
            return EmailCampaign.RetrieveEmailCampaign(accountId, includeDeleted, index, size);
        }

        public List<EmailTemplate> RetrieveEmailTemplatesByCampaign(Int32 accountId, Int32 campaignId, Int32 index, Int32 size)
        {
            return EmailCampaign.RetrieveTemplates(accountId, campaignId, false, index, size);
        }

        /// <summary>
        /// Makes the same call as RetrieveEmailTemplatesByCampaign.
        /// </summary>
        public List<EmailTemplate> RetrieveEmailTemplates(Int32 accountId, Int32 campaignId, 
            Int32 index, Int32 size)
        {
            return EmailCampaign.RetrieveTemplates(accountId, campaignId, false, index, size);
        }

        /// <summary>
        /// The account's templates of every campaign; deleted templates are never listed, whatever
        /// includeDeleted says.
        /// </summary>
        public List<EmailTemplate> RetrieveAllEmailTemplates(Int32 accountId, bool includeDeleted, Int32 index, Int32 size)
        {
            return EmailCampaign.RetrieveTemplates(accountId, 0, false, index, size);
        }

        /// <summary>
        /// Unlike RetrieveAllEmailTemplates, this passes includeDeleted through to the provider.
        /// </summary>
        public List<EmailBody> RetrieveAllEmailBodies(Int32 accountId, bool includeDeleted, Int32 index, Int32 size)
        {
            return EmailCampaign.RetrieveEmailBodies(accountId, includeDeleted, index, size);
        }

        /// <summary>
        /// The campaign id alone identifies the campaign.
        /// </summary>
        public EmailCampaign RetrieveEmailCampaignById(Int32 accountId, Int32 campaignId)
        {
            return EmailCampaign.RetrieveEmailCampaignById(campaignId);
        }

        /// <summary>
        /// With no account given (0), the template is found whichever account it belongs to.
        /// </summary>
        public EmailTemplate RetrieveEmailTemplateById(Int32 templateId)
        {
            return EmailCampaign.RetrieveEmailTemplateById(0, templateId);
        }


        /// <summary>
        /// The body is found by its id alone; accountId is not sent.
        /// </summary>
        public EmailBody RetrieveEmailBody(Int32 accountId, Int32 bodyId)
        {
            return new EmailCampaign().RetrieveEmailBodyById(bodyId);
        }

        
        public Int32 RetrieveSentCountByTemplate(Int32 accountId, Int32 templateId)
        {
            return 0;
        }
        public Int32 RetrieveSentCountByCampaign(Int32 accountId, Int32 campaignId)
        {
            return 0;
        }


        /// <summary>
        /// Also returns 0 for any account and range, like the sent counts.
        /// </summary>
        public Int32 RetrieveFutureSendCountByTemplate(Int32 accountId, DateTime start, DateTime end)
        {
            return 0;
        }

        public List<EmailCampaignLead> RetrieveLeadsForTemplate(Int32 accountId, Int32 templateId)
        {
            // Returns a new empty list on each call, so a caller that adds to it changes no later
            // result.
            return new List<EmailCampaignLead>{};
        }

    }
}
