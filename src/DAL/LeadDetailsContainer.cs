/*
 * Holds one lead's contact, address, source, status, rep, consent and default doctor and location
 * data as plain get/set properties over private fields, with no validation. Five full constructors
 * each fill a different subset of the properties. Anything a constructor does not take keeps its
 * default, so a null string, 0, false or DateTime.MinValue can mean "not supplied" rather than a
 * stored value. Gender is held as an int code, and how it is derived depends on which constructor
 * is used. CloneDetailsContainer derives from this type and reuses its properties.
 */
namespace PELVELIN.DAL
{
    using System;

    public class LeadDetailsContainer
    {
        /// <summary>
        /// Each private field backs the same-named property below, and that property reads and
        /// writes it with no checks, so both always hold the same value.
        /// </summary>
        private long leadId;
        private int customerId;
        private int accountId;
        private int leadSourceId;
        private string firstName;
        private string lastName;
        private string emailAddress;
        private string homePhone;
        private string phoneExtension;
        private string cellPhone;
        private string workNumber;
        private string streetAddress;
        private string streetAddress2;
        private string city;
        private string stateName;
        private int stateId;
        private string postalCode;
        private string comments;
        /// <summary>
        /// Set from a bool, a bool? or an int depending on the constructor; the setter and the
        /// int-taking constructor accept any value.
        /// </summary>
        private int gender;
        private string leadSourceName;
        /// <summary>
        /// A non-nullable DateTime, so an unknown birth date shows as DateTime.MinValue, not null;
        /// three of the five full constructors set it.
        /// </summary>
        private DateTime dateOfBirth;
        private DateTime datePosted;
        private string hL7Id;
        private int statusId;
        private string status;
        private int consultStatus;
        private int repId;
        private string repName;
        /// <summary>
        /// Consent flags stay false unless set directly or passed to one of the three constructors
        /// that take them.
        /// </summary>
        private bool isOkayToText;
        private bool isOkayToEmail;
        /// <summary>
        /// Default doctor and location fields are set only by the last constructor or by their
        /// setters.
        /// </summary>
        private int defaultDoctorId;
        private string defaultDoctorName;
        private int defaultLocationId;
        private string defaultLocationName;
        /// <summary>
        /// Only the constructor that takes responseTime sets this; otherwise it stays 0 unless set
        /// directly.
        /// </summary>
        private int responseTime;

        /// <summary>
        /// A long, unlike the int customer, account and source ids.
        /// </summary>
        public long LeadId
        {
            get { return leadId; }
            set { leadId = value; }
        }

        public int CustomerId
        {
            get { return customerId; }
            set { customerId = value; }
        }

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public int LeadSourceId
        {
            get { return leadSourceId; }
            set { leadSourceId = value; }
        }

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public string LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }

        public string EmailAddress
        {
            get { return emailAddress; }
            set { emailAddress = value; }
        }

        public string HomePhone
        {
            get { return homePhone; }
            set { homePhone = value; }
        }

        public string PhoneExtension
        {
            get { return phoneExtension; }
            set { phoneExtension = value; }
        }

        public string CellPhone
        {
            get { return cellPhone; }
            set { cellPhone = value; }
        }

        public string WorkNumber
        {
            get { return workNumber; }
            set { workNumber = value; }
        }

        public string StreetAddress
        {
            get { return streetAddress; }
            set { streetAddress = value; }
        }

        public string StreetAddress2
        {
            get { return streetAddress2; }
            set { streetAddress2 = value; }
        }

        public string City
        {
            get { return city; }
            set { city = value; }
        }

        public string StateName
        {
            get { return stateName; }
            set { stateName = value; }
        }

        public int StateId
        {
            get { return stateId; }
            set { stateId = value; }
        }

        public string PostalCode
        {
            get { return postalCode; }
            set { postalCode = value; }
        }

        public string Comments
        {
            get { return comments; }
            set { comments = value; }
        }

        public int Gender
        {
            get { return gender; }
            set { gender = value; }
        }

