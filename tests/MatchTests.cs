// The match (jobs B1–B9) through the hall as the program joins it, then the rules it rests on:
// ranking and game over per mode, gold by ranking, stars, award boxes, the timed task's pay.
using System;
using System.Linq;
using System.Threading;
using Pelvevan.BallColliderBall;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Tests
{
    /// <summary>
    /// Every test builds its own Game inside a using block. Each test reaches the running match
    /// through the static accessors below, which take no arguments and read nothing cached, so
    /// after game.Restart() they follow the restarted game.
    /// </summary>
    public class MatchTests
    {
        /// <summary>
        /// An expression-bodied property, so it is looked up afresh on each read, not held from the
        /// first match.
        /// </summary>
        static BallGameManage Ball => FenraTra.Instance.DataCenter.Get<GameMainBall>("BallColliderBall").ballGameManage;

        static BallPlayerPrefsManage Prefs => Ball.playerPrefsManage;

        static BallPlayerInput Player => Ball.ballPlayerInput;

        /// <summary>
        /// Each test asks only for chairs 1 to 7 as AIs; with eight balls in an ordinary match, the
        /// player's ball is the remaining entry of ballInputDict.
        /// </summary>
        static BallInputBase AI(int chair) => Ball.ballInputDict[chair];

        /// <summary>
        /// Looked up on each call. It needs a match scene to be loaded, so call it only after
        /// StartMatch.
        /// </summary>
        static GameObject DieCollider => GameObject.FindWithTag("DieCollider");

        static string Text(Game game, string path) => game.Find<Text>(path).text;

        // Matching and the mode timers run on the device's clock (DateTime.Now): frames run while real time passes.
        static bool WaitReal(Game game, Func<bool> condition, float seconds = 10f)
        {
            // The deadline is taken once from the wall clock, so the budget is real seconds, not
            // game seconds.
            var end = DateTime.Now.AddSeconds(seconds);
            // The condition is tested before any frame runs, so a condition that already holds
            // returns true at once.
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                // Each pass runs 0.02 s of game time and then sleeps 10 ms of real time. A 10 s
                // budget therefore allows at most about a thousand passes, fewer if frames are
                // slow.
                game.Run(0.02f);
                Thread.Sleep(10);
            }
            return true;
        }

        // From the hall to the booster panel of a new match: start, matching, the panel open.
        static void OpenBooster(Game game)
        {
            // The start button first shows the matching screen; the booster panel appears only
            // once matching ends on the real clock.
            game.Do("click gameStartBtn");
            Assert.True(WaitReal(game, () => Object.FindObjectOfType<UIAdditionAttribute>() != null));
            // Once the panel's component exists, 0.6 s of game time lets it finish opening so that
            // its buttons can be clicked.
            game.Run(0.6f);
        }

        // From the hall to a running match: the booster panel closed, ready-go.
        static void StartMatch(Game game)
        {
            OpenBooster(game);
            game.Do("click UIAdditionAttribute(Clone)/_animValidObj/closeBtn");
            // Closing the panel does not unpause at once. B1 shows the pause still on after 1 s
            // and off after 2 s, so 5 s covers the ready-go.
            Assert.True(game.RunUntil(() => !Ball.isPause, 5f));
        }

        // A game whose saved state was set through the game's PlayerPrefs, started again so that the hall reads it.
        static Game GameWith(Action<BallPlayerPrefsManage> prefs)
        {
            // The first game must be running before the setup runs, because Prefs is reached
            // through the live manager.
            var game = new Game();
            prefs(Prefs);
            // One short frame step after writing; only the game returned by Restart is handed to
            // the using block.
            game.Run(0.1f);
            return game.Restart();
        }

        // What physics reports when a ball falls into the death collider (the host's trigger, on that very ball).
        static void KnockOut(Game game, BallInputBase ball)
        {
            // No frame runs between the trigger and the step below, so the fall takes effect in
            // the 0.1 s step that follows.
            Engine.Trigger(ball.gameObject, DieCollider);
            game.Run(0.1f);
        }

        /// <summary>
        /// A bump before a knock-out records each ball as the other's murdererInput (see B4). That
        /// is how the following fall is credited as a kill to the bumping ball.
        /// </summary>
        static void Bump(Game game, BallInputBase a, BallInputBase b)
        {
            Engine.Collide(a.gameObject, b.gameObject);
            game.Run(0.1f);
        }

        // The finish panel, once its dan panel has played.
        static void WaitForFinish(Game game)
        {
            // Up to 6 s for the finish panel to exist, then 3 s more for the dan panel that plays
            // over it.
            Assert.True(game.RunUntil(() => Object.FindObjectOfType<UIBallFinish>() != null, 6f));
            game.Run(3f);
        }

        [Fact]
        public void B1_TheStartButtonMatchesThenOpensTheOrdinaryMatch()
        {
            using (var game = new Game())
            {
                game.Do("click gameStartBtn");
                // While matching runs, the cancel button is shown.
                Assert.Contains("CancelBtn [button]", game.Screen);
                game.Do("click CancelBtn");
                // Matching runs on the device clock, so the test waits 4 real seconds. Without the
                // cancel, that would be long enough for a match to open.
                Thread.Sleep(4000);
                game.Run(1f);
                Assert.DoesNotContain("uiMatching", game.Screen);
                Assert.Null(Object.FindObjectOfType<UIBallGame>());

                var height = Screen.height;
                // The height is changed only across matching, where the name labels are made, and
                // is put back before the scale is read.
                Screen.height = 2049; // a tall phone: the names above the balls grow with the screen
                game.Do("click gameStartBtn");
                // The matching counter reaches eight players before the match panel opens.
                Assert.True(WaitReal(game, () => game.Screen.Contains("peopleNumbText \"8\"")));
                Assert.True(WaitReal(game, () => Object.FindObjectOfType<UIBallGame>() != null));
                Screen.height = height;
                Assert.Equal(1.5f, game.Find<Transform>("UINameAndDan(Clone)").localScale.x, 2);
                game.Run(0.5f);
                var screen = game.Screen;
                Assert.DoesNotContain("UIBallHall(Clone)", screen);
                Assert.Contains("UIBallGameOrdinary(Clone)", screen);
                Assert.Contains("UIAdditionAttribute(Clone)", screen);
                // The match stays paused while the booster panel is up.
                Assert.True(Ball.isPause);
                Assert.True(game.Find<Transform>("BallGameScene(Clone)/Map01").gameObject.activeSelf);
                Assert.Equal(8, Ball.ballInputDict.Count);
                // All eight balls start on a ring of radius 8 around the origin, checked to one
                // decimal place.
                Assert.All(Ball.ballInputDict.Values, b => Assert.Equal(8f, b.transform.position.magnitude, 1));
                // The ordinary map scatters a random number of coins; the test only bounds it to
                // 40–60.
                Assert.InRange(Ball.gameScene.singleMapCurrencys.Count, 40, 60);

                game.Do("click UIAdditionAttribute(Clone)/_animValidObj/closeBtn");
                game.Run(1f);
                // Still paused 1 s after closing and running after 2 s: the ready-go ends between
                // the two.
                Assert.True(Ball.isPause);
                game.Run(1f);
                Assert.False(Ball.isPause);
                Assert.Contains("UIAttributeShow(Clone)", game.Screen);
                Assert.NotEqual("", Text(game, "speedText"));
                // A fresh save gets no timed task on its first start.
                Assert.Null(Object.FindObjectOfType<UITaskTimeLimit>());
                Assert.Equal(1, Prefs.gameStartsNumber);
                Assert.Equal(1, Prefs.dailyGameStartsNumber);
                game.NoExceptions();
            }
        }

        [Fact]
        public void B1_APromotedDanPlaysThePromotionMatchAndEveryFifthVictoryTheAwardMatch()
        {
            // 3001005 in the layout the star test pins down (dan × 1000000 + level × 1000 +
            // stars): dan 3, level 1, five stars.
            using (var game = GameWith(p => p.danGradingReplaceNum = 3001005))
            {
                StartMatch(game);
                Assert.Contains("UIBallGamePromotionEvent(Clone)", game.Screen);
                // The promotion panel counts kills against a target of five.
                Assert.Equal("0/5", Text(game, "currentKillText"));
                Assert.Equal(10, Ball.ballInputDict.Count);
                Assert.True(game.Find<Transform>("BallGameScene(Clone)/MapPromotion01").gameObject.activeSelf);
                // Ten balls on a ring of radius 10, checked to whole units.
                Assert.All(Ball.ballInputDict.Values, b => Assert.Equal(10f, b.transform.position.magnitude, 0));

                // Five stored victories make the next start an award match; backBtn returns to the
                // hall first, so the next StartMatch begins from there.
                Prefs.gameVictoriesNumber = 5;
                game.Do("click backBtn");
                game.Run(1f);
                StartMatch(game);
                Assert.Contains("UIBallGameAward(Clone)", game.Screen);
                Assert.Equal(GameModeTypeEnum.Award, Ball.gameModeTypeEnum);
                // Only the player's ball plays in the award match.
                Assert.Single(Ball.ballInputDict);
                Assert.True(game.Find<Transform>("BallGameScene(Clone)/MapAward01").gameObject.activeSelf);
                // Unlike the random 40–60 of the ordinary map, the award map lays exactly 48
                // pickups.
                Assert.Equal(48, Ball.gameScene.singleMapCurrencys.Count);
                game.NoExceptions();
            }
        }

        [Fact]
        public void B2_TheBoosterAdAddsItsBonusesToThePlayersBall()
        {
            using (var game = new Game())
            {
                OpenBooster(game);
                // The offered bonuses are read from the names of their animations on screen; three
                // or four are offered.
                var offered = new[] { "gold", "force", "speed", "stabilization" }
                    .Where(a => game.Screen.Contains(a + "AdditionAnim")).ToArray();
                Assert.InRange(offered.Length, 3, 4);
                // The ad button plays the ad, which closes the panel and starts the ready-go.
                game.Do("click UIAdditionAttribute(Clone)/_animValidObj/abBtn");
                Assert.True(game.RunUntil(() => !Ball.isPause, 5f));

                var data = Player.dataSystem;
                // Each offered bonus lands on the ball at a fixed size, gold 10 and the others 20;
                // an offer not shown stays 0.
                Assert.Equal(offered.Contains("gold") ? 10 : 0, data.skinGoldAddition);
                Assert.Equal(offered.Contains("force") ? 20 : 0, data.skinForceAddition);
                Assert.Equal(offered.Contains("speed") ? 20 : 0, data.skinSpeedAddition);
                Assert.Equal(offered.Contains("stabilization") ? 20 : 0, data.skinStabilizationAddition);
                var shown = Object.FindObjectOfType<UIAttributeShow>().GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
                // The attribute strip shows one text per offered bonus, and gold appears as
                // "+10%".
                Assert.Equal(offered.Length, shown.Length);
                Assert.Equal(offered.Contains("gold"), shown.Contains("+10%"));
                // Watching this ad counts once in the all-time ad counter.
                Assert.Equal(1, Prefs.allWatchAdNum);
                game.NoExceptions();
            }
        }

        [Fact]
        public void B3_TheJoystickSteersThePlayerAndTheAIsWanderOnTheirPathsToSpawnPoints()
        {
            using (var game = new Game())
            {
                StartMatch(game);
                var ais = Enumerable.Range(1, 7).Select(c => AI(c).GetComponent<BallAI>()).ToArray();
                // The path arrays are kept by reference, so that a replaced path can be detected
                // below.
                var paths = ais.Select(ai => ai.vectorPath).ToArray();
                var distances = ais.Select(ai => Vector3.Distance(ai.transform.position, ai.vectorPath.Last())).ToArray();
                Assert.All(ais, ai => Assert.IsType<BallHangOutState>(ai.FsmBase.curState));
                // Every AI's path ends on the spawn ring of radius 8.
                Assert.All(paths, p => Assert.Equal(8f, p.Last().magnitude, 1));

                game.Do("drag Joystick 50 0");
                game.Run(2f);
                // In 2 s each AI must either have been given a new path or be at least 1 unit
                // nearer the end of its old one.
                for (int i = 0; i < ais.Length; i++)
                    Assert.True(ais[i].vectorPath != paths[i] || Vector3.Distance(ais[i].transform.position, paths[i].Last()) < distances[i] - 1f);
                // A drag to the right on screen steers along world +x.
                Assert.Equal(Vector3.right, Player.joystickDir);
                Assert.True(Player.rigbody.velocity.x > 5f);
                var x = Player.transform.position.x;
                game.Run(1f);
                // More than 3 units covered in one more second confirms the velocity is kept up,
                // not a single push.
                Assert.True(Player.transform.position.x > x + 3f);
                game.Do("drag Joystick 0 -50");
                game.Run(2f);
                // A downward drag on screen steers along world −z, so screen y maps to world z.
                Assert.Equal(Vector3.back, Player.joystickDir);
                Assert.True(Player.rigbody.velocity.z < -5f);
                // A zero drag releases the joystick so that it is not left held.
                game.Do("drag Joystick 0 0");
                game.NoExceptions();
            }
        }

        [Fact]
        public void B3_TheAIsWearOnlyTheSkinsOpenAtThePlayersDan()
        {
            using (var game = GameWith(p => p.danGradingReplaceNum = 2001000))
            {
                // A fixed seed makes the AI skins drawn by GameStart the same on every run of this
                // test.
                Random.InitState(5);
                // Called straight on the hall, not through the button and matching, so the AI
                // balls exist when this returns.
                Ball.uiBallHall.GameStart();
                // The first descendant named PersonLevel… on each AI is the skin model it wears.
                var persons = Enumerable.Range(1, 7).Select(c => AI(c).GetComponentsInChildren<Transform>().First(t => t.name.StartsWith("PersonLevel")).name).ToArray();
                // At dan 2, level 1 the seeded draw includes PersonLevel_3_1 but never
                // PersonLevel_3_2.
                Assert.Contains("PersonLevel_3_1(Clone)", persons);
                Assert.DoesNotContain("PersonLevel_3_2(Clone)", persons);
                game.NoExceptions();
            }
        }

        [Fact]
        public void B4_B5_ABumpPushesAndMarksTheHitterAKnockOutIsCreditedAndACoinIsCollected()
        {
            using (var game = new Game())
            {
                StartMatch(game);
                var ai = AI(1);
                var aiVelocity = ai.rigbody.velocity;
                // No frame runs after the collision, so the velocity change measured next comes
                // from the collision handler alone.
                Engine.Collide(Player.gameObject, ai.gameObject);
                // The AI gains at least 5 units of speed along the line pointing away from the
                // player.
                Assert.True(Vector3.Dot(ai.rigbody.velocity - aiVelocity, (ai.transform.position - Player.transform.position).normalized) >= 5f);
                // Each ball of the pair records the other as the one to credit if it falls.
                Assert.Same(Player, ai.dataSystem.murdererInput);
                Assert.Same(ai, Player.dataSystem.murdererInput);
                Assert.Equal(1, Player.dataSystem.colliderNum);
                // The text command gives the same collision as Engine.Collide, and colliderNum
                // counts both.
                game.Do("collide BallPlayerCtr(Clone) BallAICtr(Clone)");
                Assert.Equal(2, Player.dataSystem.colliderNum);

                game.Do("trigger BallAICtr(Clone) DieCollider");
                Assert.True(ai.dataSystem.isDead);
                Assert.Equal(1, Player.dataSystem.killNum);
                Assert.Equal("1", Text(game, "killText"));
                // The first ball to fall takes the last place, 8 of 8. The player leads with one
                // kill and a grown ball.
                Assert.Equal(8, ai.dataSystem.ranking);
                Assert.Equal(1, Player.dataSystem.ranking);
                // One kill grows the player from diameter 1 by killRiseScale.
                Assert.Equal(1f + Ball.ballData.killRiseScale, Player.dataSystem.diameter, 3);
                game.Run(5f);
                // A fallen ball is switched off within 5 s.
                Assert.False(ai.gameObject.activeSelf);

                var coin = game.Find<SingleMapCurrency>("Gold(Clone)");
                game.Do("trigger BallPlayerCtr(Clone) Gold(Clone)");
                game.Run(0.5f);
                // The value the coin adds is read from the coin itself, not assumed.
                var worth = coin.CurrencyProportionInfo.realAddCurrencyNum;
                Assert.Equal(worth, Player.dataSystem.addRealGoldGroundNum);
                Assert.Equal(worth.ToString(), Text(game, "UIBallGameOrdinary(Clone)/goldText"));
                // A picked coin is moved under the player's ball before it vanishes.
                Assert.Same(Player.transform, coin.transform.parent);
                Assert.True(game.RunUntil(() => !coin.gameObject.activeSelf, 3f));
                // Gold collected in a match is not saved until the finish is continued (see B6).
                Assert.Equal(0, Prefs.Gold);

                // a coin picked by a ball that falls at once goes back to where it lay, and stays there
                var dropped = Ball.gameScene.singleMapCurrencys.First(c => c.gameObject.activeSelf);
                // The pickup and the fall come without a frame between them, so the ball falls
                // while still carrying the coin.
                Engine.Trigger(AI(2).gameObject, dropped.gameObject);
                KnockOut(game, AI(2));
                game.Run(4.5f);
                Assert.True(dropped.gameObject.activeSelf);
                game.NoExceptions();
            }
        }

        [Fact]
        public void B6_KnockingEveryAIOutWinsAndContinueTakesTheResultHome()
        {
            using (var game = new Game())
            {
                StartMatch(game);
                // Each AI, chairs 1 to 7, is bumped by the player before it falls, so all seven
                // falls count as the player's kills.
                for (int chair = 1; chair < 8; chair++)
                {
                    Bump(game, Player, AI(chair));
                    KnockOut(game, AI(chair));
                }
                WaitForFinish(game);
                var data = Player.dataSystem;
                // First place pays 200 base gold plus everything picked up on the ground.
                Assert.Equal(200 + data.addRealGoldGroundNum, data.addGoldNum);
                Assert.True(data.addRealGoldGroundNum > 0);
                var screen = game.Screen;
                Assert.Contains("rankingImage", screen);
                // The winner is shown an image in place of a place number.
                Assert.DoesNotContain("rankingText", screen);
                Assert.Equal("7", Text(game, "killNumText"));
                Assert.Equal(data.addGoldNum.ToString(), Text(game, "goldNumText"));
                // The ad offer shown is three times the match gold.
                Assert.Equal((data.addGoldNum * 3).ToString(), Text(game, "multipleAddGoldText"));
                Assert.Contains("UIDanAlterAnim(Clone)", screen);
                // A win adds one star: 1001000 becomes 1001001.
                Assert.Equal(1001001, Prefs.danGradingReplaceNum);
                // The ordinary map level advances, which is why the next match opens on Map02.
                Assert.Equal(1, Prefs.mapOrdinaryLevel);
                Assert.Equal(1, Prefs.gameVictoriesNumber);
                // A win with this setup puts an award box in slot 0.
                Assert.NotNull(Prefs.GetAwardBoxType(0));

                game.Do("click continueBtn");
                game.Run(2f);
                // Continue moves the match gold into the saved gold and destroys the match scene.
                Assert.Equal(data.addGoldNum, Prefs.Gold);
                Assert.Contains("goldText \"" + data.addGoldNum + "\"", game.Screen);
                Assert.NotNull(game.Find<SingleAwardBox>("awardBoxLocation0/SingleAwardBox(Clone)"));
                Assert.Null(Object.FindObjectOfType<BallGameScene>());

                // A restart reads the saved gold, the box in slot 0 and the map level back from
                // PlayerPrefs.
                using (var again = game.Restart())
                {
                    Assert.Contains("goldText \"" + data.addGoldNum + "\"", again.Screen);
                    Assert.NotNull(again.Find<SingleAwardBox>("awardBoxLocation0/SingleAwardBox(Clone)"));
                    StartMatch(again);
                    Assert.True(again.Find<Transform>("BallGameScene(Clone)/Map02").gameObject.activeSelf);
                    again.NoExceptions();
                }
                game.NoExceptions();
            }
        }

        [Fact]
        public void B6_TheDaysThirdFinishedMatchPlaysTheInterstitial()
        {
            // Two starts are already stored for today, so the match started here is the third.
            using (var game = GameWith(p => p.dailyGameStartsNumber = 2))
            {
                game.Run(1f);
                StartMatch(game);
                // The player falls at once; a lost finish still brings the interstitial.
                KnockOut(game, Player);
                WaitForFinish(game);
                // The ad is seen only as a line in the game's log.
                Assert.Contains(game.Log, l => l.StartsWith("[SuperDreamSDK] Show interstitial"));
                // The interstitial counts in the same ad counter as the booster ad.
                Assert.Equal(1, Prefs.allWatchAdNum);
                game.NoExceptions();
            }
        }

        // The timed task comes on a start at random (1 in 5), and at the latest on the fifth start once 5 games were started.
        static void StartMatchesUntilTheTimedTask(Game game)
        {
            // Starts a match and returns as soon as the timed task panel shows. Between tries it
            // goes back to the hall, and the fifth start without a task fails the test.
            for (int start = 1; ; start++)
            {
                StartMatch(game);
                if (Object.FindObjectOfType<UITaskTimeLimit>() != null) return;
                Assert.True(start < 5, "no timed task after 5 starts");
                game.Do("click backBtn");
                game.Run(0.5f);
            }
        }

        /// <summary>
        /// The chase mark hangs two levels below the ball it marks, so its grandparent carries that
        /// ball's input.
        /// </summary>
        static BallInputBase ChaseTarget(Game game) => game.Find<Transform>("ChaseMark(Clone)").parent.parent.GetComponent<BallInputBase>();

        [Fact]
        public void B7_AfterFiveStartsATimedTaskComesAndPaysOnSuccess()
        {
            // Four starts are stored, so the starts made here bring gameStartNum to at least 5.
            using (var game = GameWith(p => p.gameStartNum = 4))
            {
                // The Survive goal is set very small so that it is met well within the 5 s wait
                // below.
                Ball.TaskAndAchivevmentData.GetTaskTimeLimitInfo(TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Survive).targetNum = 0.02f;
                StartMatchesUntilTheTimedTask(game);
                Assert.True(Prefs.gameStartNum >= 5);
                game.Run(2f);
                var title = Text(game, "UITaskTimeLimit(Clone)/taskBar/title");
                // Which task comes is random, so both kinds are checked.
                if (title.StartsWith("Chase"))
                {
                    var target = ChaseTarget(game);
                    // The chase title names the ball to knock out.
                    Assert.Contains(target.dataSystem.selfName, title);
                    Assert.Equal("300", Text(game, "awardNumText"));
                    Bump(game, Player, target);
                    KnockOut(game, target);
                    // The chase reward goes into the saved gold at once, during the match.
                    Assert.Equal(300, Prefs.Gold);
                }
                else
                {
                    Assert.StartsWith("Survive", title);
                    Assert.Equal("10", Text(game, "awardNumText"));
                    // The survive reward of 10 diamonds arrives on the real clock.
                    Assert.True(WaitReal(game, () => Prefs.Diamond == 10, 5f));
                }
                game.Run(0.5f);
                Assert.Equal("TaskResultWinAnimation", game.Find<Animator>("taskResult").CurrentState);
                game.NoExceptions();
            }
        }

        [Fact]
        public void B8_TheBackButtonLeavesTheMatchWithNoMoney()
        {
            using (var game = new Game())
            {
                StartMatch(game);
                // The player picks up gold and scores a kill, so that there are earnings to lose.
                game.Do("trigger BallPlayerCtr(Clone) Gold(Clone)");
                Bump(game, Player, AI(1));
                KnockOut(game, AI(1));
                Assert.True(Player.dataSystem.addRealGoldGroundNum > 0);

                game.Do("click backBtn");
                game.Run(1f);
                var screen = game.Screen;
                Assert.Contains("gameStartBtn [button]", screen);
                Assert.Contains("goldText \"0\"", screen);
                Assert.DoesNotContain("UIBallGame", screen);
                Assert.Null(Object.FindObjectOfType<BallGameScene>());
                // Leaving pays nothing: saved gold and diamonds stay 0 and the dan stays 1001000,
                // with no star added or taken.
                Assert.Equal(0, Prefs.Gold);
                Assert.Equal(0, Prefs.Diamond);
                Assert.Equal(1001000, Prefs.danGradingReplaceNum);
                game.NoExceptions();
            }
        }

        [Fact]
        public void B8_LeavingFromTheBoosterPanelLeavesNoPanelOnTheHall()
        {
            using (var game = new Game())
            {
                OpenBooster(game);
                // The match panel's back button is pressed while the booster panel is still open.
                game.Do("click UIBallGame(Clone)/backBtn");
                game.Run(1f);
                Assert.Contains("gameStartBtn [button]", game.Screen);
                // No attribute strip is left behind on the hall.
                Assert.Empty(Object.FindObjectsOfType<UIAttributeShow>());
                game.NoExceptions();
            }
        }

        [Fact]
        public void B9_TheMapPropsActOnABallInsideTheirTrigger()
        {
            using (var game = new Game())
            {
                StartMatch(game);
                game.Do("drag Joystick -50 0");
                game.Run(2f);
                var fan = game.Find<FanBase>("FanBase");
                // Moving along −x, the ball has no z speed before it reaches the fan.
                Assert.Equal(0f, Player.rigbody.velocity.z, 1);
                game.Do("trigger BallPlayerCtr(Clone) FanBase");
                game.Run(1f);
                // Inside the fan's trigger the ball is driven along the fan's forward by more than
                // 5 units per second.
                Assert.True(Vector3.Dot(Player.rigbody.velocity, fan.transform.forward) > 5f);
                game.Do("untrigger BallPlayerCtr(Clone) FanBase");
                game.Run(3f);
                // Within 3 s of leaving, the z speed falls back under half a unit.
                Assert.Equal(0f, Player.rigbody.velocity.z, 0);

                var moveProp = game.Find<Rigidbody>("MoveProp");
                game.Do("collide BallPlayerCtr(Clone) MoveProp");
                // A bump from the ball sets the movable prop going.
                Assert.True(moveProp.velocity.magnitude > 1f);

                var lucency = game.Find<Renderer>("LucencyProp").material;
                // The glass prop is see-through at 0.45 alpha and is a trigger, so balls pass into
                // it.
                Assert.Equal(0.45f, lucency.GetColor("_Color").a, 2);
                Assert.True(game.Find<BoxCollider>("LucencyProp").isTrigger);
                game.Do("trigger BallPlayerCtr(Clone) LucencyProp");
                // It turns opaque while a ball is inside it and goes back to 0.45 when the ball
                // leaves.
                Assert.Equal(1f, lucency.GetColor("_Color").a, 2);
                game.Do("untrigger BallPlayerCtr(Clone) LucencyProp");
                Assert.Equal(0.45f, lucency.GetColor("_Color").a, 2);

                var upward = game.Find<Transform>("UpwardProp");
                // The upward prop rises above y 5 by itself within 10 s.
                Assert.True(game.RunUntil(() => upward.position.y > 5f, 10f));
                game.NoExceptions();
            }
        }

        [Fact]
        public void Ordinary_RanksTheLivingBySizeThenTheFallenLatestFirst_AndEndsWhenThePlayerFalls()
        {
            using (var game = new Game())
            {
                StartMatch(game);
                Bump(game, Player, AI(1));
                KnockOut(game, AI(1));
                // A real-clock pause, so the two falls get different times and their order can be
                // ranked.
                Thread.Sleep(20);
                KnockOut(game, AI(2));
                Assert.Equal(1, Player.dataSystem.ranking);
                // Among the fallen, the later fall ranks higher: AI 2 is 7th and AI 1 is 8th.
                Assert.Equal(7, AI(2).dataSystem.ranking);
                Assert.Equal(8, AI(1).dataSystem.ranking);
                Bump(game, AI(3), AI(4));
                KnockOut(game, AI(4));
                // AI 3, grown by its kill, ranks second behind the player.
                Assert.Equal(2, AI(3).dataSystem.ranking);

                KnockOut(game, Player);
                // Worked case: AI 1, AI 2, AI 4 and the player have fallen. The four living balls
                // take places 1–4, and the player, the latest to fall, is 5th.
                Assert.Equal(5, Player.dataSystem.ranking);
                Assert.True(Ball.isGameOver);
                WaitForFinish(game);
                Assert.Equal("NO.5", Text(game, "rankingText"));
                Assert.Equal(0, Prefs.gameVictoriesNumber);
                // A loss leaves the victory count at 0 and starts a losing streak of 1.
                Assert.Equal(1, Prefs.continuousLose);
                game.NoExceptions();
            }
        }

        [Fact]
        public void Promotion_RanksByKillsRevivesTheFallenAndEndsOnTheClock()
        {
            using (var game = GameWith(p => p.danGradingReplaceNum = 3001005))
            {
                // The promotion clock is cut short so that the match ends within the wait below.
                Ball.ballData.promotedCountDownTime = 0.1f;
                StartMatch(game);
                Bump(game, AI(1), AI(2));
                KnockOut(game, AI(2));
                // In this mode kills, not size, rank: AI 1 with one kill leads the player with
                // none.
                Assert.Equal(1, AI(1).dataSystem.ranking);
                for (int i = 0; i < 2; i++)
                {
                    Bump(game, Player, AI(3));
                    KnockOut(game, AI(3));
                    game.Run(1.2f);
                    // A fallen ball comes back within 1.2 s.
                    Assert.False(AI(3).dataSystem.isDead);
                }
                Assert.Equal(1, Player.dataSystem.ranking);
                // Two kills against one put the player first and AI 1 second.
                Assert.Equal(2, AI(1).dataSystem.ranking);
                Assert.Equal("1", Text(game, "promotedRankingText"));

                KnockOut(game, Player);
                // The player's fall does not end a promotion match; it comes back on the ring of
                // radius 10.
                Assert.False(Ball.isGameOver);
                Assert.True(game.RunUntil(() => !Player.dataSystem.isDead, 2f));
                Assert.Equal(10f, Player.transform.position.magnitude, 0);

                // three AIs with more kills: the player is fourth, its promotion won by its kills
                foreach (var chair in new[] { 5, 6, 7 }) AI(chair).dataSystem.killNum = 9;
                // Three more kills bring the player to five, the target shown as "0/5".
                for (int i = 0; i < 3; i++)
                {
                    Bump(game, Player, AI(4));
                    KnockOut(game, AI(4));
                    game.Run(1.2f);
                }
                // The achieve image shows that the target has been met.
                Assert.Contains("achieveImageObj", game.Screen);
                // The match ends on the clock, not on a fall.
                Assert.True(WaitReal(game, () => Ball.isGameOver, 8f));
                WaitForFinish(game);
                Assert.Contains("challengeImage", game.Screen);
                Assert.Equal("NO.4", Text(game, "rankingText"));
                Assert.DoesNotContain("rankingImage", game.Screen);
                // The promotion counts although the player is 4th: 3001005 becomes 3002000, and
                // the promotion map level becomes 1.
                Assert.Equal(3002000, Prefs.danGradingReplaceNum);
                Assert.Equal(1, Prefs.mapPromotionLevel);
                game.NoExceptions();
            }
        }

        [Fact]
        public void Award_EndsOnTheClockWithAWinAndPaysTheCollectedDiamonds()
        {
            using (var game = GameWith(p => p.gameVictoriesNumber = 5))
            {
                // The award clock is cut short.
                Ball.ballData.awardCountDownTime = 0.05f;
                StartMatch(game);
                game.Do("trigger BallPlayerCtr(Clone) Diamond(Clone)");
                var diamonds = Player.dataSystem.addRealDiamondGroundNum;
                Assert.True(diamonds > 0);
                // Alone on the map, the player is ranked first.
                Assert.Equal(1, Player.dataSystem.ranking);
                Assert.True(WaitReal(game, () => Ball.isGameOver, 8f));
                WaitForFinish(game);
                Assert.Equal(diamonds.ToString(), Text(game, "diamondNumText"));
                // The first-place base of 200 gold, with no ground gold picked up.
                Assert.Equal("200", Text(game, "goldNumText"));
                Assert.Equal(6, Prefs.gameVictoriesNumber);
                // The win counts as a victory (5 to 6), but the award match adds no star.
                Assert.Equal(1001000, Prefs.danGradingReplaceNum);
                game.Do("click continueBtn");
                game.Run(1f);
                // The diamonds collected are saved when the finish is continued.
                Assert.Equal(diamonds, Prefs.Diamond);
                Assert.Contains("diamondText \"" + diamonds + "\"", game.Screen);
                game.NoExceptions();
            }
        }

        [Fact]
        public void GoldComesByRankingWithTheSkinsGoldBonusAndTheAdTriplesIt()
        {
            using (var game = GameWith(p =>
            {
                p.gameStartsNumber = 1;
                // The player owns and wears a skin that carries a 10% gold bonus.
                p.AddOwnObj(SkinSelectEnum.Person, "PersonLevel_1_2");
                p.SetNowObj(SkinSelectEnum.Person, "PersonLevel_1_2");
            }))
            {
                StartMatch(game);
                Assert.Equal(10, Player.dataSystem.skinGoldAddition);
                game.Do("trigger BallPlayerCtr(Clone) Gold(Clone)");
                var ground = Player.dataSystem.addRealGoldGroundNum;
                KnockOut(game, Player);
                WaitForFinish(game);
                // The player fell before any AI, so it ranks last, 8th.
                Assert.Equal(8, Player.dataSystem.ranking);
                // Eighth place pays 40 base. The ground gold is added, then the bonus is cut to an
                // int: with 5 ground gold, 45 + (int)4.5 = 49.
                var expected = (40 + ground) + (int)((40 + ground) * 0.1f);
                Assert.Equal(expected.ToString(), Text(game, "goldNumText"));
                game.Do("click adBtnObj/Button");
                game.Run(2f);
                // The ad pays three times the match gold, and the hall shows it.
                Assert.Equal(expected * 3, Prefs.Gold);
                Assert.Contains("goldText \"" + expected * 3 + "\"", game.Screen);
                game.NoExceptions();
            }
        }

        [Fact]
        public void StarsGoUpAndDownThroughLevelsAndDans()
        {
            // The calculator is used on its own; no game is needed.
            var maths = new DanGradingMaths();
            // A star is the last three digits. Level 1 of dan 1 holds 3 stars, so 1001003 steps up
            // to 1002000.
            Assert.Equal(1001001, maths.AddStar(1001000));
            Assert.Equal(1002000, maths.AddStar(1001003));
            // Dan 1 has 3 levels of 3 stars; dans 2 to 6 have 5 levels of 5 stars.
            Assert.Equal(2001000, maths.AddStar(1003003));
            Assert.Equal(2002000, maths.AddStar(2001005));
            Assert.Equal(3001000, maths.AddStar(2005005));
            Assert.Equal(7001000, maths.AddStar(6005005));
            // In dan 7 stars keep counting up.
            Assert.Equal(7001013, maths.AddStar(7001012));
            // The lowest grade cannot fall any further.
            Assert.Equal(1001000, maths.ReduceStar(1001000));
            Assert.Equal(1001000, maths.ReduceStar(1001001));
            // A lost star at 0 stars drops to the full previous level, or to the top of the
            // previous dan.
            Assert.Equal(1001003, maths.ReduceStar(1002000));
            Assert.Equal(1003003, maths.ReduceStar(2001000));
            Assert.Equal(2005005, maths.ReduceStar(3001000));
            Assert.Equal(6005005, maths.ReduceStar(7001000));
        }

        [Fact]
        public void ALossAtTheBottomOfADanFallsUnlessTheProtectAdIsWatched()
        {
            using (var game = GameWith(p => p.danGradingReplaceNum = 2001000))
            {
                StartMatch(game);
                KnockOut(game, Player);
                // The star is taken as soon as the player falls, before the finish shows.
                Assert.Equal(1003003, Prefs.danGradingReplaceNum);
                WaitForFinish(game);
                Assert.Contains("UIProtectDan(Clone)", game.Screen);
                // Watching the protect ad restores 2001000, and the dan-not-altered animation
                // plays.
                game.Do("click adBtn");
                game.Run(3f);
                Assert.Equal(2001000, Prefs.danGradingReplaceNum);
                Assert.DoesNotContain("UIProtectDan(Clone)", game.Screen);
                Assert.Contains("UIDanNotAlterAnim(Clone)", game.Screen);
                game.Do("click continueBtn");
                game.Run(1f);
                using (var again = game.Restart())
                    Assert.Equal(2001000, Prefs.danGradingReplaceNum);
                game.NoExceptions();
            }
        }

        // The roll that BallLoseOfWin makes for the award box comes after one roll for the handicap force.
        static void NextAwardBoxRoll(int roll)
        {
            // Searches the seeds in order for one whose first draw (1–3) is followed by the wanted
            // second draw (0–99). It then reseeds to that seed, so that Init makes those same two
            // draws.
            for (int seed = 0; ; seed++)
            {
                Random.InitState(seed);
                Random.Range(1, 4);
                if (Random.Range(0, 100) != roll) continue;
                Random.InitState(seed);
                return;
            }
        }

        static BoxData.BoxTypeEnum? AwardBoxAfter(bool win, int ranking, int roll)
        {
            // Slot 0 is cleared first, so a box found afterwards came from this call.
            Prefs.CleanAwardBox(0);
            Player.dataSystem.ranking = ranking;
            NextAwardBoxRoll(roll);
            Ball.ballLoseOfWin.Init(win);
            return Prefs.GetAwardBoxType(0);
        }

        [Fact]
        public void AwardBoxOddsFollowTheResultAndAFullRowTakesNone()
        {
            using (var game = new Game())
            {
                StartMatch(game);
                // The pinned boundaries: a win at 1st gives gold up to roll 20 and silver above; a
                // win at 3rd gives gold up to roll 5. A loss at 5th gives silver up to roll 30 and
                // no box above.
                Assert.Equal(BoxData.BoxTypeEnum.Gold, AwardBoxAfter(true, 1, 20));
                Assert.Equal(BoxData.BoxTypeEnum.Silver, AwardBoxAfter(true, 1, 21));
                Assert.Equal(BoxData.BoxTypeEnum.Gold, AwardBoxAfter(true, 3, 5));
                Assert.Equal(BoxData.BoxTypeEnum.Silver, AwardBoxAfter(true, 3, 6));
                Assert.Equal(BoxData.BoxTypeEnum.Silver, AwardBoxAfter(false, 5, 30));
                Assert.Null(AwardBoxAfter(false, 5, 31));

                // All four slots are filled; the flag is cleared so that only this Init can set
                // it.
                for (int i = 0; i < 4; i++) Prefs.CreateAwardBox(i, BoxData.BoxTypeEnum.Silver);
                Ball.isAwardBoxFullGetNewBox = false;
                Player.dataSystem.ranking = 1;
                Ball.ballLoseOfWin.Init(true);
                Assert.True(Ball.isAwardBoxFullGetNewBox);
                // A full row takes no new box: the four silver boxes are left as they were.
                Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(BoxData.BoxTypeEnum.Silver, Prefs.GetAwardBoxType(i)));

                KnockOut(game, Player);
                WaitForFinish(game);
                game.Do("click continueBtn");
                game.Run(1f);
                // After continuing, the full-slots message is shown in the hall.
                Assert.Contains("\"The chest slots are full\"", game.Screen);
                game.NoExceptions();
            }
        }

        [Fact]
        public void TheTimedTaskPaysOnceThoughTheMatchEndsAfterIt()
        {
            // Nine starts are stored, so the timed task can come on any of the starts below.
            using (var game = GameWith(p => p.gameStartNum = 9))
            {
                Ball.TaskAndAchivevmentData.GetTaskTimeLimitInfo(TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Survive).targetNum = 0.02f;
                StartMatchesUntilTheTimedTask(game);
                game.Run(2f);
                if (Text(game, "UITaskTimeLimit(Clone)/taskBar/title").StartsWith("Chase"))
                {
                    var target = ChaseTarget(game);
                    Bump(game, Player, target);
                    KnockOut(game, target);
                }
                else Assert.True(WaitReal(game, () => Prefs.Diamond > 0, 5f));
                // The task's pay is noted before the match ends.
                int gold = Prefs.Gold, diamond = Prefs.Diamond;
                Assert.True(gold + diamond > 0);

                KnockOut(game, Player);
                WaitForFinish(game);
                // The finish adds nothing to the saved gold or diamonds again.
                Assert.Equal(gold, Prefs.Gold);
                Assert.Equal(diamond, Prefs.Diamond);
                var matchGold = Player.dataSystem.addGoldNum;
                game.Do("click continueBtn");
                game.Run(1f);
                // Continue adds only the match's own gold on top of the task's pay.
                Assert.Equal(gold + matchGold, Prefs.Gold);
                Assert.Equal(diamond, Prefs.Diamond);
                game.NoExceptions();
            }
        }
    }
}
