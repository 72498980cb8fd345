/*
 * Fixed addresses and identifiers for the servers, plus Local, which can redirect them through an
 * environment variable. The ad config URL list is filled in on first read: each template gets the
 * game kind, platform and device name, then passes through Local. SetSession registers a login
 * socket session on a network manager and points it at the login server.
 */
using System.Collections.Generic;
using PrireLor.Net;

namespace Pelvevan.Main
{
    public class GameInfo
    {
        static List<string> __ADCfgUrl = new List<string>()
        {
            "http://data1.example/Config/{0}/{1}/ADRuleCfg_{2}.json",
            "http://data9.example/Config/{0}/{1}/ADRuleCfg_{2}.json"
        };
        static bool __ADCfgUrl__Inited = false;
        /// <summary>
        /// The list is rewritten in place only once, and the flag prevents a second formatting
        /// pass; the same list object is returned every time.
        /// </summary>
        public static List<string> ADCfgUrl
        {
            get
            {
                if (!__ADCfgUrl__Inited)
                {
                    __ADCfgUrl__Inited = true;
                    for (int i = 0; i < __ADCfgUrl.Count; i++)
                    {
                        string deviceName = "Android";//0: PC,1:PC移动,16:ANDROID
                        __ADCfgUrl[i] = Local(string.Format(__ADCfgUrl[i], GameInfo.GameKind, GameInfo.Platfrom, deviceName));
                    }
                }
                return __ADCfgUrl;
            }
        }
        public GameInfo()
        {
        }

        public void SetSession(NetMgr netmgr)
        {
            Session session = new SingleSession(enSocketType.Login, netmgr.m_service, netmgr.m_messageDispatch);
            netmgr.AddSession(enSocketType.Login, session);
            netmgr.SetSessionAddress(enSocketType.Login, NetworkHelper.ToIPEndPoint(IP, int.Parse(Port)));
        }
        public static readonly string DataServerUrl = Local("http://data1.example/GameStatic.asmx/GameStaticData");
        public const int GameKind = 1;
        public const int Platfrom = 103;
        static readonly string IP = Local("203.0.113.10");
        const string Port = "9000";
        public const string RootGame = "BallColliderBall";

        /// <summary>
        /// The setting PELVEVAN_SERVER ("host" or "host:port", e.g. 127.0.0.1:18080) points the addresses above
        /// at another machine: the host replaces theirs, the port that of the HTTP addresses. Unset, they stay as written.
        /// </summary>
        public static string Local(string address)
        {
            var server = System.Environment.GetEnvironmentVariable("PELVEVAN_SERVER");
            if (string.IsNullOrEmpty(server)) return address;
            var parts = server.Split(':');
            if (!address.StartsWith("http")) return parts[0];
            var uri = new System.UriBuilder(address) { Host = parts[0] };
            if (parts.Length > 1) uri.Port = int.Parse(parts[1]);
            return uri.Uri.ToString();
        }
    }
}
