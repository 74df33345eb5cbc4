/*
 * SMS message kinds numbered 16 to 21, so the default zero matches no member.
 */
namespace PELVELIN.DAL
{
    public enum SmsMessageType
    {
		ApptConfirmationNotice = 16,
		LeadPostedNotice = 17,
		PtReminder = 18,
		LeadRescheduleNotice = 19,
		PtTextResponse = 20,
		ApptConfirmationVoiceNotice = 21
    }
}
