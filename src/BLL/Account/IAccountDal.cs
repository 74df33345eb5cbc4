using System.Collections.Generic;
using PELVELIN.DAL;


namespace PELVELIN.BLL.Account
{
    /// <summary>
    /// Each member's numeric value is what gets stored and compared, so values must never be
    /// renumbered or reused; add new pin types with new numbers at the end.
    /// </summary>
    public enum PINTypes
    {
        /// <summary>
        /// Pin not required yet.
        /// </summary>
        NotSet = 0,
        /// <summary>
        /// Pin is required for deleting a lead.
        /// </summary>
        LeadDeletion = 1,
        /// <summary>
        /// Pin is required for enabling the setup wizard.
        /// </summary>
        SetupWizard = 2,
        /// <summary>
        /// Pin is required for enabling EMR integrations.
        /// </summary>
        EMRIntegrations = 3,
        /// <summary>
        /// Pin is required for bulk exporting leads.
        /// </summary>
        ExportLeads = 4,
        /// <summary>
        /// Pin is required for managing staff and locations.
        /// </summary>
        ManageStaffAndLocations = 5,
        /// <summary>
        /// Pin is required for managing patient communications (email / sms templates, marketing campaigns, etc)
        /// </summary>
        ManagePatientCommunications = 6
    }

    /// <summary>
    /// Data-access contract for account records, preferences, custom messages, review setup and
    /// lightbox templates; implementations decide what a lookup returns when no row matches.
    /// </summary>
    public interface IAccountDal
    {
        /// <summary>
        /// Retrieve the specific Account item by its ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        Account RetrieveAccountDetailsById(int accountId);
        
        /// <summary>
        /// Retrieve the corresponding Account Preference Screen Container for the user
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        AccountPreferenceScreenContainer RetrieveAccountPreferenceScreenByAccountId(int accountId);

        /// <summary>
        /// Retrieve the children Account items by their parent Account ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<Account> RetrieveAccountDetailsByParentId(int accountId);

        /// <summary>
        /// Retrieve the specific Twilio Details item by Account ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        AccountTwilioDetails TwilioDetailsRetrieveByAccountId(int accountId);
        
        /// <summary>
        /// Retrieve the specific Twilio Details item by Account Sid
        /// </summary>
        /// <param name="accountSid"></param>
        /// <returns></returns>
        AccountTwilioDetails TwilioDetailsRetrieveByAccountId(string accountSid);

        /// <summary>
        /// Retrieve the specific Account Time Zone Details item by Account ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        AccountTimeZoneDetails TimeZoneDetailsRetrieveByAccountId(int accountId);

        /// <summary>
        /// Retrieve the specific Time Zone Details item by its ID
        /// </summary>
        /// <param name="zoneId"></param>
        /// <returns></returns>
        TimeZoneDetails TimeZoneDetailsRetrieveById(int zoneId);

        /// <summary>
        /// Retrieve the specific Time Zone Details item by its Abbreviation
        /// </summary>
        /// <param name="abbreviation"></param>
        /// <returns></returns>
        TimeZoneDetails TimeZoneDetailsRetrieveByAbbreviation(string abbreviation);
        
        /// <summary>
        /// Retrieve the specific funnel item for an account by Account ID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        Funnel FunnelRetrieveByAccountId(int accountId);

        /// <summary>
        /// Retrieve the list of SPAM Filters
        /// </summary>
        /// <returns></returns>
        List<string> RetrieveSPAMFilterList();

        /// <summary>
        /// Retrieve the Account Preferences of the specific account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        AccountPreferences RetrieveAccountPreferences(int accountId);

        /// <summary>
        /// Retrieve the Account Preferences of the specific account
        /// </summary>
        /// <param name="edmUser"></param>
        /// <returns></returns>
        AccountPreferences RetrieveAccountPreferencesByEdm(string edmUser);

        /// <summary>
        /// Update the Account Preferences of the specific account
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        bool AccountPreferencesUpdate(AccountPreferencesContainer container);

        /// <summary>
        /// Retrieve the General Account Preferences of the specific account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        GeneralAccountPreferences RetrieveGeneralAccountPreferences(int accountId);

