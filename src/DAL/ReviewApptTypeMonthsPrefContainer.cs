/*
 * Pairs an appointment type id with a months preference value.
 */
namespace PELVELIN.DAL
{
    public class ReviewApptTypeMonthsPrefContainer
    {
        public int ApptTypeId { get; set; }
        public int MonthsPref { get; set; }
    }
}
