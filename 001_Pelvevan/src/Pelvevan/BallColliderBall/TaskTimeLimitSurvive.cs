/*
 * The Survive task state, completed by staying in this state until a deadline targetNum minutes
 * after entry. OnEnter computes the deadline from the Survive info and shows the rate text.
 * OnUpdate shows the remaining mm:ss every frame and switches to End once time runs out. OnExit
 * records completion as whether the deadline had been reached.
 */
using System;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class TaskTimeLimitSurvive : FSMState
    {
        private TaskTimeLimitManage taskTimeLimitManage;

        private BallGameManage _ballGameManage;
        
        private TaskTimeLimitInfo taskTimeLimitInfo;
        private System.DateTime targetDateTime;


        public override object GetStateID()
        {
            return TaskAndAchivevmentData.TaskTimeLimitTypeEnum.Survive;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);

            taskTimeLimitManage = fsmBase.userData as TaskTimeLimitManage;
            
            _ballGameManage = taskTimeLimitManage.ballGameManage;
            
            taskTimeLimitInfo = _ballGameManage.TaskAndAchivevmentData
                .GetTaskTimeLimitInfo((TaskAndAchivevmentData.TaskTimeLimitTypeEnum)GetStateID());

            // targetNum is used as minutes from the moment of entry, on the local wall clock.
            targetDateTime = System.DateTime.Now.AddMinutes(taskTimeLimitInfo.targetNum);
            
            taskTimeLimitManage.uiTaskTimeLimit.SetRateTextActive(true);
        }

        public override void OnUpdate(FSMBase fsmBase)
        {
            base.OnUpdate(fsmBase);
            
            // At or past the deadline, the text shows 00:00 and the state switches to End.
            if (System.DateTime.Now>=targetDateTime)
            {
                taskTimeLimitManage.uiTaskTimeLimit.UpdateRateText("00:00");
                
                taskTimeLimitManage.fsmBase.SwitchState(TaskAndAchivevmentData.TaskTimeLimitTypeEnum.End);
                return;
            }

            TimeSpan remaining = targetDateTime- System.DateTime.Now;

            // Example: 4 min 37.5 s left gives the TimeSpan text 00:04:37.5000000, and
            // GetMinuteTimeFormat keeps the five characters from index 3, giving 04:37.
            taskTimeLimitManage.uiTaskTimeLimit.UpdateRateText(Tool.GetMinuteTimeFormat(remaining.ToString()));

        }
        
        
        public override void OnExit(FSMBase fsmBase)
        {
            base.OnExit(fsmBase);

            // Leaving before the deadline, for example through SetEndState, records false; leaving
            // at or after it records true.
            taskTimeLimitManage.isComplete = System.DateTime.Now>=targetDateTime;
        }
    }
}
