/*
 * Holds account data objects and a shared base for them. AccountBase gives derived types an id,
 * name, status and create date, plus a CacheData helper. When the Account config section enables
 * caching, that helper stores non-null objects in the inherited Cache for CacheDuration seconds.
 * AccountTimeZoneDetails and AccountTwilioDetails build on that base. AccountTimeZoneDetails
 * shifts a server time by the difference between the account's and the server's hour offsets to
 * decide after-hours, weekend and next-morning times. The other classes are standalone property
 * bags for preferences, funnels, lead rows and Mercury list rows, some with read-only properties
 * that turn ids into text or reshape a phone number.
 */
using System.Collections.Generic;
using PELVELIN.DAL;
using System;

namespace PELVELIN.BLL.Account
{
    /// <summary>
    /// Summary description for Account
    /// </summary>
    public abstract class AccountBase : BusinessBase
    {
        /// <summary>
        /// Backing fields for the four public properties below. The setters store whatever they are
        /// given, so a null name, a zero id or any status number is kept as is.
        /// </summary>
        private int accountId;
        private string name;
        private int status;
        private DateTime createDate;
        static private AccountElement settings;

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public int Status
        {
            get { return status; }
            set { status = value; }
        }
        public DateTime CreateDate
        {
            get { return createDate; }
            set { createDate = value; }
        }
        /// <summary>
        /// Looks up ConfigManager.Settings.Account on every access instead of holding a copy.
        /// CacheData reads both EnableCaching and CacheDuration through it, so each call sees the
        /// section as ConfigManager returns it at that moment.
        /// </summary>
        public static AccountElement Settings
        {
            get { return ConfigManager.Settings.Account; }
        }

