/*
 * Implements IMediaGalleryDal by forwarding every call to the matching static MediaGallery method.
 * A call therefore runs from the interface through MediaGallery to SiteProvider.MediaGallery, with
 * arguments and results passed through unchanged.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.MediaGallery
{
    public class MediaGalleryDal : IMediaGalleryDal
    {


        /// <summary>
        /// The provider decides whether the container is added or updated.
        /// </summary>
        public int AddUpdate(MediaItemContainer container)
        {            
            return MediaGallery.AddUpdate(container);
        }

        public int Delete(MediaItemContainer container)
        {
            return MediaGallery.Delete(container);
        }

        public List<MediaItemContainer> RetrieveByAccountId(int accountId)
        {            
            return MediaGallery.RetrieveByAccountId(accountId);
        }

        public MediaItemContainer RetrieveByUrl(int accountId, string url)
        {
            return MediaGallery.RetrieveByUrl(accountId,url);
        }

        public MediaItemContainer RetrieveById(int accountId, int id)
        {
            return MediaGallery.RetrieveById(accountId, id);
        }

        /// <summary>
        /// The user ID is forwarded next to the container, in the same order the static method
        /// expects.
        /// </summary>
        public int MediaGalleryAdd(int userId,MediaGalleryContainer container)
        {            
            return MediaGallery.MediaGalleryAdd(userId,container);
        }
        public List<MediaGalleryContainer> RetrieveMediaGallery(int accountId, int galleryId)
        {
            return MediaGallery.RetrieveMediaGallery(accountId,galleryId);
        }
    }
}
