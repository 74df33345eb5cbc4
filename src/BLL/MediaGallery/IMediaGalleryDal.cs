/*
 * Handles media items and galleries. Items are added, updated, deleted and read by account, URL or
 * id, and galleries are added and read. Enums number the image types and the item and gallery
 * statuses.
 */
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.MediaGallery
{
    public enum MediaType
    {
        Jpg = 0,
        Png = 1,
    }

    public enum MediaStatus
    {
        Active = 0,
        Pending = 1,
        Deleted = 2,
    }

    /// <summary>
    /// Same numbering as MediaStatus: Active 0, Pending 1, Deleted 2.
    /// </summary>
    public enum GalleryStatus
    {
        Active = 0,
        Pending = 1,
        Deleted = 2,
    }

    public interface IMediaGalleryDal
    {
        // Media Item Implementation
        int AddUpdate(MediaItemContainer container);
        int Delete(MediaItemContainer container);
        List<MediaItemContainer> RetrieveByAccountId(int accountId);
        MediaItemContainer RetrieveByUrl(int accountId, string url);
        MediaItemContainer RetrieveById(int accountId, int id);

        // Media Gallery
        int MediaGalleryAdd(int userId, MediaGalleryContainer container);
        List<MediaGalleryContainer> RetrieveMediaGallery(int accountId, int galleryId);
    }
}
