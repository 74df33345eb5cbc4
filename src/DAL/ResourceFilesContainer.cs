/*
 * Carries one resource-file row; Mp3FileContainer adds an active flag for MP3 rows.
 * ResourceFilesProvider fills both through their full constructors from reader columns, and for
 * MP3 rows it sets IsActive afterwards in an object initializer. The properties are plain wrappers
 * over private fields with no checks, so any value, including null names or paths, is accepted.
 */
using System;

namespace PELVELIN.DAL
{
    public class ResourceFilesContainer
    {
        private int fileId;
        private string fileName;
        private int typeId;
        private string relativePath;
        private int status;
        private int accountId;
        private string accountName;
        private int createdById;
        /// <summary>
        /// Stays DateTime.MinValue when the parameterless constructor is used and nothing assigns
        /// CreateDate.
        /// </summary>
        private DateTime createDate;

        public int FileId
        {
            get { return fileId; }
            set { fileId = value; }
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public int TypeId
        {
            get { return typeId; }
            set { typeId = value; }
        }

        public string RelativePath
        {
            get { return relativePath; }
            set { relativePath = value; }
        }

        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        public int CreatedById
        {
            get { return createdById; }
            set { createdById = value; }
        }

        public DateTime CreateDate
        {
            get { return createDate; }
            set { createDate = value; }
        }
        
        public ResourceFilesContainer() { }
        
        /// <summary>
        /// Parameter order differs from field order: status comes before typeId, and createDate
        /// before createdById. Because the two adjacent ints are easy to swap, check the order when
        /// calling this; the provider passes intStatus then intTypeId to match.
        /// </summary>
        public ResourceFilesContainer(int fileId,
                                      string fileName,
                                      string relativePath,
                                      int status,
                                      int typeId,
                                      int accountId,
                                      string accountName,
                                      DateTime createDate,
                                      int createdById)
        {
            FileId = fileId;
            FileName = fileName;
            RelativePath = relativePath;
            Status = status;
            TypeId = typeId;
            AccountId = accountId;
            AccountName = accountName;
            CreateDate = createDate;
            CreatedById = createdById;
        }
    }

    /// <summary>
    /// Adds only IsActive; every other value comes from the base class.
    /// </summary>
    public class Mp3FileContainer : ResourceFilesContainer
    {
        /// <summary>
        /// The provider assigns this from the bitIsActive column in an object initializer, which
        /// runs after the constructor finishes, so that assignment decides the final value.
        /// </summary>
        public bool IsActive { get; set; }
        public Mp3FileContainer() { }

        /// <summary>
        /// Forwards all nine values to the base constructor in the same order it receives them.
        /// </summary>
        public Mp3FileContainer(int fileId,
                                      string fileName,
                                      string relativePath,
                                      int status,
                                      int typeId,
                                      int accountId,
                                      string accountName,
                                      DateTime createDate,
                                      int createdById) : base ( fileId,
                                      fileName,
                                      relativePath,
                                      status,
                                      typeId,
                                      accountId,
                                      accountName,
                                      createDate,
                                      createdById )
        {
            IsActive = IsActive;
        }
    }

}
