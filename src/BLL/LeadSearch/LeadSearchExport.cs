/*
 * Holds one lead as a flat export row: contact details, rep, provider, procedure, status,
 * scheduling, activity counts and seven custom text fields, plus do-not-email and do-not-text
 * flags. Stored values arrive through one of two positional constructors, or through the settable
 * properties after the parameterless one; only the second constructor also sets the two flags.
 * Several read-only properties build display strings from the stored names and trim the ends, so a
 * missing first or last part leaves no leading or trailing space.
 */
using System;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LeadSearch
{
    public class LeadSearchExport
    {
        public int LeadId { get; set; }
        public int CustomerId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime PostDate { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// A RepId of 0 makes RepAbbrName empty even when rep names are set.
        /// </summary>
        public int RepId { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        /// <summary>
        /// string.Format writes a null name as empty, and Trim drops the gap it leaves: first name
        /// "Ann" with a null last name gives "Ann", and both null give an empty string.
        /// </summary>
        public string RepFullName { get { return string.Format("{0} {1}", RepFirstName, RepLastName).Trim(); } }
        /// <summary>
        /// A RepId of 0 gives an empty string whatever names are stored. Otherwise the first name
        /// is followed by the last name's first letter and a period: "Ann" and "Lee" give "Ann L.",
        /// and a null first name with "Lee" gives " L.", trimmed to "L.".
        /// </summary>
        public string RepAbbrName { get { return RepId == 0 ? string.Empty : string.Format("{0} {1}.", RepFirstName, string.IsNullOrEmpty(RepLastName) ? "" : RepLastName.Substring(0, 1)).Trim(); } }
        public string FullName { get { return string.Format("{0} {1}", FirstName, LastName).Trim(); } }
        public string Address { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public string Postal { get; set; }
        public string PhoneNumber { get; set; }
        public string CellNumber { get; set; }
        public string EmailAddress { get; set; }
        public int LeadSourceId { get; set; }
        public string LeadSourceName { get; set; }
        public int ReferralId { get; set; }
        public string ReferralName { get; set; }
        public string Keywords { get; set; }
        public string ReferredBy { get; set; }
        public string ProviderTitle { get; set; }
        public string ProviderFirstName { get; set; }
        public string ProviderLastName { get; set; }
        /// <summary>
        /// Follows the same pattern as FullName, using the provider's names.
        /// </summary>
        public string ProviderFullName { get { return string.Format("{0} {1}", ProviderFirstName, ProviderLastName).Trim(); } }
        /// <summary>
        /// Puts title, first and last name in that order, and Trim removes only the outer spaces,
        /// so a null title with "Jo" and "Kim" gives "Jo Kim".
        /// </summary>
        public string ProviderFormalName { get { return string.Format("{0} {1} {2}", ProviderTitle, ProviderFirstName, ProviderLastName).Trim(); } }
        public string ProcedureName { get; set; }
        public int ProcedureCount { get; set; }
        public string StatusName { get; set; }
        public int StatusId { get; set; }
        /// <summary>
        /// ScheduledDate and the other DateTime properties are non-nullable, so an absent date can
        /// only be carried as some DateTime value such as DateTime.MinValue, never as null.
        /// </summary>
        public DateTime ScheduledDate { get; set; }
        public string ScheduledBy { get; set; }
        public int ScheduledById { get; set; }
        public DateTime DOB { get; set; }
        public string Reminder { get; set; }
        public int LeadType { get; set; }
        /// <summary>
        /// Only a LeadType of 6 reads as "Call"; every other value, including the default 0, reads
        /// as "Web".
        /// </summary>
        public string LeadTypeName { get { return LeadType == 6 ? "Call" : "Web"; } }
        public DateTime LastAttempt { get; set; }
        public string Note { get; set; }
        public DateTime DateOfConsult { get; set; }
        public string PatientComments { get; set; }
        public string AboutThePatient { get; set; }
        public int NumCalls { get; set; }
        public int NumEmails { get; set; }
        public string CustomOne { get; set; }
        public string CustomTwo { get; set; }
        public string CustomThree { get; set; }
        public string CustomFour { get; set; }
        public string CustomFive { get; set; }
        public string CustomSix { get; set; }
        public string CustomSeven { get; set; }
        public DateTime PostDate2 { get; set; }
        public string HL7PatientID { get; set; }
        /// <summary>
        /// Filled from the constructors' LocationName parameter.
        /// </summary>
        public string strLocationName { get; set; }
        public int NumText { get; set; }
        /// <summary>
        /// Set only by the longer constructor or a setter; the shorter constructor leaves both
        /// flags false.
        /// </summary>
        public bool DontEmail { get; set; }
        public bool DontText { get; set; }

        /// <summary>
        /// Leaves every property at its default: null strings, zero numbers, DateTime.MinValue
        /// dates and false flags. The derived names come out empty and LeadTypeName reads "Web".
        /// </summary>
        public LeadSearchExport()
        { }

        /// <summary>
        /// Assigns every stored property except DontEmail and DontText. The parameter order differs
        /// from the property order: leadTypeId comes third and feeds LeadType, status feeds
        /// StatusId, referrerId feeds ReferralId, state feeds StateName and zipCode feeds Postal.
        /// Positional callers must therefore follow this list, not the property list. Many
        /// neighbouring parameters share a type, so a swapped pair still compiles.
        /// </summary>
        public LeadSearchExport(int leadId, int customerId, int leadTypeId, string firstName, string lastName,
            DateTime leadPosted, int repId, string repFirstName, string repLastName, string address, string city, int stateId, string state, string zipCode,
            string phoneNumber, string cellNumber, string emailAddress, DateTime dob, int status, string statusName, int leadSourceId, string leadSourceName,
            int referrerId, string referralName, string keywords, string referredBy, string providerTitle,
            string providerFirstName, string providerLastName, string procedure, int procedureCount, DateTime scheduledDate, DateTime dateOfConsult,
            int scheduledById, string scheduledBy, string reminder, string patientComments, string aboutThePatient, int numCalls, int numEmails, DateTime lastAttempt,
            string customOne, string customTwo, string customThree, string customFour, string customFive, string customSix, string customSeven, DateTime postDate2, string HL7PatientID, string gender, string LocationName, int numText)
        {
            LeadId = leadId;
            CustomerId = customerId;
            FirstName = firstName;
            LastName = lastName;
            PostDate = leadPosted;
            RepId = repId;
            RepFirstName = repFirstName;
            RepLastName = repLastName;
            Address = address;
            City = city;
            StateId = stateId;
            StateName = state;
            Postal = zipCode;
            PhoneNumber = phoneNumber;
            CellNumber = cellNumber;
            EmailAddress = emailAddress;
            LeadSourceId = leadSourceId;
            LeadSourceName = leadSourceName;
            ReferralId = referrerId;
            ReferralName = referralName;
            Keywords = keywords;
            ReferredBy = referredBy;
            ProviderTitle = providerTitle;
            ProviderFirstName = providerFirstName;
            ProviderLastName = providerLastName;
            ProcedureName = procedure;
            ProcedureCount = procedureCount;
            StatusId = status;
            StatusName = statusName;
            ScheduledDate = scheduledDate;
            ScheduledById = scheduledById;
            ScheduledBy = scheduledBy;
            DOB = dob;
            Reminder = reminder;
            CustomOne = customOne;
            CustomTwo = customTwo;
            CustomThree = customThree;
            LastAttempt = lastAttempt;
            DateOfConsult = dateOfConsult;
            NumCalls = numCalls;
            NumEmails = numEmails;
            PatientComments = patientComments;
            AboutThePatient = aboutThePatient;
            CustomFour = customFour;
            CustomFive = customFive;
            CustomSix = customSix;
            CustomSeven = customSeven;
            PostDate2 = postDate2;
            // The parameter has the same name as the property, so this. is what makes the left
            // side the property. Without it the parameter would be assigned to itself, and
            // HL7PatientID would stay null.
            this.HL7PatientID = HL7PatientID;
            Gender = gender;
            this.strLocationName = LocationName;
            NumText = numText;
            LeadType = leadTypeId;
            ProcedureName = procedure;
        }

        /// <summary>
        /// Makes the same assignments as the shorter constructor, plus the two flags. dontText
        /// comes before dontEmail in the parameter list and both are bool, so passing them in the
        /// other order compiles and silently swaps the flags.
        /// </summary>
        public LeadSearchExport(int leadId, int customerId, int leadTypeId, string firstName, string lastName,
            DateTime leadPosted, int repId, string repFirstName, string repLastName, string address, string city, int stateId, string state, string zipCode,
            string phoneNumber, string cellNumber, string emailAddress, DateTime dob, int status, string statusName, int leadSourceId, string leadSourceName,
            int referrerId, string referralName, string keywords, string referredBy, string providerTitle,
            string providerFirstName, string providerLastName, string procedure, int procedureCount, DateTime scheduledDate, DateTime dateOfConsult,
            int scheduledById, string scheduledBy, string reminder, string patientComments, string aboutThePatient, int numCalls, int numEmails, DateTime lastAttempt,
            string customOne, string customTwo, string customThree, string customFour, string customFive, string customSix, string customSeven, DateTime postDate2, string HL7PatientID, string gender, string LocationName, int numText,
        bool dontText, bool dontEmail)
        {
            LeadId = leadId;
            CustomerId = customerId;
            FirstName = firstName;
            LastName = lastName;
            PostDate = leadPosted;
            RepId = repId;
            RepFirstName = repFirstName;
            RepLastName = repLastName;
            Address = address;
            City = city;
            StateId = stateId;
            StateName = state;
            Postal = zipCode;
            PhoneNumber = phoneNumber;
            CellNumber = cellNumber;
            EmailAddress = emailAddress;
            LeadSourceId = leadSourceId;
            LeadSourceName = leadSourceName;
            ReferralId = referrerId;
            ReferralName = referralName;
            Keywords = keywords;
            ReferredBy = referredBy;
            ProviderTitle = providerTitle;
            ProviderFirstName = providerFirstName;
            ProviderLastName = providerLastName;
            ProcedureName = procedure;
            ProcedureCount = procedureCount;
            StatusId = status;
            StatusName = statusName;
            ScheduledDate = scheduledDate;
            ScheduledById = scheduledById;
            ScheduledBy = scheduledBy;
            DOB = dob;
            Reminder = reminder;
            CustomOne = customOne;
            CustomTwo = customTwo;
            CustomThree = customThree;
            LastAttempt = lastAttempt;
            DateOfConsult = dateOfConsult;
            NumCalls = numCalls;
            NumEmails = numEmails;
            PatientComments = patientComments;
            AboutThePatient = aboutThePatient;
            CustomFour = customFour;
            CustomFive = customFive;
            CustomSix = customSix;
            CustomSeven = customSeven;
            PostDate2 = postDate2;
            this.HL7PatientID = HL7PatientID;
            Gender = gender;
            this.strLocationName = LocationName;
            NumText = numText;
            LeadType = leadTypeId;
            ProcedureName = procedure;
            DontEmail = dontEmail;
            DontText = dontText;

        }
    }
}
