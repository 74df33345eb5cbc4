/*
 * Defines the abstract provider for lead sources, source types, mercury lead sources, inbound and
 * outgoing mappings, and external lead sources. Instance creates the configured concrete class
 * once, and the constructor loads the LeadSource section's connection and cache settings into
 * DataAdapter. The protected mappers turn reader rows into containers. The relationship helper
 * reads external source rows into a flat list and then groups them into parents with their direct
 * children.
 */
namespace PELVELIN.DAL {
	using System;
	using System.Collections.Generic;
	using System.Data;

	/// <summary>
	/// This is an abstract class that describes the LeadSource Provider
	/// Provider needs to implement the Object persist methods
	/// </summary>
	public abstract class LeadSourceProvider : DataAdapter {
		#region Members
		/// <summary>
		/// Set on the first read of Instance and returned by every later read.
		/// </summary>
		private static LeadSourceProvider instance;
		#endregion Members

		#region Container Persist Methods

		public abstract List<LeadSourceContainer> GetByAccountId(int accountId);

        public abstract List<LeadSourceContainer> GetByPartnerId(int partnerId);

        public abstract List<LeadSourceContainer> RetrieveAllHiddentLeadSources();

        public abstract LeadSourceContainer GetById(int leadSourceId);

		public abstract LeadSourceContainer GetByNameAndAccountId(int accountId, string leadSourceName);

		public abstract LeadSourceContainer GetByTransactionKeyAndAccountId(int accountId, string transactionKey);

		public abstract int CreateOrUpdate(LeadSourceContainer container);

        public abstract int PersistToAccount(LeadSourceContainer container);

        public abstract List<LeadSourceContainer> GetReferrer();

        public abstract List<LeadSourceContainer> RetrieveAllReferrers();

        public abstract LeadSourceContainer RetrieveFullDetails(int accountId, int leadSourceId);

		#region External Lead Sources Methods

		public abstract int ExternalLeadSourcePersist(ExternalLeadSourceContainer externalLeadSource);

		public abstract void ExternalLeadSourceRemove(ExternalLeadSourceContainer externalLeadSource);

		public abstract List<ExternalLeadSourceRelationshipContainer> ExternalLeadSourceByAccountId(int accountId, bool includeDeleted);

		public abstract void ExternalLeadSourceSetDefault(ExternalLeadSourceDefaultContainer externalLeadSource);

		public abstract ExternalLeadSourceDefaultContainer ExternalLeadSourceRetrieveDefaultByAccountId(int accountId);
		#endregion

		public abstract List<LeadSourceTypeContainer> LeadSourceTypesRetrieveAll();

		public abstract List<MercuryLeadSourceContainer> MercuryLeadSourceRetrieveByAccountId(int accountId);

		public abstract MercuryLeadSourceContainer MercuryLeadSourceRetrieveById(int accountId, int leadSourceId);

		public abstract bool UpdateNotifyTime(int accountId, int leadSourceId, int timeFrame);

		public abstract int SaveLeadSourceMapping(LeadSourceMappingContainer mapping);

		public abstract void LeadSourceMappingsAdd(LeadSourceMappingContainer mapping);

		public abstract void LeadSourceMappingsRemove(LeadSourceMappingContainer mapping);

		public abstract List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveByLeadSource(int accountId, int LeadSourceId);

		public abstract List<LeadSourceMappingContainer> LeadSourceMappingsRetrieveAll(int accountId);

		public abstract void LeadSourceMappingsRemoveByLeadSourceId(int accountId, int LeadSourceId);

		public abstract int OutgoingLeadSourceMappingPersist(LeadSourceMappingContainer mapping);

		public abstract void OutgoingLeadSourceMappingsRemove(LeadSourceMappingContainer mapping);

		public abstract LeadSourceMappingContainer OutgoingLeadSourceMappingRetrieveByLeadSource(int accountId, int leadSourceId);

		public abstract List<LeadSourceMappingContainer> OutgoingLeadSourceMappingRetrieveByAccount(int accountId);

		public abstract int SaveLeadSourceTypeMapping(LeadSourceTypeMappingContainer mapping);

		public abstract void LeadSourceTypeMappingsAdd(LeadSourceTypeMappingContainer mapping);

		public abstract void LeadSourceTypeMappingsRemove(LeadSourceTypeMappingContainer mapping);

