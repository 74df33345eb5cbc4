/*
 * Holds a lead's cell phone and email with consent flags for email, text and voice, each as a
 * general flag plus transactional and marketing variants. Every flag starts false, so a new
 * instance records no consent until set.
 */
namespace PELVELIN.DAL
{
    public class LeadCommPreferenceContainer
    {
        public long LeadId { get; set; }
        public string CellPhone { get; set; }
        public string EmailAddress { get; set; }
        public bool OkayToEmail { get; set; }
        public bool OkayToText { get; set; }
        public bool OkayToVoice { get; set; }
        public bool OkayToEmail_Transactional { get; set; }
        public bool OkayToEmail_Marketing { get; set; }
        public bool OkayToText_Transactional { get; set; }
        public bool OkayToText_Marketing { get; set; }
        public bool OkayToVoice_Transactional { get; set; }
        public bool OkayToVoice_Marketing { get; set; }

        public LeadCommPreferenceContainer() : base() { }
    }
}
