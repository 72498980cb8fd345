/*
 * Top-layer hint popup with the small-to-large open animation: Init picks one of two localized
 * texts by enum and then wires the close button.
 */
using System;
using GameToolkit.Localization;
using UnityEngine;
using UnityEngine.UI;
using PrireLor.UI;

namespace Pelvevan.BallColliderBall
{
    public class UIHintPanel : UIAnimatorBase
    {
        [SerializeField] private Button closeBtn;
        [SerializeField] private GameObject _animValidObj;
        [SerializeField] private LocalizedTextBehaviour localizedTextBehaviour;
        
        [SerializeField] private LocalizedText touchCoinsWillPickIt, yourLevelIsUpToGold;

        public enum HintTextEnum
        {
            TouchCoinsWillPickIt,
            YourLevelIsUpToGold,
        }

        public override UIType UIType => UIType.TopUI;
        public override GameObject animValidObj => _animValidObj;
        public override UiAnimatorTypeEnum uiAnimatorTypeEnum => UiAnimatorTypeEnum.SmallToLarge;

        public void Init(HintTextEnum hintTextEnum)
        {
            // An unlisted value throws before InitBtn runs, which leaves the close button without
            // a listener.
            switch (hintTextEnum)
            {
                case HintTextEnum.TouchCoinsWillPickIt:
                    localizedTextBehaviour.LocalizedAsset = touchCoinsWillPickIt;
                    break;
                case HintTextEnum.YourLevelIsUpToGold:
                    localizedTextBehaviour.LocalizedAsset = yourLevelIsUpToGold;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(hintTextEnum), hintTextEnum, null);
            }

            InitBtn();
        }

        private void InitBtn()
        {
            // Runs on every Init call, so each call adds one more Close listener.
            closeBtn.onClick.AddListener(Close);
        }
    }
}
