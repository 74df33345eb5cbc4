/*
 * Covers member tasks. A task, identified by a long activity id, can be marked completed or not,
 * or given a reassign-lead status update. Past-due, future and hot task lists are read for an
 * account or a member, and the dated lists are bounded by a DateTime range and paged by index and
 * size.
 */
using PELVELIN.DAL;
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.MemberTask
{
    public enum MemberTaskStyleTypes
    {
        Default = 0,
    }

    public enum MemberTaskStatus
    {
        Pending = 0,
    }

    public interface IMemberTaskDal
    {
        bool MemberTaskUpdateStatus(int accountId, long activityId, bool isCompleted);
        bool MemberTask_ReassignLeadUpdateStatus(int accountId, long activityId);
        List<MemberTaskContainer> PastDueListRetrieveByAccountId(int accountId, DateTime start, DateTime end, int pageIndex, int pageSize);
        List<MemberTaskContainer> PastDueListRetrieveByMemberId(int accountId, int memberId, DateTime start, DateTime end, int pageIndex, int pageSize);
        List<MemberTaskContainer> FutureListRetrieveByMemberId(int accountId, int memberId, DateTime start, DateTime end, int pageIndex, int pageSize);
        /// <summary>
        /// Unlike the other lists, the hot list takes no date range or paging.
        /// </summary>
        List<MemberTaskContainer> HotListRetrieveByMemberId(int accountId, int memberId);
    }
}
