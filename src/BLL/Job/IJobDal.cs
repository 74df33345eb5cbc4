/*
 * Declares job enums and the contract for storing jobs, updating a job's status together with an
 * activity id, listing pending jobs, and paging past, future and completed reminders.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Job {
    public enum NotificationTypes {
        Email=1,
        Text=2,
        EmailAndText=3
    }

    public enum JobStatus {
        Pending,
        Completed,
        Deleted,
        Error
    }

    public enum JobTypes {
        Reminder = 1
    }

    public interface IJobDal {
        int Insert(JobContainer container);
        int Update(JobContainer container);
        bool UpdateStatus(int jobId, long activityId, int newStatus);
        List<JobContainer> RetrievePending();
        /// <summary>
        /// Each reminder query returns one page by pageIndex and pageSize and hands back a count
        /// through the out parameter totalCount.
        /// </summary>
        List<JobContainer> RetrievePastReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount);
        List<JobContainer> RetrieveFutureReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount);
        List<JobContainer> RetrieveCompletedReminders(int repId, int accountId, bool seeAll, int pageIndex, int pageSize, out int totalCount);
    }
}
