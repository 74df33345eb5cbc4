using System;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Holder for a to/from phone pair, with who added it and when.
    /// </summary>
    public class TwilioContainer
    {


        #region Properties
        private string toPhone;
        public string ToPhone
        {
            get { return toPhone; }
            set { toPhone = value; }
        }
        private string fromPhone;
        public string FromPhone
        {
            get { return fromPhone; }
            set { fromPhone = value; }
        }

        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private DateTime addedDate;
        public DateTime AddedDate
        {
            get { return addedDate; }
            set { addedDate = value; }
        }

        private int addedBy;
        public int AddedBy
        {
            get { return addedBy; }
            set { addedBy = value; }
        }
        #endregion

        public TwilioContainer()
        {

        }

        /// <summary>
        /// Assigns each argument to its matching property, with no validation.
        /// </summary>
        public TwilioContainer(int id, string toPhone, string fromPhone, DateTime addedDate, int addedBy)
        {
            Id = id;
            ToPhone = toPhone;
            FromPhone = fromPhone;
            AddedDate = addedDate;
            AddedBy = addedBy;
        }
    }

    /// <summary>
    /// Contains all properties of a Twilio phone number
    /// </summary>
    public class TwilioPhoneNumberContainer
    {
        /// <summary>
        /// Returns the ID value of the phone number
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Returns value of the account Id
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Returns the phone SID
        /// </summary>
        public string PhoneSID { get; set; }

        /// <summary>
        /// Returns the account SID
        /// </summary>
        public string AccountSID { get; set; }

        /// <summary>
        /// Returns the current status of the phone number
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Returns the phone number type
        /// </summary>
        public int NumberTypeId { get; set; }

        /// <summary>
        /// Returns the greeting ID
        /// </summary>
        public int GreetingId { get; set; }

        /// <summary>
        /// Returns the greeting type ID
        /// </summary>
        public int GreetingTypeId { get; set; }

        /// <summary>
        /// Returns the greeting render type
        /// </summary>
        public int GreetingRenderTypeId { get; set; }

        /// <summary>
        /// Returns the phone number value
        /// </summary>
        public string TwilioNumber { get; set; }

        /// <summary>
        /// Returns the forwarding number
        /// </summary>
        public string ForwardedNumber { get; set; }

        /// <summary>
        /// Returns the area code associated with the number
        /// </summary>
        public string AreaCode { get; set; }

        /// <summary>
        /// Retursn the state ID associated with the area code
        /// </summary>
        public int StateId { get; set; }

        /// <summary>
        /// Returns the state name associated with the area code
        /// </summary>
        public string StateName { get; set; }

        /// <summary>
        /// Returns the lead source ID associated with the phone number
        /// </summary>
        public int LeadSourceId { get; set; }

        /// <summary>
        /// Returns the lead source name
        /// </summary>
        public string LeadSourceName { get; set; }

        /// <summary>
        /// Returns the sub source name
        /// </summary>
        public string SubSourceName { get; set; }

        /// <summary>
        /// Returns the location id
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// Returns the location name
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// Returns whether or not whisper is On for the number
        /// </summary>
        public bool IsWhisperOn { get; set; }

        /// <summary>
        /// Returns whether or not greeting is On for the number
        /// </summary>
        public bool IsGreetingOn { get; set; }

        /// <summary>
        /// Returns whether or not recording is On for the number
        /// </summary>
        public bool IsRecordingOn { get; set; }

        /// <summary>
        /// Returns the greeting text
        /// </summary>
        public string CustomGreetingText { get; set; }

        /// <summary>
        /// Returns the greeting file ID
        /// </summary>
        public int CustomGreetingFileId { get; set; }

        /// <summary>
        /// Returns the MP3 file URL
        /// </summary>
        public string CustomGreetingMP3 { get; set; }

        /// <summary>
        /// Returns the whisper text
        /// </summary>
        public string CustomWhisperText { get; set; }

        /// <summary>
        /// Returns the ID of the user who deleted the number (if applicable)
        /// </summary>
        public int DeletedById { get; set; }

        /// <summary>
        /// Returns the name of the user who deleted the number (if applicable)
        /// </summary>
        public string DeletedBy { get; set; }

        /// <summary>
        /// Returns the timestamp for when the number was deleted (if applicable)
        /// </summary>
        public DateTime DeletedTimeStamp { get; set; }

        /// <summary>
        /// Returns the timestamp for when the number was created
        /// </summary>
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// These three properties use lower-case names. Only the summary constructor sets them; the
        /// base constructor leaves them at their defaults.
        /// </summary>
        public int referrerId { get; set; }
        public string referrerName { get; set; }
        public bool isEnableText { get; set; }

        public TwilioPhoneNumberContainer() { }

        /// <summary>
        /// The parameter order differs from the property order: greetingTypeId comes before
        /// greetingId, and renderTypeId is third of the greeting values. Positional callers must
        /// follow this order. The referrer and text properties are not set here.
        /// </summary>
        public TwilioPhoneNumberContainer(int id, int accountId, string phoneSid, string accountSid, int status, int phoneNumberTypeId, int greetingTypeId, int greetingId, int renderTypeId, string twilioNumber, string forwardedNumber, string areaCode, int stateId, string stateName, int leadSourceId, string leadSourceName, string subSourceName, int locationId, string locationName, bool isWhisperOn, bool isGreetingOn, bool isRecordingOn, string customGreetingText, int customGreetingFileId, string customGreetingMP3, string customWhisperText, int deletedById, string deletedBy, DateTime deletedTimeStamp, DateTime createDate)
        {
            AccountId = accountId;
            Id = id;
            PhoneSID = phoneSid;
            AccountSID = accountSid;
            Status = status;
            NumberTypeId = phoneNumberTypeId;
            TwilioNumber = twilioNumber;
            ForwardedNumber = forwardedNumber;
            AreaCode = areaCode;
            StateId = stateId;
            StateName = stateName;
            LeadSourceId = leadSourceId;
            LeadSourceName = leadSourceName;
            SubSourceName = subSourceName;
            LocationId = locationId;
            LocationName = locationName;
            IsWhisperOn = isWhisperOn;
            IsGreetingOn = isGreetingOn;
            IsRecordingOn = isRecordingOn;
            GreetingId = greetingId;
            GreetingTypeId = greetingTypeId;
            GreetingRenderTypeId = renderTypeId;
            CustomGreetingText = customGreetingText;
            CustomWhisperText = customWhisperText;
            CustomGreetingFileId = customGreetingFileId;
            CustomGreetingMP3 = customGreetingMP3;
            DeletedBy = deletedBy;
            DeletedById = deletedById;
            DeletedTimeStamp = deletedTimeStamp;
            CreateDate = createDate;            
        }
    }

    /// <summary>
    /// Contains summary information of a Twilio phone number - API table output 
    /// </summary>
    public class TwilioPhoneNumberSummaryContainer : TwilioPhoneNumberContainer
    {
        /// <summary>
        /// Returns the total count of records in the returned dataset
        /// </summary>
        public int TotalCount { get; set; }

        public TwilioPhoneNumberSummaryContainer() { }

        /// <summary>
        /// Unlike the base constructor, this one takes no render type and no greeting file id.
        /// GreetingRenderTypeId and CustomGreetingFileId therefore stay 0, and a caller needing
        /// them must set them afterwards.
        /// </summary>
        public TwilioPhoneNumberSummaryContainer(int id, int accountId, string phoneSid, string accountSid, int status, int phoneNumberTypeId, int greetingTypeId, int greetingId, string twilioNumber, string forwardedNumber, string areaCode, int stateId, string stateName, int leadSourceId, string leadSourceName, string subSourceName, int locationId, string locationName, bool isWhisperOn, bool isGreetingOn, bool isRecordingOn, string customGreetingText, string customGreetingMP3, string customWhisperText, int deletedById, string deletedBy, DateTime deletedTimeStamp, DateTime createDate, int totalCount, int referrerId, string referrerName, bool enableText)
        {
            AccountId = accountId;
            Id = id;
            PhoneSID = phoneSid;
            AccountSID = accountSid;
            Status = status;
            NumberTypeId = phoneNumberTypeId;
            TwilioNumber = twilioNumber;
            ForwardedNumber = forwardedNumber;
            AreaCode = areaCode;
            StateId = stateId;
            StateName = stateName;
            LeadSourceId = leadSourceId;
            LeadSourceName = leadSourceName;
            SubSourceName = subSourceName;
            LocationId = locationId;
            LocationName = locationName;
            IsWhisperOn = isWhisperOn;
            IsGreetingOn = isGreetingOn;
            IsRecordingOn = isRecordingOn;
            GreetingId = greetingId;
            GreetingTypeId = greetingTypeId;
            CustomGreetingText = customGreetingText;
            CustomWhisperText = customWhisperText;
            CustomGreetingMP3 = customGreetingMP3;
            DeletedBy = deletedBy;
            DeletedById = deletedById;
            DeletedTimeStamp = deletedTimeStamp;
            CreateDate = createDate;
            TotalCount = totalCount;
            // The this. prefix sets the inherited lower-case properties, since their names match
            // the parameters.
            this.referrerId = referrerId;
            this.referrerName = referrerName;
            this.isEnableText = enableText;

        }
    }

    /// <summary>
    /// Contains all properties of a Twilio Call summary
    /// </summary>
    public class TwilioPhoneCallContainer
    {
        /// <summary>
        /// Unique ID for the call
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// ID of the lead
        /// </summary>
        public long LeadId { get; set; }

        /// <summary>
        /// ID of the rep
        /// </summary>
        public int RepId { get; set; }

        /// <summary>
        /// ID of the activity created as a result of the call
        /// </summary>
        public int ActivityId { get; set; }

        /// <summary>
        /// To Number
        /// </summary>
        public string ToNumber { get; set; }

        /// <summary>
        /// From Number
        /// </summary>
        public string FromNumber { get; set; }

        /// <summary>
        /// Phone SID
        /// </summary>
        public string PhoneSID { get; set; }

        /// <summary>
        /// Call SID
        /// </summary>
        public string CallSID { get; set; }
        
        /// <summary>
        /// Recording SID
        /// </summary>
        public string RecordingSID { get; set; }

        /// <summary>
        /// Duration of the call
        /// </summary>
        public int CallDuration { get; set; }

        /// <summary>
        /// Seconds Charged per call interval
        /// </summary>
        public int CallSecondsCharged { get; set; }

        /// <summary>
        /// Call Comments
        /// </summary>
        public string CallComments { get; set; }

        /// <summary>
        /// Lead Name
        /// </summary>
        public string LeadFirstName { get; set; }
        public string LeadLastName { get; set; }

        /// <summary>
        /// Rep Name
        /// </summary>
        public string RepFirstName { get; set; }

        /// <summary>
        /// Rep Name
        /// </summary>
        public string RepLastName { get; set; }

        /// <summary>
        /// ID of the Lead Source
        /// </summary>
        public int LeadSourceId { get; set; }

        /// <summary>
        /// String value of the Lead Source
        /// </summary>
        public string LeadSourceName { get; set; }

        /// <summary>
        /// Status to indicate if it is an inbound or outbound call
        /// </summary>
        public int CallType { get; set; }

        /// <summary>
        /// Status on whether or not the call was finished
        /// </summary>
        public int ContactStatus { get; set; }

        /// <summary>
        /// Status text on whether or not the call was unfinished or finished
        /// </summary>
        public string ContactStatusText { get; set; }

        /// <summary>
        /// URL to Recording MP3 file
        /// </summary>
        public string RecordingUrl { get; set; }

        /// <summary>
        /// Timestamp the call was made
        /// </summary>
        public DateTime TimeStamp { get; set; }

        public TwilioPhoneCallContainer() { }
    }

    /// <summary>
    /// Call Summary container with Aggregate data 
    /// </summary>
    public class TwilioAccountMetricsContainer
    {
        /// <summary>
        /// Start Date range
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// End Date Range
        /// </summary>
        public DateTime EndDate { get; set; }
                
        /// <summary>
        /// Account ID
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Total Phone number count
        /// </summary>
        public int PhoneNumber_TotalCount 
        { 
            // Derived from two counts and has no setter, so it always equals active plus
            // remaining. For example, 3 active and 2 remaining gives 5.
            get 
            {
                return PhoneNumber_ActiveCount + PhoneNumber_RemainingCount;
            }
        }

        /// <summary>
        /// Number of active phone numbers associated with the account
        /// </summary>
        public int PhoneNumber_ActiveCount { get; set; }

        /// <summary>
        /// Total Number of available phone numbers associated with the account
        /// </summary>
        public int PhoneNumber_RemainingCount { get; set; }

        /// <summary>
        /// Total Call count during the time frame
        /// </summary>
        public int CallCount { get; set; }

        /// <summary>
        /// Total Unique calls during the time frame
        /// </summary>
        public int UniqueCalls { get; set; }

        /// <summary>
        /// Total monthly free minutes
        /// </summary>
        public int CallMinutes_MonthlyFreeMinutes { get; set; }

        /// <summary>
        /// Total Minutes used so far during the current month (including the free minutes)
        /// </summary>
        public int CallMinutes_UsedCount { get; set; }

        /// <summary>
        /// Minutes left including the costs
        /// </summary>
        public int CallMinutes_RemainingCount { get; set; }

        /// <summary>
        /// Total Seconds divided by total number of calls
        /// </summary>
        public double AverageCallMinutes { get; set; }

        /// <summary>
        /// Total Seconds divided by total number of unique calls
        /// </summary>
        public double AverageCallPerLead { get; set; }

        /// <summary>
        /// Total estimated cost divided by total number of calls
        /// </summary>
        public double AverageCostPerMinute { get; set; }

        /// <summary>
        /// Total estimated costs 
        /// </summary>
        public double CostPerMinute { get; set; }


        public TwilioAccountMetricsContainer() { }
    }

    /// <summary>
    /// Call Summary container with source data 
    /// </summary>
    public class TwilioLeadSourceMetricsContainer
    {
        /// <summary>
        /// Start Date range
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// End Date Range
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// LeadSource ID
        /// </summary>
        public int LeadSourceId { get; set; }

        /// <summary>
        /// LeadSource Name
        /// </summary>
        public string LeadSourceName { get; set; }

        /// <summary>
        /// Comma delimited list of phone numbers associated with the leadsource
        /// </summary>
        public string LeadSource_PhoneNumbers { get; set; }

        /// <summary>
        /// Total Call count during the time frame
        /// </summary>
        public int CallCount { get; set; }

        /// <summary>
        /// Total Seconds being charged
        /// </summary>
        public int SecondCount { get; set; }

        /// <summary>
        /// Average Call time
        /// </summary>
        public double AverageCallDuration { get; set; }

        /// <summary>
        /// The phone numbers for a lead source are held as one comma-delimited string, not as a
        /// collection.
        /// </summary>
        public TwilioLeadSourceMetricsContainer() { }
    }

     /// <summary>
    /// Call Summary container with Unique and Calls for each lead source
    /// </summary>
    public class TwilioLeadSourceUniqueMetricsContainer : TwilioLeadSourceMetricsContainer
    {
        /// <summary>
        /// Unique calls for the lead source
        /// </summary>
        public int UniqueCallCount { get; set; }

        /// <summary>
        /// Adds the unique call count to the per-lead-source metrics.
        /// </summary>
        public TwilioLeadSourceUniqueMetricsContainer() { }
    }

    /// <summary>
    /// Contains all properties of a Twilio Call Details
    /// </summary>
    public class TwilioCallDetailsContainer
    {
        /// <summary>
        /// Unique ID for the call
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// ID of the lead
        /// </summary>
        public long LeadId { get; set; }
        
        /// <summary>
        /// Call SID
        /// </summary>
        public string CallSID { get; set; }

        /// <summary>
        /// Recording SID
        /// </summary>
        public string RecordingSID { get; set; }

        /// <summary>
        /// Duration of the call
        /// </summary>
        public int CallDuration { get; set; }

        /// <summary>
        /// Seconds Charged per call interval
        /// </summary>
        public int CallSecondsCharged { get; set; }

        /// <summary>
        /// Lead Name
        /// </summary>
        public string LeadFirstName { get; set; }

        /// <summary>
        /// Lead Name
        /// </summary>
        public string LeadLastName { get; set; }

        /// <summary>
        /// ID of the Lead Source
        /// </summary>
        public int LeadSourceId { get; set; }

        /// <summary>
        /// String value of the Lead Source
        /// </summary>
        public string LeadSourceName { get; set; }

        /// <summary>
        /// Status of the lead
        /// </summary>
        public int LeadStatus { get; set; }

        /// <summary>
        /// Timestamp the call was made
        /// </summary>
        public DateTime TimeStamp { get; set; }

        public TwilioCallDetailsContainer() { }
    }

    /// <summary>
    /// Contains all properties of a Twilio Greeting
    /// </summary>
    public class TwilioGreetingContainer
    {
        /// <summary>
        /// Greeting ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Account ID to associate with the greeting
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Boolean to determine if greeting is active
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// ID of schedule type
        /// </summary>
        public int ScheduleType { get; set; }

        /// <summary>
        /// ID of the greeting type
        /// </summary>
        public int GreetingType { get; set; }

        /// <summary>
        /// ID of the render type
        /// </summary>
        public int RenderType { get; set; }

        /// <summary>
        /// Status of the greeting
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// ID of the mp3 file
        /// </summary>
        public int FileId { get; set; }

        /// <summary>
        /// File Name of the mp3 file
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Relative path name of the mp3 file
        /// </summary>
        public string RelativePath { get; set; }

        /// <summary>
        /// Phone number associated with the greeting
        /// </summary>
        public string NumberAssociated { get; set; }

        /// <summary>
        /// Number(s) associated with the greeting
        /// </summary>
        public int NumbersAssociated { get; set; }

        /// <summary>
        /// Greeting text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Sunday on time for business hours greeting
        /// </summary>
        public string Sunday_OnTime { get; set; }

        /// <summary>
        /// Sunday off time for business hours greeting
        /// </summary>
        public string Sunday_OffTime { get; set; }

        /// <summary>
        /// Monday on time for business hours greeting
        /// </summary>
        public string Monday_OnTime { get; set; }

        /// <summary>
        /// Monday off time for business hours greeting
        /// </summary>
        public string Monday_OffTime { get; set; }

        /// <summary>
        /// Tuesday on time for business hours greeting
        /// </summary>
        public string Tuesday_OnTime { get; set; }

        /// <summary>
        /// Tuesday off time for business hours greeting
        /// </summary>
        public string Tuesday_OffTime { get; set; }

        /// <summary>
        /// Wednesday on time for business hours greeting
        /// </summary>
        public string Wednesday_OnTime { get; set; }

        /// <summary>
        /// Wednesday off time for business hours greeting
        /// </summary>
        public string Wednesday_OffTime { get; set; }

        /// <summary>
        /// Thursday on time for business hours greeting
        /// </summary>
        public string Thursday_OnTime { get; set; }

        /// <summary>
        /// Thursday off time for business hours greeting
        /// </summary>
        public string Thursday_OffTime { get; set; }

        /// <summary>
        /// Friday on time for business hours greeting
        /// </summary>
        public string Friday_OnTime { get; set; }

        /// <summary>
        /// Friday off time for business hours greeting
        /// </summary>
        public string Friday_OffTime { get; set; }

        /// <summary>
        /// Saturday on time for business hours greeting
        /// </summary>
        public string Saturday_OnTime { get; set; }

        /// <summary>
        /// Saturday off time for business hours greeting
        /// </summary>
        public string Saturday_OffTime { get; set; }

        /// <summary>
        /// Returns the total count of records in the returned dataset
        /// </summary>
        public int TotalCount { get; set; }

        public TwilioGreetingContainer() { }
    }

    /// <summary>
    /// Contains details of a Twilio Greeting
    /// </summary>
    public class TwilioGreetingDetailsContainer
    {
        /// <summary>
        /// Greeting ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Account Id
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Returns relative file url for media .mp3 file
        /// </summary>
        public string RelativeFileUrl { get; set; }

        /// <summary>
        /// Returns relative file path for media .mp3 file
        /// </summary>
        public string RelativeFilePath { get; set; }

        /// <summary>
        /// Returns render type id of the greeting
        /// </summary>
        public int RenderTypeId { get; set; }

        /// <summary>
        /// Returns file name for mp3 file
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Returns file id for mp3 file
        /// </summary>
        public int FileId { get; set; }

        /// <summary>
        /// Returns absolute file url for media .mp3 file
        /// </summary>
        public string AbsoluteFileUrl { get; set; }

        /// <summary>
        /// Returns speech text to be rendered to mp3
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Returns display name
        /// </summary>
        public string DisplayName { get; set; }

        public TwilioGreetingDetailsContainer() { }
    }

    /// <summary>
    /// Container for managing TwilioSmsSession information.
    /// </summary>
    public class TwilioSmsSessionContainer
    {
        /// <summary>
        /// Gets or sets Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets Lead id.
        /// </summary>
        public long LeadId { get; set; }

        /// <summary>
        /// Gets or sets AppointmentId.
        /// </summary>
        public long AppointmentId { get; set; }

        /// <summary>
        /// Gets or sets ActivityId.
        /// </summary>
        public long ActivityId { get; set; }

        /// <summary>
        /// Gets or sets ActivityTypeId.
        /// </summary>
        public int ActivityTypeId { get; set; }

        /// <summary>
        /// Gets or sets appointment start time.
        /// </summary>
        public DateTime AppointmentStartTime { get; set; }

        /// <summary>
        /// Gets or sets Account name.
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets Account id.
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Gets or sets Lead full name.
        /// </summary>
        public string LeadFullName { get; set; }

        /// <summary>
        /// Gets or sets Phone number of the Lead.
        /// </summary>
        public string ToPhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the sending phone number.
        /// </summary>
        public string FromPhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets SMS conversation type.
        /// </summary>
        public int SmsConversationType { get; set; }

        /// <summary>
        /// Gets or sets Conversation state.
        /// </summary>
        public int ConversationState { get; set; }
    }

    /// <summary>
    /// Container for managing Test Lead Secreen information.
    /// </summary>
    public class TLSTestContainer
    {
        /// <summary>
        /// Gets or sets Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets LeadId.
        /// </summary>
        public long LeadId { get; set; }

        /// <summary>
        /// Gets or sets Successful.
        /// </summary>
        public bool Successful { get; set; }

        /// <summary>
        /// Gets or sets Message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets Location.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets TimeStamp.
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Gets or sets TotalCount.
        /// </summary>        
        public long TotalCount { get; set; }
    }

}
