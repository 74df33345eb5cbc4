/*
 * Ties an account's mapping text to an appointment type id and derives a display name from it.
 */
using System.Web.UI.WebControls.WebParts;

namespace PELVELIN.DAL
{
	public class AppointmentTypeMappingContainer
	{
		public int Id { get; set; }
		public int AccountId { get; set; }
		public string Mapping { get; set; }
		public int AppointmentTypeId { get; set; }

		public string AppointmentType
		{
			get
			{
				// Uses the same labels for 0 to 7 as the other type mappings, plus 8 as "Minor
				// Procedure". An id of 9 falls back to "Consult".
				switch (this.AppointmentTypeId)
				{
					case 0:
						return "Unknown";
					case 1:
						return "Surgery";
					case 2:
						return "Consult";
					case 3:
						return "Office Visit";
					case 4:
						return "Follow Up";
					case 5:
						return "Pre-Op";
					case 6:
						return "Post-Op";
					case 7:
						return "Non-Patient";
					case 8:
						return "Minor Procedure";
				}
				return "Consult";
			}
		}
	}
}
