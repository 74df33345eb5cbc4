/*
 * Ties a mapping string to one location of an account, carrying the location's id and name.
 */
namespace PELVELIN.DAL
{
    public class LocationMappingContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public string MappingString { get; set; }
    }
}
