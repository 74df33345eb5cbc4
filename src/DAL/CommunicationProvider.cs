/*
 * Abstract data-access base for campaign emails, texts, voice messages, attachments and email
 * events, built on DataAdapter. Callers use the static Instance property, which creates, on first
 * use, the concrete subclass named in the Communication configuration. That subclass's
 * construction runs this base constructor, which copies the connection string and caching settings
 * into inherited properties. The protected helpers turn rows of an IDataReader into container
 * objects, either one row or every remaining row, for subclasses to use when implementing the
 * abstract methods.
 */
namespace PELVELIN.DAL
{
	using System;
	using System.Data;
	using System.Collections.Generic;


	public abstract class CommunicationProvider : DataAdapter
	{
		/// <summary>
		/// Provider created by the first read of Instance and returned by every later read.
		/// </summary>
		private static CommunicationProvider instance;

		#region MethodSignatures
		public abstract int PersistEmail(int userId, CampaignEmailContainer container);
		public abstract int PersistText(int userId, CampaignTextContainer container);
		public abstract int PersistVoiceMessage(int userId, CampaignVoiceMessageContainer container);

		public abstract long PersistSentEmail(CommunicationSentContainer container);
		public abstract long PersistSentText(CommunicationSentContainer container);
		public abstract long PersistSentVoice(CommunicationSentContainer container);

		// Persist the Attachment
		public abstract int PersistEmailAttachment(CampaignEmailAttachmentContainer container);
		public abstract bool UpdateEmailBodyFromEDM(int messageId, string htmlBody);

		public abstract CampaignEmailContainer RetrieveEmailById(int emailId);
		public abstract CampaignTextContainer RetrieveTextById(int textId);
		public abstract CampaignVoiceMessageContainer RetrieveVoiceMessageById(int voiceMessageId);

		public abstract List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByEmailId(int accountId);
		public abstract List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAttachmentId(int attachmentId);

		public abstract List<CampaignEmailContainer> RetrieveEmailsByAccountId(int accountId, bool includePending);
		public abstract List<CampaignEmailContainer> RetrieveEmailsByAccountIdandStatus(int accountId, int status);

		public abstract List<CampaignTextContainer> RetrieveTextsByAccountId(int accountId, bool includePending);
		public abstract List<CampaignTextContainer> RetrieveTextsByAccountIdandStatus(int accountId, int status);

		public abstract List<CampaignVoiceMessageContainer> RetrieveVoiceMessagesByAccountId(int accountId, bool includePending);

		public abstract List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAccountId(int accountId, bool includePending);

		// Email Events
		public abstract List<EmailEventContainer> EmailEventRetrieveNotProcessed();
		public abstract List<EmailEventContainer> EmailEventRetrieveByCampaignId(int campaignId);
		public abstract List<EmailEventContainer> EmailEventRetrieveByAccountId(int accountId);
		public abstract List<EmailEventContainer> EmailEventRetrieveByAccountId(int accountId, int typeId);
		public abstract List<EmailEventContainer> EmailEventRetrieveByLeadId(long leadId);
		public abstract List<EmailEventContainer> EmailEventRetrieveByItemId(int campaignId, string fromDate = "", string toDate = "");
		
		public abstract EmailEventContainer EmailEventRetrieveById(long eventId);
		public abstract long EmailEventAddEdit(EmailEventContainer container);
		public abstract bool EmailEventUpdateStatus(long eventId, int status);

		#endregion
		/// <summary>
		/// Resolves ProviderType with Type.GetType, so the string must name a type that can be
		/// resolved from here, usually assembly-qualified. If it cannot be resolved, GetType
		/// returns null and CreateInstance throws. The type needs a public parameterless
		/// constructor, and the cast throws if the type does not derive from this class.
		/// </summary>
		public static CommunicationProvider Instance
		{
			get
			{
				if (instance == null) {
					instance = (CommunicationProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Communication.ProviderType));
				}
				return instance;
			}
		}

		/// <summary>
		/// Runs for every subclass, so all providers read their connection and cache settings from
		/// the Communication element and not from the section-wide defaults.
		/// </summary>
		public CommunicationProvider()
		{
			this.ConnectionString = ConfigManager.Settings.Communication.ConnectionString;
			this.EnableCaching = ConfigManager.Settings.Communication.EnableCaching;
			this.CacheDuration = ConfigManager.Settings.Communication.CacheDuration;
		}

		#region Local Methods

