/*
 * Builds the skin shop list for one of three categories chosen with toggles. Start builds the
 * Person list and then registers the toggle listeners. Each rebuild destroys the existing
 * SkinCommodity children, clears skinInfos and creates one item per ShopInfo across the category's
 * levels. Each item starts in a state picked from the stored in-use name and its buy type, and
 * then the button sources are refreshed. The item states read nowSkinSelectEnum and skinInfos to
 * store the in-use name and find the previous in-use item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    public class SkinInterfaceManage : UIBase
    {
        public GameObject skinCommodityObj;

        [SerializeField]
        private Toggle personToggle;
        [SerializeField]
        private Toggle carToggle;
        [SerializeField]
        private Toggle tailToggle;
        [SerializeField]
        private GameObject contentObj;

        [NonSerialized]
        public List<SkinCommodity> skinInfos = new List<SkinCommodity>();
        /// <summary>
        /// Set on every rebuild; item states use it as the key when reading and writing the in-use
        /// name and ownership.
        /// </summary>
        public SkinSelectEnum nowSkinSelectEnum;

        /// <summary>
        /// The manager is looked up through the data center on every access rather than being
        /// stored.
        /// </summary>
        public BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        private void Start()
        {
            // The first list is built by a direct call, not through a toggle event, so Person is
            // shown at start.
            ChangeSkinSelect(true, SkinSelectEnum.Person);

            personToggle.onValueChanged.AddListener(isOn =>
            {
                ChangeSkinSelect(isOn, SkinSelectEnum.Person);
            });

            carToggle.onValueChanged.AddListener(isOn =>
            {
                ChangeSkinSelect(isOn, SkinSelectEnum.Car);
            });

            tailToggle.onValueChanged.AddListener(isOn =>
            {
                ChangeSkinSelect(isOn, SkinSelectEnum.Tail);
            });
        }

        /// <summary>
        /// 改变皮肤选择
        /// </summary>
        /// <param name="isOn">Toggle开关</param>
        /// <param name="skinSelectEnum">以什么进行筛选</param>
        private void ChangeSkinSelect(bool isOn, SkinSelectEnum skinSelectEnum)
        {
            // Turning a toggle off calls the same listener with false; only the call with true
            // rebuilds the list.
            if (!isOn)
            {
                return;
            }

            nowSkinSelectEnum = skinSelectEnum;

            SkinCommodity[] children = GetComponentsInChildren<SkinCommodity>();
            foreach (var skinCommodity in children)
            {
                // Unity's Destroy takes effect later in the frame, so old items stay in the
                // hierarchy briefly; skinInfos is cleared at once so states only search the new
                // items.
                Destroy(skinCommodity.gameObject);
            }
            skinInfos.Clear();

            ShopInfoLevel[] shopInfos = null;

            // Only these three categories have item lists; any other value leaves shopInfos null
            // for the loop below.
            switch (skinSelectEnum)
            {
                case SkinSelectEnum.Person:
                    shopInfos = ballGameManage.ballData.PersonShopInfos;
                    break;
                case SkinSelectEnum.Car:
                    shopInfos = ballGameManage.ballData.CarShopInfos;
                    break;
                case SkinSelectEnum.Tail:
                    shopInfos = ballGameManage.ballData.TailShopInfos;
                    break;
            }

            foreach (var shopInfoLevel in shopInfos)
            {
                foreach (var shopInfo in shopInfoLevel.shopInfos)
                {
                    var skinCommodity = Instantiate(skinCommodityObj, contentObj.transform).GetComponent<SkinCommodity>();
                    SkinCommodityTypeEnum skinCommodityTypeEnum;

                    // The stored in-use item starts in BeingUse whatever its buy type. Other items
                    // start from their buy type, where Free maps to WaitingUse, and the purchase
                    // states move owned items to WaitingUse on entry.
                    if (shopInfo.sprite.name == ballGameManage.playerPrefsManage.GetNowObj(skinSelectEnum))
                    {
                        skinCommodityTypeEnum = SkinCommodityTypeEnum.BeingUse;
                    }
                    else
                    {
                        switch (shopInfo.buyEnum)
                        {
                            case ShopInfo.BuyEnum.Free:
                                skinCommodityTypeEnum = SkinCommodityTypeEnum.WaitingUse;
                                break;
                            case ShopInfo.BuyEnum.Video:
                                skinCommodityTypeEnum = SkinCommodityTypeEnum.Video;
                                break;
                            case ShopInfo.BuyEnum.Gold:
                                skinCommodityTypeEnum = SkinCommodityTypeEnum.Gold;
                                break;
                            case ShopInfo.BuyEnum.DanGet:
                                skinCommodityTypeEnum = SkinCommodityTypeEnum.DanGet;
                                break;
                            case ShopInfo.BuyEnum.Diamond:
                                skinCommodityTypeEnum = SkinCommodityTypeEnum.Diamond;
                                break;
                            case ShopInfo.BuyEnum.LotteryDraw:
                                skinCommodityTypeEnum = SkinCommodityTypeEnum.LotteryDraw;
                                break;
                            default:
                                // An unknown buy type throws and stops the rebuild partway,
                                // leaving only the items created so far.
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    // Each item gets its starting state and shop data, then is added to skinInfos
                    // so BeingUse can find it later.
                    skinCommodity.Init(skinCommodityTypeEnum, shopInfo);
                    skinInfos.Add(skinCommodity);
                }
            }

            // A ButtonSourceManage must exist on a parent object, because it is called after every
            // rebuild.
            GetComponentInParent<ButtonSourceManage>().UpdateBtnSource();
        }
    }
}
