/*
 * Login-time view of a member: the same profile and display-name properties as MemberBase plus
 * stored password, salt, roles, login attempts, last login and a separate set of Mercury_ fields.
 * GetMemberLoginFromContainer in Member fills it through one of the two constructors, which differ
 * only in how the deleted flag arrives.
 */
namespace PELVELIN.BLL.Member
{
    /// <summary>
    /// Summary description for MemberLogin
    /// </summary>
    public class MemberLogin
    {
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
            get { return string.Format("{0} {1} {2}", (MemberType == (int)MemberTypes.Doctor) ? "Dr." : string.Empty, FirstName, LastName).Trim(); }
        }

        public string AbbrFirstName
        {
            get { return string.Format("{0}. {1}", string.IsNullOrEmpty(FirstName) ? string.Empty : FirstName.Substring(0, 1), LastName); }
        }

        public string AbbrLastName
        {
            get { return string.Format("{1} {0}.", string.IsNullOrEmpty(LastName) ? string.Empty : LastName.Substring(0, 1), FirstName); }
        }

        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string CellPhone { get; set; }
        public System.DateTime CreateDate { get; set; }
        public bool IsDeleted { get; set; }

        public string Password { get; set; }
        public string Salt { get; set; }
        public string Roles { get; set; }
        public int LoginAttempts { get; set; }
        public System.DateTime LastLogin { get; set; }
        /// <summary>
        /// Splits Roles on '|', so Admin|Editor gives two entries. An empty Roles gives one empty
        /// string, and a null Roles throws.
        /// </summary>
        public string[] RolesList { get { return Roles.Split('|'); } }
        public string[] Mercury_RolesList
        {
            get
            {
                // Unlike RolesList, a null Mercury_Roles is replaced by an empty string and stored
                // back. Reading this property therefore changes Mercury_Roles from null to empty
                // and returns one empty entry.
                if (string.IsNullOrEmpty(Mercury_Roles))
                {
                    Mercury_Roles = string.Empty;
                }
                return Mercury_Roles.Split('|');
            }
        }

        public int Mercury_MemberId { get; set; }
        public string Mercury_FirstName { get; set; }
        public string Mercury_LastName { get; set; }
        public string Mercury_Roles { get; set; }
        public string Mercury_DisplayName { get; set; }
        public System.DateTime Mercury_CreateDate { get; set; }
        public bool TCPAAgreement { get; set; }


        /// <summary>
        /// Leaves every property at its default, including a null Roles.
        /// </summary>
        public MemberLogin() { }
        /// <summary>
        /// Neither constructor sets TCPAAgreement or any Mercury_ field.
        /// </summary>
        public MemberLogin(int memberId, int accountId, string firstName, string lastName, string title, int memberType, string memberTypeName, string accountName,
                      string emailAddress, string phoneNumber, string cellPhone, bool isDeleted, System.DateTime createDate, string password, string salt, string roles, int loginAttempts, System.DateTime lastLogin)
        {
            MemberId = memberId;
            AccountId = accountId;
            FirstName = firstName;
            LastName = lastName;
            Title = title;
            MemberType = memberType;
            Type = memberTypeName;
            AccountName = accountName;
            EmailAddress = emailAddress;
            PhoneNumber = phoneNumber;
            CellPhone = cellPhone;
            IsDeleted = isDeleted;
            CreateDate = createDate;
            Password = password;
            Salt = salt;
            Roles = roles;
            LoginAttempts = loginAttempts;
            LastLogin = lastLogin;
        }
        public MemberLogin(int memberId, int accountId, string firstName, string lastName, string title, int memberType, string memberTypeName, string accountName,
                      string emailAddress, string phoneNumber, string cellPhone, int isDeleted, System.DateTime createDate, string password, string salt, string roles, int loginAttempts, System.DateTime lastLogin)
        {
            MemberId = memberId;
            AccountId = accountId;
            FirstName = firstName;
            LastName = lastName;
            Title = title;
            MemberType = memberType;
            Type = memberTypeName;
            AccountName = accountName;
            EmailAddress = emailAddress;
            PhoneNumber = phoneNumber;
            CellPhone = cellPhone;
            // Only 1 maps to deleted; any other int gives false.
            IsDeleted = (isDeleted == 1);
            CreateDate = createDate;
            Password = password;
            Salt = salt;
            Roles = roles;
            LoginAttempts = loginAttempts;
            LastLogin = lastLogin;
        }
    }
}
