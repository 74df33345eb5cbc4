/*
 * Carries the fields used to search for or identify a lead as a plain mutable object with get and
 * set properties, plus a static accessor for the lead search configuration.
 */
using System;

namespace PELVELIN.DAL
{
    public class LeadSearchContainer
    {
        #region Variables

        private long     leadId;
        private int      customerId;
        private int      accountId;
        private string   firstName;
        private string   lastName;
        private string   phone;
        private string   emailAddress;
        private string   hl7Id;
        private DateTime datePosted;
        private static LeadSearchElement settings = null;
        private string phone2;
        #endregion
        #region Properties

        public long     LeadId     
        {
            get{return this.leadId;}
            set{this.leadId = value;}
        }

        public int      CustomerId 
        {
            get{return this.customerId;}
            set{this.customerId = value;}
        }

        public int      AccountId  
        {
            get{return this.accountId;}
            set{this.accountId = value;}
        }

        public string   FirstName  
        {
            get{return this.firstName;}
            set{this.firstName = value;}
        }

        public string   LastName   
        {
            get{return this.lastName;}
            set{this.lastName = value;}
        }

        public string   Phone      
        {
            get{return this.phone;}
            set{this.phone = value;}
        }

        public string   EmailAddress
        {
            get{return this.emailAddress;}
            set{this.emailAddress = value;}
        }

        public string   HL7Id      
        {
            get{return this.hl7Id;}
            set{this.hl7Id = value;}
        }

        public DateTime DatePosted 
        {
            get{return this.datePosted;}
            set{this.datePosted = value;}
        }

        /// <summary>
        /// Reads ConfigManager.Settings.LeadSearch on every access without storing it, so each call
        /// returns whatever that settings object currently holds.
        /// </summary>
        public static LeadSearchElement Settings
        {
            get { return ConfigManager.Settings.LeadSearch; }
        }
        public string Phone2
        {
            get { return phone2; }
            set { phone2 = value; }
        }
        /// <summary>
        /// Leaves every field at its default: zero ids, null strings and DateTime.MinValue.
        /// </summary>
        public LeadSearchContainer()
        {}

        /// <summary>
        /// The parameter order differs from the property order: hL7Id comes before phone, and
        /// phone2 comes last, so positional callers must follow this signature. Phone2 is written
        /// to its field directly, which matches what its trivial setter does.
        /// </summary>
        public LeadSearchContainer(long leadId, int customerId, int accountId, string firstName, string lastName, string hL7Id, string phone, string emailAddress, DateTime datePosted, string phone2)
        {
            this.LeadId          = leadId;
            this.CustomerId      = customerId;
            this.AccountId       = accountId;
            this.FirstName       = firstName;
            this.LastName        = lastName;
            this.HL7Id           = hL7Id;
            this.Phone           = phone;
            this.EmailAddress    = emailAddress;
            this.DatePosted      = datePosted;
            this.phone2          = phone2;
        }


        #endregion

    }
}
