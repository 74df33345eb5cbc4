using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Base for the resource file provider; the concrete type comes from the ResourceFiles
    /// configuration section.
    /// </summary>
    public abstract class ResourceFilesProvider : DataAdapter
    {
        private static ResourceFilesProvider instance;

        /// <summary>
        /// This provider follows the SINGLETON design pattern in which access to this 
        /// provider is consolidated through this property.
        /// </summary>
        public static ResourceFilesProvider Instance
        {
            get
            {
                // No lock is taken, so concurrent first calls can build more than one instance.
                if (instance == null)
                {
                    instance = (ResourceFilesProvider)Activator.CreateInstance(System.Type.GetType(PELVELIN.DAL.ConfigManager.Settings.ResourceFiles.ProviderType));
                    return instance;
                }
                return instance;

            }
        }

        public ResourceFilesProvider()
        {
            ConnectionString = PELVELIN.DAL.ConfigManager.Settings.ResourceFiles.ConnectionString;
            EnableCaching = PELVELIN.DAL.ConfigManager.Settings.ResourceFiles.EnableCaching;
            CacheDuration = PELVELIN.DAL.ConfigManager.Settings.ResourceFiles.CacheDuration;
        }

        /// <summary>
        /// The argument order matches the constructor: status comes before type, and the practice
        /// name fills AccountName.
        /// </summary>
        protected virtual ResourceFilesContainer GetResourceFilesContainerFromDataReader(IDataReader reader)
        {
            ResourceFilesContainer container = new ResourceFilesContainer(
                GetInteger(reader, "intFileId"),
                GetString(reader, "strFileName"),
                GetString(reader, "strRelativePath"),
                GetInteger(reader, "intStatus"),
                GetInteger(reader, "intTypeId"),
                GetInteger(reader, "intAccountId"),
                GetString(reader, "strNameOfPractice"),
                GetDateTime(reader, "dtCreateDate"),
                GetInteger(reader, "intUserId"));

            return container;

        }

        protected virtual List<ResourceFilesContainer> GetResourceFilesContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ResourceFilesContainer> collection = new List<ResourceFilesContainer>();
            while (reader.Read())
            {
                collection.Add(GetResourceFilesContainerFromDataReader(reader));
            }
            return collection;
        }
        
        #region MP3 files

        /// <summary>
        /// IsActive is read from "bitIsActive".
        /// </summary>
        protected virtual Mp3FileContainer GetMp3FileContainerFromDataReader(IDataReader reader)
        {
            Mp3FileContainer container = new Mp3FileContainer(
                GetInteger(reader, "intFileId"),
                GetString(reader, "strFileName"),
                GetString(reader, "strRelativePath"),
                GetInteger(reader, "intStatus"),
                GetInteger(reader, "intTypeId"),
                GetInteger(reader, "intAccountId"),
                GetString(reader, "strNameOfPractice"),
                GetDateTime(reader, "dtCreateDate"),
                GetInteger(reader, "intUserId") ) { IsActive = GetBoolean(reader, "bitIsActive") };

            return container;

        }

        /// <summary>
        /// Reads every remaining row; no rows gives an empty list.
        /// </summary>
        protected virtual List<Mp3FileContainer> GetMp3FileContainerCollectionFromDataReader(IDataReader reader)
        {
            List<Mp3FileContainer> collection = new List<Mp3FileContainer>();
            while (reader.Read())
            {
                collection.Add(GetMp3FileContainerFromDataReader(reader));
            }
            return collection;
        }

        #endregion MP3 files

        #region Abstract Methods
        /// <summary>
        /// Insert a record into the ResourceFiles table
        /// </summary>
        public abstract int InsertResourceFiles(ResourceFilesContainer container);

        /// <summary>
        /// Retrieves the active greeting, if any
        /// </summary>
        public abstract Mp3FileContainer GetActiveGreeting(int accountId);

        /// <summary>
        /// Retrieves a greeting based on the accountId and fileId parameters
        /// </summary>
        public abstract Mp3FileContainer GreetingRetrieveByFileId(int accountId, int fileId);

        /// <summary>
        /// Adds or updates an MP3 file record
        /// </summary>
        public abstract int Mp3File_AddOrUpdate(Mp3FileContainer container);

        /// <summary>
        /// Activates Or DeActivates a greeting 
        /// </summary>
        public abstract bool UpdateFileActiveStatus(int fileId, int accountId, bool onOff);

        /// <summary>
        /// Retrieves all greetings for a given account
        /// </summary>
        public abstract List<Mp3FileContainer> GetAllGreetings(int accountId, bool showDeleted);

        /// <summary>
        /// This is a soft delete method that updates the state of the greeting
        /// </summary>
        public abstract bool UpdateFileStatus(int fileId, int accountId, int newStatus);

        #endregion
    }
}
