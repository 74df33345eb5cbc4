/*
 * Data holder for a greeting with its audio file location, text, display name and per-weekday on
 * and off times. Times are kept as strings, so parsing and validation happen wherever they are
 * read.
 */
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
    public class TwilioGreeting
    {
        public int Id { get; set; }
        public int AccountId { get; set; } 
        public bool IsActive { get; set; } 
        /// <summary>
        /// ScheduleType, GreetingType, RenderType and Status are plain ints with no mapping here;
        /// their meanings come from code that sets and reads them.
        /// </summary>
        public int ScheduleType { get; set; } 
        public int GreetingType { get; set; } 
        public int RenderType { get; set; } 
        public int Status { get; set; } 
        public int FileId { get; set; }
        /// <summary>
        /// NumberAssociated is a string while NumbersAssociated is an int; the two are separate
        /// fields and no code here links them.
        /// </summary>
        public string NumberAssociated { get; set; }
        public int NumbersAssociated { get; set; }
        public string FileName { get; set; }
        public string RelativePath { get; set; }
        public string RelativeFileUrl { get; set; }
        public string AbsoluteFileUrl { get; set; }
        public string Text { get; set; } 
        public string DisplayName { get; set; } 
        public string Sunday_OnTime { get; set; } 
        public string Sunday_OffTime { get; set; } 
        public string Monday_OnTime { get; set; } 
        public string Monday_OffTime { get; set; } 
        public string Tuesday_OnTime { get; set; } 
        public string Tuesday_OffTime { get; set; } 
        public string Wednesday_OnTime { get; set; } 
        public string Wednesday_OffTime { get; set; } 
        public string Thursday_OnTime { get; set; } 
        public string Thursday_OffTime { get; set; } 
        public string Friday_OnTime { get; set; } 
        public string Friday_OffTime { get; set; } 
        public string Saturday_OnTime { get; set; } 
        public string Saturday_OffTime { get; set; } 
        /// <summary>
        /// Stored per row with no link to the other fields here.
        /// </summary>
        public int TotalCount { get; set; }
    }
}
