using System;
using System.Web;
using System.Web.UI;
using System.Web.Caching;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Procedure
{
    /// <summary>
    /// Adapter over the static Procedure methods; only the two save methods add argument checks of
    /// their own.
    /// </summary>
    public class ProcedureDal : IProcedureDal
    {
        public List<PELVELIN.BLL.Procedure.Procedure> RetrieveNoCacheByAccountId(int accountId)
        { return Procedure.RetrieveNoCacheByAccountId(accountId); }

        public List<PELVELIN.BLL.Procedure.Procedure> RetrieveByAccountId(int accountId)
        { return Procedure.RetrieveByAccountId(accountId); }

        public List<PELVELIN.BLL.Procedure.Procedure> RetrieveByAccountId(int accountId, int medicalFieldId)
        { return Procedure.RetrieveByAccountId(accountId, medicalFieldId); }

        public List<PELVELIN.BLL.Procedure.Procedure> RetrieveDefaults()
        { return Procedure.RetrieveDefaults(); }

        public List<ProcedureContainer> RetrieveGlobalProcedures(int accountId)
        { return Procedure.RetrieveGlobalProcedures(accountId); }

        public ProcedureContainer RetrieveByName(int accountId, string procedureName)
        { return Procedure.RetrieveByName(accountId, procedureName); }

        public Procedure RetrieveByProcedureId(int procedureId)
        { return Procedure.RetrieveByProcedureId(procedureId); }

        public List<Procedure> RetrieveByLeadId(long leadId)
        { return Procedure.RetrieveByLeadId(leadId); }

        public List<Procedure> RetrieveByAppointmentId(long appointmentId)
        { return Procedure.RetrieveByAppointmentId(appointmentId); }

        public List<ProcedureMapping> RetrieveMappingsByAccountId(int accountId)
        {
            return Procedure.RetrieveMappingsByAccountId(accountId);
        }

        public List<ProcedureTypeMapping> RetrieveTypesByAccountId(int accountId)
        {
            return Procedure.RetrieveTypesByAccountId(accountId);
        }

        /// <summary>
        /// Update a mapping string to a specified procedure
        /// </summary>
        /// <param name="procedureId">Int32</param>
        /// <param name="accountId">Int32</param>
        /// <param name="mappingString">String</param>
        public int SaveUpdateMapping(int procedureId, int accountId, string mappingString)
        {
            int toReturn = 0;

            // Calls with an empty mapping string or a non-positive id never reach storage and
            // return 0, which callers cannot tell apart from a storage result of 0.
            if (!string.IsNullOrEmpty(mappingString) && procedureId > 0 && accountId > 0)
            {
                toReturn = Procedure.SaveUpdateMapping(new ProcedureMappingContainer() { AccountId = accountId, ProcedureId = procedureId, MappingString = mappingString });
            }

            return toReturn;
        }

        public int SaveUpdateType(int accountId, string mappingString, int mappingTypeId)
        {
            int toReturn = 0;

            // Same guard as SaveUpdateMapping, keyed on the mapping type id instead of the
            // procedure id.
            if (!string.IsNullOrEmpty(mappingString) && mappingTypeId > 0 && accountId > 0)
            {
                toReturn = Procedure.SaveUpdateType(new ProcedureTypeMappingContainer() { AccountId = accountId, MappingTypeId = mappingTypeId, MappingString = mappingString });
            }

            return toReturn;
        }

        public int SaveLeadProcedures(long leadId, string procedureData)
        { return Procedure.SaveLeadProcedures(leadId, procedureData); }

        public int ProcedureMarketingActiveCampaignsByProcedureId(int accountId, int procedureId)
        { return Procedure.ProcedureMarketingActiveCampaignsByProcedureId(accountId, procedureId); }

        public int Insert(ProcedureContainer proc)
        { return Procedure.Insert(proc); }

        public void AddToAccount(int accountId, int procId)
        { Procedure.AddToAccount(accountId, procId); }

        public void RemoveFromAccount(int accountId, int procId)
        { Procedure.RemoveFromAccount(accountId, procId); }

        public bool ProcedureOfInterestCheck(long leadId, int procedureId)
        { return Procedure.ProcedureOfInterestCheck(leadId, procedureId); }

        public bool ProcedureOfInterestAdd(long leadId, int procedureId)
        { return Procedure.ProcedureOfInterestAdd(leadId, procedureId); }

        public int SaveProcedureMapping(ProcedureMappingContainer mapping)
        { return Procedure.SaveProcedureMapping(mapping); }

        public void ProcedureMappingsAdd(ProcedureMappingContainer mapping)
        { Procedure.ProcedureMappingsAdd(mapping); }

        public void ProcedureMappingsRemove(ProcedureMappingContainer mapping)
        { Procedure.ProcedureMappingsRemove(mapping); }

        public List<ProcedureMappingContainer> ProcedureMappingsRetrieveByAccount(int accountId)
        { return Procedure.ProcedureMappingsRetrieveByAccount(accountId); }

        public void ProcedureMappingsRemoveByAccountId(int accountId)
        { Procedure.ProcedureMappingsRemoveByAccountId(accountId); }

        public int OutboundProcedureTypeMappingPersist(ProcedureTypeOutboundMappingContainer mapping)
        { return Procedure.OutboundProcedureTypeMappingPersist(mapping); }

        public bool OutboundProcedureTypeMappingsRemove(ProcedureTypeOutboundMappingContainer mapping)
        { return Procedure.OutboundProcedureTypeMappingsRemove(mapping); }

        public bool OutboundProcedureTypeMappingsUpdateSelected(int accountId, int mappingId)
        { return Procedure.OutboundProcedureTypeMappingsUpdateSelected(accountId, mappingId); }

        /// <summary>
        /// Performs a retrieval of outbound procedure context for the given account
        /// for the specified procedure
        /// </summary>
        public List<ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByProcedureId(int accountId, int procedureId)
        {
            return Procedure.OutboundProcedureTypeMappingRetrieveByProcedureId(accountId, procedureId);
        }

        /// <summary>
        /// Performs a retrieval of outbound procedure context for the given account
        /// </summary>
        public List<ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByAccountId(int accountId)
        {
            return Procedure.OutboundProcedureTypeMappingRetrieveByAccountId(accountId);
        }

        /// <summary>
        /// Performs a performance optimized update of all outgoing procedure name mappings
        /// </summary>
        public int OutgoingProcedureMappingPersist(ProcedureMappingContainer mapping)
        { return Procedure.OutgoingProcedureMappingPersist(mapping); }

        /// <summary>
        /// removes all outgoing procedure mappings by account
        /// </summary>
        public void OutgoingProcedureMappingsRemove(ProcedureMappingContainer mapping)
        { Procedure.OutgoingProcedureMappingsRemove(mapping); }

        /// <summary>
        /// Performs a retrieval of outbound mapping context for the given account
        /// for the specified procedure
        /// </summary>
        public ProcedureMappingContainer OutgoingProcedureMappingRetrieveByProcedure(int accountId, int ProcedureId)
        {
            return Procedure.OutgoingProcedureMappingRetrieveByProcedure(accountId, ProcedureId);
        }

        /// <summary>
        /// Adds a single procedure mapping
        /// </summary>
        public void WebProcedureMappingsAdd(ProcedureMappingContainer mapping)
        { Procedure.WebProcedureMappingsAdd(mapping); }

        /// <summary>
        /// removes all Procedure Mappings by account
        /// </summary>
        public void WebProcedureMappingsRemove(ProcedureMappingContainer mapping)
        { Procedure.WebProcedureMappingsRemove(mapping); }

        /// <summary>
        /// RetrieveByAccountId an enum Procedure by Account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public List<ProcedureMappingContainer> WebProcedureMappingsRetrieveByAccount(int accountId)
        { return Procedure.WebProcedureMappingsRetrieveByAccount(accountId); }
    }

    public class Procedure : ProcedureBase
    {
        #region contructors
        public Procedure() { }

        public Procedure(int procedureId, string name, int medicalFieldId, string medicalFieldName, bool isVerfied, bool isDeleted)
        {
            this.ProcedureId = procedureId;
            this.Name = name;
            this.MedicalFieldId = medicalFieldId;
            this.MedicalFieldName = medicalFieldName;
            this.IsVerified = isVerfied;
            this.IsDeleted = isDeleted;
        }

        /// <summary>
        /// Overload for sources that report deletion as an integer: only the value 1 counts as
        /// deleted, and 0, 2 or -1 give false.
        /// </summary>
        public Procedure(int procedureId, string name, int medicalFieldId, string medicalFieldName, bool isVerfied, int isDeleted)
        {
            this.ProcedureId = procedureId;
            this.Name = name;
            this.MedicalFieldId = medicalFieldId;
            this.MedicalFieldName = medicalFieldName;
            this.IsVerified = isVerfied;
            this.IsDeleted = (isDeleted == 1);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Only AccountId, Name and MedicalFieldId are passed on; the other container fields are
        /// ignored.
        /// </summary>
        public static int Insert(ProcedureContainer proc)
        {
            return SiteProvider.Procedure.Insert(proc.AccountId, proc.Name, proc.MedicalFieldId);
        }

        public static void AddToAccount(int accountId, int procId)
        {
            SiteProvider.Procedure.AddToAccount(accountId, procId);
        }

        public static void RemoveFromAccount(int accountId, int procId)
        {
            SiteProvider.Procedure.RemoveFromAccount(accountId, procId);
        }

        /// <summary>
        /// Saves updated procedure list
        /// </summary>
        public static int SaveUpdateMapping(ProcedureMappingContainer mapping)
        {
            // The cache is purged before saving, so cached mapping lists cannot outlive the
            // change; the purge result is ignored and the save runs even if it failed.
            ClearCache();
            return SiteProvider.Procedure.SaveProcedureMapping(mapping);
        }

        public static int SaveUpdateType(ProcedureTypeMappingContainer mapping)
        {
            ClearCache();
            return SiteProvider.Procedure.SaveProcedureTypeMapping(mapping);
        }

        /// <summary>
        /// Saves procedures for a given lead
        /// </summary>
        public static int SaveLeadProcedures(long leadId, string procedureData)
        {
            return SiteProvider.Procedure.SaveLeadProcedures(leadId, procedureData);
        }

        /// <summary>
        /// Always goes to the provider and never populates the cache, for callers that need current
        /// data.
        /// </summary>
        public static List<Procedure> RetrieveNoCacheByAccountId(int accountId)
        {
            return GetProcedureCollectionFromContainerCollection(SiteProvider.Procedure.GetByAccountId(accountId));
        }

        /// <summary>
        /// Cached under "ProceduresByAccountId_{accountId}", for example
        /// "ProceduresByAccountId_42"; an empty list is never cached, so an account with no
        /// procedures queries the provider on every call.
        /// </summary>
        public static List<Procedure> RetrieveByAccountId(int accountId)
        {
            List<Procedure> items = null;
            string key = string.Format("ProceduresByAccountId_{0}", accountId);
            if (ConfigManager.Settings.Procedure.EnableCaching
                && BusinessBase.Cache[key] != null)
            {
                items = (List<Procedure>)BusinessBase.Cache[key];
            }
            else
            {
                items = GetProcedureCollectionFromContainerCollection(SiteProvider.Procedure.GetByAccountId(accountId));
                if (items.Count > 0)
                {
                    CacheData(key, items);
                }
            }
            return items;
        }

        public static List<Procedure> RetrieveByAccountId(int accountId, int medicalFieldId)
        {
            List<Procedure> items = null;
            // The key adds the medical field, for example "ProceduresByAccountId_42_7", so it
            // never collides with the account-only key for 42.
            string key = string.Format("ProceduresByAccountId_{0}_{1}", accountId, medicalFieldId);
            if (ConfigManager.Settings.Procedure.EnableCaching
                && BusinessBase.Cache[key] != null)
            {
                items = (List<Procedure>)BusinessBase.Cache[key];
            }
            else
            {
                items = GetProcedureCollectionFromContainerCollection(SiteProvider.Procedure.GetByAccountId(accountId, medicalFieldId));
                if (items.Count > 0)
                {
                    CacheData(key, items);
                }
            }
            return items;
        }

        public static List<Procedure> RetrieveDefaults()
        {
            List<Procedure> items = null;
            // A single shared key, since default procedures do not depend on an account.
            string key = "Default_Procedures";
            if (ConfigManager.Settings.Procedure.EnableCaching && BusinessBase.Cache[key] != null)
            {
                items = (List<Procedure>)BusinessBase.Cache[key];
            }
            else
            {
                items = GetProcedureCollectionFromContainerCollection(SiteProvider.Procedure.GetDefaults());
                if (items.Count > 0)
                {
                    CacheData(key, items);
                }
            }
            return items;
        }

        public static List<ProcedureContainer> RetrieveGlobalProcedures(int accountId)
        {
            return SiteProvider.Procedure.RetrieveGlobalProcedures(accountId);
        }

        public static Procedure RetrieveByProcedureId(int procedureId)
        {
            return GetProcedureFromContainer(SiteProvider.Procedure.GetByProcedureId(procedureId));
        }

        public static ProcedureContainer RetrieveByName(int accountId, string procedureName)
        {
            return SiteProvider.Procedure.RetrieveByName(accountId, procedureName);
        }

        public static List<Procedure> RetrieveByAppointmentId(long appointmentId)
        {
            return GetProcedureCollectionFromContainerCollection(SiteProvider.Procedure.GetByAppointmentId(appointmentId));
        }

        public static List<Procedure> RetrieveByLeadId(long leadId)
        {
            return GetProcedureCollectionFromContainerCollection(SiteProvider.Procedure.GetByLeadId(leadId));
        }

        public static List<ProcedureMapping> RetrieveMappingsByAccountId(int accountId)
        {
            List<ProcedureMapping> items = null;
            // Mapping lists are cached per account as "PrcMaps_{accountId}"; SaveUpdateMapping and
            // SaveUpdateType clear them.
            string key = String.Format("PrcMaps_{0}", accountId);
            if (ConfigManager.Settings.Procedure.EnableCaching && BusinessBase.Cache[key] != null)
            {
                items = (List<ProcedureMapping>)BusinessBase.Cache[key];
            }
            else
            {
                items = GetProcedureMappingCollectionFromContainerCollection(SiteProvider.Procedure.GetMappingsByAccountId(accountId));
                if (items.Count > 0)
                {
                    CacheData(key, items);
                }
            }
            return items;
        }

        public static List<ProcedureTypeMapping> RetrieveTypesByAccountId(int accountId)
        {
            List<ProcedureTypeMapping> items = null;
            // Type mappings are cached per account as "PrcTyps_{accountId}".
            string key = String.Format("PrcTyps_{0}", accountId);
            if (ConfigManager.Settings.Procedure.EnableCaching && BusinessBase.Cache[key] != null)
            {
                items = (List<ProcedureTypeMapping>)BusinessBase.Cache[key];
            }
            else
            {
                items = GetProcedureTypeMappingCollectionFromContainerCollection(SiteProvider.Procedure.GetTypeMappingsByAccountId(accountId));
                if (items.Count > 0)
                {
                    CacheData(key, items);
                }
            }
            return items;
        }

        /// <summary>
        /// Returns null for a null container; AccountId and HL7Mappings are not copied.
        /// </summary>
        public static Procedure GetProcedureFromContainer(ProcedureContainer container)
        {
            if (container == null)
            {
                return null;
            }

            Procedure item = new Procedure(container.ProcedureId, container.Name, container.MedicalFieldId, container.MedicalFieldName
                , container.IsVerified, container.IsDeleted);

            return item;
        }

        public static List<Procedure> GetProcedureCollectionFromContainerCollection(List<ProcedureContainer> recordSet)
        {
            List<Procedure> list = new List<Procedure>();
            foreach (ProcedureContainer container in recordSet)
            {
                list.Add(GetProcedureFromContainer(container));
            }
            return list;
        }

        public static int ProcedureMarketingActiveCampaignsByProcedureId(int accountId, int procedureId)
        {
            Int32 toReturn = 0;
            
            string key = String.Format("MktingCampaign_ByProc_{0}_{1}", accountId, procedureId);
            
            if (ConfigManager.Settings.Procedure.EnableCaching && BusinessBase.Cache[key] != null)
            {
                // A zero count is cached as well, because the value is a non-null boxed int;
                // unlike the list methods, an empty result still goes into the cache.
                toReturn = (int)BusinessBase.Cache[key];
            }
            else
            {
                toReturn = SiteProvider.Procedure.ProcedureMarketingActiveCampaignsByProcedureId(accountId, procedureId);

                // Cached without a count check, so a count of 0 is served from the cache until the
                // entry expires.
                CacheData(key, toReturn);
            }

            return toReturn;
        }
        #endregion

        /// <summary>
        /// These lead-level calls pass straight to the provider and never touch the cache.
        /// </summary>
        public static bool ProcedureOfInterestCheck(long leadId, int procedureId)
        {
            return SiteProvider.Procedure.ProcedureOfInterestCheck(leadId, procedureId);
        }

        public static bool ProcedureOfInterestAdd(long leadId, int procedureId)
        {
            return SiteProvider.Procedure.ProcedureOfInterestAdd(leadId, procedureId);
        }

        /// <summary>
        /// Add a new procedure mapping
        /// </summary>
        /// <param name="mapping">db mapping</param>
        public static int SaveProcedureMapping(ProcedureMappingContainer mapping)
        {
            return SiteProvider.Procedure.SaveProcedureMapping(mapping);
        }

        /// <summary>
        /// Adds a single procedure mapping
        /// </summary>
        public static void ProcedureMappingsAdd(ProcedureMappingContainer mapping)
        {
            SiteProvider.Procedure.ProcedureMappingsAdd(mapping);
        }

        /// <summary>
        /// removes all procedure mappings by account and type
        /// </summary>
        public static void ProcedureMappingsRemove(ProcedureMappingContainer mapping)
        {
            SiteProvider.Procedure.ProcedureMappingsRemove(mapping);
        }

        /// <summary>
        /// returns an enumerated web procedure mappings by account
        /// </summary>
        /// <param name="accountId">the account id to retrieve by</param>
        /// <returns></returns>
        public static List<ProcedureMappingContainer> ProcedureMappingsRetrieveByAccount(int accountId)
        {
            return SiteProvider.Procedure.ProcedureMappingsRetrieveByAccount(accountId);
        }

        /// <summary>
        /// Performs a remove by account on all mappings
        /// </summary>
        public static void ProcedureMappingsRemoveByAccountId(int accountId)
        {
            SiteProvider.Procedure.ProcedureMappingsRemoveByAccountId(accountId);
        }

        /// <summary>
        /// Performs a performance optimized update of all outgoing procedure mappings
        /// </summary>
        public static int OutgoingProcedureMappingPersist(ProcedureMappingContainer mapping)
        {
            return SiteProvider.Procedure.OutgoingProcedureMappingPersist(mapping);
        }

        /// <summary>
        /// removes all mapping by account
        /// </summary>
        public static void OutgoingProcedureMappingsRemove(ProcedureMappingContainer mapping)
        {
            SiteProvider.Procedure.OutgoingProcedureMappingsRemove(mapping);
        }

        /// <summary>
        /// Performs a retrieval of outgoing procedure mapping  for the given account
        /// for the specified procedure
        /// </summary>
        public static ProcedureMappingContainer OutgoingProcedureMappingRetrieveByProcedure(int accountId, int ProcedureId)
        {
            return SiteProvider.Procedure.OutgoingProcedureMappingRetrieveByProcedure(accountId, ProcedureId);
        }

        /// <summary>
        /// Performs a performance optimized update of all outbound procedure type mappings
        /// </summary>
        public static int OutboundProcedureTypeMappingPersist(ProcedureTypeOutboundMappingContainer mapping)
        {
            return SiteProvider.Procedure.OutboundProcedureTypeMappingPersist(mapping);
        }

        /// <summary>
        /// removes all outbound procedure type mappings by account
        /// </summary>
        public static bool OutboundProcedureTypeMappingsRemove(ProcedureTypeOutboundMappingContainer mapping)
        {
            return SiteProvider.Procedure.OutboundProcedureTypeMappingsRemove(mapping);
        }

        /// <summary>
        /// Performs an update of all procedure types mapped for a given
        /// account within the appointmentTypeTemplateMapping table
        /// </summary>
        public static bool OutboundProcedureTypeMappingsUpdateSelected(int accountId, int mappingId)
        {
            return SiteProvider.Procedure.OutboundProcedureTypeMappingsUpdateSelected(accountId, mappingId);
        }

        /// <summary>
        /// Performs a retrieval of outbound procedure type context for the given account
        /// for the specified procedure
        /// </summary>
        public static List<ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByProcedureId(int accountId, int procedureId)
        {
            return SiteProvider.Procedure.OutboundProcedureTypeMappingRetrieveByProcedureId(accountId, procedureId);
        }

        /// <summary>
        /// Performs a retrieval of outbound procedure type context for the given account
        /// </summary>
        public static List<ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByAccountId(int accountId)
        {
            return SiteProvider.Procedure.OutboundProcedureTypeMappingRetrieveByAccountId(accountId);
        }

        /// <summary>
        /// Adds a single procedure mapping
        /// </summary>
        public static void WebProcedureMappingsAdd(ProcedureMappingContainer mapping)
        {
            SiteProvider.Procedure.WebProcedureMappingsAdd(mapping);
        }

        /// <summary>
        /// removes all Web Procedure Mappings by account
        /// </summary>
        public static void WebProcedureMappingsRemove(ProcedureMappingContainer mapping)
        {
            SiteProvider.Procedure.WebProcedureMappingsRemove(mapping);
        }

        /// <summary>
        /// returns an enumerated web procedure mappings by account
        /// </summary>
        /// <param name="accountId">the account id to retrieve by</param>
        /// <returns></returns>
        public static List<ProcedureMappingContainer> WebProcedureMappingsRetrieveByAccount(int accountId)
        {
            return SiteProvider.Procedure.WebProcedureMappingsRetrieveByAccount(accountId);
        }

        /// <summary>
        /// Purges cached items; returns false if the purge failed
        /// </summary>
        public static bool ClearCache()
        {
            try
            {
                BusinessBase.PurgeCacheItems("");
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null for a null container; ActionItem is not filled and stays 0.
        /// </summary>
        public static ProcedureMapping GetProcedureMappingFromContainer(ProcedureMappingContainer container)
        {
            if (container == null)
            {
                return null;
            }

            ProcedureMapping item = new ProcedureMapping()
            {
                AccountId = container.AccountId,
                ProcedureId = container.ProcedureId,
                ProcedureName = container.ProcedureName,
                MappingString = container.MappingString
            };

            return item;
        }

        /// <summary>
        /// Null containers become null entries, keeping one output item per input record.
        /// </summary>
        public static List<ProcedureMapping> GetProcedureMappingCollectionFromContainerCollection(List<ProcedureMappingContainer> recordSet)
        {
            List<ProcedureMapping> list = new List<ProcedureMapping>();
            foreach (ProcedureMappingContainer container in recordSet)
            {
                list.Add(GetProcedureMappingFromContainer(container));
            }
            return list;
        }

        public static ProcedureTypeMapping GetProcedureTypeMappingFromContainer(ProcedureTypeMappingContainer container)
        {
            if (container == null)
            {
                return null;
            }

            ProcedureTypeMapping item = new ProcedureTypeMapping()
            {
                AccountId = container.AccountId,
                MappingString = container.MappingString,
                MappingTypeId = container.MappingTypeId
            };

            return item;
        }

        public static List<ProcedureTypeMapping> GetProcedureTypeMappingCollectionFromContainerCollection(List<ProcedureTypeMappingContainer> recordSet)
        {
            List<ProcedureTypeMapping> list = new List<ProcedureTypeMapping>();
            foreach (ProcedureTypeMappingContainer container in recordSet)
            {
                list.Add(GetProcedureTypeMappingFromContainer(container));
            }
            return list;
        }
    }
    
    public abstract class ProcedureBase : BusinessBase
    {
        /// <summary>
        /// This field is never assigned; Settings reads from configuration on every access instead.
        /// </summary>
        private static ProcedureElement settings;

        /// <summary>
        /// Id of the account
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Id of the procedure
        /// </summary>
        public int ProcedureId { get; set; }

        /// <summary>
        /// Name of the procedure
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Id of the medical field for this procedure
        /// </summary>
        public int MedicalFieldId { get; set; }

        /// <summary>
        /// Medical Field for this procedure
        /// </summary>
        public string MedicalFieldName { get; set; }

        /// <summary>
        /// Status indicating whether this procedure name is verified to be a procedure name
        /// </summary>
        public bool IsVerified { get; set; }

        /// <summary>
        /// Status indicating whether this procedure was deleted or not
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Tokens for mapping of prcoedure names and types
        /// </summary>
        public string HL7Mappings { get; set; }

        #region properties
        public static ProcedureElement Settings
        {
            get
            {
                return ConfigManager.Settings.Procedure;
            }
        }
        #endregion

        /// <summary>
        /// Entries expire absolutely after Procedure.CacheDuration seconds; null data and disabled
        /// caching both skip the insert.
        /// </summary>
        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching && data != null)
                BusinessBase.Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
        }
    }

    /// <summary>
    /// Class for modeling Ids and Descriptions returned by the database for procedures
    /// </summary>
    public class ProcedureMapping
    {
        /// <summary>
        /// Gets or sets the account id
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// gets or sets the mapping string for HL7
        /// </summary>
        public string MappingString { get; set; }

        /// <summary>
        /// gets or sets the actionitem used for floating mapping dialog
        /// </summary>
        public int ActionItem { get; set; }

        /// <summary>
        /// Gets or sets the procedure id
        /// </summary>
        public int ProcedureId { get; set; }

        /// <summary>
        /// Gets or sets the procedure name
        /// </summary>
        public string ProcedureName { get; set; }
    }

    public class ProcedureTypeMapping
    {
        /// <summary>
        /// Gets or sets the account id
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// gets or sets the mapping string for HL7
        /// </summary>
        public string MappingString { get; set; }

        /// <summary>
        /// gets or sets the mapping id for HL7
        /// </summary>
        public int MappingTypeId { get; set; }
    }

    /// <summary>
    /// Class for modeling outbound procedure type mapping names
    /// </summary>
    public class ProcedureTypeOutboundMapping
    {
        /// <summary>
        /// Gets or sets the account id
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Gets or sets the procedure Id of this mapping
        /// </summary>
        public int ProcedureId { get; set; }

        /// <summary>
        /// Gets or sets the procedure name of this mapping
        /// </summary>
        public string ProcedureName { get; set; }

        /// <summary>
        /// gets or sets the mapping string for procedure name
        /// </summary>
        public string MappingString { get; set; }

        /// <summary>
        /// Gets or sets the appointmentType mapped for this context
        /// </summary>
        public int AppointmentTypeId { get; set; }
    }
}
