using System.Collections.Generic;
using UnityEngine;
namespace InformationCollection
{
    /// <summary>
    /// 信息收集（Information Collection）:ICSDK
    /// </summary>
    public abstract class ICMgrBase  //IC -- InformationCollection
    {
        /// <summary>
        /// 获取 ICSdk 枚举
        /// </summary>
        public abstract IcSdkEnum GetIcSdkEnum();
        /// <summary>
        /// 初始化
        /// </summary>
        public abstract void Init(ICConfigBase iCConfigBase);
        /// <summary>
        /// 发送事件
        /// </summary>
        public abstract void SendEvent(string key);
        /// <summary>
        /// 发送事件
        /// </summary>
        public abstract void SendEvent(string key, string value);
        /// <summary>
        /// 发送事件
        /// </summary>
        public abstract void SendEvent(string eventName, Dictionary<string, string> dict);

        /// <summary>
        /// 购买购买商品
        /// </summary>
        public virtual void BuyEvent(string commodityName, float price, CurrencyEnum currencyEnum = CurrencyEnum.USD) { }
        /// <summary>
        /// Update 生命周期函数
        /// </summary>
        public virtual void OnUpdate() { }
        /// <summary>
        /// 关闭 sdk  过渡函数
        /// </summary>
        public virtual void Close() { }

        /// <summary>
        /// 程序暂停状态变化
        /// </summary>
        public virtual void OnApplicationPause(bool pauseStatus) { }
    }
}
