/*
 * Shows a skin that is unlocked by reaching a rank (Dan grade). On entering, GetIsSwitchState
 * first sends owned items to WaitingUse. It sends items whose required rank the player's best
 * result already meets to WaitingReceive. Otherwise the image is darkened, the shadow is shown and
 * the item's localized description is displayed. Leaving restores the white image and hides the
 * shadow and description.
 */
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;
using PrireLor;

namespace Pelvevan.BallColliderBall
{
    public class SkinCommodityDanGetState : FSMState
    {
        private SkinCommodity skinCommodity;

        public override object GetStateID()
        {
            return SkinCommodityTypeEnum.DanGet;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            // The item is cached from userData so GetIsSwitchState and OnExit can use it.
            skinCommodity = fsmBase.userData as SkinCommodity;

            // If the item was already moved to another state, the return keeps this state's locked
            // look from being set up.
            if (GetIsSwitchState())
            {
                //已状态切换
                return;
            }

            skinCommodity.commodityImage.color = Color.black;
            skinCommodity.shadowObj.SetActive(true);

            GameObject describeObj = skinCommodity.describeObj;
            LocalizedText describeText = skinCommodity.shopInfo.describeText;
            // GetComponentInChildren with true also searches inactive children, which is needed
            // because describeObj is only activated on the next line.
            skinCommodity.describeObj.GetComponentInChildren<LocalizedTextBehaviour>(true).LocalizedAsset = describeText;

            describeObj.SetActive(true);
        }

        private bool GetIsSwitchState()
        {
            string commodityName = skinCommodity.commodityImage.sprite.name;
            BallPlayerPrefsManage playerPrefsManage = skinCommodity.playerPrefsManage;

            if (playerPrefsManage.IsOwn(commodityName))
            {
                //已拥有
                skinCommodity.fsmBase.SwitchState(SkinCommodityTypeEnum.WaitingUse);
                return true;
            }

            // The stored highest rank value is turned into grading data and compared with the
            // required grade's enum value as an int. For example, danGradingNum 3 against a
            // required grade whose value is 3 passes, because the test is >=.
            DanGradingData danGradingData = Tool.GetDanGradingData(playerPrefsManage.highestDanGradingReplaceNum);
            if (danGradingData.danGradingNum >= (int)skinCommodity.shopInfo.danGradingEnum)
            {
                skinCommodity.fsmBase.SwitchState(SkinCommodityTypeEnum.WaitingReceive);
                return true;
            }

            return false;
        }

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);

            skinCommodity.commodityImage.color = Color.white;
            skinCommodity.shadowObj.SetActive(false);
            skinCommodity.describeObj.SetActive(false);
        }
    }
}