        /// <summary>
        /// Does nothing unless caching is enabled and data is non-null, so callers can pass a
        /// result straight in without checking either. The entry uses absolute expiry with no
        /// sliding window: with CacheDuration 300, an entry inserted at 10:00:00 is dropped at
        /// 10:05:00 however often it is read. Insert replaces any entry already stored under the
        /// same key.
        /// </summary>
        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching)
            {
                if (data != null)
                {
                    Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
                }
            }
        }
    }

    /// <summary>
    /// Groups one account's communication preferences by id and name. Preferences is an auto
    /// property, so it is null until assigned and must be set before items are added.
    /// </summary>
    public class AccountCommPreferences
    {
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public List<CommPreference> Preferences { get; set; }
    }
    /// <summary>
    /// One preference row with an integer value. TypeId and ParentId are stored as given and are
    /// not checked against anything in this class.
    /// </summary>
    public class CommPreference
    {
        public int PreferenceId { get; set; }
        public string PreferenceName { get; set; }
        public int PrefernceValue { get; set; }
        public int TypeId { get; set; }
        public int ParentId { get; set; }
    }
    /// <summary>
    /// Holds a custom email template path and text message together with account, location, type
    /// and doctor ids. No rules or lookups are applied here.
    /// </summary>
    public class AccountCustomMessage
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int LocationId { get; set; }
        public int TypeId { get; set; }
        public int DoctorId { get; set; }
        public string EmailTemplatePath { get; set; }
        public string TextMessage { get; set; }
    }
    /// <summary>
    /// Per-account counts for each funnel stage. Funnel further down has the same fields and
    /// constructor order but is a separate, unrelated type.
    /// </summary>
    public class AccountFunnel
    {
        public int AccountId { get; set; }
        public int NewCount { get; set; }
        public int FollowupCount { get; set; }
        public int ScheduledCount { get; set; }
        public int ConsultedCount { get; set; }
        public int CompletedCount { get; set; }
        public int NotQualifiedCount { get; set; }

        public AccountFunnel()
        {
        }
        /// <summary>
        /// Assigns the arguments to the properties in the listed order. Counts are not checked for
        /// negative values or for any total.
        /// </summary>
        public AccountFunnel(int accountId, int newCount, int followupCount, int scheduledCount, int consultedCount, int completedCount, int notqualifiedCount)
        {
            AccountId = accountId;
            NewCount = newCount;
            FollowupCount = followupCount;
            ScheduledCount = scheduledCount;
            ConsultedCount = consultedCount;
            CompletedCount = completedCount;
            NotQualifiedCount = notqualifiedCount;
        }
    }
    /// <summary>
    /// Flat row for lead lists that pairs each id (industry, state, time zone, status) with its
    /// display text. LastContact and CreateDate are non-nullable, so a row with no value shows
    /// DateTime.MinValue.
    /// </summary>
    public class AccountLeadItem
    {
        public int AccountId { get; set; }
        public string Name { get; set; }
        public string ContactName { get; set; }

        public int IndustryId { get; set; }
        public string Industry { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public int TimeZoneId { get; set; }
        public string TimeZoneName { get; set; }
        public string LeadSource { get; set; }
        public int NumOfEmails { get; set; }
        public int NumOfCalls { get; set; }
        public int StatusId { get; set; }
        public string StatusName { get; set; }
        public int RatingId { get; set; }
        public DateTime LastContact { get; set; }
        public DateTime CreateDate { get; set; }
    }

    /// <summary>
    /// Lightweight item that contains basic information that we need for account lists in Mercury. This contains information from:
    /// Accounts, Doctors, DoctorLocations, States, Countries, PhoneNumbers
    /// </summary>
    public class AccountMercury
    {
        public int AccountId { get; set; }
        public string Name { get; set; }
        public int Status { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Turns Status into display text for values 1 through 10. Any other value falls to the
        /// default and is formatted with its number: Status 12 gives "unknown(12)". Status 0, which
        /// AccountStatus calls Pending, also gives "unknown(0)".
        /// </summary>
        public string StatusName
        {
            get
            {
                switch (Status)
                {
                    case 1:
                        return "Live";
                    case 2:
                        return "Trial";
                    case 3:
                        return "Not Qualified";
                    case 4:
                        return "Fake Lead";
                    case 5:
                        return "Unassigned";
                    case 6:
                        return "Deactivate";
                    case 7:
                        return "Delinquent";
                    case 8:
                        return "Reconvert";
                    case 9:
                        return "Delete";
                    case 10:
                        return "30-Day Notice";
                    default:
                        return string.Format("unknown({0})", Status);
                }
            }
        }
        public DateTime CreateDate { get; set; }
        public string DoctorName { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Masks the fourth to sixth characters by keeping the first three and everything from
        /// index 6 on. For example, "5551234567" becomes "555-XXX-4567" and "555123" becomes
        /// "555-XXX-". A null or empty value, or one shorter than six characters, returns an empty
        /// string, because Substring would throw on it.
        /// </summary>
        public string PhoneNumberObf { 
            get { 
                if (!string.IsNullOrEmpty(PhoneNumber))
                {
                    if (PhoneNumber.Length >= 6)
                    {
                        return string.Format("{0}-XXX-{1}", PhoneNumber.Substring(0, 3), PhoneNumber.Substring(6));
                    }
                    return string.Empty;
                }
                return string.Empty; 
            }
        }
        /// <summary>
        /// Cuts PhoneNumber by position, so it expects bare digits. For example, "5551234567" gives
        /// "(555) 123-4567" and exactly six characters "555123" give "(555) 123-". Null, empty or
        /// shorter values return an empty string.
        /// </summary>
        public string PhoneNumberFormatted { 
            get 
            {
                if (!string.IsNullOrEmpty(PhoneNumber))
                {
                    if (PhoneNumber.Length >= 6)
                    {
                        return string.Format("({0}) {1}-{2}", PhoneNumber.Substring(0, 3), PhoneNumber.Substring(3, 3), PhoneNumber.Substring(6));
                    }
                    return string.Empty;
                }
                return string.Empty; 
            }
        }
        public string Address { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public int CountryId { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public bool IsHL7Integrated { get; set; }
        public int AccountTypeId { get; set; }
        public bool IsCallCenterChild { get; set; }
        public bool IsMPB { get; set; }
        public int EMRTypeId { get; set; }
        /// <summary>
        /// Only ids 1 and 2 get their own names. Id 3, 0 and every other value return
        /// "Independent".
        /// </summary>
        public string EMRName
        {
            get
            {
                switch (EMRTypeId)
                {
                    case 1: return "PatientNOW";
                    case 2: return "NexTech";
                    case 3: return "Independent";
                    default: return "Independent";
                }
            }    
        }
        /// <summary>
        /// Returns the fixed key string for EMRTypeId 1 or 2 and an empty string for every other
        /// id, including 0.
        /// </summary>
        public string EMRTransactionKey
        {
            get
            {
                switch (EMRTypeId)
                {
                    case 1: return "<PATIENTNOW_TRANSACTION_KEY>";
                    case 2: return "<NEXTECH_TRANSACTION_KEY>";
                    default: return string.Empty;
                }
            }
        }
        /// <summary>
        /// Plain counters filled by the constructor. Nothing here stops PhoneNumberCount from
        /// exceeding PhoneNumberMax.
        /// </summary>
        public int PhoneNumberCount { get; set; }
        public int PhoneNumberMax { get; set; }
        public int EmailCampaigns { get; set; }
        public int DoctorCount { get; set; }
        public bool Pref_FeedbackOn { get; set; }
        public bool Pref_RemindersOn { get; set; }
        public bool Pref_ConfirmationsOn { get; set; }
        public bool Pref_HL7CreateLeadsOnAllMessages { get; set; }
        public string HL7AccessCode { get; set; }
        public bool AllowHL7Install { get; set; }
        public bool Pref_PasswordForDeletion { get; set; }
        public string PasswordForDeletion { get; set; } 
        public string WebsiteUrl { get; set; }
        public int TimeZoneId { get; set; }

        public AccountMercury()
        {
        }
        /// <summary>
        /// Positional arguments do not follow property order: drName is third and accountTypeId
        /// fifth, so callers must match this signature exactly. IsDeleted, EMRTypeId and
        /// DoctorCount are not parameters and stay false or 0. As a result, EMRName reads
        /// "Independent" and EMRTransactionKey is empty until EMRTypeId is assigned.
        /// </summary>
        public AccountMercury(int accountId, string name, string drName, int status, int accountTypeId, string address, string city, int stateId, int countryId, string stateName, string postalCode, string phoneNumber, bool isHL7Integrated, bool isCallCenterChild, bool isMPB, DateTime createDate, int phoneNumberCount, int phoneNumberMax, int emailCampaigns, bool pref_FeedbackOn, bool pref_RemindersOn, bool pref_ConfirmationsOn, bool pref_HL7CreateLeadsOnAllMessages, string hL7AccessCode, bool allowHL7Install, bool pref_PasswordForDeletion, string passwordForDeletion, string websiteUrl, int timeZoneId)
        {
            this.AccountId = accountId;
            this.AccountTypeId = accountTypeId;
            this.Name = name;
            this.Status = status;
            this.DoctorName = drName;
            this.Address = address;
            this.City = city;
            this.StateId = stateId;
            this.CountryId = countryId;
            this.State = stateName;
            this.PostalCode = postalCode;
            this.PhoneNumber = phoneNumber;
            this.IsHL7Integrated = isHL7Integrated;
            this.IsCallCenterChild = isCallCenterChild;
            this.IsMPB = isMPB;
            this.CreateDate = createDate;
            this.PhoneNumberCount = phoneNumberCount;
            this.PhoneNumberMax = phoneNumberMax;
            this.EmailCampaigns = emailCampaigns;
            this.Pref_FeedbackOn = pref_FeedbackOn;
            this.Pref_RemindersOn = pref_RemindersOn;
            this.Pref_ConfirmationsOn = pref_ConfirmationsOn;
            this.Pref_HL7CreateLeadsOnAllMessages = pref_HL7CreateLeadsOnAllMessages;
            this.HL7AccessCode = hL7AccessCode;
            this.AllowHL7Install = allowHL7Install;
            this.Pref_PasswordForDeletion = pref_PasswordForDeletion;
            this.PasswordForDeletion = passwordForDeletion;
            this.TimeZoneId = timeZoneId;
            this.WebsiteUrl = websiteUrl;
        }
    }
    public class AccountPreferences
    {
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string FromPhone { get; set; }
        public bool EmailCampaigns { get; set; }
        public bool Emails_AlwaysIncludeOptOutLink { get; set; }
        /// <summary>
        /// Used to keep track of which leads we need to add
        /// </summary>
        public bool AlwaysCreateLead { get; set; }
        /// <summary>
        /// Used to keep track of what parameters to use for:
        ///     AddOrUpdateLead in CompanyLeadManager
        ///     AddPatient in NexTech
        /// </summary>
        public bool AlwaysOverwriteData { get; set; }

        /// <summary>
        /// Is confirmation Email enabled
        /// </summary>
        public bool AppointmentConfirmationEmail { get; set; }
        /// <summary>
        /// Is confirmation sms enabled
        /// </summary>
        public bool AppointmentConfirmationSms { get; set; }
        /// <summary>
        /// Is reminder Email enabled
        /// </summary>
        public bool AppointmentReminderEmail { get; set; }
        /// <summary>
        /// Is reminder sms enabled
        /// </summary>
        public bool AppointmentReminderSms { get; set; }
        /// <summary>
        /// Is reschedule Email enabled
        /// </summary>
        public bool AppointmentRescheduleEmail { get; set; }
        /// <summary>
        /// Is reschedule sms enabled
        /// </summary>
        public bool AppointmentRescheduleSms { get; set; }
        /// <summary>
        /// Is schedule Email enabled
        /// </summary>
        public bool AppointmentScheduleEmail { get; set; }
        /// <summary>
        /// Is schedule sms enabled
        /// </summary>
        public bool AppointmentScheduleSms { get; set; }
        /// <summary>
        /// Is cancel Email enabled
        /// </summary>
        public bool AppointmentCancelEmail { get; set; }
        /// <summary>
        /// Is cancel sms enabled
        /// </summary>
        public bool AppointmentCancelSms { get; set; }
        /// <summary>
        /// Is feedback Email enabled
        /// </summary>
        public bool AppointmentFeedbackEmail { get; set; }
        /// <summary>
        /// Does Mercury requires the subscribers to verify their opt-in preference. 
        /// (ie. They need to reply back to a text message with 'YES' to consider the opt-in valid.)
        /// </summary>
        public bool VerifyRecipientOfTexts { get; set; }



        /// <summary>
        /// Variable to decide how many days to check for NEW appointments (0=today, 1=yesterday)
        /// </summary>
        public int Campaign_EMR_NewLeadCheck { get; set; }
        /// <summary>
        /// Variable to decide how many days to check for APPOINTMENT UPDATES (0=today, 1=yesterday)
        /// </summary>
        public int Campaign_NewApptCheck { get; set; }
        /// <summary>
        /// Variable to decide how many days to check for NEW CALL LEADS (0=today, 1=yesterday)
        /// </summary>
        public int Campaign_Twilio_NewLeadCheck { get; set; }
        /// <summary>
        /// Variable to decide how many days to check for NEW WEB API LEADS (0=today, 1=yesterday)
        /// </summary>
        public int Campaign_WebApi_NewLeadCheck { get; set; }
        /// <summary>
        /// Variable to decide how many days to check for NEW MANUAL LEADS (0=today, 1=yesterday)
        /// </summary>
        public int Campaign_Manual_NewLeadCheck { get; set; }
        /// <summary>
        /// Variable to decide hour interval to check for LEAD NEW INFORMATION from THE EMR
        /// </summary>
        public int Campaign_EMR_UpdateLeadCheck_HourInterval { get; set; }
        /// <summary>
        /// Variable to decide hour interval to check for LEAD NEW INFORMATION from SITE API
        /// </summary>
        public int Campaign_WebApi_UpdateLeadCheck_HourInterval { get; set; }
        /// <summary>
        /// Variable to decide hour interval to check for LEAD NEW INFORMATION from MANUAL ADD
        /// </summary>
        public int Campaign_Manual_UpdateLeadCheck_HourInterval { get; set; }
        /// <summary>
        /// Variable to decide hour interval to check for APPOINTMENT UPDATES
        /// </summary>
        public int Campaign_ApptUpdate_HourInterval { get; set; }
        /// <summary>
        /// One after-hours flag and one weekend flag per channel: email, text and voice. Each is a
        /// separate bool with no default beyond false.
        /// </summary>
        public bool Campaign_OkayToEmailAfterHours { get; set; }
        public bool Campaign_OkayToEmailWeekends { get; set; }
        public bool Campaign_OkayToTextAfterHours { get; set; }
        public bool Campaign_OkayToTextWeekends { get; set; }
        public bool Campaign_OkayToVoiceAfterHours { get; set; }
        public bool Campaign_OkayToVoiceWeekends { get; set; }

        public int EMRType { get; set; }
        /// <summary>
        /// Ids 5 and 8 both show "DrChrono (Plugin)", while 14 shows "DrChrono". Any id without a
        /// case, including 0, shows "Independent".
        /// </summary>
        public string EMRName
        {
            get
            {
                switch (EMRType)
                {
                    case 1: return "PatientNOW";
                    case 2: return "NexTech";
                    case 3: return "MediTabs";
                    case 4: return "ManagementPlus";
                    case 5:
                    case 8: return "DrChrono (Plugin)";
                    case 14: return "DrChrono";
                    case 6: return "EyeDoc";
                    default: return "Independent";
                }
            }
        }
        /// <summary>
        /// The initializer sets the same value a bool already defaults to, so a new instance reads
        /// as not integrated until assigned.
        /// </summary>
        public bool IsMi7Integrated { get; set; } = false;
        public bool EdmEditorEnabled { get; set; }
        public string EdmEditorUserName { get; set; }
        public string EdmEditorMagicWord { get; set; }
        /// <summary>
        /// Four surgery flags, one per kind of appointment message. AccountHL7Details carries the
        /// first three but has no confirmation counterpart.
        /// </summary>
        public bool SendAppointmentNotificationForSurgeries { get; set; }
        public bool SendAppointmentReschedulesForSurgeries { get; set; }
        public bool SendAppointmentCancelationsForSurgeries { get; set; }
        public bool SendAppointmentConfirmationsForSurgeries { get; set; }
        public bool AppointmentConfirmation_IncludeRescheduleOption { get; set; }
        public double TimeZoneDiff { get; set; } //Used for CampaignValidation 
        public bool AutoDialer { get; set; } //Used for GWT View
        public bool OnlineScheduling { get; set; }
        public bool OnlineSchedulingNotifyLeadOnFailure { get; set; }

    }
    public class GeneralAccountPreferences
    {
        public int PreferenceID { get; set; }
        public int AccountId { get; set; }
        /// <summary>
        /// Office, Saturday and Sunday hours are kept as strings, so no time parsing or range check
        /// happens in this class.
        /// </summary>
        public string OfficeSTtime { get; set; }
        public string OfficeEndTime { get; set; }
        public string AllowLateTime { get; set; }
        public string SaturdayFromTime { get; set; }
        public string SaturdayToTime { get; set; }
        public string SundayFromTime { get; set; }
        public string SundayToTime { get; set; }
        public int NotifyTime { get; set; }
        public int NotifyTimeType { get; set; }
        public int WeekType { get; set; }
        public bool NotifyEmail { get; set; }
        public bool NotifySMS { get; set; }
        public string MobileNo { get; set; }
        public bool SpanishMail { get; set; }
        public bool SendPostConsult { get; set; }
        /// <summary>
        /// Lead, setup wizard, lead export, staff location and patient comms each pair a Required
        /// flag with a password string. Nothing here ties a flag to its password, so a password can
        /// be present while its flag is false.
        /// </summary>
        public bool LeadPasswordRequired { get; set; }
        public string LeadPassword { get; set; }
        public bool SetupWizardPasswordRequired { get; set; }
        public string SetupWizardPassword { get; set; }
        public string NotifyMail { get; set; }
        public string SendMailSubject { get; set; }
        public string SendMailBcc { get; set; }
        public bool SurgeryMail { get; set; }
        public bool RescMgmt { get; set; }
        public bool RequireConsent { get; set; }
        public string EMRIntegrationsPassword { get; set; }
        public int CampaignAdded { get; set; }
        public bool LeadExportPasswordRequired { get; set; }
        public string LeadExportPassword { get; set; }
        public bool StaffLocationPasswordRequired { get; set; }
        public string StaffLocationPassword { get; set; }
        public bool PatientCommsPasswordRequired { get; set; }
        public string PatientCommsPassword { get; set; }
    }
    /// <summary>
    /// Converts server time to the account's local time using two hour offsets: TimeDifference for
    /// the account's zone and ServerTimeDifference for the server. Every method shifts the given
    /// time by TimeDifference minus ServerTimeDifference.
    /// </summary>
    public class AccountTimeZoneDetails : AccountBase
    {
        public int TimeZoneId { get; set; }
        public string TimeZoneName { get; set; }
        public string TimeZoneAbbr { get; set; }
        public double TimeDifference { get; set; }
        /// <summary>
        /// Hours to add to server time to get account time. With an account offset of -5 and a
        /// server offset of -6, the result is +1, so 10:00 on the server is 11:00 for the account.
        /// Both values are doubles, so half-hour offsets such as 5.5 pass through unchanged.
        /// </summary>
        public double AccountTimeDiff
        {
            get
            {
                return this.TimeDifference - ServerTimeDifference;
            }
        }
        public double ServerTimeDifference { get; set; }

        public AccountTimeZoneDetails()
        {
        }
        /// <summary>
        /// timeDiff becomes TimeDifference and serverTimeDifference becomes ServerTimeDifference.
        /// Passing them the other way round reverses the sign of every shift below.
        /// </summary>
        public AccountTimeZoneDetails(int accountId, string name, int status, int timeZoneId, string timeZoneName, string timeZoneAbbr, double timeDiff, double serverTimeDifference, DateTime createDate)
        {
            this.AccountId = accountId;
            this.Name = name;
            this.Status = status;
            this.CreateDate = createDate;
            this.TimeZoneId = timeZoneId;
            this.TimeZoneName = timeZoneName;
            this.TimeZoneAbbr = timeZoneAbbr;
            this.TimeDifference = timeDiff;
            this.ServerTimeDifference = serverTimeDifference;
        }
        /// <summary>
        /// Account-local business hours are 08:00 through 16:59, because the shifted hour must be
        /// above 7 and below 17; minutes are ignored. With an offset of +1, server 06:30 becomes
        /// 07:30, hour 7, so it is after hours. Server 15:59 becomes 16:59, hour 16, so it is not.
        /// </summary>
        public bool IsAfterHours(DateTime serverTime_RightNow)
        {
            // Haven't chosen a timezone, return true so that they don't get anything sent.
            if (this.TimeZoneId == 0)
                return true;

            bool isAfterHours = true;
            // Get current hour & compare
            int hour = serverTime_RightNow.AddHours(TimeDifference - ServerTimeDifference).Hour;
            if (hour > 7 && hour < 17)
                return false;

            return isAfterHours;
        }
        /// <summary>
        /// The day is checked after shifting, so it can differ from the server's day. With an
        /// offset of +3, Friday 22:00 on the server is Saturday 01:00 for the account and counts as
        /// weekend.
        /// </summary>
        public bool IsWeekend(DateTime serverTime_RightNow)
        {
            // Haven't chosen a timezone, return true so that they don't get anything sent.
            if (this.TimeZoneId == 0)
                return true;

            bool isWeekend = true;
            // Get current hour & compare
            if (serverTime_RightNow.AddHours(TimeDifference - ServerTimeDifference).DayOfWeek != DayOfWeek.Saturday && serverTime_RightNow.AddHours(TimeDifference - ServerTimeDifference).DayOfWeek != DayOfWeek.Sunday)
                return false;

            return isWeekend;
        }
        /// <summary>
        /// Applies the same shift as AccountTimeDiff to the given server time. TimeZoneId 0 is not
        /// special-cased here, so the stored offsets are used as they are.
        /// </summary>
        public DateTime AccountTime(DateTime serverTime_RightNow)
        {
            return serverTime_RightNow.AddHours(TimeDifference - ServerTimeDifference);
        }
        /// <summary>
        /// Builds 08:00 on the server's next calendar day, then adds the account offset. For
        /// example, server 15:30 with an offset of +1 becomes next day 08:00, then 09:00. The day
        /// comes from the server date rather than the account date, and .Date drops the input's
        /// time of day.
        /// </summary>
        public DateTime GetTomorrowMorning(DateTime serverTime_RightNow)
        {
            DateTime date = serverTime_RightNow.Date;
            date = date.AddDays(1);
            date = date.AddHours(8);
            return date.AddHours(TimeDifference - ServerTimeDifference);
        }
    }
    /// <summary>
    /// Adds Twilio account fields on top of the id, name, status and create date from AccountBase.
    /// </summary>
    public class AccountTwilioDetails : AccountBase
    {
        public string TwilioAccountSID { get; set; }
        public string TwilioAccountName { get; set; }
        /// <summary>
        /// active
        /// suspended
        /// closed
        /// </summary>
        public string TwilioAccountStatus { get; set; }
        /// <summary>
        /// Neither constructor sets this, so it stays DateTime.MinValue unless assigned afterwards.
        /// </summary>
        public System.DateTime TwilioAccountCreated { get; set; }
        public string TwilioAccountType { get; set; }
        public string TwilioAuthToken { get; set; }
        public string DefaultPhoneNumber { get; set; }
        public int MaxPhoneNumbers { get; set; }

        public AccountTwilioDetails()
        {
        }
        /// <summary>
        /// maxPhoneNumbers comes before defaultPhoneNumber in this argument list, and the Twilio
        /// values are copied without checks.
        /// </summary>
        public AccountTwilioDetails(int accountId, string name, int status, string twilioAccountSID, string twilioAccountName, string twilioAccountStatus, string twilioAccountType, string twilioAuthToken, int maxPhoneNumbers, string defaultPhoneNumber, DateTime createDate)
        {
            this.AccountId = accountId;
            this.Name = name;
            this.Status = status;
            this.MaxPhoneNumbers = maxPhoneNumbers;
            this.TwilioAccountSID = twilioAccountSID;
            this.TwilioAccountName = twilioAccountName;
            this.TwilioAccountStatus = twilioAccountStatus;
            this.TwilioAccountType = twilioAccountType;
            this.TwilioAuthToken = twilioAuthToken;
            this.DefaultPhoneNumber = defaultPhoneNumber;
            this.CreateDate = createDate;
        }
        /// <summary>
        /// Same as the overload above but without a default number. DefaultPhoneNumber is set to an
        /// empty string rather than left null.
        /// </summary>
        public AccountTwilioDetails(int accountId, string name, int status, string twilioAccountSID, string twilioAccountName, string twilioAccountStatus, string twilioAccountType, string twilioAuthToken, int maxPhoneNumbers, DateTime createDate)
        {
            this.AccountId = accountId;
            this.Name = name;
            this.Status = status;
            this.MaxPhoneNumbers = maxPhoneNumbers;
            this.TwilioAccountSID = twilioAccountSID;
            this.TwilioAccountName = twilioAccountName;
            this.TwilioAccountStatus = twilioAccountStatus;
            this.TwilioAccountType = twilioAccountType;
            this.TwilioAuthToken = twilioAuthToken;
            this.DefaultPhoneNumber = string.Empty;
            this.CreateDate = createDate;
        }
    }

    /// <summary>
    /// Same shape and constructor order as AccountFunnel. The two types are unrelated, so one
    /// cannot be passed where the other is expected.
    /// </summary>
    public class Funnel
    {
        public int AccountId { get; set; }
        public int NewCount { get; set; }
        public int FollowupCount { get; set; }
        public int ScheduledCount { get; set; }
        public int ConsultedCount { get; set; }
        public int CompletedCount { get; set; }
        public int NotQualifiedCount { get; set; }

        public Funnel()
        {
        }
        public Funnel(int accountId, int newCount, int followupCount, int scheduledCount, int consultedCount, int completedCount, int notqualifiedCount)
        {
            this.AccountId = accountId;
            this.NewCount = newCount;
            this.FollowupCount = followupCount;
            this.ScheduledCount = scheduledCount;
            this.ConsultedCount = consultedCount;
            this.CompletedCount = completedCount;
            this.NotQualifiedCount = notqualifiedCount;
        }
    }

    /// <summary>
    /// Reference row for one time zone. TimeDifference is a double, so fractional offsets are held
    /// without rounding.
    /// </summary>
    public class TimeZoneDetails
    {
        public int TimeZoneId { get; set; }
        public string Name { get; set; }
        public string Abbr { get; set; }
        public string StandardName { get; set; }
        public double TimeDifference { get; set; }
    }
}
