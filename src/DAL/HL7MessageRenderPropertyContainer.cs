/*
 * Per-template settings for one message property: a format string and a default value, neither of
 * them checked here.
 */
namespace PELVELIN.DAL
{
    public class HL7MessageRenderPropertyContainer
    {
        public int Id { get; set; }
        public int TemplateId { get; set; }
        public int HL7MessagePropertyId { get; set; }
        public string Format { get; set; }        
        public string DefaultValue { get; set; }                                        
    }
}
