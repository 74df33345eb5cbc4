/*
 * Data-carrying classes for account records, each made only of auto-implemented properties with no
 * logic, so values pass unchanged between the data layer and its callers. An unset reference
 * property, such as a string or the Interests list, stays null, and unset numbers and flags stay 0
 * or false.
 */
namespace PELVELIN.DAL
{
    using System.Collections.Generic;

    /// <summary>
    /// The account fields that SP_AccountSummary_AddOrUpdate saves.
    /// </summary>
    public class AccountSummaryContainer
    {
        public int AccountId { get; set; }
        public string Name { get; set; }
        public int Status { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
        public int TimeZoneId { get; set; }
        public string TimeZoneName { get; set; }
        public int EmrTypeId { get; set; }
        public string DeletePassword { get; set; }
        public string HL7InstallationCode { get; set; }
        public bool HL7InstallFlag { get; set; }
        public bool Pref_HL7CreatePatientAlways { get; set; }
        public bool Pref_DeletePasswordRequired { get; set; }
        public bool Pref_PhoneNumberManagement { get; set; }
    }

    /// <summary>
    /// An account lead: the lead list row with its contact, EMR, quotes and interests.
    /// </summary>
    public class AccountLeadContainer : AccountLeadItemContainer
    {
        public int ContactId { get; set; }
        public int EMRId { get; set; }
        public string EMRName { get; set; }
        public int TypeId { get; set; }
        public string Address { get; set; }
        public string LeadSourceTwo { get; set; }
        public string Website { get; set; }
        public double MonthlyFeeQuote { get; set; }
        public double SetupFeeQuote { get; set; }
        /// <summary>
        /// Not initialised here, so it is null until a reader or caller assigns a list; check for
        /// null before iterating or adding to it.
        /// </summary>
        public List<int> Interests { get; set; }
    }

    /// <summary>
    /// Rows for account lookup lists, all held as text: State is a string here, not an id like
    /// StateId in AccountSummaryContainer, and AccountId is the only numeric field.
    /// </summary>
    public class AccountAutoCompleteContainer
    {
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string DoctorName { get; set; }
        public string PhoneNumber { get; set; }
        public string City { get; set; }
        public string State { get; set; }
    }

    public class AccountLightBoxTemplateContainer
    {
        public int TemplateId { get; set; }
        /// <summary>
        /// A string, unlike the int AccountId of the other account classes, so an int account id
        /// must be formatted as text before it is stored here.
        /// </summary>
        public string AccountID { get; set; }
        public string TemplateName { get; set; }
        public string TemplateBody { get; set; }
        public bool IsActive { get; set; }
        public bool AllActiveAccounts { get; set; }
        public bool FeedbackturnedOff { get; set; }
        public bool NoActiveCampaigns { get; set; }
        public bool NoCallTrackingNumbers { get; set; }
    }
}
