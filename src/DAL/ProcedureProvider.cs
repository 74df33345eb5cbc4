using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;


namespace PELVELIN.DAL
{
    /// <summary>
    /// Base for the procedure data provider; the concrete type is named in configuration and
    /// created by reflection.
    /// </summary>
    public abstract class ProcedureProvider : DataAdapter
    {
        private static ProcedureProvider instance;

        /// <summary>
        /// This provider follows the SINGLETON design pattern in which access to this 
        /// provider is consolidated through this property.
        /// </summary>
        public static ProcedureProvider Instance
        {
            get
            {
                // The check and the assignment are not locked, so two threads that arrive first
                // can each build an instance and the later one wins.
                if (instance == null)
                {
                    // Type.GetType returns null for a type name it cannot resolve, and
                    // CreateInstance then throws, so the configured name must be loadable from
                    // here.
                    instance = (ProcedureProvider)Activator.CreateInstance(Type.GetType(PELVELIN.DAL.ConfigManager.Settings.Procedure.ProviderType));
                    return instance;
                }
                return instance;

            }
        }

        /// <summary>
        /// Runs when Instance creates the subclass, so connection and cache settings come from the
        /// Procedure configuration section.
        /// </summary>
        public ProcedureProvider()
        {
            ConnectionString = PELVELIN.DAL.ConfigManager.Settings.Procedure.ConnectionString;
            EnableCaching = PELVELIN.DAL.ConfigManager.Settings.Procedure.EnableCaching;
            CacheDuration = PELVELIN.DAL.ConfigManager.Settings.Procedure.CacheDuration;
        }

        /// <summary>
        /// This method reads the values in the specified IDataReader and
        /// returns the appropriate communication object.
        /// </summary>
        /// <param name="reader">IDataReader - will contain the GetProcedureDetails recordset.</param>
        /// <returns>ProcedureContainer</returns>
        protected virtual ProcedureContainer GetProcedureContainerFromDataReader(IDataReader reader)
        {
            // The seven arguments are matched to the constructor by position; the column for each
            // is shown below.
            ProcedureContainer container = new ProcedureContainer(
                GetInteger(reader, "intAccountId"),
                GetInteger(reader, "intProcedureID"),
                GetString(reader, "strProcedureName"),
                GetInteger(reader, "intMedicalFieldId"),
                GetString(reader, "strMedicalFieldName"),
                GetBoolean(reader, "IsPELVELINVerified"),
                GetInteger(reader, "intIsDeleted"));
            return container;
        }

        /// <summary>
        /// Reads until the reader is exhausted, so an empty result gives an empty list and never
        /// null.
        /// </summary>
        protected virtual List<ProcedureContainer> GetProcedureContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ProcedureContainer> collection = new List<ProcedureContainer>();
            while (reader.Read())
            {
                collection.Add(GetProcedureContainerFromDataReader(reader));
            }
            return collection;
        }

        /// <summary>
        /// Takes only the strSurgeryIds column, one string per row in reader order.
        /// </summary>
        protected virtual List<string> GetSurgeryIdsFromDataReader(IDataReader reader)
        {
            List<string> collection = new List<string>();
            while (reader.Read())
            {
                collection.Add(GetString(reader, "strSurgeryIds"));
            }
            return collection;
        }

        /// <summary>
        /// Expects columns Id, intAccountId, intProcedureId, Name and strMapping; the per-row
        /// reader further down uses other column names.
        /// </summary>
        protected virtual List<ProcedureMappingContainer> GetMappingsFromDataReader(IDataReader reader)
        {
            List<ProcedureMappingContainer> collection = new List<ProcedureMappingContainer>();
            while (reader.Read())
            {
                var container = new ProcedureMappingContainer
                {
                    Id = GetInteger(reader, "Id"),
                    AccountId = GetInteger(reader, "intAccountId"),
                    ProcedureId = GetInteger(reader, "intProcedureId"),
                    ProcedureName = GetString(reader, "Name"),
                    MappingString = GetString(reader, "strMapping")
                };

                collection.Add(container);
            }
            return collection;
        }

