/*
 * Carries an id, an EMR type and version, an account, a message type and an IncludePending flag,
 * with no logic.
 */
namespace PELVELIN.DAL
{
    public class HL7TemplateRequest
    {
        public int Id { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRVersion { get; set; }
        public int AccountId { get; set; }
        public int MessageTypeId { get; set; }
        public bool IncludePending { get; set; }
    }
}
