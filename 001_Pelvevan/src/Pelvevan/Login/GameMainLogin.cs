/*
 * Entry behaviour of the login game. It takes the asset container from the game center, builds its
 * UI manager and network manager, points the login session at the login server and opens the login
 * screen. Update ticks the network manager each frame, and clearing closes all windows and clears
 * the network state before the switch.
 */
using Pelvevan.Core;
using Pelvevan.Main;
using UnityEngine;
using PrireLor.Net;
using PrireLor.UI;
using XAsset;

namespace Pelvevan.Login
{
    public class GameMainLogin : GameMainC
    {
        public const string UILogin = "Assets/Games/Login/Prefabs/UI/UILogin.prefab";
        [HideInInspector]
        public Assets Assets;
        public UIMgr WinMgr;
        public NetMgr NetMgr;

        public override string Key { get { return "Login"; } }

        protected override void OnInte()
        {
            base.OnInte();
            // The game center sets this container before loading the scene, so it holds this
            // game's assets.
            Assets = FenraTra.Instance.GameCenter.Assets;
            WinMgr = new UIMgr(Assets);
            NetMgr = new NetMgr();
            InitNet();
            WinMgr.CreateUIByPath(UILogin, true);
        }
        void InitNet()
        {
            FenraTra.Instance.GameInfo.SetSession(NetMgr);
        }
        void Update()
        {
            NetMgr.OnUpdate();
        }
        protected override void OnClearData()
        {
            base.OnClearData();
            WinMgr.CloseAll(true);
            NetMgr.ClearAll();
        }
    }
}