        public string LeadSourceName
        {
            get { return leadSourceName; }
            set { leadSourceName = value; }
        }

        public DateTime DateOfBirth
        {
            get { return dateOfBirth; }
            set { dateOfBirth = value; }
        }

        public DateTime DatePosted
        {
            get { return datePosted; }
            set { datePosted = value; }
        }

        public string HL7Id
        {
            get { return hL7Id; }
            set { hL7Id = value; }
        }

        public int StatusId
        {
            get { return statusId; }
            set { statusId = value; }
        }

        /// <summary>
        /// A text status kept alongside the numeric StatusId; constructors set both from separate
        /// arguments, and nothing here keeps them in step.
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public int ConsultStatus
        {
            get { return consultStatus; }
            set { consultStatus = value; }
        }

        public int RepId
        {
            get { return repId; }
            set { repId = value; }
        }

        public string RepName
        {
            get { return repName; }
            set { repName = value; }
        }

        public bool IsOkayToText
        {
            get { return isOkayToText; }
            set { isOkayToText = value; }
        }

        public bool IsOkayToEmail
        {
            get { return isOkayToEmail; }
            set { isOkayToEmail = value; }
        }

        /// <summary>
        /// Paired with DefaultDoctorName, but the two are set independently, so one can be filled
        /// while the other is still null or 0.
        /// </summary>
        public int DefaultDoctorId
        {
            get { return defaultDoctorId; }
            set { defaultDoctorId = value; }
        }

        public string DefaultDoctorName
        {
            get { return defaultDoctorName; }
            set { defaultDoctorName = value; }
        }

        public int DefaultLocationId
        {
            get { return defaultLocationId; }
            set { defaultLocationId = value; }
        }

        public string DefaultLocationName
        {
            get { return defaultLocationName; }
            set { defaultLocationName = value; }
        }

        public int ResponseTime
        {
            get { return responseTime; }
            set { responseTime = value; }
        }

        /// <summary>
        /// Leaves every field at its default so callers can fill properties one by one;
        /// CloneDetailsContainer's constructors reach it through their base call.
        /// </summary>
        public LeadDetailsContainer()
            : base()
        {

        }

        /// <summary>
        /// Fullest bool? variant: it sets DateOfBirth, ConsultStatus and RepName, but not the
        /// consent flags, the default doctor and location, or ResponseTime.
        /// </summary>
        public LeadDetailsContainer(long leadId, int customerId, int accountId, int leadSourceId, string firstName, string lastName,
            string emailAddress, string homePhone, string phoneExtension, string cellPhone, string workNumber, string streetAddress, string streetAddress2,
            string city, string stateName, int stateId, string postalCode, string comments, bool? isMale, string leadSourceName, DateTime dateOfBirth,
            DateTime datePosted, string hL7Id, int statusId, string status, int consultStatus, int repId, string repName)
        {
            // Values go through the property setters, which write straight to the backing fields,
            // so this is the same as assigning the fields.
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            // Three-way mapping of the nullable flag: true gives 1, false gives 2 and null gives
            // 0, so a missing value stays distinct from either answer.
            Gender = (isMale == true ? 1 : (isMale == false) ? 2 : 0);
            LeadSourceName = leadSourceName;
            DateOfBirth = dateOfBirth;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            ConsultStatus = consultStatus;
            RepId = repId;
            RepName = repName;
        }

