/*
 * Holds one row of a campaign list, with its sent and total communication counts and activation
 * date. It turns StatusId and TypeId into display text, using its own tables for both.
 */
namespace PELVELIN.DAL
{
	public class CampaignListItemContainer
	{
		public int CampaignId { get; set; }

		public string Name { get; set; }

		public int StatusId { get; set; }

		/// <summary>
		/// StatusId 0 and unlisted values read Pending. Code 1 reads Active here, while
		/// CampaignContainer.StatusName shows Live for the same code.
		/// </summary>
		public string Status
		{
			get
			{
				string statusValue = "Pending";

				switch (this.StatusId)
				{
					case 0:
						statusValue = "Pending";
						break;
					case 1:
						statusValue = "Active";
						break;
					case 2:
						statusValue = "Testing";
						break;
					case 3:
						statusValue = "Deleted";
						break;
					default:
						statusValue = "Pending";
						break;
				}

				return statusValue;
			}
		}

		public int TypeId { get; set; }

		/// <summary>
		/// Uses its own TypeId numbering from 1 to 13. Codes 1 and 7 both read Procedural, and so
		/// do 0 and any value above 13. For example, TypeId 3 gives Pre-Consultation here but
		/// Birthdays in CampaignContainer.
		/// </summary>
		public string TypeName
		{
			get
			{
				string typeValue = "Procedural";

				switch (this.TypeId)
				{
					case 1:
						typeValue = "Procedural";
						break;
					case 2:
						typeValue = "Recall";
						break;
					case 3:
						typeValue = "Pre-Consultation";
						break;
					case 4:
						typeValue = "Post Consultation";
						break;
					case 5:
						typeValue = "Pre Op";
						break;
					case 6:
						typeValue = "Post Op";
						break;
					case 7:
						typeValue = "Procedural";
						break;
					case 8:
						typeValue = "Newletter";
						break;
					case 9:
						typeValue = "Birthdays";
						break;
					case 10:
						typeValue = "Confirmations (not used)";
						break;
					case 11:
						typeValue = "Reminders (not used)";
						break;
					case 12:
						typeValue = "Feedback (not used)";
						break;
					case 13:
						typeValue = "Blast";
						break;
					default:
						typeValue = "Procedural";
						break;
				}

				return typeValue;
			}
		}

		public int NumOfSentComms { get; set; }

		public int NumOfComms { get; set; }

		public System.DateTime CreateDate { get; set; }

		public System.DateTime ActivatedDate { get; set; }
	}
}
