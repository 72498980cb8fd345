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
            // The handlers sit on the shared SDK instance and do not check the Id, so every loaded
            // instance reacts to each event.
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
            // The shown hook is raised only when the SDK reports the close, and before OnClose.
            OnShow();
            OnClose();
        }
        void InterstitialPlayFail()
        {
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
