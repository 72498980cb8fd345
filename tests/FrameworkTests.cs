// The rules of the framework classes that the start rests on: XAsset's counted loading (from the
// data or from a bundle), UIMgr's panels, FSMBase's switching and XDebug's channels.
using System.Collections.Generic;
using System.IO;
using Pelvevan.Main;
using PrireLor.UI;
using UnityEngine;
using XAsset;
using Xunit;

namespace Tests
{
    public class TestPanel : UIBase
    {
        /// <summary>
        /// Left null by CreateUIByPath and set by the test right after creation, so each panel must
        /// get a list before it is closed, or OnClose will throw.
        /// </summary>
        public List<string> calls;
        /// <summary>
        /// Records that OnClose ran, so the test can check it comes before the OnCloseCall
        /// callback.
        /// </summary>
        public override void OnClose() => calls.Add("OnClose");
    }

    public class FrameworkTests
    {
        [Fact]
        public void AnAssetIsLoadedOnceAndUnloadedAtItsLastUse()
        {
            // Resets the engine and points PlayerPrefs at a fresh folder, but with start false it
            // does not run Player.Host.Start.
            using (new Game(start: false))
            {
                var assets = Assets.Creat("Test");
                const string path = "Assets/Games/BallColliderBall/GameSetting.asset";
                var first = assets.Load<Pelvevan.Core.GameSetting>(path);
                // Loading the same path a second time must return the same object, which now has
                // two loads counted on it.
                var second = assets.Load<Pelvevan.Core.GameSetting>(path);
                Assert.Same(first, second);
                Assert.NotNull(first.asset);
                // One of the two loads is released, so the asset must stay in memory.
                assets.Unload(second);
                Assert.NotNull(first.asset);
                // The last release frees the asset, and the next Load of the path must build a new
                // object.
                assets.Unload(first);
                Assert.Null(first.asset);
                Assert.NotSame(first, assets.Load<Pelvevan.Core.GameSetting>(path));
            }
        }

        [Fact]
        public void AnAsyncLoadIsDoneOnTheNextFrame()
        {
            using (var game = new Game(start: false))
            {
                var assets = Assets.Creat("Test");
                var asset = assets.LoadAsync("Assets/Games/BallColliderBall/GameSetting.asset", typeof(Pelvevan.Core.GameSetting));
                // Not done straight after the call; only advancing the engine by one frame with
                // Run(0.02f) completes the load.
                Assert.False(asset.isDone);
                game.Run(0.02f);
                Assert.True(asset.isDone);
                Assert.NotNull(asset.asset);
            }
        }

