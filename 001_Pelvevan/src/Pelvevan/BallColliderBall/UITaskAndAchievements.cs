/*
 * Builds and orders the reward list of the daily-task and achievement panel. Two toggles switch
 * the panel between modes. Switching one on destroys every tracked row, spawns one prefab row per
 * enum value under taskOrAchivementPersonObj, and then re-sorts the rows. Each row calls
 * UpdateBtnSort after its gather button is used, which refreshes every row's button and sorts
 * again. Sorting only moves sibling indexes: finished but unclaimed rows go to the top and claimed
 * rows go to the bottom.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using InformationCollection;
using System;

namespace Pelvevan.BallColliderBall
{
    public class UITaskAndAchievements : UIAnimatorBase
    {
        [SerializeField] private Color color_orange;

        [SerializeField] private Color color_gray;

        [SerializeField] private List<Button> closes;

        [SerializeField] private Toggle taskToggle;
        [SerializeField] private Toggle achievementToggle;

        [SerializeField] private GameObject taskOrAchivementPersonObj;

        /// <summary>
        /// Holds the rows of whichever mode is showing; it is cleared and refilled on every switch,
        /// so it never mixes task and achievement rows.
        /// </summary>
        [NonSerialized] public List<GameObject> taskOrAchivementsInteriors = new List<GameObject>();

        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        private void Start()
        {
            InitBtn();
            InitToggle();
            // These are direct calls rather than changes to isOn, so the task list is built on
            // open and the achievement label starts gray without any rebuild.
            OnTaskToggle(true);
            OnAchievementToggle(false);
        }

        private void InitToggle()
        {
            taskToggle.onValueChanged.AddListener(OnTaskToggle);
            achievementToggle.onValueChanged.AddListener(OnAchievementToggle);
        }

        private void OnTaskToggle(bool isOn)
        {
            // The label colour changes for both on and off, but only switching on rebuilds the
            // list.
            taskToggle.GetComponentInChildren<Text>().color = isOn ? color_orange : color_gray;

            if (!isOn) return;

            UpdateTaskPersonInteriors();
            
            foreach (TaskAndAchivevmentData.TaskDailyTypeEnum taskType in Tool.GetEnumArray<TaskAndAchivevmentData.TaskDailyTypeEnum>())
            {
                var taskDailyInfo = ballGameManage.TaskAndAchivevmentData.GetTaskDailyInfo(taskType);
                var personInterior = ballGameManage.CreateGameObj(BallConst.TaskPersonInterior, taskOrAchivementPersonObj)
                    .GetComponent<TaskPersonInterior>();
                personInterior.Init(taskDailyInfo);
                // Claiming in any row can change the state of several rows, so every button is
                // refreshed and the whole list is sorted again.
                personInterior.OnGatherBtnAction = UpdateBtnSort;
                taskOrAchivementsInteriors.Add(personInterior.gameObject);
            }
            
            UpdateTaskOrAchivementsInteriorsSort();
        }

        private void UpdateBtnSort()
        {
            foreach (var obj in taskOrAchivementsInteriors)
            {
                obj.GetComponent<TaskAndAchievementsInteriorBase>().UpdateBtn();
            }
            UpdateTaskOrAchivementsInteriorsSort();
        }

        private void OnAchievementToggle(bool isOn)
        {
            achievementToggle.GetComponentInChildren<Text>().color = isOn ? color_orange : color_gray;

            if (!isOn) return;
            
            UpdateTaskPersonInteriors();
            
            Tool.ForeachEnum<TaskAndAchivevmentData.AchievementTypeEnum>(t =>
            {
                var achievementInfo = ballGameManage.TaskAndAchivevmentData.GetAchievementInfo(t);
                var personInterior = ballGameManage.CreateGameObj(BallConst.AchievementsPersonInterior, taskOrAchivementPersonObj)
                    .GetComponent<AchievementsPersonInterior>();
                personInterior.Init(achievementInfo);
                personInterior.OnGatherBtnAction =  UpdateBtnSort;
                taskOrAchivementsInteriors.Add(personInterior.gameObject);
            });
            
            UpdateTaskOrAchivementsInteriorsSort();
        }

        public void UpdateTaskOrAchivementsInteriorsSort()
        {
            foreach (var obj in taskOrAchivementsInteriors)
            {
                var personInteriorBase = obj.GetComponent<TaskAndAchievementsInteriorBase>();
                // Rows that are neither claimed nor accomplished keep their place. Each
                // accomplished row is moved to index 0 in turn, so these rows end up in reverse
                // list order. With rows A, B, C where A and C are accomplished, A moves first and
                // C then goes in front of it, giving C, A, B. Claimed rows are pushed to the end
                // one by one and keep their list order.
                if (personInteriorBase.isReceive)
                {
                    obj.transform.SetSiblingIndex(taskOrAchivementPersonObj.transform.childCount - 1);
                }
                else if (personInteriorBase.isAccomplish)
                {
                    obj.transform.SetSiblingIndex(0);
                }
            }
        }

        private void UpdateTaskPersonInteriors()
        {
            foreach (var obj in taskOrAchivementsInteriors)
            {
                // Destroy takes effect at the end of the frame, but the list is cleared at once,
                // so only the rows built next are tracked and sorted.
                Destroy(obj);
            }
            taskOrAchivementsInteriors.Clear();
        }

        private void InitBtn()
        {
            foreach (var btn in closes)
                btn.onClick.AddListener(OnClose);
        }

        private void OnClose()
        {
            Close();
        }
    }
}
