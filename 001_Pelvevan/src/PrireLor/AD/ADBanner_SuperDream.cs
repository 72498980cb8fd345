/*
 * Connects a banner ad to the SDK. SDK load, close and failure events are subscribed before
 * loading and removed on unload, and they are turned into the base class's load, close and failure
 * hooks. The banner counts as shown as soon as ShowBanner is called.
 */
using UnityEngine;

namespace PrireLor.AD
{
    public class ADBanner_SuperDream : ADBanner
    {
        protected override void __OnLoadBefore()
        {
            base.__OnLoadBefore();
            SuperDreamSDK.Instance.bannerLoadResult+= BannerLoadResult;
            SuperDreamSDK.Instance.bannerClose+= BannerClose;
            SuperDreamSDK.Instance.bannerPlayFail+= BannerPlayFail;
            
        }

        void BannerLoadResult(bool r)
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
        void BannerClose()
        {
            OnClose();
        }
        void BannerPlayFail()
        {
            OnShowFail();
        }
        public override void __OnUnLoad()
        {
            base.__OnUnLoad();
            SuperDreamSDK.Instance.bannerLoadResult-= BannerLoadResult;
            SuperDreamSDK.Instance.bannerClose -= BannerClose;
            SuperDreamSDK.Instance.bannerPlayFail -= BannerPlayFail;
        }
        protected override void __PlayInner()
        {
            SuperDreamSDK.Instance.ShowBanner(Id);
            // OnShow is raised right after the show request, without waiting for an SDK event.
            OnShow();
        }

        protected override void __LoadInner()
        {
            SuperDreamSDK.Instance.LoadBanner(Id);
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Every close, including one the SDK reports through BannerClose, also tells the SDK
            // to close the banner with this Id.
            SuperDreamSDK.Instance.CloseBanner(this.Id);
        }
    }
}
