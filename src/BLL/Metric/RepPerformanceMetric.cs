/*
 * Per-rep activity figures, such as leads managed and converted, appointments, calls, emails,
 * texts and average response minutes, built from DAL containers. ConvertFromList maps a whole
 * result set by calling ConvertFromContainer for each row.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
	public class RepPerformanceMetric
	{
		#region properties
		public int AccountId { get; set; }

		public int RepId { get; set; }

		public string RepFirstName { get; set; }

		public string RepLastName { get; set; }

		public int ManagedLeads { get; set; }

		public int ConvertedLeadCount { get; set; }

		public int AppointmentCount { get; set; }

		public int ResponseMinute_Avg { get; set; }

		public int CallsMade { get; set; }

		public int EmailsSent { get; set; }

		public int TotalCount { get; set; }

		public int TextSent { get; set; }

		#endregion

		#region public methods
		/// <summary>
		/// AccountId is set to 0 rather than read from the container; every other property is
		/// copied as is.
		/// </summary>
		public static RepPerformanceMetric ConvertFromContainer(RepPerformanceMetricContainer model)
		{
			return new RepPerformanceMetric
			{
				AccountId = 0,
				RepId = model.RepId,
				RepFirstName = model.RepFirstName,
				RepLastName = model.RepLastName,
				ManagedLeads = model.ManagedLeads,
				ConvertedLeadCount = model.ConvertedLeadCount,
				AppointmentCount = model.AppointmentCount,
				ResponseMinute_Avg = model.ResponseMinute_Avg,
				CallsMade = model.CallsMade,
				EmailsSent = model.EmailsSent,
				TotalCount = model.TotalCount,
				TextSent = model.TextSent
			};
		}

		/// <summary>
		/// Keeps the input order and returns an empty list for an empty input; a null list throws
		/// as soon as the foreach starts.
		/// </summary>
		public static List<RepPerformanceMetric> ConvertFromList(List<RepPerformanceMetricContainer> recordSet)
		{
			List<RepPerformanceMetric> objList = new List<RepPerformanceMetric>();
			foreach (RepPerformanceMetricContainer container in recordSet)
			{
				objList.Add(ConvertFromContainer(container));
			}
			return objList;
		}
		#endregion

	}
}
