/*
 * The achievement row of the tasks-and-achievements panel: like TaskPersonInterior, for one
 * achievement type.
 */
namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 成就 内部层：一条成就（与 TaskPersonInterior 相同，按成就类型）
    /// </summary>
    public class AchievementsPersonInterior : TaskAndAchievementsInteriorBase
    {
        /// <summary>
        /// Init sets this from the info. It selects both the saved claim status and the completion
        /// count that this row shows.
        /// </summary>
        public TaskAndAchivevmentData.AchievementTypeEnum achievementTypeEnum;

        public override void Init(TaskOfAchievementInfoBase taskOfAchievementInfoBase)
        {
            base.Init(taskOfAchievementInfoBase);

            AchievementInfo achievementInfo = taskOfAchievementInfoBase as AchievementInfo;
            // Init expects an AchievementInfo here, because the next line reads it without a null
            // check.
            achievementTypeEnum = achievementInfo.achievementTypeEnum;

            // UpdateBtn is called only after achievementTypeEnum is set, because it reads that
            // field.
            UpdateBtn();
        }

        public override void UpdateBtn()
        {
            base.UpdateBtn();
            // An unclaimed achievement keeps the state that base.UpdateBtn set. A claimed one
            // shows the received mark, hides the button and turns gray.
            if (!ballGameManage.playerPrefsManage.GetAchievementGetStatus(achievementTypeEnum))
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
            completeNum = ballGameManage.tasksAndAchievementsManage.GetCompleteNumber(achievementTypeEnum);
            // The count is clamped so the text and slider stop at full: 12 done of 10 shows
            // "10/10" and a value of 1.
            completeNum = completeNum >= targetNum ? targetNum : completeNum;
            ratioText.text = $"{completeNum}/{targetNum}";
            slider.value = (float)completeNum / (float)targetNum;
        }

        protected override void OnGatherBtn()
        {
            base.OnGatherBtn();

            // The claim is saved before OnGatherBtnAction fires, so listeners that refresh rows
            // see it as claimed.
            ballGameManage.playerPrefsManage.SetAchievementGetStatus(achievementTypeEnum, true);
            OnGatherBtnAction?.Invoke();
        }
    }
}
