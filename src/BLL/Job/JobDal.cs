/*
 * Instance adapter implementing IJobDal over the static Job methods: each member forwards its
 * arguments and returns the result unchanged, and the class holds no state.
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
    public class JobDal : IJobDal
    {
        public int Insert(PELVELIN.DAL.JobContainer container)
        {
            return Job.Insert(container);
        }

        public int Update(PELVELIN.DAL.JobContainer container)
        {
            return Job.Update(container);
        }

        /// <summary>
        /// jobId, activityId and newStatus go through unchanged, with no range check done here.
        /// </summary>
        public bool UpdateStatus(int jobId, long activityId, int newStatus)
        {
            return Job.UpdateStatus(jobId, activityId, newStatus);
        }

        /// <summary>
        /// Returns the container list exactly as the data layer gives it; no mapping to Job objects
        /// happens on this path.
        /// </summary>
        public System.Collections.Generic.List<PELVELIN.DAL.JobContainer> RetrievePending()
        {
            return Job.RetrievePending();
        }

        /// <summary>
        /// The three reminder methods share one contract: totalCount starts at 0 and ends with the
        /// value that the static Job method, and through it the data layer, writes back. pageIndex
        /// and pageSize pass through unchanged.
        /// </summary>
        public System.Collections.Generic.List<PELVELIN.DAL.JobContainer> RetrievePastReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            return Job.RetrievePastReminders(repId, accountId, seeAll, pageIndex, pageSize, out totalCount);
        }

        public System.Collections.Generic.List<PELVELIN.DAL.JobContainer> RetrieveFutureReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            return Job.RetrieveFutureReminders(repId, accountId, seeAll, pageIndex, pageSize, out totalCount);
        }

        public System.Collections.Generic.List<PELVELIN.DAL.JobContainer> RetrieveCompletedReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            return Job.RetrieveCompletedReminders(repId, accountId, seeAll, pageIndex, pageSize, out totalCount);
        }
    }
}
