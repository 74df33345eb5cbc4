/*
 * Defines the abstract partner data access layer: partner lookup, status and lead source
 * assignment methods, partner lead reports, and the shared plumbing behind them. Callers use the
 * static Instance property, which on first use creates the concrete subclass named in the Partner
 * configuration section and keeps it. The constructor loads that section's connection string and
 * cache settings into inherited DataAdapter properties. The protected mappers turn the current
 * reader row into a PartnerContainer, PartnerLeadDetailsContainer or
 * PartnerLeadCommDetailsContainer, and each collection mapper loops on Read to build a list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    public abstract class PartnerProvider : PELVELIN.DAL.DataAdapter
    {
        #region Static Members

        /// <summary>
        /// Provider created on the first read of Instance and returned by every later read for the
        /// life of the process.
        /// </summary>
        private static PELVELIN.DAL.PartnerProvider instance = null;

        #endregion

        #region Instance Members

        public abstract PELVELIN.DAL.PartnerContainer PartnerGetById(int accountId);

        public abstract int PartnerDefaultLeadSource(int partnerId);

        public abstract int PartnerAddOrUpdate(PELVELIN.DAL.PartnerContainer partner);

        /// <summary>
        /// One method covers both operations in its name. The addToPartner flag selects between
        /// them, and isDefault and the start and end times are passed alongside.
        /// </summary>
        public abstract bool PartnerAddOrRemoveLeadSource(int leadSourceId, int partnerId, int accountId, DateTime start, DateTime end, bool isDefault, bool addToPartner);


        public abstract bool PartnerUpdateStatus(int partnerId, int newStatus);

        public abstract List<PELVELIN.DAL.PartnerContainer> PartnerGetByStatus(int status);

        public abstract List<PELVELIN.DAL.PartnerLeadDetailsContainer> PartnersLeadsRetrieve(int leadSourceId, DateTime start, DateTime end);

        public abstract List<PELVELIN.DAL.PartnerLeadDetailsContainer> PartnersLeadsRetrieveById(int partnerId, DateTime start, DateTime end);

        /// <summary>
        /// Returns comm detail rows for one account and partner within a time window. These are the
        /// row type built by GetPartnerLeadCommDetailsContainerFromDataReader.
        /// </summary>
        public abstract List<PartnerLeadCommDetailsContainer> PartnersLeadRetrieveAccountSummaryByPartnerId(int accountId, int partnerId, DateTime start, DateTime end);

        public abstract List<PartnerLeadCommDetailsContainer> PartnersLeadCommDetailsRetrieve(int accountId, DateTime start, DateTime end);

        public abstract List<PartnerLeadCommDetailsContainer> PartnersLeadRetrieveAccountSummary(int accountId, int leadSourceId, DateTime start, DateTime end);

        #endregion

        #region Editor Static Properties

        /// <summary>
        /// If ProviderType cannot be resolved, Type.GetType returns null and
        /// Activator.CreateInstance throws ArgumentNullException. A type that does not derive from
        /// PartnerProvider fails at the cast with InvalidCastException. Either way instance stays
        /// null, so each later read retries.
        /// </summary>
        public static PELVELIN.DAL.PartnerProvider Instance
        {
            get
            {
                if (PELVELIN.DAL.PartnerProvider.instance == null)
                {
                    PELVELIN.DAL.PartnerProvider.instance = (PELVELIN.DAL.PartnerProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Partner.ProviderType));
                    return PELVELIN.DAL.PartnerProvider.instance;
                }
                else
                {
                    return PELVELIN.DAL.PartnerProvider.instance;
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Chained to by every concrete provider's constructor, so each instance starts with the
        /// Partner section's connection string, caching switch and cache duration.
        /// </summary>
        public PartnerProvider()
        {
            this.ConnectionString = ConfigManager.Settings.Partner.ConnectionString;
            this.EnableCaching = ConfigManager.Settings.Partner.EnableCaching;
            this.CacheDuration = ConfigManager.Settings.Partner.CacheDuration;
        }

        #endregion

        #region DataReader Methods
        
        /// <summary>
        /// Maps four columns of the current row, so the reader must already be positioned with
        /// Read.
        /// </summary>
        protected virtual PELVELIN.DAL.PartnerContainer GetPartnerContainerFromDataReader(IDataReader reader)
        {
            return new PELVELIN.DAL.PartnerContainer(
                        GetInteger(reader, "intPartnerID"),
                        GetString(reader, "strPartnerName"),
                        GetInteger(reader, "intStatus"),
                        GetDateTime(reader, "dtCreateDate"));
        }

        /// <summary>
        /// Reads to the end of the reader; no rows gives an empty list, and the reader is not
        /// closed here.
        /// </summary>
        protected virtual List<PELVELIN.DAL.PartnerContainer> GetPartnerContainerCollectionFromDataReader(IDataReader reader)
        {
            List<PELVELIN.DAL.PartnerContainer> collection = new List<PELVELIN.DAL.PartnerContainer>();

            while (reader.Read())
                collection.Add(this.GetPartnerContainerFromDataReader(reader));

            return collection;
        }

        /// <summary>
        /// Uses an object initializer instead of a constructor so that AccountStartTime, which no
        /// constructor sets, can be filled from dtActivation. Revenue is read with GetDouble from
        /// the intRevenueAmount column.
        /// </summary>
        protected virtual PELVELIN.DAL.PartnerLeadDetailsContainer GetPartnerLeadDetailsContainerFromDataReader(IDataReader reader)
        {
            return new PELVELIN.DAL.PartnerLeadDetailsContainer()
            {
                AccountId = GetInteger(reader, "intAccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                LeadId = GetLong(reader, "intLeadId"),
                LeadSourceId = GetInteger(reader, "intLeadSourceId"),
                LeadSourceName = GetString(reader, "strLeadSourceName"),
                ReferrerId = GetInteger(reader, "intReferrerId"),
                ReferrerName = GetString(reader, "strReferrerName"),
                ConsultStatus = GetInteger(reader, "intConsultStatus"),
                LeadStatus = GetInteger(reader, "intLeadStatus"),
                NumOfCalls = GetInteger(reader, "NumOfCalls"),
                IsContacted = GetBoolean(reader, "bitIsContacted"),
                IsScheduled = GetBoolean(reader, "bitIsScheduled"),
                ResponseTime = GetInteger(reader, "ResponseTime"),
                Revenue = GetDouble(reader, "intRevenueAmount"),
                TimeStamp = GetDateTime(reader, "dtTimeStamp"),
                AccountStartTime = GetDateTime(reader, "dtActivation"),
            };

        }

        protected virtual List<PELVELIN.DAL.PartnerLeadDetailsContainer> GetPartnerLeadDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<PELVELIN.DAL.PartnerLeadDetailsContainer> collection = new List<PELVELIN.DAL.PartnerLeadDetailsContainer>();

            while (reader.Read())
                collection.Add(this.GetPartnerLeadDetailsContainerFromDataReader(reader));

            return collection;
        }

        /// <summary>
        /// Passes the CallSid column as a string, which selects the constructor that sets
        /// IsPhoneCall to true for any non-empty value. This mapper does not read AccountStartTime,
        /// so it stays at its default.
        /// </summary>
        protected virtual PELVELIN.DAL.PartnerLeadCommDetailsContainer GetPartnerLeadCommDetailsContainerFromDataReader(IDataReader reader)
        {
            return new PELVELIN.DAL.PartnerLeadCommDetailsContainer(GetInteger(reader, "intAccountId"),
                GetLong(reader, "intLeadId"),
                GetInteger(reader, "intLeadType"),
                GetString(reader, "CallSid"),
                GetString(reader, "strNameOfPractice"),
                GetInteger(reader, "intLeadSourceId"),
                GetString(reader, "strLeadSourceName"),
                GetInteger(reader, "intReferrerId"),
                GetString(reader, "strReferrerName"),
                GetInteger(reader, "intConsultStatus"),
                GetInteger(reader, "intLeadStatus"),
                GetDouble(reader, "intRevenueAmount"),
                GetInteger(reader, "ResponseTime"),
                GetInteger(reader, "NumOfCalls"),
                GetBoolean(reader, "bitIsContacted"),
                GetBoolean(reader, "bitIsScheduled"),
                GetInteger(reader, "OutgoingCalls"),
                GetInteger(reader, "OutgoingEmails"),
                GetDateTime(reader, "dtTimeStamp"));
        }

        /// <summary>
        /// Same read-to-end loop for comm detail rows; an empty reader yields an empty list.
        /// </summary>
        protected virtual List<PELVELIN.DAL.PartnerLeadCommDetailsContainer> GetPartnerLeadCommDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<PELVELIN.DAL.PartnerLeadCommDetailsContainer> collection = new List<PELVELIN.DAL.PartnerLeadCommDetailsContainer>();

            while (reader.Read())
                collection.Add(this.GetPartnerLeadCommDetailsContainerFromDataReader(reader));

            return collection;
        }
        #endregion
    }

}
