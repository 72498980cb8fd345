/*
 * Holds the base for one ad network plus a main-thread dispatcher. ADMgr.Creat builds the network
 * subclass from a reflected name and loads its ADConfig asset from Resources; CreatAD then builds
 * ADBase objects for the units listed there, again by reflected class name. Each frame, OnUpdate
 * first runs the callbacks that other threads posted through MSynchronizationContext, then updates
 * live ads and drops those flagged for unload. Ads report usage through SendStatistic, which adds
 * the manager's own type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace PrireLor.AD
{
    public class MSynchronizationContext : SynchronizationContext
    {
        /// <summary>
        /// Captured when Instance is created, so the thread that first touches Instance counts as
        /// the main thread.
        /// </summary>
        private readonly int mainThreadId = Thread.CurrentThread.ManagedThreadId;
        private readonly System.Collections.Concurrent.ConcurrentQueue<Action> queue = new System.Collections.Concurrent.ConcurrentQueue<Action>();
        public static MSynchronizationContext Instance { get; } = new MSynchronizationContext();

        private Action action;
        public void Update()
        {
            while (true)
            {
                if (!this.queue.TryDequeue(out action))
                {
                    return;
                }
                action();
            }
        }
        /// <summary>
        /// Calls made on the main thread run at once; calls from other threads wait in the queue
        /// until Update drains it, so ad callbacks reach game code on the main thread.
        /// </summary>
        public override void Post(SendOrPostCallback callback, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == this.mainThreadId)
            {
                callback(state);
                return;
            }
            this.queue.Enqueue(() =>
            {
                callback(state);
            });
        }
    }
    public abstract class ADMgr
    {
        public Action<ADMgrType,ADType, string, int> OnStatistic;

        private ADMgrType m_type;

        private const string ADCLASSNAMEFORMAT = "PrireLor.AD.{0}_{1}";
        /// <summary>
        /// The class name is "PrireLor.AD.ADMgr_" plus the enum name, so ADMOB gives
        /// PrireLor.AD.ADMgr_ADMOB; the result is null when the assembly has no such type.
        /// </summary>
        public static ADMgr Creat(ADMgrType type = ADMgrType.ADMOB)
        {
            var mgrname = "ADMgr_" + type.ToString();
            Type tp = typeof(ADMgr).Assembly.GetType("PrireLor.AD."+ mgrname);
            if (tp == null) { return null; }
            ADMgr admgr = Activator.CreateInstance(tp) as ADMgr;
            admgr.m_type = type;
            admgr.OnInit();
            return admgr;
        }

        private List<ADBase> adItems;

        public ADConfig adconfig;
        private Dictionary<ADType, Type> ADTypeCache = new Dictionary<ADType, Type>();
        protected virtual void OnInit()
        {
            adItems = new List<ADBase>();
            OnLoadCfg();
        }
        private void OnLoadCfg()
        {
            // Resources asset name, for example "ADMOBConfig_Android" for ADMOB; adconfig ends up
            // null if the asset is missing or is not an ADConfig.
            var cfgname = this.m_type.ToString() + "Config" + "_" + "Android";
            Debug.LogError(cfgname);
            adconfig = Resources.Load(cfgname) as ADConfig;
        }
        private Dictionary<string, ADType> TypeDic;
        public ADType GetADType(string id)
        {
            if (adconfig == null) { return ADType.None; }
            // The reverse map from unit id to ad type is built once from every type's listing; a
            // unit id listed under two types keeps the last type found.
            if (TypeDic == null)
            {
                TypeDic = new Dictionary<string, ADType>();
                foreach (ADType tp in Enum.GetValues(typeof(ADType)))
                {
                    var li = adconfig.GetADInfo(tp);
                    if (li != null)
                    {
                        for (int i = 0; i < li.Count; i++)
                        {
                            var entry = li[i] as ADConfig.ADStruct;
                            TypeDic[entry.adUnitId] = tp;
                        }
                    }
                }
            }
            if (TypeDic.ContainsKey(id))
            {
                return TypeDic[id];
            }
            return ADType.None;
        }
        public void OnUpdate()
        {
            // Posted callbacks run before the ads update, so load and show results take effect in
            // the same frame.
            MSynchronizationContext.Instance.Update();
            for (int i = 0; i < adItems.Count; i++)
            {
                ADBase adb = adItems[i];
                // __clear is set by ADBase.Unload, and __OnUnLoad frees the unit's asset entry.
                // Stepping i back keeps the index correct after RemoveAt.
                if (adb.__clear)
                {
                    adb.__OnUnLoad();
                    adItems.RemoveAt(i);
                    i--;
                }
                else
                {
                    adb.__OnUpdate();
                }
            }
        }
        public ADBase CreatAD(ADType type, string id = null)
        {
            var adInfos = this.adconfig.GetADInfo(type);
            ADConfig.ADStruct cfg = null;
            // Without an id, the first unused unit of that type is taken; with an id, the unit
            // must also match it, otherwise the result is null.
            if (string.IsNullOrEmpty(id))
            {
                cfg = FindCfg(adInfos,a=>{ return a.used == false; });
            }
            else
            {
                cfg = FindCfg(adInfos, a => { return a.used == false && a.adUnitId == id; });
            }
            if (cfg == null)
            {
                return null;
            }
            // The new ad gets its manager and asset entry before __OnLoad, which starts loading at
            // once.
            ADBase adb = OnCreatAD(type);
            if (adb != null)
            {
                adb.m_mgr = this;
                adb.m_cfg = cfg;
                adb.__OnLoad();
                adItems.Add(adb);
            }
            return adb;
        }
        private ADConfig.ADStruct FindCfg(IList info, Predicate<ADConfig.ADStruct> macth)
        {
            if (info == null) { return null; }
            for (int i = 0; i < info.Count; i++)
            {
                var entry = info[i] as ADConfig.ADStruct;
                if (macth(entry))
                {
                    return entry;
                }
            }
            return null;
        }        
        
        private ADBase OnCreatAD(ADType type)
        {
            // The class name is "PrireLor.AD." plus the base class name, "_" and the manager type,
            // for example PrireLor.AD.ADNative_ADMOB. A missing class is cached as null too, so
            // the lookup runs only once per type.
            if (!ADTypeCache.ContainsKey(type))
            {
                string adname = null;
                switch (type)
                {
                    case ADType.RewardedVideo: adname = "ADRewardedVideo";break;
                    case ADType.InterstitialVideo: adname = "ADInterstitialVideo";break;
                    case ADType.Interstitial: adname = "ADInterstitial";break;
                    case ADType.Native: adname = "ADNative";break;
                    case ADType.Banner: adname = "ADBanner";break;
                    case ADType.None: break;
                }
                adname = string.Format(ADCLASSNAMEFORMAT, adname, this.m_type.ToString());
                Type tp = this.GetType().Assembly.GetType(adname);
                ADTypeCache[type] = tp;
            }
            Type tpinner = ADTypeCache[type];
            if(tpinner == null) { return null; }            

            var adb = Activator.CreateInstance(tpinner) as ADBase;
            adb.Init(type);
            return adb;
        }
        public virtual void Clear()
        {
            for (int i = 0; i < adItems.Count; i++)
            {
                ADBase adb = adItems[i];
                adb.Unload();

            }
            adItems.Clear();
        }
        public void SendStatistic(int state, ADType adtype,string id)
        {
            if (this.OnStatistic != null)
            {
                this.OnStatistic(this.m_type,adtype, id, state);
            }
        }
    }
}
