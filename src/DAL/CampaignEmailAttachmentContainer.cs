namespace PELVELIN.DAL
{
    /// <summary>
    /// Container class for campaign email attachments.
    /// </summary>
    public class CampaignEmailAttachmentContainer
    {
        #region Properties

        /// <summary>
        /// Plain data holder with no checks. Ids default to 0 and Url to null until assigned.
        /// </summary>
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int EmailId { get; set; }
        public string Url { get; set; }
        public int StatusId { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Container default constructor
        /// </summary>
        public CampaignEmailAttachmentContainer()
        {
        }
        #endregion
    }
}
