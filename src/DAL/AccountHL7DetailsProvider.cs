/*
 * Defines the data-access contract for per-account EMR/HL7 integration settings, appointment
 * mappings, online-scheduling appointment types, and the cloud import and confirmation-push
 * request queues. Callers reach it through Instance, which builds one concrete subclass lazily
 * from a type name in configuration and reuses it afterwards. The constructor copies connection
 * and caching settings from the Account configuration section into the DataAdapter base.
 * Subclasses implement the abstract operations, and the protected virtual mappers turn IDataReader
 * rows into containers. Each collection mapper loops on reader.Read() and hands the current row to
 * its single-row partner, so a single-row mapper must only be called on a positioned row.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PELVELIN.DAL
{
	/// <summary>
	/// Abstract, so it is never created directly. GetInteger, GetString, GetBoolean, GetDateTime
	/// and GetLong come from DataAdapter. So do the ConnectionString, EnableCaching and
	/// CacheDuration properties set in the constructor.
	/// </summary>
	public abstract class AccountHL7DetailsProvider : DataAdapter
	{
		/// <summary>
		/// Caches the provider built on the first read of Instance. It is static, so every caller
		/// in the process shares it, and nothing here clears it.
		/// </summary>
		private static AccountHL7DetailsProvider instance;

		/// <summary>
		/// Rows for this and the two list queries below fit
		/// GetAccountHL7DetailsContainerFromDataReader and its collection form.
		/// </summary>
		public abstract AccountHL7DetailsContainer RetrieveByAccountId(int accountId);
		/// <summary>
		/// onlyActive is passed through as a flag; which rows count as active is decided by the
		/// subclass.
		/// </summary>
		public abstract List<AccountHL7DetailsContainer> RetrieveAll(bool onlyActive);
		public abstract List<AccountHL7DetailsContainer> RetrieveByEMR(int emrTypeId, bool onlyActive);
		public abstract void UpdateRevenuePullStatus(int accountId, bool onOff);
		public abstract void UpdateRevenuePullTimeStamp(int accountId, DateTime timeStamp);
		public abstract void UpdateIsMi7(int accountId, bool onOff);
		public abstract void UpdateEMRIntegrationDetails(int accountId, int emrTypeId, string emrVersion);
		public abstract void ResetHL7IdsByAccountId(int accountId);
		/// <summary>
		/// Returns SQL text chosen by query type, EMR type and EMR version. An account's EMR type
		/// and version are carried on AccountHL7DetailsContainer as EMRTypeId and EMRVersion.
		/// </summary>
		public abstract string RetrieveSqlForHl7(int queryTypeId, int emrTypeId, string emrVersion);


		// Appointment Pull methods
		public abstract List<int> RetrieveAccountsByPreference(int messageTypeId);
		/// <summary>
		/// Returns account ids only; GetAccountIdsFromDataReader reduces rows to the intAccountId
		/// column for this shape.
		/// </summary>
		public abstract void UpdateLastAppointmentPoll(int accountId, DateTime timestamp);
		/// <summary>
		/// These cloud updates report a bool result instead of throwing or returning nothing.
		/// </summary>
		public abstract bool UpdateCloudEMRData(CloudEMRDataContainer container);
		public abstract bool UpdateCloudEMRAuthenticationData(CloudEMRDataContainer container);

		public abstract void UpdateRemoteClientId(int accountId, string clientId);
		/// <summary>
		/// The credentials written here correspond to the RemoteUserName and RemotePassword columns
		/// the account mapper reads back.
		/// </summary>
		public abstract void UpdateRemoteCredentials(int accountId, string username, string password);
		public abstract bool UpdateCloudIntegrationInterval(int accountId, int interval);
		public abstract bool UpdateCloudIntegrationStatus(int accountId, int statusId);

		public abstract bool UpdateCloudFTPData(CloudEMRFTPDataContainer container);
		/// <summary>
		/// Whatever the subclass reads, GetCloudEMRFTPDataContainerFromDataReader fills in default
		/// directories when they are blank.
		/// </summary>
		public abstract CloudEMRFTPDataContainer RetrieveCloudFTPData(int accountId);


		// Collections
		public abstract void AppointmentStatusMappingsAdd(AppointmentStatusMappingContainer mapping);
		/// <summary>
		/// Removal takes the whole container, not an id, so the subclass decides which of its
		/// fields identify the row.
		/// </summary>
		public abstract void AppointmentStatusMappingsRemove(AppointmentStatusMappingContainer mapping);
		public abstract List<AppointmentStatusMappingContainer> AppointmentStatusMappingsByAccountId(int accountId);
		public abstract bool AppointmentStatusMappingsCheckAccount(int accountId);
		public abstract void UpdateAppointmentStatusDefault(int accountId, string status);
		/// <summary>
		/// Paired with UpdateAppointmentStatusDefault; the default status travels as a string, not
		/// an AppointmentStatusId.
		/// </summary>
		public abstract string RetrieveAppointmentStatusDefault(int accountId);

		public abstract void AppointmentTypeMappingsAdd(AppointmentTypeMappingContainer mapping);
		public abstract void AppointmentTypeMappingsRemove(AppointmentTypeMappingContainer mapping);
		public abstract List<AppointmentTypeMappingContainer> AppointmentTypeMappingsByAccountId(int accountId);

		/// <summary>
		/// Outbound type mappings here use AppointmentTypeMappingOutboundContainer, which carries
		/// an extra MappingId. The AppointmentTypeOutbound methods further down use the plain
		/// AppointmentTypeMappingContainer instead.
		/// </summary>
		public abstract void AppointmentTypeMappingsOutboundAdd(AppointmentTypeMappingOutboundContainer mapping);
		public abstract void AppointmentTypeMappingsOutboundRemove(AppointmentTypeMappingOutboundContainer mapping);
		public abstract List<AppointmentTypeMappingOutboundContainer> AppointmentTypeMappingsOutboundByAccountId(int accountId);

		public abstract bool AppointmentTypeMappingsCheckAccount(int accountId);
		public abstract void AppointmentProfileMappingsAdd(AppointmentProfileMappingContainer mapping);
		public abstract void AppointmentProfileMappingsRemove(AppointmentProfileMappingContainer mapping);
		/// <summary>
		/// Unlike the single-mapping remove above, this one is keyed only by account.
		/// </summary>
		public abstract void AppointmentProfileMappingsRemoveByAccountId(int accountId);
		public abstract List<AppointmentProfileMappingContainer> AppointmentProfileMappingsByAccountId(int accountId);



		/// <summary>
		/// This family reuses AppointmentTypeMappingContainer. Its rows are read by
		/// GetAppointmentTypeOutboundMappingsContainerFromDataReader, whose column names differ
		/// from the inbound type-mapping mapper.
		/// </summary>
		public abstract void AppointmentTypeOutboundMappingsAdd(AppointmentTypeMappingContainer mapping);
		public abstract void AppointmentTypeOutboundMappingsRemove(AppointmentTypeMappingContainer mapping);
		public abstract List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByAccountId(int accountId);
		/// <summary>
		/// Filters by account and type together; the result is still a list, so more than one
		/// mapping per type is allowed by the signature.
		/// </summary>
		public abstract List<AppointmentTypeMappingContainer> AppointmentTypeOutboundMappingsByTypeId(int accountId, int typeId);
		public abstract bool AppointmentTypeOutboundMappingsCheckAccount(int accountId);


		//Online Scheduling - Appointment Types
		public abstract int OnlineSchedulingAppointmentTypesAddUpdate(OnlineSchedulingAppointmentTypesContainer types);
		/// <summary>
		/// Both this and AddUpdate return an int, whose meaning is set by the subclass.
		/// </summary>
		public abstract int OnlineSchedulingAppointmentTypesUpdateStatus(OnlineSchedulingAppointmentTypesContainer types);
		public abstract void OnlineSchedulingAppointmentTypesRemove(OnlineSchedulingAppointmentTypesContainer types);
		public abstract OnlineSchedulingAppointmentTypesContainer OnlineSchedulingAppointmentTypesRetrieveById(int accountId, int apptTypeId);
		public abstract List<OnlineSchedulingAppointmentTypesContainer> OnlineSchedulingAppointmentTypesRetrieveByAccountId(int accountId);
		public abstract bool OnlineSchedulingAppointmentTypesRetrieveCheckAccount(int accountId);
		public abstract void OnlineSchedulingStatusUpdate(int accountId, int userId, int newStatus);
		/// <summary>
		/// The default calendar is stored and read back as a string; RetrieveDefaultCalendarType is
		/// its read side.
		/// </summary>
		public abstract void OnlineSchedulingUpdateDefaultCalendarType(int accountId, string apptCal);
		public abstract string OnlineSchedulingRetrieveDefaultCalendarType(int accountId);
		public abstract void OnlineSchedulingUpdateDefaultDoctorId(int accountId, int doctorId);
		public abstract void OnlineSchedulingUpdateDefaultLocationId(int accountId, int locationId);

		// Cloud Client Appointment Pull methods
		public abstract List<CloudEMRImportAppointmentRequest> RetrieveAppointmentImportRequests();
		/// <summary>
		/// Requests are inserted as containers but marked working or completed by account id alone,
		/// so the status calls act per account rather than per request.
		/// </summary>
		public abstract bool AppointmentImportRequest_Insert(CloudEMRImportAppointmentRequest container);
		public abstract bool AppointmentImportRequest_MarkWorking(int accountId);
		public abstract bool AppointmentImportRequest_MarkCompleted(int accountId);

		// Cloud Appointment Push methods
		public abstract List<CloudEMRConfirmAppointmentPushRequest> RetrieveAppointmentConfirmationPushRequests();
		public abstract bool AppointmentConfirmationPushRequest_Insert(CloudEMRConfirmAppointmentPushRequest container);
		/// <summary>
		/// Completion is keyed by account and the 64-bit appointment id, the same long that
		/// GetCloudEMRConfirmAppointmentPushRequestFromDataReader reads with GetLong.
		/// </summary>
		public abstract bool AppointmentConfirmationPushRequest_MarkCompleted(int accountId, long appointmentId);
		
		/// <summary>
		/// Lazily builds the provider on first read and returns the cached object on every later
		/// read.
		/// </summary>
		public static AccountHL7DetailsProvider Instance
		{
			get
            {
				if (instance == null)
                {
					// Type.GetType resolves the configured name. A name that does not resolve
					// gives null, and Activator.CreateInstance then throws. The type needs a
					// public parameterless constructor, and the cast throws if the type is not an
					// AccountHL7DetailsProvider.
					instance = (AccountHL7DetailsProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.AccountHL7Details.ProviderType));
					return instance;
				}
				else
                {
					return instance;
                }
            }
		}
		
		/// <summary>
		/// The provider type is chosen from the AccountHL7Details section, but connection and
		/// caching values come from the Account section.
		/// </summary>
		public AccountHL7DetailsProvider()
			: base()
		{
			// Set before any subclass constructor body runs, so subclasses can rely on these
			// values being present.
			ConnectionString = ConfigManager.Settings.Account.ConnectionString;
			EnableCaching = ConfigManager.Settings.Account.EnableCaching;
			CacheDuration = ConfigManager.Settings.Account.CacheDuration;
		}

		/// <summary>
		/// Maps the current row into an account container using the prefixed legacy column names.
		/// The reader must already be on a row, and every named column must be in the result set.
		/// </summary>
		protected virtual AccountHL7DetailsContainer GetAccountHL7DetailsContainerFromDataReader(IDataReader reader)
		{
			// IsHL7Integrated is the negation of the IsSchedule column, so a row with IsSchedule
			// true yields IsHL7Integrated false, and false yields true.
			return new AccountHL7DetailsContainer
			{
				AccountId = GetInteger(reader, "intAccountId"),
				Name = GetString(reader, "strNameOfPractice"),
				StatusId = GetInteger(reader, "intStatus"),
				IsHL7Integrated = !GetBoolean(reader, "IsSchedule"),
				EMRTypeId = GetInteger(reader, "HL7MRSSystemType"),
				EMRVersion = GetString(reader, "chrEMRVersion"),
				LastPulledUserId = GetInteger(reader, "intLastPulledUserId"),
				LastPulledLocationId = GetInteger(reader, "intLastPulledLocationId"),
				LastPulledLeadSourceId = GetInteger(reader, "intLastPulledLeadSourceId"),
				LastPulledProcedureId = GetInteger(reader, "intLastPulledProcedureId"),
				LastPulledUserTimeStamp = GetDateTime(reader, "dtLastUserPullDate"),
				LastPulledLocationTimeStamp = GetDateTime(reader, "dtLastLocationPullDate"),
				LastPulledLeadSourceTimeStamp = GetDateTime(reader, "dtLastLeadSourcePullDate"),
				LastPulledProcedureTimeStamp = GetDateTime(reader, "dtLastProcedurePullDate"),
				LastPulledAppointmentTimeStamp = GetDateTime(reader, "dtLastAppointmentPullDate"),
				LastPulledRevenueTimeStamp = GetDateTime(reader, "dtLastRevenuePullDate"),
				PullLeadSources = GetBoolean(reader, "bitPullLeadSources"),
				PullRevenue = GetBoolean(reader, "bitPullRevenue"),
				PullUsers = GetBoolean(reader, "bitPullUsers"),
				PullLocations = GetBoolean(reader, "bitPullLocations"),
				PullLeadPreferences = GetBoolean(reader, "bitPullLeadPreferences"),
				PullProcedures = GetBoolean(reader, "bitPullProcedures"),
				Revenue_CreateNewLeads = GetBoolean(reader, "bitRevenue_CreateLead"),
				Revenue_ProcessRefunds = GetBoolean(reader, "bitRevenue_ProcessRefunds"),
				Revenue_ProcessFutureAppointments = GetBoolean(reader, "bitRevenue_ProcessFutureAppointments"),
				Revenue_DoNotMarkApptCompleted = GetBoolean(reader, "bitRevenue_DoNotMarkApptCompleted"),
				Revenue_NumberOfDaysToPull = GetInteger(reader, "intRevenue_DaysToSearch"),
				LeadSource_UpdateLeads = GetBoolean(reader, "bitLeadSource_UpdateLeads"),
				LeadSource_CreateNewSources = GetBoolean(reader, "bitLeadSource_CreateSource"),
				IsMi7Integrated = GetBoolean(reader, "bitIsMi7Integrated"),
				OnlineSchedulingStatusId = GetInteger(reader, "OnlineSchedulingStatusId"),
				OnlineSchedulingDefaultLocationId = GetInteger(reader, "intOnlineSchedulingDefaultLocationId"),
				OnlineSchedulingDefaultDoctorId = GetInteger(reader, "intOnlineSchedulingDefaultDoctorId"),
				SendAppointmentCancelationsForSurgeries = GetBoolean(reader, "bitSendAppointmentCancelationsForSurgeries"),
				SendAppointmentReschedulesForSurgeries = GetBoolean(reader, "bitSendAppointmentReschedulesForSurgeries"),
				SendAppointmentNotificationForSurgeries = GetBoolean(reader, "bitSendAppointmentNotificationForSurgeries"),
				CloudActivationStatusId = GetInteger(reader, "CloudActivationStatusId"),
				Interval_PullAppointments = GetInteger(reader, "intPollingInterval"),
				AuthToken = GetString(reader, "AuthToken"),
				RemoteClientId = GetString(reader, "RemoteClientId"),
				RefreshToken = GetString(reader, "RefreshToken"),
				AuthTokenExpiration = GetDateTime(reader, "AuthTokenExpiration"),
				CloudUserName = GetString(reader, "RemoteUserName"),
				CloudPassword = GetString(reader, "RemotePassword"),
				AbleToSendConfirmationToEMR = GetBoolean(reader, "AbleToSendConfirmationToEMR")
			};
		}

		/// <summary>
		/// Reads the reader to its end, so it cannot be reused afterwards. No rows gives an empty
		/// list, never null.
		/// </summary>
		protected virtual List<AccountHL7DetailsContainer> GetAccountHL7DetailsContainerCollectionFromDataReader(IDataReader reader)
		{
			List<AccountHL7DetailsContainer> containers = new List<AccountHL7DetailsContainer>();

			while (reader.Read())
				containers.Add(GetAccountHL7DetailsContainerFromDataReader(reader));

			return containers;
		}

		/// <summary>
		/// Status mappings use the unprefixed columns Id, AccountId, Mapping and
		/// AppointmentStatusId.
		/// </summary>
		protected virtual AppointmentStatusMappingContainer GetAppointmentStatusMappingsContainerFromDataReader(IDataReader reader)
		{
			return new AppointmentStatusMappingContainer
			{
				Id = GetInteger(reader, "Id"),
				AccountId = GetInteger(reader, "AccountId"),
				Mapping = GetString(reader, "Mapping"),
				AppointmentStatusId = GetInteger(reader, "AppointmentStatusId")
			};
		}
		/// <summary>
		/// Same loop shape as every collection mapper here: one container per row, in reader order,
		/// and an empty list for no rows.
		/// </summary>
		protected virtual List<AppointmentStatusMappingContainer> GetAppointmentStatusMappingsContainerCollectionFromDataReader(IDataReader reader)
		{
			List<AppointmentStatusMappingContainer> containers = new List<AppointmentStatusMappingContainer>();
			while (reader.Read())
			{
				containers.Add(GetAppointmentStatusMappingsContainerFromDataReader(reader));
			}
			return containers;
		}

		/// <summary>
		/// Inbound type mappings read prefixed columns (intAccountId, strMapping,
		/// intAppointmentType), unlike the status and outbound mappers.
		/// </summary>
		protected virtual AppointmentTypeMappingContainer GetAppointmentTypeMappingsContainerFromDataReader(IDataReader reader)
		{
			return new AppointmentTypeMappingContainer
			{
				Id = GetInteger(reader, "Id"),
				AccountId = GetInteger(reader, "intAccountId"),
				Mapping = GetString(reader, "strMapping"),
				AppointmentTypeId = GetInteger(reader, "intAppointmentType")
			};
		}
		protected virtual List<AppointmentTypeMappingContainer> GetAppointmentTypeMappingsContainerCollectionFromDataReader(IDataReader reader)
		{
			List<AppointmentTypeMappingContainer> containers = new List<AppointmentTypeMappingContainer>();
			while (reader.Read())
			{
				containers.Add(GetAppointmentTypeMappingsContainerFromDataReader(reader));
			}
			return containers;
		}

		//outbound mapping

		protected virtual AppointmentTypeMappingOutboundContainer GetAppointmentTypeMappingsOutboundContainerFromDataReader(IDataReader reader)
		{
			// Same prefixed columns as the inbound type mapper, plus an unprefixed MappingId.
			return new AppointmentTypeMappingOutboundContainer
			{
				Id = GetInteger(reader, "Id"),
				AccountId = GetInteger(reader, "intAccountId"),
				Mapping = GetString(reader, "strMapping"),
				MappingId = GetInteger(reader, "MappingId"),
				AppointmentTypeId = GetInteger(reader, "intAppointmentType")
			};
		}
		protected virtual List<AppointmentTypeMappingOutboundContainer> GetAppointmentTypeMappingsOutboundContainerCollectionFromDataReader(IDataReader reader)
		{
			List<AppointmentTypeMappingOutboundContainer> containers = new List<AppointmentTypeMappingOutboundContainer>();
			while (reader.Read())
			{
				containers.Add(GetAppointmentTypeMappingsOutboundContainerFromDataReader(reader));
			}
			return containers;
		}

		/// <summary>
		/// Fills the same AppointmentTypeMappingContainer as the inbound mapper, but from
		/// unprefixed columns AccountId, Mapping and AppointmentType. Using the wrong mapper for a
		/// result set points it at columns that are not there.
		/// </summary>
		protected virtual AppointmentTypeMappingContainer GetAppointmentTypeOutboundMappingsContainerFromDataReader(IDataReader reader)
		{
			return new AppointmentTypeMappingContainer
			{
				Id = GetInteger(reader, "Id"),
				AccountId = GetInteger(reader, "AccountId"),
				Mapping = GetString(reader, "Mapping"),
				AppointmentTypeId = GetInteger(reader, "AppointmentType")
			};
		}
		protected virtual List<AppointmentTypeMappingContainer> GetAppointmentTypeOutboundMappingsContainerCollectionFromDataReader(IDataReader reader)
		{
			List<AppointmentTypeMappingContainer> containers = new List<AppointmentTypeMappingContainer>();
			while (reader.Read())
			{
				containers.Add(GetAppointmentTypeOutboundMappingsContainerFromDataReader(reader));
			}
			return containers;
		}

		/// <summary>
		/// Profile mappings hold ExternalId as a string, not an int.
		/// </summary>
		protected virtual AppointmentProfileMappingContainer GetAppointmentProfileMappingsContainerFromDataReader(IDataReader reader)
		{
			return new AppointmentProfileMappingContainer
			{
				Id = GetInteger(reader, "Id"),
				AccountId = GetInteger(reader, "AccountId"),
				ExternalId = GetString(reader, "ExternalId"),
				Mapping = GetString(reader, "Mapping"),
			};
		}
		protected virtual List<AppointmentProfileMappingContainer> GetAppointmentProfileMappingsContainerCollectionFromDataReader(IDataReader reader)
		{
			List<AppointmentProfileMappingContainer> containers = new List<AppointmentProfileMappingContainer>();
			while (reader.Read())
			{
				containers.Add(GetAppointmentProfileMappingsContainerFromDataReader(reader));
			}
			return containers;
		}

		/// <summary>
		/// Builds FTP settings and substitutes default directories when the stored ones are blank.
		/// </summary>
		protected virtual CloudEMRFTPDataContainer GetCloudEMRFTPDataContainerFromDataReader(IDataReader reader)
		{
			var container = new CloudEMRFTPDataContainer
			{
				AccountId = GetInteger(reader, "AccountId"),
				UserName = GetString(reader, "UserName"),
				Password = GetString(reader, "Password"),
				Url = GetString(reader, "Url"),
				Port = GetInteger(reader, "Port"),
				OutgoingDirectory = GetString(reader, "DirectoryOutgoing"),
				IncomingDirectory = GetString(reader, "DirectoryIncoming")
			};

			// Only null or "" is replaced. A DirectoryOutgoing of "" becomes "/Import", while a
			// whitespace-only value is kept as is.
			if(string.IsNullOrEmpty(container.OutgoingDirectory)) 
				container.OutgoingDirectory = "/Import";

			// Same rule for the incoming side: an empty DirectoryIncoming becomes "/Export".
			if(string.IsNullOrEmpty(container.IncomingDirectory))
				container.IncomingDirectory = "/Export";

			return container;
		}
		protected virtual List<CloudEMRFTPDataContainer> GetCloudEMRFTPDataContainerCollectionFromDataReader(IDataReader reader)
		{
			var containers = new List<CloudEMRFTPDataContainer>();
			while (reader.Read())
			{
				containers.Add(GetCloudEMRFTPDataContainerFromDataReader(reader));
			}
			return containers;
		}
		/// <summary>
		/// The table's Id column becomes RequestId, and StatusId is kept as a raw int rather than
		/// an enum.
		/// </summary>
		protected virtual CloudEMRImportAppointmentRequest GetCloudEMRImportAppointmentRequestFromDataReader(IDataReader reader)
		{
			// StartTime and EndTime bound the appointment window the request asks to import;
			// TimeStamp is read separately.
			var container = new CloudEMRImportAppointmentRequest
			{
				RequestId = GetInteger(reader, "Id"),
				AccountId = GetInteger(reader, "AccountId"),
				TimeStamp = GetDateTime(reader, "TimeStamp"),
				StartTime = GetDateTime(reader, "StartTime"),
				EndTime = GetDateTime(reader, "EndTime"),
				Status = GetInteger(reader, "StatusId")
			};
			return container;
		}
		protected virtual List<CloudEMRImportAppointmentRequest> GetCloudEMRImportAppointmentRequestCollectionFromDataReader(IDataReader reader)
		{
			var containers = new List<CloudEMRImportAppointmentRequest>();
			while (reader.Read())
			{
				containers.Add(GetCloudEMRImportAppointmentRequestFromDataReader(reader));
			}
			return containers;
		}

		/// <summary>
		/// AppointmentId is read with GetLong, giving a 64-bit id. ProcessedTime comes from a
		/// column named ProcessedDate.
		/// </summary>
		protected virtual CloudEMRConfirmAppointmentPushRequest GetCloudEMRConfirmAppointmentPushRequestFromDataReader(IDataReader reader)
		{
			var container = new CloudEMRConfirmAppointmentPushRequest
			{
				RequestId = GetInteger(reader, "Id"),
				AccountId = GetInteger(reader, "AccountId"),
				AppointmentId = GetLong(reader, "AppointmentId"),
				CreateTime = GetDateTime(reader, "CreateTime"),
				ProcessedTime = GetDateTime(reader, "ProcessedDate"),
				IsProcessed = GetBoolean(reader, "IsProcessed"),
			};
			return container;
		}
		protected virtual List<CloudEMRConfirmAppointmentPushRequest> GetCloudEMRConfirmAppointmentPushRequestCollectionFromDataReader(IDataReader reader)
		{
			var containers = new List<CloudEMRConfirmAppointmentPushRequest>();
			while (reader.Read())
			{
				containers.Add(GetCloudEMRConfirmAppointmentPushRequestFromDataReader(reader));
			}
			return containers;
		}

		/// <summary>
		/// Keeps only intAccountId from each row, producing a flat id list; no rows gives an empty
		/// list.
		/// </summary>
		protected virtual List<int> GetAccountIdsFromDataReader(IDataReader reader)
		{
			var containers = new List<int>();
			while (reader.Read())
			{
				containers.Add(GetInteger(reader, "intAccountId"));
			}
			return containers;
		}



		/// <summary>
		/// Maps an online-scheduling appointment type. LastActivatedUserName is read from the
		/// LastActivatedByUserName column. The EMR calendar, type, type id and status are all
		/// strings.
		/// </summary>
		protected virtual OnlineSchedulingAppointmentTypesContainer GetOnlineSchedulingAppointmentTypesContainerFromDataReader(IDataReader reader)
		{
			return new OnlineSchedulingAppointmentTypesContainer
			{
				AccountId = GetInteger(reader, "AccountId"),
				DisplayName = GetString(reader, "DisplayName"),
				StatusId = GetInteger(reader, "StatusId"),
				IsProcedure = GetBoolean(reader, "IsProcedure"),
				ProcedureId = GetInteger(reader, "ProcedureId"),
				ProcedureName = GetString(reader, "ProcedureName"),
				DoctorId = GetInteger(reader, "DoctorId"),
				DoctorName = GetString(reader, "DoctorName"),
				LocationId = GetInteger(reader, "LocationId"),
				LocationName = GetString(reader, "LocationName"),
				EMRAppointmentCalendar = GetString(reader, "EMRAppointmentCalendar"),
				EMRAppointmentType = GetString(reader, "EMRAppointmentType"),
				EMRAppointmentTypeId = GetString(reader, "EMRAppointmentTypeId"),
				EMRAppointmentStatus = GetString(reader, "EMRAppointmentStatus"),
				Duration = GetInteger(reader, "Duration"),
				DeletedByUserName = GetString(reader, "DeletedByUserName"),
				DeletedById = GetInteger(reader, "DeletedById"),
				LastActivatedById = GetInteger(reader, "LastActivatedById"),
				LastActivatedTimeStamp = GetDateTime(reader, "LastActivatedTimeStamp"),
				LastActivatedUserName = GetString(reader, "LastActivatedByUserName"),
				DeletedTimeStamp = GetDateTime(reader, "DeletedTimeStamp"),
				Id = GetInteger(reader, "Id"),
				CreatedTimeStamp = GetDateTime(reader, "CreatedTimeStamp")
			};
		}
		/// <summary>
		/// Order follows the reader; nothing here sorts or removes duplicates.
		/// </summary>
		protected virtual List<OnlineSchedulingAppointmentTypesContainer> GetOnlineSchedulingAppointmentTypesContainerCollectionFromDataReader(IDataReader reader)
		{
			List<OnlineSchedulingAppointmentTypesContainer> containers = new List<OnlineSchedulingAppointmentTypesContainer>();
			while (reader.Read())
			{
				containers.Add(GetOnlineSchedulingAppointmentTypesContainerFromDataReader(reader));
			}
			return containers;
		}

		/// <summary>
		/// Doctor and location rows share OnlineSchedulingEntityContainer and the same three
		/// columns. Each has its own virtual mapper so a subclass can override one without the
		/// other.
		/// </summary>
		protected virtual OnlineSchedulingEntityContainer GetOnlineSchedulingAppointmentDoctorFromDataReader(IDataReader reader)
		{
			return new OnlineSchedulingEntityContainer
			{
				OnlineAppointmentTypeId = GetInteger(reader, "OnlineAppointmentTypeId"),
				Id = GetInteger(reader, "Id"),
				Name = GetString(reader, "Name")
			};
		}
		protected virtual List<OnlineSchedulingEntityContainer> GetOnlineSchedulingAppointmentDoctorsFromDataReader(IDataReader reader)
		{
			List<OnlineSchedulingEntityContainer> containers = new List<OnlineSchedulingEntityContainer>();
			while (reader.Read())
			{
				containers.Add(GetOnlineSchedulingAppointmentDoctorFromDataReader(reader));
			}
			return containers;
		}

		/// <summary>
		/// Identical column set to the doctor mapper; Id here is the location's id, linked to an
		/// appointment type through OnlineAppointmentTypeId.
		/// </summary>
		protected virtual OnlineSchedulingEntityContainer GetOnlineSchedulingAppointmentLocationFromDataReader(IDataReader reader)
		{
			return new OnlineSchedulingEntityContainer
			{
				OnlineAppointmentTypeId = GetInteger(reader, "OnlineAppointmentTypeId"),
				Id = GetInteger(reader, "Id"),
				Name = GetString(reader, "Name")
			};
		}
		/// <summary>
		/// Like every collection mapper here, it consumes the whole reader and returns an empty
		/// list when there are no rows.
		/// </summary>
		protected virtual List<OnlineSchedulingEntityContainer> GetOnlineSchedulingAppointmentLocationsFromDataReader(IDataReader reader)
		{
			List<OnlineSchedulingEntityContainer> containers = new List<OnlineSchedulingEntityContainer>();
			while (reader.Read())
			{
				containers.Add(GetOnlineSchedulingAppointmentLocationFromDataReader(reader));
			}
			return containers;
		}

	}
}
