/*
 * Describes one HL7 message blueprint for an account and EMR, with its identifier strings and
 * message properties. The only computed member joins MessageTypeIdentifiers into a display string.
 */
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    public class HL7MessageBluePrintContainer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRVersion { get; set; }
        public string EMRName { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public int HL7MessageTypeId { get; set; }
        public bool IsActive { get; set; }
        public string HL7MessageTypes { get; set; }
        public string HL7MessageIdentifiers
        {
            get
            {
                string messageTypeIdentifiers = "";
                string divider = "";

                // Throws NullReferenceException if MessageTypeIdentifiers was never set; an empty
                // list yields an empty string.
                foreach (string messageTypeIdentifier in MessageTypeIdentifiers)
                {
                    // Each item is wrapped in parentheses, and the divider becomes a comma after
                    // the first item, so the items A and B give (A),(B).
                    messageTypeIdentifiers = $"{messageTypeIdentifiers}{divider}({messageTypeIdentifier})";

                    if (string.IsNullOrEmpty(divider))
                    {
                        divider = ",";
                    }
                }

                return messageTypeIdentifiers;
            }
        }
        
        public List<string> MessageTypeIdentifiers { get; set; }
        public List<HL7MessagePropertyContainer> MessageProperties { get; set; }

    }
}
