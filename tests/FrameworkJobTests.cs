// The framework's own jobs for other games' code (D5–D11): each from its public call, then the rules
// and error paths they rest on. HTTP jobs talk to a listener on this machine that the test runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using Ma.Tool;
using Pelvevan.Main;
using PrireLor.AD;
using PrireLor.Common;
using PrireLor.FSM;
using PrireLor.SDK;
using PrireLor.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Timer = PrireLor.Common.Timer;

namespace Tests
{
    /// <summary>
    /// These tests exercise the framework's general-purpose pieces (HTTP, config, caches, logic
    /// blocks, pools, timing, tweens, UI widgets, device info, logging and small components)
    /// through their public calls, and check callbacks, state and log lines. Most tests build a
    /// Game with start: false and move a simulated clock with Engine.Step or Engine.Run. Work that
    /// finishes on other threads, such as HTTP replies, is awaited with Until, which polls in real
    /// time and pumps an update method. The nested helpers set up the environment: Listener serves
    /// HTTP on loopback and records each request, DataFolder points Application.dataPath at a
    /// temporary folder until it is disposed, and the remaining nested types are subclasses for the
    /// framework to work on. Static state such as HttpQuest, Timer and LogicBlockMgr is shared
    /// across tests, so tests that rely on it reset it first.
    /// </summary>
    public class FrameworkJobTests
    {
        /// <summary>An HTTP server on this machine for one test: answers each request with the handler's status and body.</summary>
        public sealed class Listener : IDisposable
        {
            /// <summary>
            /// Runs on the loopback prefix chosen in the constructor. Closing it is what ends the
            /// serving thread.
            /// </summary>
            readonly HttpListener http = new HttpListener();
            /// <summary>
            /// Receives the request and its body as text, and returns a status and the body bytes.
            /// Status 0 means no reply is written.
            /// </summary>
            readonly Func<HttpListenerRequest, string, (int, byte[])> answer;
            /// <summary>
            /// Each entry is "METHOD path body", for example "POST /score score=9". The serving
            /// thread appends under a lock, and Count takes the same lock.
            /// </summary>
            public readonly List<string> Requests = new List<string>();
            /// <summary>
            /// The URL ends in "/", so tests append bare paths such as "rank" or "a.png".
            /// </summary>
            public readonly string Url;

