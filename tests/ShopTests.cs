// The hall's shops: skins (C1), store boxes (C2), award boxes (C3), and the rules they rest on.
using System;
using System.Globalization;
using System.Linq;
using Pelvevan.BallColliderBall;
using Pelvevan.Main;
using PrireLor.UI;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        static BallGameManage Ball => FenraTra.Instance.DataCenter.Get<GameMainBall>("BallColliderBall").ballGameManage;
        /// <summary>
        /// Saved is the same manager that Ball holds, re-read on each use.
        /// </summary>
        static BallPlayerPrefsManage Saved => Ball.playerPrefsManage;

        /// <summary>
        /// Owned skins are saved under "own" plus the kind, as names each followed by '|', for
        /// example "TailLevel_1_1|TailLevel_1_2|".
        /// </summary>
        static string Own(string kind) => PlayerPrefs.GetString("own" + kind);

        /// <summary>
        /// Tree reads the scene through Player.Host directly, without going through a Game command.
        /// </summary>
        static string Tree(string path) => Player.Host.Tree(Player.Host.Find(path));

        // A player past the first start (whose guidance holds a new player to the start button until a match has
        // begun), with the award-box slots shown, as after a match; `saved` sets what else they have.
        static Game Returning(Action<BallPlayerPrefsManage> saved = null)
        {
            var game = new Game();
            Saved.gameStartsNumber = 1;
            // isShowAwardBoxLocation shows the slots as a finished match would; gameStartsNumber 1
            // moves the player past the start-button guidance.
            Saved.isShowAwardBoxLocation = true;
            saved?.Invoke(Saved);
            return game.Restart();
        }

        // The clock passes a saved moment (a countdown's end): the game reads DateTime.Now, which `wait` does not move.
        static void TimePasses(string key, IFormatProvider format) =>
            PlayerPrefs.SetString(key, DateTime.Now.AddSeconds(-1).ToString(format));

        static void OpenSkins(Game game, string tab)
        {
            game.Do("click skinBtn");
            // Half a second lets the skin panel open before its tab is clicked.
            game.Run(0.5f);
            game.Do("click " + tab);
        }

        [Fact]
        public void C1_ASkinBoughtWithGoldIsEquippedInTheHallAndKept()
        {
            // 700 gold buys the 300-gold tail and leaves 400.
            var game = Returning(s => s.Gold = 700);
            OpenSkins(game, "tailToggle");
            // Carriage returns are removed so the "\n" match holds whatever line endings Tree
            // returns.
            Assert.Contains("SkinCommodity(Clone)#2 [button]\n    commodityImage [sprite TailLevel_1_2]", Tree("contentObj").Replace("\r", ""));
            Assert.Contains("Text \"300\"", Tree("SkinCommodity(Clone)#2"));
            game.Do("click SkinCommodity(Clone)#2");
            Assert.Contains("goldText \"400\"", game.Screen);
            Assert.Contains("beingUseObj", Tree("SkinCommodity(Clone)#2"));
            Assert.Contains("waitingUseObj", Tree("SkinCommodity(Clone)"));
            game.Do("click UIBallSkin(Clone)/closeBtn");
            game.Run(1f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<UIBallSkin>());
            Assert.Contains("TailLevel_1_2(Clone)", Tree("ShowModelObj"));
            game.NoExceptions();

            using (var again = game.Restart())
            {
                Assert.Contains("goldText \"400\"", again.Screen);
                Assert.Contains("TailLevel_1_2(Clone)", Tree("ShowModelObj"));
                // Both the default tail and the bought one are owned.
                Assert.Equal("TailLevel_1_1|TailLevel_1_2|", Own("Tail"));
                OpenSkins(again, "tailToggle");
                // Wearing an owned skin again is free: gold stays at 400.
                again.Do("click SkinCommodity(Clone)");
                Assert.Equal("TailLevel_1_1", Saved.GetNowObj(SkinSelectEnum.Tail));
                Assert.Contains("waitingUseObj", Tree("SkinCommodity(Clone)#2"));
                Assert.Contains("goldText \"400\"", again.Screen);
                again.NoExceptions();
            }
        }

        [Fact]
        public void C1_TooLittleGoldOrDiamondsShowsTheHintAndSpendsNothing()
        {
            // 499 gold is one short of the 500-gold person skin, and 49 diamonds one short of the
            // 50-diamond one.
            using (var game = Returning(s => { s.Gold = 499; s.Diamond = 49; }))
            {
                OpenSkins(game, "personToggle");
                game.Do("click SkinCommodity(Clone)#2");
                Assert.Contains("\"Not enough gold\"", game.Screen);
                game.Do("click SkinCommodity(Clone)#4");
                Assert.Contains("\"Not enough diamonds\"", game.Screen);
                Assert.Equal((499, 49), (Saved.Gold, Saved.Diamond));
                Assert.Equal("PersonLevel_1_1|", Own("Person"));
                Assert.Contains("Text \"500\"", Tree("SkinCommodity(Clone)#2"));

                // With exactly 50 diamonds the second try buys the skin and wears it, leaving 0.
                Saved.Diamond = 50;
                game.Do("click SkinCommodity(Clone)#4");
                Assert.Equal((499, 0), (Saved.Gold, Saved.Diamond));
                Assert.Equal("PersonLevel_2_1", Saved.GetNowObj(SkinSelectEnum.Person));
                Assert.Contains("beingUseObj", Tree("SkinCommodity(Clone)#4"));
                game.NoExceptions();
            }
        }

        [Fact]
        public void C1_AVideoSkinUnlocksAfterItsAdsAndADanSkinOnceTheDanIsReached()
        {
            using (var game = Returning(s => s.allWatchAdNum = 1))
            {
                OpenSkins(game, "tailToggle");
                // One ad already watched counts toward the video skin's two.
                Assert.Contains("Text \"1/2\"", Tree("SkinCommodity(Clone)#3"));
                game.Do("click SkinCommodity(Clone)#3");
                // The click plays a rewarded video, which the log records; two seconds let it
                // finish and the row turn claimable.
                Assert.Contains("[SuperDreamSDK] Show rewarded video sd_rewarded_video", game.Log);
                game.Run(2f);
                Assert.Contains("receiveObj", Tree("SkinCommodity(Clone)#3"));
                game.Do("click SkinCommodity(Clone)#3");
                Assert.Equal("TailLevel_2_1", Saved.GetNowObj(SkinSelectEnum.Tail));
                Assert.Contains("TailLevel_2_1|", Own("Tail"));
                // owned, it waits to be worn when the tab shows again
                game.Do("click SkinCommodity(Clone)");
                game.Do("click carToggle");
                game.Do("click tailToggle");
                Assert.Contains("waitingUseObj", Tree("SkinCommodity(Clone)#3"));
                Assert.DoesNotContain("receiveObj", Tree("SkinCommodity(Clone)#3"));

                // the next skin ad waits a minute after the last
                game.Do("click personToggle");
                // The person video skin already counts 2 of 3, but a second ad within a minute is
                // refused.
                game.Do("click SkinCommodity(Clone)#3");
                Assert.Contains("\"The ad isn't ready yet\"", game.Screen);
                Assert.Contains("Text \"2/3\"", Tree("SkinCommodity(Clone)#3"));

                // Bronze is every player's dan; Silver is claimed once reached
                Assert.Contains("receiveObj", Tree("SkinCommodity(Clone)#5"));
                game.Do("click SkinCommodity(Clone)#5");
                Assert.Equal("PersonLevel_2_2", Saved.GetNowObj(SkinSelectEnum.Person));
                Assert.Contains("Text \"Reach Silver to claim\"", Tree("SkinCommodity(Clone)#6"));
                game.Do("click SkinCommodity(Clone)#6");
                Assert.DoesNotContain("PersonLevel_3_1", Own("Person"));
                // A highest dan value the game reads as Silver; switching tabs rebuilds the rows
                // to show it.
                Saved.highestDanGradingReplaceNum = 2001000;
                game.Do("click carToggle");
                game.Do("click personToggle");
                Assert.Contains("receiveObj", Tree("SkinCommodity(Clone)#6"));
                game.Do("click SkinCommodity(Clone)#6");
                Assert.Equal("PersonLevel_3_1", Saved.GetNowObj(SkinSelectEnum.Person));
                game.NoExceptions();
            }
        }

        [Fact]
        public void C2_TheFreeBoxOpensAfterItsCountdownWithAnAdAndABoughtBoxPays()
        {
            var game = Returning(s => s.Diamond = 30);
            game.Do("click shopBtn");
            // A new free box starts counting down.
            Assert.Contains("countDownObj", Tree("SingleStoreBox(Clone)"));
            game.Do("click UIBoxShop(Clone)/closeBtn");
            game.Run(1f);

            TimePasses("freeBoxGetTime", CultureInfo.InvariantCulture);
            game.Do("click shopBtn");
            Assert.Contains("allowedVideoOpen", Tree("SingleStoreBox(Clone)"));
            // None of the 10 free opens have been used today.
            Assert.Contains("noteText \"0/10\"", Tree("SingleStoreBox(Clone)"));
            game.Do("click SingleStoreBox(Clone)/buyBtn");
            game.Run(2f);
            // The free box pays 20 diamonds: 30 → 50.
            Assert.Contains("text \"X20\"", Tree("UIOpenBoxMgr(Clone)"));
            Assert.Contains("diamondText \"50\"", game.Screen);
            Assert.Contains("noteText \"1/10\"", Tree("SingleStoreBox(Clone)"));
            game.Do("click drawBtn");
            // Opening restarts the free box countdown, read as 1:50 to 1:59.
            Assert.Contains("Text \"00:01:5", Tree("SingleStoreBox(Clone)/countDownObj"));

            // the Ordinary box for 30 diamonds: gold, or a skin of level 1 to 3 (gold if already owned)
            int gold = Saved.Gold;
            Assert.Contains("diamondBuyObj\n    Text \"30\"", Tree("SingleStoreBox(Clone)#2").Replace("\r", ""));
            game.Do("click SingleStoreBox(Clone)#2/buyBtn");
            game.Run(4f);
            Assert.Equal(20, Saved.Diamond);
            var panel = Tree("UIOpenBoxMgr(Clone)");
            // A skin counts as won only if the worn car or tail is no longer the default; only
            // then does the panel say "New".
            var newSkin = Saved.GetNowObj(SkinSelectEnum.Car) != "CarLevel_1_1" || Saved.GetNowObj(SkinSelectEnum.Tail) != "TailLevel_1_1";
            if (newSkin) Assert.Contains("text \"New\"", panel);
            else if (panel.Contains("text \"Owned\"")) Assert.InRange(Saved.Gold - gold, 2000, 4000);
            else Assert.InRange(Saved.Gold - gold, 200, 500);
            game.Do("click drawBtn");
            game.NoExceptions();

            using (var again = game.Restart())
            {
                Assert.Contains("diamondText \"20\"", again.Screen);
                again.Do("click shopBtn");
                Assert.Contains("countDownObj", Tree("SingleStoreBox(Clone)"));
                Assert.Contains("noteText \"1/10\"", Tree("SingleStoreBox(Clone)"));
                again.NoExceptions();
            }
        }

        [Fact]
        public void C2_TheFreeBoxOpensTenTimesADayAndTheShopsBoxesShowAfterAMatch()
        {
            using (var game = new Game())
            {
                game.Do("click shopBtn");
                // Before any match the shop shows three empty boxes in the middle row.
                Assert.Equal(3, Tree("boxMiddle").Split('\n').Count(l => l.Contains("SingleEmptyBox")));
                game.Do("click UIBoxShop(Clone)/closeBtn");
                game.Run(1f);

                // All 10 free opens used: the press shows a hint, plays no video and adds no
                // diamonds.
                Saved.dailyOpenFreeBoxNumber = 10;
                Saved.isShowAwardBoxLocation = true;
                TimePasses("freeBoxGetTime", CultureInfo.InvariantCulture);
                game.Do("click shopBtn");
                Assert.Contains("rewardSkinText \"May hold a level 2-4 skin\"", Tree("SingleStoreBox(Clone)#3"));
                Assert.Contains("noteText \"10/10\"", Tree("SingleStoreBox(Clone)"));
                game.Do("click SingleStoreBox(Clone)/buyBtn");
                game.Run(2f);
                Assert.Contains("\"The free times are used up\"", game.Screen);
                Assert.DoesNotContain("[SuperDreamSDK] Show rewarded video sd_rewarded_video", game.Log);
                Assert.Equal(0, Saved.Diamond);
                game.NoExceptions();
            }
        }

        [Fact]
        public void C2_ASkinAlreadyOwnedTurnsIntoGold()
        {
            using (var game = Returning(s =>
            {
                // Every car and tail skin is owned, so any skin drawn is a duplicate.
                foreach (var level in Ball.ballData.CarShopInfos) foreach (var i in level.shopInfos) s.AddOwnObj(SkinSelectEnum.Car, i.sprite.name);
                foreach (var level in Ball.ballData.TailShopInfos) foreach (var i in level.shopInfos) s.AddOwnObj(SkinSelectEnum.Tail, i.sprite.name);
            }))
            {
                var owned = (Own("Car"), Own("Tail"));
                // A fixed seed makes the draws repeat on each run.
                UnityEngine.Random.InitState(1);
                // Up to ten Rare boxes are opened until one shows "Owned". Each pays 1000 to 2000
                // gold, or 2000 to 4000 when it turns a duplicate skin into gold.
                for (int open = 0; open < 10 && !Tree("Canvas").Contains("text \"Owned\""); open++)
                {
                    // From the second round on, the previous panel is dismissed first.
                    if (open > 0) game.Do("click drawBtn");
                    int gold = Saved.Gold;
                    Ball.CreateUIPanel<UIOpenBoxMgr>(BallConst.UIOpenBoxMgr).Init(BoxData.BoxTypeEnum.Rare);
                    game.Run(5f);
                    int paid = Saved.Gold - gold;
                    if (Tree("Canvas").Contains("text \"Owned\""))
                        Assert.InRange(paid, 2000, 4000);
                    else
                        Assert.InRange(paid, 1000, 2000);
                }
                Assert.Contains("text \"Owned\"", Tree("UIOpenBoxMgr(Clone)"));
                // The owned lists are unchanged: duplicates are not added again.
                Assert.Equal(owned, (Own("Car"), Own("Tail")));
                game.NoExceptions();
            }
        }

        [Fact]
        public void C3_AnAwardBoxFromAMatchUnlocksWhenItsTimeIsUpAndOpensIntoGoldDiamondsAndDebris()
        {
            var game = Returning();
            // the match closes the hall, puts its box into a free slot, and the hall comes back
            Saved.CreateAwardBox(Saved.GetLeisureAwardBoxIndexs()[0], BoxData.BoxTypeEnum.Silver);
            UnityEngine.Object.Destroy(Ball.uiBallHall.hallModelMgr.showModelObj);
            ((UIBase)Ball.uiBallHall).Close();
            Ball.CreateUIPanel(BallConst.UIBallHall);
            // The box-arrival animation appears within 1 second and finishes within 3.
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<HallBoxAnim>() != null, 1f));
            Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<HallBoxAnim>() == null, 3f));
            Assert.Contains("boxLevelLocalizedText \"Silver chest\"", Tree("awardBoxLocation0"));
            Assert.Contains("EmptyBox", Tree("awardBoxLocation1"));
            // The refit button stays hidden until a box has been opened; after the first opening
            // it shows, and a restart keeps it.
            Assert.DoesNotContain("refitUpgradeBtn", game.Screen);

            game.Do("click awardBoxLocation0/SingleAwardBox(Clone)/buyBtn");
            // A Silver box counts down from under a minute, read as 0:50 to 0:59.
            Assert.Contains("Text \"00:00:5", Tree("awardBoxLocation0/SingleAwardBox(Clone)/countDownObj"));
            TimePasses("silverBoxGetTime0", CultureInfo.CurrentCulture);
            // The restarted game reads the countdown's end as already passed, so the box can be
            // opened.
            game = game.Restart();
            Assert.Contains("allowedOpenObj", Tree("awardBoxLocation0"));
            game.Do("click awardBoxLocation0/SingleAwardBox(Clone)/buyBtn");
            game.Run(1f);
            var panel = Tree("UIOpenBoxMgr(Clone)");
            Assert.Contains("[sprite goldSprite]", panel);
            Assert.Contains("Debris", panel);
            // The Silver box paid 50 to 100 gold onto an empty balance.
            Assert.InRange(Saved.Gold, 50, 100);
            game.Do("click drawBtn");
            Assert.Contains("EmptyBox", Tree("awardBoxLocation0"));
            Assert.Contains("refitUpgradeBtn [button]", game.Screen);
            game.NoExceptions();

            using (var again = game.Restart())
            {
                // With the box claimed, all four slots are free again.
                Assert.Equal(new[] { 0, 1, 2, 3 }, Saved.GetLeisureAwardBoxIndexs());
                Assert.Contains("EmptyBox", Tree("awardBoxLocation0"));
                Assert.Contains("refitUpgradeBtn [button]", again.Screen);
                again.NoExceptions();
            }
        }

        [Fact]
        public void C3_OneBoxCountsDownAtATimeAndAnAdSkipsIt()
        {
            using (var game = Returning(s =>
            {
                s.CreateAwardBox(0, BoxData.BoxTypeEnum.Silver);
                s.CreateAwardBox(1, BoxData.BoxTypeEnum.Gold);
            }))
            {
                game.Do("click awardBoxLocation0/SingleAwardBox(Clone)/buyBtn");
                game.Do("click awardBoxLocation1/SingleAwardBox(Clone)/buyBtn");
                // While one box counts down, another refuses to start; its countdown flag stays
                // false.
                Assert.Contains("\"Another chest is unlocking, please wait\"", game.Screen);
                Assert.Contains("unLockedObj", Tree("awardBoxLocation1"));
                Assert.False(Saved.GetGoldBoxIsCountDown(1));

                // Pressing the counting box again opens it through an ad within two seconds.
                game.Do("click awardBoxLocation0/SingleAwardBox(Clone)/buyBtn");
                game.Run(2f);
                Assert.Contains("UIOpenBoxMgr(Clone)", game.Screen);
                game.Do("click drawBtn");
                Assert.Contains("EmptyBox", Tree("awardBoxLocation0"));
                game.Do("click awardBoxLocation1/SingleAwardBox(Clone)/buyBtn");
                Assert.True(Saved.GetGoldBoxIsCountDown(1));
                // An opened slot is saved as an empty string.
                Assert.Equal("", Saved.ReadAwardBox(0));
                game.NoExceptions();
            }
        }

        [Theory]
        [InlineData(BoxData.BoxTypeEnum.Silver)]
        public void AnAwardBoxPaysWithinItsRangesInDebrisOfDifferentKinds(BoxData.BoxTypeEnum type)
        {
            using (var game = Returning())
            {
                // The box's attributes are read by reflection from the field named "single" + type
                // + "BoxAttributes", for example singleSilverBoxAttributes.
                var box = (SingleBoxAttributes)typeof(BoxData).GetField("single" + type + "BoxAttributes").GetValue(Ball.boxData);
                for (int open = 0; open < 20; open++)
                {
                    int gold = Saved.Gold, diamond = Saved.Diamond;
                    var debris = new[] { Saved.selfSpeedDebris, Saved.selfForceDebris, Saved.selfStabilizationDebris };
                    Ball.CreateUIPanel<UIOpenBoxMgr>(BallConst.UIOpenBoxMgr, false).Init(type);
                    // Init pays out at once, so the differences are taken straight after it.
                    var got = new[] { Saved.selfSpeedDebris, Saved.selfForceDebris, Saved.selfStabilizationDebris }.Select((d, i) => d - debris[i]).ToArray();
                    Assert.InRange(Saved.Gold - gold, box.ObtainedGoldRange.min, box.ObtainedGoldRange.max);
                    if (Saved.Diamond != diamond) Assert.InRange(Saved.Diamond - diamond, box.ObtainedDiamondRange.min, box.ObtainedDiamondRange.max);
                    Assert.InRange(got.Sum(), box.ObtainedDebrisRange.min, box.ObtainedDebrisRange.max);
                    // The debris lands in 1 to 2 kinds, or up to 3 for the Debris type.
                    Assert.InRange(got.Count(d => d > 0), 1, type == BoxData.BoxTypeEnum.Debris ? 3 : 2);
                    Assert.All(got, d => Assert.True(d >= 0));
                }
                // Opening a box that gives debris sets isOpenedDebris.
                Assert.True(Saved.isOpenedDebris);
                game.Run(1f);
                game.NoExceptions();
            }
        }
    }
}
