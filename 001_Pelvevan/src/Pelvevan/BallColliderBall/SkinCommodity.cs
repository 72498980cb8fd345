/*
 * Presents one skin item in the shop: Init shows the item's sprite, finds the owning
 * SkinInterfaceManage up the hierarchy, shows at most one bonus badge and creates a state machine
 * whose starting state is the given commodity type, then routes the item's button clicks to that
 * machine. SendBtnMessage reports the item to the analytics collector as the current tab's table
 * name plus the 1-based level where the item's sprite appears. Init must run before
 * SendBtnMessage, since both skinInterfaceManage and the shown sprite come from it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelvevan.Main;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// 皮肤上的一个商品
    /// </summary>
    public class SkinCommodity : MonoBehaviour
    {
        /// <summary>
        /// Scene references reachable by the registered states through fsmBase.userData; this class
        /// itself uses only commodityImage, skinBtn and the skill fields.
        /// </summary>
        public List<Sprite> backSprites;
        public Image commodityImage;

        public GameObject shadowObj;

        public GameObject beingUseObj;
        public GameObject waitingUseObj;
        public GameObject goldObj;
        public GameObject videoBtnObj;
        public GameObject describeObj;
        public GameObject diamondObj;
        public GameObject receiveObj;
        public Button skinBtn;
        [SerializeField]
        private GameObject skillObj;
        /// <summary>
        /// Indexed by bonus kind: 0 gold, 1 force, 2 speed, 3 stabilization, so at least four are
        /// needed.
        /// </summary>
        [SerializeField]
        private List<Sprite> skillSprites;
        [SerializeField]
        private Image skillImage;
        [SerializeField]
        private Text skillText;

        public GameObject fx_Goumai;

        [System.NonSerialized]
        public FSMBase fsmBase;
        [System.NonSerialized]
        public ShopInfo shopInfo;
        [System.NonSerialized]
        public SkinInterfaceManage skinInterfaceManage;

        public BallGameManage ballGameManage
        {
            get
            {
                return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
            }
        }
        public BallPlayerPrefsManage playerPrefsManage
        {
            get
            {
                return ballGameManage.playerPrefsManage;
            }
        }

        private void InitSkill()
        {
            Sprite sprite;
            string str;
            // Bonuses are checked in the order force, gold, speed, stabilization and only the
            // first nonzero one is shown; e.g. force 0 and gold 15 shows "+15%" with
            // skillSprites[0], and all zero hides the badge.
            if (shopInfo.skinForceAddition != 0)
            {
                str = string.Format("+{0}", shopInfo.skinForceAddition);
                sprite = skillSprites[1];
            }
            else if (shopInfo.skinGoldAddition != 0)
            {
                str = string.Format("+{0}%", shopInfo.skinGoldAddition);
                sprite = skillSprites[0];
            }
            else if (shopInfo.skinSpeedAddition != 0)
            {
                str = string.Format("+{0}", shopInfo.skinSpeedAddition);
                sprite = skillSprites[2];
            }
            else if (shopInfo.skinStabilizationAddition != 0)
            {
                str = string.Format("+{0}", shopInfo.skinStabilizationAddition);
                sprite = skillSprites[3];
            }
            else
            {
                skillObj.gameObject.SetActive(false);
                return;
            }

            skillImage.sprite = sprite;
            skillText.text = str;
            skillObj.gameObject.SetActive(true);
        }

        private void InitFsm(SkinCommodityTypeEnum skinCommodityTypeEnum)
        {
            fsmBase = new SkinCommodityFSM();

            // States get back to this commodity through userData.
            fsmBase.userData = this;

            fsmBase.RegisterState(new SkinCommodityBeingUseState());
            fsmBase.RegisterState(new SkinCommodityWaitingUseState());
            fsmBase.RegisterState(new SkinCommodityGoldState());
            fsmBase.RegisterState(new SkinCommodityVideoState());

            fsmBase.RegisterState(new SkinCommodityDanGetState());

            fsmBase.RegisterState(new SkinCommodityDiamondState());
            fsmBase.RegisterState(new SkinCommodityWaitingReceiveState());

            fsmBase.RegisterState(new SkinCommodityLotteryDrawState());

            // The starting state is picked by the commodity type given to Init.
            fsmBase.SwitchState(skinCommodityTypeEnum);
        }

        public void Init(SkinCommodityTypeEnum skinCommodityTypeEnum, ShopInfo shopInfo)
        {
            commodityImage.sprite = shopInfo.sprite;

            // Found before the state machine starts; SendBtnMessage reads the current tab from it.
            skinInterfaceManage = GetComponentInParent<SkinInterfaceManage>();

            this.shopInfo = shopInfo;

            InitSkill();
            InitFsm(skinCommodityTypeEnum);

            // Added after InitFsm because the listener is bound to the fsmBase instance created
            // there.
            skinBtn.onClick.AddListener(fsmBase.OnExecute);
        }



        public void SendBtnMessage()
        {
            int levelID = 0;
            int sortID = 0;

            // Stays empty if the current tab matches none of the three cases, which ends the
            // method without sending.
            string tableName = "";
            switch (skinInterfaceManage.nowSkinSelectEnum)
            {
                case SkinSelectEnum.Person:
                    GetLevelIDofSortID(ballGameManage.ballData.PersonShopInfos, ref levelID, ref sortID);
                    tableName = "role";
                    break;
                case SkinSelectEnum.Car:
                    GetLevelIDofSortID(ballGameManage.ballData.CarShopInfos, ref levelID, ref sortID);
                    tableName = "car";
                    break;
                case SkinSelectEnum.Tail:
                    GetLevelIDofSortID(ballGameManage.ballData.TailShopInfos, ref levelID, ref sortID);
                    tableName = "trailing";
                    break;
            }
            if (tableName == "")//登录还没有回来，就点进了商城
            { 
                return; 
            }

            // Event id is table name plus level only, e.g. level 3 of the car list gives "car3";
            // if no sprite matches, levelID stays 0, giving "car0".
            var itemId = $"{tableName}{levelID}";
            ballGameManage.iCMgr.SendEvent(itemId, InformationCollection.IcSdkEnum.All);
        }

        /// <summary>
        /// Scans levels, then items, in order and returns at the first item whose sprite name
        /// equals the shown sprite's, so duplicate names resolve to the earliest; both IDs are
        /// 1-based and left untouched when nothing matches.
        /// </summary>
        private void GetLevelIDofSortID(ShopInfoLevel[] shopInfoLevels, ref int levelID, ref int sortID)
        {
            for (var i = 0; i < shopInfoLevels.Length; i++)
            {
                var shopInfoLevel = shopInfoLevels[i];
                var tempShopInfos = shopInfoLevel.shopInfos;
                for (var j = 0; j < tempShopInfos.Count; j++)
                {
                    var tempShopInfo = tempShopInfos[j];
                    if (tempShopInfo.sprite.name == commodityImage.sprite.name)
                    {
                        levelID = i + 1;
                        sortID = j + 1;
                        return;
                    }
                }
            }
        }
    }
}
