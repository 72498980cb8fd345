/*
 * Defines the base states of a box's state machine. On entry each state reads its SingleBox from
 * the machine's userData and shows the box child that belongs to that state; on exit it hides that
 * child again. GetStateID gives the status value the machine uses to switch to the state. The
 * wait-to-buy state also looks up the box's price by type, writes it onto the gold or diamond buy
 * button and keeps it in protected fields that subclasses use when charging.
 */
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class BoxUnLock : FSMState
    {
        /// <summary>
        /// Set only in OnEnter, so OnExit and subclass OnExecute rely on entry having run. userData
        /// must be a SingleBox, or the next line throws on a null reference.
        /// </summary>
        protected SingleBox singleBox;

        public override object GetStateID()
        {
            return BoxData.BoxCurrentStatusEnum.UnLocked;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            singleBox = fsmBase.userData as SingleBox;
            singleBox.unLockedObj.gameObject.SetActive(true);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            singleBox.unLockedObj.gameObject.SetActive(false);
        }
    }

    public class BoxAllowedVideoOpen : FSMState
    {
        protected SingleBox singleBox;
        public override object GetStateID()
        {
            return BoxData.BoxCurrentStatusEnum.AllowedVideoOpen;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            // Same pattern as the unlocked state, applied to the watch-a-video-to-open child.
            singleBox = fsmBase.userData as SingleBox;
            singleBox.allowedVideoOpen.gameObject.SetActive(true);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            singleBox.allowedVideoOpen.gameObject.SetActive(false);
        }
    }

    public class BoxAllowedOpen : FSMState
    {
        protected SingleBox singleBox;

        public override object GetStateID()
        {
            return BoxData.BoxCurrentStatusEnum.AllowedOpen;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            singleBox = fsmBase.userData as SingleBox;
            singleBox.allowedOpenObj.gameObject.SetActive(true);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            singleBox.allowedOpenObj.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This state only caches the box; the store subclass opens the reward panel on entry.
    /// </summary>
    public class BoxAlreadyOpen : FSMState
    {
        protected SingleBox singleBox;
        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            singleBox = fsmBase.userData as SingleBox;
        }

        public override object GetStateID()
        {
            return BoxData.BoxCurrentStatusEnum.AlreadyOpen;
        }
    }

    public class BoxWaitBuy : FSMState
    {
        protected SingleBox singleBox;
        /// <summary>
        /// On entry only the field for the box's own type is filled; the rest keep their default of
        /// zero.
        /// </summary>
        protected int silverBoxBuyGold;
        protected int goldBoxBuyDiamond;
        protected int diamondBoxBuyDiamond;
        protected int rareBoxBuyDiamond;
        protected int ordinaryBoxBuyDiamond;

        public override object GetStateID()
        {
            return BoxData.BoxCurrentStatusEnum.WaitBuy;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            singleBox = fsmBase.userData as SingleBox;

            var boxData = singleBox.ballGameManage.boxData;
            // Defaults to the diamond button's text. The true flag finds it even while the button
            // is still inactive, and the Silver case swaps in the gold button's text.
            var priceText = singleBox.diamondBuyObj.GetComponentInChildren<UnityEngine.UI.Text>(true);
            // Silver is priced in gold; Gold, Diamond, Rare and Ordinary are priced in diamonds.
            // Free and Debris show no buy button, and any other value throws.
            switch (singleBox.boxInitTypeEnum)
            {
                case BoxData.BoxTypeEnum.Silver:
                    silverBoxBuyGold = boxData.singleSilverBoxAttributes.boxBuyGold;

                    priceText = singleBox.goldBuyObj.GetComponentInChildren<UnityEngine.UI.Text>(true);
                    priceText.text = silverBoxBuyGold.ToString();
                    singleBox.goldBuyObj.SetActive(true);
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    goldBoxBuyDiamond = boxData.singleGoldBoxAttributes.boxBuyDiamond;
                    priceText.text = goldBoxBuyDiamond.ToString();
                    singleBox.diamondBuyObj.SetActive(true);
                    break;
                case BoxData.BoxTypeEnum.Diamond:
                    diamondBoxBuyDiamond = boxData.singleDiamondBoxAttributes.boxBuyDiamond;
                    priceText.text = diamondBoxBuyDiamond.ToString();
                    singleBox.diamondBuyObj.SetActive(true);
                    break;
                case BoxData.BoxTypeEnum.Rare:
                    rareBoxBuyDiamond = boxData.singleRareBoxAttributes.boxBuyDiamond;
                    priceText.text = rareBoxBuyDiamond.ToString();
                    singleBox.diamondBuyObj.SetActive(true);
                    break;
                case BoxData.BoxTypeEnum.Ordinary:
                    ordinaryBoxBuyDiamond = boxData.singleOrdinaryBoxAttributes.boxBuyDiamond;
                    priceText.text = ordinaryBoxBuyDiamond.ToString();
                    singleBox.diamondBuyObj.SetActive(true);
                    break;
                case BoxData.BoxTypeEnum.Free:
                case BoxData.BoxTypeEnum.Debris:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            // Both buttons are hidden, whichever one OnEnter showed.
            singleBox.diamondBuyObj.SetActive(false);
            singleBox.goldBuyObj.SetActive(false);
        }
    }
}
