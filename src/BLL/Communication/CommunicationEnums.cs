/*
 * Status and type codes for communication messages, sent items and email events, each with
 * explicit integer values.
 */
namespace PELVELIN.BLL.Communication
{
    public enum CommunicationMessageStatus
    {
        Pending = 0,
        Active = 1,
        Global_CannotDelete = 2,
        Deleted = 3
    }

    public enum CommunicationStatus
    {
        Pending_NotSent = 0,
        Sent = 1,
        Canceled = 2,
        Deleted = 3
    }

    /// <summary>
    /// No member is zero, so a default value of this type matches no named member.
    /// </summary>
    public enum CommunicationTypes
    {
        Transactional = 1,
        Marketing = 2
    }

    public enum EmailEventStatus
    {
        Pending = 0,
        Processed = 1,
        Error = 2
    }

    public enum EmailEventTypes
    {
        Unknown = 0,
        Open = 1,
        Click = 2,
        Bounce = 3,
        Spam = 4,
        Unsubscribe = 5
    }
}
