/*
 * Conversion figures for one lead source within one account over a date window, counting leads at
 * each stage from total through procedure, plus revenue. A protected converter copies them from
 * the DAL container.
 */
using System;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
	public class LeadSourceConversionMetric
	{
		#region properties

		public int LeadSourceId { get; set; }
		public string LeadSourceName { get; set; }
		public int Account { get; set; }
		public string AccountName { get; set; }
		public int TotalCount { get; set; }
		public int AssistedCount { get; set; }
		public int DisqualifiedCount { get; set; }
		public int PendingCount { get; set; }
		public int ScheduledCount { get; set; }
		public int ConsultedCount { get; set; }
		public int ProceduredCount { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public Double Revenue { get; set; }
		#endregion

		#region public methods
		/// <summary>
		/// Copies each count, each name and the window from the container into a new object.
		/// Revenue is not assigned here, so it stays 0 unless it is set later.
		/// </summary>
		protected static LeadSourceConversionMetric ConvertFromContainer(LeadSourceConversionMetricContainer model)
		{
			return new LeadSourceConversionMetric
			{
				LeadSourceId = model.LeadSourceId,
				LeadSourceName = model.LeadSourceName,
				Account = model.Account,
				AccountName = model.AccountName,
				AssistedCount = model.AssistedCount,
				ConsultedCount = model.ConsultedCount,
				DisqualifiedCount = model.DisqualifiedCount,
				End = model.End,
				PendingCount = model.PendingCount,
				ProceduredCount = model.ProceduredCount,
				ScheduledCount = model.ScheduledCount,
				Start = model.Start,
				TotalCount = model.TotalCount
			};
		}
		#endregion
	}
}
