/*
 * Exposes member operations through the IMemberDal interface by forwarding every call to a static
 * method on Member. Arguments pass unchanged and in the same order, and that method's result comes
 * back as-is. No method holds state, validates input or catches exceptions, so null, empty or
 * failing input behaves exactly as the matching Member method does. The calls fall into groups:
 * member lookups and updates, login and password or e-mail changes, password-reset and invite-user
 * job records, doctor mappings and their outgoing counterparts, and admin members.
 */
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;

using PELVELIN.DAL;

namespace PELVELIN.BLL.Member
{
    /// <summary>
    /// Instance wrapper over Member's static methods, so callers can depend on IMemberDal and be
    /// given another implementation in place of this class. It has no fields, so one instance can
    /// be shared across callers.
    /// </summary>
    public class MemberDal : IMemberDal
    {
        public List<Member> RetrieveByAccountId(int accountId)
        {
            return Member.RetrieveByAccountId(accountId);
        }

        /// <summary>
        /// memberTypeId narrows the last-name match to one member type, while
        /// RetrieveDoctorByAccountIdAndLastName below takes no type argument at all.
        /// </summary>
        public List<Member> RetrieveByAccountIdAndLastName(int accountId, string lastName, int memberTypeId)
        {
            return Member.RetrieveByAccountIdAndLastName(accountId, lastName, memberTypeId);
        }

        public List<Member> RetrieveDoctorByAccountIdAndLastName(int accountId, string lastName)
        {
            return Member.RetrieveDoctorByAccountIdAndLastName(accountId, lastName);
        }

        public List<Member> RetrieveByAccountIdAndFullName(int accountId, string firstName, string lastName)
        {
            return Member.RetrieveByAccountIdAndFullName(accountId, firstName, lastName);
        }

        /// <summary>
        /// emailSms is passed through untouched; its meaning is set by
        /// Member.RetrieveByAccountIdAndPreferenceId.
        /// </summary>
        public List<Member> RetrieveByAccountIdAndPreferenceId(int accountId, int preferenceId, bool emailSms)
        {
            return Member.RetrieveByAccountIdAndPreferenceId(accountId, preferenceId, emailSms);
        }

        /// <summary>
        /// Unlike the other list lookups, this takes no account filter and returns DAL
        /// AccountMemberContainer items rather than Member objects.
        /// </summary>
        public List<PELVELIN.DAL.AccountMemberContainer> RetrieveAllMembersInDatabase()
        {
            return Member.RetrieveAllMembersInDatabase();
        }

        public Member RetrieveByMemberId(int memberId)
        {
            return Member.RetrieveByMemberId(memberId);
        }

        /// <summary>
        /// Forwards to the same Member.RetrieveDefaultHL7Member call as RetrieveDefaultHL7Member
        /// below, so both give the same result for the same accountId.
        /// </summary>
        public Member RetrieveByDefaultHL7Member(int accountId)
        {
            return Member.RetrieveDefaultHL7Member(accountId);
        }

        /// <summary>
        /// Forwards to the same Member.RetrieveDefaultDoctor call as RetrieveDefaultDoctor below,
        /// so both give the same result for the same accountId.
        /// </summary>
        public Member RetrieveByDefaultDoctor(int accountId)
        {
            return Member.RetrieveDefaultDoctor(accountId);
        }

        public Member RetrieveDefaultHL7Member(int accountId)
        {
            return Member.RetrieveDefaultHL7Member(accountId);
        }

        public Member RetrieveDefaultDoctor(int accountId)
        {
            return Member.RetrieveDefaultDoctor(accountId);
        }

        /// <summary>
        /// All fifteen values go to Member.AccountMemberUpdateDetails by position. Because many
        /// share the string or int type, swapping two of them here still compiles and passes them
        /// in each other's slots.
        /// </summary>
        public bool AccountMemberUpdateDetails(int memberId, int memberTypeId, int statusId, string firstName, string lastName, string emailAddress,
            string phone1, string phone2, string address, string city, int stateId, string postalCode, string title, int timeZoneId, string signatureBody)
        {
            return Member.AccountMemberUpdateDetails(memberId, memberTypeId, statusId, firstName, lastName, emailAddress, phone1, phone2,
                address, city, stateId, postalCode, title, timeZoneId, signatureBody);
        }

        /// <summary>
        /// The e-mail lookups return MemberLogin, while RetrieveAdminByMemberId returns a Member.
        /// </summary>
        public MemberLogin RetrieveAdminByEmailAddress(string emailAddress)
        {
            return Member.RetrieveAdminByEmailAddress(emailAddress);
        }

        public MemberLogin RetrieveMercuryAdminByEmailAddress(string emailAddress)
        {
            return Member.RetrieveMercuryAdminByEmailAddress(emailAddress);
        }

        public Member RetrieveAdminByMemberId(int memberId)
        {
            return Member.RetrieveAdminByMemberId(memberId);
        }

