/*
 * Holds a custom review URL with its city name, review type and the id of the entity it points to.
 */
namespace PELVELIN.DAL
{
    public class ReviewsUrlContainer
    {
        public string CustomUrl { get; set; }
        public string CityName { get; set; }
        public int ReviewType { get; set; }
        public int EntityID { get; set; }
    }
}
