/*
 * Describes one appointment import request for an account, with an integer status, a timestamp,
 * and a StartTime to EndTime window.
 */
using System;

namespace PELVELIN.DAL
{
    public class CloudEMRImportAppointmentRequest
    {
        public int RequestId { get; set; }
        public int AccountId { get; set; }
        public int Status { get; set; }
        public DateTime TimeStamp { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
