/*
 * Data holder for a greeting's file location, text and display name, without the scheduling fields
 * of TwilioGreeting.
 */
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
    public class TwilioGreetingDetails
    {
        public int Id { get; set; }
        public int AccountId { get; set; } 
        public string RelativeFileUrl { get; set; } 
        public string RelativeFilePath { get; set; } 
        public string FileName { get; set; } 
        public int FileId { get; set; }    
        public string AbsoluteFileUrl { get; set; }
        public string Text { get; set; }
        public string DisplayName { get; set; }
    }
}
