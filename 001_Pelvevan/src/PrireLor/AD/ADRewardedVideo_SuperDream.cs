/*
 * Connects one rewarded video ad to the SDK. It subscribes to the SDK's shared load, close and
 * play-failure events before loading, maps them onto the base class's load, result, close and
 * failure hooks, and unsubscribes on unload. Loading and showing are passed to the SDK with this
 * ad's Id.
 */
using UnityEngine;

namespace PrireLor.AD
{
    public class ADRewardedVideo_SuperDream : ADRewardedVideo
    {
        protected override void __OnLoadBefore()
        {
            base.__OnLoadBefore();
            // The events name no ad unit, so every loaded instance takes each load result; a close
            // or a play failure is taken by the one playing. __OnUnLoad must remove them again.
            SuperDreamSDK.Instance.rewardedLoadResult+= RewardedLoadResult;
            SuperDreamSDK.Instance.rewardedClose+= RewardedClose;
            SuperDreamSDK.Instance.rewardedPlayFail+= RewardedPlayFail;
            
        }

        void RewardedLoadResult(bool r)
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
        void RewardedClose(bool r)
        {
            if (!IsPlaying) return;
            // The reward outcome is reported before the close.
            PlayResult(r);
            OnClose();
        }
        void RewardedPlayFail()
        {
            if (!IsPlaying) return;
            OnShowFail();
        }
        public override void __OnUnLoad()
        {
            base.__OnUnLoad();
            SuperDreamSDK.Instance.rewardedLoadResult-= RewardedLoadResult;
            SuperDreamSDK.Instance.rewardedClose -= RewardedClose;
            SuperDreamSDK.Instance.rewardedPlayFail -= RewardedPlayFail;
        }
        protected override void __PlayInner()
        {
            SuperDreamSDK.Instance.ShowRewardVideo(Id);
        }

        protected override void __LoadInner()
        {
            SuperDreamSDK.Instance.LoadRewardVideo(Id);
        }
    }
}
