// The jobs that talk to the servers (C9 leaderboard, C8 region, D1 visitor login, D2 gateways, D3 ad
// config over HTTP), against stubs/Servers started in this process on 127.0.0.1, and the rules they
// rest on: replies matched to listeners, out-of-order replies reordered, a dropped connection reported.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Pelvevan.BallColliderBall;
using Pelvevan.Login;
using Pelvevan.Main;
using PrireLor.Net;
using ProtobufLogin;
using Servers;
using Xunit;

namespace Tests
{
    public class ServerTests
    {
        // The test runner and the test itself hold thread-pool threads, on which the sockets' work runs.
        static ServerTests() => ThreadPool.SetMinThreads(Math.Max(16, Environment.ProcessorCount), Math.Max(16, Environment.ProcessorCount));

        /// <summary>
        /// Ball is re-evaluated on every access, so after a Restart it reaches the new game's
        /// manager.
        /// </summary>
        static BallGameManage Ball => FenraTra.Instance.DataCenter.Get<GameMainBall>("BallColliderBall").ballGameManage;

        /// <summary>
        /// ServerHost listens on Game.ServerPort. With no log its output is discarded;
        /// TwoInterstitials passes a synchronized writer because server threads write into it.
        /// </summary>
        static ServerHost Start(TextWriter log = null) => new ServerHost(Game.ServerPort, log ?? TextWriter.Null);

        /// <summary>Runs frames at about four times real speed, so that the servers' replies come in, until the condition holds.</summary>
        static bool Pace(Game game, Func<bool> until, float seconds = 20f) =>
            game.RunUntil(() => { Thread.Sleep(5); OneThreadSynchronizationContext.Instance.Update(); return until(); }, seconds);

        /// <summary>
        /// Builds a visitor logon packet. An empty account and machine make the login server answer
        /// with a failure starting "No machine id", as the visitor test asserts.
        /// </summary>
        static PBPacket<PBF_MB_LogonVistor> Logon(string account, string machine)
        {
            var packet = new PBPacket<PBF_MB_LogonVistor>();
            packet.Value.Account = account;
            packet.Value.MachineID = machine;
            return packet;
        }

        [Fact]
        public void TheScoreGoesUpAndTheRankingListComesBackIntoThePanel()
        {
            var game = new Game();
            game.Do("click rankingBtn");
            // The servers are not started yet, so the ranking panel shows no data.
            Assert.Contains("noDataText \"No ranking data yet\"", game.Screen);
            using (Start())
            {
                // Another player's record, posted straight to the data server over HTTP with
                // MainID 2 and SubID 5 in the query.
                var other = "{\"KindID\":1,\"Machine\":\"other\",\"NickName\":\"Bob\",\"RankType\":2,\"Num\":3001000}";
                new HttpClient().PostAsync(GameInfo.DataServerUrl + "?MainID=2&SubID=5", new StringContent(other)).Result.EnsureSuccessStatusCode();
                // The player's own score is set above Bob's 3001000, and a short run lets the game
                // take it up before the restart.
                Ball.playerPrefsManage.danGradingReplaceNum = 3001002;
                game.Run(0.1f);
                using (game = game.Restart())
                {
                    // After the restart the game sends its score; ranking data coming back proves
                    // the round trip.
                    Assert.True(Pace(game, () => Ball.playerPrefsManage.rankingData.Length > 0));
                    var name = Ball.playerPrefsManage.nowSelfName;
                    game.Do("click rankingBtn");
                    Assert.True(game.RunUntil(() => game.Screen.Split('\n').Count(l => l.Contains("nameText")) == 3));
                    var screen = game.Screen;
                    Assert.DoesNotContain("noDataText", screen);
                    var rows = screen.Split('\n').Where(l => l.Contains("nameText")).Select(l => l.Trim()).ToArray();
                    // The expected order reads the player, then Bob, then the player again.
                    Assert.Equal(new[] { "nameText \"" + name + "\"", "nameText \"Bob\"", "nameText \"" + name + "\"" }, rows);
                    game.NoExceptions();
                }
            }
        }

        [Fact]
        public void TheChosenRegionGoesUpAndItsAnswerIsStored()
        {
            using (Start())
            using (var game = new Game())
            {
                // The first ranking reply shows that the connection is up before the region is
                // sent.
                Assert.True(Pace(game, () => Ball.playerPrefsManage.rankingData.Length > 0));
                Ball.rankConnect.SendCountryID(7);
                // The server's answer is stored in PlayerPrefs under StateID.
                Assert.True(Pace(game, () => UnityEngine.PlayerPrefs.GetInt("StateID") == 7));
                Ball.rankConnect.SendRequest(Ball.playerPrefsManage.danGradingReplaceNum, RankType.DanGrading);
                // A fresh ranking request brings back data that carries the country id 7.
                Assert.True(Pace(game, () => Ball.playerPrefsManage.rankingData.Contains("\"UserCountryID\":7")));
                game.NoExceptions();
            }
        }

