/*
 * Holds a single lead id as a long, with no other data.
 */
namespace PELVELIN.DAL
{
    public class LeadIdsByPhoneNoContainer
    {
        public long LeadId { get; set; }

        public LeadIdsByPhoneNoContainer() : base() { }
    }
}
