/*
 * Exposes account, preference, messaging, lead, time-zone and review-setup data operations through
 * the IAccountDal interface by handing each call to a matching static method on Account from
 * PELVELIN.DAL. The class has no fields, so it keeps no state between calls and imposes no call
 * order of its own. Most members keep the data layer's method name. A few rename the call or fix
 * an argument, and those are the only places where a member is not a straight one-to-one forward.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Account
{
    /// <summary>
    /// Thin pass-through to the static Account class; every member forwards its arguments
    /// unchanged and returns whatever the data layer returns, so null results, empty lists and
    /// exceptions reach callers as they are.
    /// </summary>
    public class AccountDal : IAccountDal
    {
        /// <summary>
        /// Returns nothing, so a caller learns of a failed write only if the data layer throws.
        /// </summary>
        public void UpdateAccountFreeMint(int accountId, int minutes)
        {
            Account.UpdateAccountFreeMint(accountId, minutes);
        }

        /// <summary>
        /// Forwards to Account.AddOrUpdate under a different name; the returned int is whatever
        /// that method produces.
        /// </summary>
        public int AddOrUpdateAccount(AccountMercuryContainer account)
        {
            return Account.AddOrUpdate(account);
        }

        public AccountPreferenceScreenContainer RetrieveAccountPreferenceScreenByAccountId(int accountId)
        {
            return Account.RetrieveAccountPreferenceScreenByAccountId(accountId);
        }

        /// <summary>
        /// Account is used here both as the returned type and as the holder of the static lookup
        /// being called.
        /// </summary>
        public Account RetrieveAccountDetailsById(int accountId)
        {
            return Account.RetrieveAccountDetailsById(accountId);
        }

        /// <summary>
        /// The single id argument goes to the parent-based lookup, so the list holds accounts found
        /// under that id rather than the account itself.
        /// </summary>
        public List<Account> RetrieveAccountDetailsByParentId(int accountId)
        {
            return Account.RetrieveAccountDetailsByParentId(accountId);
        }

        /// <summary>
        /// Overloaded with the string version below; C# picks between them by the compile-time
        /// argument type, an int id here.
        /// </summary>
        public AccountTwilioDetails TwilioDetailsRetrieveByAccountId(int accountId)
        {
            return Account.TwilioDetailsRetrieveByAccountId(accountId);
        }

        /// <summary>
        /// Looks up by a string SID instead of a numeric id, forwarding to the data layer's
        /// matching string overload.
        /// </summary>
        public AccountTwilioDetails TwilioDetailsRetrieveByAccountId(string accountSid)
        {
            return Account.TwilioDetailsRetrieveByAccountId(accountSid);
        }

        public AccountTimeZoneDetails TimeZoneDetailsRetrieveByAccountId(int accountId)
        {
            return Account.TimeZoneDetailsRetrieveByAccountId(accountId);
        }

        /// <summary>
        /// One of two routes to TimeZoneDetails: by numeric zone id here, by abbreviation text in
        /// the next method.
        /// </summary>
        public TimeZoneDetails TimeZoneDetailsRetrieveById(int zoneId)
        {
            return Account.TimeZoneDetailsRetrieveById(zoneId);
        }


        public TimeZoneDetails TimeZoneDetailsRetrieveByAbbreviation(string abbreviation)
        {
            return Account.TimeZoneDetailsRetrieveByAbbreviation(abbreviation);
        }

        public Funnel FunnelRetrieveByAccountId(int accountId)
        {
            return Account.FunnelRetrieveByAccountId(accountId);
        }

        public List<string> RetrieveSPAMFilterList()
        {
            return Account.RetrieveSPAMFilterList();
        }


        public AccountPreferences RetrieveAccountPreferences(int accountId)
        {
            return Account.RetrieveAccountPreferences(accountId);
        }

        /// <summary>
        /// Same result type as the id-based lookup above, but keyed by the EDM user name string.
        /// </summary>
        public AccountPreferences RetrieveAccountPreferencesByEdm(string edmUser)
        {
            return Account.RetrieveAccountPreferencesByEdm(edmUser);
        }

		public GeneralAccountPreferences RetrieveGeneralAccountPreferences(int accountId)
		{
			return Account.RetrieveGeneralAccountPreferences(accountId);
		}

        /// <summary>
        /// Reports success as a bool, while the general-preferences update below returns an int;
        /// callers must check each by its own type.
        /// </summary>
        public bool AccountPreferencesUpdate(AccountPreferencesContainer container)
        {
            return Account.AccountPreferencesUpdate(container);
        }

        public bool IsOnHL7IgnoreList(int accountId, string hl7Id)
        {
            return Account.IsOnHL7IgnoreList(accountId, hl7Id);
        }

        public int GeneralAccountPreferencesUpdate(GeneralAccountPreferencesContainer container)
        {
            return Account.GeneralAccountPreferencesUpdate(container);
        }
        /// <summary>
        /// Lookup by display name; the data layer defines how a missing or duplicate name is
        /// handled.
        /// </summary>
        public Account RetrieveAccountDetailsByName(string accountName)
        {
            return Account.RetrieveAccountDetailsByName(accountName);
        }

        /// <summary>
        /// The parameter is named installCode but is passed as the HL7 access code the data method
        /// expects.
        /// </summary>
        public Account RetrieveAccountDetailsByHL7AccessCode(string installCode)
        {
            return Account.RetrieveAccountDetailsByHL7AccessCode(installCode);
        }

        public List<Account> RetrieveAll(bool filterByStatus)
        {
            return Account.RetrieveAll(filterByStatus);
        }

        public List<Account> AccountsRetrieveByTextingStatus()
        {
            return Account.AccountsRetrieveByTextingStatus();
        }

        /// <summary>
        /// Forwards to Account.RetrieveStateId, so the interface name and the data-layer name
        /// differ.
        /// </summary>
        public int GetStateId(string stateName)
        {
            return Account.RetrieveStateId(stateName);
        }

        public AccountMercury RetrieveMercuryPage(int accountId)
        {
            return Account.RetrieveMercuryPage(accountId);
        }

        /// <summary>
        /// Overloads the one-argument FunnelRetrieveByAccountId but returns a different type,
        /// AccountFunnel, and calls the differently named AccountFunnelRetrieveByAccountId with the
        /// EMR flag and date range unchanged.
        /// </summary>
        public AccountFunnel FunnelRetrieveByAccountId(int accountId, bool includeEMR, DateTime start, DateTime end)
        {
            return Account.AccountFunnelRetrieveByAccountId(accountId, includeEMR, start, end);
        }

        /// <summary>
        /// Five bool flags are passed by position in this exact order; swapping two still compiles,
        /// so reordering them in a caller changes the search without any error.
        /// </summary>
        public List<Account> AutoComplete(string term, bool checkName, bool userName, bool emailAddress, bool phoneNumber, bool includeDeleted)
        {
            return Account.AutoComplete(term, checkName, userName, emailAddress, phoneNumber, includeDeleted);
        }

        /// <summary>
        /// Passes install code, EMR type and the on/off switch as one call and returns the data
        /// layer's int result.
        /// </summary>
        public int MercuryHL7Integrate(int accountId, string installCode, int emrType, bool onOff)
        {
            return Account.MercuryHL7Integrate(accountId, installCode, emrType, onOff);
        }

        /// <summary>
        /// Returns nothing; the enable flag and credentials are written in one data-layer call.
        /// </summary>
        public void EdmEditorUpdate(int accountId, string edmUserName, string edmMagicWord, bool isEnabled)
        {
            Account.EdmEditorUpdate(accountId, edmUserName, edmMagicWord, isEnabled);
        }

        public List<AccountCustomMessage> CustomMessagesByAccountId(int accountId)
        {
            return Account.CustomMessagesByAccountId(accountId);
        }

        public AccountCustomMessage CustomMesssageById(int id)
        {
            return Account.CustomMesssageById(id);
        }

        /// <summary>
        /// Finds a message by the combination of account, type, location and doctor ids rather than
        /// by its own id.
        /// </summary>
        public AccountCustomMessage CustomMessageByDetails(int accountId, int typeId, int locationId, int doctorId)
        {
            return Account.CustomMessageByDetails(accountId, typeId, locationId, doctorId);
        }

        /// <summary>
        /// A single entry point for both adding and editing; the int it returns comes straight from
        /// the data layer.
        /// </summary>
        public int CustomMessageAddEdit(AccountCustomMessageContainer customMessage)
        {
            return Account.CustomMessageAddEdit(customMessage);
        }
        public bool CustomMessageDelete(int id)
        {
            return Account.CustomMessageDelete(id);
        }

        /// <summary>
        /// Returns a container of account-level communication settings, separate from the
        /// appointment-specific preferences retrieved next.
        /// </summary>
        public AccountCommPreferencesContainer RetrieveCommunicationSettings(int accountId)
        {
            return Account.RetrieveCommunicationSettings(accountId);
        }

        /// <summary>
        /// Retrieves the comm preferences for the given account.
        /// </summary>
        /// <param name="accountId">The account ID.</param>
        /// <returns>The container for the communication preferences.</returns>
        public AppointmentCommunicationPreferencesContainer RetrieveAppointmentCommunicationPreferencesByAccount(int accountId)
        {
            return Account.RetrieveAppointmentCommunicationPreferencesByAccount(accountId);
        }

        public AccountFeedbackContainer RetrieveFeedbackCountAvg(int accountId)
        {
            return Account.RetrieveFeedbackCountAvg(accountId);
        }

        /// <summary>
        /// The default and marketing SMS numbers are updated together, so a caller changing one
        /// must still supply the other.
        /// </summary>
        public void UpdateAccountDefaultNumber(int accountID, string SMSDefaultPhone, string SMSMarketingPhone)
        {
            Account.UpdateAccountDefaultNumber(accountID, SMSDefaultPhone, SMSMarketingPhone);
        }

        public void UpdateAccountAllowHL7Install(int accountId, bool onOff)
        {
            Account.UpdateAccountAllowHL7Install(accountId, onOff);
        }

        public void UpdateAccountPrefUserConversionReport(int accountId, bool onOff)
        {
            Account.UpdateAccountPrefUserConversionReport(accountId, onOff);
        }

        public void UpdateAccountPrefConsentRequired(int accountId, bool onOff)
        {
            Account.UpdateAccountPrefConsentRequired(accountId, onOff);
        }

        /// <summary>
        /// Paged read: totalCount is an out value set by the data layer, letting the caller size
        /// the pager while the list holds only the requested page.
        /// </summary>
        public List<AccountLeadItemContainer> RetrieveAccountLeads(int pageIndex, int pageSize, out int totalCount)
        {
            return Account.RetrieveAccountLeads(pageIndex, pageSize, out totalCount);
        }

        public AccountLeadContainer RetrieveAccountLead(int accountId)
        {
            return Account.RetrieveAccountLead(accountId);
        }

        /// <summary>
        /// Always passes the fixed value 1 as the second argument to AccountLeadActivate, so
        /// callers cannot choose it; only the account and user ids vary.
        /// </summary>
        public bool ActivateAccountLead(int accountId, int userId)
        {
            return Account.AccountLeadActivate(accountId, 1, userId);
        }

        /// <summary>
        /// Despite the name, forwards whatever newStatus the caller supplies to
        /// AccountLeadSetStatus, so the resulting status depends entirely on that argument.
        /// </summary>
        public bool DeactivateAccountLead(int accountId, int newStatus)
        {
            return Account.AccountLeadSetStatus(accountId, newStatus);
        }

        public List<AccountAutoCompleteContainer> AutoCompleteByName(string term)
        {
            return Account.AutoCompleteByName(term);
        }

        public void LegacySchedulerUp()
        {
            Account.LegacySchedulerUp();
        }

        /// <summary>
        /// Returns a non-nullable DateTime, so the data layer must supply some value even when no
        /// poll has been recorded.
        /// </summary>
        public DateTime LegacySchedulerLastPoll()
        {
            return Account.LegacySchedulerLastPoll();
        }
        
        /// <summary>
        /// The EMR type comes back as a plain int; its meaning is defined by the data layer.
        /// </summary>
        public int GetEMRTypeByAccountId(int accountId)
        {
            return Account.GetEMRTypeByAccountId(accountId);
        }

        public int PersistAccountLightBoxTemplate(int userId, AccountLightBoxTemplateContainer LightBoxContainer)
        {
            return Account.PersistAccountLightBoxTemplate(userId, LightBoxContainer);
        }
        /// <summary>
        /// ActiveFlag is optional with a default of 0; C# binds that default at each call site from
        /// the declaration the caller sees, so calls through the interface use the interface's
        /// default.
        /// </summary>
        public List<AccountLightBoxTemplateContainer> GetAccountLightBoxTemplate(int accountId, int templateId, int ActiveFlag = 0) 
        {
            return Account.GetAccountLightBoxTemplate(accountId, templateId, ActiveFlag);
        }
        /// <summary>
        /// Takes a user id, not an account id, unlike the template read above.
        /// </summary>
        public int UpdateLightBoxTemplateUserFlag(int  userId, int updateFlag)
        {
            return Account.UpdateLightBoxTemplateUserFlag(userId, updateFlag);
        }
        /// <summary>
        /// Each ReviewSetup save below takes the same container type but calls its own data method,
        /// so the fields that get stored depend on which method is chosen.
        /// </summary>
        public void ReviewSetup1_Save(ReviewSetupContainer SetupContainer)
        {
            Account.ReviewSetup1_Save(SetupContainer);
        }
        public void ReviewSetup2_1_Save(ReviewSetupContainer SetupContainer)
        {
            Account.ReviewSetup2_1_Save(SetupContainer);
        }
        public void ReviewSetup2_23_Save(ReviewSetupContainer SetupContainer)
        {
            Account.ReviewSetup2_23_Save(SetupContainer);
        }
        public void ReviewSetup2_4_Save(ReviewSetupContainer SetupContainer)
        {
            Account.ReviewSetup2_4_Save(SetupContainer);
        }
        public void ReviewSetup2_5_Save(ReviewSetupContainer SetupContainer)
        {
            Account.ReviewSetup2_5_Save(SetupContainer);
        }
        public void ReviewSetup2_6_Save(ReviewSetupContainer SetupContainer)
        {
            Account.ReviewSetup2_6_Save(SetupContainer);
        }
        public void ReviewSetup2_7_Save(ReviewSetupContainer SetupContainer)
        {
            Account.ReviewSetup2_7_Save(SetupContainer);
        }
        public ReviewSetupContainer ReviewSetup1_Get(int AccountId)
        {
            return Account.ReviewSetup1_Get(AccountId);
        }
        /// <summary>
        /// Account-level feedback rule; the next method reads the rule for one contact under that
        /// account.
        /// </summary>
        public ReviewSetupContainer Account_FeedbackRule_Get(int AccountId)
        {
            return Account.Account_FeedbackRule_Get(AccountId);
        }
        public ReviewSetupContainer Contact_FeedbackRule_Get(int AccountId, int ContacttId)
        {
            return Account.Contact_FeedbackRule_Get(AccountId, ContacttId);
        }
        /// <summary>
        /// Doctor rules come back as a list for the whole account rather than one container per
        /// call.
        /// </summary>
        public List<ReviewSetupContainer> Doctor_FeedbackRule_Get(int AccountId)
        {
            return Account.Doctor_FeedbackRule_Get(AccountId);
        }
        /// <summary>
        /// The ReviewType value selects which URL is read for the given entity id.
        /// </summary>
        public ReviewsUrlContainer Reviews_Url_Get(int EntityID, int ReviewType)
        {
            return Account.Reviews_Url_Get(EntityID, ReviewType);
        }
        public List<AccountReviewSiteContainer> Account_Reviews_Site_Get(int AccountID, int SiteType)
        {
            return Account.Account_Reviews_Site_Get(AccountID, SiteType);
        }
        public List<DoctorReviewSiteContainer> Doctor_Reviews_Site_Get(int ContactID, int SiteType)
        {
            return Account.Doctor_Reviews_Site_Get(ContactID, SiteType);
        }
        public List<ReviewProcDayPrefContainer> Account_ProcDayPref_Get(int AccountID)
        {
            return Account.Account_ProcDayPref_Get(AccountID);
        }
        /// <summary>
        /// Unlike the other Doctor_ getters, this one needs both the account id and the contact id.
        /// </summary>
        public List<ReviewProcDayPrefContainer> Doctor_ProcDayPref_Get(int AccountID, int ContactID)
        {
            return Account.Doctor_ProcDayPref_Get(AccountID, ContactID);
        }
        public List<ReviewApptTypePrefContainer> Account_ApptTypePref_Get(int AccountID)
        {
            return Account.Account_ApptTypePref_Get(AccountID);
        }
        /// <summary>
        /// Keyed by contact id alone; the account-level counterpart above takes the account id.
        /// </summary>
        public List<ReviewApptTypePrefContainer> Doctor_ApptTypePref_Get(int ContactID)
        {
            return Account.Doctor_ApptTypePref_Get(ContactID);
        }
        public List<ReviewApptTypeDaysPrefContainer> Account_ApptTypeDaysPref_Get(int AccountID)
        {
            return Account.Account_ApptTypeDaysPref_Get(AccountID);
        }
        public List<ReviewApptTypeDaysPrefContainer> Doctor_ApptTypeDaysPref_Get(int ContactID)
        {
            return Account.Doctor_ApptTypeDaysPref_Get(ContactID);
        }
        public List<ReviewApptTypeMonthsPrefContainer> Account_ApptTypeMonthsPref_Get(int AccountID)
        {
            return Account.Account_ApptTypeMonthsPref_Get(AccountID);
        }
        public List<ReviewApptTypeMonthsPrefContainer> Doctor_ApptTypeMonthsPref_Get(int ContactID)
        {
            return Account.Doctor_ApptTypeMonthsPref_Get(ContactID);
        }
        /// <summary>
        /// Returns nothing, so success can be confirmed only by reading the template back with the
        /// getter below.
        /// </summary>
        public void ApptNotificationTemplate_Update(ApptNotificationTemplateContainer TemplateContainer)
        {
            Account.ApptNotificationTemplate_Update(TemplateContainer);
        }
        public ApptNotificationTemplateContainer ApptNotificationTemplate_Get(int AccountId)
        {
            return Account.ApptNotificationTemplate_Get(AccountId);
        }
    }
}
