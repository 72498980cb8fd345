/*
 * Base for one ad unit's lifecycle. Load moves loadstate from NoFile to Loading and calls the
 * subclass's __LoadInner; the subclass reports back through OnLoadOver, OnShow, OnClose and
 * OnShowFail. Play works only on a loaded ad and consumes the load, setting loadstate back to
 * NoFile and playstate to Playing until a close or a show failure. OnResult is delivered through
 * MSynchronizationContext so it runs on the main thread, and usage codes go to the manager: 0 load
 * requested, 1 loaded, 2 played, 3 successful result.
 */
using System;
using UnityEngine;

namespace PrireLor.AD
{
    public abstract class ADBase
    {
        public System.Action<string> OnResult;
        /// <summary>
        /// Raised with the ad and the error when a load ends; it is not raised while the ad is
        /// playing.
        /// </summary>
        public System.Action<ADBase,string> OnLoadOverCall;

        public ADMgr m_mgr;

        public ADConfig.ADStruct m_cfg;

        private LoadStateTypt loadstate;

        private PlayStateTypt playstate;
        public bool CanPlay
        {
            get
            {
                return this.loadstate == LoadStateTypt.LoadOver;
            }
        }
        public bool IsPlaying
        {
            get
            {
                return this.playstate == PlayStateTypt.Playing;
            }
        }
        public ADType ADType
        {
            get;private set;
        }
        public string Id
        {
            get { return this.m_cfg.adUnitId; }
        }
        public void Init(ADType type)
        {
            this.ADType = type;
        }
        protected abstract void __LoadInner();
        protected abstract void __PlayInner();
        protected void __SendResult(string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                this.m_mgr.SendStatistic(3, this.ADType, this.Id);
            }
            MSynchronizationContext.Instance.Post((d) =>
            {
                if (this.OnResult != null)
                {
                    this.OnResult((string)d);
                }
            }, error);
        }

        private DalayDo dalaydo;

        /// <summary>
        /// Called by ADMgr.CreatAD. __OnUpdate and OnClose use the DalayDo made here, so they need
        /// __OnLoad to have run first.
        /// </summary>
        public virtual void __OnLoad()
        {
            this.dalaydo = new DalayDo();
            this.__OnLoadBefore();
            this.Load();            
        }
        protected virtual void __OnLoadBefore()
        {

        }
        private float loadTimer;
        /// <summary>
        /// Seconds a load may stay in Loading; a load started at 50 s is reset to NoFile after 650
        /// s, which lets Load start again.
        /// </summary>
        private const float LoadOutTime = 600;
        public virtual void __OnUpdate()
        {
            this.dalaydo.OnUpdata();
            if (this.loadstate == LoadStateTypt.Loading)
            {
                if (Time.realtimeSinceStartup > this.loadTimer)
                {
                    this.loadstate = LoadStateTypt.NoFile;
                }
            }
        }
        public virtual void __OnUnLoad()
        {
            this.m_cfg.used = false;
        }
        public bool __clear;
        public void Unload()
        {
            this.__clear = true;
        }
        public void Play()
        {
            // Play on an ad that is not loaded does nothing and sends no result.
            if (CanPlay)
            {
                this.__PlayInner();
                this.m_mgr.SendStatistic(2,this.ADType,this.Id);
                this.playstate = PlayStateTypt.Playing;
                // A shown ad is consumed, so the next Play needs a new load.
                this.loadstate = LoadStateTypt.NoFile;
            }
        }
        public void Load()
        {
            // An ad that is already loaded answers at once with no error; a load in progress does
            // nothing and gives no callback.
            if(this.loadstate == LoadStateTypt.LoadOver)
            {
                if (this.OnLoadOverCall != null)
                {
                    this.OnLoadOverCall(this, null);
                }
                return;
            }
            if (this.loadstate == LoadStateTypt.NoFile)
            {
                this.m_mgr.SendStatistic(0, this.ADType, this.Id);
                this.loadstate = LoadStateTypt.Loading;
                this.loadTimer = Time.realtimeSinceStartup + LoadOutTime;
                this.__LoadInner();
                return;
            }
        }
        protected virtual void OnLoadOver(string error = null)
        {
            if (string.IsNullOrEmpty(error))
            {
                this.loadstate = LoadStateTypt.LoadOver;
                this.m_mgr.SendStatistic(1, this.ADType, this.Id);
            }
            else
            {
                this.loadstate = LoadStateTypt.NoFile;
            }
            // Loads that end while the ad is playing, such as native or banner refreshes, are kept
            // from the rule.
            if (!this.IsPlaying)
            {
                if (this.OnLoadOverCall != null)
                {
                    this.OnLoadOverCall(this, error);
                }
            }
        }
        protected virtual void OnClose()
        {
            this.playstate = PlayStateTypt.NoPlay;
            // Half a second after a close the next ad is preloaded; DalayDo measures this delay in
            // Time.time.
            this.dalaydo.DoSecond(0.5f, () => {
                this.Load();
            });
        }
        protected virtual void OnShow()
        {

        }
        protected virtual void OnShowFail()
        {
            this.playstate = PlayStateTypt.NoPlay;
            this.__SendResult("ShowFail");
        }

        public enum LoadStateTypt
        {
            NoFile,
            Loading,
            LoadOver,
        }
        public enum PlayStateTypt
        {
            NoPlay,
            Playing,
        }
    }
}
