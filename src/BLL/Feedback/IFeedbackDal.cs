/*
 * Declares the feedback status enum and the contract for saving feedback and reading it by id,
 * account or doctor. It also produces mail-sent and review reports, whose date bounds are passed
 * as strings.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Feedback {
    /// <summary>
    /// Valid is 0, Not_Sure 1, UnUsed 2 and Deleted 3, by position.
    /// </summary>
    public enum FeedbackStatus {
        Valid,
        Not_Sure,
        UnUsed,
        Deleted
    }

    public interface IFeedbackDal {
        int AddOrUpdate(FeedbackContainer container);

        Feedback RetrieveById(int feedbackId);
        AccountFeedback RetrieveByAccountId(int accountId);
        List<Feedback> RetrieveAllByAccountId(int accountId);
        List<Feedback> RetrieveByDoctorId(int accountId, int doctorId);
        List<FeedbackMailSentReportContainer> RetriveFeedbackMailSentReport(int accountId, string reportDate, int status);
        List<ReviewReportConsolidateContainer> RetriveReviewReportConsolidate(int accountId, string fromDate, string toDate, int providerID);
        List<ReviewReportDetailsContainer> RetriveReviewReportDetails(int accountId, string fromDate, string toDate,string ReviewSite,int providerID, int reviewType);
        int FeedbackAdd(FeedbackContainer container);
    }

}
