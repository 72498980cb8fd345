using System;
using GameToolkit.Localization;
using Pelvevan.Main;
using UnityEngine;

namespace Pelvevan.BallColliderBall{
    [CreateAssetMenu(menuName = @"Data/BoxData")]
    public class BoxData : ScriptableObject
    {
        /// <summary> ---宝箱数据 </summary>
        /// <exception cref="免费箱子"/>
        /// <exception cref="白银箱子"/>
        /// <exception cref="黄金箱子"/>
        /// <exception cref="钻石箱子"/>
        /// <exception cref="碎片箱子"/>
        /// <exception cref="稀有道具箱子"/>
        /// <exception cref="普通道具箱子"/>
        public enum BoxTypeEnum         
        {
            Free,             //  免费
            Silver,           //  白银
            Gold,             //  金币
            Diamond,          //  钻石
            Debris,           //  碎片
            Rare,             //  稀有
            Ordinary,         //  普通
        }

        /// <summary> ---箱子表现状态 </summary>
        /// <exception cref="CountDown"> 距离解锁的倒计时</exception>
        /// <exception cref="UnLocked"> 已经被解锁了</exception>
        /// <exception cref="AllowedOpen">免费的冷却结束</exception>
        /// <exception cref="AllowedVideoOpen"> 允许广告开启</exception>
        /// <exception cref="AlreadyOpen"> 已经开启了</exception>
        /// <exception cref="WaitBuy"> 待购买的状态</exception>
        public enum BoxCurrentStatusEnum
        {
            CountDown,
            UnLocked,
            AllowedOpen,
            AllowedVideoOpen,
            AlreadyOpen,
            WaitBuy,
        }

        public SingleBoxAttributes singleFreeBoxAttributes;       //  单个免费箱子属性
        public SingleBoxAttributes singleSilverBoxAttributes;     //  单个白银箱子属性
        public SingleBoxAttributes singleGoldBoxAttributes;       //  单个黄金箱子属性
        public SingleBoxAttributes singleDiamondBoxAttributes;    //  单个钻石箱子属性
        public SingleBoxAttributes singleDebrisBoxAttributes;     //  单个碎片箱子属性
        public SingleBoxAttributes singleRareBoxAttributes;       //  单个稀有箱子属性
        public SingleBoxAttributes singleOrdinaryBoxAttributes;   //  单个普通箱子属性
        
        public Sprite awardPanelInteriorRareSprite;               //  开启箱子界面展示图片---稀有物品
        public Color awardPanelInteriorRareTextColor;           //  开启箱子界面文字颜色---稀有物品
        public Sprite awardPanelInteriorOrdinarySprite;           //  开启箱子界面显示图片---普通物品
        public Color awardPanelInteriorOrdinaryTextColor;       //  开启箱子界面文字颜色---普通物品
    }
    
    [Serializable]
    public class SingleBoxAttributes
    {
        public BoxData.BoxTypeEnum boxTypeEnum;                                 //  箱子类型
        public Sprite closeHeadBoxSprite;                                       //  箱子闭合状态
        public Sprite openHeadBoxSprite;                                        //  箱子开启状态
        public Sprite bottomBoxSprite;                                          //  底部的箱子样式
        public int boxBuyGold;                                                  //  购买箱子所需要的钱---金色
        public int boxBuyDiamond;                                               //  购买箱子所需要的钱---钻石
        public int boxCDTime;                                                   //  箱子开启的冷却时间
        [Header("能获得的金币范围")]public RangeInfo ObtainedGoldRange;          //  能获得的金币范围
        [Header("能获得的钻石范围")]public RangeInfo ObtainedDiamondRange;       //  能获得的钻石范围
        [Header("能获得的碎片范围")]public RangeInfo ObtainedDebrisRange;        //  能获得的碎片范围
        [Header("显示的描述文字")]public LocalizedText detailLocalizedText;                   //   显示的描述文字
    }
   
}
