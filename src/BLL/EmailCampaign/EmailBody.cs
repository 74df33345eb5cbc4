/*
 * Plain data holder for a stored email body; EmailCampaign's converter fills all eleven properties
 * from a provider container, and EmailCampaignDal copies all of them back when saving.
 */
using System;

namespace PELVELIN.BLL.EmailCampaign
{
    public class EmailBody
    {
        public Int32 AccountId { get; set; }
        public Int32 BodyId { get; set; }
        public String Name { get; set; }
        public Int32 Status { get; set; }
        public Int32 AuthorId { get; set; }
        public String AuthorName { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime LastUpdated { get; set; }
        public String EdmProjectId { get; set; }
        public String EdmId { get; set; }
        public String Body { get; set; }
    }
}
