/*
 * Instance adapter for IMemberTaskDal: each method forwards its arguments unchanged to the
 * same-named static method on MemberTask and returns that result. Code written against the
 * interface reaches those static calls through an object.
 */
using PELVELIN.DAL;
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.MemberTask
{
    public class MemberTaskDal : IMemberTaskDal
    {
        public bool MemberTaskUpdateStatus(int accountId, long activityId, bool isCompleted)
        {
            return MemberTask.MemberTaskUpdateStatus(accountId, activityId, isCompleted);
        }
        /// <summary>
        /// start, end, pageIndex and pageSize pass through untouched; no range or paging checks
        /// happen here.
        /// </summary>
        public List<MemberTaskContainer> PastDueListRetrieveByAccountId(int accountId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            return MemberTask.PastDueListRetrieveByAccountId(accountId, start, end, pageIndex, pageSize);
        }
        public List<MemberTaskContainer> PastDueListRetrieveByMemberId(int accountId, int memberId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            return MemberTask.PastDueListRetrieveByMemberId(accountId, memberId, start, end, pageIndex, pageSize);
        }
        public List<MemberTaskContainer> FutureListRetrieveByMemberId(int accountId, int memberId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            return MemberTask.FutureListRetrieveByMemberId(accountId, memberId, start, end, pageIndex, pageSize);
        }
        /// <summary>
        /// Unlike the other list methods, the hot list takes no date range or paging arguments.
        /// </summary>
        public List<MemberTaskContainer> HotListRetrieveByMemberId(int accountId, int memberId)
        {
            return MemberTask.HotListRetrieveByMemberId(accountId, memberId);
        }
        public bool MemberTask_ReassignLeadUpdateStatus(int accountId, long activityId)
        {
            return MemberTask.MemberTask_ReassignLeadUpdateStatus(accountId, activityId);
        }
    }
}
