/*
 * Business object for an EDM editor user with account, user name, ApiKey, MagicWord, auth token
 * with expiry and two status ids; GetEdmEditorUserFromContainer fills all ten properties.
 */
using System;

namespace PELVELIN.BLL.EdmEditor
{
    public class EdmEditorUser
    {
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public string UserName { get; set; }
        public string ApiKey { get; set; }
        public string MagicWord { get; set; }
        public int StatusId { get; set; }
        public int EdmStatusId { get; set; }
        public string AuthToken { get; set; }
        public DateTime TokenExpiry { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
