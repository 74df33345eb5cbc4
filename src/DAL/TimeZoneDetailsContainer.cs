/*
 * Describes one time zone: id, name, abbreviation, standard name, and a time difference held as a
 * double.
 */
namespace PELVELIN.DAL
{
    public class TimeZoneDetailsContainer
    {
        public int TimeZoneId { get; set; }
        public string Name { get; set; }
        public string Abbr { get; set; }
        public string StandardName { get; set; }
        public double TimeDifference { get; set; }
    }
}
