/*
 * Flat record of a lead: post date, call duration, customer names, phone-call flag, user and
 * delete description, main account, practice, source, phone and Total. It declares no logic or
 * constructor, so every member starts at its default.
 */
namespace PELVELIN.DAL
{
    using System;

    public class NotQualifiedLeadContainer
    {
        public long LeadId { get; set; }
        public int AccountId { get; set; }
        public DateTime PostDate { get; set; }
        public int CallDuration { get; set; }
        public string CustomerFirstName { get; set; }
        public string CustomerLasttName { get; set; }
        public bool PhoneCall { get; set; }
        public string UserName { get; set; }
        public string DeleteDescription { get; set; }
        public int MainAccountID { get; set; }
        public string NameOfPractice { get; set; }
        public string SourceName { get; set; }
        public string Phone { get; set; }
        public int Total { get; set; }
    }
}
