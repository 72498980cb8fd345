/*
 * Shop version of SingleBox. Init runs the base setup, gives the free box's note today's free-open
 * count, fills the content hint for the box type and wires the hint button to show or hide it.
 * InitFsm builds a state machine from the store subclasses of the box states. This box is set as
 * userData so those states can reach its note and player data, and the machine is then put into
 * the initial status.
 */
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Pelvevan.BallColliderBall
{
    public class SingleStoreBox : SingleBox
    {
        /// <summary>
        /// Public because the video-open state plays its animation after a successful reward.
        /// </summary>
        public BoxDrawNote boxDrawNote;
        [SerializeField] private LocalizedTextBehaviour rewardSkinText;
        [SerializeField] private Text rewardText;
        [SerializeField] private Image goldImage;
        [SerializeField] private Image diamondImage;
        [SerializeField] private GameObject contentHintObj;
        [SerializeField] private Button contentHintBtn;

        public override void Init(BoxData.BoxTypeEnum boxInitTypeEnum, 
            BoxData.BoxCurrentStatusEnum boxInitCurrentStatusEnum, int awardBoxIndex = 0)
        {
            base.Init(boxInitTypeEnum, boxInitCurrentStatusEnum, awardBoxIndex);

            if (boxInitTypeEnum == BoxData.BoxTypeEnum.Free)
            {
                boxDrawNote.Init(playerPrefsManage.dailyOpenFreeBoxNumber);
            }

            InitContentHint(boxInitTypeEnum);
            InitBtn();
        }

        private void InitBtn()
        {
            // Each tap flips the hint panel's visibility.
            contentHintBtn.onClick.AddListener(()=>
            {
                contentHintObj.SetActive(!contentHintObj.activeSelf);
            });
        }

        private void InitContentHint(BoxData.BoxTypeEnum boxInitTypeEnum)
        {
            // Both labels are read from children of the two icons. Rare and Ordinary overwrite the
            // gold label with a min~max range; for example, 100 and 300 give "100~300".
            var diamondText = diamondImage.GetComponentInChildren<Text>();
            var goldText = goldImage.GetComponentInChildren<Text>();
            switch (boxInitTypeEnum)
            {
                // Free and Gold keep only the diamond icon. Rare and Ordinary keep only the gold
                // icon, plus their localized detail text. Silver, Diamond and Debris leave the
                // prefab as it is, and unknown types throw.
                case BoxData.BoxTypeEnum.Free:
                    diamondText.text = "20";
                    goldImage.gameObject.SetActive(false);
                    rewardText.gameObject.SetActive(false);
                    rewardSkinText.gameObject.SetActive(false);
                    break;
                case BoxData.BoxTypeEnum.Gold:
                    goldImage.gameObject.SetActive(false);
                    rewardText.gameObject.SetActive(false);
                    rewardSkinText.gameObject.SetActive(false);
                    break;
                case BoxData.BoxTypeEnum.Rare:
                    var rareBoxAttributes = ballGameManage.boxData.singleRareBoxAttributes;
                    var rareInfo = rareBoxAttributes.ObtainedGoldRange;
                    diamondImage.gameObject.SetActive(false);
                    goldText.text = $"{rareInfo.min}~{rareInfo.max}";
                    rewardSkinText.LocalizedAsset = rareBoxAttributes.detailLocalizedText;
                    break;
                case BoxData.BoxTypeEnum.Ordinary:
                    var ordinaryBoxAttributes = ballGameManage.boxData.singleOrdinaryBoxAttributes;
                    diamondImage.gameObject.SetActive(false);
                    var ordinaryInfo = ordinaryBoxAttributes.ObtainedGoldRange;
                    goldText.text = $"{ordinaryInfo.min}~{ordinaryInfo.max}";
                    rewardSkinText.LocalizedAsset = ordinaryBoxAttributes.detailLocalizedText;
                    break;
                case BoxData.BoxTypeEnum.Silver:
                case BoxData.BoxTypeEnum.Diamond:
                case BoxData.BoxTypeEnum.Debris:
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(boxInitTypeEnum), boxInitTypeEnum, null);
            }
        }

        protected override void InitFsm()
        {
            base.InitFsm();
            // Assigned after base.InitFsm, so the store states are switched through this machine.
            fsmBase = new SingleBoxFSM {userData = this};
            fsmBase.RegisterState(new StoreBoxAllowedOpen());
            fsmBase.RegisterState(new StoreBoxAllowedVideoOpen());
            fsmBase.RegisterState(new StoreBoxCountDown());
            fsmBase.RegisterState(new StoreBoxWaitBuy());
            fsmBase.RegisterState(new StoreBoxAlreadyOpen());
            // Puts the machine into the box's initial status.
            fsmBase.SwitchState(boxInitCurrentStatusEnum);
        }
    }
}
