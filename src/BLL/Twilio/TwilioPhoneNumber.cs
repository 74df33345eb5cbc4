/*
 * Data holder for a phone number as configured for an account: its ids, type, greeting setup,
 * forwarding target, area and state, lead source, location, whisper, greeting, recording and text
 * flags, deletion details and referrer. Two computed properties build URLs for the custom greeting
 * audio from CustomGreetingMP3, turning backslashes into forward slashes. The relative form adds a
 * leading "/" and the full form adds the FileRootUrl of the resource-files settings; both give an
 * empty string when no MP3 path is set. The full constructor fills every field except
 * IsEnableText, which stays false unless set afterwards.
 */
using System;
using System.Data.SqlClient;
using PELVELIN.DAL;
namespace PELVELIN.BLL.Twilio
{
    public class TwilioPhoneNumber
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public string PhoneSID { get; set; }
        public string AccountSID { get; set; }
        public int Status { get; set; }
        public TwilioNumberType NumberType { get; set; }    
        public TwilioNumberGreetingType GreetingType { get; set; }
        public int GreetingRenderTypeId { get; set; }
        public int GreetingId { get; set; }
        public string TwilioNumber { get; set; }
        public string ForwardedNumber { get; set; }
        public string AreaCode { get; set; } 
        public int StateId { get; set; }
        public string StateName { get; set; }
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public string SubSourceName { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; } 
        public bool IsWhisperOn { get; set; } 
        public bool IsGreetingOn { get; set; } 
        public bool IsRecordingOn { get; set; } 
        public int CustomGreetingFileId { get; set; }
        public string CustomGreetingText { get; set; }
        public string CustomGreetingRelativeUrl
        {
            get
            {
                // For "greetings\a.mp3" this yields "/greetings/a.mp3". A null or empty path
                // yields "" and never a lone "/".
                return String.Format("{0}{1}", (!String.IsNullOrEmpty(CustomGreetingMP3) ? "/" : String.Empty), (CustomGreetingMP3 ?? String.Empty).Replace('\\', '/'));
            }
        }
        public string CustomGreetingFullUrl
        {
            get
            {
                // Same path conversion as the relative form, with the configured root URL in front
                // instead of "/"; the root is joined as is, so it must supply its own trailing
                // separator if one is needed.
                return String.Format("{0}{1}", (!String.IsNullOrEmpty(CustomGreetingMP3) ? BLL.ResourceFiles.ResourceFilesBase.Settings.FileRootUrl : String.Empty), (CustomGreetingMP3 ?? String.Empty).Replace('\\', '/'));
            }
        }
        public string CustomGreetingMP3 { get; set; } 
        public string CustomWhisperText { get; set; } 
        public int DeletedById { get; set; } 
        public string DeletedBy { get; set; } 
        public DateTime DeletedTimeStamp { get; set; } 
        public DateTime CreateDate { get; set; }
        public int referrerId { get; set; } 
        public string referrerName { get; set; }
        public bool IsEnableText { get; set; }

        public TwilioPhoneNumber() { }
        /// <summary>
        /// Note the positional order: customGreetingText comes before customGreetingFileId, and
        /// greetingRenderTypeId sits between greetingType and greetingId, so callers passing by
        /// position must match this order.
        /// </summary>
        public TwilioPhoneNumber(int id, int accountId, string phoneSid, string accountSid, int status, TwilioNumberType type, TwilioNumberGreetingType greetingType, int greetingRenderTypeId, int greetingId, string twilioNumber, string forwardedNumber, string areaCode, int stateId, string stateName, int leadSourceId, string leadSourceName, string subSourceName, int locationId, string locationName, bool isWhisperOn, bool isGreetingOn, bool isRecordingOn, string customGreetingText, int customGreetingFileId, string customGreetingMP3, string customWhisperText, int deletedById, string deletedBy, DateTime deletedTimeStamp, DateTime createDate,int referrerId,string referrerName)
        {
            this.AccountId = accountId;
            this.Id = id;
            this.PhoneSID = phoneSid;
            this.AccountSID = accountSid;
            this.Status = status;
            this.NumberType = type;
            this.TwilioNumber = twilioNumber;
            this.ForwardedNumber = forwardedNumber;
            this.AreaCode = areaCode;
            this.StateId = stateId;
            this.StateName = stateName;
            this.LeadSourceId = leadSourceId;
            this.LeadSourceName = leadSourceName;
            this.SubSourceName = subSourceName;
            this.LocationId = locationId;
            this.LocationName = locationName;
            this.IsWhisperOn = isWhisperOn;
            this.IsGreetingOn = isGreetingOn;
            this.IsRecordingOn = isRecordingOn;
            this.GreetingId = greetingId;
            this.GreetingType = greetingType;
            this.GreetingRenderTypeId = greetingRenderTypeId;
            this.CustomGreetingText = customGreetingText;
            this.CustomWhisperText = customWhisperText;
            this.CustomGreetingFileId = customGreetingFileId;
            this.CustomGreetingMP3 = customGreetingMP3;
            this.DeletedBy = deletedBy;
            this.DeletedById = deletedById;
            this.DeletedTimeStamp = deletedTimeStamp;
            this.CreateDate = createDate;
            // The referrer parameters have the same names as the properties, so the "this." prefix
            // is what makes these lines assign the properties instead of the parameters.
            this.referrerId = referrerId;
            this.referrerName = referrerName;
        }

    }
}
