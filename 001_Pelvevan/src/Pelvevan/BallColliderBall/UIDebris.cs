/*
 * Debris box popup with a countdown. Start shows the diamond price, wires the buttons, reads the
 * stored availability time and preloads a normal video ad. Update refreshes the countdown each
 * frame until that time passes, and then the isTime setter reveals the ad and buy buttons. Either
 * a completed ad or a diamond purchase opens UIOpenBoxMgr for a Debris box, calls
 * UpdateDebrisBoxGetTime and closes the popup.
 */
using System;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIDebris : UIAnimatorBase
    {
        [SerializeField] private Text timeText, diamondText;
        [SerializeField] private Button closeBtn, adBtn, buyBtn;
        /// <summary>
        /// Moment the box becomes available, parsed from player prefs in InitBoxTime.
        /// </summary>
        private DateTime debrisBoxGetTime;
        [SerializeField] private GameObject _animValidObj;
        private bool _isTime;

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        private BallPlayerPrefsManage playerPrefsManage => ballGameManage.playerPrefsManage;

        public override GameObject animValidObj =>  _animValidObj;
        public override UiAnimatorTypeEnum uiAnimatorTypeEnum => UiAnimatorTypeEnum.SmallToLarge;

        /// <summary>
        /// Setting it shows or hides both buttons together, and true also pins the countdown to
        /// zero; false leaves timeText for UpdateTime to fill on the next frame.
        /// </summary>
        private bool isTime
        {
            set
            {
                adBtn.gameObject.SetActive(value);
                buyBtn.gameObject.SetActive(value);
                if (value)
                {
                    timeText.text = "00:00:00";
                }

                _isTime = value;
            }
            get => _isTime;
        }
        

        private void Start()
        {
            diamondText.text = ballGameManage.boxData.singleDebrisBoxAttributes.boxBuyDiamond.ToString();
            // InitBtn hides the buttons first, and InitBoxTime then sets their final state through
            // isTime; swapping the two would hide the buttons even when the box is ready.
            InitBtn();
            InitBoxTime();
            InitAd();
        }

        private void InitAd()
        {
            ballGameManage.adManage.Load(AdManage.AdTypeEnum.NormalVideo);
        }

        private void InitBoxTime()
        {
            // Parsed with the invariant culture, so the stored string must use a
            // culture-independent format; an unparsable value throws FormatException.
            debrisBoxGetTime = DateTime.Parse(playerPrefsManage.debrisBoxGetTime, System.Globalization.CultureInfo.InvariantCulture);
            isTime = debrisBoxGetTime <= DateTime.Now;
        }


        private void InitBtn()
        {
            adBtn.gameObject.SetActive(false);
            buyBtn.gameObject.SetActive(false);
            closeBtn.onClick.AddListener(Close);
            adBtn.onClick.AddListener(OnAdBtn);
            buyBtn.onClick.AddListener(OnBuyBtn);
        }

        private void UpdateTime()
        {
            // Once the box is ready, the countdown stops being updated and the buttons stay
            // visible.
            if (isTime)
            {
                return;
            }

            if (debrisBoxGetTime <= DateTime.Now)
            {
                isTime = true;
                return;
            }

            // Example: available at 12:00:00 and now 10:29:30 gives a span that TimeSpan.ToString
            // writes as "01:30:30" before GetHourTimeFormat reformats it.
            TimeSpan timeSpan = debrisBoxGetTime - DateTime.Now;
            timeText.text =Tool.GetHourTimeFormat(timeSpan.ToString());
        }

        private void OnAdBtn()
        {
            AdManage adManage = ballGameManage.adManage;
            // Without a loaded rewarded video, only a hint is shown and nothing is granted.
            if (adManage.IsRewardedLoaded)
            {
                adManage.RewardedResult = RewardedResult;
                adManage.Play(AdManage.AdTypeEnum.NormalVideo);
            }
            else
            {
                ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
            }
        }

        private void RewardedResult(bool b)
        {
            // Only a true result grants the box; a false result changes nothing.
            if (!b) return;

            ballGameManage.iCMgr.SendEvent("ad_chip", InformationCollection.IcSdkEnum.All);

            // The lifetime and daily ad counters each rise by one before the box opens.
            playerPrefsManage.allWatchAdNum++;
            playerPrefsManage.dailyWatchAdNumber++;
            ballGameManage.CreateUIPanel<UIOpenBoxMgr>(BallConst.UIOpenBoxMgr, true).Init(
                BoxData.BoxTypeEnum.Debris);
            playerPrefsManage.UpdateDebrisBoxGetTime();
            Close();
        }

        private void OnBuyBtn()
        {
            int buyDiamond = ballGameManage.boxData.singleDebrisBoxAttributes.boxBuyDiamond;
            // Example: a price of 50 with 40 diamonds shows a hint; with 60 diamonds, 50 are
            // deducted and 10 remain.
            if (buyDiamond > playerPrefsManage.Diamond)
            {
                ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.DiamondInsufficient);
                return;
            }

            playerPrefsManage.Diamond -= buyDiamond;
            ballGameManage.CreateUIPanel<UIOpenBoxMgr>(BallConst.UIOpenBoxMgr, true).Init(
                BoxData.BoxTypeEnum.Debris);
            playerPrefsManage.UpdateDebrisBoxGetTime();
            Close();
        }

        private void Update()
        {
            UpdateTime();
        }
    }
}