        [Fact]
        public void AnAssetInTheManifestLoadsFromItsBundle()
        {
            // Each run gets its own data folder, deleted in finally, so test runs do not see each
            // other's files.
            var data = Path.Combine(Path.GetTempPath(), "pelvevan-bundle-" + System.Guid.NewGuid().ToString("N"));
            // Application.dataPath is static and shared by every test, so it is saved here and
            // restored in finally.
            var dataPath = Application.dataPath;
            try
            {
                Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
                Directory.CreateDirectory(Path.Combine(data, "Config"));
                File.WriteAllText(Path.Combine(data, "Config", "Hero.json"), "{\"hp\":3}");
                // The manifest line pairs the asset path with the name config, and the next line
                // writes a file of that name that lists the same path.
                File.WriteAllText(Path.Combine(data, "StreamingAssets", "Test.manifest"), "Assets/Config/Hero.json:config");
                File.WriteAllText(Path.Combine(data, "StreamingAssets", "config"), "Assets/Config/Hero.json\n");
                using (new Game(start: false))
                {
                    Application.dataPath = data;
                    var assets = Assets.Creat("Test");
                    var asset = assets.Load<TextAsset>("Assets/Config/Hero.json");
                    // Because the path is in the manifest, the load is expected to go through the
                    // bundle rather than straight from the data folder.
                    Assert.IsType<BundleAsset>(asset);
                    Assert.Equal("{\"hp\":3}", ((TextAsset)asset.asset).text);
                    Assert.NotNull(assets.LoadBundleAsyncByAssetPath("Assets/Config/Hero.json"));
                    // A path that is not in the manifest has no bundle, so null is expected.
                    Assert.Null(assets.LoadBundleAsyncByAssetPath("Assets/Config/Other.json"));
                    assets.Clear(asset);
                    Assert.Null(asset.asset);
                }
            }
            finally
            {
                Application.dataPath = dataPath;
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void PanelsOpenOncePerPathAndCloseWithTheirCalls()
        {
            using (var game = new Game())
            {
                // Uses the Assets of the started game center, so this test builds Game with start
                // left at true.
                var mgr = new UIMgr(FenraTra.Instance.GameCenter.Assets);
                const string path = "Assets/Tests/TestPanel.prefab";
                var calls = new List<string>();
                // Passing true keeps one panel per path: a second call returns the open panel, and
                // GetUIByPath finds it.
                var panel = (TestPanel)mgr.CreateUIByPath(path, true);
                panel.calls = calls;
                Assert.Same(panel, mgr.CreateUIByPath(path, true));
                Assert.Same(panel, mgr.GetUIByPath(path));
                panel.OnCloseCall = () => calls.Add("OnCloseCall");
                panel.Close();
                // Close does not destroy the panel at once; only after a frame does it count as
                // destroyed and leave the path free.
                game.Run(0.02f);
                Assert.Equal(new[] { "OnClose", "OnCloseCall" }, calls);
                Assert.True(panel == null);
                Assert.Null(mgr.GetUIByPath(path));

                // Passing false allows several panels for the same path.
                var a = (TestPanel)mgr.CreateUIByPath(path, false);
                var b = (TestPanel)mgr.CreateUIByPath(path, false);
                Assert.NotSame(a, b);
                a.calls = b.calls = calls = new List<string>();
                a.OnCloseCall = () => calls.Add("call");
                // Passing true to CloseAll removes the panels without running either OnClose or
                // OnCloseCall, so calls stays empty.
                mgr.CloseAll(true);
                game.Run(0.02f);
                Assert.Empty(calls);
                Assert.True(a == null && b == null);
            }
        }

        /// <summary>
        /// A state whose id is a string and which logs each enter, exit and execute call, so the
        /// test can check their order.
        /// </summary>
        class Step : FSMState
        {
            readonly string id;
            readonly List<string> log;
            public Step(string id, List<string> log) { this.id = id; this.log = log; }
            public override object GetStateID() => id;
            public override void OnEnter(FSMBase fsm) => log.Add("enter " + id);
            public override void OnExit(FSMBase fsm) => log.Add("exit " + id);
            public override void OnExecute(FSMBase fsm) => log.Add("execute " + id);
        }

        [Fact]
        public void TheStateMachineLeavesOneStateBeforeEnteringTheNext()
        {
            using (var game = new Game(start: false))
            {
                var log = new List<string>();
                var fsm = new FSMBase();
                fsm.RegisterState(new Step("a", log));
                fsm.RegisterState(new Step("b", log));
                // Runs before any state is entered and must log nothing.
                fsm.OnExecute();
                fsm.SwitchState("a");
                fsm.SwitchState("b");
                fsm.OnExecute();
                // An id that was never registered leaves b as the current state and logs "FSMBase
                // no state:c".
                fsm.SwitchState("c");
                Assert.Equal(new[] { "enter a", "exit a", "enter b", "execute b" }, log);
                Assert.Equal("b", fsm.curState.GetStateID());
                Assert.Contains("FSMBase no state:c", game.Log);
            }
        }

        [Fact]
        public void LogChannelsFilterWhatIsLogged()
        {
            using (var game = new Game(start: false))
            {
                LogHelper.Init();
                // Turns on only the PXX channel, so the Net log is expected to be hidden while LCC
                // is still shown.
                XDebug.SetLogActive(LogHelper.PXX);
                XDebug.Log("shown", LogHelper.LCC);
                XDebug.Log("hidden", LogHelper.Net);
                // An error on the Net channel still gets through, with a lowercase tag in brackets
                // before the text.
                XDebug.LogError("error", LogHelper.Net);
                // The active channels are static, so they are set back to all channels before the
                // test ends.
                XDebug.SetLogActive(LogHelper.ALLLOG);
                Assert.Equal(new[] { "[lcc]shown", "[net]error" }, game.Log);
            }
        }
    }
}
