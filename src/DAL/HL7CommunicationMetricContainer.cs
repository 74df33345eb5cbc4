/*
 * Per-account HL7 message counts grouped by outcome, along with the account's EMR and active flag.
 */
namespace PELVELIN.DAL
{
    public class HL7CommunicationMetricContainer
    {
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRName { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Stored on its own; nothing here ties it to the sum of the other four counts.
        /// </summary>
        public int TotalCount { get; set; }
        public int ErrorCount { get; set; }
        public int SuccessCount { get; set; }
        public int PendingCount { get; set; }
        public int HeldCount { get; set; }
    }
}
