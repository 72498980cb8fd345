/*
 * Persists one player's progress, currency, settings, box timers, achievement and daily-task
 * counters in Unity PlayerPrefs, exposing each value as a property or small accessor that reads
 * and writes its key directly on every access. Nothing is cached in fields, so every instance of
 * the component sees the same stored values, and a write is visible to the next read at once.
 * Several setters call protected virtual hooks (empty here) before storing, so a subclass can
 * react to or adjust a change. Others raise a per-instance event after storing. Box timers are
 * stored as formatted date strings plus a separate "True" flag per box index.
 */
using Pelvevan.Main;
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// Component whose only state lives in PlayerPrefs. The events are the only per-instance
    /// members, so handlers attached to one instance are not raised by writes made through another
    /// instance, even though the stored data is shared.
    /// </summary>
    public class BallPlayerPrefsCentre : MonoBehaviour
    {
        /// <summary>
        /// Hook that the nowSelfName getter calls when no name is stored. The base version does
        /// nothing, so without an override the getter keeps returning an empty string.
        /// </summary>
        protected virtual void InitSowSelfName() { }

        #region 全局数据
        public string nowSelfName
        {
            get
            {
                // An absent key reads back as an empty string, so a missing name and a stored
                // empty name both trigger the hook.
                if (PlayerPrefs.GetString("nowSelfName").Length == 0)
                {
                    InitSowSelfName();
                }
                // Reads the key again instead of reusing the first read, so a value written by the
                // hook is what gets returned.
                return PlayerPrefs.GetString("nowSelfName");
            }
            set
            {
                PlayerPrefs.SetString("nowSelfName", value);
            }
        }
        /// <summary>
        /// 当前地图
        /// </summary>
        public int mapOrdinaryLevel
        {
            get
            {
                // Default of 0 is returned until a value has been written. The same holds for
                // every GetInt call here that is given no explicit default.
                return PlayerPrefs.GetInt("mapOrdinaryLevel", 0);
            }
            set
            {
                PlayerPrefs.SetInt("mapOrdinaryLevel", value);
            }
        }
        /// <summary>
        /// 足球地图关卡
        /// </summary>
        public int mapPromotionLevel
        {
            get
            {
                return PlayerPrefs.GetInt("mapPromotionLevel", 0);
            }
            set
            {
                PlayerPrefs.SetInt("mapPromotionLevel", value);
            }
        }
        /// <summary>
        /// 金币地图关卡
        /// </summary>
        public int mapAwardLevel
        {
            get
            {
                return PlayerPrefs.GetInt("mapAwardLevel", 0);
            }
            set
            {
                PlayerPrefs.SetInt("mapAwardLevel", value);
            }
        }
        /// <summary>
        /// 排位赛已完成的数量
        /// </summary>
        public int danGradingReplaceNum
        {
            get
            {
                // When the key is absent, the getter returns 1001000. highestDanGradingReplaceNum
                // uses the same default, so the two agree until something is written.
                return PlayerPrefs.GetInt("DanGradingReplaceNum", 1001000);
            }
            set
            {
                // Keeps the Highest key as a running maximum of every value written here. For
                // example, with highest at 7, writing 9 raises it to 9, and then writing 3 lowers
                // only the current count and leaves highest at 9. This setter never lowers the
                // highest value.
                if (value > highestDanGradingReplaceNum)
                {
                    highestDanGradingReplaceNum = value;
                }
                PlayerPrefs.SetInt("DanGradingReplaceNum", value);
            }
        }
        /// <summary>
        /// 排位赛已完成的数量(中途不重置)
        /// </summary>
        public int highestDanGradingReplaceNum
        {
            get
            {
                return PlayerPrefs.GetInt("HighestDanGradingReplaceNum", 1001000);
            }
            set
            {
                PlayerPrefs.SetInt("HighestDanGradingReplaceNum", value);
            }
        }
        /// <summary>
        /// 段位奖励领取ID
        /// </summary>
        public int stateID
        {
            get
            {
                // Reads 0 when nothing has been stored.
                return PlayerPrefs.GetInt("StateID");
            }
            set
            {
                PlayerPrefs.SetInt("StateID", value);
            }
        }
        /// <summary>
        /// 是否播放过晋级动画
        /// </summary>
        public bool isPlayedPromotedAnim
        {
            get
            {
                // Booleans are stored as the strings produced by bool.ToString, "True" or "False".
                // A missing key reads as an empty string and so as false. The key spelling differs
                // from the property name and must stay as written, or saved state is lost.
                return PlayerPrefs.GetString("isPlayPromotedAnim") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isPlayPromotedAnim", value.ToString());
            }
        }
        /// <summary>
        /// 现在使用的球
        /// </summary>
        protected string nowPerson
        {
            get
            {
                // Empty string until a value is set. No parsing is applied here; the format of
                // these selection and ownership strings is up to the callers.
                return PlayerPrefs.GetString("nowPerson");
            }
            set
            {
                PlayerPrefs.SetString("nowPerson", value);
            }
        }
        /// <summary>
        /// 现在使用的车
        /// </summary>
        protected string nowCar
        {
            get
            {
                return PlayerPrefs.GetString("nowCar");
            }
            set
            {
                PlayerPrefs.SetString("nowCar", value);
            }
        }
        /// <summary>
        /// 现在使用的尾巴
        /// </summary>
        protected string nowTail
        {
            get
            {
                return PlayerPrefs.GetString("nowTail");
            }
            set
            {
                PlayerPrefs.SetString("nowTail", value);
            }
        }
        /// <summary>
        /// 球拥有的球
        /// </summary>
        protected string ownPerson
        {
            get
            {
                return PlayerPrefs.GetString("ownPerson");
            }
            set
            {
                PlayerPrefs.SetString("ownPerson", value);
            }
        }
        /// <summary>
        /// 球拥有的车
        /// </summary>
        protected string ownCar
        {
            get
            {
                return PlayerPrefs.GetString("ownCar");
            }
            set
            {
                PlayerPrefs.SetString("ownCar", value);
            }
        }
        /// <summary>
        /// 球拥有的尾巴
        /// </summary>
        protected string ownTail
        {
            get
            {
                return PlayerPrefs.GetString("ownTail");
            }
            set
            {
                PlayerPrefs.SetString("ownTail", value);
            }
        }

        /// <summary>
        /// Raised by the onlineAwardGold setter after the new value is stored, carrying that value.
        /// </summary>
        public event Action<int> OnlineChangeAwardGoldAction;

        /// <summary>
        /// 玩家在线奖励每分钟给的金额
        /// </summary>
        public int onlineAwardGold
        {
            get
            {
                return PlayerPrefs.GetInt("onlineAwardGold");
            }
            set
            {
                // Stored before the event fires, so a handler that reads onlineAwardGold already
                // sees the new amount.
                PlayerPrefs.SetInt("onlineAwardGold", value);
                if (OnlineChangeAwardGoldAction != null)
                {
                    OnlineChangeAwardGoldAction(value);
                }
            }
        }
        /// <summary>
        /// 金币强化 等级
        /// </summary>
        public int selfGoldUpgradeLevel
        {
            get
            {
                return PlayerPrefs.GetInt("selfGoldUpgradeLevel");
            }
            set
            {
                PlayerPrefs.SetInt("selfGoldUpgradeLevel", value);
            }
        }
        /// <summary>
        /// 力量强化 等级
        /// </summary>
        public int selfForceUpgradeLevel
        {
            get
            {
                return PlayerPrefs.GetInt("selfForceUpgradeLevel");
            }
            set
            {
                PlayerPrefs.SetInt("selfForceUpgradeLevel", value);
            }
        }
        /// <summary>
        /// 稳定强化 等级
        /// </summary>
        public int selfStabilizationUpgradeLevel
        {
            get
            {
                return PlayerPrefs.GetInt("selfStabilizationUpgradeLevel");
            }
            set
            {
                PlayerPrefs.SetInt("selfStabilizationUpgradeLevel", value);
            }
        }
        /// <summary>
        /// 速度强化 等级
        /// </summary>
        public int selfSpeedUpgradeLevel
        {
            get
            {
                return PlayerPrefs.GetInt("selfSpeedUpgradeLevel");
            }
            set
            {
                PlayerPrefs.SetInt("selfSpeedUpgradeLevel", value);
            }
        }
        /// <summary>
        /// 力量强化 碎片数量
        /// </summary>
        public int selfForceDebris
        {
            get
            {
                return PlayerPrefs.GetInt("selfForceDebris");
            }
            set
            {
                PlayerPrefs.SetInt("selfForceDebris", value);
            }
        }
        /// <summary>
        /// 稳定强化 碎片数量
        /// </summary>
        public int selfStabilizationDebris
        {
            get
            {
                return PlayerPrefs.GetInt("selfStabilizationDebris");
            }
            set
            {
                PlayerPrefs.SetInt("selfStabilizationDebris", value);
            }
        }
        /// <summary>
        /// 速度强化 碎片数量
        /// </summary>
        public int selfSpeedDebris
        {
            get
            {
                return PlayerPrefs.GetInt("selfSpeedDebris");
            }
            set
            {
                PlayerPrefs.SetInt("selfSpeedDebris", value);
            }
        }
        /// <summary>
        /// 账号最后一次离线时间
        /// </summary>
        public string offLineAwardGoldTime
        {
            get
            {
                // When nothing is stored, the getter returns the current time in current-culture
                // format without saving it, so repeated reads before the first write give
                // different results.
                return PlayerPrefs.GetString("offLineAwardGoldTime", DateTime.Now.ToString());
            }
            set
            {
                PlayerPrefs.SetString("offLineAwardGoldTime", value);
            }
        }
        /// <summary>
        /// 用于检测的排名数据  以及首页胜利版显示的名次信息数据  主要用来在拿到第一名时做系统提示 暂时给到玩家
        /// </summary>
        public string rankingData
        {
            get
            {
                return PlayerPrefs.GetString("rankingData");
            }
            set
            {
                PlayerPrefs.SetString("rankingData", value);
            }
        }
        /// <summary>
        /// 进行排位赛(个人赛,世界赛)
        /// </summary>
        public int gameStartNum
        {
            get
            {
                return PlayerPrefs.GetInt("GameStartNum");
            }
            set
            {
                PlayerPrefs.SetInt("GameStartNum", value);
            }
        }

        /// <summary>
        /// 记录上一次每日任务的时间，跨天刷新每日任务状态
        /// </summary>
        protected string dailyTaskTime
        {
            get
            {
                // Defaults to DateTime.MinValue formatted with the invariant culture, so a
                // never-set value parses back as the earliest date and any later date compares as
                // after it.
                return PlayerPrefs.GetString("dailyTaskTime", DateTime.MinValue.ToString(CultureInfo.InvariantCulture));
            }
            set
            {
                PlayerPrefs.SetString("dailyTaskTime", value);
            }
        }
        #endregion

        #region 设置数据
        /// <summary>
        /// 震动是否开启
        /// </summary>
        public bool isOnShake
        {
            get
            {
                // Settings default to "True", so sound, shake and music read as on until the
                // player turns them off. Only the exact string "True" counts as on.
                return PlayerPrefs.GetString("isOnShake", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isOnShake", value.ToString());
            }
        }
        /// <summary>
        /// 音效是否开启
        /// </summary>
        public bool isOnSound
        {
            get
            {
                return PlayerPrefs.GetString("isOnSound", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isOnSound", value.ToString());
            }
        }
        /// <summary>
        /// 背景音效是否开启
        /// </summary>
        public bool isOnBgm
        {
            get
            {
                return PlayerPrefs.GetString("isOnBgm", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isOnBgm", value.ToString());
            }
        }
        #endregion

        #region 独立界面数据
        /// <summary>
        /// 免费盒子获取时间
        /// </summary>
        public DateTime freeBoxGetTime
        {
            get
            {
                // An absent or empty key gives the overridable UpdateFreeBoxGetTime a chance to
                // write an initial time before parsing.
                if (PlayerPrefs.GetString("freeBoxGetTime").Length == 0)
                {
                    UpdateFreeBoxGetTime();
                }
                // Parses with the invariant culture to match the setter's format. If the hook
                // leaves the key empty, DateTime.Parse receives an empty string and throws
                // FormatException.
                return DateTime.Parse(PlayerPrefs.GetString("freeBoxGetTime"), CultureInfo.InvariantCulture);
            }
            protected set
            {
                // The setter is protected, so only this class or a subclass can move the free box
                // time; readers elsewhere get a parsed DateTime.
                PlayerPrefs.SetString("freeBoxGetTime", value.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Empty in the base class. Called from the freeBoxGetTime getter when no time is stored.
        /// </summary>
        public virtual void UpdateFreeBoxGetTime() { }

        /// <summary>
        /// 七天奖励白银盒子获得时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetSilverBoxGetTime(int boxIndex)
        {
            // Parsed with the current culture, matching UpdateSilverBoxGetTime, which formats with
            // the current culture too. Before a countdown starts or after CleanSilverBoxGetTime,
            // the key is empty and Parse throws FormatException.
            return DateTime.Parse(PlayerPrefs.GetString(string.Format("silverBoxGetTime{0}", boxIndex)));
        }
        private void UpdateSilverBoxGetTime(int boxIndex)
        {
            // Stores the moment the box becomes available, not when it was started. For example, a
            // boxCDTime of 30 started at 12:00 gives 12:30. The CD value is read from the silver
            // box attributes on every call.
            PlayerPrefs.SetString(string.Format("silverBoxGetTime{0}", boxIndex),
                DateTime.Now.AddMinutes(ballGameManage.boxData.singleSilverBoxAttributes.boxCDTime).ToString());
        }
        protected void CleanSilverBoxGetTime(int boxIndex)
        {
            // Deletes the time and the flag together, so afterwards GetSilverBoxIsCountDown
            // returns false and GetSilverBoxGetTime has nothing to parse.
            PlayerPrefs.DeleteKey(string.Format("silverBoxGetTime{0}", boxIndex));
            PlayerPrefs.DeleteKey(string.Format("silverBoxIsCountDown{0}", boxIndex));
        }
        public bool GetSilverBoxIsCountDown(int boxIndex)
        {
            // True only after StartSilverBoxCountDown has run and before CleanSilverBoxGetTime. A
            // missing key reads as an empty string and so as false.
            return PlayerPrefs.GetString(string.Format("silverBoxIsCountDown{0}", boxIndex)) == "True";
        }
        /// <summary>
        /// 开始倒计时
        /// </summary>
        /// <param name="boxIndex"></param>
        public void StartSilverBoxCountDown(int boxIndex)
        {
            // The end time is written before the flag. A reader that sees the flag as "True" can
            // therefore rely on the time key already holding a value.
            UpdateSilverBoxGetTime(boxIndex);
            PlayerPrefs.SetString(string.Format("silverBoxIsCountDown{0}", boxIndex), "True");
        }

        /// <summary>
        /// 七天奖励黄金盒子获得时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetGoldBoxGetTime(int boxIndex)
        {
            // The gold box time uses the invariant culture on both write and read, unlike the
            // silver box. The gold keys are still written and read as a matching pair.
            return DateTime.Parse(PlayerPrefs.GetString(string.Format("goldBoxGetTime{0}", boxIndex)), CultureInfo.InvariantCulture);
        }
        private void UpdateGoldBoxGetTime(int boxIndex)
        {
            // End time equals now plus the gold box boxCDTime in minutes, looked up through
            // ballGameManage at the moment the countdown starts.
            PlayerPrefs.SetString(string.Format("goldBoxGetTime{0}", boxIndex),
                DateTime.Now.AddMinutes(ballGameManage.boxData.singleGoldBoxAttributes.boxCDTime).ToString(CultureInfo.InvariantCulture));
        }
        protected void CleanGoldBoxGetTime(int boxIndex)
        {
            PlayerPrefs.DeleteKey(string.Format("goldBoxGetTime{0}", boxIndex));
            // Removes both the gold time and the gold flag for this index, so the index reads as
            // not counting down.
            PlayerPrefs.DeleteKey(string.Format("goldBoxIsCountDown{0}", boxIndex));
        }
        public bool GetGoldBoxIsCountDown(int boxIndex)
        {
            return PlayerPrefs.GetString(string.Format("goldBoxIsCountDown{0}", boxIndex)) == "True";
        }
        /// <summary>
        /// 开始倒计时
        /// </summary>
        /// <param name="boxIndex"></param>
        public void StartGoldBoxCountDown(int boxIndex)
        {
            // Same order as the silver box: the time first, then the "True" flag for this index.
            UpdateGoldBoxGetTime(boxIndex);
            PlayerPrefs.SetString(string.Format("goldBoxIsCountDown{0}", boxIndex), "True");
        }

        /// <summary>
        /// 七天奖励钻石盒子获得时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetDiamondBoxGetTime(int boxIndex)
        {
            // Diamond box time is parsed with the invariant culture, matching
            // UpdateDiamondBoxGetTime. A never-started or cleaned index throws on Parse.
            return DateTime.Parse(PlayerPrefs.GetString(string.Format("diamondBoxGetTime{0}", boxIndex)), CultureInfo.InvariantCulture);
        }
        private void UpdateDiamondBoxGetTime(int boxIndex)
        {
            // Uses the diamond box attributes' boxCDTime as minutes added to the current local
            // time.
            PlayerPrefs.SetString(string.Format("diamondBoxGetTime{0}", boxIndex),
                DateTime.Now.AddMinutes(ballGameManage.boxData.singleDiamondBoxAttributes.boxCDTime).ToString(CultureInfo.InvariantCulture));
        }
        protected void CleanDiamondBoxGetTime(int boxIndex)
        {
            PlayerPrefs.DeleteKey(string.Format("diamondBoxGetTime{0}", boxIndex));
            // Clearing the diamond box deletes both of its keys, so its flag reads false again.
            PlayerPrefs.DeleteKey(string.Format("diamondBoxIsCountDown{0}", boxIndex));
        }
        public bool GetDiamondBoxIsCountDown(int boxIndex)
        {
            return PlayerPrefs.GetString(string.Format("diamondBoxIsCountDown{0}", boxIndex)) == "True";
        }
        /// <summary>
        /// 开始倒计时
        /// </summary>
        /// <param name="boxIndex"></param>
        public void StartDiamondBoxCountDown(int boxIndex)
        {
            // The time is written before the flag, as for the other box kinds.
            UpdateDiamondBoxGetTime(boxIndex);
            PlayerPrefs.SetString(string.Format("diamondBoxIsCountDown{0}", boxIndex), "True");
        }

        /// <summary>
        /// 碎片盒子的领取时间
        /// </summary>
        public string debrisBoxGetTime
        {
            get
            {
                // A missing key yields the current time in invariant format without storing it.
                // Callers therefore see "now" until a subclass sets the time through the protected
                // setter.
                return PlayerPrefs.GetString("debrisBoxGetTime", DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }
            protected set
            {
                PlayerPrefs.SetString("debrisBoxGetTime", value);
            }
        }
        #endregion

        #region 引导界面数据
        /// <summary>
        /// 是否显示设置提醒
        /// </summary>
        public bool isShowSettingRemindMake
        {
            get
            {
                // Reminders default to shown ("True") until explicitly set to false.
                return PlayerPrefs.GetString("isShowSettingRemindMake", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isShowSettingRemindMake", value.ToString());
            }
        }
        /// <summary>
        /// 是否显示排行榜提醒
        /// </summary>
        public bool isShowRankingRemindMake
        {
            get
            {
                return PlayerPrefs.GetString("isShowRankingRemindMake", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isShowRankingRemindMake", value.ToString());
            }
        }
        #endregion
        #region 游戏对战数据
        /// <summary>
        /// 进行游戏的总场次
        /// </summary>
        public int gameStartsNumber
        {
            get
            {
                // Stored under "GamesNumber", a different key from the one gameStartNum uses
                // ("GameStartNum"), so the two counters are independent.
                return PlayerPrefs.GetInt("GamesNumber");
            }
            set
            {
                PlayerPrefs.SetInt("GamesNumber", value);
            }
        }
        /// <summary>
        /// 赢得游戏的场次
        /// </summary>
        public int gameVictoriesNumber
        {
            get
            {
                return PlayerPrefs.GetInt("gameVictoriesNumber");
            }
            set
            {
                PlayerPrefs.SetInt("gameVictoriesNumber", value);
            }
        }
        /// <summary>
        /// 玩家额外的力量
        /// </summary>
        public int playerAdditionalForce
        {
            get
            {
                // Reads 10 when nothing has been stored yet.
                return PlayerPrefs.GetInt("PlayerAdditionalForce", 10);
            }
            set
            {
                // The hook receives the value by reference before it is stored, so an override can
                // change what gets persisted. For example, it could raise an incoming 12 to 15,
                // and 15 would be saved. The base hook leaves the value unchanged.
                PlayerAdditionalForce(ref value);
                PlayerPrefs.SetInt("PlayerAdditionalForce", value);
            }
        }
        /// <summary>
        /// 玩家额外力量额外计算某些值
        /// </summary>
        /// <param name="value"></param>
        protected virtual void PlayerAdditionalForce(ref int value)  { }
        /// <summary>
        /// 连胜数
        /// </summary>
        public int continuousWin
        {
            get
            {
                return PlayerPrefs.GetInt("ContinuousWin");
            }
            set
            {
                // The hook runs before the new count is stored, so inside it continuousWin still
                // returns the previous count while the parameter holds the new one.
                ContinuousWinForceChanges(value);
                PlayerPrefs.SetInt("ContinuousWin", value);
            }
        }
        /// <summary>
        /// 连胜数 change 时让力量发生改变
        /// </summary>
        /// <param name="value"></param>
        protected virtual void ContinuousWinForceChanges(int value)  { }
        /// <summary>
        /// 连败数
        /// </summary>
        public int continuousLose
        {
            get
            {
                return PlayerPrefs.GetInt("ContinuousLose");
            }
            set
            {
                // Same order as for wins: the hook sees the new count as its argument while the
                // stored value is still the old one.
                ContinuousLoseForceChanges(value);
                PlayerPrefs.SetInt("ContinuousLose", value);
            }
        }
        /// <summary>
        /// 连败数 change 时让力量发生改变
        /// </summary>
        /// <param name="value"></param>
        protected virtual void ContinuousLoseForceChanges(int value)  { }
        /// <summary>
        /// 金币
        /// </summary>
        public int Gold
        {
            get
            {
                return PlayerPrefs.GetInt("ballGold");
            }
            set
            {
                // Called before the write, so the Gold getter here still returns the old balance.
                // For example, going from 100 to 150 calls GoldChange(150, 100). Moving the SetInt
                // above this call would pass the new value twice.
                GoldChange(value, Gold);
                PlayerPrefs.SetInt("ballGold", value);
                // Raised after the store with the new balance. It fires even when the value is
                // unchanged.
                if (GoldChangeAction != null)
                {
                    GoldChangeAction(value);
                }
            }
        }
        protected virtual void GoldChange(int newGold, int lastGold)  { }

        public event Action<int> GoldChangeAction;

        /// <summary>
        /// 钻石
        /// </summary>
        public int Diamond
        {
            get
            {
                return PlayerPrefs.GetInt("ballDiamond");
            }
            set
            {
                // Same ordering as Gold: the hook gets the new value and the still-stored previous
                // value, then the store, then the event.
                DiamondChange(value, Diamond);
                PlayerPrefs.SetInt("ballDiamond", value);
                if (DiamondChangeAction != null)
                {
                    DiamondChangeAction(value);
                }
            }
        }
        protected virtual void DiamondChange(int newDiamond, int lastDiamond)  { }
        public event Action<int> DiamondChangeAction;
        /// <summary>
        /// 是否播放过碎片商城强制要求的引导
        /// </summary>
        public bool isPlayedCompulsoryDebrisShopGuidance
        {
            get
            {
                // Defaults to "True", so this guidance reads as already played until it is
                // explicitly set to false.
                return PlayerPrefs.GetString("isPlayedCompulsoryDebrisShopGuidance", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isPlayedCompulsoryDebrisShopGuidance", value.ToString());
            }
        }
        /// <summary>
        /// 碎片盒子是否已被打开了
        /// </summary>
        public bool isOpenedDebris
        {
            get
            {
                return PlayerPrefs.GetString("isOpenedDebris", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isOpenedDebris", value.ToString());
            }
        }
        /// <summary>
        /// 是否显示奖励盒子显示数量位置
        /// </summary>
        public bool isShowAwardBoxLocation
        {
            get
            {
                return PlayerPrefs.GetString("isShowAwardBoxLocation", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isShowAwardBoxLocation", value.ToString());
            }
        }
        /// <summary>
        /// 是否播放过解锁盒子强制要求的引导
        /// </summary>
        public bool isPlayedCompulsoryUnlockedBoxGuidance
        {
            get
            {
                return PlayerPrefs.GetString("isPlayedCompulsoryUnlockedBoxGuidance", "True") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isPlayedCompulsoryUnlockedBoxGuidance", value.ToString());
            }
        }
        /// <summary>
        /// 是否显示过解锁比赛
        /// </summary>
        public bool isShowedUnlockedCompetition
        {
            get
            {
                // No default is given here, so this flag reads as false until written.
                return PlayerPrefs.GetString("isShowedUnlockedCompetition") == "True";
            }
            set
            {
                PlayerPrefs.SetString("isShowedUnlockedCompetition", value.ToString());
            }
        }
        #endregion

        #region 成就任务相关数据

        #region 成就相关数据
        /// <summary>
        /// 获取成就任务的领取状态  这里没有保存相应枚举类型的值，因为枚举类型的增加很可能导致后续需要增加枚举值，需要保持原位以免顺序变化影响到已经记录好的信息。
        /// </summary>
        /// <param name="achievementTypeEnum"></param>
        /// <returns></returns>
        public bool GetAchievementGetStatus(TaskAndAchivevmentData.AchievementTypeEnum achievementTypeEnum)
        {
            // The key is built from the enum member's name plus "IsGet". Renaming a member
            // therefore orphans its saved state, while adding or reordering members does not. A
            // name shared with a TaskDailyTypeEnum member maps to the same key as that daily task.
            return PlayerPrefs.GetString(achievementTypeEnum + "IsGet") == "True";
        }
        /// <summary>
        /// 设置成就任务的领取状态
        /// </summary>
        /// <param name="achievementTypeEnum"></param>
        /// <returns></returns>
        public void SetAchievementGetStatus(TaskAndAchivevmentData.AchievementTypeEnum achievementTypeEnum, bool IsGet)
        {
            PlayerPrefs.SetString(achievementTypeEnum + "IsGet", IsGet.ToString());
        }

        /// <summary>
        /// 获取成就任务的完成状态
        /// </summary>
        /// <param name="achievementTypeEnum"></param>
        /// <returns></returns>
        public bool GetAchievementCompleteStatus(TaskAndAchivevmentData.AchievementTypeEnum achievementTypeEnum)
        {
            // Completion uses a separate "IsComplete" suffix, so a task can be complete and not
            // yet claimed. The claimed and completed states are tracked independently.
            return PlayerPrefs.GetString(achievementTypeEnum + "IsComplete") == "True";
        }
        /// <summary>
        /// 设置成就任务的完成状态
        /// </summary>
        /// <param name="achievementTypeEnum"></param>
        /// <returns></returns>
        public void SetAchievementCompleteStatus(TaskAndAchivevmentData.AchievementTypeEnum achievementTypeEnum, bool IsComplete)
        {
            PlayerPrefs.SetString(achievementTypeEnum + "IsComplete", IsComplete.ToString());
        }
        #endregion

        #region 任务相关数据
        /// <summary>
        /// 获取任务的领取状态
        /// </summary>
        /// <param name="taskDailyTypeEnum"></param>
        /// <returns></returns>
        public bool GetTaskDailyGetStatus(TaskAndAchivevmentData.TaskDailyTypeEnum taskDailyTypeEnum)
        {
            // Same key scheme as achievements: the daily task's enum name plus "IsGet". Absent
            // keys read as not claimed.
            return PlayerPrefs.GetString(taskDailyTypeEnum + "IsGet") == "True";
        }
        /// <summary>
        /// 设置任务的领取状态
        /// </summary>
        /// <param name="taskDailyTypeEnum"></param>
        /// <returns></returns>
        public void SetTaskDailyGetStatus(TaskAndAchivevmentData.TaskDailyTypeEnum taskDailyTypeEnum, bool IsGet)
        {
            PlayerPrefs.SetString(taskDailyTypeEnum + "IsGet", IsGet.ToString());
        }
        /// <summary>
        /// 获取任务的完成状态
        /// </summary>
        /// <param name="taskDailyTypeEnum"></param>
        /// <returns></returns>
        public bool GetTaskDailyCompleteStatus(TaskAndAchivevmentData.TaskDailyTypeEnum taskDailyTypeEnum)
        {
            // Unset completion reads as false, since only the exact string "True" counts as
            // complete.
            return PlayerPrefs.GetString(taskDailyTypeEnum + "IsComplete") == "True";
        }
        /// <summary>
        /// 设置任务的完成状态
        /// </summary>
        /// <param name="taskDailyTypeEnum"></param>
        /// <returns></returns>
        public void SetTaskDailyCompleteStatus(TaskAndAchivevmentData.TaskDailyTypeEnum taskDailyTypeEnum, bool IsComplete)
        {
            PlayerPrefs.SetString(taskDailyTypeEnum + "IsComplete", IsComplete.ToString());
        }
        #endregion

        /// <summary>
        /// 全冠军次数
        /// </summary>
        public int allChampionNumber
        {
            get
            {
                return PlayerPrefs.GetInt("allChampionNumber");
            }
            set
            {
                PlayerPrefs.SetInt("allChampionNumber", value);
                if (AllChampionNumberAction != null)
                {
                    // The event argument is read back from PlayerPrefs rather than taken from
                    // value. It equals the value just stored, so handlers get the persisted count.
                    AllChampionNumberAction(allChampionNumber);
                }
            }
        }
        public event Action<int> AllChampionNumberAction;
        /// <summary>
        /// 全碰撞次数
        /// </summary>
        public int allCollisionNumber
        {
            get
            {
                return PlayerPrefs.GetInt("allCollisionNumber");
            }
            set
            {
                PlayerPrefs.SetInt("allCollisionNumber", value);
                if (AllCollisionNumberAction != null)
                {
                    AllCollisionNumberAction(allCollisionNumber);
                }
            }
        }
        public event Action<int> AllCollisionNumberAction;
        /// <summary>
        /// 全击杀次数
        /// </summary>
        public int allKillNumber
        {
            get
            {
                return PlayerPrefs.GetInt("allKillNumber");
            }
            set
            {
                PlayerPrefs.SetInt("allKillNumber", value);
                if (AllKillNumberAction != null)
                {
                    AllKillNumberAction(allKillNumber);
                }
            }
        }
        public event Action<int> AllKillNumberAction;
        /// <summary>
        /// 金币总获取次数
        /// </summary>
        public int allAddGoldNumber
        {
            get
            {
                return PlayerPrefs.GetInt("allAddGoldNumber");
            }
            set
            {
                PlayerPrefs.SetInt("allAddGoldNumber", value);
                if (AllAddGoldNumberAction != null)
                {
                    AllAddGoldNumberAction(allAddGoldNumber);
                }
            }
        }
        public event Action<int> AllAddGoldNumberAction;
        /// <summary>
        /// 广告总观看次数
        /// </summary>
        public int allWatchAdNum
        {
            get
            {
                return PlayerPrefs.GetInt("allWatchAdNum");
            }
            set
            {
                PlayerPrefs.SetInt("allWatchAdNum", value);
                if (AllWatchAdNumAction != null)
                {
                    AllWatchAdNumAction(allWatchAdNum);
                }
            }
        }
        public event Action<int> AllWatchAdNumAction;
        #region 每日任务相关
        /// <summary>
        /// 每日冠军次数
        /// </summary>
        public int dailyChampionNumber
        {
            get
            {
                return PlayerPrefs.GetInt("dailyChampionNumber");
            }
            set
            {
                PlayerPrefs.SetInt("dailyChampionNumber", value);
                if (DailyChampionNumberAction != null)
                {
                    DailyChampionNumberAction(dailyChampionNumber);
                }
            }
        }
        public event Action<int> DailyChampionNumberAction;
        /// <summary>
        /// 每日是否已经登录
        /// </summary>
        public int dailyIsAfterLogIn
        {
            get
            {
                // Stored as an int rather than a bool string; 0 is returned until it is written.
                return PlayerPrefs.GetInt("dailyIsAfterLogIn");
            }
            set
            {
                PlayerPrefs.SetInt("dailyIsAfterLogIn", value);
                if (DailyIsAfterLogInAction != null)
                {
                    DailyIsAfterLogInAction(dailyIsAfterLogIn);
                }
            }
        }
        public event Action<int> DailyIsAfterLogInAction;
        /// <summary>
        /// 每日金币总获取次数
        /// </summary>
        public int dailyAddGoldNumber
        {
            get
            {
                return PlayerPrefs.GetInt("dailyAddGoldNumber");
            }
            set
            {
                PlayerPrefs.SetInt("dailyAddGoldNumber", value);
                if (DailyAddGoldNumAction != null)
                {
                    DailyAddGoldNumAction(dailyAddGoldNumber);
                }
            }
        }
        public event Action<int> DailyAddGoldNumAction;
        /// <summary>
        /// 每日击杀次数
        /// </summary>
        public int dailyKillNumber
        {
            get
            {
                return PlayerPrefs.GetInt("dailyKillNumber");
            }
            set
            {
                PlayerPrefs.SetInt("dailyKillNumber", value);
                if (DailyKillNumberAction != null)
                {
                    DailyKillNumberAction(dailyKillNumber);
                }
            }
        }
        public event Action<int> DailyKillNumberAction;
        /// <summary>
        /// 每日碰撞次数
        /// </summary>
        public int dailyCollisionNumber
        {
            get
            {
                return PlayerPrefs.GetInt("dailyCollisionNumber");
            }
            set
            {
                PlayerPrefs.SetInt("dailyCollisionNumber", value);
                if (DailyCollisionNumberAction != null)
                {
                    DailyCollisionNumberAction(dailyCollisionNumber);
                }
            }
        }
        public event Action<int> DailyCollisionNumberAction;
        /// <summary>
        /// 每日青看广告的次数
        /// </summary>
        public int dailyWatchAdNumber
        {
            get
            {
                return PlayerPrefs.GetInt("dailyWatchAdNumber");
            }
            set
            {
                PlayerPrefs.SetInt("dailyWatchAdNumber", value);
                if (DailyWatchAdNumAction != null)
                {
                    DailyWatchAdNumAction(dailyWatchAdNumber);
                }
            }
        }
        public event Action<int> DailyWatchAdNumAction;
        /// <summary>
        /// 每日获得免费盒子的次数
        /// </summary>
        public int dailyOpenFreeBoxNumber
        {
            get
            {
                return PlayerPrefs.GetInt("dailyOpenFreeBoxNumber");
            }
            set
            {
                PlayerPrefs.SetInt("dailyOpenFreeBoxNumber", value);
                if (DailyOpenFreeBoxNumberAction != null)
                {
                    DailyOpenFreeBoxNumberAction(dailyOpenFreeBoxNumber);
                }
            }
        }
        public event Action<int> DailyOpenFreeBoxNumberAction;
        /// <summary>
        /// 每日游戏开始的次数
        /// </summary>
        public int dailyGameStartsNumber
        {
            get
            {
                return PlayerPrefs.GetInt("dailyGameStartsNumber");
            }
            set
            {
                // Unlike the other daily counters, this setter raises no event, so listeners learn
                // of changes only by reading the property.
                PlayerPrefs.SetInt("dailyGameStartsNumber", value);

            }
        }
        #endregion
        #endregion

        #region 依赖于附属模块的数据
        private BallGameManage ballGameManage
        {
            get
            {
                // Looked up on every access rather than cached. Each box countdown start therefore
                // reads the current BallGameManage and its box data from the DataCenter entry
                // under BallConst.key.
                return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
            }
        }
        #endregion

        #region 奖励盒子内储存数据
        /// <summary>
        /// 奖励盒子随机数据保存 奖励盒子每一个都是一个存储
        /// </summary>
        /// <param name="boxIndex"></param>
        protected void SaveAwardBox(int boxIndex, string data)
        {
            // One key per box index, "AwardBox" followed by the index. Saving again to the same
            // index overwrites the earlier data.
            PlayerPrefs.SetString(string.Format("AwardBox{0}", boxIndex), data);
        }
        /// <summary>
        /// 读取奖励盒子内储存的随机数据 用于刷新显示
        /// </summary>
        /// <param name="boxIndex"></param>
        public string ReadAwardBox(int boxIndex)
        {
            // Returns an empty string for an index that has never been saved. The string is
            // returned exactly as stored, with no parsing here.
            return PlayerPrefs.GetString(string.Format("AwardBox{0}", boxIndex));
        }
        #endregion
    }
}
