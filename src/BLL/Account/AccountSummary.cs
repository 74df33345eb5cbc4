namespace PELVELIN.BLL.Account
{
    using System.Collections.Generic;

    /// <summary>
    /// The account fields that AddOrUpdate saves; the same fields as its container.
    /// </summary>
    public class AccountSummary : DAL.AccountSummaryContainer
    {
    }

    /// <summary>
    /// An account lead: the lead list item with its contact, EMR, quotes and interests.
    /// </summary>
    public class AccountLead : AccountLeadItem
    {
        public int ContactId { get; set; }
        public int EMRId { get; set; }
        public string EMRName { get; set; }
        public int TypeId { get; set; }
        public string Address { get; set; }
        public string LeadSourceTwo { get; set; }
        public double MonthlyFeeQuote { get; set; }
        public double SetupFeeQuote { get; set; }
        public List<int> Interests { get; set; }
    }
}

namespace PELVELIN.Enums
{
    using PELVELIN.BLL.Account;

    /// <summary>
    /// The EMR companies by their EMR type ids (EMRTypes); _New and _Old name a company's other type.
    /// </summary>
    public enum EMRCompanies
    {
        Independent = EMRTypes.Independent,
        PatientNow = EMRTypes.PatientNOW,
        PatientNow_New = EMRTypes.PNCloud,
        Nextech = EMRTypes.NexTech,
        Nextech_New = EMRTypes.NexCloud,
        ManagementPlus = EMRTypes.ManagementPlus,
        DrChrono = EMRTypes.DrChrono,
        DrChrono_New = EMRTypes.DrChronoAPI,
        DrChrono_Old = EMRTypes.DrChrono_notUsed,
        EyeDoc = EMRTypes.EyeDoc,
        EdgeMed = EMRTypes.EdgeMed,
        Centricity = EMRTypes.Centricity,
        NextGen = EMRTypes.NextGen,
        Symplast = EMRTypes.Symplast
    }
}