		/// <summary>
		/// Maps the reader's current row without advancing it, so the caller must already have
		/// called Read. Several property names differ from their column names: Html comes from
		/// HtmlBody, Body from TextBody, CreateById from CreatedById and CreatedByName from
		/// CreateName.
		/// </summary>
		protected virtual CampaignEmailContainer GetCampaignEmailContainerFromDataReader(IDataReader reader)
		{
			return new CampaignEmailContainer() {
				Id = GetInteger(reader, "EmailId"),
				Name = GetString(reader, "EmailName"),
				AccountId = GetInteger(reader, "AccountId"),
				Subject = GetString(reader, "Subject"),
				StatusId = GetInteger(reader, "StatusId"),
				SignatureId = GetInteger(reader, "SignatureId"),
				EdmId = GetString(reader, "EdmId"),
				Html = GetString(reader, "HtmlBody"),
				Body = GetString(reader, "TextBody"),
				Description = GetString(reader, "Description"),
				CommunicationTypeId = GetInteger(reader, "CommunicationTypeId"),
				CreateById = GetInteger(reader, "CreatedById"),
				UpdateById = GetInteger(reader, "UpdatedById"),
				DeleteById = GetInteger(reader, "DeletedById"),
				CreateDate = GetDateTime(reader, "CreatedDate"),
				UpdateDate = GetDateTime(reader, "UpdatedDate"),
				DeleteDate = GetDateTime(reader, "DeletedDate"),
				CreatedByName = GetString(reader, "CreateName"),
				UpdatedByName = GetString(reader, "UpdateName"),
				DeletedByName = GetString(reader, "DeleteName"),
				Attachments = new List<CampaignEmailAttachmentContainer>()
			};
		}

