/*
 * Declares the data-access contract for revenue records kept per account. Records are looked up by
 * id, HL7 id string, date or lead. Payment reconciliation ids are attached to, and listed by, an
 * HL7 revenue id. The enums that follow hold revenue queue processing outcomes and transaction
 * states.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.RevenueDetail
{
    public interface IRevenueDetailDal
    {
        /// <summary>
        /// Create and update share one call taking a container, and the result comes back as a
        /// long.
        /// </summary>
        long CreateUpdateRevenue(DAL.RevenueDetailContainer container);

        RevenueDetail RetrieveById(int accountId, long revenueId);
        RevenueDetail RetrieveByHL7Id(int accountId, string revenueHL7Id);
        List<RevenueDetail> RetrieveByDate(int accountId, DateTime timeStamp);
        List<RevenueDetail> RetrieveByLeadId(int accountId, long leadId);
        bool UpdateLeadTotalAmount(int accountId, long leadId);
        bool PaymentReconciliationAdd(int accountId, string revenueHL7Id, string reconciliationId);
        List<string> PaymentReconciliationRetrieveByPaymentHL7Id(int accountId, string revenueHL7Id);
    }

    public enum RevenueQueueProcessStatus
    {
        /// <summary>
        /// Pending is 0, so a default-initialised value reads as Pending.
        /// </summary>
        Pending = 0,
        Processed = 1,
        ProcessedWithErrors = 2,
        ProcessedAccountPreferencesOff = 3,
        ProcessedInvalidLead = 4
    }

    public enum RevenueQueueTransactionStatus
    { 
        Paid = 0,
        Refunded = 1,
        Deleted = 2,
        Unknown = 3
    }
}
