/*
 * Base for one row in the tasks and achievements lists. Init fills the row from a
 * TaskOfAchievementInfoBase, UpdateBtn decides whether the reward button is claimable and greys it
 * if not, and OnGatherBtn pays the reward. Subclasses supply progress by overriding
 * UpdateCompleteNum, which UpdateBtn calls first. A row pays either gold or diamonds, never both:
 * a nonzero addGoldNum wins in both the label and the payout.
 */
using System;
using System.Collections.Generic;
using GameToolkit.Localization;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 任务 与 成就 内部层里面的所有数据，的类
    /// </summary>
    public class TaskAndAchievementsInteriorBase:MonoBehaviour
    {
        protected BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        [SerializeField] Image iconImage;
        [SerializeField] LocalizedTextBehaviour introLText;
        [SerializeField] LocalizedTextBehaviour detailLText;
        [SerializeField] protected Text ratioText;
        [SerializeField] protected Button gatherBtn;
        [SerializeField] protected Slider slider;
        /// <summary>
        /// Index 0 is the gold icon and index 1 the diamond icon for the reward button.
        /// </summary>
        [SerializeField] List<Sprite> btnSprites;
        [SerializeField] protected GameObject receiveImageObj;

        //缓存数据
        [NonSerialized] public bool isAccomplish;
        [NonSerialized] public bool isReceive;
        private TaskOfAchievementInfoBase taskOfAchievementInfoBase;
        public virtual void Init(TaskOfAchievementInfoBase taskOfAchievementInfoBase)
        {
            this.taskOfAchievementInfoBase = taskOfAchievementInfoBase;
            introLText.LocalizedAsset = taskOfAchievementInfoBase.introLocalizedText;
            detailLText.LocalizedAsset = taskOfAchievementInfoBase.detailLocalizedText;
            iconImage.sprite = taskOfAchievementInfoBase.iconSprite;
            // Sizes the icon to its sprite's native pixel size.
            iconImage.SetNativeSize();
            // The (int) cast truncates the target count to a whole number.
            targetNum = (int) taskOfAchievementInfoBase.targetNum;
            // With an Image on the button itself, that one comes first, so images[1] is the first
            // Image beneath it.
            var images = gatherBtn.GetComponentsInChildren<Image>();
            var text = gatherBtn.GetComponentInChildren<Text>();
            // Gold takes precedence: a row with 50 gold and 10 diamonds shows 50 and the gold
            // icon; diamonds show only when the gold amount is 0.
            if (taskOfAchievementInfoBase.addGoldNum != 0)
            {
                text.text = taskOfAchievementInfoBase.addGoldNum.ToString();
                images[1].sprite = btnSprites[0];
            }
            else
            {
                text.text = taskOfAchievementInfoBase.addDiamondNum.ToString();
                images[1].sprite = btnSprites[1];
            }
        }

        protected int completeNum;
        protected int targetNum;
        /// <summary>
        /// Call after progress may have changed; it re-reads the count through UpdateCompleteNum
        /// before comparing.
        /// </summary>
        public virtual void UpdateBtn()
        {
            UpdateCompleteNum();

            // For example, 3 of 5 stays locked and grey, while 5 of 5 or more becomes claimable.
            isAccomplish = completeNum >= targetNum;
            
            var images = gatherBtn.GetComponentsInChildren<Image>();
            if (isAccomplish)
            {
                foreach (var image in images)
                {
                    // A null material returns each Image to the default UI material, undoing the
                    // grey.
                    image.material = null;
                }
                // Click handling is hooked only once the row is accomplished.
                gatherBtn.onClick.AddOnlyListener(OnGatherBtn);
            }
            else
            {
                foreach (var image in images)
                {
                    image.material = ballGameManage.imageGreyMaterial;
                }
            }
            
        }

        /// <summary>
        /// 置灰色.让其变成灰色
        /// </summary>
        protected void SetColorGray()
        {
            // Greys every Image in the row, not just the reward button.
            var images = GetComponentsInChildren<Image>();
            foreach (var image in images)
            {
                image.material = ballGameManage.imageGreyMaterial;
            }
        }

        //领取 任务/成就 数据
        public Action OnGatherBtnAction;

        /// <summary>
        /// Pays by the same gold-before-diamond rule as Init, so the payout matches the label; the
        /// base records no claim and leaves isReceive untouched.
        /// </summary>
        protected virtual void OnGatherBtn()
        {
            var playerPrefsManage = ballGameManage.playerPrefsManage;

            if (taskOfAchievementInfoBase.addGoldNum != 0)
            {
                playerPrefsManage.Gold += taskOfAchievementInfoBase.addGoldNum;
                // The coin animation starts at the button's world position.
                BallDotweenManage.PlayHallAddGoldAnim(gatherBtn.transform.position);
            }
            else
            {
                playerPrefsManage.Diamond += taskOfAchievementInfoBase.addDiamondNum;
                BallDotweenManage.PlayHallAddDiamondAnim(gatherBtn.transform.position);
            }
        }

        /// <summary>
        /// Empty hook: unless it is overridden, completeNum stays 0, and any row with a positive
        /// target never becomes claimable.
        /// </summary>
        protected virtual void UpdateCompleteNum()
        { }

    }
}
