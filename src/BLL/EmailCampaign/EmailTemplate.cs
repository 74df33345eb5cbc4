/*
 * Data holder for an email template, with a StatusName label derived from Status.
 */
using System;
using System.Collections.Generic;
namespace PELVELIN.BLL.EmailCampaign
{
    
    public class EmailTemplate
    {
        
        public Int32 TemplateId { get; set; }
        public Int32 AccountId { get; set; }
        public String Name { get; set; }
        public Int32 BodyId { get; set; }
        public Int32 Sort { get; set; }
        public Int32 Status { get; set; }
        public Int32 FilterCount { get; set; }
        public Int32 RepSignatureId { get; set; }
        public DateTime ExpirationDate { get; set; }
        /// <summary>
        /// EmailCampaign's template converter does not fill Filters or SqlQuery, so templates it
        /// returns have null here.
        /// </summary>
        public List<QueryFilter> Filters { get; set; }
        public String SqlQuery { get; set; }

        /// <summary>
        /// 0 reads as Disabled and 2 as Deleted; every other value, such as 1 or 3, reads as
        /// Active, whereas EmailCampaignBase.StatusName maps 3 to Deleted.
        /// </summary>
        public String StatusName
        {
            get
            {
                switch (Status)
                {
                    case 0:
                        return "Disabled";
                    case 2:
                        return "Deleted";
                    default:
                        return "Active";
                }
            }
        }

    }
}