		public abstract List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveByLeadSourceType(int accountId, int leadSourceTypeId);

		public abstract List<LeadSourceTypeMappingContainer> LeadSourceTypeMappingsRetrieveAll(int accountId);

		public abstract void LeadSourceTypeMappingsRemoveByLeadSourceTypeId(int accountId, int leadSourceTypeId);
		#endregion

		#region Singleton Instance
		/// <summary>
		/// Same lazy creation as the feedback provider, but driven by the LeadSource ProviderType
		/// setting. An unresolvable name makes CreateInstance throw, and a type of the wrong kind
		/// fails the cast.
		/// </summary>
		public static LeadSourceProvider Instance {
			get {
				if (instance == null) {
					instance = ((LeadSourceProvider)(System.Activator.CreateInstance(Type.GetType(ConfigManager.Settings.LeadSource.ProviderType))));
					return instance;
				}
				return instance;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor added to insure this class is initialized from the configuration file
		/// </summary>
		public LeadSourceProvider() {
			// Runs before any derived constructor body, so every concrete provider starts with
			// these settings.
			this.ConnectionString = ConfigManager.Settings.LeadSource.ConnectionString;
			this.EnableCaching = ConfigManager.Settings.LeadSource.EnableCaching;
			this.CacheDuration = ConfigManager.Settings.LeadSource.CacheDuration;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Basic mapping: RepId comes from the "RepId" column. TypeId, TypeName, ParentSourceId,
		/// TimeFrame and SourceStatus are not read and stay at their defaults.
		/// </summary>
		protected virtual LeadSourceContainer GetLeadSourceContainerFromDataReader(IDataReader reader) {
			return new LeadSourceContainer() {
				LeadSourceId = GetInteger(reader, "intSourceID"),
				Name = GetString(reader, "strSourceName"),
				TransactionKey = GetString(reader, "strTranKey"),
				IsDeleted = GetBoolean(reader, "IsDeleted"),
				IsPPC = GetBoolean(reader, "IsPPC"),
				IsEMR = GetBoolean(reader, "IsEMR"),
				RepId = GetInteger(reader, "RepId"),
				AccountId = GetInteger(reader, "intAccountId"),
				IsPrimaryLeadSource = GetBoolean(reader, "OverWriteSourceOnReferrer"),
				CreateDate = GetDateTime(reader, "dtCreateDate")
			};
		}

        /// <summary>
        /// Expects a different result shape from the basic mapper. RepId is read from "intRepId"
        /// instead of "RepId", and TypeId is also filled from intSourceTypeID. The collection
        /// helper below uses the basic mapper, not this one.
        /// </summary>
        protected virtual LeadSourceContainer GetLeadSourceContainerFullyPopulatedFromDataReader(IDataReader reader)
        {
            return new LeadSourceContainer()
            {
                LeadSourceId = GetInteger(reader, "intSourceID"),
                Name = GetString(reader, "strSourceName"),
                TransactionKey = GetString(reader, "strTranKey"),
                IsDeleted = GetBoolean(reader, "IsDeleted"),
                IsPPC = GetBoolean(reader, "IsPPC"),
                IsEMR = GetBoolean(reader, "IsEMR"),
                AccountId = GetInteger(reader, "intAccountId"),
                RepId = GetInteger(reader, "intRepId"),
                IsPrimaryLeadSource = GetBoolean(reader, "OverWriteSourceOnReferrer"),
                CreateDate = GetDateTime(reader, "dtCreateDate"),
                TypeId = GetInteger(reader, "intSourceTypeID")
            };
        }

		/// <summary>
		/// Maps every row with the basic mapper, so the collection has no TypeId values; an empty
		/// result gives an empty list.
		/// </summary>
		protected virtual List<LeadSourceContainer> GetLeadSourceContainerCollectionFromDataReader(IDataReader reader) {
			List<LeadSourceContainer> retValue = new List<LeadSourceContainer>();
			while (reader.Read()) {
				retValue.Add(this.GetLeadSourceContainerFromDataReader(reader));
			}
			return retValue;
		}

		protected virtual LeadSourceTypeContainer GetLeadSourceTypeContainerFromDataReader(IDataReader reader) {
			return new LeadSourceTypeContainer() {
				Id = GetInteger(reader, "intSourceTypeID"),
				Name = GetString(reader, "strSourceTypeName")
			};
		}

		protected virtual List<LeadSourceTypeContainer> GetLeadSourceTypeContainerCollectionFromDataReader(IDataReader reader) {
			List<LeadSourceTypeContainer> retValue = new List<LeadSourceTypeContainer>();
			while (reader.Read()) {
				retValue.Add(this.GetLeadSourceTypeContainerFromDataReader(reader));
			}
			return retValue;
		}

		/// <summary>
		/// Fills the mercury view: NotifyTimeFrame comes from intTimeFrame and LastLeadPosted from
		/// dtLastPosted, and no deleted flag is read.
		/// </summary>
		protected virtual MercuryLeadSourceContainer GetMercuryLeadSourceContainerFromDataReader(IDataReader reader) {
			return new MercuryLeadSourceContainer() {
				LeadSourceId = GetInteger(reader, "intSourceID"),
				Name = GetString(reader, "strSourceName"),
				TransactionKey = GetString(reader, "strTranKey"),
				IsPPC = GetBoolean(reader, "IsPPC"),
				IsEMR = GetBoolean(reader, "IsEMR"),
				AccountId = GetInteger(reader, "intAccountId"),
				NotifyTimeFrame = GetInteger(reader, "intTimeFrame"),
				LastLeadPosted = GetDateTime(reader, "dtLastPosted"),
				CreateDate = GetDateTime(reader, "dtCreateDate")
			};
		}

		protected virtual List<MercuryLeadSourceContainer> GetMercuryLeadSourceContainerCollectionFromDataReader(IDataReader reader) {
			List<MercuryLeadSourceContainer> retValue = new List<MercuryLeadSourceContainer>();
			while(reader.Read()) {
				retValue.Add(this.GetMercuryLeadSourceContainerFromDataReader(reader));
			}
			return retValue;
		}

		/// <summary>
		/// Besides the source columns, the result set must also carry ReferrerId and ReferrerName,
		/// since both are read for every row.
		/// </summary>
		protected virtual LeadSourceMappingContainer GetLeadSourceMappingContainerFromDataReader(IDataReader reader) {
			return new LeadSourceMappingContainer() {
				Id = GetInteger(reader, "Id"),
				MappingString = GetString(reader, "strMapping"),
				LeadSourceId = GetInteger(reader, "intSourceId"),
				LeadSourceName = GetString(reader, "strSourceName"),
				AccountId = GetInteger(reader, "intAccountId"),
                ReferrerId = GetInteger(reader, "ReferrerId"),
                ReferrerName = GetString(reader, "ReferrerName")
            };
		}

		protected virtual List<LeadSourceMappingContainer> GetLeadSourceMappingContainerCollectionFromDataReader(IDataReader reader) {
			List<LeadSourceMappingContainer> retValue = new List<LeadSourceMappingContainer>();
			while (reader.Read()) {
				retValue.Add(this.GetLeadSourceMappingContainerFromDataReader(reader));
			}
			return retValue;
		}

		/// <summary>
		/// Reads the source type id and name instead of a lead source, together with the mapping
		/// string and account.
		/// </summary>
		protected virtual LeadSourceTypeMappingContainer GetLeadSourceTypeMappingContainerFromDataReader(IDataReader reader) {
			return new LeadSourceTypeMappingContainer() {
				Id = GetInteger(reader, "Id"),
				MappingString = GetString(reader, "strMapping"),
				LeadSourceTypeId = GetInteger(reader, "intSourceTypeId"),
				LeadSourceTypeName = GetString(reader, "strSourceTypeName"),
				AccountId = GetInteger(reader, "intAccountId")
			};
		}

		protected virtual List<LeadSourceTypeMappingContainer> GetLeadSourceTypeMappingContainerCollectionFromDataReader(IDataReader reader) {
			List<LeadSourceTypeMappingContainer> retValue = new List<LeadSourceTypeMappingContainer>();
			while (reader.Read()) {
				retValue.Add(this.GetLeadSourceTypeMappingContainerFromDataReader(reader));
			}
			return retValue;
		}

		/// <summary>
		/// LeadSourceId and ParentId are read as strings. The relationship helper matches them
		/// against each other as text.
		/// </summary>
		protected virtual ExternalLeadSourceContainer GetExternalLeadSourceContainerFromDataReader(IDataReader reader) {
			return new ExternalLeadSourceContainer() {
				Id = GetInteger(reader, "Id"),
				AccountId = GetInteger(reader, "AccountId"),
				LeadSourceId = GetString(reader, "LeadSourceId"),
				LeadSourceName = GetString(reader, "LeadSourceName"),
				ParentId = GetString(reader, "ParentId"),
                StatusId = GetInteger(reader, "StatusId"),
                IsOutboundDefault = GetBoolean(reader, "IsOutboundDefault"),
				CreateDate = GetDateTime(reader, "CreateDate"),
				LastUpdated = GetDateTime(reader, "LastUpdated")
			};
		}

		protected virtual List<ExternalLeadSourceContainer> GetExternalLeadSourceContainerCollectionFromDataReader(IDataReader reader) {
			List<ExternalLeadSourceContainer> retValue = new List<ExternalLeadSourceContainer>();
			while (reader.Read()) {
				retValue.Add(this.GetExternalLeadSourceContainerFromDataReader(reader));
			}
			return retValue;
		}

		/// <summary>
		/// Reads both the default lead source and the default referrer source from the same row.
		/// </summary>
		protected virtual ExternalLeadSourceDefaultContainer GetExternalLeadSourceDefaultContainerFromDataReader(IDataReader reader) {
			return new ExternalLeadSourceDefaultContainer() {
				AccountId = GetInteger(reader, "AccountId"),
				ExternalLeadSourceId = GetInteger(reader, "ExternalLeadSourceId"),
				LeadSourceId = GetString(reader, "LeadSourceId"),
				LeadSourceName = GetString(reader, "LeadSourceName"),
                ExternalReferrerSourceId = GetInteger(reader, "ExternalReferrerSourceId"),
                ReferrerSourceId = GetString(reader, "ReferrerSourceId"),
                ReferrerSourceName = GetString(reader, "ReferrerSourceName")
            };
		}

		protected virtual List<ExternalLeadSourceDefaultContainer> GetExternalLeadSourceDefaultContainerCollectionFromDataReader(IDataReader reader) {
			List<ExternalLeadSourceDefaultContainer> retValue = new List<ExternalLeadSourceDefaultContainer>();
			while (reader.Read()) {
				retValue.Add(this.GetExternalLeadSourceDefaultContainerFromDataReader(reader));
			}
			return retValue;
		}

		/// <summary>
		/// Works in two passes because grouping needs every row. First it loads all rows, then it
		/// makes a parent for each row whose ParentId is null or empty and scans the whole list for
		/// that parent's children. Example: rows ("10", no parent), ("11", parent "10") and ("12",
		/// parent "99") give one parent "10" with child "11". Row "12" appears nowhere because no
		/// top-level row has id "99", and a row whose parent is itself a child is not attached
		/// either.
		/// </summary>
		protected virtual List<ExternalLeadSourceRelationshipContainer> GetExternalLeadSourceRelationshipContainerCollectionFromDataReader(IDataReader reader) {
			List<ExternalLeadSourceContainer> allItems = new List<ExternalLeadSourceContainer>();
			while (reader.Read()) {
				allItems.Add(this.GetExternalLeadSourceContainerFromDataReader(reader));
			}
			List<ExternalLeadSourceRelationshipContainer> retValue = new List<ExternalLeadSourceRelationshipContainer>();
			// Parents come out in reader order, and each parent's children keep their reader
			// order.
			foreach (ExternalLeadSourceContainer parent in allItems) {
				if (string.IsNullOrEmpty(parent.ParentId)) {
					ExternalLeadSourceRelationshipContainer tmpParent = new ExternalLeadSourceRelationshipContainer();
					tmpParent.Id = parent.Id;
					tmpParent.LeadSourceName = parent.LeadSourceName;
					tmpParent.LeadSourceId = parent.LeadSourceId;
					tmpParent.AccountId = parent.AccountId;
					tmpParent.SubLeadSources = new List<ExternalLeadSourceContainer>();
					foreach (ExternalLeadSourceContainer child in allItems) {
						// Uses ordinal string equality, so "10" matches only "10" and not "010" or
						// " 10".
						if (tmpParent.LeadSourceId.Equals(child.ParentId)) {
							tmpParent.SubLeadSources.Add(child);
						}
					}
					// A parent with no matching children is still returned, with an empty
					// SubLeadSources list rather than null.
					retValue.Add(tmpParent);
				}
			}
			return retValue;
		}
		#endregion
	}
}