            public Listener(Func<HttpListenerRequest, string, (int, byte[])> answer)
            {
                this.answer = answer;
                // Binding to port 0 lets the OS pick a free port. The probe is stopped right away
                // so that port can be given to the HttpListener.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                // HttpListener requires each prefix to end in "/". The URL built above meets that
                // rule.
                http.Prefixes.Add(Url);
                http.Start();
                // A background thread does not keep the test process alive if the listener is
                // never closed.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            void Serve()
            {
                // When Close stops the listener, a GetContext that is blocked throws, and the
                // catch leaves the loop.
                while (http.IsListening)
                {
                    HttpListenerContext c;
                    try { c = http.GetContext(); } catch { return; }
                    string body;
                    // The body is read before the handler runs so the handler sees it as text. A
                    // GET gives an empty string.
                    using (var r = new StreamReader(c.Request.InputStream)) body = r.ReadToEnd();
                    lock (Requests) Requests.Add(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + body);
                    var (status, bytes) = answer(c.Request, body);
                    // The response is neither written nor closed, so the client waits until its
                    // own timeout. The "/slow" path relies on this.
                    if (status == 0) continue; // never answers
                    c.Response.StatusCode = status;
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
            }

            /// <summary>
            /// Split(' ')[1] is the path, so the count ignores the method and the body text.
            /// </summary>
            public int Count(string path) { lock (Requests) return Requests.Count(r => r.Split(' ')[1] == path); }

            /// <summary>
            /// The IsListening check makes a second Dispose do nothing. The avatar test closes the
            /// server and then leaves its using block.
            /// </summary>
            public void Dispose() { if (http.IsListening) http.Close(); }

            public static (int, byte[]) Ok(string text) => (200, Encoding.UTF8.GetBytes(text));
        }

        /// <summary>A data folder of the test's own files, as Application.dataPath, for the length of a test.</summary>
        public sealed class DataFolder : IDisposable
        {
            /// <summary>
            /// Captured when the object is created, so Dispose can put the previous data path back.
            /// </summary>
            readonly string old = Application.dataPath;
            /// <summary>
            /// A GUID in the folder name gives each instance its own folder, so parallel or earlier
            /// runs cannot collide.
            /// </summary>
            public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pelvevan-data-" + Guid.NewGuid().ToString("N"));

            public DataFolder(params (string file, string text)[] files)
            {
                foreach (var (file, text) in files)
                {
                    var full = System.IO.Path.Combine(Path, file);
                    // Files may sit in subfolders such as "Config/A.json", so each file's
                    // directory is created before writing.
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
                    File.WriteAllText(full, text);
                }
                // This creates the root even when no files are given, for example in the
                // RayDetection test, which only writes files later.
                Directory.CreateDirectory(Path);
                // From here on, code that reads Application.dataPath sees this folder, until
                // Dispose.
                Application.dataPath = Path;
            }

            public void Dispose()
            {
                Application.dataPath = old;
                // The recursive delete also removes files the code under test wrote, such as
                // Floor.json.
                Directory.Delete(Path, true);
            }
        }

        /// <summary>
        /// The field initializers (hp 1, name "none", armor 7) are what remain when a key is
        /// missing from the JSON. The test expects armor to stay 7 because its JSON has no "armor"
        /// key.
        /// </summary>
        public class HeroConfig : IToConfig
        {
            public int hp = 1;
            public string name = "none";
            public bool boss;
            public double speed;
            public List<int> drops;
            public List<SkillConfig> skills;
            public SkillConfig[] passives;
            public SkillConfig ultimate;
            public int armor = 7;

            /// <summary>
            /// Each call reads one key into its field by ref. The keys cover int, string, bool,
            /// double, a list of ints, a list and an array of nested IToConfig objects, and one
            /// nested object.
            /// </summary>
            public void ToConfig(JsonData jsonData)
            {
                ConfigTool.Safe2Value(jsonData, "hp", ref hp);
                ConfigTool.Safe2Value(jsonData, "name", ref name);
                ConfigTool.Safe2Value(jsonData, "boss", ref boss);
                ConfigTool.Safe2Value(jsonData, "speed", ref speed);
                ConfigTool.Safe2Value(jsonData, "drops", ref drops);
                ConfigTool.Safe2Value(jsonData, "skills", ref skills);
                ConfigTool.Safe2Value(jsonData, "passives", ref passives);
                ConfigTool.Safe2Value(jsonData, "ultimate", ref ultimate);
                ConfigTool.Safe2Value(jsonData, "armor", ref armor);
            }
        }

        public class SkillConfig : IToConfig
        {
            public int id;
            /// <summary>
            /// Lets the nested list, array and single-object cases fill one id each.
            /// </summary>
            public void ToConfig(JsonData jsonData) => ConfigTool.Safe2Value(jsonData, "id", ref id);
        }

        /// <summary>
        /// Plain public fields, so XmlTool can write and read them back.
        /// </summary>
        public class SaveData
        {
            public int level;
            public string nick;
        }

        public class JobBlock : LogicBlockBase
        {
            public readonly List<string> log;
            public JobBlock(string id, List<string> log) : base(id)
            {
                this.log = log;
                cc = new CacheCenter();
                // The "ready" wait has value 2. LogicBlocksSwitchOnceEachAndTickTheirCache expects
                // it to become available after two OnUpdate calls on the manager.
                cc.AddReadyCache(new CacheWait("ready", 2));
            }
            /// <summary>
            /// The parameter is read while entering. The test then sees it null, which shows Goto
            /// clears it after the enter runs.
            /// </summary>
            public override void OnEnter() { log.Add("enter " + Id + " " + LogicBlockMgr.Parameter); cc.StartDown(); }
            /// <summary>
            /// base.OnEnd runs first. After leaving, the test expects the block's "ready" cache to
            /// be gone.
            /// </summary>
            public override void OnEnd() { base.OnEnd(); log.Add("end " + Id); }
        }

        public class JobSingleton : MonoSingletion<JobSingleton>
        {
            public int inits;
            /// <summary>
            /// Counts Init calls, so the test can tell a singleton made through Instance from one
            /// placed by hand.
            /// </summary>
            public override void Init() => inits++;
        }

        public class JobService : Singletion<JobService>
        {
            public int inits;
            /// <summary>
            /// Counts Init calls on the singleton that has no GameObject.
            /// </summary>
            protected override void Init() => inits++;
        }

        /// <summary>Pumps a poller in real time (the simulated clock stands still) until done.</summary>
        static void Until(Func<bool> done, Action pump)
        {
            // A ten-second real-time cap, because the simulated clock does not move while waiting.
            var end = DateTime.Now.AddSeconds(10);
            // Each pass pumps the update method so finished replies are delivered, then sleeps 5
            // ms to let other threads progress.
            while (!done() && DateTime.Now < end) { pump(); Thread.Sleep(5); }
            // The condition is checked once more, so a timeout fails with "timed out" rather than
            // passing silently.
            Assert.True(done(), "timed out");
        }

        /// <summary>
        /// An inclusive range of expected ± within, with a default of 0.05.
        /// </summary>
        static void Near(float expected, float actual, float within = 0.05f) => Assert.InRange(actual, expected - within, expected + within);

        static GameObject Rect(string name, Transform parent = null)
        {
            // The Image component makes the object a UI element with a RectTransform, which the
            // scrolling test casts to.
            var go = new GameObject(name, typeof(Image));
            // Passing false keeps the child's local position and scale as they are, rather than
            // keeping its world placement.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        #region D5 HTTP
        [Fact]
        public void HttpQuestFetchesBytesTextAndJsonFromAUrl()
        {
            using (new Game(start: false))
            using (var server = new Listener((r, b) => Listener.Ok("{\"gold\":12,\"name\":\"ann\"}")))
            {
                // HttpQuest is static, so requests left pending by earlier tests are dropped
                // first.
                HttpQuest.Clear();
                byte[] bytes = null; string text = null; JsonData json = null;
                // Three callback types receive the same body as bytes, as text and as parsed
                // JsonData. Different paths are used so that each URL has only one request
                // pending.
                HttpQuest.QuestData(server.Url + "b", new WebCallBackBYS((u, d) => bytes = d, null));
                HttpQuest.QuestData(server.Url + "s", new WebCallBackSS((u, d) => text = d, null));
                HttpQuest.QuestData(server.Url + "j", new WebCallBackJS((u, d) => json = d, null));
                // Replies come in on other threads and reach the callbacks only when OnUpdate is
                // called, which is why HttpQuest.OnUpdate is the pump.
                Until(() => bytes != null && text != null && json != null, HttpQuest.OnUpdate);
                Assert.Equal("{\"gold\":12,\"name\":\"ann\"}", Encoding.UTF8.GetString(bytes));
                Assert.Equal("{\"gold\":12,\"name\":\"ann\"}", text);
                Assert.Equal(12, (int)json["gold"]);
                Assert.Equal("ann", (string)json["name"]);
            }
        }

        [Fact]
        public void HttpQuestAllowsOneRequestPerUrlAndFailsOnTimeoutAndHttpErrors()
        {
            using (new Game(start: false))
            using (var server = new Listener((r, b) => r.Url.AbsolutePath == "/slow" ? (0, null) : (404, new byte[0])))
            {
                HttpQuest.Clear();
                var errors = new List<string>();
                // The error callback strips the server URL, so entries read like "slow:
                // downloading".
                var call = new WebCallBackSS((u, d) => errors.Add("data " + u), (u, e) => errors.Add(u.Substring(server.Url.Length) + ": " + e));
                HttpQuest.QuestData(server.Url + "slow", call);
                // A second request for a URL that is still pending fails immediately with
                // "downloading" and does not send a request.
                HttpQuest.QuestData(server.Url + "slow", call);
                Assert.Equal(new[] { "slow: downloading" }, errors);

                // The server never answers "/slow". At 4.9 simulated seconds no timeout is
                // reported yet, and after 5.1 it is. This places the timeout between those two
                // times, checked on OnUpdate.
                Engine.Run(4.9f);
                HttpQuest.OnUpdate();
                Assert.Single(errors);
                Engine.Run(0.2f);
                HttpQuest.OnUpdate();
                Assert.Equal("slow: 请求超时！", errors[1]);

                HttpQuest.QuestData(server.Url + "missing", call);
                Until(() => errors.Count == 3, HttpQuest.OnUpdate);
                // HTTP errors are passed to the error callback as text that starts with the status
                // line.
                Assert.StartsWith("missing: HTTP/1.1 404", errors[2]);
            }
        }

        [Fact]
        public void HttpQuestCacheAnswersFromItsCacheUntilTheTimeRunsOut()
        {
            using (new Game(start: false))
            using (var server = new Listener((r, b) => r.Url.AbsolutePath == "/down" ? (503, new byte[0]) : Listener.Ok("top ten")))
            {
                HttpQuest.Clear();
                var url = server.Url + "rank";
                var got = new List<string>();
                var errors = new List<string>();
                var call = new WebCallBackSS((u, d) => got.Add(d), (u, e) => errors.Add(e));
                // The third argument is the cache lifetime in seconds.
                HttpQuestCache.QuestData(url, call, 10);
                Until(() => got.Count == 1, HttpQuest.OnUpdate);

                Engine.Run(9.5f);
                HttpQuest.OnUpdate();
                // Inside the 10-second lifetime the cached text is handed back during this call.
                // The count reaches 2 without any pumping, and the server has still seen only one
                // request.
                HttpQuestCache.QuestData(url, call, 10);
                Assert.Equal(2, got.Count);
                Assert.Equal(1, server.Count("/rank"));

                Engine.Run(1f);
                HttpQuest.OnUpdate();
                // At 10.5 seconds the entry has run out, so this call fetches again and the server
                // count rises to 2.
                HttpQuestCache.QuestData(url, call, 10);
                Until(() => got.Count == 3, HttpQuest.OnUpdate);
                Assert.Equal(2, server.Count("/rank"));

                // Without a lifetime argument the call goes to the server even though a fresh
                // entry exists, so the count becomes 3.
                HttpQuestCache.QuestData(url, call);
                Until(() => got.Count == 4, HttpQuest.OnUpdate);
                Assert.Equal(3, server.Count("/rank"));
                Assert.All(got, d => Assert.Equal("top ten", d));

                HttpQuestCache.QuestData(server.Url + "down", call, 10);
                // The second call for "/down" while the first is in flight fails with
                // "downloading", as with HttpQuest.
                HttpQuestCache.QuestData(server.Url + "down", call, 10);
                Until(() => errors.Count == 2, HttpQuest.OnUpdate);
                // The earlier 503 was not cached, so this call sends a second request. The server
                // count of 2 for "/down" confirms it.
                HttpQuestCache.QuestData(server.Url + "down", call, 10);
                Until(() => errors.Count == 3, HttpQuest.OnUpdate);
                Assert.Equal("downloading", errors[0]);
                Assert.All(errors.Skip(1), e => Assert.StartsWith("HTTP/1.1 503", e));
                // No failed request ever reaches the success callback, so got stays at the four
                // "top ten" answers.
                Assert.Equal(4, got.Count);
                Assert.Equal(2, server.Count("/down"));
            }
        }

        [Fact]
        public void WebChannelPostsBytesAndHandsBackTheAnswerOrTheError()
        {
            using (new Game(start: false))
            using (var server = new Listener((r, b) => r.Url.AbsolutePath == "/fail" ? (500, new byte[0]) : Listener.Ok("got " + b)))
            {
                var channel = new WebChannel();
                var answers = new List<string>();
                // The callback gets (error, data). On success the error is null, and the reply
                // text is decoded from the data.
                channel.Send(server.Url + "score", Encoding.UTF8.GetBytes("score=9"), (e, d) => answers.Add(e ?? Encoding.UTF8.GetString(d)));
                // On an HTTP error the data is null, and the error text starts with the status
                // line.
                channel.Send(server.Url + "fail", new byte[] { 1 }, (e, d) => answers.Add(e + (d == null ? " no data" : "")));
                // A null callback is allowed. The request is still posted, which the server count
                // checks.
                channel.Send(server.Url + "log", Encoding.UTF8.GetBytes("fire and forget"), null);
                Until(() => answers.Count == 2 && server.Count("/log") == 1, channel.OnUpdate);
                Assert.Contains("got score=9", answers);
                Assert.Contains(answers, a => a.StartsWith("HTTP/1.1 500") && a.EndsWith(" no data"));
                Assert.Contains("POST /score score=9", server.Requests);
                Assert.Contains("POST /log fire and forget", server.Requests);
            }
        }
        #endregion

        #region D6 config and assets
        [Fact]
        public void ConfigManagerReadsAJsonConfigOnceAndKeepsDefaultsForMissingKeys()
        {
            // The JSON has no "armor" key, which is used to check that defaults are kept.
            const string json = "{\"hp\":30,\"name\":\"Rex\",\"boss\":true,\"speed\":1.5,\"drops\":[3,4]," +
                                "\"skills\":[{\"id\":1},{\"id\":2}],\"passives\":[{\"id\":9}],\"ultimate\":{\"id\":5}}";
            using (var game = new Game(start: false))
            using (new DataFolder(("Config/HeroConfig.json", json)))
            {
                // Files are read from the "Config" folder under the data path. Get<T>() uses the
                // type name, so HeroConfig reads Config/HeroConfig.json.
                var configs = new ConfigManager("Config", XAsset.Assets.Creat("Test"));
                var hero = configs.Get<HeroConfig>();
                // A second Get returns the same object, so each config is read once and then kept.
                Assert.Same(hero, configs.Get<HeroConfig>());
                Assert.Equal((30, "Rex", true, 1.5), (hero.hp, hero.name, hero.boss, hero.speed));
                Assert.Equal(new[] { 3, 4 }, hero.drops);
                Assert.Equal(new[] { 1, 2 }, hero.skills.Select(s => s.id));
                Assert.Equal(9, hero.passives.Single().id);
                Assert.Equal(5, hero.ultimate.id);
                Assert.Equal(7, hero.armor);

                // A name that has no file logs the missing path and then throws
                // KeyNotFoundException.
                Assert.Throws<KeyNotFoundException>(() => configs.Get<HeroConfig>("Villain"));
                Assert.Contains("Config path no exists:Config/Villain.json", game.Log);
            }
        }

        [Fact]
        public void XmlToolWritesAnObjectAndReadsItBack()
        {
            var data = new SaveData { level = 4, nick = "ann" };
            var back = (SaveData)XmlTool.LoadFromXml(XmlTool.SaveToXml(data), typeof(SaveData));
            Assert.Equal((4, "ann"), (back.level, back.nick));
            // The second argument names the root element. The default namespace declarations still
            // appear on it.
            Assert.Contains("<Save xmlns", XmlTool.SaveToXml(data, "Save"));
            // A null object gives null text, and empty text gives a null object, so neither
            // throws.
            Assert.Null(XmlTool.SaveToXml(null));
            Assert.Null(XmlTool.LoadFromXml("", typeof(SaveData)));
        }

        [Fact]
        public void CacheCenterLoadsItsQueueInOrderAndReportsWhatFailed()
        {
            using (var game = new Game(start: false))
            using (new DataFolder(("Config/A.json", "a"), ("Config/B.json", "b")))
            {
                var assets = XAsset.Assets.Creat("Test");
                var center = new CacheCenter();
                var done = new List<string>();
                int over = 0;
                center.OnCacheDownOver += c => done.Add(c.Key);
                center.OnDownOver += () => over++;
                // The queue mixes a synchronous asset, a wait of 3, an asynchronous asset and an
                // asset with no file, to check order and failure.
                center.AddReadyCache(new CacheAsset("a", "Config/A.json", typeof(TextAsset), assets));
                center.AddReadyCache(new CacheWait("wait", 3));
                center.AddReadyCache(new CacheAssetAsync("b", "Config/B.json", typeof(TextAsset), assets));
                center.AddReadyCache(new CacheAsset("gone", "Config/Gone.json", typeof(TextAsset), assets));
                center.StartDown();
                // A second StartDown while the center already holds data only logs "CacheCenter
                // Have Data".
                center.StartDown();
                Assert.Contains("CacheCenter Have Data", game.Log);

                int updates = 0;
                // At most 20 rounds of engine step and center update, stopping when OnDownOver
                // fires.
                while (over == 0 && updates < 20) { Engine.Step(); center.OnUpdate(); updates++; }
                // Entries are reported done in queue order. The failed "gone" is still reported,
                // carrying the Error "no asset", and the done event fires once.
                Assert.Equal(new[] { "a", "wait", "b", "gone" }, done);
                Assert.Equal(1, over);
                // ToString on a TextAsset returns its text, so "a" and "b" show their file
                // contents.
                Assert.Equal("a", center.Get("a").asset.ToString());
                Assert.Equal("b", center.Get("b").asset.ToString());
                Assert.Equal("no asset", center.Get("gone").Error);
                Assert.Contains("no asset:gone", game.Log);

                // A reference is kept from before Clear, to show that Clear empties the asset held
                // by the entry itself.
                var a = ((CacheAsset)center.Get("a")).Asset;
                center.Clear();
                Assert.Null(a.asset);
                Assert.False(center.HaveData);
                Assert.Null(center.Get("a"));

                // cleared while an entry loads: that entry is dropped, and nothing is reported done
                center.AddReadyCache(new CacheWait("late", 2));
                center.StartDown();
                center.Clear();
                // Three rounds would be enough to finish a wait of 2 if it had survived the Clear.
                for (int i = 0; i < 3; i++) { Engine.Step(); center.OnUpdate(); }
                Assert.Null(center.Get("late"));
                Assert.Equal(1, over);
            }
        }

        [Fact]
        public void LogicBlocksSwitchOnceEachAndTickTheirCache()
        {
            using (var game = new Game(start: false))
            {
                var log = new List<string>();
                LogicBlockMgr.AddState(new JobBlock("JobA", log));
                LogicBlockMgr.AddState(new JobBlock("JobB", log));
                // The parameter is handed to the next block's OnEnter, so the log shows "enter
                // JobA 5".
                LogicBlockMgr.Parameter = 5;
                var a = (JobBlock)LogicBlockMgr.Goto("JobA");
                Assert.Null(LogicBlockMgr.Parameter);
                // A Goto to the current block returns it without re-entering, so the log has only
                // one "enter JobA".
                Assert.Same(a, LogicBlockMgr.Goto("JobA"));
                Assert.Null(a.GetRes<CacheWait>("ready"));
                // The manager's OnUpdate advances the current block's cache. Two calls complete
                // the wait of 2.
                LogicBlockMgr.OnUpdate();
                LogicBlockMgr.OnUpdate();
                Assert.NotNull(a.GetRes<CacheWait>("ready"));

                // Leaving JobA ends it, and its cache is gone afterward. JobB enters with an empty
                // parameter, and an unknown id only logs while JobB stays current.
                LogicBlockMgr.Goto("JobB");
                LogicBlockMgr.Goto("Nowhere");
                Assert.Equal(new[] { "enter JobA 5", "end JobA", "enter JobB " }, log);
                Assert.Null(a.GetRes<CacheWait>("ready"));
                Assert.Equal("JobB", LogicBlockMgr.CurBlock.Id);
                Assert.Contains("StateMachine no state:Nowhere", game.Log);
            }
        }

        class Pooled { public bool busy; }

        [Fact]
        public void ObjectPoolReusesAFreeObjectAndMakesOneWhenNoneIsFree()
        {
            var pool = new ObjectPoolFactroy<Pooled>();
            var events = new List<string>();
            // OnIfSpawn decides whether a pooled object is free to reuse.
            pool.OnIfSpawn += p => !p.busy;
            pool.OnSpawning += () => { events.Add("new"); return new Pooled { busy = true }; };
            pool.OnCycleSpawning += p => { events.Add("reuse"); p.busy = true; };
            pool.OnRemoveing += p => { events.Add("remove"); p.busy = false; };
            pool.OnClearAll += list => events.Add("clear " + list.Count);

            var a = pool.SpawnObject();
            // No pooled object is free yet, so both calls make new ones through OnSpawning.
            var b = pool.SpawnObject();
            Assert.NotSame(a, b);
            pool.RemoveObject(a);
            // Removing an object the pool never made raises no event. The event list shows only
            // one "remove".
            pool.RemoveObject(new Pooled());
            // The freed object is handed back through OnCycleSpawning rather than a new one being
            // made.
            Assert.Same(a, pool.SpawnObject());
            // The clear handler receives the two pooled objects, and afterward the pool is empty.
            pool.ClearPools();
            Assert.Equal(new[] { "new", "new", "remove", "reuse", "clear 2" }, events);
            Assert.Empty(pool.GetPool());
        }
        #endregion

        #region D7 timing
        [Fact]
        public void TimerCountsDownWholeSecondsThenFiresOnce()
        {
            using (new Game(start: false))
            {
                // Timers are static, so timers from earlier tests are removed first.
                Timer.ClearAll();
                var seconds = new List<int>();
                int over = 0;
                var timer = new Timer("t") { OnSecond = s => seconds.Add(s), OnOver = () => over++ };
                // 200 steps run well past 2.5 seconds. OnSecond reports the remaining whole
                // seconds rounded up, 3, 2, 1 and 0, once each, and OnOver fires once.
                timer.SetTime(2.5f);
                for (int i = 0; i < 200; i++) { Engine.Step(); Timer.Update(); }
                Assert.Equal(new[] { 3, 2, 1, 0 }, seconds);
                Assert.Equal(1, over);

                timer.SetTime(0.1f);
                // Disposing a timer before it runs out means OnOver never fires, even though
                // enough time passes afterward.
                timer.Dispose();
                Engine.Run(1f);
                Timer.Update();
                Assert.Equal(1, over);
            }
        }

        [Fact]
        public void CooldownsRunOutOnceAndCanBeCancelled()
        {
            using (var game = new Game(start: false))
            {
                // Adding the component creates the CDMgr instance that the static calls use.
                new GameObject("CDMgr", typeof(CDMgr));
                var over = new List<string>();
                CDMgr.Instance.OnCDOver = k => over.Add(k);
                CDMgr.SetCD("skill", 2, 0);
                Assert.True(CDMgr.HaveCD("skill"));
                Engine.Run(1f);
                // One second into a 2-second cooldown leaves 1 second, and Percent gives remaining
                // over total: 1/2 = 0.5.
                Near(1f, CDMgr.LeftTime("skill"));
                Near(0.5f, CDMgr.Percent("skill"));
                Engine.Run(1.1f);
                // The run-out handler fires once, and after that the key has no cooldown and zero
                // time left.
                Assert.Equal(new[] { "skill" }, over);
                Assert.False(CDMgr.HaveCD("skill"));
                Assert.Equal(0, CDMgr.LeftTime("skill"));

                CDMgr.SetCD("dash", 5, 0);
                // A zero time on the running "dash" still ends in one "dash" report. A zero time
                // on "never", which has no cooldown, never reports.
                CDMgr.SetCD("dash", 0, 0);
                CDMgr.SetCD("never", 0, 0);
                Engine.Run(6f);
                Assert.Equal(new[] { "skill", "dash" }, over);

                // the handler may start the cooldown that ran out again, and another one
                bool restarted = false;
                CDMgr.Instance.OnCDOver = k =>
                {
                    over.Add(k);
                    if (k == "spin" && !restarted) { restarted = true; CDMgr.SetCD("spin", 2, 0); CDMgr.SetCD("combo", 1, 0); }
                };
                // In the handler for "spin", "spin" is restarted for 2 seconds and "combo" is
                // started for 1. Both must be active afterward. "combo" ends first, then "spin",
                // and no exception is raised by changing the cooldowns inside the callback.
                CDMgr.SetCD("spin", 1, 0);
                Engine.Run(1.1f);
                Assert.True(CDMgr.HaveCD("spin") && CDMgr.HaveCD("combo"));
                Engine.Run(2f);
                Assert.Equal(new[] { "skill", "dash", "spin", "combo", "spin" }, over);
                game.NoExceptions();
            }
        }

        [Fact]
        public void DalayDoRunsAfterItsFramesOrItsSeconds()
        {
            using (new Game(start: false))
            {
                var delay = new DalayDo();
                var done = new List<string>();
                delay.DoFrame(3, () => done.Add("frame"));
                delay.DoSecond(0.5f, () => done.Add("second"));
                // DoFrame(3) fires on the third OnUpdata, not on the first two.
                delay.OnUpdata();
                delay.OnUpdata();
                Assert.Empty(done);
                delay.OnUpdata();
                Assert.Equal(new[] { "frame" }, done);
                // DoSecond(0.5) has not fired after 0.46 seconds and has fired by 0.52.
                Engine.Run(0.46f);
                delay.OnUpdata();
                Assert.Single(done);
                Engine.Run(0.06f);
                delay.OnUpdata();
                Assert.Equal(new[] { "frame", "second" }, done);
            }
        }

        [Fact]
        public void TweenValueToEasesOutAndFinishesOnce()
        {
            using (new Game(start: false))
            {
                var go = new GameObject("mover");
                var value = Vector3.zero;
                int finished = 0;
                // A 2-second ease-out from 0 to 10. At t = 0.5 the value ≈ 7.5, which matches 1 −
                // (1 − 0.5)² = 0.75 of the distance.
                Tween.ValueTo(go, Vector3.zero, new Vector3(10, 0, 0), 2f, v => value = v, () => finished++);
                Engine.Run(1f);
                Near(7.5f, value.x, 0.1f);
                // Running past the end lands exactly on the end value, calls finish once and
                // disables the Tween component.
                Engine.Run(1.5f);
                Assert.Equal(new Vector3(10, 0, 0), value);
                Assert.Equal(1, finished);
                Assert.False(go.GetComponent<Tween>().enabled);

                // The same object can start a new tween without a finish callback. The finished
                // counter does not change.
                Tween.ValueTo(go, Vector3.zero, new Vector3(0, 4, 0), 1f, v => value = v);
                Engine.Run(1.1f);
                Assert.Equal(new Vector3(0, 4, 0), value);
                Assert.Equal(1, finished);
            }
        }

        [Fact]
        public void SingletonsMakeOneInstanceAndInitItOnce()
        {
            using (new Game(start: false))
            {
                // The first Instance access creates a GameObject named after the type and runs
                // Init once.
                var first = JobSingleton.Instance;
                Assert.Same(first, JobSingleton.Instance);
                Assert.Equal("JobSingleton", first.gameObject.name);
                Assert.Equal(1, first.inits);
                UnityEngine.Object.Destroy(first.gameObject);
                Engine.Step();
                // Destroy takes effect on the next step. After that, Instance is null and is not
                // recreated.
                Assert.Null(JobSingleton.Instance);

                // A component added by hand becomes the Instance, but Init does not run for it, so
                // inits stays 0.
                var placed = new GameObject("placed", typeof(JobSingleton)).GetComponent<JobSingleton>();
                Assert.Same(placed, JobSingleton.Instance);
                Assert.Equal(0, placed.inits);

                Assert.Same(JobService.Instance, JobService.Instance);
                Assert.Equal(1, JobService.Instance.inits);
            }
        }
        #endregion

        #region D8 UI widgets
        static NumFont Font()
        {
            var font = new GameObject("font").AddComponent<NumFont>();
            // Sprites are named "n0" to "n9" and keyed by the digit's text. Shown strips the "n"
            // to recover the digit.
            for (int i = 0; i < 10; i++) font.SetSprite(i.ToString(), (Sprite)AssetLoader.Blank(typeof(Sprite), "n" + i));
            return font;
        }

        [Fact]
        public void UINumberShowsDigitsAlignedRightOrLeft()
        {
            using (new Game(start: false))
            {
                var number = new GameObject("num").AddComponent<UINumber>();
                number.font = Font();
                number.numbers = Enumerable.Range(0, 4).Select(i => Rect("d" + i, number.transform).GetComponent<Image>()).ToList();
                // An active digit shows as its character and a hidden one as "_", so "__42" means
                // two leading digits are hidden.
                string Shown() => string.Concat(number.numbers.Select(d => d.gameObject.activeSelf ? d.sprite.name.Substring(1) : "_"));

                number.Value = 42;
                Assert.Equal("__42", Shown());
                // With showZreo set, the unused leading digits show 0 instead of being hidden.
                number.showZreo = true;
                number.Value = 7;
                Assert.Equal("0007", Shown());
                number.align = UINumber.AlignType.left;
                number.Value = 305;
                Assert.Equal("305_", Shown());
                // The expected display for −3 with left alignment is "0___".
                number.Value = -3;
                Assert.Equal("0___", Shown());
            }
        }

        [Fact]
        public void UINumberXLaysOutAsManyDigitsAsTheValueHas()
        {
            using (new Game(start: false))
            {
                var number = Rect("numx").AddComponent<UINumberX>();
                // The child named "0" is given before any value is set. The later digits are found
                // among the object's children.
                Rect("0", number.transform);
                number.font = Font();
                number.space = 10;
                number.align = UINumberX.AlignType.center;
                // With center alignment and a spacing of 10, three digits sit at −10, 0 and 10.
                number.Value = 123;
                var digits = number.GetComponentsInChildren<Image>().Where(i => i.gameObject != number.gameObject).ToArray();
                Assert.Equal(new[] { "n1", "n2", "n3" }, digits.Select(d => d.sprite.name));
                Assert.Equal(new[] { -10f, 0f, 10f }, digits.Select(d => d.transform.localPosition.x));

                number.align = UINumberX.AlignType.rihgt;
                // Right alignment with two digits disables the third image and leaves the first
                // two at −10 and 0.
                number.Value = 45;
                Assert.Equal(new[] { true, true, false }, digits.Select(d => d.enabled));
                Assert.Equal(new[] { -10f, 0f }, digits.Take(2).Select(d => d.transform.localPosition.x));
            }
        }

        [Fact]
        public void UINumGunRollsTheNumberFromStartToEnd()
        {
            using (new Game(start: false))
            {
                var number = new GameObject("num").AddComponent<UINumber>();
                number.font = Font();
                number.numbers = Enumerable.Range(0, 3).Select(i => Rect("d" + i, number.transform).GetComponent<Image>()).ToList();
                var gun = number.gameObject.AddComponent<UINumGun>();
                gun.num = number;
                // SetData only sets the range, so the shown value stays 0 until GunDong starts the
                // roll.
                gun.SetData(0, 100, 2f);
                Assert.Equal(0, number.Value);
                gun.GunDong();
                Engine.Run(1f);
                // Halfway through 2 seconds the value is about half of 100, which fits a roll that
                // moves evenly.
                Assert.InRange(number.Value, 48, 51);
                Engine.Run(1.1f);
                Assert.Equal(100, number.Value);
            }
        }

        [Fact]
        public void ProgressBarFillsItsImageAndShowsItsText()
        {
            using (new Game(start: false))
            {
                var bar = new GameObject("bar").AddComponent<ProgressBar>();
                bar._value = Rect("fill", bar.transform).GetComponent<Image>();
                bar.Progress = 0.3f;
                // SetText is called before _num is assigned and must not throw.
                bar.SetText("30%");
                Assert.Equal(0.3f, bar._value.fillAmount);
                bar._num = new GameObject("num", typeof(Text)).GetComponent<Text>();
                bar.SetText("40%");
                Assert.Equal("40%", bar._num.text);
            }
        }

        [Fact]
        public void SimpleMessagesRiseLimitCopiesAndReuseTheirBoxes()
        {
            using (new Game(start: false))
            {
                var msg = Rect("UISimpleMsg").AddComponent<UISimpleMsg>();
                msg.preSimpleMsgBox = Rect("box", msg.transform);
                Rect("text", msg.preSimpleMsgBox.transform).AddComponent<Text>();
                msg.preSimpleMsgBox.SetActive(false);
                GameObject[] Boxes() => msg.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g != msg.preSimpleMsgBox && g.activeSelf).ToArray();

                msg.ShowSimpleMsg("no gold");
                // The same message shown twice still gives only one box.
                msg.ShowSimpleMsg("no gold");
                Assert.Single(Boxes());
                // The second argument allows two copies of the message at once.
                msg.ShowSimpleMsg("no gold", 2);
                var first = Boxes();
                Assert.Equal(2, first.Length);
                Assert.All(first, b => Assert.Equal("no gold", b.GetComponentInChildren<Text>().text));
                Engine.Run(1f);
                // After 1 second the boxes have risen above their start. After 2.1 seconds none
                // are active.
                Assert.InRange(first[0].transform.localPosition.y, 1f, 99f);
                Engine.Run(1.1f);
                Assert.Empty(Boxes());

                msg.ShowSimpleMsg("saved");
                var again = Boxes().Single();
                // The next message reuses a hidden box, with its text replaced and its height
                // reset near the start.
                Assert.Same(first[0], again);
                Assert.Equal("saved", again.GetComponentInChildren<Text>().text);
                Assert.True(again.transform.localPosition.y < 1f);
                // OnClose destroys the boxes. Destroy takes effect on the next step, after which
                // the references compare equal to null.
                msg.OnClose();
                Engine.Step();
                Assert.True(first.All(b => b == null));
            }
        }

        [Fact]
        public void HUDItemsFollowTheirTargetOnTheScreen()
        {
            using (new Game(start: false))
            {
                new GameObject("HUDMgr", typeof(HUDMgr));
                var cam = new GameObject("cam", typeof(Camera)).GetComponent<Camera>();
                var target = new GameObject("target").transform;
                var tag = new GameObject("tag").transform;
                target.position = new Vector3(2, 4, 10);
                tag.position = new Vector3(0, 0, 5);
                // The camera has the default 60° field of view and looks along +z from the origin.
                // The target at (2, 4, 10) keeps its screen point while the tag keeps its depth of
                // 5, so the tag lands at (1, 2, 5).
                HUDMgr.Instance.Add("hero", cam, target, cam, tag);
                Engine.Step();
                Assert.True(Vector3.Distance(new Vector3(1, 2, 5), tag.position) < 1e-3f, tag.position.ToString());

                // At depth 20 the same rule scales by 5/20, so (−4, 0, 20) places the tag at (−1,
                // 0, 5).
                target.position = new Vector3(-4, 0, 20);
                Engine.Step();
                Assert.True(Vector3.Distance(new Vector3(-1, 0, 5), tag.position) < 1e-3f, tag.position.ToString());
                // After Remove the tag no longer follows, so it stays at x = −1.
                HUDMgr.Instance.Remove("hero");
                target.position = Vector3.zero;
                Engine.Step();
                Assert.Equal(-1f, tag.position.x, 3);

                // Pixels per world unit at depth 10 equal half the screen height divided by
                // tan(30°), which is half of the 60° field of view, and then by 10.
                var scale = GTransform.World2ScreenScale(new Vector3(0, 0, 10), cam);
                Near(Screen.height / 2f / Mathf.Tan(30 * Mathf.Deg2Rad) / 10f, scale, 0.01f);
                // Screen2WorldScale is the inverse of World2ScreenScale at the same depth.
                Near(1f / scale, GTransform.Screen2WorldScale(new Vector3(100, 100, 10), cam), 1e-4f);
            }
        }

        [Fact]
        public void HeadToolDownloadsAnAvatarOnceKeepsItAndFallsBackToTheDefaultHead()
        {
            var png = new Texture2D(256, 256).EncodeToPNG();
            var small = new Texture2D(64, 64).EncodeToPNG();
            using (var game = new Game())
            using (var server = new Listener((r, b) => r.Url.AbsolutePath == "/a.png" ? (200, png) : r.Url.AbsolutePath == "/small.png" ? (200, small) : (404, new byte[0])))
            {
                var heads = FenraTra.Instance.HeadTool;
                var got = new Dictionary<string, Sprite>();
                heads.OnFinsh = (url, sprite) => got[url] = sprite;
                // "guest" is not a URL, so the default head is given back during the call, at 256
                // pixels wide.
                heads.Load("guest");
                var defaultHead = got["guest"];
                Assert.Equal(256, defaultHead.texture.width);

                string a = server.Url + "a.png", small64 = server.Url + "small.png", missing = server.Url + "none.png";
                heads.Load(a);
                heads.Load(small64);
                heads.Load(missing);
                // Four entries are waited for: the guest plus the three URLs.
                Until(() => got.Count == 4, Engine.Step);
                Assert.NotSame(defaultHead, got[a]);
                // A failed download logs an error and falls back to the default head sprite.
                Assert.Same(defaultHead, got[missing]);
                Assert.Contains(game.Log, l => l.Contains("none.png download erro"));
                var folder = Path.Combine(game.DataFolder, "HeadImage", server.Url.Substring(7).TrimEnd('/').Replace(":", "."));
                Assert.Equal(png, File.ReadAllBytes(Path.Combine(folder, "a.png")));
                var scaled = new Texture2D(1, 1);
                scaled.LoadImage(File.ReadAllBytes(Path.Combine(folder, "small.png")));
                // The 64×64 image is stored scaled up to 256×256.
                Assert.Equal((256, 256), (scaled.width, scaled.height));

                var first = got[a];
                got.Clear();
                heads.Load(a);
                // A second Load of the same URL is answered during the call with the same sprite
                // from memory.
                Assert.Same(first, got[a]);

                server.Dispose();
                // With the server closed and memory cleared, the avatar must come from the saved
                // file. A new sprite still 256 wide appears, and there are still only two
                // non-missing requests.
                heads.ClearAll();
                got.Clear();
                heads.Load(a);
                Until(() => got.ContainsKey(a), Engine.Step);
                Assert.NotSame(first, got[a]);
                Assert.NotSame(defaultHead, got[a]);
                Assert.Equal(256, got[a].texture.width);
                Assert.Equal(2, server.Requests.Count(r => !r.Contains("none")));
                game.NoExceptions();
            }
        }

        [Fact]
        public void TweenComponentsPlayFromTheirStartToTheirEndWhenEnabled()
        {
            using (new Game(start: false))
            {
                var go = Rect("panel");
                // The object stays inactive until all three tweens are set up, so they all start
                // on enable.
                go.SetActive(false);
                var move = go.AddComponent<DoMove>();
                move.itsLocation = false;
                move.startValue = new Vector3(0, -100, 0);
                move.endValue = new Vector3(0, 100, 0);
                var scale = go.AddComponent<DoScale>();
                scale.itsLocation = false;
                scale.startValue = Vector3.zero;
                scale.endValue = Vector3.one * 2;
                scale.time = 0.5f;
                var turn = go.AddComponent<DoRotation>();
                turn.endValue = new Vector3(0, 0, 90);
                int completed = 0;
                move.onComplete.AddListener(() => completed++);
                // GetTween returns the first tween added, and GetTweens returns all three.
                Assert.Same(move, go.transform.GetTween());
                Assert.Equal(3, go.transform.GetTweens().Length);

                go.SetActive(true);
                // Enabling puts the move at its start value at once.
                Assert.Equal(-100f, go.transform.localPosition.y);
                Engine.Run(0.5f);
                // At 0.5 seconds the move is near its midpoint, and the 0.5-second scale has
                // finished at 2.
                Near(0f, go.transform.localPosition.y, 3f);
                Near(2f, go.transform.localScale.x);
                Engine.Run(0.6f);
                // After 1.1 seconds the move and rotation have reached their end values, and
                // onComplete has fired once.
                Assert.Equal(100f, go.transform.localPosition.y);
                Near(90f, go.transform.localEulerAngles.z, 0.5f);
                Assert.Equal(1, completed);

                go.SetActive(false);
                // Turning the object off and on again restarts the move from its start value.
                go.SetActive(true);
                Assert.Equal(-100f, go.transform.localPosition.y);
            }
        }

        [Fact]
        public void ScrollingIsAllowedOnlyAlongTheAxesWhereTheContentIsLarger()
        {
            using (new Game(start: false))
            {
                var view = Rect("view").AddComponent<ScrollRect>();
                ((RectTransform)view.transform).sizeDelta = new Vector2(600, 400);
                var content = Rect("content", view.transform);
                ((RectTransform)content.transform).sizeDelta = new Vector2(800, 300);
                // Content that is 800 wide in a 600-wide view can scroll horizontally. Content 300
                // high in a 400-high view cannot scroll vertically.
                content.AddComponent<SizeToDragMode>();
                Assert.Equal((true, false), (view.horizontal, view.vertical));
                ((RectTransform)content.transform).sizeDelta = new Vector2(500, 500);
                Assert.Equal((false, true), (view.horizontal, view.vertical));
            }
        }

        [Fact]
        public void SmallUIComponentsDoTheirPartWhenAdded()
        {
            using (new Game(start: false))
            {
                var version = Rect("version");
                version.AddComponent<Text>();
                version.AddComponent<GetVersionText>();
                Assert.Equal("V" + Application.version + "_K1_P103", version.GetComponent<Text>().text);

                var blocker = Rect("blocker").AddComponent<Empty4Raycast>();
                Assert.True(blocker.raycastTarget);

                // Registering that object adds no FixShader component to it.
                FixShader.Register(blocker.gameObject);
                Assert.Null(blocker.GetComponent<FixShader>());
            }
        }

        [Fact]
        public void StateUpdateTicksEachFrameOrEveryStateDeltaTime()
        {
            using (new Game(start: false))
            {
                var perFrame = new GameObject("fsm").AddComponent<StateUpdate>();
                var timed = new GameObject("fsm2").AddComponent<StateUpdate>();
                timed.stateDeltaTime = 0.5f;
                int frames = 0, ticks = 0;
                perFrame.updateEvent = () => frames++;
                timed.updateEvent = () => ticks++;
                // After two components are added, Instance is the second one.
                Assert.Same(timed, StateUpdate.Instance);
                Engine.Run(2.1f);
                // The per-frame callback runs about 105 times in 2.1 seconds. The 0.5-second one
                // runs 4 times: at 0.5, 1, 1.5 and 2.
                Assert.InRange(frames, 104, 106);
                Assert.Equal(4, ticks);
            }
        }
        #endregion

        #region D9 device, D10 logging
        [Fact]
        public void CommonToolAnswersTheDeviceAndItsNetwork()
        {
            using (new Game(start: false))
            {
                // The machine ID is the MD5 string of deviceUniqueIdentifier.
                Assert.Equal(CommonTool.GetMD5String(SystemInfo.deviceUniqueIdentifier), CommonTool.GetMachineID());
                Assert.Equal(16, CommonTool.GetDeviceType());
                // LocalIPAddress gives IPv4 text, and GetIP gives the same four bytes read through
                // BitConverter.ToUInt32.
                var ip = IPAddress.Parse(CommonTool.LocalIPAddress());
                Assert.Equal(AddressFamily.InterNetwork, ip.AddressFamily);
                Assert.Equal(BitConverter.ToUInt32(ip.GetAddressBytes(), 0), CommonTool.GetIP());
                var padded = new byte[] { (byte)'h', (byte)'t', (byte)'t', (byte)'p', 0, 0, 0 };
                // With true, the text stops at the first zero byte. Without it, all 7 bytes are
                // kept.
                Assert.Equal("http", CommonTool.ByteToString(padded, true));
                Assert.Equal(7, CommonTool.ByteToString(padded).Length);
                Assert.Equal(SystemInfo.operatingSystem, CommonTool.GetOsVersion());
            }
        }

        [Fact]
        public void TheLogIsWrittenOutWhenTheProgramQuits()
        {
            using (var game = new Game())
            {
                XDebug.Log("before quit", LogHelper.Net);
                game.Do("quit");
                // The tag passed to XDebug.Log appears as "[net]" in XDebug.log, which is written
                // to the data folder on quit.
                Assert.Contains("[net]before quit", File.ReadAllText(Path.Combine(game.DataFolder, "XDebug.log")));
            }
        }
        #endregion

        #region D11 small components
        [Fact]
        public void TheChaseMarkerFacesTheCamera()
        {
            using (new Game(start: false))
            {
                // Camera.main finds the camera by the "MainCamera" tag.
                new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
                Camera.main.transform.position = new Vector3(0, 0, -10);
                var marker = Placeholders.Create("marker", typeof(Test));
                marker.transform.position = new Vector3(10, 0, -10);
                Engine.Step();
                var mark = marker.transform.Find("chaseMarkObj");
                // The marker at (10, 0, −10) and the camera at (0, 0, −10) lie on the x axis, so
                // facing the camera means forward = Vector3.left.
                Assert.True(Vector3.Distance(Vector3.left, mark.forward) < 1e-4f, mark.forward.ToString());
            }
        }

        [Fact]
        public void Test1LogsItsBaseMessageThenItsOwn()
        {
            using (var game = new Game(start: false))
            {
                // The log order "Test_2" then "Test1" is what this test expects.
                new GameObject("t", typeof(Test1)).GetComponent<Test1>().Test_2();
                Assert.Equal(new[] { "Test_2", "Test1" }, game.Log);
            }
        }

        [Fact]
        public void TheWheelSpinsWhileAnArrowKeyIsHeldAndShowsItsClampedMotion()
        {
            using (new Game(start: false))
            {
                var wheel = new GameObject("wheel", typeof(Rigidbody));
                var controller = wheel.AddComponent<ExampleWheelController>();
                controller.acceleration = 1000;
                controller.motionVectorRenderer = new GameObject("body", typeof(MeshRenderer)).GetComponent<Renderer>();
                var body = wheel.GetComponent<Rigidbody>();
                float Motion() => controller.motionVectorRenderer.material.GetFloat(Shader.PropertyToID("_MotionAmount"));

                // One step without input lets the controller start before any key is held.
                Engine.Step();
                Input.Press(KeyCode.UpArrow);
                Engine.Step();
                // With acceleration 1000, one held step adds about 20 to the x spin, and the up
                // arrow makes it negative. The shown motion amount is 0.2.
                Assert.Equal(-20f, body.angularVelocity.x, 3);
                Assert.Equal(0.2f, Motion(), 3);
                for (int i = 0; i < 6; i++) { Input.Press(KeyCode.UpArrow); Engine.Step(); }
                // Seven held steps would give 140, but the spin stops at 100 and the motion amount
                // stops at 0.25.
                Assert.Equal(-100f, body.angularVelocity.x, 3);
                Assert.Equal(0.25f, Motion(), 3);
                for (int i = 0; i < 10; i++) { Input.Press(KeyCode.DownArrow); Engine.Step(); }
                // Holding the down arrow reverses both values to +100 and −0.25.
                Assert.Equal(100f, body.angularVelocity.x, 3);
                Assert.Equal(-0.25f, Motion(), 3);
            }
        }

        [Fact]
        public void RayDetectionScansTheFloorPlansARouteAndSavesThemAsBirthPositions()
        {
            using (var game = new Game(start: false))
            using (var data = new DataFolder())
            {
                var floor = new GameObject("Floor", typeof(BoxCollider));
                floor.GetComponent<BoxCollider>().size = new Vector3(4, 1, 4);
                // The floor is a 4×4 box whose top is at y = 0.5. The wall is on layer 4, away
                // from the floor.
                new GameObject("Wall", typeof(BoxCollider)) { layer = 4 }.transform.position = new Vector3(4, 0, 4);
                var tool = new GameObject("RayDetection", typeof(Pathfinding.Seeker));
                // Rays are cast downward from 5 units above the floor.
                tool.transform.position = new Vector3(0, 5, 0);
                new GameObject("graph", typeof(AstarPath)).transform.SetParent(tool.transform);
                var ray = tool.AddComponent<RayDetection>();
                ray.gridLayout = 1;
                ray.raySpacing = 1;
                ray.isCreateSphere = true;
                ray.sphereParenatObj = new GameObject("spheres");
                ray.scanningPath = new List<Vector3>();
                ray.routeOrigin = new GameObject("from").transform;
                ray.routeDestination = new GameObject("to").transform;
                ray.routeDestination.position = new Vector3(1, 0.5f, 2);

                ray.OnDetection();
                // A spacing of 1 over the 4×4 floor gives a 5×5 grid from −2 to 2, so 25 points,
                // each on the top face at y = 0.5.
                Assert.Equal(25, ray.scanningPath.Count);
                Assert.All(ray.scanningPath, p => Assert.True(p.y == 0.5f && Mathf.Abs(p.x) <= 2 && Mathf.Abs(p.z) <= 2));
                Assert.Equal(25, ray.sphereParenatObj.transform.childCount);
                Assert.Contains("Effective path point---25", game.Log);
                ray.SaveScanningPathJson();
                // The scan is saved in the data folder as Floor.json, named after the floor
                // object, as a list of double-precision points.
                var saved = JsonUtility.FromJson<JsonAttributeData>(File.ReadAllText(Path.Combine(data.Path, "Floor.json")));
                Assert.Equal(ray.scanningPath, saved.vector3Doubles.Select(v => new Vector3((float)v.x, (float)v.y, (float)v.z)));

                ray.OnRoute();
                // The route is ready after one step. It goes from the origin object at (0, 0, 0)
                // to the destination at (1, 0.5, 2).
                Engine.Step();
                Assert.Equal(new[] { Vector3.zero, new Vector3(1, 0.5f, 2) }, ray.routePath);
                ray.SaveRoutePathJson();
                // Saving the route overwrites the same Floor.json, so its second point has z = 2.
                saved = JsonUtility.FromJson<JsonAttributeData>(File.ReadAllText(Path.Combine(data.Path, "Floor.json")));
                Assert.Equal(2.0, saved.vector3Doubles[1].z);

                // Reset removes every sphere made during the scan.
                ray.OnReset();
                Assert.Equal(0, ray.sphereParenatObj.transform.childCount);
            }
        }
        #endregion
    }
}
