/*
 * Carries one lead's details plus a list of accounts, reusing every lead field and property from
 * LeadDetailsContainer and adding only Accounts.
 */
namespace PELVELIN.DAL
{
    using System;
    using System.Collections.Generic;


    public class CloneDetailsContainer : LeadDetailsContainer
    {
        /// <summary>
        /// Null after the parameterless constructor; only the full constructor or a direct set
        /// fills it.
        /// </summary>
        public List<AccountContainer> Accounts { get; set; }

        public CloneDetailsContainer()
            : base()
        {

        }

        /// <summary>
        /// No base constructor is named, so the parameterless base runs first and the given values
        /// are then set. Gender is stored as the int passed, with no bool mapping. Base members
        /// this does not take, such as WorkNumber, DateOfBirth, Status and RepId, stay null, 0 or
        /// DateTime.MinValue.
        /// </summary>
        public CloneDetailsContainer(long leadId, int customerId, int accountId, int leadSourceId, string firstName, string lastName,
           string emailAddress, string homePhone, string phoneExtension, string cellPhone, string city,
           string stateName, int stateId, string postalCode, string comments, int gender, string leadSourceName,
           DateTime datePosted, string hL7Id, int statusId, int consultStatus, List<AccountContainer> accounts)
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
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            Gender = gender;
            LeadSourceName = leadSourceName;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            ConsultStatus = consultStatus;
            // The caller's list reference is kept, not copied, so later changes to that list show
            // here.
            Accounts = accounts;
        }
    }
}
