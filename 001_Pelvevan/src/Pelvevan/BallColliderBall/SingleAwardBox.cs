/*
 * Award box in the hall: a SingleBox whose FSM holds four award-specific states. Init labels the
 * box by tier and adds the EffectHallGoldPlus effect to gold boxes, and InitFsm builds the FSM
 * with the box as userData, then enters the starting status. The states react in OnExecute: a
 * locked box starts its countdown unless another award box is already counting down, a counting
 * box can open early after a rewarded ad, and a ready box opens. Closing the open-box panel
 * destroys the box, clears its slot in player prefs and removes it from the award box manager's
 * list.
 */
using System;
using System.Collections.Generic;
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.Events;
using PrireLor.AD;

namespace Pelvevan.BallColliderBall
{
    public class SingleAwardBox : SingleBox
    {
        /// <summary>
        /// 宝箱等级描述  银 金 钻
        /// </summary>
        [SerializeField]
        private LocalizedTextBehaviour boxLevelLocalizedText;
        /// <summary>
        /// 银宝箱文字汉化
        /// </summary>
        [SerializeField]
        private LocalizedText silverLocalizedText;

        /// <summary>
        /// 金宝箱文字汉化
        /// </summary>
        [SerializeField]
        private LocalizedText goldLocalizedText;
        /// <summary>
        /// 钻宝箱文字汉化
        /// </summary>
        [SerializeField]
        private LocalizedText DiamondLocalizedText;


