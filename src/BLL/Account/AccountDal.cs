using System;
using System.Collections.Generic;
using BLL;
using DAL;

namespace PELVELIN.BLL.Account
{
    /// <summary>
    /// Thin pass-through to the static AccountDataLayer; every member forwards its arguments
    /// unchanged and returns whatever the data layer returns, so null results, empty lists and
    /// exceptions reach callers as they are.
    /// </summary>
    public class AccountDal : IAccountDal
    {
        /// <summary>
        /// The body is empty, so the account's free minutes are never changed by this call and both
        /// arguments are ignored.
        /// </summary>
        public void UpdateAccountFreeMint(int accountId, int minutes)
        {
        }

        public int AddOrUpdateAccount(AccountMercuryContainer account)
        {
            return AccountDataLayer.AddOrUpdate(account);
        }

        public AccountPreferenceScreenContainer RetrieveAccountPreferenceScreenByAccountId(int accountId)
        {
            return AccountDataLayer.RetrieveAccountPreferenceScreenByAccountId(accountId);
        }

        public Account RetrieveAccountDetailsById(int accountId)
        {
            return AccountDataLayer.RetrieveAccountDetailsById(accountId);
        }

        public List<Account> RetrieveAccountDetailsByParentId(int accountId)
        {
            return AccountDataLayer.RetrieveAccountDetailsByParentId(accountId);
        }

        public AccountTwilioDetails TwilioDetailsRetrieveByAccountId(int accountId)
        {
            return AccountDataLayer.TwilioDetailsRetrieveByAccountId(accountId);
        }

        /// <summary>
        /// Overload keyed by the texting account SID string instead of the numeric account id; both
        /// overloads share one data-layer method name, so overload resolution picks the lookup by
        /// argument type.
        /// </summary>
        public AccountTwilioDetails TwilioDetailsRetrieveByAccountId(string accountSid)
        {
            return AccountDataLayer.TwilioDetailsRetrieveByAccountId(accountSid);
        }

        public AccountTimeZoneDetails TimeZoneDetailsRetrieveByAccountId(int accountId)
        {
            return AccountDataLayer.TimeZoneDetailsRetrieveByAccountId(accountId);
        }

        public TimeZoneDetails TimeZoneDetailsRetrieveById(int zoneId)
        {
            return AccountDataLayer.TimeZoneDetailsRetrieveById(zoneId);
        }


        public TimeZoneDetails TimeZoneDetailsRetrieveByAbbreviation(string abbreviation)
        {
            return AccountDataLayer.TimeZoneDetailsRetrieveByAbbreviation(abbreviation);
        }

        public Funnel FunnelRetrieveByAccountId(int accountId)
        {
            return AccountDataLayer.FunnelRetrieveByAccountId(accountId);
        }

        public List<string> RetrieveSPAMFilterList()
        {
            return AccountDataLayer.RetrieveSPAMFilterList();
        }


        public AccountPreferences RetrieveAccountPreferences(int accountId)
        {
            return AccountDataLayer.RetrieveAccountPreferences(accountId);
        }

        public AccountPreferences RetrieveAccountPreferencesByEdm(string edmUser)
        {
            return AccountDataLayer.RetrieveAccountPreferencesByEdm(edmUser);
        }

		public GeneralAccountPreferences RetrieveGeneralAccountPreferences(int accountId)
		{
			return AccountDataLayer.RetrieveGeneralAccountPreferences(accountId);
		}

        public bool AccountPreferencesUpdate(AccountPreferencesContainer container)
        {
            return AccountDataLayer.AccountPreferencesUpdate(container);
        }

        /// <summary>
        /// hl7Id is matched per account, so the same id can be on the list for one account and not
        /// for another.
        /// </summary>
        public bool IsOnHL7IgnoreList(int accountId, string hl7Id)
        {
            return AccountDataLayer.IsOnHL7IgnoreList(accountId, hl7Id);
        }

        public int GeneralAccountPreferencesUpdate(GeneralAccountPreferencesContainer container)
        {
            return AccountDataLayer.GeneralAccountPreferencesUpdate(container);
        }
        public Account RetrieveAccountDetailsByName(string accountName)
        {
            return AccountDataLayer.RetrieveAccountDetailsByName(accountName);
        }

        public Account RetrieveAccountDetailsByHL7AccessCode(string installCode)
        {
            return AccountDataLayer.RetrieveAccountDetailsByHL7AccessCode(installCode);
        }

