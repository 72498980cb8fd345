/*
 * Shows one daily task row. Init reads the task's daily type, and UpdateBtn marks the row as
 * claimed (receive image shown, gather button hidden, gray colors) when the stored status says so.
 * UpdateCompleteNum shows progress capped at the target, and gathering saves the claimed status
 * before invoking OnGatherBtnAction.
 */
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class TaskPersonInterior : TaskAndAchievementsInteriorBase
    {
        public TaskAndAchivevmentData.TaskDailyTypeEnum taskDailyTypeEnum;

        public override void Init(TaskOfAchievementInfoBase taskOfAchievementInfoBase)
        {
            base.Init(taskOfAchievementInfoBase);

            // The as cast gives null for any info that is not a TaskDailyInfo, and the next line
            // would then throw.
            TaskDailyInfo taskDailyInfo = taskOfAchievementInfoBase as TaskDailyInfo;
            taskDailyTypeEnum = taskDailyInfo.taskDailyTypeEnum;

            UpdateBtn();
        }

        public override void UpdateBtn()
        {
            base.UpdateBtn();
            // Rows whose reward has not been claimed keep the state set by the base UpdateBtn.
            if (!ballGameManage.playerPrefsManage.GetTaskDailyGetStatus(taskDailyTypeEnum))
            {
                return;
            }

            isReceive = true;
            receiveImageObj.gameObject.SetActive(true);
            gatherBtn.gameObject.SetActive(false);
            SetColorGray();
        }

        protected override void UpdateCompleteNum()
        {
            completeNum = ballGameManage.tasksAndAchievementsManage.GetCompleteNumber(taskDailyTypeEnum);
            // Progress is capped at the target: 7 done with target 5 shows "5/5" and a full
            // slider.
            completeNum = completeNum >= targetNum ? targetNum : completeNum;
            ratioText.text = $"{completeNum}/{targetNum}";
            slider.value = (float)completeNum / (float)targetNum;
        }

        protected override void OnGatherBtn()
        {
            base.OnGatherBtn();

            // The claimed status is saved before the callback, so anything it triggers already
            // sees the task as claimed.
            ballGameManage.playerPrefsManage.SetTaskDailyGetStatus(taskDailyTypeEnum, true);
            OnGatherBtnAction?.Invoke();
        }
    }
}
