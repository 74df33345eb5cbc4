using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PELVELIN.DAL;

namespace PELVELIN.BLL.MemberTask
{
    /// <summary>
    /// Base class for member tasks
    /// </summary>
    public abstract class MemberTaskBase : BusinessBase
    {
        #region Properties

        //*************************************************************************
        //  S T A T I C   P R O P E R T I E S  
        //*************************************************************************
        static MemberTaskElement settings;

        //*************************************************************************
        //  I N S T A N C E   P R O P E R T I E S 
        //*************************************************************************
        /// <summary>
        /// id of Activity, of the task
        /// </summary>
        public long ActivityId { get; set; }


        /// <summary>
        /// id of lead of the task
        /// </summary>
        public long LeadId { get; set; }

        /// <summary>
        /// id of employee/rep
        /// </summary>
        public int RepId { get; set; }


        /// <summary>
        /// first name of the lead
        /// </summary>
        public string LeadFirstName { get; set; }

        /// <summary>
        /// last name of the lead
        /// </summary>
        public string LeadLastName { get; set; }

        /// <summary>
        /// first name of the rep
        /// </summary>
        public string RepFirstName { get; set; }

        /// <summary>
        /// last name of the rep
        /// </summary>
        public string RepLastName { get; set; }


        /// <summary>
        /// description of the task
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// due date of the task
        /// </summary>
        public DateTime TimeStamp { get; set; }

		/// <summary>
        /// Member task settings from the configuration
        /// </summary>
        public static MemberTaskElement Settings
        {
            // Read from configuration on every access rather than from the static settings field,
            // so a changed configuration is picked up without a restart.
            get { return ConfigManager.Settings.MemberTask; }
        }

        #endregion

        /// <summary>
        /// Caches the specified data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        protected static void CacheData(string key, object data)
        {
            // Null data is never cached, and nothing is cached when caching is off. Expiry is
            // absolute: with CacheDuration 300, an entry inserted at 10:00:00 is dropped at
            // 10:05:00 however often it is read, since the sliding window is TimeSpan.Zero.
            if (Settings.EnableCaching && data != null)
                Cache.Insert(key, data, null, System.DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
        }
    }
}
