/*
 * Turns the counters saved in BallPlayerPrefsManage into completed achievements and daily tasks.
 * Init builds a list of achievement types for each lifetime counter, then subscribes handlers to
 * the counter events. Each event passes a count to UpdateAchievementStatus or UpdateTaskStatus,
 * which compare it with the configured targetNum, open a completion panel and save the completed
 * flag. OnDestroy removes the same handlers. The two GetCompleteNumber overloads map an
 * achievement or daily task to the counter that feeds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public class TasksAndAchievementsManage : MonoBehaviour
    {
        /// <summary>
        /// Looked up through the global data center on every access; playerPrefsManage is built on
        /// it, so both need GameMainBall registered whenever they are read.
        /// </summary>
        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter
            .Get<GameMainBall>(BallConst.key)
            .ballGameManage;

        private BallPlayerPrefsManage playerPrefsManage => ballGameManage.playerPrefsManage;


        #region 成就缓存

        /// <summary>
        /// One list per lifetime counter; list order matters because each handler stops at the
        /// first achievement it newly completes.
        /// </summary>
        private List<TaskAndAchivevmentData.AchievementTypeEnum> achievementAllChampions;
        private List<TaskAndAchivevmentData.AchievementTypeEnum> achievementAllCollisions;
        private List<TaskAndAchivevmentData.AchievementTypeEnum> achievementAllKillNumbers;
        private List<TaskAndAchivevmentData.AchievementTypeEnum> achievementAllAddGoldNumbers;
        private List<TaskAndAchivevmentData.AchievementTypeEnum> achievementAllWatchAdNums;

        #endregion

        #region 订阅事件

        /// <summary>
        /// The lists are built before subscribing, because a handler fired before its list exists
        /// would throw.
        /// </summary>
        public void Init()
        {
            #region 成就事件缓存初始化

            InitAchievementAllChampions();
            InitAchievementAllCollisions();
            InitAchievementAllKillNumbers();
            InitAchievementAllAddGoldNumbers();
            InitAchievementAllWatchAdNums();

            #endregion

            // Lifetime counters feed achievements; the int each event passes is compared with
            // targetNum as the completed amount.
            playerPrefsManage.AllChampionNumberAction += AllChampionNumber;
            playerPrefsManage.AllCollisionNumberAction += AllCollisionNumber;
            playerPrefsManage.AllKillNumberAction += AllKillNumber;
            playerPrefsManage.AllAddGoldNumberAction += AllAddGoldNumber;
            playerPrefsManage.AllWatchAdNumAction += AllWatchAdNums;

            // Each daily counter feeds exactly one daily task; DailyIsAfterLogInAction feeds
            // DailyLogin.
            playerPrefsManage.DailyChampionNumberAction += DailyChampionNumber;
            playerPrefsManage.DailyAddGoldNumAction += DailyAddGoldNumber;
            playerPrefsManage.DailyKillNumberAction += DailyKillNumber;
            playerPrefsManage.DailyWatchAdNumAction += DailyWatchAdNumber;
            playerPrefsManage.DailyCollisionNumberAction += DailyCollisionNumber;
            playerPrefsManage.DailyIsAfterLogInAction += DailyIsAfterLogIn;
        }


        #region 成就事件

        private void InitAchievementAllChampions()
        {
            // Listed from PinnacleKing down to GreenHand, which is the order AllChampionNumber
            // checks them in.
            achievementAllChampions = new List<TaskAndAchivevmentData.AchievementTypeEnum>
            {
                TaskAndAchivevmentData.AchievementTypeEnum.PinnacleKing,
                TaskAndAchivevmentData.AchievementTypeEnum.Topplayer,
                TaskAndAchivevmentData.AchievementTypeEnum.ProfessionalPlayer,
                TaskAndAchivevmentData.AchievementTypeEnum.Better,
                TaskAndAchivevmentData.AchievementTypeEnum.MakeaSmallDifference,
                TaskAndAchivevmentData.AchievementTypeEnum.GreenHand
            };
        }

        /// <summary>
        /// Checks the achievements in list order and stops after the first one newly completed, so
        /// one event completes at most one achievement. Example with illustrative targets 100, 50
        /// and 10 in list order and a count of 60: the 100 entry returns false, 50 completes and
        /// returns true, and 10 waits for the next event.
        /// </summary>
        private void AllChampionNumber(int i)
        {
            foreach (var achievementTypeEnum in achievementAllChampions)
            {
                if (UpdateAchievementStatus(achievementTypeEnum, i))
                {
                    return;
                }
            }
        }


        private void InitAchievementAllCollisions()
        {
            // Listed from CrashTalent down to HappyCrash, the order AllCollisionNumber checks them
            // in.
            achievementAllCollisions = new List<TaskAndAchivevmentData.AchievementTypeEnum>
            {
                TaskAndAchivevmentData.AchievementTypeEnum.CrashTalent,
                TaskAndAchivevmentData.AchievementTypeEnum.UnstoppableCrash,
                TaskAndAchivevmentData.AchievementTypeEnum.HappyCrash
            };
        }

        /// <summary>
        /// The same first-completion scan as AllChampionNumber, over the collision achievements.
        /// </summary>
        private void AllCollisionNumber(int i)
        {
            foreach (var achievementTypeEnum in achievementAllCollisions)
            {
                if (UpdateAchievementStatus(achievementTypeEnum, i))
                {
                    return;
                }
            }
        }


        private void InitAchievementAllKillNumbers()
        {
            // Listed from MassKiller down to CoolKiller, the order AllKillNumber checks them in.
            achievementAllKillNumbers = new List<TaskAndAchivevmentData.AchievementTypeEnum>
            {
                TaskAndAchivevmentData.AchievementTypeEnum.MassKiller,
                TaskAndAchivevmentData.AchievementTypeEnum.CrazyKiller,
                TaskAndAchivevmentData.AchievementTypeEnum.CoolKiller
            };
        }

        /// <summary>
        /// The same first-completion scan as AllChampionNumber, over the kill achievements.
        /// </summary>
        private void AllKillNumber(int i)
        {
            foreach (var achievementTypeEnum in achievementAllKillNumbers)
            {
                if (UpdateAchievementStatus(achievementTypeEnum, i))
                {
                    return;
                }
            }
        }


        private void InitAchievementAllAddGoldNumbers()
        {
            // Listed from PropertyTycoon down to SmallRich, the order AllAddGoldNumber checks them
            // in.
            achievementAllAddGoldNumbers = new List<TaskAndAchivevmentData.AchievementTypeEnum>
            {
                TaskAndAchivevmentData.AchievementTypeEnum.PropertyTycoon,
                TaskAndAchivevmentData.AchievementTypeEnum.RealRich,
                TaskAndAchivevmentData.AchievementTypeEnum.SmallRich
            };
        }

        /// <summary>
        /// The same first-completion scan as AllChampionNumber, over the gold achievements.
        /// </summary>
        private void AllAddGoldNumber(int i)
        {
            foreach (var achievementTypeEnum in achievementAllAddGoldNumbers)
            {
                if (UpdateAchievementStatus(achievementTypeEnum, i))
                {
                    return;
                }
            }
        }


        private void InitAchievementAllWatchAdNums()
        {
            // Listed from AddictToAds down to WatchSlowly, the order AllWatchAdNums checks them
            // in.
            achievementAllWatchAdNums = new List<TaskAndAchivevmentData.AchievementTypeEnum>
            {
                TaskAndAchivevmentData.AchievementTypeEnum.AddictToAds,
                TaskAndAchivevmentData.AchievementTypeEnum.CrazyWatch,
                TaskAndAchivevmentData.AchievementTypeEnum.WatchSlowly
            };
        }

        /// <summary>
        /// The same first-completion scan as AllChampionNumber, over the ad-watching achievements.
        /// </summary>
        private void AllWatchAdNums(int i)
        {
            foreach (var achievementTypeEnum in achievementAllWatchAdNums)
            {
                if (UpdateAchievementStatus(achievementTypeEnum, i))
                {
                    return;
                }
            }
        }


        /// <summary>
        /// Returns true only when this call newly completes the achievement; the list handlers use
        /// that to stop their scan.
        /// </summary>
        private bool UpdateAchievementStatus(TaskAndAchivevmentData.AchievementTypeEnum achievementTypeEnum,
            int completeNum)
        {
            // A saved completed flag returns false at once, so a completed achievement is never
            // shown or saved a second time.
            if (playerPrefsManage.GetAchievementCompleteStatus(achievementTypeEnum))
            {
                return false;
            }

            var achievementInfo =
                ballGameManage.TaskAndAchivevmentData.GetAchievementInfo(achievementTypeEnum);
            float targetNum = achievementInfo.targetNum;
            
            // completeNum is compared as a float, so completion needs count >= targetNum: with
            // targetNum 10, a count of 9 returns false and 10 completes.
            if (completeNum < targetNum)
            {
                return false;
            }
            
            // The panel is created and initialized before the flag is saved; if that throws, the
            // flag stays unset and a later event checks again.
            ballGameManage.CreateUIPanel<UICompleteTaskOrAchievement>(
                    BallConst.UICompleteTaskOrAchievement, true)
                .Init(achievementInfo);

            playerPrefsManage.SetAchievementCompleteStatus(achievementTypeEnum, true);
            return true;
        }


        #endregion

        #region 任务事件

        /// <summary>
        /// Each daily handler passes its counter value straight to UpdateTaskStatus for its single
        /// task and ignores the bool result.
        /// </summary>
        private void DailyChampionNumber(int i)
        {
            UpdateTaskStatus(TaskAndAchivevmentData.TaskDailyTypeEnum.YouAreTheChampion, i);
        }

        private void DailyAddGoldNumber(int i)
        {
            UpdateTaskStatus(TaskAndAchivevmentData.TaskDailyTypeEnum.GreatEarning, i);
        }

        private void DailyKillNumber(int i)
        {
            UpdateTaskStatus(TaskAndAchivevmentData.TaskDailyTypeEnum.ConstantKilling, i);
        }

        private void DailyWatchAdNumber(int i)
        {
            UpdateTaskStatus(TaskAndAchivevmentData.TaskDailyTypeEnum.WatchAds, i);
        }

        private void DailyCollisionNumber(int i)
        {
            UpdateTaskStatus(TaskAndAchivevmentData.TaskDailyTypeEnum.BangBangBang, i);
        }

        private void DailyIsAfterLogIn(int i)
        {
            UpdateTaskStatus(TaskAndAchivevmentData.TaskDailyTypeEnum.DailyLogin, i);
        }

        /// <summary>
        /// The daily counterpart of UpdateAchievementStatus: a saved completed flag or a count
        /// below targetNum returns false, and reaching the target opens the completion panel with
        /// the daily info and saves the daily completed flag.
        /// </summary>
        private bool UpdateTaskStatus(TaskAndAchivevmentData.TaskDailyTypeEnum taskDailyTypeEnum, int completeNum)
        {
            if (playerPrefsManage.GetTaskDailyCompleteStatus(taskDailyTypeEnum))
            {
                return false;
            }

            var taskDailyInfo = ballGameManage.TaskAndAchivevmentData.GetTaskDailyInfo(taskDailyTypeEnum);
            float targetNum = taskDailyInfo.targetNum;
            
            if (completeNum < targetNum)
            {
                return false;
            }
            
            ballGameManage.CreateUIPanel<UICompleteTaskOrAchievement>(
                    BallConst.UICompleteTaskOrAchievement, true)
                .Init(taskDailyInfo);

            playerPrefsManage.SetTaskDailyCompleteStatus(taskDailyTypeEnum, true);
            return true;
        }


        #endregion

        #region 获取完成量

        /// <summary>
        /// Maps every achievement to the lifetime counter that feeds it, matching the groups built
        /// in Init; any other enum value throws ArgumentOutOfRangeException naming the argument and
        /// value.
        /// </summary>
        public int GetCompleteNumber(TaskAndAchivevmentData.AchievementTypeEnum achievementTypeEnum)
        {
            switch (achievementTypeEnum)
            {
                case TaskAndAchivevmentData.AchievementTypeEnum.GreenHand:
                    return playerPrefsManage.allChampionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.MakeaSmallDifference:
                    return playerPrefsManage.allChampionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.Better:
                    return playerPrefsManage.allChampionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.ProfessionalPlayer:
                    return playerPrefsManage.allChampionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.Topplayer:
                    return playerPrefsManage.allChampionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.PinnacleKing:
                    return playerPrefsManage.allChampionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.HappyCrash:
                    return playerPrefsManage.allCollisionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.UnstoppableCrash:
                    return playerPrefsManage.allCollisionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.CrashTalent:
                    return playerPrefsManage.allCollisionNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.CoolKiller:
                    return playerPrefsManage.allKillNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.CrazyKiller:
                    return playerPrefsManage.allKillNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.MassKiller:
                    return playerPrefsManage.allKillNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.SmallRich:
                    return playerPrefsManage.allAddGoldNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.RealRich:
                    return playerPrefsManage.allAddGoldNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.PropertyTycoon:
                    return playerPrefsManage.allAddGoldNumber;
                case TaskAndAchivevmentData.AchievementTypeEnum.WatchSlowly:
                    return playerPrefsManage.allWatchAdNum;
                case TaskAndAchivevmentData.AchievementTypeEnum.CrazyWatch:
                    return playerPrefsManage.allWatchAdNum;
                case TaskAndAchivevmentData.AchievementTypeEnum.AddictToAds:
                    return playerPrefsManage.allWatchAdNum;
                default:
                    throw new ArgumentOutOfRangeException(nameof(achievementTypeEnum), achievementTypeEnum, null);
            }
        }

        /// <summary>
        /// DailyLogin reads dailyIsAfterLogIn and each other daily task reads its own daily
        /// counter; an unmapped value throws ArgumentOutOfRangeException with no details.
        /// </summary>
        public int GetCompleteNumber(TaskAndAchivevmentData.TaskDailyTypeEnum taskDailyTypeEnum)
        {
            switch (taskDailyTypeEnum)
            {
                case TaskAndAchivevmentData.TaskDailyTypeEnum.DailyLogin:
                    return playerPrefsManage.dailyIsAfterLogIn;
                case TaskAndAchivevmentData.TaskDailyTypeEnum.YouAreTheChampion:
                    return playerPrefsManage.dailyChampionNumber;
                case TaskAndAchivevmentData.TaskDailyTypeEnum.GreatEarning:
                    return playerPrefsManage.dailyAddGoldNumber;
                case TaskAndAchivevmentData.TaskDailyTypeEnum.ConstantKilling:
                    return playerPrefsManage.dailyKillNumber;
                case TaskAndAchivevmentData.TaskDailyTypeEnum.WatchAds:
                    return playerPrefsManage.dailyWatchAdNumber;
                case TaskAndAchivevmentData.TaskDailyTypeEnum.BangBangBang:
                    return playerPrefsManage.dailyCollisionNumber;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion


        #endregion

        /// <summary>
        /// Removes the same eleven handlers Init added, so the prefs events no longer call into
        /// this destroyed component; removing a handler that was never added does nothing.
        /// </summary>
        private void OnDestroy()
        {
            playerPrefsManage.AllChampionNumberAction -= AllChampionNumber;
            playerPrefsManage.AllCollisionNumberAction -= AllCollisionNumber;
            playerPrefsManage.AllKillNumberAction -= AllKillNumber;
            playerPrefsManage.AllAddGoldNumberAction -= AllAddGoldNumber;
            playerPrefsManage.AllWatchAdNumAction -= AllWatchAdNums;

            playerPrefsManage.DailyChampionNumberAction -= DailyChampionNumber;
            playerPrefsManage.DailyAddGoldNumAction -= DailyAddGoldNumber;
            playerPrefsManage.DailyKillNumberAction -= DailyKillNumber;
            playerPrefsManage.DailyWatchAdNumAction -= DailyWatchAdNumber;
            playerPrefsManage.DailyCollisionNumberAction -= DailyCollisionNumber;
            playerPrefsManage.DailyIsAfterLogInAction -= DailyIsAfterLogIn;
        }
    }
}
