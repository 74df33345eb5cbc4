using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;
using System.Web;
using System.Web.Security;

namespace PELVELIN.BLL.MediaGallery
{
    /// <summary>
    /// Shared configuration and cache helper for the media gallery classes.
    /// </summary>
    public abstract class  MediaGalleryBase : BusinessBase
    {
        //*************************************************************************
        //  S T A T I C   F I E L D S   A N D   P R O P E R T I E S  
        //*************************************************************************           
        static MediaGalleryElement settings;

        /// <summary>
        /// Media gallery settings from the configuration
        /// </summary>
        public static MediaGalleryElement Settings
        {
            // Read from configuration on each access; the static settings field is not used by
            // this getter.
            get { return ConfigManager.Settings.MediaGallery; }
        }


        /// <summary>
        /// Caches the specified data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        protected static void CacheData(string key, object data)
        {
            // Same rule as the other bases: only non-null data, only when enabled, absolute expiry
            // CacheDuration seconds after insertion.
            if (Settings.EnableCaching && data != null)
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
        }
    }
}
