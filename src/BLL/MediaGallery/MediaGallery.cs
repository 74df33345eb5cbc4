/*
 * Static entry points for media items and media galleries. Every method here passes its arguments
 * unchanged to SiteProvider.MediaGallery and returns that provider's result as is. Saving, lookup
 * and the return on a miss are therefore settled by the provider, not here. The class holds no
 * fields of its own, and its methods may be called in any order.
 */
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.MediaGallery
{
    public class MediaGallery : MediaGalleryBase
    {
        //*************************************************************************
        //  M E T H O D S  
        //*************************************************************************
        #region CONTROLLING METHODS


        // -----------------------------------------------------------------------
        /// <summary>
        /// Adds or updates a media item
        /// </summary>
        /// <param name="container">The media item</param>
        /// <returns></returns>
        public static int AddUpdate(MediaItemContainer container)
        {
            // Save the media item to the database
            return SiteProvider.MediaGallery.AddUpdate(container);
        }

        /// <summary>
        /// The whole container is handed over, so the provider decides which of its fields identify
        /// the item to delete; the integer result is returned unchanged.
        /// </summary>
        public static int Delete(MediaItemContainer container)
        {
            return SiteProvider.MediaGallery.Delete(container);
        }

        public static List<MediaItemContainer> RetrieveByAccountId(int accountId)
        {
            return SiteProvider.MediaGallery.RetrieveByAccountId(accountId);
        }

        /// <summary>
        /// The account ID goes to the provider with the URL, so a lookup by URL is made within one
        /// account.
        /// </summary>
        public static MediaItemContainer RetrieveByUrl(int accountId, string url)
        {
            return SiteProvider.MediaGallery.RetrieveByUrl(accountId,url);
        }

        public static MediaItemContainer RetrieveById(int accountId, int id)
        {
            return SiteProvider.MediaGallery.RetrieveById(accountId, id);
        }

        /// <summary>
        /// The user ID travels separately from the gallery container, so the container alone does
        /// not carry who adds it.
        /// </summary>
        public static int MediaGalleryAdd(int userId,MediaGalleryContainer container)
        {
            return SiteProvider.MediaGallery.MediaGalleryAdd(userId,container);
        }
        /// <summary>
        /// Returns a list of gallery containers for one gallery ID, just as the provider builds it.
        /// </summary>
        public static List<MediaGalleryContainer> RetrieveMediaGallery(int accountId, int galleryId)
        {
            return SiteProvider.MediaGallery.RetrieveMediaGallery(accountId, galleryId);
        }
        #endregion


    }
}
