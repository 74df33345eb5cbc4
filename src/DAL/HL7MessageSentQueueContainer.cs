/*
 * One HL7 message sent for an account from a template, with its raw text, send time and
 * acknowledgement time.
 */
using System;

namespace PELVELIN.DAL
{
    public class HL7MessageSentQueueContainer
    {
        public long Id { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public int TemplateId { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRName { get; set; }
        public string MessageName { get; set; }
        public string HL7 { get; set; }
        public DateTime SentTimeStamp { get; set; }
        /// <summary>
        /// Non-nullable, so it reads DateTime.MinValue unless assigned.
        /// </summary>
        public DateTime AcknowledgementTimeStamp { get; set; }
    }


}
