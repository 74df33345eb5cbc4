/*
 * Holds a full account record on its own, without inheriting from AccountBase: identity, address,
 * integration flags, usage counts and limits, notification preferences and deletion settings. It
 * is filled either through setters or through the long positional constructor, which sets most of
 * the properties but not all of them.
 */
namespace PELVELIN.DAL
{
    using System;

    public class AccountMercuryContainer
    {
        public int AccountId { get; set; }
        public string Name { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Not among the constructor parameters, so it stays false unless assigned afterwards.
        /// </summary>
        public bool IsDeleted { get; set; }
        public DateTime CreateDate { get; set; }
        public string DoctorName { get; set; }
        public string PhoneNumber { get; set; }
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
        /// <summary>
        /// EMRTypeId and DoctorCount are not constructor parameters, so both stay 0 unless set
        /// through their setters.
        /// </summary>
        public int EMRTypeId { get; set; }
        /// <summary>
        /// Count and limit are stored side by side; nothing here checks that PhoneNumberCount stays
        /// at or below PhoneNumberMax.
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
        /// <summary>
        /// The flag and the stored value are independent properties; setting one does not change
        /// the other.
        /// </summary>
        public bool Pref_PasswordForDeletion { get; set; }
        public string PasswordForDeletion { get; set; }
        public int TimeZoneId { get; set; }
        /// <summary>
        /// Not a constructor parameter, so it stays null unless set afterwards.
        /// </summary>
        public string WebsiteUrl { get; set; }

        public AccountMercuryContainer() { }

        /// <summary>
        /// Assigns each argument to the property of matching name, with drName going to DoctorName
        /// and stateName going to State. Runs of same-typed parameters, such as the four pref_
        /// bools or phoneNumberCount, phoneNumberMax and emailCampaigns, compile even when swapped,
        /// so callers must follow the parameter order exactly.
        /// </summary>
        public AccountMercuryContainer(int accountId, string name, string drName, int status, int accountTypeId, string address, string city, int stateId, int countryId, string stateName, string postalCode, string phoneNumber, bool isHL7Integrated, bool isCallCenterChild, bool isMPB, DateTime createDate, int phoneNumberCount, int phoneNumberMax, int emailCampaigns, bool pref_FeedbackOn, bool pref_RemindersOn, bool pref_ConfirmationsOn, bool pref_HL7CreateLeadsOnAllMessages, string hL7AccessCode, bool allowHL7Install, bool pref_PasswordForDeletion, string passwordForDeletion, int timeZoneId)
        {
            AccountId = accountId;
            AccountTypeId = accountTypeId;
            Name = name;
            Status = status;
            DoctorName = drName;
            Address = address;
            City = city;
            StateId = stateId;
            CountryId = countryId;
            State = stateName;
            PostalCode = postalCode;
            PhoneNumber = phoneNumber;
            IsHL7Integrated = isHL7Integrated;
            IsCallCenterChild = isCallCenterChild;
            IsMPB = isMPB;
            CreateDate = createDate;
            PhoneNumberCount = phoneNumberCount;
            PhoneNumberMax = phoneNumberMax;
            EmailCampaigns = emailCampaigns;
            Pref_FeedbackOn = pref_FeedbackOn;
            Pref_RemindersOn = pref_RemindersOn;
            Pref_ConfirmationsOn = pref_ConfirmationsOn;
            Pref_HL7CreateLeadsOnAllMessages = pref_HL7CreateLeadsOnAllMessages;
            HL7AccessCode = hL7AccessCode;
            AllowHL7Install = allowHL7Install;
            Pref_PasswordForDeletion = pref_PasswordForDeletion;
            PasswordForDeletion = passwordForDeletion;
            TimeZoneId = timeZoneId;
        }
    }
}