        public List<Account> RetrieveAll(bool filterByStatus)
        {
            return AccountDataLayer.RetrieveAll(filterByStatus);
        }

        public List<Account> AccountsRetrieveByTextingStatus()
        {
            return AccountDataLayer.AccountsRetrieveByTextingStatus();
        }

        public int GetStateId(string stateName)
        {
            return AccountDataLayer.RetrieveStateId(stateName);
        }

        public AccountMercury RetrieveMercuryPage(int accountId)
        {
            return AccountDataLayer.RetrieveMercuryPage(accountId);
        }

        /// <summary>
        /// Same name as the single-argument overload but returns AccountFunnel and calls
        /// AccountFunnelRetrieveByAccountId, so the two overloads do not return the same type.
        /// </summary>
        public AccountFunnel FunnelRetrieveByAccountId(int accountId, bool includeEMR, DateTime start, DateTime end)
        {
            return AccountDataLayer.AccountFunnelRetrieveByAccountId(accountId, includeEMR, start, end);
        }

        /// <summary>
        /// The flags choose which fields the term is matched against and whether deleted accounts
        /// are included; they are forwarded without checks, so a call with every field flag false
        /// is passed on as is.
        /// </summary>
        public List<Account> AutoComplete(string term, bool checkName, bool userName, bool emailAddress, bool phoneNumber, bool includeDeleted)
        {
            return AccountDataLayer.AutoComplete(term, checkName, userName, emailAddress, phoneNumber, includeDeleted);
        }

        /// <summary>
        /// onOff and installCode go to the data layer together; the int returned there is returned
        /// unchanged.
        /// </summary>
        public int MercuryHL7Integrate(int accountId, string installCode, int emrType, bool onOff)
        {
            return AccountDataLayer.MercuryHL7Integrate(accountId, installCode, emrType, onOff);
        }

        /// <summary>
        /// The edm credentials are passed through as given; no validation or transformation happens
        /// at this layer.
        /// </summary>
        public void EdmEditorUpdate(int accountId, string edmUserName, string edmMagicWord, bool isEnabled)
        {
            AccountDataLayer.EdmEditorUpdate(accountId, edmUserName, edmMagicWord, isEnabled);
        }

        public List<AccountCustomMessage> CustomMessagesByAccountId(int accountId)
        {
            return AccountDataLayer.CustomMessagesByAccountId(accountId);
        }

        public AccountCustomMessage CustomMesssageById(int id)
        {
            return AccountDataLayer.CustomMesssageById(id);
        }

        public AccountCustomMessage CustomMessageByDetails(int accountId, int typeId, int locationId, int doctorId)
        {
            return AccountDataLayer.CustomMessageByDetails(accountId, typeId, locationId, doctorId);
        }

        public int CustomMessageAddEdit(AccountCustomMessageContainer customMessage)
        {
            return AccountDataLayer.CustomMessageAddEdit(customMessage);
        }
        public bool CustomMessageDelete(int id)
        {
            return AccountDataLayer.CustomMessageDelete(id);
        }

        public AccountCommPreferencesContainer RetrieveCommunicationSettings(int accountId)
        {
            return AccountDataLayer.RetrieveCommunicationSettings(accountId);
        }

        /// <summary>
        /// Retrieves the comm preferences for the given account.
        /// </summary>
        /// <param name="accountId">The account ID.</param>
        /// <returns>The container for the communication preferences.</returns>
        public AppointmentCommunicationPreferencesContainer RetrieveAppointmentCommunicationPreferencesByAccount(int accountId)
        {
            return AccountDataLayer.RetrieveAppointmentCommunicationPreferencesByAccount(accountId);
        }

        public AccountFeedbackContainer RetrieveFeedbackCountAvg(int accountId)
        {
            return AccountDataLayer.RetrieveFeedbackCountAvg(accountId);
        }

        /// <summary>
        /// Sets both the default and the marketing texting numbers in one data-layer call, so a
        /// caller changing one must pass the current value of the other.
        /// </summary>
        public void UpdateAccountDefaultNumber(int accountID, string SMSDefaultPhone, string SMSMarketingPhone)
        {
            AccountDataLayer.UpdateAccountDefaultNumber(accountID, SMSDefaultPhone, SMSMarketingPhone);
        }

        public void UpdateAccountAllowHL7Install(int accountId, bool onOff)
        {
            AccountDataLayer.UpdateAccountAllowHL7Install(accountId, onOff);
        }

