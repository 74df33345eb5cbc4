/*
 * Holds an account's contact, address and integration details on top of the identity fields
 * inherited from AccountBase. It can be filled either through its setters or all at once through
 * the positional constructor.
 */
namespace PELVELIN.DAL
{
    using System;

    /// <summary>
    /// AccountId, Name, Status and CreateDate are not declared here; they come from AccountBase.
    /// </summary>
    public class AccountContainer : PELVELIN.BLL.Account.AccountBase
    {
        public string DoctorName { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public int CountryId { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public bool IsHL7Integrated { get; set; }
        public int AccountTypeId { get; set; }
        public bool IsCallCenterChild { get; set; }
        public int EMRTypeId { get; set; }

        /// <summary>
        /// Leaves every member at its default: strings null, numbers 0, flags false, CreateDate at
        /// DateTime.MinValue.
        /// </summary>
        public AccountContainer()
        {
        }

        /// <summary>
        /// Copies each argument into one property, with drName going to DoctorName and stateName
        /// going to State. status, accountTypeId and emrTypeId are adjacent int parameters, so
        /// swapping two of them still compiles and only shows up as wrong data.
        /// </summary>
        public AccountContainer(int accountId, string name, string drName, int status, int accountTypeId, int emrTypeId, string address, string city, int stateId, int countryId, string stateName, string postalCode, string phoneNumber, bool isHL7Integrated, bool isCallCenterChild, DateTime createDate)
        {
            AccountId = accountId;
            AccountTypeId = accountTypeId;
            Name = name;
            Status = status;
            EMRTypeId = emrTypeId;
            DoctorName = drName;
            Address = address;
            City = city;
            StateId = stateId;
            CountryId = countryId;
            State = stateName;
            PostalCode = postalCode;
            PhoneNumber = phoneNumber;
            IsHL7Integrated = isHL7Integrated;
            IsCallCenterChild = isCallCenterChild;
            CreateDate = createDate;
        }
    }
}
