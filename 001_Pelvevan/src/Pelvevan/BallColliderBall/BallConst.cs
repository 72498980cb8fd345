/*
 * Central table of string constants for the ball game. It holds the key under which GameMainBall
 * is stored in the shared DataCenter, plus Unity asset paths for prefabs, ScriptableObject data,
 * effects and materials, collision tags and data folder paths. Other classes pass these strings
 * straight to loaders: BallEffectManage hands the effect paths to ballGameManage.CreateGameObj,
 * and the box classes do the same for box effects and the open-box panel. The values are plain
 * constants, so a renamed or moved asset only shows up when a load fails at runtime. Each path
 * must therefore follow the asset's real folder, name and extension.
 */
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// Holds only const members, so every value is fixed at compile time and copied into each
    /// caller's compiled code; nothing here holds state or needs an instance.
    /// </summary>
    public class BallConst
    {
        /// <summary>
        /// Lookup key passed to FenraTra.Instance.DataCenter.Get&lt;GameMainBall&gt;() by
        /// BallEffectManage and SingleBox to reach the shared ballGameManage; it must equal the key
        /// GameMainBall was stored under, or every such lookup fails.
        /// </summary>
        public const string key = "BallColliderBall";

        #region 预制体路径

        /// <summary>
        /// Prefab paths carry the full Assets-relative folder and the .prefab extension; the player
        /// and AI controller prefabs sit directly under Prefabs, while the panel prefabs further
        /// down live in Prefabs/UI.
        /// </summary>
        public const string BallPlayerCtr = "Assets/Games/BallColliderBall/Prefabs/BallPlayerCtr.prefab";
        public const string BallAICtr = "Assets/Games/BallColliderBall/Prefabs/BallAICtr.prefab";
        public const string Gold = "Assets/Games/BallColliderBall/Prefabs/Gold.prefab";
        public const string Diamond = "Assets/Games/BallColliderBall/Prefabs/Diamond.prefab";
        public const string AudioSourceManage = "Assets/Games/BallColliderBall/Prefabs/AudioSourceManage.prefab";

        /// <summary>
        /// Data assets use the .asset extension and their own ScriptableObject folder, unlike the
        /// prefabs around them.
        /// </summary>
        public const string CurrencyData = "Assets/Games/BallColliderBall/ScriptableObject/CurrencyData.asset";
        public const string BallData = "Assets/Games/BallColliderBall/ScriptableObject/BallData.asset";
        public const string StateData = "Assets/Games/BallColliderBall/ScriptableObject/StateData.asset";
        public const string BoxData = "Assets/Games/BallColliderBall/ScriptableObject/BoxData.asset";
        public const string RefitUpgradeData = "Assets/Games/BallColliderBall/ScriptableObject/RefitUpgradeData.asset";
        public const string TaskAndAchivevmentData = "Assets/Games/BallColliderBall/ScriptableObject/TaskAndAchivevmentData.asset";
        /// <summary>
        /// Sits in the root Prefabs folder even though it is declared among the data assets; only
        /// the string, not its place in this class, decides where it loads from.
        /// </summary>
        public const string GuidanceFinger = "Assets/Games/BallColliderBall/Prefabs/GuidanceFinger.prefab";

        /// <summary>
        /// Root Prefabs folder again, unlike SingleEmptyBox just below, which lives in Prefabs/UI.
        /// </summary>
        public const string BoxStore = "Assets/Games/BallColliderBall/Prefabs/BoxStore.prefab";

        public const string SingleEmptyBox = "Assets/Games/BallColliderBall/Prefabs/UI/SingleEmptyBox.prefab";
        public const string BallGameScenePath = "Assets/Games/BallColliderBall/Prefabs/BallGameScene.prefab";

        public const string ChaseMark = "Assets/Games/BallColliderBall/Prefabs/ChaseMark.prefab";

        /// <summary>
        /// The panel and widget paths from here on all point into Prefabs/UI, and each name must
        /// match its file exactly, including case and unusual spellings.
        /// </summary>
        public const string UITaskTimeLimit = "Assets/Games/BallColliderBall/Prefabs/UI/UITaskTimeLimit.prefab";
        public const string AchievementsPersonInterior = "Assets/Games/BallColliderBall/Prefabs/UI/AchievementsPersonInterior.prefab";
        public const string TaskPersonInterior = "Assets/Games/BallColliderBall/Prefabs/UI/TaskPersonInterior.prefab";
        public const string UINameAndDan = "Assets/Games/BallColliderBall/Prefabs/UI/UINameAndDan.prefab";
        public const string UIBallHall = "Assets/Games/BallColliderBall/Prefabs/UI/UIBallHall.prefab";
        public const string UIBallGame = "Assets/Games/BallColliderBall/Prefabs/UI/UIBallGame.prefab";
        public const string UICompleteTaskOrAchievement = "Assets/Games/BallColliderBall/Prefabs/UI/UICompleteTaskOrAchievement.prefab";
        public const string UIBallGamePromotionEvent = "Assets/Games/BallColliderBall/Prefabs/UI/UIBallGamePromotionEvent.prefab";
        public const string UIBallGameOrdinary = "Assets/Games/BallColliderBall/Prefabs/UI/UIBallGameOrdinary.prefab";
        public const string UIBallGameAward = "Assets/Games/BallColliderBall/Prefabs/UI/UIBallGameAward.prefab";
        public const string UIBallFinish = "Assets/Games/BallColliderBall/Prefabs/UI/UIBallFinish.prefab";
        public const string UIBallSkin = "Assets/Games/BallColliderBall/Prefabs/UI/UIBallSkin.prefab";

        public const string UIOfflineReward = "Assets/Games/BallColliderBall/Prefabs/UI/UIOfflineReward.prefab";

        /// <summary>
        /// Hint and attribute widgets share the same UI folder as the full panels; the path alone
        /// does not tell a popup from a panel.
        /// </summary>
        public const string UIHintPanel = "Assets/Games/BallColliderBall/Prefabs/UI/UIHintPanel.prefab";
        public const string UIProtectDan = "Assets/Games/BallColliderBall/Prefabs/UI/UIProtectDan.prefab";
        public const string UIDebris = "Assets/Games/BallColliderBall/Prefabs/UI/UIDebris.prefab";
        public const string UIHintText = "Assets/Games/BallColliderBall/Prefabs/UI/UIHintText.prefab";
        public const string UIAdditionAttribute = "Assets/Games/BallColliderBall/Prefabs/UI/UIAdditionAttribute.prefab";
        public const string UIAttributeHintPanel = "Assets/Games/BallColliderBall/Prefabs/UI/UIAttributeHintPanel.prefab";
        public const string UIAddCurrencyAnim = "Assets/Games/BallColliderBall/Prefabs/UI/UIAddCurrencyAnim.prefab";
        public const string UIAttributeShow = "Assets/Games/BallColliderBall/Prefabs/UI/UIAttributeShow.prefab";
        public const string UISign_In = "Assets/Games/BallColliderBall/Prefabs/UI/UISign_In.prefab";
        public const string UIState = "Assets/Games/BallColliderBall/Prefabs/UI/UIState.prefab";


        public const string UIPromotedTagAnim = "Assets/Games/BallColliderBall/Prefabs/UI/UIPromotedTagAnim.prefab";
        public const string UIRanking = "Assets/Games/BallColliderBall/Prefabs/UI/UIRanking.prefab";

        /// <summary>
        /// The shop panel and its per-box entry are separate prefabs, so changing the entry layout
        /// does not require touching the shop panel asset.
        /// </summary>
        public const string UIBoxShop = "Assets/Games/BallColliderBall/Prefabs/UI/UIBoxShop.prefab";
        public const string SingleStoreBox = "Assets/Games/BallColliderBall/Prefabs/UI/SingleStoreBox.prefab";

        public const string SingleAwardBox = "Assets/Games/BallColliderBall/Prefabs/UI/SingleAwardBox.prefab";

        public const string UISettingPanel = "Assets/Games/BallColliderBall/Prefabs/UI/UISettingPanel.prefab";
        public const string UIRefitUpgrade = "Assets/Games/BallColliderBall/Prefabs/UI/UIRefitUpgrade.prefab";

        /// <summary>
        /// Opened by AwardBoxAlreadyOpen through ballGameManage.CreateUIPanel&lt;UIOpenBoxMgr&gt;,
        /// which then calls Init and sets OnCloseCall on the returned panel.
        /// </summary>
        public const string UIOpenBoxMgr = "Assets/Games/BallColliderBall/Prefabs/UI/UIOpenBoxMgr.prefab";

        public const string UITaskAndAchievements = "Assets/Games/BallColliderBall/Prefabs/UI/UITaskAndAchievements.prefab";

        public const string UIDanDescribe = "Assets/Games/BallColliderBall/Prefabs/UI/UIDanDescribe.prefab";

        /// <summary>
        /// Grouped animation prefabs, all in Prefabs/UI despite being animations rather than
        /// panels.
        /// </summary>
        public const string UIDanAlterAnim = "Assets/Games/BallColliderBall/Prefabs/UI/UIDanAlterAnim.prefab";
        public const string RemindMake = "Assets/Games/BallColliderBall/Prefabs/UI/RemindMake.prefab";
        public const string HallBoxAnim = "Assets/Games/BallColliderBall/Prefabs/UI/HallBoxAnim.prefab";
        public const string UIDanNotAlterAnim = "Assets/Games/BallColliderBall/Prefabs/UI/UIDanNotAlterAnim.prefab";

        public const string UIGuidanceAnim = "Assets/Games/BallColliderBall/Prefabs/UI/UIGuidanceAnim.prefab";

        #endregion

        #region 特效

        /// <summary>
        /// Effect prefabs live under Effects, with scene effects in Effects/ChangJing and UI
        /// effects in Effects/UI. These first five, plus EffectGoldColloision, EffectWater,
        /// EffectMagma and EffectQuickness, are the ones BallEffectManage.CreateEffect
        /// instantiates, and it reads the root ParticleSystem of each to time the effect, so those
        /// prefabs need one on their root.
        /// </summary>
        public const string EffectColloision = "Assets/Games/BallColliderBall/Effects/Pre-QZQ-ZJ.prefab";
        public const string EffectBirth = "Assets/Games/BallColliderBall/Effects/Pre-ChuSheng.prefab";
        public const string EffectWin = "Assets/Games/BallColliderBall/Effects/Pre-QZQ-PCD-new.prefab";
        public const string EffectFallSmog = "Assets/Games/BallColliderBall/Effects/Pre-QZQ-JLYW.prefab";
        public const string EffectFireworks = "Assets/Games/BallColliderBall/Effects/ChangJing/Pre-CJP-YanHua.prefab";
        /// <summary>
        /// 获取金币碰撞特效
        /// </summary>
        public const string EffectGoldColloision = "Assets/Games/BallColliderBall/Effects/ChangJing/Fx-HuoquJB.prefab";
        /// <summary>
        /// 获取金币时一:1飞
        /// </summary>
        public const string EffectGoldTw = "Assets/Games/BallColliderBall/Effects/ChangJing/Fx-JBTW.prefab";
        /// <summary>
        /// 获取金币时一：多飞
        /// </summary>
        public const string EffectGoldTw_PT = "Assets/Games/BallColliderBall/Effects/ChangJing/Fx-JBTW-PT.prefab";
        /// <summary>
        /// 获取金币时多飞
        /// </summary>
        public const string EffectGoldTw_WM = "Assets/Games/BallColliderBall/Effects/ChangJing/Fx-JBTW-WM.prefab";
        /// <summary>
        /// 解锁宝箱的特效
        /// </summary>
        public const string EffectUnlockingBox = "Assets/Games/BallColliderBall/Effects/UI/Fx-BXFK.prefab";
        public const string EffectFx_MuBiao = "Assets/Games/BallColliderBall/Effects/UI/Fx-MuBiao.prefab";
        /// <summary>
        /// 获取金币宝箱，旋转的聚光灯
        /// </summary>
        public const string EffectHallGoldPlus = "Assets/Games/BallColliderBall/Effects/UI/Fx-JinBX.prefab";


        /// <summary>
        /// Pooled by BallEffectManage and hidden again once their root particle duration has
        /// passed.
        /// </summary>
        public const string EffectWater = "Assets/Games/BallColliderBall/Effects/ChangJing/Pre-CJP-ShuiHua.prefab";
        public const string EffectMagma = "Assets/Games/BallColliderBall/Effects/ChangJing/Pre-CJP-YanJiang.prefab";
        /// <summary>
        /// 加速时，球球的底部特效
        /// </summary>
        public const string EffectQuickness = "Assets/Games/BallColliderBall/Effects/ChangJing/Pre-CJP-QiLiu.prefab";
        /// <summary>
        /// 吃球球动画
        /// </summary>
        public const string Effect_UI_Kill_Level_1 = "Assets/Games/BallColliderBall/Effects/UI/Pre-QZQ-UIJS.prefab";
        /// <summary>
        /// Separate prefabs for the second and third kill levels; Level_3_Scene is its own asset,
        /// not a reuse of Level_3.
        /// </summary>
        public const string Effect_UI_Kill_Level_2 = "Assets/Games/BallColliderBall/Effects/UI/Pre-QZQ-UIJS-2.prefab";
        public const string Effect_UI_Kill_Level_3 = "Assets/Games/BallColliderBall/Effects/UI/Pre-QZQ-UIJS-3.prefab";
        public const string Effect_UI_Kill_Level_3_Scene = "Assets/Games/BallColliderBall/Effects/UI/Pre-QZQ-UIJS-3PM.prefab";
        /// <summary>
        /// 烟雾出现的烟雾
        /// </summary>
        public const string EffectSmogTW = "Assets/Games/BallColliderBall/Effects/Pre-QZQ-YWTW.prefab";
        #endregion

        #region 标签

        /// <summary>
        /// Tag strings must match the tags defined in the Unity project's tag settings character
        /// for character.
        /// </summary>
        public const string Tag_Player = "Player";
        public const string Tag_Slope = "Slope";
        public const string Tag_Currency = "Currency";
        public const string Tag_DieCollider = "DieCollider";
        #endregion

        #region shader

        /// <summary>
        /// 图片置灰Shader
        /// </summary>
        public const string Shader_ImageGreyShader = "Assets/Games/BallColliderBall/Shader/ImageGreyShader.mat";
        /// <summary>
        /// 流光
        /// </summary>
        public const string Shader_StreamerLight = "Assets/Games/BallColliderBall/Shader/StreamerLight.mat";
        #endregion

        #region 数据文件夹路径


        /// <summary>
        /// Folder paths, unlike the asset paths above, have no file name, extension or trailing
        /// slash.
        /// </summary>
        public const string AudioFolderPath = "Assets/Games/BallColliderBall/Sources";
        public const string MapWalkPath = "Assets/Games/BallColliderBall/GraphCaches/Walk";
        public const string MapBirthPos = "Assets/Games/BallColliderBall/JsonData/BirthPos";
        public const string CurrencyPath = "Assets/Games/BallColliderBall/JsonData/CurrencyPath";
        public const string MapAwardCurrencyPath = "Assets/Games/BallColliderBall/JsonData/MapAwardCurrencyPath";
        #endregion
    }

}
