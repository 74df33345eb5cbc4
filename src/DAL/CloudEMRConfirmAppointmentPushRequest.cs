/*
 * Holds one request to confirm an account's appointment. It carries a processed flag and creation
 * and processing times, and uses a long appointment id.
 */
using System;

namespace PELVELIN.DAL
{
    public class CloudEMRConfirmAppointmentPushRequest
    {
        public int RequestId { get; set; }
        public int AccountId { get; set; }
        public long AppointmentId { get; set; }
        public bool IsProcessed { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime ProcessedTime { get; set; }
    }
}