        [Fact]
        public void TheVisitorLogsInAndTheUserDataGoesIntoDataCenterOnce()
        {
            using (Start())
            using (var game = new Game())
            {
                var data = FenraTra.Instance.DataCenter;
                game.Do("goto Login");
                Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<UILogin>() != null));
                game.Errors.Clear(); // leaving the hall is A2's, not this job's
                var failures = new List<CMD_MB_LogonFailure>();
                object userAtFailure = null;
                var login = data.Get<GameMainLogin>("Login");
                // The failure handler also records whether a user id was already in DataCenter
                // when the failure arrived; the Null assert shows the failure stored nothing.
                login.NetMgr.RegisterRequest(NetMessages.MDM_MB_LOGON, NetMessages.SUB_MB_LOGON_FAILURE, enSocketType.Login, d =>
                {
                    failures.Add(Packet.Deserialize<CMD_MB_LogonFailure>(d));
                    userAtFailure = data.Get<object>(Define.UserDefineKey.UintUserID);
                });
                // This logon is sent alongside the game's own login, so the failure reply must
                // reach only this listener while the real login still succeeds.
                login.NetMgr.SendPacket(Logon("", ""), NetMessagesPBF.C_MDM_MB_LOGON, NetMessagesPBF.C_SUB_MB_LOGON_VISTOR, enSocketType.Login);

                Assert.True(Pace(game, () => data.Get<object>(Define.UserDefineKey.UintUserID) != null));
                Assert.Single(failures);
                Assert.Null(userAtFailure);
                Assert.StartsWith("No machine id", new string(failures[0].szDescribeString));
                Assert.True(data.Get<uint>(Define.UserDefineKey.UintUserID) > 1000);
                // The stored account begins with the first 30 characters of the machine id.
                Assert.StartsWith(CommonTool.GetMachineID().Substring(0, 30), data.Get<string>(Define.UserDefineKey.StrAccounts));
                Assert.StartsWith("Guest", data.Get<string>(Define.UserDefineKey.StrUserName));

