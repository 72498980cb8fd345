/*
 * One upgrade row for a single refit type. Init stores the type and sprites, writes the localized
 * labels, shows the current level's numbers and hooks the row's two buttons. UpdateText reads this
 * type's level and fragment count from the player-prefs manager and its per-level table from the
 * refit data, then fills the texts, slider and cost. OnUpgradeBtn checks fragments and then gold,
 * spends them, raises the level, plays an effect and a sound and refreshes. For Coins the fragment
 * count is taken as zero.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Slider = UnityEngine.UI.Slider;
using Text = UnityEngine.UI.Text;

namespace Pelvevan.BallColliderBall
{

    //改装升级界面预设体
    public class UIRefitUpgradeInterior : MonoBehaviour
    {
        /// <summary>
        /// Set once in Init; UpdateText and OnUpgradeBtn both branch on it, so Init must run before
        /// either.
        /// </summary>
        private RefitTypeEnum refitTypeEnum;

        private BallGameManage ballGameManage =>
                Pelvevan.Main.FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;

        private BallPlayerPrefsManage playerPrefsManage => ballGameManage.playerPrefsManage;

        [SerializeField]
        private Image goldImage;

        [SerializeField]
        private Button buyDebrisBtn;//购买碎片

        [SerializeField]
        private Button upgradeBtn;//升级按钮
        
        [SerializeField]
        private Text levelText;//等级
        
        [SerializeField]
        private Text nowPropertyText;//当前属性值

        [SerializeField]
        private Text upgradePropertyText;//升级属性值
        
        [SerializeField]
        private Text goldText;//金币消耗
        
        [SerializeField] 
        private Text sliderText;//进度条文字

        [SerializeField]
        private Slider slider;

        [SerializeField] 
        private Image iconImage;
        
        [SerializeField]
        private List<Text> describeTexts;

        [SerializeField]
        private GameObject fx_JNShengji;

        /// <summary>
        /// Cached by UpdateText and read by OnUpgradeBtn, so the upgrade check uses the values from
        /// the last refresh.
        /// </summary>
        private int selfUpgradeLevel;//自身升级等级
        
        private int selfDebris;//自身拥有碎片数量
        
        /// <summary>
        /// Entry i holds level i's cost to move up and the property shown for it; the last entry is
        /// the top level.
        /// </summary>
        private List<UpgradeData> typeUpgradeDatas;//自身升级数据列表
        
        /// <summary>
        /// Used both as the gold text at top level and as a sentinel: ShowUpgradeInfo compares the
        /// gold string against it to decide whether to print a next-level value.
        /// </summary>
        private string maxStr = "Max";
        
        
        /// <summary>
        /// Order matters: the type must be set before InitText and UpdateText read it.
        /// </summary>
        public void Init(RefitTypeEnum refitTypeEnum, Sprite iconSprite, Sprite buyDebrisSprite)
        {
            this.refitTypeEnum = refitTypeEnum;
            iconImage.sprite = iconSprite;
            buyDebrisBtn.GetComponent<Image>().sprite = buyDebrisSprite;
            
            InitText();
            
            UpdateText();
            
            InitBtn();
        }

        private void InitText()
        {
            // Only Chinese and English are handled. Any other current language throws
            // ArgumentOutOfRangeException, which stops Init before UpdateText and InitBtn run.
            switch (Localization.Instance.CurrentLanguage)
            {
                case SystemLanguage.Chinese:
                    // describeTexts needs at least three entries: name, description and property
                    // label.
                    switch (refitTypeEnum)
                    {
                        case RefitTypeEnum.Tyre:
                            describeTexts[0].text = "轮胎";
                            describeTexts[1].text = "影响小车移动速度";
                            describeTexts[2].text = "移动速度";
                            break;
                        case RefitTypeEnum.Engine:
                            describeTexts[0].text = "引擎";
                            describeTexts[1].text = "影响小车移动撞击力";
                            describeTexts[2].text = "撞击力度";
                            break;
                        case RefitTypeEnum.Bumper:
                            describeTexts[0].text = "保险杠";
                            describeTexts[1].text = "影响小车被撞击后的稳定性";
                            describeTexts[2].text = "影响性能";
                            break;
                        case RefitTypeEnum.Coins:
                            describeTexts[0].text = "金币收益";
                            describeTexts[1].text = "影响金币的在线和离线收益";
                            describeTexts[2].text = "获取更多金币";
                            break;
                    }
                    
                    break;
            
                case SystemLanguage.English:
                    switch (refitTypeEnum)
                    {
                        case RefitTypeEnum.Tyre:
                            describeTexts[0].text = "Tyre";
                            describeTexts[1].text = "affect speed of the vehicle";
                            describeTexts[2].text = "moving speed ";
                            break;
                        case RefitTypeEnum.Engine:
                            describeTexts[0].text = "Engine";
                            describeTexts[1].text = "affect the impact force of the vehicle";
                            describeTexts[2].text = "hitting impact";
                            break;
                        case RefitTypeEnum.Bumper:
                            describeTexts[0].text = "Bumper";
                            describeTexts[1].text = "affect the stability of the vehicle after being hit";
                            describeTexts[2].text = "stability";
                            break;
                        case RefitTypeEnum.Coins:
                            describeTexts[0].text = "Coins";
                            describeTexts[1].text = "affect the online and offline coin earnings";
                            describeTexts[2].text = "get the coins";
                            break;

                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
        }

        public void UpdateText()
        {
            void ShowUpgradeInfo(string _goldStr, float _nowProperty, float _upgradeProperty, int _selfDebris, int _targetDebris, int _selfUpgradeLevel)
            {
                sliderText.text = $"{_selfDebris}/{_targetDebris}";
                // A target of zero shows a full bar instead of dividing by zero; 3 of 10 fragments
                // gives 0.3.
                slider.value = _targetDebris == 0 ? 1 : (float) _selfDebris / _targetDebris;
                goldText.text = _goldStr;
                string _nowPropertyMsg;
                string _upgradePropertyMsg;
                if (refitTypeEnum != RefitTypeEnum.Coins)
                {
                    // Zero is written out as 0.00% because the ##.00 format alone would print .00
                    // for it; 12.5 becomes 12.50%.
                    _nowPropertyMsg = _nowProperty == 0 ? "0.00%" : _nowProperty.ToString("##.00") + "%";
                    // At max level the -1 passed in is never printed; Max is shown instead.
                    _upgradePropertyMsg = _goldStr != maxStr ? _upgradeProperty.ToString("##.00") + "%" : maxStr;
                }
                else
                {
                    // Coins values print with default float formatting and no percent sign.
                    _nowPropertyMsg = _nowProperty.ToString();
                    _upgradePropertyMsg = _goldStr != maxStr ? _upgradeProperty.ToString() : maxStr;
                }

                nowPropertyText.text = _nowPropertyMsg;
                upgradePropertyText.text = _upgradePropertyMsg;
                // Levels are stored from zero, so stored level 0 shows as LV:1.
                levelText.text = $"LV:{_selfUpgradeLevel + 1}";
            }

            // Each type reads its own level and fragment fields; Tyre reads the table named
            // typeUpgradeDatas.
            switch (refitTypeEnum)
            {
                //速度
                case RefitTypeEnum.Tyre:
                    selfUpgradeLevel = playerPrefsManage.selfSpeedUpgradeLevel;
                    typeUpgradeDatas = ballGameManage.refitUpgradeData.typeUpgradeDatas;
                    selfDebris = playerPrefsManage.selfSpeedDebris;
                    break;
                //力量
                case RefitTypeEnum.Engine:
                    selfUpgradeLevel = playerPrefsManage.selfForceUpgradeLevel;
                    typeUpgradeDatas = ballGameManage.refitUpgradeData.engineUpgradeDatas;
                    selfDebris = playerPrefsManage.selfForceDebris;
                    break;
                // 稳定性
                case RefitTypeEnum.Bumper:
                    selfUpgradeLevel = playerPrefsManage.selfStabilizationUpgradeLevel;
                    typeUpgradeDatas = ballGameManage.refitUpgradeData.bumperUpgradeDatas;
                    selfDebris = playerPrefsManage.selfStabilizationDebris;
                    break;
                // 硬币收益
                case RefitTypeEnum.Coins:
                    selfUpgradeLevel = playerPrefsManage.selfGoldUpgradeLevel;
                    typeUpgradeDatas = ballGameManage.refitUpgradeData.coinsUpgradeDatas;
                    // Coins keep no fragment count, so the bar and the upgrade check use zero.
                    selfDebris = 0;
                    break; ;
            }
            
            // 如果此次的升级级别大于原有的升级等级，则只会显示已升级的信息，且无法进行升级，点击升级按钮
            if (selfUpgradeLevel + 1 >= typeUpgradeDatas.Count)
            {
                goldImage.gameObject.SetActive(false);
                // A target of 0 fills the slider, and the text reads the fragment count over 0.
                ShowUpgradeInfo(maxStr, typeUpgradeDatas[typeUpgradeDatas.Count - 1].showProperty, -1f, selfDebris, 0, selfUpgradeLevel);
                return;
            }

            // The current entry holds the cost to leave this level; the next entry only supplies
            // the preview value.
            var _upgradeData = typeUpgradeDatas[selfUpgradeLevel];
            var _goldStr = _upgradeData.upgradeExpendGold.ToString();
            var _targetDebris = _upgradeData.upgradeExpendDebris;
            var _nowProperty = _upgradeData.showProperty;
            var _upgradeProperty = typeUpgradeDatas[selfUpgradeLevel + 1].showProperty;
            
            ShowUpgradeInfo(_goldStr, _nowProperty, _upgradeProperty, selfDebris, _targetDebris, selfUpgradeLevel);
            
        }

        private void InitBtn()
        {
            buyDebrisBtn.onClick.AddListener(OnBuyDebrisBtn);
            upgradeBtn.onClick.AddListener(OnUpgradeBtn);
        }

        private void OnBuyDebrisBtn()
        {
            ballGameManage.iCMgr.SendEvent("clip_button", InformationCollection.IcSdkEnum.All);
            CreateUIDebris();
        }

        private void CreateUIDebris()
        {
            var _uidebris = ballGameManage.CreateUIPanel<UIDebris>(BallConst.UIDebris, true);
            // The parent panel is looked up when the fragment panel closes, so every row
            // refreshes, not only this one; this needs the row to sit under a UIRefitUpgrade.
            _uidebris.OnCloseCall = () =>
            {
                foreach (var item in GetComponentInParent<UIRefitUpgrade>().uiRefitUpgradeInteriors)
                {
                    item.UpdateText();
                }
            };
        }

        private void OnUpgradeBtn()
        {
            // Same max test as UpdateText, so a maxed row ignores the click.
            if (selfUpgradeLevel + 1 >= typeUpgradeDatas.Count)
            {
                
                return;
            }
            
            // 1、碎片是否充足
            var _upgradeData = typeUpgradeDatas[selfUpgradeLevel];
            
            // A fragment shortfall opens the purchase panel instead of upgrading. For Coins
            // selfDebris is 0, so this check passes only when the entry's fragment cost is zero or
            // below.
            if (selfDebris < _upgradeData.upgradeExpendDebris)
            {
                CreateUIDebris();
                return;
            }

            // 2、金币是否充足
            if (playerPrefsManage.Gold < _upgradeData.upgradeExpendGold)
            {
                ballGameManage.uiHintManage.ShowHintText(UIHintText.HintTextEnum.GoldInsufficient);
                return;
                
            }
            
            // 3、升级
            playerPrefsManage.Gold -= _upgradeData.upgradeExpendGold;
            // Gold was taken just above; each case then spends its own fragments and raises its
            // own level.
            switch (refitTypeEnum)
            {
                //速度
                case RefitTypeEnum.Tyre:
                    playerPrefsManage.selfSpeedDebris -= _upgradeData.upgradeExpendDebris;
                    playerPrefsManage.selfSpeedUpgradeLevel++;
                    // The event name uses the new stored level plus one, matching the LV text;
                    // going from stored 2 to 3 sends Tyre4.
                    ballGameManage.iCMgr.SendEvent($"Tyre{playerPrefsManage.selfSpeedUpgradeLevel + 1}", InformationCollection.IcSdkEnum.All);
                    break;
                //力量
                case RefitTypeEnum.Engine:
                    playerPrefsManage.selfForceDebris -= _upgradeData.upgradeExpendDebris;
                    playerPrefsManage.selfForceUpgradeLevel++;
                    ballGameManage.iCMgr.SendEvent($"Engine{playerPrefsManage.selfForceUpgradeLevel + 1}", InformationCollection.IcSdkEnum.All);
                    break;
                // 稳定性
                case RefitTypeEnum.Bumper:
                    playerPrefsManage.selfStabilizationDebris -= _upgradeData.upgradeExpendDebris;
                    playerPrefsManage.selfStabilizationUpgradeLevel++;
                    ballGameManage.iCMgr.SendEvent($"Bumper{playerPrefsManage.selfStabilizationUpgradeLevel + 1}", InformationCollection.IcSdkEnum.All);
                    break;
                // 硬币收益
                case RefitTypeEnum.Coins:
                    // Coins spend only gold, no fragments.
                    playerPrefsManage.selfGoldUpgradeLevel++;
                    ballGameManage.iCMgr.SendEvent($"Coins{playerPrefsManage.selfGoldUpgradeLevel + 1}", InformationCollection.IcSdkEnum.All);
                    break;
            }
            
            // Turning the effect off and then on restarts it even if it is still active from an
            // earlier upgrade.
            fx_JNShengji.gameObject.SetActive(false);
            fx_JNShengji.gameObject.SetActive(true);

            ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.DebrisUpgrade, false);

            // The refresh reads the raised level, so the row shows the next cost or Max.
            UpdateText();
            

        }

        

       

    }
}
