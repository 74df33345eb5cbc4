/*
 * Declares the status and type enums for email campaigns, templates and bodies, and the
 * data-access contract that stores them, links templates to campaigns, pages through lists and
 * counts sends. Each status change goes through its own Update...Status method, which takes the
 * status as an int rather than as the enum.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.EmailCampaign {
    /// <summary>
    /// Disabled is 0, Active 1 and Deleted 2, by position. Casting a member gives the int the
    /// status methods take, so reordering members changes the numbers those calls pass.
    /// </summary>
    public enum EmailCampaignStatus {
        Disabled,
        Active,
        Deleted
    }

    public enum EmailTemplateStatus {
        Disabled,
        Active,
        Deleted
    }

    public enum EmailCampaignTypes {
        Default,
        Drip,
    }

    public interface IEmailCampaignDal {
        int AddUpdateEmailCampaign(EmailCampaign container);
        bool UpdateEmailCampaignStatus(int campaignId, int status);
        int AddUpdateEmailTemplate(EmailAttachment emailBody);
        bool UpdateEmailTemplateStatus(int templateId, int status);
        int AddUpdateEmailBody(EmailBody emailBody);
        bool UpdateEmailBodyStatus(int bodyId, int status);
        /// <summary>
        /// One overload takes the campaign and template objects and the other takes only their ids;
        /// both report the outcome as a bool.
        /// </summary>
        bool AddTemplateToCampaign(EmailCampaign campaign, EmailTemplate template);
        bool AddTemplateToCampaign(int campaignId, int templateId);
        /// <summary>
        /// List reads return one page chosen by index and size, and includeDeleted decides whether
        /// deleted rows are kept.
        /// </summary>
        List<EmailCampaign> RetrieveEmailCampaigns(int accountId, bool includeDeleted, int index, int size);
        List<EmailTemplate> RetrieveEmailTemplatesByCampaign(int accountId, int campaignId, int index, int size);
        List<EmailTemplate> RetrieveAllEmailTemplates(int accountId, bool includeDeleted, int index, int size);
        List<EmailBody> RetrieveAllEmailBodies(int accountId, bool includeDeleted, int index, int size);
        EmailCampaign RetrieveEmailCampaignById(int accountId, int campaignId);
        EmailTemplate RetrieveEmailTemplateById(int templateId);
        EmailBody RetrieveEmailBody(int accountId, int bodyId);
        int RetrieveSentCountByTemplate(int accountId, int templateId);
        int RetrieveSentCountByCampaign(int accountId, int campaignId);
        int RetrieveFutureSendCountByTemplate(int accountId, DateTime start, DateTime end);
        List<EmailCampaignLead> RetrieveLeadsForTemplate(int accountId, int templateId);
    }
}
