/*
 * Business-layer entry point for members: almost every static method passes its arguments to
 * SiteProvider.Member. Where the provider returns DAL containers, the conversion helpers at the
 * end of the class turn them into Member, MemberLogin, PartnerMember, AccountMember or AdminMember
 * objects. A few lookups check the inherited Cache under a key built from their arguments when the
 * matching EnableCaching flag is on. Otherwise they query the provider, and some then store
 * non-empty results through CacheData. Three string helpers rewrite email addresses by adding or
 * removing a short GUID fragment marked with '*'. Member instances are plain data holders filled
 * by the constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Member
{
    /// <summary>
    /// Summary description for Member
    /// </summary>
    public class Member : MemberBase
    {
        /// <summary>
        /// The parameterless constructor leaves every property at its default, for callers that set
        /// properties one by one.
        /// </summary>
        public Member() { }
        /// <summary>
        /// Copies each argument into the inherited properties, with tcpaAgreement defaulting to
        /// false. GetMemberFromContainer binds to this overload because it passes all fourteen
        /// arguments.
        /// </summary>
        public Member(int memberId, int accountId, string firstName, string lastName, string title, int memberType, string memberTypeName, string accountName, 
                      string emailAddress, string phoneNumber, string cellPhone, bool isDeleted, DateTime createDate, bool tcpaAgreement = false)
        {
            MemberId = memberId;
            AccountId = accountId;
            FirstName = firstName;
            LastName = lastName;
            Title = title;
            MemberType = memberType;
            // The type name goes to Type, separate from the numeric MemberType that FormalName
            // compares against the Doctor value.
            Type = memberTypeName;
            AccountName = accountName;
            EmailAddress = emailAddress;
            PhoneNumber = phoneNumber;
            CellPhone = cellPhone;
            IsDeleted = isDeleted;
            CreateDate = createDate;
            TCPAAgreement = tcpaAgreement;
        }
        /// <summary>
        /// This overload takes the deleted flag as an int and has thirteen parameters with no TCPA
        /// argument, so TCPAAgreement stays false.
        /// </summary>
        public Member(int memberId, int accountId, string firstName, string lastName, string title, int memberType, string memberTypeName, string accountName, 
                      string emailAddress, string phoneNumber, string cellPhone, int isDeleted, DateTime createDate)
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
            // Only exactly 1 counts as deleted; 0, -1 and 2 all give false.
            IsDeleted = (isDeleted == 1);
            CreateDate = createDate;
        }

        #region Insert
        /// <summary>
        /// The provider returns a container for the new row, and GetMemberFromContainer turns it
        /// into a Member, or into null if the container is null.
        /// </summary>
        public static Member InsertMember(int accountId, int memberTypeId, string firstName, string lastName, string displayName, string emailAddress, string hashedPassword, string salt, string signatureBody, string roles)
        {
            Member tmp = new Member();
            return GetMemberFromContainer(SiteProvider.Member.InsertMember(accountId, memberTypeId, firstName, lastName, displayName, emailAddress, hashedPassword, salt, signatureBody, roles));
        }

        /// <summary>
        /// Hands the whole container to the provider and returns the provider's container without
        /// converting it to a Member.
        /// </summary>
        public static DAL.MemberContainer AccountRepAddUpdate(DAL.AccountMemberContainer member)
        {
            return SiteProvider.Member.AccountRepAddUpdate(member);
        }
        /// <summary>
        /// Returns the provider's bool; unlike AccountRepAddUpdate, no container comes back.
        /// </summary>
        public static bool AccountRepUpdate(DAL.AccountMemberContainer member)
        {
            return SiteProvider.Member.AccountRepUpdate(member);
        }

        /// <summary>
        /// Same as the overload above, minus the signature body argument.
        /// </summary>
        public static Member InsertMember(int accountId, int memberTypeId, string firstName, string lastName, string displayName, string emailAddress, string hashedPassword, string salt, string roles)
        {
            Member tmp = new Member();
            return GetMemberFromContainer(SiteProvider.Member.InsertMember(accountId, memberTypeId, firstName, lastName, displayName, emailAddress, hashedPassword, salt, roles));
        }

        /// <summary>
        /// Container-based insert whose int result is whatever the provider returns, passed through
        /// unchanged.
        /// </summary>
        public static int InsertMember(DAL.AccountMemberContainer member)
        {
            return SiteProvider.Member.InsertMember(member);
        }
        #endregion

        #region Retrieve
        /// <summary>
        /// Retrieves partner login
        /// </summary>
        /// <param name="credentials">username or email address</param>
        /// <param name="password">password</param>
        /// <returns>partner member</returns>
        public static PartnerMember PartnerLogin(string credentials, string password)
        {
            PartnerMember user = new PartnerMember();

            // caching key
            string key = string.Format("Credentials_{0}_{1}", credentials, password);

            // The cached value is used only when partner caching is on and the key has an entry;
            // every other case, including a miss, goes to the provider.
            if (DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
            {
                user = (PartnerMember)Cache[key];
            }
            else
            {
                // A null container from the provider becomes a null result, so callers have to
                // handle null.
                user = GetPartnerMemberFromContainer(SiteProvider.Member.PartnerLogin(credentials, password));
            }

            return user;
        }
        /// <summary>
        /// The old and new passwords reach the provider as given; no checking is done in this
        /// layer.
        /// </summary>
        public static bool PartnerUpdatePassword(int userId, string oldPassword, string newPassword)
        {
            return SiteProvider.Member.PartnerUpdatePassword(userId, oldPassword, newPassword);
        }
        /// <summary>
        /// Retrieves AcccountReps.by accountId
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static List<Member> RetrieveByAccountId(int accountId)
        {
            List<Member> member = null;

            // caching key
            string key = $"RepsByAccountId_{accountId}";

            // Queries the provider on every call, then stores a non-empty result under the key; an
            // empty list is returned but not stored.
            member = GetMemberCollectionFromContainerCollection(SiteProvider.Member.GetByAccountId(accountId));

            if (member.Count > 0)
            {
                CacheData(key, member);
            }

            return member;
        }
        public static List<Member> RetrieveByAccountIdAndPreferenceId(int accountId, int preferenceId, bool emailSms)
        {
            // Key example: accountId 7, preferenceId 3 and emailSms true give
            // RepsByAccountId_7_PrefId_3_emailSms_True, since a bool formats as True or False.
            List<Member> member = null;

            // caching key
            string key = $"RepsByAccountId_{accountId}_PrefId_{preferenceId}_emailSms_{emailSms}";

            // Gated by the Member caching flag. A hit returns the same List instance given to
            // earlier callers, so changes made to it show up on later hits.
            if (DAL.ConfigManager.Settings.Member.EnableCaching && Cache[key] != null)
            {
                member = (List<Member>)Cache[key];
            }
            else
            {
                member = GetMemberCollectionFromContainerCollection(SiteProvider.Member.GetByAccountIdPreferenceId(accountId, preferenceId, emailSms));

                // Empty results are not cached, so an account with no matches is queried again on
                // every call.
                if (member.Count > 0)
                {
                    CacheData(key, member);
                }
            }

            return member;
        }

        /// <summary>
        /// Returns raw DAL containers for every member row, with no conversion and no caching.
        /// </summary>
        public static List<DAL.AccountMemberContainer> RetrieveAllMembersInDatabase()
        {
            return SiteProvider.Member.RetrieveAllMembersInDatabase();
        }

        /// <summary>
        /// Retrieves member by accountId and last name
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="lastName"></param>
        /// <param name="memberTypeId"></param>
        /// <returns></returns>
        public static List<Member> RetrieveByAccountIdAndLastName(int accountId, string lastName, int memberTypeId)
        {
            // memberTypeId is passed through as a filter; RetrieveDoctorByAccountIdAndLastName
            // below makes this same call with the type fixed at 1.
            return GetMemberCollectionFromContainerCollection(SiteProvider.Member.GetByAccountIdAndLastName(accountId, lastName, memberTypeId));
        }
        /// <summary>
        /// Retrieves member by accountId and first/last name exact matching
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <returns></returns>
        public static List<Member> RetrieveByAccountIdAndFullName(int accountId, string firstName, string lastName)
        {
            // Key example: accountId 5, a null firstName and lastName Last give
            // MembersByAcct_FullName_5__Last, because a null argument formats as empty.
            List<Member> member = new List<Member>();

            // caching key
            string key = string.Format("MembersByAcct_FullName_{0}_{1}_{2}", accountId, firstName, lastName);

            // Reads the cache under the Partner caching flag; a result fetched from the provider
            // is returned without being stored here.
            if (DAL.ConfigManager.Settings.Partner.EnableCaching && Cache[key] != null)
            {
                member = (List<Member>)Cache[key];
            }
            else
            {
                member = GetMemberCollectionFromContainerCollection(SiteProvider.Member.GetByAccountIdAndFullName(accountId, firstName, lastName));
            }
            return member;
        }
        /// <summary>
        /// Retrieves doctor by accountId and last name
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="lastName"></param>
        /// <returns></returns>
        public static List<Member> RetrieveDoctorByAccountIdAndLastName(int accountId, string lastName)
        {
            return GetMemberCollectionFromContainerCollection(SiteProvider.Member.GetByAccountIdAndLastName(accountId, lastName, 1));
        }

        /// <summary>
        /// Retrieves list of account members
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static List<AccountMember> RetrieveAccountMembers(string term, int pageIndex, int pageSize)
        {
            // term, pageIndex and pageSize go to the provider unchanged. Each container is copied
            // into an AccountMember whose TotalCount carries the container's count for paging.
            return GetAccountMemberCollectionFromContainerCollection(SiteProvider.Member.RetrieveAccountMembers(term, pageIndex, pageSize));
        }

        /// <summary>
        /// Retrieves list of active members
        /// </summary>
        /// <returns></returns>
        public static List<AccountMember> RetrieveActiveMembers()
        {
            return GetAccountMemberCollectionFromContainerCollection(SiteProvider.Member.RetrieveActiveMembers());
        }

        /// <summary>
        /// Removes all items from cache
        /// </summary>
        /// <returns></returns>
        public static bool ClearCache()
        {
            // Any exception from PurgeCacheItems is swallowed and reported as false; true means
            // only that the call returned normally.
            try
            {
                PurgeCacheItems(string.Empty);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Retrieves Member by memberId
        /// </summary>
        /// <param name="memberId"></param>
        /// <returns></returns>
        public static Member RetrieveByMemberId(int memberId)
        {
            // Returns null when the provider returns a null container; the other single-member
            // lookups below behave the same way.
            return GetMemberFromContainer(SiteProvider.Member.GetByMemberId(memberId));
        }
        /// <summary>
        /// Retrieves Member by accountId
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static Member RetrieveDefaultHL7Member(int accountId)
        {
            return GetMemberFromContainer(SiteProvider.Member.GetDefaultHL7Member(accountId));
        }
        /// <summary>
        /// Retrieves Default Doctor by accountId
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static Member RetrieveDefaultDoctor(int accountId)
        {
            return GetMemberFromContainer(SiteProvider.Member.GetDefaultDoctor(accountId));
        }
        /// <summary>
        /// Updates account member details
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="memberTypeId"></param>
        /// <param name="statusId"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="emailAddress"></param>
        /// <param name="phone1"></param>
        /// <param name="phone2"></param>
        /// <param name="address"></param>
        /// <param name="city"></param>
        /// <param name="stateId"></param>
        /// <param name="postalCode"></param>
        /// <param name="title"></param>
        /// <param name="timeZoneId"></param>
        /// <param name="signatureBody"></param>
        /// <returns></returns>
        public static bool AccountMemberUpdateDetails(int memberId, int memberTypeId, int statusId, string firstName,
                                                      string lastName, string emailAddress, string phone1, string phone2,
                                                      string address, string city, int stateId, string postalCode,
                                                      string title, int timeZoneId, string signatureBody)
        {
            // Forwards all fifteen fields in the same order and returns the provider's bool as is.
            return SiteProvider.Member.AccountMemberUpdateDetails(memberId, memberTypeId, statusId, firstName, lastName, emailAddress, phone1, phone2, address, city, stateId, postalCode, title, timeZoneId, signatureBody);
        }
        /// <summary>
        /// Updates account member password
        /// </summary>
        /// <param name="username"></param>
        /// <param name="oldPassword"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        public static bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            // The username and both passwords are forwarded untouched; this layer does no
            // comparison or hashing.
            return SiteProvider.Member.ChangePassword(username, oldPassword, newPassword);
        }
        /// <summary>
        /// Updates account member email address
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="newEmailAddress"></param>
        /// <returns></returns>
        public static bool ChangeEmailAddress(int memberId, string newEmailAddress)
        {
            return SiteProvider.Member.ChangeEmailAddress(memberId, newEmailAddress);
        }

        public static MemberLogin RetrieveAdminByEmailAddress(string emailAddress)
        {
            // Differs from RetrieveByEmailAddress only in passing true as the provider's second
            // argument.
            return GetMemberLoginFromContainer(SiteProvider.Member.GetByEmailAddress(emailAddress, true));
        }

        public static MemberLogin RetrieveMercuryAdminByEmailAddress(string emailAddress)
        {
            // Uses a separate provider query rather than the flag on GetByEmailAddress.
            return GetMemberLoginFromContainer(SiteProvider.Member.GetMercuryAdminByEmailAddress(emailAddress));
        }


        public static MemberLogin RetrieveByEmailAddress(string emailAddress)
        {
            return GetMemberLoginFromContainer(SiteProvider.Member.GetByEmailAddress(emailAddress, false));
        }
        /// <summary>
        /// Retrieve member by username and password
        /// </summary>
        /// <param name="credentials">email address</param>
        /// <param name="password">password</param>
        /// <returns></returns>     
        public static Member MemberLogin(string credentials, string password)
        {
            Member tmp = new Member();
            // Credentials and password go to the provider as given, and a null container comes
            // back as a null Member.
            return GetMemberFromContainer(SiteProvider.Member.GetByUserNameAndPassword(credentials, password));
        }
        /// <summary>
        /// Returns a admin member by memberId
        /// </summary>
        /// <param name="memberId"></param>
        /// <returns></returns>
        public static Member RetrieveAdminByMemberId(int memberId)
        {
            // Calls the provider's two-argument GetByMemberId with true, unlike the one-argument
            // call in RetrieveByMemberId.
            return GetMemberFromContainer(SiteProvider.Member.GetByMemberId(memberId, true));
        }
        /// <summary>
        /// Returns an account member by memberId and accountId
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static AccountMember RetrieveAccountMember(int memberId, int accountId)
        {
            // Needs both ids. The provider's container is copied field by field into a new
            // AccountMember.
            return GetAccountMemberFromContainer(SiteProvider.Member.RetrieveAccountMember(memberId, accountId));
        }

        /// <summary>
        /// Updates password,salt for accountId, memberId
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="memberId"></param>
        /// <param name="hashedPassword"></param>
        /// <param name="salt"></param>
        /// <returns></returns>
        public static bool UpdateAuthentication(int accountId, int memberId, string hashedPassword, string salt)
        {
            // hashedPassword and salt are stored as given; nothing is hashed in this layer.
            return SiteProvider.Member.UpdateAuthentication(accountId, memberId, hashedPassword, salt);
        }

        #endregion

        /// <summary>
        /// Retrieves Member for DefaultFrom settings for an account
        /// </summary>
        /// <param name="accountId"></param>
        /// <returns></returns>
        public static Member RetrieveDefaultFromMember(int accountId)
        {
            // caching key
            Member member = null;
            // Key example: accountId 12 gives Member_DefaultFrom_12.
            string key = $"Member_DefaultFrom_{accountId}";

            // The cache read is gated by the Procedure caching flag, while CacheData checks the
            // Member flag and duration, so the two settings act separately.
            if (DAL.ConfigManager.Settings.Procedure.EnableCaching && Cache[key] != null)
            {
                member = (Member)Cache[key];
            }
            else
            {
                member = GetMemberFromContainer(SiteProvider.Member.RetrieveDefaultFromMember(accountId));

                // Only a member with a positive MemberId is cached; one with MemberId 0 is
                // returned but fetched again on the next call.
                if (member.MemberId > 0)
                {
                    CacheData(key, member);
                }
            }

            return member;
        }

        /// <summary>
        /// The password-reset and invite-user job methods pass containers, job ids and status codes
        /// straight to the provider; status values are not interpreted here.
        /// </summary>
        public static int ResetPasswordRequest_CreateJob(DAL.CreateUserPasswordResetJobContainer container)
        {
            return SiteProvider.Member.ResetPasswordRequest_CreateJob(container);
        }

        public static bool UpdatePasswordRequest_UpdateStatus(int jobId, int newStatus)
        {
            return SiteProvider.Member.UpdatePasswordRequest_UpdateStatus(jobId, newStatus);
        }

        /// <summary>
        /// Pending jobs come back as raw DAL containers, not converted BLL objects.
        /// </summary>
        public static List<DAL.CreateUserPasswordResetJobContainer> ResetPasswordRequests_RetrievePending()
        {
            return SiteProvider.Member.ResetPasswordRequests_RetrievePending();
        }

        public static DAL.CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveById(int jobId)
        {
            return SiteProvider.Member.ResetPasswordRequest_RetrieveById(jobId);
        }

        public static DAL.CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveByMemberId(int memberId)
        {
            return SiteProvider.Member.ResetPasswordRequest_RetrieveByMemberId(memberId);
        }


        /// <summary>
        /// Invite jobs use the same container type as password-reset jobs.
        /// </summary>
        public static int InviteUserRequest_CreateJob(DAL.CreateUserPasswordResetJobContainer container)
        {
            return SiteProvider.Member.InviteUserRequest_CreateJob(container);
        }

        public static bool UpdateInviteUserRequest_UpdateStatus(int jobId, int newStatus)
        {
            return SiteProvider.Member.UpdateInviteUserRequest_UpdateStatus(jobId, newStatus);
        }

        public static List<DAL.CreateUserPasswordResetJobContainer> InviteUserRequests_RetrievePending()
        {
            return SiteProvider.Member.InviteUserRequests_RetrievePending();
        }

        public static DAL.CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveById(int jobId)
        {
            return SiteProvider.Member.InviteUserRequest_RetrieveById(jobId);
        }

        public static DAL.CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveByMemberId(int memberId)
        {
            return SiteProvider.Member.InviteUserRequest_RetrieveByMemberId(memberId);
        }

        #region Doctor Mappings
        /// <summary>
        /// The doctor mapping methods forward to the provider; the void ones give the caller no
        /// success value.
        /// </summary>
        public static int SaveDoctorMapping(DAL.DoctorMappingContainer mapping)
        {
            return SiteProvider.Member.SaveDoctorMapping(mapping);
        }
        public static void DoctorMappingsAdd(DAL.DoctorMappingContainer mapping)
        {
            SiteProvider.Member.DoctorMappingsAdd(mapping);
        }
     
        public static void DoctorMappingsRemove(DAL.DoctorMappingContainer mapping)
        {
            SiteProvider.Member.DoctorMappingsRemove(mapping);
        }

        public static List<DAL.DoctorMappingContainer> DoctorMappingsRetrieveAll(int accountId)
        {
            return SiteProvider.Member.DoctorMappingsRetrieveAll(accountId);
        }

        public static List<DAL.DoctorMappingContainer> DoctorMappingsRetrieveByDoctor(int accountId, int doctorId)
        {
            return SiteProvider.Member.DoctorMappingsRetrieveByDoctor(accountId, doctorId);
        }

        public static void DoctorMappingsRemoveByDoctorId(int accountId, int doctorId)
        {
            SiteProvider.Member.DoctorMappingsRemoveByDoctorId(accountId, doctorId);
        }

        /// <summary>
        /// Outgoing mappings have their own provider methods, and the by-doctor lookup returns a
        /// single container rather than a list.
        /// </summary>
        public static int OutgoingDoctorMappingPersist(DAL.DoctorMappingContainer mapping)
        {
            return SiteProvider.Member.OutgoingDoctorMappingPersist(mapping);
        }

        public static void OutgoingDoctorMappingsRemove(DAL.DoctorMappingContainer mapping)
        {
            SiteProvider.Member.OutgoingDoctorMappingsRemove(mapping);
        }

        public static DAL.DoctorMappingContainer OutgoingDoctorMappingRetrieveByDoctor(int accountId, int doctorId)
        {
            return SiteProvider.Member.OutgoingDoctorMappingRetrieveByDoctor(accountId, doctorId);
        }

        public static List<DAL.DoctorMappingContainer> OutgoingDoctorMappingRetrieveByAccountId(int accountId)
        {
            return SiteProvider.Member.OutgoingDoctorMappingRetrieveByAccount(accountId);
        }
        #endregion

        #region Admin Member Methods
        /// <summary>
        /// A null container in the provider's list becomes a null entry in the result.
        /// </summary>
        public static List<AdminMember> AdminMemberRetrieveActive()
        {
            return GetAdminMemberCollectionFromContainerCollection(SiteProvider.Member.AdminMemberRetrieveActive());
        }
        /// <summary>
        /// Returns null for a null container, as every single-item converter in this class does.
        /// </summary>
        public static AdminMember AdminMemberRetrieveById(int adminId)
        {
            return GetAdminMemberFromContainer(SiteProvider.Member.AdminMemberRetrieveById(adminId));
        }
        /// <summary>
        /// Forwards the raw container and returns the provider's int.
        /// </summary>
        public static int AdminMemberAddUpdate(DAL.AdminMemberContainer admin)
        {
            return SiteProvider.Member.AdminMemberAddUpdate(admin);
        }
        public static bool AdminMemberUpdatePassword(int adminId, string password, string salt)
        {
            return SiteProvider.Member.AdminMemberUpdatePassword(adminId, password, salt);
        }
        #endregion

        /// <summary>
        /// Sets or clears the flag for ContactId through the provider; Member objects already
        /// loaded keep their old TCPAAgreement value.
        /// </summary>
        public static bool UpdateTCPAAgreement(int ContactId,bool TCPAAgreement)
        {
            return SiteProvider.Member.UpdateTCPAAgreement(ContactId,TCPAAgreement);
        }

        /// <summary>
        /// Turns name@domain into name@uid*domain, where uid is an 8-character GUID fragment, by
        /// inserting the fragment and a '*' right after the '@'.
        /// </summary>
        public static string ObfuscateEmailForDeletion(string email)
        {

            // A fresh GUID is made on every call, so two calls on the same address give different
            // results.
            Guid id = Guid.NewGuid();
            // don't process if not an email address
            if (!email.Contains("@"))
            {
                // Text without '@' is returned unchanged; a null email throws at the Contains call
                // above.
                return email;
            }

            // IndexOf finds the first '@', so for user@a@b the name is user and the domain is a@b.
            int atPos = email.IndexOf("@");
            // get second part of email after the @
            string domain = email.Substring(atPos + 1); // get domain
            string emailName = email.Substring(0, atPos); //name

            // if the email has already been obfuscated the * should be there.
            if (domain.Contains("*"))
            {
                // This check makes a second call harmless: an address already in deletion form is
                // returned as it is.
                return email;
            }

            // take 8 characters from the GUID.
            string uid = id.ToString().Substring(20, 8);           
           
            // make name@uid*domain 
            email = string.Format("{0}@{1}*{2}",emailName, uid, domain);
            // Worked example: GUID text 00000000-0000-0000-abcd-ef0123456789 gives the uid
            // bcd-ef01, which is characters 20 to 27 and includes the hyphen at index 23. So
            // user@host becomes user@bcd-ef01*host.
            return email;
        }

        public static string ObfuscateEmailForActivation(string email)
        {

            Guid id = Guid.NewGuid();
            // don't process if not an email address
            if (!email.Contains("@"))
            {
                return email;
            }

            int atPos = email.IndexOf("@");
            // get second part of email after the @
            string domain = email.Substring(atPos + 1); // get domain
            string emailName = email.Substring(0, atPos); //name

            // if the email has already been obfuscated the * should be there.
            if (domain.Contains("*"))
            {
                // Restores user@bcd-ef01*host to user@host, then recomputes atPos, domain and
                // emailName from the restored text, since the old values still hold the fragment.
                email = UnObfuscateEmailForDeletion(email);
                atPos = email.IndexOf("@");
                domain = email.Substring(atPos + 1);
                emailName = email.Substring(0, atPos);          
            }

            // take 8 characters from the GUID.
            string uid = id.ToString().Substring(20, 8);

            // make name*uid@domain 
            email = string.Format("{0}*{1}@{2}", emailName, uid, domain);
            // Example: user@host with the fragment bcd-ef01 becomes user*bcd-ef01@host. Only the
            // domain side is checked, so an address already in this form gains a second name-side
            // fragment.
            return email;
        }

        /// <summary>
        /// Reverses only the deletion form by dropping everything from the start of the domain
        /// through the first '*'.
        /// </summary>
        public static string UnObfuscateEmailForDeletion(string email)
        {

            Guid id = Guid.NewGuid();
            // don't process if not an email address
            if (!email.Contains("@"))
            {
                return email;
            }

            int atPos = email.IndexOf("@");
            // get second part of email after the @
            string domain = email.Substring(atPos + 1); // get domain
            string emailName = email.Substring(0, atPos); //name

            // if the email has already been obfuscated the * should be there.
            if (!domain.Contains("*"))
            {
                // With no '*' after the '@' there is nothing to undo, so the activation form
                // name*uid@domain is returned unchanged.
                return email;
            }

            // remove text up to the *
            domain = domain.Substring(domain.IndexOf("*") + 1);
            
            // make name@domain 
            email = string.Format("{0}@{1}", emailName, domain);
            // Example: user@bcd-ef01*host becomes user@host; if the domain holds two '*', only the
            // text up to the first one is removed.
            return email;
        }

        #region Container Conversion
        /// <summary>
        /// Copies the login fields, but the Mercury_ properties and TCPAAgreement stay at their
        /// defaults. Which MemberLogin overload is used depends on the type of container.IsDeleted.
        /// </summary>
        public static MemberLogin GetMemberLoginFromContainer(DAL.MemberLoginContainer container)
        {
            if (container == null)
            {
                return null;
            }
            return new MemberLogin(container.MemberId, container.AccountId, container.FirstName, container.LastName, container.Title, container.MemberType, container.Type, container.AccountName,
                                   container.EmailAddress, container.PhoneNumber, container.CellPhone, container.IsDeleted, container.CreateDate, container.Password, container.Salt, container.Roles,
                                   container.LoginAttempts, container.LastLogin);
        }

        public static Member GetMemberFromContainer(DAL.MemberContainer container)
        {
            if (container == null)
            {
                return null;
            }
            return new Member(container.MemberId, container.AccountId, container.FirstName, container.LastName, container.Title, container.MemberType, container.Type, container.AccountName,
                              container.EmailAddress, container.PhoneNumber, container.CellPhone, container.IsDeleted, container.CreateDate, container.TCPAAgreement);
        }

        public static List<Member> GetMemberCollectionFromContainerCollection(List<DAL.MemberContainer> recordSet)
        {
            List<Member> members = new List<Member>();
            // A null recordSet throws here, an empty one gives an empty list, and null elements
            // become null entries.
            foreach (DAL.MemberContainer container in recordSet)
            {
                members.Add(GetMemberFromContainer(container));
            }
            return members;
        }

        public static PartnerMember GetPartnerMemberFromContainer(DAL.PartnerMemberContainer container)
        {
            if (container == null)
            {
                return null;
            }
            // This is a positional copy, so its order must match the PartnerMember constructor,
            // which takes TimeZoneId before LastModified.
            return new PartnerMember(container.UserId, container.PartnerId, container.FirstName, container.LastName, container.MemberType, container.Status, container.PartnerName, container.PartnerLogo,
                                     container.EmailAddress, container.PhoneNumber, container.CellPhone, container.TimeZoneId, container.LastModified, container.CreateDate);
        }

        public static List<PartnerMember> GetPartnerMemberCollectionFromContainerCollection(List<DAL.PartnerMemberContainer> recordSet)
        {
            List<PartnerMember> members = new List<PartnerMember>();
            foreach (DAL.PartnerMemberContainer container in recordSet)
            {
                members.Add(GetPartnerMemberFromContainer(container));
            }
            return members;
        }

        public static AccountMember GetAccountMemberFromContainer(DAL.AccountMemberContainer container)
        {
            if (container == null)
            {
                return null;
            }
            // Only the properties listed are copied into the new AccountMember, including Password
            // as stored; any others keep their defaults.
            return new AccountMember
            {
                MemberId = container.MemberId,
                MemberTypeId = container.MemberTypeId,
                AccountId = container.AccountId,
                AccountName = container.AccountName,
                Address = container.Address,
                City = container.City,
                PostalCode = container.PostalCode,
                StateId = container.StateId,
                Phone1 = container.Phone1,
                Phone2 = container.Phone2,
                EmailAddress = container.EmailAddress,
                DisplayName = container.DisplayName,
                FirstName = container.FirstName,
                LastName = container.LastName,
                Password = container.Password,
                StatusId = container.StatusId,
                TimeZoneId = container.TimeZoneId,
                Title = container.Title,
                SignatureBody = container.SignatureBody,
                TotalCount = container.TotalCount
            };
        }

        public static List<AccountMember> GetAccountMemberCollectionFromContainerCollection(List<DAL.AccountMemberContainer> recordSet)
        {
            List<AccountMember> members = new List<AccountMember>();
            foreach (DAL.AccountMemberContainer container in recordSet)
            {
                members.Add(GetAccountMemberFromContainer(container));
            }
            return members;
        }

        public static AdminMember GetAdminMemberFromContainer(DAL.AdminMemberContainer container)
        {
            if (container == null)
            {
                return null;
            }
            // Copies Password and PasswordSalt together with the profile fields into a new
            // AdminMember.
            return new AdminMember
            {
                AdminId = container.AdminId,
                Address = container.Address,
                City = container.City,
                CreateDate = container.CreateDate,
                DisplayName = container.DisplayName,
                EmailAddress = container.EmailAddress,
                FirstName = container.FirstName,
                LastName = container.LastName,
                Password = container.Password,
                PasswordSalt = container.PasswordSalt,
                PhoneNumber = container.PhoneNumber,
                Postal = container.Postal,
                Roles = container.Roles,
                Signature = container.Signature,
                StateId = container.StateId,
                StatusId = container.StatusId,
                TimeZoneId = container.TimeZoneId,
                Title = container.Title
            };
        }

        /// <summary>
        /// Handles nulls the same way as the member list converter above.
        /// </summary>
        public static List<AdminMember> GetAdminMemberCollectionFromContainerCollection(List<DAL.AdminMemberContainer> recordSet)
        {
            List<AdminMember> members = new List<AdminMember>();
            foreach (DAL.AdminMemberContainer container in recordSet)
            {
                members.Add(GetAdminMemberFromContainer(container));
            }
            return members;
        }
        #endregion
    }
}
