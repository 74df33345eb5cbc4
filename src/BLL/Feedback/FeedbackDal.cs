/*
 * Exposes the feedback operations behind the IFeedbackDal interface by forwarding every call, with
 * its arguments unchanged, to the matching static method on Feedback and returning that result as
 * is. No state is kept, so instances are interchangeable and the calls need no particular order.
 * Validation, null handling and errors all come from Feedback and the data layer behind it.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Feedback
{
    public class FeedbackDal : IFeedbackDal
    {
        public int AddOrUpdate(PELVELIN.DAL.FeedbackContainer container)
        {
            return Feedback.AddOrUpdate(container);
        }

        public Feedback RetrieveById(int feedbackId)
        {
            return Feedback.RetrieveById(feedbackId);
        }

        public AccountFeedback RetrieveByAccountId(int accountId)
        {
            return Feedback.RetrieveByAccountId(accountId);
        }

        public List<Feedback> RetrieveAllByAccountId(int accountId)
        {
            return Feedback.RetrieveAllByAccountId(accountId);
        }

        public List<Feedback> RetrieveByDoctorId(int accountId, int doctorId)
        {
            return Feedback.RetrieveByDoctorId(accountId, doctorId);
        }

        /// <summary>
        /// The report date string and the status go through unparsed, so any date format check
        /// happens further down.
        /// </summary>
        public List<FeedbackMailSentReportContainer> RetriveFeedbackMailSentReport(int accountId, string reportDate, int status)
        {
            return Feedback.RetriveFeedbackMailSentReport(accountId, reportDate,status);
        }
        public List<ReviewReportConsolidateContainer> RetriveReviewReportConsolidate(int accountId, string fromDate, string toDate, int providerID)
        {
            return Feedback.RetriveReviewReportConsolidate(accountId, fromDate, toDate,providerID);
        }
        public List<ReviewReportDetailsContainer> RetriveReviewReportDetails(int accountId, string fromDate, string toDate, string ReviewSite, int providerID, int reviewType)
        { 
            return Feedback.RetriveReviewReportDetails(accountId, fromDate, toDate, ReviewSite, providerID, reviewType);
        }

        /// <summary>
        /// Takes the same container type as AddOrUpdate but forwards to a separate Feedback method,
        /// FeedbackAdd.
        /// </summary>
        public int FeedbackAdd(PELVELIN.DAL.FeedbackContainer container)
        {
            return Feedback.FeedbackAdd(container);
        }
    }
}
