// Servers stand-in (not the real data server): HTTP on 127.0.0.1. POST
// /GameStatic.asmx/GameStaticData?MainID=2&SubID=s with a message's JSON is the rank service: 2/5
// keeps a score (GameRank: the latest number per machine and rank type), 2/6 answers the ranking
// computed from the kept scores (GameRankList: the best first, with the asking machine's own place),
// 2/7 keeps a machine's country and answers it (CountryBack). GET /Config/... serves the files under
// Config/ beside the program (the ad-rule config at the path GameInfo.ADCfgUrl names). Requests are
// handled one at a time; what the server keeps lasts while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Servers
{
    /// <summary>
    /// The listener starts in the constructor, so the server is answering from construction until
    /// Stop. All kept scores and countries live only in these dictionaries. They are touched only
    /// from Loop, which finishes one request before it awaits the next.
    /// </summary>
    public sealed class DataServer
    {
        /// <summary>How many places a ranking list holds.</summary>
        public const int ListLength = 50;

        /// <summary>
        /// One kept score. Order is the value of the running counter when the score was stored, and
        /// it breaks ties in Ranking: of two equal numbers, the one stored first places higher.
        /// </summary>
        class Score
        {
            public string Machine, NickName;
            public double Num;
            public long Order;
        }

        readonly HttpListener listener = new HttpListener();
        readonly TextWriter log;
        readonly string root = Path.GetDirectoryName(typeof(DataServer).Assembly.Location);
        /// <summary>
        /// The outer key is (KindID, RankType) and the inner key is Machine, so each machine holds
        /// at most one score per kind and rank type.
        /// </summary>
        readonly Dictionary<(int, int), Dictionary<string, Score>> scores = new Dictionary<(int, int), Dictionary<string, Score>>();
        /// <summary>
        /// Keyed by (KindID, Machine). A pair with no entry reads as country 0 through Country.
        /// </summary>
        readonly Dictionary<(int, string), int> countries = new Dictionary<(int, string), int>();
        long order;

        public DataServer(int port, TextWriter log)
        {
            this.log = log;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Loop);
        }

        async Task Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Stop has closed the listener, and returning here is
                // what ends the loop.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                // A body that is not JSON, a missing field or a field of the wrong type throws
                // inside Handle, and the client gets 400 with an empty body.
                try { Handle(context); }
                catch (Exception e)
                {
                    log.WriteLine("[data] " + e.Message);
                    Reply(context, 400, "");
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path.StartsWith("/Config/"))
            {
                // Dropping the leading slash keeps Combine from treating the path as rooted, so
                // /Config/ads.json maps to root/Config/ads.json.
                var file = Path.Combine(root, path.Substring(1));
                log.WriteLine("[data] GET {0}: {1}", path, File.Exists(file) ? "sent" : "not found");
                if (File.Exists(file)) Reply(context, 200, File.ReadAllText(file));
                else Reply(context, 404, "");
                return;
            }
            if (request.HttpMethod == "POST" && path == "/GameStatic.asmx/GameStaticData")
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                log.WriteLine("[data] {0}/{1} {2}", request.QueryString["MainID"], request.QueryString["SubID"], body);
                string answer = null;
                using (var doc = JsonDocument.Parse(body))
                {
                    var m = doc.RootElement;
                    // Any other MainID or SubID leaves answer null, which becomes 404 once the
                    // body has parsed.
                    if (request.QueryString["MainID"] == "2")
                    {
                        switch (request.QueryString["SubID"])
                        {
                            case "5": answer = KeepScore(m); break;
                            case "6": answer = Ranking(m); break;
                            case "7": answer = KeepCountry(m); break;
                        }
                    }
                }
                Reply(context, answer == null ? 404 : 200, answer ?? "");
                return;
            }
            Reply(context, 404, "");
        }

        static void Reply(HttpListenerContext context, int status, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        // The messages' fields, by name in any case (PlayerRankDataQuest writes "rankType").
        static JsonElement Field(JsonElement m, string name)
        {
            // First throws InvalidOperationException when no property matches, which Loop turns
            // into 400. "rankType" matches "RankType" because case is ignored.
            return m.EnumerateObject().First(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)).Value;
        }

        Dictionary<string, Score> Table(JsonElement m)
        {
            var key = (Field(m, "KindID").GetInt32(), Field(m, "RankType").GetInt32());
            Dictionary<string, Score> table;
            // The table is created on first use, so a Ranking request for a kind that has never
            // been scored returns an empty list.
            if (!scores.TryGetValue(key, out table)) scores[key] = table = new Dictionary<string, Score>();
            return table;
        }

        string KeepScore(JsonElement m)
        {
            var machine = Field(m, "Machine").GetString();
            // This replaces the machine's earlier score even when the new Num is lower. Order
            // takes the counter value, then the counter increments.
            Table(m)[machine] = new Score { Machine = machine, NickName = Field(m, "NickName").GetString(), Num = Field(m, "Num").GetDouble(), Order = order++ };
            return "{}";
        }

        string Ranking(JsonElement m)
        {
            int kind = Field(m, "KindID").GetInt32();
            var machine = Field(m, "Machine").GetString();
            // For example, A scores 10 (order 0), B scores 12 (order 1) and C scores 10 (order 2).
            // They rank B, A, C.
            var ranked = Table(m).Values.OrderByDescending(s => s.Num).ThenBy(s => s.Order).ToList();
            // The index is taken over the whole ranking, not just the first 50. A machine in 73rd
            // place gets UserRank 73 while the list stops at 50. A machine with no score gets -1,
            // which gives UserRank 0, an empty name and Num 0.
            var own = ranked.FindIndex(s => s.Machine == machine);
            // Rank is the position counted from 1, so equal numbers still get different ranks.
            var list = ranked.Take(ListLength).Select((s, i) => new Dictionary<string, object>
            {
                { "Rank", i + 1 }, { "NickName", s.NickName }, { "Num", s.Num }, { "CountryID", Country(kind, s.Machine) }, { "Machine", s.Machine }
            });
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "list", list },
                { "UserRank", own + 1 },
                { "UserNickName", own < 0 ? "" : ranked[own].NickName },
                { "UserNum", own < 0 ? 0 : ranked[own].Num },
                { "UserCountryID", Country(kind, machine) }
            });
        }

        int Country(int kind, string machine)
        {
            int id;
            countries.TryGetValue((kind, machine), out id);
            return id;
        }

        string KeepCountry(JsonElement m)
        {
            int kind = Field(m, "KindID").GetInt32();
            var machine = Field(m, "Machine").GetString();
            // A later call overwrites the machine's country. The reply echoes the stored values.
            countries[(kind, machine)] = Field(m, "CountryID").GetInt32();
            return JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "KindID", kind }, { "Machine", machine }, { "CountryID", countries[(kind, machine)] }
            });
        }

        public void Stop()
        {
            // Closing the listener makes the pending GetContextAsync in Loop throw, which stops
            // the loop.
            listener.Close();
        }
    }
}
