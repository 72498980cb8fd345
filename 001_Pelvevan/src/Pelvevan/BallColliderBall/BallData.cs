/*
 * Tuning values for the ball game, kept as a ScriptableObject asset: movement speeds, player
 * counts, timers, scaling limits, collision forces by angle, and the person, car and tail shop
 * catalogs. Other code reads it through ballGameManage.ballData, as HallModelMgr does for player
 * counts and shop items. The one computed member, map, picks the map index either from a fixed
 * locked value or from the saved level of the current game mode.
 */
using System;
using GameToolkit.Localization;
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall{
    /// <summary> 小球数据类 </summary>
    [CreateAssetMenu(menuName = @"Data/BallData")]
    public class BallData : ScriptableObject
    {
        [Header(@"移动速度")] public float moveSpeed;                   //  移动速度
        [Header(@"奖励关卡附加速度")] public float awardLevelMoveSpeed;  //  奖励关卡附加速度
        [Header(@"玩家数")] public int chairsNumber;                    //  玩家数
        [Header(@"晋级赛玩家数")] public int chairsPromotionNumber;      //  晋级赛玩家数
        [Header(@"游戏时间")]public int gameTime;                       //  游戏时间
        
        /// <summary>
        /// When ticked in the Inspector, map always returns _map, which fixes every match to that
        /// level regardless of mode or saved progress.
        /// </summary>
        [SerializeField]
        [Header(@"是否锁定Map地图")]private bool isLockMap;
        [SerializeField]
        private int _map;        //  需要锁定的地图关卡
        /// <summary>
        /// Returns _map unchanged when isLockMap is set. Otherwise it wraps the saved level for the
        /// current mode around that mode's map array, so with 5 ordinary maps a saved
        /// mapOrdinaryLevel of 7 gives index 2. An empty map array makes the modulo divide by zero,
        /// and any mode not listed throws ArgumentOutOfRangeException.
        /// </summary>
        public int map
        {
            get
            {
                if (isLockMap) return _map;
                BallGameManage ballGameManage = FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
                int mapLength;
                switch (ballGameManage.gameModeTypeEnum)
                {
                    case GameModeTypeEnum.Ordinary:
                        mapLength = ballGameManage.gameScene.mapOrdinaryObjs.Length;
                        return ballGameManage.playerPrefsManage.mapOrdinaryLevel % mapLength;
                    case GameModeTypeEnum.Promotion:
                        mapLength = ballGameManage.gameScene.mapPromotionObjs.Length;
                        return ballGameManage.playerPrefsManage.mapPromotionLevel % mapLength;
                    case GameModeTypeEnum.Award:
                        mapLength = ballGameManage.gameScene.mapAwardObjs.Length;
                        return ballGameManage.playerPrefsManage.mapAwardLevel % mapLength;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        
        [Header(@"不同等级撞击力的大小")] 
        public float[] disparityForce;
        
        [Header(@"人物商店配置")]
        public ShopInfoLevel[] PersonShopInfos;
        [Header(@"车商店配置")]
        public ShopInfoLevel[] CarShopInfos;
        [Header(@"拖尾商店配置")]
        public ShopInfoLevel[] TailShopInfos;

        [Header(@"奖励赛赛倒计时---单位-分钟")] public float awardCountDownTime = 3f;
        [Header(@"排位赛倒计时---单位-分钟")] public float promotedCountDownTime = 3f;
        [Header(@"排位赛需要击杀的人数")] public int promotedKillNum = 20;
        [Header(@"最大的scale,杀多少人也不会超过这个值")] public float ballMaxScale = 1.63f;
        [Header(@"最大相机距离")] public float ballMaxCameraDistance = 1.7f;
        [Header(@"每次杀人增长的Scale")] public float killRiseScale = 0.06f;

        [Header(@"广告冷却时间---分钟")] public float adLatencyTime = 1f;

        [Header(@"主角额外给对方的力")] public float player_Force = 10f;
        [Header(@"不同角度反弹对手的力")] public float angle_0_15_Force = 20f;
        public float angle_15_30_Force = 18f;
        public float angle_30_60_Force = 16f;
        public float angle_60_90_Force = 14f;
        public float angle_90_170_Force = 12f;
        public float angle_170_180_Force = 10f;
        [Header(@"撞到屁股后额外受到的力")] public float angle_Excess_Force = 15f;
        [Header(@"重力大小")] public float gravity = 30;
    }
}
