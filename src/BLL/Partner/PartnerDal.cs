using System;
using System.Web;
using System.Web.UI;
using System.Web.Caching;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Partner
{
    /// <summary>
    /// Enables the transfer and retrieval of data from the a datasource
    /// </summary>
    public class PartnerDal : IPartnerDal
    {
        // ### Start partner methods ### //
        #region partner methods

        /// <summary>
        /// Add or update a partner 
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public int PartnerAddOrUpdate(PartnerContainer container)
        {
            // The adapter adds no checks and no caching; each call passes straight to the static
            // Partner method of the same name.
            return Partner.PartnerAddOrUpdate(container);
        }

        /// <summary>
        /// Retrieve a partner by partner id
        /// </summary>
        /// <param name="partnerId">partner id</param>
        /// <returns></returns>
        public Partner GetPartnerById(int partnerId)
        {
            return Partner.GetPartnerById(partnerId);
        }

        /// <summary>
        /// Get a list of all partners in the database but mark them as in-active
        /// </summary>
        /// <returns></returns>
        public List<Partner> GetAllActivePartners()
        {
            return Partner.GetAllActivePartners();
        }

        /// <summary>
        /// Perofrms a status update of the given partner Id to the specified status
        /// </summary>
        /// <param name="partnerId"></param>
        /// <param name="newStatus"></param>
        /// <returns></returns>
        public bool PartnerUpdateStatus(int partnerId, int newStatus)
        {
            return Partner.PartnerUpdateStatus(partnerId, newStatus);
        }

        /// <summary>
        /// Retrieves partners and lead communication data by leadsource
        /// </summary>
        /// <param name="partnerId"></param>
        /// <returns></returns>
        public List<PartnerLeadDetailsContainer> RetrievePartnersLeads(int partnerId, int leadSourceId)
        {
            return Partner.RetrievePartnersLeads(partnerId, leadSourceId);
        }

        /// <summary>
        /// Retrieves partners and lead communication data by leadsource with a date range
        /// </summary>
        /// <param name="partnerId"></param>
        /// <returns></returns>
        public List<PartnerLeadDetailsContainer> RetrievePartnersLeads(int partnerId, int leadSourceId, DateTime start, DateTime end)
        {
            return Partner.RetrievePartnersLeads(partnerId, leadSourceId, start, end);
        }

        /// <summary>
        /// Performs a retrieval of all partners and data associated by account
        /// </summary>
        public List<PartnerLeadCommDetailsContainer> RetrievePartnersLeadCommunicationDetails(int accountId)
        {
            return Partner.RetrievePartnersLeadCommunicationDetails(accountId);
        }

        /// <summary>
        /// Performs a retrieval of all partners and data associated by account and date range
        /// </summary>
        public List<PartnerLeadCommDetailsContainer> RetrievePartnersLeadCommunicationDetails(int accountId, DateTime start, DateTime end)
        {
            return Partner.RetrievePartnersLeadCommunicationDetails(accountId, start, end);
        }

        /// <summary>
        /// Performs a retrieval of active partners and lead communications associated
        /// by leadsource parameter
        /// </summary>
        /// <param name="accountId">account to get the partners for</param>
        /// <param name="leadSource">leadsource to retrieve communications and partners by</param>
        /// <returns></returns>
        public List<PartnerLeadCommDetailsContainer> AccountLeadsByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end)
        {
            return Partner.AccountLeadsByLeadSourceId(accountId, leadSourceId, start, end);
        }

        /// <summary>
        /// Performs a retrieval of active partners and lead communications associated
        /// by leadsource parameter
        /// </summary>
        /// <param name="accountId">account to get the partners for</param>
        /// <param name="leadSource">leadsource to retrieve communications and partners by</param>
        /// <returns></returns>
        public List<PartnerLeadCommDetailsContainer> AccountLeadsByLeadSourceId(int accountId, int leadSourceId)
        {
            // The overload without dates passes DateTime.MinValue and DateTime.MaxValue as an
            // unbounded range instead of a separate query, so the data layer must accept these
            // extreme values.
            return Partner.AccountLeadsByLeadSourceId(accountId, leadSourceId, DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// Performs a search by account, partner, and date range
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="partnerId"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<PartnerLeadCommDetailsContainer> AccountLeadsByPartnerId(int accountId, int partnerId, DateTime start, DateTime end)
        {
            return Partner.AccountLeadsByPartnerId(accountId, partnerId, start, end);
        }

        /// <summary>
        /// Performs a search by account and partner
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="partnerId"></param>
        /// <returns></returns>
        public List<PartnerLeadCommDetailsContainer> AccountLeadsByPartnerId(int accountId, int partnerId)
        {
            // Uses the same MinValue to MaxValue range as the lead-source overload to mean "all
            // dates".
            return Partner.AccountLeadsByPartnerId(accountId, partnerId, DateTime.MinValue, DateTime.MaxValue);
        }
        #endregion
    }
}
