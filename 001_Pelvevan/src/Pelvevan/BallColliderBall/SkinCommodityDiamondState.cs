/*
 * Shows a skin priced in diamonds and buys it when the state is executed. On entering, owned items
 * go straight to WaitingUse. Otherwise the image is darkened and the shadow and diamond price
 * label are shown. OnExecute checks the player's diamond balance and shows a hint if it is too
 * low. If not, it plays the purchase effect and sound, deducts the price, records ownership, sends
 * the button message and switches to BeingUse.
 */
using UnityEngine;
using UnityEngine.UI;
using PrireLor;

namespace Pelvevan.BallColliderBall
{
    public class SkinCommodityDiamondState : FSMState
    {
        private SkinCommodity skinCommodity;

        public override object GetStateID()
        {
            return SkinCommodityTypeEnum.Diamond;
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

            skinCommodity.commodityImage.color = Color.black;

            skinCommodity.shadowObj.gameObject.SetActive(true);
            skinCommodity.diamondObj.SetActive(true);
            // The label shows the price taken from the item's shop data.
            skinCommodity.diamondObj.GetComponentInChildren<Text>().text = skinCommodity.shopInfo.diamond.ToString();
        }

        private bool GetIsSwitchState()
        {
            BallPlayerPrefsManage skinCommodityPlayerPrefs = skinCommodity.playerPrefsManage;
            string commodityName = skinCommodity.commodityImage.sprite.name;

            if (!skinCommodityPlayerPrefs.IsOwn(commodityName))
            {
                //未拥有
                return false;
            }

            // Owned items need no price display, so they move to WaitingUse and OnEnter returns
            // early.
            skinCommodity.fsmBase.SwitchState(SkinCommodityTypeEnum.WaitingUse);
            return true;
        }

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
            int buyDiamond = skinCommodity.shopInfo.diamond;
            BallGameManage ballGameManage = skinCommodity.ballGameManage;
            BallPlayerPrefsManage playerPrefsManage = skinCommodity.playerPrefsManage;

            // The test is strictly greater, so an equal balance is enough: with price 50 and
            // balance 50 the purchase goes through and leaves 0.
            if (buyDiamond > playerPrefsManage.Diamond)
            {
                //钻石不足
                ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.DiamondInsufficient);
                return;
            }

            skinCommodity.fx_Goumai.SetActive(true);

            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.BuyGoods,false,".mp3");
            // The price is deducted and ownership is recorded under the current category before
            // switching, so BeingUse and later ownership checks see the item as owned.
            playerPrefsManage.Diamond -= buyDiamond;
            playerPrefsManage.AddOwnObj(skinCommodity.skinInterfaceManage.nowSkinSelectEnum, skinCommodity.commodityImage.sprite.name);

            skinCommodity.SendBtnMessage();

            // BeingUse then stores this item as the category's in-use item and switches the
            // previous one back.
            fsmBase.SwitchState(SkinCommodityTypeEnum.BeingUse);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);

            skinCommodity.commodityImage.color = Color.white;
            skinCommodity.shadowObj.SetActive(false);
            skinCommodity.diamondObj.SetActive(false);
        }
    }
}
