/*
 * Panel that offers a rewarded ad to add a rank star. Start preloads the ad and wires the cancel
 * and ad buttons. A finished ad sends the ad_drop event and adds a star. The panel closes after
 * any ad result, and cancel closes it straight away.
 */
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIProtectDan : UIAnimatorBase
    {
        [SerializeField]
        private Button cancelBtn;
        [SerializeField]
        private Button adBtn;

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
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
            ballGameManage.adManage.Load(ADS.AdTypeEnum.RV);
            InitBtn();
        }

        private void InitBtn()
        {
            cancelBtn.onClick.AddListener(OnCancelBtn);
            adBtn.onClick.AddListener(OnAdBtn);
        }

        private void OnAdBtn()
        {
            var adManage = ballGameManage.adManage;
            if (adManage.IsRewardedLoaded)
            {
                adManage.RewardedResult = RewardedResult;
                adManage.Play(ADS.AdTypeEnum.RV);
            }
            else
            {
                // If no ad is loaded, only a hint is shown and the panel stays open.
                ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
            }
        }

        /// <summary>
        /// A false result still closes the panel, only without the event or the star, unlike the
        /// offline reward panel, which stays open when an ad fails.
        /// </summary>
        private void RewardedResult(bool b)
        {
            if (b)
            {
                ballGameManage.iCMgr.SendEvent("ad_drop", InformationCollection.IcSdkEnum.All);

                ballGameManage.danGradingMgr.AddStar();
            }

            OnCancelBtn();
        }

        private void OnCancelBtn()
        {
            Close();
        }
    }
}