        /// <summary>
        /// Shortest full variant: it takes no birth date, consult status or rep name, so
        /// DateOfBirth is DateTime.MinValue, ConsultStatus is 0 and RepName is null. isMale is a
        /// plain bool, so Gender is always 1 or 2 here.
        /// </summary>
        public LeadDetailsContainer(long leadId, int customerId, int accountId, int leadSourceId, string firstName, string lastName,
            string emailAddress, string homePhone, string phoneExtension, string cellPhone, string workNumber, string streetAddress, string streetAddress2,
            string city, string stateName, int stateId, string postalCode, string comments, bool isMale, string leadSourceName,
            DateTime datePosted, string hL7Id, int statusId, string status, int repId)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            Gender = (isMale ? 1 : 2);
            LeadSourceName = leadSourceName;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            // RepId is set but RepName is not, so a caller that needs the rep's name must set it
            // afterwards.
            RepId = repId;
        }

        /// <summary>
        /// Same data as the first bool? constructor plus the two consent flags, but isMale is a
        /// plain bool, so Gender is 1 or 2 and never 0.
        /// </summary>
        public LeadDetailsContainer(long leadId, int customerId, int accountId, int leadSourceId, string firstName, string lastName,
            string emailAddress, string homePhone, string phoneExtension, string cellPhone, string workNumber, string streetAddress, string streetAddress2,
            string city, string stateName, int stateId, string postalCode, string comments, bool isMale, string leadSourceName, DateTime dateOfBirth,
            DateTime datePosted, string hL7Id, int statusId, string status, int consultStatus, int repId, string repName, bool isOkayToEmail, bool isOkayToText)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            Gender = (isMale ? 1 : 2);
            LeadSourceName = leadSourceName;
            DateOfBirth = dateOfBirth;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            ConsultStatus = consultStatus;
            RepId = repId;
            RepName = repName;
            // The email flag comes before the text flag in the parameter list; both are bools, so
            // swapped arguments compile without warning.
            IsOkayToEmail = isOkayToEmail;
            IsOkayToText = isOkayToText;
        }

        /// <summary>
        /// Takes a bool? gender plus the consent flags and responseTime, and is the only
        /// constructor that sets ResponseTime. DateOfBirth, ConsultStatus and RepName are not taken
        /// and stay at their defaults.
        /// </summary>
        public LeadDetailsContainer(long leadId, int customerId, int accountId, int leadSourceId, string firstName, string lastName,
            string emailAddress, string homePhone, string phoneExtension, string cellPhone, string workNumber, string streetAddress, string streetAddress2,
            string city, string stateName, int stateId, string postalCode, string comments, bool? isMale, string leadSourceName,
            DateTime datePosted, string hL7Id, int statusId, string status, int repId, bool isOkayToEmail, bool isOkayToText, int responseTime)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;

            Gender = (isMale == true ? 1 : (isMale == false) ? 2 : 0);
            LeadSourceName = leadSourceName;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            RepId = repId;
            IsOkayToEmail = isOkayToEmail;
            IsOkayToText = isOkayToText;
            // Taken as an int with no unit or range applied here.
            ResponseTime = responseTime;
        }

        /// <summary>
        /// Takes gender as a ready int and is the only constructor that sets the default doctor and
        /// location. The parameters list location id and name before doctor id and name, while the
        /// body sets doctor first; this has no effect on the result. ResponseTime is not taken.
        /// </summary>
        public LeadDetailsContainer(long leadId, int customerId, int accountId, int leadSourceId, string firstName, string lastName,
            string emailAddress, string homePhone, string phoneExtension, string cellPhone, string workNumber, string streetAddress, string streetAddress2,
            string city, string stateName, int stateId, string postalCode, string comments, int gender, string leadSourceName, DateTime dateOfBirth,
            DateTime datePosted, string hL7Id, int statusId, string status, int consultStatus, int repId, string repName,
            bool isOkayToEmail, bool isOkayToText, int defaultLocationId, string defaultLocationName, int defaultDoctorId, string defaultDoctorName)
        {

            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            // Any int is kept, so the field reads consistently only if callers pass the same 1, 2,
            // 0 coding that the bool-taking constructors produce.
            Gender = gender;
            LeadSourceName = leadSourceName;
            DateOfBirth = dateOfBirth;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            ConsultStatus = consultStatus;
            RepId = repId;
            RepName = repName;
            DefaultDoctorId = defaultDoctorId;
            DefaultDoctorName = defaultDoctorName;
            DefaultLocationId = defaultLocationId;
            DefaultLocationName = defaultLocationName;
            IsOkayToEmail = isOkayToEmail;
            IsOkayToText = isOkayToText;
        }
    }
}
