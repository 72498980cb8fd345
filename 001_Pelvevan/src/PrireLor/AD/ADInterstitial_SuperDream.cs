/*
 * Connects an interstitial ad to the SDK. SDK load, close and play-failure events are subscribed
 * before loading and removed on unload, and Show and Load are forwarded with this ad's Id.
 */
using UnityEngine;

namespace PrireLor.AD
{
    public class ADInterstitial_SuperDream : ADInterstitial
    {
        
        protected override void __OnLoadBefore()
        {
            base.__OnLoadBefore();
            // The handlers sit on the shared SDK instance and the events name no Id, so every loaded
            // instance takes each load result; a close or a play failure is taken by the one playing.
            SuperDreamSDK.Instance.interstitialLoadResult += InterstitialLoadResult;
            SuperDreamSDK.Instance.interstitialClose+= InterstitialClose;
            SuperDreamSDK.Instance.interstitialPlayFail+= InterstitialPlayFail;
            
        }

        void InterstitialLoadResult(bool r)
        {
            if (r)
            {
                OnLoadOver();
            }
            else
            {
                OnLoadOver("load erro");
            }
        }
        void InterstitialClose()
        {
            if (!IsPlaying) return;
            // The shown hook is raised only when the SDK reports the close, and before OnClose.
            OnShow();
            OnClose();
        }
        void InterstitialPlayFail()
        {
            if (!IsPlaying) return;
            OnShowFail();
        }
        public override void __OnUnLoad()
        {
            base.__OnUnLoad();
            SuperDreamSDK.Instance.interstitialLoadResult -= InterstitialLoadResult;
            SuperDreamSDK.Instance.interstitialClose -= InterstitialClose;
            SuperDreamSDK.Instance.interstitialPlayFail -= InterstitialPlayFail;
        }
        protected override void __PlayInner()
        {
            SuperDreamSDK.Instance.ShowInterstitial(Id);
        }

        protected override void __LoadInner()
        {
            SuperDreamSDK.Instance.LoadInterstitial(Id);
        }
    }
}
