/*
 * Loads a queue of cache entries one at a time and keeps the finished ones by key. AddReadyCache
 * queues entries and StartDown starts the first. Each OnUpdate call checks whether the current
 * entry is done; if so it stores it, raises OnCacheDownOver and starts the next, and OnDownOver
 * fires once the queue runs out. Clear unloads entries and resets the center so it can be filled
 * again. CacheBase subclasses supply a synchronous asset load, an asynchronous one polled each
 * update, and a wait of a number of updates.
 */
using System;
using System.Collections.Generic;
using XAsset;

namespace PrireLor.Common
{
    public class CacheCenter
    {
        #region /======公共属性=======/

        public event Action OnDownOver
        {
            add
            {
                this._onDownOver += value;
            }

            remove
            {
                this._onDownOver -= value;
            }
        }

        Action _onDownOver;

        public event Action<CacheBase> OnCacheDownOver
        {
            add
            {
                this._onCacheDownOver += value;
            }

            remove
            {
                this._onCacheDownOver -= value;
            }
        }
        Action<CacheBase> _onCacheDownOver;

        public bool HaveData { get { return haveData; } }

        #endregion

        #region /======私有属性=======/
        /// <summary>
        /// Filled only in OnUpdate, so Get returns null for entries still loading or queued.
        /// </summary>
        private Dictionary<string, CacheBase> _cacheDic = new Dictionary<string, CacheBase>();

        /// <summary>
        /// Entries in queue order; those before readIndex have had OnLoad called.
        /// </summary>
        private List<CacheBase> _readCache = new List<CacheBase>(30);

        /// <summary>
        /// Index of the next entry to load, which is also the count of started entries; the reverse
        /// unload in OnUpdate walks it back down to zero.
        /// </summary>
        private int readIndex = 0;

        private CacheBase curcache;

        private Action OnClearOver;

        bool haveData = false;

        #endregion

        #region /======公共方法=======/
        public void AddReadyCache(CacheBase cb)
        {
            _readCache.Add(cb);
        }

