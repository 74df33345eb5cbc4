using System;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Represents the data associated with an email body
    /// </summary>
    public class EmailBodyContainer
    {
        /// <summary>
        /// The account's Id associated with the body
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// The body's Id
        /// </summary>
        public int BodyId { get; set; }

        /// <summary>
        /// The name of the email body
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The current status of the email body
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// The user Id of the author of the email body
        /// </summary>
        public int AuthorId { get; set; }

        /// <summary>
        /// The user name of the author of the email body
        /// </summary>
        public string AuthorName { get; set; }

        /// <summary>
        /// The date which the email body was created
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// The date and time which the email body was last updated
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// The Id of the Fresh Chalk project the email was built with
        /// </summary>
        public string EdmProjectId { get; set; }

        /// <summary>
        /// The Id of the email in Fresh Chalk
        /// </summary>
        public string EdmId { get; set; }

        /// <summary>
        /// The raw html that contains the actual body of the email
        /// </summary>
        public string Body { get; set; }
    }
}
