/*
 * Holds one account's lead counts per funnel stage: new, followup, scheduled, consulted, completed
 * and not qualified.
 */
namespace PELVELIN.DAL
{
    public class AccountFunnelContainer
    {
        public int AccountId { get; set; }
        public int NewCount { get; set; }
        public int FollowupCount { get; set; }
        public int ScheduledCount { get; set; }
        public int ConsultedCount { get; set; }
        public int CompletedCount { get; set; }
        public int NotQualifiedCount { get; set; }

        public AccountFunnelContainer()
        {
        }

        /// <summary>
        /// Every argument after accountId is an int stage count, so the order of the arguments
        /// alone decides which stage gets which count. For example, passing 5 and 2 in the second
        /// and third positions sets NewCount to 5 and FollowupCount to 2.
        /// </summary>
        public AccountFunnelContainer(int accountId, int newCount, int followupCount, int scheduledCount, int consultedCount, int completedCount, int notqualifiedCount)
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
