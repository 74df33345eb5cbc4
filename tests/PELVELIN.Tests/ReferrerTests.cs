/*
 * Checks that referrers are looked up by domain. Rows are seeded through the shared
 * LeadSourceTests.Referrer helper under a domain made unique with Db.NewId, and the tests read
 * back names, URLs and key lists through both Referrer and ReferrerDal.
 */
using System.Linq;
using PELVELIN.BLL.Referrer;
using Xunit;

namespace PELVELIN.Tests
{
    public class ReferrerTests
    {
        [Fact]
        public void ActiveReferrersOfTheDomainComeBackWithTheirKeys()
        {
            string domain = "site" + Db.NewId() + ".com";
            int news = LeadSourceTests.Referrer("News", "https://news." + domain + "/", 0, "utm_source,gclid");
            int blog = LeadSourceTests.Referrer("Blog", "https://blog." + domain, 0, "ref");
            // The referrer created with 1 as the third argument is expected to be left out of the
            // results.
            LeadSourceTests.Referrer("Old", "https://old." + domain, 1, "x");

            // Both URLs sit on subdomains of the domain, and both are found in creation order.
            var found = Referrer.RetrieveByDomain(domain);

            Assert.Equal(new[] { news, blog }, found.Select(r => r.ReferrerId));
            Assert.Equal(new[] { "News", "Blog" }, found.Select(r => r.ReferrerName));
            // The comma-separated key string comes back split into its parts.
            Assert.Equal(new[] { "utm_source", "gclid" }, found[0].QueryStringKeys);
            Assert.Equal(new[] { "ref" }, found[1].QueryStringKeys);
            Assert.Equal(new[] { "q" }, found[0].TrackKeywordKeys);
            Assert.True(found[0].OverwriteLeadSource);
            Assert.Equal("https://blog." + domain, found[1].ReferrerUrl);
            // Asking the data layer for the full host returns only the news referrer.
            Assert.Equal(new[] { news }, new ReferrerDal().RetrieveByDomain("news." + domain).Select(r => r.ReferrerId));
        }

        [Fact]
        public void AnUnknownDomainOrEmptyKeysGiveEmptyResults()
        {
            string domain = "plain" + Db.NewId() + ".org";
            LeadSourceTests.Referrer("Plain", "http://" + domain);

            Assert.Empty(Referrer.RetrieveByDomain("nowhere" + Db.NewId() + ".net"));
            var plain = Referrer.RetrieveByDomain(domain).Single();
            // A referrer created without keys gets an empty key array, not null.
            Assert.Empty(plain.QueryStringKeys);
        }
    }
}
