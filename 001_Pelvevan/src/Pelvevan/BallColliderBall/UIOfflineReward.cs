/*
 * Offers the offline gold reward when the panel starts. It reads the stored exit time and computes
 * gold from the clamped time away and the player's coin upgrade level, then shows the amount and
 * the time away. Receiving adds the gold once, while a finished rewarded ad adds it twice and
 * counts the view. Both paths play the hall gold animation and close the panel.
 */
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;

namespace Pelvevan.BallColliderBall
{
    public class UIOfflineReward : UIAnimatorBase
    {
        [SerializeField]
        private Text goldText;
        [SerializeField]
        private Text offlineTimeText;
        [SerializeField]
        private Button adBtn;
        [SerializeField]
        private Button receiveBtn;

        /// <summary>
        /// Computed once in InitGold and shared by the receive and ad reward paths.
        /// </summary>
        private int AddGoldNum;

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        private BallPlayerPrefsManage playerPrefsManage
        {
            get { return ballGameManage.playerPrefsManage; }
        }
        #region override

        [SerializeField]
        private GameObject _animValidObj;

        public override GameObject animValidObj
        {
            get { return _animValidObj; }
        }

        public override UiAnimatorTypeEnum uiAnimatorTypeEnum
        {
            get { return UiAnimatorTypeEnum.SmallToLarge; }
        }

        #endregion

        private void Start()
        {
            InitBtn();
            InitAd();
            InitGold();
            InitOfflineTimeText();
        }

        private void InitOfflineTimeText()
        {
            // DateTime.Parse throws if the stored exit time cannot be parsed as a date.
            DateTime exitDateTime = DateTime.Parse(playerPrefsManage.offLineAwardGoldTime);
            TimeSpan timeSpan = DateTime.Now.Subtract(exitDateTime);
            // Time away over one hour shows a fixed text, which matches the one-hour cap on the
            // gold amount.
            offlineTimeText.text = timeSpan.TotalHours > 1
                ? "More than an hour"
                : Tool.GetHourTimeFormat(timeSpan.ToString());
        }

        private void InitBtn()
        {
            adBtn.onClick.AddListener(OnAdBtn);
            receiveBtn.onClick.AddListener(OnReceiveBtn);
        }

        private void InitGold()
        {
            DateTime exitDateTime = DateTime.Parse(playerPrefsManage.offLineAwardGoldTime);
            int intervalTime = (int)(DateTime.Now - exitDateTime).TotalSeconds;
            
            // Clamping to 300–3600 seconds means an absence under five minutes still pays as five
            // minutes, and anything past an hour pays as one hour. Example: 1800 s away with a
            // realProperty of 5 gives 1800 / 10 * 5 = 900 gold.
            intervalTime = Mathf.Clamp(intervalTime, 300, 3600);
            UpgradeData upgradeData =
                ballGameManage.refitUpgradeData.coinsUpgradeDatas[playerPrefsManage.selfGoldUpgradeLevel];
            AddGoldNum = (intervalTime / 10) * upgradeData.realProperty;

            goldText.text = AddGoldNum.ToString();
        }

        private void InitAd()
        {
            // Preloads the rewarded video so it can be ready when the ad button is pressed.
            ballGameManage.adManage.Load(ADS.AdTypeEnum.RV);
        }

        private void OnAdBtn()
        {
            if (ballGameManage.adManage.IsRewardedLoaded)
            {
                ballGameManage.adManage.RewardedResult = RewardedRecive;
                ballGameManage.adManage.Play(ADS.AdTypeEnum.RV);
            }
            else
            {
                // The panel stays open, so the player can still take the normal reward.
                ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
            }
        }

        private void PlayAddGoldAnim()
        {
            BallDotweenManage.PlayHallAddGoldAnim(Vector3.zero);
        }

        private void OnReceiveBtn()
        {
            playerPrefsManage.Gold += AddGoldNum;
            OnClose();
        }

        private void RewardedRecive(bool isNoError)
        {
            // On a failed ad nothing is granted and the panel stays open.
            if (!isNoError) return;
            ballGameManage.iCMgr.SendEvent("ad_offline", InformationCollection.IcSdkEnum.All);
            playerPrefsManage.Gold += AddGoldNum*2;
            playerPrefsManage.allWatchAdNum++;
            playerPrefsManage.dailyWatchAdNumber++;
            OnClose();
        }

        private void OnClose()
        {
            PlayAddGoldAnim();
            Close();
        }
    }
}
