/*
 * Business-layer access to campaign emails, texts, voice messages, their attachments, sent-message
 * records and email events. Each static method forwards to SiteProvider.Communication, and the
 * Convertors region maps data-layer container objects to and from the business objects field by
 * field. Three lookups sit behind a cache: a voice message by id, and the voice-message and
 * attachment lists by account. They read the cache only when
 * ConfigManager.Settings.Account.EnableCaching is on, and store results through CacheData from
 * CommunicationBase, which has its own enable flag and expiry. Email-event queries are mapped to
 * EmailEvent objects before they return, while other retrieve calls return the provider's
 * containers unchanged.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Communication
{
	public class Communication : CommunicationBase
	{
		/// <summary>
		/// Every member is static, so an instance carries no state of its own.
		/// </summary>
		public Communication()
		{

		}

		#region Save
		/// <summary>
		/// Save calls return whatever id or value the provider returns; nothing is validated here,
		/// so userId and the container pass through untouched.
		/// </summary>
		public static int PersistEmail(int userId, CampaignEmailContainer container)
		{
			return SiteProvider.Communication.PersistEmail(userId, container);
		}

		public static int PersistEmailAttachment(CampaignEmailAttachmentContainer container)
		{
			return SiteProvider.Communication.PersistEmailAttachment(container);
		}

		/// <summary>
		/// Sent-record saves return long while template saves return int. Email, text and voice
		/// each have their own sent-record call, all taking the same CommunicationSentContainer.
		/// </summary>
		public static long PersistSentEmail(CommunicationSentContainer container)
		{
			return SiteProvider.Communication.PersistSentEmail(container);
		}

		public static long PersistSentText(CommunicationSentContainer container)
		{
			return SiteProvider.Communication.PersistSentText(container);
		}

		public static int PersistText(int userId, CampaignTextContainer container)
		{
			return SiteProvider.Communication.PersistText(userId, container);
		}

		public static int PersistVoiceMessage(int userId, CampaignVoiceMessageContainer container)
		{
			return SiteProvider.Communication.PersistVoiceMessage(userId, container);
		}

		public static long PersistSentVoice(CommunicationSentContainer container)
		{
			return SiteProvider.Communication.PersistSentVoice(container);
		}

		public static long EmailEventAddEdit(EmailEventContainer container)
		{
			return SiteProvider.Communication.EmailEventAddEdit(container);
		}

		public static bool EmailEventUpdateStatus(long eventId, int status)
		{
			return SiteProvider.Communication.EmailEventUpdateStatus(eventId, status);
		}
		
		public static bool UpdateEmailBodyFromEDM(int message, string htmlBody)
		{
			return SiteProvider.Communication.UpdateEmailBodyFromEDM(message, htmlBody);
		}

		#endregion

		#region Retrieve

		/// <summary>
		/// Unlike the voice-message lookup below, email and text lookups reach the provider on
		/// every call, with no caching.
		/// </summary>
		public static CampaignEmailContainer RetrieveEmailById(int emailId)
		{
			return SiteProvider.Communication.RetrieveEmailById(emailId);
		}

		public static CampaignTextContainer RetrieveTextById(int textId)
		{
			return SiteProvider.Communication.RetrieveTextById(textId);
		}

		/// <summary>
		/// The cache key embeds the id, so voiceMessageId 42 gives "VmById_42". A cached entry is
		/// used only when account-level caching is on and the entry exists; otherwise the provider
		/// is queried and the result is handed to CacheData.
		/// </summary>
		public static CampaignVoiceMessageContainer RetrieveVoiceMessageById(int voiceMessageId)
		{
			string key = String.Format("VmById_{0}", voiceMessageId);

			CampaignVoiceMessageContainer container;

			// The read gate checks the Account settings flag while CacheData checks the
			// Communication settings flag, so each flag must be on for its half of the caching to
			// happen.
			if (ConfigManager.Settings.Account.EnableCaching && Cache[key] != null)
			{
				// The cast relies on only CampaignVoiceMessageContainer objects being stored under
				// "VmById_" keys; any other type under the same key would throw
				// InvalidCastException.
				container = (CampaignVoiceMessageContainer) Cache[key];
			}
			else
			{
				container = SiteProvider.Communication.RetrieveVoiceMessageById(voiceMessageId);
				// CacheData skips null, so a voice message the provider does not find is looked up
				// again on every request.
				CacheData(key, container);
			}

			return container;
		}

		/// <summary>
		/// Both attachment lookups return lists, even the one keyed by a single attachment id, and
		/// neither is cached.
		/// </summary>
		public static List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByEmailId(int emailId)
		{
			return SiteProvider.Communication.RetrieveEmailAttachmentsByEmailId(emailId);
		}

		public static List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAttachmentId(int attachmentId)
		{
			return SiteProvider.Communication.RetrieveEmailAttachmentsByAttachmentId(attachmentId);
		}

		#region Account List

		/// <summary>
		/// includePending is forwarded unchanged and its effect is left to the provider; these
		/// email and text lists are not cached.
		/// </summary>
		public static List<CampaignEmailContainer> RetrieveEmailsByAccountId(int accountId, bool includePending)
		{
			return SiteProvider.Communication.RetrieveEmailsByAccountId(accountId, includePending);
		}
		/// <summary>
		/// Status-filtered variants take an int status and always bypass the cache.
		/// </summary>
		public static List<CampaignEmailContainer> RetrieveEmailsByAccountIdandStatus(int accountId, int status)
		{
			return SiteProvider.Communication.RetrieveEmailsByAccountIdandStatus(accountId, status);
		}

		public static List<CampaignTextContainer> RetrieveTextsByAccountId(int accountId, bool includePending)
		{
			return SiteProvider.Communication.RetrieveTextsByAccountId(accountId, includePending);
		}
		public static List<CampaignTextContainer> RetrieveTextsByAccountIdandStatus(int accountId, int status)
		{
			return SiteProvider.Communication.RetrieveTextsByAccountIdandStatus(accountId, status);
		}

		/// <summary>
		/// The key includes both arguments so the pending and non-pending lists are cached apart.
		/// accountId 7 with includePending true gives "VmByAccountId_7_True", since a bool formats
		/// as True or False.
		/// </summary>
		public static List<CampaignVoiceMessageContainer> RetrieveVoiceMessagesByAccountId(int accountId, bool includePending)
		{
			string key = String.Format("VmByAccountId_{0}_{1}", accountId, includePending);

			List<CampaignVoiceMessageContainer> recordSet;

			// Nothing in this class removes cached entries when PersistVoiceMessage saves, so a
			// hit can return a list older than the latest save until the entry expires.
			if (ConfigManager.Settings.Account.EnableCaching && Cache[key] != null)
			{
				recordSet = (List<CampaignVoiceMessageContainer>) Cache[key];
			}
			else
			{
				recordSet = SiteProvider.Communication.RetrieveVoiceMessagesByAccountId(accountId, includePending);
				CacheData(key, recordSet);
			}

			return recordSet;
		}

		/// <summary>
		/// Same caching pattern as the voice-message list, with an "AttchmntsByAccountId_" prefix
		/// that keeps these entries apart from other keys sharing the Cache.
		/// </summary>
		public static List<CampaignEmailAttachmentContainer> RetrieveEmailAttachmentsByAccountId(int accountId, bool includePending)
		{
			string key = String.Format("AttchmntsByAccountId_{0}_{1}", accountId, includePending);

			List<CampaignEmailAttachmentContainer> recordSet;

			if (ConfigManager.Settings.Account.EnableCaching && Cache[key] != null)
			{
				recordSet = (List<CampaignEmailAttachmentContainer>) Cache[key];
			}
			else
			{
				// An empty list is non-null and so is cached, while a null result is not stored
				// and triggers a provider call next time.
				recordSet = SiteProvider.Communication.RetrieveEmailAttachmentsByAccountId(accountId, includePending);
				CacheData(key, recordSet);
			}

			return recordSet;
		}
		#endregion
		
		/// <summary>
		/// Each EmailEvent query passes the provider's list to
		/// GetEmailEventFromContainerCollection, which enumerates it directly, so the provider must
		/// return a list rather than null.
		/// </summary>
		public static List<EmailEvent> EmailEventRetrieveNotProcessed()
		{
			return GetEmailEventFromContainerCollection(SiteProvider.Communication.EmailEventRetrieveNotProcessed());
		}

		public static List<EmailEvent> EmailEventRetrieveByCampaignId(int campaignId)
		{
			return GetEmailEventFromContainerCollection(SiteProvider.Communication.EmailEventRetrieveByCampaignId(campaignId));
		}

		public static List<EmailEvent> EmailEventRetrieveByAccountId(int accountId)
		{
			return GetEmailEventFromContainerCollection(SiteProvider.Communication.EmailEventRetrieveByAccountId(accountId));
		}

		/// <summary>
		/// This overload also passes typeId to the provider alongside the account id.
		/// </summary>
		public static List<EmailEvent> EmailEventRetrieveByAccountId(int accountId, int typeId)
		{
			return GetEmailEventFromContainerCollection(SiteProvider.Communication.EmailEventRetrieveByAccountId(accountId, typeId));
		}

		public static List<EmailEvent> EmailEventRetrieveByLeadId(long leadId)
		{
			return GetEmailEventFromContainerCollection(SiteProvider.Communication.EmailEventRetrieveByLeadId(leadId));
		}

		/// <summary>
		/// fromDate and toDate are strings forwarded as they are; no parsing or range check happens
		/// here, and omitted arguments pass their defaults through.
		/// </summary>
		public static List<EmailEvent> EmailEventRetrieveByItemId(int itemId, string fromDate = "", string toDate = "")
		{
			return GetEmailEventFromContainerCollection(SiteProvider.Communication.EmailEventRetrieveByItemId(itemId, fromDate, toDate));
		}

		/// <summary>
		/// A null container becomes an empty EmailEvent rather than null, so callers cannot detect
		/// a missing event by a null check. EventId is then 0, and both StatusName and
		/// EventTypeName read "Pending".
		/// </summary>
		public static EmailEvent EmailEventRetrieveById(long eventId)
		{
			return GetEmailEventFromContainer(SiteProvider.Communication.EmailEventRetrieveById(eventId));
		}
		#endregion

		#region Convertors
		/// <summary>
		/// Null input yields an empty CampaignEmail whose Attachments is an empty list, so callers
		/// can enumerate attachments without a null check. Otherwise the listed fields are copied
		/// and each attachment is converted.
		/// </summary>
		public static CampaignEmail GetCampaignEmailFromContainer(CampaignEmailContainer container)
		{
			if (container == null)
			{
				return new CampaignEmail() {Attachments = new List<CampaignEmailAttachment>()};
			}

			// container.Attachments must be non-null here, because the collection converter
			// enumerates it with foreach and would throw NullReferenceException.
			return new CampaignEmail
			           {
			           	Id = container.Id, Name = container.Name, AccountId = container.AccountId,
			           	Attachments = GetCampaignEmailAttachmentCollectionFromContainerCollection(container.Attachments),
			           	Body = container.Body, Html = container.Html, Description = container.Description,
			           	SignatureId = container.SignatureId,
			           	Subject = container.Subject, CommunicationTypeId = container.CommunicationTypeId,
			           	StatusId = container.StatusId,
			           	CreateById = container.CreateById, UpdateById = container.UpdateById, DeleteById = container.DeleteById,
			           	CreatedByName = container.CreatedByName,
			           	UpdatedByName = container.UpdatedByName, DeletedByName = container.DeletedByName,
			           	CreateDate = container.CreateDate, UpdateDate = container.UpdateDate,
			           	DeleteDate = container.DeleteDate
			           };
		}

		/// <summary>
		/// Null elements become empty CampaignEmail objects rather than being skipped, so the
		/// output keeps the input's count and order; a null recordSet throws.
		/// </summary>
		public static List<CampaignEmail> GetCampaignEmailCollectionFromContainerCollection(List<CampaignEmailContainer> recordSet)
		{
			List<CampaignEmail> collection = new List<CampaignEmail>();

			foreach (CampaignEmailContainer container in recordSet)
			{
				collection.Add(GetCampaignEmailFromContainer(container));
			}

			return collection;
		}

		/// <summary>
		/// Reverse mapping used before saving. It mirrors GetCampaignEmailFromContainer field for
		/// field, so a field added to one direction must be added to the other or it is lost on a
		/// round trip.
		/// </summary>
		public static CampaignEmailContainer GetCampaignEmailContainer(CampaignEmail container)
		{
			if (container == null)
			{
				return new CampaignEmailContainer() {Attachments = new List<CampaignEmailAttachmentContainer>()};
			}

			// As in the forward mapping, the input's Attachments must be non-null.
			return new CampaignEmailContainer
			       	{
			       		Id = container.Id, Name = container.Name, AccountId = container.AccountId,
			       		Attachments = GetCampaignEmailAttachmentContainerCollection(container.Attachments),
			       		Body = container.Body, Html = container.Html, Description = container.Description,
			       		SignatureId = container.SignatureId,
			       		Subject = container.Subject, CommunicationTypeId = container.CommunicationTypeId,
			       		StatusId = container.StatusId,
							CreateById = container.CreateById, UpdateById = container.UpdateById, DeleteById = container.DeleteById,
							CreatedByName = container.CreatedByName,
							UpdatedByName = container.UpdatedByName, DeletedByName = container.DeletedByName,
							CreateDate = container.CreateDate, UpdateDate = container.UpdateDate,
							DeleteDate = container.DeleteDate
			       	};
		}

		public static List<CampaignEmailContainer> GetCampaignEmailContainerCollection(List<CampaignEmail> recordSet)
		{
			List<CampaignEmailContainer> collection = new List<CampaignEmailContainer>();

			foreach (CampaignEmail container in recordSet)
			{
				collection.Add(GetCampaignEmailContainer(container));
			}

			return collection;
		}

		/// <summary>
		/// Null input gives an attachment with default values, such as Id 0, instead of null. The
		/// five copied fields make up the whole mapping in both directions.
		/// </summary>
		public static CampaignEmailAttachment GetCampaignEmailAttachmentFromContainer(CampaignEmailAttachmentContainer container)
		{
			if (container == null)
			{
				return new CampaignEmailAttachment();
			}

			return new CampaignEmailAttachment {Id = container.Id, EmailId = container.EmailId, AccountId = container.AccountId, Url = container.Url, StatusId = container.StatusId};
		}

		/// <summary>
		/// Called by the email converters for each email's attachments; it keeps count and order
		/// and maps null items to empty attachments.
		/// </summary>
		public static List<CampaignEmailAttachment> GetCampaignEmailAttachmentCollectionFromContainerCollection(List<CampaignEmailAttachmentContainer> recordSet)
		{
			List<CampaignEmailAttachment> collection = new List<CampaignEmailAttachment>();

			foreach (CampaignEmailAttachmentContainer container in recordSet)
			{
				collection.Add(GetCampaignEmailAttachmentFromContainer(container));
			}

			return collection;
		}

		public static CampaignEmailAttachmentContainer GetCampaignEmailAttachmentContainer(CampaignEmailAttachment container)
		{
			if (container == null)
			{
				return new CampaignEmailAttachmentContainer();
			}

			return new CampaignEmailAttachmentContainer { Id = container.Id, EmailId = container.EmailId, AccountId = container.AccountId, Url = container.Url, StatusId = container.StatusId };
		}

		public static List<CampaignEmailAttachmentContainer> GetCampaignEmailAttachmentContainerCollection(List<CampaignEmailAttachment> recordSet)
		{
			List<CampaignEmailAttachmentContainer> collection = new List<CampaignEmailAttachmentContainer>();

			foreach (CampaignEmailAttachment container in recordSet)
			{
				collection.Add(GetCampaignEmailAttachmentContainer(container));
			}

			return collection;
		}

		/// <summary>
		/// Texts carry no subject, HTML, signature or attachments, so null input gives an empty
		/// CampaignText with no collections to set up.
		/// </summary>
		public static CampaignText GetCampaignTextFromContainer(CampaignTextContainer container)
		{
			if (container == null)
			{
				return new CampaignText();
			}

			return new CampaignText
				{
					Id = container.Id,
					Name = container.Name,
					AccountId = container.AccountId,
					Body = container.Body,
					Description = container.Description,
					CommunicationTypeId = container.CommunicationTypeId,
					StatusId = container.StatusId,
					CreateById = container.CreateById, UpdateById = container.UpdateById, DeleteById = container.DeleteById,
					CreatedByName = container.CreatedByName,
					UpdatedByName = container.UpdatedByName, DeletedByName = container.DeletedByName,
					CreateDate = container.CreateDate, UpdateDate = container.UpdateDate, DeleteDate = container.DeleteDate
				};
		}
		/// <summary>
		/// Preserves count and order; null items become empty texts.
		/// </summary>
		public static List<CampaignText> GetCampaignTextCollectionFromContainerCollection(List<CampaignTextContainer> recordSet)
		{
			List<CampaignText> collection = new List<CampaignText>();

			foreach (CampaignTextContainer container in recordSet)
			{
				collection.Add(GetCampaignTextFromContainer(container));
			}

			return collection;
		}
		/// <summary>
		/// Must stay in step with GetCampaignTextFromContainer so a text survives a round trip
		/// unchanged.
		/// </summary>
		public static CampaignTextContainer GetCampaignTextContainer(CampaignText container)
		{
			if (container == null)
			{
				return new CampaignTextContainer();
			}

			return new CampaignTextContainer
			{
				Id = container.Id,
				Name = container.Name,
				AccountId = container.AccountId,
				Body = container.Body,
				Description = container.Description,
				CommunicationTypeId = container.CommunicationTypeId,
				StatusId = container.StatusId,
				CreateById = container.CreateById, UpdateById = container.UpdateById, DeleteById = container.DeleteById,
				CreatedByName = container.CreatedByName,
				UpdatedByName = container.UpdatedByName, DeletedByName = container.DeletedByName,
				CreateDate = container.CreateDate, UpdateDate = container.UpdateDate, DeleteDate = container.DeleteDate
			};
		}
		public static List<CampaignTextContainer> GetCampaignTextContainerCollection(List<CampaignText> recordSet)
		{
			List<CampaignTextContainer> collection = new List<CampaignTextContainer>();

			foreach (CampaignText container in recordSet)
			{
				collection.Add(GetCampaignTextContainer(container));
			}

			return collection;
		}

		/// <summary>
		/// Voice messages carry Text in place of Body; null input yields an empty
		/// CampaignVoiceMessage.
		/// </summary>
		public static CampaignVoiceMessage GetCampaignVoiceMessageFromContainer(CampaignVoiceMessageContainer container)
		{
			if (container == null)
			{
				return new CampaignVoiceMessage();
			}

			return new CampaignVoiceMessage
			{
				Id = container.Id,
				Name = container.Name,
				Text = container.Text,
				AccountId = container.AccountId,
				Description = container.Description,
				CommunicationTypeId = container.CommunicationTypeId,
				StatusId = container.StatusId,
				CreateById = container.CreateById, UpdateById = container.UpdateById, DeleteById = container.DeleteById,
				CreatedByName = container.CreatedByName,
				UpdatedByName = container.UpdatedByName, DeletedByName = container.DeletedByName,
				CreateDate = container.CreateDate, UpdateDate = container.UpdateDate, DeleteDate = container.DeleteDate
			};
		}
		/// <summary>
		/// Preserves count and order; null items become empty voice messages.
		/// </summary>
		public static List<CampaignVoiceMessage> GetCampaignVoiceMessageCollectionFromContainerCollection(List<CampaignVoiceMessageContainer> recordSet)
		{
			List<CampaignVoiceMessage> collection = new List<CampaignVoiceMessage>();

			foreach (CampaignVoiceMessageContainer container in recordSet)
			{
				collection.Add(GetCampaignVoiceMessageFromContainer(container));
			}

			return collection;
		}
		/// <summary>
		/// Reverse of the voice-message mapping; the assignment order differs but the same fields
		/// are copied.
		/// </summary>
		public static CampaignVoiceMessageContainer GetCampaignVoiceMessageContainer(CampaignVoiceMessage container)
		{
			if (container == null)
			{
				return new CampaignVoiceMessageContainer();
			}

			return new CampaignVoiceMessageContainer
					{
						Id = container.Id,
						Name = container.Name,
						AccountId = container.AccountId,
						Text = container.Text,
						Description = container.Description,
						CommunicationTypeId = container.CommunicationTypeId,
						StatusId = container.StatusId,
						CreateById = container.CreateById, UpdateById = container.UpdateById, DeleteById = container.DeleteById,
						CreatedByName = container.CreatedByName,
						UpdatedByName = container.UpdatedByName, DeletedByName = container.DeletedByName,
						CreateDate = container.CreateDate, UpdateDate = container.UpdateDate, DeleteDate = container.DeleteDate
					};
		}
		public static List<CampaignVoiceMessageContainer> GetCampaignVoiceMessageContainerCollection(List<CampaignVoiceMessage> recordSet)
		{
			List<CampaignVoiceMessageContainer> collection = new List<CampaignVoiceMessageContainer>();

			foreach (CampaignVoiceMessage container in recordSet)
			{
				collection.Add(GetCampaignVoiceMessageContainer(container));
			}

			return collection;
		}

		/// <summary>
		/// Copies the seventeen stored event fields. StatusName and EventTypeName are left out
		/// because EmailEvent computes them from Status and EventTypeId and ignores assignments.
		/// </summary>
		public static EmailEventContainer GetEmailEventContainer(EmailEvent container)
		{
			if (container == null)
			{
				return new EmailEventContainer();
			}

			return new EmailEventContainer
					{
						EventId = container.EventId,
						AccountId = container.AccountId,
						EmailAddress = container.EmailAddress,
						EmailId = container.EmailId,
						CampaignId = container.CampaignId,
						CampaignItemId = container.CampaignItemId,
						LeadId = container.LeadId,
						EventTypeId = container.EventTypeId,
						SendGridId = container.SendGridId,
						Ip = container.Ip,
						Reason = container.Reason,
						Type = container.Type,
						Url = container.Url,
						UserAgent = container.UserAgent,
						Status = container.Status,
						TimeStamp = container.TimeStamp,
						ProcessedTimeStamp = container.ProcessedTimeStamp
					};
		}
		/// <summary>
		/// Preserves count and order; null items become empty event containers.
		/// </summary>
		public static List<EmailEventContainer> GetEmailEventContainerCollection(List<EmailEvent> recordSet)
		{
			List<EmailEventContainer> collection = new List<EmailEventContainer>();

			foreach (EmailEvent container in recordSet)
			{
				collection.Add(GetEmailEventContainer(container));
			}

			return collection;
		}

		/// <summary>
		/// ProcessedTimeStamp is nullable and copied as it is, so null stays null rather than
		/// becoming a default date.
		/// </summary>
		public static EmailEvent GetEmailEventFromContainer(EmailEventContainer container)
		{
			if (container == null)
			{
				return new EmailEvent();
			}

			return new EmailEvent
					{
						EventId = container.EventId,
						AccountId = container.AccountId,
						EmailAddress = container.EmailAddress,
						EmailId = container.EmailId,
						CampaignId = container.CampaignId,
						CampaignItemId = container.CampaignItemId,
						LeadId = container.LeadId,
						EventTypeId = container.EventTypeId,
						SendGridId = container.SendGridId,
						Ip = container.Ip,
						Reason = container.Reason,
						Type = container.Type,
						Url = container.Url,
						UserAgent = container.UserAgent,
						Status = container.Status,
						TimeStamp = container.TimeStamp,
						ProcessedTimeStamp = container.ProcessedTimeStamp
					};
		}

		/// <summary>
		/// Shared by every EmailEvent retrieve method; keeps count and order and turns null items
		/// into empty events.
		/// </summary>
		public static List<EmailEvent> GetEmailEventFromContainerCollection(List<EmailEventContainer> recordSet)
		{
			List<EmailEvent> collection = new List<EmailEvent>();

			foreach (EmailEventContainer container in recordSet)
			{
				collection.Add(GetEmailEventFromContainer(container));
			}

			return collection;
		}
		#endregion
	}
}
