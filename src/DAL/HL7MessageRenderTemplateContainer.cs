/*
 * Holds a template id and two HL7 text templates with {{Name}} placeholders, one for a lead
 * message and one for an acknowledgement. Each template property falls back to built-in text when
 * its backing field is null or empty. The same default texts are also exposed read-only through
 * the DefaultTemplate properties.
 */
namespace PELVELIN.DAL
{
    public class HL7MessageRenderTemplateContainer
    {
        /// <summary>
        /// These start as empty strings, which the getters treat like null and replace with the
        /// default text.
        /// </summary>
        private string _hl7CreateLeadTemplate = string.Empty;
        private string _hl7AcknowledgementTemplate = string.Empty;
        public int TemplateId { get; set; }       
        public string HL7CreateLeadDefaultTemplate { get; private set; } = "MSH|^~\\&|PELVELINConnect|DravaRen|||{{CurrentTimeStamp}}||ADT^A31|{{MessageId}}|P|2.6|||||\r\nEVN|A31|{{CurrentTimeStamp}}|||||\r\nPID|1||{{PELVELIN_LeadId}}||{{LastName}}^{{FirstName}}^^||{{DateOfBirth}}|{{Gender}}|||{{StreetAddress}}^^{{City}}^{{StateAbbreviation}}^{{PostalCode}}||{{HomePhone}}^HP^{{MobilePhone}}^CP^{{EmailAddress}}^Internet^|^WPN^PH^^^^^||||||\r\nPV1|1||^^^||||^^^^|^^^^|||||||||||||||||||||||||||||||\r\nNTE|1|{{LeadSourceId}}^{{LeadSourceName}}||";
                
        public string HL7CreateLeadTemplate
        {
            get
            {
                // Unlike the acknowledgement getter, this one writes the default into the field,
                // so later reads return the stored text; setting null or empty brings the default
                // back on the next read.
                _hl7CreateLeadTemplate = !string.IsNullOrEmpty(_hl7CreateLeadTemplate) ? _hl7CreateLeadTemplate : "MSH|^~\\&|PELVELINConnect|DravaRen|||{{CurrentTimeStamp}}||ADT^A31|{{MessageId}}|P|2.6|||||\r\nEVN|A31|{{CurrentTimeStamp}}|||||\r\nPID|1||{{PELVELIN_LeadId}}||{{LastName}}^{{FirstName}}^^||{{DateOfBirth}}|{{Gender}}|||{{StreetAddress}}^^{{City}}^{{StateAbbreviation}}^{{PostalCode}}||{{HomePhone}}^HP^{{MobilePhone}}^CP^{{EmailAddress}}^Internet^|^WPN^PH^^^^^||||||\r\nPV1|1||^^^||||^^^^|^^^^|||||||||||||||||||||||||||||||\r\nNTE|1|{{LeadSourceId}}^{{LeadSourceName}}||";                    
                return _hl7CreateLeadTemplate;
            }
            set
            {
                _hl7CreateLeadTemplate = value;
            }
        }
        public string HL7AcknowledgementTemplate
        {
            get
            {
                if (string.IsNullOrEmpty(_hl7AcknowledgementTemplate))
                {
                    // This literal repeats HL7AcknowledgementDefaultTemplate, so changing one
                    // without the other makes the two differ.
                    return "MSH|^~\\&|PELVELINConnect||\"|\"|\"|{{CurrentTimeStamp}}||ACK^A28^ACK|ACK_{{MessageId}}|P|2.6\r\nMSA|AA|{{MessageId}}";
                }
                
                return _hl7AcknowledgementTemplate;
            }
            set
            {
                _hl7AcknowledgementTemplate = value;
            }
        }
        public string HL7AcknowledgementDefaultTemplate { get; private set; } = "MSH|^~\\&|PELVELINConnect||\"|\"|\"|{{CurrentTimeStamp}}||ACK^A28^ACK|ACK_{{MessageId}}|P|2.6\r\nMSA|AA|{{MessageId}}";
    }
}