        public CacheBase Get(string key)
        {
            if (_cacheDic.ContainsKey(key))
            {
                return _cacheDic[key];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Only one run per fill: a second call before Clear logs an error and does nothing. With
        /// an empty queue, GoNext raises OnDownOver immediately, before haveData is set.
        /// </summary>
        public void StartDown()
        {
            if (haveData)
            {
                XDebug.LogError("CacheCenter Have Data");
                return;
            }

            GoNext();
            haveData = true;
        }
        #endregion

        #region /======私有方法=======/
        void GoNext()
        {
            if (_readCache.Count == readIndex)
            {
                if (_onDownOver != null)
                {
                    _onDownOver();
                }
                curcache = null;
            }
            else
            {
                curcache = _readCache[readIndex];
                // OnLoad runs now, but completion is only seen on a later OnUpdate through IsDone,
                // so even a synchronous load is stored one update later.
                curcache.OnLoad();
                readIndex++;
            }
        }

        int dur = 0;
        public void OnUpdate()
        {
            // A duplicate key is only logged and then overwrites the earlier entry. An entry with
            // an Error is still stored, so callers of Get must check Error.
            if (curcache != null && curcache.IsDone)
            {
                if (_cacheDic.ContainsKey(curcache.Key))
                {
                    XDebug.LogError("CacheCenter Have Data:" + curcache.Key);
                }

                if (curcache.Error != null)
                {
                    XDebug.LogError(curcache.Error + ":" + curcache.Key);
                }
                _cacheDic[curcache.Key] = curcache;

                if (_onCacheDownOver != null)
                {
                    _onCacheDownOver(curcache);
                }

                GoNext();
            }

            // Reverse unload runs only while OnClearOver is set, unloading one started entry per
            // pass from last to first, with UnloadWait spacing the unloads. For a CacheWait of 3,
            // dur goes from 0 to 1, that entry unloads and dur drops to -2. The next two updates
            // count it up to 0, and the third reaches 1 and unloads the next entry. At readIndex 0
            // the center resets and the callback runs once.
            if (OnClearOver != null)
            {
                dur++;
                if (dur > 0)
                {
                    if (readIndex == 0)
                    {
                        _readCache.Clear();
                        _cacheDic.Clear();
                        readIndex = 0;
                        haveData = false;
                        OnClearOver();
                        OnClearOver = null;
                        return;
                    }

                    readIndex--;
                    _readCache[readIndex].OnUnload();
                    dur -= _readCache[readIndex].UnloadWait();

                }
            }
        }

        #endregion
        /// <summary>
        /// Unloads everything at once, entries whose load set Error and queued entries never
        /// loaded included. It then resets, the entry still loading dropped, and calls over before
        /// returning.
        /// </summary>
        public void Clear(Action over = null)
        {
            for (int i = 0; i < _readCache.Count; i++)
            {
                CacheBase ca = _readCache[i];
                ca.OnUnload();
            }
            _readCache.Clear();
            _cacheDic.Clear();
            curcache = null;
            readIndex = 0;
            haveData = false;

            if (over != null)
            {
                over();
            }
        }
    }

    /// <summary>
    /// Base entry: done at once, loads nothing and asks for no unload wait; Type defaults to
    /// UnityEngine.Object when not given.
    /// </summary>
    public class CacheBase
    {
        public virtual string Error { get; protected set; }

        public virtual bool IsDone { get { return true; } }

        public string Key { get; private set; }
        public UnityEngine.Object asset { get; protected set; }

        public Type Type { get; private set; }

        public CacheBase(string key, Type type)
        {
            Key = key;
            Type = type;
        }

        public CacheBase(string key)
        {
            Key = key;
            Type = typeof(UnityEngine.Object);
        }

        public virtual void OnLoad()
        {

        }

        public virtual void OnUnload()
        {

        }

        /// <summary>
        /// Number of updates that the reverse unload in CacheCenter.OnUpdate waits after unloading
        /// this entry.
        /// </summary>
        public virtual int UnloadWait()
        {
            return 0;
        }
    }

    public class CacheAsset : CacheBase
    {
        public string Path { get; protected set; }

        protected Asset _ass;

        protected Assets assets;

        public Asset Asset { get { return this._ass; } }

        public CacheAsset(string key, string path, Assets assets) : base(key)
        {
            Path = path;
            this.assets = assets;
        }

        public CacheAsset(string key, string path, Type type, Assets assets) : base(key, type)
        {
            Path = path;
            this.assets = assets;
        }

        /// <summary>
        /// Loads synchronously through XAsset; a null asset sets Error and leaves the asset
        /// property unset.
        /// </summary>
        public override void OnLoad()
        {
            _ass = assets.Load(Path, Type);
            if (_ass.asset == null)
            {
                Error = "no asset";
            }
            else
            {
                this.asset = _ass.asset;
            }
        }

        public override void OnUnload()
        {
            // Guarded because Clear can unload an entry whose OnLoad never ran.
            if (_ass != null)
            {
                assets.Unload(_ass);
            }
            this.asset = null;
        }
    }

    public class CacheAssetAsync : CacheAsset
    {
        /// <summary>
        /// 1 while loading, 2 once completion has been seen, so the asset is copied and Error set
        /// only once.
        /// </summary>
        int state = 1;

        public CacheAssetAsync(string key, string path, Assets assets) : base(key, path, assets)
        {

        }

        public CacheAssetAsync(string key, string path, Type type, Assets assets) : base(key, path, type, assets)
        {

        }

        public override void OnLoad()
        {
            // Only starts the load; IsDone reads the result later.
            _ass = assets.LoadAsync(Path, Type);
        }

        public override void OnUnload()
        {

            if (_ass != null)
            {
                assets.Unload(_ass);
            }
            this.asset = null;
        }

        public override bool IsDone
        {
            get
            {
                if (state == 2)
                {
                    return true;
                }

                if (_ass.isDone)
                {
                    state = 2;
                    if (_ass.asset == null)
                    {
                        Error = "no asset";
                    }
                    else
                    {
                        this.asset = _ass.asset;
                    }
                    return true;
                }

                return false;
            }
        }
    }

    public class CacheWait : CacheBase
    {
        int _frame;

        int curframe;

        public CacheWait(string key, int frame) : base(key)
        {
            _frame = frame;
        }

        public override bool IsDone
        {
            get
            {
                // Each read of IsDone counts one frame, so an entry made with frame 3 reports done
                // on its third poll; CacheCenter polls once per OnUpdate.
                this.curframe++;

                if (this.curframe >= _frame)
                {
                    return true;
                }

                return false;
            }
        }

        public override int UnloadWait()
        {
            return _frame;
        }
    }
}
