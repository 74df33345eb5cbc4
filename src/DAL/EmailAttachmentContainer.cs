namespace PELVELIN.DAL
{
    /// <summary>
    /// Represents the data specific to an email attachment
    /// </summary>
    public class EmailAttachmentContainer
    {
        /// <summary>
        /// The file's Id as a file attachment 
        /// in the 202 database
        /// </summary>
        public int AttachmentId { get; set; }

        /// <summary>
        /// The account's Id associated 
        /// with the attachment
        /// </summary>
        public int AccountId { get; set; }

        /// <summary>
        /// The file's Id from Blob Storage
        /// </summary>
        public int FileId { get; set; }

        /// <summary>
        /// The file's location from Blob Storage
        /// </summary>
        public string FileLocation { get; set; }

        /// <summary>
        /// The name of the file associated with the attachment
        /// </summary>
        public string FileName { get; set; }
    }
}
