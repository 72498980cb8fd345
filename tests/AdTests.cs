// Ads (D3, C11) and analytics (D4): a rule loads, plays and reports; its branches (the cooldown is
// in ServerTests, with the served config); events routed to the analytics SDKs their flags choose.
using System.Collections.Generic;
using System.Linq;
using InformationCollection;
using Pelvevan.Main;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts a Game, subscribes to the ad center that FenraTra.Instance holds, and
    /// records every load and play result into a shared list in arrival order. Actions that
    /// complete later are driven with game.RunUntil until an expected entry shows up, and then the
    /// test compares the full recorded sequence or the game's log. Rule ids 0, 1 and 2 come from
    /// the game's starting config. Id 9 is missing from it until a test loads a config of its own.
    /// The last two tests check analytics routing and the online-time report, and they do not use
    /// the ad center.
    /// </summary>
    public class AdTests
    {
        /// <summary>
        /// xUnit makes a new instance of the test class for each test, so entries never carry over
        /// from one test into the next.
        /// </summary>
        readonly List<string> results = new List<string>();

        /// <summary>
        /// Both handlers write the rule id followed by the error text, or "ok" when the error is
        /// null. A successful load of rule 0 therefore records "load 0 ok", and a failed play
        /// records something like "play 0 ADRule no load".
        /// </summary>
        PrireLor.AD.ADCenter Center(Game game)
        {
            var center = FenraTra.Instance.ADCenter;
            center.OnLoadResult += (id, e) => results.Add("load " + id + " " + (e ?? "ok"));
            center.OnResult += (id, e) => results.Add("play " + id + " " + (e ?? "ok"));
            return center;
        }

        [Fact]
        public void ARewardedRuleLoadsPlaysAndReports()
        {
            using (var game = new Game())
            {
                var center = Center(game);
                center.Load(0);
                Assert.True(game.RunUntil(() => results.Contains("load 0 ok")));
                center.Play(0);
                Assert.True(game.RunUntil(() => results.Contains("play 0 ok")));
                // This second Play has no Load before it, so the test expects it to fail at once
                // and not to repeat the first success.
                center.Play(0);
                // GetRange(0, 3) checks only the first three entries in order. Any later callbacks
                // do not affect the assertion.
                Assert.Equal(new[] { "load 0 ok", "play 0 ok", "play 0 ADRule no load" }, results.GetRange(0, 3));
                // Only the prefix of the analytics line is matched, so the rest of the reported
                // fields may vary.
                Assert.Contains(game.Log, l => l.StartsWith("[Analytics:WGR] A--D--S"));
            }
        }

        [Fact]
        public void AnInterstitialPlaysOnceAtATime()
        {
            using (var game = new Game())
            {
                var center = Center(game);
                center.Load(1);
                Assert.True(game.RunUntil(() => results.Contains("load 1 ok")));
                center.Play(1);
                // A second Play on an interstitial that is still playing is rejected right away.
                // That is why the rejection comes before the first play's success in the list.
                center.Play(1);
                Assert.True(game.RunUntil(() => results.Contains("play 1 ok")));
                // The whole list is compared, so the rejected Play must not also report success
                // later.
                Assert.Equal(new[] { "load 1 ok", "play 1 ADRule is playing", "play 1 ok" }, results);
            }
        }

        [Fact]
        public void ARuleTheConfigDoesNotHoldFails()
        {
            using (var game = new Game())
            {
                var center = Center(game);
                center.Load(9);
                center.Play(9);
                // Both calls fail with "no rule" before any game time passes, so nothing has to be
                // run.
                Assert.Equal(new[] { "load 9 no rule", "play 9 no rule" }, results);

                // an entry of a network this build has no manager for is passed over; the next still makes its rule
                center.LoadCfg(Newtonsoft.Json.JsonConvert.DeserializeObject<PrireLor.AD.ADCenterConfig>(
                    "{'ADInfo':[{'Id':5,'ADMgrType':0,'ADId':'admob_video'},{'Id':6,'ADMgrType':4,'ADId':'sd_rewarded_video'}],'RuleInfo':[{'Id':9,'Ads':[6]}]}"));
                // After LoadCfg, id 9 is built from ad 6 alone, so the same Load that failed
                // before now succeeds.
                center.Load(9);
                Assert.True(game.RunUntil(() => results.Contains("load 9 ok")));
            }
        }

        [Fact]
        public void ABannerRefreshesWhileShownAndReportsItsShowOnce()
        {
            using (var game = new Game())
            {
                var center = Center(game);
                center.Load(2);
                Assert.True(game.RunUntil(() => results.Contains("load 2 ok")));
                center.Play(2);
                // Twenty-five simulated seconds allow several banner refreshes. The count may be 3
                // or 4 depending on where the last refresh falls against the cutoff.
                game.Run(25f);
                Assert.InRange(game.Log.Count(l => l == "[SuperDreamSDK] Show banner sd_banner"), 3, 4);
                Assert.Single(results, "play 2 ok");
                // However many refreshes happen, the single play result and this one analytics
                // line show that a banner reports its show only once.
                Assert.Single(game.Log, "[Analytics:WGR] A--D--S+4+5+sd_banner+3");
            }
        }

        [Fact]
        public void AnEventReachesTheSdksItsFlagsChoose()
        {
            using (var game = new Game())
            {
                // Startup lines are cleared so the log holds only the lines from these two events,
                // in order.
                game.Log.Clear();
                FenraTra.Instance.IcMgr.SendEvent("tagged", IcSdkEnum.AppsFlyerProcessing);
                FenraTra.Instance.IcMgr.SendEvent("everyone", IcSdkEnum.All);
                // The AppsFlyerProcessing flag reaches only the AppsFlyer and Facebook sinks.
                // IcSdkEnum.All reaches all four, in the order WGR, AppsFlyer, Facebook,
                // TalkingData.
                Assert.Equal(new[]
                {
                    "[Analytics:AppsFlyer] tagged", "[Analytics:FacebookAnalytics] tagged",
                    "[Analytics:WGR] everyone", "[Analytics:AppsFlyer] everyone", "[Analytics:FacebookAnalytics] everyone", "[Analytics:TalkingData] everyone"
                }, game.Log);
            }
        }

        [Fact]
        public void TheOnlineTimeGoesToAnalyticsEveryTenSecondsTaggedWithThisLaunch()
        {
            using (var game = new Game())
            {
                game.Run(10f);
                // Ten simulated seconds produce one report with OnlineTime=10 for the first
                // launch, DrawID=1.
                Assert.Contains("[Analytics:WGR] Public_OnlineTime_WL {DrawID=1, OnlineTime=10}", game.Log);
                using (var again = game.Restart())
                {
                    again.Run(10f);
                    // Restart starts a second launch, so its DrawID is 2 and its online time
                    // counts from zero again.
                    Assert.Contains("[Analytics:WGR] Public_OnlineTime_WL {DrawID=2, OnlineTime=10}", again.Log);
                }
            }
        }
    }
}
