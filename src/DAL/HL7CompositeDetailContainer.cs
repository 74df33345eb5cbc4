/*
 * Locates one composite within a segment by SegmentId and CompositeIndex and records its
 * sub-composite count.
 */
namespace PELVELIN.DAL
{
    public class HL7CompositeDetailContainer
    {
        public int Id { get; set; }
        public int SegmentId { get; set; }
        public int CompositeIndex { get; set; } 
        public int SubCompositeCount { get; set; } 
    }
}
