// The hall's progress: refit (C4), income (C5), tasks and achievements (C6), daily sign-in (C7),
// settings (C8), guidance and hints (C10), and the rules they rest on.
using System;
using System.Globalization;
using Pelvevan.BallColliderBall;
using Pelvevan.Main;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProgressTests
    {
        /// <summary>
        /// Prefs is re-evaluated on every access, so after a Restart it reaches whatever manager
        /// the DataCenter holds then, not one captured earlier.
        /// </summary>
        static BallPlayerPrefsManage Prefs => FenraTra.Instance.DataCenter.Get<GameMainBall>("BallColliderBall").ballGameManage.playerPrefsManage;

        // A player past the first match whose award box has given debris (what the match and the box leave saved), started again.
        static Game Veteran(Action<BallPlayerPrefsManage> give = null)
        {
            // Prefs needs a running game to resolve, so the game starts before the saved values
            // are written; Restart then starts over on those saved values.
            var game = new Game();
            // These four values, set together, move the player past the first-start, award-box and
            // debris-shop guidance; EachGuidanceShowsUntilItsButtonIsPressedOnce shows what
            // happens when the last of them is left unset.
            Prefs.gameStartsNumber = 1;
            Prefs.isPlayedCompulsoryUnlockedBoxGuidance = true;
            Prefs.isOpenedDebris = true;
            Prefs.isPlayedCompulsoryDebrisShopGuidance = true;
            // give runs after the defaults, so a caller can override any of them as well as add
            // its own values.
            give?.Invoke(Prefs);
            return game.Restart();
        }

        /// <summary>
        /// The "#n" suffix picks the nth object with that name. The first row's button changes
        /// selfSpeedUpgradeLevel, the second selfForceUpgradeLevel and the fourth
        /// selfGoldUpgradeLevel, as the asserts below show.
        /// </summary>
        const string TyreRow = "UIRefitUpgradeInterior(Clone)", EngineRow = "UIRefitUpgradeInterior(Clone)#2", CoinsRow = "UIRefitUpgradeInterior(Clone)#4";

        [Fact]
        public void AnUpgradeSpendsGoldAndDebrisAndRaisesTheLevel()
        {
            // 1000 gold and 3 speed debris cover the first tyre upgrade, which the asserts below
            // show costs 200 gold and 2 debris.
            using (var game = Veteran(p => { p.Gold = 1000; p.selfSpeedDebris = 3; }))
            {
                game.Do("click refitUpgradeBtn");
                // The shown level is the saved level plus one: saved level 0 reads "LV:1" and
                // saved level 1 reads "LV:2".
                Assert.Contains("levelText \"LV:1\"", game.Do("tree " + TyreRow));
                game.Do("click " + TyreRow + "/upgradeBtn");
                // Worked: 1000 - 200 = 800 gold, 3 - 2 = 1 debris left, level 0 → 1.
                Assert.Equal((800, 1, 1), (Prefs.Gold, Prefs.selfSpeedDebris, Prefs.selfSpeedUpgradeLevel));
                Assert.Contains("goldText \"800\"", game.Do("tree GoldManage"));
                var row = game.Do("tree " + TyreRow);
                Assert.Contains("levelText \"LV:2\"", row);
                // The slider sets the 1 debris left against the 4 needed for the next level.
                Assert.Contains("sliderText \"1/4\"", row);
                game.NoExceptions();
            }
        }

        [Fact]
        public void NoUpgradeAtTheMaxLevelWithTooLittleDebrisOrTooLittleGold()
        {
            // There are three separate refusals. Speed is already at level 5, the top. Force has
            // only 1 debris. The coins row has enough debris, but 250 gold is less than its price.
            using (var game = Veteran(p => { p.Gold = 250; p.selfSpeedUpgradeLevel = 5; p.selfForceDebris = 1; }))
            {
                game.Do("click refitUpgradeBtn");
                // At the top level the price text reads "Max" instead of an amount, and pressing
                // the button changes neither gold nor level.
                Assert.Contains("goldText \"Max\"", game.Do("tree " + TyreRow));
                game.Do("click " + TyreRow + "/upgradeBtn");
                Assert.Equal((250, 5), (Prefs.Gold, Prefs.selfSpeedUpgradeLevel));

                game.Do("click " + EngineRow + "/upgradeBtn");
                // When debris is short, the upgrade opens the debris box panel instead of
                // spending.
                Assert.Contains("UIDebris(Clone)", game.Screen);
                Assert.Equal((250, 0), (Prefs.Gold, Prefs.selfForceUpgradeLevel));
                game.Do("click UIDebris(Clone)/closeBtn");

                game.Do("click " + CoinsRow + "/upgradeBtn");
                // The coins row refuses with a hint only; gold and level stay as they were.
                Assert.Contains("UIHintText(Clone) \"Not enough gold\"", game.Screen);
                Assert.Equal((250, 0), (Prefs.Gold, Prefs.selfGoldUpgradeLevel));
                game.NoExceptions();
            }
        }

        /// <summary>
        /// Total debris across the three kinds. A debris box may split its pieces among them, so
        /// the tests compare the sum.
        /// </summary>
        static int Debris => Prefs.selfSpeedDebris + Prefs.selfForceDebris + Prefs.selfStabilizationDebris;

        [Fact]
        public void TheDebrisBoxSellsForDiamonds()
        {
            // 25 diamonds cover the 20-diamond price shown on the panel, leaving 5.
            using (var game = Veteran(p => p.Diamond = 25))
            {
                game.Do("click refitUpgradeBtn");
                game.Do("click UIRefitUpgrade(Clone)/buyDebrisBtn");
                Assert.Contains("diamondText \"20\"", game.Do("tree UIDebris(Clone)"));
                game.Do("click UIDebris(Clone)/buyBtn");
                Assert.Equal(5, Prefs.Diamond);
                // The purchase gives 6 to 12 pieces in all and opens the box-opening panel.
                Assert.InRange(Debris, 6, 12);
                Assert.Contains("UIOpenBoxMgr(Clone)", game.Screen);
                game.NoExceptions();
            }
        }

        [Fact]
        public void WithTooFewDiamondsAnAdOpensTheDebrisBoxThenItWaitsItsTime()
        {
            // 19 diamonds is one short of the 20-diamond price.
            using (var game = Veteran(p => { p.Diamond = 19; p.isOnBgm = false; }))
            {
                game.Do("click refitUpgradeBtn");
                game.Do("click UIRefitUpgrade(Clone)/buyDebrisBtn");
                game.Do("click UIDebris(Clone)/buyBtn");
                Assert.Contains("UIHintText(Clone) \"Not enough diamonds\"", game.Screen);
                Assert.Equal((19, 0), (Prefs.Diamond, Debris));

                game.Run(1f);
                game.Do("click UIDebris(Clone)/adBtn");
                // The ad pays out over frames, so the debris only arrives while RunUntil advances
                // them, here within 3 seconds.
                Assert.True(game.RunUntil(() => Debris > 0, 3f));
                // The ad costs no diamonds and counts once in allWatchAdNum.
                Assert.Equal((19, 1), (Prefs.Diamond, Prefs.allWatchAdNum));
                game.Run(1f);
                game.Do("click UIRefitUpgrade(Clone)/buyDebrisBtn");
                var panel = game.Do("tree UIDebris(Clone)");
                // After the ad the panel hides both buttons and shows a countdown. "00:01:5"
                // matches anything from 1:59 down to 1:50, which allows for the seconds that
                // passed before reopening.
                Assert.DoesNotContain("buyBtn", panel);
                Assert.DoesNotContain("adBtn", panel);
                Assert.Contains("timeText \"00:01:5", panel);
                game.NoExceptions();
            }
        }

        [Fact]
        public void OnlineGoldGrowsEveryTenSecondsOnceCoinsAreUpgradedAndIsCollected()
        {
            // 300 gold pays the first coins upgrade exactly: after collecting, gold is 10, all of
            // it from the online award.
            using (var game = Veteran(p => p.Gold = 300))
            {
                // With the coins level still 0, the hall shows no online gold button.
                Assert.DoesNotContain("onLineAwardGold", game.Screen);
                game.Do("click refitUpgradeBtn");
                game.Do("click " + CoinsRow + "/upgradeBtn");
                game.Do("click UIRefitUpgrade(Clone)/closeBtn");
                // 9.5 seconds stay under the first ten-second step, so the counter still reads 0;
                // the next 11 seconds bring the total to 20.5.
                game.Run(9.5f);
                Assert.Contains("onLineAwardGold [button]\n  Text \"0\"", game.Do("tree onLineAwardGold"));
                game.Run(11f);
                Assert.Contains("Text \"10\"", game.Do("tree onLineAwardGold"));
                game.Do("click onLineAwardGold");
                // Collecting adds the 10 to the 0 left after the upgrade and resets the counter to
                // 0.
                Assert.Equal(10, Prefs.Gold);
                Assert.Contains("Text \"0\"", game.Do("tree onLineAwardGold"));
                Assert.Contains("UIAddCurrencyAnim(Clone)", game.Screen);
                game.NoExceptions();
            }
        }

        // The time of leaving that the game saved on pause, set back as if the player had been away that long; no frames run meanwhile.
        static void AwayFor(Game game, TimeSpan away)
        {
            game.Do("pause");
            game.Run(30f);
            // This is written after pause has stored its own leaving time, so resume measures the
            // span chosen here, not the moments that really passed.
            Prefs.offLineAwardGoldTime = (DateTime.Now - away).ToString();
            game.Do("resume");
        }

        [Fact]
        public void TheOfflineRewardComesOnResumeAfterFiveMinutesAway()
        {
            // At coins level 1, six minutes away pay 180, which is 30 gold a minute.
            using (var game = Veteran(p => p.selfGoldUpgradeLevel = 1))
            {
                var onlineGold = game.Do("tree onLineAwardGold");
                AwayFor(game, TimeSpan.FromMinutes(6));
                // Time away leaves the online counter as it was.
                Assert.Equal(onlineGold, game.Do("tree onLineAwardGold"));
                var panel = game.Do("tree UIOfflineReward(Clone)");
                Assert.Contains("goldText \"180\"", panel);
                // Only the minutes are checked, so a drifting second count does not matter.
                Assert.Contains("offlineTimeText \"00:06:", panel);
                game.Do("click receiveBtn");
                Assert.Equal(180, Prefs.Gold);
                game.Run(1f);
                // The panel closes over frames, so its absence is checked after a second has run.
                Assert.DoesNotContain("UIOfflineReward", game.Screen);
                game.NoExceptions();
            }
        }

        [Fact]
        public void TheOfflineRewardCountsFiveToSixtyMinutesAndAnAdDoublesIt()
        {
            using (var game = Veteran(p => p.selfGoldUpgradeLevel = 1))
            {
                // 4.9 minutes is under the five-minute floor, so no panel opens; the same game
                // then goes away again, this time for 3 hours.
                AwayFor(game, TimeSpan.FromMinutes(4.9));
                Assert.DoesNotContain("UIOfflineReward", game.Screen);

                AwayFor(game, TimeSpan.FromHours(3));
                var panel = game.Do("tree UIOfflineReward(Clone)");
                // Three hours count as the 60-minute cap: 60 × 30 = 1800.
                Assert.Contains("goldText \"1800\"", panel);
                Assert.Contains("offlineTimeText \"More than an hour\"", panel);
                game.Run(1f);
                game.Do("click adBtn");
                // The ad reward arrives over frames; gold then holds twice the capped 1800, that
                // is 3600.
                Assert.True(game.RunUntil(() => Prefs.Gold > 0, 3f));
                Assert.Equal(3600, Prefs.Gold);
                game.NoExceptions();
            }
        }

        [Fact]
        public void TheDailyLoginTaskCompletesAndIsClaimedOnce()
        {
            // A fresh save, not Veteran: the daily-login task completes at start, so its popup is
            // already on screen.
            using (var game = new Game())
            {
                var popup = game.Do("tree UICompleteTaskOrAchievement(Clone)");
                Assert.Contains("\"Task complete\"", popup);
                Assert.Contains("\"Daily login\"", popup);
                game.Do("click taskBtn");
                var row = game.Do("tree TaskPersonInterior(Clone)");
                Assert.Contains("introLText \"Daily login\"", row);
                Assert.Contains("ratioText \"1/1\"", row);
                game.Do("click TaskPersonInterior(Clone)/gatherBtn");
                // Claiming pays 100 gold onto a starting balance of 0.
                Assert.Equal(100, Prefs.Gold);
                Assert.Contains("UIAddCurrencyAnim(Clone)", game.Screen);
                game.Do("click UITaskAndAchievements(Clone)/closeBtn");
                game.Run(1f);

                using (var again = game.Restart())
                {
                    Assert.DoesNotContain("UICompleteTaskOrAchievement", again.Screen);
                    again.Do("click taskBtn");
                    var claimed = again.Do("tree UITaskAndAchievements(Clone)");
                    // The claimed daily-login row is looked for from the sixth row onward.
                    Assert.Contains("introLText \"Daily login\"", claimed.Substring(claimed.IndexOf("TaskPersonInterior(Clone)#6")));
                    // Splitting on "gatherBtn" and subtracting one counts its occurrences, so
                    // exactly five gather buttons are on the panel.
                    Assert.Equal(5, claimed.Split("gatherBtn").Length - 1);
                    // Gold is still 100: the restart paid nothing again.
                    Assert.Equal(100, Prefs.Gold);
                    again.NoExceptions();
                }
            }
        }

        [Fact]
        public void AnAchievementCompletesWithItsPopupAndIsClaimedOnce()
        {
            using (var game = Veteran())
            {
                // The collision count is raised while the hall is open; the popup that follows
                // names the achievement it completed.
                Prefs.allCollisionNumber = 2;
                var popup = game.Do("tree UICompleteTaskOrAchievement(Clone)");
                Assert.Contains("\"Achievement unlocked\"", popup);
                Assert.Contains("\"Happy crash\"", popup);
                game.Do("click taskBtn");
                game.Do("click achievementToggle");
                var row = game.Do("tree AchievementsPersonInterior(Clone)");
                Assert.Contains("introLText \"Happy crash\"", row);
                game.Do("click AchievementsPersonInterior(Clone)/gatherBtn");
                Assert.Equal(100, Prefs.Gold);
                // After the claim, the row looked up as #18 carries no gather button.
                Assert.DoesNotContain("gatherBtn", game.Do("tree AchievementsPersonInterior(Clone)#18"));
                game.NoExceptions();
            }
        }

        [Fact]
        public void DailyTasksStartAgainOnANewDayAndAchievementsStay()
        {
            var game = new Game();
            game.Do("click taskBtn");
            game.Do("click TaskPersonInterior(Clone)/gatherBtn");
            // Both ad counters stand at 2 before the day changes; afterwards the daily one is 0
            // and the all-time one is still 2.
            Prefs.dailyWatchAdNumber = 2;
            Prefs.allWatchAdNum = 2;
            // Moving dailyTaskTime a day back makes the restarted game treat today as a new day.
            PlayerPrefs.SetString("dailyTaskTime", DateTime.Now.AddDays(-1).ToString());
            game.NoExceptions();
            using (var again = game.Restart())
            {
                Assert.Contains("\"Daily login\"", again.Do("tree UICompleteTaskOrAchievement(Clone)"));
                Assert.Equal((0, 2), (Prefs.dailyWatchAdNumber, Prefs.allWatchAdNum));
                again.Do("click taskBtn");
                again.Do("click TaskPersonInterior(Clone)/gatherBtn");
                // Daily login pays again on the new day: 100 + 100 = 200.
                Assert.Equal(200, Prefs.Gold);
                again.NoExceptions();
            }
        }

        [Fact]
        public void SignInPaysOnceADayAndThePopupDoesNotComeBackThatDay()
        {
            using (var game = Veteran())
            {
                // RemindMake under the sign-in button marks a sign-in not yet claimed.
                Assert.Contains("RemindMake", game.Do("tree signInBtn"));
                var panel = game.Do("tree UISign_In(Clone)");
                Assert.Contains("signBtn [button]", panel);
                Assert.Contains("day7\n    Text \"1000\"", panel);
                game.Do("click signBtn");
                Assert.Equal(100, Prefs.Gold);
                panel = game.Do("tree UISign_In(Clone)");
                Assert.Contains("signBtn [button off]", panel);
                // Day 1 pays 100 and is marked signed, and the button is switched off; the second
                // press below adds nothing.
                Assert.Contains("day1\n    Text \"100\"\n    signed", panel);
                game.Do("click signBtn");
                Assert.Equal(100, Prefs.Gold);
                game.Do("click UISign_In(Clone)/closeBtn");
                game.Run(1f);
                Assert.DoesNotContain("RemindMake", game.Do("tree signInBtn"));

                using (var again = game.Restart())
                {
                    // On the same day the popup does not open again after a restart, though the
                    // panel still opens by hand.
                    Assert.DoesNotContain("UISign_In", again.Screen);
                    again.Do("click signInBtn");
                    Assert.Contains("signBtn [button off]", again.Do("tree UISign_In(Clone)"));
                    again.NoExceptions();
                }
            }
        }

        [Fact]
        public void ANewDayBringsTheSignInPopupAndTheNextDaysReward()
        {
            var game = Veteran();
            game.Do("click signBtn");
            game.NoExceptions();
            // SignData moved a day back makes the restart a new day; day 2 pays 200, added to day
            // 1's 100 for 300.
            PlayerPrefs.SetString("SignData", DateTime.Now.AddDays(-1).ToString());
            using (var again = game.Restart())
            {
                again.Do("click signBtn");
                Assert.Equal(300, Prefs.Gold);
                again.NoExceptions();
            }
        }

        [Fact]
        public void SavedTimesReadBackOnAPhoneSetToAnotherCalendar()
        {
            var culture = CultureInfo.CurrentCulture;
            var game = Veteran();
            // saved as the game saves them; the 20th is no month for a day-first reading
            var past = new DateTime(DateTime.Now.Year - 1, 1, 20).ToString(CultureInfo.InvariantCulture);
            // All three keys receive the same month-first string; the restart must read each of
            // them as a past time.
            foreach (var key in new[] { "dailyTaskTime", "freeBoxGetTime", "debrisBoxGetTime" }) PlayerPrefs.SetString(key, past);
            // With no SignData saved, the sign-in popup has to open.
            PlayerPrefs.DeleteKey("SignData");
            game.NoExceptions();
            // th-TH uses the Thai Buddhist calendar by default. The culture is switched only after
            // the saves, and finally restores it.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                using (var again = game.Restart())
                {
                    // Each check depends on a time read as past: the sign-in popup opens, the
                    // daily login fires, and the free box offers its video.
                    Assert.Contains("UISign_In(Clone)", again.Screen);
                    Assert.Contains("\"Daily login\"", again.Do("tree UICompleteTaskOrAchievement(Clone)"));
                    again.Do("click shopBtn");
                    Assert.Contains("allowedVideoOpen", again.Do("tree SingleStoreBox(Clone)"));
                    // Opening the refit panel reads debrisBoxGetTime; NoExceptions then shows that
                    // the read succeeded under this culture.
                    again.Do("click refitUpgradeBtn");
                    again.NoExceptions();
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SettingsTheNameAndTheRegionAreKeptAfterARestart()
        {
            var game = new Game();
            game.Do("click settingBtn");
            game.Do("click shockToggle");
            game.Do("click musicToggle");
            game.Do("click soundToggle");
            game.Do("type alterNameInputField Bob");
            // A second "type" with no text follows "Bob", yet after the restart the field still
            // shows "Bob".
            game.Do("type alterNameInputField");
            game.Do("click alterCountryBtn");
            game.Do("click Europe");
            // The second region under Europe is marked, and the country button then shows the
            // Germany sprite; the restart keeps both.
            game.Do("click StateImage(Clone)#2");
            Assert.Contains("StateMarkImage", game.Do("tree StateImage(Clone)#2"));
            game.Do("click UIState(Clone)/closeBtn");
            game.Run(1f);
            Assert.Contains("alterCountryBtn [button] [sprite Germany]", game.Do("tree UISettingPanel(Clone)"));
            game.NoExceptions();
            using (var again = game.Restart())
            {
                again.Do("click settingBtn");
                var panel = again.Do("tree UISettingPanel(Clone)");
                Assert.Contains("shockToggle [off]", panel);
                Assert.Contains("musicToggle [off]", panel);
                Assert.Contains("soundToggle [off]", panel);
                Assert.Contains("alterNameInputField [input \"Bob\"]", panel);
                Assert.Contains("alterCountryBtn [button] [sprite Germany]", panel);
                // The three switched-off toggles are saved as isOnShake, isOnBgm and isOnSound,
                // all false.
                Assert.Equal((false, false, false), (Prefs.isOnShake, Prefs.isOnBgm, Prefs.isOnSound));
                again.NoExceptions();
            }
        }

        [Fact]
        public void EachGuidanceShowsUntilItsButtonIsPressedOnce()
        {
            var game = new Game();
            // On a brand-new save the finger sits on the start button.
            Assert.Contains("gameStartBtn [button]\n      GuidanceFinger(Clone)", game.Screen);
            Assert.Contains("UIGuidanceAnim(Clone)", game.Screen);
            game.NoExceptions();
            // Unlike Veteran, isPlayedCompulsoryDebrisShopGuidance stays unset here, so the refit
            // button's guidance is the next to show.
            Prefs.gameStartsNumber = 1;
            Prefs.isPlayedCompulsoryUnlockedBoxGuidance = true;
            Prefs.isOpenedDebris = true;
            using (var again = game.Restart())
            {
                Assert.DoesNotContain("GuidanceFinger", again.Do("tree gameStartBtn"));
                Assert.Contains("GuidanceFinger(Clone)", again.Do("tree refitUpgradeBtn"));
                Assert.Contains("UIGuidanceAnim(Clone)", again.Screen);
                // While that guidance shows, the sign-in popup stays closed; it opens on the third
                // start, once the guidance is done.
                Assert.DoesNotContain("UISign_In", again.Screen);
                again.Do("click refitUpgradeBtn");
                Assert.DoesNotContain("GuidanceFinger", again.Do("tree refitUpgradeBtn"));
                Assert.DoesNotContain("UIGuidanceAnim", again.Screen);
                again.NoExceptions();
                using (var third = again.Restart())
                {
                    Assert.DoesNotContain("GuidanceFinger", third.Do("tree refitUpgradeBtn"));
                    Assert.DoesNotContain("UIGuidanceAnim", third.Screen);
                    Assert.Contains("UISign_In(Clone)", third.Screen);
                    third.NoExceptions();
                }
            }
        }

        [Fact]
        public void TheDanDescriptionOpensAndTheGoldDanHintPanelShowsOnce()
        {
            // This highest dan value makes the hall open the Gold rank-up hint at start.
            var game = Veteran(p => p.highestDanGradingReplaceNum = 3001000);
            Assert.Contains("\"Your rank is up to Gold\"", game.Do("tree UIHintPanel(Clone)"));
            game.Do("click UIHintPanel(Clone)/closeBtn");
            game.Do("click showDanDescribeBtn");
            Assert.Contains("UIDanDescribe(Clone)", game.Screen);
            game.Do("click UIDanDescribe(Clone)/closeBtn");
            game.Run(1f);
            Assert.DoesNotContain("UIDanDescribe", game.Screen);
            Assert.DoesNotContain("UIHintPanel", game.Screen);
            game.NoExceptions();
            using (var again = game.Restart())
            {
                // The hint was shown once, so the restarted hall does not open it again.
                Assert.DoesNotContain("UIHintPanel", again.Screen);
                again.NoExceptions();
            }
        }
    }
}
