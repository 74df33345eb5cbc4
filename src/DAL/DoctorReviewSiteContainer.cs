/*
 * Data holder for one review site entry of a doctor, with the same members as the account review
 * site entry: site id, name, description, logo, tracking flag, ordering values, contact id, review
 * option and link.
 */
namespace PELVELIN.DAL
{
    public class DoctorReviewSiteContainer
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
