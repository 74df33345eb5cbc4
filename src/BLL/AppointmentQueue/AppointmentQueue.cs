/*
 * Exposes the appointment queue operations as static methods that forward each call, with its
 * arguments unchanged, to SiteProvider.AppointmentQueue and return the provider's result.
 * AppointmentQueueDal wraps these same methods for callers that go through IAppointmentQueueDal.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.AppointmentQueue
{
    public class AppointmentQueue : AppointmentQueueBase
    {
        public static long AppointmentQueueInsert(AppointmentPushItemContainer container)
        {
            return SiteProvider.AppointmentQueue.AppointmentQueueInsert(container);
        }

        /// <summary>
        /// requeueAttempts is passed through as given; the two-argument overload in
        /// AppointmentQueueDal supplies 0 here.
        /// </summary>
        public static void AppointmentQueueUpdateStatus(long queueId, int newStatusId, int requeueAttempts)
        {
            SiteProvider.AppointmentQueue.AppointmentQueueUpdateStatus(queueId, newStatusId, requeueAttempts);
        }

        public static void AppointmentQueuePrepareToSend(long leadQueueId, int accountId, long leadId)
        {
            SiteProvider.AppointmentQueue.AppointmentQueuePrepareToSend(leadQueueId, accountId, leadId);
        }

        public static AppointmentPushItemContainer AppointmentQueueItem_CheckForPending(int accountId, long leadQueueId)
        {
            return SiteProvider.AppointmentQueue.AppointmentQueueItem_CheckForPending(accountId, leadQueueId);
        }

        public static List<AppointmentPushItemContainer> AppointmentQueueItem_CheckForReadyToSend()
        {
            return SiteProvider.AppointmentQueue.AppointmentQueueItem_CheckForReadyToSend();
        }

        public static void AppointmentQueueItemUpdateWithLeadId(int accountId, long leadId, long leadQueueId)
        {
            SiteProvider.AppointmentQueue.AppointmentQueueItemUpdateWithLeadId(accountId, leadId, leadQueueId);
        }
    }
}
