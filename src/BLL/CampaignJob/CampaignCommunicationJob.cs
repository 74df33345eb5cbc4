/*
 * Describes one scheduled campaign communication for a lead: job and lead ids, medium and type
 * ids, scheduled time, campaign and message names and ids, and a numeric status.
 */
namespace PELVELIN.BLL.CampaignJob
{
    using System;

    public class CampaignCommunicationJob
    {
        public long JobId { get; set; }
        public long LeadId { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Computed on each read from Status: 0 gives "Not Sent", 1 gives "Sent", and any other
        /// value, for example 2, gives "unknown(2)".
        /// </summary>
        public string StatusName
        {
            get
            {
                switch (this.Status)
                {
                    case 0:
                        return "Not Sent";
                    case 1:
                        return "Sent";
                    default:
                        return $"unknown({this.Status})";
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
