/*
 * Declares an empty internal class with only a parameterless constructor.
 */
namespace PELVELIN.BLL.EmailCampaign
{
    internal class CampaignQuery
    {
        public CampaignQuery()
        {
        }
    }
}
