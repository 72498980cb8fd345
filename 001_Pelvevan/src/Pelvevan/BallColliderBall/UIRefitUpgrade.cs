/*
 * Builds the refit-upgrade panel. On Start it hooks the close and buy-fragment buttons, creates
 * four upgrade rows (tyre, engine, bumper, coins) under a shared parent and decides whether to
 * show the reminder mark. The buy-fragment panel's close callback refreshes every row's text and
 * re-checks the mark, since a purchase can change fragments and diamonds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIRefitUpgrade : UIAnimatorBase
    {
        private BallGameManage ballGameManage => Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key)
                .ballGameManage;

        [SerializeField]
        private GameObject makeObj;
        
        [SerializeField]
        private List<Button> closeBtns;
        
        [SerializeField]
        private List<Sprite> tyreSprites;

        [SerializeField]
        private List<Sprite> engineSprites;

        [SerializeField]
        private List<Sprite> bumperSprites;

        [SerializeField]
        private List<Sprite> coinsSprites;

        [SerializeField]
        private GameObject uiRefitUpgradeObj;

        [SerializeField]
        private GameObject uiRefitUpgradeInterior;//改装升级界面预设体
        
        [SerializeField]
        private Button buyDebrisBtn;//购买碎片
        
        /// <summary>
        /// Public so each row can reach its siblings through this panel and refresh all of them
        /// after fragments are bought.
        /// </summary>
        [NonSerialized]
        public List<UIRefitUpgradeInterior> uiRefitUpgradeInteriors = new List<UIRefitUpgradeInterior>();

        void Start()
        {
            InitBtn();
            
            //  初始化界面
            InitRefitUpgradeObj();

            UpdateMake();
        }

        private void InitRefitUpgradeObj()
        {
            // Each sprite list needs at least two entries: index 0 is the row icon and index 1 is
            // the row's buy-fragment button sprite.
            CreateUiRefitUpgradeInterior(RefitTypeEnum.Tyre, tyreSprites[0], tyreSprites[1]);
            CreateUiRefitUpgradeInterior(RefitTypeEnum.Engine, engineSprites[0], engineSprites[1]);
            CreateUiRefitUpgradeInterior(RefitTypeEnum.Bumper, bumperSprites[0], bumperSprites[1]);
            CreateUiRefitUpgradeInterior(RefitTypeEnum.Coins, coinsSprites[0], coinsSprites[1]);
        }

        private void CreateUiRefitUpgradeInterior(RefitTypeEnum refitTypeEnum, Sprite iconSprite, Sprite buyDebrisSprite)
        {
            var _obj = Instantiate(uiRefitUpgradeInterior, uiRefitUpgradeObj.transform);
            var _interior = _obj.GetComponent<UIRefitUpgradeInterior>();
            // Rows are added in creation order, so the list runs Tyre, Engine, Bumper, Coins.
            uiRefitUpgradeInteriors.Add(_interior);
            _interior.Init(refitTypeEnum, iconSprite, buyDebrisSprite);
        }

        private void InitBtn()
        {
            foreach (var _btn in closeBtns)
            {
                _btn.onClick.AddListener(OnClose);
            }

            buyDebrisBtn.onClick.AddListener(OnBuyDebrisBtn);
        }

        private void OnBuyDebrisBtn()
        {
            ballGameManage.iCMgr.SendEvent("clip_button", InformationCollection.IcSdkEnum.All);
            
            var _uidebris = ballGameManage.CreateUIPanel<UIDebris>(BallConst.UIDebris, true);
            // Assigning replaces any earlier callback on the new panel; the lambda refreshes every
            // row once the fragment panel closes.
            _uidebris.OnCloseCall = () =>
            {
                foreach (var item in uiRefitUpgradeInteriors)
                {
                    item.UpdateText();
                    // Re-checking the mark after a purchase reflects any diamonds that were spent.
                    UpdateMake();
                }
            };
        }

        private void UpdateMake()
        {
            var _playerPrefs = ballGameManage.playerPrefsManage;
            
            int _diamond = _playerPrefs.Diamond;
            int _nowBoxNeed = ballGameManage.boxData.singleDiamondBoxAttributes.boxBuyDiamond;
            
            // The mark is hidden while the stored box time lies in the future or while diamonds
            // fall short of one box's price. For example, 80 diamonds against a price of 100 hides
            // it even after the time has passed. Parsing with the invariant culture reads the
            // stored string the same way on any device locale.
            if (DateTime.Parse(_playerPrefs.debrisBoxGetTime, System.Globalization.CultureInfo.InvariantCulture) > DateTime.Now ||
                _diamond < _nowBoxNeed)
            {
                ballGameManage.uiBallHall.remindMgr.HideRemindMake(makeObj);
                return;
            }
            
            ballGameManage.uiBallHall.remindMgr.ShowRemindMake(makeObj, RemindMgr.RemindDirectionEnum.TopRight);
        }
        
        
        private void OnClose()
        {
            Close();
        }
    }
}
