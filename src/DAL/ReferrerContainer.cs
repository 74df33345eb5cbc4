/*
 * Holds one referrer row as ReferrerProvider builds it, including the query-string and keyword key
 * lists it splits from comma-separated columns; that reader never leaves either array null.
 */
using System;

namespace PELVELIN.DAL
{
    public class ReferrerContainer
    {
        #region Public Properties

        public int ReferrerId { get; set; }
        public int SourceId { get; set; }
        public String ReferrerName { get; set; }
        public String ReferrerUrl { get; set; }
        public String TransactionKey { get; set; }
        public string[] QueryStringKeys { get; set; }
        public string[] TrackKeywordKeys { get; set; }
        public bool OverwriteLeadSource { get; set; }
        public int Status { get; set; }
        #endregion Public Properties
    }
}
