/*
 * Holds the fields of a resource file record and builds its disk paths and URL from configured
 * roots. FullPathToFile and FullPathToDirectory prefix RelativePath with Settings.FileRootDir.
 * FullUrlToFile prefixes it with Settings.FileRootUrl after turning backslashes into forward
 * slashes. CacheData stores a value in the shared cache with an absolute expiry when caching is
 * enabled in the ResourceFiles settings.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Caching;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using PELVELIN.DAL;

namespace PELVELIN.BLL.ResourceFiles
{
    public abstract class ResourceFilesBase : BusinessBase
    {
        private int fileId;
        private string fileName;
        private int typeId;
        private string relativePath;
        private int status;
        private int accountId;
        private string accountName;
        private int createdById;
        private DateTime createDate;



        private static ResourceFilesElement settings;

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

        public string FullPathToFile
        {
            // Plain concatenation with no separators added, so the root and RelativePath must
            // carry their own trailing separators. For example, root "C:\files\", relative
            // "acct\12\" and name "a.pdf" give "C:\files\acct\12\a.pdf".
            get { return string.Format("{0}{1}{2}",Settings.FileRootDir, relativePath, fileName); }
        }

        public string FullPathToDirectory
        {
            get { return string.Format("{0}{1}", Settings.FileRootDir, relativePath); }
        }

        public string FullUrlToFile
        {
            // Only RelativePath has backslashes swapped, so "acct\12\" becomes "acct/12/". A null
            // RelativePath throws NullReferenceException here, while the two disk-path properties
            // tolerate it.
            get { return string.Format("{0}{1}{2}", Settings.FileRootUrl, relativePath.Replace("\\", "/"), fileName); }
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

        public static ResourceFilesElement Settings
        {
            get
            {
                return ConfigManager.Settings.ResourceFiles;
            }
        }

        protected static void CacheData(string key, object data)
        {
            // Null data is skipped. The entry expires CacheDuration seconds after insertion, so
            // 300 means five minutes, and TimeSpan.Zero means reads do not extend that lifetime.
            if (Settings.EnableCaching && data != null)
                BusinessBase.Cache.Insert(key, data, null, DateTime.Now.AddSeconds(Settings.CacheDuration), TimeSpan.Zero);
        }
    }
}