        /// <summary>
        /// Expects intEMRMappingType as the column for MappingTypeId.
        /// </summary>
        protected virtual List<ProcedureTypeMappingContainer> GetTypesFromDataReader(IDataReader reader)
        {
            List<ProcedureTypeMappingContainer> collection = new List<ProcedureTypeMappingContainer>();
            while (reader.Read())
            {
                var container = new ProcedureTypeMappingContainer
                {
                    AccountId = GetInteger(reader, "intAccountId"),
                    MappingString = GetString(reader, "strMapping"),
                    MappingTypeId = GetInteger(reader, "intEMRMappingType")
                };

                collection.Add(container);
            }
            return collection;
        }

        /// <summary>
        /// Reads the result column of the current row without calling Read, so the caller must have
        /// moved to a row first.
        /// </summary>
        protected virtual bool GetBooleanFromDataReader(IDataReader reader)
        {
            return GetBoolean(reader, "result");
        }

        /// <summary>
        /// This method reads the values in the specified IDataReader and
        /// returns the appropriate communication object.
        /// </summary>
        /// <param name="reader">IDataReader - will contain a procedure mapping recordset.</param>
        /// <returns>ProcedureMappingContainer</returns>
        protected virtual ProcedureMappingContainer GetProcedureMappingContainerFromDataReader(IDataReader reader)
        {
            // Expects columns Id, MappingString, ProcedureId, strProcedureName and AccountId,
            // which differ from the names GetMappingsFromDataReader uses.
            ProcedureMappingContainer container = new ProcedureMappingContainer();
            container.Id = GetInteger(reader, "Id");
            container.MappingString = GetString(reader, "MappingString");
            container.ProcedureId = GetInteger(reader, "ProcedureId");
            container.ProcedureName = GetString(reader, "strProcedureName");
            container.AccountId = GetInteger(reader, "AccountId");
            return container;
        }

