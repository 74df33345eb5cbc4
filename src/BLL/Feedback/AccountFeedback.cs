/*
 * Holds one account's aggregate feedback figures, its average rating and feedback count, filled
 * either property by property or all at once through the three-value constructor.
 */
using PELVELIN.DAL;

namespace PELVELIN.BLL.Feedback
{
    public class AccountFeedback
    {
        public int AccountId { get; set; }
        public double AverageRating { get; set; }
        public int FeedbackCount { get; set; }

        public AccountFeedback()
        { }

        public AccountFeedback(int accountId, double averageRating, int feedbackCount)
        {
            AccountId = accountId;
            AverageRating = averageRating;
            FeedbackCount = feedbackCount;
        }
    }
}
