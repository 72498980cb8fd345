/*
 * Defines the shop catalog data: a ShopInfoLevel is one tier of items, and a ShopInfo describes an
 * item's prefab, how it is obtained, its prices and the skin bonuses it adds to a ball. An item's
 * level is worked out lazily by finding this exact object in the person, car and tail catalogs of
 * BallData.
 */
using System;
using System.Collections.Generic;
using GameToolkit.Localization;
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall{
    [Serializable]
    public class ShopInfoLevel
    {
        public List<ShopInfo> shopInfos;
    }

    [Serializable]
    public class ShopInfo
    {
        /// <summary> 获得方式 </summary>
        public enum BuyEnum
        {
            Free,           //  免费的
            Gold,           //  金币
            Video,          //  广告
            DanGet,         //  天梯段位获得
            Diamond,        //  可以用钻石买
            LotteryDraw,    //  抽奖获得
        }

        /// <summary>
        /// Unity stores enum fields as their integer values, so inserting or reordering BuyEnum
        /// entries changes what existing assets mean.
        /// </summary>
        public BuyEnum buyEnum;                             //  获得方式
        public Sprite sprite;                               //  奖励图像
        public GameObject obj;                              //  奖励对象
        public int gold;                                    //  商店所需花费---金币
        public int diamond;                                 //  商店所需花费---钻石
        public int videoNumber;                             //  商店所需花费---看广告次数
        public DanGradingEnum danGradingEnum;               //  商店所需花费---段位
        public LocalizedText describeText;                  //  描述文件
        public int skinGoldAddition;                        //  皮肤属性增加---金币
        public int skinForceAddition;                       //  皮肤属性增加---力量
        public int skinSpeedAddition;                       //  皮肤属性增加---速度
        public int skinStabilizationAddition;               //  皮肤属性增加---稳定性

        /// <summary>
        /// Private and not marked for serialization, so it starts at 0 on every instance. Since 0
        /// also means not found, a failed lookup is repeated on each read of level.
        /// </summary>
        private int _level;

        private BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        public int level
        {
            get
            {
                if (_level == 0)
                {
                    _level = GetLevel(ballGameManage.ballData.PersonShopInfos, ballGameManage.ballData.CarShopInfos, ballGameManage.ballData.TailShopInfos);
                }
                return _level;
            }
        }

        /// <summary> 获得我的库位置 </summary>
        /// <returns>0表示没找到</returns>
        private int GetLevel(ShopInfoLevel[] personShopInfos, ShopInfoLevel[] CarShopInfos, ShopInfoLevel[] TailShopInfos)
        {
            // Matches by reference, since ShopInfo does not overload ==, and searches person, then
            // car, then tail. It returns the first hit as a 1-based tier, so an item in
            // CarShopInfos[2] gives 3. Only the tier index is returned, so the same number can
            // come from any of the three catalogs.
            for (int i = 0; i < personShopInfos.Length; i++)
            {
                foreach (ShopInfo temp in personShopInfos[i].shopInfos)
                {
                    if (temp == this)
                    {
                        return i + 1;
                    }
                }
            }
        
            for (int i = 0; i < CarShopInfos.Length; i++)
            {
                foreach (ShopInfo temp in CarShopInfos[i].shopInfos)
                {
                    if (temp == this)
                    {
                        return i + 1;
                    }
                }
            }
            for (int i = 0; i < TailShopInfos.Length; i++)
            {
                foreach (ShopInfo temp in TailShopInfos[i].shopInfos)
                {
                    if (temp == this)
                    {
                        return i + 1;
                    }
                }
            }
            return 0;
        }
    }
}
