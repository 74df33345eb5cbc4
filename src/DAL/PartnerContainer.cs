/*
 * Holds partner records and per-lead partner reporting rows as plain data objects.
 * PartnerContainer keeps private fields behind pass-through properties, while the two lead detail
 * classes use auto-properties. PartnerLeadCommDetailsContainer adds outgoing call and email
 * counts, lead type and a phone-call flag. Its two constructors differ only in their fourth
 * argument: one takes the flag directly, and the other derives it from a call id string.
 */
using System;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Partner header holding id, name, numeric status and creation time. The properties pass
    /// values straight to and from their fields with no checks.
    /// </summary>
    public class PartnerContainer
    {
        #region Member Variables

        private int partnerId;

        private string partnerName;

        private int status;

        private DateTime createDate;

        #endregion

        #region Properties
        
        public int PartnerId
        {
            get { return this.partnerId; }
            set { this.partnerId = value; }
        }

        public string PartnerName
        {
            get { return this.partnerName; }
            set { this.partnerName = value; }
        }

        public int Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        public DateTime CreateDate
        {
            get { return this.createDate; }
            set { this.createDate = value; }
        }
        #endregion

        #region Constructor
        
        public PartnerContainer()
        {

        }

        public PartnerContainer(int partnerId, string partnerName, int status, DateTime createDate)
        {
            this.PartnerId = partnerId;
            this.PartnerName = partnerName;
            this.Status = status;
            this.CreateDate = createDate;
        }

        #endregion
    }

    /// <summary>
    /// Lead row tied to an account, lead source and referrer, carrying status, contact, scheduling,
    /// revenue, response time and call count data.
    /// </summary>
    public class PartnerLeadDetailsContainer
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
        public bool IsScheduled { get; set; }
        public double Revenue { get; set; }
        public int ResponseTime { get; set; }
        public int NumOfCalls { get; set; }
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// None of the constructors here set AccountStartTime, so it keeps the default DateTime
        /// value unless assigned afterwards. The partner provider's detail mapper fills it from
        /// dtActivation.
        /// </summary>
        public DateTime AccountStartTime { get; set; }

        public PartnerLeadDetailsContainer()
        {
        }

        /// <summary>
        /// Parameter order differs from property order: leadId comes second and revenue precedes
        /// responseTime. Positional callers must follow this signature.
        /// </summary>
        public PartnerLeadDetailsContainer(int accountId, long leadId, string accountName, int leadSourceId, string leadSourceName, int referrerId, string referrerName, int consultStatus, int leadStatus, double revenue, int responseTime, int numOfCalls, bool isContacted, bool isScheduled, DateTime timeStamp)
        {
            this.AccountId = accountId;
            this.LeadId = leadId;
            this.AccountName = accountName;
            this.LeadSourceId = leadSourceId;
            this.LeadSourceName = leadSourceName;
            this.ReferrerId = referrerId;
            this.ReferrerName = referrerName;
            this.ConsultStatus = consultStatus;
            this.LeadStatus = leadStatus;
            this.IsContacted = isContacted;
            this.IsScheduled = isScheduled;
            this.NumOfCalls = numOfCalls;
            this.Revenue = revenue;
            this.ResponseTime = responseTime;
            this.NumOfCalls = numOfCalls;
            this.TimeStamp = timeStamp;
        }

    }

    /// <summary>
    /// Adds outbound communication counts, lead type and a phone-call flag to the partner lead row.
    /// </summary>
    public class PartnerLeadCommDetailsContainer : PartnerLeadDetailsContainer
    {
        public int OutgoingCalls { get; set; }
        public int OutgoingEmails { get; set; }
        public int LeadType { get; set; }
        public bool IsPhoneCall { get; set; }

        public PartnerLeadCommDetailsContainer(): base()
        {

        }

        /// <summary>
        /// Used when the caller already holds the phone-call flag as a bool. base() runs the empty
        /// parameterless base constructor, and each inherited property is then assigned in this
        /// body.
        /// </summary>
        public PartnerLeadCommDetailsContainer(int accountId, long leadId, int leadType, bool isPhoneCall, string accountName, 
            int leadSourceId, string leadSourceName, int referrerId, 
            string referrerName, int consultStatus, int leadStatus, double revenue, 
            int responseTime, int numOfCalls, bool isContacted, bool isScheduled,
            int outgoingCalls, int outgoingEmails, DateTime timeStamp): base()
        {
            
            this.AccountId = accountId;
            this.LeadId = leadId;
            this.LeadType = leadType;
            this.AccountName = accountName;
            this.LeadSourceId = leadSourceId;
            this.LeadSourceName = leadSourceName;
            this.ReferrerId = referrerId;
            this.ReferrerName = referrerName;
            this.ConsultStatus = consultStatus;
            this.LeadStatus = leadStatus;
            this.IsContacted = isContacted;
            this.IsScheduled = isScheduled;
            this.IsPhoneCall = isPhoneCall;
            this.Revenue = revenue;
            this.ResponseTime = responseTime;
            this.NumOfCalls = numOfCalls;
            this.TimeStamp = timeStamp;
            this.OutgoingCalls = outgoingCalls;
            this.OutgoingEmails = outgoingEmails;
        }

        /// <summary>
        /// Overload resolution picks this constructor when the fourth argument is a string, and the
        /// previous one when it is a bool.
        /// </summary>
        public PartnerLeadCommDetailsContainer(int accountId, long leadId, int leadType, string callSID, string accountName,
            int leadSourceId, string leadSourceName, int referrerId,
            string referrerName, int consultStatus, int leadStatus, double revenue,
            int responseTime, int numOfCalls, bool isContacted, bool isScheduled,
            int outgoingCalls, int outgoingEmails, DateTime timeStamp)
            : base()
        {

            this.AccountId = accountId;
            this.LeadId = leadId;
            this.LeadType = leadType;
            this.AccountName = accountName;
            this.LeadSourceId = leadSourceId;
            this.LeadSourceName = leadSourceName;
            this.ReferrerId = referrerId;
            this.ReferrerName = referrerName;
            this.ConsultStatus = consultStatus;
            this.LeadStatus = leadStatus;
            this.IsContacted = isContacted;
            this.IsScheduled = isScheduled;
            // Any non-empty call id marks the row as a phone call, while null or "" gives false.
            this.IsPhoneCall = !string.IsNullOrEmpty(callSID);
            this.Revenue = revenue;
            this.ResponseTime = responseTime;
            this.NumOfCalls = numOfCalls;
            this.TimeStamp = timeStamp;
            this.OutgoingCalls = outgoingCalls;
            this.OutgoingEmails = outgoingEmails;
        }
    }
}
