namespace PELVELIN.DAL
{
    /// <summary>
    /// Represents the data necessary to identify an email campaign
    /// </summary>
    public class EmailCampaignContainer
    {
        /// <summary>
        /// The Id of the email campaign
        /// </summary>
        public int CampaignId { get; set; }

        /// <summary>
        /// The name of the email campaign
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The status of the email campaign
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// The type of the email campaign
        /// </summary>
        public int TypeId { get; set; }

        /// <summary>
        /// The template count of the template
        /// </summary>
        public int TemplateCount { get; set; }

        /// <summary>
        /// The accountid of the email campaign
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// The startdate of the email campaign
        /// </summary>
        public System.DateTime StartDate { get; set; }

        /// <summary>
        /// The expirationdate of the email campaign
        /// </summary>
        public System.DateTime ExpirationDate { get; set; }
    }
}
