/*
 * Shows a skin priced in gold and buys it when the state is executed. On entering, owned items go
 * to WaitingUse; others are darkened and show the shadow and gold price label. OnExecute compares
 * the price with the gold balance read through ballGameManage and shows a hint when the balance is
 * too low. If not, it plays the sound and effect, deducts the gold, records ownership, sends the
 * button message and switches to BeingUse.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class SkinCommodityGoldState : FSMState
    {
        private SkinCommodity skinCommodity;

        public override object GetStateID()
        {
            return SkinCommodityTypeEnum.Gold;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            // The item is cached from userData for GetIsSwitchState, OnExecute and OnExit.
            skinCommodity = fsmBase.userData as SkinCommodity;

            if (GetIsSwitchState())
            {
                //已状态切换
                return;
            }

            skinCommodity.commodityImage.color = Color.black;

            skinCommodity.shadowObj.SetActive(true);
            skinCommodity.goldObj.SetActive(true);
            // The label text is the gold price from the item's shop data.
            skinCommodity.goldObj.GetComponentInChildren<Text>().text = skinCommodity.shopInfo.gold.ToString();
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

            // Owned items skip the price display and wait to be selected instead.
            skinCommodity.fsmBase.SwitchState(SkinCommodityTypeEnum.WaitingUse);
            return true;
        }

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
            int buyGold = skinCommodity.shopInfo.gold;
            BallGameManage ballGameManage = skinCommodity.ballGameManage;

            // Equal gold is enough to buy: with price 100 and balance 100 the purchase succeeds
            // and leaves 0.
            if (buyGold > ballGameManage.playerPrefsManage.Gold)
            {
                //金币不足
                ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.GoldInsufficient);
                return;
            }

            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.BuyGoods,false,".mp3");
            skinCommodity.fx_Goumai.gameObject.SetActive(true);

            // Gold is deducted and ownership recorded before switching, so BeingUse sees the item
            // as owned when it stores it as in use.
            ballGameManage.playerPrefsManage.Gold -= buyGold;
            ballGameManage.playerPrefsManage.AddOwnObj(skinCommodity.skinInterfaceManage.nowSkinSelectEnum, skinCommodity.commodityImage.sprite.name);
            skinCommodity.SendBtnMessage();

            // Switching to BeingUse makes the bought skin the current one for its category right
            // away.
            fsmBase.SwitchState(SkinCommodityTypeEnum.BeingUse);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);

            skinCommodity.commodityImage.color = Color.white;
            skinCommodity.shadowObj.SetActive(false);
            skinCommodity.goldObj.SetActive(false);
        }
    }
}
