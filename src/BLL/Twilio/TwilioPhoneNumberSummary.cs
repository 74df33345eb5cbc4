/*
 * Extends TwilioPhoneNumber with a TotalCount value stored per row. Its constructor fills most
 * inherited fields plus TotalCount and IsEnableText. It takes no greeting render type, sub-source
 * name or custom greeting file id, so GreetingRenderTypeId and CustomGreetingFileId stay 0 and
 * SubSourceName stays null on objects built with it. The base parameterless constructor runs first
 * and does nothing, so every value comes from these assignments. The inherited URL properties
 * still work because CustomGreetingMP3 is set.
 */
using System;
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio {
    public class TwilioPhoneNumberSummary : TwilioPhoneNumber
    {
      
        public int TotalCount { get; set; }
        public TwilioPhoneNumberSummary() { }
        /// <summary>
        /// Parameter order differs from the base constructor: totalCount, referrerId, referrerName
        /// and enableText come last, and there is no render-type or file-id slot, so arguments
        /// cannot be copied over by position between the two.
        /// </summary>
        public TwilioPhoneNumberSummary(int id, int accountId, string phoneSid, string accountSid, int status, TwilioNumberType type, TwilioNumberGreetingType greetingType, int greetingId, string twilioNumber, string forwardedNumber, string areaCode, int stateId, string stateName, int leadSourceId, string leadSourceName, int locationId, string locationName, bool isWhisperOn, bool isGreetingOn, bool isRecordingOn, string customGreetingText, string customGreetingMP3, string customWhisperText, int deletedById, string deletedBy, DateTime deletedTimeStamp, DateTime createDate,int totalCount,int referrerId,string referrerName,bool enableText)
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
            this.LocationId = locationId;
            this.LocationName = locationName;
            this.IsWhisperOn = isWhisperOn;
            this.IsGreetingOn = isGreetingOn;
            this.IsRecordingOn = isRecordingOn;
            this.GreetingId = greetingId;
            this.GreetingType = greetingType;
            this.CustomGreetingText = customGreetingText;
            this.CustomWhisperText = customWhisperText;
            this.CustomGreetingMP3 = customGreetingMP3;
            this.DeletedBy = deletedBy;
            this.DeletedById = deletedById;
            this.DeletedTimeStamp = deletedTimeStamp;
            this.CreateDate = createDate;
            this.TotalCount = totalCount;
            this.referrerId = referrerId;
            this.referrerName = referrerName;
            this.IsEnableText = enableText;
        }

    }
}