        public void UpdateAccountPrefUserConversionReport(int accountId, bool onOff)
        {
            AccountDataLayer.UpdateAccountPrefUserConversionReport(accountId, onOff);
        }

        public void UpdateAccountPrefConsentRequired(int accountId, bool onOff)
        {
            AccountDataLayer.UpdateAccountPrefConsentRequired(accountId, onOff);
        }

        /// <summary>
        /// totalCount is filled by the data layer alongside the page, so callers can compute the
        /// number of pages from one call.
        /// </summary>
        public List<AccountLeadItemContainer> RetrieveAccountLeads(int pageIndex, int pageSize, out int totalCount)
        {
            return AccountDataLayer.RetrieveAccountLeads(pageIndex, pageSize, out totalCount);
        }

        public AccountLeadContainer RetrieveAccountLead(int accountId)
        {
            return AccountDataLayer.RetrieveAccountLead(accountId);
        }

        public bool ActivateAccountLead(int accountId, int userId)
        {
            // The literal 1 is passed as the lead status on activation; the caller cannot choose
            // another status here, unlike DeactivateAccountLead.
            return AccountDataLayer.AccountLeadActivate(accountId, 1, userId);
        }

        /// <summary>
        /// Despite the name, this sets whatever status the caller passes, so the result depends
        /// entirely on newStatus.
        /// </summary>
        public bool DeactivateAccountLead(int accountId, int newStatus)
        {
            return AccountDataLayer.AccountLeadSetStatus(accountId, newStatus);
        }

        public List<AccountAutoCompleteContainer> AutoCompleteByName(string term)
        {
            return AccountDataLayer.AutoCompleteByName(term);
        }

        /// <summary>
        /// Forwards to the data layer with no arguments; LegacySchedulerLastPoll reads back a
        /// DateTime from the same data layer.
        /// </summary>
        public void LegacySchedulerUp()
        {
            AccountDataLayer.LegacySchedulerUp();
        }

        public DateTime LegacySchedulerLastPoll()
        {
            return AccountDataLayer.LegacySchedulerLastPoll();
        }
        
        public int GetEMRTypeByAccountId(int accountId)
        {
            return AccountDataLayer.GetEMRTypeByAccountId(accountId);
        }

