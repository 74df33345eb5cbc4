/*
 * Data classes for an account's stored communications and email templates, built by inheritance.
 * AuditedItemContainer holds ownership and audit fields, CampaignCommunicationContainer adds name,
 * type and status, and each concrete class adds its own content fields. TemplateEmailContainer
 * derives straight from the audited base, so it has no Name, CommunicationTypeId or StatusId.
 */
namespace PELVELIN.DAL
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// What the account's stored emails, texts, voice messages and email templates share: their
    /// owner, description, and who created, updated and deleted them and when.
    /// </summary>
    public abstract class AuditedItemContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public string Description { get; set; }
        public int CreateById { get; set; }
        public int UpdateById { get; set; }
        public int DeleteById { get; set; }
        public string CreatedByName { get; set; }
        public string UpdatedByName { get; set; }
        public string DeletedByName { get; set; }
        /// <summary>
        /// The dates are non-nullable, so an item that was never updated or deleted reads
        /// DateTime.MinValue here, and its matching ById field reads 0.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public DateTime DeleteDate { get; set; }
    }

    /// <summary>
    /// A stored communication of an account: its name, type and status.
    /// </summary>
    public abstract class CampaignCommunicationContainer : AuditedItemContainer
    {
        public string Name { get; set; }
        public int CommunicationTypeId { get; set; }
        public int StatusId { get; set; }
    }

    public class CampaignEmailContainer : CampaignCommunicationContainer
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Html { get; set; }
        public int SignatureId { get; set; }
        public string EdmId { get; set; }
        /// <summary>
        /// Null until assigned, since no list is created here.
        /// </summary>
        public List<CampaignEmailAttachmentContainer> Attachments { get; set; }
    }

    public class CampaignTextContainer : CampaignCommunicationContainer
    {
        public string Body { get; set; }
        /// <summary>
        /// Kept beside the inherited StatusId; the two are separate fields and nothing in this
        /// class keeps them in step.
        /// </summary>
        public bool Active { get; set; }
    }

    public class CampaignVoiceMessageContainer : CampaignCommunicationContainer
    {
        public string Text { get; set; }
        /// <summary>
        /// A separate field from the inherited CommunicationTypeId.
        /// </summary>
        public int TypeId { get; set; }
    }

    public class TemplateEmailContainer : AuditedItemContainer
    {
        public string TemplateName { get; set; }
        public string Subject { get; set; }
        public string HtmlBody { get; set; }
        public int SignatureId { get; set; }
        public string EdmId { get; set; }
        public List<TemplateEmailAttachmentContainer> Attachments { get; set; }
    }
}
