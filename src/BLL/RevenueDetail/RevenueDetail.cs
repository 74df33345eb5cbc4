/*
 * Represents one revenue record of an account and moves it between the data provider and callers.
 * Each static method passes its arguments to SiteProvider.RevenueDetail. Methods that read records
 * send the returned RevenueDetailContainer objects through the mapping helpers below. Writes, and
 * lookups that return plain values, hand back the provider's result untouched. The two
 * single-record mappers copy the same twenty properties in opposite directions, so an entity
 * turned into a container and back keeps every field declared here. No state is kept between
 * calls.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.RevenueDetail
{
    /// <summary>
    /// Instances only carry data. All behaviour is in the static members, which RevenueDetailDal
    /// exposes through IRevenueDetailDal.
    /// </summary>
    public class RevenueDetail : RevenueDetailBase
    {
        /// <summary>
        /// Revenue Id
        /// </summary>
        public Int64 RevenueId { get; set; }

        /// <summary>
        /// HL7 Revenue Id
        /// </summary>
        public string RevenueHL7Id { get; set; }

        /// <summary>
        /// Account Id
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// LeadId
        /// </summary>
        public Int64 LeadId { get; set; }

        /// <summary>
        /// HL7 Lead Id
        /// </summary>
        public string LeadHL7Id { get; set; }

        /// <summary>
        /// Appointment Id
        /// </summary>
        public Int64 AppointmentId { get; set; }

        /// <summary>
        /// HL7 Appointment Id
        /// </summary>
        public string AppointmentHL7Id { get; set; }

        /// <summary>
        /// Account name
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// Lead First Name
        /// </summary>
        public string LeadFirstName { get; set; }

        /// <summary>
        /// Lead Last Name
        /// </summary>
        public string LeadLastName { get; set; }

        /// <summary>
        /// Payment Amount
        /// </summary>
        public double RevenueAmount { get; set; }

        /// <summary>
        /// Payment TimeStamp
        /// </summary>
        public DateTime PaymentTimeStamp { get; set; }

        /// <summary>
        /// User Id of the creator
        /// </summary>
        public int CreatedById { get; set; }

        /// <summary>
        /// Created Date
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// User Id of the updator
        /// </summary>
        public int UpdatedById { get; set; }

        /// <summary>
        /// Updated Date
        /// </summary>
        public DateTime UpdatedDate { get; set; }

        /// <summary>
        /// Deleted By User Id
        /// </summary>
        public int DeletedById { get; set; }

        /// <summary>
        /// total count
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// DeleteDate
        /// </summary>
        public DateTime DeleteDate { get; set; }

        /// <summary>
        /// IsDeleted
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// The object initializer in GetRevenueDetailFromContainer needs this parameterless
        /// constructor to build instances.
        /// </summary>
        public RevenueDetail()
        {

        }

        public static Int64 CreateUpdateRevenue(RevenueDetailContainer container)
        {
            // The container goes to the provider unchanged, and the Int64 result is returned
            // without being mapped back to a RevenueDetail.
            return SiteProvider.RevenueDetail.CreateUpdateRevenue(container);
        }


        public static RevenueDetail RetrieveById(int accountId, Int64 revenueId)
        {
            // If the provider returns null for an unknown id, the mapper passes that null through
            // instead of throwing.
            return GetRevenueDetailFromContainer(SiteProvider.RevenueDetail.RetrieveById(accountId, revenueId));
        }

        public static RevenueDetail RetrieveByHL7Id(int accountId, string revenueHL7Id)
        {
            // Looks up by the string HL7 id rather than the numeric RevenueId. A missing record
            // comes back as null in the same way.
            return GetRevenueDetailFromContainer(SiteProvider.RevenueDetail.RetrieveByHL7Id(accountId, revenueHL7Id));
        }
        public static List<RevenueDetail> RetrieveByDate(int accountId, DateTime timeStamp)
        {
            // The timeStamp goes unchanged to the provider's RetrieveByFromDate, and which records
            // match is decided there. The collection mapper needs a non-null list back.
            return GetRevenueDetailCollectionFromContainerCollection(SiteProvider.RevenueDetail.RetrieveByFromDate(accountId, timeStamp));
        }

        public static List<RevenueDetail> RetrieveByLeadId(int accountId, Int64 leadId)
        {
            // Returns every record the provider finds for the lead, mapped in the provider's
            // order.
            return GetRevenueDetailCollectionFromContainerCollection(SiteProvider.RevenueDetail.RetrieveByLeadId(accountId, leadId));
        }

        public static bool UpdateLeadTotalAmount(int accountId, Int64 leadId)
        {
            // Only the provider's bool comes back. Nothing is loaded or mapped here.
            return SiteProvider.RevenueDetail.UpdateLeadTotalAmount(accountId, leadId);
        }

        public static bool PaymentReconciliationAdd(int accountId, string revenueHL7Id, string reconciliationId)
        {
            // Links a reconciliation id to a revenue record by that record's HL7 id, not by
            // RevenueId.
            return SiteProvider.RevenueDetail.PaymentReconciliationAdd(accountId, revenueHL7Id, reconciliationId);
        }

        public static List<string> PaymentReconciliationRetrieveByPaymentHL7Id(int accountId, string revenueHL7Id)
        {
            // The ids come back as plain strings, so no mapping step is needed.
            return SiteProvider.RevenueDetail.PaymentReconciliationRetrieveByPaymentHL7Id(accountId, revenueHL7Id);
        }


        #region Mapping
        /// <summary>
        /// Builds the container form that CreateUpdateRevenue accepts from an entity.
        /// </summary>
        public static RevenueDetailContainer GetContainerFromRevenueDetail(RevenueDetail revenue)
        {
            // A null entity gives a null container.
            if (revenue == null)
            {
                return null;
            }

            // All twenty properties are copied, including TotalCount and the three HL7 ids. A
            // property added to RevenueDetail must also be added here and in
            // GetRevenueDetailFromContainer, or it is silently dropped on the round trip.
            RevenueDetailContainer container = new RevenueDetailContainer
            {
                RevenueId = revenue.RevenueId,
                RevenueHL7Id = revenue.RevenueHL7Id,
                AccountId = revenue.AccountId,
                LeadId = revenue.LeadId,
                AccountName = revenue.AccountName,
                LeadFirstName = revenue.LeadFirstName,
                LeadLastName = revenue.LeadLastName,
                RevenueAmount = revenue.RevenueAmount,
                CreatedById = revenue.CreatedById,
                CreateDate = revenue.CreateDate,
                UpdatedById = revenue.UpdatedById,
                UpdatedDate = revenue.UpdatedDate,
                DeletedById = revenue.DeletedById,
                DeleteDate = revenue.DeleteDate,
                TotalCount = revenue.TotalCount,
                PaymentTimeStamp = revenue.PaymentTimeStamp,
                IsDeleted = revenue.IsDeleted,
                LeadHL7Id = revenue.LeadHL7Id,
                AppointmentHL7Id = revenue.AppointmentHL7Id,
                AppointmentId = revenue.AppointmentId
            };

            return container;
        }

        public static RevenueDetail GetRevenueDetailFromContainer(RevenueDetailContainer container)
        {
            // A null container gives null, which lets the single-record lookups report a missing
            // record as null.
            if (container == null)
            {
                return null;
            }

            // These are the same twenty properties in a different order. Order does not matter
            // inside an object initializer.
            RevenueDetail revenue = new RevenueDetail
            {
                RevenueId = container.RevenueId,
                RevenueHL7Id = container.RevenueHL7Id,
                AccountId = container.AccountId,
                LeadId = container.LeadId,
                LeadHL7Id = container.LeadHL7Id,
                AccountName = container.AccountName,
                LeadFirstName = container.LeadFirstName,
                LeadLastName = container.LeadLastName,
                RevenueAmount = container.RevenueAmount,
                CreatedById = container.CreatedById,
                CreateDate = container.CreateDate,
                UpdatedById = container.UpdatedById,
                UpdatedDate = container.UpdatedDate,
                DeletedById = container.DeletedById,
                DeleteDate = container.DeleteDate,
                TotalCount = container.TotalCount,
                PaymentTimeStamp = container.PaymentTimeStamp,
                IsDeleted = container.IsDeleted,
                AppointmentHL7Id = container.AppointmentHL7Id,
                AppointmentId = container.AppointmentId
            };

            return revenue;
        }

        public static List<RevenueDetail> GetRevenueDetailCollectionFromContainerCollection(List<RevenueDetailContainer> recordSet)
        {
            // The output keeps the count and order of recordSet. An empty input gives an empty
            // list.
            List<RevenueDetail> servicetypeList = new List<RevenueDetail>();

            foreach (RevenueDetailContainer container in recordSet)
            {
                // A null entry in recordSet becomes a null element rather than being skipped. A
                // null recordSet itself throws NullReferenceException at the foreach.
                servicetypeList.Add(GetRevenueDetailFromContainer(container));
            }

            return servicetypeList;
        }

        #endregion
    }
}
