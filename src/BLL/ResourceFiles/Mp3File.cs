using PELVELIN.DAL;
using System;

namespace PELVELIN.BLL.ResourceFiles
{
    /// <summary>
    /// Mp3 files, used for greetings. 
    /// </summary>
    public class Mp3File : ResourceFilesBase
    {
        /// <summary>
        /// Used by object initializers and serializers that need a parameterless constructor.
        /// </summary>
        public Mp3File()
        {
        }

        /// <summary>
        /// Non - default constructor.
        /// </summary>
        /// <param name="fileId">File Id</param>
        /// <param name="fileName">File Name</param>
        /// <param name="relativePath">Relative path</param>
        /// <param name="status">File Status</param>
        /// <param name="accountId">Account Id</param>
        /// <param name="accountName">Account Name</param>
        /// <param name="createDate">Create Date</param>
        /// <param name="createdById">Created By Id</param>
        public Mp3File(int fileId, string fileName, string relativePath, int status, bool isActive, int accountId, string accountName, DateTime createDate, int createdById)
        {
            // Base properties and IsActive are set from the arguments unchanged. TypeId is not set
            // by this constructor.
            this.FileId = fileId;
            this.FileName = fileName;
            this.RelativePath = relativePath;
            this.Status = status;
            this.IsActive = isActive;
            this.AccountId = accountId;
            this.AccountName = accountName;
            this.CreateDate = createDate;
            this.CreatedById = createdById;
        }

        /// <summary>
        /// Whether or not the greeting is activly being used
        /// </summary>
        public bool IsActive { get; set; }
    }
}
