/*
 * Starts the ball game module. OnInte sets the language, disables multi-touch and caps the frame
 * rate at 60 before the base initialisation. It then builds the UI manager from shared assets,
 * creates the BallGameManage object, loads player prefs and opens the hall UI. OnClearData closes
 * all windows through the UI manager.
 */
using System;
using DG.Tweening;
using GameToolkit.Localization;
using PrireLor.UI;
using XAsset;

namespace Pelvevan.BallColliderBall
{
    public class GameMainBall : Core.GameMainC
    {
        public override string Key => BallConst.key;

        [UnityEngine.HideInInspector]
        public Assets Assets;

        public UIMgr WinMgr;

        [UnityEngine.HideInInspector]
        public BallGameManage ballGameManage;

        protected override void OnInte()
        {
            // Takes the second configured language, so at least two must be listed.
            Localization.Instance.CurrentLanguage = LocalizationSettings.Instance.AvailableLanguages[1];

            UnityEngine.Input.multiTouchEnabled = false;

            UnityEngine.Application.targetFrameRate = 60;

            base.OnInte();

            this.Assets = Main.FenraTra.Instance.GameCenter.Assets;
            this.WinMgr = new UIMgr(Assets);

            UnityEngine.GameObject ballGameManageObj = new UnityEngine.GameObject(nameof(BallGameManage));
            // The field is assigned before playerPrefsManage.Init runs, so other classes can reach
            // the manager through this object from then on.
            ballGameManage = ballGameManageObj.AddComponent<BallGameManage>();
            ballGameManage.Init(this);

            ballGameManage.playerPrefsManage.Init();

            WinMgr.CreateUIByPath(BallConst.UIBallHall, true);

            ballGameManage.adInterstitialTagTime = DateTime.Now;
        }

        protected override void OnClearData()
        {
            base.OnClearData();

            WinMgr.CloseAll(true);
        }
    }
}
