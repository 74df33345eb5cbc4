/*
 * Tests the per-account CallRail integration record. It is created, its webhook id, default lead
 * source and referrer are changed, its status is toggled, and it is read back with names resolved.
 * Each update returns whether a record changed, so for an account without one every update is
 * false and the read gives an empty object.
 */
using System;
using PELVELIN.BLL.CallRail;
using Xunit;

namespace PELVELIN.Tests
{
    public class CallRailTests
    {
        [Fact]
        public void IntegrationIsCreatedAndReadBackWithItsAccountSourceAndReferrer()
        {
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@n)", ("@n", "Harbor Vision"));
            // The source and referrer come from LeadSourceTests helpers, and their names are
            // checked below as the defaults.
            int sourceId = LeadSourceTests.Create(accountId, "Phone");
            int referrerId = LeadSourceTests.Referrer("Yelp", "yelp.com");

            Assert.True(CallRail.CreateCallRailIntegrationDetails(accountId, "hook-1"));
            Assert.True(CallRail.UpdateCallRailWebhookUrlId(accountId, "hook-2"));
            Assert.True(CallRail.UpdateCallRailDefaultLeadSource(accountId, sourceId, referrerId));

            var c = CallRail.RetrieveByAccountId(accountId);
            Assert.True(c.Id > 0);
            Assert.Equal(accountId, c.AccountId);
            Assert.Equal("Harbor Vision", c.AccountName);
            Assert.Equal("hook-2", c.CallRailWebHookUrlID);
            Assert.Equal((sourceId, "Phone"), (c.DefaultLeadSourceId, c.DefaultLeadSourceName));
            Assert.Equal((referrerId, "Yelp"), (c.DefaultReferrerId, c.DefaultReferrerName));
            // Creating the record does not activate it: status is 0 and the activation time reads
            // as DateTime.MinValue.
            Assert.Equal(0, c.StatusId);
            Assert.Equal(DateTime.MinValue, c.LastActivatedTimeStamp);
        }

        [Fact]
        public void ActivationAndDeactivationSetTheStatusAndTheirTimes()
        {
            int accountId = Db.NewId();
            CallRail.CreateCallRailIntegrationDetails(accountId, "hook");

            // true sets status 1 and the activation time. The deactivation time stays MinValue
            // until the first deactivation.
            Assert.True(CallRail.UpdateCallRailStatus(true, accountId));
            var on = CallRail.RetrieveByAccountId(accountId);
            Assert.Equal(1, on.StatusId);
            Assert.NotEqual(DateTime.MinValue, on.LastActivatedTimeStamp);
            Assert.Equal(DateTime.MinValue, on.LastDeactivatedTimeStamp);

            // false sets status 0 and records the deactivation time.
            Assert.True(CallRail.UpdateCallRailStatus(false, accountId));
            var off = CallRail.RetrieveByAccountId(accountId);
            Assert.Equal(0, off.StatusId);
            Assert.NotEqual(DateTime.MinValue, off.LastDeactivatedTimeStamp);
        }

        [Fact]
        public void AnAccountWithoutIntegrationUpdatesNothingAndReadsEmpty()
        {
            int accountId = Db.NewId();

            Assert.False(CallRail.UpdateCallRailStatus(true, accountId));
            Assert.False(CallRail.UpdateCallRailWebhookUrlId(accountId, "hook"));
            Assert.False(CallRail.UpdateCallRailDefaultLeadSource(accountId, 1, 1));
            var none = CallRail.RetrieveByAccountId(accountId);
            Assert.Equal(0, none.Id);
            // The empty object reports an empty string, not null, for the webhook id.
            Assert.Equal("", none.CallRailWebHookUrlID);
        }
    }
}
