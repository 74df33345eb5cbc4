/*
 * Business-layer access to feedback records. Static methods forward writes and report queries to
 * SiteProvider.Feedback, and the lookups turn provider containers into Feedback and
 * AccountFeedback objects. The four lookups first check the cache under a key built from their ids
 * and return a hit at once, cast to the expected type; on a miss they load from the provider and
 * convert. Report methods return the provider's containers directly. Converters return null for a
 * null container, and the list converters keep such nulls in place.
 */
namespace PELVELIN.BLL.Feedback
{
    using PELVELIN.DAL;
    using System;
    using System.Collections.Generic;

    public class Feedback : FeedbackBase
    {
        public Feedback() { }

        /// <summary>
        /// Assigns all twenty properties. GetFeedbackFromContainer passes its arguments in this
        /// exact positional order, so reordering the parameters would silently swap same-typed
        /// values such as the name strings.
        /// </summary>
        public Feedback(int feedbackId,
            long leadId,
            int accountId,
            int doctorId,
            int leadSourceId,
            double rating,
            string comment,
            string leadFirstName,
            string leadLastName,
            string drFirstName,
            string drLastName,
            string leadSourceName,
            string name,
            string emailAddress,
            int status,
            bool isPublish,
            int procedureId,
            string procedureName,
            int appointmentId,
            DateTime createDate)
        {
            FeedbackId = feedbackId;
            LeadId = leadId;
            AccountId = accountId;
            DoctorId = doctorId;
            LeadSourceId = leadSourceId;
            Rating = rating;
            Comment = comment;
            LeadFirstName = leadFirstName;
            LeadLastName = leadLastName;
            Name = name;
            EmailAddress = emailAddress;
            LeadSourceName = leadSourceName;
            DrFirstName = drFirstName;
            DrLastName = drLastName;
            Status = status;
            IsPublish = isPublish;
            ProcedureId = procedureId;
            ProcedureName = procedureName;
            AppointmentId = appointmentId;
            CreateDate = createDate;
        }

        /// <summary>
        /// AddOrUpdateFeedback and FeedbackAdd below are separate provider calls; both return the
        /// provider's integer result unchanged.
        /// </summary>
        public static int AddOrUpdate(FeedbackContainer container)
        {
            return SiteProvider.Feedback.AddOrUpdateFeedback(container);
        }
        public static Feedback RetrieveById(int feedbackId)
        {
            Feedback item = null;

            // The key is FeedbackSingle_Id= followed by the id, for example FeedbackSingle_Id=15.
            string key = "FeedbackSingle_Id=" + feedbackId.ToString();

            // With caching off, the cache is never read and every call goes to the provider.
            if (Settings.EnableCaching && Cache[key] != null)
            {
                // The cached entry must be a Feedback; anything else stored under this key throws
                // InvalidCastException.
                item = (Feedback)Cache[key];

                return item;
            }
            
            FeedbackContainer container = SiteProvider.Feedback.GetFeedbackById(feedbackId);

            // A null container gives a null result.
            item = GetFeedbackFromContainer(container);

            return item;
        }

        public static AccountFeedback RetrieveByAccountId(int accountId)
        {
            AccountFeedback item = null;

            // For example Feedback_Account_7, which is distinct from the Feedback_AllByAccount_
            // prefix used for the list lookup.
            string key = "Feedback_Account_" + accountId.ToString();

            if (Settings.EnableCaching && Cache[key] != null)
            {
                item = (AccountFeedback)Cache[key];

                return item;
            }

            AccountFeedbackContainer container = SiteProvider.Feedback.GetByAccountId(accountId);

            item = GetAccountFeedbackFromContainer(container);

            return item;
        }

        public static List<Feedback> RetrieveAllByAccountId(int accountId)
        {
            List<Feedback> item = null;

            // For example Feedback_AllByAccount_7; the int is concatenated directly.
            string key = "Feedback_AllByAccount_" + accountId;

            if (Settings.EnableCaching && Cache[key] != null)
            {
                item = ((List<Feedback>)(Cache[key]));

                return item;
            }

            // Expects a non-null list; each container maps to one Feedback, in the same order.
            List<FeedbackContainer> recordSet = SiteProvider.Feedback.GetListByAccountId(accountId);

            item = GetFeedbackCollectionFromContainerCollection(recordSet);

            return item;
        }

        public static List<Feedback> RetrieveByDoctorId(int accountId, int doctorId)
        {
            List<Feedback> item = null;

            // The key holds both account and doctor, for example Feedback_ByDoctor_7_3, so the
            // same doctor id under another account gets its own entry.
            string key = "Feedback_ByDoctor_" + accountId + "_" + doctorId;

            if (Settings.EnableCaching && Cache[key] != null)
            {
                item = ((List<Feedback>)(Cache[key]));

                return item;
            }

            List<FeedbackContainer> recordSet = SiteProvider.Feedback.GetByDoctorId(accountId, doctorId);

            item = GetFeedbackCollectionFromContainerCollection(recordSet);

            return item;
        }

