/*
 * Shared enums and small data types for the bumper-ball game; the explicit values fix each
 * member's number.
 */
using System;
using UnityEngine;

namespace Pelvevan.BallColliderBall
{
    public enum AnimatorEnum
    {
        Hit_Behind = 0,
        Hit_Front = 1,
        Hit_Left = 2,
        Hit_Right = 3,
        Idle = 4,
        Fallow = 5,
        Win = 6,
        Lose = 7,
        Right = 8,
        Left = 9,
        Idle2 = 10,
    }

    public struct AwardPanelInteriorInfo
    {
        /// <summary>
        /// A copy of this struct still refers to the same GameObject.
        /// </summary>
        public GameObject obj;
        public bool isOwn;
    }

    public enum BallAIState
    {
        Suicide = 0,
        DeadState = 1,
        AttackState = 2,
        HangOutState = 3,
        FindTargetState = 4,
        GoBallisticState = 5,
    }

    public enum CurrencyTypeEnum
    {
        /// <summary>
        /// UITaskTimeLimit shows a gold reward unless the gold amount is 0, and a diamond reward in
        /// that case.
        /// </summary>
        Gold = 0,
        Diamond = 1,
    }

    public struct DanGradingData
    {
        public int danGradingNum;
        public int levelNum;
        public int starNum;
    }

    public enum DanGradingEnum
    {
        /// <summary>
        /// Numbering starts at 1, so default(DanGradingEnum), which is 0, is not a named tier.
        /// </summary>
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        Platnum = 4,
        Diamond = 5,
        Master = 6,
        Challenger = 7,
    }

    public enum EffectEnum
    {
        Birth = 0,
        Colloision = 1,
        Kill = 2,
        Water = 3,
        Magma = 4,
        Win = 5,
        Quickness = 6,
        Fireworks = 7,
        FallSmog = 8,
        GoldColloision = 9,
    }

    public enum GameModeTypeEnum
    {
        Ordinary = 0,
        Promotion = 1,
        Award = 2,
    }

    /// <summary>
    /// The contract for a mode's in-game HUD: Init and GameStart, then separate text updates for
    /// countdown, kills, gold, diamonds and ranking.
    /// </summary>
    public interface IuiBallGameMode
    {
        void Init();
        void GameStart();
        void UpdateCountDownText();
        void UpdateKillText(int killNum);
        void UpdateGoldText(int goldNum);
        void UpdateDiamondText(int diamondNum);
        void UpdateRankingText(int rankingNum);
    }

    /// <summary>
    /// Serializable so Unity can edit and save it as an inspector field.
    /// </summary>
    [Serializable]
    public struct RangeInfo
    {
        public int min;
        public int max;
    }

    public enum RefitTypeEnum
    {
        Tyre = 0,
        Engine = 1,
        Bumper = 2,
        Coins = 3,
    }

    public enum SkinCommodityTypeEnum
    {
        BeingUse = 0,
        WaitingUse = 1,
        Gold = 2,
        Video = 3,
        DanGet = 4,
        Diamond = 5,
        WaitingReceive = 6,
        LotteryDraw = 7,
    }

    public enum SkinSelectEnum
    {
        Person = 0,
        Car = 1,
        Tail = 2,
    }
}
