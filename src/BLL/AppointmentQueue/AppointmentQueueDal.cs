/*
 * Implements IAppointmentQueueDal by forwarding each instance call to the static AppointmentQueue
 * methods, which in turn call SiteProvider.AppointmentQueue. Interface callers and static callers
 * therefore end at the same provider operations.
 */
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.AppointmentQueue
{
    public class AppointmentQueueDal: IAppointmentQueueDal
    {
        public long AppointmentQueueInsert(AppointmentPushItemContainer container)
        {
            return AppointmentQueue.AppointmentQueueInsert(container);
        }

        /// <summary>
        /// Status-only overload that passes 0 for requeueAttempts, so callers that do not track
        /// retries send a count of zero.
        /// </summary>
        public void AppointmentQueueUpdateStatus(long queueId, int newStatusId)
        {
            AppointmentQueue.AppointmentQueueUpdateStatus(queueId, newStatusId, 0);
        }

        public void AppointmentQueueUpdateStatus(long queueId, int newStatusId, int requeueAttempts)
        {
            AppointmentQueue.AppointmentQueueUpdateStatus(queueId, newStatusId, requeueAttempts);
        }

        public void AppointmentQueuePrepareToSend(long leadQueueId, int accountId, long leadId)
        {
            AppointmentQueue.AppointmentQueuePrepareToSend(leadQueueId, accountId, leadId);
        }

        public AppointmentPushItemContainer AppointmentQueueItem_CheckForPending(int accountId, long leadQueueId)
        {
            return AppointmentQueue.AppointmentQueueItem_CheckForPending(accountId, leadQueueId);
        }

        public List<AppointmentPushItemContainer> AppointmentQueueItem_CheckForReadyToSend()
        {
            return AppointmentQueue.AppointmentQueueItem_CheckForReadyToSend();
        }

        public void AppointmentQueueItemUpdateWithLeadId(int accountId, long leadId, long leadQueueId)
        {
            AppointmentQueue.AppointmentQueueItemUpdateWithLeadId(accountId, leadId, leadQueueId);
        }
    }
}
