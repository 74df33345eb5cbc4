/*
 * Declares the abstract data-access contract for texting: conversations, messages, templates,
 * consent state and two job queues. Instance hands out one process-wide implementation, which is a
 * concrete subclass named in the Texting config section, created on first use and cached in a
 * static field. The shared base constructor copies the connection string and caching settings from
 * that same section, so every implementation starts from one configuration. The protected mapper
 * pairs turn data reader rows into containers. Each single-row mapper reads the reader's current
 * row, and its collection partner calls Read() in a loop to build a list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PELVELIN.DAL
{
    public abstract class TextingProvider : DataAdapter
    {
        /// <summary>
        /// Is filled on the first Instance read and returned on every later read. Nothing in this
        /// class clears it, so a changed provider type setting does not take effect within the
        /// running process.
        /// </summary>
        private static TextingProvider instance;

        #region Consent Request Jobs
        /// <summary>
        /// The consent-request job members form a create, list-pending, update-status cycle.
        /// RetrievePending takes no filter and returns the list type that
        /// GetConsentRequestJobContainerCollectionFromDataReader builds.
        /// </summary>
        public abstract Boolean ConsentRequestJobCreate(ConsentRequestJobContainer container);
        public abstract List<ConsentRequestJobContainer> ConsentRequestJobRetrievePending();
        public abstract Boolean ConsentRequestJobUpdateStatus(ConsentRequestJobContainer container);
        #endregion

        # region Text Conversation
        /// <summary>
        /// TextConversationCreate returns an Int64, the three update members return a Boolean, and
        /// TextConversationReadUnread returns nothing. Every lookup takes a
        /// TextConversationSearchContainer, and each result type has a matching mapper in the
        /// DataReaders region.
        /// </summary>
        public abstract Int64 TextConversationCreate(TextConversationContainer container);
        public abstract Boolean TextConversationUpdateLastCommunicationDate(TextConversationContainer container);
        public abstract Boolean TextConversationUpdateStatus(TextConversationContainer container);
        public abstract Boolean TextConversationUpdateUnraedStatus(TextConversationContainer container);
        public abstract List<TextConversationIncomingResultContainer> TextConversationInboundSearch(TextConversationSearchContainer container);
        public abstract List<TextConversationSearchResultsContainer> TextConversationRetrieveByAccountId(TextConversationSearchContainer container);
        public abstract List<TextConversationContainer> TextConversationRetrieveByLeadId(TextConversationSearchContainer container);
        public abstract TextConversationContainer TextConversationRetrieveByLead(TextConversationSearchContainer container);
        public abstract List<TextConversationIncomingResultContainer> TextConversationRetrieve(TextConversationSearchContainer container);
        public abstract TextConversationContainer TextConversationRetrieveByConversation(TextConversationSearchContainer container);
        public abstract void TextConversationReadUnread(TextConversationReadUnreadContainer container);
        public abstract List<TextConversationContactSearchResultsContainer> TextConversationContactRetrieveByAccountId(TextConversationSearchContainer container);
        #endregion

        #region Text Template
        /// <summary>
        /// Create-or-update and delete both report an Int32 rather than a Boolean. Both reads are
        /// scoped by an account id, and the single read also needs the template id.
        /// </summary>
        public abstract Int32 TextTemplateCreateUpdate(TextTemplateContainer container);
        public abstract TextTemplateContainer TextTemplateGetById(Int32 id, Int32 accountId);
        public abstract List<TextTemplateContainer> TextTemplateGetByAccountId(Int32 accountId);
        public abstract Int32 TextTemplateDelete(TextTemplateContainer container);
        #endregion

        #region Text Consent & TCPA Compliance
        /// <summary>
        /// IsTextConsentRequired works from an account id alone. The three TextConversation consent
        /// calls share one TextConsentUpateDataContainer shape, and the two ConsentRequest status
        /// calls share ConsentRequestSentContainer.
        /// </summary>
        public abstract Boolean IsTextConsentRequired(Int32 accountId);
        public abstract Boolean TextConversationSentConsentRequest(TextConsentUpateDataContainer container);
        public abstract Boolean TextConversationPositiveResponseDetected(TextConsentUpateDataContainer container);
        public abstract Boolean TextConversationNegativeResponseDetected(TextConsentUpateDataContainer container);
        public abstract Boolean ConsentRequestSentUpdateStatus(ConsentRequestSentContainer container);
        public abstract Boolean ConsentRequestUpdateStatus(ConsentRequestSentContainer container);
        /// <summary>
        /// The send-job members follow the same cycle as the consent-request jobs, except that
        /// creation returns an Int64 instead of a Boolean.
        /// </summary>
        public abstract Int64 TextMessageSendJobCreate(TextMessageSendJobContainer container);
        public abstract List<TextMessageSendJobContainer> TextMessageSendJobRetrievePending();
        public abstract Boolean TextMessageSendJobUpdateStatus(TextMessageSendJobContainer container);
        #endregion

        #region Text Messages
        /// <summary>
        /// TextMessageCreate and TextMessageDelete take the full container, and
        /// TextMessageUpdateDeferred takes a bare message id. Every other message member takes a
        /// TextMessageSearchContainer. The brief, detailed and full list types each have their own
        /// mapper below.
        /// </summary>
        public abstract Int64 TextMessageCreate(TextMessageFullContainer container);
        public abstract Boolean TextMessageDelete(TextMessageFullContainer container);
        public abstract Boolean TextMessageUpdateDeferred(Int64 messageId);
        public abstract List<TextMessageSearchResultContainer> TextMessageBriefRetrieveByConversation(TextMessageSearchContainer container);
        public abstract List<TextMessageSearchResultContainer> TextMessageBreifRetrieveByLead(TextMessageSearchContainer container);
        public abstract List<TextMessageContainer> TextMessageDetailsRetrieveByLeadId(TextMessageSearchContainer container);
        public abstract List<TextMessageContainer> TextMessageDetailsRetrieveFromConversation(TextMessageSearchContainer container);
        public abstract List<TextMessageFullContainer> TextMessageFullDetailsRetrieveFromConversation(TextMessageSearchContainer container);
        public abstract TextMessageFullContainer TextMessageRetrieveAnyDeferredMessagesFromConversation(TextMessageSearchContainer container);
        public abstract Boolean TextMessageMarkAsNotDeferred(TextMessageSearchContainer container);
        public abstract Boolean TextMessageCheckForNewMessagesByLead(TextMessageSearchContainer container);
        public abstract Boolean TextMessageCheckForNewMessagesByConversation(TextMessageSearchContainer container);
        public abstract List<TextMessageSearchResultContainer> TextMessagesForConversationByLead(TextMessageSearchContainer container);
        public abstract List<TextMessageSearchResultContainer> TextMessagesForConversationByConversation(TextMessageSearchContainer container);
        #endregion

        #region Instance

        #region Instance
        /// <summary>
        /// Returns the cached provider, creating it on the first access. The configured type must
        /// be a concrete subclass with a public parameterless constructor, because
        /// Activator.CreateInstance(Type) calls that constructor. The cast then throws
        /// InvalidCastException if the created object does not derive from TextingProvider.
        /// </summary>
        public static TextingProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    // Type.GetType resolves a bare type name only against the calling assembly and
                    // the core library, so a provider in another assembly needs its
                    // assembly-qualified name. An unresolved name yields null, and CreateInstance
                    // then throws ArgumentNullException.
                    Type type = Type.GetType(ConfigManager.Settings.Texting.ProviderType);
                    // Storing the object in the static field is what sends every later read down
                    // the else branch. Creating it runs the base constructor below before the
                    // subclass's own constructor body.
                    instance = (TextingProvider)Activator.CreateInstance(type);
                    return instance;
                }
                else
                    return instance;
            }
        } 
        #endregion

        /// <summary>
        /// Runs before any subclass constructor body, so every implementation starts with the
        /// Texting section's connection string, caching switch and cache duration in these
        /// inherited members. A subclass constructor can still overwrite them afterwards.
        /// </summary>
        public TextingProvider()
        {
            ConnectionString = ConfigManager.Settings.Texting.ConnectionString;
            EnableCaching = ConfigManager.Settings.Texting.EnableCaching;
            CacheDuration = ConfigManager.Settings.Texting.CacheDuration;
        }
        #endregion

        #region DataReaders

        /// <summary>
        /// Reads only the reader's current row, so the caller must already have moved onto a row
        /// with Read(), as is true of every single-row mapper here. ConsentStatusId comes from the
        /// TextConsentStatus column and PostalCode from strZipCode.
        /// </summary>
        protected virtual TextLeadDetailsContainer GetTextLeadDetailsContainerFromDataReader(IDataReader reader)
        {
            TextLeadDetailsContainer container = (new TextLeadDetailsContainer
            {
                AccountId = GetInteger(reader, "intAccountId"),
                LeadId = GetInteger(reader, "intLeadId"),
                LastName = GetString(reader, "strCustomerLastName"),
                FirstName = GetString(reader, "strCustomerFirstName"),
                ConsentStatusId = GetInteger(reader, "TextConsentStatus"),
                PostalCode = GetString(reader, "strZipCode"),
                Phone1 = GetString(reader, "strPhone1"),
                Phone2 = GetString(reader, "strPhone2"),
                LeadStatus = GetInteger(reader, "intLeadStatus"),
                ConsultStatus = GetInteger(reader, "intConsultStatus")
            });

            return container;
        }

        /// <summary>
        /// Calls Read() before each row, so the list starts at the first row only if the reader has
        /// not been advanced yet. A result with no rows gives an empty list, never null. The reader
        /// is neither closed nor disposed, which is left to the caller, and every collection mapper
        /// below follows this same loop.
        /// </summary>
        protected virtual List<TextLeadDetailsContainer> GetTextLeadDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextLeadDetailsContainer> collection = new List<TextLeadDetailsContainer>();

            // Read() returns false once the rows run out, which ends the loop. The list keeps the
            // reader's row order, so any sort order comes from the query.
            while (reader.Read())
            {
                collection.Add(GetTextLeadDetailsContainerFromDataReader(reader));
            }

            return collection;
        }

        #region Consent Request Job
        /// <summary>
        /// Maps one consent-request job row, whose columns carry no int or str prefixes, unlike the
        /// lead and conversation rows. ProcessedTimeStamp is read from the ProcessedDate column.
        /// </summary>
        protected virtual ConsentRequestJobContainer GetConsentRequestJobContainerFromDataReader(IDataReader reader)
        {
            ConsentRequestJobContainer container = (new ConsentRequestJobContainer
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                ConversationId = GetLong(reader, "ConversationId"),
                ProcessedTimeStamp = GetDateTime(reader, "ProcessedDate"),
                CreateDate = GetDateTime(reader, "CreateDate"),                
                StatusId = GetInteger(reader, "StatusId")
            });

            return container;
        }

        /// <summary>
        /// Supplies the list type returned by ConsentRequestJobRetrievePending, with one element
        /// per row.
        /// </summary>
        protected virtual List<ConsentRequestJobContainer> GetConsentRequestJobContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ConsentRequestJobContainer> collection = new List<ConsentRequestJobContainer>();

            while (reader.Read())
            {
                collection.Add(GetConsentRequestJobContainerFromDataReader(reader));
            }

            return collection;
        }
        #endregion

        #region Consent Request Sent
        /// <summary>
        /// Maps one consent-request-sent row. ActivityId, SentTime, RepId and StatusId come from
        /// the TextConsentActivityId, TextConsentTimeStamp, TextConsentUserId and TextConsentStatus
        /// columns, so one row must carry conversation, consent and rep name data together.
        /// </summary>
        protected virtual ConsentRequestSentContainer GetConsentRequestSentContainerFromDataReader(IDataReader reader)
        {
            ConsentRequestSentContainer container = (new ConsentRequestSentContainer
            {
                AccountId = GetInteger(reader, "intAccountId"),
                ConversationId = GetLong(reader, "ConversationId"),
                ActivityId = GetLong(reader, "TextConsentActivityId"),
                SentTime = GetDateTime(reader, "TextConsentTimeStamp"),
                RepId = GetInteger(reader, "TextConsentUserId"),
                RepFirstName = GetString(reader, "strFirstName"),
                RepLastName = GetString(reader, "strLastName"),
                StatusId = GetInteger(reader, "TextConsentStatus")

            });

            return container;
        }

        /// <summary>
        /// Collects the consent-sent rows, one element per row, with the same empty-result and
        /// row-order rules as the other collection mappers.
        /// </summary>
        protected virtual List<ConsentRequestSentContainer> GetConsentRequestSentContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ConsentRequestSentContainer> collection = new List<ConsentRequestSentContainer>();

            while (reader.Read())
            {
                collection.Add(GetConsentRequestSentContainerFromDataReader(reader));
            }

            return collection;
        }
        #endregion

        #region Text Conversation Search Result
        /// <summary>
        /// Maps one row of an account's conversation list. Id is read from the ConversationId
        /// column, LastMessage from EndTime and LastReponseTimeStamp from LastMessageDate, so the
        /// two similarly named dates come from different columns. The ConsentStatus and
        /// ConsentResponseTimeStamp columns supply the consent fields.
        /// </summary>
        protected virtual TextConversationSearchResultsContainer GetTextConversationSearchResultsContainerFromDataReader(IDataReader reader)
        {
            TextConversationSearchResultsContainer container = (new TextConversationSearchResultsContainer
            {
                Id = GetInteger(reader, "ConversationId"),
                AccountId = GetInteger(reader, "intAccountId"),
                LeadId = GetInteger(reader, "intLeadId"),
                LeadFirstName = GetString(reader, "strCustomerFirstName"),
                LeadLastName = GetString(reader, "strCustomerLastName"),
                LeadPhone = GetString(reader, "LeadPhone"),
                TwilioNumber= GetString(reader, "strTwilioNumber"),
                LastMessage = GetDateTime(reader, "EndTime"),
                StatusId = GetInteger(reader, "StatusId"),
                ConsentStatusId = GetInteger(reader, "ConsentStatus"),
                ConsentTimeStamp = GetDateTime(reader, "ConsentResponseTimeStamp"),
                StartTime = GetDateTime(reader, "StartTime"),
                PhoneId = GetInteger(reader, "PhoneId"),
                TotalCount = GetInteger(reader, "TotalCount"),
                IsRead = GetBoolean(reader, "IsRead"),
                ReadBy = GetInteger(reader, "ReadBy"),
                ReadTime = GetDateTime(reader, "ReadTime"),
                RepFirstName = GetString(reader, "RepFirstName"),
                RepLastName = GetString(reader, "RepLastName"),
                LastReponseTimeStamp = GetDateTime(reader, "LastMessageDate")
            });

            return container;
        }

        /// <summary>
        /// Keeps only a display name and a phone. CustomerName joins the first and last names with
        /// one space, so first "A" and last "B" give "A B".
        /// </summary>
        protected virtual TextConversationContactSearchResultsContainer GetTextConversationContactSearchResultsContainerFromDataReader(IDataReader reader)
        {
            TextConversationContactSearchResultsContainer container = (new TextConversationContactSearchResultsContainer
            {
                CustomerName = GetString(reader, "strCustomerFirstName") + " " + GetString(reader, "strCustomerLastName"),
                LeadPhone = GetString(reader, "LeadPhone")
            });

            return container;
        }

        /// <summary>
        /// Supplies the list type returned by TextConversationRetrieveByAccountId.
        /// </summary>
        protected virtual List<TextConversationSearchResultsContainer> GetTextConversationSearchResultsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextConversationSearchResultsContainer> collection = new List<TextConversationSearchResultsContainer>();

            while (reader.Read())
            {
                collection.Add(GetTextConversationSearchResultsContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Supplies the list type returned by TextConversationContactRetrieveByAccountId, whose
        /// elements hold only the two contact fields.
        /// </summary>
        protected virtual List<TextConversationContactSearchResultsContainer> GetTextConversationContactSearchResultsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextConversationContactSearchResultsContainer> collection = new List<TextConversationContactSearchResultsContainer>();

            while (reader.Read())
            {
                collection.Add(GetTextConversationContactSearchResultsContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Produces the element type returned by TextConversationInboundSearch and
        /// TextConversationRetrieve. Besides the ids, it carries the consent status, whether the
        /// account requires consent (TextConsentRequired), the lead and consult status, the
        /// conversation status from StatusId, and HL7Id from HL7PatientID.
        /// </summary>
        protected virtual TextConversationIncomingResultContainer GetTextConversationIncomingResultContainerFromDataReader(IDataReader reader)
        {
            TextConversationIncomingResultContainer container = (new TextConversationIncomingResultContainer
            {
                ConversationId = GetLong(reader, "ConversationId"),
                AccountId = GetInteger(reader, "intAccountId"),
                LeadId = GetInteger(reader, "intLeadId"),
                ConsentStatus = GetInteger(reader, "ConsentStatus"),
                ConsentRequired = GetBoolean(reader, "TextConsentRequired"),
                LeadStatus = GetInteger(reader, "intLeadStatus"),
                ConsultStatus = GetInteger(reader, "intConsultStatus"),
                ConversationStatusId = GetInteger(reader, "StatusId"),
                HL7Id = GetString(reader, "HL7PatientID")
            });

            return container;
        }

        /// <summary>
        /// Builds the list for the inbound search and retrieve members, one element per row.
        /// </summary>
        protected virtual List<TextConversationIncomingResultContainer> GetTextConversationIncomingResultContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextConversationIncomingResultContainer> collection = new List<TextConversationIncomingResultContainer>();

            while (reader.Read())
            {
                collection.Add(GetTextConversationIncomingResultContainerFromDataReader(reader));
            }

            return collection;
        }
        #endregion

        #region Text Converstation
        /// <summary>
        /// Maps the full conversation record returned by the RetrieveByLead, RetrieveByLeadId and
        /// RetrieveByConversation members. RepId comes from intContactId, ConsentStatusId from
        /// TextConsentStatus, ConsentSentTimeStamp from ConsentTimestamp, ConsentResponseTimeStamp
        /// from its own column, and LastMessage from EndTime.
        /// </summary>
        protected virtual TextConversationContainer GetTextConversationContainerFromDataReader(IDataReader reader)
        {
            TextConversationContainer container = (new TextConversationContainer
            {
                Id = GetInteger(reader, "ConversationId"),
                LeadId = GetLong(reader, "intLeadId"),
                AccountId = GetInteger(reader, "intAccountId"),
                LeadFirstName = GetString(reader, "strCustomerFirstName"),
                LeadLastName = GetString(reader, "strCustomerLastName"),
                LeadPhone = GetString(reader, "LeadPhone"),
                TwilioPhoneNumber = GetString(reader, "strTwilioNumber"),
                PhoneId = GetInteger(reader, "PhoneId"),
                StatusId = GetInteger(reader, "StatusId"),
                ConsentStatusId = GetInteger(reader, "TextConsentStatus"),
                ConsentActivityId = GetLong(reader, "TextConsentActivityId"),
                ConsentResponseTimeStamp = GetDateTime(reader, "ConsentResponseTimeStamp"),
                ConsentSentTimeStamp = GetDateTime(reader, "ConsentTimestamp"),
                RepId = GetInteger(reader, "intContactId"),
                RepFirstName = GetString(reader, "RepFirstName"),
                RepLastName = GetString(reader, "RepLastName"),
                StartTime = GetDateTime(reader, "StartTime"),
                LastMessage = GetDateTime(reader, "EndTime"),
                IsRead = GetBoolean(reader, "IsRead"),
                ReadBy = GetInteger(reader, "ReadBy"),
                ReadTime = GetDateTime(reader, "ReadTime")

            });

            return container;
        }

        /// <summary>
        /// Supplies the list type returned by TextConversationRetrieveByLeadId.
        /// </summary>
        protected virtual List<TextConversationContainer> GetTextConversationContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextConversationContainer> collection = new List<TextConversationContainer>();

            while (reader.Read())
            {
                collection.Add(GetTextConversationContainerFromDataReader(reader));
            }

            return collection;
        }
        #endregion

        #region Text Message Send Job
        /// <summary>
        /// Maps one send-job row. ProcessedTimeStamp is set to DateTime.MinValue whatever the row
        /// holds, and PhoneId is not read, so both fields keep fixed values for every job returned
        /// through this mapper.
        /// </summary>
        protected virtual TextMessageSendJobContainer GetTextMessageSendJobContainerFromDataReader(IDataReader reader)
        {
            TextMessageSendJobContainer container = (new TextMessageSendJobContainer
            {
                Id = GetInteger(reader, "Id"),
                ConversationId = GetLong(reader, "ConversationId"),
                AccountId = GetInteger(reader, "AccountId"),
                RepId = GetInteger(reader, "RepId"),
                TextMessage = GetString(reader, "TextMessage"),
                StatusId = GetInteger(reader, "StatusId"),
                CreateDate = GetDateTime(reader, "CreateDate"),
                ProcessedTimeStamp = DateTime.MinValue
            });

            return container;
        }

        /// <summary>
        /// Supplies the list type returned by TextMessageSendJobRetrievePending.
        /// </summary>
        protected virtual List<TextMessageSendJobContainer> GetTextMessageSendJobContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextMessageSendJobContainer> collection = new List<TextMessageSendJobContainer>();

            while (reader.Read())
            {
                collection.Add(GetTextMessageSendJobContainerFromDataReader(reader));
            }

            return collection;
        }
        #endregion

        #region Text Message
        /// <summary>
        /// Builds the brief message row returned by the two Brief members and the two
        /// ForConversation members. RepId comes from intContactId and TimeStamp from
        /// CreateTimeStamp, and TotalCount is copied onto each element.
        /// </summary>
        protected virtual TextMessageSearchResultContainer GetTextMessageSearchResultContainerFromDataReader(IDataReader reader)
        {
            TextMessageSearchResultContainer container = (new TextMessageSearchResultContainer
            {
                Id = GetInteger(reader, "Id"),
                ConversationId = GetLong(reader, "ConversationId"),
                LeadId = GetInteger(reader, "LeadId"),
                Message = GetString(reader, "Message"),
                IsOutgoing = GetBoolean(reader, "IsOutgoing"),
                RepId = GetInteger(reader, "intContactId"),
                RepFirstName = GetString(reader, "RepFirstName"),
                RepLastName = GetString(reader, "RepLastName"),
                TimeStamp = GetDateTime(reader, "CreateTimeStamp"),
                TotalCount = GetInteger(reader, "TotalCount")

            });

            return container;
        }

        /// <summary>
        /// Collects brief message rows in reader order, giving an empty list when the query returns
        /// none.
        /// </summary>
        protected virtual List<TextMessageSearchResultContainer> GetTextMessageSearchResultContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextMessageSearchResultContainer> collection = new List<TextMessageSearchResultContainer>();

            while (reader.Read())
            {
                collection.Add(GetTextMessageSearchResultContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Maps a detailed message row that does not read MessageSID, lead, account or location
        /// data. ConsentRequestRelated comes from the IsConsentRelated column and ProcessedTime
        /// from ProcessedTimeStamp.
        /// </summary>
        protected virtual TextMessageContainer GetTextMessageContainerFromDataReader(IDataReader reader)
        {
            TextMessageContainer container = (new TextMessageContainer
            {
                Id = GetInteger(reader, "Id"),
                ConversationId = GetLong(reader, "ConversationId"),
                ConsentRequestRelated = GetBoolean(reader, "IsConsentRelated"),
                Deferred = GetBoolean(reader, "Deferred"),
                ProcessedTime = GetDateTime(reader, "ProcessedTimeStamp"),
                IsOutgoing = GetBoolean(reader, "IsOutgoing"),
                Message = GetString(reader, "Message"),
                RepId = GetInteger(reader, "intContactId"),
                RepFirstName= GetString(reader, "RepFirstName"),
                RepLastName = GetString(reader, "RepLastName"),
                TotalCount = GetInteger(reader, "TotalCount")
            });

            return container;
        }

        /// <summary>
        /// Supplies the list type returned by the two TextMessageDetails members.
        /// </summary>
        protected virtual List<TextMessageContainer> GetTextMessageContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextMessageContainer> collection = new List<TextMessageContainer>();

            while (reader.Read())
            {
                collection.Add(GetTextMessageContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Fills every property of TextMessageFullContainer from one row, adding lead, account,
        /// phone, location and MessageSID to the detailed fields. CreateDate is read from the
        /// column named CreatTimeStamp, and the rep id from intContactId.
        /// </summary>
        protected virtual TextMessageFullContainer GetTextMessageFullContainerFromDataReader(IDataReader reader)
        {
            TextMessageFullContainer container = (new TextMessageFullContainer
            {
                Id = GetInteger(reader, "Id"),
                ConversationId = GetLong(reader, "ConversationId"),
                LeadId = GetInteger(reader, "LeadId"),
                MessageSID = GetString(reader, "MessageSID"),
                ConsentRequestRelated =GetBoolean(reader, "IsConsentRelated"),
                AccountId = GetInteger(reader, "AccountId"),
                Deferred = GetBoolean(reader, "Deferred"),
                IsOutgoing = GetBoolean(reader, "IsOutgoing"),
                Message = GetString(reader, "Message"),
                PhoneId = GetInteger(reader, "PhoneId"),
                LocationId = GetInteger(reader, "LocationId"),
                LocationName = GetString(reader, "LocationName"),
                RepId = GetInteger(reader, "intContactId"),
                RepFirstName = GetString(reader, "RepFirstName"),
                RepLastName = GetString(reader, "RepLastName"),
                CreateDate = GetDateTime(reader, "CreatTimeStamp"),
                ProcessedTime = GetDateTime(reader, "ProcessedTimeStamp"),
                TotalCount = GetInteger(reader, "TotalCount")
            });

            return container;
        }

        /// <summary>
        /// Supplies the list type returned by TextMessageFullDetailsRetrieveFromConversation.
        /// </summary>
        protected virtual List<TextMessageFullContainer> GetTextMessageFullContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextMessageFullContainer> collection = new List<TextMessageFullContainer>();

            while (reader.Read())
            {
                collection.Add(GetTextMessageFullContainerFromDataReader(reader));
            }

            return collection;
        }
        #endregion

        #region Text Template
        /// <summary>
        /// Is also the per-row mapper used by the template collection mapper below. Id reads the
        /// lower-case id column, AccountId reads AccountID, and UserId reads CreatedBy.
        /// </summary>
        protected virtual TextTemplateContainer TextTemplateGetByIdContainerFromDataReader(IDataReader reader)
        {
            TextTemplateContainer container = (new TextTemplateContainer
            {
                Id = GetInteger(reader, "id"),
                AccountId = GetInteger(reader, "AccountID"),
                TextName = GetString(reader, "TextName"),
                TextMessage = GetString(reader, "TextMessage"),
                UserId = GetInteger(reader, "CreatedBy")
            });

            return container;
        }

        /// <summary>
        /// Supplies the list returned by TextTemplateGetByAccountId, with one template per row.
        /// </summary>
        protected virtual List<TextTemplateContainer> GetTextTemplateResultContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TextTemplateContainer> collection = new List<TextTemplateContainer>();

            while (reader.Read())
            {
                // Reuses the single-template mapper, so a listed template has exactly the same
                // fields filled as one fetched on its own.
                collection.Add(TextTemplateGetByIdContainerFromDataReader(reader));
            }

            return collection;
        }
        #endregion
        #endregion
    }
}
