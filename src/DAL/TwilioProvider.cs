/*
 * Declares the data-access contract for phone numbers, call records, greetings, account and
 * lead-source call metrics, outbound text logs, SMS appointment-confirmation sessions and TLS test
 * records. Protected virtual mappers at the end turn IDataReader rows into the containers these
 * methods return. Each list mapper calls Read in a loop and hands each row to a single-row mapper
 * that reads the current row without moving on; GetResultsContainerFromDataReader is the one
 * mapper that advances the reader itself. Instance creates the concrete subclass named in
 * configuration, and the constructor loads its connection string and cache settings from the
 * Twilio configuration section.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Represents the TwilioProvider class.
    /// </summary>
    public abstract class TwilioProvider : DataAdapter
    {
        #region Variables and Properties Declaration

        /// <summary>
        /// Set explicitly to null; Instance fills it on first use and reuses it after that.
        /// </summary>
        private static TwilioProvider instance = null;

        public static TwilioProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    // If the configured type name cannot be resolved, Type.GetType returns null
                    // and Activator.CreateInstance throws ArgumentNullException on this first
                    // access. A resolved type must have a public parameterless constructor and
                    // derive from TwilioProvider, or the cast throws InvalidCastException.
                    instance = (TwilioProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Twilio.ProviderType));
                }
                return instance;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="TwilioProvider"/> instance.
        /// </summary>
        public TwilioProvider()
        {
            // No base call is written, so the parameterless DataAdapter constructor runs first;
            // these three assignments then give every subclass the Twilio section's connection and
            // caching settings.
            ConnectionString = ConfigManager.Settings.Twilio.ConnectionString;
            EnableCaching = ConfigManager.Settings.Twilio.EnableCaching;
            CacheDuration = ConfigManager.Settings.Twilio.CacheDuration;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the TwilioPhoneNumberContainer.
        /// </summary>
        /// <param name="toPhone">The called phone number</param>
        /// <param name="accountSID">The account SID</param>
        /// <returns>A <see cref="TwilioPhoneNumberContainer"/> instance.</returns>
        public abstract TwilioPhoneNumberContainer GetByPhoneNumber(string toPhone, string accountSID);
        /// <summary>
        /// There are three GetByPhoneNumber overloads: called number plus account SID, account id
        /// plus number, and number alone. Overload resolution chooses by argument types, so a call
        /// with two strings always binds to the SID form and never to this one.
        /// </summary>
        public abstract TwilioPhoneNumberContainer GetByPhoneNumber(int accountId, string phoneNumber);
        public abstract TwilioPhoneNumberContainer GetByPhoneNumber(string toPhone);
        /// <summary>
        /// Location id comes first and account id second. Both are int, so swapping them compiles
        /// without any warning.
        /// </summary>
        public abstract TwilioPhoneNumberContainer RetrieveTextingPhoneNumberByLocation(int locationId, int accountId);

        /// <summary>
        /// Lead source and time window are required values here; the rows come back as
        /// TwilioCallDetailsContainer items.
        /// </summary>
        public abstract List<TwilioCallDetailsContainer> CallDetailsByLeadSource(int accountId, int leadSourceId, DateTime start, DateTime end);
        /// <summary>
        /// Both phone-number list methods take only the account id and return summary containers,
        /// which carry TotalCount and referrer fields that the plain container lacks.
        /// </summary>
        public abstract List<TwilioPhoneNumberSummaryContainer> PhoneNumberSummaryIsActiveAndAccountId(int accountId);
        public abstract List<TwilioPhoneNumberSummaryContainer> PhoneNumbersByAccountId(int accountId);

        /// <summary>
        /// Every filter is a non-nullable value or a string. leadId is a long here but an int in
        /// PhoneCallInsert, so a lead id above 2,147,483,647 can be searched for but cannot be
        /// passed to the insert.
        /// </summary>
        public abstract List<TwilioPhoneCallContainer> PhoneCallSearchByFilter(int accountId, long leadId, int leadSourceId, int leadActivityId, string phoneSID, string callSID, DateTime start, DateTime end);
        public abstract List<TwilioPhoneCallContainer> PhoneCallSearchByTwilioDetails(int accountId, string callSID, string from, string to, DateTime start);
        /// <summary>
        /// Unlike the search above, this one has no from-number parameter, only the called number.
        /// </summary>
        public abstract List<TwilioPhoneCallContainer> PhoneCallOutgoingSearch(int accountId, string callSID, string to, DateTime start);

        /// <summary>
        /// Returns one metrics container for the period, while the two lead-source methods below
        /// return a list with one entry per lead source.
        /// </summary>
        public abstract TwilioAccountMetricsContainer GetAccountMetricsByAccountId(int accountId, DateTime start, DateTime end);
        public abstract List<TwilioLeadSourceMetricsContainer> GetLeadSourceMetricsByAccountId(int accountId, DateTime start, DateTime end);
        public abstract List<TwilioLeadSourceUniqueMetricsContainer> GetLeadSourceUniqueMetricsByAccountId(int accountId, DateTime start, DateTime end);


        /// <summary>
        /// Takes two durations, callDuration and callActualDuration, plus recording details, and
        /// returns an int.
        /// </summary>
        public abstract int PhoneCallInsert(int leadId, int leadSourceId, string statusText, int callDuration, int callActualDuration,
            string callSID, string recordingSID, string recordingUrl, DateTime timeStamp);
        /// <summary>
        /// status is the only nullable parameter, so it alone can be left as null; every id and
        /// duration must be given.
        /// </summary>
        public abstract bool PhoneCallUpdate(long leadId, int accountId, int activityId, int callId, int repId, string callSid, int callDuration, string recordingSid, string recordingUrl, int? status);
        /// <summary>
        /// Returns nothing, so the caller gets no result to inspect after the cost and duration are
        /// written.
        /// </summary>
        public abstract void UpdateCallDetails(int accountId, string callSid, double cost, int fullDuration);
        public abstract TwilioPhoneCallContainer PhoneCallByCallSID(int accountId, string callSID);
        /// <summary>
        /// Takes the account id, call SID, called number and timestamp, and returns nothing.
        /// </summary>
        public abstract void PhoneCallInsertTemporary(int accountId, string callSid, string called, DateTime timestamp);

        /// <summary>
        /// accountId, repId, leadSourceId and phoneTypeId must be given as ints, while location,
        /// the feature flags, greeting, whisper type, referrer and text option are nullable and can
        /// be left null.
        /// </summary>
        public abstract int PhoneNumberAdd(int accountId, int repId, int leadSourceId, int phoneTypeId,
            string twilioNumber, string forwardedNumber, string phoneSid, string areaCode, string stateAbbr, string subSourceName,
            int? locationId, bool? greetingsOn, bool? whispersOn, bool? recordingsOn, int? greetingId, int? whisperTypeId, string customWhisperText, int? referrerId, bool? enableText);
        public abstract int PhoneNumberActiveCount(int accountId);
        /// <summary>
        /// Checks by the phone SID and account SID pair, the same pair used by one GetByPhoneNumber
        /// overload and by PhoneNumberSummaryRetrieve.
        /// </summary>
        public abstract bool PhoneNumberCheckExisting(string phoneSid, string accountSid);
        /// <summary>
        /// Unlike PhoneNumberAdd, leadSourceId and phoneTypeId are nullable here. There is no
        /// repId, whisper type or custom whisper text, and phoneId together with accountId selects
        /// the row.
        /// </summary>
        public abstract bool PhoneNumberUpdate(int phoneId, int accountId, int? leadSourceId, int? phoneTypeId, int? greetingId,
            string twilioNumber, string forwardedNumber, string areaCode, string stateAbbr, string subSourceName,
            int? locationId, bool? greetingsOn, bool? whispersOn, bool? recordingsOn, int? referrerId, bool? enableText);
        /// <summary>
        /// The delete takes the acting rep id as well as the phone and account ids.
        /// </summary>
        public abstract bool PhoneNumberDelete(int phoneId, int accountId, int repId);

        /// <summary>
        /// The add and remove greeting methods share the same phone, greeting and account signature
        /// and differ only in the operation.
        /// </summary>
        public abstract bool PhoneNumberAddGreeting(int phoneId, int greetingId, int accountId);
        public abstract bool PhoneNumberRemoveGreeting(int phoneId, int greetingId, int accountId);

        /// <summary>
        /// Retrieves the TwilioPhoneNumberSummaryContainer.
        /// </summary>
        /// <param name="phoneId">The unique identifier of the phone number</param>
        /// <returns>The instance of TwilioPhoneNumberSummaryContainer</returns>
        public abstract TwilioPhoneNumberSummaryContainer PhoneNumberSummaryRetrieve(int? phoneId, string phoneSid, string accountSid);
        /// <summary>
        /// A paged query: pageIndex and pageSize pick the page, and sortBy with isDesc set the
        /// order. C# requires an implementation to assign the out totalCount before returning. Each
        /// summary row also carries its own TotalCount from the intTotalCount column.
        /// </summary>
        public abstract List<TwilioPhoneNumberSummaryContainer> PhoneNumbersQuery(int accountId, int? leadSourceId, string twilioNumber, string forwardedNumber, string locationName, int phoneTypeId,
            string areaCode, bool? greetings, bool? whispers, bool? recordings, int sortBy, bool isDesc, int pageIndex, int pageSize, out int totalCount);

        /// <summary>
        /// The parameter PhoneId starts with a capital letter, unlike the other parameters in this
        /// class.
        /// </summary>
        public abstract TwilioPhoneNumberContainer RetrieveTwilioNumberByPhoneId(int accountId, int PhoneId);






        /// <summary>
        /// fileId is nullable and greetingText is a string, so the type allows a greeting with a
        /// file, with text, or with neither.
        /// </summary>
        public abstract int GreetingAdd(int accountId, int repId, string name, int greetingTypeId, int scheduleTypeId, int renderTypeId, int? fileId, string greetingText);
        /// <summary>
        /// Every field except name is nullable, and name is a string that may also be null;
        /// greetingId with accountId selects the greeting.
        /// </summary>
        public abstract bool GreetingUpdate(int greetingId, int accountId, string name, int? greetingTypeId, int? renderTypeId, int? scheduleTypeId, int? status, bool? isActive, int? fileId, string greetingText);
        public abstract bool GreetingDelete(int greetingId, int accountId, int repId);
        /// <summary>
        /// Takes the same greeting and account ids as GreetingRetrieve and returns only a bool.
        /// </summary>
        public abstract bool GreetingSetGlobally(int greetingId, int accountId);

        /// <summary>
        /// Both GreetingRetrieve overloads share a name but return different shapes: by ids the
        /// full TwilioGreetingContainer, by phone SID and account SID the smaller
        /// TwilioGreetingDetailsContainer.
        /// </summary>
        public abstract TwilioGreetingContainer GreetingRetrieve(int greetingId, int accountId);
        public abstract TwilioGreetingDetailsContainer GreetingRetrieve(string phoneSid, string accountSid);
        /// <summary>
        /// Same paging pattern as PhoneNumbersQuery, with an out totalCount that must be assigned.
        /// isActive and greetingTypeId are nullable filters.
        /// </summary>
        public abstract List<TwilioGreetingContainer> GreetingsQuery(int accountId, string greetingName, string twilioNumber, bool? isActive, int? greetingTypeId,
            int sortBy, bool isDesc, int pageIndex, int pageSize, out int totalCount);


        /// <summary>
        /// The active and all forms take only the account id and return full greeting containers.
        /// </summary>
        public abstract List<TwilioGreetingContainer> GreetingsRetrieveActive(int accountId);
        public abstract List<TwilioGreetingContainer> GreetingsRetrieveAll(int accountId);

        // Text Messages
        public abstract int InsertSentTwilioMessageLog(long leadId, int messageTypeId, string status, string toNumber,
            string fromNumber, string message, string messageSID);

        // For the TwilioAppointmentConfirmation App
        public abstract int Twilio_Sms_LeadActivity_And_SessionLookup_Add(long leadId, int accountId, string toNumber, long apptId, DateTime apptTimeStamp, int activityTypeId, string message);
        /// <summary>
        /// Takes the lead, activity and appointment ids plus the new message, and returns a bool.
        /// </summary>
        public abstract bool AppointmentConfirmation_Update(long leadId, long activityId, long appointmentId, int activityTypeId, string newMessage);
        /// <summary>
        /// Identifies the confirmation by lead id and appointment id.
        /// </summary>
        public abstract bool AppointmentConfirmation_IsManaged(long leadId, long appointmentId);

        /// <summary>
        /// Looks the session up by the lead's phone number within one account. The session mapper
        /// below never sets Id, so a container it builds has Id 0.
        /// </summary>
        public abstract TwilioSmsSessionContainer GetSessionByLeadPhoneNumber(string leadPhone, int accountId);
        /// <summary>
        /// Add and update share this one entry point, which takes the whole session container and
        /// returns an int.
        /// </summary>
        public abstract int AddUpdateSession(TwilioSmsSessionContainer container);

        // TLS
        public abstract void InsertTLSTest(TLSTestContainer container);
        /// <summary>
        /// Paged by index and size. Each row carries a long TotalCount read by
        /// GetTLSTestContainerFromDataReader.
        /// </summary>
        public abstract List<TLSTestContainer> RetrieveTLSTests(int pageIndex, int pageSize);
        /// <summary>
        /// Takes no filter, so nothing in its signature limits which TLS test rows it acts on.
        /// </summary>
        public abstract void PurgeTLSTests();

        #endregion

        /// <summary>
        /// Several column names differ from the property names: UniqueCallers fills UniqueCalls,
        /// AvgPricePerMinute fills AverageCostPerMinute and PricePerMinute fills CostPerMinute.
        /// PhoneNumber_TotalCount is not read because its getter adds active and remaining counts;
        /// ActivePhones 3 and RemainingPhones 2 give a total of 5.
        /// </summary>
        protected virtual TwilioAccountMetricsContainer GetTwilioAccountMetricsContainerFromDataReader(IDataReader reader)
        {
            TwilioAccountMetricsContainer entity = new TwilioAccountMetricsContainer()
            {
                AccountId = GetInteger(reader, "AccountId"),
                StartDate = GetDateTime(reader, "StartRange"),
                EndDate = GetDateTime(reader, "EndRange"),
                PhoneNumber_ActiveCount = GetInteger(reader, "ActivePhones"),
                PhoneNumber_RemainingCount = GetInteger(reader, "RemainingPhones"),
                CallMinutes_RemainingCount = GetInteger(reader, "RemainingMinutes"),
                CallMinutes_MonthlyFreeMinutes = GetInteger(reader, "FreeMinutes"),
                CallMinutes_UsedCount = GetInteger(reader, "MinutesUsed"),
                CallCount = GetInteger(reader, "CallCount"),
                UniqueCalls = GetInteger(reader, "UniqueCallers"),
                AverageCallMinutes = GetDouble(reader, "AvgMinPerCall"),
                AverageCallPerLead = GetDouble(reader, "AvgCallPerLead"),
                AverageCostPerMinute = GetDouble(reader, "AvgPricePerMinute"),
                CostPerMinute = GetDouble(reader, "PricePerMinute")
            };

            return entity;
        }

        protected virtual List<TwilioAccountMetricsContainer> GetTwilioAccountMetricsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioAccountMetricsContainer> entityCollection = new List<TwilioAccountMetricsContainer>();
            // One metrics container per row; an empty reader gives an empty list, not null.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioAccountMetricsContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// AverageCallDuration is read from the AvgMinPerCall column and SecondCount from
        /// SecondsUsed. PhoneNumbers arrives as one string and is not split here.
        /// </summary>
        protected virtual TwilioLeadSourceMetricsContainer GetTwilioLeadSourceMetricsContainerFromDataReader(IDataReader reader)
        {
            TwilioLeadSourceMetricsContainer entity = new TwilioLeadSourceMetricsContainer()
            {
                LeadSourceId = GetInteger(reader, "LeadSourceId"),
                LeadSourceName = GetString(reader, "LeadSourceName"),
                LeadSource_PhoneNumbers = GetString(reader, "PhoneNumbers"),
                AverageCallDuration = GetDouble(reader, "AvgMinPerCall"),
                SecondCount = GetInteger(reader, "SecondsUsed"),
                CallCount = GetInteger(reader, "CallCount"),
                StartDate = GetDateTime(reader, "StartRange"),
                EndDate = GetDateTime(reader, "EndRange"),
            };

            return entity;
        }

        protected virtual List<TwilioLeadSourceMetricsContainer> GetTwilioLeadSourceMetricsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioLeadSourceMetricsContainer> entityCollection = new List<TwilioLeadSourceMetricsContainer>();
            // Read advances before each row is mapped, so the single-row mapper always sees a
            // current row.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioLeadSourceMetricsContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// Repeats every base field mapping instead of calling
        /// GetTwilioLeadSourceMetricsContainerFromDataReader, because that method builds the base
        /// type. A column added to the base mapper must also be added here, and this method adds
        /// UniqueCallCount from UniqueCalls.
        /// </summary>
        protected virtual TwilioLeadSourceUniqueMetricsContainer GetTwilioLeadSourceUniqueMetricsContainerFromDataReader(IDataReader reader)
        {
            TwilioLeadSourceUniqueMetricsContainer entity = new TwilioLeadSourceUniqueMetricsContainer()
            {
                LeadSourceId = GetInteger(reader, "LeadSourceId"),
                LeadSourceName = GetString(reader, "LeadSourceName"),
                LeadSource_PhoneNumbers = GetString(reader, "PhoneNumbers"),
                AverageCallDuration = GetDouble(reader, "AvgMinPerCall"),
                SecondCount = GetInteger(reader, "SecondsUsed"),
                CallCount = GetInteger(reader, "CallCount"),
                UniqueCallCount = GetInteger(reader, "UniqueCalls"),
                StartDate = GetDateTime(reader, "StartRange"),
                EndDate = GetDateTime(reader, "EndRange"),
            };

            return entity;
        }

        protected virtual List<TwilioLeadSourceUniqueMetricsContainer> GetTwilioLeadSourceUniqueMetricsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioLeadSourceUniqueMetricsContainer> entityCollection = new List<TwilioLeadSourceUniqueMetricsContainer>();
            // Builds derived containers only, so the list can also be read as base lead-source
            // metrics.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioLeadSourceUniqueMetricsContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// CallType comes from intActivityType and ContactStatusText from strReminderSubject. Here
        /// strFirstName and strLastName fill the rep's name, and the lead's name comes from the
        /// strCustomer columns.
        /// </summary>
        protected virtual TwilioPhoneCallContainer GetTwilioPhoneCallContainerFromDataReader(IDataReader reader)
        {
            TwilioPhoneCallContainer entity = new TwilioPhoneCallContainer()
            {
                Id = GetInteger(reader, "intCallId"),
                LeadId = GetLong(reader, "intLeadID"),
                ActivityId = GetInteger(reader, "intLeadActivityID"),
                RepId = GetInteger(reader, "intRepId"),
                ToNumber = GetString(reader, "ToNumber"),
                FromNumber = GetString(reader, "FromNumber"),
                PhoneSID = GetString(reader, "strPhoneSID"),
                CallSID = GetString(reader, "CallSID"),
                RecordingSID = GetString(reader, "RecordingSid"),
                CallDuration = GetInteger(reader, "CallDuration"),
                CallSecondsCharged = GetInteger(reader, "CallSecondsCharged"),
                CallComments = GetString(reader, "strStaffComments"),
                LeadFirstName = GetString(reader, "strCustomerFirstName"),
                LeadLastName = GetString(reader, "strCustomerLastName"),
                RepFirstName = GetString(reader, "strFirstName"),
                RepLastName = GetString(reader, "strLastName"),
                LeadSourceId = GetInteger(reader, "intLeadSourceId"),
                LeadSourceName = GetString(reader, "strLeadSourceName"),
                CallType = GetInteger(reader, "intActivityType"),
                ContactStatus = GetInteger(reader, "intContactStatus"),
                ContactStatusText = GetString(reader, "strReminderSubject"),
                RecordingUrl = GetString(reader, "RecordingUrl"),
                TimeStamp= GetDateTime(reader, "dtCalled")
            };

            return entity;
        }

        protected virtual List<TwilioPhoneCallContainer> GetTwilioPhoneCallContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioPhoneCallContainer> entityCollection = new List<TwilioPhoneCallContainer>();
            // Maps every call row; the reader is not closed or disposed here.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioPhoneCallContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// Unlike the phone-call mapper, strFirstName and strLastName fill the lead's name here,
        /// and Id comes from intLeadActivityDetailId rather than a call id.
        /// </summary>
        protected virtual TwilioCallDetailsContainer GetTwilioCallDetailsContainerContainerFromDataReader(IDataReader reader)
        {
            TwilioCallDetailsContainer entity = new TwilioCallDetailsContainer()
            {
                Id = GetInteger(reader, "intLeadActivityDetailId"),
                LeadId = GetLong(reader, "intLeadId"),
                CallSID = GetString(reader, "strCallSID"),
                RecordingSID = GetString(reader, "strRecordingSID"),
                CallDuration = GetInteger(reader, "intCallDuration"),
                CallSecondsCharged = GetInteger(reader, "intCallCharge"),
                LeadFirstName = GetString(reader, "strFirstName"),
                LeadLastName = GetString(reader, "strLastName"),
                LeadSourceId = GetInteger(reader, "intLeadSourceId"),
                LeadSourceName = GetString(reader, "strLeadSourceName"),
                TimeStamp = GetDateTime(reader, "dtCallTime"),
                LeadStatus = GetInteger(reader, "intLeadStatus"),
            };

            return entity;
        }

        protected virtual List<TwilioCallDetailsContainer> GetTwilioCallDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioCallDetailsContainer> entityCollection = new List<TwilioCallDetailsContainer>();
            // Returns an empty list when the call-detail query yields no rows.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioCallDetailsContainerContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// DeletedBy joins the first and last names with a space and then trims, so a missing last
        /// name leaves no trailing space, and two empty names, or nulls that string.Format writes
        /// as empty, give an empty string. LocationName comes from TextLocation. referrerName is
        /// not read and keeps its default.
        /// </summary>
        protected virtual TwilioPhoneNumberContainer GetTwilioPhoneNumberContainerFromDataReader(IDataReader reader)
        {
            TwilioPhoneNumberContainer entity = new TwilioPhoneNumberContainer()
            {
                Id = GetInteger(reader, "intPhoneId"),
                AccountId = GetInteger(reader, "intAccountId"),
                LeadSourceId = GetInteger(reader, "intSourceId"),
                LeadSourceName = GetString(reader, "strSourceName"),
                SubSourceName = GetString(reader, "strSubSourceName"),
                PhoneSID = GetString(reader, "strPhoneSid"),
                NumberTypeId = GetInteger(reader, "intPhoneTypeId"),
                Status = GetInteger(reader, "intStatus"),
                AccountSID = GetString(reader, "strAccountSid"),
                TwilioNumber = GetString(reader, "strTwilioNumber"),
                ForwardedNumber = GetString(reader, "strForwardedNumber"),
                AreaCode = GetString(reader, "strAreaCode"),
                StateId = GetInteger(reader, "intStateId"),
                StateName = GetString(reader, "strStateCode"),
                LocationId = GetInteger(reader, "intLocationId"),
                LocationName = GetString(reader, "TextLocation"),
                IsGreetingOn = GetBoolean(reader, "bitGreetingsOn"),
                IsWhisperOn = GetBoolean(reader, "bitWhispersOn"),
                IsRecordingOn = GetBoolean(reader, "bitRecordingsOn"),
                GreetingId = GetInteger(reader, "intGreetingId"),
                GreetingTypeId = GetInteger(reader, "intGreetingTypeId"),
                GreetingRenderTypeId = GetInteger(reader, "intGreetingRenderTypeId"),
                CustomGreetingFileId = GetInteger(reader, "intGreetingFileId"),
                CustomGreetingMP3 = GetString(reader, "strCustomGreetingMP3"),
                CustomGreetingText = GetString(reader, "strCustomGreetingText"),
                CustomWhisperText = GetString(reader, "strCustomWhisperText"),
                DeletedById = GetInteger(reader, "intDeletedById"),
                DeletedBy = (string.Format("{0} {1}", GetString(reader, "strDeletedByFirstName"), GetString(reader, "strDeletedByLastName"))).Trim(),
                DeletedTimeStamp = GetDateTime(reader, "dtDeleteTimeStamp"),
                CreateDate = GetDateTime(reader, "dtCreateDate"),
                referrerId = GetInteger(reader, "referrerId"),
                isEnableText = GetBoolean(reader, "OutboundTextEnabled")
            };

            return entity;
        }

        protected virtual List<TwilioPhoneNumberContainer> GetTwilioPhoneNumberContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioPhoneNumberContainer> entityCollection = new List<TwilioPhoneNumberContainer>();
            // One container per row, in reader order.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioPhoneNumberContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// Differs from the full mapper: LocationName comes from strLocationName, and TotalCount
        /// and referrerName are read. GreetingRenderTypeId and CustomGreetingFileId are not read
        /// and keep their default of 0.
        /// </summary>
        protected virtual TwilioPhoneNumberSummaryContainer GetTwilioPhoneNumberSummaryContainerFromDataReader(IDataReader reader)
        {
            TwilioPhoneNumberSummaryContainer entity = new TwilioPhoneNumberSummaryContainer()
            {
                Id = GetInteger(reader, "intPhoneId"),
                AccountId = GetInteger(reader, "intAccountId"),
                LeadSourceId = GetInteger(reader, "intSourceId"),
                LeadSourceName = GetString(reader, "strSourceName"),
                SubSourceName = GetString(reader, "strSubSourceName"),
                PhoneSID = GetString(reader, "strPhoneSid"),
                NumberTypeId = GetInteger(reader, "intPhoneTypeId"),
                Status = GetInteger(reader, "intStatus"),
                AccountSID = GetString(reader, "strAccountSid"),
                TwilioNumber = GetString(reader, "strTwilioNumber"),
                ForwardedNumber = GetString(reader, "strForwardedNumber"),
                AreaCode = GetString(reader, "strAreaCode"),
                StateId = GetInteger(reader, "intStateId"),
                StateName = GetString(reader, "strStateCode"),
                LocationId = GetInteger(reader, "intLocationId"),
                LocationName = GetString(reader, "strLocationName"),
                IsGreetingOn = GetBoolean(reader, "bitGreetingsOn"),
                IsWhisperOn = GetBoolean(reader, "bitWhispersOn"),
                IsRecordingOn = GetBoolean(reader, "bitRecordingsOn"),
                GreetingId = GetInteger(reader, "intGreetingId"),
                GreetingTypeId = GetInteger(reader, "intGreetingTypeId"),
                CustomGreetingMP3 = GetString(reader, "strCustomGreetingMP3"),
                CustomGreetingText = GetString(reader, "strCustomGreetingText"),
                CustomWhisperText = GetString(reader, "strCustomWhisperText"),
                DeletedById = GetInteger(reader, "intDeletedById"),
                DeletedBy = (string.Format("{0} {1}", GetString(reader, "strDeletedByFirstName"), GetString(reader, "strDeletedByLastName"))).Trim(),
                DeletedTimeStamp = GetDateTime(reader, "dtDeleteTimeStamp"),
                CreateDate = GetDateTime(reader, "dtCreateDate"),
                TotalCount = GetInteger(reader, "intTotalCount"),
                referrerId = GetInteger(reader, "referrerId"),
                referrerName = GetString(reader, "referrerName"),
                isEnableText = GetBoolean(reader, "OutboundTextEnabled")
            };
            return entity;
        }

        protected virtual List<TwilioPhoneNumberSummaryContainer> GetTwilioPhoneNumberSummaryContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioPhoneNumberSummaryContainer> entityCollection = new List<TwilioPhoneNumberSummaryContainer>();
            // Each row carries the same query-wide TotalCount, so callers may take it from any
            // element.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioPhoneNumberSummaryContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// The fourteen day On and Off time strings are not read here and stay null.
        /// NumbersAssociated is a count from intPhoneCount, while NumberAssociated is a single
        /// number string.
        /// </summary>
        protected virtual TwilioGreetingContainer GetTwilioGreetingContainerFromDataReader(IDataReader reader)
        {
            TwilioGreetingContainer entity = new TwilioGreetingContainer()
            {
                Id = GetInteger(reader, "intGreetingId"),
                AccountId = GetInteger(reader, "intAccountId"),
                ScheduleType = GetInteger(reader, "intScheduleType"),
                RenderType = GetInteger(reader, "intRenderTypeId"),
                GreetingType = GetInteger(reader, "intGreetingTypeId"),
                Status = GetInteger(reader, "intStatus"),
                IsActive = GetBoolean(reader, "bitIsActive"),
                FileId = GetInteger(reader, "intFileId"),
                FileName = GetString(reader, "strFileName"),
                DisplayName = GetString(reader, "strGreetingName"),
                NumbersAssociated = GetInteger(reader, "intPhoneCount"),
                NumberAssociated = GetString(reader, "strPhoneNumber"),
                RelativePath = GetString(reader, "strRelativePath"),
                Text = GetString(reader, "strText"),
                TotalCount = GetInteger(reader, "intTotalCount")
            };

            return entity;
        }

        protected virtual List<TwilioGreetingContainer> GetTwilioGreetingContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioGreetingContainer> entityCollection = new List<TwilioGreetingContainer>();
            // Empty input gives an empty list, not null.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioGreetingContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// RenderTypeId is read from a column with no int prefix, unlike the others.
        /// RelativeFileUrl and AbsoluteFileUrl are not set and stay null.
        /// </summary>
        protected virtual TwilioGreetingDetailsContainer GetTwilioGreetingDetailsContainerFromDataReader(IDataReader reader)
        {
            TwilioGreetingDetailsContainer entity = new TwilioGreetingDetailsContainer()
            {
                Id = GetInteger(reader, "intGreetingId"),
                AccountId = GetInteger(reader, "intAccountId"),
                DisplayName = GetString(reader, "strGreetingName"),
                RenderTypeId = GetInteger(reader, "RenderTypeId"),
                Text = GetString(reader, "strText"),
                FileId = GetInteger(reader, "intFileId"),
                RelativeFilePath = GetString(reader, "strRelativePath"),
                FileName = GetString(reader, "strFileName")
            };

            return entity;
        }

        protected virtual List<TwilioGreetingDetailsContainer> GetTwilioGreetingDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioGreetingDetailsContainer> entityCollection = new List<TwilioGreetingDetailsContainer>();
            // Maps each detail row through the single-row mapper above.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioGreetingDetailsContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        /// <summary>
        /// ActivityId is read as a long from LeadActivityId, and AccountName comes from
        /// PracticeName. Id is not read, so it stays 0.
        /// </summary>
        protected virtual TwilioSmsSessionContainer GetTwilioSmsSessionContainerContainerFromDataReader(IDataReader reader)
        {
            TwilioSmsSessionContainer entity = new TwilioSmsSessionContainer()
            {
                LeadId = GetLong(reader, "LeadId"),
                AppointmentId = GetLong(reader, "AppointmentId"),
                ActivityId = GetLong(reader, "LeadActivityId"),
                ActivityTypeId = GetInteger(reader, "intActivityType"),
                AccountId = GetInteger(reader, "intAccountId"),
                LeadFullName = GetString(reader, "strFullName"),
                AccountName = GetString(reader, "PracticeName"),
                AppointmentStartTime = GetDateTime(reader, "ApptDateTime"),
                ConversationState = GetInteger(reader, "intConversationState"),
                SmsConversationType = GetInteger(reader, "intConversationType"),
                ToPhoneNumber = GetString(reader, "strTo"),
                FromPhoneNumber = GetString(reader, "strFrom")
            };

            return entity;
        }

        protected virtual List<TwilioSmsSessionContainer> GetTwilioSmsSessionContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TwilioSmsSessionContainer> entityCollection = new List<TwilioSmsSessionContainer>();
            // Returns an empty list when no session rows exist.
            while (reader.Read())
            {
                entityCollection.Add(GetTwilioSmsSessionContainerContainerFromDataReader(reader));
            }

            return entityCollection;
        }

        protected virtual ResultsContainer GetResultsContainerFromDataReader(IDataReader reader)
        {
            // Unlike the other single-row mappers, this one advances the reader itself, so the
            // caller must not call Read first. Only the first row is mapped, and any later rows
            // are ignored.
            reader.Read();

            // Values are passed by position, so their order must match the ResultsContainer
            // constructor's parameters: lead, lead source, activity, account, call, then
            // timestamp.
            ResultsContainer entity = new ResultsContainer(
                GetLong(reader, "intLeadId"),
                GetInteger(reader, "intLeadSourceId"),
                GetInteger(reader, "intLeadActivityId"),
                GetInteger(reader, "intAccountId"),
                GetInteger(reader, "intCallId"),
                GetDateTime(reader, "dtTimeStamp"));

            return entity;
        }

        /// <summary>
        /// Id is read from a lower-case id column, and TotalCount uses GetLong, so it holds counts
        /// above the int range.
        /// </summary>
        protected virtual TLSTestContainer GetTLSTestContainerFromDataReader(IDataReader reader)
        {
            TLSTestContainer entity = new TLSTestContainer()
            {
                Id = GetInteger(reader, "id"),
                TimeStamp = GetDateTime(reader, "TimeStamp"),
                LeadId = GetLong(reader, "LeadId"),
                Successful = GetBoolean(reader, "Successful"),
                Message = GetString(reader, "Message"),
                Location = GetString(reader, "Location"),
                TotalCount = GetLong(reader, "TotalCount")
            };

            return entity;
        }

        /// <summary>
        /// Creates a list of <see cref="TLSTestContainer"/> instances from the rows in the
        /// passed in data reader.
        /// </summary>
        protected virtual List<TLSTestContainer> GetTLSTestContainerCollectionFromDataReader(IDataReader reader)
        {
            List<TLSTestContainer> entityCollection = new List<TLSTestContainer>();
            // Loops until Read returns false, so every TLS row is mapped and the reader is left
            // past its end.
            while (reader.Read())
            {
                entityCollection.Add(GetTLSTestContainerFromDataReader(reader));
            }

            return entityCollection;
        }
    }
}
