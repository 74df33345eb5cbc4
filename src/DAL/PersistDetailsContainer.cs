/*
 * Holds the contact, address, gender, birth date and communication-preference data of one lead.
 * Eighteen properties read and write private backing fields directly, and four preference flags
 * are auto-properties; both kinds behave the same to callers.
 */
namespace PELVELIN.DAL
{
    using System;

    public class PersistDetailsContainer
    {
        /// <summary>
        /// Each field backs the same-named property, which applies no checks, so whatever is set is
        /// returned unchanged.
        /// </summary>
        private long leadId;
        private int customerId;
        private int accountId;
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
        /// <summary>
        /// An int code taken as given; nothing here limits its range.
        /// </summary>
        private int gender;
        /// <summary>
        /// Non-nullable, so a birth date that was never set reads DateTime.MinValue rather than
        /// null.
        /// </summary>
        private DateTime dateOfBirth;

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

        public int Gender
        {
            get { return gender; }
            set { gender = value; }
        }

        public DateTime DateOfBirth
        {
            get { return dateOfBirth; }
            set { dateOfBirth = value; }
        }

        /// <summary>
        /// Auto-properties, unlike the members above; all four start false.
        /// </summary>
        public bool DoNotText { get; set; }

        public bool DoNotEmail { get; set; }

        public bool SpanishSpeaking { get; set; }

        public bool Newsletter { get; set; }

        /// <summary>
        /// Leaves every member at its default so callers can set properties one by one.
        /// </summary>
        public PersistDetailsContainer()
            : base()
        {

        }

        /// <summary>
        /// Same parameter list as MergedLeadContainer's constructor without hl7Id and comments, so
        /// both can be filled from the same values in the same order. WorkNumber, StreetAddress,
        /// StreetAddress2 and DateOfBirth stay null or DateTime.MinValue. The four bools arrive as
        /// spanishSpeaking, newsletter, doNotText, doNotEmail, and swapped arguments compile
        /// without warning.
        /// </summary>
        public PersistDetailsContainer(long leadId, int customerId, int accountId, string firstName,
           string lastName, string emailAddress, string homePhone, string phoneExtension, string cellPhone,
           string city, string stateName, int stateId, string postalCode, int gender, bool spanishSpeaking,
           bool newsletter, bool doNotText, bool doNotEmail)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Gender = gender;
            SpanishSpeaking = spanishSpeaking;
            Newsletter = newsletter;
            // Assignment order differs from parameter order, but each flag is independent, so the
            // result is the same.
            DoNotEmail = doNotEmail;
            DoNotText = doNotText;
        }
    }
}