        public int PersistAccountLightBoxTemplate(int userId, AccountLightBoxTemplateContainer LightBoxContainer)
        {
            return AccountDataLayer.PersistAccountLightBoxTemplate(userId, LightBoxContainer);
        }
        /// <summary>
        /// ActiveFlag defaults to 0 when omitted and is handed to the data layer unchanged.
        /// </summary>
        public List<AccountLightBoxTemplateContainer> GetAccountLightBoxTemplate(int accountId, int templateId, int ActiveFlag = 0) 
        {
            return AccountDataLayer.GetAccountLightBoxTemplate(accountId, templateId, ActiveFlag);
        }
        public int UpdateLightBoxTemplateUserFlag(int  userId, int updateFlag)
        {
            return AccountDataLayer.UpdateLightBoxTemplateUserFlag(userId, updateFlag);
        }
        /// <summary>
        /// Each ReviewSetup save takes the same ReviewSetupContainer type and forwards it to the
        /// data-layer method with the matching step suffix; the suffix alone decides which
        /// data-layer method runs.
        /// </summary>
        public void ReviewSetup1_Save(ReviewSetupContainer SetupContainer)
        {
            AccountDataLayer.ReviewSetup1_Save(SetupContainer);
        }
        public void ReviewSetup2_1_Save(ReviewSetupContainer SetupContainer)
        {
            AccountDataLayer.ReviewSetup2_1_Save(SetupContainer);
        }
        public void ReviewSetup2_23_Save(ReviewSetupContainer SetupContainer)
        {
            AccountDataLayer.ReviewSetup2_23_Save(SetupContainer);
        }
        public void ReviewSetup2_4_Save(ReviewSetupContainer SetupContainer)
        {
            AccountDataLayer.ReviewSetup2_4_Save(SetupContainer);
        }
        public void ReviewSetup2_5_Save(ReviewSetupContainer SetupContainer)
        {
            AccountDataLayer.ReviewSetup2_5_Save(SetupContainer);
        }
        public void ReviewSetup2_6_Save(ReviewSetupContainer SetupContainer)
        {
            AccountDataLayer.ReviewSetup2_6_Save(SetupContainer);
        }
        public void ReviewSetup2_7_Save(ReviewSetupContainer SetupContainer)
        {
            AccountDataLayer.ReviewSetup2_7_Save(SetupContainer);
        }
        public ReviewSetupContainer ReviewSetup1_Get(int AccountId)
        {
            return AccountDataLayer.ReviewSetup1_Get(AccountId);
        }
        /// <summary>
        /// Account-level and doctor-level rules come from separate calls; Doctor_FeedbackRule_Get
        /// returns a list for the whole account rather than one rule.
        /// </summary>
        public ReviewSetupContainer Account_FeedbackRule_Get(int AccountId)
        {
            return AccountDataLayer.Account_FeedbackRule_Get(AccountId);
        }
        /// <summary>
        /// Looks up the feedback rule for one contact within the account; both ids are forwarded as
        /// given.
        /// </summary>
        public ReviewSetupContainer Contact_FeedbackRule_Get(int AccountId, int ContacttId)
        {
            return AccountDataLayer.Contact_FeedbackRule_Get(AccountId, ContacttId);
        }
        public List<ReviewSetupContainer> Doctor_FeedbackRule_Get(int AccountId)
        {
            return AccountDataLayer.Doctor_FeedbackRule_Get(AccountId);
        }
        /// <summary>
        /// ReviewType decides how EntityID is interpreted by the data layer.
        /// </summary>
        public ReviewsUrlContainer Reviews_Url_Get(int EntityID, int ReviewType)
        {
            return AccountDataLayer.Reviews_Url_Get(EntityID, ReviewType);
        }
        public List<AccountReviewSiteContainer> Account_Reviews_Site_Get(int AccountID, int SiteType)
        {
            return AccountDataLayer.Account_Reviews_Site_Get(AccountID, SiteType);
        }
        public List<DoctorReviewSiteContainer> Doctor_Reviews_Site_Get(int ContactID, int SiteType)
        {
            return AccountDataLayer.Doctor_Reviews_Site_Get(ContactID, SiteType);
        }
        public List<ReviewProcDayPrefContainer> Account_ProcDayPref_Get(int AccountID)
        {
            return AccountDataLayer.Account_ProcDayPref_Get(AccountID);
        }
        public List<ReviewProcDayPrefContainer> Doctor_ProcDayPref_Get(int AccountID, int ContactID)
        {
            return AccountDataLayer.Doctor_ProcDayPref_Get(AccountID, ContactID);
        }
        public List<ReviewApptTypePrefContainer> Account_ApptTypePref_Get(int AccountID)
        {
            return AccountDataLayer.Account_ApptTypePref_Get(AccountID);
        }
        /// <summary>
        /// Doctor-level preference lookups take only the contact id, except Doctor_ProcDayPref_Get,
        /// which also takes the account id.
        /// </summary>
        public List<ReviewApptTypePrefContainer> Doctor_ApptTypePref_Get(int ContactID)
        {
            return AccountDataLayer.Doctor_ApptTypePref_Get(ContactID);
        }
        public List<ReviewApptTypeDaysPrefContainer> Account_ApptTypeDaysPref_Get(int AccountID)
        {
            return AccountDataLayer.Account_ApptTypeDaysPref_Get(AccountID);
        }
        public List<ReviewApptTypeDaysPrefContainer> Doctor_ApptTypeDaysPref_Get(int ContactID)
        {
            return AccountDataLayer.Doctor_ApptTypeDaysPref_Get(ContactID);
        }
        public List<ReviewApptTypeMonthsPrefContainer> Account_ApptTypeMonthsPref_Get(int AccountID)
        {
            return AccountDataLayer.Account_ApptTypeMonthsPref_Get(AccountID);
        }
        public List<ReviewApptTypeMonthsPrefContainer> Doctor_ApptTypeMonthsPref_Get(int ContactID)
        {
            return AccountDataLayer.Doctor_ApptTypeMonthsPref_Get(ContactID);
        }
        /// <summary>
        /// Writes the account's appointment notification template; ApptNotificationTemplate_Get
        /// reads it back by account id.
        /// </summary>
        public void ApptNotificationTemplate_Update(ApptNotificationTemplateContainer TemplateContainer)
        {
            AccountDataLayer.ApptNotificationTemplate_Update(TemplateContainer);
        }
        public ApptNotificationTemplateContainer ApptNotificationTemplate_Get(int AccountId)
        {
            return AccountDataLayer.ApptNotificationTemplate_Get(AccountId);
        }
    }
}
