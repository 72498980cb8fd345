/*
 * Pop-up on the top UI layer that announces a finished daily task or achievement. Init fills the
 * icon, intro text and title, then after 4 s plays the closing animation and 1 s later closes, so
 * the panel stays about five seconds in all.
 */
using Pelvevan.Main;
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    public class UICompleteTaskOrAchievement : UIBase
    {
        [SerializeField] private Image iconImage;
        [SerializeField] private LocalizedTextBehaviour introLocalizedText;
        [SerializeField] private LocalizedTextBehaviour titleLocalizedText;
        [SerializeField] private LocalizedText taskLocalizedText;
        [SerializeField] private LocalizedText achievementLocalizedText;
        [SerializeField] private Animator animator;

        public override UIType UIType => UIType.TopUI;

        public void Init(TaskOfAchievementInfoBase taskOfAchievementInfoBase)
        {
            // Only TaskDailyInfo gets the task title; any other info type gets the achievement
            // title.
            bool isDaily = taskOfAchievementInfoBase is TaskDailyInfo;

            iconImage.sprite = taskOfAchievementInfoBase.iconSprite;
            introLocalizedText.LocalizedAsset = taskOfAchievementInfoBase.introLocalizedText;
            titleLocalizedText.LocalizedAsset = isDaily ? taskLocalizedText : achievementLocalizedText;
            // The delays are coroutines on this component, so they run only while its object stays
            // active.
            StartCoroutine(Tool.DelayFunction(4, () =>
            {
                animator.Play("PlayBackwards");

                ClosePanel();
            }));
        }

        private void ClosePanel()
        {
            StartCoroutine(Tool.DelayFunction(1, () =>
            {
                Close();
            }));
        }
    }
}
