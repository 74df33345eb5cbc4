/*
 * Describes an HL7 template for an EMR version, the blueprints it contains, and where in a message
 * the message type and the account id are found.
 */
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    public class HL7TemplateContainer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRName { get; set; }
        public string EMRVersion { get; set; }
        /// <summary>
        /// Each location is a segment header plus composite and sub-composite indexes, the same
        /// addressing that HL7MessagePropertyContainer uses.
        /// </summary>
        public string HL7MessageType_SegmentHeader { get; set; }
        public int HL7MessageType_CompositeIndex { get; set; }
        public int HL7MessageType_SubCompositeIndex { get; set; }
        public string HL7AccountId_SegmentHeader { get; set; }
        public int HL7AccountId_CompositeIndex { get; set; }
        public int HL7AccountId_SubCompositeIndex { get; set; }
        public bool IsActive { get; set; }
        public int IntegrationTypeId { get; set; }
        public string IntegrationType { get; set; }
        
        public List<HL7MessageBluePrintContainer> BluePrints { get; set; }
    }
}
