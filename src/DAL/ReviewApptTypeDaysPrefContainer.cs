/*
 * Pairs an appointment type id with a days preference value.
 */
namespace PELVELIN.DAL
{
    public class ReviewApptTypeDaysPrefContainer
    {
        public int ApptTypeId { get; set; }
        public int DaysPref { get; set; }
    }
}
