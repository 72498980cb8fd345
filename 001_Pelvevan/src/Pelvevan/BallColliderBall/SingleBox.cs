/*
 * Base component for one box in the UI. Init stores the box type, starting status and slot index,
 * then sets the closed-lid and base sprites from that type's entry in ballGameManage.boxData. It
 * then lets a subclass build the state machine and wires buyBtn to fsmBase.OnExecute. Update ticks
 * the state machine every frame, which is how the countdown state refreshes its time.
 */
using System;
using Pelvevan.Main;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Pelvevan.BallColliderBall
{
    /// <summary>
    /// Empty FSMBase subclass used as the concrete machine type for boxes.
    /// </summary>
    public class SingleBoxFSM : FSMBase
    {
    }

    /// <summary>
    /// 单一宝箱基础类
    /// </summary>
    public class SingleBox : MonoBehaviour
    {
        /// <summary>
        /// Null until a subclass's InitFsm assigns it; InitBtn and Update both use it, so Init must
        /// run before the first frame update.
        /// </summary>
        public FSMBase fsmBase;
        public BoxData.BoxTypeEnum boxInitTypeEnum;
        /// <summary>
        /// Status the FSM enters from InitFsm, and the one AwardBoxAlreadyOpen returns to when its
        /// panel closes.
        /// </summary>
        public BoxData.BoxCurrentStatusEnum boxInitCurrentStatusEnum;
        public Image boxBottomImage;
        public Image boxOpenHeadImage;
        public Image boxCloseHeadImage;
        public Button buyBtn;
        /// <summary>
        /// 显示可解锁
        /// </summary>
        public GameObject allowedOpenObj;

        /// <summary>
        /// 观看广告
        /// </summary>
        public GameObject allowedVideoOpen;
        /// <summary>
        /// 显示已经解锁UI
        /// </summary>
        public GameObject unLockedObj;
        /// <summary>
        /// 倒计时UI
        /// </summary>
        public GameObject countDownObj;

        /// <summary>
        /// 金币购买
        /// </summary>
        public GameObject goldBuyObj;
        /// <summary>
        /// 钻石购买
        /// </summary>
        public GameObject diamondBuyObj;

        /// <summary>
        /// Slot index used to read, start and clear the per-slot box data in player prefs.
        /// </summary>
        public int awardBoxIndex = 0;

        /// <summary>
        /// Parent for per-type effects such as the gold box effect; it is hidden for Free boxes.
        /// </summary>
        public GameObject effectParentObj;

        public BallGameManage ballGameManage => FenraTra.Instance.DataCenter.Get<GameMainBall>(BallConst.key).ballGameManage;
        public BallPlayerPrefsManage playerPrefsManage => ballGameManage.playerPrefsManage;
        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="boxInitTypeEnum"></param>
        /// <param name="boxInitCurrentStatusEnum"></param>
        public virtual void Init(BoxData.BoxTypeEnum boxInitTypeEnum, BoxData.BoxCurrentStatusEnum boxInitCurrentStatusEnum, int awardBoxIndex = 0)
        {
            this.awardBoxIndex = awardBoxIndex;
            this.boxInitTypeEnum = boxInitTypeEnum;
            this.boxInitCurrentStatusEnum = boxInitCurrentStatusEnum;
            // Order matters: the images come first, then the FSM, so that fsmBase exists when
            // InitBtn binds the button.
            InitImage();
            InitFsm();
            InitBtn();
        }
        /// <summary>
        /// 初始化购买按钮
        /// </summary>
        private void InitBtn()
        {

            // Binds to the fsmBase instance current at this moment; each Init call adds one more
            // listener, so calling Init twice makes one tap execute twice.
            buyBtn.onClick.AddListener(fsmBase.OnExecute);
        }
        /// <summary>
        /// 初始化图片  
        /// </summary>
        private void InitImage()
        {
            // The open lid starts hidden; only the closed lid and the base get sprites here.
            boxOpenHeadImage.gameObject.SetActive(false);
            SingleBoxAttributes singleBoxAttributes = null;
            switch (boxInitTypeEnum)
            {
                case BoxData.BoxTypeEnum.Free:
                    singleBoxAttributes = ballGameManage.boxData.singleFreeBoxAttributes;
                    // Free boxes play the Animator state with this exact name, so the Animator on
                    // boxCloseHeadImage must contain it.
                    boxCloseHeadImage.GetComponent<Animator>().Play("GetDiamondBoxAnimation");
                    effectParentObj.gameObject.SetActive(false);
                    break;
                case BoxData.BoxTypeEnum.Silver:
                    singleBoxAttributes = ballGameManage.boxData.singleSilverBoxAttributes;
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    singleBoxAttributes = ballGameManage.boxData.singleGoldBoxAttributes;
                    break;
                case BoxData.BoxTypeEnum.Diamond:
                    singleBoxAttributes = ballGameManage.boxData.singleDiamondBoxAttributes;
                    break;
                case BoxData.BoxTypeEnum.Rare:
                    singleBoxAttributes = ballGameManage.boxData.singleRareBoxAttributes;
                    break;
                case BoxData.BoxTypeEnum.Ordinary:
                    singleBoxAttributes = ballGameManage.boxData.singleOrdinaryBoxAttributes;
                    break;
                case BoxData.BoxTypeEnum.Debris:
                    singleBoxAttributes = ballGameManage.boxData.singleDebrisBoxAttributes;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Every case above sets singleBoxAttributes, and unknown types throw before reaching
            // this line.
            Sprite boxCloseSprite = singleBoxAttributes.closeHeadBoxSprite;
            Sprite boxBottomSprite = singleBoxAttributes.bottomBoxSprite;

            boxCloseHeadImage.sprite = boxCloseSprite;
            boxBottomImage.sprite = boxBottomSprite;
        }

        /// <summary>
        /// Empty by default; a subclass must assign fsmBase here.
        /// </summary>
        protected virtual void InitFsm() { }

        /// <summary>
        /// Runs every frame while the component is enabled, so Init must already have given the box
        /// its FSM.
        /// </summary>
        private void Update()
        {
            //倒计时
            fsmBase.OnUpdate();
        }

    }

}
