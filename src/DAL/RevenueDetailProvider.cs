using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace PELVELIN.DAL
{
    /// <summary>
    /// One payment revenue record. The HL7 ids sit alongside the internal numeric ids.
    /// </summary>
    public class RevenueDetailContainer
    {
        public Int64 RevenueId { get; set; }
        public string RevenueHL7Id { get; set; }
        public int AccountId { get; set; }
        public Int64 LeadId { get; set; }
        public string LeadHL7Id { get; set; }
        public Int64 AppointmentId { get; set; }
        public string AppointmentHL7Id { get; set; }
        public string ProcedureName { get; set; }
        public int ProcedureId { get; set; }
        public string AccountName { get; set; }
        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }
        public double RevenueAmount { get; set; }
        public bool IsDeleted { get; set; }
        public int CreatedById { get; set; }
        public DateTime PaymentTimeStamp { get; set; }
        public DateTime CreateDate { get; set; }
        public int UpdatedById { get; set; }
        public DateTime UpdatedDate { get; set; }
        public int DeletedById { get; set; }
        public int TotalCount { get; set; }
        public DateTime DeleteDate { get; set; }

    }

    /// <summary>
    /// Data access layer for revenue detail specific data.  Part of the Data access layer
    /// hierarchy.
    /// </summary>
    /// <remarks>This class makes use of the abstract factory pattern to create
    /// the appropriate providers of concrete implementations.  These providers will retrieve
    /// the revenue data from the background repository.  The base implementation
    /// relies on a Microsoft SQL Server repository but can be adapted to meet specific needs such
    /// as using Oracle or retreiving the data from an XML file.</remarks>
    public abstract class RevenueDetailProvider : DataAdapter
    {
        #region Static Members
        /// <summary>
        /// Shared provider instance, built on first use from the configured RevenueDetail provider
        /// type.
        /// </summary>
        private static RevenueDetailProvider instance = null;

        /// <summary>
        /// Singleton instance of the default concrete implementation.
        /// </summary>
        public static RevenueDetailProvider Instance
        {
            get
            {
                // The null check is not locked, so concurrent first calls may each create an
                // instance.
                if (instance == null)
                {
                    instance = (RevenueDetailProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.RevenueDetail.ProviderType));
                }

                return instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Hidden constructor.  This ensures that only a concrete version is created.
        /// </summary>
        public RevenueDetailProvider()
            : base()
        {
            //  Set the connection string to the configured value.  The default
            //  or the override should have been set at the web.config level.
            ConnectionString = ConfigManager.Settings.RevenueDetail.ConnectionString;

            //  Set the EnableCaching parameter to whatever was specified like 
            //  in the web.config file
            EnableCaching = ConfigManager.Settings.RevenueDetail.EnableCaching;

            //  Set the CacheDuration parameter to whatever was specified in the
            //  web.config file
            CacheDuration = ConfigManager.Settings.RevenueDetail.CacheDuration;
        }
        #endregion

        public abstract Int64 CreateUpdateRevenue(RevenueDetailContainer container);
        public abstract RevenueDetailContainer RetrieveById(int accountId, Int64 revenueId);
        public abstract RevenueDetailContainer RetrieveByHL7Id(int accountId, string revenueHl7Id);
        public abstract List<RevenueDetailContainer> RetrieveByFromDate(int accountId, DateTime timeStamp);
        public abstract List<RevenueDetailContainer> RetrieveByLeadId(int accountId, Int64 leadId);
        public abstract bool UpdateLeadTotalAmount(int accountId, Int64 leadId);

        /// <summary>
        /// Links a payment, identified by its HL7 id, to a reconciliation id within the given
        /// account.
        /// </summary>
        public abstract bool PaymentReconciliationAdd (int accountId, string revenueHL7Id, string reconciliationId);
        
        public abstract List<string> PaymentReconciliationRetrieveByPaymentHL7Id(int accountId, string revenueHL7Id);

        #region Data Access Methods
        #region RevenueDetailContainer

        protected virtual RevenueDetailContainer
                GetRevenueDetailContainerFromDataReader(IDataReader reader)
        {
            // RevenueAmount is read through GetInteger from intRevenueAmount, so the stored value
            // is a whole number before it is widened to double; for example, a stored 250 becomes
            // 250.0.
            var item = new RevenueDetailContainer
            {
               RevenueId = base.GetLong(reader, "intRevenueId"),
               RevenueHL7Id = base.GetString(reader, "strHl7Id"),
               LeadId = base.GetLong(reader, "intLeadId"),
               AccountId = base.GetInteger(reader, "intAccountId"),
               AccountName = base.GetString(reader, "strNameOfPractice"),
               LeadFirstName = base.GetString(reader, "strLeadFirstName"),
               LeadLastName = base.GetString(reader, "strLeadLastName"),
               RevenueAmount = base.GetInteger(reader, "intRevenueAmount"),
               LeadHL7Id = base.GetString(reader, "strLeadHl7Id"),
               ProcedureName = base.GetString(reader, "strProcedureName"),
               ProcedureId = base.GetInteger(reader, "intProcedureId"),
               IsDeleted = base.GetBoolean(reader, "boolIsDeleted"),
               CreatedById = base.GetInteger(reader, "intCreatedBy"),
               UpdatedById = base.GetInteger(reader, "intUpdateBy"),
               DeletedById = base.GetInteger(reader, "intDeletedBy"),
               CreateDate = base.GetDateTime(reader, "dtCreateDate"),
               UpdatedDate = base.GetDateTime(reader, "dtUpdateDate"),
               DeleteDate = base.GetDateTime(reader, "dtDeleteDate"),
               TotalCount = base.GetInteger(reader, "intTotalCount"),
               PaymentTimeStamp = base.GetDateTime(reader, "dtPaymentTimeStamp")
        };

            return item;
        }

        protected virtual List<RevenueDetailContainer>
                GetRevenueDetailContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<RevenueDetailContainer>();

            while (reader.Read())
            {
                list.Add(GetRevenueDetailContainerFromDataReader(reader));
            }
            return list;
        }
        #endregion
        #region PaymentReconciliation

        protected virtual List<string>
                GetPaymentReconciliationHL7IdIdsFromDataReader(IDataReader reader)
        {
            // Gathers one reconciliation HL7 id per row; when there are no rows the result is an
            // empty list.
            var list = new List<string>();

            while (reader.Read())
            {
                list.Add(base.GetString(reader, "PaymentReconciliationHL7Id"));
            }
            return list;
        }

        #endregion
        #endregion
    }
}