        /// <summary>
        /// Update the General Account Preferences of the specific account
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        int GeneralAccountPreferencesUpdate(GeneralAccountPreferencesContainer container);

        /// <summary>
        /// Returns true when the given HL7 identifier is on the ignore list for this account, so
        /// callers can skip that record during import.
        /// </summary>
        bool IsOnHL7IgnoreList(int accountId, string hl7Id);

        /// <summary>
        /// Retrieve the Account object by its name
        /// </summary>
        /// <param name="accountName"></param>
        /// <returns></returns>
        Account RetrieveAccountDetailsByName(string accountName);

        /// <summary>
        /// Retrieve a list of every Account
        /// </summary>
        /// <param name="filterByStatus"></param>
        /// <returns></returns>
        List<Account> RetrieveAll(bool filterByStatus);

        /// <summary>
        /// Retrieve a list of accounts by their texting status
        /// </summary>
        /// <returns></returns>
        List<Account> AccountsRetrieveByTextingStatus();

        /// <summary>
        /// Retrieve the ID of the specified US state
        /// </summary>
        /// <param name="stateName"></param>
        /// <returns></returns>
        int GetStateId(string stateName);

        /// <summary>
        /// Retrieve the AccountMercury
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        AccountMercury RetrieveMercuryPage(int accountId);

        /// <summary>
        /// Retrieve the funnel for a specified account
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="includeEMR"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        AccountFunnel FunnelRetrieveByAccountId(int accountId, bool includeEMR, System.DateTime start, System.DateTime end);

        /// <summary>
        /// Adds or updates an account and its contact information
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        int AddOrUpdateAccount(AccountMercuryContainer account);

        /// <summary>
        /// Retrieve an Account by its Install Code
        /// </summary>
        /// <param name="installCode"></param>
        /// <returns></returns>
        Account RetrieveAccountDetailsByHL7AccessCode(string installCode);

        /// <summary>
        /// Retrieve a list of accounts from matching specified parameters
        /// </summary>
        /// <param name="term"></param>
        /// <param name="checkName"></param>
        /// <param name="userName"></param>
        /// <param name="emailAddress"></param>
        /// <param name="phoneNumber"></param>
        /// <param name="includeDeleted"></param>
        /// <returns></returns>
        List<Account> AutoComplete(string term, bool checkName, bool userName, bool emailAddress, bool phoneNumber, bool includeDeleted);

        /// <summary>
        /// Retrieve a list of AccountCustomMessage's by the AccountID
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        List<AccountCustomMessage> CustomMessagesByAccountId(int accountId);

        /// <summary>
        /// Retrieve an AccountCustomMessage by its ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        AccountCustomMessage CustomMesssageById(int id);

        /// <summary>
        /// Retrieve an AccountCustomMessage by the combination of AccountId, TypeId, LocationId, and DoctorId
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="typeId"></param>
        /// <param name="locationId"></param>
        /// <param name="doctorId"></param>
        /// <returns></returns>
        AccountCustomMessage CustomMessageByDetails(int accountId, int typeId, int locationId, int doctorId);

        /// <summary>
        /// Add or Update an AccountCustomMessage
        /// </summary>
        /// <param name="customMessage"></param>
        /// <returns>The ID of the item that was Added or Updated</returns>
        int CustomMessageAddEdit(AccountCustomMessageContainer customMessage);

        /// <summary>
        /// Deleted a specific AccountCustomMessage by its ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool CustomMessageDelete(int id);

        /// <summary>Specifies the Mercury HL7 Integration status</summary>
        /// <param name="accountId">Account Identifier</param>
        /// <param name="installCode">Mercury-Generated Install Code</param>
        /// <param name="emrType">EMR Type Identifier</param>
        /// <param name="onOff">Integration status to set (true = on; false = off</param>
        /// <returns>TRUE if a match is found</returns>
        int MercuryHL7Integrate(int accountId, string installCode, int emrType, bool onOff);

        /// <summary>
        /// Update EDM Editor Account Settings
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="edmUserName"></param>
        /// <param name="edmMagicWord"></param>
        /// <param name="isEnabled"></param>
        void EdmEditorUpdate(int accountId, string edmUserName, string edmMagicWord, bool isEnabled);

