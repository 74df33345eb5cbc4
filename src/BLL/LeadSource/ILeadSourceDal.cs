/*
 * Declares the lead source type and status enums, the contract for reading and saving lead
 * sources, and fixed ids for EMR lead sources. Lookups run by account, partner, id, name or
 * transaction key. Four mapping families follow, each with its own persist, add or remove, and
 * retrieve members: outgoing lead source mappings, external lead sources with a per-account
 * default, lead source mappings, and lead source type mappings.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LeadSource
{
    /// <summary>
    /// Unknown is 0 and General is 1001, and each later member counts up by one from General. For
    /// example, OurWebsite is 1002, Radio 1007 and DirectMail 1024. Adding or moving a member
    /// anywhere before the end shifts every value after it.
    /// </summary>
    public enum LeadSourceTypes
    {
        Unknown = 0,
        General = 1001,
        OurWebsite,
        DirectorySite,
        ReferralSite,
        WebSource,
        TV,
        Radio,
        PPC,
        Magazine,
        Newspaper,
        Referral,
        Events,
        SocialMedia,
        Insurance,
        Company,
        Person,
        Mobile,
        PracticeManagement,
        Nextech,
        Text,
        Zeltiq,
        Coolsculpting,
        Billboards,
        DirectMail
    }

    /// <summary>
    /// Active is 0 and Deleted 1. ExternalLeadSourcesRetrieveByAccountId takes includeDeleted as a
    /// bool, not as this enum.
    /// </summary>
    public enum ExternalLeadSourceStatuses {
        Active,
        Deleted
    }

    public interface ILeadSourceDal
    {
        List<LeadSource> RetrieveByAccountId(int accountId);
        List<LeadSource> RetrieveByPartnerId(int partnerId);
        LeadSource RetrieveByLeadSourceId(int leadSourceId);
        List<LeadSource> RetrieveAllHiddentLeadSources();
        LeadSource RetrieveByLeadSourceNameAndAccountId(int accountId, string leadSourceName);
        LeadSource RetrieveByTransactionKeyAndAccountId(int accountId, string transactionKey);
        List<LeadSource> RetrieveReferrer();
        List<LeadSource> RetrieveAllReferrers();
        LeadSourceContainer RetrieveFullDetails(int accountId, int leadSourceId);
        int CreateOrUpdate(LeadSourceContainer container);
        int PersistToAccount(LeadSourceContainer container);

        List<LeadSourceTypeContainer> LeadSourceTypesRetrieveAll();

        List<MercuryLeadSource> MercuryLeadSourceRetrieveByAccountId(int accountId);

        MercuryLeadSource MercuryLeadSourceRetrieveById(int accountId, int leadSourceId);

        bool UpdateNotifyTime(int accountId, int leadSourceId, int timeFrame);

        int OutgoingLeadSourceMappingPersist(LeadSourceMappingContainer mapping);

        void OutgoingLeadSourceMappingsRemove(LeadSourceMappingContainer mapping);

        LeadSourceMappingContainer OutgoingLeadSourceMappingRetrieveByLeadSource(int accountId, int leadSourceId);

        List<LeadSourceMappingContainer> OutgoingLeadSourceMappingRetrieveByAccount(int accountId);

        int ExternalLeadSourcePersist(ExternalLeadSourceContainer externalLeadSource);
        void ExternalLeadSourceRemove(ExternalLeadSourceContainer externalLeadSource);
        List<ExternalLeadSourceRelationshipContainer> ExternalLeadSourcesRetrieveByAccountId(int accountId, bool includeDeleted);
        /// <summary>
        /// Sets and reads one default external lead source per accountId, apart from the per-item
        /// persist and remove calls.
        /// </summary>
        void ExternalLeadSourceSetDefault(ExternalLeadSourceDefaultContainer externalLeadSource);
        ExternalLeadSourceDefaultContainer ExternalLeadSourceRetrieveDefaultByAccountId(int accountId);

        int SaveLeadSourceMapping(LeadSourceMappingContainer mapping);

        void LeadSourceMappingsAdd(LeadSourceMappingContainer mapping);
        void LeadSourceMappingsRemove(LeadSourceMappingContainer mapping);
        List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveByLeadSource(int accountId, int LeadSourceId);
        List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveAll(int accountId);
        void LeadSourceMappingsRemoveByLeadSourceId(int accountId, int LeadSourceId);

        int SaveLeadSourceTypeMapping(LeadSourceTypeMappingContainer mapping);

        void LeadSourceTypeMappingsAdd(LeadSourceTypeMappingContainer mapping);
        void LeadSourceTypeMappingsRemove(LeadSourceTypeMappingContainer mapping);
        List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveByLeadSourceType(int accountId, int leadSourceTypeId);
        List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveAll(int accountId);
        /// <summary>
        /// Shares its parameters and return type with LeadSourceTypeMappingsRetrieveAll, so the two
        /// differ only by name at this level.
        /// </summary>
        List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveAllIgnoreCache(int accountId);
        void LeadSourceTypeMappingsRemoveByLeadSourceTypeId(int accountId, int leadSourceTypeId);

    }

    /// <summary>
    /// Every member has an explicit value and the values are not contiguous, so reordering changes
    /// nothing but editing a number does. Unknown, as 0, is also what default(EMRLeadSourceIDs)
    /// gives.
    /// </summary>
    public enum EMRLeadSourceIDs
    {
        Unknown = 0,
        NexCloud = 5006,
        NextGen = 5026,
        PatientNOW = 6855,
        NexTech = 7084,
        ManagementPlus = 10220,
        Meditab = 10312,
        DrChrono = 10313,
        EdgeMed = 10314,
        Symplast = 13425,
        PracticePlus = 17590
    }
}
