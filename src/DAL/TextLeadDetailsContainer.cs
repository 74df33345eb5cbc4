namespace PELVELIN.DAL
{
    /// <summary>
    /// The lead fields that texting needs: name, phones, postal code, statuses and text consent.
    /// </summary>
    public class TextLeadDetailsContainer
    {
        public int AccountId { get; set; }
        public long LeadId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PostalCode { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public int ConsentStatusId { get; set; }
        public int LeadStatus { get; set; }
        public int ConsultStatus { get; set; }
    }
}
