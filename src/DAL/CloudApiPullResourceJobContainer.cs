/*
 * Links a long job id to an account and an integer type, with no behavior.
 */
namespace PELVELIN.DAL
{
    public class CloudApiPullResourceJobContainer
    {
        public long JobId { get; set; }
        public int AccountId { get; set; }
        public int TypeId { get; set; }
    }
}
