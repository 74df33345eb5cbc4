/*
 * Holds one lead's identity, contact, address, source and status data as settable properties; most
 * of them are filled by a positional constructor. FullName joins the first and last names with a
 * space. The static AutoComplete builds a small array of leads for an account with ids set and all
 * text left empty.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Web; using System.Web.UI; using System.Web.UI.HtmlControls;

namespace PELVELIN.DAL.BLL.Lead { public class Lead { public long LeadId { get; set; } public long CustomerId { get; set; } public long AccountId { get; set; } public int LeadSourceId { get; set; } public string FirstName { get; set; } public string LastName { get; set; } public string FullName { get { return string.Format("{0} {1}", FirstName, LastName); } } public string EmailAddress { get; set; } public string PhoneNumber { get; set; } public string PhoneExtension { get; set; } public string PhoneNumber2 { get; set; } public string Address { get; set; } public string Address2 { get; set; } public string City { get; set; } public string StateName { get; set; } public int StateId { get; set; } public string PostalCode { get; set; } public string Comments { get; set; } public bool IsMale { get; set; } public string LeadSourceName { get; set; } public DateTime DateOfBirth { get; set; } public DateTime DatePosted { get; set; } public string HL7Id { get; set; } public int Status { get; set; } public string StatusText { get; set; } public int RepId { get; set; } public Lead(long leadId, long customerId, int accountId, int leadSourceId, string firstName, string lastName, string emailAddress, string phone, string phone2, string phoneExt, string address, string city, int stateId, string stateName, string postalCode, bool isMale, string leadSourceName, int status, string statusText, string hl7Id, int repId)
        {
            // Address2, Comments, DateOfBirth and DatePosted are not set here, so they keep their
            // defaults: null for the strings and DateTime.MinValue for the dates.
            LeadId = leadId;
            CustomerId = customerId;
            // accountId arrives as int and widens implicitly to the long AccountId property.
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            PhoneNumber = phone;
            PhoneNumber2 = phone2;
            PhoneExtension = phoneExt;
            Address = address;
            City = city;
            StateId = stateId;
            StateName = stateName;
            PostalCode = postalCode;
            IsMale = isMale;
            LeadSourceName = leadSourceName; Status = status;
            StatusText = statusText;
            HL7Id = hl7Id;
            RepId = repId;
        }
        public static IEnumerable<Lead> AutoComplete(int accountId, string search)
        {
            Random randomNumberGenerator = new Random();
            // Next(0, 8) excludes its upper bound, so 0 to 7 leads come back; with 3, the leads
            // get LeadId 0, 1, 2 and CustomerId -1, 0, 1.
            var numberOfResults = randomNumberGenerator.Next(0, 8);
            Lead[] returnResults = new Lead[numberOfResults];

            for (int i = 0; i < numberOfResults; i++)
            {
                // With both name parts empty, FullName on each of these leads is a single space.
                returnResults[i] = new Lead(i, i - 1, accountId, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, string.Empty, string.Empty, false, string.Empty, 0, string.Empty, string.Empty, 0);
            }

            return returnResults;
        }
    }
}
