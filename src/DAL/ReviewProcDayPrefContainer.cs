/*
 * Pairs a procedure id and name with a days preference value.
 */
namespace PELVELIN.DAL
{
    public class ReviewProcDayPrefContainer
    {
        public int ProcedureId { get; set; }
        public string ProcedureName { get; set; }
        public int DaysPref { get; set; }
    }
}