        public MemberLogin RetrieveByEmailAddress(string emailAddress)
        {
            return Member.RetrieveByEmailAddress(emailAddress);
        }

        /// <summary>
        /// Forwards to Member.MemberLogin, whose name differs from this method's. The password goes
        /// on exactly as given, and nothing here hashes or compares it.
        /// </summary>
        public Member Authenticate(string username, string password)
        {
            return Member.MemberLogin(username, password);
        }


        /// <summary>
        /// Takes an AccountMemberContainer and returns a MemberContainer, a different type, exactly
        /// as Member.AccountRepAddUpdate produces it.
        /// </summary>
        public PELVELIN.DAL.MemberContainer AccountRepAddUpdate(PELVELIN.DAL.AccountMemberContainer member)
        {
            return Member.AccountRepAddUpdate(member);
        }


        /// <summary>
        /// Three InsertMember overloads exist: this one with signatureBody, the next one without
        /// it, and one taking a container that returns an int instead of a Member. After the two
        /// ints, this form takes eight strings with signatureBody just before roles, and a call
        /// with seven strings binds to the overload without it. hashedPassword and salt must
        /// already be computed by the caller.
        /// </summary>
        public Member InsertMember(int accountId, int memberTypeId, string firstName, string lastName, string displayName,
             string emailAddress, string hashedPassword, string salt, string signatureBody, string roles)
        {
            return Member.InsertMember(accountId, memberTypeId, firstName, lastName, displayName, emailAddress, hashedPassword, salt, signatureBody, roles);
        }

        public Member InsertMember(int accountId, int memberTypeId, string firstName, string lastName, string displayName, string emailAddress, string hashedPassword, string salt, string roles)
        {
            return Member.InsertMember(accountId, memberTypeId, firstName, lastName, displayName, emailAddress, hashedPassword, salt, roles);
        }

        public bool AccountRepUpdate(PELVELIN.DAL.AccountMemberContainer member)
        {
            return Member.AccountRepUpdate(member);
        }

        /// <summary>
        /// Returns the int produced by Member.InsertMember for the container, not a Member object.
        /// </summary>
        public int InsertMember(PELVELIN.DAL.AccountMemberContainer member)
        {
            return Member.InsertMember(member);
        }

        /// <summary>
        /// Takes a username with the plain old and new passwords, unlike UpdateAuthentication,
        /// which takes an already computed hash and salt keyed by accountId and memberId.
        /// </summary>
        public bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            return Member.ChangePassword(username, oldPassword, newPassword);
        }

        public bool ChangeEmailAddress(int memberId, string newEmailAddress)
        {
            return Member.ChangeEmailAddress(memberId, newEmailAddress);
        }

        public AccountMember RetrieveAccountMember(int memberId, int accountId)
        {
            return Member.RetrieveAccountMember(memberId, accountId);
        }

        /// <summary>
        /// pageIndex and pageSize are passed through, so whether paging starts at zero or one is
        /// decided by Member.RetrieveAccountMembers.
        /// </summary>
        public List<AccountMember> RetrieveAccountMembers(string term, int pageIndex, int pageSize)
        {
            return Member.RetrieveAccountMembers(term, pageIndex, pageSize);
        }

        public List<AccountMember> RetrieveActiveMembers()
        {
            return Member.RetrieveActiveMembers();
        }

        /// <summary>
        /// The caller supplies the hash and salt; both are passed on as given.
        /// </summary>
        public bool UpdateAuthentication(int accountId, int memberId, string hashedPassword, string salt)
        {
            return Member.UpdateAuthentication(accountId, memberId, hashedPassword, salt);
        }

        public Member RetrieveDefaultFromMember(int accountId)
        {
            return Member.RetrieveDefaultFromMember(accountId);
        }


        /// <summary>
        /// Password-reset jobs follow a fixed pattern. Creation returns an int, a status update
        /// takes a jobId and an int status, and lookups go by job id, by member id or by pending
        /// state.
        /// </summary>
        public int ResetPasswordRequest_CreateJob(PELVELIN.DAL.CreateUserPasswordResetJobContainer container)
        {
            return Member.ResetPasswordRequest_CreateJob(container);
        }

        public bool UpdatePasswordRequest_UpdateStatus(int jobId, int newStatus)
        {
            return Member.UpdatePasswordRequest_UpdateStatus(jobId, newStatus);
        }

        public List<PELVELIN.DAL.CreateUserPasswordResetJobContainer> ResetPasswordRequests_RetrievePending()
        {
            return Member.ResetPasswordRequests_RetrievePending();
        }

        public PELVELIN.DAL.CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveById(int jobId)
        {
            return Member.ResetPasswordRequest_RetrieveById(jobId);
        }

        public PELVELIN.DAL.CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveByMemberId(int memberId)
        {
            return Member.ResetPasswordRequest_RetrieveByMemberId(memberId);
        }

