/*
 * Conversion counts for one user within one account over a date window, from total leads through
 * procedures, plus revenue. A protected converter fills it from the DAL container.
 */
using System;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
	public class UserConversionMetric
	{
		#region propertues
		public int UserId { get; set; }

		public string UserName { get; set; }

		public int Account { get; set; }

		public string AccountName { get; set; }

		public int TotalCount { get; set; }

		public int DisqualifiedCount { get; set; }

		public int ScheduledCount { get; set; }

		public int ConsultedCount { get; set; }

		public int ProceduredCount { get; set; }

		public DateTime Start { get; set; }

		public DateTime End { get; set; }

		public Double Revenue { get; set; }
		#endregion

		#region public methods
		/// <summary>
		/// Copies ids, names, counts and the window across. Revenue is not assigned, so it keeps
		/// its default of 0. Unlike the lead-source metric, there is no pending or assisted count
		/// here.
		/// </summary>
		protected static UserConversionMetric ConvertFromContainer(UserConversionMetricContainer model)
		{
			return new UserConversionMetric
			{
				UserId = model.UserId,
				UserName = model.UserName,
				Account = model.Account,
				AccountName = model.AccountName,
				ConsultedCount = model.ConsultedCount,
				DisqualifiedCount = model.DisqualifiedCount,
				End = model.End,
				ProceduredCount = model.ProceduredCount,
				ScheduledCount = model.ScheduledCount,
				Start = model.Start,
				TotalCount = model.TotalCount
			};
		}
		#endregion
	}
}
