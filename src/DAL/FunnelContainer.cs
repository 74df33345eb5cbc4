/*
 * Holds one account's lead counts per funnel stage, with the same members and constructor as the
 * account funnel holder.
 */
namespace PELVELIN.DAL
{
    public class FunnelContainer
    {
        public int AccountId { get; set; }
        public int NewCount { get; set; }
        public int FollowupCount { get; set; }
        public int ScheduledCount { get; set; }
        public int ConsultedCount { get; set; }
        public int CompletedCount { get; set; }
        public int NotQualifiedCount { get; set; }

        public FunnelContainer()
        {
        }

        /// <summary>
        /// All seven parameters are ints, so argument order alone maps each count to its stage; for
        /// example, (7, 3, 1, ...) gives AccountId 7, NewCount 3 and FollowupCount 1.
        /// </summary>
        public FunnelContainer(int accountId, int newCount, int followupCount, int scheduledCount, int consultedCount, int completedCount, int notqualifiedCount)
        {
            AccountId = accountId;
            NewCount = newCount;
            FollowupCount = followupCount;
            ScheduledCount = scheduledCount;
            ConsultedCount = consultedCount;
            CompletedCount = completedCount;
            NotQualifiedCount = notqualifiedCount;
        }
    }
}
