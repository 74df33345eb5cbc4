/*
 * One received HL7 message queued for an account and EMR: its raw text, message type, receipt time
 * and processing state.
 */
using System;

namespace PELVELIN.DAL
{
    public class HL7MessageQueueContainer
    {
        public long Id { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRName { get; set; }
        public string HL7 { get; set; }
        public string MessageTypeId { get; set; }
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// Non-nullable, so it reads DateTime.MinValue until assigned.
        /// </summary>
        public bool IsProcessed { get; set; }
        public DateTime ProcessedTimeStamp { get; set; }
    }
}
