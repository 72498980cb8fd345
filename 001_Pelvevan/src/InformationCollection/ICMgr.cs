/*
 * The game's analytics entry point. Creat makes one adapter (ICSdk) per analytics SDK the
 * IcSdkEnum names, starts each with its config, and hands every caller the same manager, so each
 * SDK is started once. SendEvent routes by IcSdkEnum: All (0) sends to every SDK, otherwise each
 * SDK whose flag is set receives the event (AppsFlyerProcessing reaches AppsFlyer and
 * FacebookAnalytics).
 */
using System.Collections.Generic;
using UnityEngine;

namespace InformationCollection
{
    public class ICMgr
    {
        private static ICMgr instance;
        private static readonly IcSdkEnum[] Sdks =
        {
            IcSdkEnum.WGR,
            IcSdkEnum.AppsFlyer,
            IcSdkEnum.FacebookAnalytics,
            IcSdkEnum.TalkingData,
        };
        private List<ICMgrBase> icMgrs;

        public static ICMgr Creat()
        {
            if (instance == null)
            {
                instance = new ICMgr();
                instance.Init();
            }
            return instance;
        }
        private void Init()
        {
            icMgrs = new List<ICMgrBase>();
            for (int i = 0; i < Sdks.Length; i++)
            {
                ICMgrBase icMgr = new ICSdk(Sdks[i]);
                icMgr.Init(new ICConfigBase { AppKey = Application.identifier });
                icMgrs.Add(icMgr);
            }
        }
        private bool IsTarget(ICMgrBase icMgr, IcSdkEnum sdk)
        {
            return sdk == IcSdkEnum.All || (sdk & icMgr.GetIcSdkEnum()) != 0;
        }
        public void SendEvent(string key, IcSdkEnum sdk = IcSdkEnum.All)
        {
            for (int i = 0; i < icMgrs.Count; i++)
            {
                if (IsTarget(icMgrs[i], sdk))
                {
                    icMgrs[i].SendEvent(key);
                }
            }
        }
        public void SendEvent(string key, string value, IcSdkEnum sdk = IcSdkEnum.All)
        {
            for (int i = 0; i < icMgrs.Count; i++)
            {
                if (IsTarget(icMgrs[i], sdk))
                {
                    icMgrs[i].SendEvent(key, value);
                }
            }
        }
        public void SendEvent(string eventName, Dictionary<string, string> dict, IcSdkEnum sdk = IcSdkEnum.All)
        {
            for (int i = 0; i < icMgrs.Count; i++)
            {
                if (IsTarget(icMgrs[i], sdk))
                {
                    icMgrs[i].SendEvent(eventName, dict);
                }
            }
        }
    }
}
