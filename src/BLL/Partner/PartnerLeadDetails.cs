/*
 * Data row describing one lead as a partner sees it: the account and lead source it came from, the
 * referrer, its consult and lead status, contact state, revenue, response time and call count.
 */
using System;
using System.Web;

namespace PELVELIN.BLL.Partner
{
	public class PartnerLeadDetails
	{
		public int AccountId { get; set; }
		public string AccountName { get; set; }
		public int LeadSourceId { get; set; }
		public string LeadSourceName { get; set; }
		public int ReferrerId { get; set; }
		public string ReferrerName { get; set; }
		public long LeadId { get; set; }
		public int ConsultStatus { get; set; }
		public int LeadStatus { get; set; }
		public bool IsContacted { get; set; }
		public double Revenue { get; set; }
		public int ResponseTime { get; set; }
		public int NumOfCalls { get; set; }
		public DateTime TimeStamp { get; set; }
		public DateTime AccountStartDate { get; set; }
		#region constructor
		/// <summary>
		/// Parameterless constructor that leaves every property at its default, so the object can
		/// be filled through property setters.
		/// </summary>
		public PartnerLeadDetails()
		{ }

		/// <summary>
		/// Copies each argument to its property. AccountStartDate has no parameter, so it stays at
		/// DateTime.MinValue.
		/// </summary>
		public PartnerLeadDetails(int accountId, long leadId, string accountName, int leadSourceId, string leadSourceName, int referrerId, string referrerName, int consultStatus,
			int leadStatus, double revenue, int responseTime, int numOfCalls, bool isContacted, DateTime timeStamp)
		{
			this.AccountId = accountId;
			this.AccountName = accountName;
			this.LeadId = leadId;
			this.LeadSourceId = leadSourceId;
			this.LeadSourceName = leadSourceName;
			this.ReferrerId = referrerId;
			this.ReferrerName = referrerName;
			this.ConsultStatus = consultStatus;
			this.LeadStatus = leadStatus;
			this.IsContacted = isContacted;
			this.Revenue = revenue;
			this.ResponseTime = responseTime;
			this.NumOfCalls = numOfCalls;
			this.TimeStamp = timeStamp;
		}
		#endregion
	}
}
