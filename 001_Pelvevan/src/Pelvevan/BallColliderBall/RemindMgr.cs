/*
 * Keeps reminder markers on hall buttons in step with player data. Start grabs the
 * MultifunctionBtnMgr and, once a game has been started, refreshes the skin, sign-in, ranking,
 * setting and task markers and parses the debris box time. Update recomputes the refit-upgrade
 * marker every frame. ShowRemindMake builds markers lazily and caches them in remindDict, keyed by
 * the target button, so later show and hide calls toggle existing objects. Some targets also mark
 * the multifunction button that groups them, and that extra marker belongs to the target's entry.
 */
using System;
using System.Collections.Generic;
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 提示标志管理
    /// </summary>
    public class RemindMgr : MonoBehaviour
    {
        #region 生命周期
        /// <summary>
        /// Holds the setting, sign-in and task buttons, plus the multifunction button their markers
        /// also appear on.
        /// </summary>
        private MultifunctionBtnMgr multifunctionBtnMgr;
        /// <summary>
        /// Parsed once from the stored string and read every frame by UpdateRefitUpgradeBtnMark; if
        /// Start returned early it stays DateTime.MinValue, which always passes the time check.
        /// </summary>
        DateTime debrisBoxGetTime;
        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        private BallPlayerPrefsManage playerPrefsManage => ballGameManage.playerPrefsManage;
        void Start()
        {
            // Fetched before the early return, so the public Update methods that use it still work
            // when the initial refresh is skipped.
            multifunctionBtnMgr = ballGameManage.uiBallHall.GetComponentInChildren<MultifunctionBtnMgr>();
            // No game started yet: skip the initial marker refresh; Update still runs every frame.
            if (playerPrefsManage.gameStartsNumber == 0) return;
            UpdateSkinBtnMark();
            UpdateSignInBtnMark();
            UpdateRankingBtnMark();
            UpdateSettingBtnMark();
            UpdateTaskBtnMark();
            UpdateDebrisBoxGetTime();
        }
        void Update()
        {
            // Runs every frame; the isShowRefitUpgradeBtnMark setter ignores unchanged values, so
            // markers are only created or toggled when the result changes.
            UpdateRefitUpgradeBtnMark();
        }
        #endregion
        #region 方法

        /// <summary>
        /// Last value applied to the refit-upgrade marker; it starts false, matching a marker that
        /// does not exist yet.
        /// </summary>
        private bool _isShowRefitUpgradeBtnMark;
        /// <summary>
        /// 是否显示改装升级按钮的标记
        /// </summary>
        bool isShowRefitUpgradeBtnMark
        {
            set
            {
                // Same value as before: nothing to do, which keeps the per-frame call cheap.
                if (value == _isShowRefitUpgradeBtnMark) return;
                var targetObj = ballGameManage.uiBallHall.refitUpgradeBtn.gameObject;
                if (value)
                {
                    // The first true creates the marker on the refit button's top-left corner;
                    // there is no subjoin object, so the second direction is unused.
                    ShowRemindMake(targetObj, RemindDirectionEnum.TopLeft, null, RemindDirectionEnum.TopRight);
                }
                else
                {
                    HideRemindMake(targetObj);
                }
                _isShowRefitUpgradeBtnMark = value;
            }
        }

        public void UpdateDebrisBoxGetTime()
        {
            // Invariant culture, so the stored string must be in an invariant-culture format, or
            // DateTime.Parse throws FormatException. Call this again whenever the stored time
            // changes, since the parsed value is cached.
            debrisBoxGetTime = DateTime.Parse(playerPrefsManage.debrisBoxGetTime, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// 更新改装升级按钮的标记
        /// </summary>
        void UpdateRefitUpgradeBtnMark()
        {
            var diamond = playerPrefsManage.Diamond;
            var boxBuyDiamond = ballGameManage.boxData.singleDiamondBoxAttributes.boxBuyDiamond;

            // The diamond box counts as ready when its time has passed and the player can afford
            // it; for example, 120 diamonds against a price of 100 shows the marker.
            if (debrisBoxGetTime <= DateTime.Now && diamond >= boxBuyDiamond)
            {
                isShowRefitUpgradeBtnMark = true;
                return;
            }
            
            // Otherwise show the marker if any refit part can be upgraded now; the first
            // affordable part ends the check.
            var typeArray = Tool.GetEnumArray<RefitTypeEnum>();
            foreach (RefitTypeEnum e in typeArray)
            {
                int upgradeLevel = 0;
                // Default for the switch below; the Coins case sets no debris, so selfDebris stays
                // 0 for it.
                List<UpgradeData> upgradeDatas = new List<UpgradeData>();
                int selfDebris = 0;
                switch (e)
                {
                    case RefitTypeEnum.Tyre:
                        upgradeLevel = playerPrefsManage.selfSpeedUpgradeLevel;
                        upgradeDatas = ballGameManage.refitUpgradeData.typeUpgradeDatas;
                        selfDebris = playerPrefsManage.selfSpeedDebris;
                        break;
                    case RefitTypeEnum.Engine:
                        upgradeLevel = playerPrefsManage.selfForceUpgradeLevel;
                        upgradeDatas = ballGameManage.refitUpgradeData.engineUpgradeDatas;
                        selfDebris = playerPrefsManage.selfForceDebris;
                        break;
                    case RefitTypeEnum.Bumper:
                        upgradeLevel = playerPrefsManage.selfStabilizationUpgradeLevel;
                        upgradeDatas = ballGameManage.refitUpgradeData.bumperUpgradeDatas;
                        selfDebris = playerPrefsManage.selfStabilizationDebris;
                        break;
                    case RefitTypeEnum.Coins:
                        upgradeLevel = playerPrefsManage.selfGoldUpgradeLevel;
                        upgradeDatas = ballGameManage.refitUpgradeData.coinsUpgradeDatas;
                        // Coins tracks no debris, so it passes only when its upgradeExpendDebris
                        // is 0 or less.
                        break;
                }
                
                // The current level indexes the cost of the next upgrade. At level 2,
                // upgradeDatas[2] is read, and 30 debris against a cost of 20, with enough gold,
                // shows the marker.
                var data = upgradeDatas[upgradeLevel];
                var expendDebris = data.upgradeExpendDebris;
                if (selfDebris >= expendDebris && ballGameManage.playerPrefsManage.Gold >= data.upgradeExpendGold)
                {
                    isShowRefitUpgradeBtnMark = true;
                    return;
                }
            }
            // No affordable upgrade and no ready box: hide.
            isShowRefitUpgradeBtnMark = false;
        }

        /// <summary>
        /// 更新排行榜按钮的标记
        /// </summary>
        public void UpdateRankingBtnMark()
        {
            var targetObj = ballGameManage.uiBallHall.rankingBtn.gameObject;
            // Driven only by the flag; callers update isShowRankingRemindMake and then call this.
            if (playerPrefsManage.isShowRankingRemindMake)
            {
                ShowRemindMake(targetObj, RemindDirectionEnum.TopRight, null, RemindDirectionEnum.TopRight);
            }
            else
            {
                HideRemindMake(targetObj);
            }
        }

        public void UpdateSettingBtnMark()
        {
            var targetObj = multifunctionBtnMgr.settingBtn.gameObject;
            var subjoin = multifunctionBtnMgr.multifunctionBtn.gameObject;
            if (playerPrefsManage.isShowSettingRemindMake)
            {
                // Also marks the multifunction button; that marker belongs to the setting entry,
                // so hiding setting hides both.
                ShowRemindMake(targetObj, RemindDirectionEnum.TopRight, subjoin,RemindDirectionEnum.TopRight);
            }
            else
            {
                HideRemindMake(targetObj);
            }
        }

        public void UpdateSkinBtnMark()
        {
            var targetObj = ballGameManage.uiBallHall.skinBtn.gameObject;
            var noObjs = playerPrefsManage.GetNoObjs();
            bool hasReceivableDanSkin = false;
            // Grade data is looked up from highestDanGradingReplaceNum rather than from the
            // current grade number.
            var cur = Tool.GetDanGradingData(playerPrefsManage.highestDanGradingReplaceNum);
            foreach (var e in noObjs)
            {
                // A DanGet skin is receivable once the grade number is at least the enum's integer
                // value; for example, grade 5 unlocks a skin whose danGradingEnum is 3.
                if (e.buyEnum == ShopInfo.BuyEnum.DanGet && cur.danGradingNum >= ((int) e.danGradingEnum))
                {
                    hasReceivableDanSkin = true;
                    break;
                }
            }

            if (hasReceivableDanSkin)
            {
                ShowRemindMake(targetObj, RemindDirectionEnum.TopLeft, null, RemindDirectionEnum.TopRight);
            }
            else
            {
                HideRemindMake(targetObj);
            }
        }

        /// <summary>
        /// 更新签到按钮的标记
        /// </summary>
        public void UpdateSignInBtnMark()
        {
            string SIGN = "SignData";
            // With no stored date the default is DateTime.MinValue as text. It is formatted and
            // parsed under the same current culture and is never the same day as now, so the
            // marker shows.
            var signData = DateTime.Parse(PlayerPrefs.GetString(SIGN, DateTime.MinValue.ToString()));
            //是否已经签到了
            SignView signView = new SignView();
            var targetObj = multifunctionBtnMgr.signInBtn.gameObject;
            var subjoin = multifunctionBtnMgr.multifunctionBtn.gameObject;
            // Signed in today: hide; otherwise mark both the sign-in and multifunction buttons.
            if (signView.IsSameDay(signData, DateTime.Now))
            {
                HideRemindMake(targetObj);
            }
            else
            {
                ShowRemindMake(targetObj, RemindDirectionEnum.TopRight, subjoin,RemindDirectionEnum.TopRight);
            }
        }

        /// <summary>
        /// 更新任务按钮的标记
        /// </summary>
        public void UpdateTaskBtnMark()
        {
            var targetObj = multifunctionBtnMgr.taskBtn.gameObject;
            var subjoin = multifunctionBtnMgr.multifunctionBtn.gameObject;
            var enums = Tool.GetEnumArray<TaskAndAchivevmentData.AchievementTypeEnum>();
            // Any achievement whose completion count has reached its target but whose reward is
            // unclaimed shows the marker and stops the scan.
            foreach (TaskAndAchivevmentData.AchievementTypeEnum e in enums)
            {
                var targetNum = ballGameManage.TaskAndAchivevmentData.GetAchievementInfo(e).targetNum;
                if (ballGameManage.tasksAndAchievementsManage.GetCompleteNumber(e) >= targetNum)
                {
                    if (playerPrefsManage.GetAchievementGetStatus(e) == false)
                    {
                        ShowRemindMake(targetObj, RemindDirectionEnum.TopRight, subjoin,RemindDirectionEnum.TopRight);
                        return;
                    }
                }
            }
            
            var dailyEnums = Tool.GetEnumArray<TaskAndAchivevmentData.TaskDailyTypeEnum>();
            // Daily tasks get the same check; only when neither scan finds an unclaimed completion
            // is the marker hidden.
            foreach (TaskAndAchivevmentData.TaskDailyTypeEnum e in dailyEnums)
            {
                var targetNum = ballGameManage.TaskAndAchivevmentData.GetTaskDailyInfo(e).targetNum;
                if (ballGameManage.tasksAndAchievementsManage.GetCompleteNumber(e) >= targetNum)
                {
                    if (playerPrefsManage.GetTaskDailyGetStatus(e) == false)
                    {
                        ShowRemindMake(targetObj, RemindDirectionEnum.TopRight, subjoin,RemindDirectionEnum.TopRight);
                        return;
                    }
                }
            }
            HideRemindMake(targetObj);
        }
        
        /// <summary>
        /// 提示标志信息数据
        /// </summary>
        class RemindInfo
        {
            public bool isEnabled; //是否启用
            /// <summary>
            /// The first entry is the target's marker; a second, if present, sits on the subjoin
            /// object.
            /// </summary>
            public List<GameObject> makeObjs; //提示标志对象
        }
        /// <summary>
        /// Edge or corner of the target rect that a marker is pinned to.
        /// </summary>
        public enum RemindDirectionEnum
        {
            TopRight,
            BottomRight,
            TopLeft,
            BottomLeft,
            Top,
            Bottom,
            Right,
            Left
        }
        /// <summary>
        /// One entry per target button, holding every marker created for it; an entry is added once
        /// and reused afterwards.
        /// </summary>
        private Dictionary<GameObject, RemindInfo> remindDict = new Dictionary<GameObject, RemindInfo>();
        /// <summary>
        /// 隐藏提示标志
        /// </summary>
        public void HideRemindMake(GameObject targetObj)
        {
            // A target that was never shown has no markers, so there is nothing to hide.
            if (!remindDict.ContainsKey(targetObj)) return;
            var info = remindDict[targetObj];
            info.isEnabled = false;
            // Hides this entry's subjoin marker too; markers that other targets created on the
            // same subjoin button are separate objects and stay as they are.
            foreach (var obj in info.makeObjs)
            {
                obj.SetActive(false);
            }
        }

        /// <summary>
        /// 立即显示提示标志
        /// </summary>
        public void ShowRemindMake(GameObject targetObj, RemindDirectionEnum targetObjRemindDirectionEnum, GameObject subjoinObj= null, RemindDirectionEnum subjoinObjRemindDirectionEnum= RemindDirectionEnum.TopRight)
        {
            // Existing entry: re-enable its markers. The direction arguments and the subjoin are
            // ignored here, so the first call fixes position and extras.
            if (remindDict.ContainsKey(targetObj))
            {
                var info = remindDict[targetObj];
                info.isEnabled = true;
                foreach (var obj in info.makeObjs)
                {
                    obj.SetActive(true);
                }
            }
            else
            {
                // First call for this target: create its marker, plus one on the subjoin object if
                // given, and cache them together.
                var targetObjRemindMake = CreateRemindMakeObj(targetObj, targetObjRemindDirectionEnum);
                var objs = new List<GameObject>()
                {
                    targetObjRemindMake,
                };
                if (subjoinObj != null)
                {
                    var subjoinObjRemindMake = CreateRemindMakeObj(subjoinObj, subjoinObjRemindDirectionEnum);
                    objs.Add(subjoinObjRemindMake);
                }
                var remindInfo = new RemindInfo()
                {
                    isEnabled = true,
                    makeObjs = objs
                };
                remindDict.Add(targetObj,remindInfo);
            }
        }
        
        GameObject CreateRemindMakeObj(GameObject targetObj, RemindDirectionEnum remindDirectionEnum)
        {
            // Created from BallConst.RemindMake with targetObj; the edge placement below is
            // relative to the marker's parent rect.
            GameObject remindMakeObj = ballGameManage.CreateGameObj(BallConst.RemindMake, targetObj);
            var rt = remindMakeObj.GetComponent<RectTransform>();
            // SetInsetAndSizeFromParentEdge with size 0 also sets the size on that axis to 0, so
            // the prefab's size is saved here and restored afterwards.
            var sizeDelta = rt.sizeDelta;
            SetInsetAndSizeFromParentEdget(rt, remindDirectionEnum);
            rt.sizeDelta = sizeDelta;
            
            return remindMakeObj;
        }
        void SetInsetAndSizeFromParentEdget(RectTransform rectTransform, RemindDirectionEnum remindDirectionEnum)
        {
            // Each call anchors one axis to a parent edge with zero inset; with size 0 the
            // marker's pivot lands exactly on that edge, and two calls pin it to a corner.
            switch (remindDirectionEnum)
            {
                case RemindDirectionEnum.TopRight:
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
                    break;
                case RemindDirectionEnum.BottomRight:
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
                    break;
                case RemindDirectionEnum.TopLeft:
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
                    break;
                case RemindDirectionEnum.BottomLeft:
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
                    break;
                // Single-edge cases change only one axis and leave the other at the prefab's own
                // anchoring.
                case RemindDirectionEnum.Top:
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
                    break;
                case RemindDirectionEnum.Bottom:
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, 0);
                    break;
                case RemindDirectionEnum.Right:
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0, 0);
                    break;
                case RemindDirectionEnum.Left:
                    rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
                    break;
                default:
                    // Reached only for values outside the declared enum members.
                    throw new ArgumentOutOfRangeException(nameof(remindDirectionEnum), remindDirectionEnum, null);
            }
            
        }
        #endregion
    }
}
