
/*
 * Declares the data-access contract for partners and their leads, along with the status codes a
 * partner can hold. Writes go in through DAL container objects. Reads return either BLL Partner
 * models or DAL detail containers. Each lead and communication query comes as a pair of overloads:
 * one unbounded, and one limited to a start and end DateTime.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.Partner
{
    public interface IPartnerDal
    {
        int PartnerAddOrUpdate(PELVELIN.DAL.PartnerContainer container);
        PELVELIN.BLL.Partner.Partner GetPartnerById(int partnerId);
        List<Partner> GetAllActivePartners();
        /// <summary>
        /// Status is taken as a plain int, so nothing at compile time limits it to the four
        /// PartnerStatus values; the bool is the only result returned.
        /// </summary>
        bool PartnerUpdateStatus(int partnerId, int newStatus);


        List<DAL.PartnerLeadDetailsContainer> RetrievePartnersLeads(int partnerId, int leadSourceId);
        List<DAL.PartnerLeadDetailsContainer> RetrievePartnersLeads(int partnerId, int leadSourceId, DateTime start, DateTime end);

        List<DAL.PartnerLeadCommDetailsContainer> RetrievePartnersLeadCommunicationDetails(int accountId);
        List<DAL.PartnerLeadCommDetailsContainer> RetrievePartnersLeadCommunicationDetails(int accountId, DateTime start, DateTime end);
       
        List<DAL.PartnerLeadCommDetailsContainer> AccountLeadsByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end);
        List<DAL.PartnerLeadCommDetailsContainer> AccountLeadsByLeadSourceId(int accountId, int leadSourceId);
        List<DAL.PartnerLeadCommDetailsContainer> AccountLeadsByPartnerId(int accountId, int partnerId);
        List<DAL.PartnerLeadCommDetailsContainer> AccountLeadsByPartnerId(int accountId, int partnerId, DateTime start, DateTime end);
      
    }

    /// <summary>
    /// Active is 0, so a default-initialised PartnerStatus reads as Active.
    /// </summary>
    public enum PartnerStatus
    { 
        Active = 0,
        Pending = 1,
        Deactivated = 2,
        Deleted = 3
    }

}
