/*
 * Holds one lead as a campaign sees it: contact details, lead source, assigned rep, doctor and
 * location with its address, one appointment with its procedure, type and status, and the contact
 * permissions.
 */
namespace PELVELIN.DAL
{
	public class CampaignLeadContainer
	{
		public long LeadId { get; set; }

		public int AccountId { get; set; }

		public System.DateTime LeadPosted { get; set; }

		public System.DateTime DateOfBirth { get; set; }

		public int LeadSourceId { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string EmailAddress { get; set; }

		public string HomePhone { get; set; }

		public string CellPhone { get; set; }

		public string LeadSourceName { get; set; }

		public int RepId { get; set; }

		public string RepName { get; set; }

		public int DoctorId { get; set; }

		public string DoctorName { get; set; }

		public int LocationId { get; set; }

		public string LocationName { get; set; }

		public string LocationAddress { get; set; }

		public string LocationCity { get; set; }

		public int LocationStateId { get; set; }

		public string LocationStateName { get; set; }

		public string LocationPostal { get; set; }

		public long AppointmentId { get; set; }

		public System.DateTime AppointmentStartTime { get; set; }

		public int ProcedureId { get; set; }

		public string ProcedureName { get; set; }

		public int AppointmentTypeId { get; set; }

		public int AppointmentStatus { get; set; }

		/// <summary>
		/// Consent is kept at two levels for each channel (email, text, voice): one general flag,
		/// plus separate marketing and transactional flags. Each flag is stored on its own, and
		/// nothing in this class combines them.
		/// </summary>
		public bool OkayToEmail { get; set; }

		public bool OkayToText { get; set; }

		public bool OkayToVoice { get; set; }

		public bool OkayToEmail_Marketing { get; set; }

		public bool OkayToEmail_Transactional { get; set; }

		public bool OkayToText_Marketing { get; set; }

		public bool OkayToText_Transactional { get; set; }

		public bool OkayToVoice_Marketing { get; set; }

		public bool OkayToVoice_Transactional { get; set; }
	}
}
