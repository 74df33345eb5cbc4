/*
 * Plain data row for one appointment's confirmation report line. It pairs the customer and the
 * scheduled time with the mail and text reminders sent for it and their status codes, and it has
 * no logic of its own.
 */
using System;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
	public class AppointmentConfirmationMetric
	{
		#region properties

		public int AccountId { get; set; }

		public int LeadID { get; set; }

		public int AppointmentId { get; set; }

		public int MailScheduledCommID { get; set; }

		public int TextScheduledCommID { get; set; }

		public int CustomerID { get; set; }

		public string CustomerFirstName { get; set; }

		public string CustomerLastName { get; set; }

		public DateTime MailSendDate { get; set; }

		public DateTime TextSendDate { get; set; }

		public DateTime ScheduleDateTime { get; set; }

		public int ImageType { get; set; }

		public int AppointmentStatus { get; set; }

		public int EmailStatus { get; set; }

		public int TextStatus { get; set; }

		/// <summary>
		/// Start and End are strings here, not DateTime as in the funnel metric, so they hold
		/// whatever text the caller supplies.
		/// </summary>
		public string Start { get; set; }

		public string End { get; set; }

		public int ScheduleLocation { get; set; }

		public string Phone1 { get; set; }

		public string Phone2 { get; set; }

		public int TotalCount { get; set; }

		public string EmailStatusDesc { get; set; }

		public string TextStatusDesc { get; set; }

		#endregion

	}
}
