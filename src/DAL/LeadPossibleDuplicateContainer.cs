/*
 * Holds a lead's identifying fields (names, email, two phone numbers and HL7Id) with its account
 * and a WasConverted flag; nothing here compares leads.
 */
namespace PELVELIN.DAL
{
    public class LeadPossibleDuplicateContainer
    {
        public long LeadId { get; set; }
        public int AccountId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string PhoneNumber2 { get; set; }
        public string HL7Id { get; set; }
        public bool WasConverted { get; set; }

        public LeadPossibleDuplicateContainer() : base() { }
    }
}
