/*
 * Holds designer-set currency tuning: gold paid per ranking, how many currency pickups a normal
 * level and an award level spawn, and for each level kind a list of pickup variants giving type,
 * display scale, the amount actually added and a relative appearance weight.
 */
using System.Collections.Generic;
using UnityEngine;
using GameToolkit.Localization;
using UnityEngine.U2D;

namespace Pelvevan.BallColliderBall
{
    [CreateAssetMenu(menuName = "Data/CurrencyData")]
    public class CurrencyData : ScriptableObject
    {
        [Header("排名金币")]
        public List<int> rankingGold;

        [Header("普通关的货币数量")]
        public int gameLevelCurrencyNum;

        public List<CurrencyProportionInfo> currencyProportionInfos;
        [Header("奖励关的货币数量")]
        public int awardGameLevelCurrencyNum;
        public List<CurrencyProportionInfo> awardMapCurrencyProportionInfos;
    }

    [System.Serializable]
    public class CurrencyProportionInfo
    {
        public CurrencyTypeEnum currencyTypeEnum;

        [Header("货币的大小")]
        public float currencyScale;
        [Header("真正加的货币数")]
        public int realAddCurrencyNum;
        [Header("此货币数出现的比例")]
        public int appearProportion;
    }
}
