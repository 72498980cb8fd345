/*
 * Shows a skin obtained through a lottery draw. On entering, owned items go to WaitingUse; others
 * are darkened and show the shadow and the item's localized description. Leaving restores the
 * white image and hides the shadow and description. This state has no purchase step of its own.
 */
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class SkinCommodityLotteryDrawState : FSMState
    {
        private SkinCommodity skinCommodity;

        public override object GetStateID()
        {
            return SkinCommodityTypeEnum.LotteryDraw;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            skinCommodity = fsmBase.userData as SkinCommodity;

            if (GetIsSwitchState())
            {
                //已状态切换
                return;
            }

            skinCommodity.shadowObj.SetActive(true);
            skinCommodity.commodityImage.color = Color.black;

            GameObject describeObj = skinCommodity.describeObj;
            LocalizedText describeText = skinCommodity.shopInfo.describeText;
            // The true argument lets GetComponentInChildren find the text component while
            // describeObj is still inactive.
            skinCommodity.describeObj.GetComponentInChildren<LocalizedTextBehaviour>(true).LocalizedAsset = describeText;

            describeObj.SetActive(true);
        }

        private bool GetIsSwitchState()
        {
            string commodityName = skinCommodity.commodityImage.sprite.name;

            // Ownership is the only check here; an owned item is moved to WaitingUse and OnEnter
            // returns early.
            if (!skinCommodity.playerPrefsManage.IsOwn(commodityName))
            {
                //未拥有
                return false;
            }

            skinCommodity.fsmBase.SwitchState(SkinCommodityTypeEnum.WaitingUse);
            return true;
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
