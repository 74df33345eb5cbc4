/*
 * An id and name linked to an online appointment type, used for doctors and locations.
 */
namespace PELVELIN.DAL
{
    public class OnlineSchedulingEntityContainer
    {
        public int OnlineAppointmentTypeId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
