/*
 * Instance-based implementation of IRevenueDetailDal over the static RevenueDetail API. Each
 * method forwards its arguments unchanged to the RevenueDetail static method of the same name and
 * returns that result as-is. This adds no mapping, caching or checks.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.RevenueDetail
{
    /// <summary>
    /// Holds no fields, so any number of instances behave identically and can be shared freely.
    /// </summary>
    public class RevenueDetailDal : IRevenueDetailDal
    {
        public Int64 CreateUpdateRevenue(RevenueDetailContainer container)
        {
            // Nulls, empty lists and provider results pass through exactly as RevenueDetail
            // returns them, and so do the other methods below.
            return BLL.RevenueDetail.RevenueDetail.CreateUpdateRevenue(container);
        }

        public RevenueDetail RetrieveById(int accountId, Int64 revenueId)
        {
            return BLL.RevenueDetail.RevenueDetail.RetrieveById(accountId, revenueId);
        }

        public RevenueDetail RetrieveByHL7Id(int accountId, string revenueHL7Id)
        {
            return BLL.RevenueDetail.RevenueDetail.RetrieveByHL7Id(accountId, revenueHL7Id);
        }

        public List<RevenueDetail> RetrieveByDate(int accountId, DateTime timeStamp)
        {
            return BLL.RevenueDetail.RevenueDetail.RetrieveByDate(accountId, timeStamp);
        }

        public List<RevenueDetail> RetrieveByLeadId(int accountId, Int64 leadId)
        {
            return BLL.RevenueDetail.RevenueDetail.RetrieveByLeadId(accountId, leadId);
        }

        public bool UpdateLeadTotalAmount(int accountId, Int64 leadId)
        {
            return BLL.RevenueDetail.RevenueDetail.UpdateLeadTotalAmount(accountId, leadId);
        }
        public bool PaymentReconciliationAdd(int accountId, string revenueHL7Id, string reconciliationId)
        {
            return BLL.RevenueDetail.RevenueDetail.PaymentReconciliationAdd(accountId, revenueHL7Id, reconciliationId);
        }

        public List<string> PaymentReconciliationRetrieveByPaymentHL7Id(int accountId, string revenueHL7Id)
        {
            return BLL.RevenueDetail.RevenueDetail.PaymentReconciliationRetrieveByPaymentHL7Id(accountId, revenueHL7Id);
        }


    }

}