        /// <summary>
        /// Get Account Appointment Communication Preferences by AccountId
        /// </summary>
        /// <param name="accountId"></param>
        AppointmentCommunicationPreferencesContainer RetrieveAppointmentCommunicationPreferencesByAccount(int accountId);

        /// <summary>
        /// Get feedback count and avg rating by account id
        /// </summary>
        AccountFeedbackContainer RetrieveFeedbackCountAvg(int accountId);

        /// <summary>
        /// Get communication settings by account 
        /// </summary>
        AccountCommPreferencesContainer RetrieveCommunicationSettings(int accountId);

        /// <summary>
        /// Update the account's default and marketing phone numbers
        /// </summary>
        /// <param name="accountID"></param>
        /// <param name="SMSDefaultPhone"></param>
        /// <param name="SMSMarketingPhone"></param>
        void UpdateAccountDefaultNumber(int accountID, string SMSDefaultPhone, string SMSMarketingPhone);

        /// <summary>
        /// Set the flag to allow HL7 install in admin
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="onOff"></param>
        void UpdateAccountAllowHL7Install(int accountId, bool onOff);

        /// <summary>
        /// Set the flag to send user conversion report to action center
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="onOff"></param>
        void UpdateAccountPrefUserConversionReport(int accountId, bool onOff);

        /// <summary>
        /// Set the flag to block messages if consent required
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="onOff"></param>
        void UpdateAccountPrefConsentRequired(int accountId, bool onOff);

        /// <summary>
        ///  Set the number of free minutes to compensate for an issue
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="minutes"></param>
        void UpdateAccountFreeMint(int accountId, int minutes);

        /// <summary>
        ///  Retrieve a list of Leads for Account Management
        /// </summary>
        /// <param name="pageIndex"></param> Page Index
        /// <param name="pageSize"></param> Page Size
        /// <param name="totalCount"></param> Total Count
        /// <returns>List<AccountLeadItemContainer></returns>
        List<AccountLeadItemContainer> RetrieveAccountLeads(int pageIndex, int pageSize, out int totalCount);

        /// <summary>
        /// Retrieve a specified Lead
        /// </summary>
        /// <param name="accountId"></param> AccountID
        /// <returns>AccountLeadContainer</returns>
        AccountLeadContainer RetrieveAccountLead(int accountId);

        /// <summary>
        /// Activate a specified Lead
        /// </summary>
        /// <param name="accountId"></param> AccountID
        /// <param name="userId"></param> Current user id
        /// <returns>bool</returns>
        bool ActivateAccountLead(int accountId, int userId);

        /// <summary>
        /// Deactivate a specified Lead
        /// </summary>
        /// <param name="accountId"></param> AccountID
        /// <param name="newStatus"></param> New status
        /// <returns>bool</returns>
        bool DeactivateAccountLead(int accountId, int newStatus);

        /// <summary>
        /// Retrieve a list of Lead names that match 
        /// </summary>
        /// <param name="term"></param>
        /// <returns>List<AccountAutoCompleteContainer></returns>
        List<AccountAutoCompleteContainer> AutoCompleteByName(string term);

        /// <summary>
        /// Marks the legacy scheduler as alive; LegacySchedulerLastPoll reads back the time of the
        /// most recent such mark.
        /// </summary>
        void LegacySchedulerUp();

        /// <summary>
        /// Returns the time the legacy scheduler last reported in, which callers can compare
        /// against the current time to judge whether it is still running.
        /// </summary>
        System.DateTime LegacySchedulerLastPoll();
        
        /// <summary>
        /// Returns the EMR type identifier configured for the account, as an int rather than an
        /// enum.
        /// </summary>
        int GetEMRTypeByAccountId(int accountId);

        /// <summary>
        /// Saves a lightbox template on behalf of the given user and returns an int result from the
        /// store.
        /// </summary>
        int PersistAccountLightBoxTemplate(int userId, AccountLightBoxTemplateContainer LightBoxContainer);
        
