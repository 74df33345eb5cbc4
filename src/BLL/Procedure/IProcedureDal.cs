/*
 * Declares the data-access contract for medical procedures. It covers lookups by account, lead,
 * appointment, name or id, and adding a procedure to or removing it from an account. It also
 * covers several families of mappings held in ProcedureMappingContainer or
 * ProcedureTypeOutboundMappingContainer records: general, outgoing, outbound type and web.
 * Depending on the method, reads return either BLL Procedure models or raw DAL containers.
 * PracticeFields lists medical field codes.
 */
using System.Collections.Generic;

namespace PELVELIN.BLL.Procedure
{
    public interface IProcedureDal
    {
        List<Procedure> RetrieveNoCacheByAccountId(int accountId);
        List<Procedure> RetrieveByAccountId(int accountId);
        /// <summary>
        /// Overload that narrows an account's procedures by medical field; medicalFieldId is a
        /// plain int, not typed as PracticeFields.
        /// </summary>
        List<Procedure> RetrieveByAccountId(int accountId,int medicalFieldId);
        List<Procedure> RetrieveDefaults();
        List<DAL.ProcedureContainer> RetrieveGlobalProcedures(int accountId);


        Procedure RetrieveByProcedureId(int ProcedureId);
        DAL.ProcedureContainer RetrieveByName(int accountId, string procedureName);

        List<Procedure> RetrieveByLeadId(long leadId);
        List<Procedure> RetrieveByAppointmentId(long appointmentId);


        List<ProcedureMapping> RetrieveMappingsByAccountId(int accountId);
        List<ProcedureTypeMapping> RetrieveTypesByAccountId(int accountId);


        /// <summary>
        /// A mapping is passed as a single mappingString rather than structured data, and the int
        /// return is the only result handed back.
        /// </summary>
        int SaveUpdateMapping(int procedureId, int accountId, string mappingString);
        int SaveUpdateType(int accountId, string mappingString, int mappingTypeId);


        int Insert(DAL.ProcedureContainer proc);
        void AddToAccount(int accountId, int procId);
        void RemoveFromAccount(int accountId, int procId);


        /// <summary>
        /// The lead's procedures arrive as one procedureData string rather than a list, so the
        /// caller builds that string before calling.
        /// </summary>
        int SaveLeadProcedures(long leadId, string procedureData);


        int ProcedureMarketingActiveCampaignsByProcedureId(int accountId, int procedureId);

        /// <summary>
        /// Check and Add are separate calls, so a check-then-add sequence makes two calls with
        /// nothing in the contract tying them together.
        /// </summary>
        bool ProcedureOfInterestCheck(long leadId, int procedureId);
        bool ProcedureOfInterestAdd(long leadId, int procedureId);


        /// <summary>
        /// SaveProcedureMapping returns an int while ProcedureMappingsAdd returns nothing, so only
        /// the former gives the caller a result.
        /// </summary>
        int SaveProcedureMapping(DAL.ProcedureMappingContainer mapping);
        void ProcedureMappingsAdd(DAL.ProcedureMappingContainer mapping);
        void ProcedureMappingsRemove(DAL.ProcedureMappingContainer mapping);
        List<DAL.ProcedureMappingContainer> ProcedureMappingsRetrieveByAccount(int accountId);
        void ProcedureMappingsRemoveByAccountId(int accountId);


        int OutgoingProcedureMappingPersist(DAL.ProcedureMappingContainer mapping);
        void OutgoingProcedureMappingsRemove(DAL.ProcedureMappingContainer mapping);
        /// <summary>
        /// Returns a single container for one account and procedure pair.
        /// OutboundProcedureTypeMappingRetrieveByProcedureId returns a list for the same pair.
        /// </summary>
        DAL.ProcedureMappingContainer OutgoingProcedureMappingRetrieveByProcedure(int accountId, int ProcedureId);



        int OutboundProcedureTypeMappingPersist(DAL.ProcedureTypeOutboundMappingContainer mapping);
        bool OutboundProcedureTypeMappingsRemove(DAL.ProcedureTypeOutboundMappingContainer mapping);
        /// <summary>
        /// Takes only an account and a mapping id; the bool is the only result returned.
        /// </summary>
        bool OutboundProcedureTypeMappingsUpdateSelected(int accountId, int mappingId);
        List<DAL.ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByProcedureId(int accountId, int procedureId);
        List<DAL.ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByAccountId(int accountId);



        void WebProcedureMappingsAdd(DAL.ProcedureMappingContainer mapping);
        void WebProcedureMappingsRemove(DAL.ProcedureMappingContainer mapping);
        List<DAL.ProcedureMappingContainer> WebProcedureMappingsRetrieveByAccount(int accountId);
    }


    /// <summary>
    /// Codes run 1 to 15, then jump to 99 and 100, so code that treats them as a contiguous range
    /// or uses them as array indexes would miss the last two.
    /// </summary>
    public enum PracticeFields
    {
        PlasticSurgery = 1,
        CosmeticAesthetic = 2,
        Dermatology = 3,
        Dentists = 4,
        Chiropractors = 5,
        Gastroenterologists = 6,
        Neurology = 7,
        OBGYN = 8,
        AllergyAsthma = 9,
        Ophthalmology = 10,
        OrthopedicSurgeons = 11,
        Pediatrics = 12,
        Urology = 13,
        LaserSurgery = 14,
        FacialPlasticSurgery = 15,
        Others = 99,
        FamilyPractice = 100
        
    }
  

}
