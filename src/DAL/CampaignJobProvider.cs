/*
 * Holds job and scheduled communication data for campaigns as property bags; only
 * CampaignCommunicationJobContainer computes anything, turning its numeric Status into a display
 * name.
 */
using System;

namespace PELVELIN.DAL
{
    public class CampaignJobContainer
    {
        public long JobId { get; set; }
        public int AccountId { get; set; }
        public int CampaignId { get; set; }
        public int JobTypeId { get; set; }
        public int StatusId { get; set; }
        public int ChangeTypeId { get; set; }
        public long FlowChartItemId { get; set; }
        public long LeadId { get; set; }
        public long AppointmentId { get; set; }
        public DateTime TimeStamp { get; set; }
    }

    public class CampaignActionJobContainer
    {
        public long JobId { get; set; }
        public int AccountId { get; set; }
        public int CampaignId { get; set; }
        public int StatusId { get; set; }
        public long FlowChartItemId { get; set; }
        public long LeadId { get; set; }
        public long AppointmentId { get; set; }
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// MessageId, MessageTypeId and TestDetailsId exist only on the action job; otherwise it
        /// carries the same JobId, FlowChartItemId, LeadId and AppointmentId fields as
        /// CampaignJobContainer.
        /// </summary>
        public long MessageId { get; set; }
        public int MessageTypeId { get; set; }
        public long TestDetailsId { get; set; }
    }

    public class CampaignCommunicationJobContainer
    {
        public long JobId { get; set; }
        public long LeadId { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Derived on each read from Status and not stored: 0 gives Not Sent, 1 gives Sent, and any
        /// other value such as 7 gives unknown(7), so an unmapped code still shows its number.
        /// </summary>
        public string StatusName
        {
            get
            {
                switch (Status)
                {
                    case 0:
                        return "Not Sent";

                    case 1:
                        return "Sent";

                    default:
                        return string.Format("unknown({0})", Status);
                }
            }
        }
        public int CommunicationMediumId { get; set; }
        public int CommunicationTypeId { get; set; }
        public DateTime ScheduledTime { get; set; }
        public string CampaignName { get; set; }
        public int CampaignId { get; set; }
        public string MessageName { get; set; }
        public int MessageId { get; set; }
    }
}