        /// <summary>
        /// reportDate is passed on as an unparsed string, and the provider's containers are
        /// returned as they are.
        /// </summary>
        public static List<FeedbackMailSentReportContainer> RetriveFeedbackMailSentReport(Int32 accountId, string reportDate, Int32 status)
        {
            return SiteProvider.Feedback.RetriveFeedbackMailSentReport(accountId, reportDate, status);
        }

        public static List<ReviewReportConsolidateContainer> RetriveReviewReportConsolidate(Int32 accountId, string fromDate, string toDate, Int32 providerID)
        {
            return SiteProvider.Feedback.RetriveReviewReportConsolidate(accountId, fromDate, toDate, providerID);
        }

        /// <summary>
        /// All six filters go to the provider unchanged.
        /// </summary>
        public static List<ReviewReportDetailsContainer> RetriveReviewReportDetails(Int32 accountId, string fromDate, string toDate, string ReviewSite, Int32 providerID, int reviewType)
        {
            return SiteProvider.Feedback.RetriveReviewReportDetails(accountId, fromDate, toDate, ReviewSite, providerID, reviewType);
        }
        
        public static Feedback GetFeedbackFromContainer(FeedbackContainer container)
        {
            if (container == null)
                return null;

            return new Feedback(container.FeedbackId,
                container.LeadId,
                container.AccountId,
                container.DoctorId,
                container.LeadSourceId,
                container.Rating,
                container.Comment,
                container.LeadFirstName,
                container.LeadLastName,
                container.DrFirstName,
                container.DrLastName,
                container.LeadSourceName,
                container.Name,
                container.EmailAddress,
                container.Status,
                container.IsPublish,
                container.ProcedureId,
                container.ProcedureName,
                container.AppointmentId,
                container.CreateDate);
        }

        /// <summary>
        /// Builds a new container from the thirteen values of the given one through its
        /// constructor; a null container gives null.
        /// </summary>
        public static FeedbackMailSentReportContainer RetriveFeedbackMailSentReportFromContainer(FeedbackMailSentReportContainer container)
        {
            if (container == null)
                return null;

            return new FeedbackMailSentReportContainer(container.ScheduledCommId,
                container.AppointmentId,
                container.intAccountID,
                container.intLeadID,
                container.strCustomerFirstName,
                container.strCustomerLastName,
                container.DateTime,
                container.dtScheduleDateTime,
                container.intSchedulePhyician,
                container.ProviderFirstName,
                container.ProviderLastName,
                container.StatusId,
                container.CommStatus);
        }

        /// <summary>
        /// An empty list gives an empty list, and a null entry gives a null element at the same
        /// index.
        /// </summary>
        public static List<Feedback> GetFeedbackCollectionFromContainerCollection(List<FeedbackContainer> recordSet)
        {
            List<Feedback> collection = new List<Feedback>();

            foreach (FeedbackContainer item in recordSet)
            {
                collection.Add(GetFeedbackFromContainer(item));
            }

            return collection;
        }

        public static AccountFeedback GetAccountFeedbackFromContainer(AccountFeedbackContainer container)
        {
            if (container == null)
                return null;

            // Keeps only the account id, average rating and feedback count.
            return new AccountFeedback(container.AccountId, container.AverageRating, container.FeedbackCount);
        }

        /// <summary>
        /// Copies each report container through RetriveFeedbackMailSentReportFromContainer, in
        /// order.
        /// </summary>
        public static List<FeedbackMailSentReportContainer> RetriveFeedbackMailSentReportCollectionFromContainerCollection(List<FeedbackMailSentReportContainer> recordSet)
        {
            List<FeedbackMailSentReportContainer> collection = new List<FeedbackMailSentReportContainer>();

            foreach (FeedbackMailSentReportContainer item in recordSet)
            {
                collection.Add(RetriveFeedbackMailSentReportFromContainer(item));
            }

            return collection;
        }
        
        public static List<AccountFeedback> GetAccountFeedbackCollectionFromContainerCollection(List<AccountFeedbackContainer> recordSet)
        {
            List<AccountFeedback> collection = new List<AccountFeedback>();

            foreach (AccountFeedbackContainer item in recordSet)
            {
                collection.Add(GetAccountFeedbackFromContainer(item));
            }

            return collection;
        }

        public static int FeedbackAdd(FeedbackContainer container)
        {
            return SiteProvider.Feedback.FeedbackAdd(container);
        }
    }
}
