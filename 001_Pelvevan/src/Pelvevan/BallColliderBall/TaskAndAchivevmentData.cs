/*
 * Holds the designer-authored definitions of daily tasks, achievements and time-limited tasks,
 * each entry carrying title, icon, description, diamond and gold rewards and a target value,
 * tagged with its enum. The Reset methods regenerate a list with one blank entry per enum value,
 * and the Get methods look entries up by enum through dictionaries built lazily from the lists on
 * first access. Because those caches are never cleared, a list must be final before the first
 * lookup of its kind; later edits or resets are not seen by lookups while the asset stays loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using GameToolkit.Localization;
using UnityEngine.Video;
using UnityEngine.U2D;

namespace Pelvevan.BallColliderBall
{
    [CreateAssetMenu(menuName = "Data/TaskData")]
    public class TaskAndAchivevmentData : ScriptableObject
    {
        /// <summary>
        /// 成就类型
        /// </summary>
        public enum AchievementTypeEnum
        { 
            /// <summary>
            ///  新手上路：赢得 100次
            /// </summary>
            GreenHand,

            /// <summary>
            /// 初露锋芒：赢得 300次
            /// </summary>
            MakeaSmallDifference,

            /// <summary>
            /// 天资聪颖：赢得 500次
            /// </summary>
            Better,
            /// <summary>
            /// 专业玩家：赢得 1000次
            /// </summary>
            ProfessionalPlayer,
            /// <summary>
            /// 登峰造极：赢得 2000次
            /// </summary>
            Topplayer,
            /// <summary>
            /// 顶尖高手：赢得 5000次
            /// </summary>
            PinnacleKing,
            /// <summary>
            /// 初露锋芒：连胜2次
            /// </summary>
            HappyCrash,
            /// <summary>
            /// 天资聪颖：连胜5次
            /// </summary>
            UnstoppableCrash,
            /// <summary>
            /// 专业玩家：连胜7次
            /// </summary>
            CrashTalent,
            /// <summary>
            /// 登峰造极：连胜9次
            /// </summary>
            CoolKiller,
            /// <summary>
            /// 顶尖高手：连胜12次
            /// </summary>
            CrazyKiller,
            /// <summary>
            /// 达到15次
            /// </summary>
            MassKiller,
            /// <summary>
            /// 达到50000
            /// </summary>
            SmallRich,
            /// <summary>
            /// 达到150000
            /// </summary>
            RealRich,
            /// <summary>
            /// 达到500000
            /// </summary>
            PropertyTycoon,
            /// <summary>
            /// 观看10次
            /// </summary>
            WatchSlowly,
            /// <summary>
            /// 观看30次
            /// </summary>
            CrazyWatch,
            /// <summary>
            /// 观看150次
            /// </summary>
            AddictToAds,
        }

        /// <summary>
        /// Keys of time-limited task entries; each kind needs exactly one entry in
        /// taskTimeLimitInfos for GetTaskTimeLimitInfo to find it.
        /// </summary>
        public enum TaskTimeLimitTypeEnum
        {
            Chase,
            Survive,
            Elude,
            Journey,
            Gather,
            End,
        }

        public enum TaskDailyTypeEnum
        { 
            /// <summary>
            /// 每日登陆
            /// </summary>
            DailyLogin,
            /// <summary>
            /// 你是冠军
            /// </summary>
            YouAreTheChampion,
            GreatEarning,
            /// <summary>
            /// 持续杀戮
            /// </summary>
            ConstantKilling,
            /// <summary>
            /// 观看广告
            /// </summary>
            WatchAds,
            /// <summary>
            /// 嘭！嘭！嘭！
            /// </summary>
            BangBangBang,
        }

        /// <summary>
        /// Declared in the order a task moves through, so NotComplete is the default value 0.
        /// </summary>
        public enum CompleteTypeEnum
        {
            /// <summary>
            /// 没有完成
            /// </summary>
            NotComplete,
            /// <summary>
            /// 完成没有领取
            /// </summary>
            CompleteNotCollect,
            /// <summary>
            /// 完成且领取
            /// </summary>
            CompleteAndCollect,
        }

        /// <summary>
        /// Designer-authored entries; each enum value may appear at most once per list, since
        /// building the lookup dictionaries adds every entry by its enum and Dictionary.Add throws
        /// on a repeated key.
        /// </summary>
        public List<TaskDailyInfo> taskDailyInfos;
        public List<AchievementInfo> achievementInfos;
        public List<TaskTimeLimitInfo> taskTimeLimitInfos;

        /// <summary>
        /// Lazy caches behind the Get methods; private and of a type Unity does not serialize, so
        /// they start null for each loaded asset and are filled on first lookup.
        /// </summary>
        private Dictionary<TaskDailyTypeEnum, TaskDailyInfo> _taskDailyDict;
        private Dictionary<AchievementTypeEnum, AchievementInfo> _achievementDict;
        private Dictionary<TaskTimeLimitTypeEnum, TaskTimeLimitInfo> _taskTimeLimitDict;

        /// <summary>
        /// Discards all authored time-limited entries and builds a fresh list holding one entry per
        /// value passed in by Tool.ForeachEnum, each with only its enum set and all rewards, texts
        /// and targets left at defaults.
        /// </summary>
        public void ResetTaskTimeLimitInfos()
        {
            taskTimeLimitInfos = new List<TaskTimeLimitInfo>();
            Tool.ForeachEnum<TaskTimeLimitTypeEnum>(t =>
            {
                var taskTimeLimitInfo = new TaskTimeLimitInfo()
                {
                    taskTimeLimitTypeEnum = t
                };
                taskTimeLimitInfos.Add(taskTimeLimitInfo);
            });
        }

        /// <summary>
        /// Same rebuild for daily tasks: every authored daily entry is replaced by a blank one per
        /// TaskDailyTypeEnum value.
        /// </summary>
        public void ResetTaskDailyInfos()
        {
            taskDailyInfos = new List<TaskDailyInfo>();
            Tool.ForeachEnum<TaskDailyTypeEnum>(t =>
            {
                var taskDailyInfo = new TaskDailyInfo()
                {
                    taskDailyTypeEnum = t
                };
                taskDailyInfos.Add(taskDailyInfo);
            });
        }

        /// <summary>
        /// Same rebuild for achievements; a dictionary already built by an earlier
        /// GetAchievementInfo call keeps pointing at the old entries.
        /// </summary>
        public void ResetAchievementInfos()
        {
            achievementInfos = new List<AchievementInfo>();
            Tool.ForeachEnum<AchievementTypeEnum>(t =>
            {
                var achievementInfo = new AchievementInfo()
                {
                    achievementTypeEnum = t
                };
                achievementInfos.Add(achievementInfo);
            });
        }

        /// <summary>
        /// Built once from taskDailyInfos at first access with each entry's enum as its key, so an
        /// enum value with no entry makes GetTaskDailyInfo throw KeyNotFoundException.
        /// </summary>
        private Dictionary<TaskDailyTypeEnum, TaskDailyInfo> taskDailyDict
        {
            get
            {
                if (_taskDailyDict != null) return _taskDailyDict;
                
                _taskDailyDict = new Dictionary<TaskDailyTypeEnum, TaskDailyInfo>();
                foreach (var item in taskDailyInfos)
                {
                    _taskDailyDict.Add(item.taskDailyTypeEnum, item);
                }

                return _taskDailyDict;
            }
        }
        /// <summary>
        /// Same lazy build for achievements, keyed by achievementTypeEnum.
        /// </summary>
        private Dictionary<AchievementTypeEnum, AchievementInfo> achievementDict
        {
            get
            {
                if (_achievementDict != null) return _achievementDict;

                _achievementDict = new Dictionary<AchievementTypeEnum, AchievementInfo>();
                foreach (var item in achievementInfos)
                {
                    _achievementDict.Add(item.achievementTypeEnum, item);
                }

                return _achievementDict;
            }
        }
        private Dictionary<TaskTimeLimitTypeEnum, TaskTimeLimitInfo> taskTimeLimitDict
        {
            get
            {
                if (_taskTimeLimitDict != null) return _taskTimeLimitDict;

                _taskTimeLimitDict = new Dictionary<TaskTimeLimitTypeEnum, TaskTimeLimitInfo>();
                foreach (var item in taskTimeLimitInfos)
                {
                    _taskTimeLimitDict.Add(item.taskTimeLimitTypeEnum, item);
                }

                return _taskTimeLimitDict;
            }
        }
        /// <summary>
        /// Indexer lookup: a missing achievement throws rather than returning null, so every
        /// AchievementTypeEnum value the game queries needs an entry.
        /// </summary>
        public AchievementInfo GetAchievementInfo(AchievementTypeEnum achievementTypeEnum)
        {
            return this.achievementDict[achievementTypeEnum];
        }
        public TaskDailyInfo GetTaskDailyInfo(TaskDailyTypeEnum taskDailyTypeEnum)
        {
            return this.taskDailyDict[taskDailyTypeEnum];
        }
        public TaskTimeLimitInfo GetTaskTimeLimitInfo(TaskTimeLimitTypeEnum taskTimeLimitTypeEnum)
        {
            return this.taskTimeLimitDict[taskTimeLimitTypeEnum];
        }
    }

    /// <summary>
    /// Common payload of every task and achievement entry; the subclasses add only the enum that
    /// keys the entry in its lookup dictionary.
    /// </summary>
    [System.Serializable]
    public class TaskOfAchievementInfoBase
    {
        [Header("标题")]
        public LocalizedText introLocalizedText;
        [Header("图片")]
        public Sprite iconSprite;
        [Header("详细介绍")]
        public LocalizedText detailLocalizedText;
        [Header("获得的钻石数量")]
        public int addDiamondNum;
        [Header("获得的金币数量")]
        public int addGoldNum;
        [Header("目标值")]
        public float targetNum;
    }

    [System.Serializable]
    public class AchievementInfo: TaskOfAchievementInfoBase
    {
        public TaskAndAchivevmentData.AchievementTypeEnum achievementTypeEnum;
    }

    [System.Serializable]
    public class TaskDailyInfo: TaskOfAchievementInfoBase
    {
        public TaskAndAchivevmentData.TaskDailyTypeEnum taskDailyTypeEnum;
    }



    [System.Serializable]
    public class TaskTimeLimitInfo : TaskOfAchievementInfoBase
    {
        public TaskAndAchivevmentData.TaskTimeLimitTypeEnum taskTimeLimitTypeEnum;
    }
}
