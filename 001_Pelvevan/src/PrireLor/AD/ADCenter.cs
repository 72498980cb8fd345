/*
 * Owns the ad layer's configuration and routes play requests. The constructor starts fetching a
 * JSON config from the first URL. OnUpdate, called every frame, pumps each ADMgr and polls that
 * request: on error it moves to the next URL, and on success it passes the body to LoadCfg.
 * LoadCfg reconciles managers, ADOuterwear wrappers and ADRule groups against the config, reusing
 * what still appears and unloading the rest. Play, Load and Close look up a rule by id, and fall
 * back to the bundled Resources config if no config has been applied yet; results come back
 * through OnResult and OnLoadResult, and manager usage events go to the ICMgr.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

namespace PrireLor.AD
{
    public class ADCenter
    {
        #region private
        private const string LocalCfg= "ADRuleCfg_Android";
        /// <summary>
        /// Receives the rule id and an error after a play attempt; a null or empty error means
        /// success, otherwise it carries a message such as "no rule" or "ADRule In CD".
        /// </summary>
        public Action<int,string> OnResult;
        /// <summary>
        /// Receives the rule id and an error when a rule's load ends; a null or empty error means
        /// an ad is ready to play.
        /// </summary>
        public Action<int,string> OnLoadResult;
        private List<ADMgr> ADMgrs;
        /// <summary>
        /// Keyed by the config's integer ADMgrType, with one entry per network; during LoadCfg the
        /// state flag marks the managers the new config still names.
        /// </summary>
        private Dictionary<int,ADMgrStateStruct> admgrDic;
        public Transform Data_Transform;
        private List<ADOuterwear> ados;
        private List<ADRule> rules;
        private ADCenterConfig m_cfg;
        private List<string> cfgurls;
        private string localpath;
        /// <summary>
        /// Index of the next URL in cfgurls to try; it advances after each request is sent, so
        /// failures walk the list once, in order.
        /// </summary>
        private int nextUrlIndex=0;
        #endregion
        #region download Ad cfg
        public ADCenter(List<string> urls,InformationCollection.ICMgr icmgr)
        {
            localpath = LocalCfg;
            cfgurls = urls;
            ADMgrs = new List<ADMgr>();
            admgrDic = new Dictionary<int, ADMgrStateStruct>();
            ados = new List<ADOuterwear>();
            rules = new List<ADRule>();
            DownloadConfig();
            __icmgr = icmgr;
        }
        /// <summary>
        /// In-flight config request polled by OnUpdate; it becomes null once a download succeeds or
        /// every URL has failed.
        /// </summary>
        private UnityWebRequest webquest;
        private void DownloadConfig()
        {
            // Leaving webquest null stops polling, so once the last URL fails the remote config is
            // abandoned and the bundled one is applied on the first Play, Load or Close.
            if (cfgurls == null || cfgurls.Count == 0 || nextUrlIndex>=cfgurls.Count)
            {
                webquest = null;
                return;
            }
            string url = cfgurls[nextUrlIndex];
            webquest = UnityWebRequest.Get(url);
            // A request that takes longer than 10 seconds ends with an error, which makes OnUpdate
            // move on to the next URL.
            webquest.timeout = 10;
            webquest.SendWebRequest();            
            nextUrlIndex++;
        }
        private void OnDownOver(byte[] data)
        {
            string result = System.Text.Encoding.UTF8.GetString(data);
            ADCenterConfig config = JsonConvert.DeserializeObject<ADCenterConfig>(result);
            LoadCfg(config);
        }
        private void InitLocalConfig()
        {
            // The bundled config is applied only when nothing has been applied yet, so a
            // downloaded config that arrived first is kept; a remote config arriving later still
            // replaces this one through LoadCfg.
            if (m_cfg == null)
            {
                TextAsset cfg = Resources.Load<TextAsset>(localpath);
                ADCenterConfig localConfig;
                if (cfg != null)
                {
                    localConfig = JsonConvert.DeserializeObject<ADCenterConfig>(cfg.text);
                }
                else
                {
                    // An empty config still runs through LoadCfg, which then unloads every
                    // existing ad and rule, and it sets m_cfg so this fallback is not tried again.
                    localConfig = new ADCenterConfig();
                    XDebug.LogError("InitLocalConfig NO File:" + localpath, XDebug.DebugType.ECategories_ADManger);
                }
                LoadCfg(localConfig);
            }            
        }

        /// <summary>
        /// Works as mark and sweep: every wrapper's Id is set to -1 and every manager's state to
        /// false, each config entry re-marks what it uses, and anything left unmarked is unloaded
        /// and dropped. Wrappers are matched by ad unit id, so a unit still in the config keeps its
        /// loaded ad and only takes the new config Id.
        /// </summary>
        public void LoadCfg(ADCenterConfig cfg)
        {
            m_cfg = cfg;
            // Maps each config ADStruct.Id to its wrapper; rules are built only from this map.
            Dictionary<int, ADOuterwear> adIDic = new Dictionary<int, ADOuterwear>();
            List<int> removeKeys;
            for (int i = 0; i < ados.Count; i++)
            {
                ados[i].Id = -1;
            }
            foreach (var item in admgrDic)
            {
                // ADMgrStateStruct is a class, so this flag can be changed while the dictionary is
                // being enumerated.
                item.Value.state = false;
            }
            for (int i = 0; i < m_cfg.ADInfo.Count; i++)
            {
                ADCenterConfig.ADStruct ad_info = m_cfg.ADInfo[i];                
                
                ADMgrStateStruct admgr_info = null;
                if (admgrDic.ContainsKey(ad_info.ADMgrType))
                {
                    admgr_info = admgrDic[ad_info.ADMgrType];
                }
                else
                {
                    admgr_info = new ADMgrStateStruct();
                    // Creat resolves the manager class by name and returns null when no such class
                    // exists; that entry is skipped.
                    admgr_info.mgr = ADMgr.Creat((ADMgrType)ad_info.ADMgrType);
                    if(admgr_info.mgr == null) { continue; }
                    admgr_info.mgr.OnStatistic = OnStatisticData;
                    admgrDic[ad_info.ADMgrType] = admgr_info;
                    ADMgrs.Add(admgr_info.mgr);
                }
                admgr_info.state = true;

                var admgr = admgr_info.mgr;               
                var ado = GetADOByADId(ad_info.ADId);
                if(ado == null)
                {
                    // The ad type comes from the manager's own asset listing; an unknown unit id
                    // yields None, and then no wrapper is made.
                    var ad_type = admgr.GetADType(ad_info.ADId);
                    switch (ad_type)
                    {
                        case ADType.RewardedVideo:
                            ado = new ADOuterwear_RewardedVideo();
                            break;
                        case ADType.InterstitialVideo:
                            ado = new ADOuterwear_InterstitialVideo();
                            break;
                        case ADType.Interstitial:
                            ado = new ADOuterwear_Interstitial();
                            break;
                        case ADType.Native:
                            ado = new ADOuterwear_Native();
                            break;
                        case ADType.Banner:
                            ado = new ADOuterwear_Banner();
                            break;
                        case ADType.None:
                            break;
                    }                    
                    
                    if (ado != null)
                    {
                        // CreatAD returns null when no unused asset entry with this unit id is
                        // left, which is the case the "AD be used" log reports.
                        var ad = admgr.CreatAD(ad_type, ad_info.ADId);
                        if(ad != null)
                        {
                            ado.Id = ad_info.Id;
                            ado.adcenter = this;
                            ado.admgr = admgr;
                            ado.Init(ad);
                            ados.Add(ado);
                        }
                        else
                        {
                            XDebug.LogError("AD be used:" + ad_info.ADId, XDebug.DebugType.ECategories_ADManger);
                        }
                    }
                    else
                    {
                        XDebug.LogError("NO AD:" + ad_info.ADId, XDebug.DebugType.ECategories_ADManger);
                    }
                }
                else
                {
                    ado.Id = ad_info.Id;
                }                
                if (ado != null)
                {
                    // When config Ids repeat, the first entry wins; later ones are logged and kept
                    // out of the map, so no rule can reference them.
                    if (adIDic.ContainsKey(ado.Id))
                    {
                        XDebug.LogError("adIDic contain:" + ado.Id, XDebug.DebugType.ECategories_ADManger);
                        continue;
                    }
                    adIDic[ado.Id] = ado;
                }
            }


            // Unload only flags the ADBase; its manager's next OnUpdate drops it and frees its
            // asset entry. Stepping i back keeps the index correct after RemoveAt.
            for (int i = 0; i < ados.Count; i++)
            {
                if(ados[i].Id== -1)
                {
                    ados[i].ADPlayer.Unload();
                    ados.RemoveAt(i);
                    i--;
                }
            }
            removeKeys = new List<int>();
            foreach (var item in admgrDic)
            {
                if(item.Value.state == false)
                {
                    // Managers the config no longer names are cleared and removed. Their keys are
                    // collected first because a dictionary cannot be modified while it is being
                    // enumerated.
                    item.Value.mgr.Clear();
                    ADMgrs.Remove(item.Value.mgr);
                    removeKeys.Add(item.Key);
                }
            }
            for (int i = 0; i < removeKeys.Count; i++)
            {
                admgrDic.Remove(removeKeys[i]);
            }

            // Old rules must be cleared before new ones are built: Clear sets the shared ADBase
            // callbacks to null, so clearing after the new Init would detach the new rules from
            // those ads.
            for (int i = 0; i < rules.Count; i++)
            {
                rules[i].Clear();
            }
            rules.Clear();
            for (int i = 0; i < m_cfg.RuleInfo.Count; i++)
            {
                ADCenterConfig.RuleStruct rule_info = m_cfg.RuleInfo[i];
                List<ADOuterwear> ruleados = new List<ADOuterwear>();
                for (int j = 0; j < rule_info.Ads.Count; j++)
                {
                    var ado_id = rule_info.Ads[j];
                    // Entries whose ad Id is not in the map are skipped. A rule left with no ads
                    // is not created, so Play on its id reports "no rule".
                    if (adIDic.ContainsKey(ado_id))
                    {
                        ruleados.Add(adIDic[ado_id]);
                    }
                }
                if (ruleados.Count > 0)
                {
                    var rule = new ADRule();
                    this.rules.Add(rule);
                    rule.adcenter = this;
                    rule.Id = rule_info.Id;
                    rule.Ads = ruleados;
                    rule.PlayDur = rule_info.PlayDur;
                    rule.OnLoadResult = OnADLoadOver;
                    rule.OnPlayResult = OnADResult;
                    rule.Init();
                }
            }
        }
        /// <summary>
        /// Must run every frame: the managers drain posted SDK callbacks and update their ads here,
        /// and the config request is only noticed through this poll.
        /// </summary>
        public void OnUpdate()
        {
            for (int i = 0; i < ADMgrs.Count; i++)
            {
                ADMgrs[i].OnUpdate();
            }
            if (webquest != null && webquest.isDone)
            {
                // Kept in a local because, on error, DownloadConfig replaces webquest with the
                // next request before the finished one is disposed.
                var request = webquest;
                if (string.IsNullOrEmpty(request.error))
                {
                    // Cleared before the config is applied so that polling stops and a successful
                    // download is applied only once.
                    webquest = null;
                    OnDownOver(request.downloadHandler.data);
                }
                else
                {
                    DownloadConfig();
                }
                request.Dispose();
                request = null;
            }
        }
        public ADOuterwear GetADOByADId(string id)
        {
            ADOuterwear re = null;
            for (int i = 0; i < this.ados.Count; i++)
            {
                re = ados[i];
                if (re.ADId == id)
                {
                    return re;
                }
            }
            return null;
        }

        #endregion
        #region play
        /// <summary>
        /// The rule ids the game plays: the bundled config holds one rule of each kind.
        /// </summary>
        public enum enAdType
        {
            Rewarded = 0,
            Interstitial = 1,
            Banner = 2,
        }
        private ADRule GetRule(int id)
        {
            ADRule re = null;
            for (int i = 0; i < rules.Count; i++)
            {
                re = rules[i];
                if(re.Id == id)
                {
                    return re;
                }
            }
            return null;
        }
        private void OnADResult(int id, string error)
        {
            if (OnResult != null)
            {
                OnResult(id, error);
            }
        }
        private void OnADLoadOver(int id, string error)
        {
            if (OnLoadResult != null)
            {
                OnLoadResult(id, error);
            }
        }
        /// <summary>
        /// Unloads every wrapper's ad and empties the wrapper list.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < ados.Count; i++)
            {
                ados[i].OnUnload();
            }
            ados.Clear();
        }
        /// <summary>
        /// Each public entry point first makes sure some config is applied, using the bundled one
        /// if no download has finished.
        /// </summary>
        public void Play(int ruleid)
        {
            InitLocalConfig();
            var rule = GetRule(ruleid);
            if (rule == null)
            {
                OnADResult(ruleid, "no rule");
                return;
            }
            rule.Play();
        }
        public void Load(int ruleid)
        {
            InitLocalConfig();
            var rule = GetRule(ruleid);
            if(rule == null)
            {
                OnADLoadOver(ruleid, "no rule");
                return;
            }
            rule.Load();
        }
        public void Close(int ruleid)
        {
            InitLocalConfig();
            var rule = GetRule(ruleid);
            if (rule == null)
            {
                return;
            }
            rule.Close();
        }

        #endregion
        #region statistic
        public class ADMgrStateStruct
        {
            public ADMgr mgr;
            public bool state;
        }
        private InformationCollection.ICMgr __icmgr;
        /// <summary>
        /// Builds the event name from the manager type number, the ad type number, the ad unit id
        /// and a state code; for example manager 1, ad type 2, unit "u" and state 3 give
        /// "A--D--S+1+2+u+3".
        /// </summary>
        private const string OnADStatisticFormat = "A--D--S+{0}+{1}+{2}+{3}";
        /// <summary>
        /// State codes come from ADBase: 0 for load requested, 1 for loaded, 2 for play started and
        /// 3 for a successful result. Nothing is sent when there is no ICMgr.
        /// </summary>
        private void OnStatisticData(ADMgrType t,ADType adt,string id,int v)
        {
            if (__icmgr == null)
            {
                return;
            }
            string eventname = string.Format(OnADStatisticFormat, (int)t, (int)adt, id, v);
            __icmgr.SendEvent(eventname, InformationCollection.IcSdkEnum.WGR);
        }
        #endregion
    }
}
