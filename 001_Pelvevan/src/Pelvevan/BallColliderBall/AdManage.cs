/*
 * Wraps the shared ad center for the ball game. It forwards load and play requests, tracks loaded
 * and paused flags for each ad type from the center's callbacks, and hands each play result to a
 * one-shot callback. Play mutes the game's background music and OnResult turns it back up, so the
 * music only returns once the center reports a result. Start subscribes to the center's load and
 * result events, OnDestroy removes them, and Update drives the center's per-frame tick.
 */
using Pelvevan.Main;
using UnityEngine;
using PrireLor.AD;

namespace Pelvevan.BallColliderBall
{
    public class AdManage : MonoBehaviour
    {
        /// <summary>
        /// Resolved through the singleton on every access, so FenraTra.Instance must exist before
        /// any member here runs.
        /// </summary>
        ADCenter aDCenter { get { return FenraTra.Instance.ADCenter; } }
        public bool IsInterstitialLoaded;
        public bool IsRewardedLoaded;
        public bool IsBannerLoaded;
        public bool isRewardedAdAppPause;
        public bool isInterstitialAdAppPause;
        /// <summary>
        /// Looked up in the data center on every access, so it depends on the ball game entry being
        /// registered under BallConst.key.
        /// </summary>
        BallGameManage ballGameProcessManage { get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; } }

        /// <summary>
        /// 广告位：商店宝箱与碎片的激励视频，即激励视频规则
        /// </summary>
        public static class AdTypeEnum
        {
            /// <summary>
            /// Both slots map to the same rewarded type, so playing either goes through the
            /// rewarded branch of Play and OnResult.
            /// </summary>
            public const int BoxStore = (int)ADCenter.enAdType.Rewarded;
            public const int NormalVideo = (int)ADCenter.enAdType.Rewarded;
        }

        /// <summary>
        /// Counts rewarded plays that were started; PlayRuleInterstitial only shows an interstitial
        /// when this count is even, e.g. after 0, 2 or 4 rewarded plays.
        /// </summary>
        public int rewardPlayNum;
        /// <summary>
        /// One-shot callbacks: OnResult invokes them with true when the result message was null and
        /// then clears them, so callers must set them again before each Play.
        /// </summary>
        public System.Action<bool> RewardedResult;
        public System.Action<bool> InterstitialResult;

        /// <summary>
        /// A shown ad is consumed, so its loaded flag is cleared before the center plays it. The
        /// pause flag stays set until OnResult arrives.
        /// </summary>
        public void Play(int i)
        {
            ballGameProcessManage.audioSourceManage.AlterBgmVolume(0);

            switch(i)
            {
                case (int)ADCenter.enAdType.Rewarded:
                    isRewardedAdAppPause = true;
                    IsRewardedLoaded = false;
                    rewardPlayNum++;
                    break;
                case (int)ADCenter.enAdType.Interstitial:
                    isInterstitialAdAppPause = true;
                    IsInterstitialLoaded = false;
                    break;
                case (int)ADCenter.enAdType.Banner:
                    break;
            }


            aDCenter.Play(i);
        }
        public void Load(int i)
        {
            Debug.LogError(string.Format("Load :{0}", i));
            aDCenter.Load(i);
        }
        // Use this for initialization
        void Start()
        {
            aDCenter.OnLoadResult += OnLoadResult; ;
            aDCenter.OnResult += OnResult;
        }
        void OnDestroy()
        {
            aDCenter.OnLoadResult -= OnLoadResult;
            aDCenter.OnResult -= OnResult;
        }
        void OnResult(int i, string str)
        {
            // Only a null message means success; any non-null string, even an empty one, counts as
            // an error.
            bool isNoError = str == null;

            // Both pause flags are cleared, whichever ad type finished.
            isInterstitialAdAppPause = false;
            isRewardedAdAppPause = false;

            switch (i)
            {
                case (int)ADCenter.enAdType.Rewarded:

                    if (RewardedResult != null)
                    {
                        RewardedResult(isNoError);
                        RewardedResult = null;
                    }

                    // A failed rewarded play triggers an immediate reload; successful plays and
                    // interstitial results are not reloaded here.
                    if (!isNoError)
                    {
                        Load((int)ADCenter.enAdType.Rewarded);
                    }
                    break;
                case (int)ADCenter.enAdType.Interstitial:

                    if (InterstitialResult != null)
                    {
                        InterstitialResult(isNoError);
                        InterstitialResult = null;
                    }

                    break;
                case (int)ADCenter.enAdType.Banner:
                    break;
                default:
                    break;
            }

            ballGameProcessManage.audioSourceManage.AlterBgmVolume(1);
        }
        void PlayRuleInterstitial()
        {
            // Needs a loaded interstitial, an even rewarded-play count and an open hall UI;
            // otherwise nothing is played.
            if (IsInterstitialLoaded && rewardPlayNum % 2 == 0 && ballGameProcessManage.uiBallHall != null)
            {
                 InterstitialResult = (bool isNoError) => 
                 {
                     if (isNoError)
                     {
                         ballGameProcessManage.iCMgr.SendEvent("ad_rewardtwo", InformationCollection.IcSdkEnum.All);
                     }
                 };
                Play((int)ADCenter.enAdType.Interstitial);
            }
        }
        void OnLoadResult(int i, string str)
        {
            Debug.LogError(string.Format("OnLoadResult :{0}", i));
            // Each load result sets the matching loaded flag to success or failure; unknown types
            // are ignored.
            bool isNoError = str == null;
            switch (i)
            {
                case (int)ADCenter.enAdType.Rewarded:
                    IsRewardedLoaded = isNoError;
                    break;
                case (int)ADCenter.enAdType.Interstitial:
                    IsInterstitialLoaded = isNoError;
                    break;
                case (int)ADCenter.enAdType.Banner:
                    IsBannerLoaded = isNoError;
                    break;
                default:
                    break;
            }
        }
        // Update is called once per frame
        void Update()
        {
            aDCenter.OnUpdate();
        }
    }

}
