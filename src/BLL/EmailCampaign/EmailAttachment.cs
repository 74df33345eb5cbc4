/*
 * Plain data holder for an email attachment, filled by EmailCampaign's converter and sent to the
 * provider by EmailCampaignDal; FileTypeId always reads 3.
 */
using System;

namespace PELVELIN.BLL.EmailCampaign
{
    public class EmailAttachment
    {
        public Int32 AttachmentId { get; set; }
        public Int32 AccountId { get; set; }
        public String FilePath { get; set; }
        public Int32 Status { get; set; }
        public Boolean IsActive { get; set; }
        public int FileId { get; set; }
        public int FileTypeId { get { return 3; } }
        public string FileName { get; set; }
        public string FileLocation { get; set; }
    }
}