        /// <summary>
        /// base.Init runs first and already builds the FSM and enters the starting state; Rare and
        /// Ordinary then reach the default case and throw.
        /// </summary>
        public override void Init(BoxData.BoxTypeEnum boxInitTypeEnum, BoxData.BoxCurrentStatusEnum boxInitCurrentStatusEnum, int awardBoxIndex = 0)
        {
            base.Init(boxInitTypeEnum, boxInitCurrentStatusEnum, awardBoxIndex);

            switch (boxInitTypeEnum)
            {
                case BoxData.BoxTypeEnum.Silver:
                    boxLevelLocalizedText.LocalizedAsset = silverLocalizedText;
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    boxLevelLocalizedText.LocalizedAsset = goldLocalizedText;
                    // Instantiated under effectParentObj and centred on it; each Init of a gold
                    // box adds another instance.
                    ballGameManage.CreateGameObj(BallConst.EffectHallGoldPlus, effectParentObj).transform.localPosition = Vector3.zero;
                    break;
                case BoxData.BoxTypeEnum.Diamond:
                    boxLevelLocalizedText.LocalizedAsset = DiamondLocalizedText;
                    break;
                case BoxData.BoxTypeEnum.Free:
                case BoxData.BoxTypeEnum.Debris:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(boxInitTypeEnum), boxInitTypeEnum, null);
            }

        }
        protected override void InitFsm()
        {
            base.InitFsm();
            // userData carries this box so the states can reach it through fsmBase.userData;
            // fsmBase must be assigned here because InitBtn binds the buy button to it right after
            // InitFsm returns.
            fsmBase = new SingleBoxFSM
            {
                userData = this,
            };
            fsmBase.RegisterState(new AwardBoxAllowedOpen());
            fsmBase.RegisterState(new AwardBoxAlreadyOpen());
            fsmBase.RegisterState(new AwardBoxUnLock());
            fsmBase.RegisterState(new AwardBoxCountDown());
            // Enters the status passed to Init; if that is CountDown and the saved time has
            // already passed, BoxCountDown's entry check moves it on to AllowedOpen.
            fsmBase.SwitchState(boxInitCurrentStatusEnum);
        }
    }

    public class AwardBoxAllowedOpen : BoxAllowedOpen
    {
        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            // Shows the guide finger when a box becomes ready; OnExit hides it again.
            singleBox.ballGameManage.uiBallHall.awardBoxMgr.ShowGuidanceFingerMake();
        }

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);

            // A ready box opens on tap, with no cost check in this override.
            singleBox.fsmBase.SwitchState(BoxData.BoxCurrentStatusEnum.AlreadyOpen);

        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            singleBox.ballGameManage.uiBallHall.awardBoxMgr.HideGuidanceFingerMake();
        }
    }

    public class AwardBoxAlreadyOpen : BoxAlreadyOpen
    {
        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);

            // The panel is created with true as its second argument, and its Init receives the box
            // type.
            var uiOpenBoxMgr = singleBox.ballGameManage.CreateUIPanel<UIOpenBoxMgr>(BallConst.UIOpenBoxMgr, true);
            uiOpenBoxMgr.Init(singleBox.boxInitTypeEnum);
            uiOpenBoxMgr.OnCloseCall = () =>
            {
                // Resets the FSM to the box's starting status before destroying it. Destroy takes
                // effect at the end of the frame, so the following lines can still read
                // singleBox.transform.parent.
                fsmBase.SwitchState(singleBox.boxInitCurrentStatusEnum);
                UnityEngine.Object.Destroy(singleBox.gameObject);
                // Re-activates the box's parent object through the award box manager, making that
                // slot location active again.
                singleBox.ballGameManage.uiBallHall.awardBoxMgr.SetAwardBoxLocationActive(singleBox.transform.parent.gameObject, true);


                // Clears the saved data for this box's slot index.
                singleBox.playerPrefsManage.CleanAwardBox(singleBox.awardBoxIndex);
            };
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            var awardBoxMgr = singleBox.ballGameManage.uiBallHall.awardBoxMgr;
            var singleAwardBox = fsmBase.userData as SingleAwardBox;
            // Removing the box from singleAwardBoxs keeps AwardBoxUnLock's busy check from seeing
            // a box that has already been opened.
            awardBoxMgr.singleAwardBoxs.Remove(singleAwardBox);
            awardBoxMgr.ShowGuidanceFingerMake();
        }
    }

    public class AwardBoxUnLock : BoxUnLock
    {
        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);

            var singleBoxes = singleBox.ballGameManage.uiBallHall.awardBoxMgr.singleAwardBoxs;
            // The guidance flag is set on every tap, even when the unlock is refused below.
            singleBox.playerPrefsManage.isPlayedCompulsoryUnlockedBoxGuidance = true;
            // Only one award box may count down at a time; for example, with a silver box counting
            // down, tapping a locked gold box shows the wait hint and leaves the gold box locked.
            foreach (var boxBase in singleBoxes)
            {
                
                if (((BoxData.BoxCurrentStatusEnum)boxBase.fsmBase.curState.GetStateID()) == BoxData.BoxCurrentStatusEnum.CountDown)
                {
                    singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.OtherChestBoxIsUnlockingPleaseWait);
                    return;
                }
            }

            // Starts the saved countdown for this tier and slot, which the countdown state reads
            // back on entry; Free and Debris start none.
            switch (singleBox.boxInitTypeEnum)
            {
                case BoxData.BoxTypeEnum.Silver:
                    singleBox.playerPrefsManage.StartSilverBoxCountDown(singleBox.awardBoxIndex);
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    singleBox.playerPrefsManage.StartGoldBoxCountDown(singleBox.awardBoxIndex);
                    break;
                case BoxData.BoxTypeEnum.Diamond:
                    singleBox.playerPrefsManage.StartDiamondBoxCountDown(singleBox.awardBoxIndex);
                    break;
                case BoxData.BoxTypeEnum.Free:
                case BoxData.BoxTypeEnum.Debris:
                default:
                    #region 不存在的类型
                    break;
                    #endregion
            }

            // The unlock effect is parented to the box object, so it is destroyed together with
            // the box.
            singleBox.ballGameManage.CreateGameObj(BallConst.EffectUnlockingBox, singleBox.gameObject).transform.localPosition = Vector3.zero;

            fsmBase.SwitchState(BoxData.BoxCurrentStatusEnum.CountDown);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            singleBox.ballGameManage.uiBallHall.awardBoxMgr.HideGuidanceFingerMake();
        }
    }

    public class AwardBoxCountDown : BoxCountDown
    {
        /// <summary>
        /// Read through the box on each access, so it is valid only after OnEnter has set
        /// singleBox.
        /// </summary>
        private AdManage adManage => singleBox.ballGameManage.adManage;

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            // Starts loading a rewarded ad on entry, so one may be ready by the time the player
            // taps.
            adManage.Load((int)ADCenter.enAdType.Rewarded);
        }

        protected override BoxData.BoxCurrentStatusEnum boxCurrentStatusEnum => BoxData.BoxCurrentStatusEnum.AllowedOpen;

        public override void OnExecute(FSMBase fsmBase)
        {
            base.OnExecute(fsmBase);
            if (singleBox.boxInitTypeEnum == BoxData.BoxTypeEnum.Free)
            {
                // Free boxes allow one ad open per minute across all free boxes, because
                // freeBoxOpenTime lives on ballGameManage. For example, if one was opened at time
                // T, a tap at T+30s finds T+60s still in the future and gets the not-ready hint.
                if (singleBox.ballGameManage.freeBoxOpenTime.AddMinutes(1) > DateTime.Now)
                {
                    singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
                    return;
                }
            }

            if (adManage.IsRewardedLoaded)
            {
                
                // Assigning the callback replaces any earlier one just before playing, so this
                // result is delivered to this box.
                adManage.RewardedResult = RewardedResult;
                adManage.Play((int)ADCenter.enAdType.Rewarded);
            }
            else
            {
                singleBox.ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.AdIsntReadyYet);
            }

        }

        private void RewardedResult(bool isNoError)
        {
            // Any false result leaves the box counting down and records nothing.
            if (!isNoError)
                return;

            if (singleBox.boxInitTypeEnum == BoxData.BoxTypeEnum.Free)
            {
                // Restarts the one-minute free-box gap that OnExecute checks.
                singleBox.ballGameManage.freeBoxOpenTime = DateTime.Now;
            }
            // The display is zeroed here because the switch below leaves this state without
            // passing through DetectionTime.
            timeText.text = "00:00:00";
            singleBox.fsmBase.SwitchState(BoxData.BoxCurrentStatusEnum.AlreadyOpen);

            // The watched ad is counted in both the total and the daily counters; ad_coin is then
            // sent for free boxes and ad_box for every box.
            singleBox.playerPrefsManage.allWatchAdNum++;
            singleBox.playerPrefsManage.dailyWatchAdNumber++;
            if (singleBox.boxInitTypeEnum == BoxData.BoxTypeEnum.Free)
            {
                singleBox.ballGameManage.iCMgr.SendEvent(InformationCollection.IcConst.ad_coin.ToString());
            }
            singleBox.ballGameManage.iCMgr.SendEvent(InformationCollection.IcConst.ad_box.ToString());
        }
    }
}
