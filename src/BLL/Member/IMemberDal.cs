/*
 * Describes the storage contract for account members and admin members. It covers lookups by
 * account, name, preference, email or id, per-account default members, authentication and password
 * or email changes, member inserts and updates, password-reset and invite jobs, incoming and
 * outgoing doctor mappings, and a TCPA agreement flag. The enums number member types, roles, role
 * indexes, preferences and the job types and statuses.
 */
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.Member
{
    /// <summary>
    /// Starts at 1, so 0 is neither job type. Reset-password jobs and invite jobs both use
    /// CreateUserPasswordResetJobContainer.
    /// </summary>
    public enum CreateUserPasswordResetJobTypes
    {
        CreateUser = 1,
        ResetPassword = 2,
    }

    /// <summary>
    /// Live is 0, so a default-valued status reads as Live.
    /// </summary>
    public enum CreateUserPasswordResetJobStatuses
    {
        Live = 0,
        Sent = 1,
        Processed = 2,
        UserDeleted = 3,
        AdminDeleted = 4,
    }

    /// <summary>
    /// This enum and PELVELINRoles use the same names under different numbers (Rep is 2 here but 0
    /// there), so convert by name.
    /// </summary>
    public enum MemberTypes
    {
        Agent = 0,
        Doctor = 1,
        Rep = 2,
        WebMaster = 3,
        Internal_Admin = 4,
        Partner_User = 5,
        Management = 6,
    }

    /// <summary>
    /// Role indexes, with numbers independent of both MemberTypes and PELVELINRoles.
    /// </summary>
    public enum MemberRolesIndex
    {
        Mercury = 0,
        User = 1,
        Webmaster = 2,
        Financial = 3,
        AccountAdmin = 4,
    }

    /// <summary>
    /// Only Doctor (1) and Partner_User (5) have the same number here as in MemberTypes. For
    /// example, casting MemberTypes.Agent (0) to this enum gives Rep, and casting
    /// MemberTypes.Management (6) gives Internal_Admin.
    /// </summary>
    public enum PELVELINRoles
    {
        Rep = 0,
        Doctor = 1,

        WebMaster = 2,
        Management = 3,
        Agent = 4,
        Partner_User = 5,
        Internal_Admin = 6,
    }

    /// <summary>
    /// Starts at 1, so 0 is not a preference id.
    /// </summary>
    public enum MemberPreferences
    {
        NewLeadNotfication = 1,
        TaskDueNotification = 2,
        ReminderDueNotification = 3,
        RescheduleRequestNotification = 4,
        AnyRescheduleRequestNotification = 5,
        DoNotUse = 6,
        VoiceMailReceived = 7,
        SpamEmailNotification = 8,
        TextMessageReplyAll = 9,
        TextMessageReply = 10,
        OnlineSchedulingNotifyUponScheduling = 11,
        OnlineSchedulingNotify_notused = 12,
        OnlineSchedulingNotifyOnError = 13,
        WebAPIErrors = 14,
    }

    public enum PatnerMemberStatus
    {
        Active = 0,
        Deleted = 1,
    }

    public interface IMemberDal
    {
        List<Member> RetrieveByAccountId(int accountId);
        List<Member> RetrieveByAccountIdAndLastName(int accountId, string lastName, int memberTypeId);
        List<Member> RetrieveByAccountIdAndFullName(int accountId, string firstName, string lastName);
        List<Member> RetrieveDoctorByAccountIdAndLastName(int accountId, string lastName);
        List<Member> RetrieveByAccountIdAndPreferenceId(int accountId, int preferenceId, bool emailSms);
        List<AccountMemberContainer> RetrieveAllMembersInDatabase();
        Member RetrieveByMemberId(int memberId);
        Member RetrieveByDefaultHL7Member(int accountId);
        Member RetrieveByDefaultDoctor(int accountId);
        Member RetrieveDefaultHL7Member(int accountId);
        Member RetrieveDefaultDoctor(int accountId);

        // Used in Management Tool to manage Account Rep(s)
        List<AccountMember> RetrieveAccountMembers(string term, int pageIndex, int pageSize);

        // Used in Management Tool to manage Account Rep(s)
        List<AccountMember> RetrieveActiveMembers();
        bool AccountMemberUpdateDetails(int memberId,
                                        int memberTypeId,
                                        int statusId,
                                        string firstName,
                                        string lastName,
                                        string emailAddress,
                                        string phone1,
                                        string phone2,
                                        string address,
                                        string city,
                                        int stateId,
                                        string postalCode,
                                        string title,
                                        int timeZoneId,
                                        string signatureBody);

        /// <summary>
        /// The email lookups return MemberLogin, while the id lookup RetrieveAdminByMemberId
        /// returns Member.
        /// </summary>
        MemberLogin RetrieveByEmailAddress(string emailAddress);
        Member RetrieveAdminByMemberId(int memberId);
        MemberLogin RetrieveAdminByEmailAddress(string emailAddress);
        MemberLogin RetrieveMercuryAdminByEmailAddress(string emailAddress);

        // Validation Methods
        Member Authenticate(string username, string password);

        MemberContainer AccountRepAddUpdate(AccountMemberContainer member);
        /// <summary>
        /// The two InsertMember overloads that return Member differ only by signatureBody, and the
        /// rest of their parameters keep the same order. A third overload takes an
        /// AccountMemberContainer and returns an int.
        /// </summary>
        Member InsertMember(int accountId,
                            int memberTypeId,
                            string firstName,
                            string lastName,
                            string displayName,
                            string emailAddress,
                            string hashedPassword,
                            string salt,
                            string signatureBody,
                            string roles);

        Member InsertMember(int accountId,
                            int memberTypeId,
                            string firstName,
                            string lastName,
                            string displayName,
                            string emailAddress,
                            string hashedPassword,
                            string salt,
                            string roles);

        // Old member management methods
        bool AccountRepUpdate(AccountMemberContainer member);
        int InsertMember(AccountMemberContainer member);

        //Profile Methods
        bool ChangePassword(string username, string oldPassword, string newPassword);
        bool ChangeEmailAddress(int memberId, string newEmailAddress);
        AccountMember RetrieveAccountMember(int memberId, int accountId);

        bool UpdateAuthentication(int accountId,
                                int memberId,
                                string hashedPassword,
                                string salt);

        // Special case of method
        Member RetrieveDefaultFromMember(int accountId);

        /// <summary>
        /// Reset-password and invite jobs have parallel methods. Create returns an int, the status
        /// update takes an int job id and status, and the pending, by-id and by-member reads all
        /// return the same container type.
        /// </summary>
        int ResetPasswordRequest_CreateJob(CreateUserPasswordResetJobContainer container);
        /// <summary>
        /// newStatus is a plain int, and CreateUserPasswordResetJobStatuses numbers Live through
        /// AdminDeleted 0 to 4.
        /// </summary>
        bool UpdatePasswordRequest_UpdateStatus(int jobId, int newStatus);
        List<CreateUserPasswordResetJobContainer> ResetPasswordRequests_RetrievePending();
        CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveById(int jobId);
        CreateUserPasswordResetJobContainer ResetPasswordRequest_RetrieveByMemberId(int memberId);

        int InviteUserRequest_CreateJob(CreateUserPasswordResetJobContainer container);
        bool UpdateInviteUserRequest_UpdateStatus(int jobId, int newStatus);
        List<CreateUserPasswordResetJobContainer> InviteUserRequests_RetrievePending();
        CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveById(int jobId);
        CreateUserPasswordResetJobContainer InviteUserRequest_RetrieveByMemberId(int memberId);

        /// <summary>
        /// Doctor Mapping Methods
        /// </summary>
        int SaveDoctorMapping(DoctorMappingContainer mapping);
        /// <summary>
        /// Reading incoming mappings by doctor returns a list, while the outgoing form below
        /// returns one container per doctor.
        /// </summary>
        void DoctorMappingsAdd(DoctorMappingContainer mapping);
        void DoctorMappingsRemove(DoctorMappingContainer mapping);
        List<DoctorMappingContainer> DoctorMappingsRetrieveByDoctor(int accountId, int doctorId);
        List<DoctorMappingContainer> DoctorMappingsRetrieveAll(int accountId);
        void DoctorMappingsRemoveByDoctorId(int accountId, int doctorId);

        /// <summary>
        /// Outgoing Doctor Mapping Methods
        /// </summary>
        int OutgoingDoctorMappingPersist(DoctorMappingContainer mapping);
        void OutgoingDoctorMappingsRemove(DoctorMappingContainer mapping);
        /// <summary>
        /// DoctorId is capitalized here, while the incoming reads name the same argument doctorId.
        /// </summary>
        DoctorMappingContainer OutgoingDoctorMappingRetrieveByDoctor(int accountId, int DoctorId);
        List<DoctorMappingContainer> OutgoingDoctorMappingRetrieveByAccount(int accountId);

        #region Admin Members
        /// <summary>
        /// Admin members have their own read, add-update and password methods, separate from
        /// account members. AdminMemberUpdatePassword takes the password together with its salt.
        /// </summary>
        List<AdminMember> AdminMemberRetrieveActive();
        AdminMember AdminMemberRetrieveById(int adminId);
        int AdminMemberAddUpdate(AdminMemberContainer admin);
        bool AdminMemberUpdatePassword(int adminId, string password, string salt);
        /// <summary>
        /// Keyed by ContactId instead of a member id.
        /// </summary>
        bool UpdateTCPAAgreement(int ContactId, bool TCPAAgreement);
        #endregion
    }
}
