/*
 * Shows a skin unlocked by watching rewarded ads. On entering, owned items go to WaitingUse, and
 * items whose required ad count is already reached go to WaitingReceive. Other items are darkened,
 * show the shadow and a "watched/required" counter, and request a rewarded ad load. OnExecute
 * enforces a one-minute cooldown, then plays the ad if it is loaded and registers RewardedResult
 * as the callback. A successful result stamps the time, raises both watch counters and refreshes
 * the counter. Reaching the requirement then moves the item to WaitingReceive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PrireLor;
using PrireLor.AD;

namespace Pelvevan.BallColliderBall
{
    public class SkinCommodityVideoState : FSMState
    {
        private SkinCommodity skinCommodity;
        /// <summary>
        /// Cached on entry because GetIsSwitchState, RewardedResult and OnExecute all go through
        /// it.
        /// </summary>
        private BallGameManage _ballGameManage;


        public override object GetStateID()
        {
            return SkinCommodityTypeEnum.Video;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            skinCommodity = fsmBase.userData as SkinCommodity;
            // This must be set before GetIsSwitchState, which reads the player data through it.
            _ballGameManage = skinCommodity.ballGameManage;

            if (GetIsSwitchState())
            {
                //已状态切换
                return;
            }

            skinCommodity.commodityImage.color = Color.black;

            skinCommodity.shadowObj.SetActive(true);

            UpdateVideoNumber();
            _ballGameManage.adManage.Load((int)ADCenter.enAdType.Rewarded);
        }

        private bool GetIsSwitchState()
        {
            if (_ballGameManage.playerPrefsManage.IsOwn(skinCommodity.commodityImage.sprite.name))
            {
                //已拥有
                skinCommodity.fsmBase.SwitchState(SkinCommodityTypeEnum.WaitingUse);
                return true;
            }

            int allWatchAdNum = _ballGameManage.playerPrefsManage.allWatchAdNum;
            int videoNumber = skinCommodity.shopInfo.videoNumber;
            // The total ad count across all items is compared with this item's requirement: 2
            // watched against 3 required keeps the item here, while 3 moves it to WaitingReceive.
            if (allWatchAdNum < videoNumber)
            {
                return false;
            }

            skinCommodity.fsmBase.SwitchState(SkinCommodityTypeEnum.WaitingReceive);
            return true;
        }

        /// <summary>
        /// 更新视频观看数
        /// </summary>
        private void UpdateVideoNumber()
        {
            GameObject videoNumberObj = skinCommodity.videoBtnObj;

            videoNumberObj.SetActive(true);
            // After a reward the count may now meet the requirement, so the state check runs again
            // and can switch the item to WaitingReceive instead of updating the text.
            if (GetIsSwitchState())
            {
                return;
            }

            Text videoNumberText = videoNumberObj.GetComponentInChildren<Text>();
            int allWatchAdNum = _ballGameManage.playerPrefsManage.allWatchAdNum;
            int commodityVideoNumber = skinCommodity.shopInfo.videoNumber;

            // For example, 2 ads watched toward a requirement of 3 shows "2/3".
            videoNumberText.text = $"{allWatchAdNum}/{commodityVideoNumber}";
        }

        private void RewardedResult(bool isNoError)
        {
            // When the result reports an error, no ad is counted and the cooldown time is not
            // updated.
            if (!isNoError)
            {
                return;
            }

            // The cooldown is measured from when a reward is granted, not from when playback
            // starts.
            _ballGameManage.skinCommodityADOpenTime = DateTime.Now;
            BallPlayerPrefsManage playerPrefsManage = _ballGameManage.playerPrefsManage;
            playerPrefsManage.allWatchAdNum++;
            playerPrefsManage.dailyWatchAdNumber++;

            UpdateVideoNumber();
        }

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);

            //点击视频
            //最近一次视频开始播放时间大于1分钟
            if (_ballGameManage.skinCommodityADOpenTime.AddMinutes(1) > DateTime.Now)
            {
                //冷却未结束
                _ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
                return;
            }

            //皮肤可以观看视频
            if (_ballGameManage.adManage.IsRewardedLoaded)
            {
                //广告已加载完成
                _ballGameManage.adManage.RewardedResult = RewardedResult;
                _ballGameManage.adManage.Play((int)ADCenter.enAdType.Rewarded);
            }
            else
            {
                //广告加载未完成
                _ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
            }
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);

            skinCommodity.commodityImage.color = Color.white;

            skinCommodity.shadowObj.SetActive(false);
            skinCommodity.videoBtnObj.SetActive(false);
        }
    }
}
