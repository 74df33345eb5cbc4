/*
 * Defines two plain data holders for campaign messaging, with no behaviour of their own.
 * CampaignLead flattens one lead into a single record. It holds contact fields, lead source,
 * assigned rep and doctor, practice location, one appointment with its procedure, and
 * contact-permission flags per channel. CampaignLeadMessages ties a lead id and a campaign id to a
 * list of message ids.
 */
namespace PELVELIN.BLL.Campaign
{
    using System;
    using System.Collections.Generic;

    public class CampaignLead
    {
        public Int64 LeadId { get; set; }
        public int AccountId { get; set; }
        public DateTime LeadPosted { get; set; }
        public int LeadSourceId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string HomePhone { get; set; }
        public string CellPhone { get; set; }
        public string LeadSourceName { get; set; }
        public int RepId { get; set; }
        public string RepName { get; set; }
        public int DoctorId { get; set; }
        public string DoctorName { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public string LocationAddress { get; set; }
        public string LocationCity { get; set; }
        public int LocationStateId { get; set; }
        public string LocationStateName { get; set; }
        public string LocationPostal { get; set; }
        public Int64 AppointmentId { get; set; }
        public DateTime AppointmentStartTime { get; set; }
        public int ProcedureId { get; set; }
        public string ProcedureName { get; set; }
        public int AppointmentTypeId { get; set; }
        public int AppointmentStatus { get; set; }
        /// <summary>
        /// Each channel has a general flag plus separate marketing and transactional flags, and
        /// nothing here derives one from another, so each must be set by whoever fills the object.
        /// </summary>
        public bool OkayToEmail { get; set; }
        public bool OkayToText { get; set; }
        public bool OkayToVoice { get; set; }
        public bool OkayToEmail_Marketing { get; set; }
        public bool OkayToEmail_Transactional { get; set; }
        public bool OkayToText_Marketing { get; set; }
        public bool OkayToText_Transactional { get; set; }
        public bool OkayToVoice_Marketing { get; set; }
        public bool OkayToVoice_Transactional { get; set; }
    }

    public class CampaignLeadMessages
    {
        public long LeadId { get; set; }
        public int CampaignId { get; set; }
        /// <summary>
        /// Stays null until assigned, since no initializer creates the list.
        /// </summary>
        public List<int> MessageIds { get; set; }
    }
}
