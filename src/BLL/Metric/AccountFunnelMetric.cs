/*
 * Holds one account's lead counts at each funnel stage for a Start to End window, and copies them
 * one for one from a DAL container.
 */
using System;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
	public class AccountFunnelMetric
	{
		#region properties

		public int AccountId { get; set; }

		public int DisqualifiedCount { get; set; }

		public int NewCount { get; set; }

		public int FollowUpCount { get; set; }

		public int ScheduledCount { get; set; }

		public int ConsultedCount { get; set; }

		public int ProceduredCount { get; set; }

		public DateTime Start { get; set; }

		public DateTime End { get; set; }
		#endregion

		/// <summary>
		/// Builds a new object field by field from the container. Because it is protected, only
		/// this class and its subclasses can call it, and a null model throws on the first property
		/// read.
		/// </summary>
		protected static AccountFunnelMetric ConvertFromContainer(AccountFunnelMetricContainer model)
		{
			return new AccountFunnelMetric
			{
				AccountId = model.AccountId,
				DisqualifiedCount = model.DisqualifiedCount,
				NewCount = model.NewCount,
				FollowUpCount = model.FollowUpCount,
				ScheduledCount = model.ScheduledCount,
				ConsultedCount = model.ConsultedCount,
				ProceduredCount = model.ProceduredCount,
				Start = model.Start,
				End = model.End
			};
		}
	}
}
