/*
 * Marks a skin item as the one in use for the current category and moves the previously used item
 * out of that role. On entering, it shows the in-use marker and reads the stored in-use name for
 * the category from the interface's nowSkinSelectEnum. If that name differs from this item's
 * sprite name, it finds the old item in the interface's skinInfos list. That item goes to
 * WaitingUse if owned, otherwise back to its purchase state. It then stores this item's name as
 * the in-use one, and leaving the state hides the marker again.
 */
namespace Pelvevan.BallColliderBall
{
    public class SkinCommodityBeingUseState : FSMState
    {
        private SkinCommodity skinCommodity;

        public override object GetStateID()
        {
            return SkinCommodityTypeEnum.BeingUse;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);

            // The item is taken from the machine's userData and kept in the field so OnExit can
            // hide the same marker later.
            skinCommodity = fsmBase.userData as SkinCommodity;
            skinCommodity.beingUseObj.SetActive(true);

            BallPlayerPrefsManage skinCommodityPlayerPrefs = skinCommodity.playerPrefsManage;

            string nowObjName = skinCommodity.commodityImage.sprite.name;
            SkinSelectEnum nowSkinSelectEnum = skinCommodity.skinInterfaceManage.nowSkinSelectEnum;
            string oldUseObjName = skinCommodityPlayerPrefs.GetNowObj(nowSkinSelectEnum);

            // A search for a previous item is only needed when the stored name is not already this
            // item's name.
            if (oldUseObjName != nowObjName)
            {
                OldUseObjSwitchState(oldUseObjName);
            }

            // The name is written after the old item has been switched, so from here on the stored
            // value for the category names this item.
            skinCommodityPlayerPrefs.SetNowObj(nowSkinSelectEnum, nowObjName);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            skinCommodity.beingUseObj.SetActive(false);
        }

        /// <summary>
        /// 尝试将上一个正在使用的对象进行状态切换
        /// </summary>
        /// <param name="oldUseObjName">上一个正在使用的对象的名字</param>
        private void OldUseObjSwitchState(string oldUseObjName)
        {
            var skinInfos = skinCommodity.skinInterfaceManage.skinInfos;
            BallPlayerPrefsManage skinCommodityPlayerPrefs = skinCommodity.playerPrefsManage;

            foreach (var commodity in skinInfos)
            {
                // Items are matched on their shop data's sprite name, while ownership below is
                // checked with the displayed image's sprite name.
                if (commodity.shopInfo.sprite.name != oldUseObjName)
                {
                    continue;
                }

                // Owned items only lose the in-use role and wait to be selected again; each branch
                // returns, so at most one matching item is switched.
                if (skinCommodityPlayerPrefs.IsOwn(commodity.commodityImage.sprite.name))
                {
                    commodity.fsmBase.SwitchState(SkinCommodityTypeEnum.WaitingUse);
                    return;
                }

                // Items that are not owned go back to the state for their buy type; any other buy
                // type, such as Free or LotteryDraw, reaches default and is left as it is.
                switch (commodity.shopInfo.buyEnum)
                {
                    case ShopInfo.BuyEnum.Gold:
                        commodity.fsmBase.SwitchState(SkinCommodityTypeEnum.Gold);
                        return;
                    case ShopInfo.BuyEnum.Video:
                        commodity.fsmBase.SwitchState(SkinCommodityTypeEnum.Video);
                        return;
                    case ShopInfo.BuyEnum.DanGet:
                        commodity.fsmBase.SwitchState(SkinCommodityTypeEnum.DanGet);
                        return;
                    case ShopInfo.BuyEnum.Diamond:
                        commodity.fsmBase.SwitchState(SkinCommodityTypeEnum.Diamond);
                        return;
                    default:
                        return;
                }
            }
        }
    }
}
