/*
 * Business object for a job record, plus static entry points for jobs and rep reminders. Insert,
 * Update, UpdateStatus and the Retrieve methods pass their arguments straight to
 * PELVELIN.DAL.SiteProvider.Job and return its result. The reminder lists are paged and report the
 * total row count through an out parameter. GetJobFromContainer and its collection form turn data
 * layer containers into Job objects, whose fields are declared on JobBase.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Job
{
    public class Job : JobBase
    {
        #region Constructors

        public Job()
            : base()
        {
        }

        #endregion

        public static int Insert(PELVELIN.DAL.JobContainer container)
        {
            return PELVELIN.DAL.SiteProvider.Job.Insert(container);
        }

        public static int Update(PELVELIN.DAL.JobContainer container)
        {
            return PELVELIN.DAL.SiteProvider.Job.Update(container);
        }

        public static bool UpdateStatus(int jobId, long activityId, int newStatus)
        {
            return PELVELIN.DAL.SiteProvider.Job.UpdateStatus(jobId, activityId, newStatus);
        }

        public static System.Collections.Generic.List<PELVELIN.DAL.JobContainer> RetrievePending()
        {
            return PELVELIN.DAL.SiteProvider.Job.RetrievePending();
        }

        /// <summary>
        /// totalCount is set to 0 first and then replaced by whatever the data layer assigns to its
        /// own out parameter. pageIndex and pageSize pass through untouched, so any paging rules
        /// live in the data layer.
        /// </summary>
        public static System.Collections.Generic.List<PELVELIN.DAL.JobContainer> RetrievePastReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            return PELVELIN.DAL.SiteProvider.Job.RetrievePastReminders(repId, accountId, seeAll, pageIndex, pageSize, out totalCount);
        }

        /// <summary>
        /// Same paging and out contract as RetrievePastReminders; only the data layer query it
        /// calls differs.
        /// </summary>
        public static System.Collections.Generic.List<PELVELIN.DAL.JobContainer> RetrieveFutureReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            return PELVELIN.DAL.SiteProvider.Job.RetrieveFutureReminders(repId, accountId, seeAll, pageIndex, pageSize, out totalCount);
        }

        public static System.Collections.Generic.List<PELVELIN.DAL.JobContainer> RetrieveCompletedReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            return PELVELIN.DAL.SiteProvider.Job.RetrieveCompletedReminders(repId, accountId, seeAll, pageIndex, pageSize, out totalCount);
        }

        /// <summary>
        /// Returns null for a null container; otherwise it copies seventeen fields into a new Job.
        /// StatusId, TypeId, TimeStamp and SentDate are not set here, so they keep their defaults
        /// of 0 and DateTime.MinValue.
        /// </summary>
        public static Job GetJobFromContainer(PELVELIN.DAL.JobContainer container)
        {
            if (container == null)
                return null;

            Job newObj = new Job();
            newObj.Id = container.Id;
            newObj.AccountId = container.AccountId;
            newObj.AccountName = container.AccountName;
            newObj.ActivityId = container.ActivityId;
            newObj.CreateDate = container.CreateDate;
            newObj.LastUpdateTimeStamp = container.LastUpdateTimeStamp;
            newObj.LeadId = container.LeadId;
            newObj.Message = container.Message;
            newObj.NotificationTypeId = container.NotificationTypeId;
            newObj.RepEmail = container.RepEmail;
            newObj.RepFirstName = container.RepFirstName;
            newObj.RepLastName = container.RepLastName;
            newObj.RepId = container.RepId;
            newObj.RepMobile = container.RepMobile;
            newObj.RepPhone = container.RepPhone;
            newObj.LeadFirstName = container.LeadFirstName;
            newObj.LeadLastName = container.LeadLastName;
            return newObj;
        }

        /// <summary>
        /// Keeps input order with one Job per container. A null entry gives a null Job, an empty
        /// list gives an empty list, and a null recordSet throws at the foreach.
        /// </summary>
        public static System.Collections.Generic.List<Job> GetJobCollectionFromContainerCollection(System.Collections.Generic.List<PELVELIN.DAL.JobContainer> recordSet)
        {
            System.Collections.Generic.List<Job> list = new System.Collections.Generic.List<Job>();
            foreach (PELVELIN.DAL.JobContainer container in recordSet)
            {
                list.Add(GetJobFromContainer(container));
            }
            return list;
        }
    }
}
