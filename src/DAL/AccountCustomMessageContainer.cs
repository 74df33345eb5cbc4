/*
 * Data holder for one custom message record, tied to account, location, type and doctor ids, with
 * an email template path and a text body.
 */
namespace PELVELIN.DAL
{
    public class AccountCustomMessageContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int LocationId { get; set; }
        public int TypeId { get; set; }
        public int DoctorId { get; set; }
        public string EmailTemplatePath { get; set; }
        public string TextMessage { get; set; }
    }
}
