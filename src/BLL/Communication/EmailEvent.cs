/*
 * Holds one email event record as plain properties and derives two display names from the numeric
 * Status and EventTypeId codes; both name properties ignore any value assigned to them.
 */
using System;

namespace PELVELIN.BLL.Communication
{
	public class EmailEvent
	{
		public long EventId { get; set; }
		public int AccountId { get; set; }
		public long LeadId { get; set; }

		public int CampaignId { get; set; }
		public int CampaignItemId { get; set; }
		public long EmailId { get; set; }
		
		public int EventTypeId { get; set; }
		public string SendGridId { get; set; }

		public string EmailAddress { get; set; }
		public string Reason { get; set; }
		public string UserAgent { get; set; }
		public string Ip { get; set; }
		public string Type { get; set; }
		public string Url { get; set; }
		
		public int Status { get; set; }
		/// <summary>
		/// Unlisted codes fall through to the initial "Pending", so Status 5 reads the same as
		/// Status 0.
		/// </summary>
		public string StatusName
		{
			get
			{
				string name = "Pending";
				switch (Status)
				{
					case 0:
						name = "Pending";
						break;
					case 1:
						name = "Process";
						break;
					case 2:
						name = "Error";
						break;
					default:
						break;
				}
				return name;
			}
			set { }
		}
		/// <summary>
		/// Codes outside 0 to 4 read "Unknown", as for EventTypeId 7, while code 0 reads "Pending".
		/// </summary>
		public string EventTypeName
		{
			get
			{
				string name = "Unknown";
				switch (EventTypeId)
				{
					case 0:
						name = "Pending";
						break;
					case 1:
						name = "Opened";
						break;
					case 2:
						name = "Clicked";
						break;
					case 3:
						name = "Bounced";
						break;
					case 4:
						name = "Marked SPAM";
						break;
					default:
						break;
				}
				return name;
			}
			set { }
		}

		public DateTime TimeStamp { get; set; }
		/// <summary>
		/// Nullable, unlike TimeStamp, so an event can exist with no processed time.
		/// </summary>
		public DateTime? ProcessedTimeStamp { get; set; }
	}
}
