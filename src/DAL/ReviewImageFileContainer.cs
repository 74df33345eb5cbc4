/*
 * Identifies one review image by entry type, entry id, image type and file name.
 */
namespace PELVELIN.DAL
{
    public class ReviewImageFileContainer
    {
        public int EntryType { get; set; }
        public int EntryTypeID { get; set; }
        public int ImageType { get; set; }
        public string ImageName { get; set; }
    }
}
