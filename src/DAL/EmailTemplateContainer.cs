using System;
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Represents the data specific to an email template
    /// </summary>
    public class EmailTemplateContainer
    {
        /// <summary>
        /// The template's Id
        /// </summary>
        public int TemplateId { get; set; }

        /// <summary>
        /// The account's Id associated with the template
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// The name of the email template
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The Id of the email body associated with the template
        /// </summary>
        public int BodyId { get; set; }

        /// <summary>
        /// The order in which the template is sent out in the campaign
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// Current status of the template
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Rep signature of the template
        /// </summary>
        public int RepSignatureId { get; set; }

        /// <summary>
        /// List of query filters for the email template
        /// </summary>
        public List<QueryFilterContainer> Filters { get; set; }

        /// <summary>
        /// Custom Sql Query
        /// </summary>
        public string SqlQuery { get; set; }

        /// <summary>
        /// The expiration date of the email template
        /// </summary>
        public DateTime ExpirationDate { get; set; }
    }
}
