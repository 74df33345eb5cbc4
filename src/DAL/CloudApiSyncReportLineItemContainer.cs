/*
 * One line of a sync report, tied to its report by ReportId, recording the original and new entity
 * ids, the action taken and notes.
 */
namespace PELVELIN.DAL
{
    public class CloudApiSyncReportLineItemContainer
    {
        public long Id { get; set; }
        public int ReportId { get; set; }
        public int StatusId { get; set; }
        public int EntityId_New { get; set; }
        public int EntityId_Original { get; set; }
        public int ActionTakenId { get; set; }
        public string MappingString { get; set; }
        public string Notes { get; set; }
    }
}
