/*
 * Holds a campaign id, a failure flag and a list of exception message strings.
 */
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    public class CampaignMessageUpdateResult
    {
        public int CampaignId { get; set; }

        public bool HasFailures { get; set; }

        public List<string> ExceptionMessages { get; set; }
    }
}
