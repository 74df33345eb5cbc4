/*
 * Holds one filter of a campaign view together with its list of values, which is null until
 * assigned. TypeName maps TypeId 1 to 4 to Age Range, Lead Status, Patient Status and Procedures.
 */
using System.Collections.Generic;

namespace PELVELIN.DAL
{
	public class CampaignViewFilterContainer
	{
		public long FilterId { get; set; }

		public int ViewId { get; set; }

		public int TypeId { get; set; }

		/// <summary>
		/// Any TypeId outside 1 to 4, including 0, reads Patient Gender.
		/// </summary>
		public string TypeName
		{
			get
			{
				string name = "Patient Gender";

				switch (this.TypeId)
				{
					case 1:
						name = "Age Range";
						break;
					case 2:
						name = "By Lead Status";
						break;
					case 3:
						name = "By Patient Status";
						break;
					case 4:
						name = "By Procedures";
						break;
					default:
						name = "Patient Gender";
						break;
				}

				return name;
			}
		}

		public List<CampaignViewFilterValueContainer> Values { get; set; }

		public int StatusId { get; set; }
	}
}
