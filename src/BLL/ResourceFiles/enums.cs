/*
 * Resource file kinds are numbered from 1, while file states are numbered from 0 with Active as
 * zero.
 */
namespace PELVELIN.BLL.ResourceFiles
{
    public enum ResourceFileTypes
    { 
        CallRecording = 1,
        GreetingRecording = 2,
        EmailAttachment = 3
    }

    public enum ResourceFileStatus
    { 
        Active = 0,
        Pending = 1,
        Rejected = 2,
        Deleted = 3
    }

}
