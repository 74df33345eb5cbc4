/*
 * Adds time zone details to the identity fields inherited from AccountBase: zone id, name and
 * abbreviation, plus two time differences.
 */
namespace PELVELIN.DAL
{
    using System;

    public class AccountTimeZoneDetailsContainer : PELVELIN.BLL.Account.AccountBase
    {
        public int TimeZoneId { get; set; }
        public string TimeZoneName { get; set; }
        public string TimeZoneAbbr { get; set; }
        /// <summary>
        /// Both differences are doubles, so fractional offsets can be stored; this class does not
        /// convert or check either one.
        /// </summary>
        public double TimeDifference { get; set; }
        public double ServerTimeDifference { get; set; }

        public AccountTimeZoneDetailsContainer()
        {
        }

        /// <summary>
        /// Sets AccountId, Name, Status and CreateDate, which are inherited from AccountBase, then
        /// the time zone fields. timeDiff goes to TimeDifference and serverTimeDiff to
        /// ServerTimeDifference; both are doubles next to each other, so swapping the two arguments
        /// compiles.
        /// </summary>
        public AccountTimeZoneDetailsContainer(int accountId, string name, int status, int timeZoneId, string timeZoneName, string timeZoneAbbr, double timeDiff, double serverTimeDiff, DateTime createDate)
        {
            AccountId = accountId;
            Name = name;
            Status = status;
            CreateDate = createDate;
            TimeZoneId = timeZoneId;
            TimeZoneName = timeZoneName;
            TimeZoneAbbr = timeZoneAbbr;
            TimeDifference = timeDiff;
            ServerTimeDifference = serverTimeDiff;
        }
    }
}
