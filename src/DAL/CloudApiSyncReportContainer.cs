/*
 * One sync report header: account, status, type, job id, line-item count, and creation and sync
 * dates, all settable with no logic.
 */
using System;

namespace PELVELIN.DAL
{
    public class CloudApiSyncReportContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int StatusId { get; set; }
        public int TypeId { get; set; }
        public int LineItemCount { get; set; }
        public long JobId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime SyncDate { get; set; }
    }
}
