using System;
using System.Collections.Generic;
using PELVELIN.DAL;
namespace PELVELIN.BLL.EmailCampaign
{
    /// <summary>
    /// Implements the campaign data-access interface. Every method returns a fixed value, whatever
    /// arguments are passed.
    /// </summary>
    public class EmailCampaignDal : IEmailCampaignDal
    {
        public Int32 AddUpdateEmailCampaign(EmailCampaign container)
        {
            return 1;
        }

        public Boolean UpdateEmailCampaignStatus(Int32 campaignId, Int32 status)
        {
            return false;
        }

        public Int32 AddUpdateEmailTemplate(EmailAttachment emailBody)
        {
            return 0;
        }

        public Boolean UpdateEmailTemplateStatus(Int32 templateId,  Int32 status)
        {
            return false;
        }

        public Int32 AddUpdateEmailBody(EmailBody emailBody)
        {
            return 0;
        }

        public Boolean UpdateEmailBodyStatus(Int32 bodyId, Int32 status)
        {
            return false;
        }

        public Boolean AddTemplateToCampaign(EmailCampaign campaign, EmailTemplate template)
        {
            return false;
        }
        
        public Boolean AddTemplateToCampaign(Int32 campaignId, Int32 templateId)
        {
            return false;
        }
        
        /// <summary>
        /// Ignores every argument. It always returns the same nine campaigns, with ids 100 to 108,
        /// all active and all on the same account.
        /// </summary>
        public List<EmailCampaign> RetrieveEmailCampaigns(Int32 accountId, bool includeDeleted, Int32 index, Int32 size)
        {

            return new List<EmailCampaign>(){
            new EmailCampaign
            {
                    CampaignId = 100,
                    Name = "Default",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                },
            new EmailCampaign {
                    CampaignId = 101,
                    Name = "Botox Special",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                },
            new EmailCampaign {
                    CampaignId = 102,
                    Name = "Annual Reminder",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                },
                new EmailCampaign{
                    CampaignId = 103,
                    Name = "Breast Augmentation Special",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                },
                new EmailCampaign {
                    CampaignId = 104,
                    Name = "Spring Spa Treatments",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                },
                new EmailCampaign{
                    CampaignId = 105,
                    Name = "Face Lift Procedures",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                },
                new EmailCampaign{
                    CampaignId = 106,
                    Name = "Rhinoplasty Special",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                },
                new EmailCampaign {
                    CampaignId = 107,
                    Name = "Browlift Special",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                },
                new EmailCampaign {
                    CampaignId = 108,
                    Name = "Tummy Tuck Special",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978}

                    };
            
        }


        public List<EmailTemplate> RetrieveEmailTemplatesByCampaign(Int32 accountId, Int32 campaignId, Int32 index, Int32 size)
        {

            return new List<EmailTemplate>
            {
                  

            };
        }

        public List<EmailTemplate> RetrieveEmailTemplates(Int32 accountId, Int32 campaignId, 
            Int32 index, Int32 size)
        {
            return new List<EmailTemplate>
            {
    
            };
        }
        public List<EmailTemplate> RetrieveAllEmailTemplates(Int32 accountId, bool includeDeleted, Int32 index, Int32 size)
        {
      
            return new List<EmailTemplate> {};
        }

        public List<EmailBody> RetrieveAllEmailBodies(Int32 accountId, bool includeDeleted, Int32 index, Int32 size)
        {
            return new List<EmailBody>
            {
               

            };
        }


        /// <summary>
        /// Ignores both ids. It always returns the campaign with id 100, matching the first entry
        /// returned by RetrieveEmailCampaigns.
        /// </summary>
        public EmailCampaign RetrieveEmailCampaignById(Int32 accountId, Int32 campaignId)
        {
            return new EmailCampaign
                {
                    CampaignId = 100,
                    Name = "Default",
                    TypeId = 0,
                    Status = 1,
                    TemplateCount = 1,
                    StartDate = new DateTime(2014, 03, 01),
                    ExpirationDate = new DateTime(2020, 01, 01),
                    AccountId = 1978
                };
          }

        public EmailTemplate RetrieveEmailTemplateById(Int32 templateId)
        {
            return new EmailTemplate();
        }


        public EmailBody RetrieveEmailBody(Int32 accountId, Int32 bodyId)
        {
            return new EmailBody();
        }

        
        public Int32 RetrieveSentCountByTemplate(Int32 accountId, Int32 templateId)
        {
            return 0;
        }
        public Int32 RetrieveSentCountByCampaign(Int32 accountId, Int32 campaignId)
        {
            return 0;
        }


        public Int32 RetrieveFutureSendCountByTemplate(Int32 accountId, DateTime start, DateTime end)
        {
            return 0;
        }

        public List<EmailCampaignLead> RetrieveLeadsForTemplate(Int32 accountId, Int32 templateId)
        {
            return new List<EmailCampaignLead>{};
        }

    }
}
