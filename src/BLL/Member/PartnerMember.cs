/*
 * Plain data holder for a partner user, built by GetPartnerMemberFromContainer and returned by
 * Member.PartnerLogin. It carries partner identity, branding fields, contact details and time
 * zone, with no behaviour beyond its constructors.
 */
using System;

namespace PELVELIN.BLL.Member
{
    /// <summary>
    /// Summary description for PartnerMember
    /// </summary>
    public class PartnerMember
    {
        public int UserId { get; set; }
        public int PartnerId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int MemberType { get; set; }
        public int Status { get; set; }
        public string PartnerName { get; set; }
        public string PartnerLogo { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string CellPhone { get; set; }
        public int TimeZoneId { get; set; }
        public DateTime LastModified { get; set; }
        public DateTime CreateDate { get; set; }

        public PartnerMember() { }
        /// <summary>
        /// The parameter order has to stay in step with the positional call in
        /// GetPartnerMemberFromContainer, where timeZoneId comes before lastModified.
        /// </summary>
        public PartnerMember(int userId, int partnerId, string firstName, string lastName, int memberType, int status, string partnerName, string partnerLogo,
                             string emailAddress,string phoneNumber, string cellPhone, int timeZoneId, DateTime lastModified, DateTime createDate)
        {
            UserId = userId;
            PartnerId = partnerId;
            FirstName = firstName;
            LastName = lastName;
            MemberType = memberType;
            Status = status;
            PartnerName = partnerName;
            PartnerLogo = partnerLogo;
            EmailAddress = emailAddress;
            PhoneNumber = phoneNumber;
            CellPhone = cellPhone;
            LastModified = lastModified;
            TimeZoneId = timeZoneId;
            LastModified = lastModified;
            CreateDate = createDate;
        }
    }
}
