/*
 * A limited-time task state in which the player must kill one randomly picked non-player ball.
 * OnEnter draws the target from the game's ball dictionary, subscribes to its death, attaches a
 * mark under it and appends its name to the task title. TargetDie records whether the player made
 * the kill and switches to End. OnExit removes the mark and unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class TaskTimeLimitChase : FSMState
    {
        private TaskTimeLimitManage taskTimeLimitManage;

        private BallGameManage _ballGameManage;

        private BallInputBase targetBall; //追

        #region 追踪标记

        private GameObject aimingMarkObj;

        #endregion

        public override object GetStateID()
        {
            return TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Chase;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);

            // userData is the TaskTimeLimitManage set in InitFsm; the slider starts at 0 of 1.
            taskTimeLimitManage = fsmBase.userData as TaskTimeLimitManage;
            taskTimeLimitManage.uiTaskTimeLimit.SetSliderActive(true);
            taskTimeLimitManage.uiTaskTimeLimit.UpdateSlider(0, 1);

            _ballGameManage = taskTimeLimitManage.ballGameManage;

            #region 随机选取一个非玩家的生物

            Dictionary<int, BallInputBase> ballInputBases = _ballGameManage.ballInputDict;

            List<BallInputBase> canDieBalls = new List<BallInputBase>();

            // Every ball except the player's is a candidate; Random.Range excludes Count, so the
            // pick needs at least one candidate.
            foreach (var item in ballInputBases)
            {
                if (item.Value != _ballGameManage.ballPlayerInput)
                {
                    canDieBalls.Add(item.Value);
                }
            }

            int index = Random.Range(0, canDieBalls.Count);
            targetBall = canDieBalls[index];

            #endregion

            // Paired with the removal in OnExit, so this ball's deaths stop reaching the task once
            // the state is left.
            targetBall.dieAction += TargetDie;


            #region 追踪标记

            aimingMarkObj =
                _ballGameManage.CreateGameObj(
                    BallConst.ChaseMark,
                    targetBall.aimingMarkObj);
            // A zero local position places the mark exactly on the target's aiming anchor.
            aimingMarkObj.transform.localPosition = Vector3.zero;

            #endregion

            var titleText = taskTimeLimitManage.uiTaskTimeLimit.titleText;
            // Appends the target's name, colored, to the title that uiTaskTimeLimit.Init set.
            titleText.text += " : <color=#B1404C>" + targetBall.dataSystem.selfName + "</color>";
        }

        private void TargetDie(BallDataSystem dataSystem)
        {
            taskTimeLimitManage.uiTaskTimeLimit.UpdateSlider(1, 1);
            // Any death of the target fills the slider, but the task counts as complete only when
            // the recorded murderer is the player's input.
            taskTimeLimitManage.isComplete = dataSystem.murdererInput == _ballGameManage.ballPlayerInput;

            taskTimeLimitManage.fsmBase.SwitchState(TaskAndAchivevmentData.TaskTimeLimitTypeEnum.End);
        }

        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);

            Object.Destroy(aimingMarkObj);

            targetBall.dieAction -= TargetDie;
        }
    }
}
