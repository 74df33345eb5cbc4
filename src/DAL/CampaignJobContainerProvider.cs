/*
 * Declares the abstract data-access contract for campaign jobs and campaign action jobs, plus
 * protected helpers that turn query rows into container objects. Callers reach an implementation
 * through the static Instance property. On first use it creates the class named in the CampaignJob
 * configuration section, then keeps returning that same object. The base constructor loads the
 * connection string and caching settings into the inherited DataAdapter properties, so every
 * subclass starts configured. The collection helpers take an IDataReader, advance it row by row,
 * and pass each row to a single-row mapper that reads named columns; CampaignJobLeadContainer is
 * the row shape for the sent-leads query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

namespace PELVELIN.DAL
{
	/// <summary>
	/// Data access layer component for container data object list(s)
	/// </summary>
	public abstract class CampaignJobProvider : DataAdapter
	{
		/// <summary>
		/// Holds the one provider object created by Instance; it stays null until the first access
		/// and is then reused for the life of the process.
		/// </summary>
		private static CampaignJobProvider instance;
        
		///<summary>
		/// Saves one or more job(s) 
		///</summary>
		public abstract long PersistJob(CampaignJobContainer container);

		/// <summary>
		/// Action-job counterpart of PersistJob; it takes a CampaignActionJobContainer and returns
		/// a long result chosen by the implementation.
		/// </summary>
		public abstract long PersistActionJob(CampaignActionJobContainer container);

		///<summary>
		/// Updates the status of the job as well as the job report
		///</summary>
		public abstract long UpdateJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus);

		/// <summary>
		/// Takes both an account id and a campaign id, together with the status value the
		/// implementation applies to the lead's jobs.
		/// </summary>
		public abstract long RemoveLeadFromCampaign(int accountId, long leadId, int campaignId, int newCampaignJobStatus);

		/// <summary>
		/// Same shape as RemoveLeadFromCampaign, but keyed on an appointment id instead of a lead
		/// id.
		/// </summary>
		public abstract long RemoveAppointmentFromCampaign(int accountId, long appointmentId, int campaignId, int newCampaignJobStatus);

		/// <summary>
		/// Works per campaign rather than per lead and reports its outcome as a bool instead of a
		/// row id.
		/// </summary>
		public abstract bool CampaignActionJobsDelete(int campaignId, int newStatus);

		public abstract long UpdateActionJobStatus(int accountId, long campaignJobId, int newCampaignJobStatus);

		/// <summary>
		/// Takes a DateTime rather than a status value, so it changes when an action job is due
		/// instead of what state it is in.
		/// </summary>
		public abstract long RescheduleActionJob(int accountId, long campaignJobId, DateTime timestamp);

		/// <summary>
		/// Receives both a lead id and an appointment id in one call, alongside the campaign and
		/// the new status.
		/// </summary>
		public abstract bool RemoveCampaignJobsForLead(long leadId, long appointmentId, int campaignId, int newStatus);

		/// <summary>
		/// Answers a yes/no question for one lead, account, campaign and flow chart item
		/// combination.
		/// </summary>
		public abstract bool CheckLeadForOutgoingMessage(long leadId, int accountId, int campaignId, long flowChartItemId);

		/// <summary>
		/// Looks up a single action job by the same four keys that CheckLeadForOutgoingMessage
		/// takes.
		/// </summary>
		public abstract CampaignActionJobContainer RetrieveActionJobByDetails(long leadId, int accountId, int campaignId, long flowChartItemId);

		///<summary>
		/// Retrieve job(s) by type id and optionally include processed and/or deleted jobs
		///</summary>
		public abstract List<CampaignJobContainer> RetrieveJobsByType(int accountId, int campaignJobTypeId, bool includeProcessed, bool includeDeleted);

		///<summary>
		/// Retrieve pending job(s) by type id
		///</summary>
		public abstract List<CampaignJobContainer> RetrievePendingJobs(int accountId, int campaignJobTypeId);

		///<summary>
		/// Retrieve pending campaign action job(s) by lead id
		///</summary>

		public abstract List<CampaignActionJobContainer> CampaignActionJobsByLeadId(long leadId);

		/// <summary>
		/// Returns communication-job rows; the mapper further down fills these from the
		/// "CampaignMessageId", "MessageTypeId" and name columns.
		/// </summary>
		public abstract List<CampaignCommunicationJobContainer> CampaignCommunicationJobsByLeadId(long leadId);

		///<summary>
		/// Retrieve pending campaign action job(s) by account id
		///</summary>
		public abstract List<CampaignActionJobContainer> CampaignActionJobsPendingByAccountId(int accountId);

		/// <summary>
		/// Returns a count rather than rows, narrowed by both a campaign id and a message type id.
		/// </summary>
		public abstract int CampaignActionJobCountByCampaignId(int campaignId, int messageTypeId);

		/// <summary>
		/// Same count as CampaignActionJobCountByCampaignId, but keyed on a flow chart item id
		/// instead of a campaign.
		/// </summary>
		public abstract int CampaignActionJobCountByItemId(int itemId, int messageTypeId);
		/// <summary>
		/// The two date bounds are strings with optional defaults, so callers may omit either
		/// bound.
		/// </summary>
		public abstract int CampaignActionJobTotalSentByCampaignId(int campaignId, string fromDate = "", string toDate = "");

		/// <summary>
		/// Passes page size and index through to the implementation; each returned item carries its
		/// own TotalCount, read from its row by the mapper below.
		/// </summary>
		public abstract List<CampaignJobLeadContainer> CampaignActionJobLeadsSentByCampaignId(int campaignId, int pageSize, int pageIndex, string fromDate = "", string toDate = "");
		/// <summary>
		/// Takes both a campaign id and a campaign item id, plus the same optional string date
		/// bounds as the campaign-wide total.
		/// </summary>
		public abstract int CampaignActionJobTotalSentByCampaignItemId(int campaignId,int campaignItemId, string fromDate = "", string toDate = "");

		/// <summary>
		/// Unlike CampaignActionJobsPendingByAccountId, this one is keyed on a campaign id.
		/// </summary>
		public abstract List<CampaignActionJobContainer> CampaignActionJobsByCampaignId(int campaignId);

		/// <summary>
		/// Keyed on a flow chart item id; the rows are built by
		/// GetCampaignActionJobContainerFromDataReader.
		/// </summary>
		public abstract List<CampaignActionJobContainer> CampaignActionJobsByItemId(int itemId);

		/// <summary>
		/// Singleton instance for the CampaignJobProvider component
		/// </summary>
		public static CampaignJobProvider Instance
		{
			// Lazy creation: the configured type name is resolved with Type.GetType and built
			// through its public parameterless constructor. An unknown name makes Type.GetType
			// return null, which Activator.CreateInstance rejects with ArgumentNullException. A
			// type that does not derive from this class fails the cast.
			get
			{
				// Only the first access builds the object; later accesses skip this block and
				// return the cached instance.
				if (instance == null)
				{
					// CampaignJob's Configuration
					instance = (CampaignJobProvider) Activator.CreateInstance(Type.GetType(ConfigManager.Settings.CampaignJob.ProviderType));
				}
				// Every call after the first returns this same object, so any state a subclass
				// keeps on it is shared by all callers.
				return instance;
			}
		}

		/// <summary>
		/// Runs for every subclass before the subclass constructor body, so the inherited
		/// DataAdapter settings are in place before any query method is called.
		/// </summary>
		public CampaignJobProvider()
		{
			// Assign the connection string
			this.ConnectionString = ConfigManager.Settings.Account.ConnectionString;

			// Set caching
			this.EnableCaching = ConfigManager.Settings.Account.EnableCaching;
			// All three values come from the Account configuration section, not from the
			// CampaignJob section that names the provider type.
			this.CacheDuration = ConfigManager.Settings.Account.CacheDuration;
		}
		

		/// <summary>
		/// Process a CampaignJob datareader object 
		/// </summary>
		protected virtual CampaignJobContainer GetCampaignJobContainerFromDataReader(IDataReader reader)
		{
			// Maps the current row only and does not call Read, so the reader must already sit on
			// a row. Note that FlowChartItemId comes from the "CampaignMessageId" column and
			// JobTypeId from "TypeId".
			return new CampaignJobContainer
			{
				JobId = GetLong(reader, "Id"),
				AppointmentId = GetLong(reader, "AppointmentId"),
				AccountId = GetInteger(reader, "AccountId"),
				StatusId = GetInteger(reader, "StatusId"),
				CampaignId = GetInteger(reader, "CampaignId"),
				ChangeTypeId = GetInteger(reader, "ChangeTypeId"),
				FlowChartItemId = GetLong(reader, "CampaignMessageId"),
				JobTypeId = GetInteger(reader, "TypeId"),
				LeadId = GetLong(reader, "LeadId"),
				TimeStamp = GetDateTime(reader, "TimeStamp")
			};
		}

        /// <summary>
        /// Process a CampaignJob datareader object 
        /// </summary>
        protected virtual List<CampaignJobContainer> GetCampaignJobContainerCollectionFromDataReader(IDataReader reader)
        {
            // The list is created before the loop, so a reader with no rows yields an empty list
            // rather than null.
            List<CampaignJobContainer> containerCollection = new List<CampaignJobContainer>();

            // Read advances the cursor and returns false after the last row; each true result
            // gives exactly one mapped item, in reader order.
            while (reader.Read())
            {
                // Delegates to the virtual single-row mapper, so a subclass override of that
                // mapper changes every item in the list.
                containerCollection.Add(GetCampaignJobContainerFromDataReader(reader));
            }
            return containerCollection;
        }

        /// <summary>
        /// Builds a communication job from the current row. The column-to-property pairs differ
        /// from the other mappers: Status comes from "StatusId", ScheduledTime from "TimeStamp",
        /// and CommunicationMediumId from "MessageTypeId".
        /// </summary>
        protected virtual CampaignCommunicationJobContainer GetCampaignCommunicationJobContainerFromDataReader(IDataReader reader)
        {
            // CommunicationTypeId is not read from the row; every item this mapper creates gets
            // the fixed value 1.
            return new CampaignCommunicationJobContainer
            {
                JobId = GetLong(reader, "Id"),
                Status = GetInteger(reader, "StatusId"),
                CampaignId = GetInteger(reader, "CampaignId"),
                MessageId = GetInteger(reader, "CampaignMessageId"),
                CommunicationTypeId = 1,
                LeadId = GetLong(reader, "LeadId"),
                ScheduledTime = GetDateTime(reader, "TimeStamp"),
                CampaignName= GetString(reader, "CampaignName"),
                MessageName = GetString(reader, "MessageName"),
                CommunicationMediumId = GetInteger(reader, "MessageTypeId")
            };
        }

        /// <summary>
        /// Same loop as the job collection helper: zero rows give an empty list, and each row goes
        /// through the communication-job mapper.
        /// </summary>
        protected virtual List<CampaignCommunicationJobContainer> GetCampaignCommunicationJobContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CampaignCommunicationJobContainer> containerCollection = new List<CampaignCommunicationJobContainer>();

            while (reader.Read())
            {
                containerCollection.Add(GetCampaignCommunicationJobContainerFromDataReader(reader));
            }
            return containerCollection;
        }

        /// <summary>
        /// Maps one action-job row without advancing the reader; TestDetailsId, MessageId and
        /// MessageTypeId appear here but not in the plain job mapper.
        /// </summary>
        protected virtual CampaignActionJobContainer GetCampaignActionJobContainerFromDataReader(IDataReader reader)
		{
			// FlowChartItemId is taken from the "CampaignMessageId" column, the same column the
			// plain job mapper uses for that property.
			return new CampaignActionJobContainer
			{
				JobId = GetLong(reader, "Id"),
				AppointmentId = GetLong(reader, "AppointmentId"),
				CampaignId = GetInteger(reader, "CampaignId"),
				AccountId = GetInteger(reader, "AccountId"),
				FlowChartItemId = GetLong(reader, "CampaignMessageId"),
				TestDetailsId = GetLong(reader, "TestDetailsId"),
				LeadId = GetLong(reader, "LeadId"),
				TimeStamp = GetDateTime(reader, "TimeStamp"),
				MessageId = GetLong(reader, "MessageId"),
				MessageTypeId = GetInteger(reader, "MessageTypeId")
			};
		}

        /// <summary>
        /// Process a CampaignJob datareader object 
        /// </summary>
        protected virtual List<CampaignActionJobContainer> GetCampaignActionJobContainerCollectionFromDataReader(IDataReader reader)
        {
            // An empty reader produces an empty list; rows are added in the order the reader
            // returns them.
            List<CampaignActionJobContainer> containerCollection = new List<CampaignActionJobContainer>();

            while (reader.Read())
            {
                containerCollection.Add(GetCampaignActionJobContainerFromDataReader(reader));
            }
            return containerCollection;
        }

		/// <summary>
		/// Process a CampaignJob datareader object 
		/// </summary>
		protected virtual List<int> GetAccountIdsFromDataReader(IDataReader reader)
		{
			// Collects one int per row from a single column; duplicates in the result set are kept
			// as they come.
			List<int> accountIds = new List<int>();

			while (reader.Read())
			{
				// Reads the column "intAccountId", which differs in naming from the "AccountId"
				// column used by the job mappers above.
				accountIds.Add(GetInteger(reader, "intAccountId"));
			}
			return accountIds;
		}

		/// <summary>
		/// Builds the row list for the sent-leads query; it returns an empty list when the reader
		/// has no rows.
		/// </summary>
		protected virtual List<CampaignJobLeadContainer> CampaignActionJobLeadsSentByCampaignIdContainerCollectionFromDataReader(IDataReader reader)
		{
			List<CampaignJobLeadContainer> containerCollection = new List<CampaignJobLeadContainer>();

			while (reader.Read())
			{
				// Each row passes through the single-row mapper below, which also copies that
				// row's TotalCount onto the item.
				containerCollection.Add(CampaignActionJobLeadsSentByCampaignIdContainerFromDataReader(reader));
			}

			return containerCollection;
		}

		/// <summary>
		/// Maps one sent-lead row from the reader's current position. Column names here use the
		/// "ID" spelling and the "strCustomer…" prefix, unlike the job mappers.
		/// </summary>
		protected virtual CampaignJobLeadContainer CampaignActionJobLeadsSentByCampaignIdContainerFromDataReader(IDataReader reader)
		{
			// MessageId is read with GetInteger from "CampaignMessageID", and MessageType comes
			// from the "MessageTypeId" column.
			return new CampaignJobLeadContainer
			{
				JobId = GetLong(reader, "Id"),
				AccountId = GetInteger(reader, "AccountID"),
				CampaignId = GetInteger(reader, "CampaignID"),
				MessageId = GetInteger(reader, "CampaignMessageID"),
				LeadId = GetLong(reader, "LeadID"),
				CustFirstName = GetString(reader, "strCustomerFirstName"),
				CustLastName = GetString(reader, "strCustomerLastName"),
				TimeStamp = GetDateTime(reader, "TimeStamp"),
				MessageType = GetInteger(reader, "MessageTypeId"),
				TotalCount = GetInteger(reader, "TotalCount")
			};
		}
	} //end of class

	/// <summary>
	/// Plain property bag filled by CampaignActionJobLeadsSentByCampaignIdContainerFromDataReader,
	/// one instance per returned row.
	/// </summary>
	public class CampaignJobLeadContainer
	{
		public long JobId { get; set; }

		public int AccountId { get; set; }

		public int CampaignId { get; set; }

		public int MessageId { get; set; }

		public long LeadId { get; set; }

		/// <summary>
		/// Filled from the "strCustomerFirstName" column.
		/// </summary>
		public string CustFirstName { get; set; }

		/// <summary>
		/// Filled from the "strCustomerLastName" column.
		/// </summary>
		public string CustLastName { get; set; }

		public DateTime TimeStamp { get; set; }

		/// <summary>
		/// Filled from the "MessageTypeId" column.
		/// </summary>
		public int MessageType { get; set; }

		/// <summary>
		/// Copied from each row's own "TotalCount" column, so every item holds whatever value the
		/// query puts on its row.
		/// </summary>
		public int TotalCount { get; set; }
	}
} //end of namespace
