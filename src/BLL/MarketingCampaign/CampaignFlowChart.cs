/*
 * Holds one flow-chart item of a campaign: its ids, message settings, position and size on the
 * chart, timing fields and condition fields. It has no logic of its own.
 */
using System;
using System.Web;

namespace PELVELIN.BLL.MarketingCampaign
{
    public class CampaignFlowChart
    {
        public int ItemId { get; set; }

        public int CampaignId { get; set; }
        public string CampaignName { get; set; }

        public int AccountId { get; set; }

        public int StatusId { get; set; }

        public int TypeId { get; set; }
        /// <summary>
        /// Unlike the other campaign types, TypeName is stored rather than derived, so nothing
        /// keeps it in step with TypeId.
        /// </summary>
        public string TypeName { get; set; }

        public int MessageId { get; set; }

        public string Description { get; set; }

        public string Message { get; set; }

        public double Left { get; set; }

        public double Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public int SignatureId { get; set; }

        public bool UseAssignedRep { get; set; }
        public string FromEmail { get; set; }
        public string FromPhone { get; set; }

        public string SubjectLine { get; set; }

        public int When { get; set; }
        public int WhenMetric { get; set; }
        /// <summary>
        /// Nullable, so an item can carry no date, while When and WhenMetric are plain ints that
        /// default to 0.
        /// </summary>
        public DateTime? WhenDate { get; set; }
        public int IfType { get; set; }
        public string IfValue { get; set; }

        public int SortOrder { get; set; }

        public bool IsIfChild { get; set; }

        public bool IsMandatory { get; set; }


    }
}
