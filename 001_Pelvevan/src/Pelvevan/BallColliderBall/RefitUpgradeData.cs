/*
 * Stores per-level upgrade tables for the car's tires (typeUpgradeDatas), engine, bumper and coin
 * income; each UpgradeData entry separates the number shown to the player from the integer
 * actually applied, and gives the gold and debris the upgrade costs.
 */
using System.Collections.Generic;
using UnityEngine;
using GameToolkit.Localization;
using UnityEngine.U2D;

namespace Pelvevan.BallColliderBall
{
    [CreateAssetMenu(menuName = "Data/RefitUpgradeData")]
    public class RefitUpgradeData : ScriptableObject
    {
        [Header("轮胎属性")]
        public List<UpgradeData> typeUpgradeDatas;
        [Header("引擎属性")]
        public List<UpgradeData> engineUpgradeDatas;
        [Header("保险杠属性")]
        public List<UpgradeData> bumperUpgradeDatas;
        [Header("金币收益属性")]
        public List<UpgradeData> coinsUpgradeDatas;
    }

    [System.Serializable]
    public class UpgradeData
    {
        [Header("显示增加的属性")]
        public float showProperty;
        [Header("真正增加的属性")]
        public int realProperty;
        [Header("升级需要消耗的金币")]
        public int upgradeExpendGold;
        [Header("升级需要消耗的碎片")]
        public int upgradeExpendDebris;
    }
}
