/*
 * Declares the integer codes used for account types, EMR systems, account statuses, lead creation
 * choices, custom message kinds and appointment communication preference, config and parent ids.
 * Each member has an explicit number. Placeholder members fill gaps so that every named value
 * keeps its number.
 */
using PELVELIN.DAL;

namespace PELVELIN.BLL.Account
{
	/// <summary>
	/// There is no zero member, so default(AccountType) is 0 and has no name.
	/// </summary>
	public enum AccountType
	{
        DoctorMedicalPractice = 1,
        DirectorySite = 2,
        DirectorySite_Reseller = 3,
        PracticeManagement = 4,
        PracticeManagement_Reseller = 5,
        Miscellaneous = 6,
        CallCenter = 7,
        PhoneCallManagement = 8
	}

    /// <summary>
    /// Numbers 0 through 16. The EMRName properties in AccountBase.cs give text for only some of
    /// these.
    /// </summary>
    public enum EMRTypes
    {
        Independent = 0,
        PatientNOW = 1,
        NexTech = 2,
        MediTabs = 3,
        ManagementPlus = 4,
        DrChrono_notUsed = 5,
        EyeDoc = 6,
        EdgeMed = 7,
        /// <summary>
        /// Pulls information directly via DrChrono API
        /// </summary>
        DrChronoAPI = 8,
        Centricity = 9,
        NexCloud = 10,
        NextGen = 11,
        PNCloud = 12,
        Symplast = 13,
        DrChrono = 14,
        PracticePlus = 15,
        SymplastAPI = 16
    }

    /// <summary>
    /// Values 1 through 9 match the cases in AccountMercury.StatusName; 0 has no case there.
    /// </summary>
    public enum AccountStatus
    {
        Pending = 0,
        Live = 1,
        Trial = 2,
        NotQualified = 3,
        FakeLead = 4,
        Unassigned = 5,
        Deactivated = 6,
        Delinquent = 7,
        Reconvert = 8,
        Delete = 9
    }

	public enum EMRLeadCreationPreferences
	{
		DoNotCreate = 1,
		Create = 2
	}

	/// <summary>
	/// Email kinds are 1 through 5 and text kinds are 6 through 12.
	/// </summary>
	public enum CustomMessageTypes
	{
		AppointmentConfirmation_Email = 1,
		AppointmentReminder_Email = 2,
		AppointmentScheduled_Email = 3,
		AppointmentRescheduled_Email = 4,
		AppointmentCanceled_Email = 5,

		AppointmentConfirmation_Text = 6,
		AppointmentConfirmation_Text_ReplyForRequestReschedule = 7,
		AppointmentReminder_Text = 8,
		AppointmentScheduled_Text = 9,
		AppointmentRescheduled_Text = 10,
		AppointmentCanceled_Text = 11,
		AppointmentConfirmation_Text_ReplyForApptConfirmed = 12
	}

    /// <summary>
    /// Gaps are filled by placeholder members so each named id keeps its number.
    /// Voice_AlternateTime follows as 16.
    /// </summary>
    public enum AppointmentCommunication_PreferenceIds
    {
        Unknown0 = 0,
        Text_DaysBefore = 1,
        Text_TimeToSend = 2,
        Text_HourOffset = 3,
        Text_AlternateTime = 4,
        Text_CutOffTime = 5,
        Email_DaysBefore = 6,
        NotUsed7 = 7,
        Email_TimeToSend = 8,
        Email_HourOffset = 9,
        Email_AlternateTime = 10,
        Email_CutOffTime = 11,
        Voice_DaysBefore = 12,
        Voice_TimeToSend = 13,
        Vpoce_HourOffset = 14,
        Voice_CutOffTime = 15
        , Voice_AlternateTime = 16
    }

    public enum AppointmentCommunication_Configs
    {
        Unknown0 = 0,
        Unknown1 = 1,
        Unknown2 = 2,
        Unknown3 = 3,
        FixedDate_Sms = 4,
        FluctuatingTime_Sms = 5,
        Unknown6 = 6,
        Unknown7 = 7,
        Unknown8 = 8,
        Unknown9 = 9,
        Unknown10 = 10,
        FixedDate_Email = 11,
        FluctuatingTime_Email = 12,
        Unknown13 = 13,
        Unknown14 = 14,
        FixedDate_Voice = 15,
        Unknown16 = 16
    }

    public enum AppointmentCommunication_ParentIds
    {
        Unknown0 = 0,
        Unknown1 = 1,
        Unknown2 = 2,
        Time_Sms_Sent = 3,
        Unknown4 = 4,
        Unknown5 = 5,
        Unknown6 = 6,
        Unknown7 = 7,
        Unknown8 = 8,
        Unknown9 = 9,
        Time_Email_Sent = 10,
        Unknown11 = 11,
        Unknown12 = 12, 
        Unknown13 = 13,
        Time_Voice_Sent = 14,
        Unknown15 = 15,
        Unknown16 = 16
    }
}
