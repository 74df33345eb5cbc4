/*
 * Defines the member-related records and an abstract data source that produces them. The first
 * read of Instance creates one provider from the type name in the member configuration section.
 * Its constructor copies that section's connection and caching settings into the DataAdapter base.
 * Concrete subclasses implement the abstract lookups, inserts, updates, job operations and
 * doctor-mapping operations, and turn result rows into records through the protected factory
 * methods. The single-row factories read the reader's current row, while the collection factories
 * advance the reader through every remaining row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PELVELIN.DAL
{

    #region Containers

    /// <summary>
    /// Flat record for one member row. The two full constructors differ only in how the deleted
    /// flag arrives, and the parameterless one leaves every property at its default for
    /// object-initializer use.
    /// </summary>
    public class MemberContainer
    {
        public int MemberId { get; set; }
        public int AccountId { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int MemberType { get; set; }
        public string Type { get; set; }
        public string AccountName { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string CellPhone { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Only the integer-flag constructor sets this, so the bool constructor and the
        /// parameterless one leave it false.
        /// </summary>
        public bool TCPAAgreement { get; set; }

        public MemberContainer()
        { }

        /// <summary>
        /// Takes the deleted flag already as a bool and does not assign TCPAAgreement, which
        /// therefore stays false.
        /// </summary>
        public MemberContainer(int memberId, int accountId, string firstName, string lastName, string title, int memberType, string memberTypeName, string accountName, string emailAddress, string phoneNumber, string cellPhone, bool isDeleted, DateTime createDate)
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
        }

        /// <summary>
        /// A call passing an int for isDeleted binds here rather than to the bool overload. Only
        /// the value 1 maps to true, so 0, 2 or -1 all give IsDeleted false. tcpaAgreement defaults
        /// to false when omitted; the row factory below passes it explicitly.
        /// </summary>
        public MemberContainer(int memberId, int accountId, string firstName, string lastName, string title, int memberType, string memberTypeName, string accountName, string emailAddress, string phoneNumber, string cellPhone, int isDeleted, DateTime createDate, bool tcpaAgreement = false)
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
            IsDeleted = isDeleted == 1;
            CreateDate = createDate;
            TCPAAgreement = tcpaAgreement;
        }
    }

    /// <summary>
    /// Record for a partner user, filled from a row by the partner factory; TimeZoneId and both
    /// timestamps come straight from the row.
    /// </summary>
    public class PartnerMemberContainer
    {
        public int UserId { get; set; }
        public int PartnerId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int MemberType { get; set; }
        public int Status { get; set; }
        public string PartnerName { get; set; }
        public string PartnerLogo { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string CellPhone { get; set; }
        public int TimeZoneId { get; set; }
        public DateTime LastModified { get; set; }
        public DateTime CreateDate { get; set; }

        public PartnerMemberContainer()
        { }

        public PartnerMemberContainer(int userId, int partnerId, string firstName, string lastName, int memberType, int status, string partnerName, string partnerLogo, string emailAddress, string phoneNumber, string cellPhone, int timeZoneId, DateTime lastModified, DateTime createDate)
        {
            UserId = userId;
            PartnerId = partnerId;
            FirstName = firstName;
            LastName = lastName;
            MemberType = memberType;
            Status = status;
            PartnerName = partnerName;
            PartnerLogo = partnerLogo;
            EmailAddress = emailAddress;
            PhoneNumber = phoneNumber;
            CellPhone = cellPhone;
            LastModified = lastModified;
            TimeZoneId = timeZoneId;
            LastModified = lastModified;
            CreateDate = createDate;
        }
    }


    /// <summary>
    /// Adds the stored hash, salt, roles and login counters to the base member fields; it is the
    /// return type of the email-address lookups.
    /// </summary>
    public class MemberLoginContainer : MemberContainer
    {
        public string Password { get; set; }
        public string Salt { get; set; }
        public string Roles { get; set; }
        public int LoginAttempts { get; set; }
        public DateTime LastLogin { get; set; }

        public MemberLoginContainer()
        { }

        /// <summary>
        /// Same split as the base class: this overload takes the deleted flag as a bool, and the
        /// next one takes an integer where only 1 means deleted. Neither overload sets
        /// TCPAAgreement.
        /// </summary>
        public MemberLoginContainer(int memberId, int accountId, string firstName, string lastName, string title, int memberType, string memberTypeName, string accountName, string emailAddress, string phoneNumber, string cellPhone, bool isDeleted, DateTime createDate, string password, string salt, string roles, int loginAttempts, DateTime lastLogin)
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

        public MemberLoginContainer(int memberId, int accountId, string firstName, string lastName, string title, int memberType, string memberTypeName, string accountName, string emailAddress, string phoneNumber, string cellPhone, int isDeleted, DateTime createDate, string password, string salt, string roles, int loginAttempts, DateTime lastLogin)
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
            IsDeleted = isDeleted == 1;
            CreateDate = createDate;
            Password = password;
            Salt = salt;
            Roles = roles;
            LoginAttempts = loginAttempts;
            LastLogin = lastLogin;
        }
    }

    /// <summary>
    /// Editable member record used for listings and add/update calls. Unlike MemberContainer it
    /// carries address, time zone, signature and a TotalCount read from each row.
    /// </summary>
    public class AccountMemberContainer
    {
        public int MemberId { get; set; }
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public string PostalCode { get; set; }
        public int MemberTypeId { get; set; }
        public int StatusId { get; set; }
        public string EmailAddress { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Password { get; set; }
        public string Title { get; set; }
        public int TimeZoneId { get; set; }
        public string SignatureBody { get; set; }
        public int TotalCount { get; set; }
    }

    /// <summary>
    /// Back-office user record. The three name properties below are computed on every read from
    /// FirstName and LastName and are never stored.
    /// </summary>
    public class AdminMemberContainer
    {
        public int AdminId { get; set; }
        public string Title { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Joins first and last name and trims the result. FirstName "Ann" with an empty LastName
        /// gives "Ann " before Trim and "Ann" after it.
        /// </summary>
        public string FullName { get { return string.Format("{0} {1}", FirstName, LastName).Trim(); } }
        /// <summary>
        /// First initial, a dot, then the last name: "Ann" and "Lee" give "A. Lee". An empty
        /// FirstName drops only the initial and gives ". Lee".
        /// </summary>
        public string AbbrFirstName { get { return string.Format("{0}. {1}", string.IsNullOrEmpty(FirstName) ? string.Empty : FirstName.Substring(0, 1), LastName); } }
        /// <summary>
        /// The format puts argument 1 (FirstName) before argument 0 (the last initial), so "Ann"
        /// and "Lee" give "Ann L.". An empty LastName gives "Ann .".
        /// </summary>
        public string AbbrLastName { get { return string.Format("{1} {0}.", string.IsNullOrEmpty(LastName) ? string.Empty : LastName.Substring(0, 1), FirstName); } }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public string Postal { get; set; }
        public int TimeZoneId { get; set; }
        public string DisplayName { get; set; }
        public string Signature { get; set; }
        public string Password { get; set; }
        public string PasswordSalt { get; set; }
        public DateTime CreateDate { get; set; }
        public int StatusId { get; set; }
        public string Roles { get; set; }
    }

    /// <summary>
    /// Links a doctor id within an account to a MappingString. The two computed name properties
    /// split DoctorName on single spaces each time they are read.
    /// </summary>
    public class DoctorMappingContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int DoctorId { get; set; }
        public string DoctorName { get; set; }
        /// <summary>
        /// Everything after the first word of DoctorName, or an empty string when DoctorName has no
        /// space.
        /// </summary>
        public string DoctorLastNameWithMiddleNames
        {
            get
            {
                if (string.IsNullOrEmpty(DoctorName) || !DoctorName.Contains(" "))
                    return string.Empty;

                // Splits on each single space, so consecutive spaces produce empty entries that
                // stay in parts.
                string[] parts = DoctorName.Split(" ".ToCharArray());

                // With three or more parts, parts 1 to the end are rejoined with single spaces.
                // "John A Smith" gives [John, A, Smith], and the loop builds "A" and then "A
                // Smith".
                if (parts.Length > 2)
                {
                    string doctorLastName = string.Empty;
                    // Empty for the first appended part so no leading separator is written, then
                    // set to one space for every later part.
                    string currentSpace = string.Empty;

                    for (int i = 1; i < parts.Length; i++)
                    {
                        doctorLastName = string.Format("{0}{1}{2}", doctorLastName, currentSpace, parts[i]);

                        if (string.IsNullOrEmpty(currentSpace))
                            currentSpace = " ";
                    }

                    return doctorLastName;
                }

                // With exactly two parts, "John Smith" returns "Smith", while "John " splits to
                // [John, ""] and returns an empty string.
                if (parts.Length == 2)
                    return parts[1];

                return string.Empty;
            }
            // Assignments through this setter are discarded, so the value always comes from
            // DoctorName.
            private set
            { }
        }
        /// <summary>
        /// Last space-separated word of DoctorName: "John A Smith" gives "Smith". A trailing space
        /// gives an empty string because the last split entry is empty.
        /// </summary>
        public string DoctorLastName
        {
            get
            {
                if (string.IsNullOrEmpty(DoctorName) || !DoctorName.Contains(" "))
                    return string.Empty;

                string[] parts = DoctorName.Split(" ".ToCharArray());

                return parts[parts.Length - 1];
            }
            private set
            { }
        }
        public string MappingString { get; set; }
    }

    /// <summary>
    /// Job record shared by the password-reset and invite-user operations. Both method groups
    /// create, update the status of and retrieve this same shape, with member, initiator,
    /// expiration and IP details.
    /// </summary>
    public class CreateUserPasswordResetJobContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int MemberId { get; set; }
        public int TypeId { get; set; }
        public int InitiatorId { get; set; }
        public string MemberFirstName { get; set; }
        public string MemberLastName { get; set; }
        public string InitiatorFirstName { get; set; }
        public string InitiatorLastName { get; set; }
        public string AccountName { get; set; }
        public DateTime Expiration { get; set; }
        public string EncryptedAuthentication { get; set; }
        /// <summary>
        /// The job row factory below does not read this, so job records loaded from the database
        /// leave it null.
        /// </summary>
        public string Roles { get; set; }
        public string IPAddress { get; set; }
        public int StatusId { get; set; }
    }
    #endregion

    /// <summary>
    /// Abstract member data source. Concrete subclasses supply the storage work, while this class
    /// supplies the singleton accessor, configuration-driven setup and row-to-record factories.
    /// </summary>
    public abstract class MemberProvider : DataAdapter
    {
        #region Singleton Implementation
        /// <summary>
        /// Assigned only inside Instance and shared by every caller after the first read.
        /// </summary>
        static MemberProvider instance;

        /// <summary>
        /// Created on first read from the type name string in the member settings. That type must
        /// derive from MemberProvider and have a public parameterless constructor. If Type.GetType
        /// cannot resolve the name it returns null and Activator.CreateInstance throws; a type of
        /// the wrong kind makes the cast throw instead.
        /// </summary>
        public static MemberProvider Instance
        {
            get
            {
                if (instance == null)
                    instance = (MemberProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Member.ProviderType));
                return instance;
            }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Runs for every subclass instance and copies connection and caching settings from the
        /// member section into the DataAdapter base before any query can use them.
        /// </summary>
        public MemberProvider()
        {
            ConnectionString = ConfigManager.Settings.Member.ConnectionString;
            EnableCaching = ConfigManager.Settings.Member.EnableCaching;
            CacheDuration = ConfigManager.Settings.Member.CacheDuration;
        }

        #endregion

        #region Abstract Methods
        public abstract MemberContainer AccountRepAddUpdate(AccountMemberContainer member);
        public abstract List<MemberContainer> GetByAccountId(int accountId);
        public abstract List<MemberContainer> GetByAccountIdPreferenceId(int accountId, int preferenceId, bool emailSms);
        public abstract List<MemberContainer> GetByAccountIdAndLastName(int accountId, string lastName, int memberTypeId);
        public abstract List<MemberContainer> GetByAccountIdAndFullName(int accountId, string firstName, string lastName);

        public abstract List<AccountMemberContainer> RetrieveAllMembersInDatabase ();
        
        public abstract MemberContainer GetByMemberId(int memberId);

        /// <summary>
        /// checkAdmin is passed through to the implementation. The result carries the stored hash,
        /// salt and login counters for the matching address.
        /// </summary>
        public abstract MemberLoginContainer GetByEmailAddress(string emailAddress, bool checkAdmin);

        public abstract MemberLoginContainer GetMercuryAdminByEmailAddress(string emailAddress);

        public abstract MemberContainer GetDefaultHL7Member(int accountId);

        public abstract MemberContainer GetDefaultDoctor(int accountId);

        public abstract PartnerMemberContainer PartnerLogin(string credentials, string password);


        /// <summary>
        /// Overload that also takes signatureBody; the overload further down has the same
        /// parameters without it.
        /// </summary>
        public abstract bool AccountMemberUpdateDetails(int memberId, int memberTypeId, int statusId, string firstName, string lastName, string emailAddress, string phone1, string phone2, 
            string address, string city, int stateId, string postalCode, string title, int timeZoneId, string signatureBody);
        #endregion

        #region Old Methods
        /// <summary>
        /// Overload of GetByMemberId that adds the checkAdmin switch to the plain id lookup above.
        /// </summary>
        public abstract MemberContainer GetByMemberId(int memberId, bool checkAdmin);
        public abstract MemberContainer GetByUserNameAndPassword(string username, string password);
        /// <summary>
        /// The first InsertMember overload adds a signature and the second omits it; both return a
        /// MemberContainer. The AccountMemberContainer overload further down returns an int
        /// instead.
        /// </summary>
        public abstract MemberContainer InsertMember(int accountId, int memberTypeId,
            string firstName, string lastName, string displayName, string emailAddress, string hashedPassword, string salt, string signature, string roles);

        public abstract MemberContainer InsertMember(int accountId, int memberTypeId,
            string firstName, string lastName, string displayName, string emailAddress, string hashedPassword, string salt, string roles);
        #endregion

        public abstract bool AccountRepUpdate(AccountMemberContainer member);

        public abstract int InsertMember(AccountMemberContainer member);
        public abstract bool UpdateAuthentication(int accountId, int memberId, string hashedPassword, string salt);

        

        public abstract bool AccountMemberUpdateDetails(int memberId, int memberTypeId, int statusId, string firstName, string lastName, string emailAddress, string phone1, string phone2, 
            string address, string city, int stateId, string postalCode, string title, int timeZoneId);

        public abstract bool ChangePassword(string username, string oldPassword, string newPassword);

        public abstract bool PartnerUpdatePassword(int userId, string oldPassword, string newPassword);

        public abstract bool ChangeEmailAddress(int memberId, string newEmailAddress);

        public abstract AccountMemberContainer RetrieveAccountMember(int memberId, int accountId);

        public abstract MemberContainer RetrieveDefaultFromMember(int accountId);

        public abstract List<AccountMemberContainer> RetrieveAccountMembers(string term, int pageIndex, int pageSize);

        public abstract List<AccountMemberContainer> RetrieveActiveMembers();

        /// <summary>
        /// Password-reset jobs and invite jobs have parallel create, status-update and retrieval
        /// methods over the same container type. Create returns an int and the status update
        /// returns a bool.
        /// </summary>
        public abstract int ResetPasswordRequest_CreateJob(CreateUserPasswordResetJobContainer container);
        public abstract bool UpdatePasswordRequest_UpdateStatus(int jobId, int newStatus);
        public abstract List<CreateUserPasswordResetJobContainer> ResetPasswordRequests_RetrievePending();
        public abstract CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveById(int jobId);
        public abstract CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveByMemberId(int memberId);

        public abstract int InviteUserRequest_CreateJob(CreateUserPasswordResetJobContainer container);
        public abstract bool UpdateInviteUserRequest_UpdateStatus(int jobId, int newStatus);
        public abstract List<CreateUserPasswordResetJobContainer> InviteUserRequests_RetrievePending();
        public abstract CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveById(int jobId);
        public abstract CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveByMemberId(int memberId);

        public abstract int SaveDoctorMapping(DoctorMappingContainer mapping);

        public abstract void DoctorMappingsAdd(DoctorMappingContainer mapping);
        public abstract void DoctorMappingsRemove(DoctorMappingContainer mapping);

        public abstract List<DoctorMappingContainer> DoctorMappingsRetrieveByDoctor(int accountId, int doctorId);

        public abstract List<DoctorMappingContainer> DoctorMappingsRetrieveAll(int accountId);

        public abstract void DoctorMappingsRemoveByDoctorId(int accountId, int doctorId);


        #region Outgoing Mapping Methods

        /// <summary>
        /// Outgoing doctor mappings: retrieval by doctor returns a single container here, whereas
        /// DoctorMappingsRetrieveByDoctor returns a list.
        /// </summary>
        public abstract int OutgoingDoctorMappingPersist(DoctorMappingContainer mapping);
        public abstract void OutgoingDoctorMappingsRemove(DoctorMappingContainer mapping);
        public abstract DoctorMappingContainer OutgoingDoctorMappingRetrieveByDoctor(int accountId, int doctorId);
        public abstract List<DoctorMappingContainer> OutgoingDoctorMappingRetrieveByAccount(int accountId);

        #endregion

        public abstract List<AdminMemberContainer> AdminMemberRetrieveActive();
        public abstract AdminMemberContainer AdminMemberRetrieveById(int adminId);
        public abstract int AdminMemberAddUpdate(AdminMemberContainer admin);
        public abstract bool AdminMemberUpdatePassword(int adminId, string password, string salt);

        public abstract bool UpdateTCPAAgreement(int ContactId, bool TCPAAgreement);

        #region Entity Factories

        /// <summary>
        /// Reads the reader's current row without advancing it, so the caller must already have
        /// called Read and received true. It goes through the integer-flag constructor, so an
        /// intIsDeleted value of 1 gives IsDeleted true, and IsTCPAAgreement fills TCPAAgreement.
        /// strNameOfPractice becomes AccountName.
        /// </summary>
        protected virtual MemberContainer GetMemberContainerFromDataReader(IDataReader reader)
        {
            return new MemberContainer(
                GetInteger(reader, "intContactID"),
                GetInteger(reader, "intAccountID"),
                GetString(reader, "strFirstName"),
                GetString(reader, "strLastName"),
                GetString(reader, "strTitle"),
                GetInteger(reader, "intContactType"),
                GetString(reader, "strContactType"),
                GetString(reader, "strNameOfPractice"),
                GetString(reader, "strEmail"),
                GetString(reader, "strPhone"),
                GetString(reader, "strMobile"),
                GetInteger(reader, "intIsDeleted"),
                GetDateTime(reader, "dtCreateDate"),
                GetBoolean(reader, "IsTCPAAgreement")
                );
        }

        /// <summary>
        /// Calls Read until it returns false and adds one record per row. An empty result gives an
        /// empty list. Rows the caller already read past are not included, and the reader is left
        /// at the end of its result.
        /// </summary>
        protected virtual List<MemberContainer> GetMemberContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<MemberContainer>();

            while (reader.Read())
            {
                collection.Add(GetMemberContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Maps the partner row's chr-prefixed columns; intZoneId becomes TimeZoneId. It reads the
        /// current row only, like the member factory.
        /// </summary>
        protected virtual PartnerMemberContainer GetPartnerMemberContainerFromDataReader(IDataReader reader)
        {
            return new PartnerMemberContainer(
                GetInteger(reader, "intUserId"),
                GetInteger(reader, "intPartnerId"),
                GetString(reader, "chrFirstName"),
                GetString(reader, "chrLastName"),
                GetInteger(reader, "intMemberType"),
                GetInteger(reader, "intStatus"),
                GetString(reader, "chrPartnerName"),
                GetString(reader, "chrPartnerLogo"),
                GetString(reader, "chrEmailAddress"),
                GetString(reader, "chrPhone1"),
                GetString(reader, "chrPhone2"),
                GetInteger(reader, "intZoneId"),
                GetDateTime(reader, "dtLastModified"),
                GetDateTime(reader, "dtCreateDate")
                
                );
        }

        /// <summary>
        /// Same read-to-end loop as the member collection factory, producing one partner record per
        /// row.
        /// </summary>
        protected virtual List<PartnerMemberContainer> GetPartnerMemberContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<PartnerMemberContainer>();

            while (reader.Read())
            {
                collection.Add(GetPartnerMemberContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Reads the current row through the integer-flag login overload. It adds
        /// strHashedPassword, strSalt, strRoles, intLoginAttempts and dtLastLogin to the member
        /// columns, and it does not read TCPAAgreement.
        /// </summary>
        protected virtual MemberLoginContainer GetMemberLoginContainerFromDataReader(IDataReader reader)
        {
            return new MemberLoginContainer(
                GetInteger(reader, "intContactID"),
                GetInteger(reader, "intAccountID"),
                GetString(reader, "strFirstName"),
                GetString(reader, "strLastName"),
                GetString(reader, "strDisplayName"),
                GetInteger(reader, "intContactType"),
                GetString(reader, "strContactType"),
                GetString(reader, "strNameOfPractice"),
                GetString(reader, "strEmail"),
                GetString(reader, "strPhone"),
                GetString(reader, "strMobile"),
                GetInteger(reader, "intIsDeleted"),
                GetDateTime(reader, "dtCreateDate"),
                GetString(reader, "strHashedPassword"),
                GetString(reader, "strSalt"),
                GetString(reader, "strRoles"),
                GetInteger(reader, "intLoginAttempts"),
                GetDateTime(reader, "dtLastLogin")
                );
        }

        /// <summary>
        /// Object-initializer mapping of the current row. StatusId comes from the intIsDeleted
        /// column, strPhone and strMobile become Phone1 and Phone2, and TotalCount is read
        /// separately for each row.
        /// </summary>
        protected virtual AccountMemberContainer GetAccountMemberContainerFromDataReader(IDataReader reader)
        {
            return new AccountMemberContainer
            {
                MemberId = GetInteger(reader, "intContactID"),
                AccountId = GetInteger(reader, "intAccountID"),
                AccountName = GetString(reader, "strNameOfPractice"),
                MemberTypeId = GetInteger(reader, "intContactType"),
                Address = GetString(reader, "strAddress"),
                City = GetString(reader, "strCity"),
                PostalCode = GetString(reader, "strZipCode"),
                StateId = GetInteger(reader, "intState"),
                Phone1 = GetString(reader, "strPhone"),
                Phone2 = GetString(reader, "strMobile"),
                EmailAddress = GetString(reader, "strEmail"),
                DisplayName = GetString(reader, "strDisplayName"),
                FirstName = GetString(reader, "strFirstName"),
                LastName = GetString(reader, "strLastName"),
                Password = GetString(reader, "strHashedPassword"),
                StatusId = GetInteger(reader, "intIsDeleted"),
                TimeZoneId = GetInteger(reader, "intZoneID"),
                Title = GetString(reader, "strTitle"),
                SignatureBody = GetString(reader, "strSignature"),
                TotalCount = GetInteger(reader, "TotalCount")
            };
        }

        /// <summary>
        /// Read-to-end loop over account-member rows; an empty result gives an empty list.
        /// </summary>
        protected virtual List<AccountMemberContainer> GetAccountMemberContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<AccountMemberContainer>();

            while (reader.Read())
            {
                collection.Add(GetAccountMemberContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Admin rows use their own column names, such as strUserFirstName, strUserEmail and
        /// intUserStatus, so this factory maps them separately from the member factories.
        /// </summary>
        protected virtual AdminMemberContainer GetAdminMemberContainerFromDataReader(IDataReader reader)
        {
            return new AdminMemberContainer
            {
                AdminId = GetInteger(reader, "intUserId"),
                FirstName = GetString(reader, "strUserFirstName"),
                LastName = GetString(reader, "strUserLastName"),
                Address = GetString(reader, "strAddress"),
                City = GetString(reader, "strCity"),
                Postal = GetString(reader, "intZipCode"),
                StateId = GetInteger(reader, "intState"),
                PhoneNumber = GetString(reader, "strPhone"),
                EmailAddress = GetString(reader, "strUserEmail"),
                DisplayName = GetString(reader, "strDisplayName"),
                Password = GetString(reader, "strHashedPassword"),
                PasswordSalt = GetString(reader, "strSalt"),
                Roles = GetString(reader, "strRoles"),
                StatusId = GetInteger(reader, "intUserStatus"),
                TimeZoneId = GetInteger(reader, "intZoneID"),
                Title = GetString(reader, "strTitle"),
                Signature = GetString(reader, "strSignature"),
                CreateDate = GetDateTime(reader, "dtLastModified")
            };
        }

        /// <summary>
        /// Read-to-end loop producing one admin record per row.
        /// </summary>
        protected virtual List<AdminMemberContainer> GetAdminMemberContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<AdminMemberContainer>();

            while (reader.Read())
            {
                collection.Add(GetAdminMemberContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// Job rows use unprefixed column names. strNameOfPractice supplies AccountName and
        /// ExpirationTimeStamp feeds Expiration; Roles is not read.
        /// </summary>
        protected virtual CreateUserPasswordResetJobContainer GetCreateUserPasswordResetJobContainerFromDataReader(IDataReader reader)
        {
            return new CreateUserPasswordResetJobContainer
            {
                Id = GetInteger(reader, "Id"),
                AccountId = GetInteger(reader, "AccountID"),
                AccountName = GetString(reader, "strNameOfPractice"),
                TypeId = GetInteger(reader, "TypeId"),
                StatusId = GetInteger(reader, "StatusId"),
                MemberId = GetInteger(reader, "MemberId"),
                MemberFirstName = GetString(reader, "MemberFirstName"),
                MemberLastName = GetString(reader, "MemberLastName"),
                InitiatorId = GetInteger(reader, "InitiatorId"),
                InitiatorFirstName = GetString(reader, "InitiatorFirstName"),
                InitiatorLastName = GetString(reader, "InitiatorLastName"),
                EncryptedAuthentication = GetString(reader, "EncryptedAuthentication"),
                IPAddress = GetString(reader, "IPAddress"),
                Expiration = GetDateTime(reader, "ExpirationTimeStamp")
            };
        }

        /// <summary>
        /// Read-to-end loop shared by the pending-job retrievals of both job kinds.
        /// </summary>
        protected virtual List<CreateUserPasswordResetJobContainer> GetCreateUserPasswordResetJobContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<CreateUserPasswordResetJobContainer>();

            while (reader.Read())
            {
                collection.Add(GetCreateUserPasswordResetJobContainerFromDataReader(reader));
            }

            return collection;
        }

        /// <summary>
        /// strFullName feeds DoctorName, from which both computed last-name properties are derived
        /// on read.
        /// </summary>
        protected virtual DoctorMappingContainer GetDoctorMappingContainerFromDataReader(IDataReader reader)
        {
            return new DoctorMappingContainer
            {
                Id = GetInteger(reader, "Id"),
                MappingString = GetString(reader, "strMapping"),
                DoctorId = GetInteger(reader, "intDoctorId"),
                DoctorName = GetString(reader, "strFullName"),
                AccountId = GetInteger(reader, "intAccountId")
            };
        }

        /// <summary>
        /// Read-to-end loop producing one doctor mapping per row.
        /// </summary>
        protected virtual List<DoctorMappingContainer> GetDoctorMappingContainerCollectionFromDataReader(IDataReader reader)
        {
            var collection = new List<DoctorMappingContainer>();

            while (reader.Read())
            {
                collection.Add(GetDoctorMappingContainerFromDataReader(reader));
            }

            return collection;
        }
        #endregion
    }
}
