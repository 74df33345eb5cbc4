/*
 * Declares the data-access contract for the inbound queues: HL7 lead messages, revenue items in an
 * older and a redesigned form, unique values, and leads posted through a web API. A concrete
 * subclass is named in configuration and created once through Instance. Its constructor copies the
 * LeadQueue connection string and caching settings from configuration before any call is made.
 * Subclasses implement the abstract operations and can reuse the protected mappers below. Each
 * mapper turns the current IDataReader row into a container, and each collection helper loops the
 * reader through that mapper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;

namespace PELVELIN.DAL
{
	public abstract class LeadQueueProvider : DataAdapter
	{
		/// <summary>
		/// Holds the provider created on the first read of Instance; every later read returns the
		/// same object.
		/// </summary>
		private static LeadQueueProvider instance;

		public static LeadQueueProvider Instance
		{
			get
			{
				// The first read builds the provider from the ProviderType setting. That string
				// must name a concrete subclass that Type.GetType can resolve and that has a
				// public parameterless constructor. If the name cannot be resolved, Type.GetType
				// returns null and CreateInstance throws. A type that is not a LeadQueueProvider
				// fails the cast.
				if (instance == null)
				{
					instance = (LeadQueueProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.LeadQueue.ProviderType));
				}

				return instance;
			}
		}

		#region Constructors

		/// <summary>
		/// Runs the DataAdapter constructor first, then overwrites the inherited connection and
		/// cache settings with the LeadQueue section. Because of this, every subclass gets these
		/// settings without setting them itself.
		/// </summary>
		public LeadQueueProvider() :
			base()
		{
			this.ConnectionString = ConfigManager.Settings.LeadQueue.ConnectionString;

			this.EnableCaching = ConfigManager.Settings.LeadQueue.EnableCaching;

			this.CacheDuration = ConfigManager.Settings.LeadQueue.CacheDuration;
		}

		#endregion

		#region Abstract Methods

		#region Lead Queue

		public abstract bool Insert(LeadQueueContainer lead);

		public abstract List<LeadQueueContainer> RetrieveForProcessing();

		public abstract bool MarkAsProcessed(LeadQueueContainer lead);

		public abstract bool CheckStatus(LeadQueueContainer lead);

		/// <summary>
		/// Returns the matching messages and also reports a total count through the out parameter,
		/// so the caller gets both from one call.
		/// </summary>
		public abstract List<LeadQueueContainer> Query(HL7QuerySearchContainer container, out int totalCount);

		public abstract List<LeadQueueContainer> RetrieveLastTenMessages(int accountId);

		public abstract LeadQueueContainer RetrieveLastHL7MessageForAppointment(int accountId, string appointmentHL7Id);

		public abstract void ResetHL7Message(int accountId, long messageId);

		#endregion

		#region Revenue Queue

		/// <summary>
		/// The original revenue queue works on RevenueQueueContainer and looks items up by account
		/// and HL7 revenue id. DeleteRevenueQueueItemsByAccountId returns an int count.
		/// </summary>
		public abstract long InsertRevenueQueueItem(RevenueQueueContainer container);

		public abstract RevenueQueueContainer RetrieveRevenueQueueItemByHL7Id(int accountId, string hl7RevenueId);

		public abstract List<RevenueQueueContainer> RetrieveRevenueQueueItemsByAccountId(int accountId);

		public abstract int DeleteRevenueQueueItemsByAccountId(int accountId);
		
		#endregion

		#region Revenue Queue Redesigned

		/// <summary>
		/// In the redesigned revenue queue, an insert returns a long queue id. The status and
		/// lead-id updates then take that id, and pending items are fetched as
		/// RevenueQueueTransactionContainer.
		/// </summary>
		public abstract long RevenueQueueInsert(RevenueQueueTransactionContainer container);

		public abstract bool RevenueQueueUpdateStatus(long queueId, int revenueQueueStatus);

		public abstract List<RevenueQueueTransactionContainer> RevenueQueueRetrievePending();

		public abstract bool RevenueQueueUpdateLeadId(long queueId, long leadId);

		#endregion

		#region Unique Queue

		public abstract List<UniqueItemContainer> RetrieveUniqueByType(int accountId, int uniqueItemTypeId);

		#endregion

		#region Web Api Queue

		public abstract long WebApiInsert(WebApiLeadContainer container);

		/// <summary>
		/// Marking an item processed records whether the lead was SPAM, together with a processing
		/// message. WebApiMarkAsNotSPAM and WebApiReprocessLead take the account id as well as the
		/// queue id.
		/// </summary>
		public abstract bool WebApiMarkAsProcess(long queueId, bool isSPAM, string processingMessage);

		public abstract bool WebApiMarkAsNotSPAM(long queueId, int accountId);

		public abstract bool WebApiReprocessLead(long queueId, int accountId);

		public abstract List<WebApiLeadContainer> WebApiRetrievePending();

		public abstract WebApiLeadContainer RetrieveById(long id);

		#endregion

		#endregion

		#region Other Methods

		/// <summary>
		/// Maps only the current row and never calls Read, so the caller must already have advanced
		/// the reader. Column names differ from property names: RevenueHL7Id fills PaymentId and
		/// ApptProcedure fills ProcedureName. The query must also return a TotalCount column.
		/// </summary>
		protected virtual RevenueQueueContainer GetRevenueQueueContainerFromDataReader(IDataReader reader)
		{
			RevenueQueueContainer container = new RevenueQueueContainer();

			container.QueueId = this.GetLong(reader, "Id");
			container.AccountId = this.GetInteger(reader, "AccountId");
			container.PaymentId = this.GetString(reader, "RevenueHL7Id");
			container.LeadHL7Id = this.GetString(reader, "LeadHL7Id");
			container.ApptHl7Id = this.GetString(reader, "ApptHL7Id");
			container.ProcedureName = this.GetString(reader, "ApptProcedure");
			container.TotalAmount = this.GetDouble(reader, "PaymentAmount");
			container.Status = this.GetInteger(reader, "Status");
			container.TotalCount = this.GetInteger(reader, "TotalCount");
			container.PaymentTimestamp = this.GetDateTime(reader, "PaymentTimeStamp");


			return container;
		}

		/// <summary>
		/// Reads every remaining row and maps each one. A reader with no rows gives an empty list,
		/// not null. The reader is left open and exhausted, and closing it is up to the caller.
		/// </summary>
		protected virtual List<RevenueQueueContainer> GetRevenueQueueContainerCollectionFromDataReader(IDataReader reader)
		{
			List<RevenueQueueContainer> containers = new List<RevenueQueueContainer>();

			while (reader.Read())
			{
				containers.Add(this.GetRevenueQueueContainerFromDataReader(reader));
			}

			return containers;
		}


		/// <summary>
		/// Builds the container through a single positional constructor call, so the arguments must
		/// stay in the constructor's parameter order. Many neighbouring arguments are strings, and
		/// swapping two of them would still compile. IsMale is read as a nullable boolean, whereas
		/// the web API mapper reads IsMale as an integer.
		/// </summary>
		protected virtual LeadQueueContainer GetLeadQueueContainerFromDataReader(IDataReader reader)
		{
			LeadQueueContainer container = new LeadQueueContainer(this.GetLong(reader, "MessageId"), this.GetString(reader, "HL7MessageId"), this.GetInteger(reader, "HL7MessageType"), this.GetInteger(reader, "AccountId"), this.GetString(reader, "PatientHL7Id"), this.GetString(reader, "FirstName"), this.GetString(reader, "LastName"), this.GetString(reader, "EmailAddress"), this.GetString(reader, "Phone1"), this.GetString(reader, "Phone2"), this.GetString(reader, "StreetAddress"), this.GetString(reader, "StreetAddress2"), this.GetString(reader, "City"), this.GetString(reader, "State"), this.GetString(reader, "PostalCode"), this.GetDateTime(reader, "DateOfBirth"), this.GetNullableBoolean(reader, "IsMale"), this.GetString(reader, "DefaultLocation"), this.GetString(reader, "DefaultDoctor"), this.GetString(reader, "Patient_Comments"), this.GetString(reader, "Appointment_HL7Id"), this.GetString(reader, "Appointment_HL7Id2"), this.GetDateTime(reader, "Appointment_StartTime"), this.GetInteger(reader, "Appointment_Duration"), this.GetString(reader, "Appointment_Status"), this.GetString(reader, "Appointment_Status2"), this.GetString(reader, "Appointment_Location"), this.GetString(reader, "Appointment_Location2"), this.GetString(reader, "Appointment_Doctor"), this.GetString(reader, "Appointment_Doctor2"), this.GetString(reader, "Appointment_Type"), this.GetString(reader, "Appointment_Procedure"), this.GetString(reader, "Appointment_Comments"), this.GetString(reader, "HL7CustomNotes"), this.GetInteger(reader, "EMRTypeId"), this.GetDateTime(reader, "TimeStamp"), this.GetBoolean(reader, "IsProcessed"), this.GetDateTime(reader, "ProcessedTimeStamp"));

			return container;
		}

		/// <summary>
		/// Uses the same loop as the revenue helper and produces one LeadQueueContainer per
		/// remaining row, or an empty list when there are none.
		/// </summary>
		protected virtual List<LeadQueueContainer> GetLeadQueueContainerCollectionFromDataReader(IDataReader reader)
		{
			List<LeadQueueContainer> containers = new List<LeadQueueContainer>();

			while (reader.Read())
			{
				containers.Add(this.GetLeadQueueContainerFromDataReader(reader));
			}

			return containers;
		}


		/// <summary>
		/// Reads only the UniqueValue column; any other columns in the row are ignored.
		/// </summary>
		protected virtual UniqueItemContainer GetUniqueItemContainerFromDataReader(IDataReader reader)
		{
			UniqueItemContainer container = new UniqueItemContainer();

			container.Value = this.GetString(reader, "UniqueValue");


			return container;
		}

		protected virtual List<UniqueItemContainer> GetUniqueItemContainerCollectionFromDataReader(IDataReader reader)
		{
			List<UniqueItemContainer> containers = new List<UniqueItemContainer>();

			while (reader.Read())
			{
				containers.Add(this.GetUniqueItemContainerFromDataReader(reader));
			}

			return containers;
		}


		#region Revenue Queue Redesigned

		/// <summary>
		/// Reads RevenueStatus as an integer and RevenueStatusRaw as text, side by side, plus
		/// ProcessedStatus with its timestamp. Here ApptProcedure fills AppointmentDescription.
		/// </summary>
		protected virtual RevenueQueueTransactionContainer GetRevenueQueueTransactionContainerFromDataReader(IDataReader reader)
		{
			RevenueQueueTransactionContainer container = new RevenueQueueTransactionContainer();

			container.QueueId = this.GetLong(reader, "Id");
			container.AccountId = this.GetInteger(reader, "AccountId");
			container.LeadId = this.GetLong(reader, "LeadId");
			container.RevenueHL7Id = this.GetString(reader, "RevenueHL7Id");
			container.LeadHL7Id = this.GetString(reader, "LeadHL7Id");
			container.ApptHl7Id = this.GetString(reader, "ApptHL7Id");
			container.AppointmentDescription = this.GetString(reader, "ApptProcedure");
			container.PaymentAmount = this.GetDouble(reader, "PaymentAmount");
			container.PaymentTimestamp = this.GetDateTime(reader, "PaymentTimeStamp");
			container.CreateDate = this.GetDateTime(reader, "CreateDate");
			container.RevenueStatus = this.GetInteger(reader, "RevenueStatus");
			container.RevenueStatusRaw = this.GetString(reader, "RevenueStatusRaw");
			container.EMRTypeId = this.GetInteger(reader, "EMRTypeId");
			container.ProcessedStatus = this.GetInteger(reader, "ProcessedStatus");
			container.ProcessedTimestamp = this.GetDateTime(reader, "ProcessedTimeStamp");


			return container;
		}

		protected virtual List<RevenueQueueTransactionContainer> GetRevenueQueueTransactionContainerCollectionFromDataReader(IDataReader reader)
		{
			List<RevenueQueueTransactionContainer> containers = new List<RevenueQueueTransactionContainer>();

			while (reader.Read())
			{
				containers.Add(this.GetRevenueQueueTransactionContainerFromDataReader(reader));
			}

			return containers;
		}

		#endregion

		#region Web Api Queue

		/// <summary>
		/// Several columns land under different names: EmailAddress fills Email and StreetAddress
		/// fills Address. The LocationId and DoctorId columns are read as strings into
		/// DefaultLocation and DefaultDoctor, while the Appointment*Id columns are read as
		/// integers. IsMale is read as an integer here.
		/// </summary>
		protected virtual WebApiLeadContainer GetWebApiLeadContainerFromDataReader(IDataReader reader)
		{
			WebApiLeadContainer container = new WebApiLeadContainer();

			container.QueueId = this.GetLong(reader, "Id");
			container.AccountId = this.GetInteger(reader, "AccountId");
			container.FullName = this.GetString(reader, "FullName");
			container.Email = this.GetString(reader, "EmailAddress");
			container.Phone1 = this.GetString(reader, "Phone1");
			container.Phone2 = this.GetString(reader, "Phone2");
			container.Address = this.GetString(reader, "StreetAddress");
			container.City = this.GetString(reader, "City");
			container.StateName = this.GetString(reader, "State");
			container.PostalCode = this.GetString(reader, "PostalCode");
			container.DateOfBirth = this.GetDateTime(reader, "DateOfBirth");
			container.IsMale = this.GetInteger(reader, "IsMale");
			container.DefaultLocation = this.GetString(reader, "LocationId");
			container.DefaultDoctor = this.GetString(reader, "DoctorId");
			container.PatientComments = this.GetString(reader, "Comments");
			container.HasCaptcha = this.GetBoolean(reader, "HasCaptcha");
			container.IsProcessed = this.GetBoolean(reader, "IsProcessed");
			container.TransactionKey = this.GetString(reader, "TransactionKey");
			container.TimeStamp = this.GetDateTime(reader, "TimeStamp");
			container.ProcessedTimeStamp = this.GetDateTime(reader, "ProcessedTimeStamp");
			container.ProcedureData = this.GetString(reader, "ProcedureData");
			container.ReferringUrl = this.GetString(reader, "ReferringUrl");
			container.AppointmentDoctorId = this.GetInteger(reader, "AppointmentDoctorId");
			container.AppointmentLocationId = this.GetInteger(reader, "AppointmentLocationId");
			container.AppointmentProcedureId = this.GetInteger(reader, "AppointmentProcedureId");
			container.AppointmentTypeId = this.GetInteger(reader, "AppointmentTypeId");
			container.AppointmentStartTime = this.GetDateTime(reader, "AppointmentStartTime");

			return container;
		}

		/// <summary>
		/// Maps every remaining row; a reader with no rows gives an empty list.
		/// </summary>
		protected virtual List<WebApiLeadContainer> GetWebApiLeadContainerCollectionFromDataReader(IDataReader reader)
		{
			List<WebApiLeadContainer> containers = new List<WebApiLeadContainer>();

			while (reader.Read())
			{
				containers.Add(this.GetWebApiLeadContainerFromDataReader(reader));
			}

			return containers;
		}

		#endregion

		#endregion
	}
}
