/*
 * One message property located by segment, composite index and sub-composite index, with a
 * ParentId and a message type id.
 */
namespace PELVELIN.DAL
{
    public class HL7MessagePropertyContainer
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Segment { get; set; }
        public int HL7MessageTypeId { get; set; }
        public int HL7MessagePropertyId { get; set; }
        public int CompositeIndex { get; set; }
        public int SubCompositeIndex { get; set; }
    }
}
