/*
 * The final task state: on entry it plays the finished or unfinished animation according to
 * isComplete, and on success adds the task info's gold and diamond rewards to the saved totals.
 */
namespace Pelvevan.BallColliderBall
{
    public class TaskTimeLimitEnd : FSMState
    {
        public override object GetStateID()
        {
            return TaskAndAchivevmentData.TaskTimeLimitTypeEnum.End;
        }

        public override void OnEnter(FSMBase fsmBase)
        {
            base.OnEnter(fsmBase);

            TaskTimeLimitManage taskTimeLimitManage = fsmBase.userData as TaskTimeLimitManage;

            // If End is entered before any task created its panel, for example through
            // SetEndState, nothing is played or awarded.
            if (taskTimeLimitManage.uiTaskTimeLimit == null)
            {
                return;
            }

            if (taskTimeLimitManage.isComplete)
            {
                //播放表现
                taskTimeLimitManage.uiTaskTimeLimit.PlayFinishedAnim();

                // The rewards come from the taskTimeLimitInfo that OnTaskTimeLimit loaded for the
                // task that just ended.
                taskTimeLimitManage.ballGameManage.playerPrefsManage.Gold +=
                    taskTimeLimitManage.taskTimeLimitInfo.addGoldNum;
                taskTimeLimitManage.ballGameManage.playerPrefsManage.Diamond +=
                    taskTimeLimitManage.taskTimeLimitInfo.addDiamondNum;
            }
            else
            {
                taskTimeLimitManage.uiTaskTimeLimit.PlayUnFinishedAnim();
            }
        }
    }
}
