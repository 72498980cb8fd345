/*
 * Base countdown state for a box. On entry it reads the stored unlock time for the box's type and
 * slot from player prefs and shows the countdown UI. Each update then either writes the remaining
 * time or, once that time has passed, switches the box's FSM to boxCurrentStatusEnum, which
 * subclasses override to choose the next state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class BoxCountDown : FSMState
    {
        protected Text timeText;
        /// <summary>
        /// The base version has no setter and no override value, so it yields the enum's default;
        /// AwardBoxCountDown overrides it with AllowedOpen.
        /// </summary>
        protected virtual BoxData.BoxCurrentStatusEnum boxCurrentStatusEnum { get; }
        private DateTime dateTime;
        protected SingleBox singleBox;

        public override object GetStateID()
        {
            return BoxData.BoxCurrentStatusEnum.CountDown;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);
            // Relies on the FSM's userData being the owning SingleBox, as SingleAwardBox.InitFsm
            // sets it.
            singleBox = fsmBase.userData as SingleBox;
            switch (singleBox.boxInitTypeEnum)
            {
                case BoxData.BoxTypeEnum.Free:
                    dateTime = singleBox.playerPrefsManage.freeBoxGetTime;
                    break;
                case BoxData.BoxTypeEnum.Silver:
                    dateTime = singleBox.playerPrefsManage.GetSilverBoxGetTime(singleBox.awardBoxIndex);
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    dateTime = singleBox.playerPrefsManage.GetGoldBoxGetTime(singleBox.awardBoxIndex);
                    break;
                case BoxData.BoxTypeEnum.Diamond:
                    dateTime = singleBox.playerPrefsManage.GetDiamondBoxGetTime(singleBox.awardBoxIndex);
                    break;
                // Debris leaves dateTime at DateTime.MinValue, so the check below ends the
                // countdown as soon as the state is entered.
                case BoxData.BoxTypeEnum.Debris:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            GameObject countDownObj = singleBox.countDownObj;

            countDownObj.gameObject.SetActive(true);
            timeText = countDownObj.GetComponentInChildren<Text>();
            // Checked once on entry, so an expired timer switches state before any remaining time
            // is shown.
            DetectionTime();
        }
        /// <summary>
        /// 检测倒计时是否结束，结束则切换状态
        /// </summary>
        /// <returns></returns>
        private bool DetectionTime()
        {
            if (DateTime.Now >= dateTime)
            {
                timeText.text = "00:00:00";
                singleBox.fsmBase.SwitchState(boxCurrentStatusEnum);
                return true;
            }
            return false;
        }

        public override void OnUpdate(FSMBase fsmBase)
        {
            base.OnUpdate(fsmBase);
            if (DetectionTime())
                return;
            // Remaining TimeSpan as text; for example, 1 h 30 min 5 s left gives "01:30:05" plus
            // any fraction, which GetHourTimeFormat turns into the display string. It is never
            // negative here, because DetectionTime returned first.
            var timeString = (dateTime - DateTime.Now).ToString();
            string time = Tool.GetHourTimeFormat(timeString);
            timeText.text = time;
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);
            singleBox.countDownObj.gameObject.SetActive(false);
        }
    }

}
