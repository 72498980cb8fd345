/*
 * Persistent root object. Awake stores it as the static instance, keeps it across scene loads and
 * creates the shared services in order. Start switches to the root game, and Update ticks the game
 * center, the data network, the ad center and the single-thread synchronization context every
 * frame. All other code reaches these services through Instance, so this object must wake before
 * any of them.
 */
using System;
using Pelvevan.Core;
using UnityEngine;
using NordeRen.Base;
using XAsset;
using InformationCollection;
using PrireLor.Net;
using PrireLor.UI;
using PrireLor;
using PrireLor.AD;

namespace Pelvevan.Main
{
    public class FenraTra : MonoBehaviour
    {
        public static FenraTra Instance;
        GameCenter _gamecenter;
        DataCenter _datacenter;
        HeadTool _headTool;
        NordeRen.Base.NetMgr _dataNetMgr;
        ADCenter _ADCenter;

        public bool JustSmallGame { get { return true; } }

        #region Tools
        public GameCenter GameCenter { get { return _gamecenter; } }
        public DataCenter DataCenter { get { return _datacenter; } }
        public GameInfo GameInfo { get; private set; }
        public HeadTool HeadTool { get { return _headTool; } }
        public NordeRen.Base.NetMgr DataNetMgr { get { return _dataNetMgr; } }
        public ADCenter ADCenter { get { return _ADCenter; } }
        [System.NonSerialized]
        public ICMgr IcMgr;
        #endregion Tools

        void Awake()
        {
            // Set first, so code run by the constructors below can already use Instance.
            Instance = this;
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
            _gamecenter = new GameCenter();
            _datacenter = new DataCenter();
            GameInfo = new GameInfo();
            _headTool = new HeadTool(this);
            _dataNetMgr = new NordeRen.Base.NetMgr(GameInfo.DataServerUrl);
            IcMgr = ICMgr.Creat();
            // The ad center receives the event manager created just above, so that order must
            // hold.
            _ADCenter = new ADCenter(GameInfo.ADCfgUrl, IcMgr);
            IcMgr.SendEvent("Test", IcSdkEnum.WGR);
            LogHelper.Init();
        }
        void Start()
        {
            _gamecenter.SwitchGame(GameInfo.RootGame);
        }
        void Update()
        {
            _gamecenter.OnUpdate();
            _dataNetMgr.OnUpdate();
            _ADCenter.OnUpdate();
            OneThreadSynchronizationContext.Instance.Update();
        }
        void OnApplicationQuit()
        {
            LogHelper.OnGameOver();
        }
    }
}
