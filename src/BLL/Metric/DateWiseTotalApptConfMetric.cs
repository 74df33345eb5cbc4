/*
 * Per-day row pairing an account's appointment total with how many of those were confirmed; the
 * report window is kept as text.
 */
using System;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
	public class DateWiseTotalApptConfMetric
	{
		public int AccountId { get; set; }

		public DateTime AptDate { get; set; }

		public int TotalAppointment { get; set; }

		public int TotalConfirmed { get; set; }
		
		public string Start { get; set; }

		public string End { get; set; }

	}
}
