/*
 * Charges for a store box using the prices the base state cached on entry, then opens it. Silver
 * costs gold, while Gold, Diamond, Rare and Ordinary cost diamonds. If the player has too little,
 * a hint shows and the box stays waiting. Silver, Gold and Diamond purchases also send an
 * analytics event, while Rare and Ordinary do not; Free, Debris and unknown types throw.
 */
using InformationCollection;

namespace Pelvevan.BallColliderBall
{
    public class StoreBoxWaitBuy : BoxWaitBuy
    {
        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
            switch (singleBox.boxInitTypeEnum)
            {
                case BoxData.BoxTypeEnum.Silver:
                    // The strict comparison lets an exact balance buy: a price of 50 with 50 gold
                    // succeeds and leaves 0, while 49 gold shows the hint.
                    if (silverBoxBuyGold > singleBox.playerPrefsManage.Gold)
                    {
                        singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.GoldInsufficient);
                        return;
                    }

                    singleBox.ballGameManage.iCMgr.SendEvent("buybox1", IcSdkEnum.All);
                    singleBox.playerPrefsManage.Gold -= silverBoxBuyGold;
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    if (goldBoxBuyDiamond > singleBox.playerPrefsManage.Diamond)
                    {
                        singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.DiamondInsufficient);
                        return;
                    }

                    singleBox.ballGameManage.iCMgr.SendEvent("buybox2", IcSdkEnum.All);
                    singleBox.playerPrefsManage.Diamond -= goldBoxBuyDiamond;
                    break;
                case BoxData.BoxTypeEnum.Diamond:
                    if (diamondBoxBuyDiamond > singleBox.playerPrefsManage.Diamond)
                    {
                        singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.DiamondInsufficient);
                        return;
                    }

                    singleBox.ballGameManage.iCMgr.SendEvent("buybox3", IcSdkEnum.All);
                    singleBox.playerPrefsManage.Diamond -= diamondBoxBuyDiamond;
                    break;
                case BoxData.BoxTypeEnum.Rare:
                    if (rareBoxBuyDiamond > singleBox.playerPrefsManage.Diamond)
                    {
                        singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.DiamondInsufficient);
                        return;
                    }

                    singleBox.playerPrefsManage.Diamond -= rareBoxBuyDiamond;
                    break;
                case BoxData.BoxTypeEnum.Ordinary:
                    if (ordinaryBoxBuyDiamond > singleBox.playerPrefsManage.Diamond)
                    {
                        singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.DiamondInsufficient);
                        return;
                    }

                    singleBox.playerPrefsManage.Diamond -= ordinaryBoxBuyDiamond;
                    break;
                // Free and Debris also end up here, although the base entry accepts them.
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            // Reached only after a successful charge; the early returns above leave the state
            // unchanged.
            singleBox.fsmBase.SwitchState(BoxData.BoxCurrentStatusEnum.AlreadyOpen);
        }
    }
}
