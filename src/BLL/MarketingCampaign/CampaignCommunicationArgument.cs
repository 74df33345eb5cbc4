/*
 * Pairs a Key string with a Value string and ties the pair to a communication through
 * CommunicationId.
 */
using System.Web;

namespace PELVELIN.BLL.MarketingCampaign
{
    public class CampaignCommunicationArgument
    {
        #region fields
        public int ArgumentId { get; set; }
        public int CommunicationId { get; set; }

        public string Key { get; set; }
        public string Value { get; set; }
        
        #endregion


    }
}
