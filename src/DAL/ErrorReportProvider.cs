/*
 * Defines an error-report record and an abstract data-access base class for it. The concrete
 * provider class is named in the ErrorReport configuration section and is created on first use of
 * Instance. Subclasses implement adding an error, paged listing and lookup by id. They reuse the
 * protected mappers to turn IDataReader rows into ErrorReportContainer objects: one mapper reads
 * the current row, and the other walks the reader through all remaining rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PELVELIN.DAL {

    #region ErrorReportContainer
    /// <summary>
    /// Marked Serializable, and every property has a public setter, so instances can be filled by
    /// either constructor or by an object initializer as the mapper does.
    /// </summary>
    [Serializable]
    public class ErrorReportContainer
    {
        #region Properties
        public int Id { get; set; }
        public int categoryId { get; set; }
        public int AccountId { get; set; }
        public int LeadId { get; set; }
        public string ErrorMessage { get; set; }
        public int Severity { get; set; }
        public DateTime Timestamp { get; set; }
        /// <summary>
        /// PracticeName and TotalRecord are set only by the row mapper, from the strNameOfPractice
        /// and TotalRecord columns.
        /// </summary>
        public string PracticeName { get; set; }
        public int TotalRecord { get; set; }
        #endregion

        #region Constructors
        public ErrorReportContainer() { }
        /// <summary>
        /// Sets the seven core fields only, so PracticeName stays null and TotalRecord stays 0 on
        /// objects built this way.
        /// </summary>
        public ErrorReportContainer(int Id,int categoryId, int AccountId,int LeadId,string ErrorMessage,int Severity, DateTime Timestamp)
        {
            this.Id             = Id;
            this.categoryId     = categoryId;
            this.AccountId      = AccountId;
            this.LeadId         = LeadId;
            this.ErrorMessage   = ErrorMessage;
            this.Severity       = Severity;
            this.Timestamp       = Timestamp;
        }
        #endregion
    }
    #endregion

    public abstract class ErrorReportProvider : DataAdapter
    {
        #region Private Variables

        private static ErrorReportProvider instance;

        #endregion

        #region Abstract Functions

        public abstract void addError(ErrorReportContainer errContainer);
        /// <summary>
        /// The dates arrive as strings, and sorting and filtering arrive as raw orderby, ordertype
        /// and filterby strings; how each is parsed and applied is left to the subclass.
        /// </summary>
        public abstract List<ErrorReportContainer> GetAllError(string FromDate, 
                                                               string ToDate, 
                                                               int pageSize, 
                                                               int pageIndex, 
                                                               string orderby, 
                                                               string ordertype,
                                                               string filterby);
        public abstract ErrorReportContainer GetErrorById(int id);

        #endregion

        #region Construction
        /// <summary>
        /// Get a singleton instance of the error report data access class
        /// </summary>
        public static ErrorReportProvider Instance
        {
            get
            {
                // Lazy creation: the type name is read from configuration on the first access, and
                // the object is kept in the static field for every later call. If Type.GetType
                // cannot resolve the name it returns null and CreateInstance throws, and a type
                // that does not derive from ErrorReportProvider fails the cast.
                if (instance == null)
                {
                    instance = (ErrorReportProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.ErrorReport.ProviderType));
                }

                return instance;
            }
        }

        /// <summary>
        /// Runs when each concrete subclass is constructed and fills the inherited DataAdapter
        /// connection and caching properties from the Texting configuration section.
        /// </summary>
        public ErrorReportProvider()
        {
            //setup the connection string
            ConnectionString = ConfigManager.Settings.Texting.ConnectionString;
            EnableCaching = ConfigManager.Settings.Texting.EnableCaching;
            CacheDuration = ConfigManager.Settings.Texting.CacheDuration;
        }
        #endregion

        #region Mapping Functions
        /// <summary>
        /// Map an IDataReader to an ErrorReportContainer instance
        /// </summary>
        /// <param name="reader">The source IDataReader</param>
        /// <returns>A ErrorReportContainer instance mapped from the IDataReader</returns>
        protected virtual ErrorReportContainer GetErrorContainerFromDataReader(IDataReader reader)
        {
            // Maps only the row the reader is on, so Read must already have returned true. Column
            // names differ from property names in places: Category fills categoryId and
            // strNameOfPractice fills PracticeName.
            return new ErrorReportContainer() {
                Id       = GetInteger (reader, "id"),
                categoryId   = GetInteger(reader, "Category"),
                AccountId = GetInteger(reader, "AccountId"),
                LeadId = GetInteger(reader, "LeadId"),
                ErrorMessage = GetString (reader, "ErrorMessage"),
                Severity = GetInteger (reader, "Severity"),
                Timestamp = GetDateTime (reader, "Timestamp"),
                PracticeName = GetString(reader,"strNameOfPractice"),
                TotalRecord = GetInteger(reader,"TotalRecord")
            };
        }

        /// <summary>
        /// Map an IDataReader to a collection of ErrorReportContainer instances
        /// </summary>
        /// <param name="reader">The source IDataReader</param>
        /// <returns>A collection of ErrorReportContainer instances mapped from the IDataReader</returns>
        protected virtual List<ErrorReportContainer> GetErrorContainerCollectionFromDataReader(IDataReader reader)
        {
            var containers = new List<ErrorReportContainer>();

            // Loops until Read returns false, so an empty result gives an empty list, not null.
            // The reader is not closed here and stays with the caller.
            while (reader.Read())
            {
                containers.Add(GetErrorContainerFromDataReader(reader));
            }

            return containers;
        }
        #endregion
    }
}
