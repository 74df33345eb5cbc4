/*
 * Abstract base for the EDM editor classes that exposes the EdmEditor configuration section and a
 * caching helper.
 */
using System;

namespace PELVELIN.BLL.EdmEditor
{
    public abstract class EdmEditorBase : BusinessBase
    {
        #region Configuration
        static DAL.EdmEditorElement settings;

        public static DAL.EdmEditorElement Settings
        {
            get
            {
                return DAL.ConfigManager.Settings.EdmEditor;
            }
        }
        #endregion

        #region Caching
        /// <summary>
        /// Stores data only when caching is enabled and data is not null, with an absolute expiry
        /// of CacheDuration seconds from now and no sliding expiry; for example, 300 keeps the
        /// entry for five minutes.
        /// </summary>
        protected static void CacheData(string key, object data)
        {
            if (EdmEditorBase.Settings.EnableCaching && data != null)
                EdmEditorBase.Cache.Insert(key, data, null, System.DateTime.Now.AddSeconds(EdmEditorBase.Settings.CacheDuration), TimeSpan.Zero);
        }
        #endregion
    }
}
