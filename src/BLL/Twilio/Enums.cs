/*
 * Numeric codes for SMS conversations, greetings, whispers, phone numbers and call outcomes, with
 * a separate state enum for each SMS conversation type.
 */
namespace PELVELIN.BLL.Twilio
{
	public enum SmsConversationTypes {
		Reminder = 1,
		Confirmation = 2,
		UserSent = 3
	}

	public enum SmsConversationState_Reminder
	{
		Pending = 0,
		VerifyLead = 1,
		Sent = 2
	}
	public enum SmsConversationState_Confirmation
	{
		Pending = 0,
		VerifyLead = 1,
		Sent = 2,
		Replied = 3
	}
	/// <summary>
	/// Sent is 1 here but 2 in the other two state enums, so a state value only has meaning
	/// alongside its conversation type.
	/// </summary>
	public enum SmsConversationState_UserSent
	{
		Pending = 0,
		Sent = 1
	}

	public enum TwilioGreetingType {
		Normal = 1,
		VoiceMessage = 2
	}

	public enum TwilioGreetingScheduleType {
		NoSchedule = 1,
		Scheduled = 2
	}

	public enum TwilioGreetingRenderType {
		Default = 1,
		MP3File = 2,
		Text = 3
	}

	public enum TwilioNumberGreetingType
	{
		Default = 1,
		MP3 = 2,
		Text = 3
	}

	public enum TwilioGreetingStatus {
		Active_Pending = 1,
		Deleted = 2
	}

	public enum TwilioNumberWhisperType
	{
		SayLeadSourceName = 1,
		SayCalledNumber = 2,
		SayCustom = 3
	}

	public enum TwilioNumberType {
		Local = 1,
		TollFree = 2
	}

	public enum TwilioNumberStatus {
		/// <summary>
		/// Active is 0, the default value, so an unset status reads as Active.
		/// </summary>
		Active = 0,
		Pending = 1,
		Deleted = 2
	}

	public enum TwilioWhisperTypes {
		Custom = 0,
		Default = 1
	}

	public enum TwilioPhoneCallStatus {
		InProgress = 0,
		Answered = 1,
		NoAnswer = 2,
		LeftVoiceMail = 3, 
		BusyLine = 4,
		Completed = 5,
		HangUp = 6,
		Failure = 7
	}

	/// <summary>
	/// Same names and values as TwilioNumberType, but a distinct type, so converting between them
	/// needs a cast.
	/// </summary>
	public enum TwilioPhoneNumberTypes {
		Local = 1, 
		TollFree = 2
	}
}
