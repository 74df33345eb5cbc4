using System;
using System.Collections.Generic;
using PELVELIN.DAL;


namespace PELVELIN.BLL.MemberTask
{
    /// <summary>
    /// This class is used to communicate with cMemberTask related information
    /// with the underlying layer
    /// </summary>
    public class MemberTask : PELVELIN.BLL.MemberTask.MemberTaskBase
    {		/// <summary>
        /// Default Constructor
        /// </summary>
        public MemberTask()
            : base()
        {
        }

        #region STATIC METHODS

        //*************************************************************************
        //  S T A T I C   M E T H O D S
        //  *************************************************************************
        /// <summary>
        /// update status of a task ( completed/not ) 
        /// </summary> 
        /// <param name="accountId">int.</param>
        /// <param name="activityId">The Id of the task</param> 
        /// <param name="isCompleted">true/false</param>
        /// <returns></returns>
        public static bool MemberTaskUpdateStatus(int accountId, long activityId, bool isCompleted)
        {
            // Returns whatever the data provider reports for the status change; no check of the
            // account or the task is made at this layer.
            return SiteProvider.MemberTask.MemberTask_UpdateStatus(accountId, activityId, isCompleted);
        }

        /// <summary>
        /// Past-due tasks for the whole account within the start to end range, one page at a time;
        /// paging values are passed through unchanged.
        /// </summary>
        public static List<MemberTaskContainer> PastDueListRetrieveByAccountId(int accountId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            return SiteProvider.MemberTask.PastDueListRetrieveByAccountId(accountId, start, end, pageIndex, pageSize);
        }

        /// <summary>
        /// Same as the account-wide past-due list, but narrowed to one member within the account.
        /// </summary>
        public static List<MemberTaskContainer> PastDueListRetrieveByMemberId(int accountId, int memberId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            return SiteProvider.MemberTask.PastDueListRetrieveByMemberId(accountId, memberId, start, end, pageIndex, pageSize);
        }

        /// <summary>
        /// Upcoming tasks for one member within the range, paged by the data provider.
        /// </summary>
        public static List<MemberTaskContainer> FutureListRetrieveByMemberId(int accountId, int memberId, DateTime start, DateTime end, int pageIndex, int pageSize)
        {          
            return SiteProvider.MemberTask.FutureListRetrieveByMemberId(accountId, memberId, start, end, pageIndex, pageSize);
        }

        /// <summary>
        /// Urgent tasks for one member; unlike the other lists this takes no date range or paging,
        /// so the provider decides how many rows come back.
        /// </summary>
        public static List<MemberTaskContainer> HotListRetrieveByMemberId(int accountId, int memberId)
        {
            return SiteProvider.MemberTask.HotListRetrieveByMemberId(accountId, memberId);        
        }

        /// <summary>
        /// Status change used when a lead is reassigned; it takes no completion flag, unlike
        /// MemberTaskUpdateStatus.
        /// </summary>
        public static bool MemberTask_ReassignLeadUpdateStatus(int accountId, long activityId)
        {
            return SiteProvider.MemberTask.MemberTask_ReassignLeadUpdateStatus(accountId, activityId);        
        }

        #endregion	
    }
}
