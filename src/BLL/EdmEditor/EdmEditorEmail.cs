/*
 * Business object for an EDM editor email: owning account, name, default subject line, template
 * id, status, and who created and last updated it and when.
 */
using System;

namespace PELVELIN.BLL.EdmEditor
{
    public class EdmEditorEmail
    {
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        public int StatusId { get; set; }
        public string EmailName { get; set; }
        public string DefaultSubjectLine { get; set; }
        public int EdmTemplateId { get; set; }
        public int CreatedById { get; set; }
        public int UpdatedById { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime LastUpdate { get; set; }
    }
}
