/*
 * Shared base for Member that holds the profile properties and derives display names from
 * FirstName, LastName and MemberType. It exposes the member configuration section and a CacheData
 * helper, which the static lookups in Member use to store results in the inherited Cache with an
 * absolute expiry. The same file declares AccountMember and AdminMember, empty subclasses of the
 * DAL containers that the conversion helpers fill.
 */
using System;
using PELVELIN.DAL;
using System.Web.Caching;

namespace PELVELIN.BLL.Member
{
    /// <summary>
    /// Summary description for MemberBase
    /// </summary>
    public abstract class MemberBase : BusinessBase
    {
        private static PELVELIN.DAL.MemberElement settings;

        public int MemberId { get; set; }
        public int AccountId { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string AccountName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int MemberType { get; set; }

        public string FullName
        {
            get { return string.Format("{0} {1}", FirstName, LastName).Trim(); }
        }

        public string FormalName
        {
            // For a non-doctor, the empty first slot leaves a leading space that Trim removes; a
            // doctor with no first name gives Dr.  Last, with two spaces.
            get { return string.Format("{0} {1} {2}", (MemberType == (int)MemberTypes.Doctor) ? "Dr." : string.Empty, FirstName, LastName).Trim(); }
        }

        public string AbbrFirstName
        {
            // First and Last give F. Last, and an empty first name gives . Last.
            get { return string.Format("{0}. {1}", string.IsNullOrEmpty(FirstName) ? string.Empty : FirstName.Substring(0, 1), LastName); }
        }

        public string AbbrLastName
        {
            get { return string.Format("{1} {0}.", string.IsNullOrEmpty(LastName) ? string.Empty : LastName.Substring(0, 1), FirstName); }
        }

        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string CellPhone { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsDeleted { get; set; }

        public static MemberElement Settings
        {
            get
            {
                return ConfigManager.Settings.Member;
            }
        }
        public bool TCPAAgreement { get; set; }

        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching && data != null)
            {
                // TimeSpan.Zero turns sliding expiry off, so with CacheDuration 300 an entry drops
                // out 300 seconds after insertion however often it is read.
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
            }
        } 
    }
}

namespace PELVELIN.BLL.Member
{
    /// <summary>
    /// A member of a practice account, as its container holds it.
    /// </summary>
    public class AccountMember : DAL.AccountMemberContainer
    {
    }

    /// <summary>
    /// An internal admin member, as its container holds it.
    /// </summary>
    public class AdminMember : DAL.AdminMemberContainer
    {
    }
}
