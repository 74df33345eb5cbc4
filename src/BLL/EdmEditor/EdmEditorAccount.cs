/*
 * Business object for an EDM editor account; EdmEditor.GetEdmEditorAccountFromContainer fills all
 * nine properties, including the auth token and its expiry, from the DAL container.
 */
using System;

namespace PELVELIN.BLL.EdmEditor
{
    public class EdmEditorAccount
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public Boolean Enabled { get; set; }
        public string AccountName { get; set; }
        public string EdmName { get; set; }
        public string AuthToken { get; set; }
        public DateTime AuthTokenExpiry { get; set; }
        public DateTime LastLogin { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
