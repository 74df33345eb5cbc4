/*
 * Holds one campaign's stored fields and turns its numeric codes into display text: TypeName and
 * TypeDescription read TypeId, and StatusName reads StatusId. None of the derived properties has a
 * setter, so their text changes only when the code changes. Any code outside the listed cases
 * falls back to the default text. IsValid and ExceptionMessage carry a validity flag and an error
 * text alongside the data.
 */
namespace PELVELIN.DAL
{
	public class CampaignContainer
	{
		public int CampaignId { get; set; }

		public int ViewId { get; set; }

		public int AccountId { get; set; }

		public string AccountName { get; set; }

		public int TypeId { get; set; }

		/// <summary>
		/// TypeId 1 to 6 each have their own label, while 0, negatives and anything above 6 give
		/// Procedural. This numbering differs from CampaignListItemContainer, so the same TypeId
		/// can read differently there: TypeId 2, for example, reads Recall in that class.
		/// </summary>
		public string TypeName
		{
			get
			{
				string name = "Procedural";

				switch (this.TypeId)
				{
					case 1:
						name = "Recall";
						break;
					case 2:
						name = "Newletter";
						break;
					case 3:
						name = "Birthdays";
						break;
					case 4:
						name = "Confirmations (not used)";
						break;
					case 5:
						name = "Reminders (not used)";
						break;
					case 6:
						name = "Feedback (not used)";
						break;
					default:
						name = "Procedural";
						break;
				}

				return name;
			}
		}

		/// <summary>
		/// Follows the same TypeId cases as TypeName. Cases 4, 5 and 6 return identical text, and
		/// the default text is also the starting value, so any unlisted code describes a Procedural
		/// campaign.
		/// </summary>
		public string TypeDescription
		{
			get
			{
				string description = "This campaign type markets to the Leads that are interested in a particular procedure, but has not scheduled yet.  It will begin upon the lead being entered into the account with the procedure selected and ends once the Patient Schedules for a Consultation/Procedure.";

				switch (this.TypeId)
				{
					case 1:
						description = "This type of Campaign sends out reminders of routine procedures.";
						break;
					case 2:
						description = "Newletter";
						break;
					case 3:
						description = "This type of Campaign targets Patients who have a Birthday today or X days in the future.";
						break;
					case 4:
						description = "(not used directly in this system) Allows you to configure a set of Communications before the Appointment";
						break;
					case 5:
						description = "(not used directly in this system) Allows you to configure a set of Communications before the Appointment";
						break;
					case 6:
						description = "(not used directly in this system) Allows you to configure a set of Communications before the Appointment";
						break;
					default:
						description = "This campaign type markets to the Leads that are interested in a particular procedure, but has not scheduled yet.  It will begin upon the lead being entered into the account with the procedure selected and ends once the Patient Schedules for a Consultation/Procedure.";
						break;
				}

				return description;
			}
		}

		public string Name { get; set; }

		public string Description { get; set; }

		public int CreatedById { get; set; }

		public string CreatedBy { get; set; }

		public int StatusId { get; set; }

		/// <summary>
		/// StatusId 0 and any unlisted value both read Pending. For example, StatusId 7 gives
		/// Pending rather than an error.
		/// </summary>
		public string StatusName
		{
			get
			{
				string name = "Pending";

				switch (this.StatusId)
				{
					case 0:
						name = "Pending";
						break;
					case 1:
						name = "Live";
						break;
					case 2:
						name = "Testing (logs communications)";
						break;
					case 3:
						name = "Deleted";
						break;
					default:
						name = "Pending";
						break;
				}

				return name;
			}
		}

		public int TotalMessageCount { get; set; }

		public System.DateTime CreateDate { get; set; }

		public int TotalCount { get; set; }

		public int UserId { get; set; }

		public bool IsValid { get; set; }

		public string ExceptionMessage { get; set; }

		public bool IsDefault { get; set; }

		public bool OverrideEndCriteria { get; set; }
		
		public System.DateTime LastDate { get; set; }
	}
}
