/*
 * Holds a customer's first and last name and a phone number, nothing more.
 */
namespace PELVELIN.DAL
{
    public class ProcedureCompletedLeadSearchContainer
    {
        public string CustomerFirstName { get; set; }
        public string CustomerLasttName { get; set; }
        public string Phone { get; set; }
    }
}