        /// <summary>
        /// Reads every remaining row; an empty result gives an empty list.
        /// </summary>
        protected virtual List<ProcedureMappingContainer> GetProcedureMappingContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ProcedureMappingContainer> collection = new List<ProcedureMappingContainer>();
            while (reader.Read())
            {
                collection.Add(GetProcedureMappingContainerFromDataReader(reader));
            }
            return collection;
        }


        /// <summary>
        /// Fills Selected from the reader, unlike the mapping readers above.
        /// </summary>
        protected virtual ProcedureTypeOutboundMappingContainer GetProcedureTypeOutboundMappingContainerFromDataReader(IDataReader reader)
        {
            ProcedureTypeOutboundMappingContainer container = new ProcedureTypeOutboundMappingContainer();
            container.Id = GetInteger(reader, "Id");
            container.AccountId = GetInteger(reader, "AccountId");
            container.ProcedureId = GetInteger(reader, "ProcedureID");
            container.ProcedureName = GetString(reader, "ProcedureName");
            container.AppointmentTypeId = GetInteger(reader, "AppointmentTypeId");
            container.MappingStringId = GetString(reader, "MappingStringId");
            container.MappingString = GetString(reader, "MappingString");
            container.Selected = GetBoolean(reader, "Selected");
            return container;
        }

        protected virtual List<ProcedureTypeOutboundMappingContainer> GetProcedureTypeOutboundMappingContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ProcedureTypeOutboundMappingContainer> collection = new List<ProcedureTypeOutboundMappingContainer>();
            while (reader.Read())
            {
                collection.Add(GetProcedureTypeOutboundMappingContainerFromDataReader(reader));
            }
            return collection;
        }

        #region Abstract Methods

        /// <summary>
        /// Inserts new procedure into the database.
        /// </summary>
        /// <param name="accountId">Integer identifying an account.</param>
        /// <param name="procedureName">Name of the procedure.</param>
        /// <param name="medicalFieldId">Integer identifying a medical field.</param>
        /// <returns>Integer indicating success or failure.</returns>
        public abstract int Insert(int accountId, string procedureName, int medicalFieldId);

        /// <summary>
        /// Adds a custom procedure id to account for offering.
        /// </summary>
        public abstract void AddToAccount(int accountId, int procId);

        /// <summary>
        /// Removes a procedure from an account; the counterpart of AddToAccount.
        /// </summary>
        public abstract void RemoveFromAccount(int accountId, int procId);

        /// <summary>
        /// Appointment ids are long while procedure ids stay int.
        /// </summary>
        public abstract void AppointmentAddTo(int accountId, long appointmentId, int procedureId);
        public abstract void AppointmentRemoveFrom(int accountId, long appointmentId, int procedureId);
        /// <summary>
        /// Takes no procedure id, so it covers every procedure on that appointment.
        /// </summary>
        public abstract void AppointmentClear(int accountId, long appointmentId);

        /// <summary>
        /// Saves a procedure type mapping to the database.
        /// </summary>
        /// <param name="mapping">ProcedureTypeMappingContainer to persist to the database.</param>
        /// <returns>Integer status indicator.</returns>
        public abstract int SaveProcedureTypeMapping(ProcedureTypeMappingContainer mapping);

        /// <summary>
        /// Saves the procedures of a lead to the database.
        /// </summary>
        /// <param name="leadId">Int64 identifying a lead.</param>
        /// <param name="procedureData">String identifying the procedures to save.</param>
        /// <returns>Integer status indicator.</returns>
        public abstract int SaveLeadProcedures(long leadId, string procedureData);

        /// <summary>
        ///  Retrieves a list of account procedures.
        /// </summary>
        /// <param name="accountId">The account ID.</param>
        /// <returns>List of ProcedureContainers.</returns>
        public abstract List<ProcedureContainer> GetByAccountId(int accountId);

        /// <summary>
        ///  Retrieves a list of account procedures, filtered by medical field.
        /// </summary>
        /// <param name="accountId">The account ID.</param>
        /// <param name="medicalFieldId">Identifier for the medical field.</param>
        /// <returns>List of ProcedureContainers.</returns>
        public abstract List<ProcedureContainer> GetByAccountId(int accountId, int medicalFieldId); 

        /// <summary>
        ///  Retrieves a list of global procedures.
        /// </summary>
        /// <returns>List of ProcedureContainers.</returns>
        public abstract List<ProcedureContainer> GetDefaults();

        /// <summary>
        /// Retrieves all of the mapped global procedures for an account.
        /// </summary>
        /// <param name="accountId">Integer identifying an account.</param>
        /// <returns>Collection of ProcedureContainers.</returns>
        public abstract List<ProcedureContainer> RetrieveGlobalProcedures(int accountId);

        /// <summary>
        ///  Retrieves procedure.
        /// </summary>
        /// <param name="ProcedureId">Integer identifying a procedure.</param>
        /// <returns>ProcedureContainer.</returns>
        public abstract ProcedureContainer GetByProcedureId(int ProcedureId);


        /// <summary>
        /// Retrieves a procedure record from the database by account id and name.
        /// </summary>
        /// <param name="accountId">Int32 integer identifying an account.</param>
        /// <param name="procedureName">String identifying a procedure name.</param>
        /// <returns>ProcedureContainer if found.</returns>
        public abstract ProcedureContainer RetrieveByName(int accountId, string procedureName);
        


        /// <summary>
        /// Retrieves a list of procedures by lead id.
        /// </summary>
        /// <param name="leadId">Int64 identifier.</param>
        /// <returns>List of ProcedureContainers.</returns>
        public abstract List<ProcedureContainer> GetByLeadId(long leadId);

        /// <summary>
        /// Retrieves a list of procedures by appointment id.
        /// </summary>
        /// <param name="appointmentId">Int64 identifying an appointment.</param>
        /// <returns>Collection of ProcedureContainers.</returns>
        public abstract List<ProcedureContainer> GetByAppointmentId(long appointmentId);

        /// <summary>
        /// Checks to see if a procedure id is associated with a lead id.
        /// </summary>
        /// <param name="leadId">Int64 identifying a lead.</param>
        /// <param name="procedureId">Int32 identifying a procedure.</param>
        /// <returns>True if found otherwise false.</returns>
        public abstract bool ProcedureOfInterestCheck(long leadId, int procedureId);

        /// <summary>
        /// Saves a procedure id to the lead interests.
        /// </summary>
        /// <param name="leadId">Int64 identifying a lead.</param>
        /// <param name="procedureId">Int32 identifying a procedure.</param>
        /// <returns>True if update is succesful otherwise false.</returns>
        public abstract bool ProcedureOfInterestAdd(long leadId, int procedureId);

        /// <summary>
        /// Retrieves a collection of procedure type mappings by account id.
        /// </summary>
        /// <param name="accountId">Int32 identifying an account.</param>
        /// <returns>Collection of ProcedureTypeMappingContainers.</returns>
        public abstract List<ProcedureTypeMappingContainer> GetTypeMappingsByAccountId(int accountId);

        /// <summary>
        /// Returns a integer containing the number of active campaigns associated with this procedure
        /// </summary>
        /// <param name="accountId">Int32 identifying the account ID.</param>
        /// <param name="procedureId">Int32 identifying the procedure ID.</param>
        /// <returns>Integer</returns>
        public abstract int ProcedureMarketingActiveCampaignsByProcedureId(int accountId, int procedureId);

        /// <summary>
        /// Returns account-level procedure mappings; the return code and lookup rules belong to
        /// each subclass.
        /// </summary>
        public abstract List<ProcedureMappingContainer> GetMappingsByAccountId(int accountId);

        /// <summary>
        /// Saves a procedure mapping to the database.
        /// </summary>
        /// <param name="mapping">MappingContainer to persist to the database.</param>
        /// <returns>Integer status indicator.</returns>
        public abstract int SaveProcedureMapping(ProcedureMappingContainer mapping);

        /// <summary>
        /// Saves a procedure import mapping to the database.
        /// </summary>
        /// <param name="mapping">MappingContainer to persist to the database.</param>
        public abstract void ProcedureMappingsAdd(ProcedureMappingContainer mapping);

        /// <summary>
        /// Deletes a procedure import mapping from the database.
        /// </summary>
        /// <param name="mapping">ProcedureMappingContainer to remove from the database.</param>
        public abstract void ProcedureMappingsRemove(ProcedureMappingContainer mapping);

        /// <summary>
        /// Retrieves all procedure import mappings for an account.
        /// </summary>
        /// <param name="accountId">Int32 identifying an account.</param>
        /// <returns>Collection of ProcedureMappingContainers.</returns>
        public abstract List<ProcedureMappingContainer> ProcedureMappingsRetrieveByAccount(int accountId);

        /// <summary>
        /// Deletes all procedure import mappings for an account from the database.
        /// </summary>
        /// <param name="accountId">Int32 identifying an account.</param>
        public abstract void ProcedureMappingsRemoveByAccountId(int accountId);

        /// <summary>
        /// Outbound mapping operations, implemented by the provider named in configuration.
        /// </summary>
        public abstract int OutboundProcedureTypeMappingPersist(ProcedureTypeOutboundMappingContainer mapping);
        public abstract bool OutboundProcedureTypeMappingsRemove(ProcedureTypeOutboundMappingContainer mapping);
        public abstract bool OutboundProcedureTypeMappingsUpdateSelected(int accountId, int mappingId);
        public abstract List<ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByProcedureId(int accountId, int procedureId);
        public abstract List<ProcedureTypeOutboundMappingContainer> OutboundProcedureTypeMappingRetrieveByAccountId(int accountId);

        /// <summary>
        /// A single mapping per account and procedure is returned here, not a list.
        /// </summary>
        public abstract int OutgoingProcedureMappingPersist(ProcedureMappingContainer mapping);
        public abstract void OutgoingProcedureMappingsRemove(ProcedureMappingContainer mapping);
        public abstract ProcedureMappingContainer OutgoingProcedureMappingRetrieveByProcedure(int accountId, int ProcedureId);

        /// <summary>
        /// Web procedure mappings reuse ProcedureMappingContainer.
        /// </summary>
        public abstract void WebProcedureMappingsAdd(ProcedureMappingContainer mapping);
        public abstract void WebProcedureMappingsRemove(ProcedureMappingContainer mapping);
        public abstract List<ProcedureMappingContainer> WebProcedureMappingsRetrieveByAccount(int accountId);
        #endregion
    }
}
