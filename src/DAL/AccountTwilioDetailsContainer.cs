/*
 * Adds a Twilio account's details to the identity fields inherited from AccountBase: SID, name,
 * status, type, auth token, phone number limit and default phone number.
 */
namespace PELVELIN.DAL
{
    using System;

    public class AccountTwilioDetailsContainer : PELVELIN.BLL.Account.AccountBase
    {
        public string TwilioAccountSID { get; set; }
        public string TwilioAccountName { get; set; }
        public string TwilioAccountStatus { get; set; }
        public string TwilioAccountType { get; set; }
        public string TwilioAuthToken { get; set; }
        public int MaxPhoneNumbers { get; set; }
        public string DefaultPhoneNumber { get; set; }
        /// <summary>
        /// Not set by the positional constructor, so it stays at DateTime.MinValue unless assigned
        /// afterwards.
        /// </summary>
        public DateTime TwilioAccountCreated { get; set; }

        public AccountTwilioDetailsContainer()
        {
        }

        /// <summary>
        /// The createDate argument goes to the inherited CreateDate, not to TwilioAccountCreated.
        /// Five string parameters follow status in a row (SID, name, status, type, auth token), so
        /// a swapped pair compiles and only shows up as wrong data.
        /// </summary>
        public AccountTwilioDetailsContainer(int accountId, string name, int status, string twilioAccountSID, string twilioAccountName, string twilioAccountStatus, string twilioAccountType, string twilioAuthToken, int maxPhoneNumbers, string defaultPhoneNumber, DateTime createDate)
        {
            AccountId = accountId;
            Name = name;
            Status = status;
            MaxPhoneNumbers = maxPhoneNumbers;
            TwilioAccountSID = twilioAccountSID;
            TwilioAccountName = twilioAccountName;
            TwilioAccountStatus = twilioAccountStatus;
            TwilioAccountType = twilioAccountType;
            TwilioAuthToken = twilioAuthToken;
            DefaultPhoneNumber = defaultPhoneNumber;
            CreateDate = createDate;
        }
    }
}
