/*
 * Pairs a blueprint id with a mapping string; nothing here parses or checks it.
 */
namespace PELVELIN.DAL
{
    public class HL7BluePrintMappingContainer
    {
        public int BluePrintId { get; set; }
        public string Mapping { get; set; }
    }
}