        /// <summary>
        /// Invite jobs reuse the password-reset container type but forward to separate
        /// InviteUserRequest methods on Member, so the two job kinds are kept apart by method, not
        /// by type.
        /// </summary>
        public int InviteUserRequest_CreateJob(PELVELIN.DAL.CreateUserPasswordResetJobContainer container)
        {
            return Member.InviteUserRequest_CreateJob(container);
        }

        public bool UpdateInviteUserRequest_UpdateStatus(int jobId, int newStatus)
        {
            return Member.UpdateInviteUserRequest_UpdateStatus(jobId, newStatus);
        }

        public List<PELVELIN.DAL.CreateUserPasswordResetJobContainer> InviteUserRequests_RetrievePending()
        {
            return Member.InviteUserRequests_RetrievePending();
        }

        public PELVELIN.DAL.CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveById(int jobId)
        {
            return Member.InviteUserRequest_RetrieveById(jobId);
        }

        public PELVELIN.DAL.CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveByMemberId(int memberId)
        {
            return Member.InviteUserRequest_RetrieveByMemberId(memberId);
        }

        /// <summary>
        /// SaveDoctorMapping returns an int, while DoctorMappingsAdd and DoctorMappingsRemove
        /// return nothing, so only SaveDoctorMapping hands the caller a result.
        /// </summary>
        public int SaveDoctorMapping(PELVELIN.DAL.DoctorMappingContainer mapping)
        {
            return Member.SaveDoctorMapping(mapping);
        }

        public void DoctorMappingsAdd(PELVELIN.DAL.DoctorMappingContainer mapping)
        {
            Member.DoctorMappingsAdd(mapping);
        }

        public void DoctorMappingsRemove(PELVELIN.DAL.DoctorMappingContainer mapping)
        {
            Member.DoctorMappingsRemove(mapping);
        }

        public List<PELVELIN.DAL.DoctorMappingContainer> DoctorMappingsRetrieveByDoctor(int accountId, int doctorId)
        {
            return Member.DoctorMappingsRetrieveByDoctor(accountId, doctorId);
        }

        public List<PELVELIN.DAL.DoctorMappingContainer> DoctorMappingsRetrieveAll(int accountId)
        {
            return Member.DoctorMappingsRetrieveAll(accountId);
        }

        /// <summary>
        /// Removal by doctor is scoped by accountId as well as doctorId.
        /// </summary>
        public void DoctorMappingsRemoveByDoctorId(int accountId, int doctorId)
        {
            Member.DoctorMappingsRemoveByDoctorId(accountId, doctorId);
        }

        /// <summary>
        /// Outgoing mappings are persisted through a single call that returns an int rather than
        /// through separate add and save calls.
        /// </summary>
        public int OutgoingDoctorMappingPersist(PELVELIN.DAL.DoctorMappingContainer mapping)
        {
            return Member.OutgoingDoctorMappingPersist(mapping);
        }

        public void OutgoingDoctorMappingsRemove(PELVELIN.DAL.DoctorMappingContainer mapping)
        {
            Member.OutgoingDoctorMappingsRemove(mapping);
        }

        /// <summary>
        /// The outgoing lookup by doctor returns one container, whereas
        /// DoctorMappingsRetrieveByDoctor returns a list.
        /// </summary>
        public PELVELIN.DAL.DoctorMappingContainer OutgoingDoctorMappingRetrieveByDoctor(int accountId, int doctorId)
        {
            return Member.OutgoingDoctorMappingRetrieveByDoctor(accountId, doctorId);
        }

        /// <summary>
        /// Forwards to OutgoingDoctorMappingRetrieveByAccountId, whose name differs from this
        /// method's.
        /// </summary>
        public List<PELVELIN.DAL.DoctorMappingContainer> OutgoingDoctorMappingRetrieveByAccount(int accountId)
        {
            return Member.OutgoingDoctorMappingRetrieveByAccountId(accountId);
        }
        
        public List<AdminMember> AdminMemberRetrieveActive()
        {
            return Member.AdminMemberRetrieveActive();
        }

        public AdminMember AdminMemberRetrieveById(int adminId)
        {
            return Member.AdminMemberRetrieveById(adminId);
        }

        /// <summary>
        /// Add and update share one call that returns an int.
        /// </summary>
        public int AdminMemberAddUpdate(PELVELIN.DAL.AdminMemberContainer admin)
        {
            return Member.AdminMemberAddUpdate(admin);
        }

        /// <summary>
        /// Takes the password together with its salt and passes both on unchanged.
        /// </summary>
        public bool AdminMemberUpdatePassword(int adminId, string password, string salt)
        {
            return Member.AdminMemberUpdatePassword(adminId, password, salt);
        }

        /// <summary>
        /// Takes a ContactId rather than a memberId and forwards it with the agreement flag.
        /// </summary>
        public bool UpdateTCPAAgreement(int ContactId, bool TCPAAgreement)
        {
            return Member.UpdateTCPAAgreement(ContactId, TCPAAgreement);
        }
    }
}
