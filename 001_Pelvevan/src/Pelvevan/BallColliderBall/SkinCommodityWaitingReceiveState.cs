/*
 * Shows an item that has been earned but not yet claimed, reached from the DanGet and Video
 * states. Entering darkens the image, shows the receive marker and swaps the background to
 * backSprites[1]. Executing claims the item: it plays the effect, records ownership and switches
 * to BeingUse. Leaving restores backSprites[0] and the white image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class SkinCommodityWaitingReceiveState : FSMState
    {
        private SkinCommodity skinCommodity;

        public override object GetStateID()
        {
            return SkinCommodityTypeEnum.WaitingReceive;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            skinCommodity = fsmBase.userData as SkinCommodity;

            skinCommodity.commodityImage.color = Color.black;

            skinCommodity.receiveObj.SetActive(true);
            // This needs backSprites to hold at least two entries; index 1 is the claimable
            // background and index 0 is restored on exit.
            skinCommodity.GetComponent<Image>().sprite = skinCommodity.backSprites[1];
        }

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
            skinCommodity.fx_Goumai.gameObject.SetActive(true);

            // Nothing is charged here, because the states that switch to WaitingReceive have
            // already checked the unlock condition.
            skinCommodity.playerPrefsManage.AddOwnObj(skinCommodity.skinInterfaceManage.nowSkinSelectEnum, skinCommodity.commodityImage.sprite.name);
            fsmBase.SwitchState(SkinCommodityTypeEnum.BeingUse);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);

            skinCommodity.receiveObj.SetActive(false);
            skinCommodity.GetComponent<Image>().sprite = skinCommodity.backSprites[0];
            skinCommodity.commodityImage.color = Color.white;
        }
    }
}
