/*
 * Plain data holders for EDM editor records: an account summary, account settings with auth token,
 * an editor user, an email, and a template attachment. They carry no behaviour or validation, so
 * each property holds whatever its mapper or caller assigns. Four of the five are filled by the
 * reader mappers in EdmEditorProvider, and EdmEditorContainer is built elsewhere. Unset strings
 * stay null, ints 0 and DateTimes default(DateTime).
 */
namespace PELVELIN.DAL
{
    public class EdmEditorContainer
    {
        public int AccountId { get; set; }

        public string AccountName { get; set; }

        public int StatusId { get; set; }

        public int EdmStatusId { get; set; }

        public int EdmUserStatusId { get; set; }
    }

    public class EdmEditorAccountContainer
    {
        public int Id { get; set; }

        public int AccountId { get; set; }

        public bool Enabled { get; set; }

        public string AccountName { get; set; }

        public string EdmName { get; set; }

        public string AuthToken { get; set; }

        public System.DateTime AuthTokenExpiry { get; set; }

        public System.DateTime LastLogin { get; set; }

        public System.DateTime CreateDate { get; set; }
    }

    public class EdmEditorUserContainer
    {
        public int AccountId { get; set; }

        public string AccountName { get; set; }

        public string UserName { get; set; }

        public string ApiKey { get; set; }

        public string MagicWord { get; set; }

        public int StatusId { get; set; }

        /// <summary>
        /// The provider's user mapper never reads this from a column; it sets -1 on every row it
        /// maps.
        /// </summary>
        public int EdmStatusId { get; set; }

        public string AuthToken { get; set; }

        public System.DateTime TokenExpiry { get; set; }

        public System.DateTime CreateDate { get; set; }
    }

    public class EdmEditorEmailContainer
    {
        public int AccountId { get; set; }

        public string AccountName { get; set; }

        public int StatusId { get; set; }

        public string EmailName { get; set; }

        public string DefaultSubjectLine { get; set; }

        /// <summary>
        /// The provider's email mapper assigns neither EmailId nor Body, so after mapping these
        /// stay 0 and null.
        /// </summary>
        public int EmailId { get; set; }

        public string Body { get; set; }

        public int EdmTemplateId { get; set; }

        public int CreatedById { get; set; }

        public int UpdatedById { get; set; }

        public System.DateTime CreateDate { get; set; }

        public System.DateTime LastUpdate { get; set; }
    }

    public class TemplateEmailAttachmentContainer
    {
        public int Id { get; set; }

        public int AccountId { get; set; }

        public int TemplateId { get; set; }

        public string Url { get; set; }

        public int StatusId { get; set; }
    }
}
