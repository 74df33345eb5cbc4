using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace PELVELIN.DAL
{
    /// <summary>
    /// A single media gallery item: an image with its thumbnail, its size and the account that owns
    /// it.
    /// </summary>
    public class MediaItemContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public string ImageURL { get; set; }
        public string ThumbnailURL { get; set; }
        public string ImageName { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public int StatusId { get; set; }
        public DateTime CreateDate { get; set; }
        public int CreatedBy { get; set; }

    }
    /// <summary>
    /// A gallery record for an account. The property names start in lower case, unlike the other
    /// containers.
    /// </summary>
    public class MediaGalleryContainer
    {
        public int galleryId { get; set; }
        public int accountId { get; set; }
        public string galleryURL { get; set; }
        public int statusId { get; set; }
        public DateTime createDate { get; set; }
        public int createdBy { get; set; }
        public DateTime updateDate { get; set; }
        public int updatedBy { get; set; }
    }

    /// <summary>
    /// Data access layer for media gallery specific data.  Part of the Data access layer
    /// hierarchy.
    /// </summary>
    /// <remarks>This class makes use of the abstract factory pattern to create
    /// the appropriate providers of concrete implementations.  These providers will retrieve
    /// the media gallery data from the background repository.  The base implementation
    /// relies on a Microsoft SQL Server repository but can be adapted to meet specific needs such
    /// as using Oracle or retreiving the data from an XML file.</remarks>
    public abstract class MediaGalleryProvider : DataAdapter
    {
        #region Static Members
        /// <summary>
        /// Shared provider instance, created on first use from the configured MediaGallery provider
        /// type.
        /// </summary>
        private static MediaGalleryProvider instance = null;

        /// <summary>
        /// Singleton instance of the default concrete implementation.
        /// </summary>
        public static MediaGalleryProvider Instance
        {
            get
            {
                // The null check is not synchronised, so concurrent first calls may each build an
                // instance.
                if (instance == null)
                {
                    // The configured type name must resolve to a concrete MediaGalleryProvider
                    // subclass with a public parameterless constructor.
                    instance = (MediaGalleryProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.MediaGallery.ProviderType));
                }

                return instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Hidden constructor.  This ensures that only a concrete version is created.
        /// </summary>
        public MediaGalleryProvider()
            : base()
        {
            //  Set the connection string to the configured value.  The default
            //  or the override should have been set at the web.config level.
            ConnectionString = ConfigManager.Settings.MediaGallery.ConnectionString;
            //  Set the EnableCaching parameter to whatever was specified like 
            //  in the web.config file
            EnableCaching = ConfigManager.Settings.MediaGallery.EnableCaching;

            //  Set the CacheDuration parameter to whatever was specified in the
            //  web.config file
            CacheDuration = ConfigManager.Settings.MediaGallery.CacheDuration;
        }
        #endregion

        #region Abstract Methods

        public abstract int AddUpdate(MediaItemContainer container);

        public abstract int Delete(MediaItemContainer container);

        public abstract List<MediaItemContainer> RetrieveByAccountId(int accountId);

        public abstract MediaItemContainer RetrieveByUrl(int accountId, string url);

        public abstract MediaItemContainer RetrieveById(int accountId, int id);

        public abstract int MediaGalleryAdd(int userId, MediaGalleryContainer container);
        public abstract List<MediaGalleryContainer> RetrieveMediaGallery(int accountID, int galleryId);


        #endregion

        #region Data Access Methods

        #region media gallery item

        /// <summary>
        /// Reads every remaining row; when there are no rows the result is an empty list.
        /// </summary>
        protected virtual List<MediaItemContainer> GetMediaItemContainerCollectionFromDataReader(IDataReader reader)
        {
            List<MediaItemContainer> list = new List<MediaItemContainer>();
            while (reader.Read())
            {
                list.Add(GetMediaItemContainerFromDataReader(reader));
            }
            return list;
        }
        protected virtual MediaItemContainer GetMediaItemContainerFromDataReader(IDataReader reader)
        {
            // CreateDate and CreatedBy are not read from the row, so they keep their default
            // values.
            MediaItemContainer item = new MediaItemContainer
            {
                Id = base.GetInteger(reader, "id"),
                ImageName = base.GetString(reader, "Name"),
                AccountId = base.GetInteger(reader, "AccountId"),
                ImageURL = base.GetString(reader, "ImageUrl"),
                ThumbnailURL = base.GetString(reader, "ThumbnailUrl"),
                Height = base.GetInteger(reader, "Height"),
                Width = base.GetInteger(reader, "Width"),
                StatusId = base.GetInteger(reader, "StatusId")
            };

            return item;
        }
        #endregion

        protected virtual List<MediaGalleryContainer> GetMediaGalleryContainerCollectionFromDataReader(IDataReader reader)
        {
            List<MediaGalleryContainer> list = new List<MediaGalleryContainer>();
            while (reader.Read())
            {
                list.Add(GetMediaGalleryContainerContainerFromDataReader(reader));
            }
            return list;
        }
        protected virtual MediaGalleryContainer GetMediaGalleryContainerContainerFromDataReader(IDataReader reader)
        {
            // Maps a gallery row; the account id comes from the column named AccountID.
            MediaGalleryContainer item = new MediaGalleryContainer
            {
                galleryId = base.GetInteger(reader, "GalleryId"),
                accountId = base.GetInteger(reader, "AccountID"),
                galleryURL = base.GetString(reader, "GalleryURL"),                
                statusId = base.GetInteger(reader, "StatusId"),
                createDate = base.GetDateTime(reader, "CreateDate"),
                createdBy = base.GetInteger(reader, "CreatedBy"),
                updateDate = base.GetDateTime(reader, "UpdateDate"),
                updatedBy = base.GetInteger(reader, "UpdatedBy")
            };
            return item;
        }
        #endregion
    }

}
