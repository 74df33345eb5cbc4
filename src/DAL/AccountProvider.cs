/*
 * Defines the account data-access contract and the shared code that turns database rows into
 * account-related containers. Callers reach one provider object through the static Instance
 * property, which creates the concrete subclass named in configuration. The constructor copies
 * connection and caching settings from that same configuration section into the base adapter.
 * Subclasses implement the abstract retrieve, update and review-setup operations and pass their
 * open IDataReader to the protected mappers declared here. A single-row mapper reads whatever row
 * the reader is already positioned on. A collection mapper calls Read itself and maps every
 * remaining row into a list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Subclasses supply the storage-specific bodies of every abstract operation. Each row mapper
    /// is protected virtual, so a subclass whose query returns different column names can override
    /// just the affected mapper and keep the rest.
    /// </summary>
    public abstract class AccountProvider : DataAdapter
    {
        /// <summary>
        /// Cache for the provider created by Instance. It stays null until the first access; after
        /// that every access returns the same object for the life of the process.
        /// </summary>
        private static AccountProvider instance = null;

        // Retrieve
        public abstract AccountContainer RetrieveAccountById(int accountId);
        /// <summary>
        /// Returns the AccountPreferenceScreenContainer shape, which
        /// GetAccountPreferenceScreenContainerFromDataReader fills with office hours, notification
        /// settings and the lead and setup-wizard passwords.
        /// </summary>
        public abstract AccountPreferenceScreenContainer RetrieveAccountPreferenceScreenById(int accountId);
        /// <summary>
        /// Returns the wider AccountMercuryContainer view, which
        /// GetAccountMercuryContainerFromDataReader builds with counts, HL7 flags and the decoded
        /// deletion password.
        /// </summary>
        public abstract AccountMercuryContainer RetrieveAccountMercuryById(int accountId);
        /// <summary>
        /// The lookup by name returns the same AccountContainer type as the lookup by id, so
        /// callers handle both results the same way.
        /// </summary>
        public abstract AccountContainer RetrieveAccountByName(string accountName);
        /// <summary>
        /// The lookup by install code also returns a single AccountContainer. The Mercury mapper
        /// exposes the InstallationCode column as HL7AccessCode.
        /// </summary>
        public abstract AccountContainer RetrieveAccountByInstallCode(string installCode);

        /// <summary>
        /// Returns a list of child accounts rather than one container, matching the list that
        /// GetAccountContainerCollectionFromDataReader produces.
        /// </summary>
        public abstract List<AccountContainer> RetrieveAccountsByParentId(int accountId);
        /// <summary>
        /// filterByStatus is only passed through to the subclass. Whether true or false narrows the
        /// rows is decided by the implementing class.
        /// </summary>
        public abstract List<AccountContainer> RetrieveAll(bool filterByStatus);
        /// <summary>
        /// Takes no parameters and returns every account the subclass selects for its texting
        /// status, as a list of AccountContainer.
        /// </summary>
        public abstract List<AccountContainer> AccountsRetrieveByTextingStatus();

        // Create & Update
        public abstract int SummaryAddOrUpdate(AccountSummaryContainer container);
        /// <summary>
        /// Both AddOrUpdate methods take a whole container and return an int. Callers must read the
        /// meaning of that int from the implementing subclass, because this contract does not fix
        /// it.
        /// </summary>
        public abstract int MercuryAddOrUpdate(AccountMercuryContainer container);

        // Others
        public abstract List<AccountContainer> AutoComplete(
            string term, 
            bool checkName,
            bool userName, 
            bool emailAddress, 
            bool phoneNumber,
            bool includeDeleted);
        // HL7 Integration settings
        public abstract int MercuryHL7Integrate(int accountId, string installCode, int emrType, bool onOff);
        // Editor In nutshell
        public abstract bool EdmEditorUpdate(int accountId, string edmUserName, string edmMagicWord, bool isEnabled);
        /// <summary>
        /// The preferences can be fetched by account id or by EDM name. Both overloads return the
        /// container built by GetAccountPreferencesContainerFromDataReader, including the EDM
        /// editor credentials.
        /// </summary>
        public abstract AccountPreferencesContainer RetrieveAccountPreferencesById(int accountId);
        /// <summary>
        /// This lookup is keyed by the EDM name instead of the account id and returns the same
        /// AccountPreferencesContainer shape.
        /// </summary>
        public abstract AccountPreferencesContainer RetrieveAccountPreferencesByEdm(string edmName);
        /// <summary>
        /// Returns a container whose Preferences list is built from a multi-row result.
        /// GetAccountCommPreferences shows that layout: the first row also carries the account
        /// identity.
        /// </summary>
        public abstract AccountCommPreferencesContainer RetrieveAccountCommPreferencesById(int accountId);
        /// <summary>
        /// Takes the same container type that the two retrieve methods return, so a caller can
        /// read, edit and write back one object. It reports the outcome as a bool.
        /// </summary>
        public abstract bool AccountPreferencesUpdate(AccountPreferencesContainer container);
        /// <summary>
        /// Returns the appointment communication preferences in the layout read by
        /// GetAppointmentCommunicationPreferences: one account-level entry followed by any further
        /// preference rows.
        /// </summary>
        public abstract AppointmentCommunicationPreferencesContainer RetrieveAppointmentCommunicationPreferencesByAccount(int accountId);
        /// <summary>
        /// Returns the feedback count and average rating in the shape built by GetFeedbackCountAvg.
        /// </summary>
        public abstract AccountFeedbackContainer RetrieveFeedbackCountAvg(int accountId);
        /// <summary>
        /// Sets both the default SMS number and the marketing SMS number in a single call.
        /// SMSDefaultPhone is the same column later read into FromPhone and DefaultPhoneNumber.
        /// </summary>
        public abstract void UpdateAccountDefaultNumber(int accountID, string SMSDefaultPhone, string SMSMarketingPhone);
        /// <summary>
        /// Each of these onOff setters changes one account flag per call. The install flag is read
        /// back as AllowHL7Install by the Mercury mapper.
        /// </summary>
        public abstract void UpdateAccountAllowHL7Install(int accountId, bool onOff);
        /// <summary>
        /// The flag set here is read back as PrefUserConversionReport by the preference-screen
        /// mapper.
        /// </summary>
        public abstract void UpdateAccountPrefUserConversionReport(int accountId, bool onOff);

        /// <summary>
        /// The flag set here is read back from prefConsentRequired, as ConsentRequired and
        /// RequireConsent, by two of the mappers below.
        /// </summary>
        public abstract void UpdateAccountPrefConsentRequired(int accountId, bool onOff);
        /// <summary>
        /// Takes a count of minutes as a plain int. Nothing in this contract limits its range.
        /// </summary>
        public abstract void UpdateAccountFreeMint(int accountId, int minutes);
        /// <summary>
        /// Writes the general preferences and returns an int. The matching read method below
        /// returns the same container type, built by
        /// GetAccountGeneralPreferencesContainerFromDataReader.
        /// </summary>
        public abstract int GeneralAccountPreferencesUpdate(GeneralAccountPreferencesContainer container);
        /// <summary>
        /// Returns one GeneralAccountPreferencesContainer, whose time fields are read as strings
        /// rather than DateTime values.
        /// </summary>
        public abstract GeneralAccountPreferencesContainer RetrieveGeneralAccountPreferences(int accountId);
        /// <summary>
        /// Returns one page of lead items, selected by pageIndex and pageSize. A second figure
        /// comes back through the out parameter totalCount. Callers must declare a variable for it
        /// even when they only need the list.
        /// </summary>
        public abstract List<AccountLeadItemContainer> RetrieveAccountLeads(
            int pageIndex,
            int pageSize,
            out int totalCount);
        /// <summary>
        /// Returns the detailed lead shape built by GetAccountLeadContainerFromDataReader, as
        /// opposed to the lighter list items used by RetrieveAccountLeads.
        /// </summary>
        public abstract AccountLeadContainer RetrieveAccountLead(int accountId);
        /// <summary>
        /// Both methods take a new status value. Activate also takes the id of the acting user,
        /// while SetStatus takes only the account and the status.
        /// </summary>
        public abstract bool AccountLeadActivate(int accountId, int newStatus, int userId);
        public abstract bool AccountLeadSetStatus(int accountId, int newStatus);
        /// <summary>
        /// Two overloads share one name. The int version looks up by account id; the string version
        /// looks up by the Twilio account SID, which the mapper reads from strSID.
        /// </summary>
        public abstract AccountTwilioDetailsContainer TwilioDetailsByAccountId(int accountId);
        /// <summary>
        /// The string overload is chosen whenever the argument is a string, so a numeric id held in
        /// a string would be treated as a SID.
        /// </summary>
        public abstract AccountTwilioDetailsContainer TwilioDetailsByAccountId(string accountSid);

        // old time zone functions
        public abstract AccountTimeZoneDetailsContainer TimeZoneDetailsByAccountId(int accountId);

        /// <summary>
        /// FunnelByAccountId returns a FunnelContainer. FunnelRetrieve returns the
        /// AccountFunnelContainer counts that GetAccountFunnelContainerFromDataReader builds for a
        /// start–end window.
        /// </summary>
        public abstract FunnelContainer FunnelByAccountId(int accountId);
        /// <summary>
        /// The start and end values bound the period the counts cover. Their inclusivity is defined
        /// by the subclass.
        /// </summary>
        public abstract AccountFunnelContainer FunnelRetrieve(int accountId, DateTime start, DateTime end);

        // custom messages
        public abstract List<AccountCustomMessageContainer> CustomMessagesByAccountId(int accountId);
        /// <summary>
        /// Looks up one custom message by its own Id, the column mapped to
        /// AccountCustomMessageContainer.Id.
        /// </summary>
        public abstract AccountCustomMessageContainer CustomMesssageById(int id);
        /// <summary>
        /// Looks up one custom message by four keys: account, type, location and doctor, the same
        /// four ids the custom-message mapper reads.
        /// </summary>
        public abstract AccountCustomMessageContainer CustomMessageByDetails(int accountId, int typeId, int locationId, int doctorId);
        /// <summary>
        /// The same method adds or edits depending on the container, and returns an int to the
        /// caller.
        /// </summary>
        public abstract int CustomMessageAddEdit(AccountCustomMessageContainer customMessage);
        /// <summary>
        /// Deletes one custom message by its own Id and reports the outcome as a bool.
        /// </summary>
        public abstract bool CustomMessageDelete(int id);
        /// <summary>
        /// The one-argument AutoComplete overload returns AccountAutoCompleteContainer items, whose
        /// phone numbers are reformatted by the autocomplete mapper.
        /// </summary>
        public abstract List<AccountAutoCompleteContainer> AutoComplete(string term);
        /// <summary>
        /// Returns a plain list of strings, with no container type and no account parameter.
        /// </summary>
        public abstract List<string> RetrieveSPAMFilterList();
        /// <summary>
        /// Checks one HL7 id against one account and returns a bool.
        /// </summary>
        public abstract bool IsOnHL7IgnoreList(int accountId, string hl7Id);
        /// <summary>
        /// Converts a state name into an int id. StateId fields elsewhere are read from the
        /// intState column.
        /// </summary>
        public abstract int RetrieveStateId(string stateName);
        /// <summary>
        /// Returns the EMR type as an int. The mappers read the same kind of value from
        /// HL7MRSSystemType.
        /// </summary>
        public abstract int GetEMRTypeByAccountId(int accountId);

        /// <summary>
        /// Persists a lightbox template together with the id of the acting user and returns an int.
        /// </summary>
        public abstract int PersistAccountLightBoxTemplate(int userId, AccountLightBoxTemplateContainer LightBoxContainer);
        /// <summary>
        /// ActiveFlag defaults to 0, so callers that omit it pass 0.
        /// </summary>
        public abstract List<AccountLightBoxTemplateContainer> GetAccountLightBoxTemplate(int accountId, int templateId, int ActiveFlag = 0);
        /// <summary>
        /// Updates a per-user flag and returns an int. It takes no template id.
        /// </summary>
        public abstract int UpdateLightBoxTemplateUserFlag(int userId, int updateFlag);

        /// <summary>
        /// The two time-zone lookups return the shape built by
        /// GetTimeZoneDetailsContainerFromDataReader. One is keyed by numeric id, the other by
        /// abbreviation, which the mapper reads from TimeZoneAbb.
        /// </summary>
        public abstract TimeZoneDetailsContainer TimeZoneRetrieveById(int timeZoneId);
        /// <summary>
        /// The abbreviation is matched by the subclass, so its case handling is defined there.
        /// </summary>
        public abstract TimeZoneDetailsContainer TimeZoneRetrieveByAbbreviation(string abbreviation);

        /// <summary>
        /// LegacySchedulerUp takes and returns nothing. LegacySchedulerLastPoll returns a DateTime,
        /// so the pair works as a signal plus a query of its last recorded time.
        /// </summary>
        public abstract void LegacySchedulerUp();
        public abstract System.DateTime LegacySchedulerLastPoll();

        /// <summary>
        /// All seven save steps take the same ReviewSetupContainer type. Callers fill one container
        /// and pass it to whichever numbered step they are saving.
        /// </summary>
        public abstract void ReviewSetup1_Save(ReviewSetupContainer SetupContainer);
        public abstract void ReviewSetup2_1_Save(ReviewSetupContainer SetupContainer);
        public abstract void ReviewSetup2_23_Save(ReviewSetupContainer SetupContainer);
        public abstract void ReviewSetup2_4_Save(ReviewSetupContainer SetupContainer);
        public abstract void ReviewSetup2_5_Save(ReviewSetupContainer SetupContainer);
        public abstract void ReviewSetup2_6_Save(ReviewSetupContainer SetupContainer);
        public abstract void ReviewSetup2_7_Save(ReviewSetupContainer SetupContainer);

        /// <summary>
        /// The review-setup reads mirror the saves. ReviewSetup1_Get returns the two-field shape
        /// from GetReviewSetup1ContainerFromDataReader.
        /// </summary>
        public abstract ReviewSetupContainer ReviewSetup1_Get(int AccountId);
        /// <summary>
        /// Returns the account-wide rule shape built by
        /// GetAccountFeedbackRuleContainerFromDataReader.
        /// </summary>
        public abstract ReviewSetupContainer Account_FeedbackRule_Get(int AccountId);
        /// <summary>
        /// Takes both an account id and a contact id, and returns the per-contact rule shape built
        /// by GetContactFeedbackRuleContainerFromDataReader.
        /// </summary>
        public abstract ReviewSetupContainer Contact_FeedbackRule_Get(int AccountId, int ContacttId);
        /// <summary>
        /// Returns one ReviewSetupContainer per doctor, each built by
        /// GetDoctorFeedbackRuleContainerFromDataReader.
        /// </summary>
        public abstract List<ReviewSetupContainer> Doctor_FeedbackRule_Get(int AccountId);
        /// <summary>
        /// The lookup is keyed by an entity id plus a review type, the same two values the URL
        /// mapper copies back into the result.
        /// </summary>
        public abstract ReviewsUrlContainer Reviews_Url_Get(int EntityID, int ReviewType);

        /// <summary>
        /// SiteType is passed to the subclass to choose which sites are returned for the account or
        /// for the doctor.
        /// </summary>
        public abstract List<AccountReviewSiteContainer> Account_Reviews_Site_Get(int AccountID, int SiteType);
        /// <summary>
        /// The doctor variant is keyed by ContactID rather than by AccountID.
        /// </summary>
        public abstract List<DoctorReviewSiteContainer> Doctor_Reviews_Site_Get(int ContactID, int SiteType);

        // Preferences

        public abstract List<ReviewProcDayPrefContainer> Account_ProcDayPref_Get(int AccountID);
        /// <summary>
        /// The doctor procedure-day lookup needs both AccountID and ContactID. The doctor lookups
        /// below take ContactID alone.
        /// </summary>
        public abstract List<ReviewProcDayPrefContainer> Doctor_ProcDayPref_Get(int AccountID, int ContactID);

        /// <summary>
        /// Account-level and doctor-level appointment-type preferences come back as the same
        /// container type. Only the key differs: AccountID for the account, ContactID for the
        /// doctor.
        /// </summary>
        public abstract List<ReviewApptTypePrefContainer> Account_ApptTypePref_Get(int AccountID);
        public abstract List<ReviewApptTypePrefContainer> Doctor_ApptTypePref_Get(int ContactID);

        /// <summary>
        /// Each row of these results pairs an appointment type with a number of days.
        /// </summary>
        public abstract List<ReviewApptTypeDaysPrefContainer> Account_ApptTypeDaysPref_Get(int AccountID);
        public abstract List<ReviewApptTypeDaysPrefContainer> Doctor_ApptTypeDaysPref_Get(int ContactID);

        /// <summary>
        /// Each row of these results pairs an appointment type with a number of months.
        /// </summary>
        public abstract List<ReviewApptTypeMonthsPrefContainer> Account_ApptTypeMonthsPref_Get(int AccountID);
        public abstract List<ReviewApptTypeMonthsPrefContainer> Doctor_ApptTypeMonthsPref_Get(int ContactID);

        /// <summary>
        /// The update takes the same container that the Get method returns, so a template can be
        /// read, edited and written back.
        /// </summary>
        public abstract void ApptNotificationTemplate_Update(ApptNotificationTemplateContainer TemplateContainer);
        public abstract ApptNotificationTemplateContainer ApptNotificationTemplate_Get(int AccountId);

        /// <summary>
        /// Lazily creates the provider on first access and returns the cached object afterwards, so
        /// every caller shares one subclass instance and its settings.
        /// </summary>
        public static AccountProvider Instance
        {
            get
            {
                // The null check is the only trigger for creation. Once instance is set,
                // configuration changes no longer affect which provider is used.
                if (instance == null)
                {
                    // Type.GetType resolves the configured type name. If the name cannot be
                    // resolved, it returns null and Activator.CreateInstance throws
                    // ArgumentNullException. A resolved type needs a public parameterless
                    // constructor, and the cast throws InvalidCastException if that type does not
                    // derive from AccountProvider.
                    instance = (AccountProvider)System.Activator.CreateInstance(System.Type.GetType(ConfigManager.Settings.Account.ProviderType));
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs whenever a concrete subclass is constructed, including the one created by Instance.
        /// It copies the account settings from configuration into the adapter before any query can
        /// run.
        /// </summary>
        public AccountProvider()
        {
            // The connection string and both caching values come from the Account section of the
            // configuration, the same section that names the provider type.
            this.ConnectionString = ConfigManager.Settings.Account.ConnectionString;
            // Caching is switched on or off per provider instance from configuration.
            // CacheDuration supplies the length the base adapter works with.
            this.EnableCaching = ConfigManager.Settings.Account.EnableCaching;
            this.CacheDuration = ConfigManager.Settings.Account.CacheDuration;
        }

        /// <summary>
        /// Maps the current row into an AccountContainer and does not call Read. The caller must
        /// already have advanced the reader onto a row, or the column reads have no row to read
        /// from.
        /// </summary>
        protected virtual AccountContainer GetAccountContainerFromDataReader(IDataReader reader)
        {
            // IsHL7Integrated is the inverse of the IsSchedule column. A row with IsSchedule true
            // gives IsHL7Integrated false, and IsSchedule false gives true. CountryId is always
            // set to 0 rather than read from the row.
            AccountContainer container = new AccountContainer()
            {
                AccountId = GetInteger(reader, "intAccountId"),
                Name = GetString(reader, "strNameOfPractice"),
                Status = GetInteger(reader, "intStatus"),
                EMRTypeId = GetInteger(reader, "HL7MRSSystemType"),
                Address = GetString(reader, "strAddress"),
                City = GetString(reader, "strCity"),
                StateId = GetInteger(reader, "intState"),
                CountryId = 0, // field removed 20150203 (ML 1865)
                State = GetString(reader, "strStateCode"),
                PostalCode = GetString(reader, "strZipCode"),
                PhoneNumber = GetString(reader, "strPhone"),
                AccountTypeId = GetInteger(reader, "intAccountType"),
                DoctorName = GetString(reader, "strDoctorName"),
                IsHL7Integrated = !GetBoolean(reader, "IsSchedule"),
                IsCallCenterChild = GetBoolean(reader, "bitIsCallCenterChild"),
                CreateDate = GetDateTime(reader, "dtCreateDate")
            };
            return container;
        }

        /// <summary>
        /// Calls Read until it returns false, mapping one container per row. A result with no rows
        /// gives an empty list rather than null, and the reader is left fully consumed.
        /// </summary>
        protected virtual List<AccountContainer> GetAccountContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountContainer> container = new List<AccountContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Builds the wider account view. It carries the same basic fields as
        /// GetAccountContainerFromDataReader, including the inverted IsSchedule flag, plus
        /// preference summaries, counts and the deletion password decoded from bytes.
        /// </summary>
        protected virtual AccountMercuryContainer GetAccountMercuryContainerFromDataReader(IDataReader reader)
        {
            // The password starts empty and stays empty if the decode below fails for any reason.
            string _password = string.Empty;
            try
            {
                // The LeadPassword column is cast directly to a byte array. A DBNull or a
                // non-binary value makes the cast throw, and the empty catch leaves the password
                // as an empty string.
                byte[] barray = (byte[])reader["LeadPassword"];
                // ASCII decoding maps each byte to one character. Any byte above 127 becomes a
                // question mark in the resulting string.
                _password = ASCIIEncoding.ASCII.GetString(barray);
            } catch { }
            

            // Each preference summary is an OR of two channel flags. For example,
            // PrefConfirmationSms false and PrefConfirmationEmail true gives Pref_ConfirmationsOn
            // true; only both false gives false. Feedback uses the email flag alone.
            AccountMercuryContainer container = new AccountMercuryContainer()
            {
                AccountId = GetInteger(reader, "intAccountId"),
                Name = GetString(reader, "strNameOfPractice"),
                Status = GetInteger(reader, "intStatus"),
                EMRTypeId = GetInteger(reader, "HL7MRSSystemType"),
                Address = GetString(reader, "strAddress"),
                City = GetString(reader, "strCity"),
                StateId = GetInteger(reader, "intState"),
                CountryId = 0, // field removed 20150203 (ML 1865)
                State = GetString(reader, "strStateCode"),
                PostalCode = GetString(reader, "strZipCode"),
                PhoneNumber = GetString(reader, "strPhone"),
                AccountTypeId = GetInteger(reader, "intAccountType"),
                DoctorName = GetString(reader, "strDoctorName"),
                IsHL7Integrated = !GetBoolean(reader, "IsSchedule"),
                IsCallCenterChild = GetBoolean(reader, "bitIsCallCenterChild"),

                
                Pref_ConfirmationsOn = (GetBoolean(reader, "PrefConfirmationSms") || GetBoolean(reader, "PrefConfirmationEmail")),
                Pref_RemindersOn = (GetBoolean(reader, "PrefReminderSms") || GetBoolean(reader, "PrefReminderEmail")),
                Pref_FeedbackOn = GetBoolean(reader, "PrefFeedbackEmail"),


                Pref_HL7CreateLeadsOnAllMessages = GetBoolean(reader, "HL7LeadCreationFlag"),
                Pref_PasswordForDeletion = GetBoolean(reader, "Pref_PasswordForDeletion"),
                AllowHL7Install = GetBoolean(reader, "AllowInstallFlag"),
                EmailCampaigns = GetInteger(reader, "EmailCampaignCount"),
                PhoneNumberCount = GetInteger(reader, "PhoneNumberCount"),
                PhoneNumberMax = GetInteger(reader, "MaxTwilioNumber"),
                DoctorCount = GetInteger(reader, "DoctorCount"),
                PasswordForDeletion = _password,
                HL7AccessCode = GetString(reader, "InstallationCode"),
                TimeZoneId = GetInteger(reader, "intTimeZone"),
                IsDeleted = GetBoolean(reader, "IsDeleted"),
                WebsiteUrl = GetString(reader, "strWebsite"),
                CreateDate = GetDateTime(reader, "dtCreateDate")
            };

            

            return container;
        }

        /// <summary>
        /// Maps every remaining row into an AccountMercuryContainer list. A reader with no rows
        /// yields an empty list.
        /// </summary>
        protected virtual List<AccountMercuryContainer> GetAccountMercuryContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountMercuryContainer> container = new List<AccountMercuryContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountMercuryContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Combines the basic account identity with the Twilio columns: SID, friendly name, type,
        /// auth token, default SMS number and maximum number count. MaxTwilioNumber is the same
        /// column the Mercury mapper exposes as PhoneNumberMax.
        /// </summary>
        protected virtual AccountTwilioDetailsContainer GetAccountTwilioDetailsContainerFromDataReader(IDataReader reader)
        {
            AccountTwilioDetailsContainer container = new AccountTwilioDetailsContainer()
            {
                AccountId = GetInteger(reader, "intAccountId"),
                Name = GetString(reader, "strNameOfPractice"),
                Status = GetInteger(reader, "intStatus"),
                CreateDate = GetDateTime(reader, "dtCreateDate"),
                TwilioAccountSID = GetString(reader, "strSID"),
                TwilioAccountName = GetString(reader, "strFriendlyName"),
                TwilioAccountType = GetString(reader, "strType"),
                TwilioAuthToken = GetString(reader, "strAuthToken"),
                DefaultPhoneNumber = GetString(reader, "SMSDefaultPhone"),
                MaxPhoneNumbers = GetInteger(reader, "MaxTwilioNumber")
            };

            return container;
        }

        /// <summary>
        /// Loops Read to the end of the result and maps each row. This is the form needed when one
        /// account id matches more than one Twilio row.
        /// </summary>
        protected virtual List<AccountTwilioDetailsContainer> GetAccountTwilioDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountTwilioDetailsContainer> container = new List<AccountTwilioDetailsContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountTwilioDetailsContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Maps office hours as DateTime values and the notification, password and surgery flags.
        /// The carrier column intCarrier is read with GetString, so MobileCarrier is a string even
        /// though the column name suggests a number. LeadPassword is read as a string here, unlike
        /// the byte decoding in the Mercury mapper.
        /// </summary>
        protected virtual AccountPreferenceScreenContainer GetAccountPreferenceScreenContainerFromDataReader(IDataReader reader)
        {
            AccountPreferenceScreenContainer container = new AccountPreferenceScreenContainer()
            {
                PreferenceId = GetInteger(reader, "intPreferenceID"),
                AccountId = GetInteger(reader, "intAccountId"),
                OpenTime = GetDateTime(reader, "dtOfficeSTtime"),
                CloseTime = GetDateTime(reader, "dtOfficeEndTime"),
                AllowLateTime = GetDateTime(reader, "dtAllowLateTime"),
                SaturdayOpenTime = GetDateTime(reader, "dtSaturdayFromTime"),
                SaturdayCloseTime = GetDateTime(reader, "dtSaturdayToTime"),
                SundayOpenTime = GetDateTime(reader, "dtSundayFromTime"),
                SundayCloseTime = GetDateTime(reader, "dtSundayToTime"),
                NotifyTime = GetInteger(reader, "intNotifyTime"),
                NotifyTImeType = GetInteger(reader, "intNotifyTimeType"),
                IsNotifyEmail = GetBoolean(reader, "IsNotifyEmail"),
                IsNotfiySMS = GetBoolean(reader, "IsNotifySMS"),
                MobileNo = GetString(reader, "strMobileNo"),
                MobileCarrier = GetString(reader, "intCarrier"),
                WeekType = GetInteger(reader, "intWeekType"),
                IsSpanishMail = GetBoolean(reader, "IsSpanishMail"),
                IsSendPostConsultSurvey = GetBoolean(reader, "IsSendPostConsultSurvey"),
                HL7EmailNotifications = GetBoolean(reader, "boolHL7EmailNotifications"),
                HL7SMSNotifications = GetBoolean(reader, "boolHL7SMSNotifications"),
                IsCampaignAdded = GetBoolean(reader, "IsCampaignAdded"),
                IsPasswordRequired = GetBoolean(reader, "IsPasswordRequired"),
                LeadPassword = GetString(reader, "LeadPassword"),
                IsPasswordSetupWizard = GetBoolean(reader, "IsPasswordSetupWizard"),
                SetupWizardPassword = GetString(reader, "SetupWizardPassword"),
                NotifyEmail = GetString(reader, "strNotifyMail"),
                SendMailSubject = GetString(reader, "strSendMailSubject"),
                SendMailBcc = GetString(reader, "strSendMailBcc"),
                IsSurgeryEmail = GetBoolean(reader, "IsSurgeryMail"),
                IsMi7Integrated = GetBoolean(reader, "bitIsMi7Integrated"),
                SendAppointmentNotificationsForSurgeries = GetBoolean(reader, "bitSendAppointmentNotificationForSurgeries"),
                SendAppointmentReschedulesForSurgeries = GetBoolean(reader, "bitSendAppointmentReschedulesForSurgeries"),
                SendAppointmentCancelationsForSurgeries = GetBoolean(reader, "bitSendAppointmentCancelationsForSurgeries"),
                IsRescMgmt = GetBoolean(reader, "IsRescMgmt"),
                ConsentRequired = GetBoolean(reader, "prefConsentRequired"),
                EMRIntegrationsPassword = GetString(reader, "EMRIntegrationsPassword"),
                PrefUserConversionReport = GetBoolean(reader, "PrefConversionReportByUser")
                
            };

            return container;
        }

        /// <summary>
        /// Same loop pattern: one container per remaining row, and an empty list when no rows are
        /// left.
        /// </summary>
        protected virtual List<AccountPreferenceScreenContainer> GetAccountPreferenceScreenContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountPreferenceScreenContainer> container = new List<AccountPreferenceScreenContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountPreferenceScreenContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Uses the positional constructor, so the argument order must match
        /// AccountTimeZoneDetailsContainer's parameter order; swapping the two doubles would swap
        /// the time differences silently. The column name "Standard Name" contains a space, unlike
        /// "StandardName" in the time-zone mapper.
        /// </summary>
        protected virtual AccountTimeZoneDetailsContainer GetAccountTimeZoneDetailsContainerFromDataReader(IDataReader reader)
        {
            var container = new AccountTimeZoneDetailsContainer(
                GetInteger(reader, "intAccountId"),
                GetString(reader, "strNameOfPractice"),
                GetInteger(reader, "intStatus"),
                GetInteger(reader, "intTimeZone"),
                GetString(reader, "Standard Name"),
                GetString(reader, "TimeZoneAbb"),
                GetDouble(reader, "timediff"),
                GetDouble(reader, "ServerTimeDiff"),
                GetDateTime(reader, "dtCreateDate"));

            return container;
        }

        /// <summary>
        /// Maps every remaining row to a time-zone detail entry and returns an empty list if none
        /// are left.
        /// </summary>
        protected virtual List<AccountTimeZoneDetailsContainer> GetAccountTimeZoneDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountTimeZoneDetailsContainer> container = new List<AccountTimeZoneDetailsContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountTimeZoneDetailsContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Maps the full preference set for one account: channel flags for each appointment event,
        /// campaign check settings and intervals, after-hours and weekend permissions per channel,
        /// surgery options, EDM editor credentials and the time-zone difference.
        /// </summary>
        protected virtual AccountPreferencesContainer GetAccountPreferencesContainerFromDataReader(IDataReader reader)
        {
            // AlwaysCreateLead compares HL7LeadCreationFlag with 2 instead of treating it as a
            // bool. A stored 2 gives true, while 0 or 1 give false. The Mercury mapper reads the
            // same column with GetBoolean. SendAppointmentConfirmationsForSurgeries comes from
            // IsSurgeryMail, and AutoDialer comes from the IsAotuDialer column as spelled.
            AccountPreferencesContainer container = new AccountPreferencesContainer()
            {
                AccountId = GetInteger(reader, "intAccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                FromPhone = GetString(reader, "SMSDefaultPhone"),
                AlwaysCreateLead = Convert.ToBoolean(GetInteger(reader, "HL7LeadCreationFlag") == 2),
                AlwaysOverwriteData = GetBoolean(reader, "PrefHL7OverwriteData"),
                EmailCampaigns = GetBoolean(reader, "PrefEmailCampaigns"),
                AppointmentConfirmationEmail = GetBoolean(reader, "PrefConfirmationEmail"),
                AppointmentConfirmationSms = GetBoolean(reader, "PrefConfirmationSms"),
                AppointmentReminderEmail = GetBoolean(reader, "PrefReminderEmail"),
                AppointmentReminderSms = GetBoolean(reader, "PrefReminderSms"),
                AppointmentScheduleEmail = GetBoolean(reader, "PrefScheduledEmail"),
                AppointmentScheduleSms = GetBoolean(reader, "PrefScheduledSms"),
                AppointmentRescheduleEmail = GetBoolean(reader, "PrefRescheduledEmail"),
                AppointmentRescheduleSms = GetBoolean(reader, "PrefRescheduledSms"),
                AppointmentCancelEmail = GetBoolean(reader, "PrefCancelEmail"),
                AppointmentCancelSms = GetBoolean(reader, "PrefCancelSms"),
                AppointmentFeedbackEmail = GetBoolean(reader, "PrefFeedbackEmail"),
                VerifyRecipientOfTexts = GetBoolean(reader, "bitVerifyRecipientOfTexts"),

                EMRType = GetInteger(reader, "HL7MRSSystemType"),
                Campaign_EMR_NewLeadCheck = GetInteger(reader, "intCampaign_EMR_NewLeadCheck"),
                Campaign_NewApptCheck = GetInteger(reader, "intCampaign_NewApptCheck"),
                Campaign_Twilio_NewLeadCheck = GetInteger(reader, "intCampaign_Twilio_NewLeadCheck"),
                Campaign_WebApi_NewLeadCheck = GetInteger(reader, "intCampaign_API_NewLeadCheck"),
                Campaign_Manual_NewLeadCheck = GetInteger(reader, "intCampaign_Manual_NewLeadCheck"),
                Campaign_EMR_UpdateLeadCheck_HourInterval = GetInteger(reader, "intCampaign_EMR_UpdateLeadCheck_HourInterval"),
                Campaign_WebApi_UpdateLeadCheck_HourInterval = GetInteger(reader, "intCampaign_API_UpdateLeadCheck_HourInterval"),
                Campaign_Manual_UpdateLeadCheck_HourInterval = GetInteger(reader, "intCampaign_Manual_UpdateLeadCheck_HourInterval"),
                Campaign_ApptUpdate_HourInterval = GetInteger(reader, "intCampaign_ApptUpdate_HourInterval"),

                //PREFS: Emails
                Campaign_OkayToEmailAfterHours = GetBoolean(reader, "bitCampaign_OkayToEmailAfterHours"),
                Campaign_OkayToEmailWeekends = GetBoolean(reader, "bitCampaign_OkayToEmailWeekends"),

                //PREFS: SMS
                Campaign_OkayToTextAfterHours = GetBoolean(reader, "bitCampaign_OkayToTextAfterHours"),
                Campaign_OkayToTextWeekends = GetBoolean(reader, "bitCampaign_OkayToTextWeekends"),

                //PREFS: Call
                Campaign_OkayToVoiceAfterHours = GetBoolean(reader, "bitCampaign_OkayToVoiceAfterHours"),
                Campaign_OkayToVoiceWeekends = GetBoolean(reader, "bitCampaign_OkayToVoiceWeekends"),
                IsMi7Integrated = GetBoolean(reader, "bitIsMi7Integrated"),

                EdmEditorEnabled = GetBoolean(reader, "bitEdmEditorEnabled"),
                EdmEditorUserName = GetString(reader, "strEdmEditorUserName"),
                EdmEditorMagicWord = GetString(reader, "strEdmEditorMagicWord"),

                SendAppointmentCancelationsForSurgeries = GetBoolean(reader, "bitSendAppointmentCancelationsForSurgeries"),
                SendAppointmentReschedulesForSurgeries = GetBoolean(reader, "bitSendAppointmentReschedulesForSurgeries"),
                SendAppointmentNotificationForSurgeries = GetBoolean(reader, "bitSendAppointmentNotificationForSurgeries"),
                SendAppointmentConfirmationsForSurgeries = GetBoolean(reader, "IsSurgeryMail"),

                Emails_AlwaysIncludeOptOutLink = GetBoolean(reader, "bitCampaign_AlwaysIncludeOptOutLink"),
                AppointmentConfirmation_IncludeRescheduleOption = GetBoolean(reader, "IsRescMgmt"),

                TimeZoneDiff = GetDouble(reader, "TimeZoneDifference"),

                AutoDialer = GetBoolean(reader, "IsAotuDialer"),
                OnlineScheduling = GetBoolean(reader, "OnlineSchedulingEnabled")
            };

            return container;
        }
        /// <summary>
        /// Reads the same office-hour columns as the preference-screen mapper, but with GetString,
        /// so the times reach the container as text rather than DateTime values. CampaignAdded is
        /// read as an integer here, while the preference-screen mapper reads IsCampaignAdded as a
        /// bool. The column intAccountID differs in case from intAccountId used elsewhere.
        /// </summary>
        protected virtual GeneralAccountPreferencesContainer GetAccountGeneralPreferencesContainerFromDataReader(IDataReader reader)
        {
            GeneralAccountPreferencesContainer container = new GeneralAccountPreferencesContainer()
            {
                PreferenceID = GetInteger(reader, "intPreferenceID"),
                AccountId = GetInteger(reader, "intAccountID"),
                OfficeSTtime = GetString(reader, "dtOfficeSTtime"),
                OfficeEndTime = GetString(reader, "dtOfficeEndTime"),
                AllowLateTime = GetString(reader, "dtAllowLateTime"),
                SaturdayFromTime = GetString(reader, "dtSaturdayFromTime"),
                SaturdayToTime = GetString(reader, "dtSaturdayToTime"),
                SundayFromTime = GetString(reader, "dtSundayFromTime"),
                SundayToTime = GetString(reader, "dtSundayToTime"),
                NotifyTime = GetInteger(reader, "intNotifyTime"),
                NotifyTimeType = GetInteger(reader, "intNotifyTimeType"),
                WeekType = GetInteger(reader, "intWeekType"),
                NotifyEmail = GetBoolean(reader, "IsNotifyEmail"),
                NotifySMS = GetBoolean(reader, "IsNotifySMS"),
                MobileNo = GetString(reader, "strMobileNo"),
                SpanishMail = GetBoolean(reader, "IsSpanishMail"),
                SendPostConsult = GetBoolean(reader, "IsSendPostConsultSurvey"),
                LeadPasswordRequired = GetBoolean(reader, "IsPasswordRequired"),
                LeadPassword = GetString(reader, "LeadPassword"),
                SetupWizardPasswordRequired = GetBoolean(reader, "IsPasswordSetupWizard"),
                SetupWizardPassword = GetString(reader, "SetupWizardPassword"),
                NotifyMail = GetString(reader, "strNotifyMail"),
                SendMailSubject = GetString(reader, "strSendMailSubject"),
                SendMailBcc = GetString(reader, "strSendMailBcc"),
                SurgeryMail = GetBoolean(reader, "IsSurgeryMail"),
                RescMgmt = GetBoolean(reader, "IsRescMgmt"),
                RequireConsent = GetBoolean(reader, "prefConsentRequired"),
                EMRIntegrationsPassword = GetString(reader, "EMRIntegrationsPassword"),
                CampaignAdded = GetInteger(reader, "IsCampaignAdded"),
                LeadExportPasswordRequired = GetBoolean(reader, "IsPasswordLeadExport"),
                LeadExportPassword = GetString(reader, "LeadExportPassword"),
                StaffLocationPasswordRequired = GetBoolean(reader, "IsPasswordStaffLocation"),
                StaffLocationPassword = GetString(reader, "StaffLocationPassword"),
                PatientCommsPasswordRequired = GetBoolean(reader, "IsPasswordPatientComms"),
                PatientCommsPassword = GetString(reader, "PatientCommsPassword")
            };
            return container;
        }
        /// <summary>
        /// Maps every remaining row. The explicit this. call still dispatches to any subclass
        /// override of the single-row mapper.
        /// </summary>
        protected virtual List<AccountPreferencesContainer> GetAccountPreferencesContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountPreferencesContainer> container = new List<AccountPreferencesContainer>();
            while (reader.Read())
            {
                container.Add(this.GetAccountPreferencesContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Reads a multi-row result into one container. The first row supplies the account id and
        /// name plus the first preference; every later row adds one more preference. This mapper
        /// calls Read itself, so the caller must pass a reader that has not been advanced.
        /// </summary>
        protected virtual AppointmentCommunicationPreferencesContainer GetAppointmentCommunicationPreferences(IDataReader reader)
        {
            // The Preferences list is created before any Read, so an empty result still returns a
            // container with an empty list and default account fields rather than null.
            AppointmentCommunicationPreferencesContainer container = new AppointmentCommunicationPreferencesContainer();
            container.Preferences = new List<AppointmentCommunicationPreferenceContainer>();
            // read the account level preferences (1 and only 1 expected)
            if (reader.Read())
            {
                // The account identity is taken only from the first row. Values in those columns
                // on later rows are ignored.
                container.AccountId = GetInteger(reader, "intAccountId");
                container.AccountName = GetString(reader, "strNameOfPractice");

                // The first row's preference is added before the loop, so it stays at index 0
                // ahead of the rows read below.
                AppointmentCommunicationPreferenceContainer accountLevelPreferences = new AppointmentCommunicationPreferenceContainer();
                accountLevelPreferences.ParentId = GetInteger(reader, "ParentId");
                accountLevelPreferences.PreferenceId = GetInteger(reader, "PrefId");
                accountLevelPreferences.PreferenceName = GetString(reader, "PrefName");
                accountLevelPreferences.PrefernceValue = GetInteger(reader, "PrefValue");
                accountLevelPreferences.TypeId = GetInteger(reader, "PrefTypeId");
                container.Preferences.Add(accountLevelPreferences);
            }
            // Continues from the second row to the end of the result. Each further row becomes one
            // more entry with the same five fields.
            while (reader.Read())
            {
                AppointmentCommunicationPreferenceContainer preferences = new AppointmentCommunicationPreferenceContainer();
                preferences.ParentId = GetInteger(reader, "ParentId");
                preferences.PreferenceId = GetInteger(reader, "PrefId");
                preferences.PreferenceName = GetString(reader, "PrefName");
                preferences.PrefernceValue = GetInteger(reader, "PrefValue");
                preferences.TypeId = GetInteger(reader, "PrefTypeId");
                container.Preferences.Add(preferences);
            }
            return container;
        }

        /// <summary>
        /// Follows the same first-row-then-remaining-rows layout as
        /// GetAppointmentCommunicationPreferences, but fills CommPreferenceContainer entries. It
        /// also calls Read itself and must receive an unadvanced reader.
        /// </summary>
        protected virtual AccountCommPreferencesContainer GetAccountCommPreferences(IDataReader reader)
        {
            AccountCommPreferencesContainer container = new AccountCommPreferencesContainer();
            // Creating the list first means a result with no rows returns a container with zero
            // preferences instead of a null list.
            container.Preferences = new List<CommPreferenceContainer>();
            // read the account level preferences (1 and only 1 expected)
            if (reader.Read())
            {
                // Only the first row sets AccountId and AccountName. With two rows, for example,
                // the container holds two preferences and the account identity from row one.
                container.AccountId = GetInteger(reader, "intAccountId");
                container.AccountName = GetString(reader, "strNameOfPractice");

                CommPreferenceContainer accountLevelPreferences = new CommPreferenceContainer();
                accountLevelPreferences.ParentId = GetInteger(reader, "ParentId");
                accountLevelPreferences.PreferenceId = GetInteger(reader, "PrefId");
                accountLevelPreferences.PreferenceName = GetString(reader, "PrefName");
                accountLevelPreferences.PrefernceValue = GetInteger(reader, "PrefValue");
                accountLevelPreferences.TypeId = GetInteger(reader, "PrefTypeId");
                container.Preferences.Add(accountLevelPreferences);
            }
            // The loop picks up at the second row because the if above has already consumed the
            // first.
            while (reader.Read())
            {
                CommPreferenceContainer preferences = new CommPreferenceContainer();
                preferences.ParentId = GetInteger(reader, "ParentId");
                preferences.PreferenceId = GetInteger(reader, "PrefId");
                preferences.PreferenceName = GetString(reader, "PrefName");
                preferences.PrefernceValue = GetInteger(reader, "PrefValue");
                preferences.TypeId = GetInteger(reader, "PrefTypeId");
                container.Preferences.Add(preferences);
            }
            return container;
        }

        /// <summary>
        /// Maps one row of funnel counts. CompletedCount comes from the ProcedureCount column, and
        /// the other counts come from the columns named after them.
        /// </summary>
        protected virtual AccountFunnelContainer GetAccountFunnelContainerFromDataReader(IDataReader reader)
        {
            return new AccountFunnelContainer()
            {
                AccountId = GetInteger(reader, "AccountId"),
                NewCount = GetInteger(reader, "NewCount"),
                FollowupCount = GetInteger(reader, "FollowUpCount"),
                ScheduledCount = GetInteger(reader, "ScheduledCount"),
                ConsultedCount = GetInteger(reader, "ConsultedCount"),
                CompletedCount = GetInteger(reader, "ProcedureCount"),
                NotQualifiedCount = GetInteger(reader, "NotQualifiedCount")
            };
        }

        /// <summary>
        /// Maps one row holding an account id, an integer feedback count and a double average
        /// rating.
        /// </summary>
        protected virtual AccountFeedbackContainer GetFeedbackCountAvg(IDataReader reader)
        {
            return new AccountFeedbackContainer()
            {
                AccountId = GetInteger(reader, "AccountId"),
                FeedbackCount = GetInteger(reader, "FeedbackCount"),
                AverageRating = GetDouble(reader, "AvgRating")
            };
        }

        /// <summary>
        /// Maps one detailed lead row, including EMR, lead-source, fee-quote, rating and time-zone
        /// fields. Interests always starts as a new empty list and is never filled from the row, so
        /// any interests must be added by the caller.
        /// </summary>
        protected virtual AccountLeadContainer GetAccountLeadContainerFromDataReader(IDataReader reader)
        {
            return new AccountLeadContainer
            {
                AccountId = GetInteger(reader, "intAccountId"),
                Address = GetString(reader, "strAddress"),
                City = GetString(reader, "strCity"),
                ContactId = GetInteger(reader, "ContactId"),
                ContactName = GetString(reader, "ContactName"),
                LastContact = GetDateTime(reader, "LastContact"),
                CreateDate = GetDateTime(reader, "CreateDate"),
                EMRId = GetInteger(reader, "SchedulingSystemID"),
                EMRName = GetString(reader, "PM_EMR"),
                IndustryId = GetInteger(reader, "intPracticeField"),
                Interests = new List<int>(),
                LeadSource = GetString(reader, "PrimaryAcc"),
                LeadSourceTwo = GetString(reader, "SecondaryAcc"),
                MonthlyFeeQuote = GetDouble(reader, "MonthlyFeeQuote"),
                Name = GetString(reader, "strNameOfPractice"),
                StateId = GetInteger(reader, "intState"),
                StateName = GetString(reader, "StateName"),
                StatusId = GetInteger(reader, "intStatus"),
                RatingId = GetInteger(reader, "intRating"),
                Website = GetString(reader, "strWebsite"),
                SetupFeeQuote = GetDouble(reader, "SetupFeeQuote"),
                TimeZoneId = GetInteger(reader, "intTimeZone"),
                TimeZoneName = GetString(reader, "TimeZoneName"),
                TypeId = GetInteger(reader, "intLeadType"),
		};
        }

        /// <summary>
        /// Builds the lighter lead-list item: call and email counts replace the address, fee and
        /// EMR fields of the detailed lead container.
        /// </summary>
        protected virtual AccountLeadItemContainer GetAccountLeadItemContainerFromDataReader(IDataReader reader)
        {
            return new AccountLeadItemContainer
            {
                AccountId = GetInteger(reader, "intAccountId"),
                City = GetString(reader, "strCity"),
                NumOfCalls = GetInteger(reader, "NumOfCalls"),
                NumOfEmails = GetInteger(reader, "NumOfEmails"),
                ContactName = GetString(reader, "ContactName"),
                LastContact = GetDateTime(reader, "LastContact"),
                CreateDate = GetDateTime(reader, "CreateDate"),
                IndustryId = GetInteger(reader, "intPracticeField"),
                LeadSource = GetString(reader, "PrimaryAcc"),
                Name = GetString(reader, "strNameOfPractice"),
                StateId = GetInteger(reader, "intState"),
                StateName = GetString(reader, "StateName"),
                StatusId = GetInteger(reader, "intStatus"),
                RatingId = GetInteger(reader, "intRating"),
                TimeZoneId = GetInteger(reader, "intTimeZone"),
                TimeZoneName = GetString(reader, "TimeZoneName"),
            };
        }

        /// <summary>
        /// Maps every remaining row into lead items. This is the list that RetrieveAccountLeads
        /// pages through.
        /// </summary>
        protected virtual List<AccountLeadItemContainer> GetAccountLeadItemContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountLeadItemContainer> container = new List<AccountLeadItemContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountLeadItemContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Maps one time-zone row. The id comes from zoneID and the display name from the timezone
        /// column; TimeDifference is read as a double, so fractional hour offsets are kept.
        /// </summary>
        protected virtual TimeZoneDetailsContainer GetTimeZoneDetailsContainerFromDataReader(IDataReader reader)
        {
            TimeZoneDetailsContainer container = new TimeZoneDetailsContainer()
            {
                TimeZoneId = GetInteger(reader, "zoneID"),
                Name = GetString(reader, "timezone"),
                Abbr = GetString(reader, "TimeZoneAbb"),
                TimeDifference = GetDouble(reader, "timediff"),
                StandardName = GetString(reader, "StandardName")
            };

            return container;
        }

        // Custom Message
        protected virtual AccountCustomMessageContainer GetAccountCustomMessageContainerFromDataReader(IDataReader reader)
        {
            // Maps one custom message. The Path column becomes EmailTemplatePath, and the four id
            // columns are the same keys that CustomMessageByDetails looks up by.
            AccountCustomMessageContainer container = new AccountCustomMessageContainer()
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountId"),
                LocationId = GetInteger(reader, "LocationId"),
                DoctorId = GetInteger(reader, "DoctorId"),
                TypeId = GetInteger(reader, "TypeId"),
                EmailTemplatePath = GetString(reader, "Path"),
                TextMessage = GetString(reader, "TextMessage")
            };

            return container;
        }

        /// <summary>
        /// Maps every remaining custom-message row. An account with no messages yields an empty
        /// list.
        /// </summary>
        protected virtual List<AccountCustomMessageContainer> GetAccountCustomMessageContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountCustomMessageContainer> container = new List<AccountCustomMessageContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountCustomMessageContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Maps one autocomplete row, then rewrites the phone number for display when it has
        /// exactly ten characters.
        /// </summary>
        protected virtual AccountAutoCompleteContainer GetAccountAutoCompleteContainerFromDataReader(IDataReader reader)
        {
            AccountAutoCompleteContainer container = new AccountAutoCompleteContainer
            {
                AccountId = GetInteger(reader, "intAccountId"),
                AccountName = GetString(reader, "strNameOfPractice"),
                DoctorName = GetString(reader, "strDoctorName"),
                PhoneNumber = GetString(reader, "strPhone"),
                City = GetString(reader, "strCity"),
                State = GetString(reader, "strStateCode")
            };
            // Null or empty phone values are left untouched, so the parse below never sees them.
            if (!string.IsNullOrEmpty(container.PhoneNumber))
            {
                // Only a value of exactly ten characters is reformatted. Shorter, longer or
                // already punctuated values pass through unchanged.
                if (container.PhoneNumber.Length == 10)
                {
                    // The ten characters are parsed as a number and pushed through a digit mask.
                    // For example, "1234567890" becomes "(123) 456-7890". A ten-character value
                    // that is not numeric makes double.Parse throw.
                    container.PhoneNumber = String.Format("{0:(###) ###-####}", double.Parse(container.PhoneNumber));
                }
            }
            return container;
        }

        /// <summary>
        /// Maps every remaining autocomplete row, applying the phone formatting to each.
        /// </summary>
        protected virtual List<AccountAutoCompleteContainer> GetAccountAutoCompleteContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountAutoCompleteContainer> container = new List<AccountAutoCompleteContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountAutoCompleteContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Maps every remaining row into lightbox templates. It calls the single-row mapper defined
        /// just below, and the order of the two methods in the file has no effect.
        /// </summary>
        protected virtual List<AccountLightBoxTemplateContainer> GetAccountLightBoxContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountLightBoxTemplateContainer> container = new List<AccountLightBoxTemplateContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountLightBoxContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// AccountID is read as a string rather than an int, so callers comparing it with numeric
        /// account ids must convert it. The four boolean targeting flags are copied straight from
        /// their columns.
        /// </summary>
        protected virtual AccountLightBoxTemplateContainer GetAccountLightBoxContainerFromDataReader(IDataReader reader)
        {
            AccountLightBoxTemplateContainer container = new AccountLightBoxTemplateContainer
            {
                TemplateId = GetInteger(reader, "TemplateId"),
                AccountID = GetString(reader, "AccountID"),
                TemplateName = GetString(reader, "TemplateName"),
                TemplateBody = GetString(reader, "TemplateBody"),
                IsActive = GetBoolean(reader, "IsActive"),
                FeedbackturnedOff = GetBoolean(reader, "FeedbackturnedOff"),
                NoActiveCampaigns = GetBoolean(reader, "NoActiveCampaigns"),
                NoCallTrackingNumbers = GetBoolean(reader, "NoCallTrackingNumbers"),
                AllActiveAccounts = GetBoolean(reader, "AllActiveAccounts")
            };
            return container;
        }

        /// <summary>
        /// Fills only two fields: the feedback-email preference and the AccountResources count. All
        /// other ReviewSetupContainer fields keep their defaults.
        /// </summary>
        protected virtual ReviewSetupContainer GetReviewSetup1ContainerFromDataReader(IDataReader reader)
        {
            return new ReviewSetupContainer
            {
                PrefFeedBack = GetBoolean(reader, "PrefFeedbackEmail"),
                AccountResources = GetInteger(reader, "AccountResources")
            };
        }


        /// <summary>
        /// Maps the account-wide feedback rule, including send rule, rating threshold, the two mail
        /// templates, custom URL data, signatures, meta text and the text-message settings.
        /// MailTemplate1 and MailTemplate2 are read from columns with those names, unlike the
        /// contact mapper below.
        /// </summary>
        protected virtual ReviewSetupContainer GetAccountFeedbackRuleContainerFromDataReader(IDataReader reader)
        {
            return new ReviewSetupContainer
            {
                AccountID = GetInteger(reader, "intAccountID"),
                PracticeName = GetString(reader, "strNameOfPractice"),
                SendRule = GetInteger(reader, "SendRule"),
                RuleRating = GetInteger(reader, "RuleRating"),
                MailTemplate1 = GetString(reader, "MailTemplate1"),
                MailTemplate2 = GetString(reader, "MailTemplate2"),
                ReviewSystemStatus = GetBoolean(reader, "ReviewSystemStatus"),
                FeedBackProcess = GetInteger(reader, "FeedBackProcess"),
                CustomUrl = GetString(reader, "CustomUrl"),
                IsPublic = GetBoolean(reader, "IsPublic"),
                FeedbackMailFrom = GetString(reader, "FeedbackMailFrom"),
                ExternalOnlyEmail = GetString(reader, "ExternalOnlyEmail"),
                InternalEmail = GetString(reader, "InternalEmail"),
                OverWriteHappy = GetBoolean(reader, "IsHappyMailOverWrite"),
                OverWriteUnHappy = GetBoolean(reader, "IsUnHappyMailOverWrite"),
                CustomUrlLink = GetString(reader, "CustomURLLink"),
                FeedbackSignature = GetString(reader, "FeedbackSignature"),
                ContactusURL = GetString(reader, "ContactusURL"),
                ReviewImageName = GetString(reader, "ReviewImageName"),
                FeedbackLogoName = GetString(reader, "FeedbackLogoName"),
                CityName = GetString(reader, "strCity"),
                DisplayMail = GetString(reader, "DisplayMail"),
                RatingType = GetInteger(reader, "RatingType"),
                DaysPref = GetInteger(reader, "DaysPref"),
                FeedbackTitle = GetString(reader, "FeedbackTitle"),
                DescriptionMeta = GetString(reader, "DescriptionMeta"),
                KeywordsMeta = GetString(reader, "KeywordsMeta"),
                FeedbackURL = GetString(reader, "FeedbackURL"),
                IsActiveExternalEmail = GetBoolean(reader, "IsActiveExternalEmail"),
                IsActiveInternalEmail = GetBoolean(reader, "IsActiveInternalEmail"),
                OverwriteName = GetString(reader, "OverwriteName"),
                TextDaysPref = GetInteger(reader, "TextDaysPref"),
                ActiveOverwriteName = GetBoolean(reader, "ActiveOverwriteName"),
                TextMessage = GetString(reader, "TextMessage"),
                TextMessageActive = GetBoolean(reader, "TextMessageActive")
            };
        }

        


        /// <summary>
        /// Maps one doctor's feedback switch. ContactName joins first and last name with a single
        /// space, so "Ann" and "Lee" give "Ann Lee", and an empty first name leaves a leading
        /// space. ReviewSystemStatus comes from the OnUniqueFeedback column.
        /// </summary>
        protected virtual ReviewSetupContainer GetDoctorFeedbackRuleContainerFromDataReader(IDataReader reader)
        {
            return new ReviewSetupContainer
            {
                AccountID = GetInteger(reader, "intAccountId"),
                ContactID = GetInteger(reader, "intDoctorID"),
                ContactName = string.Format("{0} {1}", GetString(reader, "strDoctorFirstName"), GetString(reader, "strDoctorLastName")),
                ReviewSystemStatus = GetBoolean(reader, "OnUniqueFeedback"),
                FeedBackProcess = GetInteger(reader, "FeedBackProcess"),
                IsPublic = GetBoolean(reader, "IsPublic")
            };
        }

        /// <summary>
        /// Maps every remaining doctor row. This is the list that Doctor_FeedbackRule_Get returns.
        /// </summary>
        protected virtual List<ReviewSetupContainer> GetDoctorFeedbackRuleContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewSetupContainer> container = new List<ReviewSetupContainer>();
            while (reader.Read())
            {
                container.Add(GetDoctorFeedbackRuleContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Maps a per-contact rule into the same ReviewSetupContainer used for the account rule.
        /// HappyMailTemplate fills MailTemplate1 and UnHappyMailTemplate fills MailTemplate2.
        /// AccountID, PracticeName, CustomUrl and CityName are not read, so they keep their
        /// defaults.
        /// </summary>
        protected virtual ReviewSetupContainer GetContactFeedbackRuleContainerFromDataReader(IDataReader reader)
        {
            return new ReviewSetupContainer
            {
                ContactID = GetInteger(reader, "intContactID"),
                ContactName = string.Format("{0} {1}", GetString(reader, "strDoctorFirstName"), GetString(reader, "strDoctorLastName")),
                SendRule = GetInteger(reader, "SendRule"),
                RuleRating = GetInteger(reader, "RuleRating"),
                MailTemplate1 = GetString(reader, "HappyMailTemplate"),
                MailTemplate2 = GetString(reader, "UnHappyMailTemplate"),
                ReviewSystemStatus = GetBoolean(reader, "OnUniqueFeedback"),
                FeedBackProcess = GetInteger(reader, "FeedBackProcess"),
                IsPublic = GetBoolean(reader, "IsPublic"),
                FeedbackMailFrom = GetString(reader, "FeedbackMailFrom"),
                ExternalOnlyEmail = GetString(reader, "ExternalOnlyEmail"),
                InternalEmail = GetString(reader, "InternalEmail"),
                OverWriteHappy = GetBoolean(reader, "IsHappyMailOverWrite"),
                OverWriteUnHappy = GetBoolean(reader, "IsUnHappyMailOverWrite"),
                CustomUrlLink = GetString(reader, "CustomURLLink"),
                FeedbackSignature = GetString(reader, "FeedbackSignature"),
                ContactusURL = GetString(reader, "ContactusURL"),
                ReviewImageName = GetString(reader, "ReviewImageName"),
                FeedbackLogoName = GetString(reader, "FeedbackLogoName"),
                DisplayMail = GetString(reader, "DisplayMail"),
                RatingType = GetInteger(reader, "RatingType"),
                DaysPref = GetInteger(reader, "DaysPref"),
               FeedbackTitle = GetString(reader, "FeedbackTitle"),
                DescriptionMeta = GetString(reader, "DescriptionMeta"),
                KeywordsMeta = GetString(reader, "KeywordsMeta"),
                FeedbackURL = GetString(reader, "FeedbackURL"),
                IsActiveExternalEmail = GetBoolean(reader, "IsActiveExternalEmail"),
                IsActiveInternalEmail = GetBoolean(reader, "IsActiveInternalEmail"),
                OverwriteName = GetString(reader, "OverwriteName"),
                TextDaysPref = GetInteger(reader, "TextDaysPref"),
                ActiveOverwriteName = GetBoolean(reader, "ActiveOverwriteName"),
                TextMessage = GetString(reader, "TextMessage"),
                TextMessageActive = GetBoolean(reader, "TextMessageActive")
            };
        }

        /// <summary>
        /// Maps one review-URL row and copies EntityID and ReviewType back into the result
        /// alongside the custom URL and city name.
        /// </summary>
        protected virtual ReviewsUrlContainer GetReviewUrlContainerFromDataReader(IDataReader reader)
        {
            return new ReviewsUrlContainer
            {
                CustomUrl = GetString(reader, "CustomUrl"),
                CityName = GetString(reader, "CityName"),
                ReviewType = GetInteger(reader, "ReviewType"),
                EntityID = GetInteger(reader, "EntityID")
            };
        }

        /// <summary>
        /// Maps one review-site entry with display data, ordering numbers, the contact id, the
        /// review option and the site link.
        /// </summary>
        protected virtual AccountReviewSiteContainer GetAccountReviewSiteContainerFromDataReader(IDataReader reader)
        {
            return new AccountReviewSiteContainer
            {
                SiteID = GetInteger(reader, "SiteID"),
                SiteName = GetString(reader, "SiteName"),
                SiteDescription = GetString(reader, "SiteDescription"),
                Logo = GetString(reader, "Logo"),
                TrackOwnReview = GetBoolean(reader, "TrackOwnReview"),
                SlNo = GetInteger(reader, "SlNo"),
                OrderID = GetInteger(reader, "OrderID"),
                ContactID = GetInteger(reader, "intContactID"),
                ReviewOption = GetInteger(reader, "ReviewOption"),
                SiteLink = GetString(reader, "SiteLink")
            };
        }

        /// <summary>
        /// Maps every remaining account review-site row. An empty result gives an empty list.
        /// </summary>
        protected virtual List<AccountReviewSiteContainer> GetAccountReviewSiteContainerCollectionFromDataReader(IDataReader reader)
        {
            List<AccountReviewSiteContainer> container = new List<AccountReviewSiteContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountReviewSiteContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Reads exactly the same ten columns as the account review-site mapper, but into
        /// DoctorReviewSiteContainer. The two can be overridden separately if their queries
        /// diverge.
        /// </summary>
        protected virtual DoctorReviewSiteContainer GetDoctorReviewSiteContainerFromDataReader(System.Data.IDataReader reader)
        {
            return new DoctorReviewSiteContainer
            {
                SiteID = GetInteger(reader, "SiteID"),
                SiteName = GetString(reader, "SiteName"),
                SiteDescription = GetString(reader, "SiteDescription"),
                Logo = GetString(reader, "Logo"),
                TrackOwnReview = GetBoolean(reader, "TrackOwnReview"),
                SlNo = GetInteger(reader, "SlNo"),
                OrderID = GetInteger(reader, "OrderID"),
                ContactID = GetInteger(reader, "intContactID"),
                ReviewOption = GetInteger(reader, "ReviewOption"),
                SiteLink = GetString(reader, "SiteLink")
            };
        }

        /// <summary>
        /// Maps every remaining doctor review-site row into a list.
        /// </summary>
        protected virtual List<DoctorReviewSiteContainer> GetDoctorReviewSiteContainerCollectionFromDataReader(System.Data.IDataReader reader)
        {
            List<DoctorReviewSiteContainer> container = new List<DoctorReviewSiteContainer>();
            while (reader.Read())
            {
                container.Add(GetDoctorReviewSiteContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Maps one procedure row to its day preference. The procedure name is read from the column
        /// STRProcedureName as spelled.
        /// </summary>
        protected virtual ReviewProcDayPrefContainer GetAccountProcDayPrefContainerFromDataReader(IDataReader reader)
        {
            return new ReviewProcDayPrefContainer
            {
                ProcedureId = GetInteger(reader, "intProcedureID"),
                ProcedureName = GetString(reader, "STRProcedureName"),
                DaysPref = GetInteger(reader, "DaysPref")
            };
        }

        /// <summary>
        /// Maps every remaining account-level procedure row. An empty result yields an empty list.
        /// </summary>
        protected virtual List<ReviewProcDayPrefContainer> GetAccountProcDayPrefContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewProcDayPrefContainer> container = new List<ReviewProcDayPrefContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountProcDayPrefContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Reads the same three columns as the account-level procedure mapper. Keeping a separate
        /// virtual lets the doctor-level query change its columns without affecting the account
        /// level.
        /// </summary>
        protected virtual ReviewProcDayPrefContainer GetDoctorProcDayPrefContainerFromDataReader(IDataReader reader)
        {
            return new ReviewProcDayPrefContainer
            {
                ProcedureId = GetInteger(reader, "intProcedureID"),
                ProcedureName = GetString(reader, "STRProcedureName"),
                DaysPref = GetInteger(reader, "DaysPref")
            };
        }

        /// <summary>
        /// Maps every remaining doctor-level procedure row into a list.
        /// </summary>
        protected virtual List<ReviewProcDayPrefContainer> GetDoctorProcDayPrefContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewProcDayPrefContainer> container = new List<ReviewProcDayPrefContainer>();
            while (reader.Read())
            {
                container.Add(GetDoctorProcDayPrefContainerFromDataReader(reader));
            }
            return container;
        }


        /// <summary>
        /// Each row carries only an appointment type id, so the resulting list is effectively the
        /// set of selected appointment types.
        /// </summary>
        protected virtual ReviewApptTypePrefContainer GetAccountApptTypePrefContainerFromDataReader(IDataReader reader)
        {
            return new ReviewApptTypePrefContainer
            {
                ApptTypeId = GetInteger(reader, "ApptTypeId")
            };
        }

        /// <summary>
        /// Maps every remaining account-level appointment-type row. An account with none selected
        /// yields an empty list.
        /// </summary>
        protected virtual List<ReviewApptTypePrefContainer> GetAccountApptTypePrefContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewApptTypePrefContainer> container = new List<ReviewApptTypePrefContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountApptTypePrefContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Reads the same single ApptTypeId column as the account-level version.
        /// </summary>
        protected virtual ReviewApptTypePrefContainer GetDoctorApptTypePrefContainerFromDataReader(IDataReader reader)
        {
            return new ReviewApptTypePrefContainer
            {
                ApptTypeId = GetInteger(reader, "ApptTypeId")
            };
        }

        /// <summary>
        /// Maps every remaining doctor-level appointment-type row into a list.
        /// </summary>
        protected virtual List<ReviewApptTypePrefContainer> GetDoctorApptTypePrefContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewApptTypePrefContainer> container = new List<ReviewApptTypePrefContainer>();
            while (reader.Read())
            {
                container.Add(GetDoctorApptTypePrefContainerFromDataReader(reader));
            }
            return container;
        }


        /// <summary>
        /// Pairs an appointment type with its DaysPref value, one pair per row.
        /// </summary>
        protected virtual ReviewApptTypeDaysPrefContainer GetAccountApptTypeDaysPrefContainerFromDataReader(IDataReader reader)
        {
            return new ReviewApptTypeDaysPrefContainer
            {
                ApptTypeId = GetInteger(reader, "ApptTypeId"),
                DaysPref = GetInteger(reader, "DaysPref")
            };
        }

        /// <summary>
        /// Maps every remaining account-level row into type-to-days pairs.
        /// </summary>
        protected virtual List<ReviewApptTypeDaysPrefContainer> GetAccountApptTypeDaysPrefContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewApptTypeDaysPrefContainer> container = new List<ReviewApptTypeDaysPrefContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountApptTypeDaysPrefContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Reads the same two columns as the account-level days mapper.
        /// </summary>
        protected virtual ReviewApptTypeDaysPrefContainer GetDoctorApptTypeDaysPrefContainerFromDataReader(IDataReader reader)
        {
            return new ReviewApptTypeDaysPrefContainer
            {
                ApptTypeId = GetInteger(reader, "ApptTypeId"),
                DaysPref = GetInteger(reader, "DaysPref")
            };
        }

        /// <summary>
        /// Maps every remaining doctor-level row into type-to-days pairs.
        /// </summary>
        protected virtual List<ReviewApptTypeDaysPrefContainer> GetDoctorApptTypeDaysPrefContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewApptTypeDaysPrefContainer> container = new List<ReviewApptTypeDaysPrefContainer>();
            while (reader.Read())
            {
                container.Add(GetDoctorApptTypeDaysPrefContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Pairs an appointment type with its MonthsPref value. The months counterpart of the days
        /// mapper above.
        /// </summary>
        protected virtual ReviewApptTypeMonthsPrefContainer GetAccountApptTypeMonthsPrefContainerFromDataReader(IDataReader reader)
        {
            return new ReviewApptTypeMonthsPrefContainer
            {
                ApptTypeId = GetInteger(reader, "ApptTypeId"),
                MonthsPref = GetInteger(reader, "MonthsPref")
            };
        }

        /// <summary>
        /// Maps every remaining account-level row into type-to-months pairs.
        /// </summary>
        protected virtual List<ReviewApptTypeMonthsPrefContainer> GetAccountApptTypeMonthsPrefContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewApptTypeMonthsPrefContainer> container = new List<ReviewApptTypeMonthsPrefContainer>();
            while (reader.Read())
            {
                container.Add(GetAccountApptTypeMonthsPrefContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Reads the same two columns as the account-level months mapper.
        /// </summary>
        protected virtual ReviewApptTypeMonthsPrefContainer GetDoctorApptTypeMonthsPrefContainerFromDataReader(IDataReader reader)
        {
            return new ReviewApptTypeMonthsPrefContainer
            {
                ApptTypeId = GetInteger(reader, "ApptTypeId"),
                MonthsPref = GetInteger(reader, "MonthsPref")
            };
        }

        /// <summary>
        /// Maps every remaining doctor-level row into type-to-months pairs.
        /// </summary>
        protected virtual List<ReviewApptTypeMonthsPrefContainer> GetDoctorApptTypeMonthsPrefContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewApptTypeMonthsPrefContainer> container = new List<ReviewApptTypeMonthsPrefContainer>();
            while (reader.Read())
            {
                container.Add(GetDoctorApptTypeMonthsPrefContainerFromDataReader(reader));
            }
            return container;
        }

        /// <summary>
        /// Maps the appointment notification template text and its active flag for one account.
        /// This is the container that ApptNotificationTemplate_Get returns and
        /// ApptNotificationTemplate_Update takes.
        /// </summary>
        protected virtual ApptNotificationTemplateContainer GetApptNotificationTemplateContainerFromDataReader(IDataReader reader)
        {
            return new ApptNotificationTemplateContainer
            {
               AccountID = GetInteger(reader, "intAccountId"),
               ApptNotificationTemplate = GetString(reader, "ApptNotificationTemplate"),
               Active = GetBoolean(reader, "ApptNotificationTemplateActive")
            };
        }

    }
}
