/*
 * Holds account, doctor and location ids, each explicitly starting at 0, the same value int
 * already defaults to.
 */
namespace PELVELIN.DAL
{
    public class TimeSlotsPreferenceRequestContainer
    {
        public int AccountId { get; set; } = 0;
        public int DoctorId { get; set; } = 0;
        public int LocationId { get; set; } = 0;
    }
}
