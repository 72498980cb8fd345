// A1 (the start, up to the hall) and A2 (switching game).
using System.Linq;
using Pelvevan.BallColliderBall;
using Pelvevan.Login;
using Pelvevan.Main;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        /// <summary>
        /// Looked up again in the DataCenter on every read instead of being cached, so it always
        /// returns the manager of the ball game currently registered under "BallColliderBall".
        /// </summary>
        static BallGameManage Ball => FenraTra.Instance.DataCenter.Get<GameMainBall>("BallColliderBall").ballGameManage;

        [Fact]
        public void TheStartShowsTheLoadingWindowThenReachesTheHall()
        {
            // With start: false the game is built but not started, so the test can start the host
            // itself and watch the loading window appear before the hall.
            using (var game = new Game(start: false))
            {
                Player.Host.Start(0f);
                Assert.True(game.RunUntil(() => Object.FindObjectOfType<LoadWindow>() != null));
                var loadWindow = Object.FindObjectOfType<LoadWindow>();
                Assert.Equal("BallColliderBall", FenraTra.Instance.GameCenter.CurSetting.GameName);
                Assert.Equal("Loading", loadWindow.img_load.sprite.name);
                Assert.True(game.RunUntil(() => Object.FindObjectOfType<UIBallHall>() != null));
                // The hall appearing is not enough on its own; the extra second gives the loading
                // window time to be hidden before its state is checked.
                game.Run(1f);
                Assert.False(loadWindow.gameObject.activeSelf);
                Assert.Contains(game.Log, l => l.StartsWith("[host] scene Main loaded; objects: FenraTra"));
                Assert.Contains(game.Log, l => l.StartsWith("[host] scene Games/BallColliderBall/GameMain loaded"));
                var screen = game.Screen;
                Assert.Contains("gameStartBtn [button]", screen);
                Assert.Contains("goldText \"0\"", screen);
                Assert.Contains("UIGuidanceAnim(Clone)", screen);
                game.NoExceptions();
            }
        }

        [Fact]
        public void ASecondStartKeepsWhatTheFirstSaved()
        {
            var game = new Game();
            // The gold is changed and frames are run before the restart, so the restarted game can
            // only show 500 if the value survived from the first start.
            Ball.playerPrefsManage.Gold = 500;
            game.Run(0.1f);
            using (var again = game.Restart())
            {
                Assert.Contains("goldText \"500\"", again.Screen);
                again.NoExceptions();
            }
        }

        [Fact]
        public void DraggingTheModelViewTurnsTheHallsBall()
        {
            using (var game = new Game())
            {
                var model = Object.FindObjectOfType<UIBallHall>().hallModelMgr.showModelObj.transform;
                // Angles are compared to one decimal place. Dragging 80 along x turns the model
                // from 150 to 110 degrees, which is 40 degrees, or half a degree per unit dragged.
                Assert.Equal(150f, model.eulerAngles.y, 1);
                game.Do("drag rawImage 80 0");
                Assert.Equal(110f, model.eulerAngles.y, 1);
                game.NoExceptions();
            }
        }

        [Fact]
        public void SwitchingGameClearsTheOldOne()
        {
            using (var game = new Game())
            {
                // The asset reference is captured before the switch so the test can check
                // afterwards that the old game's assets were released.
                var oldAssets = FenraTra.Instance.GameCenter.Assets;
                FenraTra.Instance.DataCenter.Get<GameMainBall>("BallColliderBall").GoTo("Login");
                Assert.True(game.RunUntil(() => FenraTra.Instance.DataCenter.Get<GameMainLogin>("Login") != null));
                Assert.Null(FenraTra.Instance.DataCenter.Get<GameMainBall>("BallColliderBall"));
                Assert.True(oldAssets == null);
                Assert.Null(Object.FindObjectOfType<UIBallHall>());
                Assert.Equal("Login", FenraTra.Instance.GameCenter.CurSetting.GameName);
                Assert.NotNull(Object.FindObjectOfType<UILogin>());
            }
        }

        [Fact]
        public void AGameWithNoSettingIsReported()
        {
            using (var game = new Game())
            {
                // "Hall" has no game setting, so the switch is expected to be refused and logged,
                // and BallColliderBall stays the current game.
                FenraTra.Instance.GameCenter.SwitchGame("Hall");
                game.Run(2f);
                Assert.Contains("NO GameSetting:Hall", game.Log);
                Assert.Equal("BallColliderBall", FenraTra.Instance.GameCenter.CurSetting.GameName);
                game.NoExceptions();
            }
        }
    }
}