		/// <summary>
		/// Calls Read until it returns false, so the reader ends exhausted and the returned list
		/// has one entry per row. A result set with no rows yields an empty list, not null. The
		/// reader is not closed here.
		/// </summary>
		protected virtual List<CampaignEmailContainer> GetCampaignEmailContainerCollectionFromDataReader(IDataReader reader)
		{
			List<CampaignEmailContainer> containerCollection = new List<CampaignEmailContainer>();
			while (reader.Read())
			{
				containerCollection.Add(GetCampaignEmailContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Maps the current row of an attachment result. Id comes from AttachmentId and Url from
		/// AttachmentUrl.
		/// </summary>
		protected virtual CampaignEmailAttachmentContainer GetCampaignEmailAttachmentContainerFromDataReader(IDataReader reader)
		{
			return new CampaignEmailAttachmentContainer() {
				Id = GetInteger(reader, "AttachmentId"),
				Url = GetString(reader, "AttachmentUrl"),
				AccountId = GetInteger(reader, "AccountId"),
				StatusId = GetInteger(reader, "StatusId"),
				EmailId = GetInteger(reader, "EmailId")
			};
		}

		protected virtual List<CampaignEmailAttachmentContainer> GetCampaignEmailAttachmentContainerCollectionFromDataReader(IDataReader reader)
		{
			List<CampaignEmailAttachmentContainer> containerCollection = new List<CampaignEmailAttachmentContainer>();
			while (reader.Read())
			{
				containerCollection.Add(GetCampaignEmailAttachmentContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Maps the current voice-message row. Unlike the email and text mappers, it reads the name
		/// from a column called Name and the message from one called Text.
		/// </summary>
		protected virtual CampaignVoiceMessageContainer GetCampaignVoiceMessageContainerFromDataReader(IDataReader reader)
		{
			return new CampaignVoiceMessageContainer() {
				Id = GetInteger(reader, "VoiceMessageId"),
				Name = GetString(reader, "Name"),
				AccountId = GetInteger(reader, "AccountId"),
				Text = GetString(reader, "Text"),
				Description = GetString(reader, "Description"),
				TypeId = GetInteger(reader, "TypeId"),
				CommunicationTypeId = GetInteger(reader, "CommunicationTypeId"),
				StatusId = GetInteger(reader, "StatusId"),
				CreateById = GetInteger(reader, "CreatedById"),
				UpdateById = GetInteger(reader, "UpdatedById"),
				DeleteById = GetInteger(reader, "DeletedById"),
				CreateDate = GetDateTime(reader, "CreatedDate"),
				UpdateDate = GetDateTime(reader, "UpdatedDate"),
				DeleteDate = GetDateTime(reader, "DeletedDate"),
				CreatedByName = GetString(reader, "CreateName"),
				UpdatedByName = GetString(reader, "UpdateName"),
				DeletedByName = GetString(reader, "DeleteName")
			};
		}

		protected virtual List<CampaignVoiceMessageContainer> GetCampaignVoiceMessageContainerCollectionFromDataReader(IDataReader reader)
		{
			List<CampaignVoiceMessageContainer> containerCollection = new List<CampaignVoiceMessageContainer>();
			while (reader.Read())
			{
				containerCollection.Add(GetCampaignVoiceMessageContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Maps the current text-message row. Active is read from the IsActive column.
		/// </summary>
		protected virtual CampaignTextContainer GetCampaignTextContainerFromDataReader(IDataReader reader)
		{
			return new CampaignTextContainer() {
				Id = GetInteger(reader, "TextId"),
				Name = GetString(reader, "TextName"),
				AccountId = GetInteger(reader, "AccountId"),
				CommunicationTypeId = GetInteger(reader, "CommunicationTypeId"),
				StatusId = GetInteger(reader, "StatusId"),
				Body = GetString(reader, "TextBody"),
				Description = GetString(reader, "Description"),
				CreateById = GetInteger(reader, "CreatedById"),
				UpdateById = GetInteger(reader, "UpdatedById"),
				DeleteById = GetInteger(reader, "DeletedById"),
				CreateDate = GetDateTime(reader, "CreatedDate"),
				UpdateDate = GetDateTime(reader, "UpdatedDate"),
				DeleteDate = GetDateTime(reader, "DeletedDate"),
				CreatedByName = GetString(reader, "CreateName"),
				UpdatedByName = GetString(reader, "UpdateName"),
				DeletedByName = GetString(reader, "DeleteName"),
				Active = GetBoolean(reader, "IsActive")
			};
		}

		protected virtual List<CampaignTextContainer> GetCampaignTextContainerCollectionFromDataReader(IDataReader reader)
		{
			List<CampaignTextContainer> containerCollection = new List<CampaignTextContainer>();
			while (reader.Read())
			{
				containerCollection.Add(GetCampaignTextContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Maps the current email-event row. EventId, LeadId and EmailId are read as longs, and
		/// ProcessedTimeStamp is read as nullable, so an event not yet processed keeps null there.
		/// </summary>
		protected virtual EmailEventContainer GetEmailEventContainerFromDataReader(IDataReader reader)
		{
			return new EmailEventContainer() {
				EventId = GetLong(reader, "EventId"),
				AccountId = GetInteger(reader, "AccountId"),
				LeadId = GetLong(reader, "LeadId"),
				CampaignId = GetInteger(reader, "CampaignId"),
				CampaignItemId = GetInteger(reader, "CampaignMessageId"),
				EmailId = GetLong(reader, "EmailId"),
				EventTypeId = GetInteger(reader, "TypeId"),
				SendGridId = GetString(reader, "SendGridId"),
				EmailAddress = GetString(reader, "EmailAddress"),
				UserAgent = GetString(reader, "UserAgent"),
				Ip = GetString(reader, "Ip"),
				Type = GetString(reader, "Type"),
				Url = GetString(reader, "Url"),
				Reason = GetString(reader, "Reason"),
				Status = GetInteger(reader, "Status"),
				TimeStamp = GetDateTime(reader, "TimeStamp"),
				ProcessedTimeStamp = GetNullableDateTime(reader, "ProcessedTimeStamp")
			};
		}

		protected virtual List<EmailEventContainer> GetEmailEventContainerCollectionFromDataReader(IDataReader reader)
		{
			List<EmailEventContainer> containerCollection = new List<EmailEventContainer>();
			while (reader.Read())
			{
				containerCollection.Add(GetEmailEventContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// Maps the current appointment-check row. This mapper reads status from StatusId, while
		/// the email-event mapper reads a column named Status.
		/// </summary>
		protected virtual AppointmentCheckEventContainer GetAppointmentCheckEventContainerFromDataReader(IDataReader reader)
		{
			return new AppointmentCheckEventContainer() {
				EventId = GetLong(reader, "EventId"),
				AccountId = GetInteger(reader, "AccountId"),
				UserId = GetInteger(reader, "UserId"),
				LeadId = GetLong(reader, "LeadId"),
				AppointmentId = GetLong(reader, "AppointmentId"),
				EventTypeId = GetInteger(reader, "TypeId"),
				Status = GetInteger(reader, "StatusId"),
				TimeStamp = GetDateTime(reader, "TimeStamp"),
				ProcessedTimeStamp = GetNullableDateTime(reader, "ProcessedTimeStamp")
			};
		}

		/// <summary>
		/// Same loop as the other collection helpers: it reads every remaining row and returns an
		/// empty list when there are none.
		/// </summary>
		protected virtual List<AppointmentCheckEventContainer> GetAppointmentCheckEventContainerCollectionFromDataReader(IDataReader reader)
		{
			List<AppointmentCheckEventContainer> containerCollection = new List<AppointmentCheckEventContainer>();
			while (reader.Read())
			{
				containerCollection.Add(GetAppointmentCheckEventContainerFromDataReader(reader));
			}
			return containerCollection;
		}

		/// <summary>
		/// For commands that return a single integer. It advances to the first row and reads the
		/// column named result. The bool returned by Read is not checked.
		/// </summary>
		protected virtual int GetIntegerFromDataReader(IDataReader reader)
		{
			reader.Read();
			return GetInteger(reader, "result");
		}
		#endregion
	}
}
