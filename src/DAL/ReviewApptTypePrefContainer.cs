/*
 * Holds only an appointment type id, for preferences that need no further value.
 */
namespace PELVELIN.DAL
{
    public class ReviewApptTypePrefContainer
    {
        public int ApptTypeId { get; set; }
    }
}
