/*
 * Booster panel that offers random stat bonuses for watching a rewarded ad. On Start it begins
 * loading a rewarded ad, wires the hint, close and ad buttons, and shows three or four of the four
 * attribute animators, picked at random. The ad button hands RewardedResult to the ad manager and
 * plays the ad. A successful result adds a bonus to the player's data system for each shown
 * attribute, closes the panel and bumps the ad-watch counters; closing without an ad adds nothing.
 */
using System;
using System.Collections.Generic;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using PrireLor.AD;

namespace Pelvevan.BallColliderBall
{
    public class UIAdditionAttribute : UIAnimatorBase
    {
        public override UiAnimatorTypeEnum uiAnimatorTypeEnum => UiAnimatorTypeEnum.SmallToLarge;
        /// <summary>
        /// Exposes the inspector-assigned _animValidObj to the UIAnimatorBase animation.
        /// </summary>
        public override GameObject animValidObj => _animValidObj;
        
        [SerializeField] private Button hintBtn;
        [SerializeField] private Button closeBtn;
        [SerializeField] private Button abBtn;

        [SerializeField] private Animator goldAdditionAnim;
        [SerializeField] private Animator forceAdditionAnim;
        [SerializeField] private Animator speedAdditionAnim;
        [SerializeField] private Animator stabilizationAdditionAnim;
        [SerializeField] private GameObject _animValidObj;

        /// <summary>
        /// The animators left after the random removal; AddAttribute pays out exactly these.
        /// </summary>
        private List<Animator> attributeAnimators;
        
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        void Start()
        {
            // Starting the load here gives the ad time before OnAdBtn checks IsRewardedLoaded.
            ballGameManage.adManage.Load((int)ADCenter.enAdType.Rewarded);
            InitBtn();
            InitRandomAttribute();
        }



        /// <summary>
        /// Range(0, 100) yields 0 to 99, so values below 50 cover exactly half and keep three
        /// attributes; otherwise all four stay.
        /// </summary>
        void InitRandomAttribute()
        {
            //随机三个或者四个，默认不可用
            //3个属性的概率是50%
            int attributeCount = UnityEngine.Random.Range(0, 100) < 50?3:4;
            attributeAnimators = new List<Animator>()
            {
                goldAdditionAnim,
                forceAdditionAnim,
                speedAdditionAnim,
                stabilizationAdditionAnim
            };
            // Removes random entries until the count matches. For three there is one removal, with
            // each attribute equally likely to be dropped; for four nothing is removed.
            while(attributeAnimators.Count != attributeCount)
            {
                var removeIndex = UnityEngine.Random.Range(0, attributeAnimators.Count);
                attributeAnimators.RemoveAt(removeIndex);
            }

            foreach (var e in attributeAnimators)
            {
                e.gameObject.SetActive(true);
                // Each chosen animator's parent must have a child named Pre-DongHua with an
                // Animator, which is enabled as well.
                e.transform.parent.transform.Find("Pre-DongHua").GetComponent<Animator>().enabled = true;
            }
        }

        void AddAttribute()
        {
            foreach (var e in attributeAnimators)
            {
                // The stat is chosen by animator identity: gold gets +10, force and speed get +20.
                if (e == goldAdditionAnim)
                {
                    ballGameManage.ballPlayerInput.dataSystem.skinGoldAddition+=10;
                }
                else if(e == forceAdditionAnim)
                {
                    ballGameManage.ballPlayerInput.dataSystem.skinForceAddition+=20;
                }
                else if(e == speedAdditionAnim)
                {
                    ballGameManage.ballPlayerInput.dataSystem.skinSpeedAddition+=20;
                }
                else
                {
                    // Anything else is the stabilization animator, which gets +20; for example,
                    // showing gold, speed and stabilization adds 10, 20 and 20.
                    ballGameManage.ballPlayerInput.dataSystem.skinStabilizationAddition+=20;
                }
            }
            // Closes the panel right after paying out, before RewardedResult updates the ad
            // counters.
            Close();
        }

        void InitBtn()
        {
            hintBtn.onClick.AddListener(OnHintBtn);
            closeBtn.onClick.AddListener(Close);
            abBtn.onClick.AddListener(OnAdBtn);
        }
        
        void RewardedResult(bool isNoError)
        {
            // A failed result pays nothing and leaves the counters unchanged.
            if (!isNoError) return;
            ballGameManage.iCMgr.SendEvent("ad_booster", InformationCollection.IcSdkEnum.All);
            AddAttribute();
            ballGameManage.playerPrefsManage.allWatchAdNum += 1;
            ballGameManage.playerPrefsManage.dailyWatchAdNumber += 1;
        }

        void OnHintBtn()
        {
            ballGameManage.CreateUIPanel(BallConst.UIAttributeHintPanel,true);
        }

        void OnAdBtn()
        {
            // Logged on every press, whether or not an ad is ready.
            ballGameManage.iCMgr.SendEvent("vedioExtra", InformationCollection.IcSdkEnum.All);
            var adManage = ballGameManage.adManage;
            if (adManage.IsRewardedLoaded)
            {
                // Assigned before Play so this panel receives the result; it replaces any earlier
                // callback on the shared ad manager.
                adManage.RewardedResult = RewardedResult;
                adManage.Play((int)ADCenter.enAdType.Rewarded);
            }
            else
            {
                // No ad loaded: only a hint is shown, and the panel stays open.
                ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);  
            }
        }
    }

}
