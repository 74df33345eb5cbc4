using System;
using System.Web;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Location
{
    /// <summary>
    /// Base class for locations
    /// </summary>
    public abstract class LocationBase : BusinessBase
    {
        #region Properties

        //*************************************************************************
        //  S T A T I C   F I E L D S   A N D   P R O P E R T I E S  
        //*************************************************************************
        static LocationsElement settings;

        //*************************************************************************
        //  I N S T A N C E   F I E L D S   A N D   P R O P E R T I E S 
        //*************************************************************************
        /// <summary>
        /// Holds the ID of the Location
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// Holds the accountId id of the Location
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// Holds the name of the Location
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Holds the status of the Location
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Holds the street address of the Location
        /// </summary>
        public string StreetAddress { get; set; }
        /// <summary>
        /// Holds the second street address line of the Location
        /// </summary>
        public string StreetAddress2 { get; set; }

        /// <summary>
        /// Holds the city of the Location
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Holds the state ID of the Location
        /// </summary>
        public int StateId { get; set; }

        /// <summary>
        /// Holds the state name of the Location
        /// </summary>
        public string StateName { get; set; }

        /// <summary>
        /// Holds the state abbreviation of the Location
        /// </summary>
        public string StateAbbr { get; set; }

        /// <summary>
        /// Holds the postal code of the Location
        /// </summary>
        public string Postal { get; set; }

        /// <summary>
        /// Holds the phone number of the Location
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Holds the phone extension of the Location
        /// </summary>
        public string PhoneExt { get; set; }

        /// <summary>
        /// Holds the MapUrl
        /// </summary>
        public string MapUrl { get; set; }

        /// <summary>
        /// Holds the hl7Mapping
        /// </summary>
        public string  HL7Mapping { get; set; }

        /// <summary>
        /// The deletion fields are filled only by the full constructor.
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Id of the deleting member.
        /// </summary>
        public int DeletedById { get; set; }
        /// <summary>
        /// Display name of the deleting member.
        /// </summary>
        public string DeletedByName { get; set; }
        /// <summary>
        /// Meaningful only when IsDeleted is true.
        /// </summary>
        public DateTime DeleteTimeStamp { get; set; }
        /// <summary>
        /// Lower-case name, used as is by GetLocationFromContainer.
        /// </summary>
        public int phoneId { get; set; }



        /// <summary>
        /// Location settings from the configuration
        /// </summary>
        public static LocationsElement Settings
        {
            // Read from configuration on each access; the static settings field is not read here.
            get { return ConfigManager.Settings.Locations; }
        }

        #endregion

        /// <summary>
        /// Caches the specified data.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="data">The data.</param>
        protected static void CacheData(string key, object data)
        {
            // Caches only non-null data when enabled; with CacheDuration 60 an entry expires one
            // minute after insertion.
            if (Settings.EnableCaching && data != null)
                Cache.Insert(key, data, null, System.DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
        }
    }
}
