/*
 * Business object for a single HL7 queue record, plus static entry points for the queue, cloud
 * lead-push items and detected appointment confirmations. Each static operation passes its
 * arguments straight to PELVELIN.DAL.SiteProvider.HL7QueueItem and returns that result. Only the
 * Retrieve methods add work: they map the returned container through GetHL7QueueItemFromContainer
 * into an HL7QueueItem. The record fields themselves are declared on HL7QueueItemBase, so the
 * constructor and the mapper here only assign them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.HL7QueueItem
{
    public class HL7QueueItem : HL7QueueItemBase
    {
        #region Constructors

        public HL7QueueItem()
            : base()
        {
        }


        /// <summary>
        /// Sets all eleven record fields from the arguments; the protected parameterless base
        /// constructor still runs first, as with any constructor that has no explicit base call.
        /// </summary>
        public HL7QueueItem(long queueMessageId, string hl7MessageId, int messageTypeId, long entityId, int entityTypeId, int accountId, bool sentFlag, DateTime? dateQueued, DateTime? dateSent, DateTime? dateRequeued, int requeueAttempts)
        {
            QueueMessageId = queueMessageId;
            HL7MessageId = hl7MessageId;
            MessageTypeId = messageTypeId;
            EntityId = entityId;
            EntityTypeId = entityTypeId;
            AccountId = accountId;
            SentFlag = sentFlag;
            DateQueued = dateQueued;
            DateSent = dateSent;
            DateRequeued = dateRequeued;
            RequeueAttempts = requeueAttempts;
        }

        #endregion

        public static int Insert(PELVELIN.DAL.HL7QueueItemContainer container)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.AddHL7QueueItem(container);
        }

        /// <summary>
        /// Returns the integer result of the data layer's count update for the record identified by
        /// account, entity and message type.
        /// </summary>
        public static int IncreaseSentCount(int accountId, long entityId, int messageTypeId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.UpdateHL7QueueItemCount(accountId, entityId, messageTypeId);
        }

        /// <summary>
        /// The three MarkSent overloads select the record either by queue id or by HL7 message id,
        /// and all of them return the data layer's bool result.
        /// </summary>
        public static bool MarkSent(int accountId, long queueId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.MarkAsSent(accountId, queueId);
        }

        public static bool MarkSent(int accountId, string hl7MessageId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.MarkAsSent(accountId, hl7MessageId);
        }

        /// <summary>
        /// Passes 0 as the account id to the same data layer call that the two-argument string
        /// overload uses.
        /// </summary>
        public static bool MarkSent(string hl7MessageId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.MarkAsSent(0, hl7MessageId);
        }

        /// <summary>
        /// A null container from the data layer comes back as null through the mapper, so callers
        /// must check the result before use.
        /// </summary>
        public static HL7QueueItem Retrieve(int accountId, long entityId, int messageTypeId)
        {
            return GetHL7QueueItemFromContainer(PELVELIN.DAL.SiteProvider.HL7QueueItem.RetrieveHL7QueueItem(accountId, entityId, messageTypeId));
        }

        public static HL7QueueItem RetrievePushedQueries(int accountId)
        {
            return GetHL7QueueItemFromContainer(PELVELIN.DAL.SiteProvider.HL7QueueItem.RetrievePushedQueries(accountId));
        }

        public static HL7QueueItem RetrieveQueryByHL7Id(int accountId, string hl7MessageId)
        {
            return GetHL7QueueItemFromContainer(PELVELIN.DAL.SiteProvider.HL7QueueItem.RetrieveHL7QueryItemByHL7Id(accountId, hl7MessageId));
        }

        public static List<PELVELIN.DAL.LeadPushItemContainer> RetrieveCloudPushRequests()
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.RetrieveCloudPushRequests();
        }

        /// <summary>
        /// Returns the long produced by the data layer insert; HL7QueueItemDal also calls this with
        /// apptQueueId 0 from its three-argument overload.
        /// </summary>
        public static long InsertLeadPushItem(int accountId, long leadId, int userId, long apptQueueId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.InsertLeadPushItem(accountId, leadId, userId, apptQueueId);
        }

        /// <summary>
        /// Each cloud Mark method takes the account and queue id, except MarkCloudRequeued, which
        /// takes the whole container; each returns the data layer's bool.
        /// </summary>
        public static bool MarkCloudSent(int accountId, long queueId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.MarkCloudSent(accountId, queueId);
        }

        public static bool MarkCloudNotSent(int accountId, long queueId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.MarkCloudNotSent(accountId, queueId);
        }

        public static bool MarkCloudRequeued(PELVELIN.DAL.LeadPushItemContainer item)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.MarkCloudRequeued(item);
        }

        public static bool MarkCloudInProcess(int accountId, long queueId, string processId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.MarkCloudInProcess(accountId, queueId, processId);
        }

        public static string LeadPushItemRetrieveProcessId(int accountId, long queueId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.LeadPushItemRetrieveProcessId(accountId, queueId);
        }

        public static List<PELVELIN.DAL.AppointmentConfirmationDetectedContainer> RetrieveDetectedAppointmentConfirmations()
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.RetrieveDetectedAppointmentConfirmations();
        }

        public static long InsertAppointmentConfirmationDetected(PELVELIN.DAL.AppointmentConfirmationDetectedContainer appointmentConfirmationDetails)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.InsertAppointmentConfirmationDetected(appointmentConfirmationDetails);
        }

        public static bool MarkAppointmentConfirmationAsProcessed(int accountId, long confirmationRequestId)
        {
            return PELVELIN.DAL.SiteProvider.HL7QueueItem.MarkAppointmentConfirmationAsProcessed(accountId, confirmationRequestId);
        }

        /// <summary>
        /// Returns null for a null container. Otherwise it builds a fresh HL7QueueItem and copies
        /// all eleven record fields one to one, including the three nullable dates, so nulls stay
        /// null.
        /// </summary>
        public static HL7QueueItem GetHL7QueueItemFromContainer(PELVELIN.DAL.HL7QueueItemContainer container)
        {
            if (container == null)
                return null;

            HL7QueueItem newObj = new HL7QueueItem();
            newObj.QueueMessageId = container.QueueMessageId;
            newObj.HL7MessageId = container.HL7MessageId;
            newObj.MessageTypeId = container.MessageTypeId;
            newObj.EntityId = container.EntityId;
            newObj.EntityTypeId = container.EntityTypeId;
            newObj.AccountId = container.AccountId;
            newObj.SentFlag = container.SentFlag;
            newObj.DateQueued = container.DateQueued;
            newObj.DateSent = container.DateSent;
            newObj.DateRequeued = container.DateRequeued;
            newObj.RequeueAttempts = container.RequeueAttempts;
            return newObj;
        }

        /// <summary>
        /// Maps each container in order, giving one output item per input. A null entry becomes a
        /// null item, an empty list gives an empty list, and a null recordSet throws
        /// NullReferenceException at the foreach.
        /// </summary>
        public static List<HL7QueueItem> GetHL7QueueItemCollectionFromContainerCollection(List<PELVELIN.DAL.HL7QueueItemContainer> recordSet)
        {
            List<HL7QueueItem> list = new List<HL7QueueItem>();
            foreach (PELVELIN.DAL.HL7QueueItemContainer container in recordSet)
            {
                list.Add(GetHL7QueueItemFromContainer(container));
            }
            return list;
        }
    }
}
