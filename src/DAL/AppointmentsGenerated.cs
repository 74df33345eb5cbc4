/*
 * Holds one generated appointment row, with its account, lead, activity, customer name and
 * appointment date, plus a totalCount that is repeated on each row.
 */
using System;

namespace PELVELIN.DAL
{
	public class AppointmentsGenerated
	{
		public int accountId { get; set; }
		public int leadId { get; set; }
		public int activityId { get; set; }
		public string custFirstName { get; set; }
		public string custLasttName { get; set; }
		public DateTime apptDate { get; set; }
		public int totalCount { get; set; }

	}

}