                // After login the game tries to open the Hall setting, and the log reports it
                // missing. Five more seconds show it is reported only once and the game stays on
                // Login with its panel.
                Assert.True(Pace(game, () => game.Log.Contains("NO GameSetting:Hall")));
                Pace(game, () => false, 5f);
                Assert.Single(game.Log, "NO GameSetting:Hall");
                Assert.Equal("Login", FenraTra.Instance.GameCenter.CurSetting.GameName);
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<UILogin>());
                game.NoExceptions();
            }
        }

        [Fact]
        public void MessagesGoThroughTheGatewaysAndEachReplyComesOnceInOrder()
        {
            using (Start())
            using (var game = new Game(start: false))
            {
                // A NetMgr of its own, not driven by the game (started with start: false), so
                // OnUpdate is pumped by hand inside each Pace.
                var net = new NetMgr();
                var session = new MutilSession(enSocketType.Game, net.m_service, net.m_messageDispatch, 1f);
                net.AddSession(enSocketType.Game, session);
                // One address per gateway, with ids from 1 and consecutive ports from
                // Gateways.FirstPort; sendCount 2 is the setting under which each reply must still
                // arrive once.
                var gateways = Enumerable.Range(0, Gateways.Count).Select(i => new GatewayAddress { nID = (ushort)(i + 1), strAddress = "127.0.0.1", nPort = (ushort)(Gateways.FirstPort + i) });
                net.SetSessionAddress(enSocketType.Game, new MutilSession.AddressInfo { address = gateways.ToList(), sendCount = 2 });
                var replies = new List<string>();
                net.RegisterRequest(NetMessages.MDM_MB_LOGON, NetMessages.SUB_MB_LOGON_SUCCESS, enSocketType.Game,
                    d => replies.Add(new string(Packet.Deserialize<CMD_MB_LogonSuccess>(d).arrcAccounts).TrimEnd('\0')));
                foreach (var account in new[] { "a", "b", "c" })
                    net.SendPacket(Logon(account, "machine-" + account), NetMessagesPBF.C_MDM_MB_LOGON, NetMessagesPBF.C_SUB_MB_LOGON_VISTOR, enSocketType.Game);

                Assert.True(Pace(game, () => { net.OnUpdate(); return replies.Count == 3; }));
                // Every gateway connection registered.
                Assert.Equal(Gateways.Count, session.GetConnects().Count(c => c.registered));
                // Four more seconds show that no duplicate reply arrives late.
                Pace(game, () => { net.OnUpdate(); return false; }, 4f);
                Assert.Equal(new[] { "a", "b", "c" }, replies);
                Assert.True(session.IsConnect);
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Session error"));
            }
        }

        [Fact]
        public void TheAdRulesComeFromTheDataServerWhenItAnswersElseFromTheLocalFile()
        {
            // Without servers the local file lets both interstitials play; with servers the rule
            // from the data server puts the second in cooldown.
            Assert.Equal(new[] { "played", "played" }, TwoInterstitials(false));
            Assert.Equal(new[] { "played", "ADRule In CD" }, TwoInterstitials(true));
        }

        static string[] TwoInterstitials(bool withServers)
        {
            var log = new StringWriter();
            // A null resource in using is allowed in C#, so nothing is disposed when withServers
            // is false.
            using (withServers ? Start(TextWriter.Synchronized(log)) : null)
            using (var game = new Game())
            {
                // Waits until the server logs that it sent the Android ad rule file.
                if (withServers) Assert.True(Pace(game, () => log.ToString().Contains("ADRuleCfg_Android.json: sent")));
                Pace(game, () => false, 2f);
                var ads = FenraTra.Instance.ADCenter;
                var results = new List<string>();
                bool loaded = false;
                // Only ad id 1 is tracked; a null result error counts as "played".
                ads.OnLoadResult += (id, e) => loaded |= id == 1;
                ads.OnResult += (id, e) => { if (id == 1) results.Add(e ?? "played"); };
                for (int i = 1; i <= 2; i++)
                {
                    // loaded is reset each round so that every Load is awaited separately.
                    loaded = false;
                    ads.Load(1);
                    Assert.True(game.RunUntil(() => loaded));
                    ads.Play(1);
                    Assert.True(game.RunUntil(() => results.Count == i));
                }
                return results.ToArray();
            }
        }

        [Fact]
        public void RepliesOutOfOrderAreDeliveredInOrderAndOnce()
        {
            var service = new OneChannel();
            var dispatcher = new MessageDispatcher();
            // No socket is opened: FakeChannel's Start, Send and Close do nothing, and replies
            // enter only through Reply.
            var session = new SingleSession(enSocketType.Login, service, dispatcher);
            session.SetAddress(new IPEndPoint(IPAddress.Loopback, 1));
            var got = new List<uint>();
            // the handler fails on message 1: the messages waiting behind it are still delivered
            dispatcher.RegisterRequest(100, 100, enSocketType.Login, d =>
            {
                got.Add(BitConverter.ToUInt32(d, 0));
                if (got.Last() == 1) throw new InvalidOperationException("handler fault");
            });
            // Replies below go through service.Channel, so the channel must exist by then; this
            // Send is the only call before them.
            session.Send(new MPInfo(new byte[0], 0, 100, 9));
            // Worked trace: 2 and 1 wait, 2 again is a duplicate, and 0 releases 0, 1 and 2. The
            // fault on 1 does not stop 2. The later 1 is a duplicate, and 3 follows, giving 0, 1,
            // 2, 3.
            foreach (uint index in new uint[] { 2, 1, 2, 0, 1, 3 }) service.Channel.Reply(100, 100, index);
            Assert.Equal(new uint[] { 0, 1, 2, 3 }, got);
        }

        // A channel that answers what the test says, as a server would.
        class OneChannel : AService
        {
            /// <summary>
            /// Set by ConnectChannel, so the test can push replies into the session's channel.
            /// </summary>
            public FakeChannel Channel;
            public override AChannel ConnectChannel(IPEndPoint ipEndPoint) => Channel = new FakeChannel(ipEndPoint);
        }

        class FakeChannel : AChannel
        {
            public FakeChannel(IPEndPoint ipEndPoint) : base(1, ChannelType.Connect, ipEndPoint) { }
            public override void Start() { }
            public override void Send(MemoryStream stream) { }
            public override void Close() { }
            /// <summary>
            /// Each reply carries its index both as a 4-byte body, which the handler reads, and as
            /// the packet's last argument.
            /// </summary>
            public void Reply(int mainId, int subId, uint index) =>
                OnRead(new MessagePacker().SerializeTo(new MPInfo(BitConverter.GetBytes(index), 4, mainId, subId, 0, index)));
        }

        [Fact]
        public void ALongSessionKeepsItsHeartbeatAndADroppedConnectionIsReported()
        {
            using (var servers = Start())
            using (var game = new Game(start: false))
            {
                var net = new NetMgr();
                net.AddSession(enSocketType.Login, new SingleSession(enSocketType.Login, net.m_service, net.m_messageDispatch, 1f));
                net.SetSessionAddress(enSocketType.Login, new IPEndPoint(IPAddress.Loopback, LoginServer.Port));
                int hearts = 0;
                // Message 400/1 is counted as a heartbeat; three of them show the session staying
                // alive.
                net.RegisterRequest(400, 1, enSocketType.Login, d => hearts++);
                net.SendPacket(Logon("a", "machine-a"), NetMessagesPBF.C_MDM_MB_LOGON, NetMessagesPBF.C_SUB_MB_LOGON_VISTOR, enSocketType.Login);
                Assert.True(Pace(game, () => { net.OnUpdate(); return hearts == 3; }));
                Assert.DoesNotContain(game.Log, l => l.StartsWith("Session error"));
                // Disposing the servers mid-session drops the connection, which the session must
                // report as "Session error:Login".
                servers.Dispose();
                Assert.True(Pace(game, () => { net.OnUpdate(); return game.Log.Any(l => l.StartsWith("Session error:Login")); }));
            }
        }
    }
}
