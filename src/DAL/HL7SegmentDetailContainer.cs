/*
 * One segment of a blueprint: its header text, composite count and segment type id.
 */
namespace PELVELIN.DAL
{
    public class HL7SegmentDetailContainer
    {
        public int Id { get; set; }
        public int BluePrintId { get; set; }
        public string SegmentHeader { get; set; }
        public int CompositeCount { get; set; }
        public int SegmentTypeId { get; set; }
    }
}
