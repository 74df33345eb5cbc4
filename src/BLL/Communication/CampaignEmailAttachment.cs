/*
 * Plain property bag for one attachment of a campaign email: the owning account and email, its URL
 * and a status id.
 */
namespace PELVELIN.BLL.Communication
{
    public class CampaignEmailAttachment
    {
        #region Properties

        public int Id { get; set; }
        public int AccountId { get; set; }
        public int EmailId { get; set; }
        public string Url { get; set; }
        public int StatusId { get; set; }

        #endregion Properties
    }
}