        /// <summary>
        /// ActiveFlag defaults to 0 when the caller leaves it out, so callers that need a different
        /// filter must pass it explicitly.
        /// </summary>
        List<AccountLightBoxTemplateContainer> GetAccountLightBoxTemplate(int accountId, int templateId, int ActiveFlag = 0);

        /// <summary>
        /// Sets the lightbox template flag for a user and returns an int result from the store.
        /// </summary>
        int UpdateLightBoxTemplateUserFlag(int userId, int updateFlag);
        
        /// <summary>
        /// Each ReviewSetup save method writes one step of the review setup from the same
        /// container, so the step a method saves is fixed by its name, not by the container
        /// contents.
        /// </summary>
        void ReviewSetup1_Save(ReviewSetupContainer SetupContainer);

        void ReviewSetup2_1_Save(ReviewSetupContainer SetupContainer);

        void ReviewSetup2_23_Save(ReviewSetupContainer SetupContainer);

        void ReviewSetup2_4_Save(ReviewSetupContainer SetupContainer);

        void ReviewSetup2_5_Save(ReviewSetupContainer SetupContainer);

        void ReviewSetup2_6_Save(ReviewSetupContainer SetupContainer);

        void ReviewSetup2_7_Save(ReviewSetupContainer SetupContainer);

        /// <summary>
        /// Reads back the review setup container for the account, filled for the first setup step.
        /// </summary>
        ReviewSetupContainer ReviewSetup1_Get(int AccountId);

        ReviewSetupContainer Account_FeedbackRule_Get(int AccountId);

        /// <summary>
        /// Feedback rule for one contact within an account; both ids are needed to pick the row.
        /// </summary>
        ReviewSetupContainer Contact_FeedbackRule_Get(int AccountId, int ContacttId);

        List<ReviewSetupContainer> Doctor_FeedbackRule_Get(int AccountId);

        /// <summary>
        /// ReviewType selects which review entity EntityID refers to.
        /// </summary>
        ReviewsUrlContainer Reviews_Url_Get(int EntityID, int ReviewType);

        /// <summary>
        /// SiteType picks the kind of review site; ReviewSiteTypes below lists the known site
        /// numbers.
        /// </summary>
        List<AccountReviewSiteContainer> Account_Reviews_Site_Get(int AccountID, int SiteType);

        List<DoctorReviewSiteContainer> Doctor_Reviews_Site_Get(int ContactID, int SiteType);

        /// <summary>
        /// Account-level and doctor-level variants of these preference reads are separate calls, so
        /// a doctor lookup does not fall back to account values unless the implementation does so.
        /// </summary>
        List<ReviewProcDayPrefContainer> Account_ProcDayPref_Get(int AccountID);

        List<ReviewProcDayPrefContainer> Doctor_ProcDayPref_Get(int AccountID, int ContactID);

        List<ReviewApptTypePrefContainer> Account_ApptTypePref_Get(int AccountID);

        List<ReviewApptTypePrefContainer> Doctor_ApptTypePref_Get(int ContactID);

        List<ReviewApptTypeDaysPrefContainer> Account_ApptTypeDaysPref_Get(int AccountID);

        List<ReviewApptTypeDaysPrefContainer> Doctor_ApptTypeDaysPref_Get(int ContactID);

        List<ReviewApptTypeMonthsPrefContainer> Account_ApptTypeMonthsPref_Get(int AccountID);

        List<ReviewApptTypeMonthsPrefContainer> Doctor_ApptTypeMonthsPref_Get(int ContactID);

        /// <summary>
        /// Saves the appointment notification template for the account named in the container;
        /// ApptNotificationTemplate_Get reads it back by account id.
        /// </summary>
        void ApptNotificationTemplate_Update(ApptNotificationTemplateContainer TemplateContainer);

        ApptNotificationTemplateContainer ApptNotificationTemplate_Get(int AccountId);
    }

    /// <summary>
    /// These numbers are stored as the SiteType of review site records, so existing values must not
    /// change.
    /// </summary>
    public enum ReviewSiteTypes
    {
        HealthGrades = 1,
        Vitals = 2,
        Yelp = 3,
        Google = 4,
        RealSelf = 5,
        Facebook = 6,
        CitySearch = 7
    }
}
