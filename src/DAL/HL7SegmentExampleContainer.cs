/*
 * Pairs a segment id with an example text for that segment.
 */
namespace PELVELIN.DAL
{
    public class HL7SegmentExampleContainer
    {
        public int SegmentId { get; set; }
        public string SegmentExample { get; set; }
    }
}
