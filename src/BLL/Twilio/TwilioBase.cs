/*
 * Abstract base for the Twilio business classes. It carries to/from phone numbers and an id as
 * instance state, and gives static access to the Twilio configuration section plus a cache-insert
 * helper controlled by that section.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
    public abstract class TwilioBase : BusinessBase
    {
        private string toPhone;
        private string fromPhone;
        private int id;

        private static TwilioElement settings = null;

        #region Properties
		
		public string ToPhone
        {
            get { return toPhone; }
            set { toPhone = value; }
        }

        public string FromPhone
        {
            get { return fromPhone; }
            set { fromPhone = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
		
		/// <summary>
		/// Reads the Twilio configuration section on each access.
		/// </summary>
		public static TwilioElement Settings
        {
            get { return ConfigManager.Settings.Twilio; }
        }
		
		#endregion

        #region Helpers

        /// <summary>
        /// Inserts with an absolute expiry of CacheDuration seconds from now and no sliding
        /// renewal; null data and a disabled caching flag both skip the insert.
        /// </summary>
        protected static void CacheData(string key, object data)
        {
            if (Settings.EnableCaching && data != null)
                Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), System.Web.Caching.Cache.NoSlidingExpiration);
        }

        #endregion
    }
}
