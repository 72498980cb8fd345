/*
 * Opens a reward box of the given type. Init rolls the prizes for that type, writes each one to
 * the player's saved data at once, and builds a hidden prize panel for each prize. PlayAnim then
 * swaps in the open lid and pops the panels into their slots one after another. For each skin the
 * player already owns, it sinks that panel and replaces it with a gold prize. When the animations
 * end the Animator is enabled, and the draw button closes the panel and refreshes the hall's
 * upgrade guidance, either now or when the box shop closes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIOpenBoxMgr : UIBase
    {
        private BoxData.BoxTypeEnum boxTypeEnum;

        [SerializeField]
        private Sprite goldSprite;
        [SerializeField]
        private Sprite diamondSprite;
        [SerializeField]
        private Sprite tyreDebrisSprite;
        [SerializeField]
        private Sprite engineDebrisSprite;
        [SerializeField]
        private Sprite bumperDebrisSprite;
        [SerializeField]
        private List<GameObject> awardPanelSonObjs;
        [SerializeField]
        private GameObject fx_BXDK;
        [SerializeField]
        private GameObject fx_BXKQ;
        [SerializeField]
        private GameObject awardPanelInteriorObj;
        [SerializeField]
        private Image boxBottomImage;
        [SerializeField]
        private Image boxOpenHeadImage;
        [SerializeField]
        private Image boxCloseHeadImage;
        [SerializeField]
        private Button drawBtn;

        /// <summary>
        /// Holds the three refit types with one random entry moved to the front. CreateDebris reads
        /// the list from the back, so two debris types use indices 1 and 0.
        /// </summary>
        private List<RefitTypeEnum> refitTypeEnums;

        #region get

        private BallGameManage ballGameManage
        {
            get { return FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage; }
        }

        private BallData ballData
        {
            get { return ballGameManage.ballData; }
        }

        private BallPlayerPrefsManage playerPrefsManage
        {
            get { return ballGameManage.playerPrefsManage; }
        }

        private BoxData boxData
        {
            get { return ballGameManage.boxData; }
        }

        #endregion

        #region Init

        public void Init(BoxData.BoxTypeEnum boxTypeEnum)
        {
            this.boxTypeEnum = boxTypeEnum;
            // Must run before the box opener, because debris prizes read refitTypeEnums.
            InitRefitTypeEnums();

            SingleBoxAttributes boxAttributes = null;

            switch (this.boxTypeEnum)
            {
                case BoxData.BoxTypeEnum.Free:
                    boxAttributes = boxData.singleFreeBoxAttributes;
                    OpenFreeBox();
                    break;
                case BoxData.BoxTypeEnum.Silver:
                    boxAttributes = boxData.singleSilverBoxAttributes;
                    OpenSilverBox();
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    boxAttributes = boxData.singleGoldBoxAttributes;
                    OpenGoldBox();
                    break;
                case BoxData.BoxTypeEnum.Diamond:
                    boxAttributes = boxData.singleDiamondBoxAttributes;
                    OpenDiamondBox();
                    break;
                case BoxData.BoxTypeEnum.Debris:
                    boxAttributes = boxData.singleDebrisBoxAttributes;
                    OpenDebrisBox();
                    break;
                case BoxData.BoxTypeEnum.Rare:
                    boxAttributes = boxData.singleRareBoxAttributes;
                    OpenRareBox();
                    break;
                case BoxData.BoxTypeEnum.Ordinary:
                    boxAttributes = boxData.singleOrdinaryBoxAttributes;
                    OpenOrdinaryBox();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            boxCloseHeadImage.sprite = boxAttributes.closeHeadBoxSprite;
            boxBottomImage.sprite = boxAttributes.bottomBoxSprite;
            boxOpenHeadImage.sprite = boxAttributes.openHeadBoxSprite;

            // By this point the opener has already granted the prizes and queued their panels in
            // awardPanelInteriorInfos, so the animation only displays them.
            PlayAnim();
            //打开绑定关闭界面
            drawBtn.onClick.AddListener(OnCloseBtn);
        }

        #endregion

        #region Event

        private void OnCloseBtn()
        {
            Close();
            var ui = ballGameManage.gameMainBall.WinMgr.GetUIByPath(
                BallConst.UIBoxShop);
            // If the box shop is not open, the guidance refreshes now; otherwise the refresh waits
            // for the shop's close callback.
            if (ui == null)
            {
                ballGameManage.uiBallHall.UpdateRefitUpgradeGuidanceAnim();
            }
            else
            {
                ui.OnCloseCall += ballGameManage.uiBallHall.UpdateRefitUpgradeGuidanceAnim;
            }
        }

        #endregion

        #region 创建奖品
        private void InitRefitTypeEnums()
        {
            refitTypeEnums = new List<RefitTypeEnum>()
            {
                RefitTypeEnum.Bumper,
                RefitTypeEnum.Engine,
                RefitTypeEnum.Tyre
            };

            //乱序
            int randomIndex = UnityEngine.Random.Range(0, refitTypeEnums.Count);
            // Only one element moves: picking index 2 turns Bumper, Engine, Tyre into Tyre,
            // Bumper, Engine.
            RefitTypeEnum tempEnum = refitTypeEnums[randomIndex];
            refitTypeEnums.RemoveAt(randomIndex);
            refitTypeEnums.Insert(0, tempEnum);
        }

        private void OpenDebrisBox()
        {
            // A roll below 70 gives two debris types; any other roll gives all three.
            int typeNum = Tool.RangeInclusiveMax(0, 100) < 70 ? 2 : 3;
            RangeInfo rangeInfo = boxData.singleDebrisBoxAttributes.ObtainedDebrisRange;
            CreateDebris(typeNum, rangeInfo.min, rangeInfo.max);
        }

        private void OpenFreeBox()
        {
            RangeInfo rangeInfo = boxData.singleFreeBoxAttributes.ObtainedDiamondRange;
            CreateDiamond(rangeInfo.min, rangeInfo.max);
        }

        private void OpenRareBox()
        {
            // One roll is checked against rising thresholds: below 20 gives a level 2 skin, 20–49
            // a level 3 skin, 50–84 a level 4 skin, and anything higher gives gold from the rare
            // box range.
            int condition = Tool.RangeInclusiveMax(0, 100);
            if (condition < 20)
            {
                CreateSkin(2);
                return;
            }
            if (condition < 50)
            {
                CreateSkin(3);
                return;
            }
            if (condition < 85)
            {
                CreateSkin(4);
                return;
            }

            RangeInfo rangeInfo = boxData.singleRareBoxAttributes.ObtainedGoldRange;
            CreateGold(rangeInfo.min, rangeInfo.max);
        }

        private void OpenOrdinaryBox()
        {
            // Thresholds: below 15 gives a level 1 skin, 15–44 gold, 45–94 a level 2 skin, and
            // anything higher a level 3 skin.
            int condition = Tool.RangeInclusiveMax(0, 100);
            if (condition < 15)
            {
                CreateSkin(1);
            }
            else if(condition < 45)
            {
                RangeInfo rangeInfo = boxData.singleOrdinaryBoxAttributes.ObtainedGoldRange;
                CreateGold(rangeInfo.min, rangeInfo.max);
            }
            else if (condition < 95)
            {
                CreateSkin(2);
            }
            else
            {
                CreateSkin(3);
            }
        }

        /// <summary>
        /// Silver, gold and diamond boxes always give gold. They add diamonds on a roll below 30,
        /// 40 or 70 respectively, then one or two debris types.
        /// </summary>
        private void OpenSilverBox()
        {
            SingleBoxAttributes boxAttributes = boxData.singleSilverBoxAttributes;
            RangeInfo goldRangeInfo = boxAttributes.ObtainedGoldRange;
            RangeInfo diamondRangeInfo = boxAttributes.ObtainedDiamondRange;
            RangeInfo debrisRangeInfo = boxAttributes.ObtainedDebrisRange;

            CreateGold(goldRangeInfo.min, goldRangeInfo.max);
            //概率掉钻石
            if (Tool.RangeInclusiveMax(0, 100) < 30)
            {
                CreateDiamond(diamondRangeInfo.min, diamondRangeInfo.max);
            }

            //创建碎片
            CreateDebris(Tool.RangeInclusiveMax(1, 2), debrisRangeInfo.min, debrisRangeInfo.max);
        }

        private void OpenGoldBox()
        {
            SingleBoxAttributes boxAttributes = boxData.singleGoldBoxAttributes;
            RangeInfo goldRangeInfo = boxAttributes.ObtainedGoldRange;
            RangeInfo diamondRangeInfo = boxAttributes.ObtainedDiamondRange;
            RangeInfo debrisRangeInfo = boxAttributes.ObtainedDebrisRange;

            CreateGold(goldRangeInfo.min, goldRangeInfo.max);
            //概率掉钻石
            if (Tool.RangeInclusiveMax(0, 100) < 40)
            {
                CreateDiamond(diamondRangeInfo.min, diamondRangeInfo.max);
            }

            //创建碎片
            CreateDebris(Tool.RangeInclusiveMax(1, 2), debrisRangeInfo.min, debrisRangeInfo.max);
        }

        private void OpenDiamondBox()
        {
            SingleBoxAttributes boxAttributes = boxData.singleDiamondBoxAttributes;
            RangeInfo goldRangeInfo = boxAttributes.ObtainedGoldRange;
            RangeInfo diamondRangeInfo = boxAttributes.ObtainedDiamondRange;
            RangeInfo debrisRangeInfo = boxAttributes.ObtainedDebrisRange;

            // The diamond roll here uses UnityEngine.Random.Range, whose int form returns 0 to 99,
            // so a value below 70 hits on 70 of the 100 outcomes.
            CreateGold(goldRangeInfo.min, goldRangeInfo.max);
            //概率掉钻石
            if (UnityEngine.Random.Range(0, 100) < 70)
            {
                CreateDiamond(diamondRangeInfo.min, diamondRangeInfo.max);
            }

            //创建碎片
            CreateDebris(Tool.RangeInclusiveMax(1, 2), debrisRangeInfo.min, debrisRangeInfo.max);
        }

        private void CreateSkin(int level)
        {
            // A roll of 0 gives a car skin and 1 gives a tail skin. level picks the tier list,
            // with level 1 at index 0.
            Int32 randSkinNum = Tool.RangeInclusiveMax(0, 1);
            var skinSelectEnum = randSkinNum == 0 ? SkinSelectEnum.Car : SkinSelectEnum.Tail;

            var shopInfos = randSkinNum == 0
                ? ballData.CarShopInfos[level - 1].shopInfos
                : ballData.TailShopInfos[level - 1].shopInfos;

            int randomIndex = UnityEngine.Random.Range(0, shopInfos.Count);

            ShopInfo shopInfo = shopInfos[randomIndex];

            string text;
            //如果没有拥有的皮肤
            if (!ballGameManage.playerPrefsManage.IsOwn(shopInfo.sprite.name))
            {
                // A new skin is added and equipped at once, which is why the hall model is
                // refreshed after its panel is queued.
                playerPrefsManage.AddOwnObj(skinSelectEnum, shopInfo.sprite.name);
                playerPrefsManage.SetNowObj(skinSelectEnum, shopInfo.sprite.name);
                text = GameToolkit.Localization.Localization.Instance.CurrentLanguage == SystemLanguage.Chinese
                    ? "新获得"
                    : "New";
                CreateAwardPanelInterior(shopInfo.sprite, text, boxData.awardPanelInteriorRareTextColor,
                    boxData.awardPanelInteriorRareSprite, true);
                ballGameManage.uiBallHall.hallModelMgr.UpdateModel();
                return;
            }

            //显示拥有的
            string ownText = GameToolkit.Localization.Localization.Instance.CurrentLanguage == SystemLanguage.Chinese ? "已拥有" : "Owned";
            // isOwn true makes PlayAnim sink this panel and swap in a gold prize.
            CreateAwardPanelInterior(shopInfo.sprite, ownText, boxData.awardPanelInteriorRareTextColor,
                boxData.awardPanelInteriorRareSprite, true, true);
        }

        private void CreateGold(int min, int max)
        {
            int randGoldNumber = Tool.RangeInclusiveMax(min, max);

            // Gold is granted immediately, before any animation plays.
            playerPrefsManage.Gold += randGoldNumber;
            CreateAwardPanelInterior(goldSprite, $"X{randGoldNumber}", boxData.awardPanelInteriorOrdinaryTextColor,
                boxData.awardPanelInteriorOrdinarySprite, false);
        }

        private void CreateDiamond(int min, int max)
        {
            int randDiamondNumber = Tool.RangeInclusiveMax(min, max);

            playerPrefsManage.Diamond += randDiamondNumber;
            CreateAwardPanelInterior(diamondSprite, $"X{randDiamondNumber}", boxData.awardPanelInteriorOrdinaryTextColor,
                boxData.awardPanelInteriorOrdinarySprite, false);
        }

        private void CreateDebris(int typeNum, int min, int max)
        {
            playerPrefsManage.isOpenedDebris = true;

            // Counts typeNum down and uses refitTypeEnums[typeNum - 1], so the front entry is used
            // last. Each roll is taken off max and min drops to 1, so later types draw from what
            // is left, and the loop stops early once max is 2 or less. Example: typeNum 3, min 5,
            // max 20: a roll of 12 leaves max 8, then a roll of 6 leaves max 2 and stops the loop,
            // so only two types are given.
            for (; typeNum > 0; typeNum--)
            {
                //随机数
                int randomDebrisNum = Tool.RangeInclusiveMax(min, max);

                //数据写入,获取Sprite
                Sprite sprite = GetDebrisSpriteOfWriteData(refitTypeEnums[typeNum - 1], randomDebrisNum);

                CreateAwardPanelInterior(sprite, $"X{randomDebrisNum}",
                    boxData.awardPanelInteriorOrdinaryTextColor,
                    boxData.awardPanelInteriorOrdinarySprite, false);

                max -= randomDebrisNum;
                min = 1;
                if (max <= min || max - min == 1) break;
            }
        }

        /// <summary>
        /// 碎片 数据写入，返回对应Sprite
        /// </summary>
        private Sprite GetDebrisSpriteOfWriteData(RefitTypeEnum refitTypeEnum, int debrisNum)
        {
            // Tyre adds to speed debris, Engine to force debris and Bumper to stabilization
            // debris. Any other value writes nothing and returns null.
            switch (refitTypeEnum)
            {
                case RefitTypeEnum.Tyre:
                    playerPrefsManage.selfSpeedDebris += debrisNum;
                    return tyreDebrisSprite;
                case RefitTypeEnum.Engine:
                    playerPrefsManage.selfForceDebris += debrisNum;
                    return engineDebrisSprite;
                case RefitTypeEnum.Bumper:
                    playerPrefsManage.selfStabilizationDebris += debrisNum;
                    return bumperDebrisSprite;
            }

            return null;
        }

        /// <summary>
        /// Prizes in creation order. Entry i is shown in awardPanelSonObjs[i], so there must be at
        /// least as many slots as prizes: up to four for silver, gold and diamond boxes and three
        /// for debris boxes.
        /// </summary>
        private List<AwardPanelInteriorInfo> awardPanelInteriorInfos = new List<AwardPanelInteriorInfo>();

        /// <summary>
        /// 创建奖品面板
        /// </summary>
        /// <param name="sprite">奖品图片</param>
        /// <param name="describeText">描述文本</param>
        /// <param name="textColor">文本颜色</param>
        /// <param name="backSprite">背景图</param>
        private void CreateAwardPanelInterior(Sprite sprite, string describeText, Color textColor, Sprite backSprite,
            bool isSkin, bool isOwn = false)
        {
            // The panel is parented to this object and placed at the box bottom with zero scale.
            // It stays invisible until PlayPopAnim grows it and moves it into its slot.
            GameObject go = Instantiate(awardPanelInteriorObj, transform);
            var interior = go.GetComponent<AwardPanelInterior>();
            go.transform.position = boxBottomImage.transform.position;
            go.transform.localScale = Vector3.zero;
            interior.Init(sprite, describeText, textColor, backSprite, isSkin);

            awardPanelInteriorInfos.Add(new AwardPanelInteriorInfo {obj = go, isOwn = isOwn});
        }

        private void PlayAnim()
        {
            // The 0.1 s delay runs as a coroutine on this component.
            StartCoroutine(Tool.DelayFunction(0.1f, () =>
            {
                ballGameManage.audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.OpenBox);

                boxCloseHeadImage.gameObject.SetActive(false);
                boxOpenHeadImage.gameObject.SetActive(true);

                fx_BXDK.gameObject.SetActive(true);
                fx_BXKQ.gameObject.SetActive(true);

                Sequence sequence = null;
                List<int> ownIndexs = new List<int>();
                // Every box type creates at least one prize, so sequence is set once this loop
                // ends. Pops are staggered by 0.2 s each, so the last one, which is the one kept
                // in sequence, finishes last.
                for (int i = 0; i < awardPanelInteriorInfos.Count; i++)
                {
                    AwardPanelInteriorInfo interiorInfo = awardPanelInteriorInfos[i];
                    interiorInfo.obj.transform.SetParent(awardPanelSonObjs[i].transform);
                    //弹出动画
                    sequence = PlayPopAnim(interiorInfo.obj, i * 0.2f);
                    //如果有拥有的 加入list
                    if (interiorInfo.isOwn) ownIndexs.Add(i);
                }

                sequence.OnComplete(() =>
                {
                    // 有拥有的则再 播动画
                    if (ownIndexs.Count != 0)
                    {
                        //down
                        Sequence sinkSequence = null;
                        foreach (var ownIndex in ownIndexs)
                        {
                            GameObject panelSon = awardPanelInteriorInfos[ownIndex].obj;
                            Transform parentTran = awardPanelSonObjs[ownIndex].transform;
                            // Every sink uses the same 2 s delay and 1.5 s move, so they all
                            // finish together, and the last one's completion enables the Animator.
                            sinkSequence = PlaySinkAnim(panelSon, parentTran, 2);
                        }

                        sinkSequence.OnComplete(() => GetComponent<Animator>().enabled = true); //动画播放完毕
                    }
                    else
                    {
                        GetComponent<Animator>().enabled = true; //动画播放完毕
                    }
                });
            }));
        }

        #endregion

        /// <summary>
        /// 弹出动画
        /// </summary>
        private Sequence PlayPopAnim(GameObject obj, float delayDuration)
        {
            BallAudioSourceManage audioSourceManage = ballGameManage.audioSourceManage;
            Sequence sequence = DOTween.Sequence();
            // After the delay, the panel grows to 1.4 over 0.3 s while sliding to the slot centre,
            // plays the goods sound, then settles to scale 1 over 0.1 s.
            sequence.Append(obj.transform.DOScale(Vector3.one * 1.4f, 0.3f).SetDelay(delayDuration).OnPlay(() =>
            {
                obj.transform.DOLocalMove(Vector3.zero, 0.3f);
            }).OnComplete(()=>
            {
                audioSourceManage.PlayAudio(BallAudioSourceManage.AudioTypeEnum.OpenBoxGoods);
            }));
            sequence.Append(obj.transform.DOScale(Vector3.one * 1f, 0.1f));

            return sequence;
        }

        /// <summary>
        /// 有拥有的情况下 下沉
        /// </summary>
        /// <param name="obj">每次克隆的物体</param>
        /// <param name="parentTran">克隆物父物体</param>
        /// <param name="delayDuration">延时功能</param>
        private Sequence PlaySinkAnim(GameObject obj, Transform parentTran, float delayDuration)
        {
            Sequence sequence = DOTween.Sequence();
            // Moves the owned panel down by the screen height over 1.5 s. When the move starts,
            // CreateGold grants 2000–4000 gold and appends a new panel. That panel is taken from
            // the end of the list, put in the same slot and popped with no delay.
            sequence.Append(obj.transform.DOLocalMoveY(-Screen.height, 1.5f).SetDelay(delayDuration).OnPlay(() =>
            {
                CreateGold(2000, 4000);
                //将最后生成的进行
                GameObject go = awardPanelInteriorInfos[awardPanelInteriorInfos.Count - 1].obj;
                go.transform.SetParent(parentTran);
                PlayPopAnim(go, 0);
            }));

            return sequence;
        }
    }
}
