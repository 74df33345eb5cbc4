namespace PELVELIN.DAL
{
    /// <summary>
    /// The EMR types that cloud API integrations tell apart, by their EMR type ids. The account's
    /// EMRTypes has no athenahealth member, so it takes the next id after that enum's last.
    /// </summary>
    public static class EMRTypes
    {
        public enum Types
        {
            NextGen = PELVELIN.BLL.Account.EMRTypes.NextGen,
            athenahealth = PELVELIN.BLL.Account.EMRTypes.SymplastAPI + 1
        }
    }

    /// <summary>
    /// Whether a cloud integration polls all appointments or only the changed ones.
    /// </summary>
    public static class PollAppointmentTypes
    {
        public enum Types
        {
            GetAllAppointments,
            GetChangedAppointments
        }
    }

    /// <summary>
    /// Whether a cloud integration pushes leads synchronously or asynchronously.
    /// </summary>
    public static class PushTypes
    {
        public enum Types
        {
            Sync,
            Async
        }
    }

    /// <summary>
    /// The lead genders as the int values that the containers hold (LeadGenders).
    /// </summary>
    public static class GenderType
    {
        public const int Male = (int)PELVELIN.BLL.LeadDetails.LeadGenders.Male;
        public const int Female = (int)PELVELIN.BLL.LeadDetails.LeadGenders.Female;
    }

    /// <summary>
    /// The member type that is stored as an internal admin (MemberTypes.Internal_Admin).
    /// </summary>
    public enum MemberTypeEnum
    {
        Admin = PELVELIN.BLL.Member.MemberTypes.Internal_Admin
    }

    /// <summary>
    /// The HL7 queue's internal event monitor messages, numbered after the HL7MessageTypes.
    /// </summary>
    public enum MessageTypeEnum
    {
        InternalEventMonitor = PELVELIN.BLL.HL7QueueItem.HL7MessageTypes.PullData_IndividualAppt + 1
    }

    /// <summary>
    /// The entity of an HL7 queue item that is an HL7 query, numbered after the HL7EntityTypes.
    /// </summary>
    public enum EntityTypeEnum
    {
        HL7Query = PELVELIN.BLL.HL7QueueItem.HL7EntityTypes.Appointment + 1
    }
}

namespace PELVELIN.DAL.TokenWrapper
{
    /// <summary>
    /// The OAuth token flows of the cloud integrations.
    /// </summary>
    public static class TokenWrapper
    {
        public enum types
        {
            password_grant,
            authorization_code
        }
    }
}
