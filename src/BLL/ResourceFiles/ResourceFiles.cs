using PELVELIN.DAL;
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.ResourceFiles
{
    /// <summary>
    /// Represents a Resource files, It's the parent class of all file types.
    /// </summary>
    public class ResourceFiles : ResourceFilesBase
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ResourceFiles()
        {
        }

        /// <summary>
        /// Non-Default Constructor
        /// </summary>
        /// <param name="fileId">File Id</param>
        /// <param name="fileName">File Name</param>
        /// <param name="relativePath">Relative path</param>
        /// <param name="status">File Status</param>
        /// <param name="accountId">Account Id</param>
        /// <param name="accountName">Account Name</param>
        /// <param name="createDate">Create Date</param>
        /// <param name="createdById">Created By Id</param>
        public ResourceFiles(int fileId, string fileName, string relativePath, int status, int accountId, string accountName, DateTime createDate, int createdById)
        {
            // Unlike Mp3File, this type has no IsActive flag, and this constructor sets no TypeId.
            this.FileId = fileId;
            this.FileName = fileName;
            this.RelativePath = relativePath;
            this.Status = status;
            this.AccountId = accountId;
            this.AccountName = accountName;
            this.CreateDate = createDate;
            this.CreatedById = createdById;
        }

        /// <summary>
        /// Creates or Updates a resource file
        /// </summary>
        /// <param name="container">Container with the object's data</param>
        /// <returns>A number representing whether the function succeeded or if there was an exception</returns>
        public static int Mp3File_AddOrUpdate(Mp3FileContainer container)
        {
            // Returns the provider's int code for success or exception, not a file id.
            return SiteProvider.ResourceFiles.Mp3File_AddOrUpdate(container);
        }

        /// <summary>
        /// Gets the active mp3 greeting (1 greeting supported at a time)
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>A resource file representing a greeting</returns>
        public static Mp3File Greetings_RetrieveActiveMp3(int accountId)
        {
            // Only one greeting is active at a time. The result is null when the account has none.
            return ResourceFiles.GetMp3FileFromContainer(SiteProvider.ResourceFiles.GetActiveGreeting(accountId));
        }

        /// <summary>
        /// Gets the greeting by a given fileId.
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <param name="fileId">File Id</param>
        /// <returns></returns>
        public static Mp3File Greetings_RetrieveByFileId(int accountId, int fileId)
        {
            // Returns null when the account has no greeting with this id.
            return ResourceFiles.GetMp3FileFromContainer(SiteProvider.ResourceFiles.GreetingRetrieveByFileId(accountId, fileId));
        }

        /// <summary>
        /// Gets all the non deleted greetings
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns></returns>
        public static List<Mp3File> Greetings_RetrieveAll(int accountId)
        {
            // Passes false to the provider, which the documentation describes as excluding deleted
            // greetings.
            return ResourceFiles.GetMp3FileCollectionFromContainerCollection(SiteProvider.ResourceFiles.GetAllGreetings(accountId, false));
        }

        /// <summary>
        /// Marks a file as deleted
        /// </summary>
        /// <param name="fileId">File Id</param>
        /// <param name="accountId">Account Id</param>
        /// <returns></returns>
        public static bool DeleteFile(int fileId, int accountId)
        {
            // This is a soft delete: the status changes to Deleted and the record remains.
            return SiteProvider.ResourceFiles.UpdateFileStatus(fileId, accountId, (int)ResourceFileStatus.Deleted);
        }

        /// <summary>
        /// Sets the greeting as the one being used.
        /// </summary>
        /// <param name="fileId">file id</param>
        /// <param name="accountId">account id</param>
        /// <returns></returns>
        public static bool Greeting_MarkAsActive(int fileId, int accountId)
        {
            // Sets the active flag. Since only one greeting is active at a time, any deactivation
            // of the others is left to the provider.
            return SiteProvider.ResourceFiles.UpdateFileActiveStatus(fileId, accountId, true);
        }

        /// <summary>
        /// Markes the greeting as inactive
        /// </summary>
        /// <param name="fileId">file id</param>
        /// <param name="accountId">Account Id</param>
        /// <returns></returns>
        public static bool Greeting_MarkAsInActive(int fileId, int accountId)
        {
            // Clears the active flag for this file only.
            return SiteProvider.ResourceFiles.UpdateFileActiveStatus(fileId, accountId, false);
        }


        #region Helper Functions

        /// <summary>
        /// Returns a ResourceFiles object from a container object, it can return null if the container is null.
        /// </summary>
        /// <param name="container">Resource file container</param>
        /// <returns></returns>
        public static ResourceFiles GetResourceFilesFromContainer(ResourceFilesContainer container)
        {
            // A null container maps to null, so callers must check for null.
            if (container == null)
            {
                return null;
            }

            // The arguments are positional and must follow the constructor's parameter order.
            ResourceFiles resourceFiles = new ResourceFiles(container.FileId, container.FileName, container.RelativePath, container.Status, container.AccountId,
                container.AccountName, container.CreateDate, container.CreatedById);

            return resourceFiles;
        }

        /// <summary>
        /// Returns a collection of type Resource files
        /// </summary>
        /// <param name="recordSet">List of Resource file containers from the multiple provider</param>
        /// <returns></returns>
        public static List<ResourceFiles> GetResourceFilesCollectionFromContainerCollection(List<ResourceFilesContainer> recordSet)
        {
            List<ResourceFiles> fileTypeList = new List<ResourceFiles>();

            // A null entry in the list becomes a null element in the result. The list itself must
            // not be null.
            foreach (ResourceFilesContainer container in recordSet)
            {
                fileTypeList.Add(ResourceFiles.GetResourceFilesFromContainer(container));
            }

            return fileTypeList;
        }

        /// <summary>
        /// Returns an Mp3FileContainer from a given Mp3File.
        /// </summary>
        /// <param name="file">Mp3File object</param>
        /// <returns></returns>
        public static Mp3FileContainer GetContainerFromMp3File(Mp3File file)
        {
            // A null file maps to a null container.
            if (file == null)
            {
                return null;
            }

            // TypeId is included here, but IsActive is not passed to the container constructor.
            Mp3FileContainer container = new Mp3FileContainer(file.FileId, file.FileName, file.RelativePath, file.Status, file.TypeId, file.AccountId,
                file.AccountName, file.CreateDate, file.CreatedById);

            return container;

        }

        /// <summary>
        /// Returns an MP#File from a given Mp3FileContainer.
        /// </summary>
        /// <param name="container">Mp3FileContainer object</param>
        /// <returns></returns>
        public static Mp3File GetMp3FileFromContainer(Mp3FileContainer container)
        {
            // A missing greeting maps to null.
            if (container == null)
            {
                return null;
            }

            // IsActive is taken from the container. TypeId is not, because the Mp3File constructor
            // has no parameter for it.
            Mp3File file = new Mp3File(container.FileId, container.FileName, container.RelativePath, container.Status, container.IsActive, container.AccountId,
                container.AccountName, container.CreateDate, container.CreatedById);

            return file;

        }

        /// <summary>
        /// Returns a collection of type Mp3File 
        /// </summary>
        /// <param name="recordSet">List of Mp3File containers from the multiple provider</param>
        /// <returns></returns>
        public static List<Mp3File> GetMp3FileCollectionFromContainerCollection(List<Mp3FileContainer> recordSet)
        {
            List<Mp3File> fileTypeList = new List<Mp3File>();

            // A null entry in the list becomes a null element in the result. The list itself must
            // not be null.
            foreach (Mp3FileContainer container in recordSet)
            {
                fileTypeList.Add(ResourceFiles.GetMp3FileFromContainer(container));
            }

            return fileTypeList;
        }

        #endregion

    }
}
