/*
 * Data holder for one review site entry of an account: site id, name, description, logo, a
 * tracking flag, ordering values, contact id, review option and site link.
 */
namespace PELVELIN.DAL
{
    public class AccountReviewSiteContainer
    {
        public int SiteID { get; set; }
        public string SiteName { get; set; }
        public string SiteDescription { get; set; }
        public string Logo { get; set; }
        public bool TrackOwnReview { get; set; }
        public int SlNo { get; set; }
        public int OrderID { get; set; }
        public int ContactID { get; set; }
        public int ReviewOption { get; set; }
        public string SiteLink { get; set; }
    }
}
